/*
 * Drives a shop window that runs in one of three modes chosen by DisplayMap.mMallState: 0 for the
 * mall with category tabs, 1 for an NPC shop, and 2 for the guild shop. OpenMall calls SetMallUI
 * to pick the item-list parent and the frame sizes for the mode, then lays out the frame.
 * RecieveCommmessage later takes a goods list, clears the old rows and restarts the LoadItem
 * coroutine, which builds one MallItem per good. Clicking a row fills shared selection fields
 * (Name, Price, Price_Type, Pos, Good_ID, Type_ID, BuyLimitCount), which the buy panel, Update's
 * per-frame quantity clamp and SureButton_Click then read. A separate repair panel estimates
 * repair gold for worn items and sends the repair requests.
 */
using UnityEngine;
using System.Collections;
using InterMsg;
using System.Collections.Generic;


public class Mall : MonoBehaviour
{
    public UISprite DuiHuanLv;
    public int MallPanelStatus;
	
	/// <summary>
	/// Category tab sprites. The tab at currentPage gets "annius_a" and the rest get "annius_b".
	/// LoadItem and RecieveCommmessage treat a highlighted tab 0 as the hot-sell tab.
	/// </summary>
	public UISprite[] buttonSp;
	/// <summary>
	/// Index 0 hosts the item tip panel built by SetShowPanelPos, and index 1 is the quantity and
	/// confirm buy panel. Start hides both.
	/// </summary>
	public GameObject[] showPanel;
	/// <summary>
	/// Parent of the item rows for the current mode. SetMallUI points it at one of the three lists
	/// below, so SetMallUI has to run before RecieveCommmessage builds rows under it.
	/// </summary>
	public Transform CommodityTran;
	public Transform mMallItemList;
	public Transform mNpcShopItemList;
	public Transform mGuildShopItemList;
	public UIDraggablePanel CommDragg;
	/// <summary>
	/// Buy panel labels: 0 is the item name, 1 the quantity, 2 the total price and 3 the unit
	/// price, as written by SetBuyPanelMess and Update.
	/// </summary>
	public UILabel[] buyLabel;
	public UIInput countInput;
	public UIScrollBar scrollBar;
	public Shader Item_Shader;
	private GameObject ShowItemPref;
	private GameObject ShowItemPanel;
	public GameObject MallItem;
	/// <summary>
	/// Balance labels refreshed every frame in Update: 0 and 1 from mVCoin and mVCoinBind, 2 and 3
	/// from mGameMoney and mGameMoneyBind.
	/// </summary>
	public UILabel[] coinLabel;
    /// <summary>
    /// Parallel lists filled in the same order by LoadItem and emptied together by DestroyObject,
    /// so index i in ItemArr, mallArr and ItemID refers to the same good.
    /// </summary>
    private List<InterGoods> GoodArr = new List<InterGoods>();
    private List<GameObject> ItemArr = new List<GameObject>();
    private List<MallItem> mallArr = new List<MallItem>();
    private List<string> ItemExplain = new List<string>();
    private List<string> ExpText = new List<string>();
    private List<int> ItemID = new List<int>();
	/// <summary>
	/// currentPage is the highlighted tab, and lastPage holds the previous one so ShowCurrentPage
	/// repaints the tabs only when they differ.
	/// </summary>
	private int currentPage = 0;
	private int lastPage;
	/// <summary>
	/// Source id taken from the "srcid" entry of the last non-guild goods message and passed to
	/// NpcBuy.
	/// </summary>
	private uint shopID;
	
	/// <summary>
	/// Details of the selected good, copied from its InterGoods by SetShowPanelPos or
	/// BuyButtonClick and read by the buy panel and SureButton_Click.
	/// </summary>
	private int Good_ID;
	private int Type_ID;
	private string Weight;
	private int Price;
	private int Price_Type;
    /// <summary>
    /// Quantity parsed from buyLabel[1] and clamped by Update every frame while the buy panel is
    /// open. SureButton_Click buys this many.
    /// </summary>
    private int count;
	private int number;
	
	private int Pos;
    /// <summary>
    /// Display name of the selected item. Goods are matched to it by comparing item definition
    /// names, so when two goods share a name the later one in GoodArr ends up selected.
    /// </summary>
    public string Name = string.Empty;
	/// <summary>
	/// Purchase limit of the selected good, from limit_param. In guild mode it caps the quantity,
	/// and a value of 0 or less lets the quantity fall to 0.
	/// </summary>
	private int BuyLimitCount;
	
	/// <summary>
	/// isShowBuying is true while the buy panel is open, and isShowIntro while the tip panel is
	/// open. Update's click handling and quantity clamp are gated on these two flags.
	/// </summary>
	private bool isShowBuying = false;
	private bool isShowIntro = false;
	
	public Material currentMat;
    private Transform TopAnchor;

    /// <summary>
    /// ShowPanel component of the current tip panel instance. Update reads its click and close
    /// flags.
    /// </summary>
    private ShowPanel sp;
	private string[] buttonSpName = {"rexiao","jinyan","yaopin","zahuo","bangdings"};

    public UISprite mVIPButton;
    public UISlider mSlider;
    public UITexture mBuyIcon;
    
    /// <summary>
    /// Frame sizes written by SetMallUI for the current mode and consumed by OpenMall when it
    /// positions and scales the inner and outer frame pieces.
    /// </summary>
    public int width;
	public int height;
    public int innerToTop;
    public int innerBGWidth;
    public int innerBGHeight;
    public int innerHuawenLTToLeft;
    public int innerHuawenLRToLeft;
    public Transform mInnerBgTran;
    public List<Transform> mInnerBg;
    public List<Transform> mOutBg;
    public List<Transform> mHuawenList;
	public GameObject mMallUI;
    public GameObject mNpcShopUI;
    public GameObject mGuildShopUI;

    public UILabel mGongxianzhiLab;

    private XmlDataParse _xmlDataParse;
    public UISprite mTitleSp;
    public UISprite mPriceTypeSp;
    /// <summary>
    /// Names seen on the mall's hot-sell tab. Other mall tabs flag a row as hot when its name is in
    /// this list, so the list holds the names from the most recent hot-sell load.
    /// </summary>
    private List<string> mHotSellNameList = new List<string>();
	public GameObject mBuySuo;
    private UIMsgReceive _uiMsgRec;

    public GameObject mRepairPanel;   
    public UILabel mRepairGoldLab;
    /// <summary>
    /// Local x the item list is put back to whenever a new list arrives. SetMallUI sets it per
    /// mode.
    /// </summary>
    public float mItemListX;

    public GameObject mKaohuoYuanbao;
    public GameObject mKaohuoBdYuanbao;
    public UILabel mKaohuoYbLab;
    public UILabel mKaohuoBdYbLab;

    private int mShowBgState;//0是单排，1是双排
    public UIPanel mJiantouShang;
    public UIPanel mJiantouXia;

    private Recieve mRecieve;
    /// <summary>
    /// Counts mouse releases made away from the tip panel. Update closes the tip on the second one.
    /// </summary>
    private int countt;
    private string recieveText;
    /// <summary>
    /// Repair gold estimated by ShowRepairPanel. Repair compares it against the player's gold.
    /// </summary>
    private int RepairNum;

