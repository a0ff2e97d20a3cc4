// Storage module given to InterClient.SortItem. The depot is 1 (LocalDepotController sorts it with SortItem(1));
// the bag 0 and the treasure depot 2 are free.
public enum COMMON_MODULE
{
	STORAGE_MODULE = 0,
	SAFE_STORAGE_MODULE = 1,
	TREASURE_STORAGE_MODULE = 2
}
