/*
 * Stores an NPC's map, names and tile behind DD getters. DDFullNpcName returns mNpcName alone, the
 * same value as DDNpcName.
 */
namespace InterMsg
{
	public class InterMapMiniNpc
	{
		public string mMapID;
		public string mNpcName;
		public string mAliasName;
		public string mNpcAddName;
		public int mX;
		public int mY;

		public string DDMapID()
		{
			return mMapID;
		}
		public string DDNpcName()
		{
			return mNpcName;
		}
		public string DDFullNpcName()
		{
			return mNpcName;
		}
		public int DDX()
		{
			return mX;
		}
		public int DDY()
		{
			return mY;
		}
	};

}