	private void Start ()
	{
        DuiHuanLv.spriteName = "1_100";
        DuiHuanLv.MakePixelPerfect();
        mRecieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
        mRepairPanel.SetActive(false);
        _xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
        // A receiver already handed in through SetUIMsgRec is kept. Otherwise the receiver is
        // taken from Global.mUIReceive.
        if (_uiMsgRec == null)
        {
            _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        }
        // In NPC shop mode the title sprite depends on which of four substrings the talking NPC's
        // name contains. A name matching none of them leaves the current sprite.
        if (DisplayMap.mMallState == 1)
        {
            if (_xmlDataParse.mTalkNPCName.Contains("药店"))
            {
                mTitleSp.spriteName = "yaodian";
            }
            else if (_xmlDataParse.mTalkNPCName.Contains("武器店"))
            {
                mTitleSp.spriteName = "wuqidian";
            }
            else if (_xmlDataParse.mTalkNPCName.Contains("杂货"))
            {
                mTitleSp.spriteName = "zahuodian";
                
            }
            else if (_xmlDataParse.mTalkNPCName.Contains("火堆"))
            {
                mTitleSp.spriteName = "kaohuosd";
            }
            mTitleSp.MakePixelPerfect();
        }
        // The two extra balance controls appear only when the title sprite ended up as "kaohuosd",
        // whichever mode set it.
        if (mTitleSp.spriteName == "kaohuosd")
        {
            mKaohuoYuanbao.SetActive(true);
            mKaohuoBdYuanbao.SetActive(true);
        }
        else
        {
            mKaohuoYuanbao.SetActive(false);
            mKaohuoBdYuanbao.SetActive(false);
        }
		currentPage = 0;
		buttonSp[0].spriteName = "annius_a";
		// Prefab that SetShowPanelPos instantiates for each item tip.
		ShowItemPref = Resources.Load("GameController/Prefab/Chat/mPanel",typeof(GameObject)) as GameObject;
        TopAnchor = GameObject.Find("TopAnchor").transform;
        // Hides the tip host and the buy panel, so no popup is open at first.
        for (int i = 0; i < 2; i++)
        {
            showPanel[i].SetActive(false);
        }
        isShowBuying = false;
        isShowIntro = false;
        Invoke("SetScrollBar",0.8f);
	}

    void SetScrollBar()
    {
    }

    /// <summary>
    /// Converts tip markup into the label's colour syntax and line breaks. For example, "&lt;font
    /// color='#ff0000'&gt;A&lt;/font&gt;&lt;br&gt;" becomes "[ff0000]A" followed by a newline. Null
    /// or empty input is returned unchanged.
    /// </summary>
    string TipStringHander(string desp)
    {
        if (string.IsNullOrEmpty(desp) == false)
        {
            desp = desp.Replace("按Ctrl+左键发送至聊天框", string.Empty);
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("<br/>", "\n");
            desp = desp.Replace("</br>", string.Empty);
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", string.Empty);
            // Each key of coordinate.I_Color is then replaced by its mapped value, in the
            // dictionary's enumeration order.
            foreach (var key in coordinate.I_Color.Keys)
            {
                desp = desp.Replace(key, coordinate.I_Color[key]);
            }
        }
        return desp;
    }

