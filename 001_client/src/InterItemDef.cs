/*
 * Holds an item type's definition fields, plus static range tests that classify positions and type
 * IDs. The bag, depot, treasure-depot, YuanShen and worn checks take positions; the rest take type
 * IDs. Each test is a plain comparison, except IsDrug, which also scans the Drug table, and
 * Isshenqi, which looks up the shared shenqi dictionary. IsEquipment calls IsWingEquip and
 * IsMounstEquip, so changing those ranges changes it too.
 */
using System.Collections.Generic;






namespace InterMsg
{
    public class InterItemDef
    {
        /// <summary>
        /// The bag end value 49 is exclusive, since IsPosInBag tests &lt; 49. TREASURE_DEPOT_END
        /// 2360 is inclusive, since IsPosInTreasureDepot tests &lt;=.
        /// </summary>
        private const int ITEM_BAG_BEGIN = 0;
        private const int ITEM_BAG_SIZE = 49;
        private const int ITEM_BAG_END = 49;
        private const int ITEM_DEPOT_BEGIN = 1000;
        private const int ITEM_DEPOT_SIZE = 48;
        private const int ITEM_CONSIGN_BEGIN = 100;
        private const int ITEM_CONSIGN_SIZE = 5;
        private const int ITEM_CONSIGN_END = 105;
        private const int ITEM_YUANSHEN_BEGIN = -1000;
        private const int ITEM_YUANSHEN_SIZE = 20;
        private const int TREASURE_DEPOT_BEGIN = 2000;
        private const int TREASURE_DEPOT_SIZE = 360;
        private const int TREASURE_DEPOT_END = 2360;
        public const int ITEM_UPGRADE_STONE_BEGIN = 19016;
        public const int ITEM_UPGRADE_STONE_END = 19020;
        /// <summary>
        /// These flags use the same bit values as InterItem's flags, plus ITEM_FLAG_JIANDING at 8,
        /// and all of them combine in one int.
        /// </summary>
        public const int ITEM_FLAG_BIND = 1;
        public const int ITEM_FLAG_USE_BIND = 2;
        public const int ITEM_FLAG_JIPING = 4;
        public const int ITEM_FLAG_JIANDING = 8;

        public System.Collections.Generic.List<object> mPlusA = new   System.Collections.Generic.List<object>();
        /// <summary>
        /// Shared by every instance and keyed by type ID. It starts empty, so Isshenqi returns
        /// false for every ID until entries are added.
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, Dictionary<string,int>> shenqi = new   System.Collections.Generic.Dictionary<int, Dictionary<string, int>>();
        /// <summary>
        /// Type IDs that IsDrug matches one by one, in addition to its ranges. The declared size 18
        /// must equal the initializer count or the code does not compile.
        /// </summary>
        public static int[] Drug = new int[18] {100755,100788,10161,10250,10157,10156,10146,10145,10130,10129,10090,10089,10078,10077,10251,10288,10266,10277};
       
        public string mName;
        public string mDesp;

        public int mTypeID;

        public int mIconID;
        public int mPrice;
        public int mTeXiao;
        public int mWeight;
        public int mDurationMax;
        public int mNeedType;
        public int mNeedParam;
        public int mNeedParam2;
        public int mColor;
        public int mResourceID;

        public int mAC;
        public int mACMax;
        public int mMAC;
        public int mMACMax;
        public int mDC;
        public int mDCMax;
        public int mMC;
        public int mMCMax;
        public int mSC;
        public int mSCMax;
        public int mLuck;
        public int mCurse;

        public int mAccuracy;
        public int mDodge;
        public int mAntiMagic;
        public int mAntiPoison;
        public int mHpRecover;
        public int mMpRecover;
        public int mPoisonRecover;
        public int mXixueProb;
        public int mXixuePres;
        public int mFantanProb;
        public int mFantanPres;
        public int mMaxHp;
        public int mMaxMp;
        public int mMaxHpPres;
        public int mMaxMpPres;

        public int mOverLay;
        public int SubType;
        public int HPChange;
        public int MPChange;
        public int ZipType;
        public int ZipNumber;
        public int mComatEffectiveness;
        public int mQuality;
        public int mCompositeId;
        public int mDoActionType;

        /// <summary>
        /// Returns the literal 49, the same bound IsPosInBag uses, so bag positions run from 0 to
        /// 48.
        /// </summary>
        public static int BagSize()
       {
   return 49;
        }
      
        #region

        public static bool IsPosInBag(int pos)
        {
            if ((pos >= 0) && (pos < 49)) { return true; }
            return false;
        }
        /// <summary>
        /// Accepts -24 (InterItem.ITEM_DIAMOND_POSITION) up to 48, covering equip slots and bag
        /// together. Any integer in between passes, named slot or not; for example, -5 and 0 both
        /// pass.
        /// </summary>
        public static bool IsAllBag(int pos)
        {

            if ((pos >= InterItem.ITEM_DIAMOND_POSITION) && (pos < 49)) { return true; }
            return false;
        }
        /// <summary>
        /// Inclusive range -48 to -30, so 19 positions pass; -29 and -49 fail.
        /// </summary>
        public static bool IsPosInYuanShen(int pos)
        {
            if ((pos >= -48) && (pos <= -30)) { return true; }
            return false;
        }

