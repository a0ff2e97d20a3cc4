/*
 * Runs an NPC shop window. OpenShop or OpenGuildShop instantiates the NpcShop prefab once and
 * caches its sub-panels. Two short coroutine delays then lay out a grid of background cells and
 * one NpcShopItem per good, loading each icon into a new material. ShowExpPanel fills and places a
 * tooltip for one item; the buy, repair and sell flows read the shared ItemTarget, NpcId and
 * NpcShopType set earlier and send requests through Global.mInterClient. Closing either panel
 * sends a message through Global.mUIReceive and then destroys this controller's own GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;
public class NpcShopController : MonoBehaviour
{
    /// <summary>
    /// Ordinary shops show prices and check the player's balances; Guild shops show requirement and
    /// purchase-limit labels instead and skip the balance check when buying.
    /// </summary>
    public enum NpcShopTypes
    { 
        Ordinary,
        Guild,
    }

    public GameObject Res_ShopItem;
    public GameObject Res_ShopItemBg;
    public Shader Item_Shader;
    public NpcShopTypes NpcShopType;
    #region 界面变量
    /// <summary>
    /// Goods shown by the ordinary shop, taken from the NPC entry in mMap.mGhosts.
    /// </summary>
    List<InterGoods> GoodArr = new List<InterGoods>();
    /// <summary>
    /// Items currently laid out in the grid. Icon refresh, the buy dialog's collider toggling and
    /// guild stock updates all scan this list.
    /// </summary>
    List<NpcShopItem> ItemArr = new List<NpcShopItem>();
    /// <summary>
    /// One background cell per grid slot, created by InitBg; OpenGuildShop uses a non-empty list as
    /// the sign that the cells already exist.
    /// </summary>
    List<GameObject> ItembgArr = new List<GameObject>();
    /// <summary>
    /// Guild items kept from the previous layout so _OpenGuildShop can reuse their GameObjects
    /// instead of instantiating new ones.
    /// </summary>
    List<NpcShopItem> GoodPool = new List<NpcShopItem>();
    //数字面板，名字等
    EquipShowPanel ShowPanel;
    //修理按钮面板
    GameObject RepairPanel;
    //购买按钮面板
    GameObject BuyPanel;
    //购买按钮面板里商品名称
    UILabel BuyNameLabel;
    //放置道具的面板
    GameObject ItemPanel;
    //道具背景描述
    GameObject ItemPanelBg;
    GameObject NpcShopObj;
    NpcShop NpcShopSc; 
    #endregion
    #region 卖出界面变量
    GameObject SellPanelObj;
    public NpcSell SellPanelSc;
    //显示道具区域面板
    GameObject SellPanelBg; 
    #endregion   
    #region 全局变量
    //点击过的道具
    public NpcShopItem ItemTarget;
    /// <summary>
    /// Set by OpenShop or OpenSellPanel and sent with buy, repair and sell requests.
    /// </summary>
    uint NpcId;
    /// <summary>
    /// Grid origin and the horizontal and vertical spacing between cells; the guild layout adds 10
    /// to the vertical spacing.
    /// </summary>
    Vector2 StartPos = new Vector2(-330, 157);
    float StartX = 165;
    float StartY = 200;
    /// <summary>
    /// Cells per grid row; index 7 with 5 per row lands in row 1, column 2.
    /// </summary>
    int row = 5;
    #endregion

    /// <summary>
    /// Becomes true on the first mouse release after the tooltip opens, so that release is not
    /// taken as a request to close it.
    /// </summary>
    bool ShowPanelOver;
    /// <summary>
    /// Set by showPanel_Click so the next release that would close the tooltip is spent clearing
    /// this flag instead.
    /// </summary>
    bool isClickPanel;

    void Start()
    { }

    /// <summary>
    /// Tooltip close handling: ShowExpPanel resets ShowPanelOver, the first release only arms the
    /// flag, and the second release calls ShowPanelHander.
    /// </summary>
    void Update()
    {
        if (ShowPanel != null && ShowPanel.gameObject.activeSelf)
        {
            if (Input.GetMouseButtonUp(0) && ShowPanelOver)
            {
                ShowPanelHander();
            }
            else if (!ShowPanelOver)
            {
                ShowPanelOver = Input.GetMouseButtonUp(0) ? true : false;
            }
        }
    }

    /// <summary>
    /// Hides the tooltip unless the release came from a click on the tooltip itself, in which case
    /// the panel stays open and the flag resets for the next release.
    /// </summary>
    public void ShowPanelHander()
    {
        if (!isClickPanel)
        {
            ShowPanel.SetPanelAlpha(false);
            ShowPanel.gameObject.SetActive(false);
            ShowPanelOver = false;
        }
        else
        {
            isClickPanel = false;
        }
    }

    /// <summary>
    /// Marks the current click as landing on the tooltip so ShowPanelHander keeps it open once.
    /// </summary>
    void showPanel_Click()
    {
        isClickPanel = true;
    }


    #region 展示对应道具信息 方法

    // 显示指定道具的信息
    public void ShowExpPanel(NpcShopItem nsItem)
    {
        // Sends the click-elsewhere message before opening, and resets the close flag so the
        // release that follows does not close the new tooltip.
        OtherClick();
        ShowPanelOver = false;
        ShowPanel.Panel = NpcShopObj;
        ShowPanel.Init();
        ItemTarget = nsItem;
        ShowPanel.gameObject.SetActive(true);
        // Places the tooltip 220 units right and 121 down of the item, plus the item panel's own
        // local y, so the tip follows that panel's offset.
        ShowPanel.transform.localPosition = new Vector3(nsItem.transform.localPosition.x + 220, nsItem.transform.localPosition.y - 121 + NpcShopSc.ItemPanel.transform.localPosition.y, ShowPanel.transform.localPosition.z);
        // Builds a throwaway item at full durability from its definition, so the tip shows a new
        // item rather than one the player owns.
        InterItem it = new InterItem();
        InterItemDef itDef = Global.mInterClient.mItemDesp2[nsItem.Ig.type_id];
        it.mTypeID = itDef.mTypeID;
        it.mDuraMax = itDef.mDurationMax;
        it.mDuration = itDef.mDurationMax;
        string str = Global.mInterClient.ItemTip(it, itDef, null, null, false, false, false, 0, -1, -1);
       
        // Guild tooltips get no price line, since their cost is already shown on the item's
        // labels.
        if (NpcShopType == NpcShopTypes.Ordinary)
        {
            str = AddPrice(str, nsItem.Ig);
        }
        
        ShowPanel.Label_name.text = TipStringHander(str);
        string ItemNameStr = "data/i/" + ToolsID2String.tran(Global.mInterClient.mItemDesp2[it.mTypeID].mIconID) + ".jpg";
        byte[] ItemDate = Global.netload.LoadData(ItemNameStr, 1026);
        Texture2D icon = Global.byte2texture(ItemDate);
        StartCoroutine(wait(icon));
        // The buy button shows only when the item's IsBuy is true, which for guild goods depends
        // on donation and stock.
        if (NpcShopObj != null)
        {
            if (nsItem.IsBuy)
            {
                NpcShopSc.onBuyButton.gameObject.SetActive(true);
            }
            else
            {
                NpcShopSc.onBuyButton.gameObject.SetActive(false);
            }
        }
    }
  
    /// <summary>
    /// Waits 0.05 s before laying out the panel with the label and icon, so the layout runs after
    /// the text set in ShowExpPanel.
    /// </summary>
    IEnumerator  wait(Texture2D des)
    {
        yield return new WaitForSeconds(0.05f);
        ShowPanel.InitPos(ShowPanel.Label_name.LinCon, des, null, null);
    }
  
    //重新拼接显示商品的文本
    string AddPrice(string str, InterGoods o)
    {
        // price_type 0 to 3 each picks a currency suffix; the balance comparisons lead to the same
        // text either way. An unknown type appends nothing.
        string price = string.Empty;
        if (o.price_type == 3)
        {
            if (Global.mInterClient.mMainCharacter.mGameMoneyBind >= o.price)
            {
                price = "<br>" + PromptString.cShopPrice + " " + o.price + PromptString.cItemTipBindGM;
            }
            else
            {
                price = "<br>" + PromptString.cShopPrice + " " + o.price + PromptString.cItemTipBindGM;
            }
        }
        if (o.price_type == 2)
        {
            if (Global.mInterClient.mMainCharacter.mVCoinBind >= o.price)
            {
                price = "<br>" + PromptString.cShopPrice + " " + o.price + PromptString.cItemTipVcoinBind;
            }
            else
            {
                price = "<br>" + PromptString.cShopPrice + " " + o.price + PromptString.cItemTipVcoinBind;
            }
        }
        if (o.price_type == 1)
        {
            if (Global.mInterClient.mMainCharacter.mVCoin >= o.price)
            {
                price = "<br>" + PromptString.cShopPrice + " " + o.price + PromptString.cItemTipVcoin;
            }
            else
            {
                price = "<br>" + PromptString.cShopPrice + " " + o.price + PromptString.cItemTipVcoin;
            }
        }
        if (o.price_type == 0)
        {
            if (Global.mInterClient.mMainCharacter.mGameMoney >= o.price)
            {
                price = "<br>" + PromptString.cShopPrice + " " + o.price + PromptString.cItemTipGM;
            }
            else
            {
                price = "<br>" + PromptString.cShopPrice + " " + o.price + PromptString.cItemTipGM;
            }
        }
        return str + price;

    }
  
    //对天杀的颜色标签进行重新拼贴
    string TipStringHander(string desp)
    {
        // Turns font tags into bracket colour codes: "<font color='#ff0000'>Sword</font>" becomes
        // "[ff0000]Sword". It drops the Ctrl+click chat hint, turns line-break tags into newlines
        // and then applies every replacement in coordinate.I_Color.
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("按Ctrl+左键发送至聊天框", string.Empty);
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("<br/>", "\n");
            desp = desp.Replace("</br>", string.Empty);
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", string.Empty);
            foreach (string key in coordinate.I_Color.Keys)
            {
                desp = desp.Replace(key, coordinate.I_Color[key]);
            }
        }
        return desp;
    }
    //刷新图片
     public void Update_ShopIcon(string url)
     {
         // Rebuilds each item's icon path and, on a match with url, reloads it and replaces the
         // material. Every item sharing that icon is updated, and a null load leaves the old
         // material.
         Texture2D ItemImage = new Texture2D(4,4,Global.TextureFormatMode ,false);                               
         
		 for(int i=0;i<ItemArr.Count;i++)
		 {
			 string tag  = ToolsID2String.tran(Global.mInterClient.mItemDesp2[ItemArr[i].Ig.type_id].mIconID);
			 string ItemNameStr = "data/i/"+ tag + ".jpg";         
			 if(ItemNameStr == url)
			 {
				 byte[] ItemDate = Global.netload.LoadData(ItemNameStr,2818);
				 if(ItemDate!=null)
				 {
					 ItemImage = Global.byte2texture(ItemDate);
					 if(ItemImage!=null)
					 {
						 Material mater = new Material(Item_Shader);											
						 mater.mainTexture = ItemImage;		
						 ItemArr[i].TextureBG.material = mater;
						 ItemImage = null;
					 }
				 }				
			 }
		 } 	
     }
    #endregion

    #region 打开商店 方法

    /// <summary>
    /// Creates at least 15 background cells, or the goods count plus 2 when there are 15 or more;
    /// 20 goods gives 22 cells. Rows and columns follow the same row and half counting used for
    /// items.
    /// </summary>
    void InitBg()
    {
        int num = 0;
        int half = -1;
        int x = 0;
        int n = 0;
        if (NpcShopType == NpcShopTypes.Ordinary)
        {
            // Locks the ghost collection while reading the count, matching other code that locks
            // the same object.
            lock (Global.mInterClient.mMap.mGhosts)
            {
                if (Global.mInterClient.mMap.mGhosts[NpcId.ToString()].mNpcGoods.Count < 15)
                {
                    n = 15;
                }
                else
                {
                    n = Global.mInterClient.mMap.mGhosts[NpcId.ToString()].mNpcGoods.Count + 2;
                }
            }
        }
        else
        {

            lock (Global.mInterClient.mMainCharacter.mGuildGoods)
            {
                if (Global.mInterClient.mMainCharacter.mGuildGoods.Count < 15)
                {
                    n = 15;
                }
                else
                {
                    n = Global.mInterClient.mMainCharacter.mGuildGoods.Count + 2;
                }
            }
        }

        for (int i = 0; i < n; i++)
        {
            GameObject obj = (GameObject)Instantiate(Res_ShopItemBg);
            obj.transform.parent = ItemPanelBg.transform;
            obj.transform.localScale = new Vector3(102f, 102f, 1);
            obj.name = "Item" + i;
            // Row is i / row; half counts cells already placed in the current row and resets to 0
            // when the row changes, so i = 7 gives row 1, half 2 at (0, -43).
            x = i / row;

            if (x == num)
            {
                half = half + 1;
            }
            else
            {
                half = 0;
                num = x;
            }

            if (NpcShopType == NpcShopTypes.Ordinary)
            {
                obj.transform.localPosition = new Vector3(StartPos.x + half * StartX, StartPos.y - x * StartY, -1);
            }
            else
            {
                // Guild rows are 210 apart instead of 200, matching the guild item layout so items
                // sit on their backgrounds.
                obj.transform.localPosition = new Vector3(StartPos.x + half * StartX, StartPos.y - x * (StartY + 10), -1);
            }
            ItembgArr.Add(obj);
        }
    }

    //打开商店
    public void OpenShop(uint ShopId)
    {
        // Reuses the NpcShop prefab if one exists, re-caches its panels, marks the shop Ordinary
        // and then starts the delayed setup.
        NpcId = ShopId;
        if (NpcShopObj == null)
        {
            NpcShopObj = (GameObject)Instantiate(Resources.Load("NpcShop/Prefab/NpcShop"));
            NpcShopObj.transform.parent = transform;
            NpcShopObj.transform.localScale = Vector3.one;
            NpcShopObj.transform.localPosition = new Vector3(0, 0, -1);
        }
        NpcShopSc = NpcShopObj.GetComponent<NpcShop>();
        ShowPanel = NpcShopSc.ShowPanel;
        ItemPanel = NpcShopSc.ItemPanel;
        ItemPanelBg = NpcShopSc.ItemPanelBg;
        BuyPanel = NpcShopSc.BuyPanel;
        BuyNameLabel = NpcShopSc.BuyNameLabel;
        RepairPanel = NpcShopSc.RepairPanel;
        NpcShopSc._NpcShopController = this;
        NpcShopType = NpcShopTypes.Ordinary;
        StartCoroutine(WiatInit(ShopId));
    }
  
    /// <summary>
    /// The 0.01 s wait gives the new prefab a frame before the anchors are found by name.
    /// GameObject.Find returns null if an anchor is missing, and .transform then throws.
    /// </summary>
    IEnumerator WiatInit(uint ShopId)
    {
        yield return new WaitForSeconds(0.01f);
        ShowPanel.DownAnchor = GameObject.Find("DownAnchor").transform;
        ShowPanel.TopAnchor = GameObject.Find("TopAnchor").transform;
        ShowPanel.RightAnchor = GameObject.Find("RightAnchor").transform;
        ShowPanel.DatePanel = ShowPanel.gameObject;
        ShowPanel.Init();

        // Ordinary shops always call InitBg here, unlike the guild path, which skips it when cells
        // already exist.
        InitBg();
        StartCoroutine(WiatShop(ShopId));
    }

    /// <summary>
    /// Fills the grid 0.05 s after the backgrounds are created.
    /// </summary>
    IEnumerator WiatShop(uint ShopId)
    {
        yield return new WaitForSeconds(0.05f);
        _OpenShop(ShopId);
    }
  
    /// <summary>
    /// Builds one NpcShopItem per good without pooling. ShopId must be a key in mMap.mGhosts and
    /// each type_id a key in mItemDesp2, or the indexer throws.
    /// </summary>
    void _OpenShop(uint ShopId)
    {
        int num = 0;
        int half = -1;
        int x = 0;
        GoodArr.Clear();
        GoodArr = Global.mInterClient.mMap.mGhosts[ShopId.ToString()].mNpcGoods;
        for (int i = 0; i < GoodArr.Count; i++)
        {
            InterGoods ig = GoodArr[i];
            GameObject obj = (GameObject)Instantiate(Res_ShopItem);
            obj.transform.parent = ItemPanel.transform;
            obj.transform.localScale = Vector3.one;
            obj.name = "Item" + ig.pos;
            NpcShopItem nsi = obj.GetComponent<NpcShopItem>();
            nsi.ShopController = this;
            // Row comes from ig.pos, but the column is a count within that row. The two agree only
            // when goods arrive in pos order with no gaps, for example pos 0, 1, 2 giving columns
            // 0, 1, 2.
            x = ig.pos / row;
            if (x == num)
            {
                half = half + 1;
            }
            else
            {
                half = 0;
                num = x;
            }
            obj.transform.localPosition = new Vector3(StartPos.x + half * StartX, StartPos.y - x * StartY, -1);
            Texture2D ItemImage = new Texture2D(4, 4, Global.TextureFormatMode, false);
            byte[] ItemDate;

            string tag = ToolsID2String.tran(Global.mInterClient.mItemDesp2[ig.type_id].mIconID);
            string path = "data/i/" + tag + ".jpg";
            ItemDate = Global.netload.LoadData(path, 2818);
            // A failed load or decode leaves the prefab's default material on the item.
            if (ItemDate != null)
            {
                ItemImage = Global.byte2texture(ItemDate);
                if (ItemImage != null)
                {
                    Material mater = new Material(Item_Shader);
                    mater.mainTexture = ItemImage;
                    nsi.TextureBG.material = mater;
                    ItemImage = null;
                }
            }


            nsi.Ig = ig;
            nsi.Label_Name.text = Global.mInterClient.mItemDesp2[ig.type_id].mName.ToString();
            // Price label suffix by price_type; other values leave the prefab's label text
            // unchanged.
            switch (ig.price_type)
            {
                case 0:
                   
                    nsi.Label_Price.text = ig.price.ToString()+"金币";
                    break;
                case 3:
                    nsi.Label_Price.text = ig.price.ToString() + "绑金";
                    break;
                case 1:
                    nsi.Label_Price.text = ig.price.ToString() + "元宝";
                    break;
                case 2:
                    nsi.Label_Price.text = ig.price.ToString() + "绑定元宝";
                    break;
                default:
                    break;
            }
            // stringHander is used here rather than TipStringHander, so the description keeps
            // "[-]" closing colour codes.
            nsi.exp = stringHander(Global.mInterClient.mItemDesp2[ig.type_id].mDesp);
            ItemArr.Add(nsi);
        }
    }

   
    /// <summary>
    /// Same setup as OpenShop but marks the shop Guild and leaves NpcId unchanged; param is passed
    /// on to _OpenGuildShop.
    /// </summary>
    public void OpenGuildShop(object param)
    {
        if (NpcShopObj == null)
        {
            NpcShopObj = (GameObject)Instantiate(Resources.Load("NpcShop/Prefab/NpcShop"));
            NpcShopObj.transform.parent = transform;
            NpcShopObj.transform.localScale = Vector3.one;
            NpcShopObj.transform.localPosition = new Vector3(0, 0, -1);
        }
        NpcShopSc = NpcShopObj.GetComponent<NpcShop>();
        ShowPanel = NpcShopSc.ShowPanel;
        ItemPanel = NpcShopSc.ItemPanel;
        ItemPanelBg = NpcShopSc.ItemPanelBg;
        BuyPanel = NpcShopSc.BuyPanel;
        BuyNameLabel = NpcShopSc.BuyNameLabel;
        RepairPanel = NpcShopSc.RepairPanel;
        NpcShopSc._NpcShopController = this;
        NpcShopType = NpcShopTypes.Guild;
        StartCoroutine(WiatInitGuild(param));
    }
   
    IEnumerator WiatInitGuild(object param)
    {
        yield return new WaitForSeconds(0.01f);
        ShowPanel.DownAnchor = GameObject.Find("DownAnchor").transform;
        ShowPanel.TopAnchor = GameObject.Find("TopAnchor").transform;
        ShowPanel.RightAnchor = GameObject.Find("RightAnchor").transform;
        ShowPanel.DatePanel = ShowPanel.gameObject;
        ShowPanel.Init();

        // Backgrounds are created only once; repeated guild opens keep the cells from the first
        // InitBg.
        if (ItembgArr.Count == 0)
        {
            InitBg();
        }
        StartCoroutine(WiatShopGuild(param));
    }
  
    IEnumerator WiatShopGuild(object param)
    {
        yield return new WaitForSeconds(0.05f);
        _OpenGuildShop(param);
    }
  
    void _OpenGuildShop(object param)
    {
        // param only acts as a gate. When it is a Dictionary<object, InterGoods>, the rows come
        // from mMainCharacter.mGuildGoods; otherwise no rows are built and the previous items stay
        // in GoodPool.
        Dictionary<object, InterGoods> goods = param as Dictionary<object, InterGoods>;
        int num = 0;
        int half = -1;
        int x = 0;

        // Moves every current item into the pool before the rebuild, so a refresh reuses existing
        // objects first.
        for (int i = 0; i < ItemArr.Count; i++)
        {
            GoodPool.Add(ItemArr[i]);
        }
        ItemArr.Clear();
		if(goods!=null)
		{
			foreach (InterGoods ig in Global.mInterClient.mMainCharacter.mGuildGoods.Values)
			{
				//重复利用物品对象
				GameObject obj;
			    NpcShopItem nsi ;
				// Takes pooled objects from the front; only when the pool is empty is a new item
				// instantiated.
				if (GoodPool.Count > 0)
				{
				    obj = GoodPool[0].gameObject;
					nsi = GoodPool[0];
					GoodPool.RemoveAt(0);
				}
                else
                {
                    obj = (GameObject)Instantiate(Res_ShopItem);
                    nsi = obj.GetComponent<NpcShopItem>();
                }
				obj.transform.parent = ItemPanel.transform;
				obj.transform.localScale = Vector3.one;
				obj.name = "Item" + ig.pos;
				nsi.ShopController = this;
				
				x = ig.pos / row;
				if (x == num)
				{
					half = half + 1;
				}
				else
				{
					half = 0;
					num = x;
				}
				obj.transform.localPosition = new Vector3(StartPos.x + half * StartX, StartPos.y - x * (StartY + 10), -1);
				Texture2D ItemImage = new Texture2D(4, 4, Global.TextureFormatMode, false);
				byte[] ItemDate;

				string tag = ToolsID2String.tran(Global.mInterClient.mItemDesp2[ig.type_id].mIconID);
				string path = "data/i/" + tag + ".jpg";
				ItemDate = Global.netload.LoadData(path, 2818);
				if (ItemDate != null)
				{
					ItemImage = Global.byte2texture(ItemDate);
					if (ItemImage != null)
					{
						Material mater = new Material(Item_Shader);
						mater.mainTexture = ItemImage;
						nsi.TextureBG.material = mater;
						ItemImage = null;
					}
				}

				nsi.Ig = ig;
				nsi.Label_Name.text = Global.mInterClient.mItemDesp2[ig.type_id].mName.ToString();

				// Shows the requirement in red when need_param exceeds GuildDonation, otherwise
				// the price in donation. The colour is set only in the first case, so a reused
				// item keeps whatever colour it had.
				if (ig.need_param > Global.mInterClient.mMainCharacter.GuildDonation)
				{
					nsi.Label_Need.text = "需要 " + ig.need_param.ToString() + "繁荣值";
					nsi.IsBuy = false;
					nsi.Label_Need.color = Color.red;
				}
				else
				{
					nsi.Label_Need.text = "价格:" + ig.price.ToString() + "贡献度";
					nsi.IsBuy = true;
				}
				nsi.Label_Need.gameObject.SetActive(true);

				// The limit check decides IsBuy last. Sold out (limit_param <= 0 with a limit) is
				// never buyable; otherwise buyable only if need_param <= GuildDonation. With need
				// 50, donation 80 and 3 left, the item is buyable.
				if (ig.limit_type != 0)
				{
					if (ig.limit_param > 0)
					{
						nsi.Label_Price.text = "可购买:" + ig.limit_param + "个";
						nsi.IsBuy = ig.need_param <= Global.mInterClient.mMainCharacter.GuildDonation;
					}
					else
					{
						nsi.Label_Price.text = "已售罄";
						nsi.IsBuy = false;

					}
				}
				else
				{
					nsi.Label_Price.text = "不限购买数";
					nsi.IsBuy = ig.need_param <= Global.mInterClient.mMainCharacter.GuildDonation;
				}
				nsi.Label_Price.gameObject.SetActive(true);

				nsi.exp = stringHander(Global.mInterClient.mItemDesp2[ig.type_id].mDesp);
				ItemArr.Add(nsi);
			}
		}
    }
   
    public void UpdateGuildShop(object param)
    {
       // Applies a stock change for one guild good. The dictionary must hold both "index" (the
       // good's pos) and "num" (the new remaining count) or the indexer throws; only the first
       // item with a matching pos is updated.
       Dictionary<string,int> goods = param as Dictionary<string, int>;
       if (NpcShopObj != null && goods != null)
        {
            for (int i = 0; i < ItemArr.Count; i++)
            {
                if (ItemArr[i].Ig.pos == goods["index"])
                {

                    ItemArr[i].Ig.limit_param = goods["num"];

                    if (ItemArr[i].Ig.limit_type != 0)
                    {
                        if (ItemArr[i].Ig.limit_param > 0)
                        {
                            ItemArr[i].Label_Price.text = "可购买:" + ItemArr[i].Ig.limit_param + "个";
                            ItemArr[i].IsBuy = ItemArr[i].Ig.need_param <= Global.mInterClient.mMainCharacter.GuildDonation;
                        }
                        else
                        {
                            ItemArr[i].Label_Price.text = "已售罄";
                            ItemArr[i].IsBuy = false;

                        }
                    }
                    else
                    {
                        ItemArr[i].Label_Price.text = "不限购买数";
                        ItemArr[i].IsBuy = ItemArr[i].Ig.need_param <= Global.mInterClient.mMainCharacter.GuildDonation;
                    }
                    break;
                }
            }
        }
    }
    #endregion

    #region 购买物品 管理方法

    void onBuyPanel()
    {
        // Disables every item collider so grid clicks don't reach items while the quantity dialog
        // is open; closeBuyPanel turns them back on.
        for (int i = 0; i < ItemArr.Count; i++)
        {
            ItemArr[i].collider.enabled = false;
        }
        // The quantity defaults to 1 each time the dialog opens.
        NpcShopSc.BuyInputLabel.text = "1";
        BuyPanel.SetActive(true);
        BuyNameLabel.text = ItemTarget.Label_Name.text;
    }

    void closeBuyPanel()
    {
        for (int i = 0; i < ItemArr.Count; i++)
        {
            ItemArr[i].collider.enabled = true;
        }
        BuyPanel.SetActive(false);
        BuyNameLabel.text = string.Empty;
    }

    /// <summary>
    /// For ordinary shops, total = quantity × unit price (3 × 50 = 150), checked against the
    /// balance field for the price_type. A shortfall only shows an alert, and an unknown price_type
    /// does nothing.
    /// </summary>
    void BuyItem()
    {
        if (NpcShopType == NpcShopTypes.Ordinary)
        {
            // A non-numeric entry parses to 0, giving a total of 0 that passes the balance check.
            int.TryParse(NpcShopSc.BuyInputLabel.text, out NpcShopSc.neetCoin);
            NpcShopSc.neetCoin = NpcShopSc.neetCoin * ItemTarget.Ig.price;
            switch (ItemTarget.Ig.price_type)
            {
                case 0:
                    NpcShopSc.BuyPriceLabel.text = NpcShopSc.neetCoin.ToString() + "金币";
                    if (NpcShopSc.neetCoin > Global.mInterClient.mMainCharacter.mGameMoney)
                    {
                        Global.Alert("金币不足，购买失败！");
                    }
                    else
                    {
                        enterBuy();
                    }
                    break;
                case 3:
                    NpcShopSc.BuyPriceLabel.text = NpcShopSc.neetCoin.ToString() + "绑金";
                    if (NpcShopSc.neetCoin > Global.mInterClient.mMainCharacter.mGameMoneyBind)
                    {
                        Global.Alert("绑定金币不足，购买失败！");
                    }
                    else
                    {
                        enterBuy();
                    }
                    break;
                case 1:
                    NpcShopSc.BuyPriceLabel.text = NpcShopSc.neetCoin.ToString() + "元宝";
                    if (NpcShopSc.neetCoin > Global.mInterClient.mMainCharacter.mVCoin)
                    {
                        Global.Alert("元宝不足，购买失败！");
                    }
                    else
                    {
                        enterBuy();
                    }
                    break;
                case 2:
                    NpcShopSc.BuyPriceLabel.text = NpcShopSc.neetCoin.ToString() + "绑定元宝";
                    if (NpcShopSc.neetCoin > Global.mInterClient.mMainCharacter.mVCoinBind)
                    {
                        Global.Alert("绑定元宝不足，购买失败！");
                    }
                    else
                    {
                        enterBuy();
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Guild purchases go straight to the request without a local balance check.
            enterBuy();
        }

    }

    /// <summary>
    /// Re-reads the quantity from the label, sends the request for the current ItemTarget, then
    /// closes the dialog, which also restores the item colliders.
    /// </summary>
    void enterBuy()
    {
        int num;
        int.TryParse(NpcShopObj.GetComponent<NpcShop>().BuyInputLabel.text, out num);
        if (NpcShopType == NpcShopTypes.Ordinary)
        {
            Global.mInterClient.NpcBuy(NpcId, 0, ItemTarget.Ig.pos, ItemTarget.Ig.good_id, ItemTarget.Ig.type_id, num);
        }
        else
        {
            Global.mInterClient.GuildBuy(0, ItemTarget.Ig.pos, num);
        }
        closeBuyPanel();
    }

    #endregion

    #region 修理物品 管理方法

    /// <summary>
    /// Total repair cost from the last onRepairPanel call; enterRepair compares the gold balance
    /// against it, so the panel must have been opened first.
    /// </summary>
    int RepairNum;
    //索要修理的总价格
    void onRepairPanel()
    {
        // Sums a repair cost for each item in the listed slots; items with no maximum durability
        // are skipped, which also keeps the divisions below safe.
        RepairNum = 0;
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterItem it in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                if (it != null)
                {
                    // Only the listed negative slot values and slots 0 to 99 are counted; the same
                    // set is used by enterRepair.
                    if (it.mPosition == -4 ||
                        it.mPosition == -6 ||
                        it.mPosition == -8 ||
                        it.mPosition == -10 ||
                        it.mPosition == -11 ||
                        it.mPosition == -12 ||
                        it.mPosition == -13 ||
                        it.mPosition == -14 ||
                        it.mPosition == -16 ||
                        it.mPosition == -18 ||
                        it.mPosition == -20 ||
                        it.mPosition == -22 ||
                        (it.mPosition >= 0 && it.mPosition < 100))
                    {
                        InterItemDef itDef = Global.mInterClient.mItemDesp2[it.mTypeID];
                        if (it.mDuraMax <= 0)
                        {
                            continue;
                        }
                        // Integer math: price 300, duration 50 of 100 gives num = 100 × 50 / 100 =
                        // 50, then 50 × (100 − 50) / 50 = 50 added. When num rounds to 0,
                        // including zero durability, the full price / 3 is added instead, and the
                        // division by mDuration never sees 0.
                        int num = itDef.mPrice / 3 * it.mDuration / it.mDuraMax;
                        if (num <= 0)
                        {
                            RepairNum += itDef.mPrice / 3;
                        }
                        else
                        {
                            RepairNum += Mathf.RoundToInt((float)num * (float)(it.mDuraMax - it.mDuration) / it.mDuration);
                        }
                    }
                }
            }
        }
        NpcShopSc.RepairLabel.text = RepairNum + "金币";
        RepairPanel.SetActive(true);
    }

    //修理物品
    void enterRepair()
    {
        // Checks the balance against the stored total only; a locked item list then sends one
        // repair request per item in the same slot set.
        if (Global.mInterClient.mMainCharacter.mGameMoney < RepairNum)
        {
            Global.Alert("金币不足!");
            return;
        }
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterItem it in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                if (it != null)
                {
                    if (it.mPosition == -4 ||
                        it.mPosition == -6 ||
                        it.mPosition == -8 ||
                        it.mPosition == -10 ||
                        it.mPosition == -11 ||
                        it.mPosition == -12 ||
                        it.mPosition == -13 ||
                        it.mPosition == -14 ||
                        it.mPosition == -16 ||
                        it.mPosition == -18 ||
                        it.mPosition == -20 ||
                        it.mPosition == -22 ||
                        (it.mPosition >= 0 && it.mPosition < 100))
                    {
                        Global.mInterClient.NpcRepair(NpcId, it.mPosition, it.mTypeID, 0);
                    }
                }
            }
        }
        closeRepair();
    }

    /// <summary>
    /// The label is cleared only while the shop prefab is referenced; the repair panel is hidden
    /// either way.
    /// </summary>
    void closeRepair()
    {
        if (NpcShopSc != null)
        {
            NpcShopSc.RepairLabel.text = string.Empty;
        }
        RepairPanel.SetActive(false);
    }

    /// <summary>
    /// Closing the shop destroys the whole controller, not just the shop panel.
    /// </summary>
    void CloseBuy()
    {
        Des_NpcShop();
    }

    void Des_NpcShop()
    {
        // Notifies the UI receiver with message type 4151 before tearing the controller down.
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 4151;
        Global.mUIReceive.SendMessage("uiToui", param);
        CloseNpcShopPanel();
    }

   //道具Tip字符串转换成相应描述
    string stringHander(string desp)
    {
        // Like TipStringHander but turns "</font>" into the "[-]" closing code: "<font
        // color='#00ff00'>Hi</font>" becomes "[00ff00]Hi[-]".
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", "[-]");
        }
        return desp;
    }
    #endregion

    #region 出售道具管理方法

    /// <summary>
    /// Instantiates a new sell panel on each call and wires it to this controller and the NPC id.
    /// </summary>
    public void OpenSellPanel(uint Npcid)
    {
        NpcId = Npcid;
        SellPanelObj = (GameObject)Instantiate(Resources.Load("NpcShop/Prefab/SellPanel"));
        SellPanelObj.transform.parent = transform;
        SellPanelObj.transform.localScale = Vector3.one;
        SellPanelObj.transform.localPosition = new Vector3(0, 0, -1);

        SellPanelSc = SellPanelObj.GetComponent<NpcSell>();
        SellPanelSc.ShopController = this;
        SellPanelSc.NpcID = NpcId;
        SellPanelBg = SellPanelSc.SellPanelBg;
    }

    /// <summary>
    /// Hit test for a dropped item. The point must lie inside a rectangle centred on the sell panel
    /// plus this controller's local position, sized by SellPanelBg's scale: a 400 × 300 background
    /// at the origin accepts x in (-200, 200) and y in (-150, 150). It returns false when no sell
    /// panel exists.
    /// </summary>
    public bool SellPanelCheckPos(float x, float y, InterMsg.InterItem it, GameObject obj, bool CheckNum)
    {
        if (SellPanelObj == null)
        {
            return false;
        }
        float width = SellPanelBg.transform.localScale.x;
        float height = SellPanelBg.transform.localScale.y;
        if (x < SellPanelObj.transform.localPosition.x + transform.localPosition.x + width / 2)
        {

            if (x > SellPanelObj.transform.localPosition.x + transform.localPosition.x - width / 2)
            {
                if (y < SellPanelObj.transform.localPosition.y + transform.localPosition.y + height / 2)
                {
                    if (y > SellPanelObj.transform.localPosition.y + transform.localPosition.y - height / 2)
                    {
                        //执行道具处理,确定物品是能出售
                        if (CheckNum)
                        {
                            // Stacks of more than one go to a confirm step, single items are added
                            // with count 1. Without CheckNum nothing is added and only the hit
                            // result is returned.
                            if (it.mZipNum > 1)
                            {
                                SellPanelSc.ConfirmSellItem(it);
                            }
                            else
                            {
                                SellPanelSc.CreateItem(it, 1);
                            }
                        }
                        return true;
                    }
                }
                return false;
            }
        }
        return false;
    }
   
    /// <summary>
    /// Sends message type 1028 to the UI receiver, then destroys the sell panel and the controller.
    /// </summary>
    public void CloseSellPanel()
    {
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 1028;
        Global.mUIReceive.SendMessage("uiToui", param);
        Des_SellPanel();
    }

    void Des_SellPanel()
    {
        Destroy(SellPanelObj);
        CloseNpcShopPanel();
    }
    #endregion
    /// <summary>
    /// 关闭界面,release资源
    /// </summary>
    void CloseNpcShopPanel()
    {
        // Clears and nulls the lists. Unity carries out Destroy at the end of the frame, so any
        // call still reaching this script in that frame sees null lists.
        GoodArr.Clear();
        GoodArr = null;
        ItemArr.Clear();
        ItemArr = null;
        ItembgArr.Clear();
        ItembgArr = null;


        Destroy(gameObject);
    }

    //点击空白处
    public void OtherClick()
    {
        // Broadcasts a click-elsewhere message of type 12288 carrying this controller's
        // GameObject; ShowExpPanel sends it before opening a tooltip.
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 12288;
        param.param = gameObject;
        Global.mUIReceive.SendMessage("uiToui", param);
    }
}
