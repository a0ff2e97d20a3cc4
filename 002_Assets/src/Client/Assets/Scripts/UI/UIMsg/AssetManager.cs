/*
 * Keeps one shared url-to-AFAssetBundle map, created on the first call to Instance. Add and Set
 * overwrite an existing url. Del unloads the bundle and then drops the entry.
 * UnloadByTypeAndKeyword unloads bundles but keeps their entries with a null bundle, so Has still
 * reports them. ClearAll drops the entries without unloading anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using InterMsg;

class AssetManager
{
    private static AssetManager _assetManager = null;
    private Dictionary<String, AFAssetBundle> _assetBundleDictionary = new Dictionary<string, AFAssetBundle>();

    private AssetManager()
    { 
    
    }
    
    public static AssetManager Instance()
    {
        if (null == _assetManager)
        {
            _assetManager = new AssetManager();
        }

        return _assetManager;
    }

    public AFAssetBundle Add(string url, AFAssetBundle assetBundle)
    {
        if (_assetBundleDictionary.ContainsKey(url))
            _assetBundleDictionary[url] = assetBundle;
        else
            _assetBundleDictionary.Add(url, assetBundle);

        return assetBundle;
    }

	public bool Del(string url)
	{
        // Get throws for a missing key, so Remove is called only after Has confirms the url.
        if (Has(url))
        {
            Remove(url);
            return true;
        }

        return false;
	}

    private void Remove(string url)
    {
        AFAssetBundle af = Get(url);
        if (null != af.assetBundle)
        {
            // Unload(false) frees the bundle but keeps any objects already loaded from it alive.
            af.assetBundle.Unload(false);
        }

        _assetBundleDictionary.Remove(url);
    }

    public AFAssetBundle Get(string url)
    {
        return _assetBundleDictionary[url];
    }
    
    public void Set(string url, AFAssetBundle assetBundle)
    {
        _assetBundleDictionary[url] = assetBundle;
    }
    
    public bool Has(string url)
    {
        return _assetBundleDictionary.ContainsKey(url);
    }

    public void ClearAll()
    {
        _assetBundleDictionary.Clear();
    }

    public void UnloadByTypeAndKeyword(TaskType type, string mapName = "")
    {
        // Matches entries of the given task type whose url contains mapName; for example, with
        // mapName "city" the key "ui/city_a" matches and "ui/town" does not.
        var assetListSelect = _assetBundleDictionary.Where(kvp => kvp.Value.taskType == type && kvp.Key.Contains(mapName)).ToList();
        foreach (var bundle in assetListSelect)
        {
            if (null != bundle.Value.assetBundle)
            {
                bundle.Value.assetBundle.Unload(false);
                // With the bundle set to null, a later Del or a second unload skips it.
                bundle.Value.assetBundle = null;
            }
        }
    }

    public static AssetBundle GetAssetFromCache(string key)
    {
        return null;
    }

    public static void AddToCache(string key, AssetBundle asset, TaskType type)
    {
    }

    public static void UnloadAssetBundle(AssetBundle assetBundle)
    {
        if (null != assetBundle)
        {
            assetBundle.Unload(false);
        }
    }
}
