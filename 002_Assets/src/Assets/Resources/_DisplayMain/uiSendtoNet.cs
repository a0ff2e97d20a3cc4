// uiToui codes of NoNetworkTips: LOGIN shows the login panel; REBOOT_GAME (lost in game, mConnectState 5)
// connects again through the CONNECTAGAINTIPS case (ShowConnectAgainTips: the reconnect tips and the automatic login).
public enum uiSendtoNet
{
	LOGIN = UIMsgType.LOGINPANEL,
	REBOOT_GAME = UIMsgType.CONNECTAGAINTIPS
}
