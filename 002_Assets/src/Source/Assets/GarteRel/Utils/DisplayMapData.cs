/*
 * Holds one decoded map: its grid size plus per-cell layer, block and cover arrays indexed [x, y].
 */
using UnityEngine;

namespace GarteRel
{
public class DisplayMapData
{
	//地图数据
	public int mVersion;
	public int mLogicWidth;
	public int mLogicHeight;
	public int mDefaultBlock;
	public bool[,] mBlockData;
	public int[,] mBkAreaData;
	public int[,] mBkImgData;
	public int[,] mFrAreaData;
	public int[,] mFrImgData;
	public int[,] mCoverData;
}
}
