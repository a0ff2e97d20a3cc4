/*
 * Drives a four-tab activity guide: each tab highlights its header and calls GetData with an index
 * from 0 to 3, which picks an XML file from the local cache or the remote asset path and loads it
 * in the GetXmlData coroutine. That coroutine rebuilds the scrolling list of TesewanfaItem rows
 * and selects the first one. ClickActivityItem then fills the detail area with the row's time, a
 * description or a downloaded image, and reward icons. mState, mTesewanfaItemList, mLinkText and
 * mRewardIconStr carry the current tab, rows and selection between these steps, and GotoActivity
 * uses the stored link to travel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using GarteRel;
using System.Text;
using InterMsg;
using System.Diagnostics;
using System.IO;

public class TesewanfaPanel : MonoBehaviour
{
	public List<UISprite> mBgList;
	public UITexture mHdImg;
	public UILabel mTimeLab;
	public UILabel mTimeStateLab;
	public UILabel mHdDescribeLab;
	public GameObject mSelectBg;
	public TesewanfaItem mTesewanfaItemPref;
	public UIPanel mTesewanfaItemListPanel;
	public GameObject mGotoActivityButton;
	public RewardItem mRewardPref;
	public Transform mRewardListPanel;
	/// <summary>
	/// Tab index of the list currently shown; it is set only when an XML load parses, and
	/// ClickActivityItem reads it to choose text or image.
	/// </summary>
	private int mState;
    private UIMsgReceive _uiMsgRec;
    public UIDraggablePanel mUIDragPanel;
    public GameObject mScrollPanel;

	void Start()
	{
        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        // Opens tab 0 on start, which also sets all four header sprites.
        Click_RCHD();
	}

	void Update()
	{
	
	}

	/// <summary>
    /// 日常活动
	/// </summary>
	void Click_RCHD()
	{
		// Exactly one header gets the selected sprite and the other three get the normal one; each
		// Click_ method follows this pattern with its own index.
		mBgList[0].spriteName = "biapqian_a";
		mBgList[1].spriteName = "biapqian_b";
		mBgList[2].spriteName = "biapqian_b";
		mBgList[3].spriteName = "biapqian_b";
        foreach (UISprite sp in mBgList)
			sp.MakePixelPerfect();
        GetData(0);
	}
	
	/// <summary>
	/// 副本系统
	/// </summary>
	void Click_FBSystem()
	{
		mBgList[0].spriteName = "biapqian_b";
		mBgList[1].spriteName = "biapqian_a";
		mBgList[2].spriteName = "biapqian_b";
		mBgList[3].spriteName = "biapqian_b";
		foreach (UISprite sp in mBgList)
			sp.MakePixelPerfect();

		GetData(1);
	}
	
	/// <summary>
	/// 精英Boss
	/// </summary>
	void Click_EliteBoss()
	{
		mBgList[0].spriteName = "biapqian_b";
		mBgList[1].spriteName = "biapqian_b";
		mBgList[2].spriteName = "biapqian_a";
		mBgList[3].spriteName = "biapqian_b";
		foreach (UISprite sp in mBgList)
			sp.MakePixelPerfect();
		
		GetData(2);
	}
	
	/// <summary>
	/// 世界Boss
	/// </summary>
	void Click_WorldBoss()
	{
		mBgList[0].spriteName = "biapqian_b";
		mBgList[1].spriteName = "biapqian_b";
		mBgList[2].spriteName = "biapqian_b";
		mBgList[3].spriteName = "biapqian_a";
		foreach (UISprite sp in mBgList)
			sp.MakePixelPerfect();
		
		GetData(3);
	}

	private IEnumerator GetXmlData(string url, int state)
	{
		WWW getData = new WWW(url);
		yield return getData;
		// On a load error only a log line is written, and the current list, tab and selection stay
		// as they were.
		if (getData.error != null)
		{
			UnityEngine.Debug.Log("error==" + getData.error);
		}
		else
		{
            XmlDocument xmlDoc = new XmlDocument();
			string strXml = Encoding.UTF8.GetString(getData.bytes, 0, getData.bytes.Length);
            // Removes a leading byte-order mark together with the UTF-8 declaration, but only when
            // both appear in exactly this form; otherwise the text is parsed as it is.
            xmlDoc.LoadXml(strXml.Replace("\uFEFF<?xml version=\"1.0\" encoding=\"UTF-8\"?>",string.Empty));
 
            XmlNodeList nodeList = null;
			// A missing "xml" node or any failure while selecting it is swallowed, leaving
			// nodeList null so the old list stays.
			try{
                nodeList = Global.SelectNodeFromXmlDocument(xmlDoc, "xml").ChildNodes;
			}
			catch{}

            if (nodeList != null)
            {
                // mState is set before any row is created, so the automatic selection of the first
                // row already sees the new tab.
                mState = state;
                mTesewanfaItemList.Clear();
                if (mUIDragPanel != null)
                {
                    // Restriction is switched off and any running spring motion is removed so the
                    // panel is not pulled around while rows are replaced; then its position and
                    // clip range return to fixed starting values.
                    mUIDragPanel.restrictWithinPanel = false;
                }
                SpringPanel sp = mUIDragPanel.GetComponent<SpringPanel>();
                if (sp != null)
                {
                    Destroy(sp);
                }
                mTesewanfaItemListPanel.transform.localPosition = new Vector3(-371, 167, -1);
                mTesewanfaItemListPanel.clipRange = new Vector4(172, -216, 678, 520);
                // Every old row is destroyed except the object holding the selection highlight,
                // which is reused.
                foreach (Transform child in mTesewanfaItemListPanel.transform)
                {
                    if (child == mSelectBg.transform.parent)
                        continue;
                    Destroy(child.gameObject);
                }
                
                Resources.UnloadUnusedAssets();
                int i = 0;
                foreach (XmlNode xn in nodeList)
                {
                    if (xn.Name == "item")
                    {
                        string name_id = string.Empty;
                        string time_state = string.Empty;
                        string time = string.Empty;
                        string level = string.Empty;
                        string desp = string.Empty;
                        string link_text = string.Empty;
                        string reward = string.Empty;
                        // Unknown tags, id and name are ignored, and a tag with empty text leaves
                        // its field empty; position feeds the link text.
                        foreach (XmlNode itemNode in xn.ChildNodes)
                        {
                            switch (itemNode.Name)
                            {
                                case "id":
                                    break;
                                case "name":
                                    break;
                                case "name_id":
                                    if (!string.IsNullOrEmpty(itemNode.InnerText))
                                    {
                                        name_id = itemNode.InnerText;
                                    }
                                    break;
                                case "time_state":
                                    if (!string.IsNullOrEmpty(itemNode.InnerText))
                                    {
                                        time_state = itemNode.InnerText;
                                    }
                                    break;
                                case "time":
                                    if (!string.IsNullOrEmpty(itemNode.InnerText))
                                    {
                                        time = itemNode.InnerText;
                                    }
                                    break;
                                case "level":
                                    if (!string.IsNullOrEmpty(itemNode.InnerText))
                                    {
                                        level = itemNode.InnerText;
                                    }
                                    break;
                                case "desp":
                                    if (!string.IsNullOrEmpty(itemNode.InnerText))
                                    {
                                        desp = itemNode.InnerText;
                                    }
                                    break;
                                case "position":
                                    if (!string.IsNullOrEmpty(itemNode.InnerText))
                                    {
                                        link_text = itemNode.InnerText;
                                    }
                                    break;
                                case "reward":
                                    if (!string.IsNullOrEmpty(itemNode.InnerText))
                                    {
                                        reward = itemNode.InnerText;
                                    }
                                    break;
                            }
                        }
                        TesewanfaItem titem = Instantiate(mTesewanfaItemPref) as TesewanfaItem;
                        if (titem != null)
                        {
                            titem.transform.parent = mTesewanfaItemListPanel.transform;
                            // Rows sit 87 units apart going down, e.g. the third row (i = 2) at y
                            // -174; ClickActivityItem uses the same spacing for the highlight.
                            titem.transform.localPosition = new Vector3(0, -87 * i, 0);
                            titem.transform.localScale = Vector3.one;
                            titem.SetItemData(name_id, time_state, time, level, desp, link_text, reward, state);
                            UIButtonMessage uiButtonMsg = titem.GetComponent<UIButtonMessage>();
                            if (uiButtonMsg != null)
                            {
                                // Routes the row's button message to this panel instead of the
                                // prefab's own target.
                                uiButtonMsg.target = gameObject;
                            }
                            mTesewanfaItemList.Add(titem);
                            // The first row is selected as soon as it exists, so whenever the list
                            // has rows the detail area matches the new list.
                            if (i == 0)
                            {
                                ClickActivityItem(titem.gameObject);
                            }
                            // i counts only rows actually created, so it drives both the layout
                            // and the scroll decision below.
                            i++;
                        }
                    }
                }
                if (mUIDragPanel != null)
                {
                    // Up to six rows fit without scrolling, so dragging and the scroll panel are
                    // turned off; from seven rows on both are enabled with restriction back on.
                    if (i <= 6)
                    {
                        mUIDragPanel.enabled = false;
                        mScrollPanel.SetActive(false);
                    }
                    else
                    {
                        mUIDragPanel.restrictWithinPanel = true;
                        mUIDragPanel.enabled = true;
                        mScrollPanel.SetActive(true);
                    }
                }
            }
			if(getData != null && getData.assetBundle!=null)
			{
                AssetManager.UnloadAssetBundle(getData.assetBundle);
			}
			getData = null;
		}
	}

	List<TesewanfaItem> mTesewanfaItemList = new List<TesewanfaItem>();
	public void GetData(int state)
	{
        string url = StaticData.SavePath + "/cache/data/xml/";
        switch(state)
        {
            case 0:
                url += "TesewanfaXml/" + "rchd.xml";
                break;
            case 1:
                url += "TesewanfaXml/" + "fbxt.xml";
                break;
            case 2:
                url += "TesewanfaXml/" + "jyboss.xml";
                break;
            case 3:
                url += "TesewanfaXml/" + "sjboss.xml";
                break;
        }
        if (File.Exists(url))
        {
            url = "file://" + url;
        }
        else
        {
            url = Global.ASSERT_PATH + url.Substring(url.LastIndexOf("TesewanfaXml/"));
        }
		StartCoroutine(GetXmlData(url, state));
	}

	void ClickActivityItem(GameObject sender)
	{
		if (sender != null)
		{
			TesewanfaItem item = sender.GetComponent<TesewanfaItem>();
			if (item != null)
			{
				// The row's position in the list places the highlight, matching the -87 spacing
				// used when the rows were created.
				int index = mTesewanfaItemList.IndexOf(item);
				mSelectBg.transform.localPosition = new Vector3(mSelectBg.transform.localPosition.x, -87 * index, mSelectBg.transform.localPosition.z);
                // For this one activity sprite the comma-separated times are shown one per line,
                // e.g. "10:00,20:00" becomes two lines.
                if (item.mHdNameSP.spriteName == "shuangbeijingyan")
                {
                    mTimeLab.text = item.mTime.Replace(",", "\n");
                }
                else
                {
                    mTimeLab.text = item.mTime;
                }
				mTimeStateLab.text = item.mTimeState + "：";
				// Link text and reward string are kept for GotoActivity and UpdateRewardImg.
				mLinkText = item.mLinkText;
                mRewardIconStr = item.mRewardIcon;
				CreateRewardItem(item.mRewardIcon);
				// The go button is shown only when the row has link text.
				if(string.IsNullOrEmpty(item.mLinkText))
				{
					mGotoActivityButton.SetActive(false);
				}
				else
				{
					mGotoActivityButton.SetActive(true);
				}
				// The previous image's material is detached and destroyed, and unused assets are
				// released, before the new selection is shown.
				if (mHdImg.mainTexture != null)
				{
					Material mat = mHdImg.material;
					mHdImg.material = null;
					Destroy(mat);
					Resources.UnloadUnusedAssets();
				}
                // Tab 0 shows the description text; tabs 1 to 3 hide it and load an image named
                // after the row's name id, e.g. tab 3 with name id abc loads
                // <ASSERT_PATH>Activity/WorldBoss/abc_tu.jpg.
                if (mState == 0)
                {
                    mHdImg.gameObject.SetActive(false);
                    mHdDescribeLab.gameObject.SetActive(true);
                    mHdDescribeLab.text = item.mDesp;
                }
                else
                {
                    mHdDescribeLab.gameObject.SetActive(false);
                    mHdImg.gameObject.SetActive(true);
                    string url = Global.ASSERT_PATH + "Activity/";
                    if (mState == 1)
                    {
                        url += "FBSystem/";
                    }
                    if (mState == 2)
                    {
                        url += "EliteBoss/";
                    }
                    if (mState == 3)
                    {
                        url += "WorldBoss/";
                    }
                    url += item.mNameId + "_tu.jpg";
                    // Each selection starts its own download, so when rows are clicked quickly the
                    // request that finishes last sets the image.
                    StartCoroutine(GetImgData(url)); 
                }
			}
		}
	}

	private IEnumerator GetImgData(string url)
	{
		WWW getData = new WWW(url);
		yield return getData;

		// On error only a log line is written and the image gets no new texture.
		if (getData.error != null)
		{
			UnityEngine.Debug.Log("getData.error==" + getData.error);
		}
		else
		{
			mHdImg.mainTexture = Global.byte2texture(getData.bytes); 
		}
	}

	void CreateRewardItem(string reward_str)
	{
		foreach(Transform child in mRewardListPanel)
		{
			Destroy(child.gameObject);
		}
		
		Resources.UnloadUnusedAssets();
		
		// Rewards are separated by '_', and each is either name:typeId or a bare type id. Split
		// returns at least one element, so an empty string still creates one item with type id 0.
		string[] rl=reward_str.Split('_');
		if (rl.Length > 0)
		{
			for (int i=0; i<rl.Length; i++)
			{
				RewardItem ritem = Instantiate(mRewardPref) as RewardItem	;
				ritem.transform.parent = mRewardListPanel;
				// Up to 3 items sit at full size 130 apart; 4 to 6 sit at half size 60 apart, one
				// row lower; 7 to 12 form a half-size grid of six per row, e.g. i = 7 goes to
				// column 1, row 1 at (60, -50). Beyond 12 no branch sets position or scale.
				if (rl.Length <= 3)
				{
					ritem.transform.localPosition = new Vector3(130 * i, 0, -1);
					ritem.transform.localScale = Vector3.one;
				}
				else if (rl.Length <= 6)
				{
					ritem.transform.localPosition = new Vector3(60 * i, -25, -1);
					ritem.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
				}
				else if (rl.Length <= 12)
				{
					int cou = i / 6;
					int ind = i % 6;
					ritem.transform.localPosition = new Vector3(60 * ind, -50 * cou, -1);
					ritem.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
				}

				UIButtonMessage uiButtonMsg = ritem.GetComponent<UIButtonMessage>();
				if (uiButtonMsg != null)
				{
					uiButtonMsg.target = gameObject;
				}

                string[] one_info = rl[i].Split(':');
                int itemTypeId = 0;
                // With a name part the name is passed to the item, which ShowItemTips later needs;
                // a bare id gives no name. An id that does not parse becomes type id 0.
                if (one_info.Length > 1)
                {
                    int.TryParse(one_info[1], out itemTypeId);
                    string icon_str = "data/i/" + ToolsID2String.tran(itemTypeId) + ".jpg";
                    ritem.SetData(icon_str, string.Empty, one_info[0],"1", 0);
                }
                else
                {
                    int.TryParse(rl[i], out itemTypeId);
                    string icon_str = "data/i/" + ToolsID2String.tran(itemTypeId) + ".jpg";
                    ritem.SetData(icon_str, string.Empty, string.Empty,"1", 0);
                }
			}
		}
	}

    string mRewardIconStr = string.Empty;
    /// <summary>
    /// Rebuilds the reward icons from the last selected row's string without touching the rest of
    /// the detail area.
    /// </summary>
    public void UpdateRewardImg()
    {
        CreateRewardItem(mRewardIconStr);//事件
    }

	string mLinkText=string.Empty;
	void GotoActivity()
	{
        // While the VIP timer is positive the link goes to the link parser as a fly event, e.g.
        // link m1_120_80 becomes event:fly_m1_120_80_1; otherwise the character walks there.
        if (!string.IsNullOrEmpty(mLinkText))
		{
            if (_uiMsgRec != null && UIMsgReceive.VIPTIME > 0)
            {
                string txt_event = "event:fly_" + mLinkText + "_1";
                _uiMsgRec._xmlDataParse.ParseLinkText(txt_event, string.Empty, false, 0);
            }
            else 
            {
                //如果没有vip飞鞋，则执行普通寻路
                string[] RoadArr = mLinkText.Split('_');
                // The link splits as map_x_y with an optional fifth part passed on, so it needs at
                // least three parts; e.g. m1_120_80 gives map m1, x 120, y 80, and a coordinate
                // that does not parse becomes 0. The target is also stored on DisplayMap.
                int x = 0;
                int y = 0;
                int.TryParse(RoadArr[1], out x);
                int.TryParse(RoadArr[2], out y);
                DisplayMap.mLastFindMap = RoadArr[0];
                DisplayMap.mLastFindMapX = x;
                DisplayMap.mLastFindMapY = y;
                if (RoadArr.Length > 4)
                {
                    DisplayMap.CrossAutoFindRoad(RoadArr[0], x, y, RoadArr[4], 1);
                }
                else
                {
                    DisplayMap.CrossAutoFindRoad(RoadArr[0], x, y, string.Empty, 1);
                }
            }
		}
		// The watch-activity message is sent even when there is no link.
		Msgparam pm = new Msgparam();
		pm.msgType = (int)MsgType.SSWatchActivity;
		Global.mUIReceive.SendMessage("uiToui", pm);
	}

	public void ShowItemTips(GameObject sender)
	{
		if (sender != null)
		{
			RewardItem item = sender.GetComponent<RewardItem>();
			// Only reward items with a name show tips; rewards given as a bare id have none.
			if (item != null && !string.IsNullOrEmpty(item.mName))
			{
				_uiMsgRec._xmlDataParse.ShowItemTips(item.mName);
			}
		}
	}
}
