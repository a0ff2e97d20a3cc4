/*
 * Holds an equipped item's slot, luck, level, paired minimum and maximum stat bonuses and HP and
 * MP additions, and names the negative position numbers used for equip slots. InterEquipWindow
 * sets every field to zero when constructed. InterEquipWindowDef carries the same fields, with no
 * constructor and no slot numbers.
 */
namespace InterMsg
{
	public class InterEquipWindow
	{
		public int mPosition;
		public int mLuck;
		public int mLevel;

		public int mAddAC;
		public int mAddACMax;
		public int mAddMAC;
		public int mAddMACMax;
		public int mAddDC;
		public int mAddDCMax;
		public int mAddMC;
		public int mAddMCMax;
		public int mAddSC;
		public int mAddSCMax;
		public int mAddHp;
		public int mAddMp;

		public InterEquipWindow()
		{
			mPosition = 0;
			mLuck = 0;
			mLevel = 0;

			mAddAC = 0;
			mAddACMax = 0;
			mAddMAC = 0;
			mAddMACMax = 0;
			mAddDC = 0;
			mAddDCMax = 0;
			mAddMC = 0;
			mAddMCMax = 0;
			mAddSC = 0;
			mAddSCMax = 0;
			mAddHp = 0;
			mAddMp = 0;
		}

		/// <summary>
		/// Slot numbers are negative and equal the same-named InterItem constants, so an
		/// InterItem.mPosition value compares directly against them. These are static fields, not
		/// const, so they can be reassigned at runtime.
		/// </summary>
		public static int ITEM_WEAPON_POSITION = -4;
		public static int ITEM_CLOTH_POSITION = -6;
		public static int ITEM_HAT_POSITION = -8;
		public static int ITEM_RING1_POSITION = -10;
		public static int ITEM_RING2_POSITION = -11;
		public static int ITEM_GLOVE1_POSITION = -12;
		public static int ITEM_GLOVE2_POSITION = -13;
		public static int ITEM_NICKLACE_POSITION = -14;
		public static int ITEM_BELT_POSITION = -18;
		public static int ITEM_BOOT_POSITION = -20;
	}

	public class InterEquipWindowDef
	{
		public int mPosition;
		public int mLuck;
		public int mLevel;

		public int mAddAC;
		public int mAddACMax;
		public int mAddMAC;
		public int mAddMACMax;
		public int mAddDC;
		public int mAddDCMax;
		public int mAddMC;
		public int mAddMCMax;
		public int mAddSC;
		public int mAddSCMax;
		public int mAddHp;
		public int mAddMp;
	}

}
