/*
 * Holds the data for one map object as plain public fields, with no behavior of its own. Client
 * handlers fill it in, for example the shop goods and show flags written by the NPC handlers. The
 * collections and strings start as empty rather than null; mInfoMounts is the only reference field
 * left null until something sets it.
 */
using System.Collections.Generic;

namespace InterMsg
{
	// 地图上的对象：玩家、怪物、NPC、物品
	public class InterGhost
	{
		/// <summary>
		/// readNpcGoods overwrites this with the shop's srcid; map lookups use the decimal string
		/// of the server id as the key.
		/// </summary>
		public uint mID;
		public int mType;
		/// <summary>
		/// Strings default to "" so readers can use them without null checks.
		/// </summary>
		public string mName = "";
		public int mX;
		public int mY;
		public int mDir;
		public int mDead;

		public int mLevel;
		public int mRebornLevel;
		public int yuanshenlevel;
		public int timelevel;
		public int mGhostJob;
		public int mGhostGender;
		public int mVip;
		public int mHp;
		public int mMaxHp;
		public int mMp;
		public int mMaxMp;
		public int mGameMoney;
		public int mLuckyValue;
		public int mAllce;

		public int mAC;
		public int mMaxAC;
		public int mMAC;
		public int mMaxMAC;
		public int mDC;
		public int mMaxDC;
		public int mMC;
		public int mMaxMC;
		public int mSC;
		public int mMaxSC;
		public int mAccuracy;
		public int mDodge;
		public int mRemainTimeTipEquipt;

		public int mCloth;
		public int mWeapon;
		public int mWing;
		public int mMount;
		public int mTeXiao;
		public int mEquipEffect;
		public Dictionary<int, int> mModel = new Dictionary<int, int>();

		public int mNameColor;
		public string mNamePre = "";
		public string mNamePro = "";
		public string mGuildName = "";
		public int mGuildTitle;
		public int MemberDonation;
		public int mGroupID;
		public int mTeamID;
		public string mTeamName = "";
		public int mPKState;
		public int mPKValue;
		public string mAI = "";

		public int mMapItemOwner;
		public int mMapItemType;

		/// <summary>
		/// Written by netNotifyNpcShowFlags while it holds the mGhosts lock.
		/// </summary>
		public int mNpcShowFlags;
		/// <summary>
		/// Set together with mNpcGoods by readNpcGoods. Each shop message replaces both, so only
		/// the latest page is held.
		/// </summary>
		public int mNpcGoodPage;
		public List<InterGoods> mNpcGoods = new List<InterGoods>();

		public Dictionary<object, object> mStatus = new Dictionary<object, object>();
		public Dictionary<object, object> mInfoItems = new Dictionary<object, object>();
		/// <summary>
		/// Left null until assigned, unlike the dictionaries above.
		/// </summary>
		public InterMount mInfoMounts;
	};
}
