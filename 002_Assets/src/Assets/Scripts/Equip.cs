/*
 * Shows the main character's items as a grid of pooled EquipSpr icons for one of four modes chosen
 * by mMode: bag, NPC sell, depot or treasure depot. Start hides every action button and turns on
 * the mode's own set, and sets Offset to 0, 1000 or 2000 so that server item positions map onto
 * grid slots. It then runs InitArr, Init and StartEquip in that order to build slot coordinates,
 * background cells and icons. Equip2V3 is the shared slot table that ChangeItem, DragHandler and
 * ItemPosHander keep in step with EquipArr after item updates, drags and filtering. Clicking an
 * icon runs showPanel, which fills the detail panel and records the target item that the discard,
 * destroy, use, divide, sell and depot handlers then send to Global.mInterClient.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using InterMsg;

public class Equip : MonoBehaviour
{
    /// <summary>
    /// Decides which buttons Start shows, which server position range StartEquip and ChangeItem
    /// draw, the value of Offset, and which storage module arrange asks the server to sort.
    /// </summary>
    public EquipMode mMode;

    public UISprite mTitle;

    /// <summary>
    /// Subtracted from a server item position to get its grid slot, and added back when DragHandler
    /// or CheckPos sends a move. It is 0 for Equip and Sell, 1000 for Depot and 2000 for
    /// TreasureHuntDeport, so a depot item at position 1012 sits in slot 12.
    /// </summary>
    private int Offset;
    public UIMsgReceive _UIMsgReceive;
    // 物品列表
    private List<EquipSpr> ItemPool = new List<EquipSpr>();
    // 向自己申请的物品按钮
    public GameObject ShowItemButton;
    public GameObject ED_DestroyButton;
    public GameObject ED_DiscardButton;
    // 向自己申请的物品按钮
    public GameObject ED_UseButtons;
    public GameObject ED_UseButton;
    public UISprite ED_UseButtonSprite;

    // 这两个是绑定和未绑定的图片 attach这个脚本的时候就要绑定进去了
    public UITexture Binding_Sprite_Main;
    public UITexture Binding_Sprite_One;
    public UITexture Binding_Sprite_Two;

    /// <summary>
    /// SetBindingSprite chooses one of these two textures for each of the three badge textures
    /// above.
    /// </summary>
    public Texture Res_Binding;
    public Texture Res_UnBinding;

    // 这个物品的状态，状态表可以放在后面
    private EquipShowStat ShowStat;


    public GameObject EquipBg;
    public UILabel CoinLabel;
    public UILabel IngotLabel;
    public UILabel BindCoinLabel;
    public UILabel BindIngotLabel;

    /// <summary>
    /// RD and LT are the bottom-right and top-left corners of the drop area. DragHandler treats an
    /// icon released outside them as dragged out of the grid, and one released inside as a move to
    /// another slot.
    /// </summary>
    public Transform RD;
    public Transform LT;
    // object pool for equip item sprite
    private List<EquipSpr> EquipArr = new List<EquipSpr>();
    /// <summary>
    /// EquipArr above holds the icons currently drawn. An icon's index in it is the number stored
    /// in Equip2V3 column 0, in EquipButton.buttonNum and in DragHandler's _arr[0], so any removal
    /// from EquipArr needs those renumbered, as ChangeItem does at its end. EquipReady is rebuilt
    /// by ItemPosHander and holds only the icons that pass the filter, keyed by their EquipArr
    /// index.
    /// </summary>
    private Dictionary<int, EquipSpr> EquipReady = new Dictionary<int, EquipSpr>();

    // 装备列表行列
    public float[,] Equip2V3 = new float[1000, 3];
    // 装备列表初始位置
    private Vector3 equipPos = new Vector3(-468f, 203.4f, -4f);
    /// <summary>
    /// Equip2V3 above has one row per grid slot, 1000 rows in all. Column 0 is the EquipArr index
    /// of the icon in that slot, or -1 when the slot is empty; columns 1 and 2 are the slot's local
    /// x and y. InitArr fills it in rows of column slots, so MaxEquipNum rounded up to whole rows
    /// must stay within 1000.
    /// </summary>
    private int column = 10;
    /// <summary>
    /// InitArr recomputes this from MaxEquipNum; the value set here is only the starting one.
    /// </summary>
    private int row = 5;

    /// <summary>
    /// Slot count of the grid. Start adds mDepotSlotAdd to it in Depot mode and sets it to 359 in
    /// TreasureHuntDeport mode, and it does so before InitArr and Init read it.
    /// </summary>
    public int MaxEquipNum = 49;

    public GameObject LockPanel;
    public UILabel UnlockLabel;

    public Shader Item_Shader;

    /// <summary>
    /// Material cache keyed by the icon string from ToolsID2String.tran, so every icon that uses
    /// the same image shares one material. Update_EquipIcon replaces an entry when a newly
    /// downloaded image arrives.
    /// </summary>
    private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();

    // define the init size of grid ,and can refresh in cs of background
    private float gridBGWidth = 96;
    /// <summary>
    /// InitArr spaces slots at cell size plus 8, Init scales background cells to cell size plus 2,
    /// and DragHandler uses the width to turn a drag distance into a number of cells.
    /// </summary>
    private float gridBGHeight = 96;

    public GameObject PutToDepotButton;
    public GameObject ArrangeButton;
    public GameObject ReloadsButton;
    public GameObject DepotButton;
    public GameObject FreshVcoinButton;
    public GameObject DivideButton;           //物品分割
    public GameObject Res_EquipSpr;
    public GameObject EquipItemBg;
    public GameObject EquipItemBgL;
    private string ImageFormat = ".jpg";
    // 物品列表的父类，因为游戏开始就生成所以一定会有
    public GameObject ItemPanel;

    public GameObject ItemBgPanel;
    public GameObject DestroyPanel;

    public GameObject DiscardPanel;
    /// <summary>
    /// Item that enterDiscard drops; it is set by Discard_Click or by a drag of an unbound item out
    /// of the grid.
    /// </summary>
    private InterItem DiscardItem;

    public EquipShowPanel ShowPanel;
    /// <summary>
    /// Guards the close-on-click logic in Update. showPanel clears this flag. The first left-button
    /// release while the panel is open only sets it, and the next release closes the panel, so the
    /// click that opened the panel does not close it as well.
    /// </summary>
    private bool ShowPanelOver;

    // Sprite attach in scripts
    public UISprite AllButtonBg;
    public UISprite EquipButtonBg;
    public UISprite DrugButtonBg;
    public UISprite OtherButtonBg;
    // 是否已经实例化成功可以访问prefebs用
    private bool isInstantiation;
    // 防止物品详情面板拖动穿透
    private bool isClickPanel;

    public List<GameObject> ButtonList = new List<GameObject>();

    public RotaryContrillers _RotaryContrillers;

    public OtherPlayerStatus _OtherPlayerStatus;

    /// <summary>
    /// Item picked in showPanel; the discard, destroy, use, show and depot handlers all act on this
    /// item, not on whichever icon is under the cursor later.
    /// </summary>
    private TargetData TargetObj = new TargetData();

    /// <summary>
    /// True while the discard or destroy confirmation is open. During that time icon colliders are
    /// disabled, and arrange returns without sorting.
    /// </summary>
    private bool ready_Discard;

    /// <summary>
    /// With VIPTIME above zero, this makes Start lay out the four-button row that includes the
    /// depot button in bag mode.
    /// </summary>
    public bool showPutToDepot;

    SliderShower mSliderShower;

	public GameObject DividePanel;
	public UITexture DivideTexture;
	public UILabel DivideNameLabel;
	public UILabel DivideNumLabel;
	public UISlider DivideSlider;
	/// <summary>
	/// DivideTarget and UseTarget are set together in showPanel, and only for bag stacks of two or
	/// more. DivideNum stays between 1 and one less than the stack size, so both stacks keep at
	/// least one item.
	/// </summary>
	private EquipSpr DivideTarget;
	private int DivideNum;
	
	public GameObject UsePanel;
	public UITexture UseTexture;
	public UILabel UseNameLabel;
	public UILabel UseNumLabel;
	public UISlider UseSlider;
	private EquipSpr UseTarget;
	private int UseNum;
	
	private GameObject DepotPanelObj;
	public GameObject PutToEquipButton;
	public GameObject ToEquipButton;
	public GameObject UpLvDepotPanel;
	public UILabel UpLvNum;
	public UILabel UpLvPrice;
	/// <summary>
	/// Timer and parsed count for the depot-slot purchase panel; Update re-reads UpLvNum every 0.1
	/// seconds while that panel is open.
	/// </summary>
	private float mUpLvTime = 0f;
	private int mUpLvNum = 0;
	/// <summary>
	/// Passed as the first argument of PlayerTalk by the three TrDptEqptRcyl handlers.
	/// </summary>
	public int mSeed;
    // 2013-7-2

    public GameObject PutAllToEquipButton;
    public GameObject RecoverButton;
    public GameObject S_SellButton;
	/// <summary>
	/// NPC that Sell_Click sells to; each NPCSell request carries it.
	/// </summary>
	public uint NpcID;
	private int SellNum;
	public GameObject SellPanel;
	public UILabel SellPrice;
	public UISprite LockCoinPrice;
	public UILabel SellPanlNumLabel;
	public UISlider SellSlider;
	/// <summary>
	/// Set in showPanel; Update and SellPriceHander read its stack size, type and flags while the
	/// sell panel is open.
	/// </summary>
	public EquipSpr SellTarget;

	private Recieve mRecieve;

    void Awake()
    {
        // Awake runs before Start, so the slider is already fetched when Start sets its label in
        // the depot modes; arrange restarts it after a sort.
        mSliderShower = ArrangeButton.GetComponent<SliderShower>();
    }

    void Start()
    {
        // Find returns null when no object has this name, and GetComponent on null then throws,
        // which would stop Start before the grid is built.
        mRecieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
        // Every mode-specific button is hidden first, so each case below only turns on the buttons
        // that mode needs.
        PutToEquipButton.SetActive(false);
        ToEquipButton.SetActive(false);
        PutToDepotButton.SetActive(false);
        ShowItemButton.SetActive(false);
        ED_DestroyButton.SetActive(false);
        ED_UseButton.SetActive(false);
        ED_UseButtons.SetActive(false);
        ED_DiscardButton.SetActive(false);
        // 2013-7-2
        PutAllToEquipButton.SetActive(false);
        RecoverButton.SetActive(false);
        S_SellButton.SetActive(false);
        DivideButton.SetActive(false);

        // set buttons 
        switch (mMode)
        {
            case EquipMode.Equip:
                PutToDepotButton.SetActive(true);
                ShowItemButton.SetActive(true);
                DivideButton.SetActive(true);
                ED_DestroyButton.SetActive(true);
                ED_UseButton.SetActive(true);
                ED_UseButtons.SetActive(true);
                ED_DiscardButton.SetActive(true);
                FreshVcoinButton.SetActive(true);
                // With VIP time or showPutToDepot, four buttons are laid out along y -276 and the
                // depot buttons are shown. Otherwise the depot slot is dropped and the remaining
                // three buttons close up to the left.
                if (UIMsgReceive.VIPTIME > 0f || showPutToDepot)
                {
                    ArrangeButton.transform.localPosition = new Vector3(-398.3292f, -276f, -1f);
                    DepotButton.transform.localPosition = new Vector3(-144.3f, -276f, -1f);
                    ReloadsButton.transform.localPosition = new Vector3(113.3824f, -276f, -1f);
                    FreshVcoinButton.transform.localPosition = new Vector3(370f, -276f, -1f);
                    DepotButton.SetActive(true);
                    PutToDepotButton.SetActive(true);
                }
                else
                {
                    ArrangeButton.transform.localPosition = new Vector3(-398.3292f, -276f, -1f);
                    ReloadsButton.transform.localPosition = new Vector3(-144.3f, -276f, -1f);
                    FreshVcoinButton.transform.localPosition = new Vector3(113.3824f, -276f, -1f);
                    DepotButton.SetActive(false);
                    PutToDepotButton.SetActive(false);
                }
                
                mTitle.spriteName = "beibao";
                this.mTitle.transform.localScale = new Vector3(69, 42, 1);
                break;
            case EquipMode.Sell:
                S_SellButton.SetActive(true);
                mTitle.spriteName = "beibao";
                this.mTitle.transform.localScale = new Vector3(69, 42, 1);
                break;
            case EquipMode.Depot:
                PutToEquipButton.SetActive(true);
                ToEquipButton.SetActive(true);
                ShowItemButton.SetActive(true);
                ED_DiscardButton.SetActive(true);
                DepotPanelObj = gameObject;
                // The depot grid grows by the extra slots the character has bought, so the main
                // character must already exist when Start runs in this mode.
                MaxEquipNum += Global.mInterClient.mMainCharacter.mDepotSlotAdd;
                ArrangeButton.SetActive(true);
                ReloadsButton.SetActive(true);
                DepotButton.SetActive(false);
                mSliderShower.mSpriteLabel.spriteName = "zhenglicangku";
                mTitle.spriteName = "cankubt";
                this.mTitle.transform.localScale = new Vector3(71, 42, 1);
                break;
            case EquipMode.TreasureHuntDeport:
                mTitle.spriteName = "xunbaock";
                this.mTitle.transform.localScale = new Vector3(144, 42, 1);
                ArrangeButton.transform.localPosition = new Vector3(-398.3292f, -276f, -1);
                PutAllToEquipButton.transform.localPosition = new Vector3(-144.3f, -276f, -1);
                RecoverButton.transform.localPosition = new Vector3(113, -276f, -1);
                ReloadsButton.transform.localPosition = new Vector3(370, -276f, -1);
                PutToEquipButton.SetActive(true);
                ShowItemButton.SetActive(true);
                ArrangeButton.SetActive(true);
                ReloadsButton.SetActive(true);
                PutAllToEquipButton.SetActive(true);
                RecoverButton.SetActive(false);
                // RecoverButton is hidden, so PutAllToEquipButton takes over its place at x 113,
                // replacing the position set a few lines above.
                PutAllToEquipButton.transform.localPosition = RecoverButton.transform.localPosition;

                // 359 slots match the 2000 to 2359 position range that StartEquip and ChangeItem
                // accept in this mode.
                MaxEquipNum = 359;
                DepotButton.SetActive(false);
                mSliderShower.mSpriteLabel.spriteName = "zhenglicangku";
                break;
        };


        // 调整操作按钮的位置
        Vector2 itemPos = new Vector2(-153.76f, -80f);
        // Active buttons are stacked downward from (-153.76, -80) in steps of 80, and inactive
        // ones are skipped so that no gaps remain; three active buttons land at y -80, -160 and
        // -240. showPanel repeats this after toggling buttons.
        for (int i = 0; i < ButtonList.Count; i++)
        {
            if (ButtonList[i] != null)
            {
                if (ButtonList[i].activeSelf)
                {
                    ButtonList[i].transform.localPosition = new Vector3(itemPos.x, itemPos.y, 0);
                    itemPos += new Vector2(0, -80);
                }
            }
        }


        // Offset must match the position ranges tested in StartEquip and ChangeItem, so that
        // position minus Offset falls inside Equip2V3.
        switch (mMode)
        {
            case EquipMode.Equip:
            case EquipMode.Sell:
                Offset = 0;
                break;
            case EquipMode.Depot:
                Offset = 1000;
                break;
            case EquipMode.TreasureHuntDeport:
                Offset = 2000;
                break;
            default:
                break;
        }

        // The order matters. InitArr fills the coordinates that Init reads to place background
        // cells, and isInstantiation must be true before StartEquip, which returns immediately
        // otherwise.
        ShowPanel._UiMsgReceive = this._UIMsgReceive;
        ShowPanel.Init();
        InitArr();

        Init();
        isInstantiation = true;

        StartEquip();

        InitLabelColor();
    }

    void Update()
    {
        // When the detail panel is open, the first left-button release only arms ShowPanelOver and
        // a later release calls ShowPanelHander. That handler can still skip the close when
        // isClickPanel is set.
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
        // Currency labels are rewritten every frame from the main character, and only while the
        // character exists.
        if (Global.mInterClient.mMainCharacter != null)
        {
            CoinLabel.text = Global.mInterClient.mMainCharacter.mGameMoney.ToString();
            BindCoinLabel.text = Global.mInterClient.mMainCharacter.mGameMoneyBind.ToString();

            IngotLabel.text = Global.mInterClient.mMainCharacter.mVCoin.ToString();
            BindIngotLabel.text = Global.mInterClient.mMainCharacter.mVCoinBind.ToString();
        }


        // The price is refreshed ten times a second at 200 per slot, so typing 3 shows 600; text
        // that does not parse leaves mUpLvNum at 0 and the price at 0.
        if (UpLvDepotPanel.activeSelf)
        {
            mUpLvTime += Time.deltaTime;
            if (mUpLvTime >= 0.1f)
            {
                mUpLvTime = 0f;
                int.TryParse(UpLvNum.text, out mUpLvNum);
                UpLvPrice.text = (mUpLvNum * 200).ToString();
            }
        }

        // The sell count is the slider fraction of the stack, rounded and held at no less than 1,
        // so a stack of 20 at 0.33 sells 7. Because of the else-if chain, only one of the sell,
        // divide and use panels is updated in a frame, and sell comes first.
        if (SellPanel.activeSelf && SellTarget != null)
        {
            SellNum = Mathf.RoundToInt(SellTarget.it.mZipNum * SellSlider.sliderValue);
            if (SellNum < 1)
                SellNum = 1;
            SellPanlNumLabel.text = SellNum.ToString();
            SellPriceHander();
        }
        else if (DividePanel.activeSelf)
        {
            // The amount split off is taken from the stack size minus one and clamped to the range
            // 1 to size minus 1. A stack of 10 at slider 0.6 gives round(5.4) = 5.
            DivideNum = Mathf.RoundToInt((DivideTarget.it.mZipNum - 1) * DivideSlider.sliderValue);
            if (DivideNum < 1)
                DivideNum = 1;
            if (DivideNum >= DivideTarget.it.mZipNum)
                DivideNum = DivideTarget.it.mZipNum - 1;
            DivideNumLabel.text = DivideNum.ToString();
        }
        else if (UsePanel.activeSelf)
        {
            // The use count is clamped to the range 1 to the stack size; a stack of 8 at 0.4 gives
            // round(3.2) = 3.
            UseNum = Mathf.RoundToInt(UseTarget.it.mZipNum * UseSlider.sliderValue);
            if (UseNum < 1)
                UseNum = 1;
            if (UseNum > UseTarget.it.mZipNum)
                UseNum = UseTarget.it.mZipNum;
            UseNumLabel.text = UseNum.ToString();
        }
    }
    // 初始化装备界面字眼颜色
    private void InitLabelColor()
    {
        // All four currency labels are reset to white when the window starts.
        IngotLabel.color = Color.white;
        BindIngotLabel.color = Color.white;
        CoinLabel.color = Color.white;
        BindCoinLabel.color = Color.white;
    }
    /// <summary>
    /// show的面板由于是后生成的有可能在gameObject之下，所以手工关闭面板
    /// </summary>
    private void ShowPanelHander()
    {
        // isClickPanel is set by showPanel_Click, for example from Use_Click on a stack. In that
        // case one close is skipped and the flag is cleared, so the panel stays open for that
        // release.
        if (!isClickPanel)
        {
            ShowPanel.SetPanelAlpha(false);
            ShowPanel.ePanelBG.gameObject.SetActive(false);
            ShowPanel.mPanelBG.gameObject.SetActive(false);
            ShowPanel.mPanelBG2.gameObject.SetActive(false);
            ShowPanel.gameObject.SetActive(false);
            // clean data pool
            ShowPanel.ePanelBG.IconUrl = string.Empty;
            // Clearing IconUrl and mTypeID stops Update_EquipIcon from repainting a closed panel
            // when a late download finishes.
            ShowPanel.mPanelBG.IconUrl = string.Empty;
            ShowPanel.mPanelBG2.IconUrl = string.Empty;

            // A type ID of 0 also marks the compare slots as empty for the next showPanel.
            ShowPanel.ePanelBG.mTypeID = 0;
            ShowPanel.mPanelBG.mTypeID = 0;
            ShowPanel.mPanelBG2.mTypeID = 0;

            if (ShowPanel.mPanelBG != null) ShowPanel.mPanelBG.ItemIcon.material = null;
            if (ShowPanel.ePanelBG != null) ShowPanel.ePanelBG.ItemIcon.material = null;
            if (ShowPanel.mPanelBG2 != null) ShowPanel.mPanelBG2.ItemIcon.material = null;

            ShowPanelOver = false;
        }
        else
        {
            isClickPanel = false;
        }
    }
    /// <summary>
    /// 参数中的type是要对比的装备种类  keypos是需要搜索的位置 0是左边装备位置 1是右边装备位置
    /// 根据keyPos 设置装备的部位  keyPos的意义不大，typeId/10000可以算出装备类型
    /// </summary>
    /// <param name="typeId">Type identifier.</param>
    /// <param name="keyPos">Key position.</param>
    private InterItemDef GetItemDef(Int32 typeId, Int32 keyPos, out InterMsg.InterItem item)
    {
        // pos is the negative server position of the worn slot to compare against. When it stays
        // 0, the item has no worn slot for this keyPos and null is returned.
        Int32 pos = 0;
        String TypeString = String.Empty;
        item = null;

        // Only equipment and magic equipment can be compared; for anything else item stays null.
        if (!InterItemDef.IsEquipment(typeId) && !InterItemDef.IsMagicEquipment(typeId))
        {
            return null;
        }

        // The type ID divided by 10000 gives the category. Single-slot categories use slot
        // -(category × 2), and only for keyPos 0, so type 70123 (category 7) maps to -14 for
        // keyPos 0 and to nothing for keyPos 1. Categories 5 and 6 have a second slot at -11 and
        // -13 for keyPos 1.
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
			case 31:
                pos = keyPos == 0 ? -(typeId / 10000 * 2) : 0;
                break;
            case 5:
                pos = keyPos == 0 ? -10 : -11;
                break;
			case 6:
                pos = keyPos == 0 ? -12 : -13;
                break;
            default:
                break;
        }
        

        if (pos == 0)
            return null;

        // The item table is locked before the definitions table here and elsewhere in this class,
        // so both locks are always taken in that order.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            
            foreach (var items in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                item = (InterMsg.InterItem)items;
                // On a match the worn item stays in item and its definition is returned. When
                // nothing matches, null is returned while item still holds the last entry scanned,
                // and the callers here only read item when the returned definition is non-null.
                if (item.mPosition == pos)
                {
                    lock (Global.mInterClient.mItemDesp2)
                    {
                        InterItemDef idef = Global.mInterClient.mItemDesp2[item.mTypeID];
                        return idef;
                    }
                }
            }
        }

        return null;
    }
    /// <summary>
    /// 显示详细装备面板，统一在这个方法里处理按钮，因为右面这个加号要点击才会出现
    /// </summary>
    /// <param name="Gobj">Gobj.</param>
    public void showPanel(GameObject Gobj)
    {
        // OtherClick sends a clear-all-panels request with this object before the panel is filled.
        OtherClick();
        ShowPanelOver = false;
        EquipSpr eSPR = Gobj.GetComponent<EquipSpr>();
        InterItemDef itemDef;
        lock (Global.mInterClient.mItemDesp2)
        {
            // An item type missing from the definitions table returns before anything changes, so
            // the previous target and panel contents stay in place.
            if (!Global.mInterClient.mItemDesp2.ContainsKey(eSPR.it.mTypeID))     // curItem不存在于下划表中
            {
                return;
            }
            itemDef = Global.mInterClient.mItemDesp2[eSPR.it.mTypeID];
        }
        
        InterItemDef curItemDef;
        InterItem leftItem;

        // The left lookup finds the first worn slot of the item's category and the right lookup
        // the second; only rings (category 5) and necklaces (category 6) can produce a right-hand
        // item.
        curItemDef = this.GetItemDef(eSPR.it.mTypeID, 0, out leftItem);
        InterItemDef rightItemdef = null;
        InterItem rightItem = null;
        rightItemdef = this.GetItemDef(eSPR.it.mTypeID, 1, out rightItem);

        // bStrength is true only when a left-slot item is worn and no right-slot item exists, and
        // it is passed through to ItemTip.
        bool bStrength = false;
        if (curItemDef != null && rightItemdef == null)
        {
            bStrength = true;
        }


        // The tip text comes from ItemTip and is converted by TipStringHander into the label's
        // markup.
        var lsbuffer1 = this.TipStringHander(Global.mInterClient.ItemTip(eSPR.it, itemDef,
            leftItem, curItemDef, bStrength, false, false, 0));

        ShowPanel.Label_name.text = lsbuffer1;
        string urlpic = String.Empty;

        lock (Global.mInterClient.mItemDesp2)
        {
            // The icon path has the form data/i/ + tran(icon id) + .jpg. Update_EquipIcon builds
            // the same string to match downloads against the panels.
            urlpic = ToolsID2String.tran(Global.mInterClient.mItemDesp2[eSPR.it.mTypeID].mIconID);
            urlpic = "data" + "/i/" + urlpic + ImageFormat;
            ShowPanel.ePanelBG.mTypeID = eSPR.it.mTypeID;
            SetItemColor(eSPR.it.mTypeID, 0);
        }
        // The use button's sprite name depends on whether the item is equipment.
        if (InterItemDef.IsEquipment(eSPR.it.mTypeID))
        {
            ED_UseButtonSprite.spriteName = "zhuangbei_zi";
        }
        else
        {
            ED_UseButtonSprite.spriteName = "shiyong_zi";
        }
        // draw texture 
        byte[] bytes = Global.netload.LoadData(urlpic, (int)GameNetLoad.LoadDataType.S_LoadDataFrom);

        // The main item texture is shared with the divide and use panels below and handed to wait
        // for layout.
        Texture2D des = Global.byte2texture(bytes);// 不需要对两两对比之后的图片进行effect
        SetBindingSprite(eSPR.it, Binding_Sprite_Main);
        Texture2D des1 = null;

        Texture2D des2 = null;

        // If a left-slot item is worn, it fills compare panel 1 and any right-slot item fills
        // panel 2. If only a right-slot item is worn, which for a ring means slot -11 is worn and
        // -10 is empty, that item goes into panel 1 and panel 2 is hidden.
        if (curItemDef != null)
        {
            ShowPanel.mLabel_name.text = "            已装备的道具\n" + TipStringHander(Global.mInterClient.ItemTip(leftItem,
            curItemDef, eSPR.it,
            itemDef,
            true,
            false, false, 0));
            ShowPanel.mPanelObj.SetActive(true);

            // CheckRoleId repeats the slot lookup to get the worn item's type ID for its icon; 0
            // leaves the compare icon unset.
            int ri = CheckRoleId(eSPR.it.mTypeID, 0);

            if (ri != 0)
            {
                lock (Global.mInterClient.mItemDesp2)
                {
                    urlpic = ToolsID2String.tran(Global.mInterClient.mItemDesp2[ri].mIconID);
                    urlpic = "data" + "/i/" + urlpic + ImageFormat;
                    SetItemColor(ri, 1);
                }

                byte[] bytes1 = Global.netload.LoadData(urlpic, (int)GameNetLoad.LoadDataType.S_LoadDataFrom);

                des1 = Global.byte2texture(bytes1);

                ShowPanel.mPanelBG.IconUrl = urlpic;
                ShowPanel.mPanelBG.mTypeID = ri;
            }

            SetBindingSprite(leftItem, Binding_Sprite_One);

            // A second compare panel exists only for rings and necklaces with their second slot
            // worn.
            if (rightItemdef != null)
            {
                ShowPanel.mLabel_name2.text = "            已装备的道具\n" + TipStringHander(Global.mInterClient.ItemTip(rightItem,
                rightItemdef, eSPR.it,
                itemDef, true,
                 false, false, 0));
                ShowPanel.mPanelObj2.SetActive(true);

                ri = CheckRoleId(eSPR.it.mTypeID, 1);

                if (ri != 0)
                {
                    lock (Global.mInterClient.mItemDesp2)
                    {
                        urlpic = ToolsID2String.tran(Global.mInterClient.mItemDesp2[ri].mIconID);
                        urlpic = "data" + "/i/" + urlpic + ImageFormat;
                        SetItemColor(ri, 2);
                    }
                    byte[] bytes2 = Global.netload.LoadData(urlpic, (int)GameNetLoad.LoadDataType.S_LoadDataFrom);

                    des2 = Global.byte2texture(bytes2);
                    ShowPanel.mPanelBG2.IconUrl = urlpic;
                    ShowPanel.mPanelBG2.mTypeID = ri;
                }

                SetBindingSprite(rightItem, Binding_Sprite_Two);
            }
            else
            {
                ShowPanel.mPanelObj2.SetActive(false);
            }
        }
        else
        {
            // Nothing is worn in the left slot, so panel 2 is hidden whatever happens next.
            ShowPanel.mPanelObj2.SetActive(false);
            if (rightItemdef != null)
            {
                ShowPanel.mLabel_name.text = "            已装备的道具\n" + TipStringHander(Global.mInterClient.ItemTip(rightItem,
                rightItemdef, eSPR.it,
                itemDef,
                true,
                false, false, 0));
                ShowPanel.mPanelObj.SetActive(true);
                int ri = CheckRoleId(eSPR.it.mTypeID, 1);

                if (ri != 0)
                {
                    lock (Global.mInterClient.mItemDesp2)
                    {
                        urlpic = ToolsID2String.tran(Global.mInterClient.mItemDesp2[ri].mIconID);
                        urlpic = "data" + "/i/" + urlpic + ImageFormat;
                        SetItemColor(ri, 1);
                    }

                    byte[] bytes1 = Global.netload.LoadData(urlpic, (int)GameNetLoad.LoadDataType.S_LoadDataFrom);

                    des1 = Global.byte2texture(bytes1);
                    ShowPanel.mPanelBG.IconUrl = urlpic;
                    ShowPanel.mPanelBG.mTypeID = ri;
                }

                SetBindingSprite(rightItem, Binding_Sprite_One);
            }
            else
            {
                ShowPanel.mPanelObj.SetActive(false);
            }
        }

        // 使用数据池
        ShowPanel.transform.position = Gobj.transform.position + new Vector3(0.5f, -0.3f, -0.15f);
        // The panel's position is set just before it is activated, at a fixed world offset from
        // the clicked icon.
        ShowPanel.gameObject.SetActive(true);

        // 记录选中对象，用于之后的【丢弃】【摧毁】【使用】操作
        TargetObj.it = eSPR.it;
        // TargetObj copies the item and its binding state from the clicked icon; SellTarget keeps
        // the icon itself for the sell panel.
        TargetObj.Binding = eSPR.Binding;

        SellTarget = eSPR;

        // The extra button logic below runs only in bag mode; the other modes keep the buttons
        // chosen in Start.
        if (mMode == EquipMode.Equip)
        {
            //下面是背包特殊显示
            if (eSPR.it.mZipNum < 2)
            {
                // A single item cannot be divided or used in bulk, so both batch controls are
                // hidden.
                DivideButton.SetActive(false);
                ED_UseButtons.SetActive(false);
            }
            else
            {
                // Divide and batch use are offered only for items whose mDoActionType is 2.
                if (itemDef.mDoActionType == 2)
                {
                    DivideButton.SetActive(true);
                    ED_UseButtons.SetActive(true);
                }
                else
                {
                    DivideButton.SetActive(false);
                    ED_UseButtons.SetActive(false);
                }
                // One material from the main icon texture is shared by the divide and use panels;
                // CloseDivide and CloseUseClick each clear their own reference.
                Material m3 = new Material(Item_Shader);
                m3.mainTexture = des as Texture;
                DivideTexture.material = m3;
                UseTexture.material = m3;
                DivideTarget = eSPR;
                DivideNameLabel.text = itemDef.mName;
                UseTarget = eSPR;
                UseNameLabel.text = itemDef.mName;
            }

            // 调整操作按钮的位置 原程序放在Start里只执行一次，不符合情况
            Vector2 itemPos1 = new Vector2(-153.76f, -80f);
            // Buttons were just shown or hidden, so the active ones are stacked again from the top
            // to keep the column without gaps.
            for (int i = 0; i < ButtonList.Count; i++)
            {
                if (ButtonList[i] != null)
                {
                    if (ButtonList[i].activeSelf)
                    {
                        ButtonList[i].transform.localPosition = new Vector3(itemPos1.x, itemPos1.y, 0);
                        itemPos1 += new Vector2(0, -80);
                    }
                }
            }
        }

        // Final positions depend on label sizes that are only correct after a short wait, so the
        // layout is finished in the coroutine.
        StartCoroutine(wait(des, des1, des2));
    }
    /// <summary>
    /// 物品绑定图标
    /// </summary>
    /// <param name="item"></param>
    /// <param name="TargetSprite"></param>
    private void SetBindingSprite(InterItem item, UITexture TargetSprite)
    {
        // A bound item always gets the bound texture. An item that is not dissipative gets it when
        // it carries the temporary flag, and every other case gets the unbound texture, so the
        // temporary flag has no effect on dissipative items.
        if ((((int)item.mItemFlags & (int)ItemFlags.BTF_BIND) != 0) ||
            (!InterItemDef.IsDissipative(item.mTypeID)))
        {
            if (((int)item.mItemFlags & (int)ItemFlags.BTF_BIND) != 0)
            {
                TargetSprite.mainTexture = Res_Binding;
            }
            else if ((item.mItemFlags & (int)ItemFlags.BTF_TEMP) != 0)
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
    }
    /// <summary>
    /// 设置装备字体
    /// </summary>
    /// <param name="typeID">物品ID</param>
    /// <param name="num">设置哪一个字体</param>
    void SetItemColor(int typeID, int num)
    {      
        // Qualities 1 to 5 map to a colour name when the matching DisplayMap flag is on. Any other
        // quality, or a disabled flag, leaves the name empty and turns the effect off.
        string equipColor = string.Empty;        
        switch (Global.mInterClient.mItemDesp2[typeID].mQuality)
        {
            case 1://蓝
                if (DisplayMap.mBlueEffectFlag)
                {
                    equipColor = ("蓝");
                }
                else
                {
                    equipColor = "";
                }
                break;
            case 2:
                if (DisplayMap.mPurpleEffectFlag)
                {
                    equipColor = ("紫");
                }
                else
                {
                    equipColor = "";
                }
                break;
            case 3:
                if (DisplayMap.mGoldenEffectFlag)
                {
                    equipColor = "金";
                }
                else
                {
                    equipColor = "";
                }
                break;
            case 4:
                if (DisplayMap.mOrangeEffectFlag)
                {
                    equipColor = ("橙");
                }
                else
                {
                    equipColor = "";
                }
                break;
            case 5:
                if (DisplayMap.mRedEffectFlag)
                {
                    equipColor = ("红");
                }
                else
                {
                    equipColor = "";
                }
                break;
            default:
                break;
        }

        // num selects the panel: 0 is the main item panel, 1 is compare panel 1 and 2 is compare
        // panel 2. A non-empty colour turns that panel's effect on and an empty one turns it off.
        if (equipColor != "")
        {
            switch (num)
            {
                case 0:
                    ShowPanel.ePanelEffectColor = equipColor;
                    ShowPanel.ePanelOpenEffect = true;
                    break;
                case 1:
                    ShowPanel.mPanelEffectColor = equipColor;
                    ShowPanel.mPanel1OpenEffect = true;
                    break;
                case 2:
                    ShowPanel.mPanel2EffectColor = equipColor;
                    ShowPanel.mPanel2OpenEffect = true;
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
            }
        }
    }
    /// <summary>
    /// 等一下，大小要等显示变好才行，之后设置背景的位置信息
    /// </summary>
    /// <returns>The wait.</returns>
    private IEnumerator wait(Texture2D des, Texture2D des1, Texture2D des2)
    {
        // A 0.05 second delay lets the labels settle before InitPos sizes the backgrounds from the
        // label content and the three textures.
        yield return new WaitForSeconds(0.05f);
        ShowPanel.InitPos(ShowPanel.Label_name.LinCon, des, des1, des2);
        // Each binding badge sits at a fixed offset (-64, 51, -3) from its panel's RD sprite, so
        // it follows whatever size InitPos gave that panel.
        Binding_Sprite_Main.transform.localPosition = ShowPanel.ePanelBG.RDSprite.transform.localPosition + new Vector3(-64f, 51f, -3f);
        Binding_Sprite_One.transform.localPosition = ShowPanel.mPanelBG.RDSprite.transform.localPosition + new Vector3(-64f, 51f, -3f);
        Binding_Sprite_Two.transform.localPosition = ShowPanel.mPanelBG2.RDSprite.transform.localPosition + new Vector3(-64f, 51f, -3f);
    }
    /// <summary>
    /// 根据参数来判断装备类型，已装备/未装备 带状态
    /// 参数中的type是要对比的装备种类  keypos是需要搜索的位置 0是左边装备位置 1是右边装备位置
    /// </summary>
    /// <returns>The role identifier.</returns>
    /// <param name="typeId">Type identifier.</param>
    /// <param name="keyPos">Key position.</param>
    private int CheckRoleId(int typeId, int keyPos)
    {
        // Returns the type ID of the item worn in the slot that matches the category and keyPos,
        // or 0 when there is no such slot or it is empty.
        int pos = 0;
        int typeId1 = 0;
        // The slot table matches GetItemDef: category c uses -(2c) for keyPos 0, and rings and
        // necklaces use -11 and -13 for keyPos 1. For example, type 51234 with keyPos 1 looks at
        // -11.
        switch (typeId / 10000)
        {
            // 武器
            case 2:
                pos = keyPos == 0 ? -4 : 0;
                break;
            // 衣服
            case 3:
                pos = keyPos == 0 ? -6 : 0;
                break;
            // 翅膀
            case 4:
                pos = keyPos == 0 ? -8 : 0;
                break;
            // 戒指
            case 5:
                pos = keyPos == 0 ? -10 : -11;
                break;
            // 项链
            case 6:
                pos = keyPos == 0 ? -12 : -13;
                break;
            // 头盔
            case 7:
                pos = keyPos == 0 ? -14 : 0;
                break;
            // 裤子
            case 8:
                pos = keyPos == 0 ? -16 : 0;
                break;
            // 外衣
            case 9:
                pos = keyPos == 0 ? -18 : 0;
                break;
            // 盾
            case 10:
                pos = keyPos == 0 ? -20 : 0;
                break;
			// 鞋
			case 11:
				pos = keyPos == 0 ? -22 : 0;
                break;
			// 手
			case 12:
				pos = keyPos == 0 ? -24 : 0;
                break;
            // 武甲
            case 31:
                pos = keyPos == 0 ? -62 : 0;
                break;
        }
        if (pos == 0)
            return typeId1;

        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            // The first item at the slot position wins, and the search stops there.
            foreach (var items in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                InterItem item = (InterItem)items;
                if (item.mPosition == pos)
                {
                    typeId1 = item.mTypeID;
                    break;
                }
            }
        }
        return typeId1;
    }
    /// <summary>
    /// 华丽丽的换行器
    /// 因为HisParser无法解析<br>符号，所以只能替换成HisParser能够解析的
    /// </summary>
    /// <param name="desp"></param>
    /// <returns></returns>
    private String TipStringHander(string desp)
    {
        // Null or empty text is returned unchanged. Otherwise line-break tags become newlines, a
        // fixed hint phrase is removed, and the font tags are turned into the label's bracket
        // colour codes.
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("按Ctrl+左键发送至聊天框", "");
            desp = desp.Replace("<br>", ("\n"));
            desp = desp.Replace("<br/>", ("\n"));
            desp = desp.Replace("</br>", "");
            // Together with the next two replacements, <font color='#ff0000'>x</font> becomes
            // [ff0000]x. Any other "'>" sequence in the text is turned into "]" as well.
            desp = desp.Replace("<font color='#", ("["));
            desp = desp.Replace("'>", ("]"));
            desp = desp.Replace("</font>", "");
           
            // Each key of coordinate.I_Color is then replaced by its mapped value, in the
            // dictionary's enumeration order.
            foreach (string curStringKey in coordinate.I_Color.Keys)
            {
                desp = desp.Replace(curStringKey, coordinate.I_Color[curStringKey]);
            }
        }
        return desp;

    }
    /// <summary>
    /// 点击详细训示面板
    /// </summary>
    private void showPanel_Click()
    {
        // Only sets the flag; ShowPanelHander reads and clears it on the next close attempt.
        isClickPanel = true;
    }

    // 图片下载后更新当前界面是否能显示
    public void Update_EquipIcon(string url)
    {

        // Given the path of a finished download, every icon whose type resolves to that same path
        // gets a fresh material, and ItemMat is updated. Afterwards each detail panel whose
        // IconUrl matches is repainted.
        for (int i = 0; i < EquipArr.Count; i++)
        {
            string ms = "";
            lock (Global.mInterClient.mItemDesp2)
            {
                // Icons whose type has no definition are skipped.
                if (EquipArr.Count > i && Global.mInterClient.mItemDesp2.ContainsKey(EquipArr[i].it.mTypeID))
                {
                    ms = "data" + "/i/";
                    ms += ToolsID2String.tran(Global.mInterClient.mItemDesp2[EquipArr[i].it.mTypeID].mIconID) + this.ImageFormat;
                }
                else
                {
                    continue;
                }
            }

            if (url == ms)
            {
                // The 4×4 texture is replaced by the decoded one whenever bytes were loaded.
                Texture2D icontex2d = new Texture2D(4, 4, Global.TextureFormatMode, false);
                byte[] bytes = Global.netload.LoadData(url, (int)GameNetLoad.LoadDataType.S_LoadDataFrom);

                if (bytes != null)
                {
                    icontex2d = Global.byte2texture(bytes);
                    if (icontex2d != null)
                    {
                        Material m3 = new Material(Item_Shader);
                        m3.mainTexture = icontex2d;
                        EquipSpr pEquieSpr = EquipArr[i].GetComponent<EquipSpr>();

                        pEquieSpr.TheTexture.material = m3;

                        string urlpic;
                        lock (Global.mInterClient.mItemDesp2)
                        {
                            urlpic = ToolsID2String.tran(Global.mInterClient.mItemDesp2[pEquieSpr.it.mTypeID].mIconID);
                        }

                        // Overwriting the cache entry makes later StartEquip and ChangeItem calls
                        // reuse the downloaded image instead of the earlier material.
                        ItemMat[urlpic] = m3;
                    }
                }
            }
        }

        // Each of the three panels is checked on its own, so one download can repaint several
        // panels that share an icon.
        if (this.ShowPanel.ePanelBG.IconUrl == url)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                string urlpic = ToolsID2String.tran(Global.mInterClient.mItemDesp2[this.ShowPanel.ePanelBG.mTypeID].mIconID);
                urlpic = "data" + "/i/" + urlpic + ImageFormat;
            }

            byte[] bytes = Global.netload.LoadData(url, (int)GameNetLoad.LoadDataType.S_LoadDataFrom);
            Texture2D des = Global.byte2texture(bytes);// 不需要对两两对比之后的图片进行effect

            Material m2 = new Material(Item_Shader);
            m2.mainTexture = des;

            this.ShowPanel.ePanelBG.ItemIcon.material = m2;
            this.ShowPanel.ePanelBG.ItemIcon.gameObject.SetActive(true);
        }

        if (ShowPanel.mPanelBG.IconUrl == url)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                string urlpic = ToolsID2String.tran(Global.mInterClient.mItemDesp2[this.ShowPanel.mPanelBG.mTypeID].mIconID);
                urlpic = "data" + "/i/" + urlpic + ImageFormat;
            }
            byte[] bytes1 = Global.netload.LoadData(url, (int)GameNetLoad.LoadDataType.S_LoadDataFrom);
            Texture2D des1 = Global.byte2texture(bytes1);

            Material m3 = new Material(Item_Shader);
            m3.mainTexture = des1;
            this.ShowPanel.mPanelBG.ItemIcon.material = m3;
            this.ShowPanel.mPanelBG.ItemIcon.gameObject.SetActive(true);
        }

        if (ShowPanel.mPanelBG2.IconUrl == url)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                string urlpic = ToolsID2String.tran(Global.mInterClient.mItemDesp2[this.ShowPanel.mPanelBG2.mTypeID].mIconID);
                urlpic = "data" + "/i/" + urlpic + ImageFormat;
            }
            byte[] bytes2 = Global.netload.LoadData(url, (int)GameNetLoad.LoadDataType.S_LoadDataFrom);
            Texture2D des2 = Global.byte2texture(bytes2);

            Material m4 = new Material(Item_Shader);
            m4.mainTexture = des2;
            this.ShowPanel.mPanelBG2.ItemIcon.material = m4;
            this.ShowPanel.mPanelBG2.ItemIcon.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Inits the arr.
    /// 初始化物品位置列表
    /// </summary>
    private void InitArr()
    {
        // num walks the slots row by row, so slot n sits at column n % 10 and row n / 10.
        int num = 0;
        // The row count is MaxEquipNum divided by column, rounded up: 49 slots give 5 rows and 359
        // give 36 rows, and every cell of those rows gets coordinates.
        row = MaxEquipNum % column == 0 ? MaxEquipNum / column : MaxEquipNum / column + 1;
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < column; j++)
            {
                // Column 0 is reset to -1 (empty) for every slot; callers fill it in again from
                // EquipArr after calling this.
                Equip2V3[num, 0] = -1f;
                // Slot 23 (column 3, row 2) gets x = -468 + 3 × 104 = -156 and y = 203.4 - 2 × 104
                // = -4.6, cell size 96 plus spacing 8.
                Equip2V3[num, 1] = equipPos.x + j * (this.gridBGWidth + 8);
                Equip2V3[num, 2] = equipPos.y - i * (this.gridBGHeight + 8);

                num++;
            }
        }
    }

    // 初始化装备面板背景
    private List<GameObject> EquipBgArr = new List<GameObject>();
    /// <summary>
    /// init equip background sprite on the left of the panel
    /// </summary>
    private void Init()
    {
        // One extra cell is made beyond the last slot. With 49 slots, 50 cells are made and the
        // last one uses the EquipItemBgL prefab at slot 49's coordinates.
        int num = this.MaxEquipNum + 1;
        int cur_col = 0;
        int cur_row = 0;

        // Previously created cells are destroyed first, so repeated calls from StartEquip or
        // UpLvDepotHander do not stack duplicates.
        foreach (GameObject pobj in EquipBgArr)
        {
            GameObject.Destroy(pobj);
        }
        EquipBgArr.Clear();

        for (int i = 0; i < num; i++)
        {
            GameObject pItemBg;
            // Only the extra last cell messages this object through its UIButtonMessage.
            if(i == num - 1)
            {
                pItemBg = (GameObject)GameObject.Instantiate(EquipItemBgL);
                pItemBg.GetComponent<UIButtonMessage>().target = this.gameObject;
            }
            else
            {
                pItemBg = (GameObject)GameObject.Instantiate(EquipItemBg);
            }
            // Cells forward drags to the item panel, so the background scrolls together with the
            // icons.
            pItemBg.GetComponent<UIDragPanelContents>().draggablePanel = this.ItemPanel.GetComponent<UIDraggablePanel>();
            pItemBg.transform.parent = this.ItemBgPanel.transform;
            pItemBg.transform.localScale = new Vector3(this.gridBGWidth + 2, this.gridBGHeight + 2, 1f);
            // Cells sit at z -3, behind the icons placed at z -4.
            pItemBg.transform.localPosition = new Vector3(this.Equip2V3[i, 1], this.Equip2V3[i, 2], -3f);
            EquipBgArr.Add(pItemBg);
            cur_col++;

            if (cur_col >= this.column)
            {
                cur_row++;
                cur_col = 0;
            }
        }
    }
    /// <summary>
    /// 开始绘制。注释：根据数据类型生成左面物品列表中的图片
    /// </summary>
    public void StartEquip()
    {
        // Calls arriving before Start has finished do nothing, because the grid and buttons are
        // not set up yet.
        if (!isInstantiation)
            return;

        int i = 0;
        Texture2D tex2d = new Texture2D(4, 4, Global.TextureFormatMode, false);
        byte[] bytes;
        string urlPic; 
        string urlPic_root;

        bool isYes = false;
        // Every drawn icon is hidden, stripped of its material and returned to the pool, so the
        // redraw starts from an empty grid.
        for (int j = 0; j < EquipArr.Count; j++)
        {
            EquipArr[j].gameObject.SetActive(false);
            EquipArr[j].TheTexture.material = null;
            ItemPool.Add(EquipArr[j]);

        }
        EquipArr.Clear();
        // 每次执行前，Equip2V3数值必须全部重置

        InitArr();

        // InitArr has just cleared every slot's column 0, so Init and the loop below start from
        // empty slots.
        Init();


        // The item table stays locked for the whole redraw, so it cannot change while icons are
        // being placed.
        UIDraggablePanel dp = ItemPanel.GetComponent<UIDraggablePanel>();
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (var items in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                // An item is drawn only if its position lies in the mode's range: 0 to 99 for bag
                // and sell, 1000 to 1999 for depot, 2000 to 2359 for treasure depot. Worn items
                // have negative positions and never appear.
                switch (mMode)
                {
                    case EquipMode.Equip:
                    case EquipMode.Sell:
                        if (((InterItem)items).mPosition >= 0 && ((InterItem)items).mPosition < 100)
                        {
                            isYes = true;
                        }
                        else
                        {
                            isYes = false;
                        }
                        break;
                    case EquipMode.Depot:
                        if (((InterItem)items).mPosition >= 1000 && ((InterItem)items).mPosition < 2000)
                        {
                            isYes = true;
                        }
                        else
                        {
                            isYes = false;
                        }
                        break;
					case EquipMode.TreasureHuntDeport:
                        if (((InterItem)items).mPosition >= 2000 && ((InterItem)items).mPosition < 2360)
                        {
                            isYes = true;
                        }
                        else
                        {
                            isYes = false;
                        }
                        break;
                    default:
                        isYes = false;
                        break;
                }
                if (isYes)
                {
                    // generating from item pool
                    GameObject Obj;
                    EquipSpr curEspr;
                    // A pooled icon is reused before a new one is instantiated from Res_EquipSpr.
                    if (ItemPool.Count != 0)
                    {
                        Obj = ItemPool[0].gameObject;//物品icon预设
                        Obj.SetActive(true);
                        ItemPool.RemoveAt(0);
                    }
                    else
                    {
                        Obj = (GameObject)GameObject.Instantiate(Res_EquipSpr);//物品icon预设
                    }

                    curEspr = Obj.GetComponent<EquipSpr>();
                    EquipButton Ebtn = curEspr.EquipBt;

                    Ebtn.ItemPanel = this.ItemPanel;         // 给所属的面板

                    Obj.transform.parent = ItemPanel.transform;
                    Obj.transform.localScale = new Vector3(90f, 90f, 1f);
                    // change parameter for the object pool
                    curEspr._UiMsgReceive = this._UIMsgReceive;
                    curEspr.it = ((InterItem)items);
                    curEspr.mEquipTitle.atlas = this.mTitle.atlas;
                    // The title value comes from SetEquipPowerTitle, which compares the item with
                    // what is worn.
                    SetEquipPowerTitle(curEspr);

                    lock (Global.mInterClient.mItemDesp2)
                    {
                        urlPic_root = ToolsID2String.tran(Global.mInterClient.mItemDesp2[((InterItem)items).mTypeID].mIconID);
                        urlPic = "data" + "/i/" + urlPic_root + ImageFormat;
                        SetItemEffect(curEspr);
                    }

                    bytes = Global.netload.LoadData(urlPic, (int)GameNetLoad.LoadDataType.S_LoadDataFrom);

                    // The stack count label is shown only for stacks above one.
                    if (((InterItem)items).mZipNum > 1)
                    {
                        curEspr.TheLabel.gameObject.SetActive(true);
                        curEspr.TheLabel.text = ((InterItem)items).mZipNum.ToString();
                        curEspr.TheLabel.transform.localPosition = new Vector3(0.48f, -0.38f, -2);
                    }
                    else
                    {
                        curEspr.TheLabel.gameObject.SetActive(false);
                    }

                    // If the image is not loaded yet, the icon keeps no material until
                    // Update_EquipIcon supplies one. Otherwise the first icon for an image creates
                    // the cached material and later ones reuse it.
                    if (bytes != null)
                    {
                        tex2d = Global.byte2texture(bytes);
                        if (tex2d != null)
                        {
                            if (ItemMat.ContainsKey(urlPic_root))
                            {
                                curEspr.TheTexture.material = ItemMat[urlPic_root];
                            }
                            else
                            {
                                Material m1 = new Material(Item_Shader);
                                m1.mainTexture = tex2d;
                                curEspr.TheTexture.material = m1;
                                ItemMat[urlPic_root] = m1;
                            }

                            tex2d = null;
                        }
                        bytes = null;
                    }

                    // i counts only drawn icons, so it equals this icon's index once it is added
                    // to EquipArr below.
                    Obj.name = "Item" + i.ToString();
                    Ebtn.Target = this;
                    Ebtn.buttonNum = i;

                    // A position whose slot falls outside Equip2V3 throws and ends the redraw
                    // here, so any items not yet drawn are left out.
                    try
                    {
                        Obj.transform.localPosition = new Vector3(this.Equip2V3[((InterItem)items).mPosition - Offset, 1], 
                            this.Equip2V3[((InterItem)items).mPosition - Offset, 2], -4f);
                        // The slot records the icon's EquipArr index; DragHandler looks this up to
                        // find where an icon sits.
                        Equip2V3[((InterItem)items).mPosition - Offset, 0] = i;
                    }
                    catch
                    {
                        return;
                    }
                    curEspr.UIDragPanel.draggablePanel = dp;
                    curEspr.it = ((InterItem)items);

                    // The binding state comes from the bind flag; Discard_Click and DragHandler
                    // check it before a drop is allowed.
                    if ((((InterItem)items).mItemFlags & (int)ItemFlags.BTF_BIND) != 0)
                    {
                        curEspr.Binding = true;
                    }
                    else
                    {
                        curEspr.Binding = false;
                    }

                    EquipArr.Add(curEspr);

                    i++;
                }
            }
        }
    }
    /// <summary>
    /// 重新设置背包内装备是否待装备
    /// </summary>
    public void ResetEquipPowerTitle()
    {
        // Reapplies the worn-item comparison to every drawn icon.
        for (int i = 0; i < EquipArr.Count; i++)
        {
            SetEquipPowerTitle(EquipArr[i]);
        }
    }

    /// <summary>
    /// Plain equipment and wings, excluding magic equipment, gem stones and YuanShen equipment, get
    /// the code from CheckItemPower; every other item gets code 2.
    /// </summary>
    public void SetEquipPowerTitle(EquipSpr equipSpr)
    {

        if ((InterMsg.InterItemDef.IsEquipment(equipSpr.it.mTypeID) || InterMsg.InterItemDef.IsWingEquip(equipSpr.it.mTypeID))
            && !InterMsg.InterItemDef.IsMagicEquipment(equipSpr.it.mTypeID) && !InterMsg.InterItemDef.IsGemStone(equipSpr.it.mTypeID) && !InterMsg.InterItemDef.IsYuanShenEquip(equipSpr.it.mTypeID))
        {
            equipSpr.EquipTitleInit(CheckItemPower(equipSpr.it));
        }
        else
        {
            equipSpr.EquipTitleInit(2);
        }

    }

    #region 判定物品是否可用
    /// <summary>
    /// 比较当前装备与身上装备
    /// </summary>
    private int CheckItemPower(InterItem interItem)
    {
        // pos is the first worn slot to compare against and pos1 the second, which is used only
        // for rings (-10, -11) and necklaces (-12, -13).
        int pos = 0;
        int pos1 = 0;
        InterItem item;
        int type = interItem.mTypeID;
        // Same category table as GetItemDef: category c maps to slot -(2c), so a weapon (category
        // 2) compares with slot -4.
        switch (type / 10000)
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
			case 31:
                pos = -(type / 10000 * 2);
                break;
            case 5:
                pos = -10;
                pos1 = -11;
                break;
            case 6:
                pos = -12;
                pos1 = -13;
                break;
            default:
                break;
        }

        int IsEquip = 0;
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            // Item types outside the table return 1 at once.
            if (pos != 0)
            {
                if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(pos))
                {
                    item = (InterItem)Global.mInterClient.mMainCharacter.mItems[pos];
                    // One slot, weapon worn at -4 with effectiveness 500: a bag weapon at 600
                    // returns 1, at 500 returns 2, and at 400 falls through to the end and returns
                    // 0. An empty slot returns 2.
                    if (interItem.mComat_effectiveness > item.mComat_effectiveness)
                    {
                        return 1;
                    }
                    if (interItem.mComat_effectiveness == item.mComat_effectiveness)
                    {
                        IsEquip++;
                        if (pos1 == 0)
                        {
                            return 2;
                        }
                    }
                }
                else
                {
                    return 2;
                }
            }
            else
            {
                return 1;
            }
            // For rings and necklaces a lower or equal first slot moves on to the second. With
            // worn values 300 and 350, a candidate of 320 beats the first and returns 1, while 250
            // beats neither and returns 0.
            if (pos1 != 0)
            {
                if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(pos1))
                {
                    item = (InterItem)Global.mInterClient.mMainCharacter.mItems[pos1];
                    if (interItem.mComat_effectiveness > item.mComat_effectiveness)
                    {
                        return 1;
                    }
                    if (interItem.mComat_effectiveness == item.mComat_effectiveness)
                    {
                        // Code 2 for an equal value needs the candidate to equal both worn items.
                        if (IsEquip == 1)
                        {
                            return 2;
                        }
                    }
                }
                else
                {
                    return 2;
                }
            }
            else
            {
                if (pos == -10 || pos == -12)
                {
                    return 1;
                }
            }
        }
        return 0;
    }
    #endregion

    /// <summary>
    /// 替换物品信息，当位置中存在一道具则改变其信息内容，不存在则新生成一个
    /// </summary>
    /// <param name="Pos">Position.</param>
    public void ChangeItem(int Pos)
    {
        // Refreshes the single icon for server position Pos. The matching icon is removed from the
        // grid, a new one is drawn if an item now sits at Pos, and then every icon is renumbered
        // and ItemPosHander reapplies the filter.
        bool isYes = false;

        
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            bool ChackIn = false;
            int cur = 0;
            InterItem item = new InterItem();
            // cur counts the in-range items enumerated up to and including the one at Pos, and
            // ChackIn records whether Pos is occupied at all.
            foreach (var items in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                item = (InterItem)items;
                switch (mMode)
                {
                    case EquipMode.Equip:
                    case EquipMode.Sell:
                        if (item.mPosition >= 0 && item.mPosition < 100)
                        {
                            isYes = true;
                        }
                        else
                        {
                            isYes = false;
                        }
                        break;
                    case EquipMode.Depot:
                        if (item.mPosition >= 1000 && item.mPosition < 2000)
                        {
                            isYes = true;
                        }
                        else
                        {
                            isYes = false;
                        }
                        break;
					case EquipMode.TreasureHuntDeport:
                        if (item.mPosition >= 2000 && item.mPosition < 2360)
                        {
                            isYes = true;
                        }
                        else
                        {
                            isYes = false;
                        }
                        break;
                    default:
                        break;
                }

                if (isYes)
                {
                    cur++;
                    if (item != null && item.mPosition == Pos)
                    {
                        ChackIn = true;
                        break;
                    }
                }
            }

            //clear Equip2V3
            for (int i = 0; i < EquipArr.Count; i++)
            {
                // The icon shown at Pos goes back to the pool and its slot is marked empty before
                // anything is redrawn.
                if (EquipArr[i].it.mPosition == Pos)
                {
                    EquipArr[i].gameObject.SetActive(false);
                    Equip2V3[Pos - Offset, 0] = -1;
                    EquipArr[i].TheTexture.material = null;
                    ItemPool.Add(EquipArr[i]);
                    EquipArr.RemoveAt(i);
                }
            }

            // No item at Pos means it was moved or removed, so only the clearing above takes
            // effect.
            if (ChackIn)
            {//新建一个
                GameObject Obj;
                EquipSpr curEspr;
                // Same draw steps as StartEquip: pooled object, stack label, cached material and
                // binding flag.
                if (ItemPool.Count != 0)
                {
                    Obj = ItemPool[0].gameObject;//物品icon预设
                    Obj.SetActive(true);
                    ItemPool.RemoveAt(0);
                }
                else
                {
                    Obj = (GameObject)GameObject.Instantiate(Res_EquipSpr);//物品icon预设
                }

                EquipButton Ebtn = Obj.GetComponent<EquipButton>();
                Ebtn.ItemPanel = this.ItemPanel;
                Obj.transform.parent = ItemPanel.transform;
                Obj.transform.localScale = new Vector3(90f, 90f, 1f);

                curEspr = Obj.GetComponent<EquipSpr>();
                curEspr._UiMsgReceive = this._UIMsgReceive;
                curEspr.it = item;
                curEspr.mEquipTitle.atlas = this.mTitle.atlas;
                SetEquipPowerTitle(curEspr);

                if (item.mZipNum > 1)
                {
                    curEspr.TheLabel.gameObject.SetActive(true);
                    curEspr.TheLabel.text = item.mZipNum.ToString();
                    curEspr.TheLabel.transform.localPosition = new Vector3(0.48f, -0.35f, -2);
                }
                else
                {
                    curEspr.TheLabel.gameObject.SetActive(false);
                }

                string urlPic;
                string urlPic_root;
                lock (Global.mInterClient.mItemDesp2)
                {
                    urlPic_root = ToolsID2String.tran(Global.mInterClient.mItemDesp2[item.mTypeID].mIconID);
                    urlPic = "data" + "/i/" + urlPic_root + ImageFormat;
                    SetItemEffect(curEspr);
                }

                byte[] bytes;

                bytes = Global.netload.LoadData(urlPic, (int)GameNetLoad.LoadDataType.S_LoadDataFrom);

                if (bytes != null)
                {
                    Texture2D tex2d = new Texture2D(4, 4, Global.TextureFormatMode, false);
                    tex2d = Global.byte2texture(bytes);

                    if (tex2d != null)
                    {
                        if (ItemMat.ContainsKey(urlPic_root))
                        {
                            curEspr.TheTexture.material = ItemMat[urlPic_root];
                        }
                        else
                        {
                            Material m1 = new Material(Item_Shader);
                            m1.mainTexture = tex2d;
                            curEspr.TheTexture.material = m1;
                            ItemMat[urlPic_root] = m1;
                        }
                        tex2d = null;
                    }
                    bytes = null;
                }

                Obj.name = "Item" + cur.ToString();
                Ebtn.Target = this;
                Ebtn.buttonNum = cur;

                // The slot position comes from the server position minus Offset.
                Obj.transform.localPosition = new Vector3(this.Equip2V3[item.mPosition - Offset, 1], this.Equip2V3[item.mPosition - Offset, 2], -4f);
                Obj.GetComponent<UIDragPanelContents>().draggablePanel = ItemPanel.GetComponent<UIDraggablePanel>();

                if ((item.mItemFlags & (int)ItemFlags.BTF_BIND) != 0)
                {
                    curEspr.Binding = true;
                }
                else
                {
                    curEspr.Binding = false;
                }

                // This index is temporary; the loop after InitArr below renumbers every icon by
                // its EquipArr index.
                Equip2V3[item.mPosition - Offset, 0] = cur;
                EquipArr.Add(curEspr);
            }
        }

        // InitArr clears every slot's column 0, and the loop then refills it from EquipArr, so
        // slot entries, buttonNum and object names all agree with the current list order.
        InitArr();
        for (int i = 0; i < EquipArr.Count; i++)
        {
            EquipArr[i].EquipBt.buttonNum = i;
            EquipArr[i].gameObject.name = "Item" + i.ToString();
            this.Equip2V3[EquipArr[i].it.mPosition - Offset, 0] = i;
            EquipArr[i].gameObject.transform.localPosition = new Vector3(this.Equip2V3[EquipArr[i].it.mPosition - Offset, 1],
                this.Equip2V3[EquipArr[i].it.mPosition - Offset, 2], -4f);
        }

        // The filter is applied again, so a new icon is hidden if it does not match the current
        // view.
        ItemPosHander();
    }
    /// <summary>
    /// 框内物品交换位置
    /// </summary>
    /// <param name="_arr"></param>
    /// <param name="isEnter"></param>
    public void DragHandler(float[] _arr, bool isEnter, RotaryButton rotary)
    {
        // _arr holds the icon's EquipArr index, then the signed x and y drag distances; _arr[3] is
        // read but not used below.
        int num = (int)_arr[0];
        float offset_x = Mathf.Abs(_arr[1]);
        float offset_y = Mathf.Abs(_arr[2]);
        float key = _arr[3];
        bool flag = false;
        // pos is where the icon now lies, one unit in front. Subtracting the drag distances from
        // it gives the place the drag started from.
        Vector3 pos = EquipArr[num].transform.localPosition + new Vector3(0f, 0f, -1f);
        // this.RD代表右下腰，this.LT代表左上脚
        if (pos.x < this.LT.localPosition.x || pos.x > this.RD.localPosition.x || pos.y > LT.transform.localPosition.y - ItemPanel.transform.localPosition.y
            || pos.y < RD.transform.localPosition.y - ItemPanel.transform.localPosition.y)
        {
            // Outside the grid bounds, a dissipative item first goes to
            // RotaryContrillers.checkTrans. If that does not take the item, an unbound item opens
            // the discard confirmation and a bound one shows an alert.
            EquipSpr pEquipSpr = EquipArr[num];
            // 2012/9/6 修改交易物品->永久性物品 可回滚
            if(InterItemDef.IsDissipative(pEquipSpr.it.mTypeID))
			{
                flag = this._RotaryContrillers.checkTrans(pEquipSpr.transform.position, pEquipSpr.it.mTypeID, 1027, pEquipSpr.it.mPosition);
			}
			
            // Opening the discard confirmation disables every icon collider until
            // CloseDiscardPanel turns them back on.
            if (!flag)
            {
                if (!pEquipSpr.Binding)
                {
                    this.DiscardItem = EquipArr[num].it;
                    this.DiscardPanel.SetActive(true);
                    for (int i = 0; i < EquipArr.Count; i++)
                    {
                        EquipArr[i].gameObject.collider.enabled = false;
                    }
                    ready_Discard = true;
                }
                else
                {
                    Global.Alert("亲，绑定物品不能丢弃哦！");
                }
            }
            // Whatever the outcome, the icon returns to where the drag started.
            Vector3 newPos = pos - new Vector3(_arr[1], _arr[2], 0f);
            EquipArr[num].transform.localPosition = newPos;
        }
        else
        {
            // Distances under half a cell snap to 0. Otherwise the cell count is truncated from
            // (distance - 48) / 96 + 1, so a 150 unit drag to the right moves 2 columns (2.06
            // truncated).
            int i_offset_x = (int)((offset_x - gridBGWidth / 2) / gridBGWidth + 1);
            i_offset_x = offset_x < gridBGWidth / 2 ? 0 : i_offset_x;
            i_offset_x = _arr[1] < 0 ? -i_offset_x : i_offset_x;
            // The y sign is flipped because slot rows grow downward: a drag 100 units down gives
            // (52 / 96 + 1) = 1.54, truncated to 1, a move of one row down.
            int i_offset_y = (int)((offset_y - gridBGWidth / 2) / gridBGWidth + 1);
            i_offset_y = offset_y < gridBGWidth / 2 ? 0 : i_offset_y;
            i_offset_y = _arr[2] < 0 ? i_offset_y : -i_offset_y;

            // The scan walks slots upward to find the one holding this icon; cur is the target
            // slot, that slot plus the row and column shift. Slot 12 dragged 2 columns right and 1
            // row down targets 12 + 10 + 2 = 24.
            for (int i = 0; i < MaxEquipNum; i++)
            {
                int cur = i_offset_y * column + i + i_offset_x;
                // The icon tweens back if the target goes past the last slot or the table, or if a
                // filter is active, because filtered views place icons by rank rather than by
                // their real slot. cur rises with i, so reaching MaxEquipNum before the source
                // slot means the target lies past the end.
                if (cur > Equip2V3.GetLength(0) || cur == MaxEquipNum || this.ShowStat != EquipShowStat.ALLItem)
                {
                    Vector3 newPos = pos - new Vector3(_arr[1], _arr[2], 0f);
                    iTween.MoveTo(EquipArr[num].gameObject, iTween.Hash("position", newPos, "time", 0.2f, "EaseType", iTween.EaseType.linear, "islocal", true));
                    return;
                }
                if (Equip2V3[i, 0] == (float)num)
                {
                    // A negative target or an occupied slot also sends the icon back; swaps with
                    // an occupied slot are not made here.
                    if (cur < 0 || Equip2V3[cur, 0] != -1f)
                    {
                        Vector3 backPos = pos - new Vector3(_arr[1], _arr[2], 0f);
                        iTween.MoveTo(EquipArr[num].gameObject, iTween.Hash("position", backPos, "time", 0.2f, "EaseType", iTween.EaseType.linear, "islocal", true));
                        return;
                    }
                    EquipArr[num].transform.localPosition = new Vector3(Equip2V3[cur, 1], Equip2V3[cur, 2], -4f);
                    EquipSpr espr = EquipArr[num].GetComponent<EquipSpr>();

                    // The server receives the old position and the target slot plus Offset. The
                    // local table is updated at once, while the icon's item still holds its old
                    // position.
                    Global.mInterClient.ItemPositionExchange(espr.it.mPosition, cur + Offset);
                    Equip2V3[cur, 0] = (float)num;
                    Equip2V3[i, 0] = -1f;
                    break;
                }
            }

        }
    }
    //穿戴装备
    public void CheckPos(float x, float y, int id, int pos)
    {
        // The drop counts only inside a rectangle centred on this window's local position and
        // sized by EquipBg's scale; at (0, 0) with scale (800, 600), that is x between -400 and
        // 400 and y between -300 and 300.
        float scalex = EquipBg.transform.localScale.x;
        float scaley = EquipBg.transform.localScale.y;
        if (x < this.transform.localPosition.x + scalex / 2)
        {
            if (x > this.transform.localPosition.x - scalex / 2)
            {
                if (y < this.transform.localPosition.y + scaley / 2)
                {
                    if (y > this.transform.localPosition.y - scaley / 2)
                    {
                        // The first position in the mode's range with no item is the destination.
                        // With Offset 1000 and items at 1000 and 1001, it is 1002; a full grid
                        // leaves emptyPos at -1 and nothing is sent.
                        int emptyPos = -1;
                        lock (Global.mInterClient.mMainCharacter.mItems)
                        {
                            for (int i = 0; i < MaxEquipNum; i++)
                            {
                                if (!Global.mInterClient.mMainCharacter.mItems.ContainsKey(i + Offset))
                                {
                                    emptyPos = i + Offset;
                                    break;
                                }

                            }
                        }
                        if (emptyPos == -1)
                            return;
                        Global.mInterClient.ItemPositionExchange(pos, emptyPos);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows every icon again with its full stack count.
    /// </summary>
    public void SellRep()
    {
        for (int i = 0; i < EquipArr.Count; i++)
        {
            EquipArr[i].gameObject.SetActive(true);
            EquipArr[i].TheLabel.text = EquipArr[i].it.mZipNum.ToString();
        }

    }

    /// <summary>
    /// Same as SellRep but only for the first icon at server position Pos.
    /// </summary>
    public void SellRepItem(int Pos)
    {
        for (int i = 0; i < EquipArr.Count; i++)
        {
            if (EquipArr[i].it.mPosition == Pos)
            {
                EquipArr[i].gameObject.SetActive(true);
                EquipArr[i].TheLabel.text = EquipArr[i].it.mZipNum.ToString();
                break;
            }
        }
    }

    /// <summary>
    /// Reflects Num units of the item at Pos as sold locally.
    /// </summary>
    public void SellSetObj(int Pos, int Num)
    {
        for (int i = 0; i < EquipArr.Count; i++)
        {
            if (EquipArr[i].it.mPosition == Pos)
            {
                // Selling fewer than the stack leaves the remainder on the label, for example 10 -
                // 3 = 7; selling the whole stack hides the icon.
                if (Num < EquipArr[i].it.mZipNum)
                {
                    EquipArr[i].TheLabel.text = (EquipArr[i].it.mZipNum - Num).ToString();
                }
                else
                    EquipArr[i].gameObject.SetActive(false);

                break;
            }
        }
    }


    



    // --------------- new ui function  --------------- //

    /// <summary>
    /// Items the pos hander.
    /// </summary>
    private void ItemPosHander()
    {
        // Column 0 of every slot is cleared and rebuilt below from the icons that pass the filter.
        EquipReady.Clear();
        InitArr();
        // ShowStat is the filter. Equipment, drugs and other items are told apart by InterItemDef;
        // items that fail the filter are hidden, and the rest are keyed into EquipReady by their
        // EquipArr index.
        switch (ShowStat)
        {
            case EquipShowStat.ALLItem:
                for (int i = 0; i < EquipArr.Count; i++)
                {
                    EquipArr[i].gameObject.SetActive(true);
                    EquipReady[i] = EquipArr[i];
                }
                break;
            case EquipShowStat.Equip:
                for (int i = 0; i < EquipArr.Count; i++)
                {
                    if (InterItemDef.IsEquipment(EquipArr[i].it.mTypeID))
                    {
                        EquipArr[i].gameObject.SetActive(true);
                        EquipReady[i] = EquipArr[i];
                    }
                    else
                    {
                        EquipArr[i].gameObject.SetActive(false);
                    }
                }
                break;
            case EquipShowStat.Drug:
                for (int i = 0; i < EquipArr.Count; i++)
                {
                    if (InterItemDef.IsDrug(EquipArr[i].it.mTypeID))
                    {
                        EquipArr[i].gameObject.SetActive(true);
                        EquipReady[i] = EquipArr[i];
                    }
                    else
                    {                        
                        EquipArr[i].gameObject.SetActive(false);
                    }
                }
                break;
            case EquipShowStat.Other:
                for (int i = 0; i < EquipArr.Count; i++)
                {
                    if (!InterItemDef.IsEquipment(EquipArr[i].it.mTypeID) && !InterItemDef.IsDrug(EquipArr[i].it.mTypeID))
                    {
                        EquipArr[i].gameObject.SetActive(true);
                        EquipReady[i] = EquipArr[i];
                    }
                    else
                    {
                        
                        EquipArr[i].gameObject.SetActive(false);
                    }
                }
                break;
            default:
                break;
        }
        // Only EquipArr indices below MaxEquipNum are visited here.
        int j = 0;
        for (int i = 0; i < this.MaxEquipNum; i++)
        {
            if (EquipReady.ContainsKey(i))
            {
                // With no filter, each icon stays in its own slot, and j, which counts the same
                // icons, becomes the slot's column 0 value.
                if (this.ShowStat == EquipShowStat.ALLItem)
                {
                    EquipReady[i].transform.localPosition = new Vector3(this.Equip2V3[(EquipReady[i].it.mPosition - Offset), 1], 
                        this.Equip2V3[(EquipReady[i].it.mPosition - Offset), 2], -4f);
                    this.Equip2V3[(EquipReady[i].it.mPosition - Offset), 0] = (float)j;
                    EquipReady[i].EquipBt.buttonNum = i;
                    j++;
                }
                else
                {
					// With a filter, icons are packed from slot 0 by their rank in server position
					// among the visible icons. Visible icons at positions 3, 17 and 40 land in
					// slots 0, 1 and 2.
					foreach(EquipSpr _spr in EquipReady.Values)
					{
						if(EquipReady[i].it.mPosition > _spr.it.mPosition)
						{
                            j ++;
						}
					}
                    EquipReady[i].transform.localPosition = new Vector3(this.Equip2V3[j, 1], this.Equip2V3[j, 2], -4f);
                    this.Equip2V3[j, 0] = (float)j;
                    EquipReady[i].EquipBt.buttonNum = i;
                    j = 0;
                }
            }
        }

    }

    /// <summary>
    /// Turns the icon's quality effect on with one of four random variants (Range with ints
    /// excludes 4). Qualities 1 to 5 choose a colour name when the matching DisplayMap flag is on,
    /// or an empty one when it is off.
    /// </summary>
    private void SetItemEffect(EquipSpr espr)
    {
        espr.OpenEffect = true;
        //在四种特效中随机选择一种使用
        espr.mEffectID = UnityEngine.Random.Range(0, 4);

        // Callers hold the lock on the definitions table while this runs.
        switch (Global.mInterClient.mItemDesp2[espr.it.mTypeID].mQuality)
        {
            case 1://蓝
                if (DisplayMap.mBlueEffectFlag)
                {
                    espr.EffectColor = "蓝";
                }
                else
                {
                    espr.EffectColor = "";
                }
                break;
            case 2:
                if (DisplayMap.mPurpleEffectFlag)
                {
                    espr.EffectColor = "紫";
                }
                else
                {
                    espr.EffectColor = "";
                }
                break;
            case 3:
                if (DisplayMap.mGoldenEffectFlag)
                {
                    espr.EffectColor = "金";
                }
                else
                {
                    espr.EffectColor = "";
                }
                break;
            case 4:
                if (DisplayMap.mOrangeEffectFlag)
                {
                    espr.EffectColor = ("橙");
                }
                else
                {
                    espr.EffectColor = "";
                }
                break;
            case 5:
                if (DisplayMap.mRedEffectFlag)
                {
                    espr.EffectColor = ("红");
                }
                else
                {
                    espr.EffectColor = "";
                }
                break;
            // Only a quality outside 1 to 5 turns the effect off; a disabled colour flag leaves it
            // on with an empty colour.
            default:
                espr.OpenEffect = false;
                break;
        }
    }

    /// <summary>
    /// Computes the sell price for SellNum units of SellTarget and shows whether it is paid in
    /// bound coin.
    /// </summary>
    private void SellPriceHander()
    {
		int sellReturn = 0, unSellReturn = 0, value = 0;
		SellPrice.text = string.Empty;
        lock (Global.mInterClient.mItemDesp2)
        {
            
            InterItemDef pItemDef = Global.mInterClient.mItemDesp2[SellTarget.it.mTypeID];

            // The unit price is a third of the item's price; integer division drops any remainder.
            value = pItemDef.mPrice / 3;

            // Equipment is scaled by its durability, evaluated left to right in integers: price
            // 900 at durability 50 of 100 gives 300 × 50 / 100 = 150.
            if (InterItemDef.IsEquipment(SellTarget.it.mTypeID))
            {
                value = pItemDef.mPrice / 3 * SellTarget.it.mDuration / SellTarget.it.mDuraMax;
            }
            // The unit price never goes below 1.
            if (value <= 0)
            {
                value = 1;
            }
            // Bound items earn bound coin, so their total is kept apart. Four units at 150 give
            // 600 in either case.
            if ((SellTarget.it.mItemFlags & (int)ItemFlags.BTF_BIND) != 0)
            {
                unSellReturn += value * SellNum;
            }
            else
            {
                sellReturn += value * SellNum;
            }
			// The bound-coin sprite is shown only when the price is bound coin.
			if(sellReturn > 0)
			{
				SellPrice.text += sellReturn.ToString();
				LockCoinPrice.gameObject.SetActive(false);
			}
			else if(unSellReturn > 0)
			{
				SellPrice.text += unSellReturn.ToString();
				LockCoinPrice.gameObject.SetActive(true);
			}
        }
		
    }

    /// <summary>
    /// 背包物品整理
    /// modoful based
    /// </summary>
    void arrange()
    {
        // No sort is requested while a discard or destroy confirmation is open.
        if (ready_Discard)
            return;

        // Bag and sell use the storage module, depot uses the safe storage module and the treasure
        // depot uses the treasure module.
        byte mod = (byte)COMMON_MODULE.STORAGE_MODULE;
		switch(mMode)
		{
			case EquipMode.Equip:
			case EquipMode.Sell:
				mod = (byte)COMMON_MODULE.STORAGE_MODULE;
				break;
			case EquipMode.Depot:
				mod = (byte)COMMON_MODULE.SAFE_STORAGE_MODULE;
				break;
			case EquipMode.TreasureHuntDeport:
				mod = (byte)COMMON_MODULE.TREASURE_STORAGE_MODULE;
            	break;
			default:
				break;
		}

        // Only the server is asked to sort here; icons move when later updates reach StartEquip or
        // ChangeItem.
        Global.mInterClient.SortItem(mod);

        // The slider shower restarts after the sort request is sent.
        mSliderShower.Restart();
		
	}

    /// <summary>
    /// 丢弃物品
    /// </summary>
    void Discard_Click()
    {

        // Bound items cannot be dropped; for the rest, icon colliders are disabled until
        // CloseDiscardPanel runs.
        if (!TargetObj.Binding)
        {
            this.DiscardItem = this.TargetObj.it;
            this.DiscardPanel.SetActive(true);
            for (int i = 0; i < EquipArr.Count; i++)
            {
                EquipArr[i].gameObject.collider.enabled = false;
            }
            ready_Discard = true;
        }
        else
        {
            Global.Alert("亲，绑定物品不能丢弃哦！");
        }
    }
	/// <summary>
	/// Sends the drop for the saved item if there is one, and always closes the confirmation.
	/// </summary>
	void enterDiscard()
	{
		if(DiscardItem != null)
		{
            Global.mInterClient.DropItem(DiscardItem.mPosition, DiscardItem.mTypeID);
		}
		CloseDiscardPanel();
	}
	
	/// <summary>
	/// Re-enables every icon collider and clears ready_Discard, so arrange and clicks work again.
	/// </summary>
	void CloseDiscardPanel()
	{
		DiscardPanel.SetActive(false);
		for(int i = 0; i < EquipArr.Count; i ++)
		{
			EquipArr[i].gameObject.collider.enabled = true;
		}
        ready_Discard = false;
	}
    
    /// <summary>
    /// 查看物品
    /// </summary>
    void Show_Click()
    {
        // Does nothing if the selected item's type has no definition.
        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(TargetObj.it.mTypeID))
            {

                InterItemDef pItemDef = Global.mInterClient.mItemDesp2[TargetObj.it.mTypeID];

                GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
                msgparam.msgType = (int)COMMON_UIMsgSys_CMD.COMMON_UIMsgSys_CMD_CLICK_EQUIP;
                // The message parameter is the server position and the item name wrapped in ##,
                // for example ##12,<name>##.
                msgparam.param = "##" + TargetObj.it.mPosition + "," + pItemDef.mName + "##";

                _UIMsgReceive.uiToui(msgparam);
            }
        }
    }
    
    /// <summary>
    /// 强化装备
    /// </summary>
    void Streng_Click()
    {
    }

    /// <summary>
    /// Sends a UI message of type 5890 through Global.mUIReceive.
    /// </summary>
    void reloads()
    {
        GarteRel.Msgparam pmInfo = new GarteRel.Msgparam();
        pmInfo.msgType = 5890;
        Global.mUIReceive.SendMessage("uiToui", pmInfo);
    }


    /// <summary>
    /// 使用物品，判断如果是装备，则执行装备的任务，如果是药，判断其叠加性，执行装备穿戴与物品使用的功能
    /// </summary>
    void UseAllClick()
    {
		// The slider starts at one unit of the stack, so Update reads back 1; a stack of 8 starts
		// at 0.125.
		UseSlider.sliderValue = 1/(float)UseTarget.it.mZipNum;
        UseNum = 1;
		UseNumLabel.text = UseNum.ToString();
		UsePanel.SetActive(true);
    }
	/// <summary>
	/// Resets the slider, texture and count so the next UseAllClick starts from a clean state.
	/// </summary>
	void CloseUseClick()
	{
		UsePanel.SetActive(false);
		UseSlider.sliderValue = 0;
		UseTexture.material = null;
		UseNum = 0;
	}
	void AddUseNum()
	{
		// Stops at the stack size and moves the slider to match; Update then rounds it back to the
		// same count.
		if(UseNum == UseTarget.it.mZipNum)
			return;
		UseNum++;
		UseSlider.sliderValue = (float)UseNum/(float)UseTarget.it.mZipNum;
	}
	/// <summary>
	/// Stops at 1, the lower limit that Update also enforces.
	/// </summary>
	void CutUseNum()
	{
		if(UseNum == 1)
			return;
		UseNum--;
		UseSlider.sliderValue = (float)UseNum/(float)UseTarget.it.mZipNum;
	}
	void enterUseAll()
	{
        // TargetObj and UseTarget point at the same item after showPanel, so the count chosen for
        // UseTarget applies to the stored target.
        Global.mInterClient.BagUseItem(TargetObj.it.mPosition, TargetObj.it.mTypeID, UseNum);

		CloseUseClick ();
	}

    /// <summary>
    /// 摧毁物品
    /// </summary>
    void Destroy_Click()
    {
		// Icon colliders are disabled and ready_Discard is set until CloseDestroyPanel runs.
		DestroyPanel.SetActive(true);
		for(int i = 0 ; i < EquipArr.Count; i++)
		{
			EquipArr[i].gameObject.collider.enabled = false;
		}
        ready_Discard = true;
    }
	/// <summary>
	/// Sends the destroy for the selected item, then closes the confirmation.
	/// </summary>
	void enterDestroy()
	{
        Global.mInterClient.DestoryItem(TargetObj.it.mPosition, TargetObj.it.mTypeID);

		CloseDestroyPanel();
	}
	
	/// <summary>
	/// Restores the icon colliders and clears ready_Discard, like CloseDiscardPanel.
	/// </summary>
	void CloseDestroyPanel()
	{
		DestroyPanel.SetActive(false);
		for(int i = 0; i < EquipArr.Count; i ++)
		{
			EquipArr[i].gameObject.collider.enabled = true;
		}
        ready_Discard = false;
	}
    /// <summary>
    /// 查看英雄仓库
    /// </summary>
    void VIP_openDepot()
    {
		// Sends the depot-open message through the shared UI receiver.
		GarteRel.Msgparam pmInfo = new GarteRel.Msgparam();
		pmInfo.msgType = (int)COMMON_UIMsgSys_CMD.COMMON_UIMsgSys_CMD_CLICKDEPOTROD;
		Global.mUIReceive.SendMessage("uiToui", pmInfo);
    }
    
    /// <summary>
    /// 使用物品
    /// </summary>
    void Use_Click()
    {
		// For stacks, isClickPanel keeps the detail panel open on the next release, so the player
		// can use more units; a single use request is sent either way.
		if(TargetObj.it.mZipNum > 1)
		{
			showPanel_Click();
		}
        Global.mInterClient.BagUseItem(TargetObj.it.mPosition, TargetObj.it.mTypeID, 1);
    }

    /// <summary>
    /// 存入英雄仓库
    /// </summary>
    void PutToDepot()
    {
        // Depot positions run from 1000 up to, but not including, 1048 plus the extra slots. With
        // 10 extra slots the search covers 1000 to 1057, and the first free one wins.
        int pos = -1;
        int depotMax = 1048 + Global.mInterClient.mMainCharacter.mDepotSlotAdd;
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            for (int i = 1000; i < depotMax; i++)
            {
                if (!Global.mInterClient.mMainCharacter.mItems.ContainsKey(i))
                {
                    pos = i;
                    break;
                }
            }
        }
        if (pos == -1)
        {
            //物品栏满
            Global.Alert("仓库已满,无法存入");
            return;
        }

        Global.mInterClient.ItemPositionExchange(TargetObj.it.mPosition, pos);
	
    }
	
	/// <summary>
    /// 打开分割面板
    /// </summary>
	
    void Divide_Click()
    {
		// A stack of 2 can only split off 1, so that is sent straight away without the panel.
		if(DivideTarget.it.mZipNum < 3)
		{
            Global.mInterClient.DivideItem(DivideTarget.it.mPosition, 1);
		    return;
		}
		// The slider starts at one unit, and Update reads it back as 1: for a stack of 10, round(9
		// × 0.1) = 1.
		DivideSlider.sliderValue = 1/(float)DivideTarget.it.mZipNum;
		DivideNum = 1;
		DivideNumLabel.text = DivideNum.ToString();
		DividePanel.SetActive(true);
		
    }	

	/// <summary>
	/// Increments up to stack size minus 1, keeping the slider in step with Update's range.
	/// </summary>
	void AddDivideNum()
	{
		if(DivideNum == DivideTarget.it.mZipNum-1)
			return;
		DivideNum++;
		DivideSlider.sliderValue = (float)DivideNum/(float)(DivideTarget.it.mZipNum-1);
	}
	/// <summary>
	/// Decrements down to 1, keeping the slider fraction over stack size minus 1.
	/// </summary>
	void CutDivideNum()
	{
		if(DivideNum == 1)
			return;
		DivideNum--;
		DivideSlider.sliderValue = (float)DivideNum/(float)(DivideTarget.it.mZipNum-1);
	}
	/// <summary>
	/// Sends the split amount for the divide target, then closes the panel.
	/// </summary>
	void enterDivide()
	{
		Global.mInterClient.DivideItem(DivideTarget.it.mPosition, DivideNum);
		
		CloseDivide();
	}
	/// <summary>
	/// Resets the panel state, including the shared material reference set in showPanel.
	/// </summary>
	void CloseDivide()
	{
		DividePanel.SetActive(false);
		DivideSlider.sliderValue = 0;
		DivideTexture.material = null;
		DivideNum = 0;
	}
	
	
    /// <summary>
    /// Forwards the refresh request straight to the client.
    /// </summary>
    void FreshVcoin()
    {
        Global.mInterClient.FreshVcoin();
    }

    /// <summary>
    /// Asks the UI receiver to open the equipment panel.
    /// </summary>
    void Open_Equip()
    {
        GarteRel.Msgparam _paramCoock = new GarteRel.Msgparam();
        _paramCoock.msgType = (int)UI_MSG_TYPE.COMMON_UIMSG_CLICK_MAIN_ITEM_OPENEQUIPMENT;
        _UIMsgReceive.uiToui(_paramCoock);
        //打开装备面板
    }

    /// <summary>
    /// add new equip in the items bg
    /// </summary>
    public void UpLvDepotHander()
    {
        // Rebuilds slot coordinates and background cells from the current MaxEquipNum; this method
        // does not change that value.
        InitArr();
        if (EquipBgArr.Count > 0)
        {
            GameObject temp = EquipBgArr[EquipBgArr.Count - 1];
            EquipBgArr.RemoveAt(EquipBgArr.Count - 1);
            GameObject.Destroy(temp);
        }
       
        // Init destroys and recreates all remaining background cells.
        Init();
    }
	void PutToEquip()
	{
		int pos = -1;
		// The bag range searched is fixed at positions 0 to 48, whatever MaxEquipNum holds.
		int equipMax = 49 ;
		lock(Global.mInterClient.mMainCharacter.mItems)
		{
			for(int i = 0; i < equipMax; i++)
			{
				if(!Global.mInterClient.mMainCharacter.mItems.ContainsKey(i))
				{
					pos = i;
					break;
				}
			}
		}
		if(pos == -1)
		{//物品栏满
            Global.Alert("背包已满,无法取出");
 			return ;
		}

        Global.mInterClient.ItemPositionExchange(TargetObj.it.mPosition, pos);
		
	}
	void UpLvDepot()
	{
		// The count starts at 1, so Update shows a price of 200 within a tenth of a second.
		UpLvNum.text = "1";
		UpLvDepotPanel.SetActive(true);
	}
	
	void SureButton_Click()
	{
		// The request carries mUpLvNum as last parsed by Update, and only while fewer than 999
		// background cells exist; the panel closes either way.
		if(EquipBgArr.Count < 999)
		{
			Global.mInterClient.AddDepotSlot(mUpLvNum);
		}
		UpLvDepotPanel.SetActive(false);
        ClickSound();
	}
	
	/// <summary>
	/// Closes the purchase panel without sending anything.
	/// </summary>
	void CancleButton_Click()
	{
		UpLvDepotPanel.SetActive(false);
        ClickSound();
	}



    // --------------- 2013-7-2 --------------- //

    void GetBonusItem()
    {
        // Sends a treasure depot retrieval request with argument 0.
        Global.mInterClient.GetFromTreasuresDepot(0);
    }

    void RecoverItem()
    {

    }

    // --------------- 2013-7-2 --------------- //
	
	
	void TrDptEqptRcylA()
	{
		// Each recycle handler sends its own method name as the talk command, together with mSeed.
		Global.mInterClient.PlayerTalk(mSeed,"TrDptEqptRcylA");
	}
	
	void TrDptEqptRcylB()
	{
		Global.mInterClient.PlayerTalk(mSeed,"TrDptEqptRcylB");
	}
	
	void TrDptEqptRcylC()
	{
		Global.mInterClient.PlayerTalk(mSeed,"TrDptEqptRcylC");
	}

	/// <summary>
	/// The slider starts at one unit of the stack, and Update then sets SellNum and the label from
	/// it.
	/// </summary>
	void AddSellPanel()//出售框
	{
		SellSlider.sliderValue = 1/(float)SellTarget.it.mZipNum;
		SellNum = 1;
		SellPanel.SetActive(true);
	}
	/// <summary>
	/// Increments up to the stack size; the slider fraction is the count over the stack size.
	/// </summary>
	void AddSellNum()//加的事件
	{
		if(SellNum == SellTarget.it.mZipNum)
			return;
		SellNum++;
		SellSlider.sliderValue = (float)SellNum/(float)SellTarget.it.mZipNum;
	}
	/// <summary>
	/// Decrements down to 1, the same floor that Update enforces.
	/// </summary>
	void CutSellNum()//减的事件
	{
		if(SellNum == 1)
			return;
		SellNum--;
		SellSlider.sliderValue = (float)SellNum/(float)SellTarget.it.mZipNum;
	}
	/// <summary>
	/// One NPCSell request is sent per unit, SellNum times, each with the same position and type.
	/// </summary>
	void Sell_Click()//出售
	{  
        if (SellTarget != null && SellTarget.it != null)
        {
            for (int i = 0; i < SellNum; i++)
            {
                Global.mInterClient.NPCSell(NpcID, SellTarget.it.mPosition, SellTarget.it.mTypeID);
            }
        }
		CloseSellPanel();
	}
	/// <summary>
	/// Resets the slider and count so that the next AddSellPanel starts at one unit.
	/// </summary>
	void CloseSellPanel()//出售界面关闭按钮
	{
		SellPanel.SetActive(false);
		SellSlider.sliderValue = 0;
		SellNum = 0;
	}
    private void OtherClick() //野蛮兼容其他代码
    {
        GarteRel.Msgparam _paramCoock = new GarteRel.Msgparam();
        // The request goes out as a UI message with this object as its parameter.
        _paramCoock.msgType = (ushort)COMMON_UIMsgSys_CMD.COMMON_UIMsgSys_CMD_ClearAllPanel;
        _paramCoock.param = this.gameObject;
        //需要调用全部panel清除方法
        Global.mUIReceive.SendMessage("uiToui", _paramCoock);
    }
    /// <summary>
    /// Plays the shared open and close sound.
    /// </summary>
    void ClickSound()
    {
        Global.OpenCloseSound();
    }

    #region Interal Class
    /// <summary>
    /// Filter values for ItemPosHander: all items, equipment, drugs, or everything else.
    /// </summary>
    private enum EquipShowStat : int
    {
        ALLItem = 0,
        Equip = 1,
        Drug = 2,
        Other = 3,
    }
    #endregion

    /// <summary>
    /// Window mode set on the component; it controls buttons, position range, Offset and sort
    /// module.
    /// </summary>
    public enum EquipMode
    {
        Equip,
        Sell,
        Depot,
		TreasureHuntDeport
    }
}
