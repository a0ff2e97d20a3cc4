// InterItemDef.mQuality as Transaction.cs names it; the effect colour it picks matches Equip.SetItemEffect (1 蓝 ... 5 红).
public enum eSortmentType
{
	QUALITY_BLUE = 1,
	QUALITY_PURPLE = 2,
	QUALITY_BLACK_GOLD = 3,
	QUALITY_RED_GOLD = 4,
	QUALITY_GREEN = 5
}
