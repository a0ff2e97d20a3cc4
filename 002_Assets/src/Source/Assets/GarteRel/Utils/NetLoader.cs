/*
 * MonoBehaviour that runs three polling coroutines over StaticData's shared queues. LOAD fetches
 * raw bytes from loadqueue, Asset fetches bundles from assetqueue, and Local loads bundles from
 * localqueue without a query suffix. Each coroutine takes the head entry, waits for it, passes
 * bytes, main asset and cbparam to its cbfunc, then removes and resets the entry. An empty queue
 * sleeps 0.1 s. Update acts as a watchdog: every 30 real seconds it restarts all three if any loop
 * did not advance.
 */
using UnityEngine;
using System.Collections;
using System;

namespace GarteRel
{
public class NetLoader : MonoBehaviour
{
	/// <summary>
	/// Iteration counters per coroutine, cleared by Update every 30 seconds; a zero means that loop
	/// did not advance during the window.
	/// </summary>
	int mLoadPing = 0;
	int mAssetPing = 0;
	int mLocalPing = 0;
	float mPingTime = 0;
	void Start()
	{
		StartCoroutine("LOAD");
		StartCoroutine("Asset");
        StartCoroutine("Local");
	}

	IEnumerator LOAD()
	{
		while(true)
		{
			mLoadPing++;
			if(StaticData.loadqueue.Count != 0)
			{
				Loaddata ld = StaticData.loadqueue[0];
                
				// The tick-count query parameter makes each request URL unique, so the response is
				// not served from an HTTP cache.
				WWW getData = new WWW(ld.url+"?notused="+System.DateTime.Now.ToUniversalTime().Ticks);
				
				yield return getData;

                // The callback runs only when there is no error and Is3GError finds no HTML page;
                // the entry is dequeued in every case.
                if (getData.error != null)
                {
                }else if (!Is3GError(getData))
                {
                    
					if (ld.cbfunc != null)
						ld.cbfunc(getData.bytes, null, ld.cbparam);
					if (getData.assetBundle != null)
						AssetManager.UnloadAssetBundle(getData.assetBundle);
			
				}
				StaticData.loadqueue.Remove(ld);
				ld.Destroyed();
				ld = null;
				getData = null;
				yield return null;
			}else
			{
				yield return new WaitForSeconds(0.1f);	
			}
		}
	}

	IEnumerator Asset()
    {
        while (true)
        {
			mAssetPing++;
            if (StaticData.assetqueue.Count > 0)
            {
                Loaddata ld = StaticData.assetqueue[0];
                WWW www = null;
                // A bundle already in the cache skips the download, so www stays null and the
                // callback receives null bytes.
                AssetBundle asset = AssetManager.GetAssetFromCache(ld.url);
                if (asset == null)
                {
                    www = new WWW(ld.url + "?notused=" + System.DateTime.Now.ToUniversalTime().Ticks);
                    yield return www;

                    if (!Is3GError(www))
                    {
						if(!Global.IsError(ld.url,www))
						{
	                        asset = www.assetBundle;
	                        TaskType type = GetAssetType(ld.url);
	                        AssetManager.AddToCache(ld.url, asset, type);
						}
                    }
                }

                if (ld.cbfunc != null)
				{
					UnityEngine.Object texture = asset == null ? null : asset.mainAsset;
					byte[] bytes =  www == null?null:www.bytes;
                    ld.cbfunc(bytes, texture, ld.cbparam);
                    AssetManager.UnloadAssetBundle(asset);
				}
                www = null;
				StaticData.assetqueue.Remove(ld);
				ld.Destroyed();
				ld = null;
				yield return null;
			}else
			{
				yield return new WaitForSeconds(0.1f);	
			}
        }
    }
    /// <summary>
    /// Only on a carrier data network, a response whose text has an &lt;html&gt; tag before a
    /// &lt;/html&gt; tag is treated as an error.
    /// </summary>
    static bool Is3GError(WWW www)
    {
        bool rst = false;
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            if(www.text!=null)
            {
                if (www.text.Contains("<html>") && www.text.Contains("</html>") && www.text.IndexOf("<html>") < www.text.IndexOf("</html>"))
                {
                    rst = true;
                }
            }
            
        }
        return rst;
    }
    IEnumerator Local()
    {
        while (true)
        {
			mLocalPing++;
            if (StaticData.localqueue.Count > 0)
            {
				WWW www = null;
                Loaddata ld = StaticData.localqueue[0];
                AssetBundle asset = AssetManager.GetAssetFromCache(ld.url);
                if (asset == null)
                {
                    www = new WWW(ld.url);
                    yield return www;
					if(!Global.IsError(ld.url,www))
					{
	                    asset = www.assetBundle;
	                    TaskType type = GetAssetType(ld.url);
	                    AssetManager.AddToCache(ld.url, asset, type);
                	}
				}

                if (ld.cbfunc != null)
				{
					UnityEngine.Object texture = asset == null ? null : asset.mainAsset;
					byte[] bytes =  www == null?null:www.bytes;
                    ld.cbfunc(bytes, texture, ld.cbparam);
                    AssetManager.UnloadAssetBundle(asset);
				}
                www = null;
				ld.Destroyed();
				StaticData.localqueue.Remove(ld);
                ld = null;
            }else
			{
                yield return new WaitForSeconds(0.1f);
			}
        }
    }
    /// <summary>
    /// URLs containing /mapconn/ or /in/ are cached as NeedntUnload, and every other URL as ITEM.
    /// </summary>
    TaskType GetAssetType(string url)
    {
        if (url.Contains("/mapconn/") || url.Contains("/in/"))
        {
            return TaskType.NeedntUnload;
        }
        return TaskType.ITEM;
    }
	void  Update()
	{
		float ping = UnityEngine.Time.deltaTime;
		// Dividing by timeScale turns scaled frame time back into real time. For example, 0.01 s
		// at timeScale 0.5 counts as 0.02 s.
		mPingTime += (ping/UnityEngine.Time.timeScale);
		if(mPingTime >= 30)
		{
			// A restart happens only when at least one loop made no iteration in the window; the
			// timer and the counters then reset.
			if(mLoadPing == 0 || mAssetPing == 0 || mLocalPing == 0)
			{
				StopAllCoroutines();
				StartCoroutine("LOAD");
				StartCoroutine("Asset");
        		StartCoroutine("Local");
			}
			mPingTime	 = 0;
			mLocalPing = 0;
			mAssetPing = 0;
			mLoadPing = 0;
		}
	}

}
}
