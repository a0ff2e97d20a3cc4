/*
 * Caches VDD objects by url key, optionally deferring to a second loader's map (mPreLoader), which
 * is searched before its own. LoadAF serves a VDD from the disk cache under StaticData.SavePath.
 * It queues a network download through StaticData.getNetData when the key is new and no cached
 * file exists, or when reading the cached file throws; processComplate then writes the bytes to
 * the cache and initialises the waiting VDD. LoadVDDLocal instead queues a read from
 * StaticData.ASSET_PATH, finished in processAssetComplete. mLoad counts queued downloads and
 * mLoaded finished ones, and TheInit must run before anything else.
 */
using System;
using System.Collections.Generic;
using System.IO;
using InterMsg;
using UnityEngine;

namespace GarteRel
{
	public class NetLoaderVDD
	{
		/// <summary>
		/// Combined with the "data" prefix in CBdata.savepath this gives the same path LoadAF
		/// reads, SavePath + "/cache/data" + LOAD_AF_PATH + url + "/data.inf".
		/// </summary>
		private const string mypath="/cache/";

		public Dictionary<string, VDD> mVDDMap;

		/// <summary>
		/// Second loader whose map LoadAF and LoadVDDLocal check before this one's, and which
		/// receives new entries when add_pre is set; UnloadVDD removes keys from both maps.
		/// </summary>
		public NetLoaderVDD mPreLoader = null;

		/// <summary>
		/// Number of network downloads queued by LoadAF; with mLoaded it drives IsLoadeAll and
		/// LoadingPresent.
		/// </summary>
		private int mLoad = 0;

		private int mLoaded = 0;

		/// <summary>
		/// Advanced by UpdateFrame once per 40 tick units and wrapped to 0 once it passes 12.
		/// </summary>
		private int mLoadFrame = 0;

		private int mUpdateTick = 0;
		
		public NetLoaderVDD()
		{
		}
		/// <summary>
		/// The map starts null, so every load returns null until this has run; preload may be null
		/// to disable the shared lookup.
		/// </summary>
		public void TheInit(NetLoaderVDD preload)
		{
			mPreLoader = preload;
			mVDDMap = new Dictionary<string, VDD>();
		}
		/// <summary>
		/// Only this loader's VDDs are destroyed; the preloader is just detached, and the null map
		/// makes later loads return null.
		/// </summary>
		public void DestroyTheEnd()
		{
			foreach(VDD tvdd in mVDDMap.Values){
				tvdd.DestroyTheEnd();
			}
			mVDDMap.Clear();
			mVDDMap = null;
			mPreLoader = null;
			mVDDMap = null;
		}
		/// <summary>
		/// True only while mLoadFrame is exactly 1; an UpdateFrame call that advances several steps
		/// can skip past it.
		/// </summary>
		public bool HaveNew()
		{
			if(mLoadFrame == 1)
			{
				return true;
			}
			
			return false;
		}
		

		public void UpdateFrame(int tick)
		{
			// The first call only records the starting tick, so no frames are counted for it.
			if(mUpdateTick == 0)
			{
				mUpdateTick = tick;
			}
			// Catches up in 40-unit steps: from 1000 to tick 1100 the loop runs for 1040, 1080 and
			// 1120, adding 3 and leaving mUpdateTick ahead of tick.
			while(mUpdateTick < tick)
			{
				mUpdateTick += 40;
				mLoadFrame++;
			}
			// Values 0 to 12 persist between calls; only a larger count wraps to 0.
			if(mLoadFrame > 12)
			{
				mLoadFrame = 0;
			}
		}

		public bool IsLoadeAll()
		{
            // Both counters start at 0, so this is true before any download is queued.
            if (mLoaded >= mLoad) {
                return true;
            }
			return false;
		}

		public string LoadingPresent()
		{
			string result = string.Empty;	
			// With nothing queued the result is an empty string, which also avoids dividing by
			// zero.
			if(mLoad > 0)
			{
				float percent = mLoaded * 100.0f / mLoad;
				// Truncates to one decimal: mLoaded 1 and mLoad 3 give 33.333, then 333, then
				// "33.3%".
				result = (((int)(percent * 10)) / 10.0f).ToString() + "%";
			}
			return result;
		}

		/// <summary>
		/// Completion of a LoadAF download, with param being the CBdata built there. It writes the
		/// bytes where later LoadAF calls read them, counts the download as done, then initialises
		/// the VDD that LoadAF already returned.
		/// </summary>
		private void processComplate(byte[] data,UnityEngine.Object asset,System.Object param)
		{
			CBdata cbdata = (CBdata)param;
			
			string savepath = cbdata.savepath;
			savepath = StaticData.SavePath + mypath + savepath;
			// The full path always contains the '/' from mypath, so LastIndexOf never returns -1
			// here.
			string dir = savepath.Substring(0,savepath.LastIndexOf('/'));
			if(!Directory.Exists(dir))
			{
				Directory.CreateDirectory(dir);
			}
			Global.WriteBytes(savepath,data);
			mLoaded++;
			
			if(cbdata.vdd != null)
			{
				cbdata.vdd.TheInitAF((ByteArray)data,cbdata.url,false);
			}
		}

