/*
 * Shows one reward entry: its icon, its text, a shortened count and, for high item qualities, an
 * animated glow. SetData fills the widgets, loads the icon through Global.netload and looks up the
 * item's quality by name in the client's item definitions. When the icon data or the definition is
 * not there yet, it schedules UpdateData, which calls SetData again with the stored values half a
 * second later. Update animates the glow frames and spins the loading indicator.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RewardItem : MonoBehaviour 
{
    public string mName = string.Empty;
    public int mTypeID;
    public int mNum;
    public string mUrl = string.Empty;
    private string mReward = string.Empty;

    public UITexture Img;
    public UILabel RewardLab;
    public UILabel NumLab;
    public UISprite mEffectSP;
    private float mEffectTime  = 0;
    private float mEffectUpdateTime  = 0.25f;
    private bool mIsShowEffect = false;

    private UIMsgReceive _uiMsgRec = null;

    /// <summary>
    /// Counts definition lookups that failed across SetData calls; after 10, the item is shown with
    /// quality 0.
    /// </summary>
    private int mIndex = 0;

    public GameObject mLoading = null;

    public float mRotation = 0.0f;

    // Use this for initialization
    void Start() 
    {
        // SetData may run before Start, so both cache the receiver only if it is still missing.
        if (_uiMsgRec == null)
        {
            _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        }
    }

    // Update is called once per frame
    void Update() 
    {
        if (mIsShowEffect)
        {
            if (mEffectTime < mEffectUpdateTime)
            {
                mEffectTime += Time.deltaTime;
            }
            else
            {
                mEffectTime = 0; 
                int pIndex = 0;
                // Frame names look like prefix_0000N: the number after the underscore is advanced
                // and wraps past 3, so X_00003 becomes X_00000 and frames cycle 0 to 3, one step
                // every 0.25 s.
                string[] str = mEffectSP.spriteName.Split('_');
                if (str.Length > 1)
                {
                    int.TryParse(str[1], out pIndex);
                }
                pIndex++;
                if (pIndex > 3)
                {
                    pIndex = 0;
                }
                mEffectSP.spriteName = str[0] + "_0000" + pIndex ;
            }
        }
        if (mLoading.activeSelf)
        {
            // Spins the loading indicator 10 degrees about z each frame while it is shown.
            mLoading.transform.Rotate (new Vector3(0, 0, 10));
        }
	}

    public void SetData(string url, string reward_str, string name, string num = "1", int type_id = 0)
    {
        mName = name;
        mTypeID = type_id;
        int.TryParse(num, out mNum);
        mUrl = url;
        mReward = reward_str;
        mEffectSP.gameObject.SetActive(false);
        if (_uiMsgRec == null)
        {
            _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        }
        // An existing texture is kept, so retries do not fetch the icon again.
        if (Img.mainTexture == null)
        {
            mLoading.SetActive(true);
            byte[] data = Global.netload.LoadData(url, 0);
            if (data != null)
            {
                Texture2D textureTmp = Global.byte2texture(data);
                if (textureTmp != null)
                {
                    Img.mainTexture = textureTmp;
                    mLoading.SetActive(false);
                }
            }
            else
            {
                // Cancelling first keeps only one pending retry even when several paths schedule
                // it.
                CancelInvoke("UpdateData");
                Invoke("UpdateData", 0.5f);
            }    
        }
        else
        {
            mLoading.SetActive(false);
        }
        if (RewardLab != null)
        {
            RewardLab.text = reward_str;
        }
        if (NumLab != null)
        {
            int pNum;
            int.TryParse(num, out pNum);
            if (pNum >= 100000000)
            {
                // Large counts are shortened to one decimal: 250000000 shows as 2.5e and 15000 as
                // 1.5w; an unparsable count shows 0.
                NumLab.text = (pNum / 100000000.0f).ToString("0.0") + "e";
            }
            else if (pNum >= 10000)
            {
                NumLab.text = (pNum / 10000.0f).ToString("0.0") + "w";
            }
            else
            {
                NumLab.text = pNum.ToString();
            }
        }
        int quality = 0;
        bool isShowEffect = false;
        bool mFind = false;
        // The definitions table is locked while it is scanned for the first entry whose name
        // matches.
        lock(Global.mInterClient.mItemDesp2)
        foreach (KeyValuePair<object, InterMsg.InterItemDef> tmp in Global.mInterClient.mItemDesp2)
        {
            if (tmp.Value.mName == name)
            {
                quality = (int)tmp.Value.mQuality;
                mFind = true;
                break;
            }
        }
        if (!mFind)
        {
            if (mIndex < 10)
            {
                mIndex++;
                // Requests the definition and returns before the effect is set; the retried call
                // scans the table again.
                Global.mInterClient.GetItemDesp(0, name);
                CancelInvoke("UpdateData");
                Invoke("UpdateData", 0.5f);
                return;
            }
        }
        // Only these five qualities can show the glow, and only when the matching DisplayMap flag
        // is on.
        switch (quality)
        {
            case (int)E_ITEM_QUALITY.Blue:
                if (DisplayMap.mBlueEffectFlag)
                {
                    isShowEffect = true;
                }
                break;
            case (int)E_ITEM_QUALITY.Purple:
                if (DisplayMap.mPurpleEffectFlag)
                {
                    isShowEffect = true;
                }
                break;
            case (int)E_ITEM_QUALITY.Gold:
                if (DisplayMap.mGoldenEffectFlag)
                {
                    isShowEffect = true;
                }
                break;
            case (int)E_ITEM_QUALITY.Orange:
                if (DisplayMap.mOrangeEffectFlag)
                {
                    isShowEffect = true;
                }
                break;
            case (int)E_ITEM_QUALITY.Red:
                if (DisplayMap.mRedEffectFlag)
                {
                    isShowEffect = true;
                }
                break;
        }
        if (isShowEffect)
        {
            mEffectSP.gameObject.SetActive(true);
            // The starting frame is number 1 of the quality's sprite sequence in the item effect
            // atlas.
            mEffectSP.atlas = _uiMsgRec.Res_ItemEffect;
            switch (quality)
            {
                case (int)E_ITEM_QUALITY.Blue:
                    mEffectSP.spriteName = "蓝_00001";
                    break;
                case (int)E_ITEM_QUALITY.Purple:
                    mEffectSP.spriteName = "紫_00001";
                    break;
                case (int)E_ITEM_QUALITY.Gold:
                    mEffectSP.spriteName = "金_00001";
                    break;
                case (int)E_ITEM_QUALITY.Orange:
                    mEffectSP.spriteName = "橙_00001";
                    break;
                case (int)E_ITEM_QUALITY.Red:
                    mEffectSP.spriteName = "红_00001";
                    break;
                default:
                    break;
            }
        }
        mIsShowEffect = isShowEffect;
    }

    void UpdateData()
    {
        // No type id is passed, so mTypeID is set to its default 0 on each retry.
        SetData(mUrl, mReward, mName, mNum.ToString());
    }
}
