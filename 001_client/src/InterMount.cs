/*
 * Holds one mount's flags, index, activation state, type, sub-level, current and next experience,
 * and flat stat bonuses. The experience values are unsigned, so they cannot hold negatives.
 */
namespace InterMsg
{
	public class InterMount
	{
		public int mFlags;
		public int mIndexId;
		public int mIsActivate;
		public int mTypeId;
		public int mSubLevelNum;
		public uint mUExp;
		public uint mNextExp;
		public int mAdd_hp;
		public int mAdd_mp;
		public int mAdd_ac;
		public int mAdd_acmax;
		public int mAdd_mac;
		public int mAdd_macmax;
		public int mAdd_dc;
		public int mAdd_dcmax;
		public int mAdd_mc;
		public int mAdd_mcmax;
		public int mAdd_sc;
		public int mAdd_sc_max;
		public int mAdd_luck;
		public int mAdd_crit_rate;
		public int mAdd_accuracy;
		public int mAdd_dodge;
		public int mAdd_xuxue_prob;
		public int mAdd_xuxue_pres;
		public int mAdd_comat_effectiveness;
	};

}