        /// <summary>
        /// add extends the base 48 slots. With add 12, positions 1000 to 1059 pass and 1060 fails;
        /// a negative add shrinks the range.
        /// </summary>
        public static bool IsPosInDepot(int pos, int add)
        {
            if ((pos >= ITEM_DEPOT_BEGIN) && (pos < ITEM_DEPOT_BEGIN + 48 + add)) { return true; }
            return false;
        }

        /// <summary>
        /// Both ends are inclusive, so 2000 through 2360 pass, which is 361 positions.
        /// </summary>
        public static bool IsPosInTreasureDepot(int pos)
        {
            if ((pos >= TREASURE_DEPOT_BEGIN) && (pos <= TREASURE_DEPOT_END)) { return true; }
            return false;
        }

        /// <summary>
        /// Inclusive type ID range from 150000 to 300039.
        /// </summary>
        public static bool IsYuanShenEquip(int typeID)
        {
            if ((typeID >= 150000) && (typeID <= 300039)) { return true; }
            return false;
        }

        /// <summary>
        /// Takes a type ID, not a position: IDs 19016 to 19020 inclusive pass.
        /// </summary>
        public static bool IsPosInUpgradeStone(int typeID)
        {
            if ((typeID >= ITEM_UPGRADE_STONE_BEGIN) && typeID <= (ITEM_UPGRADE_STONE_END)) { return true; }
            return false;
        }

       

        /// <summary>
        /// Any position below -1 counts as worn. That covers every negative slot constant and the
        /// YuanShen positions -48 to -30; -1 and 0 fail.
        /// </summary>
        public static bool IsPosOnLoad(int pos)
        {
            if (pos < -1) { return true; }
            return false;
        }
       

        /// <summary>
        /// Both bounds are exclusive: 10000 and 19999 fail, 10001 passes. The second range is
        /// exactly the one IsMagicEquipment tests.
        /// </summary>
        public static bool IsDissipative(int type_id)
        {
            if ((type_id > 10000 && type_id < 19999) || (type_id > 120000 && type_id < 129999))
            { return true; }
            return false;
        }

        /// <summary>
        /// Scans Drug first, then falls back to four exclusive ranges. For example, 10050 passes by
        /// range (10041 &lt; 10050 &lt; 10061), while 100755 passes only through the table.
        /// </summary>
        public static bool IsDrug(int type_id)
        {
            bool result = false;
            for (int i = 0; i < Drug.Length; i++)
            {
                if (Drug[i] == type_id)
                {
                    result = true;
                    break;
                }
            }
                if (result || (type_id > 10041 && type_id < 10061) || (type_id > 120000 && type_id < 120100) || (type_id > 10068 && type_id < 10072) || (type_id > 10115 && type_id < 10121))
            { return true; }
            return false;
        }



        public static bool IsWingEquip(int type_id)
        {
            if (type_id > 310000 && type_id < 310050)
            { return true; }
            return false;
        }
        /// <summary>
        /// Ranges are exclusive and skip 120001 to 120099, the band IsDrug accepts. So 120050 is
        /// not equipment here, even though IsMagicEquipment accepts it. Wing and mount equipment
        /// are added through their own checks.
        /// </summary>
        public static bool IsEquipment(int type_id)
        {
            if ((type_id > 20000 && type_id < 100244) ||
                (type_id > 110000 && type_id < 120001) ||
                (type_id > 120099 && type_id < 249999)  ||
                IsWingEquip (type_id)||
                IsMounstEquip(type_id))
            { return true; }
            return false;
        }
        public static bool IsMagicEquipment(int type_id)
        {
            if (type_id > 120000 && type_id < 129999)
            { return true; }
            return false;
        }
        /// <summary>
        /// Lower bound inclusive, upper exclusive: 130000 passes, 139999 fails.
        /// </summary>
        public static bool IsGemStone(int type_id)
        {
            if (type_id >= 130000 && type_id < 139999)
            { return true; }
            return false;
        }

        public static bool IsWeapon(int type_id)
        {
            if (type_id > 20000 && type_id < 29999)
            { return true; }
            return false;
        }
        public static bool IsCloth(int type_id)
        {
            if (type_id > 30000 && type_id < 39999)
            { return true; }
            return false;
        }
        /// <summary>
        /// This range contains the whole IsCloth, IsMedalItems and IsMagicEquipment ranges, so any
        /// ID passing those passes here too.
        /// </summary>
        public static bool IsLoadEquipment(int type_id)
        {
            if (type_id > 30000 && type_id < 129999)
            { return true; }
            return false;
        }
        #region
        /// <summary>
        /// Matches 10001 to 10006, plus the single ID 10041.
        /// </summary>
        public static bool IsEscapeItems(int type_id)
        {
            if ((type_id > 10000 && type_id < 10007) || (type_id == 10041))
            { return true; }
            return false;
        }
        #endregion
        public static bool IsMedalItems(int type_id)
        {
            if (type_id > 80000 && type_id < 90000)
            { return true; }
            return false;
        }

        /// <summary>
        /// Returns true for any key present in shenqi, whatever its value.
        /// </summary>
        public static bool Isshenqi(int type_id)
        {
            if (shenqi.ContainsKey(type_id))
            { return true; }
            return false;
        }

        /// <summary>
        /// Exclusive bounds, so 600001 to 699999 pass; IsEquipment includes these IDs.
        /// </summary>
        public static bool IsMounstEquip(int type_id)
        {
            if (type_id > 600000 && type_id < 700000)
            { return true; }
            return false;
        }

        #endregion

    }
}
