/*
 * Drains, once per frame, a queue of GarteRel.Msgparam messages shared under lock(queue), and
 * routes each one by msgType to login and character-selection flow, VIP timing, chat, team, guild,
 * mail, smelting, mount, activity and reward panels. Each message is peeked while its handler runs
 * and dequeued afterwards in a finally block, so a throwing handler still consumes its message,
 * and the exception ends this frame's draining. Several handlers rewrite the current message's
 * msgType and param, or build fresh Msgparam objects, and pass them on through uiToui. Panel
 * handlers mostly act only when their panel field is non-null, so data for a closed panel is
 * discarded along with its message.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using InterMsg;
using System.Collections.Generic;
using System;
public partial class UIMsgReceive : MonoBehaviour {

    /// <summary>
    /// Unity calls this once per frame on the main thread while the component is enabled. All UI
    /// work below therefore runs on that thread, and the queue lock only guards the brief moments
    /// when the queue itself is read or changed.
    /// </summary>
    void Update () 
    {
        // Runs on every frame before the queue is examined, even when no message is waiting.
        UpdateVIPTime();

        // This first count is read under the lock and only decides whether the loop starts at all.
        // Inside the loop it is refreshed after each dequeue.
        int count = 0;
        lock (queue)
        {
            count = queue.Count;
        }
        // count is reloaded from queue.Count after every dequeue. Messages that arrive while
        // earlier ones are being handled are therefore processed in this same frame. The loop ends
        // only when the queue is seen empty or a handler throws.
        while (count > 0)
        {
            // Declared outside the lock so the peeked reference survives past it. The handlers run
            // without holding the queue lock, so other code that locks queue is not held up while
            // UI work runs.
            GarteRel.Msgparam msgPara = null;
            lock (queue)
            {
                // This break leaves the while loop, not a switch. It is reached when the queue is
                // empty despite a positive count, for example after the finally block found it
                // empty and left count unchanged. Exiting here also skips the try, so nothing is
                // dequeued for an entry that is not there.
                if (queue.Count == 0)
                    break;
                // Peek, not Dequeue: the message stays at the head while it is handled, and the
                // finally block removes it afterwards. Handlers that forward msgPara through
                // uiToui pass this same object, already edited in place.
                msgPara = (GarteRel.Msgparam)queue.Peek();
            }

            // The try has no catch. An exception from any handler still reaches the finally, which
            // removes the message, and then leaves Update. Later messages wait for the next frame,
            // and the failing message is not handled again.
            try
            {
            // A msgType with no case here matches nothing and is simply dequeued. Many cases unbox
            // or cast msgPara.param directly, so a param of the wrong type throws
            // InvalidCastException and the message is dropped through the finally block.
            switch (msgPara.msgType)
            {
                // When DisplayMap.mTarget is null, the reaction depends on
                // DisplayMap.mConnectState: only states 0 and 4 do anything, and 1, 2, 3, 5 or any
                // other value leave the message unhandled. With a target present and no
                // loadingPanel, the state becomes 5 and the reconnect tips are shown. With a
                // loadingPanel present, nothing happens.
                case 7:
                    if (DisplayMap.mTarget == null)
                    {
                        switch (DisplayMap.mConnectState)
                        {
                            case 0:
                                // In state 0 the message is forwarded only while no login panel
                                // exists. Its msgType is overwritten with 8192 and the unchanged
                                // param travels with it, reusing the object that still sits at the
                                // head of the queue.
                                if (loginPanel == null)
                                {
                                    msgPara.msgType = 8192;
                                    uiToui(msgPara);
                                }
                                break;
                            case 1:
                                break;
                            case 2:
                                break;
                            case 3:
                                break;
                            case 4:
                                // State 4 closes the character-creation panel first. It then
                                // forwards the same retyped 8192 message as state 0, without the
                                // login-panel check.
                                ClosePanelNormal(createCharacterPanel, CREATECHAR);
                                msgPara.msgType = 8192;
                                uiToui(msgPara);
                                break;
                            case 5:
                                break;
                            default:
                                break;
                        }                        
                    }
                    else if (loadingPanel == null)
                    {
                        //如果服务器离线，断线后重连此时大地图未出现
                        DisplayMap.mConnectState = 5;
                        // Case 3 with param 103 takes the same step, setting state 5 before
                        // calling ShowConnectAgainTips.
                        ShowConnectAgainTips();
                    } 
                    break;
                // param must be a boxed int for this unboxing. Only 0 starts
                // _LoginController.Connect; 1 and every other value are ignored.
                case 0:
                    switch ((int)msgPara.param)
                    {
                        case 0:                            
                            _LoginController.Connect();
                            break;
                        case 1:
                        default:
                            break;
                    }
                    break;
                // Result codes: 100 asks for the character list, 101 to 105 all share one network
                // tip, 106 shows the server-full tip, and anything else is dropped.
                case 1:
                    switch ((int)msgPara.param)
                    {
                        case 100:
                            _LoginController.ListCharacter();

                            break;
                        case 101:
                        case 102:
                        case 103:
                        case 104:
                        case 105:
                            // The message is reused as a tip request. For param 103, for example,
                            // it leaves as msgType 5120 with param "NetworkTips", so the int
                            // result code is replaced by the tip name before forwarding.
                            msgPara.msgType = 5120;
                            msgPara.param = "NetworkTips";
                            uiToui(msgPara);
                            break;
                        case 106:
                            msgPara.msgType = 5120;
                            msgPara.param = "ServerFullTips";
                            uiToui(msgPara);

                            break;
                        default:
                            break;
                    }
                    break;
                // mCheckNet is cleared before the noNetworkTipsPanel check. It is therefore reset
                // even when the rest of the case is skipped because that panel is open.
                case 2:
                    _LoginController.mCheckNet = false;
                    if (noNetworkTipsPanel != null)
                    {
                        // This break exits the msgType switch, not the loop. The message is still
                        // dequeued by the finally block.
                        break;
                    }
                    // The connection state and the reconnect counter are zeroed the same way as in
                    // case 3 with param 100, before either the auto-login or the manual path runs.
                    DisplayMap.mConnectState = 0;
                    mConnectAgainTime = 0;

                    // With auto-login set, StartGame runs and nothing else happens here. Otherwise
                    // the game receiver gets InitObjBegin, two fresh messages go out in order
                    // (8195, then 5122 with param set to null), and equipment is loaded last.
                    if (DisplayMap.mIsAutoLogin)
                    {
                        _LoginController.StartGame();
                    }
                    else
                    {
                        // Unity's SendMessage calls a method named InitObjBegin on the scripts of
                        // the receiving object. With the default options, a missing receiver
                        // method produces an error log.
                        Global.mGameReceive.SendMessage("InitObjBegin");
                        // New Msgparam objects are built here instead of reusing msgPara, so the
                        // message at the head of the queue keeps msgType 2 until it is dequeued.
                        GarteRel.Msgparam ms = new GarteRel.Msgparam();
                        ms.msgType = 8195;
                        uiToui(ms);
                        GarteRel.Msgparam msg = new GarteRel.Msgparam();
                        msg.msgType = 5122;
                        msg.param = null;
                        uiToui(msg);
                        mCoordinate.LoadEquipInside();
                    }
                    break;
                // Character deletion result: the select-character panel must exist. Param 100
                // reports success, and any other value, including unexpected codes, reports
                // failure.
                case 5:
                    SelectCharacter selCharacter = null;
                    if (selectCharacterPanel != null)
                    {
                        selCharacter = selectCharacterPanel.GetComponent <SelectCharacter>();
                    }
                    else
                        break;
                    switch ((int)msgPara.param)
                    {
                        case 100:
                            selCharacter.SuccessDelete();
                            break;
                        default:
                            selCharacter.FailedDelete();
                            break;
                    }
                    break;
                // Character creation result: 100 is success. Every other code is passed through to
                // FailCreate, so the creation panel receives the exact value; for example, 101
                // arrives as FailCreate(101).
                case 6:
                    CreateCharacter creCharacter = null;

                    if (createCharacterPanel != null)
                    {
                        creCharacter = createCharacterPanel.GetComponent<CreateCharacter>();
                    }
                    else
                        break;
                    switch ((int)msgPara.param)
                    {
                        case 100:
                            creCharacter.SuccessCreate();
                            break;
                        default:
                            creCharacter.FailCreate((int)msgPara.param);
                            break;
                    }
                    break;
                // BackToLogin(true) runs before the SessionClosed coroutine starts, and the
                // coroutine receives the original param.
                case 4608:
                    BackToLogin(true);
                    StartCoroutine(SessionClosed(msgPara.param));
                    break;
                // Login result: 100 enters the game, 103 switches to the reconnect-tips state, and
                // every other value returns to the login screen through BackToLogin(true).
                case 3:
                    switch ((int)msgPara.param)
                    {
                        // Each of the eight login-stage panels is closed through ClosePanel only
                        // when its field is non-null. These checks are independent of one another,
                        // so any combination of open panels is handled.
                        case 100:
                            Global.mInterClient.UpdateChinaLimit("", "", Global.isChild);
                            if (loginPanel != null)
                            {
                                ClosePanel(LOGINPANEL, true);
                            }
                            if (selectCharacterPanel != null)
                            {
                                ClosePanel(SELECTCHAR, true);
                            }
                            if (registerPanel != null)
                            {
                                ClosePanel(REGISTER, true);
                            }
                            if (selectServerPanel != null)
                            {
                                ClosePanel(SELECTSERV, true);
                            }
                            if (noticePanel != null)
                            {
                                ClosePanel(NOTICE, true);
                            }
                            if (createCharacterPanel != null)
                            {
                                ClosePanel(CREATECHAR, true);
                            }
                            if (connectAgainTipsPanel != null)
                            {
                                ClosePanel(CONNECTAGAINTIPS, true);
                            }
                            if (noNetworkTipsPanel != null)
                            {
                                ClosePanel(NONETWORKTIPS, true);
                            }

                            // The connection state and the reconnect counter are reset before
                            // InGame and the left-top controller start.
                            DisplayMap.mConnectState = 0;
                            mConnectAgainTime = 0;

                            _LoginController.InGame();
                            _DisplayGround._LeftTopController.start();

                            // This is the same 8195 message that the manual path of case 2 sends.
                            GarteRel.Msgparam ms = new GarteRel.Msgparam();
                            ms.msgType = 8195;
                            uiToui(ms);

                            // Rotary, mount data, shortcut bar and little map are initialised in
                            // this order, after InGame has run and 8195 has been posted.
                            Rotary.Init();
                            GetMountData();
                            mShortcutBar.Init();
                            littleMap.Init();
                            // Stopping by name affects only coroutines that were started by name.
                            // Case 46 starts GetSiHuo with StartCoroutine("GetSiHuo"), so this
                            // call reaches it.
                            StopCoroutine("GetSiHuo");
                            

                            // The bulletin list is cleared each time the game is entered with
                            // result 100, so entries gathered before that point do not remain.
                            _LoginController.mBullentinDataList.Clear();

                            // A missing "isLeftDir" key and a stored 0 both send true to
                            // ChangJoystaic. Any other stored integer, for example 1, sends false.
                            if (!PlayerPrefs.HasKey("isLeftDir") || PlayerPrefs.GetInt("isLeftDir") == 0)
                            {
                                _GamePanelController.SendMessage("ChangJoystaic", true);
                            }
                            else
                            {
                                _GamePanelController.SendMessage("ChangJoystaic", false);
                            }

                            // Started by name, so StopCoroutine("CheckOffLine") can end it.
                            StartCoroutine("CheckOffLine");
                            break;
                        // 103 reuses the reconnect path of case 7: state 5, then the tips panel.
                        case 103:
                            DisplayMap.mConnectState = 5;
                            ShowConnectAgainTips();
                            break;
                        default:
                            BackToLogin(true);
                            break;
                    }
                    break;
                case 4864:
                    ProcessChinaLimit(msgPara.param);
                    break;
                case 1792:
                    //开始游戏启动画面更新
                    Dictionary<object, object> apparelChange = (Dictionary<object, object>)msgPara.param;
                    break;

                case 1793:
                    Dictionary<object, object> vipapparelChange = (Dictionary<object, object>)msgPara.param;
                    // Timenow is taken in UTC ticks, so LoginTime has to be on the same UTC tick
                    // scale for the difference to be elapsed time.
                    Timenow = DateTime.Now.ToUniversalTime().Ticks;
                    VIPTIMELIMIT = (int)vipapparelChange["level"];
                    // The remaining VIP seconds are the limit from "level", minus whole seconds
                    // since login, minus mLoadtime. Example: a limit of 3600, Timenow 900,000,000
                    // ticks after LoginTime (90 s at 10,000,000 ticks per second) and an mLoadtime
                    // of 2 give 3600 − 90 − 2 = 3508. The integer division drops partial seconds
                    // before the subtraction.
                    VIPTIME = VIPTIMELIMIT - (int)((Timenow - LoginTime) / TimeSpan.TicksPerSecond) - Global.mInterClient.mMainCharacter.mLoadtime;//mLoadtime:服务器和端计时误差
                    
                    if (VIPPanel != null)
                    {
                        VIP _vip = VIPPanel.GetComponent<VIP>();
                        _vip.setTime((int)VIPTIME);                        
                    }
                    // Any positive remainder hides the VIP button effect. Zero or a negative
                    // result shows it. With 3508 the effect is hidden.
                    if (VIPTIME > 0)
                    {
                        _DisplayGround._LeftTopController.VipButtonEffecObj.SetActive(false);
                    }
                    else
                    {
                        _DisplayGround._LeftTopController.VipButtonEffecObj.SetActive(true);
                    }
                    // The target's name colour is found by matching a ghost's mID against the
                    // target's mParam; if no ghost matches, colour 0 is used. The scan runs under
                    // a lock on mGhosts, the same object this method locks wherever it reads that
                    // dictionary.
                    if (DisplayMap.mTarget != null)
                    {
                        int nameColor = 0;
                        bool isVip = (VIPTIME > 0) ? true : false;
                        lock (Global.mInterClient.mMap.mGhosts)
                        {
                            foreach (InterMsg.InterGhost gho in Global.mInterClient.mMap.mGhosts.Values)
                            {
                                if (gho.mID == DisplayMap.mTarget.mParam)
                                {
                                    nameColor = gho.mNameColor;
                                    break;
                                }
                            }
                        }
                        // isVip follows the freshly computed VIPTIME, so the target's name is
                        // redrawn with the VIP flag in the same frame the limit arrives.
                        DisplayMap.mTarget.SetName(DisplayMap.mTarget.mName, nameColor, isVip);
                    }
                    break;
                // The draw status is stored on the field whether or not the VIP panel is open. The
                // panel is told about it only when it exists.
                case 1794:
                    Dictionary<object, object> vipDrawStatus = (Dictionary<object, object>)msgPara.param;
                    VIPDRAWSTATUS = (int)vipDrawStatus["draw"];
                    if(VIPPanel != null)
                    {
                        VIP _vip = VIPPanel.GetComponent<VIP>();
                        _vip.setDrawStatus(VIPDRAWSTATUS);
                    }
                    break;
                // Uses the same VIP-time computation as 1793. Here, though, the main character's
                // name label is refreshed through SetGhostName before the panel update, and the
                // VIP button effect is not toggled.
                case 1796:
                    Dictionary<object, object> vipapparelChange1 = (Dictionary<object, object>)msgPara.param;
                    Timenow = DateTime.Now.ToUniversalTime().Ticks;
                    VIPTIMELIMIT = (int)vipapparelChange1["level"];
                    VIPTIME = VIPTIMELIMIT - (int)((Timenow - LoginTime) / TimeSpan.TicksPerSecond) - Global.mInterClient.mMainCharacter.mLoadtime;//mLoadtime:服务器和端计时误差
                    

                    DisplayMap.SetGhostName(Global.mInterClient.mMainCharacter, DisplayMap.mTarget);

                    if (VIPPanel != null)
                    {
                        VIP _vip = VIPPanel.GetComponent<VIP>();
                        _vip.setTime((int)VIPTIME);
                    }
                    if (DisplayMap.mTarget != null)
                    {
                        int nameColor = 0;
                        bool isVip = (VIPTIME > 0) ? true : false;
                        lock (Global.mInterClient.mMap.mGhosts)
                        {
                            foreach (InterMsg.InterGhost gho in Global.mInterClient.mMap.mGhosts.Values)
                            {
                                if (gho.mID == DisplayMap.mTarget.mParam)
                                {
                                    nameColor = gho.mNameColor;
                                    break;
                                }
                            }
                        }
                        DisplayMap.mTarget.SetName(DisplayMap.mTarget.mName, nameColor, isVip);
                    }
                    break;
                case 1795:
                    Dictionary<object, object> signChange = (Dictionary<object, object>)msgPara.param;
                    break;
                // Ranking data reaches the panel only while it is open; otherwise the payload is
                // discarded.
                case 2050:
                    if (rankingPanel != null)
                    {
                        Ranking ranking = rankingPanel.GetComponent<Ranking>();
                        ranking.setData(msgPara.param);
                    }
                    break;
                case 512:
                    if (friendsPanel != null)
                    {
                        Friends friend = friendsPanel.GetComponent<Friends>();
                        friend.clearData();
                        friend.setInitData();
                    }
                    break;
                // 256 and 257 refresh different parts of an open team panel: info data for 256,
                // status data for 257.
                case 256:
                    if (teamPanel != null)
                    {
                        Team team = teamPanel.GetComponent<Team>();
                        team.setInfoData();
                    }
                    break;
                case 257:
                    if (teamPanel != null)
                    {
                        Team team = teamPanel.GetComponent<Team>();
                        team.setStaData();
                    }
                    break;
                // Team requests depend on the locally stored "group" preference. A value of 1
                // opens the request panel if it is not already open. Any other stored value posts
                // a rejection alert naming the requester. With no key stored, nothing happens.
                case 258:
                    if (PlayerPrefs.HasKey("group"))
                    {
                        int i = PlayerPrefs.GetInt("group");
                        if (i == 1)//同意
                        {
                            if (teamreqPanel == null)
                            {
                                SecPanel = false;
                                // The request payload is handed to loadAssetBundle as the
                                // parameter for the loadTEAMREQ callback; the panel itself is not
                                // built here.
                                loadAssetBundle("TeamReqPanel", new loadAssetBundleComplete(loadTEAMREQ), msgPara.param);                                
                            }
                        }
                        else
                        {
                            // In this branch param is cast straight to string, so a team request
                            // has to carry the requester's name as a string.
                            Global.Alert("已拒绝" + (string)msgPara.param + " 加入队伍");
                        }
                    }
                    break;
                // Same preference check as 258, but for invitations. param is a dictionary here,
                // and the rejection text reads its "leader_name" entry, which must be a string.
                case 259:
                    if (PlayerPrefs.HasKey("group"))
                    {
                        int i = PlayerPrefs.GetInt("group");
                        if (i == 1)//同意加入队伍
                        {
                            if (teaminvitePanel == null)
                            {
                                SecPanel = false;
                                loadAssetBundle("TeamInvitePanel", new loadAssetBundleComplete(loadTEAMINVITE), msgPara.param);
                            }
                        }
                        else
                        {
                            Dictionary<object, object> team = (Dictionary<object, object>)msgPara.param;
                            Global.Alert("已拒绝加入" + (string)team["leader_name"] + " 的队伍");
                        }
                    }
                    break;
                // Guild updates go to sub-panels of an open Guild panel. Each sub-panel GameObject
                // is checked for null separately, because any of them can be absent while the main
                // panel is open.
                case 1536:
                    if (guildPanel != null)
                    {
                        Guild guild = guildPanel.GetComponent<Guild>();
                        if (guild.GuildList != null)
                        {
                            GuildList guildlist = guild.GuildList.GetComponent<GuildList>();
                            guildlist.setGuildListData();
                        }
                    }
                    break;
                case 1540:
                    break;
                case 1537:
                    if (guildPanel != null)
                    {
                        Guild guild = guildPanel.GetComponent<Guild>();
                        if (guild.MyGuild != null)
                        {
                            MyGuild myguild = guild.MyGuild.GetComponent<MyGuild>();
                            myguild.mguildsetdata(Global.mInterClient.mMainCharacter.mGuildName);
                        }
                    }
                    break;
                case 1539:
                    if (guildPanel != null)
                    {
                        Guild guild = guildPanel.GetComponent<Guild>();
                        if (guild.MyGuild != null)
                        {
                            MyGuild myguild = guild.MyGuild.GetComponent<MyGuild>();
                            myguild.mguildresetdata(Global.mInterClient.mMainCharacter.mGuildName);
                        }
                    }
                    // After a guild reset the main character's name label is redrawn too, since
                    // SetGhostName is given the main character. This runs only when a target
                    // exists.
                    if (DisplayMap.mTarget != null)
                    {
                        DisplayMap.SetGhostName(Global.mInterClient.mMainCharacter, DisplayMap.mTarget);
                    }
                    break;
                // The member list and the join-request list are refreshed independently; each runs
                // if its own sub-panel exists.
                case 1538:
                    if (guildPanel != null)
                    {
                        Guild guild = guildPanel.GetComponent<Guild>();
                        if (guild.GuildMember != null)
                        {
                            GuildMember membermessage = guild.GuildMember.GetComponent<GuildMember>();
                            membermessage.setMemberData(Global.mInterClient.mMainCharacter.mGuildName);
                        }
                        if (guild.ReqGuildList != null)
                        {
                            ReqGuildList reqguildlist = guild.ReqGuildList.GetComponent<ReqGuildList>();
                            reqguildlist.reqsetdata(Global.mInterClient.mMainCharacter.mGuildName);
                        }
                    }
                    break;
                case 2049:

                    // The cast throws for any other type. A null param passes the cast and is then
                    // skipped, so no shop opens for it. Case 2817 opens the shop without this
                    // check.
                    Dictionary<object, InterMsg.InterGoods> NpcShopItem = (Dictionary<object, InterMsg.InterGoods>)msgPara.param;
                    if (NpcShopItem != null)
                    {
                        OpenNpcShop(msgPara.param);
                    }
                    break;
                // Mall data is applied only while the mall is open and DisplayMap.mMallState is 2.
                // Case 2064 uses the same condition.
                case 2051:
                    if (mallPanel != null && DisplayMap.mMallState == 2)
                    {
                        Mall mall = mallPanel.GetComponent<Mall>();
                        mall.UpdateGuildData(msgPara.param);
                    }
                    break;
                // Chat message types map to _ChatMessage channel indexes as follows: 3072→4,
                // 3073→0, 3074→1, 3075→2, 3076→3 and 3077→5.
                case 3072:                    
                    _ChatMessage.FreshRecieveMessage(4,msgPara.param);
                    break;
                case 3073:
                    
                    _ChatMessage.FreshRecieveMessage(0, msgPara.param);
                    break;
                case 3074:
                    
                    _ChatMessage.FreshRecieveMessage(1, msgPara.param);
                    break;
                case 3076:
                    
                    _ChatMessage.FreshRecieveMessage(3, msgPara.param);
                    break;
                case 3075:
                    
                    _ChatMessage.FreshRecieveMessage(2, msgPara.param);
                    break;
                case 3077:
                    
                    _ChatMessage.FreshRecieveMessage(5, msgPara.param);
                    break;
                // The system message is always shown in chat. _HDTS also receives it, but only
                // when the main character's level is above 1, so characters at level 0 or 1 skip
                // that call.
                case 3078:
                    _ChatMessage.ShowSystemMessage(msgPara.param);
                    if (((InterGhost)Global.mInterClient.mMainCharacter).mLevel > 1)
                        _HDTS.SetDate(msgPara.param);                   
                    break;
                case 3079:

                    _ChatMessage.Showaa(msgPara.param);
                    break;
                // The experience message is recorded in chat before the EXP bar refreshes.
                case 3080:
                    _ChatMessage.RecieveEXPMessage(msgPara.param);
                    _DisplayGround.EXP.ExpUpdate();
                    break;
                // The same param feeds both the chat notice and UpdateRotary.
                case 3088 :
                    _ChatMessage.GetSkillActive(msgPara.param);
                    UpdateRotary(msgPara.param);
                    break;
                case 3081 :
                    _ChatMessage.GetMoneyMessage(msgPara.param);
                    break;
                // littleMap is updated even when no activity controller exists, unlike the
                // controller call.
                case 4096:
                    if (_activityController != null)
                    {
                        _activityController.RecieveActivity();
                    }
                    //点击小地图活动按钮也需要读取信息
                    littleMap.SetActivityParam();
                    littleMap.OtherActivity();
                    break;
                // The as cast gives null for any payload that is not Dictionary<string, int>. In
                // that case only the lazy creation of mDisposeFlag happens.
                case 4097:
                    Dictionary<string, int> params1 = msgPara.param as Dictionary<string, int>;

                    //书签活动界面是否关闭
                    if (mDisposeFlag == null)
                    {
                        // Created on first use, so the lookups below never see a null dictionary.
                        mDisposeFlag = new Dictionary<int, int>();
                    }
                    if (params1 != null)
                    {
                        // Both keys must be present. A missing "windowid" or "flag" throws
                        // KeyNotFoundException and the message is dropped.
                        int windowId = params1["windowid"];
                        int flag = params1["flag"];
                        // This is an upsert: a later flag replaces the earlier one for the same
                        // window. Example: {windowid 7, flag 1} followed by {windowid 7, flag 0}
                        // leaves mDisposeFlag[7] at 0.
                        if (mDisposeFlag.ContainsKey(windowId))
                        {
                            mDisposeFlag[windowId] = flag;
                        }
                        else
                        {
                            mDisposeFlag.Add(windowId, flag);
                        }

                        // littleMap reads the flags after they are stored. The activity controller
                        // is notified afterwards, and only if it exists.
                        littleMap.SetActivityParam();

                        if (_activityController != null)
                        {                            
                            _activityController.RecieveActivityFlag();
                        }
                    }
                    break;
                // The same payload is offered to every open activity panel among these six.
                // sclbPanel and hjwqPanel both carry an SCLBActivity component, so both receive it
                // through that type.
                case 4099:
                    if (sclbPanel != null)
                    {
                        SCLBActivity scActivity = sclbPanel.GetComponent<SCLBActivity>();
                        scActivity.RecieveMessage(msgPara.param);
                    }
                    if (zzhyPanel != null)
                    {
                        ZZHY scActivity = zzhyPanel.GetComponent<ZZHY>();
                        scActivity.RecieveMessage(msgPara.param);
                    }
                    if (zgbqPanel != null)
                    {
                        ZGBQ scActivity = zgbqPanel.GetComponent<ZGBQ>();
                        scActivity.RecieveMessage(msgPara.param);
                    }
                    if (hjwqPanel != null)
                    {
                        SCLBActivity scActivity = hjwqPanel.GetComponent<SCLBActivity>();
                        scActivity.RecieveMessage(msgPara.param);
                    }
                    if (zjjnPanel != null)
                    {
                        ZJJN scActivity = zjjnPanel.GetComponent<ZJJN>();
                        scActivity.RecieveMessage(msgPara.param);
                    }
                    if (qwfwPanel != null)
                    {
                        QWFW scActivity = qwfwPanel.GetComponent<QWFW>();
                        scActivity.RecieveMessage(msgPara.param);
                    }
                    break;
                // Of the six activity panels, only sclbPanel and hjwqPanel get a ShowItem call.
                case 4100:
                    if (sclbPanel != null)
                    {
                        SCLBActivity scActivity = sclbPanel.GetComponent<SCLBActivity>();
                        scActivity.ShowItem();
                    }
                    if (zzhyPanel != null)
                    {
                        ZZHY scActivity = zzhyPanel.GetComponent<ZZHY>();
                    }
                    if (zgbqPanel != null)
                    {
                        ZGBQ scActivity = zgbqPanel.GetComponent<ZGBQ>();
                    }
                    if (hjwqPanel != null)
                    {
                        SCLBActivity scActivity = hjwqPanel.GetComponent<SCLBActivity>();
                        scActivity.ShowItem();
                    }
                    if (zjjnPanel != null)
                    {
                        ZJJN scActivity = zjjnPanel.GetComponent<ZJJN>();
                    }
                    if (qwfwPanel != null)
                    {
                        QWFW scActivity = qwfwPanel.GetComponent<QWFW>();
                    }
                    break;
                // Reco is delivered to every open panel of the same six as in 4099, with the same
                // component types.
                case 4101:
                    if (sclbPanel != null)
                    {
                        SCLBActivity scActivity = sclbPanel.GetComponent<SCLBActivity>();
                        scActivity.Reco(msgPara.param);
                    }
                    if (zzhyPanel != null)
                    {
                        ZZHY scActivity = zzhyPanel.GetComponent<ZZHY>();
                        scActivity.Reco(msgPara.param);
                    }
                    if (zgbqPanel != null)
                    {
                        ZGBQ scActivity = zgbqPanel.GetComponent<ZGBQ>();
                        scActivity.Reco(msgPara.param);
                    }
                    if (hjwqPanel != null)
                    {
                        SCLBActivity scActivity = hjwqPanel.GetComponent<SCLBActivity>();
                        scActivity.Reco(msgPara.param);
                    }
                    if (zjjnPanel != null)
                    {
                        ZJJN scActivity = zjjnPanel.GetComponent<ZJJN>();
                        scActivity.Reco(msgPara.param);
                    }
                    if (qwfwPanel != null)
                    {
                        QWFW scActivity = qwfwPanel.GetComponent<QWFW>();
                        scActivity.Reco(msgPara.param);
                    }
                    break;
                case 33280:
                    
                    break;
                case 33281:
                    InsertTask(msgPara.param);
                    break;
                case 34048:

                    if (smelterPanel != null)
                    {
                        Smelter smelter = smelterPanel.GetComponent<Smelter>();
                        smelter.CompoundSucefful(msgPara.param);
                    }
                    break;
                // Mirrors 4096, with CountDown in place of RecieveActivity, and again refreshes
                // littleMap even without a controller.
                case 4098:
                    if (_activityController != null)
                    {
                        _activityController.CountDown();
                    }
                    //点击小地图活动按钮也需要读取信息
                    littleMap.SetActivityParam();
                    break;
                case 34049:
                    if (smelterPanel != null)
                    {
                        Smelter smelter = smelterPanel.GetComponent<Smelter>();
                        smelter.PolishedResult(msgPara.param);
                    }
                    break;
                case 34051:
                    if (smelterPanel != null)
                    {
                        Smelter smelter = smelterPanel.GetComponent<Smelter>();
                        smelter.RefreshItem();
                    }
                    break;
                // A smelter update also refreshes the attribute panel's intensify view. That call
                // needs both the panel and the _Attribute script to be present.
                case 34052:
                    if (smelterPanel != null)
                    {
                        Smelter smelter = smelterPanel.GetComponent<Smelter>();
                        smelter.Recieve();
                    }

                    if (attributePanel != null && _Attribute != null)
                    {
                        _Attribute.Intensify();
                    }
                    break;
                case 34053:
                    if (smelterPanel != null)
                    {
                        Smelter smelter = smelterPanel.GetComponent<Smelter>();
                        smelter.UpdateInfor(msgPara.param);
                    }
                    break;
                // Item changes are keyed by "position" and routed by range. Positions 0 to 99
                // reach the equip panel, negatives reach the attribute panel, 1000 to 1999 reach
                // the local depot and 2000 to 2359 reach loadBonus. The sell, spirit, NPC-shop
                // sell and smelter views get every position while open, and chat always gets the
                // payload. Example: position 1500 updates the depot plus those unranged views, but
                // never LoadEquip.
                case 1024:
                    // The as cast yields null for other payload types, which skips the whole case.
                    // With a dictionary, a missing "position" key throws on the first lookup.
                    Dictionary<string, int> param = msgPara.param as Dictionary<string, int>;
                    if (param != null)
                    {
                        //更新背包 position 100
                        //更新装备栏和强化界面position 0-12
                        if (equipPanel != null && (param["position"] >= 0 && param["position"] < 100))
                        {
                            LoadEquip(param["position"]);
                        }
                        //更新出售界面
                        if (SellPanel != null && mSellPanel != null)
                        {
                            LoadSell(param["position"]);
                        }
                        //更新属性界面
                        if (attributePanel != null && param["position"] < 0)
                        {
                            LoadAttribute(param["position"]);
                        }

                        //更新本地仓库界面
                        if (localDepot != null && (param["position"] >= 1000 && param["position"] < 2000))
                        {
                            LoadDepot(param["position"]);
                        }
                        // Unlike the other ranges, this one has no panel check here: any position
                        // from 2000 to 2359 calls loadBonus.
                        if (param["position"] >= 2000 && param["position"] < 2360)
                        {
                            loadBonus(param["position"]);
                        }

                        if (spiritPanelObj != null && spiritPanel!=null)
                        {
                            spiritPanelObj.UpdateEquipDate(param["position"]);
                        }

                        if (this.NpcShop != null && this.NpcShop.SellPanelSc != null)
                        {
                            this.NpcShop.SellPanelSc.ItemChange(param["position"]);
                        }
                        // The chat notice gets the full payload, not only the position.
                        _ChatMessage.GetEquipMessage(msgPara.param);

                        
						if (smelterPanel != null)
						{
							Smelter smlter = smelterPanel.GetComponent<Smelter>();
							// The smelter item list is refreshed on every item change while the
							// smelter panel is open.
							smlter.RefreshItem();
                            //宝石镶嵌更新选择的item
                            if(smlter.GemCompoundPanel != null)
                            {
                                GemCompound gemPanel = smlter.GemCompoundPanel.GetComponent<GemCompound>();
                                // The gem panel reacts only when the changed slot is the one
                                // holding its selected item.
                                if(gemPanel!=null && gemPanel.luckyPos  == param["position"] )
                                {
                                    bool existItem = false;
                                    // Scans the main character's items for the one at that
                                    // position. The break after the first position match means
                                    // only that item is compared with luckyID.
                                    foreach (InterItem tmpIt in Global.mInterClient.mMainCharacter.mItems.Values)
                                    {
                                        if (gemPanel.luckyPos == tmpIt.mPosition)
                                        {
                                            if (tmpIt.mTypeID == gemPanel.luckyID)
                                            {
                                                existItem = true;
                                            }
                                            break;
                                        }
                                    }
                                    // The selection is dropped when no item sits at the slot, or
                                    // when the item there has a different type id than luckyID.
                                    if (!existItem)
                                    {
                                        //选择的装备已经不存在了
                                        gemPanel.Upload_Click();
                                        gemPanel.Clear();
                                    }
                                }
                            }
						}
                    }
                    break;
                // Attribute data reloads only when both the panel and _Attribute exist. The
                // power-effect check after it runs regardless.
                case 769:
					if(attributePanel != null && _Attribute != null)
					{
						_Attribute.loadData();
					}
                    //判断特效
                    ShowMainPower(msgPara.param);
                    break;
                case 768:
                    break;
                case 1025:
                    dataLoadOk(msgPara.param);
                    break;
                case 1026:
                    SlotAdd();
                    break;
                case 34054:
                    if (smelterPanel != null)
                    {
                        Smelter smelter = smelterPanel.GetComponent<Smelter>();
                        smelter.WashResule(msgPara.param);
                    }
                    break;
                case 2560:
                    OtherPlayerTradeInvite(msgPara.param);
                    break;
                case 2561:
                    OtherPlayerTradeInfo();
                    break;
                case 2817:
                    OpenNpcShop(msgPara.param);
                    break;
                case 3584:
                    Info_Player(msgPara.param);
                    break;
                case 33536:
                    processNPCTalk(msgPara.param);
                    break;
                case 3330:

                    break;
                // test2 carries "windowid" to choose the window and, in most branches, "talkid"
                // and "msg". Both ids are unboxed as int and msg is cast to string, so payloads
                // must use exactly those types.
                case 3328:
                    Dictionary<object, object> test2 = (Dictionary<object, object>)msgPara.param;
                    switch ((int)test2["windowid"])
                    {
                        // Windowid 3 is refused while the offline panel is open or the sign-in
                        // panel reports OpenState 0. Windowid 45 applies the same two checks
                        // before opening the mount panel.
                        case 3:
                            if (offLinePanel != null)
                            {
                                Global.Alert("请先关闭离线挂机界面!");
                            }
                            else if(mSignIn!=null && mSignIn.OpenState == 0)//签到打开的情况下无法打开喇叭
                            {
                                Global.Alert("请先关闭每日签到!");
                            }
                            else
                            {
                                // With no toast panel, the first message opens it and passes the
                                // whole payload to loadTOAST. Once the panel is open, talkid 0
                                // posts a new 4097 message without assigning a param, and talkid 1
                                // passes msg and srcid to the toast.
                                if (toastPanel == null)
                                {
                                    // PanelOut(true) runs before the background geometry is set.
                                    // Windowids 40, 41 and 45 open their panels in the same order,
                                    // with different sizes.
                                    PanelOut(true);
                                    _BGController.center_x = 0;
                                    _BGController.center_y = -33;
                                    _BGController.width = 904;
                                    _BGController.height = 737;
                                    _BGController.innerToTop = 137;
                                    _BGController.innerBGLeftX = -427;
                                    _BGController.innerBGTopY = 189;
                                    _BGController.innerBGWidth = 854;
                                    _BGController.innerBGHeight = 583;
                                    _BGController.SetInnerBG(33);
                                    _BGController.ShowBG(false, false, false);
                                    JiaZai.SetActive(true);
                                    SecPanel = true;
                                    loadAssetBundle("ToastPanel", new loadAssetBundleComplete(loadTOAST), msgPara.param);
                                }
                                else
                                {
                                    switch ((int)test2["talkid"])
                                    {
                                        case 0:
                                            GarteRel.Msgparam ms = new GarteRel.Msgparam();
                                            ms.msgType = 4097;
                                            uiToui(ms);
                                            break;
                                        case 1:
                                            Toast _toast = toastPanel.GetComponent<Toast>();
                                            // srcid must be a boxed uint; an int or any other
                                            // numeric type throws on this unboxing.
                                            _toast.setData((string)test2["msg"], (uint)test2["srcid"]);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                // This break only leaves the windowid switch. The outer break
                                // after that switch finishes the msgType case.
                                break;
                            }
                            break;
                        case 5:
                            // Spirit updates: talkid 1 updates the spirit panel, the attribute
                            // panel and the main character's name label. Talkids 3 and 4 touch
                            // only the spirit panel, and other talkids do nothing.
                            switch ((int)test2["talkid"])
                            {
                                case 1:
                                    if (spiritPanel != null)
                                    {
                                        Spirit ss = spiritPanel.GetComponent<Spirit>();
                                        ss.setData((string)test2["msg"]);
                                    }
                                    if (attributePanel != null && _Attribute != null)
                                    {
                                        _Attribute.SpiritSetData((string)test2["msg"]);
                                    }
                                    // Runs even when neither panel is open, so the name label is
                                    // refreshed for every talkid 1 message.
                                    DisplayMap.SetGhostName(Global.mInterClient.mMainCharacter, DisplayMap.mTarget);
                                    break;
                                case 3:
                                    if (spiritPanel != null)
                                    {
                                        Spirit ss = spiritPanel.GetComponent<Spirit>();
                                        ss.zbSetData((string)test2["msg"]);
                                    }
                                    break;
                                case 4:
                                    //精炼丹快捷购买完成
                                    if (spiritPanel != null)
                                    {
                                        Spirit ss = spiritPanel.GetComponent<Spirit>();
                                        ss.QuickBuy((string)test2["msg"]);
                                    }
                                    break;
                            }
                            break;

                        case 8:                            
                            // The whole dictionary is forwarded unchanged under msgType 4130 in a
                            // new Msgparam. Windowid 14 does the same with 4136.
                            GarteRel.Msgparam msgp_2 = new GarteRel.Msgparam();
                            msgp_2.msgType = 4130;
                            msgp_2.param = msgPara.param;
                            uiToui(msgp_2);                            
                            break;
                        case 14:
                            GarteRel.Msgparam msgp_3 = new GarteRel.Msgparam();
                            msgp_3.msgType = 4136;
                            msgp_3.param = msgPara.param;
                            uiToui(msgp_3);
                            break;
                        case 16:
                            //离线挂机之类的返回信息统一走这个接口
                            break;
                        case 17:
                            // The controller is fetched only when the panel exists. The null check
                            // that follows covers both a closed panel and a panel without that
                            // component.
                            LivenessController livenessController = null;
                            if (livenessPanel != null)
                            {
                                livenessController = livenessPanel.GetComponent<LivenessController>();
                            }
                            if (livenessController != null)
                            {
                                //1：签到返回的内容
                                //2：切换选项的按钮
                                //3：活动数据                                
                                switch ((int)test2["talkid"])
                                {
                                    case 1:
                                        livenessController.SetRewardData((string)test2["msg"]);
                                        break;
                                    case 2:
                                        livenessController.SetButtonState((string)test2["msg"]);
                                        break;
                                    case 3:
                                        livenessController.SetHdData((string)test2["msg"]);
                                        break;
                                }
                            }
                            break;
                        case 18:
                            //翅膀界面添加返回信息   
                            if (WingPanelObj != null)
                            {
                                // A payload without "msg" still refreshes the wing panel, with an
                                // empty string passed in its place.
                                if (test2.ContainsKey("msg"))
                                {
                                    WingPanelObj.RefreshData((int)test2["talkid"], (string)test2["msg"]);
                                }
                                else
                                {
                                    WingPanelObj.RefreshData((int)test2["talkid"], string.Empty);
                                }
                            }
                            break;
                        case 19:
                            switch ((int)test2["talkid"])
                            {
                                case 1:
                                    if (bonusPanel != null)
                                    {
                                        bonusPanel.GetComponent<Bonus>().BottonsDate((string)test2["msg"]);
                                    }                                        
                                    break;
                                case 2:
                                    if (bonusPanel != null)
                                        bonusPanel.GetComponent<Bonus>().msgDate((string)test2["msg"]);                                        
                                    break;
                            }
                            break;
                        case 20:
                            // Requires the "msg" key; a payload without it changes nothing.
                            if (attributePanel != null)
                            {
                                if (test2.ContainsKey("msg"))
                                {
                                    _Attribute.RefreshData((int)test2["talkid"], (string)test2["msg"]);
                                }
                            }
                            break;
                        case 21:
                            switch ((int)test2["talkid"])
                            {
                                case 0:
                                    //豪礼轮换活动
                                    if (sevendayPanel != null)
                                    {
                                        // mmsg is assigned before SetData is called, so SetData
                                        // runs with the new message.
                                        sevendayPanel.GetComponent<SevenDay>().mmsg = (string)test2["msg"];
                                        sevendayPanel.GetComponent<SevenDay>().SetData();
                                    }
                                    break;
                                case 1:
                                    if (sevendayPanel != null)
                                    {
                                        sevendayPanel.GetComponent<SevenDay>().ButtonSet((string)test2["msg"]);
                                    }
                                    break;
                            }
                            break;
                        case 22:
                            switch ((int)test2["talkid"])
                            {
                                case 0:
                                    // Both talkids apply only while the Fuli panel's State is 0.
                                    // In any other state the data is ignored.
                                    if(fuliPanel!=null && fuliPanel.GetComponent<Fuli>().State==0)
                                    {
                                        fuliPanel.GetComponent<Fuli>().LevelData((string)test2["msg"]);
                                    }
                                    break;
                                case 1:
                                    if (fuliPanel != null && fuliPanel.GetComponent<Fuli>().State == 0)
                                    {
                                        fuliPanel.GetComponent<Fuli>().SetLevelButton((string)test2["msg"]);
                                    }
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 23:
                            //开服等级好礼
                            break;
                        // Windowids 25 and 26 share the same handling and differ only in the last
                        // argument: 0 for 25 and 1 for 26. Talkid 2 calls LingquSuccess in both.
                        case 25:
                            if(kaifuController!= null)
                            {
                                switch ((int)test2["talkid"])
                                {
                                    case 0:
                                        //标题的数据
                                        kaifuController.SetLevelRankTitle((string)test2["msg"],0);
                                        break;
                                    case 1:
                                        //玩家对应的数据
                                        kaifuController.SetLevelRankPlayer((string)test2["msg"], 0);
                                        break;
                                    case 2:
                                        kaifuController.LingquSuccess();
                                        break;
                                }
                            }
                            break;
                        case 26:
                            if (kaifuController != null)
                            {
                                switch ((int)test2["talkid"])
                                {
                                    case 0:
                                        //标题的数据
                                        kaifuController.SetLevelRankTitle((string)test2["msg"], 1);
                                        break;
                                    case 1:
                                        //玩家对应的数据
                                        kaifuController.SetLevelRankPlayer((string)test2["msg"], 1);
                                        break;
                                    case 2:
                                        kaifuController.LingquSuccess();
                                        break;
                                }
                            }
                            break;
                        case 27:
                            if (kaifuController != null)
                            {
                                switch ((int)test2["talkid"])
                                {
                                    case 0:                                        
                                        //帮派时间
                                        kaifuController.SetGuildTimeData((string)test2["msg"]);
                                        break;
                                    case 1:
                                        //玩家排名数据
                                        kaifuController.SetGuildRankData((string)test2["msg"]);
                                        break;
                                    case 2:
                                        kaifuController.GuildLingqu((string)test2["msg"]);
                                        break;
                                }
                            }
                            break;
                        // Windowids 28 to 31 differ only in the index given to SetUpLevelData,
                        // which is the windowid minus 27: 28→1, 29→2, 30→3 and 31→4.
                        case 28:
                            if (kaifuController != null)
                            {
                                switch ((int)test2["talkid"])
                                {
                                    case 0:
                                        kaifuController.SetUpLevelTime((string)test2["msg"]);
                                        break;
                                    case 1:
                                        kaifuController.SetUpLevelData((string)test2["msg"],1);
                                        break;
                                    case 2:
                                        kaifuController.GuildLingqu((string)test2["msg"]);
                                        break;
                                }
                            }
                            break;
                        case 29:
                            if (kaifuController != null)
                            {
                                switch ((int)test2["talkid"])
                                {
                                    case 0:
                                        kaifuController.SetUpLevelTime((string)test2["msg"]);
                                        break;
                                    case 1:
                                        kaifuController.SetUpLevelData((string)test2["msg"],2);
                                        break;
                                    case 2:
                                        kaifuController.GuildLingqu((string)test2["msg"]);
                                        break;
                                }
                            }
                            break;
                        case 30:
                            if (kaifuController != null)
                            {
                                switch ((int)test2["talkid"])
                                {
                                    case 0:
                                        kaifuController.SetUpLevelTime((string)test2["msg"]);
                                        break;
                                    case 1:
                                        kaifuController.SetUpLevelData((string)test2["msg"],3);
                                        break;
                                    case 2:
                                        kaifuController.GuildLingqu((string)test2["msg"]);
                                        break;
                                }
                            }
                            break;
                        case 31:
                            if (kaifuController != null)
                            {
                                switch ((int)test2["talkid"])
                                {
                                    case 0:
                                        kaifuController.SetUpLevelTime((string)test2["msg"]);
                                        break;
                                    case 1:
                                        kaifuController.SetUpLevelData((string)test2["msg"],4);
                                        break;
                                    case 2:
                                        kaifuController.GuildLingqu((string)test2["msg"]);
                                        break;
                                }
                            }
                            break;
                        case 32:
                            if (shenqiPanel != null)
                            {
                                ShenQiShenJia shenqControler = shenqiPanel.GetComponent<ShenQiShenJia>();
                                if (shenqControler != null)
                                {
                                    //1：神机左侧  2：神机 右侧加成
                                    switch ((int)test2["talkid"])
                                    {
                                        // Talkids 99 and 100 have their own handlers and 0 goes to
                                        // the left side. Every other talkid, including negatives,
                                        // goes to RightInit.
                                        case 99:
                                            shenqControler.LoadAllTex((string)test2["msg"]);
                                            break;
                                        case 100:
                                            shenqControler.Topinit((string)test2["msg"]);
                                            break;
                                        case 0:
                                            shenqControler.LeftInit((string)test2["msg"]);
                                            break;
                                        default:
                                            shenqControler.RightInit((string)test2["msg"]);
                                            break;
                                    }
                                }
                            }
                            break;
                        case 33:
                            //进阶红包信号返回 1
                            if (jijinPanel != null)
                            {
                                // The component is fetched once for any talkid, but only talkid 0
                                // is acted on.
                                JiJin jijin = jijinPanel.GetComponent<JiJin>();
                                switch ((int)test2["talkid"])
                                {
                                    case 0:
                                        jijin.SetDate((string)test2["msg"]);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                        case 34:
                            if(shouchongPanel!=null)
                            {
                                ShouChong shouchong = shouchongPanel.GetComponent<ShouChong>();
                                switch ((int)test2["talkid"])
                                {
                                    case 0:
                                        shouchong.Init((string)test2["msg"]);
                                        break;
                                    case 1:
                                        shouchong.SetState((string)test2["msg"]);
                                        break;
                                }
                            }
                            break;
                        case 35:
                            if (kaifuController != null)
                            {
                                switch ((int)test2["talkid"])
                                {
                                    case 0:
                                        kaifuController.SetQfylData((string)test2["msg"]);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                        case 36:
                            //超值 1
                            if (chaozhiPanel != null)
                            {
                                ChaoZhiHaoLi chaozhi = chaozhiPanel.GetComponent<ChaoZhiHaoLi>();
                                switch ((int)test2["talkid"])
                                {
                                    case 0:
                                        chaozhi.Init((string)test2["msg"]);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                        // Windowids 37, 38 and 39 all drive the ChongZhi component on BMPPanel,
                        // each with different methods per talkid.
                        case 37:
                            //充值1
                            if (BMPPanel != null)
                            {
                                ChongZhi chongzhi = BMPPanel.GetComponent<ChongZhi>();
                                switch ((int)test2["talkid"])
                                {
                                    case 0:
                                        chongzhi.Gift((string)test2["msg"]);
                                        break;
                                    case 1:
                                        chongzhi.SetBT((string)test2["msg"]);
                                        break;
                                }
                            }
                            break;
                        case 38:
                            if (BMPPanel != null)
                            {
                                ChongZhi chongzhi = BMPPanel.GetComponent<ChongZhi>();
                                switch ((int)test2["talkid"])
                                {
                                    case 0:
                                        chongzhi.Init((string)test2["msg"]);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                        case 39:
                            //充值1
                            if (BMPPanel != null)
                            {
                                ChongZhi chongzhi = BMPPanel.GetComponent<ChongZhi>();
                                switch ((int)test2["talkid"])
                                {
                                    case 0:
                                        chongzhi.InitRing((string)test2["msg"]);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                        case 40:// 重冲豪礼
                            // An open recharge panel gets the talkid and msg directly. Otherwise
                            // the panel is opened, and the entire payload goes to loadAssetBundle
                            // as the parameter for loadRECHARGEACTIVITY.
                            if (rechargeActivity != null)
                            {                                
                                rechargeActivity.Init((int)test2["talkid"], (string)test2["msg"]);
                            }
                            else
                            {
                                PanelOut(true);
                                _BGController.center_x = 0;
                                _BGController.center_y = -7;
                                _BGController.width = 1113;
                                _BGController.height = 680;
                                _BGController.innerToTop = 133;
                                _BGController.innerBGLeftX = -535;
                                _BGController.innerBGTopY = 190;
                                _BGController.innerBGWidth = 1073;
                                _BGController.innerBGHeight = 608;
                                _BGController.SetInnerBG(70);
                                _BGController.ShowBG(false, false, false);
                                _BGController.ChangeInnerBG("1-8-BG_0");
                                JiaZai.SetActive(true);
                                SecPanel = true;
                                loadAssetBundle("rechargeActivity", new loadAssetBundleComplete(loadRECHARGEACTIVITY), test2);
                            }
                            break;
                        // Talkid 1 opens the offline panel if it is closed, and talkid 2 handles
                        // the close report. Any talkid other than 1 may also trigger the marketer
                        // init request below.
                        case 41:
                            //离线挂机
                            if ((int)test2["talkid"] == 1)//打开面板
                            {
                                if (offLinePanel == null)
                                {
                                    PanelOut(true);
                                    _BGController.center_x = 0;
                                    _BGController.center_y = -10;
                                    _BGController.width = 840;
                                    _BGController.height = 660;
                                    _BGController.innerToTop = OFFLINE; 
                                    _BGController.innerBGLeftX = -388;
                                    _BGController.innerBGTopY = 228;
                                    _BGController.innerBGWidth = 777;
                                    _BGController.innerBGHeight = 552;
                                    _BGController.SetInnerBG(12);
                                    _BGController.ShowBG(false, false, false);
                                    JiaZai.SetActive(true);
                                    SecPanel = true;
                                    // The whole payload, talkid included, is handed to loadOFFLINE
                                    // as its parameter.
                                    loadAssetBundle("OfflinePanel", new loadAssetBundleComplete(loadOFFLINE), test2);
                                }
                            }
                            else if ((int)test2["talkid"] == 2)
                            {
                                //关闭面板返回信息
                                string[] data = ((string)test2["msg"]).Split(new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries);
                                //data 服务器返回的（0没做任何操作，1状态有做操作）
                                if (data[0] == "1")
                                {
                                    //可能隐藏起来的离线按钮要再显示
                                    LittleMap.OffDeadTime = 0;
                                    // A first field of "1" resets LittleMap.OffDeadTime, a static
                                    // field, and posts msgType 15105 without assigning a param.
                                    // Any other first field changes nothing here.
                                    GarteRel.Msgparam msgP = new GarteRel.Msgparam();
                                    msgP.msgType = 15105;
                                    uiToui(msgP);
                                }

                            }
                            // The request is sent only when mGetSiHuo is neither 2 nor 3, and
                            // mGetSiHuo is set to 2 at the same time, so repeated reports do not
                            // resend it. Example: mGetSiHuo 0 with talkid 2 sends once and leaves
                            // the value at 2; the next report sees 2 and skips. Case 46 sets
                            // mGetSiHuo to 3 when it starts the GetSiHuo coroutine, which also
                            // blocks this request until the value changes.
                            if ((int)test2["talkid"] != 1 && littleMap.mGetSiHuo != 2 && littleMap.mGetSiHuo != 3)
                            {
                                littleMap.mGetSiHuo = 2;
                                Global.mInterClient.IconTalk("marketer", string.Empty, "init");
                            }
                            
                            break;
                        case 42:
                            //时装合成
                            if (smelterPanel != null)
                            {
                                Smelter smelter = smelterPanel.GetComponent<Smelter>();
                                if (smelter != null)
                                {
                                    if (smelter.RingPanel != null)
                                    {
                                        RingControl ring = smelter.RingPanel.GetComponent<RingControl>();
                                        if (ring != null)
                                        {
                                            // Ring results need the smelter, its RingPanel and the
                                            // RingControl component all present. Talkids 0 and 1
                                            // are handled and others are ignored.
                                            switch ((int)test2["talkid"])
                                            {
                                                case 0:
                                                    ring.GetShenjie((string)test2["msg"]);
                                                    break;
                                                case 1:
                                                    ring.HechengSuccess((string)test2["msg"]);
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case 43:
                            if (mSignIn != null)
                            {
                                switch ((int)test2["talkid"])
                                {
                                    case 0:
                                        mSignIn.SetData((string)test2["msg"]);
                                        break;
                                    case 1:
                                        mSignIn.ButtonState((string)test2["msg"]);
                                        break;
                                }
                            }
                            break;
                        case 44:
                            if (JYPanel != null)
                            {
                                JYGift jyGift = JYPanel.GetComponent<JYGift>();
                                switch ((int)test2["talkid"])
                                {
                                    case 0:
                                        jyGift.SetDate((string)test2["msg"]);
                                        break;
                                    case 1:
                                        jyGift.ButtonDate((string)test2["msg"]);
                                        break;
                                }
                            }
                            break;
                        case 45:
                            // The mount panel opens only for talkid 0 while it is closed. An open
                            // panel routes talkids 1 to 4 to mount, and 10 to 12 are accepted
                            // without action. Messages with any other talkid for a closed panel
                            // are ignored.
                            if (MountPanel == null && (int)test2["talkid"] == 0)
                            {
                                if (offLinePanel != null)
                                {
                                    Global.Alert("请先关闭离线挂机界面!");
                                }
                                else if (mSignIn != null && mSignIn.OpenState == 0)//签到打开的情况下无法打开坐骑
                                {
                                    Global.Alert("请先关闭每日签到!");
                                }
                                else
                                {
                                    if (MountPanel == null)
                                    {
                                        PanelOut(true);
                                        _BGController.center_x = 0;
                                        _BGController.center_y = -5;
                                        _BGController.width = 1136;
                                        _BGController.height = 700;
                                        _BGController.innerToTop = 114;
                                        _BGController.innerBGLeftX = -543;
                                        _BGController.innerBGTopY = 231;
                                        _BGController.innerBGWidth = 1086;
                                        _BGController.innerBGHeight = 583;
                                        _BGController.ShowBG(false, false, false);
                                        JiaZai.SetActive(true);
                                        SecPanel = true;
                                        // Only the "msg" value is passed as the load parameter,
                                        // not the whole dictionary as in windowids 40 and 41.
                                        loadAssetBundle("MountPanel", new loadAssetBundleComplete(loadMount), test2["msg"]);
                                    }
                                }                                
                            }
                            else if (MountPanel != null)
                            {
                                switch ((int)test2["talkid"])
                                {
                                    case 1:
                                        //坐骑技能数据
                                        mount.MountSetectButton((string)test2["msg"]);
                                        break;
                                    case 2:
                                        //坐骑暴击返回信息
                                        mount.Crit((string)test2["msg"]);
                                        break;
                                    case 3:
                                        //玩家经验值改变
                                        mount.MountExpChange();
                                        break;
                                    case 4:
                                        //坐骑升级
                                        mount.MountLevelUp();
                                        break;
                                    case 10:
                                        break;
                                    case 11:
                                        break;
                                    case 12:
                                        break;
                                }
                            }
                            break;
                        case 46:
                            //四伙返回信息
                            if (SIHUOPanel != null)
                            {
                                // The SiHuo panel, when open, receives talkid 0 data. The
                                // little-map handling below runs whether or not the panel is open.
                                SiHuo siHuo = SIHUOPanel.GetComponent<SiHuo>();
                                switch ((int)test2["talkid"])
                                {
                                    case 0:
                                        siHuo.SetDate((string)test2["msg"]);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            //4伙接口返回信息
                            if ((int)test2["talkid"] == GUILD)
                            {                                
                                // The first non-empty '?'-separated field is parsed as an integer,
                                // and a non-numeric field leaves iship at 0, which matches neither
                                // branch. Example: "3?x" gives 3 and sets the button to 3, while
                                // "-1?" takes the retry branch.
                                int iship = 0;
                                string msg = (string)test2["msg"];
                                msg = msg.Split(new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries)[0];
                                int.TryParse(msg, out iship);
                                if (iship > 0)
                                {                                    
                                    littleMap.SetSiHuoButton(iship);                                    
                                }
                                else if (iship == -1)
                                {
                                    // A value of -1 triggers a retry. While mGetSiHuoNum is below
                                    // GUILD, mGetSiHuo becomes 3 and the GetSiHuo coroutine
                                    // starts. Once the count reaches GUILD, mGetSiHuo becomes 2
                                    // and no coroutine starts. The counter rises on every -1
                                    // either way.
                                    if (littleMap.mGetSiHuoNum < GUILD)
                                    {
                                        littleMap.mGetSiHuo = 3;
                                        // Started by name, so StopCoroutine("GetSiHuo") in case 3
                                        // with param 100 can end it.
                                        StartCoroutine("GetSiHuo");
                                    }
                                    else
                                        littleMap.mGetSiHuo = 2;
                                    littleMap.mGetSiHuoNum++;
                                }
                            }
                            else if ((int)test2["talkid"] == 1)
                            {
                                // Talkid 1 clears the button. It closes the current panel only
                                // when the UI state is SIHUO and the SiHuo panel is open.
                                littleMap.SetSiHuoButton(0);
                                if (UIPanelState == SIHUO && SIHUOPanel!=null)
                                {
                                    PanelOut(true);
                                }
                            }
                            break;
                        case 47:
                            SevenDayCz _sevenDayCzCtl = null;
                            if(sevenDayCzPanel!=null)
                            {
                                _sevenDayCzCtl = sevenDayCzPanel.GetComponent<SevenDayCz>();
                            }
                            // The component is read once. Talkids 0 and 1 each need it to be
                            // non-null, and other talkids do nothing.
                            if((int)test2["talkid"]==0)
                            {
                                if (_sevenDayCzCtl != null)
                                {
                                    _sevenDayCzCtl.SetData((string)test2["msg"]);
                                }
                            }
                            else if ((int)test2["talkid"] == 1)
                            {
                                if (_sevenDayCzCtl != null)
                                {
                                    _sevenDayCzCtl.SuccessLq((string)test2["msg"]);
                                }
                            }
                            break;
                        case 48:
                            if (attributePanel != null)
                            {
                                switch ((int)test2["talkid"])
                                {
                                    case 0:
                                        _Attribute.FaBaoInit((string)test2["msg"]);
                                        break;
                                    case 1:
                                        _Attribute.TipsData((string)test2["msg"]);
                                        break;
                                    case 2:
                                        _Attribute.TimeChange((string)test2["msg"]);
                                        break;
                                    // Talkid 10 is handled alongside 0, 1 and 2; every other
                                    // talkid is ignored.
                                    case 10:
                                        _Attribute.CritData((string)test2["msg"]);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                        case 49:
                            if (smelterPanel != null)
                            {
                                Smelter smelter = smelterPanel.GetComponent<Smelter>();
                                // The ZBHC sub-panel must exist as well as the smelter. Talkids 0,
                                // 1 and 2 map to the data, result and success handlers.
                                if (smelter.ZBHCPanel != null)
                                {
                                    ZBHC zbhcControl = smelter.ZBHCPanel.GetComponent<ZBHC>();
                                    switch ((int)test2["talkid"])
                                    {
                                        case 0:
                                            zbhcControl.GetDate((string)test2["msg"]);
                                            break;
                                        case 1:
                                            zbhcControl.HC_Result((string)test2["msg"]);
                                            break;  
                                        case 2:
                                            zbhcControl.HC_Success((string)test2["msg"]);
                                            break;
                                    }
                                }
                            }
                            break;
                        case 50:
                            // This window checks the mount script rather than MountPanel. For
                            // talkid 1 only the first non-empty '?'-separated field of msg is
                            // passed on; for example, "5?extra" sends "5".
                            if (mount != null)
                            {
                                switch ((int)test2["talkid"])
                                {
                                    case 0:
                                        mount.EquipDataHander((string)test2["msg"]);
                                        break;
                                    case 1:
                                        //正常替换装备、替换装备返回金币不足
                                        string[] mountequip = ((string)test2["msg"]).Split(new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries);
                                        mount.refreshEquipData(mountequip[0]);

                                        break;
                                }
                            }
                            break;
                    }
                    break;
                case 33793:
                    break;
                case 33792:
                    GetActivityContent(msgPara.param);
                    break;
                // limittime must be a boxed int. Any non-zero value loads the FBCOUNTTIME panel
                // with the whole payload, and 0 closes it.
                case 32774:
                    Dictionary<object, object> counttimeChuLi = (Dictionary<object, object>)msgPara.param;
                    if ((int)counttimeChuLi["limittime"] != 0)
                    {
                        SecPanel = false;
                        loadAssetBundle("FBCOUNTTIME", new loadAssetBundleComplete(loadFBCOUNT), msgPara.param);                        
                    }
                    else
                    {                        
                        ClosePanelNormal(fbcounttimePanel, FBCOUNT);                        
                    }
                    break;
                case 32775:
                    // An empty blackboard message closes the ZYZ panel. Any text either creates
                    // the panel, if it is not open, or updates the open one with the same text.
                    if (Global.mInterClient.mBlackBoardMsg == "")
                    {
                        ClosePanelNormal(zyzPanel, ZYZPANEL);
                    }
                    else
                    {
                        if (zyzPanel == null)
                        {
                            LeftTaskPanel.SetActive(false);
                            // Setting transform.parent keeps the world position, so the
                            // localPosition assignment right after it places the portrait at (138,
                            // -600, 0) inside LeftPanel.
                            OplayerS.PortraitPanel.transform.parent = LeftPanel.gameObject.transform;
                            OplayerS.PortraitPanel.transform.localPosition = new Vector3(138, -600, 0);
                            SecPanel = false;
                            loadAssetBundle("ZYZPanel", new loadAssetBundleComplete(loadZYZ), null);
                        }
                        else
                        {
                            ZYZ zyz = zyzPanel.GetComponent<ZYZ>();
                            zyz.setData(Global.mInterClient.mBlackBoardMsg);
                        }
                    }
                    break;
                case 2053:
                    //服务器取消了处理
                    break;
                case 2052:
                    break;

                //bonus拿取物品的返回消息
                case 2055:
                    // Bonus item and result messages reach the Bonus component only while the
                    // bonus panel is open. 2057 instead calls IconTalk while that panel is open.
                    if (bonusPanel != null)
                    {
                        bonusPanel.GetComponent<Bonus>().SetDate(msgPara.param);
                    }
                    break;
                //bonus的结果消息
                case 2056:
                    if (bonusPanel != null)
                    {
                        bonusPanel.GetComponent<Bonus>().SetResultDate(msgPara.param);
                    }
                    break;
                case 2057:
                    if (bonusPanel != null)
                    {
                        Global.mInterClient.IconTalk("TreasureFind", "", "Open");
                    }
                    break;
                case 3840:
                    processOpenGUIPanel(msgPara.param);
                    break;
                case 33049:
                    processNameAdd(msgPara.param);
                    break;
				case 2304:
					processActivityLevelChange(msgPara.param);
					break;
                //完成新功能开启提示条
                case 1280:
                    processNewFunction(msgPara.param);
                    break;
                //完成七日活动
                case 4352:
                    processSevenDayWindown(msgPara.param);
                    break;
                case 2064:
                    if (mallPanel != null && DisplayMap.mMallState == 2)
                    {
                        // With the mall open in state 2, guild shop data is requested again with
                        // argument 0.
                        Global.mInterClient.ReqGuildShop(0);
                    }
                    break;
                case 5376:
                    //设置好友列表
                    string touser = (string)msgPara.param;
                    // Messages 5376 to 5379 pass a non-empty string to GetResMsg with codes 1, 4,
                    // 2 and 3 respectively. A null or empty string, a missing chat panel or a
                    // missing Chat component skips the call. The (string) cast throws for any
                    // other payload type.
                    if (!string.IsNullOrEmpty(touser))
                    {
                        if (chatPanel != null)
                        {
                            Chat chatP = chatPanel.GetComponent<Chat>();
                            if (chatP != null)
                            {
                                chatP.GetResMsg(1, touser, string.Empty);
                            }
                        }
                    }
                    break;
                case 5377:
                    //设置好友列表
                    string gidacceptmsg = (string)msgPara.param;
                    if (!string.IsNullOrEmpty(gidacceptmsg))
                    {
                        if (chatPanel != null)
                        {
                            Chat chatP = chatPanel.GetComponent<Chat>();
                            if (chatP != null)
                            {
                                chatP.GetResMsg(4, gidacceptmsg, string.Empty);
                            }
                        }
                    }
                    break;
                case 5378:
                    string guildname = (string)msgPara.param;
                    if (!string.IsNullOrEmpty(guildname))
                    {
                        if (chatPanel != null)
                        {
                            Chat chatP = chatPanel.GetComponent<Chat>();
                            if (chatP != null)
                            {
                                chatP.GetResMsg(2, guildname, string.Empty);
                            }
                        }
                    }
                    break;
                case 5379:
                    string teamname = (string)msgPara.param;
                    if (!string.IsNullOrEmpty(teamname))
                    {
                        if (chatPanel != null)
                        {
                            Chat chatP = chatPanel.GetComponent<Chat>();
                            if (chatP != null)
                            {
                                chatP.GetResMsg(3, teamname, string.Empty);
                            }
                        }
                    }
                    break;
                case 5380:
                    Dictionary<object, object> chatdata = (Dictionary<object, object>)msgPara.param;
                    if(chatdata != null)
                    {
                        if (chatPanel != null)
                        {
                            Chat chatP = chatPanel.GetComponent<Chat>();
                            if (chatP != null)
                            {
                                // Code 0 carries both the message and the target name; both
                                // entries must exist and be strings.
                                chatP.GetResMsg(0, (string)chatdata["msg"], (string)chatdata["targetname"]);
                            }
                        }
                    }
                    break;
                case 5632:
                    //邮件列表
                    if(emailPanel !=null)
                    {
                         // The open mail panel gets the list first. The unread count below is
                         // computed from the same payload whether or not the panel is open.
                         EmailController email = emailPanel.GetComponent<EmailController>();
                         if (email != null)
                         {
                             email.LoadEmail(msgPara.param);
                         }
                    }
                    // This is a direct cast: another payload type throws, while a null list skips
                    // the count and leaves the label as it was.
                    List<Dictionary<string, int>> elists = (List<Dictionary<string, int>>)msgPara.param;
                    if (elists != null)
                    {
                        //计算未读邮件
                        int allnum = 0;
                        // Unread mail is counted by istate 0. Example: istate values 0, 1 and 0
                        // give 2, so the label shows "2" and "EMail" is sent as true. A list with
                        // every mail read sends 0 and false.
                        for (int i = 0; i < elists.Count;i++)
                        {
                            if (elists[i]["istate"] == 0)
                            {
                                allnum++;
                            }
                        }
                        Rotary._LeftTopController.mEmailNumLab.text = allnum.ToString();
						littleMap.SetActivityParam();
                        Dictionary<string, bool> EmailParam = new Dictionary<string, bool>();
                        if (allnum == 0)
                        {
                            EmailParam.Add("EMail", false);
                        }
                        else
                        {
                            EmailParam.Add("EMail", true);
                        }
                        // The badge flag goes out as msgType 5, with a one-entry dictionary keyed
                        // "EMail".
                        GarteRel.Msgparam popo = new GarteRel.Msgparam();
                        popo.msgType = 5;
                        popo.param = EmailParam;
                        uiToui(popo);
                    }
                    break;
                case 5633:
                    //get邮件标题
                    if (emailPanel != null)
                    {
                        EmailController email = emailPanel.GetComponent<EmailController>();
                        if (email != null)
                        {
                            email.GetEmailTitle(msgPara.param);
                        }
                    }

                    break;
                case 5634:
                    //读取邮件内容
                    if (emailPanel != null)
                    {
                        EmailController email = emailPanel.GetComponent<EmailController>();
                        if (email != null)
                        {
                            email.GetEmailContent(msgPara.param);
                        }
                    }
                    break;
                case 5635:
                    //首先更新按钮的标志
                    int allnum3 = 0;
                    // The current count is read back from the label text. If the text does not
                    // parse, TryParse yields 0 and the new mail makes the count 1. Example: "2"
                    // becomes "3".
                    int.TryParse(Rotary._LeftTopController.mEmailNumLab.text,out allnum3);
                    allnum3 += 1;
                    Rotary._LeftTopController.mEmailNumLab.text = allnum3.ToString();
					littleMap.SetActivityParam();
                    Dictionary<string, bool> EmailParam1 = new Dictionary<string, bool>();
                    // One new mail sets the flag to true directly, with no list scan.
                    EmailParam1.Add("EMail", true);
                    GarteRel.Msgparam popo1 = new GarteRel.Msgparam();
                    popo1.msgType = 5;
                    popo1.param = EmailParam1;
                    uiToui(popo1);
                    // The new mail is added to the panel after the badge update, and only when
                    // both the panel and its controller exist.
                    if (emailPanel != null)
                    {
                        EmailController email = emailPanel.GetComponent<EmailController>();
                        if (email != null)
                        {
                            email.AddEmail(msgPara.param);
                        }
                    }
                    break;
                case 5636:
                    //删除邮件
                     if (emailPanel != null)
                     {
                         EmailController email = emailPanel.GetComponent<EmailController>();
                         if (email != null)
                         {
                             email.DeleteEmail(msgPara.param);
                         }
                     }
                    break;
                case 5637:
                    if (emailPanel != null)
                    {
                        EmailController email = emailPanel.GetComponent<EmailController>();
                        if (email != null)
                        {
                            email.SuccessLingqu(msgPara.param);
                        }
                    }
                    break;
                case 34055:
                    if (smelterPanel != null)
                    {
                        Smelter smelter = smelterPanel.GetComponent<Smelter>();
                        if (smelter.EquipIntensifyPanel != null)
                        {                            
                            EquipIntensify equipIntensify = smelter.EquipIntensifyPanel.GetComponent<EquipIntensify>();
                            equipIntensify.OneKeyResult(msgPara.param);
                        }
                    }
                    break;
                case 5889:
                    //坐骑升阶
                    if (MountPanel != null)
                    {
                        mount.AttribluteUp();
                    }
                    break;
                case 32776:
                    // param must be a boxed int player id. Comparing it with a uint converts both
                    // to long, so a negative id never matches the target.
                    int playerID = (int)msgPara.param;
                    if (DisplayMap.mTarget != null && playerID == (uint)DisplayMap.mTarget.mParam)
                    {
                        //角色升阶成功，改变主角名字显示信息
                        _DisplayGround._LeftTopController.SetMainPlayerName();
                        // When no promotion tip is showing, one is shown: other panels are pushed
                        // out, TipsPanelState is set and TipsNum gets ZHUANSHENSUCESS, and
                        // SetTipsPanel receives the id. When a tip is already showing, it is
                        // closed instead.
                        if (ZhuanshengSuccessTip == null)
                        {
                            PanelOut(true);
                            TipsPanelState = ZHUANSHENSUCESS;
                            TipsNum.Add(ZHUANSHENSUCESS);
                            SetTipsPanel(msgPara.param);

                            if (DisplayMap.mTarget != null)
                            {
                                DisplayMap.SetGhostName(Global.mInterClient.mMainCharacter, DisplayMap.mTarget);
                            }
                        }
                        else
                        {
                            ClosePanel(ZHUANSHENSUCESS, true);
                        }
                    }
                    else if (DisplayMap.mLayerMid != null)
                    {
                        //头顶阶位改变                        
                        DisplayPixesObject other = DisplayMap.mLayerMid.find_object((uint)playerID);
                        // mGhosts is keyed by the id's decimal string, so player 1234 is looked up
                        // as "1234". The lookup runs under the same lock this method uses
                        // elsewhere on that dictionary.
                        InterGhost com = null;
                        lock (Global.mInterClient.mMap.mGhosts)
                        {
                            if (Global.mInterClient.mMap.mGhosts.ContainsKey(playerID.ToString()))
                            {
                                com = Global.mInterClient.mMap.mGhosts[playerID.ToString()];
                            }
                        }
                        // The name is redrawn only when both the display object and the ghost data
                        // are found.
                        if (other != null && com != null)
                        {
                            //另一个角色
                            DisplayMap.SetGhostName(com, (DisplayObjectPlayer)other);
                        }
                    }
                    // The effect is sent only for the main target. It goes through
                    // _gameMsgReceive.interTogame rather than uiToui, and carries the target's id
                    // as both paramID and ownerID, along with its pixel position.
                    if (DisplayMap.mTarget != null && playerID == (uint)DisplayMap.mTarget.mParam)
                    {
                        //主角光效
                        Dictionary<object, object> eff_param = new Dictionary<object, object>();
                        eff_param["skill_name"] = "skill602";
                        eff_param["skill_type"] = 602;
                        eff_param["paramID"] = DisplayMap.mTarget.mParam;
                        eff_param["resID"] = 0;
                        eff_param["ownerID"] = DisplayMap.mTarget.mParam;
                        eff_param["paramX"] = DisplayMap.mTarget.mPixelPositionX;
                        eff_param["paramY"] = DisplayMap.mTarget.mPixelPositionY;

                        GarteRel.Msgparam ms = new GarteRel.Msgparam();
                        ms.msgType = 33033;
                        ms.param = eff_param;
                        _gameMsgReceive.interTogame(ms);
                    }
                    break;
            }

            }
            finally
            {
                // Dequeue removes whatever is at the head, which is the message peeked above as
                // long as nothing else has removed entries in the meantime. The Count check avoids
                // the InvalidOperationException that Dequeue throws on an empty queue.
                lock (queue)
                {
                    if (queue.Count > 0)
                    {
                        queue.Dequeue();
                        // count is refreshed only when an item was removed. If the queue was
                        // empty, the stale value sends the loop back to the empty check under the
                        // lock, which ends it.
                        count = queue.Count;
                    }
                }
            }
        }        
    }
}