    /// <summary>
    /// Takes the path of an icon that has become available. Each row whose type's icon path
    /// ("data/i/" plus the converted icon id plus ".jpg") equals url is re-initialised with that
    /// url, keeping its name, price, type and hot flag. This depends on ItemID and ItemArr being
    /// index-aligned.
    /// </summary>
    public void Update_ShopIcon(string url)
    {
        Texture2D t = new Texture2D(4, 4, Global.TextureFormatMode, false);
        string IconID;
        string path;
        byte[] data;
        bool isGuildShop = false;
        if (DisplayMap.mMallState == 2)
        {
            isGuildShop = true;
        }
        for (int i = 0; i < ItemArr.Count; i++)
        {
            MallItem mi = ItemArr[i].GetComponent<MallItem>();
            // The item definition table is locked for each read, the same way the other readers in
            // this class do.
            lock (Global.mInterClient.mItemDesp2)
            {
                IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[ItemID[i]].mIconID);
                path = "data/i/" + IconID + ".jpg";
            }
            if (path == url)
            {
                mi.Init(mi.Name, mi.mSprice, mi.mType, url, mi.mIsHotSell, isGuildShop, 0, null);
            }
        }
    }
    
    /// <summary>
    /// Tears down the current rows: each MallItem frees its texture before its GameObject is
    /// destroyed, any open tip panel is destroyed, and all parallel lists are emptied, so the next
    /// LoadItem starts again from index 0.
    /// </summary>
    private void DestroyObject()
    {
        for (int i = 0; i < ItemArr.Count; i++)
        {
            // mallArr is indexed by ItemArr's count. This holds because LoadItem adds to both
            // lists in the same step.
            mallArr[i].deleteTexture();
            Destroy(ItemArr[i]);
        }
        if (ShowItemPanel != null)
        {
            Destroy(ShowItemPanel);
            ShowItemPanel = null;
        }
        mallArr.Clear();
        ItemArr.Clear();
        GoodArr.Clear();
        ItemID.Clear();
        ExpText.Clear();
        ItemExplain.Clear();
        currentMat = null;
    }
    
	/// <summary>
	/// Entry point for a new goods list. It shows the loading indicator, drops the old rows, resets
	/// the list's scroll state, reads the goods out of msg according to the mode and restarts
	/// LoadItem.
	/// </summary>
	public void RecieveCommmessage (object msg)
	{
        _uiMsgRec.JiaZai.SetActive(true);
		// Returns early when there is no list parent to build rows under.
		if(CommodityTran == null)
		{
			return;
		}
        
        DestroyObject();
		// The list stays hidden until ShowCommodityPanel runs after loading, so rows are not seen
		// while they are still being built.
		CommodityTran.gameObject.SetActive (false);
        
		CommDragg = CommodityTran.GetComponent<UIDraggablePanel>();
		if (CommDragg != null)
		{
			// Removes any leftover SpringPanel and puts the clip range and list position back to
			// their starting values. This way a new list opens at its start rather than where the
			// previous one was scrolled.
			CommDragg.restrictWithinPanel = false;
            SpringPanel sp = CommDragg.GetComponent<SpringPanel>();
            if (sp != null)
            {
                Destroy(sp);
            }
            UIPanel up = CommodityTran.GetComponent<UIPanel>();
            if (up != null)
            {
                up.clipRange = new Vector4(226, -137, 844, 446);
            }
            CommodityTran.localPosition = new Vector3(mItemListX, 175, -1);
            CommDragg.restrictWithinPanel = true;
		}
		
		// Guild mode receives a dictionary of goods whose values are appended. The other modes
		// receive a dictionary holding the goods list under "data" and the source id under
		// "srcid".
		if (DisplayMap.mMallState == 2)
        {

            Dictionary<object, InterGoods> listID = msg as Dictionary<object, InterGoods>;
            if (listID != null)
            {
                foreach (var v in listID.Values)
                {
                    GoodArr.Add(v);
                }
            }
        }
        else
        {
		    Dictionary<object, object> param = (Dictionary<object, object>)msg;
            // GoodArr now refers to the very list object stored under "data", so the Clear in
            // DestroyObject on the next message empties that object.
            GoodArr = (List<InterGoods>)param["data"];
            uint shopid = (uint)param["srcid"];
            shopID = shopid;
        }
        // Opening the mall's hot-sell tab restarts the hot-sell name list, so LoadItem collects
        // the names again.
        if (DisplayMap.mMallState == 0 && buttonSp[0].spriteName == "annius_a")
        {
            mHotSellNameList.Clear();
        }
		// Stopping by name first keeps a load still in progress from adding rows into the lists
		// that were just cleared.
		StopCoroutine("LoadItem");
		StartCoroutine("LoadItem");
	}
	
	
	
	/// <summary>
	/// Builds one MallItem row per good in two columns. It yields a frame before each batch of six,
	/// which spreads instantiation over several frames. Row i is placed at x = 420 * (i % 2) and y
	/// = -170 * (i / 2); for example, i = 5 goes to (420, -340). Each row is initialised according
	/// to the mode, and its type id and GameObject are appended in step with mallArr.
	/// </summary>
	IEnumerator LoadItem()
	{
		InterGoods iG = null;
		
		for(int i = 0 ; i < GoodArr.Count; i++)
		{
            // Yields at i = 0, 6, 12 and so on, so even the first row waits one frame.
            if (i % 6 == 0)
            {
                yield return null;
            }
            lock (Global.mInterClient.mItemDesp2)
            {
                iG = GoodArr[i];
                // ExpText receives each item's description in the same order as the rows.
                ExpText.Add(Global.mInterClient.mItemDesp2[iG.type_id].mDesp);
                GameObject go = (GameObject) Instantiate(MallItem);
                go.transform.parent = CommodityTran;
                go.transform.localPosition = new Vector3(420 * (i % 2), (i / 2) * -170, -1);
                go.transform.localScale = Vector3.one;
                go.name = "Item" + iG.pos;
                MallItem _mallItem = go.GetComponent<MallItem>();
                mallArr.Add(_mallItem);
                _mallItem.drag.draggablePanel = CommodityTran.GetComponent<UIDraggablePanel>();

                UIButtonMessage uiButtonMsg = go.GetComponent<UIButtonMessage>();
                if (uiButtonMsg != null)
                {
                    // Routes the row's button message to this component, so the configured handler
                    // runs on this class.
                    uiButtonMsg.target = gameObject;
                }
                string IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[iG.type_id].mIconID);
                string url = "data/i/" + IconID + ".jpg";
                string name = Global.mInterClient.mItemDesp2[iG.type_id].mName;
                if (DisplayMap.mMallState == 0)
                {
                    // On the hot-sell tab every row is flagged hot and its name is recorded. On
                    // the other mall tabs a row is flagged hot when its name was recorded, and its
                    // index is passed as the seventh argument.
                    if (buttonSp[0].spriteName == "annius_a")
                    {
                        _mallItem.Init(name, iG.price, iG.price_type, url, true, false, 0, null);//将热销当中的物品统计起来
                        mHotSellNameList.Add(name);
                    }
                    else 
                    {
                        bool showHotSell = false;
                        if (mHotSellNameList.Contains(name))//如果包含，则是热销物品
                        {
                            showHotSell = true;
                        }
                        _mallItem.Init(name, iG.price, iG.price_type, url, showHotSell, false, i,null);
                    }
                }
                else if (DisplayMap.mMallState == 1)
                {
                    _mallItem.Init(name, iG.price, iG.price_type, url, false, false, 0, null);
                }
                else if (DisplayMap.mMallState == 2)
                {
                    // Guild rows get the guild flag, their limit and the InterGoods itself, which
                    // UpdateGuildData later matches by pos.
                    _mallItem.Init(name, iG.price, iG.price_type, url, false, true, iG.limit_param, iG);
                }
                ItemID.Add(iG.type_id);
                ItemArr.Add(go);
            }
		}
		// Dragging is enabled only for more than six goods, and this flag also decides whether
		// Update shows the scroll arrows.
		if(GoodArr.Count > 6)
		{
			CommDragg.enabled = true;
		}
		else
		{
			CommDragg.enabled = false;
		}
        // ShowCommodityPanel reveals the list and hides the loading indicator a quarter of a
        // second later.
        Invoke("ShowCommodityPanel",0.25f);
		yield return null;
	}

    /// <summary>
    /// 功勋值商店的限购数量的更新
    /// </summary>
    /// <param name="param"></param>
    public void UpdateGuildData(object param)
    {
        // Expects the keys "index" and "num". The row whose good has a pos equal to index gets num
        // as its remaining limit. Outside guild mode, or when the payload is not this dictionary
        // type, nothing changes.
        Dictionary<string, int> dic = param as Dictionary<string, int>;
        if (DisplayMap.mMallState == 2 && dic != null)
        {
            for (int i = 0; i < ItemArr.Count; i++)
            {
                MallItem mi = ItemArr[i].GetComponent<MallItem>();
                if (mi.Ig != null && mi.Ig.pos == dic["index"])
                {
                    mi.mLimitNum = dic["num"];
                }
            }
        }
    }

    void ShowCommodityPanel()
    {
        _uiMsgRec.JiaZai.SetActive(false);
        CommodityTran.gameObject.SetActive(true);
    }
	
	
	/// <summary>
	/// Repaints the tab sprites when the page has changed. The tab click handlers set lastPage
	/// before calling this.
	/// </summary>
	void ShowCurrentPage()
	{
		if(currentPage != lastPage)
		{
			for(int i = 0; i < buttonSp.Length; i++)
			{
				if(i == currentPage)
				{
					buttonSp[i].spriteName = "annius_a";
				}
                else
                {
					buttonSp[i].spriteName = "annius_b";
				}
            }
            Invoke("SetScrollBar", 0.8f);
		}
	}

    /// <summary>
    /// Runs every frame. It refreshes the balance labels, animates the scroll arrows, closes the
    /// item tip on an outside click or on its close flag, and while buying keeps the quantity,
    /// slider and total consistent.
    /// </summary>
    void Update()
    {
        coinLabel[0].text = mKaohuoYbLab.text =  Global.mInterClient.mMainCharacter.mVCoin.ToString();
        coinLabel[1].text = mKaohuoBdYbLab.text = Global.mInterClient.mMainCharacter.mVCoinBind.ToString();
        coinLabel[2].text = ((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney.ToString();
        coinLabel[3].text = Global.mInterClient.mMainCharacter.mGameMoneyBind.ToString();
        mGongxianzhiLab.text = ((InterGhost)Global.mInterClient.mMainCharacter).MemberDonation.ToString();

        // Arrows appear only when the list can be dragged. A scroll value above 0.99 shows only
        // the up arrow, a value below 0.01 only the down arrow, and anything between shows both.
        if (CommDragg.enabled)
        {
            mJiantouXia.gameObject.SetActive(true);
            if (scrollBar.scrollValue > 0.99f)
            {
                mJiantouShang.gameObject.SetActive(true);
                mJiantouXia.gameObject.SetActive(false);
            }
            else if (scrollBar.scrollValue < 0.01f)
            {
                mJiantouShang.gameObject.SetActive(false);
                mJiantouXia.gameObject.SetActive(true);
            }
            else 
            {
                mJiantouShang.gameObject.SetActive(true);
                mJiantouXia.gameObject.SetActive(true);
            }
            // Each arrow drifts one unit per frame away from 0 and fades by deltaTime. Once it
            // passes 30 (up arrow) or -30 (down arrow), it snaps back to y = 0 at full alpha,
            // which gives a repeating pulse.
            if (mJiantouShang.transform.localPosition.y < 30f)
            {
                mJiantouShang.transform.localPosition += new Vector3(0, 1f, 0);
                mJiantouShang.alpha -= Time.deltaTime;
            }
            else
            {
                mJiantouShang.transform.localPosition = new Vector3(mJiantouShang.transform.localPosition.x, 0, mJiantouShang.transform.localPosition.z);
                mJiantouShang.alpha = 1;
            }

            if (mJiantouXia.transform.localPosition.y > -30f)
            {
                mJiantouXia.transform.localPosition += new Vector3(0, -1f, 0);
                mJiantouXia.alpha -= Time.deltaTime;
            }
            else
            {
                mJiantouXia.transform.localPosition = new Vector3(mJiantouXia.transform.localPosition.x, 0, mJiantouXia.transform.localPosition.z);
                mJiantouXia.alpha = 1;
            }
        }
        else
        {
            mJiantouShang.gameObject.SetActive(false);
            mJiantouXia.gameObject.SetActive(false);
        }
        // Tip click handling runs only while the tip is open and the buy panel is not.
        if (isShowIntro && !isShowBuying)
        {
            if (sp != null)
            {
                if (Input.GetMouseButtonUp(0))//鼠标按键抬起代码
                {
                    // A release with the pointer away from the tip panel counts once, and the
                    // second such release closes the tip and resets the counter. Clicks on the
                    // panel set isClickPanel, which is cleared below so they are not counted.
                    if (sp.isClickPanel == false)//点击了左键
                    {
                        countt++;
                        if (countt > 1)
                        {
                            showPanel[0].SetActive(false);
                            isShowIntro = false;
                            currentMat = null;
                            countt = 0;
                            if (ShowItemPanel != null)
                            {
                                Destroy(ShowItemPanel);
                                ShowItemPanel = null;
                                sp = null;
                            }
                            return;
                        }
                    }
                }
                if (ShowItemPanel != null)
                {
                    // The tip's own close flag shuts it at once and resets the click counter.
                    if (sp.isClosePanel)
                    {
                        showPanel[0].SetActive(false);
                        isShowIntro = false;
                        currentMat = null;
                        countt = 0;
                        Destroy(ShowItemPanel);
                        ShowItemPanel = null;
                        sp = null;
                        return;
                    }
                    if (sp.isClickPanel)
                    {
                        sp.isClickPanel = false;
                    }
                }
            }
        }
		if(isShowBuying)
		{
            buyLabel[3].text = Price.ToString();
            
            // Clamps the typed quantity each frame to [1, 99]. In guild mode the range is [1,
            // min(99, limit)], and the floor drops to 0 when the limit is 0 or less. For example,
            // a guild limit of 5 with 8 typed gives 5, a slider of 5/5 = 1 and a total of 5 *
            // Price. Unparsable text gives 0, which is then raised to Min.
            int.TryParse(buyLabel[1].text, out count);
            int Max = 99;
            int Min = 1;
            if (DisplayMap.mMallState == 2)
            {
                if (BuyLimitCount < Max)
                {
                    Max = BuyLimitCount;
                }
                if (BuyLimitCount <= 0)
                {
                    Min = 0;
                }
            }
			if(count > Max)
            { 
                count = Max;
            }
            else if (count < Min)
            {
                count = Min;
            }

			buyLabel[1].text = count.ToString();
            if (Max == 0)
            {
                mSlider.sliderValue = 0;
            }
            else
            {
                mSlider.sliderValue = (float)count / (float)Max;
            }
			int total = Price * count;
			buyLabel[2].text = total.ToString();
		}
        // An empty input, or one showing only the caret "|", is reset to "1".
        if (countInput.label.text == string.Empty || countInput.label.text == "|")
        {
            countInput.label.text = "1";
        }
	}

    /// <summary>
    /// Keeps the first receiver handed in. Later calls leave an existing receiver in place, and so
    /// does Start.
    /// </summary>
    public void SetUIMsgRec(UIMsgReceive ui_msg_rec)
    {
        if (_uiMsgRec == null)
        {
            _uiMsgRec = ui_msg_rec;
        }
    }
	
	/// <summary>
	/// Fills the buy panel for the selected good. The starting quantity is 1, or 0 in guild mode
	/// when the limit is 0 or less. It also sets the currency sprite, the lock marker and the
	/// slider, and writes price into both the total and unit labels.
	/// </summary>
	void SetBuyPanelMess(string name, int price)
	{
        int count = 1;
        int Max = 99;
        // Guild goods show the "gongxiandu" currency sprite and hide the lock marker.
        if (DisplayMap.mMallState == 2)
        {
            if (BuyLimitCount <= 0)
            {
                count = 0;
            }
            if (BuyLimitCount < Max)
            {
                Max = BuyLimitCount;
            }
            mPriceTypeSp.spriteName = "gongxiandu";
            mPriceTypeSp.MakePixelPerfect();
            mBuySuo.SetActive(false);
        }
        else
        {
            // Price types 1 and 2 show "yuanbao", and types 0 and 3 show "jinbi". Types 2 and 3
            // also show mBuySuo; these are the types SureButton_Click checks against the bound
            // balances.
            if (Price_Type == 1 || Price_Type == 2)
            {
                mPriceTypeSp.spriteName = "yuanbao";
                mPriceTypeSp.MakePixelPerfect();
            }
            else if (Price_Type == 0 || Price_Type == 3)
            {
                mPriceTypeSp.spriteName = "jinbi";
                mPriceTypeSp.MakePixelPerfect();
            }
            if (Price_Type == 2 || Price_Type == 3)
            {
                mBuySuo.SetActive(true);
            }
            else
            {
                mBuySuo.SetActive(false);
            }
        }
        // With a maximum of 0 the ratio count / Max has no meaning, so the slider is put at 0
        // instead.
        if (Max == 0)
        {
            mSlider.sliderValue = 0;
        }
        else
        {
            mSlider.sliderValue = (float)count / (float)Max;
        }
		buyLabel[0].text = name;
		buyLabel[1].text = count.ToString();
		buyLabel[2].text = buyLabel[3].text = price.ToString();
        // The icon is copied from the first loaded row whose name matches the selected Name.
        foreach (MallItem mi in mallArr)
        {
            if (mi.Name == Name)
            {
                mBuyIcon.mainTexture = mi.tex.mainTexture;
                break;
            }
        }
	}
	
	/// <summary>
	/// Click handler for an item row. It records the row's name and material, finds the good with
	/// that name in GoodArr and copies its details into the selection fields. It then builds a
	/// fresh tip panel showing the formatted tip text and the icon, using an InterItem built from
	/// the definition with its duration set to the maximum.
	/// </summary>
	void SetShowPanelPos(GameObject go)
	{
        MallItem itemtex = go.GetComponent<MallItem>();
        Name = itemtex.Name;
        currentMat = itemtex.tex.material;
        InterItem _item = new InterItem();
        // The scan does not stop at a match. With duplicate names the last good wins, and a tip
        // panel is rebuilt for each match, destroying the earlier one.
        for (int i = 0; i < GoodArr.Count; i++)
        {
            InterGoods ig = GoodArr[i];
            lock (Global.mInterClient.mItemDesp2)
            {
                if (Global.mInterClient.mItemDesp2[ig.type_id].mName.ToString() == Name)
                {
                    Price = ig.price;
                    Price_Type = ig.price_type;
                    Pos = ig.pos;
                    number = ig.number;
                    Good_ID = ig.good_id;
                    Type_ID = ig.type_id;
                    BuyLimitCount = ig.limit_param;

                    InterItemDef def = Global.mInterClient.mItemDesp2[ig.type_id];
                    _item.mTypeID = def.mTypeID;
                    _item.mDuraMax = def.mDurationMax;
                    _item.mDuration = def.mDurationMax;
                    string mTips = Global.mInterClient.ItemTip(_item, def);
                    string testTips = TipStringHander(mTips);

                    if (ShowItemPanel != null)
                    {
                        Destroy(ShowItemPanel);
                        ShowItemPanel = null;
                    }
                    ShowItemPanel = (GameObject)Instantiate(ShowItemPref);
                    sp = ShowItemPanel.GetComponent<ShowPanel>();
                    ShowItemPanel.transform.parent = showPanel[0].transform;
                    ShowItemPanel.transform.localPosition = new Vector3(250, TopAnchor.transform.localPosition.y - sp.bgSprite.transform.localPosition.y, 0);
                    ShowItemPanel.transform.localScale = Vector3.one;
                    UILabel label = ShowItemPanel.GetComponentInChildren<UILabel>();
                    label.text = testTips;
                    UITexture tex = ShowItemPanel.GetComponentInChildren<UITexture>();
                    tex.material = currentMat;
                }
            }
        }

        // After the loop the tip host is moved to world x 0 and the panel to local x -278.4,
        // replacing the 250 used during creation. The y keeps the panel aligned to TopAnchor minus
        // its background offset.
        showPanel[0].transform.position = new Vector3(0, 0, showPanel[0].transform.position.z);
		ShowItemPanel.transform.localPosition = new Vector3(-278.4f, TopAnchor.transform.localPosition.y - sp.bgSprite.transform.localPosition.y, 0);
        _item = null;
    }
	
	/// <summary>
	/// Appends a unit-price line in tip markup for price types 1 and 2. Any other type returns text
	/// unchanged.
	/// </summary>
	string AddPrice(string text, int price, int priceType)
	{
		string AddText = string.Empty;
		if(priceType == 1)
		{
			AddText = "<br><br>[fedc33]单价：" + price.ToString() + " 元宝[-]";
		}
		else if(priceType == 2)
		{
			AddText = "<br><br>[fedc33]单价：" + price.ToString() + " 绑定元宝[-]";
		}
		return text + AddText;
	}
	
	/// <summary>
	/// Posts this GameObject to the shared UI receiver. The other button handlers below use the
	/// same "uiToui" message, each with its own type code.
	/// </summary>
	void OtherClick()
	{
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 0x3000;
        param.param = gameObject;
        Global.mUIReceive.SendMessage("uiToui", param);
	}


	private void GetvCoin()
	{	
        Global.mInterClient.FreshVcoin();
	}
	
	private void RechargevCoin()
	{
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 0x1702;
        Global.mUIReceive.SendMessage("uiToui", param);
	}
	
	/// <summary>
	/// Switches from the tip to the buy panel: hides the tip host, opens the buy panel filled from
	/// the current selection, and resets the outside-click counter so Update's tip handling goes
	/// idle.
	/// </summary>
	private void BuyButton_Click()
	{
        showPanel[0].SetActive(false);
        currentMat = null;
        showPanel[1].SetActive(true);
        SetBuyPanelMess(Name, Price);
        isShowIntro = false;
        isShowBuying = true;
        countt = 0;
	}
    /// <summary>
    /// Buy button on a row. The button is a child of the row, so the MallItem is taken from its
    /// parent. The good is located by name as in SetShowPanelPos, with the same last-match rule,
    /// but no tip is built before the buy panel opens.
    /// </summary>
    public void BuyButtonClick(GameObject go)
    {
        MallItem mi = go.transform.parent.GetComponent<MallItem>();
        Name = mi.Name;
        currentMat = mi.tex.material;
        InterItem _item = new InterItem();
        for (int i = 0; i < GoodArr.Count; i++)
        {
            InterGoods ig = GoodArr[i];
            lock (Global.mInterClient.mItemDesp2)
            {
                if (Global.mInterClient.mItemDesp2[ig.type_id].mName.ToString() == Name)
                {
                    Price = ig.price;
                    Price_Type = ig.price_type;
                    Pos = ig.pos;
                    number = ig.number;
                    Good_ID = ig.good_id;
                    Type_ID = ig.type_id;
                    BuyLimitCount = ig.limit_param;
                }
            }
        }
        _item = null; 
        BuyButton_Click();
    }
	/// <summary>
	/// Buys count units of the selected good. Guild mode sends GuildBuy by Pos with no local
	/// balance check. Otherwise the balance for the price type (2 mVCoinBind, 1 mVCoin, 0
	/// mGameMoney, 3 mGameMoneyBind) must cover Price * count; for example, price 20 with count 3
	/// needs 60. A shortfall posts a message instead of buying. Types 1 and 2 pass the vcoin shop
	/// page, while types 0 and 3 pass 0. Any other type sends nothing. The buy panel closes in
	/// every case.
	/// </summary>
	private void SureButton_Click()
	{
		if(DisplayMap.mMallState == 2)
        {
            Global.mInterClient.GuildBuy(0, Pos, count);
        }
        else
        {
            if (Price_Type == 2)
            {
                if (Global.mInterClient.mMainCharacter.mVCoinBind >= Price * count)
                {
                    Global.mInterClient.NpcBuy(shopID, Global.mInterClient.mVcoinShopNpc.mNpcGoodPage, Pos, Good_ID, Type_ID, count);
                }
                else
                {
                    string message = "您当前绑定元宝不足，请充值！";
                    GarteRel.Msgparam param1 = new GarteRel.Msgparam();
                    param1.msgType = 0x1308;
                    param1.param = message;
                    Global.mUIReceive.SendMessage("uiToui", param1);
                }
            }
            else if (Price_Type == 1)
            {
                if (Global.mInterClient.mMainCharacter.mVCoin >= Price * count)
                {
                    Global.mInterClient.NpcBuy(shopID, Global.mInterClient.mVcoinShopNpc.mNpcGoodPage, Pos, Good_ID, Type_ID, count);
                }
                else
                {
                    string message = "您当前元宝不足，请充值！";
                    GarteRel.Msgparam param1 = new GarteRel.Msgparam();
                    param1.msgType = 0x1308;
                    param1.param = message;
                    Global.mUIReceive.SendMessage("uiToui", param1);
                }
            }

            else if (Price_Type == 0)
            {
                if (((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney >= Price * count)
                {
                    Global.mInterClient.NpcBuy(shopID, 0, Pos, Good_ID, Type_ID, count);
                }
                else
                {
                    string message = "金币不足，购买失败！";
                    GarteRel.Msgparam param1 = new GarteRel.Msgparam();
                    param1.msgType = 0x1308;
                    param1.param = message;
                    Global.mUIReceive.SendMessage("uiToui", param1);
                }

            }
            else if (Price_Type == 3)
            {
                if (Global.mInterClient.mMainCharacter.mGameMoneyBind >= Price * count)
                {
                    Global.mInterClient.NpcBuy(shopID, 0, Pos, Good_ID, Type_ID, count);
                }
                else
                {
                    string message = "绑定金币不足，购买失败！";
                    GarteRel.Msgparam param1 = new GarteRel.Msgparam();
                    param1.msgType = 0x1308;
                    param1.param = message;
                    Global.mUIReceive.SendMessage("uiToui", param1);
                }
            }
        }
		isShowBuying = false;
		showPanel[1].SetActive(false);
	}
	
	/// <summary>
	/// Closes the buy panel without buying. The selection fields keep their values.
	/// </summary>
	private void CancleButton_Click()
	{		
		isShowBuying = false;
		showPanel[1].SetActive(false);
	}

    /// <summary>
    /// Shows the item tip from the XML data for the row's name. A null object, or one without a
    /// MallItem, does nothing.
    /// </summary>
    private void Commodity(GameObject go)
    {
        if (go != null)
        {
            MallItem mi = go.GetComponent<MallItem>();
            if(mi != null)
            {
                _xmlDataParse.ShowItemTips(mi.Name);
            }
        }
    }

    void OnSubmit()
    {
        countInput.label.text = "1";
    }

    /// <summary>
    /// Each tab handler ignores a click on the tab that is already current. Otherwise it requests
    /// that category's list with VcoinShopList and moves the highlight. The five tabs use the
    /// arguments 0, 3, 5, 4 and 1 in tab order.
    /// </summary>
    private void HotButton_Click()
    {
        if (currentPage == 0)
        {
            return;
        }
        Global.mInterClient.VcoinShopList(0, 0);
        lastPage = currentPage;
        currentPage = 0;
        ShowCurrentPage();
    }
    private void ExperienceButton_Click()
    {
        if (currentPage == 1)
        {
            return;
        }
        Global.mInterClient.VcoinShopList(3, 0);
        lastPage = currentPage;
        currentPage = 1;
        ShowCurrentPage();
    }
    private void DrugButton_Click()
    {
        if (currentPage == 2)
        {
            return;
        }
        Global.mInterClient.VcoinShopList(5, 0);
        lastPage = currentPage;
        currentPage = 2;
        ShowCurrentPage();
    }
    private void GroceriesButton_Click()
    {
        if (currentPage == 3)
        {
            return;
        }
        Global.mInterClient.VcoinShopList(4, 0);
        lastPage = currentPage;
        currentPage = 3;
        ShowCurrentPage();
    }
    private void BoundMallButton_Click()
    {
        if (currentPage == 4)
        {
            return;
        }
        Global.mInterClient.VcoinShopList(1, 0);
        lastPage = currentPage;
        currentPage = 4;
        ShowCurrentPage();
    }

    private void Vip_Click()
    {
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 0x1700;
        Global.mUIReceive.SendMessage("uiToui", param);
    }

	private void CloseButton_Click()
	{
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 0x0B01;
        Global.mUIReceive.SendMessage("uiToui", param);
	}


    /// <summary>
    /// Raises the quantity by one, up to 99, or in guild mode up to the limit when that is lower.
    /// It then sets the slider to count / Max; for example, a limit of 4 with a count of 3 gives 4
    /// and a slider of 1.
    /// </summary>
    private void Plus()
    {
        int count = 0;
        int.TryParse(buyLabel[1].text, out count);
        int Max = 99;
        if (DisplayMap.mMallState == 2)
        {
            if (BuyLimitCount < Max)
            {
                Max = BuyLimitCount;
            }
        }
        if (count < Max)
        { 
            count++;
        }
        if (Max == 0)
        {
            mSlider.sliderValue = 0;
        }
        else
        {
            mSlider.sliderValue = (float)count / (float)Max;
        }
        buyLabel[1].text = count.ToString();
    }

    /// <summary>
    /// Lowers the quantity by one, down to 1, or down to 0 in guild mode when the limit is 0 or
    /// less. For the slider ratio, Max starts at 99 and is raised to the limit when the limit is
    /// higher.
    /// </summary>
    private void Minus()
    {
        int count = 0;
        int.TryParse(buyLabel[1].text, out count);
        int Min = 1;
        int Max = 99;
        if (DisplayMap.mMallState == 2)
        {
            if (BuyLimitCount <= 0)
            {
                Min = 0;
            }
            if (Max < BuyLimitCount)
            {
                Max = BuyLimitCount;
            }
        }
        if (count > Min)
        {
            count--;
        }
        if (Max == 0)
        {
            mSlider.sliderValue = 0;
        }
        else
        {
            mSlider.sliderValue = (float)count / (float)Max;
        }
        buyLabel[1].text = count.ToString();
    }

    /// <summary>
    /// Turns the slider into a whole quantity. The slider times Max is truncated, but rounded up
    /// when its fractional part exceeds 0.9. The result is clamped to [Min, Max] and the slider is
    /// snapped to count / Max. For example, with Max 10 a slider of 0.295 gives 2.95, which becomes
    /// 3 and snaps the slider to 0.3.
    /// </summary>
    void OnSliderChange()
    {
        int Max = 99;
        int Min = 1;
        if (DisplayMap.mMallState == 2)
        {
            if (BuyLimitCount <= 0)
            {
                Min = 0;
            }
            if (BuyLimitCount < Max)
            {
                Max = BuyLimitCount;
            }
        }
        float Count = (mSlider.sliderValue * Max);
        int count = (int)(mSlider.sliderValue * Max);
        if (Count - count > 0.9f)
        {
            count++;
        }
        if (count < Min)
        {
            count = Min;
        }
        else if (count > Max)
        {
            count = Max;
        }
        if (Max == 0)
        {
            mSlider.sliderValue = 0;
        }
        else
        {
            mSlider.sliderValue = (float)count / (float)Max;
        }
        buyLabel[1].text = count.ToString();
    }

    /// <summary>
    /// Configures the window for the current mode. It sets the title sprite, which item list
    /// CommodityTran points at, that list's reset x, the frame sizes OpenMall reads, which of the
    /// three mode roots is active, and the x of the arrows and scroll bar. Mode 1 does not set the
    /// title sprite, since Start picks it from the NPC name. Any other mode value changes nothing.
    /// </summary>
    public void SetMallUI()
    {


        switch (DisplayMap.mMallState)
        {
            case 0:
                mItemListX = -114f;
                mTitleSp.spriteName = "shangcheng_bt";
                mTitleSp.MakePixelPerfect();
                // The loading indicator is shifted by (75, 50) only while its x is still 0, so
                // repeated opens do not move it further.
                if (_uiMsgRec.JiaZai.transform.localPosition.x == 0)
                {
                    _uiMsgRec.JiaZai.transform.localPosition = new Vector3(_uiMsgRec.JiaZai.transform.localPosition.x + 75, _uiMsgRec.JiaZai.transform.localPosition.y + 50, _uiMsgRec.JiaZai.transform.localPosition.z);
                }
                CommodityTran = mMallItemList;
                width = 1120;
                height = 690;
                innerBGHeight = 500;
                innerBGWidth = 1070;
                innerToTop = 35;
                innerHuawenLTToLeft = 200;
                innerHuawenLRToLeft = 200;
                mShowBgState = 0;
                mNpcShopUI.SetActive(false);
                mGuildShopUI.SetActive(false);
                mMallUI.SetActive(true); 
                mJiantouShang.transform.localPosition = new Vector3(94,mJiantouShang.transform.localPosition.y,mJiantouShang.transform.localPosition.z);
                mJiantouXia.transform.localPosition = new Vector3(94, mJiantouXia.transform.localPosition.y, mJiantouXia.transform.localPosition.z);
                scrollBar.transform.localPosition = new Vector3(517,scrollBar.transform.localPosition.y,scrollBar.transform.localPosition.z);
                break;
            case 1:
                mItemListX = -210f;
                CommodityTran = mNpcShopItemList;
                mTitleSp.MakePixelPerfect();
                width = 920;
                height = 690;
                innerBGHeight = 500;
                innerBGWidth = 870;
                innerToTop = 35;
                innerHuawenLTToLeft = 5;
                innerHuawenLRToLeft = 5;
                mShowBgState = 1;
                mMallUI.SetActive(false);
                mGuildShopUI.SetActive(false);
                mNpcShopUI.SetActive(true);
                mJiantouShang.transform.localPosition = new Vector3(0, mJiantouShang.transform.localPosition.y, mJiantouShang.transform.localPosition.z);
                mJiantouXia.transform.localPosition = new Vector3(0, mJiantouXia.transform.localPosition.y, mJiantouXia.transform.localPosition.z);
                scrollBar.transform.localPosition = new Vector3(420, scrollBar.transform.localPosition.y, scrollBar.transform.localPosition.z);
                break;
            case 2:
                mItemListX = -210f;
                mTitleSp.spriteName = "gonghuishangdian";
                mTitleSp.MakePixelPerfect();
                CommodityTran = mGuildShopItemList;
                width = 920;
                height = 690;
                innerBGHeight = 500;
                innerBGWidth = 870;
                innerToTop = 35;
                innerHuawenLTToLeft = 5;
                innerHuawenLRToLeft = 5;
                mShowBgState = 1;
                mMallUI.SetActive(false);
                mNpcShopUI.SetActive(false);
                mGuildShopUI.SetActive(true);
                mJiantouShang.transform.localPosition = new Vector3(0, mJiantouShang.transform.localPosition.y, mJiantouShang.transform.localPosition.z);
                mJiantouXia.transform.localPosition = new Vector3(0, mJiantouXia.transform.localPosition.y, mJiantouXia.transform.localPosition.z);
                scrollBar.transform.localPosition = new Vector3(420, scrollBar.transform.localPosition.y, scrollBar.transform.localPosition.z);
                break;
        }
        
    }
    /// <summary>
    /// Lays out the inner and outer frames from the sizes SetMallUI has just set. Pieces 0, 2, 5
    /// and 7 sit at the corners (±width/2, ±height/2). Pieces 1 and 6 are the top and bottom edges
    /// stretched to the width minus a margin, 3 and 4 are the side edges, and 8 is the fill.
    /// </summary>
    public void OpenMall()
    {
        SetMallUI();
        int huawenWidth = 34;
        int huawenHeight = 62;
        mInnerBgTran.localPosition = new Vector3(mInnerBgTran.localPosition.x, innerToTop, mInnerBgTran.localPosition.z);
        //内框
        mInnerBg[0].localPosition = new Vector3(-innerBGWidth / 2, innerBGHeight / 2, -1);
        mInnerBg[1].localPosition = new Vector3(0, innerBGHeight / 2, 0);
        mInnerBg[1].localScale = new Vector3(innerBGWidth - 20, mInnerBg[1].localScale.y, 1);
        mInnerBg[2].localPosition = new Vector3(innerBGWidth / 2, innerBGHeight / 2, -1);
        mInnerBg[3].localPosition = new Vector3(-innerBGWidth / 2, innerBGHeight / 2 - 5, 0);
        mInnerBg[3].localScale = new Vector3(mInnerBg[3].localScale.x, innerBGHeight - 20, 1);
        mInnerBg[4].localPosition = new Vector3(innerBGWidth / 2, innerBGHeight / 2 - 5, 0);
        mInnerBg[4].localScale = new Vector3(mInnerBg[4].localScale.x, innerBGHeight - 20, 1);
        mInnerBg[5].localPosition = new Vector3(-innerBGWidth / 2, -innerBGHeight / 2, -1);
        mInnerBg[6].localPosition = new Vector3(0, -innerBGHeight / 2, 0);
        mInnerBg[6].localScale = new Vector3(innerBGWidth - 20, mInnerBg[6].localScale.y, 1);
        mInnerBg[7].localPosition = new Vector3(innerBGWidth / 2, -innerBGHeight / 2, -1);
        mInnerBg[8].localPosition = new Vector3(-innerBGWidth / 2 + 2, innerBGHeight / 2 - 2, 0);
        mInnerBg[8].localScale = new Vector3(innerBGWidth - 4, innerBGHeight - 4, 1);

        // Ornaments sit inside the inner corners. In mode 0 the first one is at x = -535 + 5 + 200
        // + 17 = -313 and y = 250 - 31 - 9 = 210. Modes 1 and 2 use an offset of 5 instead of 200.
        mHuawenList[0].localPosition = new Vector3(mInnerBg[0].localPosition.x + 5 + innerHuawenLTToLeft + huawenWidth / 2, mInnerBg[0].localPosition.y - huawenHeight / 2 - 9, -1);
        mHuawenList[1].localPosition = new Vector3(mInnerBg[2].localPosition.x - 9 - huawenWidth / 2, mInnerBg[2].localPosition.y - huawenHeight / 2 - 8, -1);
        mHuawenList[2].localPosition = new Vector3(mInnerBg[5].localPosition.x + 5 + innerHuawenLRToLeft + huawenWidth / 2, mInnerBg[5].localPosition.y + huawenHeight / 2 + 9, -1);
        mHuawenList[3].localPosition = new Vector3(mInnerBg[7].localPosition.x - 9 - huawenWidth / 2, mInnerBg[7].localPosition.y + huawenHeight / 2 + 9, -1);

        //外框
        mOutBg[0].localPosition = new Vector3(-width / 2, height / 2, -1);
        mOutBg[1].localPosition = new Vector3(0, height / 2, 0);
        mOutBg[1].localScale = new Vector3(width - 20, mOutBg[1].localScale.y, 1);
        mOutBg[2].localPosition = new Vector3(width / 2, height / 2, -1);
        mOutBg[3].localPosition = new Vector3(-width / 2, height / 2 - 5, 0);
        mOutBg[3].localScale = new Vector3(mOutBg[3].localScale.x, height - 20, 1);
        mOutBg[4].localPosition = new Vector3(width / 2, height / 2 - 5, 0);
        mOutBg[4].localScale = new Vector3(mOutBg[4].localScale.x, height - 20, 1);
        mOutBg[5].localPosition = new Vector3(-width / 2 + 8, -height / 2, -1);
        mOutBg[6].localPosition = new Vector3(0, -height / 2, 0);
        mOutBg[6].localScale = new Vector3(width - 30, mOutBg[6].localScale.y, 1);
        mOutBg[7].localPosition = new Vector3(width / 2 - 7, -height / 2, -1);
        mOutBg[8].localPosition = new Vector3(-width / 2 + 15, height / 2 - 2, 0);
        mOutBg[8].localScale = new Vector3(width - 30, height - 4, 1);

        // Pieces 9 and 10 are placed relative to the top edge and the top-right corner piece.
        mOutBg[9].localPosition = new Vector3(mOutBg[1].localPosition.x, mOutBg[1].localPosition.y + 25, -1);
        mOutBg[10].localPosition = new Vector3(mOutBg[2].localPosition.x - 20, mOutBg[2].localPosition.y - 5, -1);
        // Piece 11 is moved to x -498 at scale 1 for mShowBgState 0, and to x -402 at scale 0.81
        // for mShowBgState 1.
        if (mShowBgState == 0)
        {
            mOutBg[11].localPosition = new Vector3(-498, mOutBg[11].localPosition.y, mOutBg[11].localPosition.z);
            mOutBg[11].localScale = new Vector3(1, mOutBg[11].localScale.y, mOutBg[11].localScale.z);
        }
        else if (mShowBgState == 1)
        {
            mOutBg[11].localPosition = new Vector3(-402, mOutBg[11].localPosition.y, mOutBg[11].localPosition.z);
            mOutBg[11].localScale = new Vector3(0.81f, mOutBg[11].localScale.y, mOutBg[11].localScale.z);
        }
    }

    /// <summary>
    /// Estimates the gold needed for items below full durability, either in the listed equipment
    /// slots or in the bag range [CP_BAG_BEGIN, CP_BAG_END). It shows the total and opens the
    /// repair panel.
    /// </summary>
    public void ShowRepairPanel()
    {
        RepairNum = 0;
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterItem mItem in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                if (mItem != null)
                {
                    if (mItem.mDuration < mItem.mDuraMax)
                    {
                        if (mItem.mPosition == (int)HelmetPosition.HP_Ornaments || mItem.mPosition == (int)HelmetPosition.HP_Necklace
                            || mItem.mPosition == (int)HelmetPosition.HP_Rin || mItem.mPosition == (int)HelmetPosition.HP_Rin_2
                            || mItem.mPosition == (int)HelmetPosition.HP_WeqponEx || mItem.mPosition == (int)HelmetPosition.HP_armet 
                            || mItem.mPosition == (int)HelmetPosition.HP_ClothArmor || mItem.mPosition == (int)HelmetPosition.HP_belt 
                            || mItem.mPosition == (int)HelmetPosition.HP_shoes || mItem.mPosition == (int)HelmetPosition.HP_Weapon
                            || mItem.mPosition == (int)HelmetPosition.HP_Wing || mItem.mPosition == (int)HelmetPosition.HP_Fashion
                            || mItem.mPosition == (int)HelmetPosition.HP_SecondWin || (mItem.mPosition >= (int)ContextPosition.CP_BAG_BEGIN &&
                            mItem.mPosition < (int)ContextPosition.CP_BAG_END))
                        {

                            // For each item, PerMax = price / 3 * duration / maxDuration in
                            // integer steps. If that is 0 or less the cost is price / 3; otherwise
                            // it is PerMax * (max - duration) / duration, rounded. For example,
                            // price 300, max 100 and duration 50 give PerMax 50 and a cost of 50,
                            // while duration 0 gives PerMax 0 and a cost of 100.
                            int PerMax = 0;
                            InterItemDef def = Global.mInterClient.mItemDesp2[mItem.mTypeID];
                            if (mItem.mDuraMax > 0)
                            {
                                PerMax = def.mPrice / 3 * mItem.mDuration / mItem.mDuraMax;
                            }
                            if (PerMax <= 0)
                            {
                                RepairNum += (int)(def.mPrice / 3);
                            }
                            else
                            {
                                if (mItem.mDuration > 0)
                                {
                                    RepairNum += Mathf.RoundToInt((float)PerMax * (mItem.mDuraMax - mItem.mDuration) / mItem.mDuration);
                                }
                            }
                        }
                    }
                }
            }
        }
        mRepairGoldLab.text = RepairNum.ToString();

        mRepairPanel.SetActive(true);
    }
    public void Repair()
    {
        // Uses the RepairNum from the last ShowRepairPanel. With enough gold, it sends an
        // NpcRepair to the current NPC for each item in the same slot set used by the estimate,
        // then closes the panel.
        if (((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney < RepairNum)
        {
            Global.Alert("金币不足!");
            return;
        }
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterItem mItem in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                if (mItem != null)
                {
                    if (mItem.mPosition == (int)HelmetPosition.HP_Ornaments || mItem.mPosition == (int)HelmetPosition.HP_Necklace
                        || mItem.mPosition == (int)HelmetPosition.HP_Rin || mItem.mPosition == (int)HelmetPosition.HP_Rin_2
                        || mItem.mPosition == (int)HelmetPosition.HP_WeqponEx || mItem.mPosition == (int)HelmetPosition.HP_armet
                        || mItem.mPosition == (int)HelmetPosition.HP_ClothArmor || mItem.mPosition == (int)HelmetPosition.HP_belt
                        || mItem.mPosition == (int)HelmetPosition.HP_shoes || mItem.mPosition == (int)HelmetPosition.HP_Weapon
                        || mItem.mPosition == (int)HelmetPosition.HP_Wing || mItem.mPosition == (int)HelmetPosition.HP_Fashion
                        || mItem.mPosition == (int)HelmetPosition.HP_SecondWin || (mItem.mPosition >= (int)ContextPosition.CP_BAG_BEGIN &&
                        mItem.mPosition < (int)ContextPosition.CP_BAG_END))
                    {
                        Global.mInterClient.NpcRepair((uint)_uiMsgRec._xmlDataParse.mCurNpcID, mItem.mPosition, mItem.mTypeID, 0);
                    }
                }
            }
        }
        mRepairPanel.SetActive(false);
    }

    public void CancelRepair()
    {
        mRepairPanel.SetActive(false);
    }

    private void ButtonSound()
    {
        Global.OpenCloseSound();
    }
}
