/*
 * Each method here builds one UI panel from a prefab and an untyped param, and most follow one
 * pattern. The method instantiates the prefab only when UIPanelState equals that panel's state
 * value, the panel's open flag is set and the field that holds the panel is still null, so each
 * panel has at most one instance. The new object is parented under BGController, _BGController,
 * Windows, littleMap or mSettingTran, given unit scale and a fixed local position, JiaZai is
 * hidden, and the panel's controller is linked back to this receiver and to shared objects such as
 * Rotary, OplayerS and itemTipPanel. What param must hold depends on the method (string, uint,
 * int, bool, dictionary or Msgparam). The FB, PK and ZYZ counters instead reuse an open instance
 * and refresh its data on every call, and the three settings sub-panels rely on loadSET having
 * stored mSettingTran first.
 */
using System.Collections.Generic;
using UnityEngine;
using InterMsg;

public partial class UIMsgReceive : MonoBehaviour
{
       private void loadSHOUCHONG(Object prefab, object param)
        {
            // All three conditions must hold at the moment this runs. If UIPanelState has moved to
            // another panel, the call does nothing and nothing is created. If shouchongPanel is
            // already set, a repeated call does not make a second copy.
            if (UIPanelState == SHOUCHONG && shouchongFlag && shouchongPanel == null)
            {
                shouchongPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                // Assigning transform.parent keeps the object's world transform, so scale and
                // local position are reset after parenting. This is what puts the panel at the
                // parent's origin at unit scale, and every method below uses the same order.
                shouchongPanel.transform.parent = BGController.transform;
                shouchongPanel.transform.localScale = Vector3.one;
                shouchongPanel.transform.localPosition = new Vector3(0, 0, 0);
                JiaZai.SetActive(false);
                // Records QUITSHOUCHONGPANEL in _GamePanelOut.OutTarget. The SVIP and CHAOZHI
                // loaders set their own values the same way.
                _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITSHOUCHONGPANEL;
                // Gives the ShouChong controller a back-reference to this receiver.
                shouchongPanel.GetComponent<ShouChong>()._UIMsgReceive = this;
                // The server request is sent only after the panel and its back-reference exist,
                // with the fixed arguments shown.
                Global.mInterClient.IconTalk("sclb", "", "100");
            }
        }

        /// <summary>
        /// Unlike its neighbours, the SVIP panel gets no back-reference and sends no server
        /// request. Its controller only receives itemTipPanel as ShowDesPanel.
        /// </summary>
        private void loadSVIP(Object prefab, object param)
        {
            if (UIPanelState == SVIP && svipFlag && svipPanel == null)
            {
                svipPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                svipPanel.transform.parent = BGController.transform;
                svipPanel.transform.localScale = Vector3.one;
                svipPanel.transform.localPosition = new Vector3(0, 0, 0);
                JiaZai.SetActive(false);
                _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITSVIP;
                // itemTipPanel is shared, so every panel given it points at the same object.
                svipPanel.GetComponent<SVIP>().ShowDesPanel = itemTipPanel;
            }
        }

        private void loadCHAOZHI(Object prefab, object param)
        {
            if (UIPanelState == CHAOZHI && chaozhiFlag && chaozhiPanel == null)
            {
                chaozhiPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                chaozhiPanel.transform.parent = BGController.transform;
                chaozhiPanel.transform.localScale = Vector3.one;
                chaozhiPanel.transform.localPosition = new Vector3(0, 0, 0);
                JiaZai.SetActive(false);
                _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITCHAOZHIPANEL;
                // Same wiring as loadSHOUCHONG, with a different exit target and a different fixed
                // IconTalk request.
                chaozhiPanel.GetComponent<ChaoZhiHaoLi>()._UIMsgReceive = this;
                Global.mInterClient.IconTalk("czhl", "", "100");
            }
        }
        
