/*
 * Record linking a source tile and size to a destination map and tile.
 */
namespace InterMsg
{
	public class InterMapConn
	{
		public string mMapID;
		public int mFromX;
		public int mFromY;
		public string mDesMapID;
		public string mDesMapName;
		public int mDesX;
		public int mDesY;
		public int mSize;
	};

}
