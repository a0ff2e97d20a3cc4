// InterItemDef.mQuality: 1 蓝 2 紫 3 金 4 橙 5 红 (Equip.SetItemEffect, InterClient.ItemTip's name colours).
public enum E_ITEM_QUALITY
{
	Blue = 1,
	Purple = 2,
	Gold = 3,
	Orange = 4,
	Red = 5
}