        private void loadBONUSDEPOT(Object prefab, object param)
        {
            // The flag checked here is named bonusdepotopenFlag, which differs from the naming of
            // the other flags.
            if (UIPanelState == BONUSDEPOT && bonusdepotopenFlag && bonusdepotPanel == null)
            {
                bonusdepotPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                bonusdepotPanel.transform.parent = BGController.transform;
                bonusdepotPanel.transform.localScale = Vector3.one;
                bonusdepotPanel.transform.localPosition = new Vector3(0, 0, 0);
                JiaZai.SetActive(false);
                // The Equip component is used by four panels: the bonus depot here, plus equip,
                // sell and depot. They differ only in mMode and in the field that keeps the
                // reference, which here is mBonusDepot.
                mBonusDepot = bonusdepotPanel.GetComponent<Equip>();
                mBonusDepot._UIMsgReceive = this;
                mBonusDepot._RotaryContrillers = Rotary;
                mBonusDepot._OtherPlayerStatus = OplayerS;
                mBonusDepot.mMode = Equip.EquipMode.TreasureHuntDeport;
            }
        }
        private void loadROLE(Object prefab, object param)
        {
            // The state is compared with the literal 1 rather than a named constant. If panel
            // states are ever renumbered, this check and the literal checks in the friend, team,
            // equip, skill, smelter, spirit, rank and mall loaders must be updated by hand.
            if (UIPanelState == 1 && AttributeopenFlag && attributePanel == null)
            {
                attributePanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                attributePanel.transform.parent = BGController.transform;
                attributePanel.transform.localScale = Vector3.one;
                attributePanel.transform.localPosition = Vector3.zero;
                JiaZai.SetActive(false);
                // Keeps the Attribute controller in _Attribute and points it back at this
                // receiver.
                _Attribute = attributePanel.GetComponent<Attribute>();
                _Attribute._UiMsgReceive = this;
            }
        }

        private void loadEQUIP(Object prefab, object param)
        {
            if (UIPanelState == 4 && EquipopenFlag && equipPanel == null)
            {
                equipPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                equipPanel.transform.parent = BGController.transform;
                equipPanel.transform.localScale = Vector3.one;
                equipPanel.transform.localPosition = Vector3.zero;
                JiaZai.SetActive(false);
                // The same Equip component in Equip mode, kept in EquipPanelObj.
                EquipPanelObj = equipPanel.GetComponent<Equip>();
                EquipPanelObj._UIMsgReceive = this;
                EquipPanelObj._RotaryContrillers = Rotary;
                EquipPanelObj._OtherPlayerStatus = OplayerS;
                EquipPanelObj.mMode = Equip.EquipMode.Equip;
                // param is optional here. Only the exact string "1" turns on showPutToDepot. For
                // example, "1" sets it to true, while null, "0" or any other string leaves its
                // default. A non-string, non-null param makes the cast throw InvalidCastException.
                if (param != null)
                {
                    string ss = (string)param;
                    if (ss == "1")
                    {
                        EquipPanelObj.showPutToDepot = true;
                    }
                }
            }
        }

        private void loadActivate(Object prefab, object param)
        {
            if (UIPanelState == ACTIVITY && ActivityFlag && ActivityPanel == null)
            {
                ActivityPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                ActivityPanel.transform.parent = BGController.transform;
                ActivityPanel.transform.localScale = Vector3.one;
                ActivityPanel.transform.localPosition = Vector3.zero;
                JiaZai.SetActive(false);
                // Keeps the ActivityController in _activityController and links it back to this
                // receiver.
                _activityController = ActivityPanel.GetComponent<ActivityController>();
                _activityController._UiMsgReceive = this;
            }
        }

        private void loadSell(Object prefab, object param)
        {
            if (UIPanelState == SELL && SellFlag && SellPanel == null)
            {
                SellPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                SellPanel.transform.parent = BGController.transform;
                SellPanel.transform.localScale = Vector3.one;
                SellPanel.transform.localPosition = Vector3.zero;
                JiaZai.SetActive(false);
                // Sell mode of Equip, kept in mSellPanel.
                mSellPanel = SellPanel.GetComponent<Equip>();
                mSellPanel._UIMsgReceive = this;
                mSellPanel._RotaryContrillers = Rotary;
                mSellPanel._OtherPlayerStatus = OplayerS;
                mSellPanel.mMode = Equip.EquipMode.Sell;
                // Unboxing requires param to be a boxed uint. A boxed int throws
                // InvalidCastException and null throws NullReferenceException, so callers must
                // pass the NPC id as uint.
                mSellPanel.NpcID = (uint)param;
            }
        }

