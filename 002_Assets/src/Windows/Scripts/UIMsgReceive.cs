/*
 * Handles UI-side messages for the game window: it hides or destroys panels, pushes server updates
 * into whichever panel components are open, and routes finished icon downloads to the panel that
 * asked for them using a numeric type code. It opens shop, trade, tips and login screens through
 * loadAssetBundle with a callback, and it records which asset url belongs to which panel state.
 * The handlers share the class's panel GameObject fields, where a non-null field means that panel
 * currently exists, so most calls check the field before reaching into its component. Asset
 * bookkeeping runs in pairs: AddToStateAssetMap registers a url when a panel loads, and
 * RemoveFromStateAssetMap releases it later.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using InterMsg;
public partial class UIMsgReceive:MonoBehaviour
{
    //-------------------------ClosePanel--------------------------//
    #region ClosePanel
	public void ClosePanelNormal(GameObject panel,int state)
	{
		// SpecialPanelOut(state) still runs when panel is null, so the exit handling for that
		// state happens even if the panel is already gone.
		if (panel!=null)
		{					
			panel.SetActive(false);
		}
		SpecialPanelOut(state);
	}
	
	public void DestroyPanelNormal(GameObject panel)
	{
		if (panel!=null)
		{					
			// Unity's Destroy removes the object at the end of the current frame, not right away.
			UnityEngine.Object.Destroy(panel);
			panel = null;
		}
	}
	
	public void DestroyFbCountTime()
	{
		// Hides the countdown panel, destroys its component's TimeAnchor object and then the
		// panel, and clears the field and fbcountopenFlag so a later open starts fresh. It then
		// calls UnloadUnusedAssets to free resources that nothing references any more.
		if (fbcounttimePanel!=null)
		{
			fbcounttimePanel.SetActive(false);
			FBCOUNTTIME _component = fbcounttimePanel.GetComponent<FBCOUNTTIME>();
			if (_component.TimeAnchor != null)
			{
				UnityEngine.Object.Destroy(_component.TimeAnchor);
			}
			UnityEngine.Object.Destroy(fbcounttimePanel);
			fbcounttimePanel = null;
			fbcountopenFlag = false;
			Resources.UnloadUnusedAssets();
		}
	}
	private void UpdateVIPTime()
	{
		// VIPTIME holds the remaining VIP seconds. DateTime ticks are 100 ns each, so dividing by
		// 10,000,000 gives seconds. Example: VIPTIMELIMIT 3600, 600 s since LoginTime and
		// mLoadtime 100 give VIPTIME 2900.
		if (VIPTIME>0)
		{
			Timenow = DateTime.Now.ToUniversalTime().Ticks;
			VIPTIME = VIPTIMELIMIT - (int)((Timenow - LoginTime)/10000000L) - Global.mInterClient.mMainCharacter.mLoadtime;
			// When the countdown reaches zero, VIP info is requested, and the decrement pushes
			// VIPTIME to 0 or below. The VIPTIME>0 guard then stops both the recalculation and any
			// repeat request.
			if (VIPTIME<1)
			{
				Global.mInterClient.GetVipinfo(((InterGhost)Global.mInterClient.mMainCharacter).mVip);
				VIPTIME--;
			}
		}
	}
	private void processActivityLevelChange(object param)
	{
		if (param != null)
		{
			// The payload needs int entries "allpoint" and "addpoint". The total is stored before
			// the liveness panel refreshes, so the refresh reads the new value.
			Dictionary<string, object> pm = param as Dictionary<string, object>;
			DisplayMap.mAllActivityLevelPoint = (int)pm["allpoint"];
			if (livenessPanel != null)
			{
				LivenessController l_lpc = livenessPanel.GetComponent<LivenessController>();
				if (l_lpc != null)
				{
					l_lpc.UpdateLiveness();
				}
			}
			if ((int)pm["addpoint"] > 0)
			{
				_xmlDataParse.AddLivenessAnim((int)pm["addpoint"]);
			}
			else
			{//减等级时没有动画效果
				// Maps 0..220 points onto a clip offset from -80 to 0. The float cast avoids
				// integer division. Example: 110 points gives -80 + 0.5*80 = -40.
				float l_ClipPos = -80 + ((float)DisplayMap.mAllActivityLevelPoint / 220 * 80);
				_xmlDataParse.mLivenessPanel.clipRange = new Vector4(_xmlDataParse.mLivenessPanel.clipRange.x,l_ClipPos,_xmlDataParse.mLivenessPanel.clipRange.z,_xmlDataParse.mLivenessPanel.clipRange.w);
			}
		}
	}
	#endregion
	
	//-------------------------OPEN PANEL--------------------------//	
	#region OPEN PANEL
	private IEnumerator CheckOffLine()
	{
		// As a coroutine this only runs when started with StartCoroutine. It sends the IconTalk
		// request two seconds later.
		yield return new WaitForSeconds(2.0f);
		Global.mInterClient.IconTalk("lxgj",string.Empty, "100");
	}
	
	private IEnumerator GetSiHuo()
	{
		// Same pattern as CheckOffLine, with a thirty-second delay before the request.
		yield return new WaitForSeconds(30.0f);
		Global.mInterClient.IconTalk("marketer",string.Empty, "init");
	}
	
	private void ShowMainPower(System.Object param)
	{
		Dictionary<System.Object, System.Object> _data = param as Dictionary<System.Object, System.Object>;
		if (_data!=null && Res_PowerAnimation!=null)
		{		
			var _oldAllce = (int)_data["oldAllce"];
			var _newAllce = (int)_data["newAllce"];
			// No animation plays when there is no earlier value (old is 0) or when the value did
			// not change.
			if(_oldAllce == 0 || _newAllce == _oldAllce)
				return;
			//移除已显示的
			if(PowerAnimationObj!=null){					
					// Flags the animation already on screen for removal, so PowerAnimationObj only
					// ever tracks the newest one.
					PowerAnimationObj.mRemove = true;
			}
			var temp1=(GameObject)UnityEngine.Object.Instantiate(Res_PowerAnimation);
			temp1.transform.parent = Windows.transform; 
			temp1.transform.localPosition = new Vector3(256.3f,-32.54f,-200);
			temp1.transform.localScale = new Vector3(1.3f,1.3f,1);
			PowerAnimationObj = temp1.GetComponent<PowerAnimation>();
			PowerAnimationObj.Init(_oldAllce,_newAllce);					
					
		}
	}
	
	private void ShowJoystic()
	{
		// isCheckJoystatic works as a one-shot flag. It is cleared here, so the joystick
		// visibility is applied once per settings change and then follows isShowJoystick.
		if(UISettingPanel.isCheckJoystatic)
		{
			UISettingPanel.isCheckJoystatic = false;
			if(UISettingPanel.isShowJoystick)
			{
				(Joystick as UIJoystick).gameObject.SetActive(true);
			}else{
				(Joystick as UIJoystick).gameObject.SetActive(false);
			}
		}
	}
	
	private void UpdateRotary(object param)
	{
		Dictionary<object, object> pm = (Dictionary<object, object>)param;
		// "skill_type" must be a boxed int, because unboxing to a different type throws.
		int type = (int)pm["skill_type"];
		Rotary.CheckActive(type);
	}
	
	private void AddRotary(object param)
	{
		// The payload must be a Dictionary<string,int>. Any other type makes the as-cast yield
		// null, and nothing happens.
		Dictionary<string,int> _param = param as Dictionary<string,int>;
		
		if (_param != null) 
		{
			int TypeId    = _param["Type_Id"];
			int ItemPos   = _param["Item_Pos"];
			int ButtonType= _param["Button_Type"];
			int IconID    = _param["IconID"];
			int ButtonPos = _param["Button_Pos"];
			int Cover     = _param["Cover"];
			
			// Cover 1 overwrites the slot. Any other value fills the slot only if it is empty
			// (ButtonID 0). Example: Cover 0 on an occupied slot changes nothing and saves
			// nothing.
			if (Cover == 1)
			{
				Rotary.ButtonTrans[ButtonPos].SetButton(TypeId,ButtonType,ItemPos,IconID);
				// saveSet runs after every change, so the stored rotary layout always matches the
				// buttons.
				Rotary.saveSet();
			}
			else if(Rotary.ButtonTrans[ButtonPos].ButtonID == 0)
			{
				Rotary.ButtonTrans[ButtonPos].SetButton(TypeId,ButtonType,ItemPos,IconID);
				Rotary.saveSet();
			}
		}		
	}
	
	private void AddSkillEffect(object param)
	{
		Dictionary<string, object> pm = param as Dictionary<string, object>;
		if (pm != null)
		{
			int index = Rotary.CheckVacancy();
			
			// CheckVacancy returns -1 when no slot is free, and then no effect is shown.
			if (index==-1)
			{
				return;
			}
			
			Rotary.ShowAddSkillEffect(index,(int)pm["SkillID"],(Vector3)pm["Pos"]);
		}
	}
	#endregion
	private void ShortcutBar(int _num)
	{
		mShortcutBar.ShowPanel(_num);
	}
	
    //-------------------------NPC_TALK--------------------------//	
    #region NPC_TALK
	private void processNPCTalk(object param)
	{
		System.Collections.Generic.Dictionary<System.Object, System.Object> pm = param as System.Collections.Generic.Dictionary<System.Object, System.Object>;
		
		if (pm != null) 
		{
			// Each unboxing cast needs the exact stored type: "srcid" must be a uint and "flags"
			// and "param" must be ints, or an InvalidCastException is thrown.
			uint src_id   = (uint)pm["srcid"];
			int flags     = (int)pm["flags"];
			int parameter = (int)pm["param"];
			string title  = (string)pm["title"];
			string msg    = (string)pm["msg"];
			_xmlDataParse.GetTalkData(title,msg,src_id);
		}
	}
    #endregion
	
	//-------------------------Task--------------------------//	
	#region Task
	private void InsertTask(object param)
	{
		InterTask pm = param as InterTask;
		string name = pm.mName;
		// Keeps only the text before the first space. Example: "Main Quest" becomes "Main".
		if(name.Contains(" "))
			name = name.Substring(0, name.IndexOf(" "));
		
		_xmlDataParse.GetTaskData(pm.mShortDesp,name,pm.mTaskID,pm.mState,pm.mParam_1,pm.mParam_2,pm.mParam_3,pm.mParam_4);
	}
	#endregion
	
	//-------------------------更改玩家头顶名称--------------------------//	
	#region 改变玩家头顶名称
	private void processNameAdd(object param)
	{
		// param must be a boxed uint. Ghosts are keyed by the id's string form, while display
		// objects are looked up by the numeric id.
		uint id = (uint)param;
		
		if(DisplayMap.mLayerMid != null && Global.mInterClient != null)
		{
			if(Global.mInterClient.mMap.mGhosts.ContainsKey(id.ToString()))
			{
				if(DisplayMap.mLayerMid.find_object(id) != null)
				DisplayMap.SetGhostName(Global.mInterClient.mMap.mGhosts[id.ToString()],(DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(id));
			}
		}
	}	
	#endregion
	
	//-------------------------new功能列表--------------------------//	
	#region new功能列表
	private void processNewFunction(object param)
	{
		System.Collections.Generic.Dictionary<string, object> pm = param as System.Collections.Generic.Dictionary<string, object>;
		int flag = (int)pm["flag"];
		string Icon = (string)pm["Icon"];
		string msg = (string)pm["msg"];
		string msgDetail = (string)pm["msgDetail"];
		// flag 0 prepares a new-function notice. Flags 1 and 2 show or confirm it, but only for
		// the six icon names listed; other names and other flag values are ignored.
		switch(flag)
		{
		case 0:
			mShortcutBar.ReadyNewFunction(Icon,msg,msgDetail);
			break;
		case 1:
			switch(Icon)
			{
			case "技能系统":
			case "翅膀系统":
			case "装备强化":
			case "元神系统":
			case "VIP":
			case "坐骑系统":
				mShortcutBar.ShowNewFunction(Icon);
				break;
			}
			break;
		case 2:
			switch(Icon)
			{
			case "技能系统":
			case "翅膀系统":
			case "装备强化":
			case "元神系统":
			case "VIP":
			case "坐骑系统":
				mShortcutBar.ConfirmNewFunction(Icon);
				break;
			}
			break;
		}
	}	
	#endregion
	
	//-------------------------登录后根据服务端命令是否弹出7日签到窗口或是提示--------------------------//	
	#region 7日签到窗口
	private void processSevenDayWindown(object param)
	{
		int type = (int)param;
		GarteRel.Msgparam _param = new GarteRel.Msgparam();
		// Only 23, 100 and 220 are handled. For 23, an open offline panel defers sign-in by
		// setting AutoSignIn instead of sending the message.
		switch(type)
		{
		case 23:
			if(offLinePanel != null)
			{
				AutoSignIn = true;
				return;
			}
			_param.msgDirection = (int)0;
			_param.msgType = (int)13572;
			uiToui(_param);
			break;
		case 100:
			ShowJiHuo = 0;
			break;
		case 220:
			_param.msgType = (int)4880;
			uiToui(_param);
			break;
		}
	}
	
	private void processOpenGUIPanel(object param)
	{
		int type = (int)param;
		
		// Only type 100 produces a message; any other value does nothing.
		switch(type)
		{
		case 100:
		GarteRel.Msgparam _param = new GarteRel.Msgparam();
			_param.msgType = (int)4353;
			this.uiToui(_param);
			break;
		}
	}
	#endregion
	
	#region 下载道具小图标返回后刷新
	
	private void dataLoadOk(object param)
	{
		GarteRel.NetData _data = param as GarteRel.NetData;
		// Routes a finished download to the panel that requested it, keyed by _data.type, and
		// passes _data.url on. A panel that is not open simply gets no update.
		switch(_data.type)
		{		
		case 1026://道具图标:
			// This is an else-if chain, so only the first open panel in the order equip, sell,
			// bonus depot, depot receives the icon.
			if(equipPanel!=null && EquipPanelObj!=null)
			{
				EquipPanelObj.Update_EquipIcon(_data.url);
			}else if(SellPanel!=null && mSellPanel!=null)
			{
				mSellPanel.Update_EquipIcon(_data.url);
			}else if(bonusdepotPanel!=null && mBonusDepot!=null)
			{
				mBonusDepot.Update_EquipIcon(_data.url);
			}else if(DepotPanel!=null && localDepot!=null)
			{
				localDepot.Update_EquipIcon(_data.url);
			}			
			break;
		case 1045://道具图标:
			if( bonusPanel != null)
			{
				Bonus _component = bonusPanel.GetComponent<Bonus>();
				_component.Update_Icon(_data.url);
			}
			break;
		case 1058://礼包面板:
			if(JYPanel!=null)
			{
				JYGift _component = JYPanel.GetComponent<JYGift>();
				_component.Update_Icon(_data.url);
			}
			break;
		case 1059://司火面板
			if(SIHUOPanel!=null)
			{
				SiHuo _component = SIHUOPanel.GetComponent<SiHuo>();
				_component.Update_Icon(_data.url);
			}
			break;
		case 1046://7日签到：
			if(sevendayPanel!=null)
			{
				SevenDay _component = sevendayPanel.GetComponent<SevenDay>();
				// Each child object of the sign-in panel gets the same url, and each one picks out
				// its own icon.
				for(int i=0;i<_component.mObjList.Count;i++)
				{
					_component.mObjList[i].GetComponent<SevenDayObj>().Update_Icon(_data.url);
				}
			}
			break;
		case 1047://每日福利：
			if(fuliPanel!=null)
			{
				Fuli _component = fuliPanel.GetComponent<Fuli>();
				for(int i=0;i<_component.mObjList.Count;i++)
				{
					_component.mObjList[i].GetComponent<Fuliobj>().Update_Icon(_data.url);
				}
			}
			break;
		case 1057://每日签到：
			if(everydayPanel!=null)
			{
				EveryDay _component = everydayPanel.GetComponent<EveryDay>();
				_component.Update_Icon(_data.url);
			}
			break;
		case 1048://天天充值：
			if(shouchongPanel!=null)
			{
				ShouChong _component = shouchongPanel.GetComponent<ShouChong>();
				_component.Update_Icon(_data.url);
			}
			break;
		case 1056://每日充值：
			if(BMPPanel!=null)
			{
				ChongZhi _component = BMPPanel.GetComponent<ChongZhi>();
				_component.Update_Icon(_data.url);
			}
			break;
		case 1049://超值豪礼：
			if(chaozhiPanel!=null)
			{
				ChaoZhiHaoLi _component = chaozhiPanel.GetComponent<ChaoZhiHaoLi>();
				_component.Update_Icon(_data.url);
			}
			break;
        case 14080://道具小图标
            itemTipPanel.UpdataTipIcon(_data.url);
            break;
		case 1032:
            if (changItemTipsPanel != null)
            {
                ChangItemTips _component = changItemTipsPanel.GetComponent<ChangItemTips>();
                _component.Update_RoleIcon(_data.url);
            }
            break;
        case 1031:
            if (chatPanel != null)
            {
                Chat _component = chatPanel.GetComponent<Chat>();
                _component.Update_RoleIcon(_data.url);
            }
            break;
        case 1029:
            _ChatMessage.Update_RoleIcon(_data.url);
            break;
        case 1030:
            if(smelterPanel!=null)
            {
                Smelter _component = smelterPanel.GetComponent<Smelter>();
                _component.Update_GemIcon(_data.url);
            }
            break;
        case 1042:
            if(smelterPanel!=null)
            {
            Smelter _component = smelterPanel.GetComponent<Smelter>();
            _component.Update_ALLGEM(_data.url);
            }
            break;
        case 1043://单个宝石小图
            if(smelterPanel!=null)
            {
            Smelter _component = smelterPanel.GetComponent<Smelter>();
            _component.Update_SigleGem(_data.url);
            }
            break;
        // The liveness box icon type is accepted but needs no refresh here.
        case (int)E_GUIPANEL_ICONTYPE.ICONTYPE_ACTIVITY_LIVENESSBOX:
            break;
        case  (int)E_GUIPANEL_ICONTYPE.ICONTYPE_LIVENESS_REWARD:
            if (livenessPanel != null)
            {
                LivenessController _component = livenessPanel.GetComponent<LivenessController>();
                if (_component != null)
                {
                    _component.UpdataReward();
                }
            }
            break;
            
		case 1282://技能大图标
		if(skillPanel!=null && SkillPanelObj!=null)
            {
                SkillPanelObj.Update_SkillIcon(_data.url);
			}
			break;
        case 1033:
            if (activateTipsPanel != null)
            {
                ActivateTips _component = activateTipsPanel.GetComponent<ActivateTips>();
                _component.Update_SkillIcon(_data.url);
            }
            break;
		case 288://精炼界面装备图标
			if(smelterPanel!=null)
			{
				Smelter _component = smelterPanel.GetComponent<Smelter>();
				_component.Update_RoleIcon(_data.url);
			}
			break;
        case 1044://精炼界面镶嵌宝石图标
            if(smelterPanel!=null)
            {
                Smelter _component = smelterPanel.GetComponent<Smelter>();
                _component.Update_InlayGem(_data.url);
            }
            break;
		// Unlike most cases, every open activity panel listed here is updated, not just the first
		// one.
		case 4150:
			if(sclbPanel!=null)
			{
				SCLBActivity _component = sclbPanel.GetComponent<SCLBActivity>();
				_component.Update_RoleIcon(_data.url);
			}
			if(zzhyPanel!=null)
			{
				ZZHY _component = zzhyPanel.GetComponent<ZZHY>();
				_component.Update_RoleIcon(_data.url);
			}
			if(hjwqPanel!=null)
			{
				SCLBActivity _component = hjwqPanel.GetComponent<SCLBActivity>();
				_component.Update_RoleIcon(_data.url);
			}
			if(zjjnPanel!=null)
			{
				ZJJN _component = zjjnPanel.GetComponent<ZJJN>();
				_component.Update_RoleIcon(_data.url);
			}
			if(zgbqPanel!=null)
			{
				ZGBQ _component = zgbqPanel.GetComponent<ZGBQ>();
				_component.Update_RoleIcon(_data.url);
			}
			if(qwfwPanel!=null)
			{
				QWFW _component = qwfwPanel.GetComponent<QWFW>();
				_component.Update_RoleIcon(_data.url);
			}
			break;
		case 3841:
			if(TransactionObj!=null)
			{
				TransactionObj.Update_TransactionIcon(_data.url);
			}
			break;
		case 3842:
			if(PlayerProperty!=null)
			{
				PlayerProperty.Update_PropertyIcon(_data.url);
			}
			break;
		case 4355:
			break;
		case 2818:
			if(NpcShopPanel!=null && NpcShop!=null)
			{
				NpcShop.Update_ShopIcon(_data.url);
			}
			break;
		case 1040:
			if(mallPanel!=null)
			{
				Mall _component = mallPanel.GetComponent<Mall>();
				_component.Update_ShopIcon(_data.url);
			}
			break;
		case 770:
			if(attributePanel!=null && _Attribute!=null)
			{
				_Attribute.Update_RoleIcon(_data.url);
			}
			break;
		case 771:
			if(attributePanel!=null && _Attribute!=null)
			{
				_Attribute.Update_MedalIcon(_data.url);
			}
			break;
		case 8451://翅膀
			if(wingPanel!=null && WingPanelObj!=null)
			{
				WingPanelObj.Update_WingIcon(_data.url);
			}
			break;
		case 15362://坐骑：
			if(mount != null)
			{
				mount.UpdateMountEquipIcon(_data.url);
			}
			break;
		case 3586://元神大图标
			if(spiritPanel!=null && spiritPanelObj!=null)
            {
            spiritPanelObj.Update_SpiritIcon(_data.url);
			}
			break;
		// This code triggers loading the saved rotary layout rather than updating an icon.
		case 3330://Rotary初始化
			Rotary.loadSet();
			break;
		case 6409:
			// The reward image goes to the special-play panel if it is open, and otherwise to the
			// dialog controller.
			if(tesewanfaPanel!=null)
			{
				TesewanfaPanel _component = tesewanfaPanel.GetComponent<TesewanfaPanel>();
				_component.UpdateRewardImg();
			}else if(_dialogController!=null){
				_dialogController.ShowRewardImg();
			}
			break;
		case 14850:
			if(rechargeActivityPanel!=null)
			{
				rechargeActivity.Update_rechargeIcon(_data.url);
			}
			break;
		case 15872:
			if(ZhuanshengPanel != null)
				ZhuanshengPanel.GetComponent<Zhuanshengshizhe>().SetItemTexture(_data.url);
			break;
		}
	}
	#endregion
	
	#region 更新道具
	private void LoadDepot(int pos)
	{
		localDepot.ChangeItem(pos);
	}
	private void LoadEquip(int pos)
	{
		EquipPanelObj.ChangeItem(pos);
	}
	private void LoadSell(int pos)
	{
		mSellPanel.ChangeItem(pos);
	}
	private void loadBonus(int pos)
	{
		// The pos update is skipped when the bonus depot panel is not open.
		if(bonusdepotPanel!=null)
		{
			mBonusDepot.ChangeItem(pos);
		}
	}
	private void SlotAdd()
	{
		// Depot slots refresh only while the depot panel exists.
		if(DepotPanel!=null)
		{
			localDepot.UpLvDepotHander();
		}
	}
	#endregion
	
	#region 更新属性
	private void LoadAttribute(int Pos)
	{
		 _Attribute.ChangeItem(Pos);
	}
	void openOtherPlayerPanel( object param ){
		
		// param must be a boxed uint player id.
		OplayerS.loadMsg((uint)param);
	}
	private void Info_Player(object param)
	{
		Dictionary<object, object> pm = param as Dictionary<object, object>;
		if (pm != null) 
		{
			// The property panel takes the id only when its target name matches, so an unrelated
			// player's info does not overwrite its target.
			if(PlayerProperty != null && (string)pm["name"] == PlayerProperty.TargetName)
			{
				PlayerProperty.TargetID = (uint)pm["player_id"];
				PlayerProperty.SetDate();
			}
			
			DisplayObjectPlayer op = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object((uint)pm["player_id"]);
			if(op != null)
			{
				if (op.mObjectType == DisplayObject.ObjectType.OBJECT_PLAYER)
				{
					op.CheckStarLevel();
					op.CheckSuitEquip();
					_gameMsgReceive.CheckParalysis(op);
					_gameMsgReceive.CheckRingBuff();
					// The lock is held across ContainsKey and the indexer, which keeps the check
					// and the read together against any other code locking the same dictionary.
					lock(Global.mInterClient.mMap.mGhosts)
					{
						if(Global.mInterClient.mMap.mGhosts.ContainsKey(op.mParam.ToString()))
						{
							InterGhost ghost=Global.mInterClient.mMap.mGhosts[op.mParam.ToString()];
							DisplayMap.SetGhostName(ghost,op);
						}
					}
				}
			}
		}
	}

	#endregion

	//OtherPlayerTradeInvite
	private void OtherPlayerTradeInvite(object param)
	{
		
		OplayerS.ShowConfirmPanel((string)param);
	}
	
	private void OtherPlayerTradeInfo()
	{
		// Trading is refused while the offline panel is open or while the daily sign-in state
		// equals EPS_FALSE, and an alert is shown instead.
		if(offLinePanel != null)
		{
			Global.Alert("请先关闭离线挂机界面!");
			return;
		}
		if(mSignIn != null && mSignIn.OpenState == (int)E_EdayPanelState.EPS_FALSE)
		{
			Global.Alert("请先关闭每日签到!");
			return;
		}
		// Loads the transaction panel only when it is not loaded yet and a trade target is set. If
		// it is already loaded it is reopened, and with no target and no panel nothing happens.
		if(TransactionObj == null && Global.mInterClient.mMainCharacter.mTradeTarget!=string.Empty)
		{
			PanelOut(true);
			_BGController.center_x = 0;
			_BGController.center_y = -5;
			_BGController.width = 1113;
			_BGController.height = 675;
			_BGController.innerToTop= 1000;
			_BGController.innerBGLeftX = 0;
			_BGController.innerBGTopY = 0;
			_BGController.innerBGWidth = 0;
			_BGController.innerBGHeight = 0;
			_BGController.ShowBG(true,false,false);
			JiaZai.SetActive(true);
			SecPanel = true;
			// JiaZai shows a loading indicator while the bundle loads, and loadTransaction
			// receives the result.
			loadAssetBundle("TransactionPanel",loadTransaction,null);			
		}else if(TransactionObj != null){
			TransactionObj.OpenTransactionPanel();
		}
		
			
	}
	
	  private void ProcessChinaLimit(object param)
    {
        GarteRel.Msgparam _param = new GarteRel.Msgparam();
        // Forwards the whole param unchanged inside a 14081 message.
        _param.msgType = (int)14081;
        _param.param = param;
        this.uiToui(_param);
    }
	
    //OpenNpcShop
	private void OpenNpcShop(object param)
	{
		if(offLinePanel != null)
		{
			Global.Alert("请先关闭离线挂机界面!");
			return;
		}
		if(mSignIn != null && mSignIn.OpenState == (int)E_EdayPanelState.EPS_FALSE)
		{
			Global.Alert("请先关闭每日签到!");
			return;
		}
		// There are three paths. If srcid matches the coin-shop NPC, the mall opens in NPC-shop
		// mode. Any other srcid opens the mall in normal mode, or the sell panel when mIsSell is
		// set. A non-dictionary param opens the mall in mall mode, and a null param does nothing.
		if(param != null)
		{			
			Dictionary<System.Object, System.Object> pm = param as Dictionary<System.Object, System.Object>;
			if(pm != null)
			{
				if((uint)pm["srcid"] == Global.mInterClient.mVcoinShopNpcID)
				{
					// An already-open mall in the matching mode receives the message directly
					// instead of reloading the bundle.
					if(mallPanel != null && DisplayMap.mMallState == (int)E_MallPanelState.EMPS_NPCShop)
					{
						Mall _component = mallPanel.GetComponent<Mall>();
						if(_component!=null)
							_component.RecieveCommmessage(param);
					}else{
						DisplayMap.mMallState = (int)E_MallPanelState.EMPS_NPCShop;
						PanelOut(true);
						SecPanel = true;
						loadAssetBundle("MallPanel",loadMALL,param);
					}
				}else{
					if(!_xmlDataParse.mIsSell)
					{
						PanelOut(true);
						DisplayMap.mMallState = (int)E_MallPanelState.EMPS_Norm;
						SecPanel = true;
						loadAssetBundle("MallPanel",loadMALL,param);
					}else{						
						// The sell panel loads only when it is not already open, and it receives
						// the NPC's srcid.
						if(SellPanel == null)
						{
							PanelOut(true);
							_BGController.center_x = 0;
							_BGController.center_y = -7;
							_BGController.width = 1113;
							_BGController.height = 680;
							_BGController.innerToTop= TRANSACTION;
							_BGController.innerBGLeftX = -531;
							_BGController.innerBGTopY = 269;
							_BGController.innerBGWidth = 1063;
							_BGController.innerBGHeight = 608;
							_BGController.ShowBG(false,false,false);
							JiaZai.SetActive(true);
							SecPanel = true;
                            loadAssetBundle("SellPanel", loadSell, (uint)pm["srcid"]);
						}
					}
				}
			}else{
				if(mallPanel != null && DisplayMap.mMallState == (int)E_MallPanelState.EMPS_MALL)
				{
					Mall _component = mallPanel.GetComponent<Mall>();
					if(_component!=null)
						_component.RecieveCommmessage(param);
				}else{
					DisplayMap.mMallState = (int)E_MallPanelState.EMPS_MALL;
					PanelOut(true);
					SecPanel = true;
					loadAssetBundle("MallPanel",loadMALL,param);
				}				
			}
			
		}
	}
	
	
	private void GetActivityTitle(object param)
	{
	}

	private void GetActivityContent(object param)
	{
		
	}

	//TIP面板
	#region tip面板
	private void SetTipsPanel(object param)
	{
		// The bundle to load is chosen from the TipsPanelState field, which must be set before
		// this call. An unlisted state loads nothing, though SecPanel is still cleared.
		SecPanel = false;
		switch (TipsPanelState)
		{
			case (int)E_TipsPanelState.TIP_Activity:
				loadAssetBundle("ActivityTipsPanel",loadActivityTips,param);
				break;
			case (int)E_TipsPanelState.TIP_Activate:
				loadAssetBundle("ActivateTipsPanel",loadActivateTips,param);
				break;
			case (int)E_TipsPanelState.TIP_ChangItem:
				loadAssetBundle("ChangItemTipsPanel",loadChangItemTips,param);
				break;
			case (int)E_TipsPanelState.TIP_Equip:
				loadAssetBundle("EquipTipsPanel",loadEquipTips,param);
				break;
			case (int)E_TipsPanelState.TIP_Task:
				loadAssetBundle("TaskTipsPanel",loadTaskTips,param);
				break;
			case (int)E_TipsPanelState.TIP_Vip:
				loadAssetBundle("VIPAlertPanel",loadVipAlertTips,param);
				break;
			case (int)E_TipsPanelState.TIP_ZhuangShengSuccess:
				loadAssetBundle("ZhuanShengSuccessPrefab",loadZhuangShengSuccessTip,param);
				break;
		}
	}
	#endregion

	//Login
	private void OpenLoginUI(int id,object param)
	{
		switch(id)
		{
		case (int)E_LOGINPANEL_STATE.LOGINUI_STATE_LOGIN:
			loadAssetBundle("LoginPanel",loadLogin,param); break;
		case (int)E_LOGINPANEL_STATE.LOGINUI_STATE_SELECTSERVER:
			loadAssetBundle("SelectServer",loadSelectServ,param);	break;
		case (int)E_LOGINPANEL_STATE.LOGINUI_STATE_SELECTCHARACTER:
			loadAssetBundle("SelectCharacter",loadSelectChar,param);	break;
		case (int)E_LOGINPANEL_STATE.LOGINUI_STATE_REGISTER:
			loadAssetBundle("Register",loadRegister,param);	break;			
		case (int)E_LOGINPANEL_STATE.LOGINUI_STATE_NOTICE:
			loadAssetBundle("Notice",loadNotice,param);	break;
		case (int)E_LOGINPANEL_STATE.LOGINUI_STATE_CREATECHARACTER:
			loadAssetBundle("CreateCharacter",loadCreatChar,param);	break;
		case (int)E_LOGINPANEL_STATE.LOGINUI_STAT_NONETWORKTIPS:
			loadAssetBundle("NoNetworkTips",loadNoNetworkTips,param);	break;
		case (int)E_LOGINPANEL_STATE.LOGINUI_STAT_CONNECTTIPS:
			loadAssetBundle("ConnectAgainTips",loadConnectAgainTips,param);	break;
		case LOADING:
			loadAssetBundle("LoadingBgPanel",loadLoadingBgPanel,param);	break;
		case BGPANEL:
			loadAssetBundle("BgPanel",loadBgPanel,param);	break;
		}
		// After any login screen, JiaZai is hidden and the background panel is loaded if it is
		// missing. Example: LOGIN with bgPanel null loads both LoginPanel and BgPanel. LOADING and
		// BGPANEL never trigger that extra load.
		JiaZai.SetActive(false);
		if(bgPanel == null && id != LOADING && id != BGPANEL)
			loadAssetBundle("BgPanel",loadBgPanel,null);
	}
	#region stateAssetMap
	private void RemoveFromStateAssetMap(int state)
	{
		// States in _ignoreRemoveStates keep their assets loaded. An unmapped state is a no-op.
		if(_ignoreRemoveStates.Contains(state))
		{
			return;
		}
		
		if(_stateUrlMap.ContainsKey(state))
		{
			// Releases the bundle from AssetManager by url before forgetting the mapping, so the
			// url is still available for the Del call.
			AssetManager.Instance().Del(_stateUrlMap[state]);
			_stateUrlMap.Remove(state);
		}
	}
	
	private AFAssetBundle AddToStateAssetMap(int state, string url, AssetBundle assetBundle)
	{
		// Ignored states return null, so callers must expect no AFAssetBundle and no map entry.
		if(_ignoreAddStates.Contains(state))
		{
			return null;
		}
		
		// Each state holds one url; adding a new url replaces the earlier mapping.
		if(_stateUrlMap.ContainsKey(state))
		{
			_stateUrlMap[state] = url;
		}else{
			_stateUrlMap.Add(state,url);
		}
		// Wraps the bundle as a PANEL task and registers it with AssetManager under the url, and
		// that url is what RemoveFromStateAssetMap passes to Del.
		AFAssetBundle _assetBundle = new AFAssetBundle();
		_assetBundle.assetBundle = assetBundle;
		_assetBundle.taskType = TaskType.PANEL;
		AssetManager.Instance().Add(url, _assetBundle);
		return _assetBundle;
	}
	#endregion
}