		/// <summary>
		/// Same cache write and count as processComplate, but param is the relative save path
		/// string and no VDD is initialised.
		/// </summary>
		private void vddprocessComplate(byte[] data,UnityEngine.Object asset,System.Object param)
		{
			string savepath = (string)param;
			
			savepath = StaticData.SavePath + mypath + savepath;
			string dir = savepath.Substring(0,savepath.LastIndexOf('/'));
			if(!Directory.Exists(dir))
			{
				Directory.CreateDirectory(dir);
			}
			Global.WriteBytes(savepath,data);
			mLoaded++;
		}

		/// <summary>
		/// May return a VDD that is not yet loaded; a queued download fills it later through
		/// processComplate.
		/// </summary>
		public VDD LoadAF(string url,bool add_pre = false)
		{
			if(mVDDMap == null)
			{
				return null;
			}
			
			VDD vdd;
			string spath = StaticData.SavePath + "/cache/data" + StaticData.LOAD_AF_PATH + url + "/data.inf";
			
			if(!mVDDMap.ContainsKey(url))
			{
				// Held only by the preloader: its entry is reused and not added to this map.
				if(mPreLoader != null && mPreLoader.mVDDMap.ContainsKey(url))
				{
					vdd = mPreLoader.mVDDMap[url];					
					// If the entry is unloaded and no cached file exists, it is returned unchanged
					// and no download is queued.
					if(!vdd.loaded)
					{
						if(File.Exists(spath))
						{
							byte[] bytes = null;
							try{
								bytes = Global.ReadBytes(spath);
							}catch{
								File.Delete(spath);
								mPreLoader.mVDDMap[url].DestroyTheEnd();
								mPreLoader.mVDDMap.Remove(url);
								vdd = new VDD();
								vdd.url = spath;
								mPreLoader.mVDDMap.Add(url,vdd);
								mLoad++;
								string surl = StaticData.MAINURL + "data" + StaticData.LOAD_AF_PATH + url + "/data.inf";
								CBdata cb = new CBdata();
								cb.savepath = "data" + StaticData.LOAD_AF_PATH + url + "/data.inf";
								cb.url = url;
								cb.vdd = vdd;
								StaticData.getNetData(surl,new StaticData.loaderComplete(processComplate),cb);
								return vdd;
							}
							vdd.TheInitAF((ByteArray)bytes,url,false);
							bytes = null;
						}
					}
					return vdd;
				}
				else
				{
					if(File.Exists(spath))
					{
						// A cache hit for a new key is stored in this map even when add_pre is
						// set.
						vdd = new VDD();
						vdd.url = spath;
						byte[] bytes = null;
						try{
							bytes = Global.ReadBytes(spath);
						}catch{
							File.Delete(spath);
							mVDDMap.Add(url,vdd);
							mLoad++;
							string surl = StaticData.MAINURL + "data" + StaticData.LOAD_AF_PATH + url + "/data.inf";
							CBdata cb = new CBdata();
							cb.savepath = "data" + StaticData.LOAD_AF_PATH + url + "/data.inf";
							cb.url = url;
							cb.vdd = vdd;
							StaticData.getNetData(surl,new StaticData.loaderComplete(processComplate),cb);
							return vdd;
						}
						vdd.TheInitAF((ByteArray)bytes,url,false);
						bytes = null;
						mVDDMap.Add(url,vdd);
					}
					else
					{
						vdd = new VDD();
						vdd.url = spath;
						// add_pre only picks which map holds the downloading entry; mLoad is
						// counted on this loader either way.
						if(add_pre && mPreLoader != null)
						{
							mPreLoader.mVDDMap[url] = vdd;
						}
						else
						{
							mVDDMap[url] = vdd;
						}							
						mLoad++;
						string surl = StaticData.MAINURL + "data" + StaticData.LOAD_AF_PATH + url + "/data.inf";
						CBdata cb = new CBdata();
						cb.savepath = "data" + StaticData.LOAD_AF_PATH + url + "/data.inf";
						cb.url = url;
						cb.vdd = vdd;
						StaticData.getNetData(surl,new StaticData.loaderComplete(processComplate),cb);
					}
					return vdd;
				}
			}
			else
			{
				// Already known here: retried from disk while unloaded, with the same
				// delete-and-redownload path on a read failure.
				vdd = mVDDMap[url];
				if(!vdd.loaded)
				{
					if(File.Exists(spath))
					{
						byte[] bytes = null;
						try{
							bytes = Global.ReadBytes(spath);
						}catch{
							File.Delete(spath);
							mVDDMap[url].DestroyTheEnd();
							mVDDMap.Remove(url);
							vdd = new VDD();
							vdd.url = spath;
							mVDDMap.Add(url,vdd);
							mLoad++;
							string surl = StaticData.MAINURL + "data" + StaticData.LOAD_AF_PATH + url + "/data.inf";
							CBdata cb = new CBdata();
							cb.savepath = "data" + StaticData.LOAD_AF_PATH + url + "/data.inf";
							cb.url = url;
							cb.vdd = vdd;
							StaticData.getNetData(surl,new StaticData.loaderComplete(processComplate),cb);
							return vdd;
						}
						vdd.TheInitAF((ByteArray)bytes,url,false);
						bytes = null;
					}
				}
				return vdd;
			}
		}

