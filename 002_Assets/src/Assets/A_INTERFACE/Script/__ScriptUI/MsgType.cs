// uiToui codes of SCLBActivity and TesewanfaPanel; each is the UIMsgType code of the case it means
// (OtherClick carries the panel: CHANGEUIDEPTH; after walking to an activity the panel closes).
public enum MsgType
{
	ssChatScleStates = UIMsgType.CHANGEUIDEPTH,
	SSRechargeLogin = UIMsgType.OPENCHONGZHIPANEL,
	ssOpenVIP = UIMsgType.OPENVIPPANEL,
	SSWatchActivity = UIMsgType.QUITTESEWANFAPANEL
}
