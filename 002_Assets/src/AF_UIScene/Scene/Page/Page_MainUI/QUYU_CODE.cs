// LittleMap.packUpStatus (starts at 0): CLOSE is the unfolded map, the first click folds it.
public enum QUYU_CODE
{
	CLOSE = 0,
	OPEN = 1
}
