/*
 * Holds one guild's name, description, notice, donations, master, level and member cap, plus four
 * untyped dictionaries of related members and guilds.
 */
using System.Collections.Generic;




namespace InterMsg
{
	public class InterGuild
	{
		public string mName;
		public int mMemberNumber;

		public int mMasterLevel;
		public string mDesp;
		public string mNotice;
		public int mDonation;
		public string mMasterName;
		public int mMydonation;

		public int mLevel ;
        public int IsKingGuild;
        public int Member_Max;

  /// <summary>
  /// None of these four dictionaries is created here, so each stays null until something assigns
  /// it.
  /// </summary>
  public   Dictionary<object, object> mRealMembers ;
  public   Dictionary<object, object> mEnteringMembers ;
  public   Dictionary<object, object> mEnemys ;
  public   Dictionary<object, object> mFriends;
	}
}
