/*
 * Describes one item instance: its position, type, durability, flags, upgrades, stat bonuses,
 * stones, talisman growth and quality. mItemFlags is a bit set built from the ITEM_FLAG_* values.
 * For worn items, mPosition holds one of the negative slot constants. The constructor sets
 * mSubType to -1 and resets most counters to zero; mValidation starts at 1.
 */
namespace InterMsg
{
	public class InterItem
	{
		/// <summary>
		/// Each flag is a separate bit, so flags combine with | and are tested with &amp;. For
		/// example, mItemFlags 5 means ITEM_FLAG_BIND (1) and ITEM_FLAG_JIPING (4) are both set.
		/// </summary>
		public const int ITEM_FLAG_BIND = 1;
		public const int ITEM_FLAG_USE_BIND = 2;
		public const int ITEM_FLAG_JIPING = 4;
		// IF_IDDED (鉴定): no code fixes its bit; the next one after ITEM_FLAG_* 1/2/4
		public enum ItemFlags { IF_IDDED = 8 }

		/// <summary>
		/// Equip slots are negative, so they never collide with bag positions 0 to 48. This set
		/// adds -16, -22 and -24 beyond the slots listed in InterEquipWindow.
		/// </summary>
		public const int ITEM_WEAPON_POSITION = -4;
		public const int ITEM_CLOTH_POSITION = -6;
		public const int ITEM_HAT_POSITION = -8;
		public const int ITEM_RING1_POSITION = -10;
		public const int ITEM_RING2_POSITION = -11;
		public const int ITEM_GLOVE1_POSITION = -12;
		public const int ITEM_GLOVE2_POSITION = -13;
		public const int ITEM_NICKLACE_POSITION = -14;
		public const int ITEM_HUIZHANG_POSITION = -16;

		public const int ITEM_BELT_POSITION = -18;
		public const int ITEM_BOOT_POSITION = -20;
		public const int ITEM_HUNQI_POSITION = -22;
		public const int ITEM_DIAMOND_POSITION = -24;

		public int mIconID;
		public int mPosition;
		public int mTypeID;
		public string mName = "";
		public int mSubType;
		public int mDuraMax;
		public int mDuration;
		public int mRemainTime;

		public int mItemFlags;
		public int mLevel;
		public int mUpgradeCount;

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
		public int mUpdAC;
		public int mUpdMAC;
		public int mUpdDC;
		public int mUpdMC;
		public int mUpdSC;
		public int mLuck;

		public int mProtect;
		public int mNum;
		public int washprayadd;
		public int washprayflags;
		public int mWashPrayAdd;
		public int mWashPrayflags;


		public int mPAC;
		public int mPMAC;
		public int mPDC;
		public int mPMC;
		public int mPSC;

		public int mPAccuracy;
		public int mPDodge;
		public int mCritRate;

		public int mTalisman_level;
		public int mTalisman_exp;
		public int mTalisman_hp;
		public int mTalisman_ac;
		public int mTalisman_acm;
		public int mTalisman_mac;
		public int mTalisman_macm;
		public int mTalisman_dc;
		public int mTalisman_dcm;
		public int mTalisman_sc;
		public int mTalisman_scm;
		public int mTalisman_mc;
		public int mTalisman_mcm;
		public int mZipNum;
		public int mStone1;
		public int mStone2;
		public int mStone3;
		public int mStone4;
		public int show_flags;
		public int mComat_effectiveness;
		public int mValidation = 1;
		public int mQuality;

		public InterItem()
		{
			mPosition = 0;
			mTypeID = 0;
			// Only mSubType starts non-zero here. Fields not set here, such as mAddACMax or the
			// talisman values, keep the int default of 0.
			mSubType = -1;
			mDuraMax = 0;
			mDuration = 0;
			mItemFlags = 0;
			mLevel = 0;
			mUpgradeCount = 0;

			mAddAC = 0;
			mAddMAC = 0;
			mAddDC = 0;
			mAddMC = 0;
			mAddSC = 0;
			mAddHp = 0;
			mAddMp = 0;
			mUpdAC = 0;
			mUpdMAC = 0;
			mUpdDC = 0;
			mUpdMC = 0;
			mUpdSC = 0;
			mLuck = 0;
			mProtect = 0;
			mStone1 = 0;
			mStone2 = 0;
			mStone3 = 0;
			mStone4 = 0;
			show_flags = 0;
		}
	};
}
