/*
 * Dialog for buying VIP that opens on the VIP view. BuyVIP, Cancel and BuyYuanbao are called by
 * name. Each plays the open/close sound, then requests the purchase, closes the dialog or hands
 * off to another panel. Cancel and BuyYuanbao always destroy the dialog.
 */
using UnityEngine;
using GarteRel;

public class BuyVIPPanel : MonoBehaviour
{
    public GameObject VIP;
    public GameObject Tips;
    public UILabel mVIPTipsLab;

    // Use this for initialization
    void Start()
    {
        this.VIP.SetActive(true);
        Tips.SetActive(false);
    }

    /// <summary>
    /// State 0 removes one word from the tip and inserts the other at index 5 if it is absent;
    /// state 1 does the reverse. Other states leave the text alone. Insertion needs at least five
    /// characters.
    /// </summary>
    public void Init(int state)
    {
        if (state == 0)
        {
            mVIPTipsLab.text = mVIPTipsLab.text.Replace("表情", string.Empty);
            if (!mVIPTipsLab.text.Contains("飞鞋"))
            {
                mVIPTipsLab.text = mVIPTipsLab.text.Insert(5, "飞鞋");
            }
        }
        if (state == 1)
        {
            mVIPTipsLab.text = mVIPTipsLab.text.Replace("飞鞋", string.Empty);
            if (!mVIPTipsLab.text.Contains("表情"))
            {
                mVIPTipsLab.text = mVIPTipsLab.text.Insert(5, "表情");
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void BuyVIP()
    {
        Global.OpenCloseSound();
        // With 4000 or more mVCoin the purchase is requested and the dialog closes; otherwise the
        // VIP view gives way to Tips.
        if (Global.mInterClient.mMainCharacter.mVCoin >= 4000)
        {
            Global.mInterClient.ReqToBuyVip(0);
            Destroy(gameObject);
        }
        else
        {
            VIP.SetActive(false);
            Tips.SetActive(true);
        }
    }

    void Cancel()
    {
        Global.OpenCloseSound();
        Destroy(gameObject);
    }

    void BuyYuanbao()
    {
        Global.OpenCloseSound();
        // Restores the VIP view, then asks mUIReceive through uiToui to open another panel before
        // this one is destroyed.
        VIP.SetActive(true);
        Tips.SetActive(false);
        GarteRel.Msgparam mMsgInfo = new GarteRel.Msgparam();
        mMsgInfo.msgType = 5890;//打开首冲赠送VIP界面
        Global.mUIReceive.SendMessage("uiToui", mMsgInfo);
        Destroy(gameObject);
    }
}
