/*
 * Holds one map's IDs, file, weather, links, safe areas, mini-map NPCs, ghosts and PK, revive and
 * mount options. It also answers whether a tile lies in a safe area. Only the two ghost
 * dictionaries are created here; mConn, mSafeArea and mMiniNpc stay null until assigned.
 */
using System;
using System.Collections.Generic;





namespace InterMsg
{
	public class InterMap
	{
		public string mMap_ID = "";
		public string mLastMap_ID;
		public string mMapFile;
		public int mMiniMapID;
		public int mMaskType;
		public int mWeather  = -1 ;
        public string mName;

		public  System.Collections.Generic.List<object> mConn;
		public  System.Collections.Generic.List<InterMapSafeArea> mSafeArea;
		public  System.Collections.Generic.List<InterMapMiniNpc> mMiniNpc;


		public  System.Collections.Generic.Dictionary<string, InterGhost> mGhosts=new  System.Collections.Generic.Dictionary<string, InterGhost>();
		public  System.Collections.Generic.Dictionary<object, InterGhost> mMiniGhosts = new  System.Collections.Generic.Dictionary<object, InterGhost>();
		public bool mRunMonster;
		public bool mRunPlayer;

		public int mOptionPKProhibit;
		public int mOptionPKAllow;

		public int mOptionAutoAlive;
		public int mNotmount;
		public InterMap()
		{
			mMiniMapID = -1;
		}

		/// <summary>
		/// Uses Manhattan distance. An area at (10,10) with mSize 3 contains (12,11), since 2+1=3,
		/// but not (13,11), at 4. The scan locks the list, so writers that also lock it cannot
		/// change it mid-scan. A null list gives false.
		/// </summary>
		public bool IsInSafeArea(int x, int y)
		{
			if (mSafeArea != null)
			{
				lock (mSafeArea)
				{
					for (int i = 0; i < mSafeArea.Count; i++)
					{
						InterMapSafeArea sa = mSafeArea[i];
						if (Math.Abs(sa.mX - x) + Math.Abs(sa.mY - y) <= sa.mSize)
						{
							return true;
						}
					}
				}
			}
			return false;
		}
	};
}
