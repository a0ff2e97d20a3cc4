/*
 * Holds a pending asset-bundle load request with its completion callback, and a record that pairs
 * a loaded bundle with its task type and a load flag.
 */
using System;
using UnityEngine;

public class AssetInfo
{
    public AssetInfo(string url, UIMsgReceive.loadAssetBundleComplete cbfunc, object param, int panelState)
    {
        this.Cbfunc = cbfunc;
        this.Url = url;
        this.Param = param;
        this.PanelState = panelState;
    }

    public String Url { get; private set; }
    public object Param { get; private set; }
    public UIMsgReceive.loadAssetBundleComplete Cbfunc { get; private set; }
    public int PanelState { get; private set; }

    /// <summary>
    /// Passes the bundle's main asset and the stored Param to the callback. With no callback it
    /// returns without reading asset; otherwise asset must be non-null.
    /// </summary>
    public void HandleFunc(AssetBundle asset)
    {
        if (null == Cbfunc)
            return;

        Cbfunc(asset.mainAsset, Param);
    }
}

public class AFAssetBundle
{
    public AFAssetBundle() { isLoadDone = false; assetBundle = null; taskType = TaskType.ITEM; }
    public AFAssetBundle(UnityEngine.AssetBundle asset, TaskType type) 
    {
        assetBundle = asset;
        taskType = type;
        // Starts as not done even when a bundle is already supplied.
        isLoadDone = false; 
    }

    public AssetBundle assetBundle { get; set; }
    public bool isLoadDone { get; set; }
    public TaskType taskType { get; set; }
}
