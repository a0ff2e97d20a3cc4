/// <summary>
/// Six integer codes, 0 to 5, naming the steps of an automatic connection.
/// </summary>
internal class AutoConnectState
{
	public const int NONE = 0;

	public const int NOTICE = 1;

	public const int SELECTSERVER = 2;

	public const int SELECTCHAR = 3;

	public const int CREATECHAR = 4;

	public const int ENTERGAME = 5;
}
