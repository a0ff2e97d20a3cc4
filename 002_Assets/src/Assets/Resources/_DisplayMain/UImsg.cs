// uiToui codes of the notice, register and no-network panels; each is the UIMsgType code of the case it means.
public enum UImsg
{
	SYS_REMOVE_NONETWORKTIPS = UIMsgType.QUITNONETWORKTIPS,
	SYS_HIDE_REGISTER = UIMsgType.QUITREGISTERPANEL,
	SYS_HIDE_NOTICE = UIMsgType.QUITNOTICEPANEL,
	NEW_LOGIN = UIMsgType.LOGINPANEL,
	ENTER_SELECTECHARACTER = UIMsgType.SELECTCHARACTERPANEL
}
