/*
 * Dispatches UI messages for the game client. uiToui receives a boxed GarteRel.Msgparam, switches
 * on its msgType, and opens, refreshes or closes the matching window or overlay. Most
 * window-opening cases share one sequence: refuse with an alert while the offline panel exists or
 * the sign-in panel reports OpenState.Close, and skip if the window's field is already set.
 * Otherwise they call PanelOut(true), configure the shared _BGController frame, show JiaZai, set
 * SecPanel, and start loadAssetBundle with a bundle name and a load callback. Closing cases use
 * PanelOut(true), littleMap.Activity() or ClosePanelNormal with a state constant, while tip
 * overlays go through TipsPanelState, TipsNum and ClosePanel. Several cases build a fresh Msgparam
 * and call uiToui again to reuse another case.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using InterMsg;
using GarteRel;
public partial class UIMsgReceive : MonoBehaviour 
{
	/// <summary>
	/// Extra message ids handled alongside the UIMsg and UIMsgType constants. All of them appear as
	/// case labels in one switch, and C# refuses to compile duplicate case labels. A new id
	/// therefore has to differ from every UIMsg and UIMsgType value used below, and changing one of
	/// these numbers changes which sender reaches the case.
	/// </summary>
	private const int MSG_CREATE_LIVENESS = 13568;
	private const int MSG_DESTROY_LIVENESS = 13569;
	private const int MSG_CREATE_TRANSFER = 13824;
	private const int MSG_DESTROY_TRANSFER = 13825;
	/// <summary>
	/// The next four ids drive the session-reset cases near the end of uiToui. MSG_SDK_LOGIN
	/// expects a string dictionary in param. MSG_BACK_TO_LOGIN and MSG_CLOSE_ALL_TIPS read an
	/// optional bool from param, and MSG_BACK_TO_SELECTCHAR reads nothing from it.
	/// </summary>
	private const int MSG_SDK_LOGIN = 5635;
	private const int MSG_BACK_TO_LOGIN = 5632;
	private const int MSG_BACK_TO_SELECTCHAR = 5633;
	private const int MSG_CLOSE_ALL_TIPS = 5634;

	/// <summary>
	/// Single entry point for UI messages. The cast below throws InvalidCastException unless obj is
	/// a GarteRel.Msgparam, and a null obj fails at dminfo.msgType. param carries per-message data
	/// that each case casts to its own expected type. msgDirection is forwarded to a few loaders.
	/// One case reaches this method through SendMessage by its string name, so renaming it silently
	/// breaks that path.
	/// </summary>
	public void uiToui(System.Object obj)
	{
		// Close flag handed to ClosePanel. It is a local reset to true on every call. Destroy
		// cases that never assign it, such as activate, equip, TS, chang and VIP tips, therefore
		// always pass true. Only cases that copy a non-null bool out of dminfo.param can make it
		// false.
		bool SF = true;
		GarteRel.Msgparam dminfo = (GarteRel.Msgparam)obj;
		switch(dminfo.msgType)
		{
		    case  UIMsg.m_UI_MESSAGE_CREATE_ShortcutBar:
			{
				 ShortcutBar(dminfo.msgDirection);
			}
			break;
			case UIMsg.m_UI_MESSAGE_SHOW_UIPARTS:
			{
				 _DisplayGround._LeftTopController.HideRolePanel(true);
			}
			break;
			case UIMsg.m_UI_MESSAGE_HIDE_UIPARTS:
			{
				 _DisplayGround._LeftTopController.HideRolePanel(false);
			}
			break;
			case UIMsg.m_UI_MESSAGE_SHOW_UIPARTSEXTEND:
			{
				 // param must be a Dictionary<string,bool> or null. A null reference passes
				 // through the cast as null, but any other type throws InvalidCastException before
				 // SetButtonStatus runs.
				 _DisplayGround._LeftTopController.SetButtonStatus((Dictionary<string,bool>)dminfo.param);
			}
			break;
			case UIMsg.m_UI_MESSAGE_CHANGE_LISTDEPTH:
			{
				 // param must hold the GameObject whose depth is changed. A value of another type
				 // throws at the cast.
				 ChangeUIDepth((GameObject)dminfo.param);
			}
			break;
			//复活弹窗
			case UIMsg.m_UI_MESSAGE_REBORNLEVELUP:
			{
				 _DisplayGround._LeftTopController.RebornlevelUp();
			}
			break;
			//新手提示
			case UIMsg.m_UI_MESSAGE_CREATE_NEWPLAYERTIPS:
			{
                // Guard repeated in nearly every window-opening case. While offLinePanel exists,
                // the request is refused with an alert and uiToui returns immediately. The second
                // check refuses, also with an alert, whenever mSignIn exists and its OpenState
                // equals OpenState.Close. A refused request is dropped, not queued, so the sender
                // has to send it again later.
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				// The field check stops a second message from starting another load while the tips
				// window exists. Before loading, DisplayMap.mIsFirstInGame is cleared, so opening
				// these tips once resets that flag for the rest of the session.
				if(newPlayerTipsPanel == null)
				{
					PanelOut(true);
					JiaZai.SetActive(true);
					DisplayMap.mIsFirstInGame = false;
					SecPanel = true;
            		loadAssetBundle("NewPlayerTips", loadNewPlayerTips);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_NEWPLAYERTIPS:
			{
				 PanelOut(true);
			}
			break;
			case UIMsg.m_UI_MESSAGE_CREATE_RCHDTIPS:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				// Same shape as the new-player tips, minus the first-game flag. No _BGController
				// fields are assigned here, so whatever frame values the previous window left
				// remain in place.
				if(RCHDtips == null)
				{
					PanelOut(true);
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("RCHDTips", loadRCHDTips);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_RCHDTIPS:
			{
				 PanelOut(true);
			}
			break;
			//提示（Global.Alert）：系统消息
			case UIMsgType.SHOWALERT:
				// Routes an alert into the chat system channel. param is stored uncast under the
				// "msg" key, with "lv" fixed at 1 and "flags" at 0. ShowSystemMessage receives
				// whatever object the sender supplied.
				_ChatMessage.ShowSystemMessage(new Dictionary<object, object> { { "lv", 1 }, { "flags", 0 }, { "msg", dminfo.param } });
			break;
			//装备面板
			case UIMsg.m_UI_MESSAGE_CREATE_EQUIP:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(equipPanel == null)
				{
					PanelOut(true);
					// _BGController is one shared frame object, and every field assigned here
					// keeps its value after this window closes. Any field a case does not assign
					// still holds the previous window's value. A new panel should therefore set
					// each frame field it depends on before ShowBG.
					_BGController.center_x = 0f;
					_BGController.center_y = -7f;
					_BGController.width = 1113;
					_BGController.height = 680;
					// innerToTop takes the TRANSACTION constant, which is also a panel-state id.
					// Changing that constant moves this layout too, and the same holds wherever
					// PKCOUNT, UI_SETTING, KAIFU, TRANSFER or EVERYDAY are used as geometry below.
					_BGController.innerToTop = TRANSACTION;
					// Worked numbers: innerBGLeftX -531 is minus half of innerBGWidth 1063 (531.5
					// truncated). With center_x at 0 this centres the inner box horizontally. The
					// outer width 1113 is 50 more than the inner width, leaving 25 on each side.
					_BGController.innerBGLeftX = -531f;
					_BGController.innerBGTopY = 269f;
					_BGController.innerBGWidth = 1063;
					_BGController.innerBGHeight = 608;
					
					_BGController.ShowBG(false,false,false);
	                _BGController.ChangeInnerBG("1-8-BG_0");
					JiaZai.SetActive(true);
					SecPanel = true;
            		// dminfo.param is handed through loadAssetBundle to loadEQUIP, so whatever the
            		// sender put in param reaches the equipment window once it loads.
            		loadAssetBundle("EquipPanel", loadEQUIP,dminfo.param);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_EQUIP:
			{
				 PanelOut(true);
			}
			break;
			case UIMsg.m_UI_MESSAGE_SELLREP:
			{
				
				// Selling is forwarded only when both equipPanel and its EquipPanelObj component
				// reference exist. If either is null the message is ignored without an alert.
				if(equipPanel != null)
				{
					if(EquipPanelObj != null)
					{
						EquipPanelObj.SellRep();
					}
				}
				
			}
			break;			
			//熔炉
			case UIMsg.m_UI_MESSAGE_CREATE_SMELTER:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(smelterPanel == null)
				{
					// When smelter tips are showing, UIPanelState is cleared to 0 before
					// PanelOut(true) is called. PanelOut then runs with state 0 rather than the
					// state the tips set.
					if(smelterTipsPanel != null)
					{
						UIPanelState = 0;
					}
					PanelOut(true);
					_BGController.center_x = 0f;
					_BGController.center_y = 0f;
					_BGController.width = 1115;
					_BGController.height = 681;
					_BGController.innerToTop = 126;
					_BGController.innerBGLeftX = -532f;
					_BGController.innerBGTopY = 214f;
					_BGController.innerBGWidth = 1065;
					_BGController.innerBGHeight = 547;
					_BGController.SetInnerBG(20);
					_BGController.ShowBG(false,false,false);
					JiaZai.SetActive(true);
					SecPanel = true;
            		// The smelter loader receives dminfo.msgDirection instead of param, so senders
            		// choose the smelter's starting view through msgDirection.
            		loadAssetBundle("smelterBar", loadSmelter,dminfo.msgDirection);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_SMELTER:
			{
				 PanelOut(true);
			}
			break;
			//属性面板
			case UIMsg.m_UI_MESSAGE_CREATE_ATTRIBUTE:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(attributePanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
					_BGController.center_y = -5f;
					_BGController.width = 1113;
					_BGController.height = 675;
					_BGController.innerToTop = 108;
					_BGController.innerBGLeftX = -532f;
					_BGController.innerBGTopY = 215f;
					_BGController.innerBGWidth = 1065;
					_BGController.innerBGHeight =548;
					
					_BGController.ShowBG(false,false,false);
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("AttributePanel", loadROLE);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_ATTRIBUTE:
			{
				 PanelOut(true);
			}
			break;
			
			//复活界面
			case UIMsg.m_UI_MESSAGE_CREATE_REVIVAL:
			{
				 // The revival window skips the offline and sign-in guards, PanelOut and the field
				 // check, and clears SecPanel instead of setting it. Every create message starts a
				 // new load, and whatever window is open stays up.
				 SecPanel = false;
            	loadAssetBundle("RevivalPanel", loadRevival);
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_REVIVAL:
			{
				 // Revival closes through ClosePanelNormal with the RELIVE state, not
				 // PanelOut(true), matching the way it was opened without PanelOut.
				 ClosePanelNormal(RevivalPanel,RELIVE);
			}
			break;
			//技能面板
			case UIMsg.m_UI_MESSAGE_CREATE_SKILL:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(skillPanel == null)
				{	
					PanelOut(true);
					_BGController.center_x = 0f;
					_BGController.center_y = -5f;
					_BGController.width = 1136;
					_BGController.height = 700;
					_BGController.innerToTop = TRANSACTION;
					_BGController.innerBGLeftX = -543f;
					_BGController.innerBGTopY = 281f;
					_BGController.innerBGWidth = 1086;
					_BGController.innerBGHeight = 628;
					
					_BGController.ShowBG(false,false,false);
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("SkillPanel", loadSKILL);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_SKILL:
			{
				 PanelOut(true);
			}
			break;
			//翅膀强化
			case UIMsg.m_UI_MESSAGE_DESTROY_SMELTER_WING:
			{
				 PanelOut(true);
			}
			break;
			//翅膀面板
			case UIMsg.m_UI_MESSAGE_CREATE_WING:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(wingPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
					_BGController.center_y = -5f;
					_BGController.width = 1136;
					_BGController.height = 690;
					// For the wing window the inner background rectangle is zeroed and innerToTop
					// is set to 1000. ShowBG also gets true as its first flag, unlike most windows
					// above. The other-player and activity cases reuse this combination.
					_BGController.innerToTop = 1000;
					
					_BGController.innerBGLeftX = 0;
					_BGController.innerBGTopY = 0;
					_BGController.innerBGWidth = 0;
					_BGController.innerBGHeight = 0;
					
					_BGController.ShowBG(true,false,false);
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("WingPanel", loadWING);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_WING:
			{
				 PanelOut(true);
			}
			break;
			//坐骑激活
			case UIMsg.m_UI_MESSAGE_MOUNT:
			{
				// Mount activation loads nothing here. It forwards the request through
				// Global.mInterClient.IconTalk with "MountSystem", an empty second argument and
				// "100". The destroy case below still closes through PanelOut(true).
				Global.mInterClient.IconTalk("MountSystem", string.Empty, "100");
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTTOYMOUNT:
			{
				PanelOut(true);
			}
			break;
			case UIMsg.m_UI_MESSAGE_CREATE_GUILD:
			{
                if (offLinePanel != null)
                {
                    Global.Alert("请先关闭离线挂机界面!");
                    return;
                }
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState == (int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
                // Level gate: mLevel is cast to int and must exceed 9. A level-9 character gets
                // the alert that the guild opens at level 10. A level-10 character passes, and
                // then the guildPanel check decides whether to load.
                if ((int)Global.mInterClient.mMainCharacter.mLevel > 9)
                {
                    if (guildPanel == null)
                    {
                        PanelOut(true);
                        _BGController.center_x = 0f;
                        _BGController.center_y = 0f;
                        _BGController.width = 1115;
                        _BGController.height = 668;
                        _BGController.innerToTop = 110;
                        _BGController.innerBGLeftX = -532f;
                        _BGController.innerBGTopY = 224f;
                        _BGController.innerBGWidth = 1065;
                        _BGController.innerBGHeight = 550;

                        _BGController.ShowBG(false, false, false);
                        JiaZai.SetActive(true);
                        SecPanel = true;
                        loadAssetBundle("GuildPanel", loadGUILD);
                    }
                }
                else
                {
                    Global.Alert("达到10级即可开启公会功能");
                }
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_GUILD:
			{
				 PanelOut(true);
			}
			break;
			//好友面板
			case UIMsg.m_UI_MESSAGE_CREATE_FRIENDS:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(friendsPanel == null)
				{
					PanelOut(true);
					
					_BGController.center_x = 0f;
					_BGController.center_y = 0f;
					_BGController.width = 575;
					_BGController.height = 668;
					_BGController.innerToTop = 110;
					_BGController.innerBGLeftX = -262f;
					_BGController.innerBGTopY = 224f;
					_BGController.innerBGWidth = 525;
					_BGController.innerBGHeight = 550;
					_BGController.SetInnerBG(0);
					
					// The friends frame starts 287 units right of rightAnchor and iTween slides
					// it, in local space over 1 second with easeOutBack, to 287 units left of it.
					// Example: with rightAnchor at x 640 it moves from 927 to 353, a 574-unit
					// slide roughly matching the 575 frame width.
					Windows_BG.transform.localPosition = new Vector3(rightAnchor.transform.localPosition.x+287f,0,-50);
				 	_BGController.ShowBG(false,false,false);
			        iTween.MoveTo(Windows_BG.gameObject, iTween.Hash("position", new Vector3(rightAnchor.transform.localPosition.x-287f,0,-50), "time",1,"EaseType",iTween.EaseType.easeOutBack,"islocal",true));
					
			        
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("FriendsPanel", loadFRIEND);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_FRIENDS:
			{
				 PanelOut(true);
			}
			break;
			case UIMsg.m_UI_MESSAGE_CHANGE_FRIENDSTATUS:
			{
				 // param must be the friend identifier as a string, since the cast throws
				 // otherwise. The status change goes straight to Global.mInterClient.FriendChange
				 // with the fixed second argument 100, and no window is touched.
				 Global.mInterClient.FriendChange((string)dminfo.param, 100);
			}
			break;
			//查看玩家属性
			case UIMsg.m_UI_MESSAGE_REVIEW_OTHER_PLAYER:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(PlayerPropertyPanel == null)
				{
					PanelOut(true);
					
					_BGController.center_x = 0f;
					_BGController.center_y = -5f;
					_BGController.width = 800;
					_BGController.height = 675;
					_BGController.innerToTop = 1000;
					
					_BGController.innerBGLeftX = 0;
					_BGController.innerBGTopY = 0;
					_BGController.innerBGWidth = 0;
					_BGController.innerBGHeight = 0;
					_BGController.ShowBG(true,false,false);
					
					JiaZai.SetActive(true);
					SecPanel = true;
            		// Unlike most loaders, the whole dminfo message is passed to
            		// loadPlayerProperty, so the callback sees msgType and msgDirection as well as
            		// param.
            		loadAssetBundle("OtherPlayerProperty", loadPlayerProperty,dminfo);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_OTHER_PLAYER:
			{
				 // Closes only when the property window exists. Without this check PanelOut(true)
				 // would run even when another window is the one open.
				 if(PlayerPropertyPanel != null)
				{
				 PanelOut(true);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_TRANSACTION:
			{
				 PanelOut(true);
			}
			break;
			//组队面板
			case UIMsg.m_UI_MESSAGE_CREATE_TEAM:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(teamPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
					_BGController.center_y = 0f;
					_BGController.width = 1115;
					_BGController.height = 668;
					_BGController.innerToTop = 110;
					_BGController.innerBGLeftX = -532f;
					_BGController.innerBGTopY = 224f;
					_BGController.innerBGWidth = 1065;
					_BGController.innerBGHeight = 550;
					
					_BGController.SetInnerBG(0);
					_BGController.ShowBG(false,false,false);
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("TeamPanel", loadTEAM);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_TEAM:
			{
				 PanelOut(true);
			}
			break;
			case UIMsg.m_UI_MESSAGE_CHANGE_TEAMSTATUS:
			{
				 // param must be a string and is passed to Global.mInterClient.FastTeam, so the
				 // team status change happens on the client side without any window.
				 Global.mInterClient.FastTeam((string)dminfo.param);
			}
			break;
			case UIMsg.m_UI_MESSAGE_CREATE_TEAMAPPLY:
			{
				
			}
			break;
			case UIMsg.m_UI_MESSAGE_TEAMINVITE_REP:
			{
				if(teaminvitePanel != null)
				{
					// Closes the invite popup, clears TeamInviteopenFlag so another invite can
					// open, then asks Unity to unload assets no longer referenced. Nothing happens
					// if the popup is absent, and the flag is left as it was.
					ClosePanelNormal(teaminvitePanel,TEAMINVITE);
					TeamInviteopenFlag = false;
					Resources.UnloadUnusedAssets();
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_TEAMREQ_REP:
			{
				if(teamreqPanel != null)
				{
					ClosePanelNormal(teamreqPanel,TEAMREQ);
					TeamReqopenFlag = false;
					Resources.UnloadUnusedAssets();
				}
			}
			break;
			//排行榜
			case UIMsg.m_UI_MESSAGE_CREATE_RANKING:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
                // The level threshold here is the EQTIPS constant, the same one used below as the
                // equipment-tips state id. Changing that id changes this gate, while the alert
                // text stays fixed.
                if ((int)Global.mInterClient.mMainCharacter.mLevel > EQTIPS)
                {
                    if (rankingPanel == null)
                    {
                        PanelOut(true);
                        _BGController.center_x = 0f;
                        _BGController.center_y = 0f;
                        _BGController.width = 1113;
                        _BGController.height = 669;
                        _BGController.innerToTop = 104;
                        _BGController.innerBGLeftX = -531f;
                        _BGController.innerBGTopY = 230f;
                        _BGController.innerBGWidth = 1063;
                        _BGController.innerBGHeight = 557;
                        _BGController.ShowBG(false, false, false);
                        _BGController.ChangeInnerBG("1-8-BG_0");
                        JiaZai.SetActive(true);
                        SecPanel = true;
                        loadAssetBundle("RankingPanel", loadRANK);
                    }
                }
                else
                {
                    Global.Alert("达到30级即可开启排行榜功能");
                }
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_RANKING:
			{
				 PanelOut(true);
			}
			break;
			case UIMsg.m_UI_MESSAGE_CREATE_VIP:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(VIPPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
					_BGController.center_y = 0f;
					_BGController.width = 1013;
					_BGController.height = 606;
					_BGController.innerToTop = 110;
					_BGController.innerBGLeftX = -532f;
					_BGController.innerBGTopY = 224f;
					_BGController.innerBGWidth = 1065;
					_BGController.innerBGHeight = 550;
					
					_BGController.ShowBG(true,false,false);

					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("VIPPanel", loadVIP,dminfo.param);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_VIP:
			{
				 PanelOut(true);
			}
			break;
			
			case UIMsg.m_UI_MESSAGE_CREATE_BMP:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(BMPPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
					_BGController.center_y = 0f;
					_BGController.width = 1115;
					_BGController.height = 681;
					_BGController.innerToTop = 63;
					_BGController.innerBGLeftX = -532f;
					_BGController.innerBGTopY = 277f;
					// This inner background is a left strip rather than a centred box. It starts
					// at x -532 and is 218 wide, so its right edge sits at -314 inside the
					// 1115-wide frame.
					_BGController.innerBGWidth = 218;
					_BGController.innerBGHeight = 610;
					_BGController.SetInnerBG(0);
					_BGController.ShowBG(false,false,false);
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("BMPPanel", loadBMP);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_BMP:
			{
				 PanelOut(true);
			}
			break;
			
			case UIMsg.m_UI_MESSAGE_UPDATE_NAME:
			{
				if(DisplayMap.mTarget != null)
				{
					// Renames the current target's overhead label from the main character's data.
					// The refresh is skipped when DisplayMap.mTarget is null.
					DisplayMap.SetGhostName(Global.mInterClient.mMainCharacter,DisplayMap.mTarget);
				}
			}
			break;
			//精魂面板
			case UIMsg.m_UI_MESSAGE_CREATE_SPIRIT:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(spiritPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
					_BGController.center_y = 0f;
					_BGController.width = 1111;
					_BGController.height = 675;
					_BGController.innerToTop = 104;
					_BGController.innerBGLeftX = -530f;
					_BGController.innerBGTopY = 233f;
					_BGController.innerBGWidth = 1061;
					_BGController.innerBGHeight = 563;
					
					_BGController.ShowBG(false,false,false);

					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("SpiritPanel", loadSPIRIT);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_SPIRIT:
			{
				 PanelOut(true);
			}
			break;
			//幻境武器
			case UIMsg.m_UI_MESSAGE_CREATE_HJWQ:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(hjwqPanel == null)
				{
					PanelOut(true);
					JiaZai.SetActive(true);
					SecPanel = true;
            		// HJWQ, like SCLB, RCHD and the new-player tips, sets no frame geometry and
            		// does not call ShowBG. Its window appears over whatever frame values were
            		// last assigned.
            		loadAssetBundle("HJWQ", loadHJWQ);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_HJWQ:
			{
				 PanelOut(true);
			}
			break;
			//追忆寒雨
			case UIMsg.m_UI_MESSAGE_CREATE_ZYHY:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				// The ZYHY message is gated on zjjnPanel and loads the "ZJJN" bundle through
				// loadZJJN. ZZHY, ZGBQ and QWFW below reuse exactly the same frame numbers.
				if(zjjnPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
					_BGController.center_y = 0f;
					_BGController.width = 1111;
					_BGController.height = 697;
					_BGController.innerToTop = TRANSACTION;
					_BGController.innerBGLeftX = -530f;
					_BGController.innerBGTopY = 284f;
					_BGController.innerBGWidth = 1061;
					_BGController.innerBGHeight = 625;
					
					_BGController.SetInnerBG(0);
				 	_BGController.ShowBG(false,true,false);
	                _BGController.ChangeInnerBG("1-8-BG_0");
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("ZJJN", loadZJJN);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_ZYHY:
			{
				// Many destroy cases from here through the recharge gift call littleMap.Activity()
				// instead of PanelOut(true). The case itself closes nothing directly.
				littleMap.Activity();
			}
			break;

			case UIMsg.m_UI_MESSAGE_CREATE_ZZHY:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(zzhyPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
					_BGController.center_y = 0f;
					_BGController.width = 1111;
					_BGController.height = 697;
					_BGController.innerToTop = TRANSACTION;
					_BGController.innerBGLeftX = -530f;
					_BGController.innerBGTopY = 284f;
					_BGController.innerBGWidth = 1061;
					_BGController.innerBGHeight = 625;
					
					_BGController.SetInnerBG(0);
				 	_BGController.ShowBG(false,true,false);
	                _BGController.ChangeInnerBG("1-8-BG_0");
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("ZZHY", loadZZHY);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_ZZHY:
			{
				littleMap.Activity();
			}
			break;
			
			//装备激活
			case UIMsg.m_UI_MESSAGE_CREATE_ZGBQ:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(zgbqPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
					_BGController.center_y = 0f;
					_BGController.width = 1111;
					_BGController.height = 697;
					_BGController.innerToTop = TRANSACTION;
					_BGController.innerBGLeftX = -530f;
					_BGController.innerBGTopY = 284f;
					_BGController.innerBGWidth = 1061;
					_BGController.innerBGHeight = 625;
					
					_BGController.SetInnerBG(0);
				 	_BGController.ShowBG(false,true,false);
	                _BGController.ChangeInnerBG("1-8-BG_0");
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("ZGBQ", loadZGBQ);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_ZGBQ:
			{
				littleMap.Activity();
			}
			break;
			
			//器物符文
            case UIMsg.m_UI_MESSAGE_CREATE_QWFW:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(qwfwPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
					_BGController.center_y = 0f;
					_BGController.width = 1111;
					_BGController.height = 697;
					_BGController.innerToTop = TRANSACTION;
					_BGController.innerBGLeftX = -530f;
					_BGController.innerBGTopY = 284f;
					_BGController.innerBGWidth = 1061;
					_BGController.innerBGHeight = 625;
					
					_BGController.SetInnerBG(0);
				 	_BGController.ShowBG(false,true,false);
	                _BGController.ChangeInnerBG("1-8-BG_0");
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("QWFW", loadQWFW);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_QWFW:
			{
				littleMap.Activity();
			}
			break;

			//功能激活
			case UIMsg.m_UI_MESSAGE_CREATE_SCLB:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(sclbPanel == null)
				{
					PanelOut(true);
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("SCLB", loadSCLB);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_SCLB:
			{
				littleMap.Activity();
			}
			break;

			case UIMsg.m_UI_MESSAGE_CREATE_ACTIVITY_TIPS:
			{
                // The first activity tip creates the overlay: TipsPanelState and TipsNum record
                // ACTIPS, and SetTipsPanel receives param. Later tips while it exists are appended
                // to the same overlay instead of opening another.
                if (activityTipsPanel == null)
                {
                    TipsPanelState = ACTIPS;
                    TipsNum.Add(ACTIPS);
                    SetTipsPanel(dminfo.param);
                }
                else
                {
                    ActivityTips actScript = activityTipsPanel.GetComponent<ActivityTips>();
                    // On this append path param must be a string, because the cast to String
                    // throws for any other type. The create path above passes param uncast.
                    actScript.AddAcitivityTips((String)dminfo.param);
                }
			}
			break;
			
			case UIMsg.m_UI_MESSAGE_DESTROY_ACTIVITY_TIPS:
			{
				// An optional bool in param overrides the default true close flag. A non-bool
				// value throws InvalidCastException at the unboxing.
				if(dminfo.param != null)
				{
					SF = (bool)dminfo.param;
				}
				ClosePanel(ACTIPS,SF);
			}
			break;
			
			//显示激活奖励提示信息
			case UIMsg.m_UI_MESSAGE_CREATE_ACTIVATE_TIPS:
			{
				// A second create message while the activate tips exist closes them with true
				// instead of showing new content. Two quick sends therefore open and then close
				// the overlay.
				if(activateTipsPanel == null)
				{
					TipsPanelState = AVATIPS;
					TipsNum.Add(AVATIPS);
					SetTipsPanel(dminfo.param);
				}
				else
				{
					ClosePanel(AVATIPS,true);
				}
			}
			break;
			
			
			//销毁激活提示信息
			case UIMsg.m_UI_MESSAGE_DESTROY_ACTIVATE_TIPS:
			{
				ClosePanel(AVATIPS,SF);
			}
			
			break;
			//装备提示
			case UIMsg.m_UI_MESSAGE_CREATE_EQUIP_TIPS:
			{
				if(equipTipsPanel == null)
				{
					TipsPanelState = EQTIPS;
					TipsNum.Add(EQTIPS);
					SetTipsPanel(dminfo.param);
				}
				else
				{
					// With equipment tips already open, the new data is shown first and
					// ClosePanel(EQTIPS, true) is called right after, in that order.
					EquipTips equipscript = equipTipsPanel.GetComponent<EquipTips>();
					
					equipscript.ShowEquipTips(dminfo.param);
					
					ClosePanel(EQTIPS,true);
				}
                
				
			}
			
			break;
			
			//销毁装备提示
			case UIMsg.m_UI_MESSAGE_DESTROY_EQUIP_TIPS:
			{
				ClosePanel(EQTIPS,SF);
			}
			break;
			
			//天神提示信息
			case UIMsg.m_UI_MESSAGE_CREATE_TS_TIPS:
			{
				// TS tips have no existing-panel check. Each message appends TSTIPS to TipsNum and
				// calls SetTipsPanel again, and the session-reset cases later destroy every entry
				// of mTSTIPSList.
				TipsPanelState = TSTIPS;
				TipsNum.Add(TSTIPS);
				SetTipsPanel(dminfo.param);
			}
			break;
			
			//销毁天神提示信息
			case UIMsg.m_UI_MESSAGE_DESTROY_TS_TIPS:
			{
				ClosePanel(TSTIPS,SF);
			}
			break;
		
			//显示幻化提示信息
			case UIMsg.m_UI_MESSAGE_CREATE_CHANG_TIPS:
			{
				if(changItemTipsPanel == null)
				{
					TipsPanelState = CITIPS;
					TipsNum.Add(CITIPS);
					SetTipsPanel(dminfo.param);
				}
				else
				{			
					// As with activate tips, a repeat create while the chang-item tips exist
					// closes them instead of opening a second copy.
					ClosePanel(CITIPS,true);
				}
				
			}
			break;
			
			//销毁幻化提示信息
			case UIMsg.m_UI_MESSAGE_DESTROY_CHANG_TIPS:
			{
				ClosePanel(CITIPS,SF);
			}
			break;
			case UIMsg.m_UI_MESSAGE_TIPS_VIP_ALERT:
			{
				// The VIP alert opens only when absent. Unlike the toggling tips above, a repeat
				// message while it is open is ignored.
				if(vipalertPanel == null)
				{
					TipsPanelState = VIPALERT;
					TipsNum.Add(VIPALERT);
					SetTipsPanel(dminfo.param);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_VIP_ALERT:
			{
				ClosePanel(VIPALERT,SF);
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_ZSSUCCESS:
			{
				// Closes the ZHUANSHENSUCESS overlay with a fixed true flag. No create case for it
				// appears in this switch.
				ClosePanel(ZHUANSHENSUCESS,true);
			}
			break;
			//日常活动
			case UIMsg.m_UI_MESSAGE_CREATE_RCHDPANEL:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(rchdPanel == null)
				{
					PanelOut(true);
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("RCHD", loadRCHD);
				}
			}
			break;
			//销毁日常活动
			case UIMsg.m_UI_MESSAGE_DESTROY_RCHDPANEL:
			{
				PanelOut(true);
			}
			break;
			case UIMsg.m_UI_MESSAGE_CREATE_TESEWANFA: 
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(tesewanfaPanel == null)
				{
					PanelOut(true);
			        _BGController.center_x = 0f;
			        _BGController.center_y = 0f;
			        _BGController.width = 1115;
			        _BGController.height = 668;
			        _BGController.innerToTop = 114;
			        _BGController.innerBGLeftX = -532f;
			        _BGController.innerBGTopY = 220f;
			        _BGController.innerBGWidth = 1065;
			        _BGController.innerBGHeight = 546;
			        _BGController.ShowBG(false,false,false);
					JiaZai.SetActive(true);
					SecPanel = true;
					// The Tesewanfa XML coroutine is started before the bundle load. Unity runs a
					// coroutine up to its first yield inside StartCoroutine, so that first part
					// finishes before loadAssetBundle is called.
					StartCoroutine(loadTesewanfaXml());
            		loadAssetBundle("TeseWanfaPanel", loadTesewanfaPanel);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_TESEWANFA:
			{
				littleMap.Activity();
			}
			break;
			
			
			//七天任务
			case UIMsg.m_UI_MESSAGE_CREATE_SEVENDAY:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(sevendayPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
			        _BGController.center_y = 0f;
					_BGController.width = 1146;
					_BGController.height = 697;
			        // innerToTop takes the PKCOUNT constant here. The seven-day recharge case
			        // below repeats every frame value, so the two windows share one layout.
			        _BGController.innerToTop = PKCOUNT;
					_BGController.innerBGLeftX = -548f;
			        _BGController.innerBGTopY = 263;
			        _BGController.innerBGWidth = 1096;
			        _BGController.innerBGHeight = 604;
					_BGController.SetInnerBG(21);
			        _BGController.ShowBG(false,true,false);
	                _BGController.ChangeInnerBG("1-8-BG_0");
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("7DayPanel", loadSEVENDAY);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_SEVENDAY:
			{
				littleMap.Activity();
			}
			break;
			
			//七天充值
			case UIMsg.m_UI_MESSAGE_CREATE_SEVENDAYCZ:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				// Seven-day recharge is gated on sevendayPanel, the same field the seven-day task
				// case checks. Neither window's request starts a load while that field is set.
				if(sevendayPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
			        _BGController.center_y = 0f;
					_BGController.width = 1146;
					_BGController.height = 697;
			        _BGController.innerToTop = PKCOUNT;
					_BGController.innerBGLeftX = -548f;
			        _BGController.innerBGTopY = 263;
			        _BGController.innerBGWidth = 1096;
			        _BGController.innerBGHeight = 604;
					_BGController.SetInnerBG(21);
			        _BGController.ShowBG(false,true,false);
	                _BGController.ChangeInnerBG("1-8-BG_0");
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("7DayChongzhi", loadSevenDayCz);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_SEVENDAYCZ:
			{
				littleMap.Activity();
			}
			break;
			
			case UIMsg.m_UI_MESSAGE_CREATE_EVERYDAYADV:
			{
				// The sign-in window skips the offline and sign-in guards and does not set
				// SecPanel. If smelter tips are open, it closes them through a recursive
				// DESTROY_SMELTER_TIPS message before configuring the frame.
				if(everydayPanel == null)
				{
					PanelOut(true);
					if(smelterTipsPanel != null)
					{
						// The recursive message carries no param. That case stops the shortcut-bar
						// coroutine, closes the tips with ClosePanelNormal and may restart task
						// fetching.
						Msgparam SEND = new Msgparam();
						SEND.msgType = (int)UIMsg.m_UI_MESSAGE_DESTROY_SMELTER_TIPS;
						uiToui(SEND);
					}
					_BGController.center_x = 0f;
			        _BGController.center_y = 0f;
					_BGController.width = 1111;
					_BGController.height = 590;
			        _BGController.innerToTop = TRANSACTION;
					_BGController.innerBGLeftX = -530f;
			        _BGController.innerBGTopY = 231;
			        _BGController.innerBGWidth = 1061;
			        _BGController.innerBGHeight = 518;
					_BGController.SetInnerBG(0);
			        _BGController.ShowBG(false,false,false);
	                _BGController.ChangeInnerBG("1-8-BG_0");
					
					JiaZai.SetActive(true);
					// msgDirection, not param, goes to loadEVERYDAY, so callers pick the sign-in
					// view through msgDirection.
					loadAssetBundle("SignInPanel", loadEVERYDAY,dminfo.msgDirection);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_SIGNIN:
			{
                // If the sign-in panel exists and reports OpenState.Close, it is removed with
                // PanelOut(true). Task fetching then resumes when DisplayMap.mIsDoingTask is set.
                // In every other state, including a null mSignIn, littleMap.Activity() runs
                // instead.
                if (mSignIn != null && mSignIn.OpenState == (int)OpenState.Close)
				{
					PanelOut(true);
					if(DisplayMap.mIsDoingTask)
					{
                     	_xmlDataParse.StartToGetTask();
					}
				}
				else
				{
					littleMap.Activity();
				}
			}
			break;
			
			//发放福利
			case UIMsg.m_UI_MESSAGE_CREATE_CGFL:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(fuliPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
			        _BGController.center_y = 0f;
					_BGController.width = 1146;
					_BGController.height = 697;
			        _BGController.innerToTop = 159;
					_BGController.innerBGLeftX = -548f;
			        _BGController.innerBGTopY = 189;
			        _BGController.innerBGWidth = 1096;
			        _BGController.innerBGHeight = 530;
					_BGController.SetInnerBG(39);
					
	                // No bundle is loaded in this case. The frame is shrunk to 0.01 and iTween
	                // scales it back to 1 over 0.4 seconds. When the tween completes, iTween calls
	                // OpenFULI on this object, so the window's content is started there. SecPanel
	                // is not set here.
	                Windows_BG.localScale = new Vector3(0.01f,0.01f,1);
			        _BGController.ShowBG(false,true,false);
	                _BGController.ChangeInnerBG("1-8-BG_0");
					JiaZai.SetActive(true);
					iTween.ScaleTo(Windows_BG.gameObject, iTween.Hash("scale", new Vector3(1,1,1), "time", .4F, "easeType", iTween.EaseType.linear, "islocal", true,"oncomplete","OpenFULI","oncompletetarget",this.gameObject));
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_CGFL:
			{
				littleMap.Activity();
			}
			break;
			case UIMsg.m_UI_MESSAGE_CREATE_9UFL:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(JYPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
			        _BGController.center_y = 0f;
					_BGController.width = 1146;
					_BGController.height = 697;
			        // innerToTop uses UI_SETTING, a panel-state id, as its value. Changing that id
			        // shifts this window's inner background.
			        _BGController.innerToTop = UI_SETTING;
					_BGController.innerBGLeftX = -548f;
			        _BGController.innerBGTopY = 258;
			        _BGController.innerBGWidth = 1096;
			        _BGController.innerBGHeight = 599;
					_BGController.SetInnerBG(20);
			        _BGController.ShowBG(false,true,false);
	                _BGController.ChangeInnerBG("1-8-BG_0");
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("9UGiftPanel", loadJY);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_9UFL:
			{
				littleMap.Activity();
			}
			break;
			//领取实惠
			case UIMsg.m_UI_MESSAGE_CREATE_SIHUO:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(SIHUOPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
			        _BGController.center_y = 0f;
					_BGController.width =  816;
					_BGController.height = 382;
			        // This small frame, 816 by 382, uses the TRANSFER state constant as
			        // innerToTop, and dminfo.param is forwarded to loadSIHUO.
			        _BGController.innerToTop = TRANSFER;
					_BGController.innerBGLeftX = -383f;
			        _BGController.innerBGTopY = 126f;
			        _BGController.innerBGWidth = 766;
			        _BGController.innerBGHeight = 309;
					_BGController.SetInnerBG(0f);
			        _BGController.ShowBG(false,false,false);
	                _BGController.ChangeInnerBG("1-8-BG_0");
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("SiHuoPanel", loadSIHUO,dminfo.param);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_SIHUO:
			{
				// Closes only when UIPanelState equals SIHUO. A late destroy message arriving
				// after another window replaced it leaves that window open.
				if(UIPanelState == SIHUO)
				{
					PanelOut(true);
				}
			}
			break;
			
			//基金
			case UIMsg.m_UI_MESSAGE_CREATE_JIJIN:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(jijinPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
			        _BGController.center_y = 0f;
					_BGController.width = 1111;
					_BGController.height = 697;
			        // KAIFU, another state id, serves as innerToTop, and SetInnerBG receives 10f
			        // here.
			        _BGController.innerToTop = KAIFU;
					_BGController.innerBGLeftX = -530f;
			        _BGController.innerBGTopY = 275;
			        _BGController.innerBGWidth = 1061;
			        _BGController.innerBGHeight = 616;
					_BGController.SetInnerBG(10f);
			        _BGController.ShowBG(false,true,false);

					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("JiJinPanel", loadJIJIN);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_JIJIN:
			{
				littleMap.Activity();
			}
			break;
			
			//神器升级
			case UIMsg.m_UI_MESSAGE_CREATE_SHENQI:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(shenqiPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
			        _BGController.center_y = 0f;
					_BGController.width = 1135;
					_BGController.height = 670;
			        _BGController.innerToTop = 110;
					_BGController.innerBGLeftX = -542f;
			        _BGController.innerBGTopY = 225;
			        _BGController.innerBGWidth = 1085;
			        _BGController.innerBGHeight = 552;
					_BGController.SetInnerBG(0f);
			        _BGController.ShowBG(false,false,false);
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("SQSJPanel", loadSHENQI);
				}	
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_SHENQI:
			{
				littleMap.Activity();
			}
			break;
			
			//首充
			case UIMsg.m_UI_MESSAGE_CREATE_SHOUCHONG:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(shouchongPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
			        _BGController.center_y = 0f;
					_BGController.width = 1111;
					_BGController.height = 697;
			        _BGController.innerToTop = TRANSACTION;
					_BGController.innerBGLeftX = -530f;
			        _BGController.innerBGTopY = 284;
			        _BGController.innerBGWidth = 1061;
			        _BGController.innerBGHeight = 625;
					_BGController.SetInnerBG(0f);
			        _BGController.ShowBG(false,true,false);
	                _BGController.ChangeInnerBG("1-8-BG_0");
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("shouchongPanel", loadSHOUCHONG);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_SHOUCHONG:
			{
				littleMap.Activity();
			}
			break;
			
			//双享豪礼
			case UIMsg.m_UI_MESSAGE_CREATE_SVIP:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(svipPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
			        _BGController.center_y = 0f;
					_BGController.width = 1111;
					_BGController.height = 697;
			        _BGController.innerToTop = TRANSACTION;
					_BGController.innerBGLeftX = -530f;
			        _BGController.innerBGTopY = 284;
			        _BGController.innerBGWidth = 1061;
			        _BGController.innerBGHeight = 625;
					_BGController.SetInnerBG(0);
			        _BGController.ShowBG(false,true,false);

					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("svipPanel", loadSVIP);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_SVIP:
			{
				littleMap.Activity();
			}
			break;
			//超值礼包
			case UIMsg.m_UI_MESSAGE_CREATE_CHAOZHI:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(chaozhiPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
			        _BGController.center_y = 0f;
					_BGController.width = 1111;
					_BGController.height = 697;
			        _BGController.innerToTop = TRANSACTION;
					_BGController.innerBGLeftX = -530f;
			        _BGController.innerBGTopY = 284;
			        _BGController.innerBGWidth = 1061;
			        _BGController.innerBGHeight = 625;
					_BGController.SetInnerBG(0);
			        _BGController.ShowBG(false,true,false);
	                _BGController.ChangeInnerBG("1-8-BG_0");
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("chaozhiPanel", loadCHAOZHI);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_CHAOZHI:
			{
				littleMap.Activity();
			}
			break;
			
			//奖励预览面板
			case UIMsg.m_UI_MESSAGE_CREATE_BONUSPANEL:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(bonusPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
			        _BGController.center_y = 0f;
					_BGController.width = 1111;
					_BGController.height = 697;
			        _BGController.innerToTop = 63;
					_BGController.innerBGLeftX = -530f;
			        _BGController.innerBGTopY = 285;
			        _BGController.innerBGWidth = 1061;
			        _BGController.innerBGHeight = 626;
					
			        // The bonus preview is the only window here that calls ShowBG with false,
			        // false, true.
			        _BGController.ShowBG(false,false,true);
					
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("BonusPanel", loadBONUS);
				}
			}
			break;
			
			case UIMsg.m_UI_MESSAGE_DESTROY_BONUSPANEL:
			{
				littleMap.Activity();
			}
			break;
			
			//奖励仓库面板
			case UIMsg.m_UI_MESSAGE_CREATE_BONUSDEPOTPANEL:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(bonusdepotPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
			        _BGController.center_y = -7f;
					_BGController.width = 1113;
					_BGController.height = 680;
			        _BGController.innerToTop = TRANSACTION;
					_BGController.innerBGLeftX = -540f;
			        _BGController.innerBGTopY = 267;
			        _BGController.innerBGWidth = 1065;
			        _BGController.innerBGHeight = 608;
					
			        _BGController.ShowBG(false,false,false);
					_BGController.ChangeInnerBG("1-8-BG_0");
					
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("BonusDepotPanel", loadBONUSDEPOT);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_BONUSDEPOTPANEL:
			{
				 PanelOut(true);
			}
			break;
			
			case UIMsg.m_UI_MESSAGE_DESTROY_XIANGQING:
			{
				 PanelOut(true);
			}
			break;
			
			case UIMsg.m_UI_MESSAGE_DESTROY_GONGGAO:
			{
				PanelOut(true);
			}
			break;
			
			//设置
			case UIMsg.m_UI_MESSAGE_CREATE_SETTING:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(settingPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
			        _BGController.center_y = 0f;
					_BGController.width = 1115;
					_BGController.height = 668;
			        _BGController.innerToTop = 114;
					_BGController.innerBGLeftX = -532f;
			        _BGController.innerBGTopY = 220f;
			        _BGController.innerBGWidth = 1065;
			        _BGController.innerBGHeight = 546;
			        _BGController.ShowBG(false,false,false);
					
					
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("SettingPanel", loadSET);
				}
			}
			break;
			
			//设置面板销毁
			case UIMsg.m_UI_MESSAGE_DESTROY_SETTING:
			{
				 PanelOut(true);
			}
			break;
			
			//界面设置
			//创建界面设置
			case UIMsg.m_UI_MESSAGE_CREATE_UISETTINGS:
			{
				 // The UI settings panel skips the guards, PanelOut and any field check. It loads
				 // on top of the current window, and each message starts another load.
				 JiaZai.SetActive(true);
				 SecPanel = true;
            	loadAssetBundle("UISettingPanel", loadUISettingPanel);
			}
			break;
			
			//销毁界面设置
			case UIMsg.m_UI_MESSAGE_DESTROY_UISETTINGS:
			{
				 // Closes with ClosePanelNormal and UI_SETTING without checking uiSettingPanel
				 // first, unlike the effect and music settings below.
				 ClosePanelNormal(uiSettingPanel,UI_SETTING);
			}
			break;
			
			//特效设置
			//创建特效设置
			case UIMsg.m_UI_MESSAGE_CREATE_EFFECTSETTINGS:
			{
				 JiaZai.SetActive(true);
				 SecPanel = true;
            	loadAssetBundle("EffectSettingPanel", loadEffectSettingPanel);
			}
			break;
			
			//销毁特效设置
			case UIMsg.m_UI_MESSAGE_DESTROY_EFFECTSETTINGS:
			{
				// The effect settings close only when the panel exists, followed by an
				// unused-asset sweep. The music settings case below follows the same order.
				if(effectSettingPanel != null)
				{
					 ClosePanelNormal(effectSettingPanel,EFFECT_SETTING);
					 Resources.UnloadUnusedAssets();
				}
			}
			break;
			
			//音乐设置
			//创建音乐设置
			case UIMsg.m_UI_MESSAGE_CREATE_MUSICSETTINGS:
			{
				 JiaZai.SetActive(true);
				 SecPanel = true;
            	loadAssetBundle("MusicSettingPanel", loadMusicSettingPanel);
			}
			break;
			//销毁音乐设置
			case UIMsg.m_UI_MESSAGE_DESTROY_MUSICSETTINGS:
			{
				if(musicSettingPanel != null)
				{
					ClosePanelNormal(musicSettingPanel,MUSIC_SETTING);
					Resources.UnloadUnusedAssets();
				}
			}
			break;
			
			case UIMsg.m_UI_MESSAGE_CREATE_JOYSTICK:
			{
				 ShowJoystic();
			}
			break;
			
			case UIMsg.m_UI_MESSAGE_CREATE_SKILLEFFECT:
			{
				AddSkillEffect(dminfo.param);
			}	
			break;
			
			case UIMsg.m_UI_MESSAGE_CREATE_ROTARY:
			{
				AddRotary(dminfo.param);
			}	
			break;
			
			case UIMsg.m_UI_MESSAGE_SKILL_SHOWCD:
			{
				// param must be a boxed int, since the unboxing cast throws otherwise. It goes to
				// Rotary.BeginSkillCD together with msgDirection.
				Rotary.BeginSkillCD((int)dminfo.param,dminfo.msgDirection);
			}
			break;
			
			
			case UIMsg.m_UI_MESSAGE_CREATE_MALL:
			{	
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }

				// The mall skips the frame setup and does not turn JiaZai on. It only clears other
				// windows, sets SecPanel and forwards param to loadMALL.
				if(mallPanel == null)
				{
					PanelOut(true);
					SecPanel = true;
            		loadAssetBundle("MallPanel", loadMALL,dminfo.param);
				}
			}
			break;
			
			case UIMsg.m_UI_MESSAGE_DESTROY_MALL:
			{
				 PanelOut(true);
			}
			
			break;
			
			//创建聊天面板
			case UIMsg.m_UI_MESSAGE_CREATE_CHATPANEL:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(chatPanel == null)
				{
					PanelOut(true);
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("ChattingPanel", loadChat,dminfo.param);
				}
			}
			break;
			
			//销毁聊天面板
			case UIMsg.m_UI_MESSAGE_DESTROY_CHATPAMEL:
			{
				 // After PanelOut(true) the chat button is reopened through _ChatMessage, so
				 // closing the chat window restores the button.
				 PanelOut(true);
				 _ChatMessage.OpenChatButton();
			}
			break;
			//显示装备面板
			case UIMsg.m_UI_MESSAGE_SHOWEQUIPPANEL_CHAT:
			{
				// isShowEquip is set before the recursive create-chat message. If that case
				// refuses because of the offline or sign-in guard, or because chatPanel already
				// exists, the flag remains true.
				isShowEquip = true;
				Msgparam SEND = new Msgparam();
				SEND.msgType = UIMsg.m_UI_MESSAGE_CREATE_CHATPANEL;
				SEND.param = dminfo.param;
				uiToui(SEND);
			}
			break;
			//显示单独聊天面板
			case UIMsg.m_UI_MESSAGE_SHOWCHATPANEL_CHAT:
			{
				
				// Same pattern as the equipment view: isChatPersonal is set first, then the
				// recursive create-chat message carries param. The flag remains set if the chat
				// window does not open.
				isChatPersonal = true;
				Msgparam SEND = new Msgparam();
				SEND.msgType = UIMsg.m_UI_MESSAGE_CREATE_CHATPANEL;
				SEND.param = dminfo.param;
				
				uiToui(SEND);
				
			}
			break;
			case UIMsg.m_UI_MESSAGE_PLAYERINFOR_CHAT:
			{
				// The player-info request from chat goes to openOtherPlayerPanel with param,
				// bypassing the guards on the review-other-player case.
				openOtherPlayerPanel(dminfo.param);
			}
			break;
			
			
			//创建仓库面板
			case UIMsg.m_UI_MESSAGE_CREATE_DEPOT:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				// The depot window uses the same frame values as the bonus depot case, including
				// innerBGLeftX -540. It loads without forwarding param.
				if(this.DepotPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
			        _BGController.center_y = -7f;
					_BGController.width = 1113;
					_BGController.height = 680;
			        _BGController.innerToTop = TRANSACTION;
					_BGController.innerBGLeftX = -540f;
			        _BGController.innerBGTopY = 267;
			        _BGController.innerBGWidth = 1065;
			        _BGController.innerBGHeight = 608;
					
			        _BGController.ShowBG(false,false,false);
	                _BGController.ChangeInnerBG("1-8-BG_0");
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("DepotPanel", loadDEPOT);
				}
			}
			break;
			
			//销毁仓库面板
			case UIMsg.m_UI_MESSAGE_DESTROY_DEPOT:
			{
				 PanelOut(true);
			}
			
			break;
			
			//创建传送师
			case UIMsg.m_UI_MESSAGE_CREATE_SPRITETOWER:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(spriteTowerPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
			        _BGController.center_y = -7f;
					_BGController.width = 951;
					_BGController.height = 602;
			        _BGController.innerToTop = TRANSACTION;
					_BGController.innerBGLeftX = -454f;
			        _BGController.innerBGTopY = 232;
			        _BGController.innerBGWidth = 903;
			        _BGController.innerBGHeight = 530;
			        _BGController.ShowBG(false,false,false);
					JiaZai.SetActive(true);
					SecPanel = true;
            		// dminfo.param is forwarded to loadSpriteTower. The NPC map case below
            		// forwards its param to loadNpcMap the same way.
            		loadAssetBundle("SpriteTower", loadSpriteTower,dminfo.param);
				}
			}
			break;
			
			//销毁传送师面板
			case UIMsg.m_UI_MESSAGE_DESTROY_SPRITETOWER:
			{
				 PanelOut(true);
			}
			break;
			
			//创建NPC地图面板
			case UIMsg.m_UI_MESSAGE_CREATE_NPCMAP:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(npcMapPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
			        _BGController.center_y = -7f;
					_BGController.width = 1115;
					_BGController.height = 668;
			        _BGController.innerToTop = 105;
					_BGController.innerBGLeftX = -532f;
			        _BGController.innerBGTopY = 222f;
			        _BGController.innerBGWidth = 1065;
			        _BGController.innerBGHeight = 555;
			        _BGController.ShowBG(false,false,false);
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("NpcMapPanel", loadNpcMap,dminfo.param);
				}
			}
			break;
			
			//NPC地图销毁
			case UIMsg.m_UI_MESSAGE_DESTROY_NPCMAP:
			{
				 PanelOut(true);
			}
			break;
			case UIMsg.m_UI_MESSAGE_CREATE_HOOKPANEL:
			{
				// The hook panel skips the guards and PanelOut. It loads only when absent, on top
				// of the current window.
				if(hookPanel == null)
				{
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("HookPanel", loadHookPanel);
				}
			}
			break;
			
			//挂机设置面板的销毁
			case UIMsg.m_UI_MESSAGE_DESTROY_HOOKPAMEL:
			{
				// ClosePanelNormal receives hookPanel and HOOKPANEL without a null check on the
				// field.
				ClosePanelNormal(hookPanel,HOOKPANEL);
			}
			break;
			
			//翅膀赠送面板创建
			case UIMsg.m_UI_MESSAGE_CREATE_GIFT:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(giftPanel == null)
				{
					PanelOut(true);
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("GiftPanel", loadGiftPanel);
				}
			}
			break;
			
			//翅膀赠送面板销毁
			case UIMsg.m_UI_MESSAGE_DESTROY_GIFT:
			{
				 PanelOut(true);
			}
			break;
			
			//创建活动激活面板
			case UIMsg.m_UI_MESSAGE_CREATE_ACTIVITYPAMEL:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(ActivityPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
			        _BGController.center_y = -40f;
					_BGController.width = 1113;
					_BGController.height = 630;
			        _BGController.innerToTop = 1000;
					
					_BGController.innerBGLeftX = 0;
			        _BGController.innerBGTopY = 0;
			        _BGController.innerBGWidth = 0;
			        _BGController.innerBGHeight = 0;
			        // The activity window zeroes the inner rectangle, calls ShowBG with all three
			        // flags true and replaces the outer background image, not the inner one.
			        _BGController.ShowBG(true,true,true);
					_BGController.ChangeOutterBG("1-8-BG_0");
 
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("ActivityPanel", loadActivate);
				}
			}
			break;
			
			//激活面板的销毁
			case UIMsg.m_UI_MESSAGE_DESTROY_ACTIVITYPAMEL:
			{
				 PanelOut(true);
			}
			break;
			
			//任务面板的创建
			case UIMsg.m_UI_MESSAGE_CREATE_TASKPANEL:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(taskPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
			        _BGController.center_y = 0f;
					_BGController.width = 1000;
					_BGController.height = 520;
			        _BGController.innerToTop = TRANSACTION;
					_BGController.innerBGLeftX = -475f;
			        _BGController.innerBGTopY = 196;
			        _BGController.innerBGWidth = 942;
			        _BGController.innerBGHeight = 438;
			        _BGController.ShowBG(false,false,false);
					_BGController.ChangeInnerBG("1-8-BG_0");
					JiaZai.SetActive(true);
					SecPanel = true;
					
					// The task panel is instantiated synchronously from Resources rather than
					// through loadAssetBundle. JiaZai is therefore switched on and back off within
					// this call, and the window exists when the case returns.
					String TaskPanelSRC = "GameController/Prefab/Task/TaskPanel";
			 		this.taskPanel = (GameObject)(GameObject.Instantiate(Resources.Load(TaskPanelSRC, typeof(GameObject)) as GameObject));
					// Assigning transform.parent keeps the world transform, so localScale and
					// localPosition are reset afterwards to place the panel at the frame's origin
					// at unit scale.
					taskPanel.transform.parent = _BGController.transform;
					taskPanel.transform.localScale = Vector3.one;
			        Global.UIOpenSound();
			
					// UIPanelState is set to TASKPANEL here directly, since no load callback runs
					// for this window.
					UIPanelState = TASKPANEL;
					
					taskPanel.transform.localPosition = new Vector3(0,0,0);
					JiaZai.SetActive(false);
				}
			}
			break;
			
			//任务面板的销毁
			case UIMsg.m_UI_MESSAGE_DESTROY_TASKPANEL:
			{
				 PanelOut(true);
			}
			break;
			
			//显示主界面的NPC对话
			case UIMsg.m_UI_MESSAGE_CREATE_MAINVIEW_DIALOG:
			{
				// While ShortcutBarController.ShowNewFunctionEffect is set, NPC dialog requests
				// are dropped before any guard or alert.
				if(ShortcutBarController.ShowNewFunctionEffect)
				{
					return;
				}
				
		
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
						// The sign-in refusal always returns. The alert is shown only when
						// Global.mInterClient exists and the main character's level exceeds
						// CHONGZHI, so lower-level characters are refused silently.
						if((Global.mInterClient!=null)&&(int)Global.mInterClient.mMainCharacter.mLevel>CHONGZHI)
						{
							Global.Alert("请先关闭每日签到!");
						}
                        return;
                    }
                }
				// All dialog routing below runs only while transferPanel is null.
				if(transferPanel == null)
				{
					// An NPC named "传送员" whose dialog contains the area-selection text opens the
					// transfer window. The loader receives 0 instead of param.
					if(_xmlDataParse.mDialogHtml.Contains("请选择您想到达的区域") && _xmlDataParse.mTalkNPCName == "传送员")
					{
						PanelOut(true);
						JiaZai.SetActive(true);
						UIPanelState = TRANSFER;
						SecPanel = true;
            			loadAssetBundle("TransferPanel", loadTransferPanel,0);
					}
					else if(_xmlDataParse.mTaskID == "T150Do" || _xmlDataParse.mTaskID.Contains("t324") || _xmlDataParse.mTaskID.Contains("t446") || _xmlDataParse.mTaskID.Contains("t149"))
					{
						// The task route matches "T150Do" exactly but uses Contains for the other
						// three ids. For example, an id such as "t3245" also takes this route
						// because it contains "t324".
						if(_dialogController != null)
						{
							// An open dialog is refreshed in place when it already has mHtml.
							// Otherwise it opens only if DisplayMap.mTarget is set.
							if(_dialogController.gameObject.activeSelf )//对话面板是否打开
							{
								if(_dialogController.mHtml != null)
								{
									_dialogController.UpdateData();
								}
							}
							else
							{
								if(DisplayMap.mTarget != null)
								{
									if(_dialogController != null)
									{
										// During a task, pending item ids in
										// _ChatMessage.ItemTypeid or a set ChatMessage.isChangItem
										// postpone the dialog. Only mDelayDialog is set, and no
										// window opens now.
										if(DisplayMap.mIsDoTask && (_ChatMessage.ItemTypeid.Count > 0 || ChatMessage.isChangItem))
										{
											mDelayDialog = true;
										}
										else
										{
											PanelOut(true);
											UIPanelState = DIALOGPANEL;
                                            _dialogController.gameObject.SetActive(true);
                                            // On this task route the dialog data is filled through
                                            // Invoke, 0.1 seconds after activation. The default
                                            // route below calls StartInsertData immediately
                                            // instead.
                                            Invoke("SetDialogData", 0.1f);
										}
									}
								}
							}
						}
					}
					else
					{
						// Dialog text containing "覆盖当前状态" renames the talking NPC to "使用物品". That
						// name is in the list below, so the special dialog controller handles it.
						if(_xmlDataParse.mDialogHtml.Contains("覆盖当前状态"))
						{
							_xmlDataParse.mTalkNPCName = "使用物品";
						}
						// NPC names listed here use _dialogControllerSpecial. "转生使者" loads its own
						// bundle. Any other name falls to the default branch with
						// _dialogController.
						switch(_xmlDataParse.mTalkNPCName)
						{
							case "至尊挂机地图":
							case "boss挑战":
							case "土城boss挑战":
							case "装备合成":
							case "除魔师":
							case "烈火城除魔师":
							case "阵营战":
							case "武林争霸":
							case "皇城争霸":
							case "屠魔战场":
							case "三足鼎立":
							case "经验副本":
							case "土城杂货":
							case "烈火城杂货":
							case "杂货商人":
							case "烈火城药店":
							case "土城药店":
							case "九重云霄":
							case "角斗场":
							case "土城仓库":
							case "仓库":
							case "烈火城仓库":
							case "城西仓库":
							case "大善人":
							case "领取经验":
							case "宝藏商人":
							case "屠魔使者":
							case "一手遮天"://装备猎杀
							case "二道廊线"://装备防御
							case "三角牌楼"://装备破击
							case "四方擂台"://装备暴击
							case "五行宫殿"://装备吸收
							case "六道轮回"://装备抗暴
							case "七旋关卡"://装备闪避
							case "八仙纵横"://装备命中
							case "装备商人":
							case "兑换使者":
							case "战神使者":
							case "法神使者":
							case "道神使者":
							case "战鼓":
							case "战士合成":
							case "法师合成":
							case "道士合成":
							case "传送员":
							case "Boss之家":
							case "宝石迷阵":
							case "强化圣境":
							case "使用物品":			
							case "武林争霸裁判":
							case "九游会员":
							case "异界试炼":
							case "混沌使者":
							{
								
									// The special path neither null-checks
									// _dialogControllerSpecial nor applies the mDelayDialog
									// postponement used by the other two paths.
									if(_dialogControllerSpecial.gameObject.activeSelf )//对话面板是否打开
									{
										if(_dialogControllerSpecial.mHtml != null)
										{
											_dialogControllerSpecial.UpdateData();
										}
									}
									else
									{
										if(DisplayMap.mTarget != null)
										{
											PanelOut(true);
											UIPanelState = DIALOGPANEL;
											
											// The special dialog is placed at z -55 before
											// activation and filled at once with StartInsertData.
											_dialogControllerSpecial.gameObject.transform.localPosition = new Vector3(0,0,-55);
											_dialogControllerSpecial.gameObject.SetActive(true);
											_dialogControllerSpecial.StartInsertData();
										}
									}
									
								break;
							}
							case "转生使者":
							{
								PanelOut(true);
								JiaZai.SetActive(true);
								// PanelOut(true) runs and JiaZai shows, then the parser object
								// itself is passed to loadZhuanShengShiZhe, so the callback reads
								// NPC and dialog state from _xmlDataParse.
								loadAssetBundle("ZhuanShengShiZhe",loadZhuanShengShiZhe,_xmlDataParse);
								break;
							}
							default:
							{
								if(_dialogController != null)
								{
									if(_dialogController.gameObject.activeSelf )//对话面板是否打开
									{
										if(_dialogController.mHtml != null)
										{
											_dialogController.UpdateData();
										}
									}
									else
									{
										if(DisplayMap.mTarget != null)
										{
											if(_dialogController != null)
											{
												if(DisplayMap.mIsDoTask && (_ChatMessage.ItemTypeid.Count > 0 || ChatMessage.isChangItem))
												{
													mDelayDialog = true;
												}
												else
												{
													PanelOut(true);
													UIPanelState = DIALOGPANEL;
                                    				_dialogController.gameObject.SetActive(true);
													_dialogController.StartInsertData();
												}
                                    		
											}
										}
									}
								}
								break;
							}
						}
					}
				}
			}
			break;
			
			//主界面的NPC对话销毁
			case UIMsg.m_UI_MESSAGE_DESTROY_MAINVIEW_DIALOG:
			{
                // Only one dialog is closed per message. The normal controller is checked first,
                // and the special one is closed only if the normal one is inactive.
                if (_dialogController.gameObject.activeSelf)
				{
                    _dialogController.CleanData();
                    _dialogController.gameObject.SetActive(false);
					UIPanelState = 0;
					// With DisplayMap.mShowXunzhang set, the chat item popup is destroyed and its
					// reference cleared. DisplayMap.mIsDoingTask is reset only on this
					// normal-dialog path.
					if(DisplayMap.mShowXunzhang)
                    {
                        if (_ChatMessage.ShowItemPanel != null)
                        {
                            Destroy(_ChatMessage.ShowItemPanel);
                            _ChatMessage.ShowItemPanel = null;
                        }
                    }
					DisplayMap.mIsDoingTask = false;
				}
                else if (_dialogControllerSpecial.gameObject.activeSelf)
				{
                    _dialogControllerSpecial.gameObject.SetActive(false);
					UIPanelState = 0;
				}
				
				// The unused-asset sweep runs even when neither dialog was open.
				Resources.UnloadUnusedAssets();
			}
			break;
			
			//显示任务的NPC
			case UIMsg.m_UI_MESSAGE_CREATE_MAINVIEW_TASK:
			{
				 // Task data is refreshed first. The recursive update message is sent only when
				 // taskPanel exists, and it redraws the panel's TaskController.
				 _xmlDataParse.UpdateTaskData();
				if(taskPanel != null)
				{
					Msgparam SEND = new Msgparam();
					SEND.msgType = UIMsg.m_UI_MESSAGE_UPDATE_MAINVIEW_TASK;
					uiToui(SEND);
				}
			}
			break;
			
			//刷新主界面的NPC
			case UIMsg.m_UI_MESSAGE_UPDATE_MAINVIEW_TASK:
			{
				if(taskPanel != null)
				{
					TaskController script = taskPanel.GetComponent<TaskController>();
					script.UpdateTaskUI();
				}
			}
			break;	
			
			//更新任务的NPC
			case UIMsg.m_UI_MESSAGE_UPDATE_MAINVIEW_DIALOG:
			{
					if(_dialogController != null)
					{
						// Nothing is redrawn when _dialogController is null.
						_dialogController.UpdateDialogUI();
					}
			}
			break;
			
			//邮件面板
			case UIMsg.m_UI_MESSAGE_CREATE_EMAIL:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				// The email window is gated on friendsPanel, not on an email field. It mirrors the
				// friends slide from the left anchor: starting 287 left of leftAnchor and easing
				// to 287 right of it over 1 second.
				if(friendsPanel == null)
				{
					PanelOut(true);
					
					_BGController.center_x = 0f;
					_BGController.center_y = 0f;
					_BGController.width = 575;
					_BGController.height = 668;
					// innerToTop uses the EVERYDAY state constant as its value.
					_BGController.innerToTop = EVERYDAY;
					_BGController.innerBGLeftX = -262f;
					_BGController.innerBGTopY = 267f;
					_BGController.innerBGWidth = 525;
					_BGController.innerBGHeight = 593;
					_BGController.SetInnerBG(0);
					
					Windows_BG.transform.localPosition = new Vector3(leftAnchor.transform.localPosition.x-287f,0,-50);
				 	_BGController.ShowBG(false,false,false);
			        iTween.MoveTo(Windows_BG.gameObject, iTween.Hash("position", new Vector3(leftAnchor.transform.localPosition.x+287f,0,-50), "time",1,"EaseType",iTween.EaseType.easeOutBack,"islocal",true));
					
			        
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("EmailPanel", loadEMAIL);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_EMAIL:
			{
				 PanelOut(true);
			}
			break;
			//显示登录
			case UIMsg.m_UI_MESSAGE_CREATE_BGPANEL:
			{
				if(bgPanel == null)
				{
					// The background panel opens with a null parameter and does not change
					// mLoginUIState, so it can stay under whichever login-stage screen is current.
					OpenLoginUI(BGPANEL,null);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_BGPANEL:
			{
				if(bgPanel != null)
				{
					SF = true;
					if(dminfo.param != null)
					{
						SF = (bool)dminfo.param;
					}
					ClosePanel(BGPANEL,SF);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_CREATE_LOGIN:
			{
				if(loginPanel == null)
				{
					// Login-stage screens replace each other. The screen recorded in mLoginUIState
					// is closed with true before the new state is stored and opened with param.
					// The select-character, create-character, notice, server, no-network and
					// reconnect cases repeat this order.
					ClosePanel(mLoginUIState,true);
					mLoginUIState = LOGINPANEL;
					OpenLoginUI(LOGINPANEL,dminfo.param);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_LOGIN:
			{
				
				if(loginPanel != null)
				{
					ClosePanel(LOGINPANEL,true);
					
					if(bgPanel != null)
					{
							// Closing a login-stage screen only deactivates bgPanel and keeps its
							// object, so a later stage can reactivate it without reloading.
							bgPanel.SetActive(false);
					}
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_CREATE_SELECTCHARACTER:
			{
				if(selectCharacterPanel == null)
				{
					ClosePanel(mLoginUIState,true);
					mLoginUIState = SELECTCHAR;
					OpenLoginUI(SELECTCHAR,dminfo.param);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_SELECTCHARACTER:
			{
				if(selectCharacterPanel != null)
				{
					// JiaZai is hidden before the select-character screen closes.
					JiaZai.SetActive(false);

					ClosePanel(SELECTCHAR,true);
					
					if(bgPanel != null)
					{
							bgPanel.SetActive(false);
					}
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_CREATE_CREATECHARACTER:
			{
				if(createCharacterPanel == null)
				{
					ClosePanel(mLoginUIState,true);
					mLoginUIState = CREATECHAR;
					OpenLoginUI(CREATECHAR,dminfo.param);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_CREATECHARACTER:
			{
				if(createCharacterPanel != null)
				{
					ClosePanel(CREATECHAR,true);
					
					if(bgPanel != null)
					{
							bgPanel.SetActive(false);
					}
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_CREATE_NOTICE:
			{
				
				if(noticePanel == null)
				{
					ClosePanel(mLoginUIState,true);
					mLoginUIState = NOTICE;
					OpenLoginUI(NOTICE,dminfo.param);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_NOTICE:
			{
				if(noticePanel != null)
				{
					ClosePanel(NOTICE,true);
					
					if(bgPanel != null)
					{
							bgPanel.SetActive(false);
					}
				}
			}
			break;
			//公告面板的 销毁
			case UIMsg.m_UI_MESSAGE_DESTROY_XIANGQING1:
			{
				
				
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_REGISTER:
			{
				if(registerPanel != null)
				{
					ClosePanel(REGISTER,true);
					
					if(bgPanel != null)
					{
							bgPanel.SetActive(false);
					}
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_CREATE_SELECTSERVER:
			{
				
				if(selectServerPanel == null)
				{
					ClosePanel(mLoginUIState,true);
					mLoginUIState = SELECTSERV;
					OpenLoginUI(SELECTSERV,dminfo.param);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_SELECTSERVER:
			{
				if(selectServerPanel != null)
				{
					ClosePanel(SELECTSERV,true);
					
					if(bgPanel != null)
					{
							bgPanel.SetActive(false);
					}
				}
			}
			break;
			//加载面板
			
			case UIMsg.m_UI_MESSAGE_CREATE_LOADINGPANEL:
			{
				if(loadingPanel == null)
				{
					OpenLoginUI(LOADING,null);
					
				}
			}
			break;
			
			case UIMsg.m_UI_MESSAGE_DESTROY_LOADINGPANEL:
			{
				if(loadingPanel != null)
				{
					SF = true;
					if(dminfo.param != null)
					{
						SF = (bool)dminfo.param;
					}
					ClosePanel(LOADING,SF);
				}
				// The loading background is closed independently of loadingPanel, using the same
				// LOADING state, and its field is cleared so a later load starts fresh.
				if(loadingBgPanel != null)
                {
                    ClosePanelNormal(loadingBgPanel,LOADING);
                    loadingBgPanel = null;
                }
			}
			break;
			
			case UIMsg.m_UI_MESSAGE_OUT_CAMERA:
			{
				// The camera cases set static flags or call GameCameraEffect.InMap directly. No
				// window is involved.
				GameCameraEffect.Out = true;
			}
			break;
			
			case UIMsg.m_UI_MESSAGE_IN_CAMERA:
			{
				GameCameraEffect.InMap();
			}
			break;
			
			case UIMsg.m_UI_MESSAGE_CAME_EFFECT:
			{
				GameCameraEffect.ShakeOpen = true;
			}
			break;
			case UIMsg.m_UI_MESSAGE_HONGBAO_CHAT:
			{
				Msgparam SEND = new Msgparam();
                SEND.msgType = UIMsg.m_UI_MESSAGE_CREATE_TS_TIPS;
				SEND.param = dminfo.param;
                // The red-packet chat message is forwarded as a TS tips create through
                // Global.mUIReceive.SendMessage. Unity calls uiToui on that object synchronously,
                // and param is carried over.
                Global.mUIReceive.SendMessage("uiToui", SEND);
			}
			break;
			//活跃度面板
			case MSG_CREATE_LIVENESS:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				// The liveness window opens only when absent, with param forwarded to
				// loadLivenessPanel. The destroy case closes only when it exists.
				if(livenessPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
			        _BGController.center_y = -7f;
					_BGController.width = 1113;
					_BGController.height = 730;
			        _BGController.innerToTop = TRANSACTION;
					_BGController.innerBGLeftX = -520f;
			        _BGController.innerBGTopY = 285f;
			        _BGController.innerBGWidth = 1050;
			        _BGController.innerBGHeight = 648;
			        _BGController.ShowBG(false,false,false);
					JiaZai.SetActive(true);
					SecPanel = true;
            		loadAssetBundle("LivenessPanel", loadLivenessPanel,dminfo.param);
				}
			}
			break;
			case MSG_DESTROY_LIVENESS:
			{
				if(livenessPanel != null)
				{
					PanelOut(true);
				}
			}
			break;
			//离线挂机面板: 领过离线经验后关上
			case UIMsgType.QUITOFFLINE:
			{
				// Quitting offline mode closes the offline panel through PanelOut(true). Once that
				// window is gone, the guards in the other cases stop refusing.
				if(offLinePanel != null)
				{
					PanelOut(true);
				}
			}
			break;
			//传送面板
			case MSG_CREATE_TRANSFER:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(transferPanel == null)
				{
					PanelOut(true);
					JiaZai.SetActive(true);
					SecPanel = true;
            		// This transfer create forwards param. The NPC dialog route above passes 0
            		// instead.
            		loadAssetBundle("TransferPanel", loadTransferPanel,dminfo.param);
				}
			}
			break;
			case MSG_DESTROY_TRANSFER:
			{
				if(transferPanel != null)
				{
					PanelOut(true);
				}
			}
			break;
			//SDK登录数据
			case MSG_SDK_LOGIN:
			{
				// param must be a Dictionary<string,string> containing "uid", "sessionId" and
				// "pid". A missing key throws KeyNotFoundException before any state changes. The
				// first SetSDKData argument is always empty here.
				Dictionary<string,string> sdkData = (Dictionary<string,string>)dminfo.param;
				_LoginController.SetSDKData(string.Empty, sdkData["uid"], sdkData["sessionId"], sdkData["pid"]);
				// mBgState is set to 1 before the background bundle is requested. The bundle loads
				// only if bgPanel is null.
				mBgState = 1;
				if(bgPanel == null)
				{
					loadAssetBundle("BgPanel", loadBgPanel);
				}
			}
			break;
			//返回登录
			case MSG_BACK_TO_LOGIN:
			{
				// An optional bool in param is passed to BackToLogin, defaulting to true when
				// param is null.
				bool backFlag = true;
				if(dminfo.param != null)
				{
					backFlag = (bool)dminfo.param;
				}
				BackToLogin(backFlag);
				_ChatMessage.Clear();
				if(changItemTipsPanel != null)
				{
					_ChatMessage.ClearItemPoition();
					ChangItemTips changScript = changItemTipsPanel.GetComponent<ChangItemTips>();
					changScript.CloseChange(true);
				}
				// Every TS tip in mTSTIPSList is destroyed and the list emptied, because TS tips
				// can stack without an existing-panel check.
				if(mTSTIPSList.Count > 0)
				{
					for(int i = 0; i < mTSTIPSList.Count; i++)
					{
						Destroy(mTSTIPSList[i]);
					}
					mTSTIPSList.Clear();
				}
				if(equipTipsPanel != null)
				{
					EquipTips equipScript = equipTipsPanel.GetComponent<EquipTips>();
					equipScript.CloseShowEquipTips(true);
				}
			}
			// return here ends uiToui just as break would, since no code follows the switch.
			return;
			//返回选择角色
			case MSG_BACK_TO_SELECTCHAR:
			{
				BackToSelectChar();
				_ChatMessage.Clear();
				// Returning to character select also closes the activity and activate tips with
				// true, which the back-to-login case does not do.
				if(activityTipsPanel != null)
				{
					ActivityTips actScript = activityTipsPanel.GetComponent<ActivityTips>();
					actScript.CloseActivity(true);
				}
				if(activateTipsPanel != null)
				{
					ActivateTips activateScript = activateTipsPanel.GetComponent<ActivateTips>();
					activateScript.CloseActivate(true);
				}
				if(changItemTipsPanel != null)
				{
					_ChatMessage.ClearItemPoition();
					ChangItemTips changScript = changItemTipsPanel.GetComponent<ChangItemTips>();
					changScript.CloseChange(true);
				}
				if(mTSTIPSList.Count > 0)
				{
					for(int i = 0; i < mTSTIPSList.Count; i++)
					{
						Destroy(mTSTIPSList[i]);
					}
					mTSTIPSList.Clear();
				}
				if(equipTipsPanel != null)
				{
					EquipTips equipScript = equipTipsPanel.GetComponent<EquipTips>();
					equipScript.CloseShowEquipTips(true);
				}
			}
			return;
			//关闭所有提示
			case MSG_CLOSE_ALL_TIPS:
			{
				if(activityTipsPanel != null)
				{
					ActivityTips actScript = activityTipsPanel.GetComponent<ActivityTips>();
					// The same optional bool from param becomes the close flag for each tip
					// overlay that exists. An absent param keeps the default true.
					if(dminfo.param != null)
					{
						SF = (bool)dminfo.param;
					}
					actScript.CloseActivity(SF);
				}
				if(activateTipsPanel != null)
				{
					ActivateTips activateScript = activateTipsPanel.GetComponent<ActivateTips>();
					if(dminfo.param != null)
					{
						SF = (bool)dminfo.param;
					}
					activateScript.CloseActivate(SF);
				}
				if(changItemTipsPanel != null)
				{
					// Item positions in _ChatMessage are cleared before the chang-item tips close,
					// the same order the two session-reset cases use.
					_ChatMessage.ClearItemPoition();
					ChangItemTips changScript = changItemTipsPanel.GetComponent<ChangItemTips>();
					if(dminfo.param != null)
					{
						SF = (bool)dminfo.param;
					}
					changScript.CloseChange(SF);
				}
				if(mTSTIPSList.Count > 0)
				{
					for(int i = 0; i < mTSTIPSList.Count; i++)
					{
						Destroy(mTSTIPSList[i]);
					}
					mTSTIPSList.Clear();
				}
				if(equipTipsPanel != null)
				{
					EquipTips equipScript = equipTipsPanel.GetComponent<EquipTips>();
					if(dminfo.param != null)
					{
						SF = (bool)dminfo.param;
					}
					equipScript.CloseShowEquipTips(SF);
				}
			}
			break;
			//断网提示界面
			case UIMsg.m_UI_MESSAGE_CREATE_NONETWORKTIPS:
			{
				if(noNetworkTipsPanel == null)
				{
					ClosePanel(mLoginUIState,true);
					mLoginUIState = NONETWORKTIPS;
					OpenLoginUI(NONETWORKTIPS,dminfo.param);
				}
			}
			break;
			
			case UIMsg.m_UI_MESSAGE_DESTROY_NONETWORKTIPS:
			{
				if(noNetworkTipsPanel != null)
				{
					ClosePanel(NONETWORKTIPS,true);
					
					if(bgPanel != null)
					{
							bgPanel.SetActive(false);
					}
				}
			}
			break;
			
			//重新连接界面
			case UIMsg.m_UI_MESSAGE_CREATE_CONNECTAGAINTIPS:
			{
				if(connectAgainTipsPanel == null)
				{
					ClosePanel(mLoginUIState,true);
					mLoginUIState = CONNECTAGAINTIPS;
					OpenLoginUI(CONNECTAGAINTIPS,dminfo.param);
				}
			}
			break;
			
			case UIMsg.m_UI_MESSAGE_SHOW_CONNECTAGAINTIPS:
			{
				// Shows the reconnect tips through ShowConnectAgainTips, without the ClosePanel
				// and mLoginUIState swap used by the create case above.
				ShowConnectAgainTips();
			}
			break;
			
			case UIMsg.m_UI_MESSAGE_DESTROY_CONNECTAGAINTIPS:
			{
				if(connectAgainTipsPanel != null)
				{
					ClosePanel(CONNECTAGAINTIPS,true);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_RECEIVERED:
			{
				if(getSpiritTipsPanel != null)
				{
					// Closes the spirit-received tips when present. The next case does the same
					// for the ZJJ spirit tips with SPIRITTIPS.
					ClosePanelNormal(getSpiritTipsPanel,GETSPIRITTIPS);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_ZJJSPIRITTIPS:
			{
				if(spiritTipsPanel != null)
				{
					ClosePanelNormal(spiritTipsPanel,SPIRITTIPS);
				}
			}
			break;
			//防沉迷系统
			case UIMsg.m_UI_MESSAGE_CREATE_CHINALIMIT:
			{
				// param must be a string, because the cast throws otherwise. It becomes the limit
				// label text before FCM is activated, and the destroy case only deactivates FCM.
				mChinaLimitTipsLab.text = (String)dminfo.param;
				FCM.SetActive(true);
			}
			break;
			
			case UIMsg.m_UI_MESSAGE_DESTROY_CHINALIMIT:
			{
				FCM.SetActive(false);
			}
			break;
			
			//开服活动
			case UIMsg.m_UI_MESSAGE_CREATE_KAIFU:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(kaifuPanel == null)
				{
					PanelOut(true);
					_BGController.center_x = 0f;
			        _BGController.center_y = 0f;
					_BGController.width = 1121;
					_BGController.height = 680;
			        _BGController.innerToTop = TRANSACTION;
					_BGController.innerBGLeftX = -530f;
			        _BGController.innerBGTopY = 267;
			        _BGController.innerBGWidth = 1061;
			        _BGController.innerBGHeight = 594;
					_BGController.SetInnerBG(0f);
			        _BGController.ShowBG(false,true,false);
	                _BGController.ChangeInnerBG("1-8-BG_0");
					
					// The server-launch activity window does not turn JiaZai on, unlike most
					// loaders, and forwards param to loadKaifu.
					SecPanel = true;
            		loadAssetBundle("KaifuActivityPanel", loadKaifu,dminfo.param);
				}
			}
			break;
			
			case UIMsg.m_UI_MESSAGE_DESTROY_KAIFU:
			{
				littleMap.Activity();
			}
			break;
			
			//关闭活动次数计时
			case UIMsg.m_UI_MESSAGE_DESTROY_FBCODECOUNTTIME:
			{
				// ClosePanelNormal receives fbcounttimePanel and FBCOUNT without a null check on
				// the field.
				ClosePanelNormal(fbcounttimePanel,FBCOUNT);
			}
			break;
			//创建PK计时
			case UIMsg.m_UI_MESSAGE_CREATE_PKCOUNTTIME:
			{
				if(pkcounttimePanel == null)
				{
					// The PK timer clears SecPanel instead of setting it and skips PanelOut, so it
					// loads beside the current window. param goes to loadPKCOUNT.
					SecPanel = false;
            		loadAssetBundle("PKCOUNTTIME", loadPKCOUNT,dminfo.param);
				}
			}
			break;
			//关闭PK计时
			case UIMsg.m_UI_MESSAGE_DESTROY_PKCOUNTTIME:
			{
				ClosePanelNormal(pkcounttimePanel,PKCOUNT);
			}
			break;
			//熔炉tips
			case UIMsg.m_UI_MESSAGE_CREATE_SMELTER_TIPS:
			{
				if(smelterTipsPanel == null)
				{
					// Smelter tips load without PanelOut or the guards, with param forwarded. The
					// smelter create case above then clears UIPanelState while these tips exist.
					SecPanel = true;
            		loadAssetBundle("SmelterTips", loadSmelterTips,dminfo.param);
				}
			}
			break;
			case UIMsg.m_UI_MESSAGE_DESTROY_SMELTER_TIPS:
			{
				if(smelterTipsPanel != null)
				{
					// The shortcut-bar coroutine is started by name before the tips close. Task
					// fetching resumes afterwards only when DisplayMap.mIsDoingTask is set.
					StartCoroutine("CloseShortcutBar");
					ClosePanelNormal(smelterTipsPanel,SMELTERTIPS);
					if(DisplayMap.mIsDoingTask)
					{
                     	_xmlDataParse.StartToGetTask();
					}
				}
			}
			break;
			
			//充值大礼面板
			case UIMsg.m_UI_MESSAGE_CREATE_RECHARGE_GIFT:
			{
                if (offLinePanel != null)
				{
                    Global.Alert("请先关闭离线挂机界面!");
					return;
				}
                if (mSignIn != null)
                {
                    if (mSignIn.OpenState ==(int)OpenState.Close)
                    {
                        Global.Alert("请先关闭每日签到!");
                        return;
                    }
                }
				if(rechargeActivity == null)
				{
					// Nothing is loaded here. The request goes through
					// Global.mInterClient.IconTalk with "czhd", an empty second argument and
					// "100", and only while rechargeActivity is null.
					Global.mInterClient.IconTalk("czhd", string.Empty, "100");
				}
			}
			break;
			
			case UIMsg.m_UI_MESSAGE_DESTROY_RECHARGE_GIFT:
			{
				littleMap.Activity();
			}
			break;
			
			case UIMsg.m_UI_MESSAGE_DESTROY_REVIEW_OTHER_PET:
			{
				// Closing the other player's pet view uses PanelOut(true). No create case for it
				// appears in this switch.
				PanelOut(true);
			}
			break;
		}
	}
}
