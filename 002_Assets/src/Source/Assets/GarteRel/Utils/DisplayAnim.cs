/*
 * Holds one animation's metadata and its VDD resource, which TheInit starts loading either locally
 * or remotely. The getters return null or -1 until the VDD reports loaded. GetIndex maps a
 * direction and a frame to a sprite index using the metadata alone.
 */
using UnityEngine;
using System.Collections.Generic;
namespace GarteRel
{
public class DisplayAnim
{
	public NetLoaderVDD 	mLoader;
	public string			mUrl;
	public int				mDirCount;
	public int				mKeyFrameCount;
	public int				mFrameCount;
	public int[]			mFrameData;

	public int[]			mData;
	public bool				mLoaded;

	public bool				mRoateEnable = false;
	public float			mRoate = 0;
	
	public VDD				mVDD = null;
	public bool				mForceLoad = false;

	public void TheInit(NetLoaderVDD loader, string url,NetLoaderAnimVDA animvdaloader , bool islocal)
	{ 
		mLoader= loader;
		mUrl = url;
		// If the URL has no metadata, the counts stay 0 and mFrameData stays null, so GetIndex
		// returns -1. The stored values must be a boxed int and an int[], or the casts throw.
		Dictionary<string,object> da = animvdaloader.getAnimVDA(mUrl);
		if(da != null)
		{
			mDirCount = (int)da["direction"];
			mKeyFrameCount = (int)da["keyframe"];
			mFrameCount = (int)da["frametotal"];
			mFrameData = (int[])da["framedata"];
		}
		if(islocal)
			mVDD = mLoader.LoadVDDLocal(mUrl);
		else 
			mVDD = mLoader.LoadAF(mUrl);
	}
	public void DestroyTheEnd()
	{
		mLoader = null;
		mVDD = null;
		mFrameData = null;
		mData = null;
		mUrl = null;
	}
	

	public bool MyHitTest(int dir, int frame, int x, int y)
	{
		
		if(mVDD == null)
		{
			// The load is retried only when forced or when the loader reports new data; otherwise
			// a null mVDD stays null.
			if(mForceLoad || mLoader.HaveNew())
			{
				mVDD = mLoader.LoadAF(mUrl);
			}
		}
		if(mVDD != null && mVDD.loaded && mFrameData != null)
		{
			if(dir < 0) dir = 0;
			if(dir >= mDirCount) dir = mDirCount - 1;
			if(frame < 0) frame = 0;
			if(frame >= mFrameCount) frame = mFrameCount -1;
			int index = (dir * 10 + mFrameData[frame]);
		}
		return false;
	}
	
	public bool isLoaded()
	{
		if(mVDD != null && mVDD.loaded)
		{
			return true;	
			
		}else
		{
			return false;
		}
	}
	public int GetHeight()
	{
		if(mVDD == null)
		{
			if(mForceLoad || mLoader.HaveNew())
			{
				mVDD = mLoader.LoadAF(mUrl);
			}
		}
		if(mVDD != null)
		{
			if(mVDD.loaded)
			{
				return 16 - mVDD.getPy(0);
			}else
			{
				return -1;
			}
		}else
		{
			return -1;
		}
	}
	public tk2dSpriteCollectionData GetGameObject()
	{
		if(mLoader == null )return null;
		if(mVDD == null)
		{ 
			// The first call only starts the load and returns null, so callers must call again
			// once mVDD.loaded is set.
			mVDD = mLoader.LoadAF(mUrl);
		}else
		{
			if(mVDD.loaded)
			{
				return mVDD.getAF();
			}
		}
		return null;
	}
	public tk2dSpriteCollectionData GetGameObjectLocal()
	{
		if(mLoader == null )return null;
		if(mVDD == null)
		{
			mVDD = mLoader.LoadVDDLocal(mUrl);
		}else
		{
			if(mVDD.loaded)
			{
				return mVDD.getAF();
			}
		}
		return null;
	}
	public int GetIndex(int dir ,int frame)
	{
		if(dir >= mDirCount)
		{
			dir = mDirCount - 1;
		}
		if(dir < 0)
		{
			dir = 0;
		}
		// Directions past 4 are mirrored: with 8 directions, dir 6 becomes 2 and dir 7 becomes 1.
		if(dir > 4){
			dir =  8 - dir;
		}
		if(frame >= mFrameCount)
			frame = mFrameCount -1;
		if(frame < 0)
		{
			frame = 0;
		}
		if(mFrameData != null){
			// Each direction takes ten slots, so dir 2 with mFrameData[frame] = 3 gives index 23.
			int index = (dir * 10 + mFrameData[frame]);
			return index;
		}
		return -1;
	} 
}
}
