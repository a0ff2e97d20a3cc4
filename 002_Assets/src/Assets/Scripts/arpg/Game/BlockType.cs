// DisplayMap.GetBlockLogic values: DisplayMap.CrossAutoFindRoad tests "value > 100 || (value > 0 && !mWalkThrow)" the same way.
public enum BlockType
{
	BLOCK_NONE = 0,
	BLOCK = 100
}
