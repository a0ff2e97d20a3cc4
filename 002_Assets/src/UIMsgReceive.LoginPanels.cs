/*
 * Loader callbacks for login-flow screens, in-game panels and pop-up tips; loadAssetBundle hands
 * each one its loaded prefab and an optional param. Nearly every callback creates its panel only
 * when the matching GameObject field is still null, parents it under a container transform
 * (Windows, Login, _BGController, mSettingTran or the chat root), then sets its scale and local
 * position. In-game panels also need UIPanelState to equal their constant and, for most, an open
 * flag to be set. Each login-flow panel closes every other login-flow panel through
 * ClosePanel(..., true), restarts the scene music when needed and reschedules changeLoadingBG.
 * Task tips stack as a moving column of at most three.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class UIMsgReceive : MonoBehaviour
{
    /// <summary>
    /// Does nothing unless ChangTipsopenFlag is set and no tip panel exists, so a call made while
    /// one is showing drops its param. The panel starts at 1% scale and iTween grows it to full
    /// size in 0.3 s, which gives a linear pop-in.
    /// </summary>
    private void loadChangItemTips(UnityEngine.Object prefab, object param)
    {
        if (ChangTipsopenFlag)
        {
            if (changItemTipsPanel == null)
            {
                changItemTipsPanel = (GameObject)Instantiate(prefab);
                changItemTipsPanel.transform.parent = Windows.transform;
                changItemTipsPanel.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
                // Placed 433 units left of the right anchor and 208 above the bottom anchor; z
                // -150 sets its depth.
                changItemTipsPanel.transform.localPosition = new Vector3(rightAnchor.transform.localPosition.x - 433f, DownAnchor.transform.localPosition.y + 208f, -150f);
                iTween.ScaleTo(changItemTipsPanel, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true));
                ChangItemTips _ChangItemTips = changItemTipsPanel.GetComponent<ChangItemTips>();
                // The back-reference is set before AddChangItemTip so the tip component can call
                // this receiver while it fills itself from param.
                _ChangItemTips._UIMsgReceive = this;
                _ChangItemTips.AddChangItemTip(param);
            }
        }
    }

    /// <summary>
    /// Same pop-in pattern as loadChangItemTips, gated by VipAlertFlag, at offsets -484 and +199
    /// from the anchors and z -160; param is not read.
    /// </summary>
    private void loadVipAlertTips(UnityEngine.Object prefab, object param)
    {
        if (VipAlertFlag)
        {
            if (vipalertPanel == null)
            {
                vipalertPanel = (GameObject)Instantiate(prefab);
                vipalertPanel.transform.parent = Windows.transform;
                vipalertPanel.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
                vipalertPanel.transform.localPosition = new Vector3(rightAnchor.transform.localPosition.x - 484f, DownAnchor.transform.localPosition.y + 199f, -160f);
                iTween.ScaleTo(vipalertPanel, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true));
                VIPAlert _vipAlert = vipalertPanel.GetComponent<VIPAlert>();
            }
        }
    }

    /// <summary>
    /// Unlike the other tips, this one appears at full size with no tween, centred horizontally and
    /// 130 units below the top anchor.
    /// </summary>
    private void loadZhuangShengSuccessTip(UnityEngine.Object prefab, object param)
    {
        if (ZhuanShengSuccessFlag)
        {
            if (ZhuanshengSuccessTip == null)
            {
                ZhuanshengSuccessTip = (GameObject)Instantiate(prefab);
                ZhuanshengSuccessTip.transform.parent = Windows.transform;
                ZhuanshengSuccessTip.transform.localScale = new Vector3(1f, 1f, 1f);
                ZhuanshengSuccessTip.transform.localPosition = new Vector3(0, TopAnchor.transform.localPosition.y - 130f, -330f);
            }
        }
    }

    //<summary>
    //LoadTaskTips
    //</summary>
    private void loadTaskTips(UnityEngine.Object prefab, object param)
    {
        // A null param is dropped here, so a tip with no content never enters the stack that
        // AddTaskTips keeps.
        if (param != null)
        {
            AddTaskTips(prefab, param);
        }        
    }

    /// <summary>
    /// mTSTIPSList and mTSTIPSPositionList are parallel lists: index i holds a tip object and its
    /// target position. Each new tip pushes the existing ones up by 80 units, then joins at (0,
    /// -224). Example: the first tip sits at y -224. A second call moves it to -144 and adds a new
    /// one at -224. A third call leaves them at -64, -144 and -224.
    /// </summary>
    private void AddTaskTips(UnityEngine.Object prefab, object param)
    {
        if (TaskTipsopenFlag)
        {
            if (mTSTIPSList.Count > 0)
            {
                Vector3 pos = new Vector3(0, 0, 0);
                for (int i = 0; i < mTSTIPSList.Count; i++)
                {
                    // Re-activates any tip that was hidden when it was added, in case its earlier
                    // MoveOver callback never ran.
                    mTSTIPSList[i].SetActive(true);

                    // Stops a tween still running from a quick earlier call, so two MoveTo tweens
                    // never fight over the same object.
                    iTween.Stop(mTSTIPSList[i]);

                    // The target is taken from the stored position, not the current transform.
                    // Offsets therefore build up correctly even when the previous tween was cut
                    // short.
                    pos = mTSTIPSPositionList[i];
                    pos = pos + new Vector3(0, 80f, 0);
                    mTSTIPSPositionList[i] = pos;

                    // Only the newest existing tip gets the MoveOver callback, and its 0.2 s move
                    // ends before the 0.3 s moves of the older tips.
                    if (i == mTSTIPSList.Count - 1)
                    {

                        iTween.MoveTo(mTSTIPSList[i], iTween.Hash("position", pos, "time", 0.2f, "islocal", true,
                                "EaseType", iTween.EaseType.linear, "oncomplete", "MoveOver", "oncompleteTarget", this.gameObject));
               
                    }
                    else
                    {
                        iTween.MoveTo(mTSTIPSList[i], iTween.Hash("position", pos, "time", 0.3f, "islocal", true,
                                  "EaseType", iTween.EaseType.linear));
                        
                    }
                }
            }
 
            int tempLength = mTSTIPSList.Count;
            GameObject taskTips = (GameObject)Instantiate(prefab);

            taskTips.transform.parent = Windows.transform;

            taskTips.transform.localScale = Vector3.one;
           
            taskTips.transform.localPosition = new Vector3(0, -224f, -310f);

            // The new tip stays hidden while the older ones slide up. MoveOver shows it, because
            // by then it has already been added to mTSTIPSList.
            if (mTSTIPSList.Count > 0)
            {
                taskTips.SetActive(false);
            }

            TaskTips tiptask = taskTips.GetComponent<TaskTips>();
            tiptask.AddTaskTips(param);
            // The list is trimmed only after the shift, so it holds at most three tips: with 3
            // present, the oldest is destroyed, leaving 2, and the new one makes 3 again.
            if (mTSTIPSList.Count >= 3)
            {
                Destroy(mTSTIPSList[0]);
                mTSTIPSList.RemoveAt(0);
                mTSTIPSPositionList.RemoveAt(0);
            }

            // Both lists are appended together so their indices stay aligned. The stored position
            // is the start position (0, -224, -310), which the next call raises by 80.
            mTSTIPSPositionList.Add(taskTips.transform.localPosition);
            mTSTIPSList.Add(taskTips);
        }
    }

    /// <summary>
    /// Runs as the iTween oncomplete on this GameObject. It activates every tip in the list, which
    /// includes the one hidden when it was added.
    /// </summary>
    private void MoveOver()
    {
        if (mTSTIPSList.Count >= 0)
        {
            foreach (GameObject mTSTIPS in mTSTIPSList)
            {
                mTSTIPS.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Needs UIPanelState == CHAT, ChatopneFlag and no existing chat panel. The channel is chosen
    /// from one-shot flags: a private chat when isChatPersonal is set, an item display when
    /// isShowEquip is set, otherwise the world channel. isChatPersonal wins if both flags are set.
    /// </summary>
    private void loadChat(UnityEngine.Object prefab, object param)
    {
        if (UIPanelState == CHAT)
        {
            if (ChatopneFlag)
            {
                if (chatPanel == null)
                {
                    chatPanel = (GameObject)Instantiate(prefab);
                    Global.UIOpenSound();
                    // Parented under the chat message object, not Windows, at z -200.
                    chatPanel.transform.parent = _ChatMessage.gameObject.transform; ;
                    chatPanel.transform.localScale = Vector3.one;
                    chatPanel.transform.localPosition = new Vector3(0, 0, -200f);
                    JiaZai.SetActive(false);
                    Chat _Chat = chatPanel.GetComponent<Chat>();
                    // param must be a string or null; any other type throws InvalidCastException
                    // at this cast.
                    string name = (string)param;
                    if (isChatPersonal)
                    {
                        // Each flag is cleared when it is used, so the next open falls back to the
                        // world channel unless a caller sets the flag again.
                        isChatPersonal = false;
                        _Chat.SelectTalkChanel(false,name);//私聊
                    }
                    else if (isShowEquip)
                    {
                        isShowEquip = false;
                        _Chat.ShowItem(name);
                    }
                    else
                    {
                        _Chat.SelectTalkChanel(true, string.Empty);//默认世界
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gated like the chat panel. param must be a Dictionary&lt;object, object&gt; holding "srcid"
    /// as a boxed uint and "msg" as a string. A non-dictionary param makes st null and the indexing
    /// throw, and a boxed int under "srcid" fails the (uint) unboxing.
    /// </summary>
    private void loadSpriteTower(UnityEngine.Object prefab, object param)
    {
        if (UIPanelState == SPRITETOWER)
        {
            if (SpriteToweropenFlag)
            {
                if (spriteTowerPanel == null)
                {
                    spriteTowerPanel = (GameObject)Instantiate(prefab);
                    Global.UIOpenSound();
                    spriteTowerPanel.transform.parent = _BGController.transform;
                    spriteTowerPanel.transform.localScale = Vector3.one;
                    spriteTowerPanel.transform.localPosition = new Vector3(0, 0, -80f);
                    JiaZai.SetActive(false);
                    Dictionary<object, object> st = param as Dictionary<object, object>;
                    SpriteTower _st = spriteTowerPanel.GetComponent<SpriteTower>();
                    _st.ShowSpriteTower((uint)st["srcid"], (string)st["msg"]);
                }
            }
        }
    }

    /// <summary>
    /// Opens the NPC map under _BGController at the origin, once per instance, when the state and
    /// flag match.
    /// </summary>
    private void loadNpcMap(UnityEngine.Object prefab, object param)
    {
        if (UIPanelState == NPCMAPPANEL)
        {
            if (NpcMapopenFlag)
            {
                if (npcMapPanel == null)
                {
                    npcMapPanel = (GameObject)Instantiate(prefab);
                    Global.UIOpenSound();
                    npcMapPanel.transform.parent = _BGController.transform;
                    npcMapPanel.transform.localScale = Vector3.one;
                    npcMapPanel.transform.localPosition = new Vector3(0, 0, 0);
                    JiaZai.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Unlike the other gated panels, the hook panel is parented under mSettingTran.
    /// </summary>
    private void loadHookPanel(UnityEngine.Object prefab, object param)
    {
        if (UIPanelState == HOOKPANEL)
        {
            if (HookopenFlag)
            {
                if (hookPanel == null)
                {
                    hookPanel = (GameObject)Instantiate(prefab);
                    Global.UIOpenSound();
                    hookPanel.transform.parent = mSettingTran;
                    hookPanel.transform.localScale = Vector3.one;
                    hookPanel.transform.localPosition = new Vector3(0, 0, 0);
                    JiaZai.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Parented under Windows at the origin and, unlike most gated panels, plays no open sound.
    /// </summary>
    private void loadGiftPanel(UnityEngine.Object prefab, object param)
    {
        if (UIPanelState == GIFTPANEL)
        {
            if (GiftopenFlag)
            {
                if (giftPanel == null)
                {
                    giftPanel = (GameObject)Instantiate(prefab);
                    giftPanel.transform.parent = Windows.transform; //ui下实例的 需要挂在windows下才有效
                    giftPanel.transform.localScale = Vector3.one;
                    giftPanel.transform.localPosition = new Vector3(0, 0, 0);
                    JiaZai.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Creates the shared login background hidden, under Login, then lets mBgState decide what
    /// happens next. State 1 opens the login panel if none exists. State 3 shows the background at
    /// once. States 2 and any other leave it hidden until a login-flow panel activates it.
    /// </summary>
    private void loadBgPanel(UnityEngine.Object prefab, object param)
    {
        if (bgPanel == null)
        {
            bgPanel = (GameObject)Instantiate(prefab);
            bgPanel.transform.parent = Login.transform;
            bgPanel.transform.localScale = Vector3.one;
            bgPanel.transform.localPosition = new Vector3(0, 0, -40f);
            bgPanel.SetActive(false);

            switch (mBgState)
            {
                case 1: //login界面
                    if (loginPanel == null)
                    {
                        OpenLoginUI(LOGINPANEL, null);
                        // Resetting mBgState to -1 stops a later call from reopening the login
                        // panel automatically.
                        mBgState = -1;
                    }                 
                    break;

                case 2: //角色选择界面
                    break;

                case 3: //创建角色
                    bgPanel.SetActive(true);
                    break;

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The order of steps is: show or defer the background, create the panel, restart the music,
    /// request the loading background if needed, show a network error for the "NetworkTips" param,
    /// schedule the bulletin, close the other login-flow panels, then reschedule changeLoadingBG.
    /// </summary>
    private void loadLogin(UnityEngine.Object prefab, object param)
    {
        if (loginPanel == null)
        {
            if (bgPanel != null)
            {
                bgPanel.SetActive(true);
            }
            else
            {
                // The background is not loaded yet, so mDelayToShowBg records that it should be
                // shown once it exists.
                mDelayToShowBg = true;
            }
            loginPanel = (GameObject)Instantiate(prefab);
            loginPanel.transform.parent = Login.transform;
            loginPanel.transform.localScale = Vector3.one;
            loginPanel.transform.localPosition = new Vector3(0, 0, -100f);

            // The loop sound is always stopped. The scene track is restarted only when nothing is
            // playing or the clip differs from _10300, so moving between login screens does not
            // restart music that is already running. The same block appears in each login-flow
            // loader.
            _tenLoopSound.audio.Stop();
            if (!_sceneSound.audio.isPlaying ||
                   _sceneSound.audio.clip != _sceneSound._10300)
            {
                _sceneSound.audio.Stop();
                _sceneSound._10300 = Resources.Load("Audio/10300", typeof(AudioClip)) as AudioClip;
                _sceneSound.PlaySound(10300);
            }

            // Starts the chain loadLoadingBgPanel, then StartLoadLoading after 0.5 s, then
            // loadLoading. loadLoading hides mBg, so once that chain has run, reopening login does
            // not request it again.
            if (_LoginController.mBg.activeSelf)
            {
                if (loadingPanel == null)
                {
                    loadAssetBundle("LoadingBgPanel", loadLoadingBgPanel, null);
                }
            }

            if (param != null)
            {
                string st = (string)param;
                if (st == "NetworkTips")
                {
                    //连接服务器失败了
                    _LoginController.tipsText.text = "登陆失败，请稍后再试！";
                    _LoginController.mAuthenTips.SetActive(true);
                }
            }
            // Invoke looks the method up by name, so renaming ShowBullentin breaks this 0.1 s
            // delayed call without a compile error.
            Invoke("ShowBullentin", 0.1f);

            // Every other login-flow panel that exists is closed, leaving only the login panel.
            // The sibling loaders repeat this list, each leaving out their own panel.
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

            // Cancelling first keeps only one pending changeLoadingBG, even when several panels
            // open within 0.15 s of each other.
            CancelInvoke("changeLoadingBG");
            Invoke("changeLoadingBG", 0.15f);

        }
    }

    //展示公告
    void ShowBullentin()
    {
        // The bulletin is skipped while DisplayMap.mTarget is set.
        if (DisplayMap.mTarget != null)
        {
            return;
        }
        _LoginController.GetBullentin(true);
    }

    /// <summary>
    /// The background is handled at once, but the panel is created in a coroutine after a 0.2 s
    /// wait. The null check runs after that wait, so a panel created by an earlier pending
    /// coroutine makes a later one do nothing.
    /// </summary>
    private void loadSelectChar(UnityEngine.Object prefab, object param)
    {
        if (bgPanel != null)
        {
            bgPanel.SetActive(true);
        }
        else
        {
            mDelayToShowBg = true;
        }
        StartCoroutine(LoadAssetBuddle(prefab, param));

    }

    IEnumerator LoadAssetBuddle(UnityEngine.Object prefab, object param)
    {
        // 等待一下下面执行 防止Loading的时候卡
        yield return new WaitForSeconds(0.2f);

        if (selectCharacterPanel == null)
        {
            selectCharacterPanel = (GameObject)Instantiate(prefab);
            selectCharacterPanel.transform.parent = Login.transform;
            selectCharacterPanel.transform.localScale = Vector3.one;
            selectCharacterPanel.transform.localPosition = new Vector3(0, 0, -100f);
            SelectCharacter selectChar = selectCharacterPanel.GetComponent<SelectCharacter>();
            // The panel is filled from the character list already held by Global.mInterClient.
            selectChar.init(Global.mInterClient.mCharList);

            _tenLoopSound.audio.Stop();
            if (!_sceneSound.audio.isPlaying ||
                   _sceneSound.audio.clip != _sceneSound._10300)
            {
                _sceneSound.audio.Stop();
                _sceneSound._10300 = Resources.Load("Audio/10300", typeof(AudioClip)) as AudioClip;
                _sceneSound.PlaySound(10300);
            }

            CancelInvoke("changeLoadingBG");
            Invoke("changeLoadingBG", 0.15f);

            if (loginPanel != null)
            {
                ClosePanel(LOGINPANEL, true);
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
        }
    }

    /// <summary>
    /// loadController is only assigned in loadLoading, so this delayed call does nothing until the
    /// loading panel exists.
    /// </summary>
    private void changeLoadingBG()
    {
        if (loadController != null)
        {
            loadController.UpdateLoadingBg();
        }
    }

    /// <summary>
    /// Unlike loadLogin and loadSelectChar, a missing bgPanel is not flagged through mDelayToShowBg
    /// here.
    /// </summary>
    private void loadCreatChar(UnityEngine.Object prefab, object param)
    {
        if (createCharacterPanel == null)
        {
            if (bgPanel != null)
            {
                bgPanel.SetActive(true);
            }

            createCharacterPanel = (GameObject)Instantiate(prefab);
            createCharacterPanel.transform.parent = Login.transform;
            createCharacterPanel.transform.localScale = Vector3.one;
            createCharacterPanel.transform.localPosition = new Vector3(0, 0, -100f);

            _tenLoopSound.audio.Stop();
            if (!_sceneSound.audio.isPlaying ||
                   _sceneSound.audio.clip != _sceneSound._10300)
            {
                _sceneSound.audio.Stop();
                _sceneSound._10300 = Resources.Load("Audio/10300", typeof(AudioClip)) as AudioClip;
                _sceneSound.PlaySound(10300);
            }

            CancelInvoke("changeLoadingBG");
            Invoke("changeLoadingBG", 0.15f);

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

            if (connectAgainTipsPanel != null)
            {
                ClosePanel(CONNECTAGAINTIPS, true);
            }

            if (noNetworkTipsPanel != null)
            {
                ClosePanel(NONETWORKTIPS, true);
            }
        }
    }

    /// <summary>
    /// Same steps as loadCreatChar: show the background if present, create, restart the music,
    /// reschedule the loading background, then close the other login-flow panels.
    /// </summary>
    private void loadNotice(UnityEngine.Object prefab, object param)
    {
        if (noticePanel == null)
        {
            if (bgPanel != null)
            {
                bgPanel.SetActive(true);
            }

            noticePanel = (GameObject)Instantiate(prefab);
            noticePanel.transform.parent = Login.transform;
            noticePanel.transform.localScale = Vector3.one;
            noticePanel.transform.localPosition = new Vector3(0, 0, -100f);

            _tenLoopSound.audio.Stop();
            if (!_sceneSound.audio.isPlaying ||
                   _sceneSound.audio.clip != _sceneSound._10300)
            {
                _sceneSound.audio.Stop();
                _sceneSound._10300 = Resources.Load("Audio/10300", typeof(AudioClip)) as AudioClip;
                _sceneSound.PlaySound(10300);
            }

            CancelInvoke("changeLoadingBG");
            Invoke("changeLoadingBG", 0.15f);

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
        }
    }

    private void loadRegister(UnityEngine.Object prefab, object param)
    {
    }

    /// <summary>
    /// Besides the usual login-flow steps, JiaZai is moved to x 137 and y 0, keeping its z, before
    /// the panel is created.
    /// </summary>
    private void loadSelectServ(UnityEngine.Object prefab, object param)
    {
        if (selectServerPanel == null)
        {
            if (bgPanel != null)
            {
                bgPanel.SetActive(true);
            }
            JiaZai.transform.localPosition = new Vector3(137, 0, JiaZai.transform.localPosition.z);
            selectServerPanel = (GameObject)Instantiate(prefab);
            selectServerPanel.transform.parent = Login.transform;
            selectServerPanel.transform.localScale = Vector3.one;
            selectServerPanel.transform.localPosition = new Vector3(0, 0, -100f);

            _tenLoopSound.audio.Stop();
            if (!_sceneSound.audio.isPlaying ||
                   _sceneSound.audio.clip != _sceneSound._10300)
            {
                _sceneSound.audio.Stop();
                _sceneSound._10300 = Resources.Load("Audio/10300", typeof(AudioClip)) as AudioClip;
                _sceneSound.PlaySound(10300);
            }

            CancelInvoke("changeLoadingBG");
            Invoke("changeLoadingBG", 0.15f);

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
        }
    }

    /// <summary>
    /// The delayed StartLoadLoading is scheduled even when the background panel already existed, so
    /// every call requests the Loading asset again. loadLoading's null check prevents a duplicate
    /// panel.
    /// </summary>
    private void loadLoadingBgPanel(UnityEngine.Object prefab, object param)
    {
        if (loadingBgPanel == null)
        {
            loadingBgPanel = (GameObject)Instantiate(prefab);
            loadingBgPanel.transform.parent = Login.transform;
            loadingBgPanel.transform.localScale = Vector3.one;
            loadingBgPanel.transform.localPosition = new Vector3(0, 0, 0);
        }

        Invoke("StartLoadLoading", 0.5f);
    }

    private void StartLoadLoading()
    {
        loadAssetBundle("Loading", loadLoading, null);
    }

    /// <summary>
    /// Creates the loading panel and caches its LoadingPanel for changeLoadingBG. mBackState then
    /// chooses the cleanup: 1 clears login data, 2 clears character-selection data, and any other
    /// value clears nothing.
    /// </summary>
    private void loadLoading(UnityEngine.Object prefab, object param)
    {
        if (loadingPanel == null)
        {
            loadingPanel = (GameObject)Instantiate(prefab);
            loadingPanel.transform.parent = Login.transform;
            loadingPanel.transform.localScale = Vector3.one;
            loadingPanel.transform.localPosition = new Vector3(0, 0, -10);
            loadController = loadingPanel.GetComponent<LoadingPanel>();

            switch (mBackState)
            {
                case 1: //login界面
                    CleanLoginData();
                    break;

                case 2: //角色选择界面
                    CleanSelectCharData();
                    break;

                case 3: //创建角色
                    break;

                default:
                    break;
            }

            // Hiding mBg means later loadLogin calls skip the loading-background request.
            _LoginController.mBg.SetActive(false);
        }
    }

    /// <summary>
    /// Closes every other login-flow panel, connectAgainTips included, and stops the network check.
    /// It sets mBgState to 3 so a later loadBgPanel shows its background at once, then sends a
    /// Msgparam with msgType 5142 through uiToui.
    /// </summary>
    private void loadNoNetworkTips(UnityEngine.Object prefab, object param)
    {
        if (noNetworkTipsPanel == null)
        {
            if (bgPanel != null)
            {
                bgPanel.SetActive(true);
            }
            noNetworkTipsPanel = (GameObject)Instantiate(prefab);
            noNetworkTipsPanel.transform.parent = Login.transform;
            noNetworkTipsPanel.transform.localScale = Vector3.one;
            noNetworkTipsPanel.transform.localPosition = new Vector3(0, 0, -200);

            CancelInvoke("changeLoadingBG");
            Invoke("changeLoadingBG", 0.15f);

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

            _LoginController.mCheckNet = false;
            mBgState = 3; //置为创建角色状态
            GarteRel.Msgparam param2 = new GarteRel.Msgparam();
            param2.msgType = 5142;
            uiToui(param2);
        }
    }

    /// <summary>
    /// Unlike the other login-flow loaders, this one does not show the background, restart the
    /// music or reschedule changeLoadingBG; it only creates its panel and closes the others.
    /// </summary>
    private void loadConnectAgainTips(UnityEngine.Object prefab, object param)
    {
        if (connectAgainTipsPanel == null)
        {
            connectAgainTipsPanel = (GameObject)Instantiate(prefab);
            connectAgainTipsPanel.transform.parent = Login.transform;
            connectAgainTipsPanel.transform.localScale = Vector3.one;
            connectAgainTipsPanel.transform.localPosition = new Vector3(0, 0, -200);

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

            if (noNetworkTipsPanel != null)
            {
                ClosePanel(NONETWORKTIPS, true);
            }
        }
    }

    /// <summary>
    /// Gated on UIPanelState == NEWPLAYERTIPS but, unlike the in-game panels, parented under Login,
    /// 123 units left of centre.
    /// </summary>
    private void loadNewPlayerTips(UnityEngine.Object prefab, object param)
    {
        if (UIPanelState == NEWPLAYERTIPS)
        {
            if (newPlayerTipsPanel == null)
            {
                newPlayerTipsPanel = (GameObject)Instantiate(prefab);
                Global.UIOpenSound();
                newPlayerTipsPanel.transform.parent = Login.transform;
                newPlayerTipsPanel.transform.localScale = Vector3.one;
                newPlayerTipsPanel.transform.localPosition = new Vector3(-123f, 0, -200f);
                JiaZai.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Needs UIPanelState == RCHDTIPS and RCHDtipsFlag. It is parented under Windows like the other
    /// UI-created panels.
    /// </summary>
    private void loadRCHDTips(UnityEngine.Object prefab, object param)
    {
        if (UIPanelState == RCHDTIPS)
        {
            if (RCHDtipsFlag)
            {
                if (RCHDtips == null)
                {
                    RCHDtips = (GameObject)Instantiate(prefab);
                    RCHDtips.transform.parent = Windows.transform;//ui下实例的 需要挂在windows下才有效
                    RCHDtips.transform.localScale = Vector3.one;
                    RCHDtips.transform.localPosition = new Vector3(0, 0, -200f);
                    JiaZai.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Has no state or flag gate, so any call creates the panel when none exists.
    /// </summary>
    private void loadRevival(UnityEngine.Object prefab, object param)
    {
        if (RevivalPanel == null)
        {
            RevivalPanel = (GameObject)Instantiate(prefab);
            RevivalPanel.transform.parent = Windows.transform;//ui下实例的 需要挂在windows下才有效
            RevivalPanel.transform.localScale = Vector3.one;
            RevivalPanel.transform.localPosition = new Vector3(0, 0, -200f);
        }
    }

    /// <summary>
    /// After the usual gates, the panel goes under _BGController 8 units below centre.
    /// _GamePanelOut.OutTarget is pointed at QUITKAIFU, the KaifuActivityPanel is cached in
    /// kaifuController, and JiaZai is moved to x 100, keeping its y and z.
    /// </summary>
    private void loadKaifu(UnityEngine.Object prefab, object param)
    {
        if (UIPanelState == KAIFU)
        {
            if (KaifuPanelFlag)
            {
                if (kaifuPanel == null)
                {
                    kaifuPanel = (GameObject)Instantiate(prefab);
                    kaifuPanel.transform.parent = _BGController.transform;
                    kaifuPanel.transform.localScale = Vector3.one;
                    kaifuPanel.transform.localPosition = new Vector3(0, -8f, 0);
                    _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITKAIFU;
                    kaifuController = kaifuPanel.GetComponent<KaifuActivityPanel>();
                    JiaZai.transform.localPosition = new Vector3(100, JiaZai.transform.localPosition.y, JiaZai.transform.localPosition.z);
                }
            }
        }
    }
}
