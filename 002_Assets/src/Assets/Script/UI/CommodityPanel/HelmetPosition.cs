using InterMsg;

// Worn slots the mall repairs (item positions, InterItem.ITEM_*_POSITION; the wing at -62 as in Wing.cs).
// Ornaments/WeqponEx are read as the two bracelet slots; Fashion and SecondWin are fixed by nothing: values free.
public enum HelmetPosition
{
	HP_Weapon = InterItem.ITEM_WEAPON_POSITION,
	HP_ClothArmor = InterItem.ITEM_CLOTH_POSITION,
	HP_armet = InterItem.ITEM_HAT_POSITION,
	HP_Rin = InterItem.ITEM_RING1_POSITION,
	HP_Rin_2 = InterItem.ITEM_RING2_POSITION,
	HP_Ornaments = InterItem.ITEM_GLOVE1_POSITION,
	HP_WeqponEx = InterItem.ITEM_GLOVE2_POSITION,
	HP_Necklace = InterItem.ITEM_NICKLACE_POSITION,
	HP_belt = InterItem.ITEM_BELT_POSITION,
	HP_shoes = InterItem.ITEM_BOOT_POSITION,
	HP_Wing = -62,
	HP_Fashion = -72,
	HP_SecondWin = -74
}
