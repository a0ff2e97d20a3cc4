/*
 * Builds a horizontal list of RingItem entries from a message string and shows the selected
 * entry's image, name sprite, required count, attribute ranges and description. GetShenjie creates
 * the entries and picks a default, ClickItem changes the selection, and RefreshAttribute lets an
 * entry push attribute values that arrive later. HechengSuccess refreshes the held count and sets
 * flags that Update turns into a staged sequence: a ten-frame sprite animation, a ring reveal
 * starting at frame 5, a success panel fade-in, then a three-second countdown ending in Lingqu.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using InterMsg;
using UnityEngine;

public class RingControl : MonoBehaviour
{
    public Transform mShenjieListTran;

    public GameObject mBg;

    public GameObject mSelect;

    public UIPanel mSuccessUIPanel;

    public RingItem mRingItemPref;
    //所需数量
    public UILabel mNeedSuipianNumLab;
    //我的数量
    public UILabel mMySuipianNumLab;

    public UILabel mLingquSecondLab;

    /// <summary>
    /// Seconds counted by the auto-collect countdown; Lingqu resets it so the next success starts
    /// again from three.
    /// </summary>
    private float mLingquTime = 0.0f;
    //自动领取
    private bool mAutoLingquFlag;
    //领取内容
    private string mLingquStr = string.Empty;
    private string mSelectSjName = string.Empty;

    public UISprite mShenjieImgSp;

    public UISprite mShenjieNameSp;

    private bool mFreshAttribute = false;

    public UIDraggablePanel mRingUIDragPanel;

    public List<UILabel> mAttributeLabList;

    public UILabel mDespLab;

    //制作成功
    public List<UISprite> mHcSuccessSpList;

    public UISprite mMovieSp;

    private bool mShowMovieFlag = false;

    private float mMovieTime = 0.0f;

    private bool mShowHccgFlag = false;

    private bool mShowJz = false;

    public GameObject mJiezhiPanel;

    private UIMsgReceive _uiMsgRec;

    public UILabel mRoleDespLab;

	void Awake()
	{
			_uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
		mBg.transform.localScale = new Vector3(Screen.width * 2, Screen.height * 2, 1);
	}

    void Start()
    {
        Global.mInterClient.IconTalk("shenqijiezhi", string.Empty, "100");

        int tSipianNum = 0;
        // Locking the shared item collection keeps code that locks the same object from changing
        // it during the enumeration; HechengSuccess repeats this count.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {

            foreach (InterItem tItem in Global.mInterClient.mMainCharacter.mItems.Values)
            {
				if (!InterItemDef.IsPosInBag(tItem.mPosition)) {
					continue;
				}
                // Only bag items of type 19063 count, and their mZipNum values are summed, so two
                // stacks of 3 and 4 show 7.
                if (tItem.mTypeID == 19063)
                {
                    tSipianNum = tSipianNum + tItem.mZipNum;
                }
            }

        }
        mMySuipianNumLab.text = "(现有[00ff00]" + tSipianNum.ToString() + "[-]个碎片)";
    }

    void Update()
    {
        if(mShowJz)
        {
            // Alpha starts at 0 and gains 2 per second while scale starts at 1.5 and loses 1 per
            // second, so after about 0.5 s scale is near 1.0 and is then snapped to exactly one.
            if(mHcSuccessSpList[0].alpha < 1.0f)
            {
                mJiezhiPanel.transform.localScale += new Vector3(-Time.deltaTime, -Time.deltaTime, 0.0f);
                mHcSuccessSpList[0].alpha += (Time.deltaTime * 2.0f);
            }
            else
            {
                mJiezhiPanel.transform.localScale = Vector3.one;
                mShowJz = false;
            }
        }

        if (mShowMovieFlag)
        {
            // Each frame change waits at least 0.15 s, and leftover time is dropped by the reset
            // to zero; from "0", nine changes reach "9" and a tenth tick ends it, roughly 1.5 s.
            if (mMovieTime < 0.15f)
            {
                mMovieTime += Time.deltaTime;
            }
            else
            {
                mMovieTime = 0.0f;
                // Last frame: hide and rewind the animation, then start the success panel fade
                // from alpha 0 and the auto-collect countdown.
                if (mMovieSp.spriteName == "9")
                {
                    mShowMovieFlag = false;
                    mMovieSp.gameObject.SetActive(false);
                    mMovieSp.spriteName = "0";
                    mSuccessUIPanel.alpha = 0.0f;
                    mSuccessUIPanel.gameObject.SetActive(true);
                    mAutoLingquFlag = true;
                    mShowHccgFlag = true;
                }
                else
                {
                    // Halfway point: the ring reveal starts here, so mShowJz and this animation
                    // run at the same time.
                    if (mMovieSp.spriteName == "5")
                    {
						if(_uiMsgRec != null){
							_uiMsgRec._smelterTipsSound.PlaySound("008");
						}
                        mHcSuccessSpList[0].alpha = 0.0f;
                        mJiezhiPanel.transform.localScale = new Vector3(1.5f, 1.5f, 1.0f);
                        mHcSuccessSpList[0].gameObject.SetActive(true);
                        mShowJz = true;
                    }
                    // Sprite names must be integer strings for int.Parse; "5" becomes "6", and so
                    // on.
                    mMovieSp.spriteName = (int.Parse(mMovieSp.spriteName) + 1).ToString();
                }
            }
        }

        if (mShowHccgFlag)
        {
            if (mSuccessUIPanel.alpha < 1.0f)
            {
                mSuccessUIPanel.alpha += Time.deltaTime;
            }
            else
            {
                mShowHccgFlag = false;
            }
        }

        if (mAutoLingquFlag)
        {
            if (mLingquTime < 3.0f)
            {
                // Dividing by timeScale counts unscaled seconds, so the wait stays three real
                // seconds while timeScale is above zero.
                mLingquTime += Time.deltaTime / Time.timeScale;
                // Whole seconds left are shown by truncation: after 1.4 s, (int)1.4 is 1, so the
                // label shows 2.
                mLingquSecondLab.text = "[00ff00]" + (3 - (int)mLingquTime).ToString() + "[-] 秒自动领取"; 
            }
            else
            {
                Lingqu();
            }
        }
    }

    private void HechengSj()
    {
        if (!string.IsNullOrEmpty(mLingquStr))
        {
            Global.mInterClient.IconTalk("shenqijiezhi", string.Empty, mLingquStr);
        }
    }

    /// <summary>
    /// Ends the success display and stops the countdown; Update calls it at three seconds, and it
    /// is public for earlier calls.
    /// </summary>
    public void Lingqu()
    {
        mHcSuccessSpList[0].gameObject.SetActive(false);
        mSuccessUIPanel.gameObject.SetActive(false);
        mAutoLingquFlag = false;
        mLingquTime = 0.0f;
    }

    /// <summary>
    /// The sound plays for any message, but the count refresh and animation start only for a
    /// non-empty one.
    /// </summary>
    public void HechengSuccess(string msg)
    {
		if(_uiMsgRec != null){
			_uiMsgRec._smelterTipsSound.PlaySound("007");
		}
        if (!string.IsNullOrEmpty(msg))
        {
            int tSipianNum = 0;
            lock (Global.mInterClient.mMainCharacter.mItems)
            {

                foreach (InterItem tItem in Global.mInterClient.mMainCharacter.mItems.Values)
                {
					if (!InterItemDef.IsPosInBag(tItem.mPosition)) {
						continue;
					}
                    if (tItem.mTypeID == 19063)
                    {
                       tSipianNum = tSipianNum + tItem.mZipNum;
                    }
                }

            }
            mMySuipianNumLab.text = "(现有[00ff00]" + tSipianNum.ToString() + "[-]个碎片)";
        
            // msg must contain "?", otherwise IndexOf returns -1 and Substring throws. With
            // "fuhuojiezhi?x" the first sprite gets "fuhuojiezhi" and the second "fuhuo".
            string cHCJZ = msg.Substring(0,msg.IndexOf("?"));
            
            mHcSuccessSpList[0].spriteName = cHCJZ;
            mHcSuccessSpList[1].spriteName = cHCJZ.Replace("jiezhi",string.Empty);
            mShowMovieFlag = true;
            mMovieSp.gameObject.SetActive(true);
        }  
    }

    /// <summary>
    /// Each entry in msg is wrapped in "##" and holds underscore-separated fields in this order:
    /// entry name, sprite name, required count, collect string, description; empty or null input
    /// changes nothing.
    /// </summary>
    public void GetShenjie(string msg)
    {
        if (string.IsNullOrEmpty(msg))
        {
            return;
        }

        // The lazy quantifier stops each match at the next "##", so "##a##b##c##" yields "##a##"
        // and "##c##".
        Regex r = new Regex("##(.*?)##");
        MatchCollection mc = r.Matches(msg);

        int tNum = 0;
        foreach (Match match in mc)
        {
            if (!string.IsNullOrEmpty(match.Value))
            {
                string[] tShenjie = match.Value.Replace("##",string.Empty).Split('_');
                // Entries with fewer than five fields are skipped and take no list slot; fields
                // after the fifth are ignored.
                if (tShenjie.Length > 4)
                {
                    RingItem tNewRingItem = (RingItem)Instantiate(mRingItemPref);
                    tNewRingItem.transform.parent = mShenjieListTran;
                    // Accepted entries are laid out 150 units apart by their own index, so the
                    // third sits at x = 300.
                    tNewRingItem.transform.localPosition = new Vector3(tNum * 150, 0, -1);
                    tNewRingItem.transform.localScale = Vector3.one;

                    UIButtonMessage tButtonMessage = tNewRingItem.GetComponent<UIButtonMessage>();
                    if (tButtonMessage != null)
                    {
                        tButtonMessage.target = this.gameObject;
                    }

                    tNewRingItem.SetData(tShenjie[0], tShenjie[1], tShenjie[2], tShenjie[3], tShenjie[4]);

                    // The random entry's required count replaces the literal "50" in the role
                    // description text.
                    if (tShenjie[1] == "suijijiezhi")
                    {
                        mRoleDespLab.text = mRoleDespLab.text.Replace("50", tNewRingItem.mNeedNum.ToString());
                    }

                    // The first accepted entry becomes the default selection; its attribute values
                    // may still be zero until its RingItem finds a definition and calls
                    // RefreshAttribute.
                    if (tNum == 0)
                    {
                        mLingquStr = tNewRingItem.mLingquStr;
                        mSelect.transform.localPosition = tNewRingItem.transform.localPosition;
                        mShenjieImgSp.spriteName = tNewRingItem.mSjImgSp.spriteName;
                        mShenjieImgSp.MakePixelPerfect();
                        mShenjieNameSp.spriteName = tNewRingItem.mSjImgSp.spriteName.Replace("jiezhi", string.Empty);
                       
						
						mAttributeLabList[0].text = tNewRingItem.mWulifangyuMin + "-" + tNewRingItem.mWulifangyuMax;
						mAttributeLabList[1].text = tNewRingItem.mMofafangyuMin + "-" + tNewRingItem.mMofafangyuMax;
						mAttributeLabList[2].text = tNewRingItem.mWuliGongjiMin + "-" + tNewRingItem.mWuliGongjiMax;
						mAttributeLabList[3].text = tNewRingItem.mMofagongjiMin + "-" + tNewRingItem.mMofagongjiMax;
						mAttributeLabList[4].text = tNewRingItem.mDaoshugongjiMin + "-" + tNewRingItem.mDaoshugongjiMax;

                        mNeedSuipianNumLab.text = tNewRingItem.mNeedNum;
                        mDespLab.text = TipStringHander(tNewRingItem.mDesp);
                    }

                    // ClickItem overrides the default when the entry's sprite matches the name set
                    // by RingSelect, so RingSelect must run before this method to take effect.
                    if (tNewRingItem.mSjImgSp.spriteName == mSelectSjName)
                    {
                        ClickItem(tNewRingItem.gameObject);
                    }
                    tNum++;
                }
            }
        }
        if (tNum > 7)
        {
            mRingUIDragPanel.enabled = true;
        }
        else
        {
            mRingUIDragPanel.enabled = false;
        }
    }

    /// <summary>
    /// Moves the highlight to the clicked entry and shows its data; the name sprite is the image
    /// name without "jiezhi", so "hushenjiezhi" becomes "hushen".
    /// </summary>
    public void ClickItem(GameObject sender)
    {
        if (sender != null)
        {
            mSelect.transform.localPosition = sender.transform.localPosition;
            RingItem tRingItem = sender.GetComponent<RingItem>();
            if (tRingItem != null)
            {
                mShenjieImgSp.spriteName = tRingItem.mSjImgSp.spriteName;
                mShenjieImgSp.MakePixelPerfect();
                mShenjieNameSp.spriteName = tRingItem.mSjImgSp.spriteName.Replace("jiezhi", string.Empty);

                mLingquStr = tRingItem.mLingquStr;
                mNeedSuipianNumLab.text = tRingItem.mNeedNum;

                // The random entry has no fixed values, so every range and the description show
                // question marks.
                if (mShenjieImgSp.spriteName == "suijijiezhi")
                {
                    mAttributeLabList[0].text = "?-?";
                    mAttributeLabList[1].text = "?-?";
                    mAttributeLabList[2].text = "?-?";
                    mAttributeLabList[3].text = "?-?";
                    mAttributeLabList[4].text = "?-?";
                    mDespLab.text = "?";
                }
                else
                {
                    mAttributeLabList[0].text = tRingItem.mWulifangyuMin + "-" + tRingItem.mWulifangyuMax;
                    mAttributeLabList[1].text = tRingItem.mMofafangyuMin + "-" + tRingItem.mMofafangyuMax;
                    mAttributeLabList[2].text = tRingItem.mWuliGongjiMin + "-" + tRingItem.mWuliGongjiMax;
                    mAttributeLabList[3].text = tRingItem.mMofagongjiMin + "-" + tRingItem.mMofagongjiMax;
                    mAttributeLabList[4].text = tRingItem.mDaoshugongjiMin + "-" + tRingItem.mDaoshugongjiMax;
                    mDespLab.text = TipStringHander(tRingItem.mDesp);
                }
               
            }
        }
    }

    /// <summary>
    /// Called by RingItem once its definition loads; values are written only if that entry's sprite
    /// is the one shown, so an unselected entry cannot overwrite the detail area.
    /// </summary>
    public void RefreshAttribute(GameObject sender)
    {
        if (sender != null)
        {
            RingItem tRingItem = sender.GetComponent<RingItem>();
            if (tRingItem != null)
            {
                if (mShenjieImgSp.spriteName == tRingItem.mSjImgSp.spriteName)
                {

                    mAttributeLabList[0].text = tRingItem.mWulifangyuMin + "-" + tRingItem.mWulifangyuMax;
                    mAttributeLabList[1].text = tRingItem.mMofafangyuMin + "-" + tRingItem.mMofafangyuMax;
                    mAttributeLabList[2].text = tRingItem.mWuliGongjiMin + "-" + tRingItem.mWuliGongjiMax;
                    mAttributeLabList[3].text = tRingItem.mMofagongjiMin + "-" + tRingItem.mMofagongjiMax;
                    mAttributeLabList[4].text = tRingItem.mDaoshugongjiMin + "-" + tRingItem.mDaoshugongjiMax;
                }
            }
        }
    }

    /// <summary>
    /// Turns HTML-like markup into label markup and returns null or empty input unchanged:
    /// "&lt;font color='#ff0000'&gt;hot&lt;/font&gt;" becomes "[ff0000]hot[-]".
    /// </summary>
    private string TipStringHander(string desp)
    {
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("<br/>", "\n");
            desp = desp.Replace("</br>", string.Empty);
            // This must run before the "'>" replacement, which turns every "'>" in the text into
            // "]", not just those closing a font tag.
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", "[-]");

            foreach (string cColorNode in coordinate.I_Color.Keys)
            {
                desp = desp.Replace(cColorNode, coordinate.I_Color[cColorNode]);
            }
        }

        return desp;
    }

    /// <summary>
    /// Only 1, 2 and 3 set a preselect name; other values keep the previous one. GetShenjie reads
    /// it, so call this first.
    /// </summary>
    public void RingSelect(int RingIndex)
    {
        switch (RingIndex)
        {
            case 1:
                mSelectSjName = "fuhuojiezhi";
                break;
            case 2:
                mSelectSjName = "hushenjiezhi";
                break;
            case 3:
                mSelectSjName = "shixuejiezhi";
                break;
            default:
                break;
        }
    }
}