		/// <summary>
		/// A preloader entry wins if present, and add_pre stores a new entry there instead of here.
		/// These reads never change mLoad or mLoaded.
		/// </summary>
		public VDD LoadVDDLocal(string url,bool add_pre = false)
		{
			if(mVDDMap == null)
			{
				return null;
			}
			string surl = StaticData.ASSET_PATH+"af/"+url+"/data.inf";
			VDD vdd = null;
			if(mPreLoader != null)
			{
				if(mPreLoader.mVDDMap.ContainsKey(url))
				{
					vdd = mPreLoader.mVDDMap[url];
					return vdd;
				}
				else
				if(add_pre)
				{
					vdd = new VDD();
					vdd.url = url;
					// getLocalData only queues the request, so the map entry below exists before
					// processAssetComplete runs.
					StaticData.getLocalData(surl,new StaticData.loaderComplete(processAssetComplete),vdd);
					
					mPreLoader.mVDDMap.Add(url,vdd);
					return vdd;
				}
			}
			if(mVDDMap.ContainsKey(url))
			{				
				vdd = mVDDMap[url];
				return vdd;
			}
			else
			{
				vdd = new VDD();
				vdd.url = url;
				StaticData.getLocalData(surl,new StaticData.loaderComplete(processAssetComplete),vdd);

				mVDDMap.Add(url,vdd);
				return vdd;
			}
		}
		/// <summary>
		/// Same lookup as the other overload, but only a newly created VDD gets loadComplete;
		/// existing entries are returned untouched.
		/// </summary>
		public VDD LoadVDDLocal(string url,bool add_pre,StaticData.loaderComplete loadComplete)
		{
			if(mVDDMap == null)
			{
				return null;
			}
			string surl = StaticData.ASSET_PATH+"af/"+url+"/data.inf";
			VDD vdd = null;
			if(mPreLoader != null)
			{
				if(mPreLoader.mVDDMap.ContainsKey(url))
				{
					vdd = mPreLoader.mVDDMap[url];
					return vdd;
				}
				else
					if(add_pre)
				{
					vdd = new VDD();
					vdd.url = url;
					vdd.loadComplete = loadComplete;
					StaticData.getLocalData(surl,new StaticData.loaderComplete(processAssetComplete),vdd);
					
					mPreLoader.mVDDMap.Add(url,vdd);
					return vdd;
				}
			}
			if(mVDDMap.ContainsKey(url))
			{				
				vdd = mVDDMap[url];
				return vdd;
			}
			else
			{
				vdd = new VDD();
				vdd.url = url;
				vdd.loadComplete = loadComplete;
				StaticData.getLocalData(surl,new StaticData.loaderComplete(processAssetComplete),vdd);
				
				mVDDMap.Add(url,vdd);
				return vdd;
			}
		}
		/// <summary>
		/// Completion for LoadVDDLocal; param is the VDD itself, and TheInitAF gets true for this
		/// local data.
		/// </summary>
		private void processAssetComplete(byte[] data,UnityEngine.Object asset,System.Object param)
		{			
			VDD cbvdd = (VDD)param;
			
			cbvdd.TheInitAF((ByteArray)data,cbvdd.url,true);			
		}

		/// <summary>
		/// Removes key from both maps, destroying any non-null entry first; absent keys are
		/// ignored.
		/// </summary>
		public void UnloadVDD(string key)
		{
			if(mVDDMap.ContainsKey(key)){
				if(mVDDMap[key] != null)
				{
					mVDDMap[key].DestroyTheEnd();
					mVDDMap[key] = null;
				}
			    mVDDMap.Remove(key);
			}
			
			if(mPreLoader != null && mPreLoader.mVDDMap.ContainsKey(key))
			{
				if(mPreLoader.mVDDMap[key] != null)
				{
					mPreLoader.mVDDMap[key].DestroyTheEnd();
					mPreLoader.mVDDMap[key] = null;
				}
				mPreLoader.mVDDMap.Remove(key);
			}
		}
	}
	
	/// <summary>
	/// Carries the relative cache path, the url key and the target VDD from LoadAF to
	/// processComplate.
	/// </summary>
	public class CBdata
	{
		public string savepath = string.Empty;
		public string url = string.Empty;
		public VDD vdd = null;
	}
}
