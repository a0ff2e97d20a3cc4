/*
 * Runs a two-party trade window. It lays out the player's bag as a four-column grid, lets bag
 * items be dropped or sent into five slots of their own, shows the partner's offered items in a
 * second row, and edits the offered game money and VCoin through a slider panel.
 * OpenTransactionPanel fills the window from the trade state held on the main character: it
 * resolves the partner's ID, rebuilds the partner row, builds the bag once, and fills the money
 * labels. Bag cells come from LoadEquipItem and trade-row cells from CreateItem. Both share the
 * ItemMat icon cache and register cells in position-keyed dictionaries, which
 * Update_TransactionIcon scans to reload the icon for a given url. Trade requests go out through
 * Global.mInterClient, while the item tip is driven by showPanel together with the mouse-release
 * handling in Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using InterMsg;

using GarteRel;

public class Transaction : MonoBehaviour
{
    /// <summary>
    /// Handed to the tip panel and to every spawned item cell, so that they all route UI messages
    /// through the same receiver.
    /// </summary>
    public UIMsgReceive _UIMsgReceive;

    /// <summary>
    /// Prefab for an empty bag-cell background; InitEquipItemBg makes 49 of these.
    /// </summary>
    public GameObject Res_ItemBg;
    /// <summary>
    /// Prefab for an item cell. It must carry an EquipSpr whose EquipBt, TheLabel, TheTexture and
    /// UIDragPanel are set, since LoadEquipItem and CreateItem use them without checks.
    /// </summary>
    public GameObject Res_Item;

    public GameObject AddPanel;
    /// <summary>
    /// Selects the currency the amount panel edits. 0 is game money, paired with InputMainIngot and
    /// MainCoinNum. 1 is VCoin, paired with InputMainCoin and MainIngotNum.
    /// </summary>
    int AddPanelType = 0;
    public UISlider AddSlider;
    public UILabel AddPanelInputLabel;

    //背包物品
    Dictionary<int, EquipSpr> EquipItemArr = new Dictionary<int, EquipSpr>();
    //交易物品
    Dictionary<int, GameObject> ItemArr = new Dictionary<int, GameObject>();
    //交易对象物品
    Dictionary<int, GameObject> DesItemArr = new Dictionary<int, GameObject>();
    /// <summary>
    /// Item type IDs keyed by the same bag positions as ItemArr and DesItemArr;
    /// Update_TransactionIcon reads them to rebuild each trade cell's icon path.
    /// </summary>
    Dictionary<int, int> ItemArrType = new Dictionary<int, int>();
    Dictionary<int, int> DesItemArrType = new Dictionary<int, int>();


    public UILabel TransactionStatus;

    public UILabel playerName;
    public UILabel playerCoin;
    public UILabel playerIngot;
    public UILabel InputMainCoin;
    public UILabel InputMainIngot;
    public Transform ItemPanel;
    public Transform EquipItemPanel;
    public GameObject PutToTransactionButton;


    /// <summary>
    /// Set by the first LoadEquipItem call so the bag cells are built only once; nothing in this
    /// class clears it.
    /// </summary>
    private bool loadEquip = false;
    //交易物品Texture存储
    Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();

    string ImageFormat = ".jpg";

    /// <summary>
    /// Load type passed to Global.netload.LoadData for tip-panel icons, distinct from
    /// UI_SHOP_ITEM_CHACHING used for grid cells.
    /// </summary>
    private const int ItemTipIconLoadType = 1026;

    public Shader Item_Shader;

    /// <summary>
    /// Game money already offered when the window opened (from mTradeGameMoney); AddPanelEnter
    /// sends only the difference from this.
    /// </summary>
    int MainCoinNum = 0;
    /// <summary>
    /// VCoin already offered when the window opened (from mTradeVcoin), used the same way for
    /// VCoin.
    /// </summary>
    int MainIngotNum = 0;

    public EquipShowPanel ShowPanel;
    /// <summary>
    /// Item whose tip was opened last; PutToTransaction adds this one.
    /// </summary>
    InterItem TargetObj = null;
    /// <summary>
    /// False until the mouse release that opened the tip has passed; only a later release may close
    /// the tip.
    /// </summary>
    private bool ShowPanelOver = false;

    /// <summary>
    /// Set by showPanel_Click so the next mouse release keeps the tip open instead of closing it.
    /// </summary>
    private bool isClickPanel = false;
    /// <summary>
    /// Stays -1 until OpenTransactionPanel finds the ghost named mTradeTarget; once set, the search
    /// is skipped on later openings.
    /// </summary>
    int mTradeTargetID = -1;
    public GameObject enterButton;
    public GameObject InputCoin;
    public GameObject InputMoney;

    private Transform myTransform;

    public UITexture Binding_Sprite_Main;
    public UITexture Binding_Sprite_One;
    public UITexture Binding_Sprite_Two;
    public Texture Res_Binding;
    public Texture Res_UnBinding;


    // Use this for initialization
    void Start()
    {

        myTransform = gameObject.transform;
        // The tip panel gets the receiver before its Init runs.
        ShowPanel._UiMsgReceive = _UIMsgReceive;
        ShowPanel.Init();
        // Backgrounds are built at start; LoadEquipItem later places item cells at z -1 in front
        // of them.
        InitEquipItemBg();
    }

    void Update()
    {
        // Closing takes two steps: the release of the click that opened the tip only arms
        // ShowPanelOver, and a later release calls ShowPanelHander.
        if (ShowPanel.gameObject.activeSelf)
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

        // Every fifth frame the typed amount is reconciled with the player's funds, unless
        // mDragAddPanelSlider is set.
        if (Time.frameCount % 5 == 0 && !mDragAddPanelSlider)
        {
            AddPanelLabelHander();
        }
    }
    /// <summary>
    /// While true, the periodic clamp in Update is skipped; AddCoinPanel and AddIngotPanel hold it
    /// true while they reset the slider.
    /// </summary>
    public bool mDragAddPanelSlider = false;

    private void ShowPanelHander()
    {
        // Without a click on the panel since the last release, all three tip sections are hidden
        // and their icon URLs and type IDs are cleared. ShowPanelOver is also disarmed so the next
        // tip starts fresh. Otherwise the click flag is consumed and the tip stays.
        if (!isClickPanel)
        {
            ShowPanel.SetPanelAlpha(false);
            ShowPanel.ePanelBG.gameObject.SetActive(false);
            ShowPanel.mPanelBG.gameObject.SetActive(false);
            ShowPanel.mPanelBG2.gameObject.SetActive(false);
            ShowPanel.gameObject.SetActive(false);
            ShowPanel.ePanelBG.IconUrl = string.Empty;
            ShowPanel.mPanelBG.IconUrl = string.Empty;
            ShowPanel.mPanelBG2.IconUrl = string.Empty;
            ShowPanel.ePanelBG.mTypeID = 0;
            ShowPanel.mPanelBG.mTypeID = 0;
            ShowPanel.mPanelBG2.mTypeID = 0;
            ShowPanelOver = false;
        }
        else
        {
            isClickPanel = false;
        }
    }
    /// <summary>
    /// 背包物品栏
    /// </summary>
    private void InitEquipItemBg()
    {
        // Lays out 49 cells in 4 columns, 105 units apart, from (-157, 141) downward. Cell 5 is
        // column 1, row 1, at (-52, 36), and the last cell, 48, sits alone in row 12 at y -1119.
        int num = 0;
        float X0 = -157f;
        float Y0 = 141f;
        float unit = 105f;
        UIDraggablePanel dragComponent = EquipItemPanel.GetComponent<UIDraggablePanel>();
        for (int i = 0; i < 49; i++)
        {
            GameObject t = (GameObject)Instantiate(Res_ItemBg);
            t.transform.parent = EquipItemPanel;
            t.transform.localScale = new Vector3(96f, 96, 1);

            // num - (num / 4) * 4 is the column, num % 4, by integer division.
            float xpos = (num - (num / 4) * 4) * unit + X0;
            float ypos = Y0 - (num / 4) * unit;


            t.transform.localPosition = new Vector3(xpos, ypos, 0);

            // Hooking each cell to the bag's UIDraggablePanel lets drags that start on a cell
            // scroll the grid.
            t.GetComponent<UIDragPanelContents>().draggablePanel = dragComponent;

            num++;
        }
    }

    #region 交易面板显示

    public void OpenTransactionPanel()
    {

        //选择的是自己
        if (Global.mInterClient.mMainCharacter.mTradeTarget == string.Empty)
        {
            // With no trade target, only this panel's open/close toggle is sent to the UI
            // receiver, and nothing else is filled.
            Msgparam ImsgParam = new Msgparam();
            ImsgParam.param = gameObject;
            ImsgParam.msgType = (int)UIMessageMacro.UI_PANEL_OPEN_CLOSE;
            Global.mUIReceive.SendMessage("uiToui", ImsgParam);
            return;
        }

        //获得交易对象ID
        if (mTradeTargetID == -1)
        {
            // The map's ghost table is locked while scanned; the first ghost whose name equals the
            // trade target supplies the ID.
            lock (Global.mInterClient.mMap.mGhosts)
            {
                foreach (InterGhost i in Global.mInterClient.mMap.mGhosts.Values)
                {
                    if (i.mName == Global.mInterClient.mMainCharacter.mTradeTarget)
                    {
                        mTradeTargetID = (int)i.mID;
                        break;
                    }
                }
            }
        }

        // A recorded partner confirmation of 1 sets the status to confirmed; any other value
        // leaves the status label as it was.
        if (Global.mInterClient.mMainCharacter.mTradeDesSubmit == 1)
        {
            playerEnter(true);
        }

        // Only the partner's cells are destroyed, so the player's own trade cells survive a
        // reopen; the partner row is rebuilt below.
        ClearArr(false);

        if (!loadEquip)
        {
            LoadEquipItem();
        }

        lock (Global.mInterClient.mMainCharacter.mDesTradeItems)
        {

            // Null entries are skipped; each partner item becomes an upper-row cell through
            // CreateItem with isMain false.
            foreach (object obj in Global.mInterClient.mMainCharacter.mDesTradeItems.Values)
            {
                if (obj != null)
                {
                    InterItem o = (InterItem)obj;
                    CreateItem(o, false, 0);
                }
            }
        }

        playerIngot.text = Global.mInterClient.mMainCharacter.mTradeDesGameMoney.ToString();
        playerCoin.text = Global.mInterClient.mMainCharacter.mTradeDesVcoin.ToString();

        // VCoin goes to InputMainCoin and MainIngotNum, and game money to InputMainIngot and
        // MainCoinNum; AddPanelLabelHander, AddPanelSlider and AddPanelEnter rely on these
        // pairings.
        InputMainCoin.text = Global.mInterClient.mMainCharacter.mTradeVcoin.ToString();
        MainIngotNum = Global.mInterClient.mMainCharacter.mTradeVcoin;
        InputMainIngot.text = Global.mInterClient.mMainCharacter.mTradeGameMoney.ToString();
        MainCoinNum = Global.mInterClient.mMainCharacter.mTradeGameMoney;
        // A target named Hero at level 30 shows as Hero(Lv30).
        playerName.text = Global.mInterClient.mMainCharacter.mTradeTarget + "(Lv" + Global.mInterClient.mMainCharacter.mTradeDesLevel + ")";
    }


    #region 加载装备栏可交易的装备

    private void LoadEquipItem()
    {
        // Makes one cell for each bag item at positions 0 to 99, placed with the same 4-column
        // formula as InitEquipItemBg, and records it in EquipItemArr by position.
        loadEquip = true;
        float X0 = -157f;//装备栏离 UI 中心X偏移距离
        float Y0 = 141f;//装备栏离 UI 中心Y偏移距离
        float unit = 105f;
        float xpos, ypos;
        Texture2D loadTexture = new Texture2D(4, 4, Global.TextureFormatMode, false);
        byte[] data;
        string resid, resourceurl;
        UIDraggablePanel dragComponent = EquipItemPanel.GetComponent<UIDraggablePanel>();
        // The character's item table stays locked for the whole build; the description table is
        // locked inside it for each icon and quality lookup.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (object obj in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                InterItem o = (InterItem)obj;
                // Negative positions fall outside the bag; GetItemDef and CheckRoleId look items
                // up at such positions.
                if (o.mPosition >= 0 && o.mPosition < 100 && obj != null)
                {
                    GameObject t = (GameObject)Instantiate(Res_Item);
                    t.transform.parent = EquipItemPanel;
                    t.transform.localScale = new Vector3(90f, 90f, 1f);
                    // Position 6 gives column 2, row 1: x = 2 * 105 - 157 = 53 and y = 141 - 105 =
                    // 36; z -1 keeps the cell in front of its background.
                    xpos = (o.mPosition - (o.mPosition / 4) * 4) * unit + X0;
                    ypos = Y0 - (o.mPosition / 4) * unit;
                    t.transform.localPosition = new Vector3(xpos, ypos, -1f);
                    EquipSpr mspr = t.GetComponent<EquipSpr>();
                    EquipButton mb = mspr.EquipBt;
                    mb.ItemPanel = EquipItemPanel.gameObject;
                    mspr._UiMsgReceive = _UIMsgReceive;
                    mspr.it = o;
                    lock (Global.mInterClient.mItemDesp2)
                    {

                        resid = Tools.ID2String.tran(Global.mInterClient.mItemDesp2[o.mTypeID].mIconID);
                        // The icon path is data/i/ + converted icon ID + .jpg; the converted ID
                        // also keys ItemMat.
                        resourceurl = "data/i/" + resid + ImageFormat;
                        mspr.OpenEffect = true;
                        // Random.Range with int arguments excludes the upper bound, so the effect
                        // ID is 0 to 3.
                        mspr.mEffectID = UnityEngine.Random.Range(0, 4);
                        // Listed qualities set an effect colour name; any other quality turns the
                        // effect off.
                        switch (Global.mInterClient.mItemDesp2[o.mTypeID].mQuality)
                        {
                            case (int)eSortmentType.QUALITY_BLUE:
                                mspr.EffectColor = "蓝";
                                break;
                            case (int)eSortmentType.QUALITY_PURPLE:
                                mspr.EffectColor = "紫";
                                break;
                            case (int)eSortmentType.QUALITY_BLACK_GOLD:
                                mspr.EffectColor = "金";
                                break;
                            case (int)eSortmentType.QUALITY_RED_GOLD:
                                mspr.EffectColor = "橙";
                                break;
                            case (int)eSortmentType.QUALITY_GREEN:
                                mspr.EffectColor = "红";
                                break;
                            default:
                                mspr.OpenEffect = false;
                                break;
                        }
                    }

                    // When LoadData yields null, the cell keeps the prefab's material;
                    // Update_TransactionIcon can apply the icon later for the same path.
                    data = Global.netload.LoadData(resourceurl, (int)UIMessageMacro.UI_SHOP_ITEM_CHACHING);

                    // The stack count label appears only for counts above 1.
                    if (o.mZipNum > 1)
                    {
                        mspr.TheLabel.gameObject.SetActive(true);
                        mspr.TheLabel.text = o.mZipNum.ToString();
                        mspr.TheLabel.transform.localPosition = new Vector3(0.48f, -0.38f, -2f);
                    }
                    else
                    {
                        mspr.TheLabel.gameObject.SetActive(false);
                    }

                    if (data != null)
                    {
                        loadTexture = Global.byte2texture(data);


                        if (loadTexture != null)
                        {

                            // The first cell for an icon creates a material with Item_Shader and
                            // caches it, and later cells reuse it. A change to that material
                            // therefore shows on every cell with the same icon.
                            if (ItemMat.ContainsKey(resid))
                            {
                                mspr.TheTexture.material = ItemMat[resid];
                            }
                            else
                            {
                                Material tempMat = new Material(Item_Shader);
                                tempMat.mainTexture = loadTexture;
                                mspr.TheTexture.material = tempMat;
                                ItemMat[resid] = tempMat;
                            }
                            loadTexture = null;
                        }
                        data = null;
                    }

                    t.name = "Item" + o.mPosition.ToString();
                    mb.TransactionTarget = this;
                    mspr.UIDragPanel.draggablePanel = dragComponent;
                    mb.buttonNum = o.mTypeID;
                    mb.ItemPos = o.mPosition;
                    mb.isEquip = false;
                    if ((o.mItemFlags & bit_field.EIBD_BIND) != 0)
                    {
                        mspr.Binding = true;
                    }
                    else
                    {
                        mspr.Binding = false;
                    }

                    // A repeated position replaces the earlier entry.
                    if (EquipItemArr.ContainsKey(o.mPosition))
                    {
                        EquipItemArr[o.mPosition] = mspr;
                    }
                    else
                    {
                        EquipItemArr.Add(o.mPosition, mspr);
                    }
                }
            }
        }
    }
    #endregion

    #region 放入交易栏
    /// <summary>
    /// 检查坐标放入交易栏
    /// </summary>
    /// <param name="x">Worldcoordinates.x</param>
    /// <param name="y">Worldcoordinates.y</param>
    /// <param name="id">物品ID</param>
    /// <param name="pos">物品位置</param>
    public bool CheckPos(float x, float y, int id, int pos, GameObject Item)
    {
        // Handles a drop from the bag and returns true when the item was requested and a trade
        // cell made. The drop point is first shifted by the bag panel's local position before it
        // is compared with the slot centres below.
        x += EquipItemPanel.localPosition.x;
        y += EquipItemPanel.localPosition.y;

        float X0 = -157f;//装备栏离 UI 中心X偏移距离
        float Y0 = 141f;//装备栏离 UI 中心Y偏移距离
        float unit = 105f;
        // The dragged cell always snaps back to its bag cell before any check; position 9 returns
        // to column 1, row 2, at (-52, -69).
        Item.transform.parent = EquipItemPanel;
        float xpos = (pos - (pos / 4) * 4) * unit + X0;
        Item.transform.parent = EquipItemPanel;
        float ypos = Y0 - (pos / 4) * unit;
        Item.transform.localPosition = new Vector3(xpos, ypos, -1f);


        //检查绑定
        InterItem i;
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(pos))
            {
                i = (InterItem)Global.mInterClient.mMainCharacter.mItems[pos];
                if (i != null)
                {
                    // Bound items are refused with an alert and stay in the bag.
                    if ((i.mItemFlags & bit_field.EIBD_BIND) != 0)
                    {
                        Global.Alert("亲，绑定物品不能交易哦！");
                        return false;
                    }

                }
            }
        }

        //检查满栏
        if (ItemArr.Count >= 5)
        {
            // A full row of five own items is refused silently, while PutToTransaction raises an
            // alert.
            return false;
        }

        // Slot j is centred at (-467 + j * 116.75, -146.2) with a 100-unit square hit box. Slot 2
        // is centred at x -233.5, so x must lie strictly between -283.5 and -183.5.
        float ItemWidth = 116.75f;
        Vector2 ItemPanelPos = new Vector2(-467f, -146.2f);
        for (int j = 0; j < 5; ++j)
        {
            Vector2 temp = new Vector2(ItemPanelPos.x + j * ItemWidth, ItemPanelPos.y);
            if (x < temp.x + 50f && x > temp.x - 50f && y > temp.y - 50f && y < temp.y + 50f)
            {
                // The add request goes to the server first, and the local cell is created only if
                // the position is still in mItems.
                Global.mInterClient.TradeAddItem(pos, id);
                lock (Global.mInterClient.mMainCharacter.mItems)
                {
                    if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(pos))
                    {
                        CreateItem((InterItem)Global.mInterClient.mMainCharacter.mItems[pos], true, 0);
                    }
                }
                return true;
            }
        }

        return false;
    }
    #endregion

    #region 放入交易物品

    /// <summary>
    /// 创建交易物品
    /// </summary>
    private void CreateItem(InterItem item, bool isMain, int num)
    {
        // Builds a trade-row cell the same way LoadEquipItem builds bag cells. An own item (isMain
        // true) is recorded in ItemArr and ItemArrType; a partner item goes into DesItemArr and
        // DesItemArrType.
        lock (Global.mInterClient.mItemDesp2)
        {
            GameObject t = (GameObject)Instantiate(Res_Item);
            t.transform.parent = ItemPanel;
            t.transform.localScale = new Vector3(90, 90, 1);
            EquipSpr mspr = t.GetComponent<EquipSpr>();
            EquipButton mb = mspr.EquipBt;
            mb.ItemPanel = ItemPanel.gameObject;
            mspr._UiMsgReceive = _UIMsgReceive;
            mspr.it = item;

            string resid, resourceurl;
            Texture2D loadTexture;
            byte[] data;
            // Re-entering the lock on the same object is allowed for the thread that already holds
            // it, so this nested lock does not block.
            lock (Global.mInterClient.mItemDesp2)
            {
                resid = Tools.ID2String.tran(Global.mInterClient.mItemDesp2[item.mTypeID].mIconID);
                resourceurl = "data/i/" + resid + ImageFormat;
                mspr.OpenEffect = true;
                switch ((int)Global.mInterClient.mItemDesp2[item.mTypeID].mQuality)
                {
                    case (int)eSortmentType.QUALITY_BLUE:
                        mspr.EffectColor = "蓝";
                        break;
                    case (int)eSortmentType.QUALITY_PURPLE:
                        mspr.EffectColor = "紫";
                        break;
                    case (int)eSortmentType.QUALITY_BLACK_GOLD:
                        mspr.EffectColor = "金";
                        break;
                    case (int)eSortmentType.QUALITY_RED_GOLD:
                        mspr.EffectColor = "橙";
                        break;
                    case (int)eSortmentType.QUALITY_GREEN:
                        mspr.EffectColor = "红";
                        break;
                    default:
                        mspr.OpenEffect = false;
                        break;
                }
            }
            data = Global.netload.LoadData(resourceurl, (int)UIMessageMacro.UI_SHOP_ITEM_CHACHING);
            if (item.mZipNum > 1)
            {
                mspr.TheLabel.gameObject.SetActive(true);
                mspr.TheLabel.text = item.mZipNum.ToString();
                mspr.TheLabel.transform.localPosition = new Vector3(0.48f, -0.38f, -2f);
            }
            else
            {
                mspr.TheLabel.gameObject.SetActive(false);
            }
            if (data != null)
            {
                loadTexture = Global.byte2texture(data);
                if (loadTexture != null)
                {
                    if (ItemMat.ContainsKey(resid))
                    {
                        mspr.TheTexture.material = ItemMat[resid];
                    }
                    else
                    {
                        Material tempMat = new Material(Item_Shader);
                        tempMat.mainTexture = loadTexture;
                        mspr.TheTexture.material = tempMat;
                        ItemMat[resid] = tempMat;
                    }
                    loadTexture = null;
                }
                data = null;
            }
            t.name = "Item" + item.mPosition.ToString();
            mb.TransactionTarget = this;
            mb.buttonNum = item.mTypeID;
            mb.ItemPos = item.mPosition;
            mb.isEquip = false;


            if (isMain)
            {
                mb.TransactionClick = true;
                // Keyed by bag position, so adding the same position again replaces the earlier
                // entry instead of growing the row.
                ItemArr[item.mPosition] = t;
                ItemArrType[item.mPosition] = item.mTypeID;
            }
            else
            {
                mb.TransactionClick = true;
                DesItemArr[item.mPosition] = t;
                DesItemArrType[item.mPosition] = item.mTypeID;
            }


        }
        //装备栏消失物品
        if (isMain)
        {
            // An own item's bag cell is hidden, not destroyed; no shown code in this class makes
            // it visible again.
            if (EquipItemArr.ContainsKey(item.mPosition))
            {
                EquipItemArr[item.mPosition].gameObject.SetActive(false);
            }
        }
        // Both rows are laid out again after every insert, so they stay packed from slot 0.
        ItemPos();

    }
    /// <summary>
    /// 计算物品位置
    /// </summary>
    private void ItemPos()
    {
        // Own cells go left to right in the lower row at y -146.2, and partner cells in the upper
        // row at y 130.32. Both are spaced 116.75 apart in dictionary enumeration order, so the
        // third own cell lands at x = -467 + 2 * 116.75 = -233.5.
        float ItemWidth = 116.75f;
        Vector2 ItemPanelPos = new Vector2(-467f, -146.2f);
        int num = 0;
        foreach (GameObject i in ItemArr.Values)
        {

            i.transform.localPosition = new Vector3(ItemPanelPos.x + num * ItemWidth, ItemPanelPos.y, -1);
            num++;
        }


        ItemPanelPos = new Vector2(-467f, 130.32f);
        int num1 = 0;
        foreach (GameObject i in DesItemArr.Values)
        {

            i.transform.localPosition = new Vector3(ItemPanelPos.x + num1 * ItemWidth, ItemPanelPos.y, -1);
            num1++;
        }
    }
    #endregion

    //更新交易单元图标
    public void Update_TransactionIcon(string url)
    {
        // Handles the three cell sets in turn: own trade cells, partner cells, then bag cells.
        // Each cell's icon path is rebuilt from its type ID; where it equals url, the bytes are
        // loaded again and that cell alone gets a new material.
        lock (Global.mInterClient.mItemDesp2)
        {
            foreach (int i in ItemArr.Keys)
            {
                string path = "data/i/" + Tools.ID2String.tran(Global.mInterClient.mItemDesp2[ItemArrType[i]].mIconID) + ImageFormat;
                if (path == url)
                {
                    byte[] data;
                    Texture2D loadTexture = null;
                    data = Global.netload.LoadData(path, (int)UIMessageMacro.UI_SHOP_ITEM_CHACHING);
                    if (data != null)
                    {
                        loadTexture = Global.byte2texture(data);
                        if (loadTexture != null)
                        {
                            Material tempMat = new Material(Item_Shader);
                            tempMat.mainTexture = loadTexture;
                            ItemArr[i].GetComponent<EquipSpr>().TheTexture.material = tempMat;
                        }
                    }
                }
            }
        }

        lock (Global.mInterClient.mItemDesp2)
        {
            foreach (int i in DesItemArr.Keys)
            {
                string path = "data/i/" + Tools.ID2String.tran(Global.mInterClient.mItemDesp2[DesItemArrType[i]].mIconID) + ImageFormat;
                if (path == url)
                {
                    byte[] data;
                    Texture2D loadTexture = null;
                    data = Global.netload.LoadData(path, (int)UIMessageMacro.UI_SHOP_ITEM_CHACHING);
                    if (data != null)
                    {
                        loadTexture = Global.byte2texture(data);
                        if (loadTexture != null)
                        {
                            Material tempMat = new Material(Item_Shader);
                            tempMat.mainTexture = loadTexture;
                            DesItemArr[i].GetComponent<EquipSpr>().TheTexture.material = tempMat;
                        }
                    }
                }
            }
        }


        lock (Global.mInterClient.mItemDesp2)
        {
            foreach (int i in EquipItemArr.Keys)
            {
                // Bag cells whose type has no description are skipped.
                if (!Global.mInterClient.mItemDesp2.ContainsKey(EquipItemArr[i].it.mTypeID))
                    continue;
                string path = "data/i/" + Tools.ID2String.tran(Global.mInterClient.mItemDesp2[EquipItemArr[i].it.mTypeID].mIconID) + ImageFormat;
                if (path == url)
                {
                    byte[] data;
                    Texture2D loadTexture = new Texture2D(4, 4, Global.TextureFormatMode, false);
                    data = Global.netload.LoadData(path, (int)UIMessageMacro.UI_SHOP_ITEM_CHACHING);
                    if (data != null)
                    {
                        loadTexture = Global.byte2texture(data);
                        if (loadTexture != null)
                        {
                            Material tempMat = new Material(Item_Shader);
                            tempMat.mainTexture = loadTexture;
                            EquipItemArr[i].TheTexture.material = tempMat;
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// 物品提示面板
    /// </summary>
    public void showPanel(GameObject Gobj)
    {
        //关闭其他界面
        OtherClick();

        // Cleared so that Update ignores the release of the click that opened this tip. The tip
        // shows the item's own description in the main section, plus up to two sections comparing
        // it with what the character holds in the matching slots. Icons load here and are placed
        // by the wait coroutine.
        ShowPanelOver = false;
        EquipSpr ms = Gobj.GetComponent<EquipSpr>();
        InterItemDef id;
        InterItemDef id1;
        InterItemDef id2;
        InterItem ite, ite1;
        #region 物品提示
        Texture2D des = null;
        Texture2D des1 = null;
        Texture2D des2 = null;
        string resid = string.Empty;
        byte[] data;
        string resourceurl = string.Empty;
        TargetObj = ms.it;


        // A zero type ID is filled from the button's stored type, which changes the shared
        // InterItem itself.
        ms.it.mTypeID = ms.it.mTypeID == 0 ? ms.EquipBt.buttonNum : ms.it.mTypeID;
        int id3 = ms.it.mTypeID;
        lock (Global.mInterClient.mItemDesp2)
        {
            // An unknown type returns before any part of the panel changes.
            if (!Global.mInterClient.mItemDesp2.ContainsKey(id3))
            {
                return;
            }
            id = Global.mInterClient.mItemDesp2[id3];
        }
        int DesTargetID = -1;
        // The add button is hidden when the clicked cell already sits in the trade row.
        if (Gobj.transform.parent == ItemPanel)
        {
            PutToTransactionButton.SetActive(false);
        }
        else
        {
            PutToTransactionButton.SetActive(true);
        }

        id1 = GetItemDef(id3, 0, out ite);
        id2 = GetItemDef(id3, 1, out ite1);
        bool mFlag = false;
        // mFlag is true only when the first comparison slot is filled and the second is empty.
        if (id1 != null && id2 == null)
        {
            mFlag = true;
        }
        // Only the cell's local y is tested. Partner cells (y 130.32) use mTradeTargetID and own
        // trade cells (y -146.2) use DisplayMap.mTarget.mParam; bag cells fall on either side
        // depending on their row.
        if (Gobj.transform.localPosition.y > 0)
        {
            DesTargetID = mTradeTargetID;
        }
        else
        {
            DesTargetID = (int)DisplayMap.mTarget.mParam;
        }
        int mTypeid = -1;
        string strs = TipStringHander(Global.mInterClient.ItemTip(ms.it, id, ite, id1, mFlag, false, false, 0, DesTargetID, -1));
        ShowPanel.Label_name.text = strs;

        lock (Global.mInterClient.mItemDesp2)
        {
            resid = Tools.ID2String.tran(Global.mInterClient.mItemDesp2[id3].mIconID);
            resourceurl = "data/i/" + resid + ImageFormat;
            ShowPanel.ePanelBG.mTypeID = id3;
            SetItemColor(id3, 0);
        }
        data = Global.netload.LoadData(resourceurl, ItemTipIconLoadType);
        des = Global.byte2texture(data);

        // All three binding badges are hidden first; only the sections that receive an item show
        // theirs again.
        Binding_Sprite_Main.gameObject.SetActive(false);
        Binding_Sprite_One.gameObject.SetActive(false);
        Binding_Sprite_Two.gameObject.SetActive(false);
        SetBindingSprite(ms.it, Binding_Sprite_Main);

        if (id1 != null)
        {
            strs = "            已装备的道具\n";
            strs += TipStringHander(Global.mInterClient.ItemTip(ite, id1, ms.it, id, true, false, false, 0, -1, -1));

            ShowPanel.mLabel_name.text = strs;
            ShowPanel.mPanelObj.SetActive(true);

            // CheckRoleId returns 0 for an empty slot, and the section then keeps whatever icon
            // URL and type it already had.
            mTypeid = CheckRoleId(id3, 0);
            if (mTypeid != 0)
            {

                lock (Global.mInterClient.mItemDesp2)
                {
                    resid = Tools.ID2String.tran(Global.mInterClient.mItemDesp2[mTypeid].mIconID);
                    resourceurl = "data/i/" + resid + ImageFormat;
                    SetItemColor(mTypeid, 1);
                }
                data = Global.netload.LoadData(resourceurl, ItemTipIconLoadType);
                des1 = Global.byte2texture(data);

                ShowPanel.mPanelBG.IconUrl = resourceurl;
                ShowPanel.mPanelBG.mTypeID = mTypeid;
            }
            SetBindingSprite(ite, Binding_Sprite_One);
            if (id2 != null)
            {
                strs = "            已装备的道具\n";
                strs += TipStringHander(Global.mInterClient.ItemTip(ite1, id2, ms.it, id, true, false, false, 0, -1, -1));

                ShowPanel.mLabel_name2.text = strs;
                ShowPanel.mPanelObj2.SetActive(true);

                mTypeid = CheckRoleId(id3, 1);
                if (mTypeid != 0)
                {
                    lock (Global.mInterClient.mItemDesp2)
                    {
                        resid = Tools.ID2String.tran(Global.mInterClient.mItemDesp2[mTypeid].mIconID);
                        resourceurl = "data/i/" + resid + ImageFormat;
                        SetItemColor(mTypeid, 2);
                    }
                    data = Global.netload.LoadData(resourceurl, ItemTipIconLoadType);
                    des2 = Global.byte2texture(data);

                    ShowPanel.mPanelBG2.IconUrl = resourceurl;
                    ShowPanel.mPanelBG2.mTypeID = mTypeid;
                }
                SetBindingSprite(ite1, Binding_Sprite_Two);
            }
            else
            {
                ShowPanel.mPanelObj2.SetActive(false);
            }
        }
        else
        {
            // When only the second slot is filled, its comparison is drawn in the first section
            // and the second section stays hidden.
            ShowPanel.mPanelObj2.SetActive(false);
            if (id2 != null)
            {
                strs = "            已装备的道具\n";
                strs += TipStringHander(Global.mInterClient.ItemTip(ite1, id2, ms.it, id, true, false, false, 0, -1, -1));

                ShowPanel.mLabel_name.text = strs;
                ShowPanel.mPanelObj.SetActive(true);

                mTypeid = CheckRoleId(id3, 1);
                if (mTypeid != 0)
                {
                    lock (Global.mInterClient.mItemDesp2)
                    {
                        resid = Tools.ID2String.tran(Global.mInterClient.mItemDesp2[mTypeid].mIconID);
                        resourceurl = "data/i/" + resid + ImageFormat;
                        SetItemColor(mTypeid, 1);
                    }
                    data = Global.netload.LoadData(resourceurl, ItemTipIconLoadType);
                    des1 = Global.byte2texture(data);

                    ShowPanel.mPanelBG.IconUrl = resourceurl;
                    ShowPanel.mPanelBG.mTypeID = mTypeid;
                }
                SetBindingSprite(ite1, Binding_Sprite_One);
            }
            else
            {
                ShowPanel.mPanelObj.SetActive(false);
            }
        }

        // Anchored at the clicked cell, offset 0.5 on x, -0.3 on y and -0.15 on z in world units.
        ShowPanel.transform.position = Gobj.transform.position + new Vector3(0.5f, -0.3f, -0.15f);
        ShowPanel.gameObject.SetActive(true);
        #endregion
        #region 等待
        StartCoroutine(wait(des, des1, des2));
        #endregion
    }

    #region 初始化坐标和各种
    /// <summary>
    /// 初始化坐标和各种
    /// </summary>
    IEnumerator wait(Texture2D des, Texture2D des1, Texture2D des2)
    {
        // After 0.05 s, InitPos lays out the sections, and each binding badge is pinned at (-64,
        // 51, -3) from its section's RDSprite.
        yield return new WaitForSeconds(0.05f);
        ShowPanel.InitPos(ShowPanel.Label_name.LinCon, des, des1, des2);
        Binding_Sprite_Main.transform.localPosition = ShowPanel.ePanelBG.RDSprite.transform.localPosition + new Vector3(-64, 51, -3);
        Binding_Sprite_One.transform.localPosition = ShowPanel.mPanelBG.RDSprite.transform.localPosition + new Vector3(-64, 51, -3);
        Binding_Sprite_Two.transform.localPosition = ShowPanel.mPanelBG2.RDSprite.transform.localPosition + new Vector3(-64, 51, -3);
    }

    #endregion

    #region 显示绑定精灵
    /// <summary>
    /// 显示绑定精灵
    /// </summary>
    void SetBindingSprite(InterItem item, UITexture TargetSprite)
    {
        // A null item leaves the badge as showPanel left it, hidden.
        if (item == null)
        {
            return;
        }

        // Items with the bind flag always get the bound texture. Non-dissipative items get it only
        // when the bound flag is set. Dissipative items without the bind flag get the unbound
        // texture, and the badge is then shown in every non-null case.
        if (((item.mItemFlags & bit_field.EIBD_BIND) != 0) || !InterItemDef.IsDissipative(item.mTypeID))
        {
            if ((item.mItemFlags & bit_field.EIBD_BIND) != 0)
            {
                TargetSprite.mainTexture = Res_Binding;
            }
            else if ((item.mItemFlags & bit_field.EIBD_BOUND) != 0)
            {
                TargetSprite.mainTexture = Res_Binding;
            }
            else
            {
                TargetSprite.mainTexture = Res_UnBinding;
            }
        }
        else
        {
            TargetSprite.mainTexture = Res_UnBinding;
        }
        TargetSprite.gameObject.SetActive(true);
    }
    #endregion

    void showPanel_Click()
    {
        // Consumed by ShowPanelHander on the next mouse release, which then keeps the tip open.
        isClickPanel = true;
    }

    void SetItemColor(int typeID, int num)
    {
        // Maps the type's quality to an effect colour name and applies it to tip section num: 0 is
        // main, 1 the first comparison and 2 the second. An unlisted quality switches that
        // section's effect off, and any other num changes nothing.
        string strs = string.Empty;
        switch (Global.mInterClient.mItemDesp2[typeID].mQuality)
        {
            case (int)eSortmentType.QUALITY_BLUE:
                strs = "蓝";
                break;
            case (int)eSortmentType.QUALITY_PURPLE:
                strs = "紫";
                break;
            case (int)eSortmentType.QUALITY_BLACK_GOLD:
                strs = "金";
                break;
            case (int)eSortmentType.QUALITY_RED_GOLD:
                strs = "橙";
                break;
            case (int)eSortmentType.QUALITY_GREEN:
                strs = "红";
                break;
            default:
                strs = string.Empty;
                break;
        }

        if (strs != string.Empty)
        {
            switch (num)
            {
                case 0:
                    ShowPanel.ePanelEffectColor = strs;
                    ShowPanel.ePanelOpenEffect = true;
                    break;
                case 1:
                    ShowPanel.mPanelEffectColor = strs;
                    ShowPanel.mPanel1OpenEffect = true;
                    break;
                case 2:
                    ShowPanel.mPanel2EffectColor = strs;
                    ShowPanel.mPanel2OpenEffect = true;
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (num)
            {
                case 0:
                    ShowPanel.ePanelOpenEffect = false;
                    break;
                case 1:
                    ShowPanel.mPanel1OpenEffect = false;
                    break;
                case 2:
                    ShowPanel.mPanel2OpenEffect = false;
                    break;
                default:
                    break;
            }
        }
    }

    private InterItemDef GetItemDef(int typeId, int keyPos, out InterItem item)
    {
        // Category is typeId / 10000, so 30512 gives 3, whose keyPos 0 slot is -(3 * 2) = -6. For
        // categories 2 to 4 and 7 to 12, keyPos 1 gives 0, so only 5 and 6 have a second slot.
        // Non-equipment types, unlisted categories and empty slots return null.
        int equitItemPos = 0;
        string indexKey = string.Empty;
        item = null;

        if (!InterItemDef.IsEquipment(typeId) && !InterItemDef.IsMagicEquipment(typeId))
        {
            return null;
        }

        switch (typeId / 10000)
        {
            case 2:
            case 3:
            case 4:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
                equitItemPos = keyPos == 0 ? -((typeId / 10000) * 2) : 0;
                break;
            case 5:
                equitItemPos = keyPos == 0 ? (int)InterEquipParam.EEPK_IDOL_FIRST : (int)InterEquipParam.EEPK_IDOL_LAST;
                break;
            case 6:
                equitItemPos = keyPos == 0 ? (int)InterEquipParam.EEPK_TALISMAN_FIRST : (int)InterEquipParam.EEPK_TALISMAN_LAST;
                break;
        }

        if (equitItemPos == 0)
        {
            return null;
        }

        // When nothing matches, null is returned but item is left at the last entry scanned, so
        // callers go by the returned definition.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (object obj in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                item = (InterItem)obj;
                if (item.mPosition == equitItemPos)
                {
                    lock (Global.mInterClient.mItemDesp2)
                    {
                        InterItemDef id = Global.mInterClient.mItemDesp2[item.mTypeID];
                        return id;
                    }
                }
            }
        }

        return null;
    }

    private int CheckRoleId(int typeId, int keyPos)
    {
        // Returns the type ID of the item in the character's slot for this category, or 0 when the
        // category has no slot for keyPos or the slot is empty. Only categories 5 and 6 have a
        // keyPos 1 slot.
        int equitItemPos = 0;
        int mtypeId = 0;
        switch (typeId / 10000)
        {
            case 2:
                equitItemPos = keyPos == 0 ? (int)InterEquipParam.EEPK_WING_FIRST : 0;
                break;
            case 3:
                equitItemPos = keyPos == 0 ? (int)InterEquipParam.EEPK_HALO_FIRST : 0;
                break;
            case 4:
                equitItemPos = keyPos == 0 ? (int)InterEquipParam.EEPK_TETRAHEDRON_FIRST : 0;
                break;
            case 5:
                equitItemPos = keyPos == 0 ? (int)InterEquipParam.EEPK_IDOL_FIRST : (int)InterEquipParam.EEPK_IDOL_LAST;
                break;
            case 6:
                equitItemPos = keyPos == 0 ? (int)InterEquipParam.EEPK_TALISMAN_FIRST : (int)InterEquipParam.EEPK_TALISMAN_LAST;
                break;
            case 7:
                equitItemPos = keyPos == 0 ? (int)InterEquipParam.EEPK_SOLID_TOP1 : 0;
                break;
            case 8:
                equitItemPos = keyPos == 0 ? (int)InterEquipParam.EEPK_SOLID_TOP2 : 0;
                break;
            case 9:
                equitItemPos = keyPos == 0 ? (int)InterEquipParam.EEPK_SOLID_FOOT1 : 0;
                break;
            case 10:
                equitItemPos = keyPos == 0 ? (int)InterEquipParam.EEPK_SOLID_FOOT2 : 0;
                break;
            case 11:
                equitItemPos = keyPos == 0 ? (int)InterEquipParam.EEPK_SOLID_BACKPACK1 : 0;
                break;
            case 12:
                equitItemPos = keyPos == 0 ? (int)InterEquipParam.EEPK_SOLID_BACKPACK2 : 0;
                break;
        }
        if (equitItemPos == 0)
        {
            return mtypeId;
        }
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (object obj in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                InterItem i = (InterItem)obj;
                // The first item at the slot position wins.
                if (i.mPosition == equitItemPos)
                {
                    mtypeId = i.mTypeID;
                    break;
                }
            }
        }

        return mtypeId;
    }


    private string TipStringHander(string desp)
    {
        // Turns the tip's HTML-style markup into label colour tags and newlines after removing a
        // fixed chat hint. For example, <font color='#ff0000'>Sword</font><br> becomes
        // [ff0000]Sword followed by a newline. Null or empty text is returned unchanged.
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("按Ctrl+左键发送至聊天框", string.Empty);
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("<br/>", "\n");
            desp = desp.Replace("</br>", string.Empty);
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", string.Empty);
            // Then every key of coordinate.I_Color is replaced by its mapped value, in the
            // dictionary's enumeration order.
            foreach (string s in coordinate.I_Color.Keys)
            {
                desp = desp.Replace(s, coordinate.I_Color[s]);
            }
        }

        return desp;
    }
    #endregion


    #region 加入交易栏
    private void PutToTransaction()
    {
        // Adds TargetObj, the item whose tip was last opened, when there are fewer than five own
        // items and its bag copy isn't bound. Unlike CheckPos, the local cell is created before
        // the server request; a full row raises an alert.
        if (ItemArr.Count < 5)
        {
            lock (Global.mInterClient.mMainCharacter.mItems)
            {
                if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(TargetObj.mPosition))
                {
                    InterItem i = (InterItem)Global.mInterClient.mMainCharacter.mItems[TargetObj.mPosition];
                    if (i != null)
                    {
                        if ((i.mItemFlags & bit_field.EIBD_BIND) != 0)
                        {
                            Global.Alert("亲，绑定物品不能交易哦！");
                            return;
                        }
                    }
                }
            }
            CreateItem(TargetObj, true, 0);
            Global.mInterClient.TradeAddItem(TargetObj.mPosition, TargetObj.mTypeID);
        }
        else
        {
            Global.Alert("交易栏已满！！！");
        }
    }
    #endregion



    #region 按钮

    /// <summary>
    /// 退出
    /// </summary>
    public void CloseTransa()
    {
        // Besides ending the trade, this disables the colliders of both amount inputs and the
        // confirm button, so they no longer receive clicks.
        ChatMessage.isCancelTrans = true;
        Global.mInterClient.CloseTrade();
        InputCoin.collider.enabled = false;
        InputMoney.collider.enabled = false;
        enterButton.collider.enabled = false;

    }


    /// <summary>
    /// 确定
    /// </summary>
    private void EnterTransa()
    {
        // Submits this side's confirmation and disables the same three controls as CloseTransa.
        Global.mInterClient.TradeSubmit();
        InputCoin.collider.enabled = false;
        InputMoney.collider.enabled = false;
        enterButton.collider.enabled = false;

    }
    #endregion

    #region 金额设置
    private void AddCoinPanel()
    {
        // Opens the amount panel for game money with the slider at 1%. With 1000 game money and a
        // current offer of 100, the label starts at (int)(1000 * 0.01) + 100 = 110.
        mDragAddPanelSlider = true;
        AddPanelType = 0;
        AddSlider.sliderValue = 0.01f;
        AddPanel.SetActive(true);
        AddPanelSlider();
        mDragAddPanelSlider = false;
    }
    private void AddIngotPanel()
    {
        // Same as AddCoinPanel, for VCoin (type 1).
        mDragAddPanelSlider = true;
        AddPanelType = 1;
        AddSlider.sliderValue = 0.01f;
        AddPanel.SetActive(true);
        AddPanelSlider();
        mDragAddPanelSlider = false;
    }

    private void AddNum()
    {
        // One step is 1% of the player's funds, and the label is recomputed from the new slider
        // value.
        AddSlider.sliderValue += 0.01f;
        AddPanelSlider();
    }

    private void CutNum()
    {
        AddSlider.sliderValue -= 0.01f;
        AddPanelSlider();
    }

    public void AddPanelLabelHander()
    {
        // num is the current offer and num1 the typed total. With 1000 game money and an offer of
        // 100, typing 300 sets the slider to 200 / 1000 = 0.2, and typing 1200 caps the text at
        // 1100 with the slider at 1. Typing 100 or less, or text that doesn't parse (read as 0),
        // resets the text to the offer and the slider to 0.
        if (AddPanel.activeSelf)
        {
            int num, num1;
            if (AddPanelType == 0)
            {
                int.TryParse(InputMainIngot.text, out num);
                int.TryParse(AddPanelInputLabel.text, out num1);
                if (num < num1)
                {
                    if (num1 >= ((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney + num)
                    {
                        AddPanelInputLabel.text = (((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney + num).ToString();
                        AddSlider.sliderValue = 1f;
                    }
                    else
                    {
                        AddSlider.sliderValue = (float)(num1 - num) / (float)((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney;
                    }
                }
                else
                {
                    AddPanelInputLabel.text = InputMainIngot.text;
                    AddSlider.sliderValue = 0f;
                }

            }
            else
            {
                // The VCoin branch follows the same steps with InputMainCoin and mVCoin.
                int.TryParse(InputMainCoin.text, out num);
                int.TryParse(AddPanelInputLabel.text, out num1);
                if (num < num1)
                {
                    if (num1 >= Global.mInterClient.mMainCharacter.mVCoin + num)
                    {
                        AddPanelInputLabel.text = (Global.mInterClient.mMainCharacter.mVCoin + num).ToString();
                        AddSlider.sliderValue = 1f;
                    }
                    else
                    {
                        AddSlider.sliderValue = (float)(num1 - num) / (float)Global.mInterClient.mMainCharacter.mVCoin;
                    }
                }
                else
                {
                    AddPanelInputLabel.text = InputMainCoin.text;
                    AddSlider.sliderValue = 0f;
                }
            }

        }
    }

    public void AddPanelSlider()
    {
        // Works the reverse way from AddPanelLabelHander: label = current offer + (int)(funds ×
        // slider). With 1000 funds, slider 0.25 and an offer of 100, it reads 350.
        if (AddPanel.activeSelf)
        {
            int num;
            if (AddPanelType == 0)
            {
                int.TryParse(InputMainIngot.text, out num);

                AddPanelInputLabel.text = ((int)(((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney * AddSlider.sliderValue) + num).ToString();
            }
            else
            {
                int.TryParse(InputMainCoin.text, out num);

                AddPanelInputLabel.text = ((int)(Global.mInterClient.mMainCharacter.mVCoin * AddSlider.sliderValue) + num).ToString();
            }

        }
    }

    public void playerEnter(bool isEnter)
    {
        // True shows the partner as confirmed in green; false shows unconfirmed in red.
        if (isEnter)
        {
            TransactionStatus.text = "对方已确定";
            TransactionStatus.color = new Color(0f, 1f, 0f);
        }
        else
        {
            TransactionStatus.text = "对方未确定";
            TransactionStatus.color = new Color(1f, 0f, 0f);
        }
    }

    private void AddPanelEnter()
    {
        // Sends only the increase over the amount offered at open. Typing 350 with MainCoinNum 100
        // and 1000 game money sends 250, and an increase above the player's funds sends the full
        // funds instead. Text that doesn't parse counts as 0, which sends minus the open-time
        // offer.
        if (AddPanelType == 0)
        {
            int num = 0;
            int.TryParse(AddPanelInputLabel.text, out num);
            if (num - MainCoinNum <= ((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney)
            {
                Global.mInterClient.TradeAddGameMoney(num - MainCoinNum);
            }
            else
            {
                Global.mInterClient.TradeAddGameMoney(((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney);
            }
        }
        else
        {
            int num = 0;
            int.TryParse(AddPanelInputLabel.text, out num);
            if (num - MainIngotNum <= Global.mInterClient.mMainCharacter.mVCoin)
            {
                Global.mInterClient.TradeAddVcoin(num - MainIngotNum);
            }
            else
            {
                Global.mInterClient.TradeAddVcoin(Global.mInterClient.mMainCharacter.mVCoin);
            }
        }
        // The panel is hidden and its text cleared after either branch.
        AddPanel.SetActive(false);
        AddPanelInputLabel.text = string.Empty;
    }

    private void AddPanelCancel()
    {
        // Closes the amount panel without sending anything.
        AddPanel.SetActive(false);
        AddPanelInputLabel.text = string.Empty;
    }
    #endregion

    #region 清除
    /// <summary>
    /// 清除
    /// </summary>
    /// <param name="isFull">进入市场情况下清除所有，退出时清除对方物品</param>
    private void ClearArr(bool isFull)
    {
        // Destroys the cells and empties their dictionaries; ItemArrType and DesItemArrType keep
        // their entries.
        foreach (GameObject i in DesItemArr.Values)
        {
            Destroy(i);
        }
        DesItemArr.Clear();

        if (!isFull)
        {
            return;
        }
        foreach (GameObject i in ItemArr.Values)
        {
            Destroy(i);
        }
        ItemArr.Clear();
    }
    #endregion

    private void ClickSound()
    {
        Global.OpenCloseSound();
    }

    /// <summary>
    /// 其他界面关闭
    /// </summary>
    private void OtherClick()
    {
        // Sent through the UI receiver with this panel's GameObject as param, before the tip is
        // filled.
        Msgparam msg = new Msgparam();
        msg.msgType = (int)UIMessageMacro.UI_OTHER_PANAL_CLOSE;
        msg.param = gameObject;
        Global.mUIReceive.SendMessage("uiToui", msg);
    }
}
