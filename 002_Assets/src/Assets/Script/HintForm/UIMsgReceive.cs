/*
 * Opens UI panels by name: loadAssetBundle records which panel is wanted in UIPanelState or
 * TipsPanelState and sets that panel's open flag, then queues a bundle URL with a completion
 * callback. AssetLoader is an endless coroutine that takes the queue one item at a time, downloads
 * each bundle and hands it to the queued item. The load callbacks build the prefab only while the
 * recorded state and flag still match and the panel field is still null. They parent it under
 * Windows or BGController, hide JiaZai, set the GamePanelOut exit target and often report the open
 * through IconTalk. The state must be set before the callback runs, so every open goes through
 * loadAssetBundle first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
public partial class UIMsgReceive : MonoBehaviour
{
    /// <summary>
    /// Queues the bundle for objname and records what was asked for; it does not build anything
    /// itself. The callback passed in checks UIPanelState and the flag set here, so if a second
    /// request changes the state before the first bundle arrives, the first callback finds a
    /// mismatch and does nothing.
    /// </summary>
    public void loadAssetBundle(string objname, loadAssetBundleComplete cbfunc, object param = null)
    {
        //智慧的控制，避免弹出界面被挡住和很多的不必要操作

        if (smelterTipsPanel != null && objname != "smelterBar" && objname != "RevivalPanel" && objname != "TeamInvitePanel" && objname != "TeamReqPanel"&&objname != "VIPAlertPanel")
        {
            if(smelterPanel != null)
                UIPanelState = 6;
            else
            {
                _BGController.HideBG();
                UIPanelState = 0;
            }
            return;
        }
       
        // A panel state is active and SecPanel is set (OpenFULI sets it, FriendsPanel clears it),
        // so PanelOut(true) runs before the new state is written below.
        if (UIPanelState != 0 && SecPanel)
        { PanelOut(true); }
       
        // Most cases write a panel constant into UIPanelState and set one flag. A name that
        // matches no case leaves both states unchanged, but its bundle is still queued. Its
        // callback then sees whatever state was current before.
        switch (objname)
        {
            case "SCLB":
                UIPanelState = SCLB;
                SCLBopenFlag = true;
                break;
            case "HJWQ":
                UIPanelState = HJWQ;
                HJWQopenFlag = true;
                break;

            case "ZJJN":
                UIPanelState = ZJJN;
                ZJJNopenFlag = true;
                break;
            case "QWFW":
                UIPanelState = QWFW;
                QWFWopenFlag = true;
                break;

            case "ZGBQ":
                UIPanelState = ZGBQ;
                ZGBQopenFlag = true;
                break;

            case "ZZHY":
                UIPanelState = ZZHY;
                ZZHYopenFlag = true;
                break;

            case "RCHD":
                UIPanelState = RCHD;
                RCHDopenFlag = true;
                break;

            case "ActivityPanel":
                UIPanelState = ACTIVITY;
                ActivityFlag = true;
                // Most full-screen panels call HidePlayer(true). Transaction, FUN, Toast, NpcShop,
                // Hook, Gift, Task, Email and the tips cases skip it, so the player stays visible
                // under them.
                DisplayMap.HidePlayer(true);
                break;

            case "TeseWanfaPanel":
                UIPanelState = TESEWANFA;
                TesewanfaPanelopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;

            case "AttributePanel":
                UIPanelState = 1;
                AttributeopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;

            case "EquipPanel":
                UIPanelState = 4;
                EquipopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;

            case "DepotPanel":
                UIPanelState = DEPOT;
                // Depot keeps its own DEPOT state and flag but loads the EquipPanel bundle,
                // because objname is rewritten before the enqueue. Sell and BonusDepot do the
                // same.
                objname = "EquipPanel";
                DepotopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;

            case "SellPanel":
                UIPanelState = SELL;
                objname = "EquipPanel";
                SellFlag = true;
                DisplayMap.HidePlayer(true);
                break;

            case "WingPanel":
                UIPanelState = WING;
                mWingFlag = true;
                DisplayMap.HidePlayer(true);
                break;

            case "TransactionPanel":
                UIPanelState = TRANSACTION;
                TransactionFlag = true;
                break;

            case "OtherPlayerProperty":
                UIPanelState = PLATERPROPERTY;
                PlayerPropertyFlag = true;
                DisplayMap.HidePlayer(true);
				break;

            case "BonusPanel":
                UIPanelState = BONUS;
                bonusopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            
            case "BonusDepotPanel":
                UIPanelState = BONUSDEPOT;
                objname = "EquipPanel";
                bonusdepotopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;

            case "FriendsPanel":        
                UIPanelState = 2;
				// Clearing SecPanel means a request made while the friends state is active skips
				// the PanelOut call at the top of this method.
				SecPanel = false;
                FriendsopenFlag = true;
                break;

            case "GuildPanel":
                UIPanelState = GUILD;
                GuildopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;

            case "RankingPanel":
                UIPanelState = 8;
                RankopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;

            case "VIPPanel":
                UIPanelState = VIP;
				vipopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;

            case "BMPPanel":
                UIPanelState = CHONGZHI;
                bmpopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;

            case "FUNPanel":
                UIPanelState = FUN;
                funopenFlag = true;
                break;

            case "SettingPanel":
                UIPanelState = SET;
                SetopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;

            case "SkillPanel":
                UIPanelState = 5;
                SkillopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;

            case "SpiritPanel":
                UIPanelState = 7;
                SpiritopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;

            case "TeamPanel":
                UIPanelState = 3;
                TeamopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;

            case "ToastPanel":
                UIPanelState = TOAST;
                ToastopenFlag = true;
                break;

            case "MallPanel":
                UIPanelState = 9;
                MallopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;

            case "NpcShopPanel":
                UIPanelState = NPCSHOP;
                NpcshopopenFlag = true;
                break;

            case "smelterBar":
                UIPanelState = 6;
                SmelteropenFlag = true;
                DisplayMap.HidePlayer(true);
                break;

            case "ChattingPanel":
                UIPanelState = CHAT;
                ChatopneFlag = true;
                DisplayMap.HidePlayer(true);
                break;

            case "SpriteTower":
                UIPanelState = SPRITETOWER;
                SpriteToweropenFlag = true;
                DisplayMap.HidePlayer(true);
                break;

            case "NpcMapPanel":
                UIPanelState = NPCMAPPANEL;
                NpcMapopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "HookPanel":
                UIPanelState = HOOKPANEL;
                HookopenFlag = true;
                break;
            case "GiftPanel":
                 UIPanelState = GIFTPANEL;
                 GiftopenFlag = true;
                break;
            case "TaskPanel":
                UIPanelState = TASKPANEL;
                TaskopenFlag = true;
                break;
            case "RCHDTips":
                UIPanelState = RCHDTIPS;
                RCHDtipsFlag = true;
                break;
            case "LivenessPanel":
                UIPanelState = LIVENESS;
                LivenessFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "7DayPanel":
                UIPanelState = SEVENDAY;
                sevendayFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "7DayChongzhi":
                UIPanelState = SEVENDAYCZ;
                SevenDayCzFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "SignInPanel":
                UIPanelState = EVERYDAY;
                everydayFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "SQSJPanel":
                UIPanelState = SHENQI;
                shenqiFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "shouchongPanel":
                UIPanelState = SHOUCHONG;
                shouchongFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "svipPanel":
                UIPanelState = SVIP;
                svipFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "chaozhiPanel":
                UIPanelState = CHAOZHI;
                chaozhiFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "TransferPanel":
                UIPanelState = TRANSFER;
                transferFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "JiJinPanel":
                UIPanelState = JIJIN;
                JiJinFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "EmailPanel":
                UIPanelState = EMAIL;
                EmailFlag = true;
                break;
            case "KaifuActivityPanel":
                UIPanelState = KAIFU;
                KaifuPanelFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "NewPlayerTips":
                UIPanelState = NEWPLAYERTIPS;
			// NewPlayerTips sets only the state and has no open flag, so its callback can only
			// test UIPanelState.
			break;
            case "FULIPanel":
                UIPanelState = FULI;
                fuliFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "9UGiftPanel":
                UIPanelState = JYGIFT;
                jyopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "SiHuoPanel":
                UIPanelState = SIHUO;
                sihuoFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "ActivityTipsPanel":
                // Tip panels write TipsPanelState and leave UIPanelState alone, so a tip can open
                // over the current panel without replacing its state.
                TipsPanelState = ACTIPS;
                ActTipsopenFlag = true;
                break;
            case "ActivateTipsPanel":
                TipsPanelState = AVATIPS;
                AcvaTipsopenFlag = true;
                break;
            case "ChangItemTipsPanel":
                TipsPanelState = CITIPS;
                ChangTipsopenFlag = true;
                break;
            case "EquipTipsPanel":
                TipsPanelState = EQTIPS;
                EquipTipsopenFlag = true;
                break;
            case "TaskTipsPanel":
                TipsPanelState = TSTIPS;
                TaskTipsopenFlag = true;
                break;
            case "VIPAlertPanel":
                TipsPanelState = VIPALERT;
                VipAlertFlag = true;
                break;
            case "FBCOUNTTIME":
                // These five cases set only a flag and change neither state. keyStateMatch
                // therefore finds no state change for them and falls back to _pathStateMap.
                fbcountopenFlag = true;
                break;

            case "PKCOUNTTIME":
                pkcountopenFlag = true;
                break;

            case "ZYZPanel":
                zyzopenFlag = true;
                break;

            case "TeamInvitePanel":
                TeamInviteopenFlag = true;
                break;

            case "TeamReqPanel":
                TeamReqopenFlag = true;
                break;
            case "SmelterTips":
                UIPanelState = SMELTERTIPS;
                SmelterTipsFlag = true;
                break;
            case "rechargeActivity":
                UIPanelState = RECHARGEACTIVITY;
                rechargeActivityFlag = true;
                break;
            case "OfflinePanel":
                UIPanelState = OFFLINE;
                offLineFlag = true;
                break;
            case "MountPanel":
                UIPanelState = MOUNT;
                MountFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            
            case "ZhuanShengShiZhe":
                UIPanelState =ZHUANSHENGSHIZHE;
                ZhuanShengShiZheFlag = true;
                break;
            case "ZhuanShengSuccessPrefab":
                UIPanelState = ZHUANSHENSUCESS;
                ZhuanShengSuccessFlag=true;
                break;

        }

        int version = 0;
        // The URL is Global.ASSERT_PATH plus the possibly rewritten name plus ".assetbundle". For
        // example, "SellPanel" queues ASSERT_PATH + "EquipPanel.assetbundle". The version passed
        // is always 0.
        assetQueue.Enqueue(new AssetInfo(Global.ASSERT_PATH +objname+ ".assetbundle", cbfunc, param,version));
    }


    /// <summary>
    /// Runs forever once started and serves the queue in FIFO order, one download at a time. When
    /// the queue is empty it checks again every 0.1 s instead of every frame.
    /// </summary>
    IEnumerator AssetLoader(Queue<AssetInfo> queue)
    {
        AssetManager manager = AssetManager.Instance();
        while(true)
        {
            if(queue.Count==0)
            {
                yield return new WaitForSeconds(0.1f);
                continue;
            }
            // Peek followed by Dequeue removes the item before the download starts, so a failed
            // item is not retried.
            AssetInfo item = queue.Peek();
            queue.Dequeue();

            WWW bundle = new WWW(item.Url);
            yield return bundle;

            // A failed download leaves assetBundle null. The item is dropped and its callback
            // never runs, which leaves that panel's state and flag set with nothing built.
            if (bundle.assetBundle != null)
            {
                item.HandleFunc(bundle.assetBundle);
                // The bundle is unloaded right after HandleFunc returns, so anything taken from it
                // must be pulled out during that call.
                AssetManager.UnloadAssetBundle(bundle.assetBundle);
            }
            bundle = null;
        }
    }

    /// <summary>
    /// Works out a panel key from what changed since the caller's snapshot. A change in
    /// UIPanelState wins over a change in TipsPanelState, and if neither changed, key keeps its
    /// incoming value. Only a key that is still 0 falls back to the name map. For example, with key
    /// 0 and "TeamInvitePanel", neither state changes, so the map gives TEAMINVITE. An unmapped
    /// name is logged and key stays 0.
    /// </summary>
    private void keyStateMatch(int panelStateOrg,int tipsPanelStateOrg,string objname,ref int key)
    {
        if (panelStateOrg != UIPanelState)
            key = UIPanelState;
        else if (tipsPanelStateOrg != TipsPanelState)
            key = TipsPanelState;
        if (key == 0)
        {
            if (_pathStateMap.ContainsKey(objname))
                key = _pathStateMap[objname];
            else
                Debug.LogError("UnTag Asset [ "+objname+" ]");
        }
    }
    /// <summary>
    /// Maps names that the switch in loadAssetBundle gives no state, plus a few it does, for the
    /// fallback in keyStateMatch. Dictionary.Add throws on a key that is already present, so
    /// calling this a second time on the same map raises an ArgumentException.
    /// </summary>
    private void initPathState()
    {
        _pathStateMap.Add("BgPanel",BGPANEL);
        _pathStateMap.Add("LoginPanel",LOGINPANEL);
        _pathStateMap.Add("LoadingBgPanel",LOADING);
        _pathStateMap.Add("Loading",LOADING_PRO);
        _pathStateMap.Add("SelectCharacter",SELECTCHAR);
        _pathStateMap.Add("ChangItemTipsPanel",CITIPS);
        _pathStateMap.Add("ActivityTipsPanel",ACTIPS);
        _pathStateMap.Add("TaskTipsPanel",TSTIPS);
        _pathStateMap.Add("SelectServer",SELECTSERV);
        _pathStateMap.Add("CreateCharacter",CREATECHAR);
        _pathStateMap.Add("ActivateTipsPanel",AVATIPS);
        _pathStateMap.Add("NoNetworkTips",NONETWORKTIPS);
        _pathStateMap.Add("Register",REGISTER);
        _pathStateMap.Add("Notice",NOTICE);
        _pathStateMap.Add("ConnectAgainTips",CONNECTAGAINTIPS);
        _pathStateMap.Add("TransferPanel",TRANSFER);
        _pathStateMap.Add("FBCOUNTTIME",FBCOUNT);
        _pathStateMap.Add("PKCOUNTTIME",PKCOUNT);
        _pathStateMap.Add("ZYZPanel",ZYZPANEL);
        _pathStateMap.Add("TeamInvitePanel",TEAMINVITE);
        _pathStateMap.Add("TeamReqPanel",TEAMREQ);
        _pathStateMap.Add("RevivalPanel",RELIVE);
        _pathStateMap.Add("UISettingPanel",UI_SETTING);
    }
    private void SetUIDepth_Z()
    {
    }
    private void ChangeUIDepth(GameObject obj)
    {
    }

    /// <summary>
    /// Shows the pattern most callbacks follow. The state and flag must both still match the
    /// request, and the null check keeps repeat callbacks from making a second copy.
    /// </summary>
    private void loadSCLB(UnityEngine.Object prefab, object param)
    {
        if (UIPanelState == SCLB && SCLBopenFlag)
        {
            if(sclbPanel==null)
            {
                sclbPanel = (GameObject)Instantiate(prefab);
				Global.UIOpenSound();
                // Panels under Windows sit at z -110, while those under BGController mostly use
                // -30 or 0. The z value fixes which layer draws in front.
                sclbPanel.transform.parent = Windows.transform;
                sclbPanel.transform.localScale = Vector3.one;
                sclbPanel.transform.localPosition = new Vector3(0, 0, -110);
                
                JiaZai.SetActive(false);
                _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITSHOUCHONGPANEL;
                SCLBActivity sclb = sclbPanel.GetComponent<SCLBActivity>();
                // SCLBActivity is set up with 130 here. loadHJWQ uses the same component type with
                // 120.
                sclb.Init(130);
            }
        }
    }

    private void loadHJWQ(UnityEngine.Object prefab, object param)
    {
        if (UIPanelState == HJWQ && HJWQopenFlag)
        {
            if (hjwqPanel == null)
            {
                hjwqPanel = (GameObject)Instantiate(prefab);
				Global.UIOpenSound();
                hjwqPanel.transform.parent = Windows.transform;
                hjwqPanel.transform.localScale = Vector3.one;
                hjwqPanel.transform.localPosition = new Vector3(0, 0, -110);

                JiaZai.SetActive(false);
                SCLBActivity hjwq = hjwqPanel.GetComponent<SCLBActivity>();
                // Shares the SCLBActivity component with loadSCLB and differs only in the value
                // passed to Init and in setting no exit target.
                hjwq.Init(120);
            }
        }
    }

    private void loadZJJN(UnityEngine.Object prefab, object param)
    {
        if (UIPanelState == ZJJN && ZJJNopenFlag)
        {
            if (zjjnPanel == null)
            {
                zjjnPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                // Parented under BGController at z -30 rather than under Windows like SCLB and
                // HJWQ.
                zjjnPanel.transform.parent = BGController.transform;
                zjjnPanel.transform.localScale = Vector3.one;
                zjjnPanel.transform.localPosition = new Vector3(0, 0, -30);

                JiaZai.SetActive(false);
                _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITZJJNPANEL;
                ZJJN zjjn = zjjnPanel.GetComponent<ZJJN>();
                // The panel's component gets a back-reference to this receiver, as most later
                // callbacks also do.
                zjjn._UIMsgReceive = this;
                Global.mInterClient.IconTalk("zjjn", string.Empty, "100");
            }
        }
    }


    private void loadQWFW(UnityEngine.Object prefab, object param)
    {
        if (UIPanelState == QWFW && QWFWopenFlag)
        {
            if (qwfwPanel == null)
            {
                qwfwPanel = (GameObject)Instantiate(prefab);
				Global.UIOpenSound();
                qwfwPanel.transform.parent = BGController.transform;
                qwfwPanel.transform.localScale = Vector3.one;
                qwfwPanel.transform.localPosition = new Vector3(0, 0, -30);

                JiaZai.SetActive(false);
                _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITQWFWPANEL;
                QWFW qwfw = qwfwPanel.GetComponent<QWFW>();
                qwfw._UIMsgReceive = this;
                Global.mInterClient.IconTalk("qwfw", string.Empty, "100");
            }
        }
    }


    private void loadZGBQ(UnityEngine.Object prefab, object param)
    {
        if (UIPanelState == ZGBQ && ZGBQopenFlag)
        {
            if (zgbqPanel == null)
            {
                zgbqPanel = (GameObject)Instantiate(prefab);
				Global.UIOpenSound();
                zgbqPanel.transform.parent = BGController.transform;
                zgbqPanel.transform.localScale = Vector3.one;
                zgbqPanel.transform.localPosition = new Vector3(0, 0, -30);

                JiaZai.SetActive(false);
                _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITZGBQPANEL;
                ZGBQ zgbq = zgbqPanel.GetComponent<ZGBQ>();
                zgbq._UIMsgReceive = this;
                Global.mInterClient.IconTalk("zgbq", string.Empty, "100");
            }
        }
    }


    private void loadZZHY(UnityEngine.Object prefab, object param)
    {
        if (UIPanelState == ZZHY && ZZHYopenFlag)
        {
            if (zzhyPanel == null)
            {
                zzhyPanel = (GameObject)Instantiate(prefab);
				Global.UIOpenSound();
                zzhyPanel.transform.parent = BGController.transform;
                zzhyPanel.transform.localScale = Vector3.one;
                zzhyPanel.transform.localPosition = new Vector3(0, 0, -30);

                JiaZai.SetActive(false);
                _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITZZHYPANEL;
                ZZHY zzhy = zzhyPanel.GetComponent<ZZHY>();
                zzhy._UIMsgReceive = this;
                Global.mInterClient.IconTalk("svip", string.Empty, "100");
            }
        }
    }


    /// <summary>
    /// Unlike its neighbours, this sets no GamePanelOut exit target and wires no component.
    /// </summary>
    private void loadRCHD(UnityEngine.Object prefab, object param)
    {
        if (UIPanelState == RCHD && RCHDopenFlag)
        {
            if (rchdPanel == null)
            {
                rchdPanel = (GameObject)Instantiate(prefab);
				Global.UIOpenSound();
                rchdPanel.transform.parent = Windows.transform;
                rchdPanel.transform.localScale = Vector3.one;
                rchdPanel.transform.localPosition = new Vector3(0, 0, -110);
                JiaZai.SetActive(false);
                Global.mInterClient.IconTalk("rchd", string.Empty, "100");
            }
        }
    }

	/// <summary>
	/// Refreshes the local cache of four XML files. It fetches version.inf and compares it with the
	/// "TesewanfaVersion" value in PlayerPrefs, which defaults to 0. If the text does not parse as
	/// an int, nothing is downloaded. TesewanfaReady is still set at the end on every path.
	/// </summary>
	private IEnumerator loadTesewanfaXml()
	{
		WWW getVersion = new WWW(GarteRel.StaticData.MAINURL + "data/xml/TesewanfaXml/version.inf");
		yield return getVersion;
		String s = getVersion.text;
		int newVersion = 0;
		int oldVersion = PlayerPrefs.GetInt("TesewanfaVersion",0);
		if(int.TryParse(s,out newVersion))
		{
			String directoryPath = GarteRel.StaticData.SavePath + "/cache/data/xml/TesewanfaXml/";
			// Downloads all four when the server version is newer or any file is missing. For
			// example, stored 3 and server 4 downloads all four, and stored 4 and server 4 with
			// fbxt.xml missing also downloads all four.
			if(newVersion > oldVersion || !File.Exists(directoryPath+"rchd.xml")||!File.Exists(directoryPath+"fbxt.xml")
			   				||!File.Exists(directoryPath+"jyboss.xml")||!File.Exists(directoryPath+"sjboss.xml"))
			{
				// CreateDirectory does nothing if the folder already exists.
				Directory.CreateDirectory(directoryPath); 
				// All four requests start before the first yield, so they download at the same
				// time. The yields below only wait for each one in turn.
				WWW rchd = new WWW(GarteRel.StaticData.MAINURL + "data/xml/TesewanfaXml/rchd.xml");
				WWW fbxt = new WWW(GarteRel.StaticData.MAINURL + "data/xml/TesewanfaXml/fbxt.xml");
				WWW jyboss = new WWW(GarteRel.StaticData.MAINURL + "data/xml/TesewanfaXml/jyboss.xml");
				WWW sjboss = new WWW(GarteRel.StaticData.MAINURL + "data/xml/TesewanfaXml/sjboss.xml");
				yield return rchd;
				if(rchd.error == null)
				{
					Global.WriteBytes(GarteRel.StaticData.SavePath + "/cache/data/xml/TesewanfaXml/rchd.xml",rchd.bytes);
				}
				yield return fbxt;
				if(fbxt.error == null)
				{
					Global.WriteBytes(GarteRel.StaticData.SavePath + "/cache/data/xml/TesewanfaXml/fbxt.xml",fbxt.bytes);
				}

				yield return jyboss;
				if(jyboss.error == null)
				{
					Global.WriteBytes(GarteRel.StaticData.SavePath + "/cache/data/xml/TesewanfaXml/jyboss.xml",jyboss.bytes);
				}
			
				yield return sjboss;
				if(sjboss.error == null)
				{
					Global.WriteBytes(GarteRel.StaticData.SavePath + "/cache/data/xml/TesewanfaXml/sjboss.xml",sjboss.bytes);
				}

				// The version is saved only if all four downloads succeeded. After a partial
				// failure the stored version stays old, and the next run fetches everything again.
				if(rchd.error==null && fbxt.error==null && jyboss.error==null && sjboss.error==null)
				{
					PlayerPrefs.SetInt("TesewanfaVersion",newVersion);
				}
			}
		}
		// Releases loadTesewanfaAllResource, which waits for this value.
		TesewanfaReady = 1;
	}

	/// <summary>
	/// Waits one frame at a time until loadTesewanfaXml sets TesewanfaReady. If no such run
	/// happens, this coroutine keeps waiting and the panel is never built.
	/// </summary>
	private IEnumerator loadTesewanfaAllResource(UnityEngine.Object prefab, object param)
	{
		while(TesewanfaReady==0)
		{
			yield return 0;
		}
		if (UIPanelState == TESEWANFA && TesewanfaPanelopenFlag)
		{
			if(tesewanfaPanel == null)
			{
				tesewanfaPanel = (GameObject)Instantiate(prefab);
				Global.UIOpenSound();
				tesewanfaPanel.transform.parent = _BGController.transform;
				tesewanfaPanel.transform.localScale = Vector3.one;
				tesewanfaPanel.transform.localPosition = Vector3.zero;
				
				JiaZai.SetActive(false);
				_GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITTESEWANFAPANEL;
			}
		}
		// Reset whether or not the panel was built, so the next open waits for another
		// loadTesewanfaXml run.
		TesewanfaReady = 0;
	}

    private void loadTesewanfaPanel(UnityEngine.Object prefab, object param)
    {
		// The bundle callback returns void, so the wait-for-XML logic is run as a separate
		// coroutine.
		StartCoroutine(loadTesewanfaAllResource(prefab,param));
	}

    private void loadBONUS(UnityEngine.Object prefab, object param)
    {
        if (UIPanelState == BONUS && bonusopenFlag)
        {
            if (bonusPanel == null)
            {
                bonusPanel = (GameObject)Instantiate(prefab);
				Global.UIOpenSound();
                bonusPanel.transform.parent = BGController.transform;
                bonusPanel.transform.localScale = Vector3.one;
                bonusPanel.transform.localPosition = new Vector3(0, 0, 0);

                JiaZai.SetActive(false);
                _GamePanelOut.OutTarget = GamePanelOut.PanelName.CLOSEBONUS;
                // The Bonus component receives this receiver's item tip panel and item effect
                // resource.
                bonusPanel.GetComponent<Bonus>().ShowDesPanel = itemTipPanel;
				bonusPanel.GetComponent<Bonus>().mItemEffect = Res_ItemEffect;
                Global.mInterClient.IconTalk("TreasureFind", string.Empty, "Open");
            }
        }
    }

    private void loadSEVENDAY(UnityEngine.Object prefab, object param)
    {
        if (UIPanelState == SEVENDAY && sevendayFlag)
        {
            if (sevendayPanel == null)
            {
                sevendayPanel = (GameObject)Instantiate(prefab);
				Global.UIOpenSound();
                sevendayPanel.transform.parent = BGController.transform;
                sevendayPanel.transform.localScale = Vector3.one;
                sevendayPanel.transform.localPosition = new Vector3(0, 0, -30);

                JiaZai.SetActive(false);
                _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUIT7DAYPANEL;
                SevenDay qrhl = sevendayPanel.GetComponent<SevenDay>();
                qrhl._UIMsgReceive = this;
                Global.mInterClient.IconTalk("qrhl", string.Empty, "100");
            }
        }
    }

    private void loadSevenDayCz(UnityEngine.Object prefab, object param)
    {
        if (UIPanelState == SEVENDAYCZ && SevenDayCzFlag)
        {
            if (sevenDayCzPanel == null)
            {
                sevenDayCzPanel = (GameObject)Instantiate(prefab);
				Global.UIOpenSound();
                sevenDayCzPanel.transform.parent = BGController.transform;
                sevenDayCzPanel.transform.localScale = Vector3.one;
                sevenDayCzPanel.transform.localPosition = new Vector3(0, 0, -30);

                JiaZai.SetActive(false);
                _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITSEVENDAYCZ;
            }
        }
    }

    private void loadEVERYDAY(UnityEngine.Object prefab, object param)
    {
        if (UIPanelState == EVERYDAY && everydayFlag)
        {
            if (everydayPanel == null)
            {
                everydayPanel = (GameObject)Instantiate(prefab);
				Global.UIOpenSound();
                everydayPanel.transform.parent = BGController.transform;
                everydayPanel.transform.localScale = Vector3.one;
                everydayPanel.transform.localPosition = new Vector3(0, 0, -30);

                JiaZai.SetActive(false);
                _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITEVERYDAYPANEL;
                mSignIn = everydayPanel.GetComponent<EveryDay>();
                // (int)param unboxes, so whoever requests SignInPanel must pass a boxed int. Null
                // throws a NullReferenceException, and any other type throws an
                // InvalidCastException.
                mSignIn.OpenState = (int)param;
                mSignIn._UIMsgReceive = this;
                Global.mInterClient.IconTalk("meiriqiandao", string.Empty, "100");
            }
        }
    }


    private void loadJIJIN(UnityEngine.Object prefab, object param)
    {
        if (UIPanelState == JIJIN && JiJinFlag)
        {
            if (jijinPanel == null)
            {
                jijinPanel = (GameObject)Instantiate(prefab);
				Global.UIOpenSound();
                jijinPanel.transform.parent = BGController.transform;
                jijinPanel.transform.localScale = Vector3.one;
                jijinPanel.transform.localPosition = new Vector3(0, 0, 0);

                JiaZai.SetActive(false);
                _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITJIJINPANEL;
                Global.mInterClient.IconTalk("foundation", string.Empty, "100");
            }
        }
    }
    /// <summary>
    /// Sets SecPanel before the request, so a later request while the FULI state is active goes
    /// through PanelOut in loadAssetBundle.
    /// </summary>
    private void OpenFULI()
    {
        SecPanel = true;
        loadAssetBundle("FULIPanel", new loadAssetBundleComplete(loadFULI), null);
    }

     /// <summary>
     /// Unlike the other callbacks, this does not deactivate JiaZai.
     /// </summary>
     private void loadFULI(UnityEngine.Object prefab, object param)
    {
        if (UIPanelState == FULI && fuliFlag)
        {
            if (fuliPanel == null)
            {
                fuliPanel = (GameObject)Instantiate(prefab);
				Global.UIOpenSound();
                fuliPanel.transform.parent = BGController.transform;
                fuliPanel.transform.localScale = Vector3.one;
                fuliPanel.transform.localPosition = new Vector3(0, 0, -40);

                _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITFULIPANEL;
                Fuli fuli = fuliPanel.GetComponent<Fuli>();
                fuli._UIMsgReceive = this;
                // When ShowJiHuo is 1, the new panel is told to hide its JiHuo part right after
                // creation.
                if(ShowJiHuo==1)
                    fuli.HideJiHuo();
                Global.mInterClient.IconTalk("djlb", string.Empty, "100");
            }
        }
    }


     private void loadJY(UnityEngine.Object prefab, object param)
     {
         if (UIPanelState == JYGIFT && jyopenFlag)
         {
             if (JYPanel == null)
             {
                 JYPanel = (GameObject)Instantiate(prefab);
				 Global.UIOpenSound();
                 JYPanel.transform.parent = BGController.transform;
                 JYPanel.transform.localScale = Vector3.one;
                 JYPanel.transform.localPosition = new Vector3(0, 0, 0);

                 JiaZai.SetActive(false);
                 _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITJYPANEL;
                 JYGift jy = JYPanel.GetComponent<JYGift>();
                 jy._UIMsgReceive = this;
                Global.mInterClient.IconTalk("jyhl", string.Empty, "100");
             }
         }
     }


     private void loadSIHUO(UnityEngine.Object prefab, object param)
     {
         if (UIPanelState == SIHUO && sihuoFlag)
         {
             if (SIHUOPanel == null)
             {
                 SIHUOPanel = (GameObject)Instantiate(prefab);
				 Global.UIOpenSound();
                 SIHUOPanel.transform.parent = BGController.transform;
                 SIHUOPanel.transform.localScale = Vector3.one;
                 SIHUOPanel.transform.localPosition = new Vector3(0, 0, 0);

                 JiaZai.SetActive(false);
                 _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITSIHUO;
                 SiHuo jy = SIHUOPanel.GetComponent<SiHuo>();
                 jy._UIMsgReceive = this;
                 // As in loadEVERYDAY, param must be a boxed int; here it becomes the panel's
                 // mTime.
                 jy.mTime = (int)param;
                Global.mInterClient.IconTalk("marketer", string.Empty, "100");
             }
         }
     }

      private void loadSHENQI(UnityEngine.Object prefab, object param)
    {
        if(UIPanelState == SHENQI && shenqiFlag)
        {
            if(shenqiPanel == null)
            {
                shenqiPanel = (GameObject)Instantiate(prefab);
				Global.UIOpenSound();
                shenqiPanel.transform.parent = BGController.transform;
                shenqiPanel.transform.localScale = Vector3.one;
                // Offset 25 units down, unlike the other BGController panels, which stay at x 0
                // and y 0.
                shenqiPanel.transform.localPosition = new Vector3(0,-25,0);

                JiaZai.SetActive(false);
                _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITSHENQIPANEL;

                ShenQiShenJia sqsj = shenqiPanel.GetComponent<ShenQiShenJia>();
                // The ShenQiShenJia component's Loading object is shown and StartScroll is set as
                // soon as the panel is built.
                sqsj.Loading.SetActive(true);
                sqsj.StartScroll = true;
                Global.mInterClient.IconTalk("hjwq", string.Empty, "100");
            }
        }
    }

}
