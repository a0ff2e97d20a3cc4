/*
 * Holds global paths and the texture format, and turns load requests into Loaddata records. Each
 * record goes into one of three static queues by kind: network (loadtype 1), asset (2) or local
 * (3). The first request creates a GameObject carrying a NetLoader component, kept in netloader. A
 * request only records the url, callback and parameter with state 0; nothing here runs the
 * callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GarteRel
{
	public class StaticData
	{
		/// <summary>
		/// Empty until assigned; NetLoaderVDD builds its cache and download paths from these.
		/// </summary>
		public static string LOAD_AF_PATH=string.Empty;
		public static string MAINURL=string.Empty;
		public static string SavePath=string.Empty;
		public static string ASSET_PATH=string.Empty;
		public static TextureFormat texturefmt = TextureFormat.PVRTC_RGBA4;

		/// <summary>
		/// Created once, since GarteRelInit does nothing while it exists.
		/// </summary>
		private static GameObject go = null;
		public static NetLoader netloader = null;
		
		public delegate void loaderCallBack(Loaddata loaddata);
		public delegate void loaderOK();
		/// <summary>
		/// Stored in each Loaddata; receivers cast cbparam back to the object they passed.
		/// </summary>
		public delegate void loaderComplete(byte[] data,UnityEngine.Object asset,System.Object cbparam);
		
		public static List<Loaddata> loadqueue = new List<Loaddata>();
		public static List<Loaddata> assetqueue = new List<Loaddata>();
		public static List<Loaddata> localqueue = new List<Loaddata>();
		//不同类型的加载队列
		
		public static void GarteRelInit()
		{
			if(go == null)
			{
				go = new GameObject();
				go.AddComponent<NetLoader>();
				netloader = go.GetComponent<NetLoader>();
			}
		}

		public static void getNetData(string url,loaderComplete cbfunc,System.Object cbparam)
		{
			if(netloader == null)
			{
				GarteRelInit();
			}
			
			Loaddata loaddata = new Loaddata();
			loaddata.cbfunc = cbfunc;
			loaddata.cbparam = cbparam;
			loaddata.loadtype = 1;
			loaddata.url = url;
			loaddata.state = 0;
			
			loadqueue.Add(loaddata);
		}

		public static void getAssetData(string url,loaderComplete cbfunc,System.Object cbparam)
		{
			if(netloader == null)
			{
				GarteRelInit();
			}
			
			Loaddata loaddata = new Loaddata();
			loaddata.cbfunc = cbfunc;
			loaddata.cbparam = cbparam;
			loaddata.loadtype = 2;
			loaddata.url = url;
			loaddata.state = 0;
			
			assetqueue.Add(loaddata);
		}
		public static void getLocalData(string url,loaderComplete cbfunc,System.Object cbparam)
		{
			if(netloader == null)
			{
				GarteRelInit();
			}
			
			Loaddata loaddata = new Loaddata();
			loaddata.cbfunc = cbfunc;
			loaddata.cbparam = cbparam;
			loaddata.loadtype = 3;
			loaddata.url = url;
			loaddata.state = 0;
			
			localqueue.Add(loaddata);
		}
	}
}
