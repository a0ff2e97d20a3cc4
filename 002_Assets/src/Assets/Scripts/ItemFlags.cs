using InterMsg;

// InterItem.mItemFlags bits: bound is InterItem.ITEM_FLAG_BIND (1, also tested as "& 0x1" in LocalDepotController);
// the temporary binding that shows the same bound icon is taken as ITEM_FLAG_USE_BIND.
public enum ItemFlags
{
	BTF_BIND = InterItem.ITEM_FLAG_BIND,
	BTF_TEMP = InterItem.ITEM_FLAG_USE_BIND
}