        private void loadLivenessPanel(Object prefab, object param)
        {
            // The liveness panel is placed and JiaZai is hidden, but no controller is looked up or
            // wired.
            if (UIPanelState == LIVENESS && LivenessFlag && livenessPanel == null)
            {

                livenessPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                livenessPanel.transform.parent = BGController.transform;
                livenessPanel.transform.localScale = Vector3.one;
                livenessPanel.transform.localPosition = Vector3.zero;
                JiaZai.SetActive(false);
            }
        }

        private void loadTransferPanel(Object prefab, object param)
        {
            if (UIPanelState == TRANSFER && transferFlag && transferPanel == null)
            {
                transferPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                // The transfer panel goes under Windows rather than BGController. It is enlarged
                // to 1.3 on every axis and pushed to z -50.
                transferPanel.transform.parent = Windows.transform;
                transferPanel.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                transferPanel.transform.localPosition = new Vector3(0, 0, -50);
                JiaZai.SetActive(false);
                // param must be a boxed int. It is written into the static
                // DisplayMap.mTransferState after the panel exists.
                DisplayMap.mTransferState = (int)param;
            }
        }

        private void loadDEPOT(Object prefab, object param)
        {
            if (UIPanelState == DEPOT && DepotopenFlag && DepotPanel == null)
            {
                DepotPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                DepotPanel.transform.parent = BGController.transform;
                DepotPanel.transform.localScale = Vector3.one;
                DepotPanel.transform.localPosition = Vector3.zero;
                JiaZai.SetActive(false);
                // Depot mode of Equip, kept in localDepot with the same Rotary and OplayerS links
                // as the equip panel.
                localDepot = DepotPanel.GetComponent<Equip>();
                localDepot._UIMsgReceive = this;
                localDepot._RotaryContrillers = Rotary;
                localDepot._OtherPlayerStatus = OplayerS;
                localDepot.mMode = Equip.EquipMode.Depot;
            }
        }
        
        private void loadWING(Object prefab, object param)
        {
            if (UIPanelState == WING && mWingFlag && wingPanel == null)
            {
                wingPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                wingPanel.transform.parent = BGController.transform;
                wingPanel.transform.localScale = Vector3.one;
                // The wing panel sits at z -10 instead of the zero depth most BGController panels
                // use.
                wingPanel.transform.localPosition = new Vector3(0, 0, -10);
                JiaZai.SetActive(false);
                WingPanelObj = wingPanel.GetComponent<Wing>();
                // Only itemTipPanel is passed on, and the wing controller gets no back-reference.
                WingPanelObj.itemTipPanel = itemTipPanel;
            }
        }

        private void loadTransaction(Object prefab, object param)
        {
            // This loader also checks TransactionObj, so a leftover controller reference blocks a
            // new panel even when TransactionPanel is null.
            if (UIPanelState == TRANSACTION && TransactionFlag && TransactionObj == null && TransactionPanel == null)
            {
                TransactionPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                TransactionPanel.transform.parent = BGController.transform;
                TransactionPanel.transform.localScale = Vector3.one;
                TransactionPanel.transform.localPosition = new Vector3(0, 0, -10);
                JiaZai.SetActive(false);
                TransactionObj = TransactionPanel.GetComponent<Transaction>();
                TransactionObj._UIMsgReceive = this;
                // The back-reference is assigned before OpenTransactionPanel is called.
                TransactionObj.OpenTransactionPanel();
            }
        }

