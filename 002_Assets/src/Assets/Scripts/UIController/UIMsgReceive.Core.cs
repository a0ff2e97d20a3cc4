/*
 * Core of the UI hub. It holds panel references, open flags and panel-state ids. In Awake it sets
 * paths and bridges network events, and in Start it finds scene objects. Network callbacks only
 * wrap the event in a Msgparam and pass it to interToui for the UI or to
 * GameMsgReceive.interTogame for the game. Leaving the game runs in two phases: LeaveGame records
 * mBackState, shuts the connection and rebuilds the loading panel, and the cleanup chosen by
 * mBackState follows later. Each load* callback builds its panel only if that panel is still
 * wanted when its bundle arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using InterMsg;
using GarteRel;

/// <summary>
/// UIMsgReceive 的核心部分：字段、界面状态常量、Awake/Start、网络事件到队列的转接、返回登录/选角
/// </summary>
public partial class UIMsgReceive : MonoBehaviour
{
	/// <summary>
	/// Callback shape for bundle loads: the loaded prefab and the param that was given to
	/// loadAssetBundle, as taken by loadBgPanel and the load* methods below.
	/// </summary>
	public delegate void loadAssetBundleComplete(UnityEngine.Object prefab, object param);

	//界面状态(UIPanelStateDefine 取这里的值)。代码把其中几个当数字用，值由此确定(内框到顶的距离 innerToTop = 外框顶 - 内框顶)：
	//TRANSACTION 64, TRANSFER 65, EVERYDAY 67, KAIFU 73, PKCOUNT 85, UI_SETTING 90, OFFLINE 92；
	//EQTIPS/CHONGZHI 又当等级门槛、GUILD 又当 talkid 和重试次数用。其余无处可定，取互不相同、
	//这些文件里没有当数字出现过的值(1~9 是 UIPanelState 直接写的数字)
	public const int EQTIPS = 29;
	public const int CHONGZHI = 15;
	public const int GUILD = 24;
	public const int BGPANEL = 51;
	public const int LOGINPANEL = 52;
	public const int SELECTSERV = 53;
	public const int SELECTCHAR = 54;
	public const int CREATECHAR = 55;
	public const int REGISTER = 56;
	public const int NOTICE = 57;
	public const int NONETWORKTIPS = 58;
	public const int CONNECTAGAINTIPS = 59;
	public const int LOADING = 60;
	public const int LOADING_PRO = 61;
	public const int NEWPLAYERTIPS = 62;
	public const int TRANSACTION = 64;
	public const int TRANSFER = 65;
	public const int ACTIPS = 66;
	public const int EVERYDAY = 67;
	public const int AVATIPS = 68;
	public const int CITIPS = 69;
	public const int TSTIPS = 71;
	public const int VIPALERT = 72;
	public const int KAIFU = 73;
	public const int ZHUANSHENSUCESS = 74;
	public const int RCHDTIPS = 75;
	public const int SMELTERTIPS = 76;
	public const int GETSPIRITTIPS = 77;
	public const int SPIRITTIPS = 78;
	public const int RELIVE = 79;
	public const int FBCOUNT = 81;
	public const int ZYZPANEL = 82;
	public const int TEAMINVITE = 83;
	public const int TEAMREQ = 84;
	public const int PKCOUNT = 85;
	public const int EFFECT_SETTING = 86;
	public const int MUSIC_SETTING = 87;
	public const int DEPOT = 88;
	public const int SELL = 89;
	public const int UI_SETTING = 90;
	public const int WING = 91;
	public const int OFFLINE = 92;
	public const int PLATERPROPERTY = 93;
	public const int BONUS = 94;
	public const int BONUSDEPOT = 95;
	public const int VIP = 96;
	public const int FUN = 97;
	public const int SET = 107;
	public const int TOAST = 109;
	public const int NPCSHOP = 111;
	public const int CHAT = 112;
	public const int SPRITETOWER = 113;
	public const int NPCMAPPANEL = 115;
	public const int HOOKPANEL = 116;
	public const int GIFTPANEL = 117;
	public const int TASKPANEL = 118;
	public const int DIALOGPANEL = 119;
	public const int ACTIVITY = 121;
	public const int TESEWANFA = 122;
	public const int LIVENESS = 123;
	public const int SEVENDAY = 124;
	public const int SEVENDAYCZ = 125;
	public const int SHENQI = 127;
	public const int SHOUCHONG = 128;
	public const int SVIP = 129;
	public const int CHAOZHI = 131;
	public const int JIJIN = 132;
	public const int EMAIL = 134;
	public const int FULI = 135;
	public const int JYGIFT = 136;
	public const int SIHUO = 139;
	public const int RCHD = 140;
	public const int SCLB = 141;
	public const int HJWQ = 142;
	public const int ZJJN = 143;
	public const int QWFW = 144;
	public const int ZGBQ = 145;
	public const int ZZHY = 146;
	public const int RECHARGEACTIVITY = 147;
	public const int MOUNT = 148;
	public const int ZHUANSHENGSHIZHE = 149;

	//UI 摄像机大小：设置界面滑块 0~1 对应 min~min+0.5，默认 1 与 1.2 在其中
	public static float mUICameraMinSize = 0.8f;
	public static float mUICameraMaxSize = 1.3f;

	/// <summary>
	/// Static fields, so they outlive any one instance. LeaveGame zeroes VIPTIME.
	/// </summary>
	public static long LoginTime;
	public static int VIPTIME;

	//网络线程 interToui 放入，Update 取出
	public Queue queue = new Queue();
	/// <summary>
	/// Bundle load requests. The AssetLoader coroutine started in Awake takes them from this queue.
	/// </summary>
	private Queue<AssetInfo> assetQueue = new Queue<AssetInfo>();
	/// <summary>
	/// Lookup tables between paths and panel states, plus two state lists. initPathState fills them
	/// during Awake.
	/// </summary>
	private Dictionary<string, int> _pathStateMap = new Dictionary<string, int>();
	private Dictionary<int, string> _stateUrlMap = new Dictionary<int, string>();
	private List<int> _ignoreAddStates = new List<int>();
	private List<int> _ignoreRemoveStates = new List<int>();

	//场景中的对象，Start 时查找
	[NonSerialized] public GameObject Login;
	[NonSerialized] public LoginController _LoginController;
	[NonSerialized] public GameMsgReceive _gameMsgReceive;
	[NonSerialized] public XmlDataParse _xmlDataParse;
	[NonSerialized] public DisplayGround _DisplayGround;
	[NonSerialized] public LittleMap littleMap;
	[NonSerialized] public SceneSound _sceneSound;
	[NonSerialized] public TenLoopSound _tenLoopSound;
	[NonSerialized] public Transform TopAnchor;
	[NonSerialized] public Transform DownAnchor;
	[NonSerialized] public UIAnchor rightAnchor;
	[NonSerialized] public GameObject BGController;

	//预制件中连好的对象
	public GameObject JiaZai;
	public GameObject Windows;
	public Transform Windows_BG;
	public BGController _BGController;
	public ChatMessage _ChatMessage;
	public RotaryContrillers Rotary;
	public ShortcutBarController mShortcutBar;
	public GamePanelController _GamePanelController;
	public GamePanelOut _GamePanelOut;
	public HDTS _HDTS;
	public GameCameraEffect GameCameraEffect;
	public coordinate mCoordinate;
	public DialogController _dialogController;
	public DialogController _dialogControllerSpecial;
	public OtherPlayerStatus OplayerS;
	public ItemTipPanel itemTipPanel;
	public UIJoystick Joystick;
	public Transform LeftPanel;
	public GameObject LeftTaskPanel;
	public UIAnchor leftAnchor;
	public GameObject FCM;
	public UILabel mChinaLimitTipsLab;
	public SmelterTipsSound _smelterTipsSound;
	public UIAtlas Res_ItemEffect;
	public GameObject Res_PowerAnimation;

	//界面状态
	public int UIPanelState = 0;
	public int TipsPanelState = 0;
	public bool SecPanel;
	public List<int> TipsNum = new List<int>();
	public int mLoginUIState;
	/// <summary>
	/// CleanLoginData sets this to 1 before the BgPanel is loaded or the login panel is requested.
	/// </summary>
	public int mBgState;
	/// <summary>
	/// 0 means no leave is pending, 1 means going back to login, 2 means going back to character
	/// select. Each Clean*Data method resets it to 0 first.
	/// </summary>
	public int mBackState;
	/// <summary>
	/// Counts reconnect tips shown in a row. ShowConnectAgainTips resets it after the fourth
	/// failure, and LeaveGame resets it too.
	/// </summary>
	public int mConnectAgainTime;
	/// <summary>
	/// Saved by BackToLogin and read in CleanLoginData to decide whether the SDK account switch
	/// runs.
	/// </summary>
	private bool mBackSwitchAccount;

	//打开后加载的界面(加载完成时赋值)
	[NonSerialized] public GameObject bgPanel;
	[NonSerialized] public GameObject loginPanel;
	[NonSerialized] public GameObject selectServerPanel;
	[NonSerialized] public GameObject selectCharacterPanel;
	[NonSerialized] public GameObject createCharacterPanel;
	[NonSerialized] public GameObject registerPanel;
	[NonSerialized] public GameObject noticePanel;
	[NonSerialized] public GameObject noNetworkTipsPanel;
	[NonSerialized] public GameObject connectAgainTipsPanel;
	[NonSerialized] public GameObject loadingBgPanel;
	[NonSerialized] public GameObject loadingPanel;
	[NonSerialized] public LoadingPanel loadController;
	[NonSerialized] public GameObject newPlayerTipsPanel;
	[NonSerialized] public GameObject attributePanel;
	[NonSerialized] public Attribute _Attribute;
	[NonSerialized] public GameObject equipPanel;
	[NonSerialized] public Equip EquipPanelObj;
	[NonSerialized] public GameObject DepotPanel;
	[NonSerialized] public Equip localDepot;
	[NonSerialized] public GameObject SellPanel;
	[NonSerialized] public Equip mSellPanel;
	[NonSerialized] public GameObject bonusdepotPanel;
	[NonSerialized] public Equip mBonusDepot;
	[NonSerialized] public GameObject wingPanel;
	[NonSerialized] public Wing WingPanelObj;
	[NonSerialized] public GameObject skillPanel;
	[NonSerialized] public Skill SkillPanelObj;
	[NonSerialized] public GameObject spiritPanel;
	[NonSerialized] public Spirit spiritPanelObj;
	[NonSerialized] public GameObject TransactionPanel;
	[NonSerialized] public Transaction TransactionObj;
	[NonSerialized] public GameObject PlayerPropertyPanel;
	[NonSerialized] public OtherPlayerProperty PlayerProperty;
	[NonSerialized] public GameObject ActivityPanel;
	[NonSerialized] public ActivityController _activityController;
	[NonSerialized] public GameObject kaifuPanel;
	[NonSerialized] public KaifuActivityPanel kaifuController;
	[NonSerialized] public GameObject everydayPanel;
	[NonSerialized] public EveryDay mSignIn;
	[NonSerialized] public GameObject MountPanel;
	[NonSerialized] public Mount mount;
	[NonSerialized] public GameObject rechargeActivityPanel;
	[NonSerialized] public RechargeActivity rechargeActivity;
	[NonSerialized] public GameObject NpcShopPanel;
	[NonSerialized] public NpcShopController NpcShop;
	[NonSerialized] public GameObject settingPanel;
	[NonSerialized] public Transform mSettingTran;
	[NonSerialized] public GameObject uiSettingPanel;
	[NonSerialized] public GameObject effectSettingPanel;
	[NonSerialized] public GameObject musicSettingPanel;
	[NonSerialized] public PowerAnimation PowerAnimationObj;
	[NonSerialized] public GameObject friendsPanel;
	[NonSerialized] public GameObject teamPanel;
	[NonSerialized] public GameObject teaminvitePanel;
	[NonSerialized] public GameObject teamreqPanel;
	[NonSerialized] public GameObject rankingPanel;
	[NonSerialized] public GameObject VIPPanel;
	[NonSerialized] public GameObject vipalertPanel;
	[NonSerialized] public GameObject BMPPanel;
	[NonSerialized] public GameObject FUNPanel;
	[NonSerialized] public GameObject mallPanel;
	[NonSerialized] public GameObject guildPanel;
	[NonSerialized] public GameObject chatPanel;
	[NonSerialized] public GameObject spriteTowerPanel;
	[NonSerialized] public GameObject npcMapPanel;
	[NonSerialized] public GameObject hookPanel;
	[NonSerialized] public GameObject giftPanel;
	[NonSerialized] public GameObject taskPanel;
	[NonSerialized] public GameObject toastPanel;
	[NonSerialized] public GameObject smelterPanel;
	[NonSerialized] public GameObject smelterTipsPanel;
	[NonSerialized] public GameObject rchdPanel;
	[NonSerialized] public GameObject RCHDtips;
	[NonSerialized] public GameObject tesewanfaPanel;
	[NonSerialized] public GameObject bonusPanel;
	[NonSerialized] public GameObject sevendayPanel;
	[NonSerialized] public GameObject sevenDayCzPanel;
	[NonSerialized] public GameObject shenqiPanel;
	[NonSerialized] public GameObject shouchongPanel;
	[NonSerialized] public GameObject svipPanel;
	[NonSerialized] public GameObject chaozhiPanel;
	[NonSerialized] public GameObject sclbPanel;
	[NonSerialized] public GameObject hjwqPanel;
	[NonSerialized] public GameObject zjjnPanel;
	[NonSerialized] public GameObject qwfwPanel;
	[NonSerialized] public GameObject zgbqPanel;
	[NonSerialized] public GameObject zzhyPanel;
	[NonSerialized] public GameObject livenessPanel;
	[NonSerialized] public GameObject transferPanel;
	[NonSerialized] public GameObject jijinPanel;
	[NonSerialized] public GameObject SIHUOPanel;
	[NonSerialized] public GameObject emailPanel;
	[NonSerialized] public GameObject fuliPanel;
	[NonSerialized] public GameObject JYPanel;
	[NonSerialized] public GameObject offLinePanel;
	[NonSerialized] public GameObject ZhuanshengPanel;
	[NonSerialized] public GameObject ZhuanshengSuccessTip;
	[NonSerialized] public GameObject activityTipsPanel;
	[NonSerialized] public GameObject activateTipsPanel;
	[NonSerialized] public GameObject changItemTipsPanel;
	[NonSerialized] public GameObject equipTipsPanel;
	[NonSerialized] public GameObject fbcounttimePanel;
	[NonSerialized] public GameObject pkcounttimePanel;
	[NonSerialized] public GameObject zyzPanel;
	[NonSerialized] public GameObject RevivalPanel;
	[NonSerialized] public GameObject getSpiritTipsPanel;
	[NonSerialized] public GameObject spiritTipsPanel;
	public List<GameObject> mTSTIPSList = new List<GameObject>();
	public List<Vector3> mTSTIPSPositionList = new List<Vector3>();

	//各界面的打开标志
	public bool AttributeopenFlag;
	public bool EquipopenFlag;
	public bool DepotopenFlag;
	public bool SellFlag;
	public bool bonusdepotopenFlag;
	public bool mWingFlag;
	public bool SkillopenFlag;
	public bool SpiritopenFlag;
	public bool TransactionFlag;
	public bool PlayerPropertyFlag;
	public bool ActivityFlag;
	public bool KaifuPanelFlag;
	public bool everydayFlag;
	public bool MountFlag;
	public bool rechargeActivityFlag;
	public bool NpcshopopenFlag;
	public bool SetopenFlag;
	public bool FriendsopenFlag;
	public bool TeamopenFlag;
	public bool TeamInviteopenFlag;
	public bool TeamReqopenFlag;
	public bool RankopenFlag;
	public bool vipopenFlag;
	public bool VipAlertFlag;
	public bool bmpopenFlag;
	public bool funopenFlag;
	public bool MallopenFlag;
	public bool GuildopenFlag;
	public bool ChatopneFlag;
	public bool SpriteToweropenFlag;
	public bool NpcMapopenFlag;
	public bool HookopenFlag;
	public bool GiftopenFlag;
	public bool TaskopenFlag;
	public bool ToastopenFlag;
	public bool SmelteropenFlag;
	public bool SmelterTipsFlag;
	public bool RCHDopenFlag;
	public bool RCHDtipsFlag;
	public bool TesewanfaPanelopenFlag;
	public bool bonusopenFlag;
	public bool sevendayFlag;
	public bool SevenDayCzFlag;
	public bool shenqiFlag;
	public bool shouchongFlag;
	public bool svipFlag;
	public bool chaozhiFlag;
	public bool SCLBopenFlag;
	public bool HJWQopenFlag;
	public bool ZJJNopenFlag;
	public bool QWFWopenFlag;
	public bool ZGBQopenFlag;
	public bool ZZHYopenFlag;
	public bool LivenessFlag;
	public bool transferFlag;
	public bool JiJinFlag;
	public bool sihuoFlag;
	public bool EmailFlag;
	public bool fuliFlag;
	public bool jyopenFlag;
	public bool offLineFlag;
	public bool ZhuanShengShiZheFlag;
	public bool ZhuanShengSuccessFlag;
	public bool ActTipsopenFlag;
	public bool AcvaTipsopenFlag;
	public bool ChangTipsopenFlag;
	public bool EquipTipsopenFlag;
	public bool TaskTipsopenFlag;
	public bool fbcountopenFlag;
	public bool pkcountopenFlag;
	public bool zyzopenFlag;

	//其它状态
	public bool isChatPersonal;
	public bool isShowEquip;
	public bool mDelayDialog;
	public bool mDelayToShowBg;
	public bool AutoSignIn;
	public int ShowJiHuo;
	public int TesewanfaReady;
	/// <summary>
	/// Keyed by activity window id. It is null until set elsewhere and again after CleanGameData,
	/// so readers check for null, as ActivityNumHangder does.
	/// </summary>
	public Dictionary<int, int> mDisposeFlag;
	public long Timenow;
	public int VIPTIMELIMIT;
	public int VIPDRAWSTATUS;
	/// <summary>
	/// Where the portrait panel sat at Start. ResetOtherPlayPanelPos puts it back here after it has
	/// been moved to another parent.
	/// </summary>
	private Transform mPortraitParent;
	private Vector3 mPortraitPos;

	void Awake()
	{
		// InitPath runs first, so Global and StaticData paths are set before anything later in
		// Awake may use them.
		Global.InitPath();
		Global.mUIReceive = gameObject;
		// Load callbacks parent regular panels to this GameObject.
		BGController = _BGController.gameObject;
		StartCoroutine(AssetLoader(assetQueue));
		initPathState();
		// Events are bridged in Awake, so UI events are queued even before Start. ToGame, however,
		// needs _gameMsgReceive, which is only assigned in Start.
		BridgeInterEvent();
		SkillParam.Init();		//技能名 (技能面板、技能激活提示读它)
	}

	void Start()
	{
		// Each lookup needs its named object to exist in the scene; otherwise the GetComponent
		// that follows throws.
		Login = GameObject.Find("Login");
		_LoginController = Login.GetComponent<LoginController>();
		GameObject game = GameObject.Find("Game");
		_gameMsgReceive = game.GetComponent<GameMsgReceive>();
		// Gives GameMsgReceive a back reference to this receiver.
		_gameMsgReceive.mUIMsgRec = this;
		_xmlDataParse = game.GetComponent<XmlDataParse>();
		_sceneSound = _gameMsgReceive._SceneSound;
		_tenLoopSound = _gameMsgReceive._TenLoopSound;
		_DisplayGround = Camera.main.GetComponent<DisplayGround>();
		littleMap = _LoginController.LittleMap.GetComponent<LittleMap>();
		TopAnchor = GameObject.Find("TopAnchor").transform;
		DownAnchor = GameObject.Find("DownAnchor").transform;
		rightAnchor = GameObject.Find("RightAnchor").GetComponent<UIAnchor>();
		mPortraitParent = OplayerS.PortraitPanel.transform.parent;
		mPortraitPos = OplayerS.PortraitPanel.transform.localPosition;

		//预制件中初始隐藏
		JiaZai.SetActive(false);
		FCM.SetActive(false);
		_dialogController.gameObject.SetActive(false);
		_dialogControllerSpecial.gameObject.SetActive(false);
		itemTipPanel.gameObject.SetActive(false);
	}

	#region InterClientEvent 转接
	//网络线程发出的事件只放进队列：界面的在 Update 里按 InterRecEvent 处理，游戏的交给 GameMsgReceive 按 ModeCommand 处理
	private void ToUI(int msgType, object param)
	{
		// A new Msgparam is made for every event, so queued messages never share one object.
		Msgparam msg = new Msgparam();
		msg.msgType = msgType;
		msg.param = param;
		interToui(msg);
	}

	private void ToGame(int msgType, object param)
	{
		Msgparam msg = new Msgparam();
		msg.msgType = msgType;
		msg.param = param;
		_gameMsgReceive.interTogame(msg);
	}

	private void BridgeInterEvent()
	{
		//登录、选角、进入游戏
		InterClientEvent.INTER_NOTIFY_CONNECT += p => ToUI(InterRecEvent.CONNECT, p);
		InterClientEvent.INTER_AUTHENTICATED += p => ToUI(InterRecEvent.AUTHENTICATED, p);
		InterClientEvent.INTER_LIST_CHARACTER += p => ToUI(InterRecEvent.LIST_CHARACTER, p);
		InterClientEvent.INTER_ENTER_GAME += p => ToUI(InterRecEvent.ENTER_GAME, p);
		InterClientEvent.INTER_CHARACTER_DELETE += p => ToUI(InterRecEvent.CHARACTER_DELETE, p);
		InterClientEvent.INTER_CHARACTER_CREATE += p => ToUI(InterRecEvent.CHARACTER_CREATE, p);
		InterClientEvent.INTER_NOTIFY_DISCONNECT += p => ToUI(InterRecEvent.DISCONNECT, p);
		InterClientEvent.INTER_SESSION_CLOSED += p => ToUI(InterRecEvent.SESSION_CLOSED, p);
		InterClientEvent.INTER_CHINA_LIMIT_LV += p => ToUI(InterRecEvent.CHINALIMIT, p);
		//组队、好友、行会
		InterClientEvent.INTER_GROUP_INFO += p => ToUI(InterRecEvent.GROUP_INFO_CHANGE, p);
		InterClientEvent.INTER_GROUP_INFO_STATE += p => ToUI(InterRecEvent.GROUP_INFO_STATE, p);
		InterClientEvent.INTER_JOIN_GROUP_TO_LEADER += p => ToUI(InterRecEvent.JOIN_GROUP_TO_LEADER, p);
		InterClientEvent.INTER_INVITE_GROUP_TO_MEMBER += p => ToUI(InterRecEvent.INVITE_GROUP_TO_MEMBER, p);
		InterClientEvent.INTER_RES_FRIEND_FRESH += p => ToUI(InterRecEvent.LIST_RES_FRIEND_FRESH, p);
		InterClientEvent.INTER_LIST_GUILD += p => ToUI(InterRecEvent.LIST_GUILD, p);
		InterClientEvent.INTER_GET_GUILD_INFO += p => ToUI(InterRecEvent.GET_GUILD_INFO, p);
		InterClientEvent.INTER_LIST_GUILD_MEMBER += p => ToUI(InterRecEvent.LIST_GUILD_MEMBER, p);
		InterClientEvent.INTER_GUILD_INFO += p => ToUI(InterRecEvent.GUILD_INFO, p);
		InterClientEvent.INTER_NOTIFY_GUILD_LEVEL += p => ToUI(InterRecEvent.GUILD_LEVEL, p);
		InterClientEvent.INTER_NOTIFY_GUILD_SHOP += p => ToUI(InterRecEvent.NOTIFY_GUILD_SHOP, p);
		InterClientEvent.INTER_NOTIFY_GUILD_SHOP_UPDATE += p => ToUI(InterRecEvent.NOTIFY_GUILD_SHOP_UPDATE, p);
		InterClientEvent.INTER_NOTIFY_REFRESH_GUILD_SHOP += p => ToUI(InterRecEvent.GUILD_SHOP_UPDATE, p);
		//角色、物品
		InterClientEvent.INTER_UPDATE_ATTRIBUTE += p => ToUI(InterRecEvent.UPDATE_ATTRIBUTE, p);
		InterClientEvent.INTER_ITEM_CHANGE += p => ToUI(InterRecEvent.ITEM_CHANGE, p);
		InterClientEvent.INTER_SLOT_ADD += p => ToUI(InterRecEvent.SLOT_ADD, p);
		InterClientEvent.INTER_NOTIFY_NEW_FUNCTION += p => ToUI(InterRecEvent.NEW_FUNCTION, p);
		InterClientEvent.INTER_NAME_ADD += p => ToUI(InterRecEvent.NAME_ADD, p);
		InterClientEvent.INTER_ZHUANSHENGSUCCESS += p => ToUI(InterRecEvent.ZHUANSHENGSUCCESS, p);
		InterClientEvent.INTER_NOTIFY_MOUNT_CHANGE += p => ToUI(InterRecEvent.MOUNTCHANGE, p);
		// This comes from GarteRelEvent, not InterClientEvent. Download completions reach the same
		// UI queue as DATA_LOAD_OK, which dataLoadOk then dispatches by load type.
		GarteRelEvent.NETDATALOADOK += p => ToUI(InterRecEvent.DATA_LOAD_OK, p);
		//VIP
		InterClientEvent.INTER_NOTIFY_VIP_INFO += p => ToUI(InterRecEvent.NOTIFY_VIP_INFO, p);
		InterClientEvent.INTER_NOTIFY_IF_VIP += p => ToUI(InterRecEvent.NOTIFY_IF_VIP, p);
		InterClientEvent.INTER_NOTIFY_VIPDRAW_STATUS += p => ToUI(InterRecEvent.NOTIFY_VIPDRAW_STATUS, p);
		InterClientEvent.INTER_NOTIFY_HAVE_VIP_PROPS += p => ToUI(InterRecEvent.NOTIFY_HAVE_VIP_PROPS, p);
		InterClientEvent.INTER_NOTIFY_VIP_CHANGE += p => ToUI(InterRecEvent.NOTIFY_VIP_CHANGE, p);
		//排行、寻宝
		InterClientEvent.INTER_CHART_INFO += p => ToUI(InterRecEvent.LIST_CHART_INFO, p);
		InterClientEvent.INTER_NOTIFY_TREASURE_DEPOT_UPDATE += p => ToUI(InterRecEvent.TREASURE_DEPOT_UPDATE, p);
		InterClientEvent.INTER_NOTIFY_TREASURE_FIND_NEWS += p => ToUI(InterRecEvent.TREASURE_FIND_NEWS, p);
		InterClientEvent.INTER_NOTIFY_SECRET_PARAM += p => ToUI(InterRecEvent.TREASURE_SECRET_PARAM, p);
		InterClientEvent.INTER_NOTIFY_SECRET_RESULT += p => ToUI(InterRecEvent.TREASURE_SECRET_RESULT, p);
		InterClientEvent.INTER_NOTIFY_SECRET_TYPE += p => ToUI(InterRecEvent.TREASURE_SECRET_TYPE, p);
		//聊天、提示
		InterClientEvent.INTER_WORLD_CHAT += p => ToUI(InterRecEvent.WORLD_CHAT, p);
		InterClientEvent.INTER_PRIVATE_CHAT += p => ToUI(InterRecEvent.PRIVATE_CHAT, p);
		InterClientEvent.INTER_NORMAL_CHAT += p => ToUI(InterRecEvent.COMMON_CHAT, p);
		InterClientEvent.INTER_GROUP_CHAT += p => ToUI(InterRecEvent.TEAM_CHAT, p);
		InterClientEvent.INTER_GUILD_CHAT += p => ToUI(InterRecEvent.GUILD_CHAT, p);
		InterClientEvent.INTER_BUGLE_CHAT += p => ToUI(InterRecEvent.BUGLE_CHAT, p);
		InterClientEvent.INTER_ALERT_NOTIFY += p => ToUI(InterRecEvent.ALERT_NOTIFY, p);
		InterClientEvent.INTER_SYSTEM_CHAT += p => ToUI(InterRecEvent.SYSTEM_CHAT, p);
		InterClientEvent.INTER_TIPS_CHAT += p => ToUI(InterRecEvent.TIPS_CHAT, p);
		InterClientEvent.INTER_MONEY_MESS += p => ToUI(InterRecEvent.MONEY_MESS, p);
		InterClientEvent.INTER_SKILLACTIVE += p => ToUI(InterRecEvent.SKILLACTIVE, p);
		InterClientEvent.INTER_RES_NORMAL_CHAT += p => ToUI(InterRecEvent.CHAT_RES_NORMAL, p);
		InterClientEvent.INTER_RES_WORLD_CHAT += p => ToUI(InterRecEvent.CHAT_RES_WORLD, p);
		InterClientEvent.INTER_RES_GROUP_CHAT += p => ToUI(InterRecEvent.CHAT_RES_GROUP, p);
		InterClientEvent.INTER_RES_GUILD_CHAT += p => ToUI(InterRecEvent.CHAT_RES_GUILD, p);
		InterClientEvent.INTER_RES_PRIVATE_CHAT += p => ToUI(InterRecEvent.CHAT_RES_PRIVATE, p);
		//NPC、交易、任务
		InterClientEvent.INTER_NPC_TALK += p => ToUI(InterRecEvent.NPC_TALK, p);
		InterClientEvent.INTER_NPC_TALKWINDOW += p => ToUI(InterRecEvent.NPC_TALKWINDOW, p);
		InterClientEvent.INTER_PLAYER_TALK += p => ToUI(InterRecEvent.PLAYER_TALK, p);
		InterClientEvent.INTER_OPENNPCSHOP += p => ToUI(InterRecEvent.OPENNPCSHOP, p);
		InterClientEvent.INTER_TRADE_INVITE += p => ToUI(InterRecEvent.TRADE_INVITE, p);
		InterClientEvent.INTER_TRADE_INFO += p => ToUI(InterRecEvent.TRADE_INFO, p);
		InterClientEvent.INTER_INFO_PLAYER += p => ToUI(InterRecEvent.INFO_PLAYER, p);
		InterClientEvent.INTER_TASK_CHANGE += p => ToUI(InterRecEvent.TASK_CHANGE, p);
		InterClientEvent.INTER_NOTIFY_GUI_OPEN_PANEL += p => ToUI(InterRecEvent.OPENGUIPANEL, p);
		//活动
		InterClientEvent.INTER_ENABLE_WINDOW += p => ToUI(InterRecEvent.ACTIVITY, p);
		InterClientEvent.INTER_RES_DISPOSE_FLAG += p => ToUI(InterRecEvent.ACTIVITYFLAG, p);
		InterClientEvent.INTER_COUNT_DOWN += p => ToUI(InterRecEvent.COUNTDOWN, p);
		InterClientEvent.INTER_NOTIFY_SHOW_GIFT_LIST += p => ToUI(InterRecEvent.SHOWGIFTLIST, p);
		InterClientEvent.INTER_NOTIFY_ITEM_DESP += p => ToUI(InterRecEvent.ITEMDESP, p);
		InterClientEvent.INTER_NOTIFY_HIGH_FOCUS += p => ToUI(InterRecEvent.HIGHFOCUS, p);
		InterClientEvent.INTER_NOTIFY_ACTIVITY_LEVEL += p => ToUI(InterRecEvent.ACTIVITY_LEVEL, p);
		InterClientEvent.INTER_NOTIFY_EVERY_DAY_WINDOWID += p => ToUI(InterRecEvent.EVERY_DAY_WINDOWN, p);
		InterClientEvent.INTER_NOTIFY_LIST_TALK_CONTENT += p => ToUI(InterRecEvent.XFHD_ACTIVITY_GET_CONTENT, p);
		InterClientEvent.INTER_NOTIFY_LIST_TALK_TITLE += p => ToUI(InterRecEvent.XFHD_ACTIVITY_GET_TITLE, p);
		InterClientEvent.INTER_FB_COUNT_DOWN += p => ToUI(InterRecEvent.FB_COUNT_DOWN, p);
		InterClientEvent.INTER_BLACK_BOARD_NOTIFY += p => ToUI(InterRecEvent.Call_BLACK_BOARD_NOTIFY, p);
		//邮件
		InterClientEvent.INTER_NOTIFY_MAIL += p => ToUI(InterRecEvent.GETALLEMAIL, p);
		InterClientEvent.INTER_NOTIFY_MAIL_TITLE += p => ToUI(InterRecEvent.GETEMAILTITLE, p);
		InterClientEvent.INTER_NOTIFY_MAIL_DATA += p => ToUI(InterRecEvent.GETEMAILDATA, p);
		InterClientEvent.INTER_NOTIFY_NEW_MAIL += p => ToUI(InterRecEvent.ADDEMAIL, p);
		InterClientEvent.INTER_NOTIFY_DELETE_MESSAGES += p => ToUI(InterRecEvent.DELETEEMAIL, p);
		InterClientEvent.INTER_NOTIFY_MAIL_ITEM += p => ToUI(InterRecEvent.GETEMAILITEM, p);
		//熔炉
		InterClientEvent.INTER_RES_GEM_STONE_FUSION += p => ToUI(InterRecEvent.COMPOUNDGEMSUCEFF, p);
		// Reroll and clean replies share POLISHEDRESULT, so its handler receives both kinds of
		// payload.
		InterClientEvent.INTER_RES_RERANDADD += p => ToUI(InterRecEvent.POLISHEDRESULT, p);
		InterClientEvent.INTER_RES_CLEAN += p => ToUI(InterRecEvent.POLISHEDRESULT, p);
		// The inlay reply shares the NOGOLD code with the upgrade no-gold reply.
		InterClientEvent.INTER_RES_UPGRADE_NOGOLD += p => ToUI(InterRecEvent.NOGOLD, p);
		InterClientEvent.INTER_RES_GEM_STONE_INLAY += p => ToUI(InterRecEvent.NOGOLD, p);
		InterClientEvent.INTER_RES_UPGRADE_EQUIP += p => ToUI(InterRecEvent.REFRESHEQUIPINT, p);
		InterClientEvent.INTER_NOTIFY_EQUIP_RES += p => ToUI(InterRecEvent.UPDATEQUIPINFO, p);
		InterClientEvent.INTER_NOTIFY_WASH_RES += p => ToUI(InterRecEvent.NOTIFYWASH, p);
		InterClientEvent.INTER_NOTIFY_FAST_STRENGTHEN += p => ToUI(InterRecEvent.FAST_STRENGTHEN, p);

		//地图与场景中的对象
		InterClientEvent.INTER_MAP_ENTER += p => ToGame(ModeCommand.GAME_SEAMLESS_CHANGEMAP, p);
		InterClientEvent.INTER_MAP_MEET += p => ToGame(ModeCommand.GAME_MAP_MEET, p);
		InterClientEvent.INTER_MAP_CONN += p => ToGame(ModeCommand.GAME_MAP_CONN, p);
		InterClientEvent.INTER_MAP_SAFEAREA += p => ToGame(ModeCommand.GAME_MAP_SAFEAREA, p);
		InterClientEvent.INTER_MAP_BYE += p => ToGame(ModeCommand.GAME_MAP_BYE, p);
		InterClientEvent.INTER_NPC_SHOW_FLAGS += p => ToGame(ModeCommand.GAME_MAP_MEET_NPC_SHOW_FLAGS, p);
		InterClientEvent.INTER_HPMP_CHANGE += p => ToGame(ModeCommand.GAME_MAP_MEET_INFO_CHANGE, p);
		InterClientEvent.INTER_RELIVE_NOTIFY += p => ToGame(ModeCommand.GAME_MAP_RELIVE, p);
		InterClientEvent.INTER_CHANGE_ATTACK_MODE_RES += p => ToGame(ModeCommand.GAME_MAP_ATTACKMODE_RES, p);
		InterClientEvent.INTER_FORCE_MOVE += p => ToGame(ModeCommand.GAME_MAP_TELEPORT, p);
		//移动
		InterClientEvent.INTER_WALK += p => ToGame(ModeCommand.GAME_PLAYER_WALK, p);
		InterClientEvent.INTER_RUN += p => ToGame(ModeCommand.GAME_PLAYER_RUN, p);
		// Walk and run replies both become GAME_PLAYER_GOTO.
		InterClientEvent.INTER_WALK_RES += p => ToGame(ModeCommand.GAME_PLAYER_GOTO, p);
		InterClientEvent.INTER_RUN_RES += p => ToGame(ModeCommand.GAME_PLAYER_GOTO, p);
		InterClientEvent.INTER_TURN += p => ToGame(ModeCommand.GAME_PLAYER_TURN, p);
		InterClientEvent.INTER_PLAYER_GOTO_END += p => ToGame(ModeCommand.GAME_PLAYER_GOTO_END, p);
		InterClientEvent.INTER_FIND_ROAD_GOTO += p => ToGame(ModeCommand.GAME_PLAYER_FINDROAD, p);
		InterClientEvent.INTER_NOTIFY_MAIN_PLAYER_POSITION += p => ToGame(ModeCommand.GAME_CHECK_MAIN_PLAYER_POSITION, p);
		//战斗
		InterClientEvent.INTER_USE_SKILL += p => ToGame(ModeCommand.GAME_MAGIC_USESKILL, p);
		InterClientEvent.INTER_RSE_SKILL += p => ToGame(ModeCommand.GAME_PLAYER_RESKILL, p);
		InterClientEvent.INTER_UseSkill_Ex += p => ToGame(ModeCommand.GAME_PLAYER_USESKILL, p);
		InterClientEvent.INTER_PLAY_EFFECT += p => ToGame(ModeCommand.GAME_MAGIC_EFFECT, p);
		InterClientEvent.INTER_INJURY += p => ToGame(ModeCommand.GAME_PLAYER_INJURY, p);
		InterClientEvent.INTER_DIE += p => ToGame(ModeCommand.GAME_PLAYER_DIE, p);
		InterClientEvent.INTER_STATUS_CHANGE += p => ToGame(ModeCommand.GAME_PLAYER_BUFF_CHANGE, p);
		InterClientEvent.INTER_PKSTATE_CHANGE += p => ToGame(ModeCommand.GAME_PK_STATE_EFFECT, p);
		//外观
		InterClientEvent.INTER_PLAYER_CHANGE += p => ToGame(ModeCommand.GAME_PLAYER_CHANGE, p);
		InterClientEvent.INTER_PLAYER_TITLE += p => ToGame(ModeCommand.GAME_PLAYER_TITLE, p);
		InterClientEvent.INTER_ITEM_TALK += p => ToGame(ModeCommand.GAME_ITEMTALK, p);
		InterClientEvent.INTER_NOTIFY_OPERATOR_MOUNT += p => ToGame(ModeCommand.GAME_OPERATION_MOUNT, p);
	}
	#endregion

	#region 返回登录、返回选角、断线重连
	/// <summary>
	/// 返回登录界面。switchAccount 为 true 时重新走 SDK 登录(切换账号、会话失效)
	/// </summary>
	public void BackToLogin(bool switchAccount)
	{
		mBackSwitchAccount = switchAccount;
		// LeaveGame does not clean anything itself. The cleanup method chosen by this value runs
		// once the loading panel is up.
		mBackState = 1;
		LeaveGame();
	}

	public void BackToSelectChar()
	{
		mBackState = 2;
		LeaveGame();
	}

	//断开连接、关闭游戏界面，重新出加载界面；加载界面出来后(loadLoading)按 mBackState 清理数据
	private void LeaveGame()
	{
		// Stopping by name only affects coroutines that were started with the string form of
		// StartCoroutine.
		StopCoroutine("CheckOffLine");
		StopCoroutine("GetSiHuo");
		//左上角的金钱刷新读客户端数据，离开游戏后客户端不在了
		_DisplayGround._LeftTopController.StopCoroutine("UpdateMoney");
		DisplayMap.mIsAutoLogin = false;
		//回到登录界面时的连接状态(已取服务器列表)，之后再来的断线消息不会触发重连
		DisplayMap.mConnectState = 2;
		mConnectAgainTime = 0;
		VIPTIME = 0;
		_LoginController.mCheckNet = false;
		// Only the connection is shut here. The client reference stays until CleanGameData clears
		// its data and sets it to null.
		if (Global.mInterClient != null)
		{
			Global.mInterClient.DestroyTheEnd();
		}
		if (DisplayMap.mTarget != null)
		{
			// The target's own teardown runs before its GameObject is destroyed, and the static
			// reference is then cleared.
			DisplayMap.mTarget.DestroyTheEnd(true);
			Destroy(DisplayMap.mTarget.gameObject);
			DisplayMap.mTarget = null;
		}
		CloseSpecialPanels();

		// Tells the game side to leave the current map.
		Msgparam quit = new Msgparam();
		quit.msgType = ModeCommand.GAME_MAP_QUIT;
		_gameMsgReceive.interTogame(quit);

		_LoginController.GameCon.SetActive(false);
		_LoginController.LittleMap.SetActive(false);

		// The loading panel is destroyed before it is created, so a fresh one is built even if one
		// is already open.
		Msgparam loading = new Msgparam();
		loading.msgType = UIMsg.m_UI_MESSAGE_DESTROY_LOADINGPANEL;
		uiToui(loading);
		loading.msgType = UIMsg.m_UI_MESSAGE_CREATE_LOADINGPANEL;
		uiToui(loading);
	}

	//清掉地图、其他玩家和客户端数据
	private void CleanGameData()
	{
		_gameMsgReceive.MeetList.Clear();
		_gameMsgReceive.CleanPlayerItem();
		_gameMsgReceive.DestroyedTheEnd();
		DisplayMap.DestroyTheEnd(true);
		DisplayMap.initflag = false;
		// Set to null, not emptied, so code using it must check for null.
		mDisposeFlag = null;
		TipsNum.Clear();
		if (Global.mInterClient != null)
		{
			// Data is cleared first, then the reference is dropped; after this,
			// Global.mInterClient is null until the next login creates a client.
			Global.mInterClient.CleanData();
			Global.mInterClient = null;
		}
	}

	private void CleanLoginData()
	{
		// Reset first, so this cleanup runs only once for each leave.
		mBackState = 0;
		CleanGameData();

		//加载界面留作登录界面的底
		mBgState = 1;
		// If BgPanel was never loaded it is loaded now and loadBgPanel carries on from there;
		// otherwise the login panel is requested straight away.
		if (bgPanel == null)
		{
			loadAssetBundle("BgPanel", loadBgPanel, null);
		}
		else
		{
			Msgparam msg = new Msgparam();
			msg.msgType = UIMsg.m_UI_MESSAGE_CREATE_LOGIN;
			uiToui(msg);
		}

		// Runs only for BackToLogin(true), for example from IsBackToLogin when the session check
		// fails.
		if (mBackSwitchAccount)
		{
			GameObject.Find("AF_Recieve").GetComponent<Recieve>().SwitchAccount();
		}
	}

	//重新连接同一服务器，角色列表返回后出选角界面(加载界面留作底)
	private void CleanSelectCharData()
	{
		mBackState = 0;
		CleanGameData();
		// Turns network checking back on and sets connect state 3, instead of LeaveGame's 2,
		// before EnterGame connects again.
		_LoginController.mCheckNet = true;
		DisplayMap.mConnectState = 3;
		_LoginController.EnterGame();
	}

	//会话被服务器关闭：回到登录界面后显示原因
	private IEnumerator SessionClosed(object param)
	{
		// Waits one frame at a time until the login panel exists. param must be a string, or the
		// cast below throws.
		while (loginPanel == null)
		{
			yield return null;
		}
		_LoginController.tipsText.text = (string)param;
		_LoginController.mAuthenTips.SetActive(true);
	}

	/// <summary>
	/// 游戏中断线：出重连提示，先检查 SDK 会话(结果回到 IsBackToLogin)；多次失败出断网提示
	/// </summary>
	public void ShowConnectAgainTips()
	{
		Recieve recieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
		// A session check is already running, so a repeated disconnect shows no second tip and
		// starts no second check.
		if (recieve.mIsConnecting)
		{
			return;
		}
		Msgparam msg = new Msgparam();
		mConnectAgainTime++;
		// Calls 1 to 3 show the reconnect tip and start a check. The fourth call shows the
		// no-network tip, resets the count to 0 and starts no check.
		if (mConnectAgainTime > 3)
		{
			mConnectAgainTime = 0;
			msg.msgType = UIMsg.m_UI_MESSAGE_CREATE_NONETWORKTIPS;
			uiToui(msg);
			return;
		}
		msg.msgType = UIMsg.m_UI_MESSAGE_CREATE_CONNECTAGAINTIPS;
		uiToui(msg);
		// Set before the check so that the guard above ignores any disconnect that arrives during
		// it.
		recieve.mIsConnecting = true;
		recieve.isSessionValid();
	}

	//Recieve 检查会话后发来：会话有效就自动重连进游戏，否则回登录重新登录
	private void IsBackToLogin(bool isSessionOK)
	{
		if (isSessionOK)
		{
			// A valid session re-enters the game with auto-login on. Otherwise BackToLogin(true)
			// leads CleanLoginData to switch accounts.
			DisplayMap.mIsAutoLogin = true;
			_LoginController.mCheckNet = true;
			_LoginController.EnterGame();
		}
		else
		{
			BackToLogin(true);
		}
	}
	#endregion

	//进游戏时取当前坐骑的描述
	private void GetMountData()
	{
		// The mount description id is the mount type id plus 1000; for example, mount type 5
		// requests 1005.
		Global.mInterClient.GetMountDesp(Global.mInterClient.mMainCharacter.mMounts.mTypeId + 1000);
	}

	//关掉非常规的小窗口(SpecialPanelOut 管的那些)
	public void CloseSpecialPanels()
	{
		// Each panel is closed only if it exists, and ClosePanelNormal is given that panel's
		// matching state id.
		if (RevivalPanel != null)
			ClosePanelNormal(RevivalPanel, RELIVE);
		if (fbcounttimePanel != null)
			ClosePanelNormal(fbcounttimePanel, FBCOUNT);
		if (pkcounttimePanel != null)
			ClosePanelNormal(pkcounttimePanel, PKCOUNT);
		if (zyzPanel != null)
			ClosePanelNormal(zyzPanel, ZYZPANEL);
		if (teaminvitePanel != null)
			ClosePanelNormal(teaminvitePanel, TEAMINVITE);
		if (teamreqPanel != null)
			ClosePanelNormal(teamreqPanel, TEAMREQ);
		if (smelterTipsPanel != null)
			ClosePanelNormal(smelterTipsPanel, SMELTERTIPS);
		if (getSpiritTipsPanel != null)
			ClosePanelNormal(getSpiritTipsPanel, GETSPIRITTIPS);
		if (spiritTipsPanel != null)
			ClosePanelNormal(spiritTipsPanel, SPIRITTIPS);
	}

	//活动动画播完：不再提示该窗口，刷新小地图上的活动数
	public void ActivityNumHangder(int windowId)
	{
		// The removal is skipped when the table is null or has no such key, but the little map is
		// refreshed in every case.
		if (mDisposeFlag != null && mDisposeFlag.ContainsKey(windowId))
		{
			mDisposeFlag.Remove(windowId);
		}
		littleMap.SetActivityParam();
	}

	//战场公告面板关掉后，头像面板回原处
	private void ResetOtherPlayPanelPos()
	{
		// The task panel is shown again and the portrait goes back to the parent and position
		// saved in Start.
		LeftTaskPanel.SetActive(true);
		OplayerS.PortraitPanel.transform.parent = mPortraitParent;
		OplayerS.PortraitPanel.transform.localPosition = mPortraitPos;
	}

	#region 加载完成(没有现成回调的几个界面)
	private void loadRECHARGEACTIVITY(UnityEngine.Object prefab, object param)
	{
		// Builds the panel only if the player still has it open and none exists yet, so a late or
		// repeated bundle load is dropped. The load callbacks below follow the same rule.
		if (UIPanelState == RECHARGEACTIVITY && rechargeActivityFlag && rechargeActivityPanel == null)
		{
			rechargeActivityPanel = (GameObject)Instantiate(prefab);
			Global.UIOpenSound();
			rechargeActivityPanel.transform.parent = BGController.transform;
			rechargeActivityPanel.transform.localScale = Vector3.one;
			rechargeActivityPanel.transform.localPosition = Vector3.zero;
			// Hides the loading indicator once the panel has been built.
			JiaZai.SetActive(false);
			rechargeActivity = rechargeActivityPanel.GetComponent<RechargeActivity>();
			rechargeActivity._UiMsgReceive = this;
			// param must be a dictionary holding an int under talkid and a string under msg, or
			// the casts throw.
			Dictionary<object, object> data = (Dictionary<object, object>)param;
			rechargeActivity.Init((int)data["talkid"], (string)data["msg"]);
		}
	}

	private void loadOFFLINE(UnityEngine.Object prefab, object param)
	{
		if (UIPanelState == OFFLINE && offLineFlag && offLinePanel == null)
		{
			offLinePanel = (GameObject)Instantiate(prefab);
			Global.UIOpenSound();
			offLinePanel.transform.parent = BGController.transform;
			offLinePanel.transform.localScale = Vector3.one;
			offLinePanel.transform.localPosition = Vector3.zero;
			JiaZai.SetActive(false);
		}
	}

	private void loadMount(UnityEngine.Object prefab, object param)
	{
		if (UIPanelState == MOUNT && MountFlag && MountPanel == null)
		{
			MountPanel = (GameObject)Instantiate(prefab);
			Global.UIOpenSound();
			MountPanel.transform.parent = BGController.transform;
			MountPanel.transform.localScale = Vector3.one;
			MountPanel.transform.localPosition = Vector3.zero;
			JiaZai.SetActive(false);
			mount = MountPanel.GetComponent<Mount>();
			mount.mUiMsgReceive = this;
			// Here param is the string handed on to Mount.Init.
			mount.Init((string)param);
		}
	}

	private void loadZhuanShengShiZhe(UnityEngine.Object prefab, object param)
	{
		if (UIPanelState == ZHUANSHENGSHIZHE && ZhuanShengShiZheFlag && ZhuanshengPanel == null)
		{
			ZhuanshengPanel = (GameObject)Instantiate(prefab);
			Global.UIOpenSound();
			// Unlike the other panels here, this one is parented to Windows rather than the
			// background frame, and it sits at z -100.
			ZhuanshengPanel.transform.parent = Windows.transform;
			ZhuanshengPanel.transform.localScale = Vector3.one;
			ZhuanshengPanel.transform.localPosition = new Vector3(0, 0, -100f);
			JiaZai.SetActive(false);
		}
	}
	#endregion
}
