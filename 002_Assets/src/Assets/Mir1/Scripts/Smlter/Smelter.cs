/*
 * Hosts a six-tab crafting window: each tab's panel is a prefab loaded from an asset bundle,
 * placed under SmelterPanel, and destroyed when another tab is chosen. A tab click goes through a
 * Show method, which skips a tab already flagged as loading or open, then ChangeUI, which releases
 * the previous tab's panel in PanelOut, restyles the six tab sprites, sets PanelState and calls
 * OpenPanel. OpenPanel shows the loading indicator and maps PanelState to a bundle name.
 * loadAssetBundle raises that tab's flag and runs LoadAsset, which takes the bundle from cache or
 * downloads it and hands its main asset to the tab's load callback. The per-tab flags shared by
 * these steps make a callback that arrives after its tab was left do nothing, and the result and
 * icon methods forward incoming data to whichever panel instances exist.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
public class Smelter : MonoBehaviour
{
    /// <summary>
    /// These six values are the PanelState codes that OpenPanel switches on; ChangeUI assigns the
    /// same numbers literally, so changing a constant also means changing the matching assignment
    /// in ChangeUI.
    /// </summary>
    public const int INTENSIFY = 1; //打造
    public const int COMPOUND = 2;	//合成
    public const int INLAY = 3;//镶嵌
    public const int POLISHED = 4;	//宝石抛光
	public const int RING = 5;	//首饰合成
	public const int ZBHC = 6;	//装备合成
    /// <summary>
    /// Parent transform that every instantiated tab panel is attached to.
    /// </summary>
    public GameObject SmelterPanel;
    /// <summary>
    /// Tab button objects whose colliders SetButtonCollider switches on or off.
    /// </summary>
    public GameObject mQhZb;
    public GameObject mBsHc;
    public GameObject mBsXq;
    public GameObject mZbXl;
    public GameObject mSjHc;
    public GameObject mZBHC;
    /// <summary>
    /// Tab sprites restyled by ChangeUI: the selected tab gets "biapqian_a" at scale (165,50,1),
    /// every other tab gets "biapqian_b" at (165,39,1).
    /// </summary>
    public UISprite mQhZbButton;
    public UISprite mBsHcButton;
    public UISprite mBsXqButton;
    public UISprite mZbXlButton;
    public UISprite mSjHcButton;
    public UISprite mZBHCButton;
    /// <summary>
    /// -1 opens the first tab normally in Start; 100 opens the equipment-compound tab; any other
    /// value opens the jewellery tab, and loadRing passes that value to RingControl.RingSelect.
    /// </summary>
    public int AutoSJHC = -1;


    /// <summary>
    /// Holds 1 to 6, matching the constants above, and selects which bundle OpenPanel loads; other
    /// values start no load.
    /// </summary>
    public int PanelState; //0 is null
    //值对应下方loadAssetBundle的
    public GameObject EquipIntensifyPanel; //打造
    public GameObject EquipPolishedPanel;//抛光
    public GameObject GemCompoundPanel; //合成
    public GameObject GemStoneInnlayPanel; //镶嵌
    public GameObject RingPanel; //首饰合成
    public GameObject ZBHCPanel; //装备合成

    /// <summary>
    /// A flag is raised by loadAssetBundle when its tab's panel is requested and cleared by
    /// PanelOut when the tab is left; the Show methods ignore clicks while it is set, and the load
    /// callbacks instantiate only while it is still set.
    /// </summary>
    bool isIntensifyFlag = false;
    bool isCompoundFlag = false;
    bool isInlayFlag = false;
    bool isPolishedFlag = false;
	bool isRingFlag = false;
	bool isZBHCFlag = false;
    public UIMsgReceive mUIMsgReceive;

    /// <summary>
    /// ChangeUI copies currentSmelterPage into lastSmelterPage before switching, so PanelOut knows
    /// which panel to release.
    /// </summary>
    SmelterUIIndex currentSmelterPage;
    SmelterUIIndex lastSmelterPage;
    Dictionary<int, string> _stateUrlMap= new Dictionary<int, string>();
    // Use this for initialization
    void Start()
    {

        // Its JiaZai object is the loading indicator: OpenPanel shows it, and it is hidden once a
        // panel is instantiated or a load yields no asset.
        mUIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
        // The first tab is marked current and highlighted before the branch, so a ChangeUI call
        // below records it as the previous page and PanelOut releases its panel slot.
        currentSmelterPage = SmelterUIIndex.QhZb;
        mQhZbButton.spriteName = "biapqian_a";
        mQhZbButton.gameObject.transform.localScale=new Vector3(165,50,1);
        // AutoSJHC, set before Start runs, decides whether the window opens directly on one of the
        // two compound tabs instead of the first tab.
        if (AutoSJHC!=-1 )
        {
            if (AutoSJHC == 100)
            {
                ChangeUI(SmelterUIIndex.ZbHc);
            }
            else
            {
                ChangeUI(SmelterUIIndex.SjHc);
            }
        
        }
        else
        {
            // On the default path no earlier panel exists, so OpenPanel is called directly without
            // ChangeUI and PanelOut, and the first tab keeps the highlight set above.
            PanelState = 1;
            OpenPanel();
        }

        // Runs after the panel load has started; LoadAsset is a coroutine, so the item requests go
        // out before the panel arrives.
        getKey();
    }
    /// <summary>
    /// Asks Global.mInterClient for item descriptions that mItemDesp2 does not hold yet: key 139000
    /// plus 42 keys in six rows of seven.
    /// </summary>
    private void getKey()
    {
        // Each check is made under a lock on the same dictionary object, so it is serialised with
        // any other code that locks mItemDesp2; the request is issued while the lock is held.
        lock (Global.mInterClient.mItemDesp2)
        {
            if (!Global.mInterClient.mItemDesp2.ContainsKey(139000))
            {
                Global.mInterClient.GetItemDesp(139000, string.Empty);
            }
        }
        for (int i = 0; i < 42; i++)
        {
            // Row i / 7 adds tens and column i % 7 adds units: i = 0 gives 130000, i = 6 gives
            // 130006, i = 7 gives 130010, and i = 41 gives 130056, so the keys are 130000–130006,
            // 130010–130016, up to 130050–130056.
            int tempKey = 130000 + i % 7 + i / 7 * 10;

            lock (Global.mInterClient.mItemDesp2)
            {
                if (!Global.mInterClient.mItemDesp2.ContainsKey(tempKey))
                {
                    Global.mInterClient.GetItemDesp(tempKey, string.Empty);
                }
            }
        }
    }
    /// <summary>
    /// Receives the bundle's main asset; LoadAsset invokes it only with a non-null asset.
    /// </summary>
    public delegate void loadAssetBundleComplete(Object bundle);
    /// <summary>
    /// Raises the flag of the tab named by objname, then starts the download; a name not in the
    /// switch raises no flag but is still loaded.
    /// </summary>
    public void loadAssetBundle(string objname, loadAssetBundleComplete cbfunc)
    {
        switch (objname)
        {
            case "EquipIntensifyPanel":
                isIntensifyFlag = true;
                break;
            case "EquipPolishedPanel":
                isPolishedFlag = true;
                break;
            case "GemCompoundPanel":
                isCompoundFlag = true;
                break;
            case "GemStoneInlayPanel":
                isInlayFlag = true;
                break;
            case "RingPanel":
                isRingFlag = true;
                break;
			case "ZBHCPanel":
                isZBHCFlag = true;
                break;
        }
        // The path is the asset root plus the name plus ".assetbundle", e.g. "RingPanel" becomes
        // Global.ASSERT_PATH + "RingPanel.assetbundle".
        StartCoroutine(LoadAsset(Global.ASSERT_PATH + objname + ".assetbundle", cbfunc));
    }
    /// <summary>
    /// 采用AssetsBundle的方式加载界面素材
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    IEnumerator LoadAsset(string path, loadAssetBundleComplete cbfunc)
    {
        // 如果缓存在则采用缓存，否则直接从服务器端下载
        var asset = AssetManager.GetAssetFromCache(path);
        // A cached bundle skips the download, so a tab reopened later loads without a network
        // round trip.
        if (asset == null)
        {
            var www = new WWW(path);
            // Suspends the coroutine until the download finishes or fails.
            yield return www;

            // On an error, asset stays null, so the branch below hides the loading indicator
            // instead of calling the callback.
            if (!Global.IsError(path, www))
            {
                asset = www.assetBundle;
                // Cached under its path with the PANEL task type, so the next request for the same
                // path takes the cache branch above.
                AssetManager.AddToCache(path, asset, TaskType.PANEL);
            }
        }

        if (cbfunc != null)
        {
            // A missing bundle and a bundle without a main asset are treated alike: no callback is
            // made and the indicator is hidden.
            Object panelBundle = asset == null ? null : asset.mainAsset;
            if (panelBundle != null)
            {
                cbfunc(panelBundle);
            }
            else
            {
                mUIMsgReceive.JiaZai.SetActive(false);
            }
        }
        // Runs after the callback has returned, so the panel has already been instantiated from
        // mainAsset by then.
        AssetManager.UnloadAssetBundle(asset);
    }

    void OpenPanel()
    {

        //加载时显示加载界面
        mUIMsgReceive.JiaZai.transform.localPosition=new Vector3(mUIMsgReceive.JiaZai.transform.localPosition.x,0,mUIMsgReceive.JiaZai.transform.localPosition.z);
        // The line above sets only the indicator's y to 0, keeping its x and z, before it is shown
        // for the length of the load.
        mUIMsgReceive.JiaZai.SetActive(true);
        switch (PanelState)
        {
            case Smelter.INTENSIFY:
                loadAssetBundle("EquipIntensifyPanel", loadIntensify);
                break;
            case Smelter.COMPOUND:
                loadAssetBundle("GemCompoundPanel", loadCompound);
                break;
            case Smelter.INLAY:
                loadAssetBundle("GemStoneInlayPanel", loadInlay);
                break;
            case Smelter.POLISHED:
                loadAssetBundle("EquipPolishedPanel", loadPolished);
                break;
            case Smelter.RING:
                loadAssetBundle("RingPanel", loadRing);
                break;
            case Smelter.ZBHC:
                loadAssetBundle("ZBHCPanel", loadZBHC);
                break;
        }
    }

    /// <summary>
    /// 释放其他界面
    /// </summary>
    public void PanelOut()
    {
        // Releases the panel of the tab being left: its flag is cleared so a late load callback
        // for it does nothing and its Show method works again, then the instance is destroyed and
        // its field nulled.
        switch (lastSmelterPage)
        {
            case SmelterUIIndex.BsHc:
                isCompoundFlag = false;
                if (GemCompoundPanel != null)
                {
                    // The gem panels get their Clear method called before being destroyed; the
                    // other panels are destroyed directly.
                    GemCompound gemc = GemCompoundPanel.GetComponent<GemCompound>();
                    gemc.Clear();
                }
                Destroy(GemCompoundPanel);
                GemCompoundPanel = null;
                break;
            case SmelterUIIndex.BsXq:
                isInlayFlag = false;
                if (GemStoneInnlayPanel != null)
                {
                    GemStoneInlay geml = GemStoneInnlayPanel.GetComponent<GemStoneInlay>();
                    geml.Clear();
                }
                Destroy(GemStoneInnlayPanel);
                GemStoneInnlayPanel = null;
                break;
            case SmelterUIIndex.QhZb:
                isIntensifyFlag = false;
                Destroy(EquipIntensifyPanel);
                EquipIntensifyPanel = null;
                break;
            case SmelterUIIndex.ZbXl:
                isPolishedFlag = false;
                Destroy(EquipPolishedPanel);
                EquipPolishedPanel = null;
                break;
			case SmelterUIIndex.SjHc:
                isRingFlag = false;
                Destroy(RingPanel);
                RingPanel = null;
                break;
			case SmelterUIIndex.ZbHc:
                isZBHCFlag = false;
                Destroy(ZBHCPanel);
                ZBHCPanel = null;
                break;
        }
        // Keeps the host window active after the tab panel is released.
        this.gameObject.SetActive(true);

        // Asks Unity to free loaded assets that no object still references, after the panel has
        // been released.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 显示装备强化界面
    /// </summary>
   public void ShowQhZbUI()
    {
        // Each Show method is a click guard: the tab that is open or still loading has its flag
        // set, so clicking it again neither reloads nor restyles.
        if (!isIntensifyFlag)
        {
            ChangeUI(SmelterUIIndex.QhZb);
        }
    }

    /// <summary>
    /// 显示宝石合成界面
    /// </summary>
    public void ShowBsHcUI()
    {
        if (!isCompoundFlag)
        {
            ChangeUI(SmelterUIIndex.BsHc);
        }
    }
    
    /// <summary>
    /// 显示宝石镶嵌界面
    /// </summary>
    public void ShowBsXqUI()
    {
        if (!isInlayFlag)
        {
            ChangeUI(SmelterUIIndex.BsXq);
        }
    }

    /// <summary>
    /// 显示装备抛光界面
    /// </summary>
    public void ShowZbXlUI()
    {
        if (!isPolishedFlag)
        {
            ChangeUI(SmelterUIIndex.ZbXl);
        }
    }

	/// <summary>
    /// 显示首饰合成界面
    /// </summary>
    public void ShowSjHc()
    {
        if (!isRingFlag)
        {
            ChangeUI(SmelterUIIndex.SjHc);
        }
    }
    /// <summary>
    /// 显示装备合成界面
    /// </summary>
    public void ShowZBHC()
    {
        if (!isZBHCFlag)
        {
            ChangeUI(SmelterUIIndex.ZbHc);
        }
    }
    /// <summary>
    /// 获取文字合图片配置
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="str"></param>
    /// <param name="type"></param>
    public string GetName(UISprite obj, string str, int type)
    {
        if (!string.IsNullOrEmpty(str))
        {
            if (type == 0)
            {
                str = str.Replace("_1", string.Empty);
            }
            else
            {
                str = str.Replace("_1", string.Empty) + "_1";
            }
        }
        return str;
    }

    /// <summary>
    /// 切换界面
    /// </summary>
    public void ChangeUI(SmelterUIIndex index)
    {
        // Does not check whether index is the current tab; the Show methods make that check before
        // calling here.
        ButtonSound();
        lastSmelterPage = currentSmelterPage;
        // Must follow the copy into lastSmelterPage, since PanelOut releases the page recorded
        // there.
        PanelOut();

        switch (index)
        {
            case SmelterUIIndex.QhZb:
                currentSmelterPage = SmelterUIIndex.QhZb;
                mQhZbButton.spriteName = "biapqian_a";
                mQhZbButton.gameObject.transform.localScale = new Vector3(165, 50, 1);
                mBsHcButton.spriteName = "biapqian_b";
                mBsHcButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
                mBsXqButton.spriteName = "biapqian_b";
                mBsXqButton.gameObject.transform.localScale = new Vector3(165,39,1);
                mZbXlButton.spriteName = "biapqian_b";
                mZbXlButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
				mSjHcButton.spriteName = "biapqian_b";
                mSjHcButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
				mZBHCButton.spriteName = "biapqian_b";
                mZBHCButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
				// Each case sets PanelState to the constant of its tab: QhZb 1, BsHc 2, BsXq 3,
				// ZbXl 4, SjHc 5, ZbHc 6.
				PanelState = 1;
                break;
            case SmelterUIIndex.BsHc:
                currentSmelterPage = SmelterUIIndex.BsHc;
                mQhZbButton.spriteName = "biapqian_b";
                mQhZbButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
                mBsHcButton.spriteName = "biapqian_a";
                mBsHcButton.gameObject.transform.localScale = new Vector3(165, 50, 1);
                mBsXqButton.spriteName = "biapqian_b";
                mBsXqButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
                mZbXlButton.spriteName = "biapqian_b";
                mZbXlButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
				mSjHcButton.spriteName = "biapqian_b";
                mSjHcButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
				mZBHCButton.spriteName = "biapqian_b";
                mZBHCButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
				PanelState = 2;
                break;
            case SmelterUIIndex.BsXq:
                currentSmelterPage = SmelterUIIndex.BsXq;
                mQhZbButton.spriteName = "biapqian_b";
                mQhZbButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
                mBsHcButton.spriteName = "biapqian_b";
                mBsHcButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
                mBsXqButton.spriteName = "biapqian_a";
                mBsXqButton.gameObject.transform.localScale = new Vector3(165, 50, 1);
                mZbXlButton.spriteName = "biapqian_b";
                mZbXlButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
				mSjHcButton.spriteName = "biapqian_b";
                mSjHcButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
				mZBHCButton.spriteName = "biapqian_b";
                mZBHCButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
				PanelState = 3;
                break;
            case SmelterUIIndex.ZbXl:
                currentSmelterPage = SmelterUIIndex.ZbXl;
                mQhZbButton.spriteName = "biapqian_b";
                mQhZbButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
                mBsHcButton.spriteName = "biapqian_b";
                mBsHcButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
                mBsXqButton.spriteName = "biapqian_b";
                mBsXqButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
                mZbXlButton.spriteName = "biapqian_a";
                mZbXlButton.gameObject.transform.localScale = new Vector3(165, 50, 1);
				mSjHcButton.spriteName = "biapqian_b";
                mSjHcButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
				mZBHCButton.spriteName = "biapqian_b";
                mZBHCButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
				PanelState = 4;
                break;
            case SmelterUIIndex.SjHc:
                currentSmelterPage = SmelterUIIndex.SjHc;
                mQhZbButton.spriteName = "biapqian_b";
                mQhZbButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
                mBsHcButton.spriteName = "biapqian_b";
                mBsHcButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
                mBsXqButton.spriteName = "biapqian_b";
                mBsXqButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
                mZbXlButton.spriteName = "biapqian_b";
                mZbXlButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
				mSjHcButton.spriteName = "biapqian_a";
                mSjHcButton.gameObject.transform.localScale = new Vector3(165, 50, 1);
				mZBHCButton.spriteName = "biapqian_b";
                mZBHCButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
				PanelState = 5;
                break;
			case SmelterUIIndex.ZbHc:
                currentSmelterPage = SmelterUIIndex.ZbHc;
                mQhZbButton.spriteName = "biapqian_b";
                mQhZbButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
                mBsHcButton.spriteName = "biapqian_b";
                mBsHcButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
                mBsXqButton.spriteName = "biapqian_b";
                mBsXqButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
                mZbXlButton.spriteName = "biapqian_b";
                mZbXlButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
				mSjHcButton.spriteName = "biapqian_b";
                mSjHcButton.gameObject.transform.localScale = new Vector3(165, 39, 1);
				mZBHCButton.spriteName = "biapqian_a";
                mZBHCButton.gameObject.transform.localScale = new Vector3(165, 50, 1);
				PanelState = 6;
                break;
        }
        // Starts loading the newly selected tab's panel using the PanelState set above.
        OpenPanel();
    }

    #region 加载界面资源 
    /// <summary>
    /// 加载ZBHC界面,置入本身为父控件
    /// </summary>
    void loadZBHC(Object prefer)
    {
        // The flag check drops a bundle whose tab was left during the download, and the null check
        // prevents a second instance if the same panel arrives twice.
        if (isZBHCFlag)
        {
            if (ZBHCPanel == null)
            {
                ZBHCPanel = Instantiate(prefer) as GameObject;
                // The transform.parent setter keeps the world position, so local position and
                // scale are reset after parenting to sit the panel at z -1 relative to
                // SmelterPanel at unit scale.
                ZBHCPanel.transform.parent = SmelterPanel.transform;
                ZBHCPanel.transform.localPosition = new Vector3(0, 0, -1.0f);
                ZBHCPanel.transform.localScale = Vector3.one;
                mUIMsgReceive.JiaZai.SetActive(false);

            }
        }
    }
    /// <summary>
    /// 加载装备强化界面,置入本身为父控件
    /// </summary>
    void loadIntensify(Object prefer)
    {
        if (isIntensifyFlag)
        {
            if (EquipIntensifyPanel == null)
            {
                EquipIntensifyPanel = Instantiate(prefer) as GameObject;
                EquipIntensifyPanel.transform.parent = SmelterPanel.transform;
                EquipIntensifyPanel.transform.localPosition = new Vector3(0, 0, -1.0f);
                EquipIntensifyPanel.transform.localScale = Vector3.one;
                mUIMsgReceive.JiaZai.SetActive(false);
                EquipIntensify for_init = EquipIntensifyPanel.GetComponent<EquipIntensify>();
                // Gives the intensify panel a reference to this Smelter, found on the host's own
                // GameObject.
                for_init.Init(this.gameObject.GetComponent<Smelter>());
            }
        }
    }
    /// <summary>
    /// 加载宝石抛光界面,置入本身为父控件
    /// </summary>
    void loadPolished(Object prefer)
    {
        if (isPolishedFlag)
        {
            if (EquipPolishedPanel == null)
            {
                EquipPolishedPanel = Instantiate(prefer) as GameObject;
                EquipPolishedPanel.transform.parent = SmelterPanel.transform;
                EquipPolishedPanel.transform.localPosition = new Vector3(0, 0, -1.0f);
                EquipPolishedPanel.transform.localScale = Vector3.one;
                mUIMsgReceive.JiaZai.SetActive(false);

            }
        }
    }
    /// <summary>
    /// 加载首饰合成界面,置入本身为父控件
    /// </summary>
    void loadRing(Object prefer)
    {
        if (isRingFlag)
        {
            if (RingPanel == null)
            {
                RingPanel = Instantiate(prefer) as GameObject;
                RingPanel.transform.parent = SmelterPanel.transform;
                RingPanel.transform.localPosition = new Vector3(0, 0, -1.0f);
                RingPanel.transform.localScale = Vector3.one;
                RingControl isEquip = RingPanel.GetComponent<RingControl>();
                // Passes the AutoSJHC value set before Start to the jewellery panel before the
                // loading indicator is hidden.
                isEquip.RingSelect(AutoSJHC);
                mUIMsgReceive.JiaZai.SetActive(false);

            }
        }
    }
    /// <summary>
    /// 加载宝石合成界面,置入本身为父控件
    /// </summary>
    void loadCompound(Object prefer)
    {
        if (isCompoundFlag)
        {
            if (GemCompoundPanel == null)
            {
                GemCompoundPanel = Instantiate(prefer) as GameObject;
                GemCompoundPanel.transform.parent = SmelterPanel.transform;
                GemCompoundPanel.transform.localPosition = new Vector3(0, 0, -1.0f);
                GemCompoundPanel.transform.localScale = Vector3.one;
                mUIMsgReceive.JiaZai.SetActive(false);

            }
        }
    }
    /// <summary>
    /// 加载宝石镶嵌界面,置入本身为父控件
    /// </summary>
    void loadInlay(Object prefer)
    {
        if (isInlayFlag)
        {
            if (GemStoneInnlayPanel == null)
            {
                GemStoneInnlayPanel = Instantiate(prefer) as GameObject;
                GemStoneInnlayPanel.transform.parent = SmelterPanel.transform;
                GemStoneInnlayPanel.transform.localPosition = new Vector3(0, 0, -1.0f);
                GemStoneInnlayPanel.transform.localScale = Vector3.one;
                mUIMsgReceive.JiaZai.SetActive(false);
            }
        }
    }
    #endregion
    #region 回调

    /// <summary>
    /// 还原
    /// </summary>
    /// <param name="msg"></param>
    public void WashResule(object msg)
    {
        // This and the following callback methods forward server results to a panel only while
        // that panel exists, so a result arriving for a closed tab is dropped.
        if (EquipPolishedPanel != null)
        {
            EquipPolished e = EquipPolishedPanel.GetComponent<EquipPolished>();
            e.WashResule(msg);
        }
    }
    /// <summary>
    /// 回调
    /// </summary>
    /// <param name="msg"></param>
    public void PolishedResult(object msg)
    {
        if (EquipPolishedPanel != null)
        { 
            EquipPolished e = EquipPolishedPanel.GetComponent<EquipPolished>();
            e.PolishedResult(msg);
        }
    }
    /// <summary>
    /// 回调
    /// </summary>
    /// <param name="msg"></param>
    public void CompoundSucefful(object msg)
    {
        if (GemCompoundPanel != null)
        {
            GemCompound gc = GemCompoundPanel.GetComponent<GemCompound>();
            gc.CompoundSucefful(msg);
        }
    }
    /// <summary>
    /// 刷新镶嵌合成的两list
    /// </summary>
    public void RefreshItem()
    {
        // Both panels that list gems are refreshed, whichever of them is open.
        if (GemStoneInnlayPanel != null)
        {
            GemStoneInlay gi = GemStoneInnlayPanel.GetComponent<GemStoneInlay>();
            gi.RefreshItem();
        }
        if (GemCompoundPanel != null)
        {
            GemCompound gc = GemCompoundPanel.GetComponent<GemCompound>();
            gc.RefreshItem();
        }
    }

    public void Recieve()
    {
        if (EquipIntensifyPanel != null)
        {
            EquipIntensify ei = EquipIntensifyPanel.GetComponent<EquipIntensify>();
            ei.Recieve();
        }
    }
    
    public void UpdateInfor(object msg)
    {
        // Each reference in the chain is null-checked; the guide is shown only when the tips
        // panel's index is 4.
        if (mUIMsgReceive != null && mUIMsgReceive.smelterTipsPanel != null)
        {
            SmelterTips st = mUIMsgReceive.smelterTipsPanel.GetComponent<SmelterTips>();
            if (st != null)
            {
                if (st.mIndex == 4)
                {
                    st.ShowGuide();
                }
            }
        }
        // The equipment information is forwarded only to the intensify panel.
        if (EquipIntensifyPanel != null)
        {
            EquipIntensify ei = EquipIntensifyPanel.GetComponent<EquipIntensify>();
            ei.UpdateInfor(msg);
        }
    }
    public void Update_RoleIcon(string url)
    {
        // One icon URL goes to the polish, inlay and equipment-compound panels, each only if it is
        // open.
        if (EquipPolishedPanel != null)
        {
            EquipPolished ep = EquipPolishedPanel.GetComponent<EquipPolished>();
            ep.Update_RoleIcon(url);

        }
        if (GemStoneInnlayPanel != null)
        {
            GemStoneInlay gemi = GemStoneInnlayPanel.GetComponent<GemStoneInlay>();
            gemi.Update_RoleIcon(url);

        }
        if (ZBHCPanel != null)
        {
            ZBHC zbhc = ZBHCPanel.GetComponent<ZBHC>();
            zbhc.Update_Icon(url);

        }
    }
    /// <summary>
    /// 刷新已镶嵌的宝石的图片网址
    /// </summary>
    /// <param name="url"></param>
    public void Update_InlayGem(string url)
    {
        if (GemStoneInnlayPanel != null)
        {
            GemStoneInlay gemi = GemStoneInnlayPanel.GetComponent<GemStoneInlay>();
            gemi.Update_InlayGem(url);

        }
    }
    /// <summary>
    /// 更新宝石的icon
    /// </summary>
    public void Update_GemIcon(string url)
    {
        // The same gem icon URL goes to both the inlay and the intensify panels.
        if (GemStoneInnlayPanel != null)
        {
            GemStoneInlay gemi = GemStoneInnlayPanel.GetComponent<GemStoneInlay>();
            gemi.Update_GemIcon(url);
        }
        if (EquipIntensifyPanel != null)
        {
            EquipIntensify ei = EquipIntensifyPanel.GetComponent<EquipIntensify>();
            ei.Update_GemIcon(url);
        }
    }
    /// <summary>
    /// 更新所有宝石的icon
    /// </summary>
    public void Update_ALLGEM(string url)
    {
        // Forwards to the compound panel's Update_GemIcon, the handler for the whole gem set.
        if (GemCompoundPanel != null)
        {
            GemCompound ei = GemCompoundPanel.GetComponent<GemCompound>();
            ei.Update_GemIcon(url);
        }
    }
    public void Update_SigleGem(string url)
    {
        // Forwards to the compound panel's Update_SingleGemIcon, the single-gem handler.
        if (GemCompoundPanel != null)
        {
            GemCompound ei = GemCompoundPanel.GetComponent<GemCompound>();
            ei.Update_SingleGemIcon(url);
        }
    }
    #endregion
    #region 按钮事件

    void OtherClick()
    {
        // Builds a message carrying type 12288 and this GameObject as its payload.
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 12288;//发送通信类型
        param.param = this.gameObject;

        // SendMessage calls the method named "uiToui" on the components of Global.mUIReceive,
        // passing the message built above.
        Global.mUIReceive.SendMessage("uiToui", param);
    }
    #endregion
    void ButtonSound()
    {
        // ChangeUI calls this on every tab switch, including switches made from Start.
        Global.OpenCloseSound();
    }
    public void SetButtonCollider(bool isActive)
    {

        // Enables or disables clicks on the mQhZb, mBsHc, mBsXq, mZbXl and mZBHC tab objects
        // together.
        mQhZb.collider.enabled = isActive;
        mBsHc.collider.enabled = isActive;
        mBsXq.collider.enabled = isActive;
        mZbXl.collider.enabled = isActive;
        mZBHC.collider.enabled = isActive;
    }
}