        private void loadPlayerProperty(Object prefab, object param)
        {
            // As with the transaction loader, both the controller field and the panel field must
            // be null.
            if (UIPanelState == PLATERPROPERTY && PlayerPropertyFlag && PlayerProperty == null && 
                PlayerPropertyPanel == null)
            {
                PlayerPropertyPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                PlayerPropertyPanel.transform.parent = BGController.transform;
                PlayerPropertyPanel.transform.localScale = Vector3.one;
                PlayerPropertyPanel.transform.localPosition = new Vector3(5, 0, -10);
                JiaZai.SetActive(false);
                PlayerProperty = PlayerPropertyPanel.GetComponent<OtherPlayerProperty>();
                PlayerProperty._UiMsgReceive = this;
                PlayerProperty.itemTipPanel = itemTipPanel;
                // param must be a GarteRel.Msgparam. Its msgDirection decides how the target is
                // found. With 0, its param is a uint id of a player on the map. With 1, its param
                // is a player name string. Any other value opens the panel with no target filled
                // in.
                GarteRel.Msgparam mp = (GarteRel.Msgparam)param;
                if (mp.msgDirection == 0)
                {

                    // The id is looked up in DisplayMap.mLayerMid and cast to DisplayObjectPlayer.
                    // The id must resolve to a player object there, or reading target.mParam
                    // fails.
                    uint temp = (uint)mp.param;
                    DisplayObjectPlayer target = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(temp);
                    PlayerProperty.TargetID = target.mParam;
                    PlayerProperty.TargetName = (string)target.mName;
                    PlayerProperty.Label_Name.text = (string)target.mName;
                    // SetDate runs only in the map-lookup branch, after the id and name are copied
                    // onto the controller.
                    PlayerProperty.SetDate();
                }
                else if (mp.msgDirection == 1)
                {
                    // With only a name available, the name is set locally and InfoPlayer asks the
                    // server for that player's data. SetDate is not called in this branch.
                    string name = (string)mp.param;
                    Global.mInterClient.InfoPlayer(name);
                    PlayerProperty.TargetName = name;
                    PlayerProperty.Label_Name.text = name;
                }
            }
        }

        private void loadFBCOUNT(Object prefab, object param)
        {
            // No UIPanelState check and no open sound. The timer can appear whatever the current
            // panel is.
            if (fbcountopenFlag)
            {
                // The panel is created once under littleMap at (-187, -162, 0). Later calls skip
                // creation and only refresh it.
                if (fbcounttimePanel == null)
                {
                    fbcounttimePanel = (GameObject)Instantiate(prefab);
                    fbcounttimePanel.transform.parent = littleMap.gameObject.transform;
                    fbcounttimePanel.transform.localScale = Vector3.one;
                    fbcounttimePanel.transform.localPosition = new Vector3(-187, -162, 0);
                }
                FBCOUNTTIME mController = fbcounttimePanel.GetComponent<FBCOUNTTIME>();
                // Whether the panel is new or reused, param is forwarded to setData on every call.
                mController.setData(param);
             
            }
        }
        private void loadPKCOUNT(Object prefab, object param)
        {
            if (pkcountopenFlag)
            {
                if (pkcounttimePanel == null)
                {
                    pkcounttimePanel = (GameObject)Instantiate(prefab);
                    pkcounttimePanel.transform.parent = Windows.transform;
                    pkcounttimePanel.transform.localScale = Vector3.one;
                    // X is derived from the left anchor at creation time. For example, a
                    // leftAnchor local x of -400 places the panel at x -500, z -280. Later anchor
                    // moves do not reposition an existing panel.
                    pkcounttimePanel.transform.localPosition = new Vector3(leftAnchor.transform.localPosition.x - 100, 0, -280);
                }
                PKCOUNTTIME mController = pkcounttimePanel.GetComponent<PKCOUNTTIME>();
                mController.rightAnchor = rightAnchor;
                // param is ignored. setData always receives 6, and rightAnchor is reassigned on
                // every call.
                mController.setData(6);
            }
        }
        private void loadZYZ(Object prefab, object param)
        {
            if (zyzopenFlag)
            {
                if (zyzPanel == null)
                {
                    zyzPanel = (GameObject)Instantiate(prefab);
                    zyzPanel.transform.parent = Windows.transform;
                    zyzPanel.transform.localScale = Vector3.one;
                    // Y is taken from the top anchor when the panel is created. For example, a
                    // TopAnchor local y of 300 gives y 202.
                    zyzPanel.transform.localPosition = new Vector3(20, TopAnchor.transform.localPosition.y - 98, -40);
                }
                ZYZ mController = zyzPanel.GetComponent<ZYZ>();
                // The data comes from Global.mInterClient.mBlackBoardMsg rather than from param,
                // and it is re-read on every call.
                mController.setData(Global.mInterClient.mBlackBoardMsg);

            }
        }

