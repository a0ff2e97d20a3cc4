// EveryDay.OpenState: 0 when the server opened the sign-in panel itself (processSevenDayWindown sends msgDirection 0),
// the same test as OpenState.Close.
public enum E_EdayPanelState
{
	EPS_FALSE = (int)OpenState.Close
}
