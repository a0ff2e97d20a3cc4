/*
 * Closes UI panels on this shared MonoBehaviour by destroying each panel's GameObject, setting the
 * field that held it to null and clearing its open flag. Panels are chosen by integer ids from
 * UIPanelStateDefine. ClosePanel handles login-flow panels and tip popups. PanelOut closes the
 * main panel whose id is stored in UIPanelState and then resets the shared window background, the
 * JiaZai object and UIPanelState itself. SpecialPanelOut closes small windows through helper
 * methods and leaves that shared state untouched. Every branch checks its field for null first, so
 * closing a panel that is already closed does nothing for that panel.
 */
using UnityEngine;
using System;


public partial class UIMsgReceive:MonoBehaviour
{
	// ++ gc cleanup
	public void ClosePanel(int ID, bool gc_clean = true){
		// Picks the panel to close from ID. There is no default case, so an ID that matches no
		// case destroys nothing and logs nothing; the asset unload and GC below still run when
		// gc_clean is true.
		switch(ID){
		case UIPanelStateDefine.BGPANEL:
			if(bgPanel!=null)
			{
				Destroy(bgPanel);
				bgPanel = null;
			}
			break;
		case UIPanelStateDefine.LOGIN:
			if(loginPanel!=null)
			{
				Destroy(loginPanel);
				loginPanel = null;
			}
			break;
		case UIPanelStateDefine.SELECTCHARACTER:
			if(selectCharacterPanel!=null)
			{
				// DestroyTheEnd is called on the SelectCharacter component before the GameObject
				// is destroyed. The call is skipped if the panel has no such component.
				SelectCharacter sc = selectCharacterPanel.GetComponent<SelectCharacter>();
                if (sc != null)
                {
                    sc.DestroyTheEnd();
                }
				Destroy(selectCharacterPanel);
				selectCharacterPanel = null;
			}
			break;
		case UIPanelStateDefine.CREATECHARACTER:
			if(createCharacterPanel!=null)
			{
				Destroy(createCharacterPanel);
				createCharacterPanel = null;
			}
			break;
		case UIPanelStateDefine.NOTICE:
			if(noticePanel!=null)
			{
				Destroy(noticePanel);
				noticePanel = null;
			}
			break;
		case UIPanelStateDefine.SELECTSERVER:
			if(selectServerPanel!=null)
			{
                // Closing the server list moves JiaZai back to x = 0 and y = 0 and keeps its
                // current z.
                JiaZai.transform.localPosition = new UnityEngine.Vector3(0, 0, JiaZai.transform.localPosition.z);
				Destroy(selectServerPanel);
				selectServerPanel = null;
			}
			break;
		case UIPanelStateDefine.REGISTER:
			if(registerPanel!=null)
			{
				Destroy(registerPanel);
				registerPanel = null;
			}
			break;
		case UIPanelStateDefine.LOADING:
			if(loadingPanel!=null)
			{
				// The loading panel is deactivated and its LOADING_PRO entry is removed from the
				// state asset map before its component runs DestroyTheEnd and the object is
				// destroyed.
				loadingPanel.SetActive(false);
				RemoveFromStateAssetMap(LOADING_PRO);
				LoadingPanel lp = loadingPanel.GetComponent<LoadingPanel>();
                if (lp != null)
                {
                    lp.DestroyTheEnd();
                }
				Destroy(loadingPanel);
				loadingPanel = null;

			}
			break;
		case UIPanelStateDefine.NONETWORK:
			if(noNetworkTipsPanel!=null)
			{
				Destroy(noNetworkTipsPanel);
				noNetworkTipsPanel = null;
			}
			break;
		case UIPanelStateDefine.CONNECTAGAIN:
			if(connectAgainTipsPanel!=null)
			{
                ConnectAgainTips cat = connectAgainTipsPanel.GetComponent<ConnectAgainTips>();
                if (cat != null)
                {
                    cat.DestroyTheEnd();
                }
				Destroy(connectAgainTipsPanel);
				connectAgainTipsPanel = null;
			}
			break;
			//关闭活动老tip方法
			case UIPanelStateDefine.ACTIVITY_TIPS:
			if(activityTipsPanel!=null)
			{
				Destroy(activityTipsPanel);
				activityTipsPanel = null;
					// The open flag is cleared only inside the null check, so if the panel field
					// is already null the flag keeps whatever value it had.
					ActTipsopenFlag = false;
			}	
			break;
			
		case UIPanelStateDefine.ACTIVATE_TIPS:
			if(activateTipsPanel!=null)
			{
				Destroy(activateTipsPanel);
				activateTipsPanel = null;
					AcvaTipsopenFlag = false;
			}
			break;
		case UIPanelStateDefine.CHANGITEM_TIP:
			if(changItemTipsPanel!=null)
			{
				Destroy(changItemTipsPanel);
				changItemTipsPanel = null;
					ChangTipsopenFlag = false;
			}
			break;
			case UIPanelStateDefine.VIP_ALERT_TIP:
			if(vipalertPanel!=null)
			{
				Destroy(vipalertPanel);
				vipalertPanel = null;
					VipAlertFlag = false;
			}
			break;
		case UIPanelStateDefine.EQUIPTIPS:
			if(equipTipsPanel!=null)
			{
				Destroy(equipTipsPanel);
				equipTipsPanel = null;
					EquipTipsopenFlag = false;
			}
			break;
		case UIPanelStateDefine.NORMAL_TIPS:
			// Normal tips are kept as a queue of two parallel lists, and this case removes only
			// the oldest one. Index 0 is removed from both lists together so each position stays
			// paired with its tip. For example, with three tips open, two remain and the former
			// index 1 becomes index 0. An empty list does nothing.
			if(mTSTIPSList.Count>0){
				Destroy(mTSTIPSList[0]);
				mTSTIPSList.RemoveAt(0);
				mTSTIPSPositionList.RemoveAt(0);
			}
			break;
			case UIPanelStateDefine.RCHDtips:
			if(RCHDtips!=null)
			{
				Destroy(RCHDtips);
				RCHDtips = null;
					RCHDtipsFlag = false;
			}
			break;
            //转盛成功提示
            case UIPanelStateDefine.ZHUANSHENGSUCCESS:
                if (ZhuanshengSuccessTip != null)
                {
                    Destroy(ZhuanshengSuccessTip);
                    ZhuanshengSuccessTip = null;
                    ZhuanShengSuccessFlag = false;
                }
                break;
		}	
		// When gc_clean is true, Unity is asked to unload assets that nothing references any more,
		// and then a managed garbage collection is forced. Passing false lets a caller close
		// several panels in a row and clean up only once.
		if(gc_clean){
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}
	}
	/*
	 * 通用方法 游戏所有面板默认入场方式
	 * 带游戏场景聚焦效果
	 * 注意 此通用方法只针对常规界面
	 * 小窗体不支持此类界面切入false,此类界面不会添加到单机键多窗口管理器
	 * 例如上升提示类界面 包括(人物入场)类小窗体界面
	 * 
	 */ 
	public void PanelOut(bool gc_clean = true){
		// Closes whichever main panel UIPanelState currently records.
		PanelOut(UIPanelState,gc_clean);
	}
	private void PanelOut(int state , bool gc_clean = true){
		// State 0 means no main panel is open. Returning here also skips the background and JiaZai
		// reset at the end of the method.
		if(state==0)
		{return;}
        // For any nonzero state, including one that matches no case, HidePlayer(false) runs before
        // the switch.
        DisplayMap.HidePlayer(false);
		// Each case nulls the panel GameObject together with any cached controller field, such as
		// EquipPanelObj or _Attribute, and clears its open flag, so code elsewhere that checks
		// these fields sees the panel as closed.
		switch(state){
            case UIPanelStateDefine.SMELTER_TIPS:
            if (smelterTipsPanel != null)
			{
				Destroy(smelterTipsPanel);
				smelterTipsPanel =null;
			}
			break;
		case UIPanelStateDefine.EQUIPDETAIL:
			if(equipPanel!=null)
			{
				Destroy(equipPanel);
				equipPanel = null;
                EquipPanelObj = null;
                EquipopenFlag = false;
			}
			break;
		case UIPanelStateDefine.ATTRIBUTE:
			if(attributePanel!=null)
			{
				// Before the panel is destroyed, the loader releases nine animations, "in/310002"
				// through "in/310010". The loop runs i = 0 to 8, so i = 0 gives 310002 and i = 8
				// gives 310010.
				if(_Attribute.mLoader!=null){
					string animName;
					for(int i=0;i<9;i++){
						int name = 310002 + i;
						animName = "in/"+name.ToString();
						_Attribute.mLoader.DestroyedAnim(animName);
					}
				}
				Destroy(attributePanel);
				attributePanel = null;
                _Attribute = null;
                AttributeopenFlag = false;
			}
			break;
        case UIPanelStateDefine.Wing:
            if (wingPanel != null)
            {
                // Uses the same nine animation names, "in/310002" to "in/310010", released through
                // the wing panel's loader.
                if (WingPanelObj.mLoader != null)
                {
                    string animName;
                    for (int i = 0; i < 9; i++)
                    {
                        int name = 310002 + i;
                        animName = "in/" + name.ToString();
                        WingPanelObj.mLoader.DestroyedAnim(animName);
                    }
                }
                Destroy(wingPanel);
                wingPanel = null;
                WingPanelObj = null;
                mWingFlag = false;
            }
            break;
		case UIPanelStateDefine.FRIENDS:
			if(friendsPanel!=null)
			{
				Destroy(friendsPanel);
				friendsPanel = null;
				FriendsopenFlag = false;
			}
			break;
		case UIPanelStateDefine.TEAM:
			if(teamPanel!=null)
			{
				Destroy(teamPanel);
				teamPanel = null;
				TeamopenFlag = false;
			}
			break;
		case UIPanelStateDefine.DEPOT:
			if(DepotPanel!=null)
			{
				Destroy(DepotPanel);
				DepotPanel = null;
				localDepot = null;
				DepotopenFlag = false;
			}
			break;
		case UIPanelStateDefine.ACTIVITY:
			if(ActivityPanel!=null)
			{
				Destroy(ActivityPanel);
				ActivityPanel = null;
				_activityController = null;
				ActivityFlag = false;
			}
			break;
		case UIPanelStateDefine.PlayerProperty:
			if(PlayerPropertyPanel!=null)
			{
				Destroy(PlayerPropertyPanel);
				PlayerPropertyPanel = null;
                PlayerProperty = null;
				PlayerPropertyFlag = false;
			}
            break;
        case UIPanelStateDefine.SELL:
            if (SellPanel != null)
            {
                Destroy(SellPanel);
                SellPanel = null;
                mSellPanel = null;
                SellFlag = false;
                _xmlDataParse.mIsSell = false;
            }
            break;
        case UIPanelStateDefine.TRANSACTION:
            if (TransactionPanel != null)
            {
                // An open trade is closed on the client only when the main character has a
                // non-empty trade target.
                if (Global.mInterClient.mMainCharacter.mTradeTarget != string.Empty)
                {
                    Global.mInterClient.CloseTrade();
                }
                Destroy(TransactionPanel);
                TransactionPanel = null;
                TransactionObj = null;
                TransactionFlag = false;
            }
            break;
		case UIPanelStateDefine.SKILL:
			// This case tests the SkillPanelObj component, not skillPanel. enterSkillSelect runs
			// before the destroy. Afterwards the little map's PanelStatus is set to false and
			// packUpMap2 is called on it.
			if (SkillPanelObj) 
			{
				SkillPanelObj.enterSkillSelect ();
                Destroy(skillPanel);
				skillPanel = null;
                SkillPanelObj = null;
                SkillopenFlag = false;
                littleMap.PanelStatus = false;
                littleMap.packUpMap2();
			}
			break;
		case UIPanelStateDefine.SMETER:
			if(smelterPanel!=null)
			{
				Destroy(smelterPanel);
				smelterPanel = null;
				SmelteropenFlag = false;
				// The star level is checked again only when DisplayMap has a target. The smelter
				// tips popup is destroyed only inside that branch.
				if(DisplayMap.mTarget!=null)
				{
					DisplayMap.mTarget.CheckStarLevel();
					if(smelterTipsPanel != null)
					{
						Destroy(smelterTipsPanel);
						smelterTipsPanel =null;
					}
				}
			}
			break;
		case UIPanelStateDefine.SPIRIT:
			if(spiritPanel!=null)
			{
				Destroy(spiritPanel);
				spiritPanel = null;
				spiritPanelObj = null;
				SpiritopenFlag = false;
			}
			break;
		case UIPanelStateDefine.RANKING:
			if(rankingPanel!=null)
			{
				Destroy(rankingPanel);
				rankingPanel = null;
				RankopenFlag = false;
			}
			break;
		case UIPanelStateDefine.VIP:
			if(VIPPanel!=null)
			{
				// If the VIP component's ContinueTask is set, task fetching restarts through
				// StartToGetTask before the panel is destroyed.
				if(VIPPanel.GetComponent<VIP>().ContinueTask)
				{
					_xmlDataParse.StartToGetTask();
				}
				Destroy(VIPPanel);
				VIPPanel = null;
				vipopenFlag = false;
			}
			break;
		case UIPanelStateDefine.BMP:
			if(BMPPanel!=null)
			{
				Destroy(BMPPanel);
				BMPPanel = null;
				bmpopenFlag = false;
			}
			break;
		case UIPanelStateDefine.FUNCTION:
			if(FUNPanel!=null)
			{
				Destroy(FUNPanel);
				FUNPanel = null;
				funopenFlag = false;
			}
			break;
		case UIPanelStateDefine.MALL:
			if(mallPanel!=null)
			{
                // Closing the mall resets only JiaZai's x and keeps y and z. The email case
                // further down instead sets it to a fixed (0, 0, -250).
                JiaZai.transform.localPosition = new UnityEngine.Vector3(0, JiaZai.transform.localPosition.y, JiaZai.transform.localPosition.z);
				Destroy(mallPanel);
				mallPanel = null;
				MallopenFlag = false;
			}
			break;
		case UIPanelStateDefine.GUILD:
			if(guildPanel!=null)
			{
				Destroy(guildPanel);
				guildPanel = null;
				GuildopenFlag = false;
			}
			break;
		case UIPanelStateDefine.SET:
			if(settingPanel!=null)
			{
				SettingPanelController sppc=settingPanel.GetComponent<SettingPanelController>();
				if(sppc!=null)
				{
					sppc.ClosePanel();
				}
				Destroy(settingPanel);
				settingPanel = null;
				mSettingTran = null;
				SetopenFlag = false;
			}
			break;
		case UIPanelStateDefine.CHAT:
			if(chatPanel!=null)
			{
				Destroy(chatPanel);
				chatPanel = null;
				ChatopneFlag = false;
			}
			break;
		case UIPanelStateDefine.SPRITETOWER:
			if(spriteTowerPanel!=null)
			{
				Destroy(spriteTowerPanel);
				spriteTowerPanel = null;
                SpriteToweropenFlag = false;
			}
			break;
		case UIPanelStateDefine.NPCMAP:
			if(npcMapPanel!=null)
			{
				NpcMap nm = npcMapPanel.GetComponent<NpcMap>();
				Destroy(npcMapPanel);
				npcMapPanel = null;
				NpcMapopenFlag = false;
			}
			break;
		case UIPanelStateDefine.HOOK:
			if(hookPanel!=null)
			{
				Destroy(hookPanel);
				hookPanel = null;
                HookopenFlag = false;
			}
			break;
		case UIPanelStateDefine.Gift:
			if(giftPanel!=null)
			{
				Destroy(giftPanel);
				giftPanel = null;
                GiftopenFlag = false;
			}
			break;
		case UIPanelStateDefine.NEWPLAYERTIPS:
			if(newPlayerTipsPanel!=null)
			{
				Destroy(newPlayerTipsPanel);
				newPlayerTipsPanel = null;
			}
			break;
			//关闭对话(常用)
		case UIPanelStateDefine.STORY_DIALOG:
			// The story dialog is hidden, not destroyed. For the normal dialog, its tween is
			// stopped, its data is cleared and the object is deactivated. The special dialog is
			// only deactivated, and only when the normal one is not active.
			if(_dialogController.gameObject.activeSelf){
				_dialogController.StopItween();
				_dialogController.CleanData();
				_dialogController.gameObject.SetActive(false);
				// While DisplayMap.mShowXunzhang is true, the item panel opened from chat is
				// destroyed along with the dialog.
				if(DisplayMap.mShowXunzhang == true){
					if(_ChatMessage.ShowItemPanel != null){
						Destroy(_ChatMessage.ShowItemPanel);
						_ChatMessage.ShowItemPanel = null;
                        
					}
				}
			}else if(_dialogControllerSpecial.gameObject.activeSelf){
                _dialogControllerSpecial.gameObject.SetActive(false);
			}
			break;
		case UIPanelStateDefine.TASK:
			if(taskPanel!=null)
			{
				Destroy(taskPanel);
				taskPanel = null;
					TaskopenFlag = false;
			}
			break;
		case UIPanelStateDefine.TOAST:
			if(toastPanel!=null)
			{
				Destroy(toastPanel);
				toastPanel = null;
                ToastopenFlag = false;
			}
			break;
		case UIPanelStateDefine.NPCSHOP:
			if(NpcShopPanel!=null)
			{
				Destroy(NpcShopPanel);
				NpcShopPanel = null;
				NpcShop = null;
				NpcshopopenFlag = false;
			}
			break;
		case UIPanelStateDefine.RECHARGE:
			if(rchdPanel!=null)
			{
				Destroy(rchdPanel);
				rchdPanel = null;
				RCHDopenFlag = false;
			}
			break;
		case UIPanelStateDefine.TESEWANFA:
			if(tesewanfaPanel!=null)
			{
				Destroy(tesewanfaPanel);
				tesewanfaPanel = null;
				TesewanfaPanelopenFlag = false;
			}
			break;
		case UIPanelStateDefine.BONUSNEW:
			if(bonusPanel!=null)
			{
				Destroy(bonusPanel);
				bonusPanel = null;
				bonusopenFlag = false;
			}
			break;
			case UIPanelStateDefine.SEVENDAY:
			if(sevendayPanel!=null)
			{
				Destroy(sevendayPanel);
				sevendayPanel = null;
				sevendayFlag = false;
			}
			break;
			
			case UIPanelStateDefine.SEVENCZ:
			if(sevenDayCzPanel!=null)
			{
				Destroy(sevenDayCzPanel);
				sevenDayCzPanel = null;
				SevenDayCzFlag = false;
			}
			break;
		case UIPanelStateDefine.EVERYDAY:
			if(everydayPanel!=null)
			{
				Destroy(everydayPanel);
				everydayPanel = null;
				everydayFlag = false;
				mSignIn = null;
			}
			break;
		case UIPanelStateDefine.SHENQIZHIBI:
			if(shenqiPanel!=null)
			{
				Destroy(shenqiPanel);
				shenqiPanel = null;
				shenqiFlag = false;
			}
			break;
		case UIPanelStateDefine.SHOUCHONG:
			if(shouchongPanel!=null)
			{
				Destroy(shouchongPanel);
				shouchongPanel = null;
				shouchongFlag = false;
			}
			break;
		case UIPanelStateDefine.SVIP:
			if(svipPanel!=null)
			{
				Destroy(svipPanel);
				svipPanel = null;
				svipFlag = false;
			}
			break;
		case UIPanelStateDefine.CHAOZHI:
			if(chaozhiPanel!=null)
			{
				Destroy(chaozhiPanel);
				chaozhiPanel = null;
				chaozhiFlag = false;
			}
			break;
		case UIPanelStateDefine.BONUSDEPOT:
			if(bonusdepotPanel!=null)
			{
				Destroy(bonusdepotPanel);
				bonusdepotPanel = null;
				bonusdepotopenFlag = false;
			}
			break;
		case UIPanelStateDefine.SCLB:
			if(sclbPanel!=null)
			{
				Destroy(sclbPanel);
				sclbPanel = null;
				SCLBopenFlag = false;
			}
			break;
		case UIPanelStateDefine.ZGBQ:
			if(zgbqPanel!=null)
			{
				Destroy(zgbqPanel);
				zgbqPanel = null;
				ZGBQopenFlag = false;
			}
			break;
			case UIPanelStateDefine.ZZHY:
			if(zzhyPanel!=null)
			{
				Destroy(zzhyPanel);
				zzhyPanel = null;
				ZZHYopenFlag = false;
			}
			break;
			case UIPanelStateDefine.ZJJN:
			if(zjjnPanel!=null)
			{
				Destroy(zjjnPanel);
				zjjnPanel = null;
				ZJJNopenFlag = false;
			}
			break;
			case UIPanelStateDefine.HJWQ:
			if(hjwqPanel!=null)
			{
				Destroy(hjwqPanel);
				hjwqPanel = null;
				HJWQopenFlag = false;
			}
			break;
			case UIPanelStateDefine.QWFW:
			if(qwfwPanel!=null)
			{
				Destroy(qwfwPanel);
				qwfwPanel = null;
				QWFWopenFlag = false;
			}
			break;
			case UIPanelStateDefine.Liveness:
			if(livenessPanel!=null)
			{
				Destroy(livenessPanel);
				livenessPanel = null;
				LivenessFlag = false;
			}
			break;
		case UIPanelStateDefine.TRANSFERPANEL:
			if(transferPanel!=null)
			{
				Destroy(transferPanel);
				transferPanel = null;
				transferFlag = false;
			}
			break;
			
		case UIPanelStateDefine.KAIFUHUODONG:
			if(kaifuPanel!=null)
			{
                JiaZai.transform.localPosition = new UnityEngine.Vector3(0, JiaZai.transform.localPosition.y, JiaZai.transform.localPosition.z);
				Destroy(kaifuPanel);
				kaifuPanel = null;
				KaifuPanelFlag = false;
			}
			break;
			
		case UIPanelStateDefine.JIJIN:
			if(jijinPanel!=null)
			{
				Destroy(jijinPanel);
				jijinPanel = null;
				JiJinFlag = false;
			}
			break;

		case UIPanelStateDefine.HUODONGPANEL:
			if(SIHUOPanel!=null)
			{
				Destroy(SIHUOPanel);
				SIHUOPanel = null;
				sihuoFlag = false;
			}
			break;
		case UIPanelStateDefine.EMAIL:
			if(emailPanel!=null)
			{
                JiaZai.transform.localPosition = new UnityEngine.Vector3(0, 0, -250);
				Destroy(emailPanel);
				emailPanel = null;
					EmailFlag = false;
			}
			break;
		case UIPanelStateDefine.FULI:
			if(fuliPanel!=null)
			{
				Destroy(fuliPanel);
				fuliPanel = null;
				fuliFlag = false;
			}
			break;
		case UIPanelStateDefine.JINGYUAN:
			if(JYPanel!=null)
			{
				Destroy(JYPanel);
				JYPanel = null;
				jyopenFlag = false;
			}
			break;
		case UIPanelStateDefine.RechargeActivity:
			if(rechargeActivityPanel!=null)
			{
				Destroy(rechargeActivityPanel);
				rechargeActivityPanel = null;
				rechargeActivityFlag = false;
			}
			break;
            case UIPanelStateDefine.OFFLINE:
				if(offLinePanel!=null)
				{
					Destroy(offLinePanel);
					offLinePanel = null;
					offLineFlag = false;
				}
				break;
            case UIPanelStateDefine.MOUNT:
				if(MountPanel!=null)
				{
                   
					if(mount.mLoader!=null){
						string animName;
						// The mount loader releases six animations. i runs from 1 to 6, giving
						// "mount/1" through "mount/6".
						for(int i=1;i<7;i++){
							animName = "mount/"+i;
							mount.mLoader.DestroyedAnim(animName);
						}
					}
					Destroy(MountPanel);
					MountPanel = null;
					MountFlag = false;
				}
				break;
            case UIPanelStateDefine.ZHUANSHENG:
				if(ZhuanshengPanel!=null)
				{
					Destroy(ZhuanshengPanel);
					ZhuanshengPanel = null;
					ZhuanShengShiZheFlag = false;
				}
				break;
		// An unknown state is logged as an error, but execution still continues into the reset
		// below.
		default:
			Debug.LogError("Error State With PanelOut: "+state);
			break;
		}
		// The reset after the switch runs for every nonzero state. It clears UIPanelState, stops
		// any iTween on Windows_BG and restores its scale to one and its position to (0, 0, -50).
		// It then hides the background, sets the panel-out target to QUITOTHERPANEL and
		// deactivates JiaZai.
		UIPanelState = 0;
		iTween.Stop(Windows_BG.gameObject);
		Windows_BG.gameObject.transform.localScale = Vector3.one;
		Windows_BG.gameObject.transform.localPosition = new Vector3(0,0,-50f);
		_BGController.HideBG();
		_GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITOTHERPANEL;
		JiaZai.SetActive(false);
		// Unlike ClosePanel, this method only unloads unused assets and does not force GC.Collect.
		if(gc_clean){
			Resources.UnloadUnusedAssets();
		}
	}
	
	
	/*
	 * 通用方法 游戏所有面板特殊入场方式
	 * 只适用于所有的小窗口界面切入true
	 * 不会添加到单机键多窗口管理器
	 * 切不会有游戏场景聚焦效果
	 */ 
	public void SpecialPanelOut(int state){
		// State 0 is ignored here too. This method never reads or changes UIPanelState, Windows_BG
		// or JiaZai.
		if(state==0)
		{return;}
		switch(state){
		case UIPanelStateDefine.SETSELFEFFECT:
			DestroyPanelNormal(effectSettingPanel);
			break;
		case UIPanelStateDefine.REVIVAL:
			// REVIVAL and NJREVIVAL both close the same RevivalPanel. HOOK and CREATECHARACTER,
			// which also have cases in PanelOut and ClosePanel, go through DestroyPanelNormal
			// here.
			DestroyPanelNormal(RevivalPanel);
			break;
		case UIPanelStateDefine.SPECIAL_SMELTER_TIPS:
			DestroySmelterTips();
			break;
		case UIPanelStateDefine.FBCOUNTTIME:
			DestroyFbCountTime();
			break;
		case UIPanelStateDefine.NJREVIVAL:
			DestroyPanelNormal(RevivalPanel);
			break;
		case UIPanelStateDefine.UISET:
			DestroyPanelNormal(uiSettingPanel);
			break;
		case UIPanelStateDefine.PKCOUNTIME:
			DestroyPanelNormal(pkcounttimePanel);
			break;
		case UIPanelStateDefine.ZERO:
			DestroyZYZPanel();
			break;
		case UIPanelStateDefine.TEAMINVITE:
			DestroyPanelNormal(teaminvitePanel);
			break;
		case UIPanelStateDefine.TEAMREQ:
			DestroyPanelNormal(teamreqPanel);
			break;
		case UIPanelStateDefine.LOADINGBGPANEL:
			DestroyPanelNormal(loadingBgPanel);
			break;
		case UIPanelStateDefine.MUSICSET:
			DestroyPanelNormal(musicSettingPanel);
			break;
		case UIPanelStateDefine.HOOK:
			DestroyPanelNormal(hookPanel);
			break;
		case UIPanelStateDefine.GETSPIRIT_TIPS:
			DestroyPanelNormal(getSpiritTipsPanel);
			break;
		case UIPanelStateDefine.SPIRIT_TIPS:
			DestroyPanelNormal(spiritTipsPanel);
			break;
		case UIPanelStateDefine.CREATECHARACTER:
			DestroyPanelNormal(createCharacterPanel);
			break;
		default:
			Debug.LogError("Error State With SpecialPanelOut: "+state);
			break;
		}
		// The asset unload always runs here, even for an unknown state, because this method has no
		// gc_clean parameter.
		Resources.UnloadUnusedAssets();
	}
	/// <summary>
	/// The smelter tips sound is stopped whenever its reference exists, even if the tips panel was
	/// already gone.
	/// </summary>
	private void DestroySmelterTips() {
		if(smelterTipsPanel != null)
		{
			Destroy(smelterTipsPanel);
			smelterTipsPanel = null;
		}
		if(_smelterTipsSound!=null){
			_smelterTipsSound.audio.Stop();
		}
	}
	/// <summary>
	/// ResetOtherPlayPanelPos runs even when zyzPanel was already null, so other panel positions
	/// are reset on every call.
	/// </summary>
	private void DestroyZYZPanel() {
		if(zyzPanel != null)
		{
			Destroy(zyzPanel);
			zyzPanel = null;
			zyzopenFlag = false;
		}
		ResetOtherPlayPanelPos();
	}

}