        private void loadFRIEND(Object prefab, object param)
        {
            if (UIPanelState == 2 && FriendsopenFlag && friendsPanel == null)
            {
                friendsPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                friendsPanel.transform.parent = BGController.transform;
                friendsPanel.transform.localScale = Vector3.one;
                friendsPanel.transform.localPosition = new Vector3(0, 0, 0);
                JiaZai.SetActive(false);
                // FriendFresh is sent to the server before the controller's setInitData runs.
                Global.mInterClient.FriendFresh();
                Friends mFriendsPanelCtrl = friendsPanel.GetComponent<Friends>();
                mFriendsPanelCtrl.setInitData();
            }
        }
        private void loadEMAIL(Object prefab, object param)
        {
            // Only EmailFlag and the null field are checked, not UIPanelState. The panel is placed
            // 317 units up from the BGController origin.
            if (EmailFlag && EmailFlag && emailPanel == null)
            {

                emailPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                emailPanel.transform.parent = BGController.transform;
                emailPanel.transform.localScale = Vector3.one;
                emailPanel.transform.localPosition = new Vector3(0, 317, 0);
                JiaZai.SetActive(false);
            }
        }

        private void loadGUILD(Object prefab, object param)
        {
             if (UIPanelState == GUILD && GuildopenFlag && guildPanel == null)
             {
                 guildPanel = (GameObject)Instantiate(prefab);
                 Global.UIOpenSound();
                 guildPanel.transform.parent = BGController.transform;
                 guildPanel.transform.localScale = Vector3.one;
                 guildPanel.transform.localPosition = new Vector3(0, 0, 0);
                 JiaZai.SetActive(false);
                 // Only a guild name different from string.Empty triggers MyGuild_Click. An empty
                 // name leaves the panel in its default view, while a null name also passes this
                 // test.
                 if (Global.mInterClient.mMainCharacter.mGuildName != string.Empty)
                 {
                Guild mGuild = guildPanel.GetComponent<Guild>();
                mGuild.MyGuild_Click();
                 }
             }
        }

        private void loadRANK(Object prefab, object param)
         {
             if (UIPanelState == 8 && RankopenFlag && rankingPanel == null)
             {

                 rankingPanel = (GameObject)Instantiate(prefab);
                 Global.UIOpenSound();
                 rankingPanel.transform.parent = BGController.transform;
                 rankingPanel.transform.localScale = Vector3.one;
                 rankingPanel.transform.localPosition = new Vector3(0, 0, 0);
                 JiaZai.SetActive(false);
                 // Once the ranking panel exists, it requests the PK rank chart with argument 0.
                 Global.mInterClient.GetChartInfo(GameType.GAMETYPE_CHART_PK_RANK, 0);

             }
        }

        private void loadVIP(Object prefab, object param)
        {
            if (UIPanelState == VIP && vipopenFlag && VIPPanel == null)
            {
                VIPPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                VIPPanel.transform.parent = BGController.transform;
                VIPPanel.transform.localScale = Vector3.one;
                VIPPanel.transform.localPosition = new Vector3(0, 0, 0);
                JiaZai.SetActive(false);
                // param may be null. Only a boxed true sets ContinueTask, while null or false
                // leave it unchanged. A non-bool, non-null value throws on unboxing.
                if (param != null && (bool)param == true)
                {
                    VIPPanel.GetComponent<VIP>().ContinueTask = true;
                }
                // The VIP info request passes the main character's current mVip.
                Global.mInterClient.GetVipinfo(Global.mInterClient.mMainCharacter.mVip);
            }
        }

