// LittleMap.HibeOtherStatus (starts at 0): CLOSE shows the other players, the first click hides them.
public enum HIDE_CODE
{
	CLOSE = 0,
	OPEN = 1
}
