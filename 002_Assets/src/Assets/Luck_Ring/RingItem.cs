/*
 * Holds one ring entry's data for RingControl and, for named entries, copies attribute ranges from
 * the item definition whose mName matches. When no definition is found it requests one and retries
 * every 0.3 seconds until it appears, then pushes the values back through RefreshAttribute. The
 * random entry skips the lookup and spins its image instead.
 */
using InterMsg;
using UnityEngine;

public class RingItem : MonoBehaviour {

    public UISprite mSjImgSp;

    public GameObject mSuiji;

    private string mSjName = string.Empty;

    public string mNeedNum = string.Empty;

    public string mDesp = string.Empty;

    public string mLingquStr = string.Empty;

    public bool mHasAttribute = false;

    public int mWulifangyuMin = 0;

    public int mWulifangyuMax = 0;

    public int mMofafangyuMin = 0;

    public int mMofafangyuMax = 0;

    public int mWuliGongjiMin = 0;

    public int mWuliGongjiMax = 0;

    public int mMofagongjiMin = 0;

    public int mMofagongjiMax = 0;

    public int mDaoshugongjiMin = 0;

    public int mDaoshugongjiMax = 0;

    private UIMsgReceive _uiMsgRec;
	void Start () {
	
	}

	void Awake()
	{
			_uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
	}
	// Update is called once per frame
	void Update () {
        // While the random marker is active, the image turns 5 degrees about y each frame.
        if (mSuiji.activeSelf)
        {
            if (mSjImgSp.transform.localEulerAngles.y < 360.0f)
            {
                mSjImgSp.transform.localEulerAngles += new Vector3(0.0f,5.0f,0.0f);
            }
            else
            {
                mSjImgSp.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            }
        }
	}

    /// <summary>
    /// Fields come in GetShenjie's split order; the random entry is marked as having attributes
    /// without any lookup.
    /// </summary>
    public void SetData(string shenjie_name, string sprite_name, string need_num, string lingqu_str, string shenqi_attribute)
    {
        mSjName = shenjie_name;
        mSjImgSp.spriteName = sprite_name;
        mDesp = shenqi_attribute;
        mNeedNum = need_num;
        mLingquStr = lingqu_str;

        if (sprite_name == "suijijiezhi")
        {
            mHasAttribute = true;
            mSuiji.SetActive(true);
            mSjImgSp.MakePixelPerfect();
        }
        else
        {
            mSuiji.SetActive(false);
            GetItemDesp();
        }
    }

    private void GetItemDesp()
    {
        // Locked while enumerating so code locking the same definition table cannot change it
        // mid-loop.
        lock (Global.mInterClient.mItemDesp2)
        {
            foreach (InterItemDef tItemDef in Global.mInterClient.mItemDesp2.Values)
            {
                if (tItemDef.mName == mSjName)
                {
                    mHasAttribute = true;
                    mWulifangyuMin = tItemDef.mAC;
                    mWulifangyuMax = tItemDef.mACMax;
                    mMofafangyuMin = tItemDef.mMAC;
                    mMofafangyuMax = tItemDef.mMACMax;
                    mWuliGongjiMin = tItemDef.mDC;
                    mWuliGongjiMax = tItemDef.mDCMax;
                    mMofagongjiMin = tItemDef.mMC;
                    mMofagongjiMax = tItemDef.mMCMax;
                    mDaoshugongjiMin = tItemDef.mSC;
                    mDaoshugongjiMax = tItemDef.mSCMax;

                    // Found values are pushed to the ring panel reached through the smelter panel;
                    // any missing link in that chain skips the push.
                    if ((_uiMsgRec!=null)&&
						(_uiMsgRec.smelterPanel!=null))
                    {
						Smelter tIcon = _uiMsgRec.smelterPanel.GetComponent<Smelter>();
						if((tIcon!=null)&&
						   (tIcon.RingPanel!=null))
						{
							RingControl tRingControl = tIcon.RingPanel.GetComponent<RingControl>();
							if(tRingControl!=null)
							{
								tRingControl.RefreshAttribute(this.gameObject);
							}
						}
                    }
                    break;
                }
            }
        }

        if (!mHasAttribute)
        {
            Global.mInterClient.GetItemDesp(0, mSjName);
            // CancelInvoke drops any pending retry first, so repeated calls leave a single
            // scheduled lookup; there is no retry limit.
            CancelInvoke("GetItemDesp");
            Invoke("GetItemDesp", 0.3f);
        }
    }
}