        private void loadBMP(Object prefab, object param)
         {
             // This loader is keyed on the CHONGZHI state, although its fields and flag use the
             // BMP name.
             if (UIPanelState == CHONGZHI && bmpopenFlag && BMPPanel == null)
             {
                 BMPPanel = (GameObject)Instantiate(prefab);
                 Global.UIOpenSound();
                 BMPPanel.transform.parent = BGController.transform;
                 BMPPanel.transform.localScale = Vector3.one;
                 BMPPanel.transform.localPosition = new Vector3(0, 0, 0);
                 JiaZai.SetActive(false);
                 ChongZhi mChongZhi = BMPPanel.GetComponent<ChongZhi>();
                 mChongZhi._UIMsgReceive = this;
                 // The controller's Loading object is switched on before the two requests are
                 // sent.
                 mChongZhi.Loading.SetActive(true);
                 // Two IconTalk requests go out in sequence with the same first two arguments,
                 // "101" first and then "102".
                 Global.mInterClient.IconTalk("jfdh", "", "101");
                 Global.mInterClient.IconTalk("jfdh", "", "102");
             }
        }


        private void loadSET(Object prefab, object param)
        {
            if (UIPanelState == SET && SetopenFlag && settingPanel == null)
            {

                settingPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                // The settings panel is parented to _BGController, the same field the skill loader
                // uses, and not BGController.
                settingPanel.transform.parent = _BGController.transform;
                settingPanel.transform.localScale = Vector3.one;
                settingPanel.transform.localPosition = new Vector3(0, 0, 0);
                JiaZai.SetActive(false);
                // mSettingTran is kept so that the UI, effect and music sub-panels can be parented
                // under this panel.
                mSettingTran = settingPanel.transform;
                SettingPanelController mSettingPanelControll = settingPanel.GetComponent<SettingPanelController>();
                // Click_UI is called straight after creation.
                mSettingPanelControll.Click_UI();
            }
        }

        private void loadUISettingPanel(Object prefab, object param)
        {
            // The sub-panels check UIPanelState == SET and their own field, but no open flag and
            // no sound. Within this file only loadSET assigns mSettingTran, so these should run
            // after it. With a null mSettingTran the sub-panel ends up at the scene root.
            if (UIPanelState == SET && uiSettingPanel == null)
            {
                uiSettingPanel = (GameObject)Instantiate(prefab);
                uiSettingPanel.transform.parent = mSettingTran;
                uiSettingPanel.transform.localScale = Vector3.one;
                uiSettingPanel.transform.localPosition = Vector3.zero;
                JiaZai.SetActive(false);
            }
        }

        private void loadEffectSettingPanel(Object prefab, object param)
        {
            // Same pattern as the UI sub-panel, with the effect panel kept in effectSettingPanel.
            if (UIPanelState == SET && effectSettingPanel == null)
            {

                effectSettingPanel = (GameObject)Instantiate(prefab);
                effectSettingPanel.transform.parent = mSettingTran;
                effectSettingPanel.transform.localScale = Vector3.one;
                effectSettingPanel.transform.localPosition = Vector3.zero;
                JiaZai.SetActive(false);
            }
        }

        private void loadMusicSettingPanel(Object prefab, object param)
        {
            // Same pattern again for the music sub-panel.
            if (UIPanelState == SET && musicSettingPanel == null)
            {
                musicSettingPanel = (GameObject)Instantiate(prefab);
                musicSettingPanel.transform.parent = mSettingTran;
                musicSettingPanel.transform.localScale = Vector3.one;
                musicSettingPanel.transform.localPosition = Vector3.zero;
                JiaZai.SetActive(false);
            }
        }

