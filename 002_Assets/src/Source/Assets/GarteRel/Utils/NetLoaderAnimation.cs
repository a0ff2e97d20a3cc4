/*
 * Caches one DisplayAnim per URL and checks a shared preloader's cache before creating a new one.
 * When an animation is dropped, its VDD data is unloaded through the NetLoaderVDD. TheInit must
 * run before LoadAnim, which reads mPreL.mAnimVDALoader.
 */
using UnityEngine;
using System.Collections.Generic;


namespace GarteRel
{
public class NetLoaderAnimation
{	
	public NetLoaderVDD 	mLoader;
	public NetLoaderAnimation		mPreLoader;
	public NetLoaderMaster			mPreL;
	Dictionary<string, DisplayAnim>	mLoaderMap = new Dictionary<string, DisplayAnim>();
	
	public void	TheInit(NetLoaderVDD loader, NetLoaderAnimation preload, NetLoaderMaster prel)
	{
		mLoader = loader;
		mPreLoader = preload;
		mPreL = prel;
	}
	public void	DestroyTheEnd()
	{
		foreach (DisplayAnim anim in mLoaderMap.Values)
		{
			anim.DestroyTheEnd();
		}
		mLoaderMap.Clear();
		mLoaderMap = null;
		mLoader = null;
		mPreL = null;
		mPreLoader = null;
	}
	
	/// <summary>
	/// A hit in mPreLoader is returned without being added to this cache, so the preloader keeps
	/// ownership of it.
	/// </summary>
	public DisplayAnim LoadAnim(string url, bool islocal)
	{
		if(!mLoaderMap.ContainsKey(url))
		{
			if(mPreLoader != null && mPreLoader.mLoaderMap.ContainsKey(url))
			{
				return mPreLoader.mLoaderMap[url];
			}
		
			DisplayAnim vis = new DisplayAnim();
			vis.TheInit(mLoader, url,mPreL.mAnimVDALoader, islocal);
			mLoaderMap.Add(url, vis);
		}
		return mLoaderMap[url];
	}
	
	
	/// <summary>
	/// Checks this cache first, then the preloader's; the VDD is unloaded only if the animation
	/// holds one.
	/// </summary>
	public	void	DestroyedAnim(string key)
	{
		DisplayAnim vis = null;
		if(mLoader == null)
		{
			return;
		}
		if(mLoaderMap.ContainsKey(key))
		{
			vis = mLoaderMap[key];
			if(vis != null && vis.mVDD != null)
			{
				mLoader.UnloadVDD(key);
			}
			mLoaderMap.Remove(key);
		}else if(mPreLoader != null && mPreLoader.mLoaderMap.ContainsKey(key))
		{
			vis = mPreLoader.mLoaderMap[key];
			if(vis != null && vis.mVDD != null)
			{
				mLoader.UnloadVDD(key);
			}
			mPreLoader.mLoaderMap.Remove(key);
		}
	}
}
}
