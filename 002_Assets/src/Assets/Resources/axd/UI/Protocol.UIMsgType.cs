// uiToui codes of SelectServer, paired as Login.cs sends them: a lost connection shows the no-network tips and
// closes the server list; going back closes the server list and shows the login panel.
public partial class Protocol
{
	public enum UIMsgType
	{
		netlostWndMsgType = global::UIMsgType.SHOWNONETWORKTIPS,
		ResetProcess = global::UIMsgType.QUITSELECTSERVERPANEL,
		LoadingToNowait = global::UIMsgType.QUITSELECTSERVERPANEL,
		authenMsgType = global::UIMsgType.LOGINPANEL
	}
}