        private void loadSKILL(Object prefab, object param)
        {
            // Literal state 5. Like the settings panel, it is parented to _BGController.
            if (UIPanelState == 5 && SkillopenFlag && skillPanel == null)
            {
                skillPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                skillPanel.transform.parent = _BGController.transform;
                skillPanel.transform.localScale = Vector3.one;
                skillPanel.transform.localPosition = Vector3.zero;
                JiaZai.SetActive(false);
                // Keeps the Skill controller in SkillPanelObj with a back-reference to this
                // receiver.
                SkillPanelObj = skillPanel.GetComponent<Skill>();
                SkillPanelObj._UIMsgReceive = this;
            }
        }
        private void loadSPIRIT(Object prefab, object param)
        {
            if (UIPanelState == 7 && SpiritopenFlag && spiritPanel == null)
            {
                spiritPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                spiritPanel.transform.parent = BGController.transform;
                spiritPanel.transform.localScale = Vector3.one;
                spiritPanel.transform.localPosition = Vector3.zero;
                JiaZai.SetActive(false);
                // The Spirit controller is stored but not linked back. The panel's data request
                // goes out through IconTalk.
                spiritPanelObj = spiritPanel.GetComponent<Spirit>();
                Global.mInterClient.IconTalk("ys", "", "100");
            }
        }

        private void loadTEAM(Object prefab, object param)
        {
            if (UIPanelState == 3 && TeamopenFlag && teamPanel == null)
            {
                teamPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                teamPanel.transform.parent = BGController.transform;
                teamPanel.transform.localScale = Vector3.one;
                teamPanel.transform.localPosition = Vector3.zero;
                JiaZai.SetActive(false);
                Team mTeamPanelCtrl = teamPanel.GetComponent<Team>();
                // The team controller fills its info data before its status data.
                mTeamPanelCtrl.setInfoData();
                mTeamPanelCtrl.setStaData();
            }
        }

        private void loadTEAMINVITE(Object prefab, object param)
        {
            // The invite popup ignores UIPanelState and plays no sound. It sits under Windows at z
            // -250, and param goes to setData unchanged.
            if (TeamInviteopenFlag && teaminvitePanel == null)
            {
                teaminvitePanel = (GameObject)Instantiate(prefab);
                teaminvitePanel.transform.parent = Windows.transform;
                teaminvitePanel.transform.localScale = Vector3.one;
                teaminvitePanel.transform.localPosition = new Vector3(0, 0, -250);
                JiaZai.SetActive(false);
                TeamInvite minvite = teaminvitePanel.GetComponent<TeamInvite>();
                minvite.setData(param);
            }
        }

        private void loadTEAMREQ(Object prefab, object param)
        {
            // Same layout as the invite popup. A second request that arrives while teamreqPanel is
            // set is dropped.
            if (TeamReqopenFlag && teamreqPanel == null)
            {
                teamreqPanel = (GameObject)Instantiate(prefab);
                teamreqPanel.transform.parent = Windows.transform;
                teamreqPanel.transform.localScale = Vector3.one;
                teamreqPanel.transform.localPosition = new Vector3(0, 0, -250);
                JiaZai.SetActive(false);
                TeamReq mreq = teamreqPanel.GetComponent<TeamReq>();
                mreq.setData(param);
            }
        }

        private void loadTOAST(Object prefab, object param)
        {
            if (UIPanelState == TOAST && ToastopenFlag && toastPanel == null)
            {
                toastPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                toastPanel.transform.parent = BGController.transform;
                toastPanel.transform.localScale = Vector3.one;
                toastPanel.transform.localPosition = new Vector3(0, 0, -120);
                JiaZai.SetActive(false);
                // param must be a Dictionary<object, object> holding "msg" as a string and "srcid"
                // as a boxed uint. A missing key throws KeyNotFoundException, and a wrongly typed
                // value throws InvalidCastException.
                Dictionary<object, object> mTemp = (Dictionary<object, object>)param;
                Toast mToastController = toastPanel.GetComponent<Toast>();
                mToastController.setData((string)mTemp["msg"], (uint)mTemp["srcid"]);
            }
        }

