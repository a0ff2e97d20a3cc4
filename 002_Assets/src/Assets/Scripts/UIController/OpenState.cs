// EveryDay.OpenState: Close (0) when the server opened the sign-in panel itself (msgDirection 0); buttons open it with -1.
public enum OpenState
{
	Close = 0
}
