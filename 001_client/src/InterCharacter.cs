/*
 * Main character state layered on InterGhost, which supplies inherited fields such as mLevel, mHp
 * and mAllce. netNotifyMainCharacter builds a fresh instance and registers it both as
 * mMainCharacter and as a ghost on the map. netNotifyAttributeChange later overwrites its numbers
 * in place.
 */
using System.Collections.Generic;

namespace InterMsg
{
	// 主角
	public class InterCharacter : InterGhost
	{
		/// <summary>
		/// mJob and mGender are also copied to the inherited mGhostJob and mGhostGender when the
		/// character arrives.
		/// </summary>
		public int mJob;
		public int mGender;
		/// <summary>
		/// These two come from readAttributes; NOTIFY_EXP_CHANGE only reports the change and leaves
		/// them alone.
		/// </summary>
		public int mExperience;
		public int mExperienceNext;
		public int mLoadtime;
		public int mAttackMode;
		public int mVCoin;
		public int mVCoinBind;
		public int mGameMoneyBind;
		public int GuildDonation;
		public int mBagSlotAdd;
		public int mDepotSlotAdd;

		/// <summary>
		/// netNotifyAttributeChange reads the point and reborn fields in wire order (DC, MC, SC,
		/// AC, MAC, accuracy, dodge, HP, MP), not in the declaration order here.
		/// </summary>
		public int mAddAttrPoint;
		public int mRebornPropsPoint;
		public int mNeedLevel;
		public int mDownLevel;
		public int mRebornNeedGameMoney;
		public int mRebornSuccessProb;
		public int mRemainRebornTimes;
		public int mGiftRebornTimes;
		public int IncrHPMAXPoint;
		public int IncrMPMAXPoint;
		public int IncrACPoint;
		public int IncrMACPoint;
		public int IncrDCPoint;
		public int IncrMCPoint;
		public int IncrSCPoint;
		public int IncrAccuracyPoint;
		public int IncrDodgePoint;
		public int mHPMAXReb;
		public int mMPMAXReb;
		public int mACReb;
		public int mMACReb;
		public int mDCReb;
		public int mMCReb;
		public int mSCReb;
		public int mAccuracyReb;
		public int mDodgeReb;

		public string mGroupLeader = "";
		public List<Dictionary<object, object>> mGroupMembers = new List<Dictionary<object, object>>();

		public string mTradeTarget = "";
		public int mTradeDesLevel;
		public int mTradeSubmit;
		public int mTradeDesSubmit;
		public int mTradeGameMoney;
		public int mTradeDesGameMoney;
		public int mTradeVcoin;
		public int mTradeDesVcoin;
		public Dictionary<object, object> mThisTradeItems = new Dictionary<object, object>();
		public Dictionary<object, object> mDesTradeItems = new Dictionary<object, object>();

		public Dictionary<object, object> mItems = new Dictionary<object, object>();
		public Dictionary<object, object> mSkills = new Dictionary<object, object>();
		public Dictionary<object, object> mFriends = new Dictionary<object, object>();
		public Dictionary<object, object> mGuildGoods = new Dictionary<object, object>();
		public Dictionary<object, object> mConsignSellItems = new Dictionary<object, object>();
		public Dictionary<object, object> mConsignSellItemsInfo = new Dictionary<object, object>();
		public Dictionary<object, object> mConsignBuyItems = new Dictionary<object, object>();
		public InterMount mMounts = new InterMount();
	};
}
