namespace InterMsg
{
	// 装备位置: the InterItem.mPosition of each worn slot. Transaction.cs puts an item of class typeId/10000
	// in -(class*2) (2..4, 7..12) and class 5/6 in the ring/glove pairs; CheckRoleId asks these names for the same classes.
	public enum InterEquipParam
	{
		EEPK_WING_FIRST = InterItem.ITEM_WEAPON_POSITION,
		EEPK_HALO_FIRST = InterItem.ITEM_CLOTH_POSITION,
		EEPK_TETRAHEDRON_FIRST = InterItem.ITEM_HAT_POSITION,
		EEPK_IDOL_FIRST = InterItem.ITEM_RING1_POSITION,
		EEPK_IDOL_LAST = InterItem.ITEM_RING2_POSITION,
		EEPK_TALISMAN_FIRST = InterItem.ITEM_GLOVE1_POSITION,
		EEPK_TALISMAN_LAST = InterItem.ITEM_GLOVE2_POSITION,
		EEPK_SOLID_TOP1 = InterItem.ITEM_NICKLACE_POSITION,
		EEPK_SOLID_TOP2 = InterItem.ITEM_HUIZHANG_POSITION,
		EEPK_SOLID_FOOT1 = InterItem.ITEM_BELT_POSITION,
		EEPK_SOLID_FOOT2 = InterItem.ITEM_BOOT_POSITION,
		EEPK_SOLID_BACKPACK1 = InterItem.ITEM_HUNQI_POSITION,
		EEPK_SOLID_BACKPACK2 = InterItem.ITEM_DIAMOND_POSITION
	}
}
