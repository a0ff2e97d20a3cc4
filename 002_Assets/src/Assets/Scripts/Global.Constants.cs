// Global's nested code tables and constants.
public partial class Global
{
	// Activity window ids (windownid / mDisposeFlag keys sent by the server). COUNT_TIME_THREE is the online gift, 112
	// (ActivityController: "112 在线奖励"); the others are fixed by nothing: values free, distinct from the ids ActivityController lists.
	public enum ActivityType
	{
		COUNT_TIME_THREE = 112,
		XMZT = 1001,
		GRZT,
		YQBHD,
		KF,
		KFWOW,
		ZSZD,
		MLWL,
		MLWL_TWO,
		YLJT,
		BOSSZT,
		ZJL,
		MGZ,
		JZ,
		COUNT_TIME_FOUR,
		WDCL_REFRESH_MONSTER,
		SFTG,
		COUNT_TIME_ONE,
		COUNT_TIME_TWO,
		REFRESH_DAILY_ACTIVITY
	}

	// uiToui codes sent by SmelterTips; each is the UIMsgType code of the case it means.
	// HideAllButtonCollider has no case in uiToui: value free.
	public enum MsgType
	{
		ShowShortcutBarPanel = UIMsgType.SHORTCUTBAR,
		HidePortrait = UIMsgType.HIDELIFTTOP,
		ShowSmelter = UIMsgType.SHOWFURNACEPANEL,
		CloseSmelter = UIMsgType.QUITFURNACEPANEL,
		CloseGuideUI = UIMsgType.QUITSMELTERTIPS,
		HideAllButtonCollider = 16160
	}

	// uiToui codes of the skill pad: PadIsNotClose goes with the pad's gameObject like every OtherClick (CHANGEUIDEPTH);
	// IsBuySkill opens the mall.
	public enum Windows
	{
		PadIsNotClose = UIMsgType.CHANGEUIDEPTH,
		IsBuySkill = UIMsgType.SHOWMALLPANEL
	}

	// uiToui code for a text tip (ShowInfo carries the text, like EquipIntensify's 4872).
	public enum ChatMessage
	{
		ShowInfo = UIMsgType.ADDTASKTIPS
	}

	// NetLoadData type of ChangItemTips' icons: dataLoadOk hands 1032 to ChangItemTips.Update_RoleIcon.
	public enum DATATABLE
	{
		IMAGE = UIMsgType.SHOWCHANGITEM
	}

	// Button type given to RotaryContrillers.checkTrans: skills are 1283 there (normal attack), items 1027 (Equip.cs).
	public enum TransButtonName
	{
		SkillPanel = UIMsgType.SKILLPANEL
	}

	// The four mount-equipment positions (InterItem.mPosition). Fixed by nothing: values free, after the wing slot -62.
	public const int Q_Mount_Position_Saddle = -64;
	public const int Q_Mount_Position_Headgear = -66;
	public const int Q_Mount_Position_Hoof = -68;
	public const int Q_Mount_Position_Pendant = -70;
}
