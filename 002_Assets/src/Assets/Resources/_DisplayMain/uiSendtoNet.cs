// uiToui codes of NoNetworkTips: LOGIN shows the login panel; REBOOT_GAME (lost in game, mConnectState 5)
// goes back to login through the BACKLOGIN case.
public enum uiSendtoNet
{
	LOGIN = UIMsgType.LOGINPANEL,
	REBOOT_GAME = UIMsgType.BACKLOGIN
}
