// Smelter tabs, in their button order. Values free.
public enum SmelterUIIndex
{
	QhZb,
	BsHc,
	BsXq,
	ZbXl,
	SjHc,
	ZbHc
}
