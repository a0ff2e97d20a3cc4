// Kind of a cached asset bundle (AssetManager unloads by kind). Values free.
public enum TaskType
{
	ITEM,
	PANEL,
	MINMAP,
	NeedntUnload
}
