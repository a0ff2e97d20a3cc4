/*
 * One safe area: a centre tile plus mSize, the Manhattan radius InterMap.IsInSafeArea tests.
 */
namespace InterMsg
{
	public class InterMapSafeArea
	{
		public string mMapID;
		public int mX;
		public int mY;
		public int mSize;
	};
}
