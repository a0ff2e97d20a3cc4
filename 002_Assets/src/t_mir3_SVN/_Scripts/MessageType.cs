// uiToui codes of the SDK receiver. SWITCH_LOGIN_SUCCESS carries uid/sessionId/pid, which only the GETUSEID (5635) case reads;
// a failed or switched sign-in drops the login panel and shows it again; END_GAME goes back to login from the game.
public enum MessageType
{
	SWITCH_LOGIN_SUCCESS = UIMsgType.GETUSEID,
	SWITCH_LOGIN_FAIL = UIMsgType.QUITLOGINPANEL,
	SHOW_LOGIN_SCENCE = UIMsgType.LOGINPANEL,
	END_GAME = UIMsgType.BACKLOGIN
}
