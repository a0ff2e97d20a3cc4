// Bag positions: 0-99 everywhere the code looks through the bag.
public enum ContextPosition
{
	CP_BAG_BEGIN = 0,
	CP_BAG_END = 100
}
