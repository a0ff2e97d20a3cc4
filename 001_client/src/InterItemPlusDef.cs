/*
 * Carries one item-bonus definition as auto-properties: the item type it applies to, a need type
 * with five parameters, paired min and max stats, luck and curse, accuracy, dodge and crit rate,
 * resistances, recovery rates, Xixue and Fantan values, and flat and percentage HP and MP caps.
 */
namespace InterMsg
{
    public class InterItemPlusDef
    {
        public int mItemPlusDef { get; set; }
        public int mItemTypeID { get; set; }
        public int mNeedType { get; set; }
        public int mNeedParam1 { get; set; }
        public int mNeedParam2 { get; set; }
        public int mNeedParam3 { get; set; }
        public int mNeedParam4 { get; set; }
        public int mNeedParam5 { get; set; }
        public int mAC { get; set; }
        public int mACMax { get; set; }
        public int mMAC { get; set; }
        public int mMACMax { get; set; }
        public int mDC { get; set; }
        public int mDCMax { get; set; }
        public int mMC { get; set; }
        public int mMCMax { get; set; }
        public int mSC { get; set; }
        public int mSCMax { get; set; }
        public int mLuck { get; set; }
        public int mCurse { get; set; }
        public int Accuracy { get; set; }
        public int Dodge { get; set; }
        public int mCriteRate { get; set; }
        public int AntiMagic { get; set; }
        public int AntiPosion { get; set; }
        public int HpRecover { get; set; }
        public int MpRecover { get; set; }
        public int PosionRecover { get; set; }
        public int XixueProb { get; set; }
        public int XixuePres { get; set; }
        public int FantanProb { get; set; }
        public int FantanPres { get; set; }
        public int MaxHP { get; set; }
        public int MaxMP { get; set; }
        public int MaxHPPres { get; set; }
        public int MaxMPPres { get; set; }

        /// <summary>
        /// Setting mCriteRate to 0 matches the int default, so every property of a new instance is
        /// 0.
        /// </summary>
        public InterItemPlusDef()
        {
            mCriteRate = 0;
        }
    }
}
