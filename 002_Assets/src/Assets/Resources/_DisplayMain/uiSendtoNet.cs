// uiToui codes of NoNetworkTips: LOGIN goes back to the login panel through the BACKLOGIN case (what the game had
// left cleared, the SDK's sign-in again); REBOOT_GAME (lost in game, mConnectState 5) connects again through the
// CONNECTAGAINTIPS case (ShowConnectAgainTips: the reconnect tips and the automatic login).
public enum uiSendtoNet
{
	LOGIN = UIMsgType.BACKLOGIN,
	REBOOT_GAME = UIMsgType.CONNECTAGAINTIPS
}