        private void loadMALL(Object prefab, object param)
        {
            // The mall goes under Windows at z -100 and does not hide JiaZai.
            if (UIPanelState == 9 && MallopenFlag && mallPanel == null)
            {
                mallPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                mallPanel.transform.parent = Windows.transform;
                mallPanel.transform.localScale = Vector3.one;
                mallPanel.transform.localPosition = new Vector3(0, 0, -100);
                Mall mMallController = mallPanel.GetComponent<Mall>();
                // The receiver is handed over and the mall is opened before param is delivered
                // through RecieveCommmessage.
                mMallController.SetUIMsgRec(this);
                mMallController.OpenMall();
                mMallController.RecieveCommmessage(param);
            }
        }
        private void loadSmelter(Object prefab, object param)
        {
            if (UIPanelState == 6 && SmelteropenFlag && smelterPanel == null)
            {
                smelterPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                smelterPanel.transform.parent = BGController.transform;
                smelterPanel.transform.localScale = Vector3.one;
                smelterPanel.transform.localPosition = new Vector3(0, 0, 0);
                Smelter mSmelterController = smelterPanel.GetComponent<Smelter>();
                // param must be a boxed int. It is cast and stored in AutoSJHC before JiaZai is
                // hidden.
                mSmelterController.AutoSJHC = (int)param;
                JiaZai.SetActive(false);
            }
        }
        private void loadSmelterTips(Object prefab, object param)
        {
            // The tips panel does not hide JiaZai.
            if (UIPanelState == SMELTERTIPS && SmelterTipsFlag && smelterTipsPanel == null)
            {
                smelterTipsPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                smelterTipsPanel.transform.parent = Windows.transform;
                smelterTipsPanel.transform.localScale = Vector3.one;
                smelterTipsPanel.transform.localPosition = new Vector3(0, 0, -150);

                // When there is a current map target, opening these tips stops its movement,
                // clears mIsCrossAuto and resets mAutoFightState to NormalAutoFight. With no
                // target, the panel just opens.
                if (DisplayMap.mTarget != null)
                {
                    DisplayMap.mTarget.StopMove();
                    DisplayMap.mIsCrossAuto = false;
                    DisplayMap.mAutoFightState = DisplayMap.FightState.NormalAutoFight;
                }

            }
        }
        private void loadActivityTips(Object prefab, object param)
        {
            // Only ActTipsopenFlag and the null field are checked. A second tip that arrives while
            // the panel exists is not added, because AddAcitivityTips runs only on creation.
            if (ActTipsopenFlag && activityTipsPanel == null)
            {
                activityTipsPanel = (GameObject)Instantiate(prefab);
                activityTipsPanel.transform.parent = Windows.transform;
                activityTipsPanel.transform.localScale = Vector3.one;
                activityTipsPanel.transform.localPosition = new Vector3(0, 270, -300);
                ActivityTips mActivityTipsCtrl = activityTipsPanel.GetComponent<ActivityTips>();
                // param must be a string or null, otherwise the cast throws.
                mActivityTipsCtrl.AddAcitivityTips((string)param);
            }
        }

        private void loadActivateTips(Object prefab, object param)
        {
            if (AcvaTipsopenFlag && activateTipsPanel == null)
            {
                activateTipsPanel = (GameObject)Instantiate(prefab);
                activateTipsPanel.transform.parent = Windows.transform;
                activateTipsPanel.transform.localScale = Vector3.one;
                // Placed right of centre at (200, 40.44, -130) under Windows, and param is passed
                // through untyped.
                activateTipsPanel.transform.localPosition = new Vector3(200, 40.44f, -130);
                ActivateTips mActivateTipsCtrl = activateTipsPanel.GetComponent<ActivateTips>();
                mActivateTipsCtrl.GetSkillActive(param);
            }
        }

        private void loadEquipTips(Object prefab, object param)
        {
            // No UIPanelState check. The tips sit under Windows at (0, -175, -140), and param goes
            // straight to ShowEquipTips.
            if (EquipTipsopenFlag && equipTipsPanel == null)
            {
                equipTipsPanel = (GameObject)Instantiate(prefab);
                equipTipsPanel.transform.parent = Windows.transform;
                equipTipsPanel.transform.localScale = Vector3.one;
                equipTipsPanel.transform.localPosition = new Vector3(0, -175, -140);
                EquipTips meqiup = equipTipsPanel.GetComponent<EquipTips>();
                meqiup.ShowEquipTips(param);
            }
        }
}
