/*
 * One icon in a recharge reward row: it shows a count, animates a quality glow while OpenEffect
 * and EffectColor are set, and reports its item id to RechargeActivity on click.
 */
using UnityEngine;

/// <summary>
/// 充值活动奖励中的一个物品: 图标, 数量, 品质特效, 点击看说明
/// </summary>
public class RechargeActivityItem : MonoBehaviour
{
    public RechargeActivity _RechargeActivity;
    public UIMsgReceive _UiMsgReceive;
    public UITexture mItem_Texture;
    public UILabel mNum;
    public UISprite mItemEffect;
    public int mItemID;
    public int mIconID;
    public bool OpenEffect = false;
    public string EffectColor = string.Empty;
    public int mEffectID = 0;
    private float mItemEffectTime = 0;
    private float mSpeed = 0.25f;

    public void Init_ItemNum(string num)
    {
        // A count of "0" leaves the label empty; any other text is shown as given.
        mNum.text = num == "0" ? string.Empty : num;
    }

    void Update()
    {
        if (OpenEffect && EffectColor != string.Empty)
        {
            // The glow atlas is taken from UIMsgReceive only when none is assigned yet and the
            // receiver is known.
            if (mItemEffect.atlas == null && _UiMsgReceive != null)
            {
                mItemEffect.atlas = _UiMsgReceive.Res_ItemEffect;
            }
            if (!mItemEffect.gameObject.activeSelf)
            {
                mItemEffect.gameObject.SetActive(true);
            }
            // Every mSpeed (0.25 s) the sprite moves to the next of four frames: with colour C the
            // names run C_00000 to C_00003, then wrap, since mEffectID never passes 3.
            mItemEffectTime += Time.deltaTime;
            if (mItemEffectTime >= mSpeed)
            {
                mItemEffectTime = 0;
                mItemEffect.spriteName = EffectColor + "_0000" + mEffectID;
                mEffectID++;
                if (mEffectID > 3)
                {
                    mEffectID = 0;
                }
            }
        }
        else if (mItemEffect.gameObject.activeSelf)
        {
            mItemEffect.gameObject.SetActive(false);
        }
    }

    void OnClick()
    {
        // Items with an id of 0 or less ignore clicks.
        if (mItemID > 0)
        {
            _RechargeActivity.Click_Item(mItemID);
        }
    }
}
