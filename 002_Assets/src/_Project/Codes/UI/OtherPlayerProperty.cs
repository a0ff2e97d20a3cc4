/*
 * Shows another player's character sheet: equipment icons and figure, stats, badges, mount and
 * talisman, across four tabs. SetDate builds an InterGhost snapshot the first time it runs and
 * reuses it after that. It then fills labels, loads item images through Global.netload into new
 * materials, and records each shown item in ItemItArr and ItemArr. ShowPanel and
 * Update_PropertyIcon later read those two collections. Update polls mouse releases to close the
 * two popups and steps the wing and mount animations at fixed intervals. The tab methods set
 * IsRolePanel and mGap before or around calling SetDate, so their order of steps matters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using InterMsg;
using GarteRel;

public class OtherPlayerProperty : MonoBehaviour {
    public UIMsgReceive _UiMsgReceive;
    public ItemTipPanel itemTipPanel;
    /// <summary>
    /// Key of the inspected player in Global.mInterClient.mMap.mMiniGhosts; Intensify and ShowPanel
    /// cast it to int for their own lookups.
    /// </summary>
    public uint TargetID;
    public string TargetName = string.Empty;
    public UILabel Label_Name;
    public UILabel Label_Level;
    public UILabel Label_Rebornlevel;
    public UILabel Label_Power;
    public GameObject Power_Title;
    public UILabel Label_GuildName;
    public UILabel Label_YuanShenLevel;
    public UISprite Sprite_YuanShenLevel;
    public UILabel Label_RoleYuanShen;
    public UISprite Sprite_YuanShen;
    public UISprite mJob;
    public AttributeButton LeftEarring;
    public AttributeButton LeftGem;
    public AttributeButton LeftGloves;
    public AttributeButton RightEarring;
    public AttributeButton RightGem;
    public AttributeButton RightGloves;
    public AttributeButton Medal;
    public AttributeButton Necklace;
    public AttributeButton Shoes;
    public AttributeButton Waistband;
    public AttributeButton Clothing;
    public AttributeButton ClothingIcon;
    public AttributeButton Weapon;
    public AttributeButton WeaponIcon;
    public AttributeButton Hat;
    public AttributeButton HatIcon;
    public AttributeButton WingButton;
    public AttributeButton WingIcon;
    public tk2dSprite Wing;
    public UILabel Label_LeftEarring;
    public UILabel Label_RightGem;
    public UILabel Label_LeftGloves;
    public UILabel Label_RightEarring;
    public UILabel Label_RightGloves;
    public UILabel Label_Medal;
    public UILabel Label_Necklace;
    public UILabel Label_Shoes;
    public UILabel Label_Waistband;
    public UILabel Label_Clothing;
    public UILabel Label_Weapon;
    public UILabel Label_Hat;
    public UILabel Label_Wing;
    public GameObject obj_LeftEarring;
    public GameObject obj_RightEarring;
    public GameObject obj_LeftGloves;
    public GameObject obj_RightGloves;
    public GameObject obj_Shoes;
    public GameObject obj_Necklace;
    public GameObject obj_Waistband;
    /// <summary>
    /// Gender-specific base figure textures; SetDate picks Clothing_Woman when mGhostGender is 201
    /// and Clothing_Man for any other value or when the target is absent.
    /// </summary>
    public Texture2D Clothing_Man;
    public Texture2D Clothing_Woman;
    public GameObject YuanShenBG;
    public UISprite RoleButton;
    public UISprite SoulButton;
    public UISprite MountButton;
    public UISprite FaBaoButton;
    public GameObject mMountButton;
    public GameObject mFaBaoButton;
    public GameObject StatPanel;
    public GameObject StatExPanel;
    public ExplanationBG StatExBG;
    public UILabel StatLabel;
    /// <summary>
    /// Every material built from a loaded icon image in this class uses this shader.
    /// </summary>
    public Shader Item_Shader;
    /// <summary>
    /// Item detail popup that Update closes on a later mouse release unless showPanel_Click has
    /// flagged the click.
    /// </summary>
    public EquipShowPanel ShowPanelObj;
    /// <summary>
    /// The fourteen slot buttons reset at the start of each SetDate; AddEquipButton fills the list
    /// once, in a fixed order.
    /// </summary>
    private List<AttributeButton> EquipItem = new List<AttributeButton>();
    /// <summary>
    /// Armed by the first mouse release after ShowPanelObj becomes visible, so the release that
    /// opened it does not close it at once; ShowPanelOver2 does the same for StatExPanel.
    /// </summary>
    private bool ShowPanelOver;
    private bool ShowPanelOver2;
    private Transform myTransform;
    /// <summary>
    /// Set by showPanel_Click; ShowPanelHander consumes it to keep the popup open for one release
    /// that landed on the panel.
    /// </summary>
    private bool isClickPanel;
    public bool IsRolePanel = true;
    public GameObject RoleItemBg;
    public GameObject SoulItemBg;
    /// <summary>
    /// Badge items created by CreateStat; loadStat destroys and rebuilds them, and Stat_Click
    /// searches them by ButtonId to place the explanation panel.
    /// </summary>
    private List<AttributeStatItem> statArr = new List<AttributeStatItem>();
    /// <summary>
    /// Overwritten in Start with DisplayMap.mAnimLoader, which loads both the wing and the mount
    /// animations.
    /// </summary>
    public NetLoaderAnimation mLoader;
    private DisplayAnim WingAnim;
    /// <summary>
    /// Maps an equipment position to the UITexture showing that item; cleared in SetDate and read
    /// by ShowPanel for tip placement and by Update_PropertyIcon for late texture loads.
    /// </summary>
    private Dictionary<int, UITexture> ItemArr = new Dictionary<int, UITexture>();
    /// <summary>
    /// Items that were given an icon in SetDate; ShowPanel and Update_PropertyIcon scan it by
    /// mPosition.
    /// </summary>
    private List<InterItem> ItemItArr = new List<InterItem>();
    /// <summary>
    /// Enhancement level per equipment position, rebuilt from the equip-window data on each
    /// Intensify call.
    /// </summary>
    private Dictionary<int, int> IntensifyData = new Dictionary<int, int>();
    /// <summary>
    /// LoadWing lets drawWing run; ReLoadWing asks it to fetch a new animation when WingIconID
    /// changes; WingmFrame cycles 1 to 14.
    /// </summary>
    private bool LoadWing = false;
    private bool ReLoadWing = false;
    private int WingmFrame = 1;
    private int WingIconID = 0;
    /// <summary>
    /// Sp_time is accumulated elapsed time and mTick the time of the next wing step; mGap is the
    /// step length, 0.06 s on the role and soul tabs and 0.4 s on the mount tab.
    /// </summary>
    private float Sp_time = 0.0f;
    private float mGap = 0.06f;
    private float mTick = 0.0f;
    /// <summary>
    /// Extension for the small icon images under "data/i/"; the large figure images use ".png"
    /// under "data/in/".
    /// </summary>
    private string ImageFormat = ".jpg";
    /// <summary>
    /// Guard so AddEquipButton fills EquipItem only once, although both Start and SetDate call it.
    /// </summary>
    private bool AddButton = false;
    /// <summary>
    /// Snapshot of the target built on the first SetDate that finds the target; later SetDate calls
    /// reuse it instead of re-reading mMiniGhosts.
    /// </summary>
    private InterGhost interGhost;
    /// <summary>
    /// Equip-window entries for the target keyed by mPosition, copied once by Intensify and reused
    /// afterwards.
    /// </summary>
    private Dictionary<int, InterEquipWindow> interEquipWindow;

    // 坐骑相关
    public GameObject mRolePanel;
    public GameObject mMountPanel;
    public GameObject mFaBaoPanel;
    public UISprite mMountTitle;
    public UISprite mMountPhase;
    /// <summary>
    /// The number of star sprites here is the largest star count SelectStarLevel can show.
    /// </summary>
    public List<UISprite> mMountStar = new List<UISprite>();
    public tk2dSprite mMountTK2DSprite;
    public UILabel mNowLife;
    public UILabel mNowDC;
    public UILabel mNowAC;
    public UILabel mNowMC;
    public UILabel mNowPower;
    public OtherPlayerMountEquip mEquip_Saddle;
    public OtherPlayerMountEquip mEquip_Helmet;
    public OtherPlayerMountEquip mEquip_Hoof;
    public OtherPlayerMountEquip mEquip_Pendant;
    /// <summary>
    /// Resource id in the "mount/" animation path, taken from InterMountDef.mResource_id by
    /// SetectMount.
    /// </summary>
    private int mMountID = 1;
    private int mMountFrame = 1;
    /// <summary>
    /// Seconds between mount frames; drawMount steps mMountTick by this amount.
    /// </summary>
    private float mMountGap = 0.4f;
    /// <summary>
    /// Accumulates time so the loading spinner turns in steps of 25 degrees, one step per 0.04 s or
    /// more.
    /// </summary>
    private float mLoadingTime = 0f;
    /// <summary>
    /// True from a mount reload request until the animation collection is available; Update shows
    /// and spins mTargetMountLoading while it is set.
    /// </summary>
    private bool mMountLoading = false;
    private DisplayAnim mMountAnim;
    /// <summary>
    /// mLoadMount gates drawMount entirely, and mReLoadMount asks it to swap in the placeholder and
    /// request a new animation.
    /// </summary>
    private bool mLoadMount = false;
    private bool mReLoadMount = false;
    private float mMountSp_time = 0.0f;
    private float mMountTick = 0.0f;
    public Transform mTargetMountLoading;
    /// <summary>
    /// Placeholder sprite collection shown while a mount animation loads; drawMount does nothing
    /// while it is null.
    /// </summary>
    private tk2dSpriteCollectionData tk2dSpriteDefault;

    // 法宝相关
    public UISprite mFaBaoTitle;
    public UISprite mFaBaoSprite;
    /// <summary>
    /// FaBaoInit writes up to three of these digit sprites, indexes 0 to 2, and the grid lays out
    /// the active ones.
    /// </summary>
    public List<UISprite> mFaBaoLevel = new List<UISprite>();
    public UIGrid mFaBaoLevelGril;
    public UILabel mFaBaoPower;
    public UILabel mFaBaoHP;
    public UILabel mFaBaoAC;
    public UILabel mFaBaoMAC;
    public UILabel mFaBaoDC;
    public UILabel mFaBaoMC;
    public UILabel mFaBaoSC;

    void Start()
    {
        // Caches the transform once so later access avoids the component lookup.
        myTransform = transform;
        AddEquipButton();
        mLoader = DisplayMap.mAnimLoader;
        // The wing sprite gets a BoxCollider 2.2 by 1 around its centre, which Unity raycast-based
        // input needs to hit it.
        BoxCollider bc = Wing.gameObject.AddComponent<BoxCollider>();
        bc.center = Vector3.zero;
        bc.size = new Vector3(2.2f, 1f, 0f);

        // Sets a reload request in advance; drawMount still does nothing until SetectMount sets
        // mLoadMount.
        mReLoadMount = true;
        // If DisplayMap.GameItem is null here, drawMount returns early on every frame.
        tk2dSpriteDefault = DisplayMap.GameItem;
    }
    void Update()
    {
        // Two-release close: while the popup is visible, the first mouse release only arms
        // ShowPanelOver, and a later release calls ShowPanelHander, which may hide it.
        if (ShowPanelObj.gameObject.activeSelf)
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
        // Same two-release pattern for the badge explanation panel; Stat_Click clears
        // ShowPanelOver2 when it opens the panel, so the release of that click only arms it.
        if (StatExPanel.activeSelf)
        {
            if (Input.GetMouseButtonUp(0) && ShowPanelOver2)
            {
                StatExPanel.SetActive(false);
                ShowPanelOver2 = false;
            }
            else if (!ShowPanelOver2)
            {
                ShowPanelOver2 = Input.GetMouseButtonUp(0) ? true : false;
            }
        }
        // Both draw methods run every frame and return early when their gates are off.
        drawWing();
        drawMount();

        // At 60 frames per second each frame adds about 0.0167 s, so the spinner turns 25 degrees
        // on every third frame, once 0.05 s has built up.
        if (mMountLoading)
        {
            mLoadingTime += Time.deltaTime;
            if (mLoadingTime >= 0.04f)
            {
                if (!mTargetMountLoading.gameObject.activeSelf)
                {
                    mTargetMountLoading.gameObject.SetActive(true);
                }

                mLoadingTime = 0f;
                mTargetMountLoading.Rotate(new Vector3(0f, 0f, 25f));
            }
        }
        else
        {
            // Spinner is hidden as soon as drawMount clears mMountLoading.
            if (mTargetMountLoading.gameObject.activeSelf)
            {
                mTargetMountLoading.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 添加装备图标
    /// </summary>
    private void AddEquipButton()
    {
        // EquipItem holds only the small slot buttons; the large Clothing, Weapon and Hat figure
        // parts are handled separately in SetDate.
        if (AddButton)
            return;
        EquipItem.Add(LeftEarring);
        EquipItem.Add(LeftGem);
        EquipItem.Add(LeftGloves);
        EquipItem.Add(RightEarring);
        EquipItem.Add(RightGem);
        EquipItem.Add(RightGloves);
        EquipItem.Add(Medal);
        EquipItem.Add(Necklace);
        EquipItem.Add(Shoes);
        EquipItem.Add(Waistband);
        EquipItem.Add(ClothingIcon);
        EquipItem.Add(WeaponIcon);
        EquipItem.Add(HatIcon);
        EquipItem.Add(WingIcon);
        AddButton = true;
    }
    /// <summary>
    /// 绘制翅膀
    /// </summary>
    void drawWing()
    {
        // Runs when a wing was found by SetDate or while the mount tab is open.
        if (!LoadWing && !mMountPanel.activeSelf)
            return;
        // Fixed-step catch-up: with mGap 0.06, Sp_time 0.15 and mTick 0, the loop runs at ticks 0,
        // 0.06 and 0.12, so the frame advances three times and mTick ends at 0.18.
        Sp_time += Time.deltaTime;
        while (mTick < Sp_time)
        {
            // Ticks are still consumed while the role panel is hidden, so the wing does not jump
            // ahead when it reappears.
            if (mRolePanel.activeSelf)
            {
                if (ReLoadWing)
                {
                    string animname = "in/" + WingIconID.ToString();
                    // The flag is cleared before the request, so one animation is requested per
                    // change of WingIconID.
                    ReLoadWing = false;
                    WingAnim = mLoader.LoadAnim(animname, false);
                }
                if (WingAnim != null)
                {
                    // GetGameObject gives null until the collection is loaded; the sprite keeps
                    // its previous frame until then.
                    tk2dSpriteCollectionData Resource = WingAnim.GetGameObject();
                    if (Resource != null)
                    {
                        // Reassigns the collection only when it differs, avoiding a rebuild on
                        // every step.
                        if (Wing.Collection != Resource)
                        {
                            Wing.Collection = Resource;
                        }
                        // Frames are named "1" to "14"; after "14" the counter wraps back to 1.
                        Wing.SetSprite(WingmFrame.ToString());
                        WingmFrame++;
                        if (WingmFrame > 14)
                            WingmFrame = 1;
                    }
                }
            }
            mTick += mGap;
        }
    }
    /// <summary>
    /// 装备图标详细
    /// </summary>
    void ShowPanelHander()
    {
        // A release that landed on the popup (isClickPanel set) is consumed and keeps it open; any
        // other release hides it and disarms ShowPanelOver.
        if (!isClickPanel)
        {
            ShowPanelObj.SetPanelAlpha(false);
            ShowPanelObj.gameObject.SetActive(false);
            ShowPanelOver = false;
        }
        else
        {
            isClickPanel = false;
        }
    }
    /// <summary>
    /// Marks the current click as inside the detail popup so the next ShowPanelHander call keeps it
    /// visible.
    /// </summary>
    void showPanel_Click()
    {
        isClickPanel = true;
    }
    /// <summary>
    /// 装备图标的显示
    /// </summary>
    public void Update_PropertyIcon(string url)
    {
        // Given the path of image data that has become available, rebuilds for each shown item the
        // path SetDate would have requested and reapplies the texture where it matches.
        Texture2D icontexture = new Texture2D(4, 4, Global.TextureFormatMode, false);
        byte[] bydata;
        string itempath;
        string holdpath;
        bool IsColorEquip = false;
        // Item positions of the four mount equipment slots, in saddle, helmet, hoof, pendant order
        // as the switch below assigns them.
        int[] equipposition = new int[] { PositionDefine.EquipPosition_qilonghuo, PositionDefine.EquipPosition_qilongjin, PositionDefine.EquipPosition_qilongchi, PositionDefine.EquipPosition_qilou };
        for (int i = 0; i < ItemItArr.Count; i++)
        {
            IsColorEquip = false;
            // Icon path from the item description's mIconID converted by ToolsID2String.tran;
            // every shown item's mTypeID is expected in mItemDesp2.
            itempath = ToolsID2String.tran(Global.mInterClient.mItemDesp2[ItemItArr[i].mTypeID].mIconID);
            holdpath = "data/i/" + itempath + ImageFormat;

            // Figure parts (weapon, clothing, hat and their skin variants) compare against the
            // large "data/in/" image instead of the small icon.
            if (ItemItArr[i].mPosition == PositionDefine.EquipPosition_Weapon ||
                ItemItArr[i].mPosition == PositionDefine.EquipPosition_Clothing ||
                ItemItArr[i].mPosition == PositionDefine.EquipPosition_Hat ||
                ItemItArr[i].mPosition == PositionDefine.EquipPosition_SkinWeapon2 ||
                ItemItArr[i].mPosition == PositionDefine.EquipPosition_SkinClothing2 ||
                ItemItArr[i].mPosition == PositionDefine.EquipPosition_SkinHat3)
            {
                // For the three non-skin figure parts, the small slot icon is reloaded on every
                // call whatever the url, then shown at 90 by 90.
                if (ItemItArr[i].mPosition == PositionDefine.EquipPosition_Weapon ||
                    ItemItArr[i].mPosition == PositionDefine.EquipPosition_Clothing ||
                    ItemItArr[i].mPosition == PositionDefine.EquipPosition_Hat)
                {
                    UITexture Newui = new UITexture();
                    switch (ItemItArr[i].mPosition)
                    {
                        case PositionDefine.EquipPosition_Weapon:
                            Newui = WeaponIcon.gameObject.GetComponent<UITexture>();
                            break;
                        case PositionDefine.EquipPosition_Clothing:
                            Newui = ClothingIcon.gameObject.GetComponent<UITexture>();
                            break;
                        case PositionDefine.EquipPosition_Hat:
                            Newui = HatIcon.gameObject.GetComponent<UITexture>();
                            break;
                    }
                    bydata = Global.netload.LoadData(holdpath, 3842);
                    if (bydata != null)
                    {
                        icontexture = Global.byte2texture(bydata);
                        if (icontexture != null)
                        {
                            Material uimat = new Material(Item_Shader);
                            uimat.mainTexture = icontexture;
                            Newui.material = uimat;
                            Newui.gameObject.transform.localScale = new Vector3(90, 90, 1);
                            icontexture = null;
                        }
                    }
                }
                // From here holdpath is the figure image path, so the url test below matches only
                // when the figure image is what arrived.
                holdpath = "data/in/" + itempath + ".png";
                IsColorEquip = true;
            }

            // Applies only when the arrived path is this item's and SetDate registered a texture
            // for its position.
            if (holdpath == url && ItemArr.ContainsKey(ItemItArr[i].mPosition))
            {
                bydata = Global.netload.LoadData(holdpath, 3842);
                if (bydata != null)
                {
                    icontexture = Global.byte2texture(bydata);
                    if (icontexture != null)
                    {
                        Material uimat = new Material(Item_Shader);
                        uimat.mainTexture = icontexture;
                        ItemArr[ItemItArr[i].mPosition].material = uimat;
                        if (IsColorEquip)
                        {
                            // Figure parts are sized to the image's own pixel dimensions, then
                            // RoleCWHPos re-anchors clothing, weapon and hat.
                            ItemArr[ItemItArr[i].mPosition].gameObject.transform.localScale = new Vector3(icontexture.width, icontexture.height, 1);
                            RoleCWHPos();
                        }
                        icontexture = null;
                    }
                }
            }
        }
        //骑宠图
        for (int j = 0; j < equipposition.Length; j++)
        {
            if (!interGhost.mInfoItems.ContainsKey(equipposition[j]))
            {
                continue;
            }
            InterItem interitem = (InterItem)interGhost.mInfoItems[equipposition[j]];
            // ".jpg" is written literally here rather than read from ImageFormat.
            holdpath = "data/i/" + ToolsID2String.tran(interitem.mIconID) + ".jpg";
            if (holdpath == url)
            {
                bydata = Global.netload.LoadData(holdpath, 3842);
                if (bydata != null)
                {
                    icontexture = Global.byte2texture(bydata);
                    if (icontexture != null)
                    {
                        Material uimat = new Material(Item_Shader);
                        uimat.mainTexture = icontexture;
                        switch (equipposition[j])
                        {
                            case PositionDefine.EquipPosition_qilonghuo:
                                mEquip_Saddle.mIcon.material = uimat;
                                break;
                            case PositionDefine.EquipPosition_qilongjin:
                                mEquip_Helmet.mIcon.material = uimat;
                                break;
                            case PositionDefine.EquipPosition_qilongchi:
                                mEquip_Hoof.mIcon.material = uimat;
                                break;
                            case PositionDefine.EquipPosition_qilou:
                                mEquip_Pendant.mIcon.material = uimat;
                                break;
                        }
                        icontexture = null;
                    }
                }
                // Stops after the first mount slot whose path matches the url.
                break;
            }
        }
    }

    /// <summary>
    /// 显示玩家属性信息
    /// </summary>
    public void SetDate()
    {
        // Nothing is shown until the client's map and its ghost table exist.
        if (Global.mInterClient.mMap == null || Global.mInterClient.mMap.mMiniGhosts == null)
            return;
        AddEquipButton();
        // Unknown target: shows the default male figure at 101 by 198, plus the three figure parts
        // on the role tab, and returns without changing labels or icons.
        if (!Global.mInterClient.mMap.mMiniGhosts.ContainsKey(TargetID))
        {
            Clothing.gameObject.GetComponent<UITexture>().material.mainTexture = Clothing_Man;
            Clothing.transform.localScale = new Vector3(101, 198, 1);
            if(IsRolePanel)
            {
                Clothing.gameObject.SetActive(true);
                Weapon.gameObject.SetActive(true);
                Hat.gameObject.SetActive(true);
            }
            return;
        }

        // Scalar fields are copied; mInfoMounts is assigned by reference; items are re-keyed by
        // mPosition, so the source items need distinct positions because Dictionary.Add throws on
        // a repeat.
        if (interGhost == null)
        {
            interGhost = new InterGhost();
            interGhost.mLevel = Global.mInterClient.mMap.mMiniGhosts[TargetID].mLevel;
            interGhost.mRebornLevel = Global.mInterClient.mMap.mMiniGhosts[TargetID].mRebornLevel;
            interGhost.mName = Global.mInterClient.mMap.mMiniGhosts[TargetID].mName;
            interGhost.yuanshenlevel = Global.mInterClient.mMap.mMiniGhosts[TargetID].yuanshenlevel;
            interGhost.mAllce = Global.mInterClient.mMap.mMiniGhosts[TargetID].mAllce;
            interGhost.mGhostJob = Global.mInterClient.mMap.mMiniGhosts[TargetID].mGhostJob;
            interGhost.mInfoMounts = Global.mInterClient.mMap.mMiniGhosts[TargetID].mInfoMounts;
            interGhost.mGhostGender = Global.mInterClient.mMap.mMiniGhosts[TargetID].mGhostGender;
            foreach (var item in Global.mInterClient.mMap.mMiniGhosts[TargetID].mInfoItems.Values)
            {
                InterItem inter = (InterItem)item;
                interGhost.mInfoItems.Add(inter.mPosition, inter);
            }
        }

        // The talisman tab button appears only when the Tally slot holds an item; FaBaoInit(null)
        // hides it.
        if (interGhost.mInfoItems.ContainsKey(PositionDefine.EquipPosition_Tally))
            FaBaoInit((InterItem)interGhost.mInfoItems[PositionDefine.EquipPosition_Tally]);
        else
            FaBaoInit(null);

        Texture2D icontexture;
		byte[] bydata;
        string itempath;
        string holdpath;
        bool IsHave = false;
        bool IsColorEquip = false;
        UITexture icon = null;
        AttributeButton butIcon = new AttributeButton();
        // Cleared so only items matched in this pass are registered for ShowPanel and
        // Update_PropertyIcon.
        ItemArr.Clear();
        for (int i = 0; i < EquipItem.Count;i++)
        {
            EquipItem[i]._UiMsgReceive = _UiMsgReceive;
            EquipItem[i].OpenEffect = false;
            EquipItem[i].ItemEffect.gameObject.SetActive(false);
            EquipItem[i].gameObject.SetActive(false);
            EquipItem[i].buttonPos = 0;
            EquipItem[i].BuiTexture.material = null;
            EquipItem[i].StartLoading = false;
            EquipItem[i].Loading.SetActive(false);
            EquipItem[i].Init();
        }
        // Wing stays hidden unless the loop finds a wing item on the role tab.
        Wing.gameObject.SetActive(false);
        if (interGhost.mGhostGender == 201)
        {
            Clothing.BuiTexture.material.mainTexture = Clothing_Woman;
        }
        else
        {
            Clothing.BuiTexture.material.mainTexture = Clothing_Man;
        }
        // Default figure size; a loaded clothing image later rescales the same texture to its
        // pixel size.
        Clothing.transform.localScale = new Vector3(101, 198, 1);
        Weapon.gameObject.SetActive(false);
        Hat.gameObject.SetActive(false);
        // Level and reborn labels are written only for values above 0, otherwise they keep earlier
        // text; level 45 reads "45L".
        if (interGhost.mLevel > 0)
        {
            Label_Level.text = "" + interGhost.mLevel + "L";
        }
        if (interGhost.mRebornLevel > 0)
        {
            Label_Rebornlevel.text = "[" + interGhost.mRebornLevel + "转]";
        }
        Label_Name.text = interGhost.mName;
        Label_Power.text = interGhost.mAllce.ToString();
        // Guild name is always blanked here.
        Label_GuildName.text = string.Empty;
        //元身
        if (interGhost.yuanshenlevel > 0)
        {
            // Capped at 14; 13 and 14 have no case, so they fall to "default" while the label
            // still shows the number.
            int level = interGhost.yuanshenlevel;
            level = level > 14 ? 14 : level;
            Label_RoleYuanShen.text = level.ToString();
            // Levels 1 to 12 use the sprite named by the level with a band-specific scale, e.g.
            // level 6 gets 200.2 by 32.2.
            switch (level)
            {
                case 1:
				case 2:
				Sprite_YuanShenLevel.spriteName = level.ToString();
				Sprite_YuanShenLevel.transform.localScale = new Vector3(161, 28, 0);
				break;
                case 3:
				case 4:
				Sprite_YuanShenLevel.spriteName = level.ToString();
				Sprite_YuanShenLevel.transform.localScale = new Vector3(161, 28, 0);
				break;
                case 5:
                case 6:
				Sprite_YuanShenLevel.spriteName = level.ToString();
				Sprite_YuanShenLevel.transform.localScale = new Vector3(200.2f, 32.2f, 0);
				break;
                case 7:
                case 8:
                case 9:
                case 10:
				Sprite_YuanShenLevel.spriteName = level.ToString();
				Sprite_YuanShenLevel.transform.localScale = new Vector3(193.2f, 26.6f, 0);
				break;
                case 11:
                case 12:
				Sprite_YuanShenLevel.spriteName = level.ToString();
				Sprite_YuanShenLevel.transform.localScale = new Vector3(225.4f, 28.0f, 0);
				break;
                default:
				Sprite_YuanShenLevel.spriteName = "default";
				break;
            }
        }
        else
        {
            Sprite_YuanShenLevel.spriteName = "default";
            Label_RoleYuanShen.text = "0";
        }
        //等级前图职业
        switch (interGhost.mGhostJob)
        {
            case 100:
                mJob.spriteName = "zhanshi";
                break;
            case 101:
                mJob.spriteName = "fashi";
                break;
            case 102:
                mJob.spriteName = "daoshi";
                break;
        }
        // Badges are rebuilt from the live ghost entry, not from the snapshot.
        loadStat();
        //显示装备
		foreach (var item in interGhost.mInfoItems.Values)
        {
            InterItem interitem = (InterItem)item;
            IsHave = false;
            IsColorEquip = false;
            if (IsRolePanel)
            {
                switch (interitem.mPosition)
                {
                    // A wing also triggers a new animation request when its icon id differs from
                    // the one loaded last.
                    case PositionDefine.EquipPosition_Wing:
                        IsHave = true;
                        icon = WingIcon.BuiTexture;
                        WingIcon.buttonPos = interitem.mPosition;
                        LoadWing = true;
                        if (WingIconID != Global.mInterClient.mItemDesp2[interitem.mTypeID].mIconID)
                        {
                            ReLoadWing = true;
                            WingIconID = Global.mInterClient.mItemDesp2[interitem.mTypeID].mIconID;
                        }
                        Wing.gameObject.SetActive(true);
                        WingIcon.gameObject.SetActive(true);
                        ItemItArr.Add(interitem);
                        ItemArr[interitem.mPosition] = icon;
                        WingButton.buttonPos = interitem.mPosition;
                        butIcon = WingIcon;
                        break;
                    // Figure parts: icon is the large body texture and the slot button gets the
                    // small image through the IsColorEquip branch below.
                    case PositionDefine.EquipPosition_Weapon:
                        IsColorEquip = true;
                        IsHave = true;
                        icon = Weapon.gameObject.GetComponent<UITexture>();
                        Weapon.buttonPos = interitem.mPosition;
                        WeaponIcon.buttonPos = interitem.mPosition;
                        butIcon = WeaponIcon;
                        break;
                    case PositionDefine.EquipPosition_Clothing:
                        IsColorEquip = true;
                        IsHave = true;
                        icon = Clothing.gameObject.GetComponent<UITexture>();
                        Clothing.buttonPos = interitem.mPosition;
                        ClothingIcon.buttonPos = interitem.mPosition;
                        butIcon = ClothingIcon;
                        break;
                    case PositionDefine.EquipPosition_Hat:
                        IsColorEquip = true;
                        IsHave = true;
                        icon = Hat.gameObject.GetComponent<UITexture>();
                        Hat.buttonPos = interitem.mPosition;
                        HatIcon.buttonPos = interitem.mPosition;
                        butIcon = HatIcon;
                        break;
                    case PositionDefine.EquipPosition_Earring_L:
                        IsHave = true;
                        icon = LeftEarring.BuiTexture;
                        LeftEarring.buttonPos = interitem.mPosition;
                        butIcon = LeftEarring;
                        break;
                    case PositionDefine.EquipPosition_Earring_R:
                        IsHave = true;
                        icon = RightEarring.BuiTexture;
                        RightEarring.buttonPos = interitem.mPosition;
                        butIcon = RightEarring;
                        break;
                    case PositionDefine.EquipPosition_Glove_L:
                        IsHave = true;
                        icon = LeftGloves.BuiTexture;
                        LeftGloves.buttonPos = interitem.mPosition;
                        butIcon = LeftGloves;
                        break;
                    case PositionDefine.EquipPosition_Glove_R:
                        IsHave = true;
                        icon = RightGloves.BuiTexture;
                        RightGloves.buttonPos = interitem.mPosition;
                        butIcon = RightGloves;
                        break;
                    case PositionDefine.EquipPosition_Necklace:
                        IsHave = true;
                        icon = Necklace.BuiTexture;
                        Necklace.buttonPos = interitem.mPosition;
                        butIcon = Necklace;
                        break;
                    case PositionDefine.EquipPosition_Mecial:
                        IsHave = true;
                        icon = Medal.BuiTexture;
                        Medal.buttonPos = interitem.mPosition;
                        butIcon = Medal;
                        break;
                    case PositionDefine.EquipPosition_Belt:
                        IsHave = true;
                        icon = Waistband.BuiTexture;
                        Waistband.buttonPos = interitem.mPosition;
                        butIcon = Waistband;
                        break;
                    case PositionDefine.EquipPosition_Shoes:
                        IsHave = true;
                        icon = Shoes.BuiTexture;
                        Shoes.buttonPos = interitem.mPosition;
                        butIcon = Shoes;
                        break;
                    case PositionDefine.EquipPosition_Holystone_L:
                        IsHave = true;
                        icon = LeftGem.BuiTexture;
                        LeftGem.buttonPos = interitem.mPosition;
                        butIcon = LeftGem;
                        break;
                    case PositionDefine.EquipPosition_Holystone_R:
                        IsHave = true;
                        icon = RightGem.BuiTexture;
                        RightGem.buttonPos = interitem.mPosition;
                        butIcon = RightGem;
                        break;
                }
            }
            else
            {
                // On the soul tab every enhancement label is blanked on each iteration; skin
                // figure parts are not flagged IsColorEquip, so their figure texture gets the
                // small image at 90 by 90.
                Label_Wing.text = string.Empty;
                Label_Weapon.text = string.Empty;
                Label_Clothing.text = string.Empty;
                Label_Hat.text = string.Empty;

                Label_LeftEarring.text = string.Empty;
                Label_RightEarring.text = string.Empty;
                Label_LeftGloves.text = string.Empty;
                Label_RightGloves.text = string.Empty;
                Label_Necklace.text = string.Empty;
                Label_Medal.text = string.Empty;
                Label_Waistband.text = string.Empty;
                Label_Shoes.text = string.Empty;
                Label_RightGem.text = string.Empty;
                switch (interitem.mPosition)
                {
                    case PositionDefine.EquipPosition_SkinWeapon2:
                        IsHave = true;
                        icon = Weapon.gameObject.GetComponent<UITexture>();
                        Weapon.buttonPos = interitem.mPosition;
                        WeaponIcon.buttonPos = interitem.mPosition;
                        butIcon = WeaponIcon;
                        break;
                    case PositionDefine.EquipPosition_SkinClothing2:
                        IsHave = true;
                        icon = Clothing.gameObject.GetComponent<UITexture>();
                        Clothing.buttonPos = interitem.mPosition;
                        ClothingIcon.buttonPos = interitem.mPosition;
                        butIcon = ClothingIcon;
                        break;
                    case PositionDefine.EquipPosition_SkinHat3:
                        IsHave = true;
                        icon = Hat.gameObject.GetComponent<UITexture>();
                        Hat.buttonPos = interitem.mPosition;
                        HatIcon.buttonPos = interitem.mPosition;
                        butIcon = HatIcon;
                        break;
                    case PositionDefine.EquipPosition_SkinEarring_L:
                        IsHave = true;
                        icon = LeftEarring.BuiTexture;
                        LeftEarring.buttonPos = interitem.mPosition;
                        butIcon = LeftEarring;
                        break;
                    case PositionDefine.EquipPosition_SkinEarring_R:
                        IsHave = true;
                        icon = RightEarring.BuiTexture;
                        RightEarring.buttonPos = interitem.mPosition;
                        butIcon = RightEarring;
                        break;
                    case PositionDefine.EquipPosition_Skinglove_L:
                        IsHave = true;
                        icon = LeftGloves.BuiTexture;
                        LeftGloves.buttonPos = interitem.mPosition;
                        butIcon = LeftGloves;
                        break;
                    case PositionDefine.EquipPosition_Skinglove_R:
                        IsHave = true;
                        icon = RightGloves.BuiTexture;
                        RightGloves.buttonPos = interitem.mPosition;
                        butIcon = RightGloves;
                        break;
                    case PositionDefine.EquipPosition_SkinNecklace:
                        IsHave = true;
                        icon = Necklace.BuiTexture;
                        Necklace.buttonPos = interitem.mPosition;
                        butIcon = Necklace;
                        break;
                    case PositionDefine.EquipPosition_SkinBelt:
                        IsHave = true;
                        icon = Waistband.BuiTexture;
                        Waistband.buttonPos = interitem.mPosition;
                        butIcon = Waistband;
                        break;
                    case PositionDefine.EquipPosition_SkinShoes:
                        IsHave = true;
                        icon = Shoes.BuiTexture;
                        Shoes.buttonPos = interitem.mPosition;
                        butIcon = Shoes;
                        break;
                    case PositionDefine.EquipPosition_SkinHolystone_L:
                        IsHave = true;
                        icon = LeftGem.BuiTexture;
                        LeftGem.buttonPos = interitem.mPosition;
                        butIcon = LeftGem;
                        break;
                }
            }
            // Only items matched to a slot above reach the image load and registration.
            if (IsHave)
            {
                // Locks the shared description table, as RoleCWHPos and SetectMount also do with
                // client tables.
                lock (Global.mInterClient.mItemDesp2)
                {
                    itempath = ToolsID2String.tran(Global.mInterClient.mItemDesp2[interitem.mTypeID].mIconID);
                    holdpath = "data/i/" + itempath + ImageFormat;
                    butIcon.OpenEffect = true;
                    butIcon.StartLoading = true;
                    // Random.Range with int bounds excludes the maximum, so mEffectID is 0 to 3.
                    butIcon.mEffectID = UnityEngine.Random.Range(0, 4);
                    // Qualities 1 to 5 give a colour key when the matching DisplayMap flag is on,
                    // or an empty key when it is off; any other quality turns the effect off.
                    switch (Global.mInterClient.mItemDesp2[interitem.mTypeID].mQuality)
                    {
                        case 1:
                            if (DisplayMap.mBlueEffectFlag)
                            {
                                butIcon.EffectColor = "蓝";
                            }
                            else
                            {
                                butIcon.EffectColor = string.Empty;
                            }
                            break;
                        case 2:
                            if (DisplayMap.mPurpleEffectFlag)
                            {
                                butIcon.EffectColor = "紫";
                            }
                            else
                            {
                                butIcon.EffectColor = string.Empty;
                            }
                            break;
                        case 3:
                            if (DisplayMap.mGoldenEffectFlag)
                            {
                                butIcon.EffectColor = "金";
                            }
                            else
                            {
                                butIcon.EffectColor = string.Empty;
                            }
                            break;
                        case 4:
                            if (DisplayMap.mOrangeEffectFlag)
                            {
                                butIcon.EffectColor = "橙";
                            }
                            else
                            {
                                butIcon.EffectColor = string.Empty;
                            }
                            break;
                        case 5:
                            if (DisplayMap.mRedEffectFlag)
                            {
                                butIcon.EffectColor = "红";
                            }
                            else
                            {
                                butIcon.EffectColor = string.Empty;
                            }
                            break;
                        default:
                            butIcon.OpenEffect = false;
                            break;
                    }
                }
                // Figure parts load twice: first the small "data/i/" image into the slot button,
                // then holdpath is switched to the "data/in/" image for the body texture.
                if (IsColorEquip)
                {
                    UITexture tempIcon = new UITexture();
                    switch (interitem.mPosition)
                    {
                        case PositionDefine.EquipPosition_Weapon:
                            tempIcon = WeaponIcon.BuiTexture;
                            break;
                        case PositionDefine.EquipPosition_Clothing:
                            tempIcon = ClothingIcon.BuiTexture;
                            break;
                        case PositionDefine.EquipPosition_Hat:
                            tempIcon = HatIcon.BuiTexture;
                            break;
                    }

                    bydata = Global.netload.LoadData(holdpath, 3842);
                    if (bydata != null)
                    {
                        icontexture = Global.byte2texture(bydata);
                        if (icontexture != null)
                        {
                            Material uimat = new Material(Item_Shader);
                            uimat.mainTexture = icontexture;
                            tempIcon.material = uimat;
                            tempIcon.gameObject.transform.localScale = new Vector3(90,90,1);
                            icontexture = null;
                        }
                    }
                    tempIcon.gameObject.SetActive(true);
                    holdpath = "data/in/" + itempath + ".png";
                }
				// LoadData may give null; the material then stays empty, and Update_PropertyIcon
				// can apply it when called with this path.
				bydata = Global.netload.LoadData(holdpath, 3842);
				if (bydata != null)
                {
                    icontexture = Global.byte2texture(bydata);
                    if (icontexture != null)
                    {
                        Material uimat = new Material(Item_Shader);
                        uimat.mainTexture = icontexture;
                        icon.material = uimat;
                        // Figure images keep their pixel size so the coordinate offsets in
                        // RoleCWHPos line up; slot icons are fixed at 90 by 90.
                        if (IsColorEquip)
                        {
                            icon.transform.localScale = new Vector3(icontexture.width, icontexture.height, 1);
                        }
                        else
                        {
                            icon.transform.localScale = new Vector3(90,90,1);
                        }
                        icontexture = null;
                    }
                }
                icon.gameObject.SetActive(true);
                // Re-anchors clothing, weapon and hat after each item, so their positions follow
                // the latest loaded sizes.
                RoleCWHPos();
                ItemItArr.Add(interitem);
                ItemArr[interitem.mPosition] = icon;
            }
        }
        // Enhancement labels are shown only on the role tab.
        if (IsRolePanel)
        {
            Intensify();
        }
        //骑宠
        if (interGhost.mLevel >= 39 && interGhost.mInfoMounts != null)
        {
            mMountButton.SetActive(true);
            SetectMount();
        }
        else
        {
            mMountButton.SetActive(false);
        }
    }
    /// <summary>
    /// 显示骑宠数据
    /// </summary>
    private void SetectMount()
    {
        // A mount type missing from mMountDesp returns early with all mount fields unchanged,
        // although SetDate has already shown the mount button.
        InterMount interMount = interGhost.mInfoMounts;
        InterMountDef interMountDef;
        lock (Global.mInterClient.mMountDesp)
        {
            if (Global.mInterClient.mMountDesp.ContainsKey(interMount.mTypeId))
            {
                interMountDef = Global.mInterClient.mMountDesp[interMount.mTypeId];
            }
            else
            {
                return;
            }
        }

        // These flags make drawMount put up the placeholder and request "mount/" followed by
        // mMountID on its next step.
        mLoadMount = true;
        mReLoadMount = true;
        mMountID = interMountDef.mResource_id;
        SetectMountParam(interMountDef, interMount);
        SelectMountPhase(interMountDef);
        SelectStarLevel(interMountDef);
        SelectMountTitle(interMountDef);
        SelectMountEquip();
    }
    /// <summary>
    /// 骑宠参数
    /// </summary>
    private void SetectMountParam(InterMountDef interMountDef, InterMount interMount)
    {
        // The four mount equipment slots whose combat power is summed at the end.
        int[] equipmentQuare = new int[] { 
            PositionDefine.EquipPosition_qilonghuo,
            PositionDefine.EquipPosition_qilongjin,
            PositionDefine.EquipPosition_qilongchi,
            PositionDefine.EquipPosition_qilou };

        // 生命值
        if (interGhost.mInfoItems.ContainsKey(PositionDefine.EquipPosition_qilonghuo))
        {
            InterItem interitem = (InterItem)interGhost.mInfoItems[PositionDefine.EquipPosition_qilonghuo];
            InterItemDef interitemdef = Global.mInterClient.mItemDesp2[interitem.mTypeID];
            // Life is base plus instance bonus plus the saddle item's own bonus and its
            // definition's mMaxHp; e.g. 100 + 20 + 5 + 30 shows 155.
            mNowLife.text = (interMountDef.mAdd_hp + interMount.mAdd_hp + interitem.mAddHp + interitemdef.mMaxHp).ToString();
        }
        else
        {
            mNowLife.text = (interMountDef.mAdd_hp + interMount.mAdd_hp).ToString();
        }

        // 物理防御力
        if (interGhost.mInfoItems.ContainsKey(PositionDefine.EquipPosition_qilongchi))
        {
            InterItem interitem = (InterItem)interGhost.mInfoItems[PositionDefine.EquipPosition_qilongchi];
            InterItemDef interitemdef = Global.mInterClient.mItemDesp2[interitem.mTypeID];
            // mNowDC shows a min - max range built from the ac and acmax fields, with the
            // hoof-slot item's values added when present.
            mNowDC.text = (interMountDef.mAdd_ac + interMount.mAdd_ac + interitem.mAddAC + interitemdef.mAC) + " - " + (interMountDef.mAdd_acmax + interMount.mAdd_acmax + interitem.mAddACMax + interitemdef.mACMax);
        }
        else
        {
            mNowDC.text = (interMountDef.mAdd_ac + interMount.mAdd_ac) + " - " + (interMountDef.mAdd_acmax + interMount.mAdd_acmax);
        }

        // The job picks which attack pair fills mNowAC: 100 uses dc, 101 mc, 102 sc; other jobs
        // leave the text unchanged.
        switch (interGhost.mGhostJob)
        {
            case 100:
                if (interGhost.mInfoItems.ContainsKey(PositionDefine.EquipPosition_qilou))
                {
                    InterItem interitem = (InterItem)interGhost.mInfoItems[PositionDefine.EquipPosition_qilou];
                    InterItemDef interitemdef = Global.mInterClient.mItemDesp2[interitem.mTypeID];
                    mNowAC.text = (interMountDef.mAdd_dc + interMount.mAdd_dc + interitem.mAddDC + interitemdef.mDC) + " - " + (interMountDef.mAdd_dcmax + interMount.mAdd_dcmax + interitem.mAddDCMax + interitemdef.mDCMax);
                }
                else
                {
                    mNowAC.text = (interMountDef.mAdd_dc + interMount.mAdd_dc) + " - " + (interMountDef.mAdd_dcmax + interMount.mAdd_dcmax);
                }
                break;
            case 101:
                if (interGhost.mInfoItems.ContainsKey(PositionDefine.EquipPosition_qilou))
                {
                    InterItem interitem = (InterItem)interGhost.mInfoItems[PositionDefine.EquipPosition_qilou];
                    InterItemDef interitemdef = Global.mInterClient.mItemDesp2[interitem.mTypeID];
                    mNowAC.text = (interMountDef.mAdd_mc + interMount.mAdd_mc + interitem.mAddMC + interitemdef.mMC) + " - " + (interMountDef.mAdd_mcmax + interMount.mAdd_mcmax + interitem.mAddMCMax + interitemdef.mMCMax);
                }
                else
                {
                    mNowAC.text = (interMountDef.mAdd_mc + interMount.mAdd_mc) + " - " + (interMountDef.mAdd_mcmax + interMount.mAdd_mcmax);
                }
                break;
            case 102:
                if (interGhost.mInfoItems.ContainsKey(PositionDefine.EquipPosition_qilou))
                {
                    InterItem interitem = (InterItem)interGhost.mInfoItems[PositionDefine.EquipPosition_qilou];
                    InterItemDef interitemdef = Global.mInterClient.mItemDesp2[interitem.mTypeID];
                    mNowAC.text = (interMountDef.mAdd_sc + interMount.mAdd_sc + interitem.mAddSC + interitemdef.mSC) + " - " + (interMountDef.mAdd_sc_max + interMount.mAdd_sc_max + interitem.mAddSCMax + interitemdef.mSCMax);
                }
                else
                {
                    mNowAC.text = (interMountDef.mAdd_sc + interMount.mAdd_sc) + " - " + (interMountDef.mAdd_sc_max + interMount.mAdd_sc_max);
                }
                break;
        }

        // 速度
        mNowMC.text = interMountDef.mAdd_Speed.ToString();

        // 战斗力
        int num = interMountDef.mAdd_comat_effectiveness + interMount.mAdd_comat_effectiveness;
        for (int i = 0; i < equipmentQuare.Length; i++)
        {
            if (interGhost.mInfoItems.ContainsKey(equipmentQuare[i]))
            {
                num += ((InterItem)interGhost.mInfoItems[equipmentQuare[i]]).mComat_effectiveness;
            }
        }
        mNowPower.text = num.ToString();
    }
    /// <summary>
    /// 坐骑阶数
    /// </summary>
    private void SelectMountPhase(InterMountDef interMountDef)
    {
        // The sprite name is "0" followed by the phase, so phase 3 is "03" and phase 10 is "010";
        // MakePixelPerfect resizes the sprite to its image.
        int phase = InterMountDef.GetPhase(interMountDef.mType_id);
        mMountPhase.spriteName = "0" + phase;
        mMountPhase.MakePixelPerfect();
    }
    /// <summary>
    /// 坐骑星级
    /// </summary>
    private void SelectStarLevel(InterMountDef interMountDef)
    {
        // The first mGrade stars are white and the rest dark grey; with grade 3 and five stars,
        // stars 0 to 2 are lit.
        int StarLeve = interMountDef.mGrade;
        for (int i = 0; i < mMountStar.Count; i++)
        {
            if (StarLeve > 0)
            {
                mMountStar[i].color = Color.white;
            }
            else
            {
                mMountStar[i].color = new Color(45 / 255f, 45 / 255f, 45 / 255f);
            }
            StarLeve--;
        }
    }
    /// <summary>
    /// 坐骑种类
    /// </summary>
    private void SelectMountTitle(InterMountDef interMountDef)
    {
        // Integer division keeps the leading part of the type id: 23456789 / 10000000 is 2, giving
        // "zhuifeng"; values outside 1 to 6 keep the previous sprite.
        int Type = interMountDef.mType_id / 10000000;
        switch (Type)
        {
            case 1:
                mMountTitle.spriteName = "chejiao";
                break;
            case 2:
                mMountTitle.spriteName = "zhuifeng";
                break;
            case 3:
                mMountTitle.spriteName = "feilian";
                break;
            case 4:
                mMountTitle.spriteName = "handi";
                break;
            case 5:
                mMountTitle.spriteName = "bixie";
                break;
            case 6:
                mMountTitle.spriteName = "qiongqi";
                break;
        }
        mMountTitle.MakePixelPerfect();
    }
    /// <summary>
    /// 绘制坐骑
    /// </summary>
    private void drawMount()
    {
        if (!mLoadMount || tk2dSpriteDefault == null)
            return;
        // Dividing by timeScale keeps the mount speed independent of game time scaling.
        mMountSp_time += Time.deltaTime / Time.timeScale;
        while (mMountTick < mMountSp_time)
        {
            // A reload shows the placeholder frame "default", turns the spinner on, drops the old
            // animation reference and requests the new one.
            if (mReLoadMount)
            {
                // 加载一个默认坐骑贴图
                mMountTK2DSprite.Collection = tk2dSpriteDefault;
                mMountTK2DSprite.SetSprite("default");
                mMountLoading = true;
                // 释放原来已加载的坐骑贴图
                mMountAnim = null;
                string animname = "mount/" + mMountID.ToString();
                mReLoadMount = false;
                mMountAnim = mLoader.LoadAnim(animname, false);
            }
            if (mMountAnim != null)
            {
                tk2dSpriteCollectionData Resource = mMountAnim.GetGameObject();
                if (Resource != null)
                {
                    // The first step after the collection arrives stops the spinner.
                    mMountLoading = false;
                    if (mMountTK2DSprite.Collection != Resource)
                    {
                        mMountTK2DSprite.Collection = Resource;
                    }
                    mMountTK2DSprite.SetSprite(mMountFrame.ToString());
                    // Frame offsets are scaled by 0.8 around the point (24, 16); ofx 4 gives 24 -
                    // 16 = 8, so x is -79, and ofy 6 gives y 8, so y is -48.
                    int ofx = mMountAnim.mVDD.getPX(mMountFrame);
                    int ofy = mMountAnim.mVDD.getPy(mMountFrame);
                    int x = 24 - (int)((24 - ofx) * 0.8f);
                    int y = 16 - (int)((16 - ofy) * 0.8f);
                    mMountTK2DSprite.gameObject.transform.localPosition = new Vector3(-87 + x, -40 - y, -0.002f);
                    // The counter starts at 1 and then cycles 2, 3, 0, 1; one frame is shown every
                    // mMountGap seconds.
                    mMountFrame++;
                    if (mMountFrame > 3)
                        mMountFrame = 0;
                }
            }
            mMountTick += mMountGap;
        }
    }
    /// <summary>
    /// 坐骑装备数据
    /// </summary>
    private void SelectMountEquip()
    {
        // Each slot is either set up from the snapshot item or disabled with its loading indicator
        // hidden.
        int[] equipposition = new int[] { PositionDefine.EquipPosition_qilonghuo, PositionDefine.EquipPosition_qilongjin, PositionDefine.EquipPosition_qilongchi, PositionDefine.EquipPosition_qilou };
        byte[] bydata;
        string holdpath;
        Texture2D icontexture;
        InterItem interitem = null;
        for (int i = 0; i < equipposition.Length; i++)
        {
            switch (equipposition[i])
            {
                case PositionDefine.EquipPosition_qilonghuo:
                    if (interGhost.mInfoItems.ContainsKey(equipposition[i]))
                    {
                        interitem = (InterItem)interGhost.mInfoItems[equipposition[i]];
						mEquip_Saddle.Init(0, interitem.mPosition, _UiMsgReceive.Res_ItemEffect);
						mEquip_Saddle.SetItemEffect(interitem.mQuality);
                    }
                    else
                    {
                        mEquip_Saddle.enabled = false;
                        mEquip_Saddle.mLoading.gameObject.SetActive(false);
                        // continue skips the icon load, so interitem from an earlier slot is never
                        // used for an empty one.
                        continue;
                    }
                    break;
                case PositionDefine.EquipPosition_qilongjin:
                    if (interGhost.mInfoItems.ContainsKey(equipposition[i]))
                    {
                        interitem = (InterItem)interGhost.mInfoItems[equipposition[i]];
						mEquip_Helmet.Init(0, interitem.mPosition, _UiMsgReceive.Res_ItemEffect);
						mEquip_Helmet.SetItemEffect(interitem.mQuality);
                    }
                    else
                    {
                        mEquip_Helmet.enabled = false;
                        mEquip_Helmet.mLoading.gameObject.SetActive(false);
                        continue;
                    }
                    break;
                case PositionDefine.EquipPosition_qilongchi:
                    if (interGhost.mInfoItems.ContainsKey(equipposition[i]))
                    {
                        interitem = (InterItem)interGhost.mInfoItems[equipposition[i]];
						mEquip_Hoof.Init(0, interitem.mPosition, _UiMsgReceive.Res_ItemEffect);
						mEquip_Hoof.SetItemEffect(interitem.mQuality);
                    }
                    else
                    {
                        mEquip_Hoof.enabled = false;
                        mEquip_Hoof.mLoading.gameObject.SetActive(false);
                        continue;
                    }
                    break;
                case PositionDefine.EquipPosition_qilou:
                    if (interGhost.mInfoItems.ContainsKey(equipposition[i]))
                    {
                        interitem = (InterItem)interGhost.mInfoItems[equipposition[i]];
						mEquip_Pendant.Init(0, interitem.mPosition, _UiMsgReceive.Res_ItemEffect);
						mEquip_Pendant.SetItemEffect(interitem.mQuality);
                    }
                    else
                    {
                        mEquip_Pendant.enabled = false;
                        mEquip_Pendant.mLoading.gameObject.SetActive(false);
                        continue;
                    }
                    break;
            }
            // Icon path built the same way as in Update_PropertyIcon, so a late arrival of this
            // image can be matched there.
            holdpath = "data/i/" + ToolsID2String.tran(interitem.mIconID) + ".jpg";
            bydata = Global.netload.LoadData(holdpath, 3842);
            if (bydata != null)
            {
                icontexture = Global.byte2texture(bydata);
                if (icontexture != null)
                {
                    Material uimat = new Material(Item_Shader);
                    uimat.mainTexture = icontexture;
                    switch (equipposition[i])
                    {
                        case PositionDefine.EquipPosition_qilonghuo:
                            mEquip_Saddle.mIcon.material = uimat;
                            break;
                        case PositionDefine.EquipPosition_qilongjin:
                            mEquip_Helmet.mIcon.material = uimat;
                            break;
                        case PositionDefine.EquipPosition_qilongchi:
                            mEquip_Hoof.mIcon.material = uimat;
                            break;
                        case PositionDefine.EquipPosition_qilou:
                            mEquip_Pendant.mIcon.material = uimat;
                            break;
                    }
                    icontexture = null;
                }
            }
        }
    }

    public void MountEquipTips(int position)
    {
        InterItem interItem = null;
        // The position must belong to one of the four mount slots; the tip gets job 0 and id -1,
        // unlike ShowPanel, which passes the target's job and id.
        if (mEquip_Saddle.mItemPosition == position)
        {
            interItem = (InterItem)interGhost.mInfoItems[position];
        }
        else if (mEquip_Helmet.mItemPosition == position)
        {
            interItem = (InterItem)interGhost.mInfoItems[position];
        }
        else if (mEquip_Hoof.mItemPosition == position)
        {
            interItem = (InterItem)interGhost.mInfoItems[position];
        }
        else if (mEquip_Pendant.mItemPosition == position)
        {
            interItem = (InterItem)interGhost.mInfoItems[position];
        }

        if (interItem!=null)
        {
            _UiMsgReceive.itemTipPanel.Init(interItem, 0, string.Empty, 0, -1);
        }
    }
    /// <summary>
    /// 初始化法宝
    /// </summary>
    private void FaBaoInit(InterItem item)
    {
        // No talisman item hides the tab button and leaves the talisman labels unchanged.
        if (item == null)
        {
            mFaBaoButton.SetActive(false);
            return;
        }
        mFaBaoButton.SetActive(true);
        InterItemDef interitemdef = Global.mInterClient.mItemDesp2[item.mTypeID];
        switch (interGhost.mGhostJob)
        {
            case 100:
                mFaBaoTitle.spriteName = "bagua";
                mFaBaoSprite.spriteName = "bgytj";
                break;
            case 101:
                mFaBaoTitle.spriteName = "longyue";
                mFaBaoSprite.spriteName = "lyfb";
                break;
            case 102:
                mFaBaoTitle.spriteName = "zhenhun";
                mFaBaoSprite.spriteName = "zhz";
                break;
        }
        // Shown power is the item's own value plus its definition's mComatEffectiveness.
        mFaBaoPower.text = (item.mComat_effectiveness + interitemdef.mComatEffectiveness).ToString();
        // All digit sprites are hidden first; each branch then enables the ones it uses.
        for (int i = 0; i < mFaBaoLevel.Count; i++)
        {
            mFaBaoLevel[i].gameObject.SetActive(false);
        }
        // Level sprite trace: 7 sets [0]="07"; 10 sets [0]="010"; 15 sets [1]="010" and [0]="05";
        // 30 sets [1]="03" and [0]="010"; 37 sets [2]="03", [1]="010" and [0]="07"; 100 sets
        // [1]="01" and [0]="0100".
        if (item.mTalisman_level % 10 == 0 && item.mTalisman_level > 10 && item.mTalisman_level < 100)
        {
            // (int)(30 * 0.1f) truncates 3.0000001 to 3, giving "03".
            mFaBaoLevel[1].spriteName = "0" + (int)(item.mTalisman_level * 0.1f);
            mFaBaoLevel[0].spriteName = "010";
            mFaBaoLevel[1].gameObject.SetActive(true);
            mFaBaoLevel[0].gameObject.SetActive(true);
        }
        else if (item.mTalisman_level == 10)
        {
            mFaBaoLevel[0].spriteName = "010";
            mFaBaoLevel[0].gameObject.SetActive(true);
        }
        else if (item.mTalisman_level < 10)
        {
            mFaBaoLevel[0].spriteName = "0" + item.mTalisman_level;
            mFaBaoLevel[0].gameObject.SetActive(true);
        }
        else if (item.mTalisman_level < 20)
        {
            mFaBaoLevel[1].spriteName = "010";
            mFaBaoLevel[0].spriteName = "0" + item.mTalisman_level % 10;
            mFaBaoLevel[1].gameObject.SetActive(true);
            mFaBaoLevel[0].gameObject.SetActive(true);
        }
        else if (item.mTalisman_level == 100)
        {
            mFaBaoLevel[1].spriteName = "01";
            mFaBaoLevel[0].spriteName = "0100";
            mFaBaoLevel[1].gameObject.SetActive(true);
            mFaBaoLevel[0].gameObject.SetActive(true);
        }
        else
        {
            mFaBaoLevel[2].spriteName = "0" + (int)(item.mTalisman_level * 0.1f);
            mFaBaoLevel[1].spriteName = "010";
            mFaBaoLevel[0].spriteName = "0" + item.mTalisman_level % 10;
            mFaBaoLevel[2].gameObject.SetActive(true);
            mFaBaoLevel[1].gameObject.SetActive(true);
            mFaBaoLevel[0].gameObject.SetActive(true);
        }
        mFaBaoTitle.MakePixelPerfect();
        mFaBaoSprite.MakePixelPerfect();
        for (int i = 0; i < mFaBaoLevel.Count; i++)
        {
            mFaBaoLevel[i].MakePixelPerfect();
        }
        // Reposition lays out the active digit sprites after MakePixelPerfect has sized them.
        mFaBaoLevelGril.Reposition();
        // Talisman stats come straight from the item, each pair shown as "min - max".
        mFaBaoHP.text = item.mTalisman_hp.ToString();
        mFaBaoAC.text = item.mTalisman_ac + " - " + item.mTalisman_acm;
        mFaBaoMAC.text = item.mTalisman_mac + " - " + item.mTalisman_macm;
        mFaBaoDC.text = item.mTalisman_dc + " - " + item.mTalisman_dcm;
        mFaBaoMC.text = item.mTalisman_mc + " - " + item.mTalisman_mcm;
        mFaBaoSC.text = item.mTalisman_sc + " - " + item.mTalisman_scm;
    }
    /// <summary>
    /// 强化
    /// </summary>
    public void Intensify()
    {
        // Locks the shared equip-window table; a target without an entry returns early and the
        // enhancement labels keep their text.
        lock (Global.mInterClient.mTargetEquipWindow)
        {
            if (!Global.mInterClient.mTargetEquipWindow.ContainsKey((int)TargetID))
            {
                return;
            }

            if (interEquipWindow == null)
            {
                interEquipWindow = new Dictionary<int, InterEquipWindow>();
                foreach (var interwin in Global.mInterClient.mTargetEquipWindow[(int)TargetID].Values)
                {
                    InterEquipWindow iewin = (InterEquipWindow)interwin;
                    interEquipWindow.Add(iewin.mPosition, iewin);
                }
            }

            // Rebuilt on each call; a slot must occur at most once among the windows, because
            // Dictionary.Add throws on a repeat key.
            IntensifyData.Clear();
            IntensifyData = null;
            IntensifyData = new Dictionary<int, int>();
            foreach (var interwin in interEquipWindow.Values)
            {
                // Each slot's plain, _Tao and _Mo window positions map to one equipment position;
                // the label shows "+level" only while that slot's button is visible, e.g. level 7
                // reads "+7".
                switch (interwin.mPosition)
                {
                    case PositionDefine.EquipPosition_WeaponPosition:
                    case PositionDefine.EquipPosition_WeaponPosition_Tao:
                    case PositionDefine.EquipPosition_WeaponPosition_Mo:
                        IntensifyData.Add(PositionDefine.EquipPosition_Weapon, interwin.mLevel);
                        if (WeaponIcon.gameObject.activeSelf)
                        {
                            Label_Weapon.text = "+" + interwin.mLevel;
                        }
                        break;
                    case PositionDefine.EquipPosition_NecklacePosition:
                    case PositionDefine.EquipPosition_NecklacePosition_Tao:
                    case PositionDefine.EquipPosition_NecklacePosition_Mo:
                        IntensifyData.Add(PositionDefine.EquipPosition_Necklace, interwin.mLevel);
                        if (Necklace.gameObject.activeSelf)
                        {
                            Label_Necklace.text = "+" + interwin.mLevel;
                        }
                        break;
                    case PositionDefine.EquipPosition_ClothingPosition:
                    case PositionDefine.EquipPosition_ClothingPosition_Tao:
                    case PositionDefine.EquipPosition_ClothingPosition_Mo:
                        IntensifyData.Add(PositionDefine.EquipPosition_Clothing, interwin.mLevel);
                        if (ClothingIcon.gameObject.activeSelf)
                        {
                            Label_Clothing.text = "+" + interwin.mLevel;
                        }
                        break;
                    case PositionDefine.EquipPosition_EarringPositionLeft:
                    case PositionDefine.EquipPosition_EarringPositionLeft_Tao:
                    case PositionDefine.EquipPosition_EarringPositionLeft_Mo:
                        IntensifyData.Add(PositionDefine.EquipPosition_Earring_L, interwin.mLevel);
                        if (LeftEarring.gameObject.activeSelf)
                        {
                            Label_LeftEarring.text = "+" + interwin.mLevel;
                        }
                        break;
                    case PositionDefine.EquipPosition_EarringPositionRight:
                    case PositionDefine.EquipPosition_EarringPositionRight_Tao:
                    case PositionDefine.EquipPosition_EarringPositionRight_Mo:
                        IntensifyData.Add(PositionDefine.EquipPosition_Earring_R, interwin.mLevel);
                        if (RightEarring.gameObject.activeSelf)
                        {
                            Label_RightEarring.text = "+" + interwin.mLevel;
                        }
                        break;
                    case PositionDefine.EquipPosition_GloveLeft:
                    case PositionDefine.EquipPosition_GloveLeft_Tao:
                    case PositionDefine.EquipPosition_GloveLeft_Mo:
                        IntensifyData.Add(PositionDefine.EquipPosition_Glove_L, interwin.mLevel);
                        if (LeftGloves.gameObject.activeSelf)
                        {
                            Label_LeftGloves.text = "+" + interwin.mLevel;
                        }
                        break;
                    case PositionDefine.EquipPosition_GloveRight:
                    case PositionDefine.EquipPosition_GloveRight_Tao:
                    case PositionDefine.EquipPosition_GloveRight_Mo:
                        IntensifyData.Add(PositionDefine.EquipPosition_Glove_R, interwin.mLevel);
                        if (RightGloves.gameObject.activeSelf)
                        {
                            Label_RightGloves.text = "+" + interwin.mLevel;
                        }
                        break;
                    case PositionDefine.EquipPosition_MedalPosition:
                    case PositionDefine.EquipPosition_MedalPosition_Tao:
                    case PositionDefine.EquipPosition_MedalPosition_Moc:
                        IntensifyData.Add(PositionDefine.EquipPosition_Mecial, interwin.mLevel);
                        if (Medal.gameObject.activeSelf)
                        {
                            Label_Medal.text = "+" + interwin.mLevel;
                        }
                        break;
                    case PositionDefine.EquipPosition_WaistbandPosition:
                    case PositionDefine.EquipPosition_WaistbandPosition_Tao:
                    case PositionDefine.EquipPosition_WaistbandPosition_Moc:
                        IntensifyData.Add(PositionDefine.EquipPosition_Belt, interwin.mLevel);
                        if (Waistband.gameObject.activeSelf)
                        {
                            Label_Waistband.text = "+" + interwin.mLevel;
                        }
                        break;
                    case PositionDefine.EquipPosition_ShoesPosition:
                    case PositionDefine.EquipPosition_ShoesPosition_Tao:
                    case PositionDefine.EquipPosition_ShoesPosition_Moc:
                        IntensifyData.Add(PositionDefine.EquipPosition_Shoes, interwin.mLevel);
                        if (Shoes.gameObject.activeSelf)
                        {
                            Label_Shoes.text = "+" + interwin.mLevel;
                        }
                        break;
                    case PositionDefine.EquipPosition_GemPositionRight:
                    case PositionDefine.EquipPosition_GemPositionRight_Tao:
                    case PositionDefine.EquipPosition_GemPositionRight_Mo:
                        IntensifyData.Add(PositionDefine.EquipPosition_Holystone_R, interwin.mLevel);
                        if (RightGem.gameObject.activeSelf)
                        {
                            Label_RightGem.text = "+" + interwin.mLevel;
                        }
                        break;
                    case PositionDefine.EquipPosition_HatPosition:
                    case PositionDefine.EquipPosition_HatPosition_Tao:
                    case PositionDefine.EquipPosition_HatPosition_Moc:
                        IntensifyData.Add(PositionDefine.EquipPosition_Hat, interwin.mLevel);
                        if (HatIcon.gameObject.activeSelf)
                        {
                            Label_Hat.text = "+" + interwin.mLevel;
                        }
                        break;
                    // TopPosition and any position not listed add no label.
                    case PositionDefine.EquipPosition_TopPosition:
                        break;
                }
            }
        }
    }
    /// <summary>
    /// 显示装备Panel
    /// </summary>
    void ShowPanel(int key)
    {
        // Finds the first shown item at the given position and opens its tip at that item's
        // texture, in front at z -0.6.
        for (int i = 0; i < ItemItArr.Count; i++)
        {
            if (ItemItArr[i].mPosition == key)
            {
                int job = 0;
                // The job comes from the live ghost entry and is 0 when the target has left the
                // table.
                if (Global.mInterClient.mMap.mMiniGhosts.ContainsKey(TargetID))
                {
                    lock (Global.mInterClient.mMap.mMiniGhosts)
                    {
                        InterGhost item = Global.mInterClient.mMap.mMiniGhosts[TargetID];
                        job = item.mGhostJob;
                    }
                }
                itemTipPanel.Init(ItemItArr[i], 0, string.Empty, job, (int)TargetID);
                itemTipPanel.transform.position = new Vector3(ItemArr[ItemItArr[i].mPosition].gameObject.transform.position.x, ItemArr[ItemItArr[i].mPosition].gameObject.transform.position.y, -0.6f);
                break;
            }
        }
    }
    /// <summary>
    /// Waits 0.05 s before positioning the detail popup from its name label and the texture.
    /// </summary>
    IEnumerator wait(Texture2D des)
    {
        yield return new WaitForSeconds(0.05f);
        ShowPanelObj.InitPos(ShowPanelObj.Label_name.LinCon, des);
    }

    /// <summary>
    /// Turns HTML-like markup into NGUI markup: "&lt;font color='#ff0000'&gt;" becomes "[ff0000]",
    /// line breaks become newlines, closing tags and one fixed phrase are dropped, and then each
    /// coordinate.I_Color key is replaced by its value.
    /// </summary>
    string TipStringHander(string desp)
    {
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("按Ctrl+左键发送至聊天框", string.Empty);
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("<br/>", "\n");
            desp = desp.Replace("</br>", string.Empty);
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", string.Empty);
            foreach (var item in coordinate.I_Color.Keys)
            {
                desp = desp.Replace(item, coordinate.I_Color[item]);
            }
        }
        return desp;
    }
    /// <summary>
    /// Lighter conversion that closes colours with "[-]"; "&lt;font
    /// color='#ff0000'&gt;A&lt;/font&gt;&lt;br&gt;B" becomes "[ff0000]A[-]\nB".
    /// </summary>
    string stringHander(string desp)
    {
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", "[-]");
        }
        return desp;
    }
    /// <summary>
    /// 添加图标
    /// </summary>
    void CreateStat(string str, int id)
    {
        // Loads the badge prefab from Resources, parents it under StatPanel at scale 43.2 and
        // records it; loadStat sets its position afterwards.
        GameObject statitem = (GameObject)Instantiate(Resources.Load("OtherPlayerStatus/Prefab/PropertyStatItem"));
        statitem.transform.parent = StatPanel.transform;
        statitem.transform.localScale = new Vector3(43.2f, 43.2f, 1);
        AttributeStatItem asitem = statitem.GetComponent<AttributeStatItem>();
        asitem._Target = this.gameObject;
        asitem.ItemBg.spriteName = str;
        asitem.ButtonId = id;
        statArr.Add(asitem);
    }
    void loadStat()
    {
        // Without a live ghost entry the old badges stay as they were.
        if (!Global.mInterClient.mMap.mMiniGhosts.ContainsKey(TargetID))
        {
            return;
        }
        // Old badge objects are destroyed and the list emptied before rebuilding, so badges never
        // stack up across calls.
        for (int i = statArr.Count - 1; i >= 0; i--)
        {
            Destroy(statArr[i].gameObject);
        }
        statArr.Clear();

        InterGhost ghost = Global.mInterClient.mMap.mMiniGhosts[TargetID];
        if (ghost.yuanshenlevel > 0)
        {
            CreateStat("yuanshenb", 1);
        }
        if (ghost.mVip > 0)
        {
            CreateStat("huangguan", 2);
        }
        if (ghost.mGuildTitle == 1000)
        {
            CreateStat("maozi", 3);
        }
        // Money tiers: 100000 to 999999 gives id 4, 1000000 to 9999999 id 5, 10000000 or more id
        // 6; e.g. 2500000 gets "yuanbao2", id 5.
        if (ghost.mGameMoney >= 100000 && ghost.mGameMoney < 1000000)
        {
            CreateStat("yuanbao3", 4);
        }
        else if (ghost.mGameMoney >= 1000000 && ghost.mGameMoney < 10000000)
        {
            CreateStat("yuanbao2", 5);
        }
        else if (ghost.mGameMoney >= 10000000)
        {
            CreateStat("yuanbao1", 6);
        }
        // Star levels 5 to 10 become badge ids 7 to 12; 0 and -1 add no badge.
        switch (CheckStarLevel())
        {
            case 5:
                CreateStat("5", 7);
                break;
            case 6:
                CreateStat("6", 8);
                break;
            case 7:
                CreateStat("7", 9);
                break;
            case 8:
                CreateStat("8", 10);
                break;
            case 9:
                CreateStat("9", 11);
                break;
            case 10:
                CreateStat("10", 12);
                break;
        }
        InterItem interItem = null;
        // Listed earring type ids add a badge whose id and sprite name are the type id itself.
        if (ghost.mInfoItems.ContainsKey(PositionDefine.EquipPosition_Earring_L))
        {
            interItem = (InterItem)ghost.mInfoItems[PositionDefine.EquipPosition_Earring_L];
            switch (interItem.mTypeID)
            {
                case 50103:
                case 50104:
                case 50105:
                case 50107:
                case 50108:
                case 50109:
                case 50110:
                case 50112:
                case 50113:
                case 50114:
                    CreateStat(interItem.mTypeID.ToString(), interItem.mTypeID);
                    break;
            }
        }
        if (ghost.mInfoItems.ContainsKey(PositionDefine.EquipPosition_Earring_R))
        {
            // A right earring of the same type as the left one adds no second badge.
            if (interItem == null || interItem.mTypeID != ((InterItem)ghost.mInfoItems[PositionDefine.EquipPosition_Earring_R]).mTypeID)
            {
                interItem = (InterItem)ghost.mInfoItems[PositionDefine.EquipPosition_Earring_R];
                switch (interItem.mTypeID)
                {
                    case 50103:
                    case 50104:
                    case 50105:
                    case 50107:
                    case 50108:
                    case 50109:
                    case 50110:
                    case 50112:
                    case 50113:
                    case 50114:
                        CreateStat(interItem.mTypeID.ToString(), interItem.mTypeID);
                        break;
                }
            }
        }

        // Badges are laid out left to right every 70.75 units; the third, i = 2, sits at x -77.36.
        float StartX = -218.86f;
        float distance = 70.75f;
        for (int i = 0; i < statArr.Count; i++)
        {
            statArr[i].transform.localPosition = new Vector3(StartX + (i * distance), -182.5f, -2f);
        }
    }
    public int CheckStarLevel()
    {
        int num = 0;
        // Returns -1 for an absent target; the early returns inside lock still release it, because
        // lock expands to try/finally.
        lock (Global.mInterClient.mMap.mMiniGhosts)
        {
            if (!Global.mInterClient.mMap.mMiniGhosts.ContainsKey(TargetID))
            {
                return -1;
            }

            bool IsStarLevel = false;
            int arrCount = 0;
            int starlevel = 0;
            InterItem interItem;
            Dictionary<object, object> iteminfo = new Dictionary<object, object>();
            iteminfo = Global.mInterClient.mMap.mMiniGhosts[TargetID].mInfoItems;
            // Eleven positions count toward the set; any counted item whose gems fail the base
            // test makes the result 0 at once, and otherwise num keeps the lowest star level, with
            // 0 read as not yet set.
            foreach (var item in iteminfo.Values)
            {
                interItem = (InterItem)item;
                switch (interItem.mPosition)
                {
                    case PositionDefine.EquipPosition_Weapon:
                        arrCount++;
                        starlevel = CheckGemInEquip(interItem, out IsStarLevel);
                        if (num == 0)
                        {
                            num = starlevel;
                        }
                        else
                        {
                            num = starlevel > num ? num : starlevel;
                        }
                        if (!IsStarLevel)
                        {
                            return 0;
                        }
                        break;
                    case PositionDefine.EquipPosition_Clothing:
                        arrCount++;
                        starlevel = CheckGemInEquip(interItem, out IsStarLevel);
                        if (num == 0)
                        {
                            num = starlevel;
                        }
                        else
                        {
                            num = starlevel > num ? num : starlevel;
                        }
                        if (!IsStarLevel)
                        {
                            return 0;
                        }
                        break;
                    case PositionDefine.EquipPosition_Hat:
                        arrCount++;
                        starlevel = CheckGemInEquip(interItem, out IsStarLevel);
                        if (num == 0)
                        {
                            num = starlevel;
                        }
                        else
                        {
                            num = starlevel > num ? num : starlevel;
                        }
                        if (!IsStarLevel)
                        {
                            return 0;
                        }
                        break;
                    case PositionDefine.EquipPosition_Earring_L:
                        arrCount++;
                        starlevel = CheckGemInEquip(interItem, out IsStarLevel);
                        if (num == 0)
                        {
                            num = starlevel;
                        }
                        else
                        {
                            num = starlevel > num ? num : starlevel;
                        }
                        if (!IsStarLevel)
                        {
                            return 0;
                        }
                        break;
                    case PositionDefine.EquipPosition_Earring_R:
                        arrCount++;
                        starlevel = CheckGemInEquip(interItem, out IsStarLevel);
                        if (num == 0)
                        {
                            num = starlevel;
                        }
                        else
                        {
                            num = starlevel > num ? num : starlevel;
                        }
                        if (!IsStarLevel)
                        {
                            return 0;
                        }
                        break;
                    case PositionDefine.EquipPosition_Glove_L:
                        arrCount++;
                        starlevel = CheckGemInEquip(interItem, out IsStarLevel);
                        if (num == 0)
                        {
                            num = starlevel;
                        }
                        else
                        {
                            num = starlevel > num ? num : starlevel;
                        }
                        if (!IsStarLevel)
                        {
                            return 0;
                        }
                        break;
                    case PositionDefine.EquipPosition_Glove_R:
                        arrCount++;
                        starlevel = CheckGemInEquip(interItem, out IsStarLevel);
                        if (num == 0)
                        {
                            num = starlevel;
                        }
                        else
                        {
                            num = starlevel > num ? num : starlevel;
                        }
                        if (!IsStarLevel)
                        {
                            return 0;
                        }
                        break;
                    case PositionDefine.EquipPosition_Necklace:
                        arrCount++;
                        starlevel = CheckGemInEquip(interItem, out IsStarLevel);
                        if (num == 0)
                        {
                            num = starlevel;
                        }
                        else
                        {
                            num = starlevel > num ? num : starlevel;
                        }
                        if (!IsStarLevel)
                        {
                            return 0;
                        }
                        break;
                    case PositionDefine.EquipPosition_Belt:
                        arrCount++;
                        starlevel = CheckGemInEquip(interItem, out IsStarLevel);
                        if (num == 0)
                        {
                            num = starlevel;
                        }
                        else
                        {
                            num = starlevel > num ? num : starlevel;
                        }
                        if (!IsStarLevel)
                        {
                            return 0;
                        }
                        break;
                    case PositionDefine.EquipPosition_Shoes:
                        arrCount++;
                        starlevel = CheckGemInEquip(interItem, out IsStarLevel);
                        if (num == 0)
                        {
                            num = starlevel;
                        }
                        else
                        {
                            num = starlevel > num ? num : starlevel;
                        }
                        if (!IsStarLevel)
                        {
                            return 0;
                        }
                        break;
                    case PositionDefine.EquipPosition_Holystone_R:
                        arrCount++;
                        starlevel = CheckGemInEquip(interItem, out IsStarLevel);
                        if (num == 0)
                        {
                            num = starlevel;
                        }
                        else
                        {
                            num = starlevel > num ? num : starlevel;
                        }
                        if (!IsStarLevel)
                        {
                            return 0;
                        }
                        break;
                }
            }
            // The set counts only when all eleven positions are filled; e.g. ten items all at
            // level 8 still give 0.
            if (arrCount != 11)
            {
                num = 0;
            }
        }
        return num;
    }

    public int CheckGemInEquip(InterItem it, out bool isStarLevel)
    {
        // Level is the lowest last digit among the four stones plus one, for digits 4 to 9, and
        // every stone must be at least 130000; stones ending in 7, 8, 9, 7 give 8, and one stone
        // below 130000 gives 0 with isStarLevel false.
        int gem1 = it.mStone1;
        int gem2 = it.mStone2;
        int gem3 = it.mStone3;
        int gem4 = it.mStone4;
        int starlevel = 0;
        isStarLevel = false;
        if (
            gem1 >= 130000 && gem2 >= 130000 && gem3 >= 130000 && gem4 >= 130000 &&
            GetLastInt(gem1) >= 4 && GetLastInt(gem2) >= 4 && GetLastInt(gem3) >= 4 && GetLastInt(gem4) >= 4
            )
        {
            starlevel = 5;
            isStarLevel = true;
            if (GetLastInt(gem1) >= 5 && GetLastInt(gem2) >= 5 && GetLastInt(gem3) >= 5 && GetLastInt(gem4) >= 5)
            {
                starlevel = 6;
                if (GetLastInt(gem1) >= 6 && GetLastInt(gem2) >= 6 && GetLastInt(gem3) >= 6 && GetLastInt(gem4) >= 6)
                {
                    starlevel = 7;
                    if (GetLastInt(gem1) >= 7 && GetLastInt(gem2) >= 7 && GetLastInt(gem3) >= 7 && GetLastInt(gem4) >= 7)
                    {
                        starlevel = 8;
                        if (GetLastInt(gem1) >= 8 && GetLastInt(gem2) >= 8 && GetLastInt(gem3) >= 8 && GetLastInt(gem4) >= 8)
                        {
                            starlevel = 9;
                            if (GetLastInt(gem1) >= 9 && GetLastInt(gem2) >= 9 && GetLastInt(gem3) >= 9 && GetLastInt(gem4) >= 9)
                            {
                                starlevel = 10;
                            }
                        }
                    }
                }
            }
        }
        return starlevel;
    }
    /// <summary>
    /// Returns the last decimal digit through its string form, e.g. 130007 gives 7.
    /// </summary>
    public int GetLastInt(int num)
    {
        string str = num.ToString();
        str = str.Substring(str.Length - 1);
        int value;
        int.TryParse(str, out value);
        return value;
    }
    public void Stat_Click(int id)
    {
        // Sets the explanation text with NGUI colour markup; id 1 reads the live yuanshen level
        // and does nothing if the target is gone.
        switch (id)
        {
            case 1:
                {
                    if (Global.mInterClient.mMap.mMiniGhosts.ContainsKey(TargetID))
                    {
                        InterGhost ghost = Global.mInterClient.mMap.mMiniGhosts[TargetID];
                        StatLabel.text = "[f29e0c]元神" + ghost.yuanshenlevel + "级[-]";
                    }
                }
                break;
            case 2:
                StatLabel.text = "[f29e0c]VIP会员[-]";
                break;
            case 3:
                StatLabel.text = "[f29e0c]行会老大[-]";
                break;
            case 4:
                StatLabel.text = "[f29e0c]大富翁[-]";
                break;
            case 5:
                StatLabel.text = "[f29e0c]大财神[-]";
                break;
            case 6:
                StatLabel.text = "[f29e0c]富甲天下[-]";
                break;
            case 7:
                StatLabel.text = "[f29e0c]五芒星耀[-]";
                break;
            case 8:
                StatLabel.text = "[f29e0c]六合凤翼[-]";
                break;
            case 9:
                StatLabel.text = "[f29e0c]七曜龙焰[-]";
                break;
            case 10:
                StatLabel.text = "[f29e0c]八荒虎啸[-]";
                break;
            case 11:
                StatLabel.text = "[f29e0c]九天幻月[-]";
                break;
            case 12:
                StatLabel.text = "[f29e0c]十殿阎罗[-]";
                break;
            case 50103:
                StatLabel.text = "[f29e0c]麻痹神戒[-]";
                break;
            case 50104:
                StatLabel.text = "[f29e0c]护身神戒[-]";
                break;
            case 50105:
                StatLabel.text = "[f29e0c]复活神戒[-]";
                break;
            case 50107:
                StatLabel.text = "[f29e0c]反击神戒[-]";
                break;
            case 50108:
                StatLabel.text = "[f29e0c]隐身神戒[-]";
                break;
            case 50109:
                StatLabel.text = "[f29e0c]嗜血神戒[-]";
                break;
            case 50110:
                StatLabel.text = "[f29e0c]幸运神戒[-]";
                break;
            case 50111:
                StatLabel.text = "[f29e0c]暴击神戒[-]";
                break;
            case 50112:
                StatLabel.text = "[f29e0c]护身·嗜血神戒[-]";
                break;
            case 50113:
                StatLabel.text = "[f29e0c]反击·复活神戒[-]";
                break;
            case 50114:
                StatLabel.text = "[f29e0c]麻痹·暴击神戒[-]";
                break;
        }
        // Places the panel 90 units right of the badge with this id; with no match it keeps its
        // last position.
        for (int i = 0; i < statArr.Count; i++)
        {
            if (statArr[i].ButtonId == id)
            {
                StatExPanel.transform.localPosition = new Vector3(statArr[i].transform.localPosition.x + 90, -200f, -1f);
            }
        }
        // Cleared so the release of this click arms the close logic in Update instead of closing
        // the panel at once.
        ShowPanelOver2 = false;
        StatExPanel.SetActive(true);
        StatExBG.Init();
    }
    /// <summary>
    /// Selected tabs use sprite "biapqian_a" at height 50 and the others "biapqian_b" at 39.
    /// </summary>
    void ShowRolePanel()
    {
        RoleButton.spriteName = "biapqian_a";
        RoleButton.transform.localScale = new Vector3(170, 50, 1);
        SoulButton.spriteName = "biapqian_b";
        SoulButton.transform.localScale = new Vector3(170, 39, 1);
        FaBaoButton.spriteName = "biapqian_b";
        FaBaoButton.transform.localScale = new Vector3(170, 39, 1);
        MountButton.spriteName = "biapqian_b";
        MountButton.transform.localScale = new Vector3(170, 39, 1);
        // IsRolePanel must be set before SetDate, which branches on it to pick normal or skin
        // equipment.
        IsRolePanel = true;
        Sprite_YuanShenLevel.gameObject.SetActive(false);
        Label_Power.gameObject.SetActive(true);
        Label_RoleYuanShen.gameObject.SetActive(true);
        Sprite_YuanShen.gameObject.SetActive(true);
        Clothing.gameObject.SetActive(true);
        YuanShenBG.SetActive(false);
        Power_Title.SetActive(true);
        SoulItemBg.SetActive(false);
        RoleItemBg.SetActive(true);
        // Slot containers return to the role layout at zero offset.
        obj_LeftEarring.transform.localPosition = Vector3.zero;
        obj_RightEarring.transform.localPosition = Vector3.zero;
        obj_LeftGloves.transform.localPosition = Vector3.zero;
        obj_RightGloves.transform.localPosition = Vector3.zero;
        obj_Shoes.transform.localPosition = Vector3.zero;
        obj_Necklace.transform.localPosition = Vector3.zero;
        obj_Waistband.transform.localPosition = Vector3.zero;
        SetDate();
        mRolePanel.SetActive(true);
        mMountPanel.SetActive(false);
        mFaBaoPanel.SetActive(false);
        // Restores the wing step interval to 0.06 s after the mount tab set it to 0.4 s.
        mGap = 0.06f;
    }
    void ShowSoulPanel()
    {
        RoleButton.spriteName = "biapqian_b";
        RoleButton.transform.localScale = new Vector3(170, 39, 1);
        FaBaoButton.spriteName = "biapqian_b";
        FaBaoButton.transform.localScale = new Vector3(170, 39, 1);
        SoulButton.spriteName = "biapqian_a";
        SoulButton.transform.localScale = new Vector3(170, 50, 1);
        MountButton.spriteName = "biapqian_b";
        MountButton.transform.localScale = new Vector3(170, 39, 1);
        // Set before SetDate so skin items fill the slots; the figure and wing that SetDate may
        // show are hidden after it.
        IsRolePanel = false;
        SetDate();
        Sprite_YuanShenLevel.gameObject.SetActive(true);
        Label_Power.gameObject.SetActive(false);
        Power_Title.SetActive(false);
        Label_RoleYuanShen.gameObject.SetActive(false);
        Sprite_YuanShen.gameObject.SetActive(false);
        Clothing.gameObject.SetActive(false);
        Weapon.gameObject.SetActive(false);
        Hat.gameObject.SetActive(false);
        Wing.gameObject.SetActive(false);
        WingIcon.gameObject.SetActive(false);
        RoleItemBg.SetActive(false);
        SoulItemBg.SetActive(true);
        YuanShenBG.SetActive(true);
        // Slot containers move to the soul layout offsets.
        obj_LeftEarring.transform.localPosition = new Vector3(0, 43, 0);
        obj_RightEarring.transform.localPosition = new Vector3(0, 43, 0);
        obj_LeftGloves.transform.localPosition = new Vector3(0, 94, 0);
        obj_RightGloves.transform.localPosition = new Vector3(0, 94, 0);
        obj_Shoes.transform.localPosition = new Vector3(-84.7f, 0, 0);
        obj_Necklace.transform.localPosition = new Vector3(0, -430, 0);
        obj_Waistband.transform.localPosition = new Vector3(-42.2f, 0, 0);
        // Enhancement labels are blanked because Intensify does not run on this tab.
        Label_Weapon.text = string.Empty;
        Label_Necklace.text = string.Empty;
        Label_Clothing.text = string.Empty;

        Label_LeftEarring.text = string.Empty;
        Label_RightEarring.text = string.Empty;
        Label_LeftGloves.text = string.Empty;
        Label_RightGloves.text = string.Empty;
        Label_Medal.text = string.Empty;
        Label_Waistband.text = string.Empty;
        Label_Shoes.text = string.Empty;
        Label_RightGem.text = string.Empty;
        Label_Hat.text = string.Empty;

        mRolePanel.SetActive(true);
        mMountPanel.SetActive(false);
        mFaBaoPanel.SetActive(false);
        mGap = 0.06f;
    }
    /// <summary>
    /// Calls no SetDate, so the mount tab shows data from the last SetDate; mGap 0.4 slows
    /// drawWing, which also runs while this panel is active.
    /// </summary>
    void ShowMountPanel()
    {
        RoleButton.spriteName = "biapqian_b";
        RoleButton.transform.localScale = new Vector3(170, 39, 1);
        SoulButton.spriteName = "biapqian_b";
        SoulButton.transform.localScale = new Vector3(170, 39, 1);
        FaBaoButton.spriteName = "biapqian_b";
        FaBaoButton.transform.localScale = new Vector3(170, 39, 1);
        MountButton.spriteName = "biapqian_a";
        MountButton.transform.localScale = new Vector3(170, 50, 1);
        mRolePanel.SetActive(false);
        mMountPanel.SetActive(true);
        mFaBaoPanel.SetActive(false);
        mGap = 0.4f;
    }
    /// <summary>
    /// Leaves mGap as it was, unlike the other tabs.
    /// </summary>
    void ShowFaBaoPanel()
    {
        RoleButton.spriteName = "biapqian_b";
        RoleButton.transform.localScale = new Vector3(170, 39, 1);
        SoulButton.spriteName = "biapqian_b";
        SoulButton.transform.localScale = new Vector3(170, 39, 1);
        MountButton.spriteName = "biapqian_b";
        MountButton.transform.localScale = new Vector3(170, 39, 1);
        FaBaoButton.spriteName = "biapqian_a";
        FaBaoButton.transform.localScale = new Vector3(170, 50, 1);
        mRolePanel.SetActive(false);
        mMountPanel.SetActive(false);
        mFaBaoPanel.SetActive(true);
    }
    #region 头盔帽子 武器服装定位
    /// <summary>
    /// Reads weapon, clothing and hat icon ids from the live ghost entry, 0 when an item or its
    /// description is missing, then offsets each part from its coordinate.CoordinateDate entry.
    /// </summary>
    void RoleCWHPos()
    {
        int clothing = 0;
        int weapon = 0;
        int hat = 0;
        // Locks mMiniGhosts and then mItemDesp2, nested in that order; other code taking both must
        // keep the same order.
        lock (Global.mInterClient.mMap.mMiniGhosts)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                if (Global.mInterClient.mMap.mMiniGhosts.ContainsKey(TargetID))
                {
                    foreach (var item in Global.mInterClient.mMap.mMiniGhosts[TargetID].mInfoItems.Values)
                    {
                        InterItem interItem = (InterItem)item;
                        switch (interItem.mPosition)
                        {
                            case PositionDefine.EquipPosition_Weapon:
                                weapon = Global.mInterClient.mItemDesp2.ContainsKey(interItem.mTypeID) ? Global.mInterClient.mItemDesp2[interItem.mTypeID].mIconID : 0;
                                break;
                            case PositionDefine.EquipPosition_Clothing:
                                clothing = Global.mInterClient.mItemDesp2.ContainsKey(interItem.mTypeID) ? Global.mInterClient.mItemDesp2[interItem.mTypeID].mIconID : 0;
                                break;
                            case PositionDefine.EquipPosition_Hat:
                                hat = Global.mInterClient.mItemDesp2.ContainsKey(interItem.mTypeID) ? Global.mInterClient.mItemDesp2[interItem.mTypeID].mIconID : 0;
                                break;
                        }
                    }
                }
            }
            if (coordinate.CoordinateDate.ContainsKey(clothing))
            {
                // Position is (-34 + x, -39 - y); an offset of (10, 20) gives (-24, -59). Depths
                // -2 for clothing, -3 for hat and -4 for weapon set their layering.
                Clothing.transform.localPosition = new Vector3(-34 + coordinate.CoordinateDate[clothing].x, -39 - coordinate.CoordinateDate[clothing].y, -2);
            }
            if (coordinate.CoordinateDate.ContainsKey(weapon))
            {
                Weapon.transform.localPosition = new Vector3(-34 + coordinate.CoordinateDate[weapon].x, -39 - coordinate.CoordinateDate[weapon].y, -4);
            }
            if (coordinate.CoordinateDate.ContainsKey(hat))
            {
                // The hat is moved only while visible.
                if (Hat.gameObject.activeSelf)
                {
                    Hat.transform.localPosition = new Vector3(-34 + coordinate.CoordinateDate[hat].x, -39 - coordinate.CoordinateDate[hat].y, -3);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Plays the shared sound through Global.OpenCloseSound.
    /// </summary>
    void ClickSound()
    {
        Global.OpenCloseSound();
    }
}
