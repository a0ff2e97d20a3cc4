namespace GarteRel
{
	// uiToui code LocalDepotController sends when it closes: the depot case (4354).
	public class wndMsgID
	{
		public const int wnd_localdepot_close = UIMsgType.QUITSDEPOTPANEL;
	}
}
