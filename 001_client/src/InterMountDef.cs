/*
 * Defines a mount type: resource and coin IDs, experience needed, grade, the player level and job
 * needed, and the type it upgrades to. It also holds base stat bonuses and a second bonus set
 * suffixed _up. GetPhase derives a phase number from a type ID.
 */
namespace InterMsg
{
	public class InterMountDef
	{
		public int mType_id;
		public int mResource_id;
		public int mCoin_id;
		public uint mNextExp;
		public int mGrade;
		public int mNeed_player_level;
		public int mNeed_job;
		public int mUp_to_type_id;
		public string mName;
		public string mDesp;
		public int mSub_level_num;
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
		public int mAdd_xuxue_pre;
		public int mAdd_Speed;
		public int mAdd_comat_effectiveness;
		public int mAdd_hp_up;
		public int mAdd_mp_up;
		public int mAdd_ac_up;
		public int mAdd_acmax_up;
		public int mAdd_mac_up;
		public int mAdd_macmax_up;
		public int mAdd_dc_up;
		public int mAdd_dcmax_up;
		public int mAdd_mc_up;
		public int mAdd_mcmax_up;
		public int mAdd_sc_up;
		public int mAdd_sc_max_up;
		public int mAdd_luck_up;
		public int mAdd_crit_rate_up;
		public int mAdd_accuracy_up;
		public int mAdd_dodge_up;
		public int mAdd_xuxue_prob_up;
		public int mAdd_xuxue_pres_up;
		public int mAdd_comat_effectiveness_up;

		/// <summary>
		/// Integer division by 10,000,000 keeps only the higher digits: 20000005 gives 2, and any
		/// ID under 10,000,000 gives 0. The initial value of 1 is always overwritten.
		/// </summary>
		public static int GetPhase(int Type_id)
		{
			int result = 1;
			result = Type_id / 10000000;
			return result;
		}
	}
}
