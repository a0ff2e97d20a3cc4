/*
 * Shows chat lines, scrolling notices and pop-up tips, and runs equipment upgrade checks.
 * Server-facing handlers such as FreshRecieveMessage, ShowSystemMessage, GetMoneyMessage and
 * GetEquipMessage only format text and append it to queues: RecieveMessage with messageType,
 * tipMess, activityMess, and ItemTypeid with ItemPosition. Update drains those queues once
 * DisplayMap.mGround.initflag is 2, taking at most one entry per queue per frame. Chat lines
 * become HTML prefabs stacked by ReedFromList and destroyed ten seconds after the last one
 * arrives. Tips pass through AddTips into a timed queue that InitTips and MoveTips slide upward,
 * with at most three on screen. Link and name clicks open item-tip or button panels, and results
 * go out through Global.mUIReceive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using InterMsg;
using UnityEngine;

/// <summary>
/// Most public handlers cast their object argument to Dictionary&lt;object, object&gt;;
/// GetEquipMessage casts to Dictionary&lt;string, int&gt; instead. A payload of another type, a
/// missing key or a value of the wrong type throws before anything is queued. The handlers only
/// enqueue, and the display work happens later in Update.
/// </summary>
public class ChatMessage : MonoBehaviour
{
    /// <summary>
    /// While true, GetEquipMessage drops incoming item messages and schedules SetCancelTrans to set
    /// this back to false after 0.5 seconds, so one suppression window covers every message that
    /// arrives within it.
    /// </summary>
    public static bool isCancelTrans = false;
    public UIMsgReceive m_uiMsg;

    /// <summary>
    /// ChanelStr and colorStr are indexed by the same chat type number, 0 to 6. Both arrays must
    /// keep seven entries in the same order, or AddChatMessage would pair a channel tag with the
    /// wrong colour or index past the end.
    /// </summary>
    string[] ChanelStr = { "[私聊]", "[普通]", "[队伍]", "[公会]", "[世界]", "[喇叭]", "[系统]"};
    /// <summary>
    /// Each entry ends in '&gt;', so HtmlColor followed by an entry forms a complete opening font
    /// tag. For chat type 2, the result is "&lt;font color=#00b0f0&gt;" followed by the third
    /// channel tag.
    /// </summary>
    string[] colorStr = { "3E75A6>", "ffc000>", "00b0f0>", "00b050>", "7030a0>", "FF0000>", "FF0000>"};
    /// <summary>
    /// NGUI's colour-reset tag; AddMessageToChatting appends it after the channel text.
    /// </summary>
    string endStr = "[-]";
    string HtmlColor = "<font color=#";
    public NGUIHTML html;
    public GameObject ChangPanel;
    public GameObject TipPanel;
    /// <summary>
    /// AllRecieveMessage and AllMessageType are parallel histories that every handler appends to
    /// together. While the chat panel is hidden they are trimmed before each append. For example,
    /// at 205 entries the first 5 are removed, and the append then leaves 201.
    /// </summary>
    public List<string> AllRecieveMessage = new List<string>();        //所有聊天消息
    public List<int> AllMessageType = new List<int>();        //所有聊天消息类型
    /// <summary>
    /// Pending queue whose index 0 is the next entry Update shows. It must stay parallel to
    /// messageType. Type 7 entries take two frames, and their text and type are removed in
    /// different methods.
    /// </summary>
    List<string> RecieveMessage = new List<string>();        //收到的消息

    /// <summary>
    /// Holds the type for each RecieveMessage entry: 0 to 5 come from FreshRecieveMessage, 6 is
    /// system chat and 7 is a scrolling notice. AddChatMessage and AddMessageToChatting read index
    /// 0, so it must not be removed before they run.
    /// </summary>
    List<int> messageType = new List<int>();     //聊天消息类型
    /// <summary>
    /// ItemTypeid and ItemPosition form a parallel FIFO of newly gained wearable items. Update
    /// passes the head type id to ShowChangItemTip, which then removes the head of both lists.
    /// </summary>
    public List<int> ItemTypeid = new List<int>(); //卸下的Item
    public List<int> ItemPosition = new List<int>(); //卸下Item的位置

    /// <summary>
    /// Bubble chat objects, oldest first. AddChatMessage keeps at most five, and HideMessage or an
    /// opened chat panel destroys all of them.
    /// </summary>
    List<GameObject> messageObj = new List<GameObject>();     //聊天消息

    /// <summary>
    /// Centre-screen texts from ShowSystemMessage. Update forwards one per frame once the map is
    /// ready.
    /// </summary>
    List<string> activityMess = new List<string>();
    /// <summary>
    /// Tips waiting for the map to be ready. Update moves one per frame into AddTips, which
    /// converts the text and puts it on AddTipMsg.
    /// </summary>
    List<MessageTip> tipMess = new List<MessageTip>();
    /// <summary>
    /// Accumulates frame time between tip spawns. It keeps growing while AddTipMsg is empty, so the
    /// first tip after a quiet spell spawns on the very next frame.
    /// </summary>
    float CheckMsgTime = 0f; //检查队列消息时间
    /// <summary>
    /// Spawn interval for tips. CheckAddTipMsg sets it to 0.5 seconds while more than five tips are
    /// pending, and back to 1 second otherwise.
    /// </summary>
    float CheckMsgSp = 1f; ////检查队列消息间隔 1s
    bool LabelMove = false;
    /// <summary>
    /// Set by InitTips when the newest tip label has not yet reached its rest height. While it is
    /// true, Update calls MoveTips every frame.
    /// </summary>
    bool TipsMoveing = false; //跑马灯流程状态
    /// <summary>
    /// On-screen tip labels, oldest first. InitTips pushes the oldest out once there are more than
    /// three, and destroyed labels are pruned because Unity reports them as null.
    /// </summary>
    List<TipsLabel> TipLabelArr = new List<TipsLabel>();//跑马灯队列  
    public GameObject TipsLabel; //跑马灯
    /// <summary>
    /// Tips already converted by TipStringHander. InitTips always consumes index 0, so callers must
    /// pass AddTipMsg[0].
    /// </summary>
    List<MessageTip> AddTipMsg = new List<MessageTip>();//添加队列  

    /// <summary>
    /// Toggles the two-frame handling of a type 7 notice in Update. While it is true, the next
    /// frame assigns the HTML. While it is false, the next frame reads the rendered labels.
    /// </summary>
    bool isDoChang = true;
    bool isDoChang1 = true;
    bool isClickChatButton = false;

    public UIPanel MessPanel;
    public GameObject ChattingButton;

    public GameObject changePref;
    public GameObject messagePref;
    public UILabel chatTypePref;

    public UILabel[] label;
    public UIScrollBar bar;
    public GameObject ChatButton;
    GameObject Message;
    GameObject ButtonPanelPref;
    GameObject ButtonPanel;
    string NameStr;
    public Shader Item_Shader;
    UITexture showTex;
    int currentID;
    int EquipPos;
    int EquipPower;
    bool IsShenqi = false;
    bool isNoneEquip = false;

    /// <summary>
    /// True while an upgrade check is in progress, so Update starts at most one ShowChangItemTip at
    /// a time. ShowChangItemTip clears it only when it sent no message. After a message has been
    /// sent, it stays true until other code, such as ClearItemPoition, resets it.
    /// </summary>
    public static bool isChangItem;
    bool isShowChatButton = false;
    /// <summary>
    /// While true, the bubble is forced hidden, queued non-notice messages are discarded each
    /// frame, and xdata's item and name requests wait.
    /// </summary>
    public bool isShowChatPanel = false;

    GameObject ShowItemPref;
    public GameObject ShowItemPanel;

    string activityText;
    Color actvityColor;

    /// <summary>
    /// data is the scene object named "Game". Its XmlDataParse raises the isShowItem and isShowName
    /// flags that Update polls and clears.
    /// </summary>
    GameObject data;
    XmlDataParse xdata;
    /// <summary>
    /// isShowItemPanel turns on the dismissal logic in Update. count counts mouse releases while a
    /// panel is open, and the second counted release closes it.
    /// </summary>
    bool isShowItemPanel;
    int count;
    /// <summary>
    /// World position of the last clicked link. ClickName places the button panel relative to it.
    /// </summary>
    public Vector3 ShowItemPos;
    /// <summary>
    /// Resting heights recorded in Start while the shortcut bar is collapsed. When the bar is
    /// expanded, Update tweens to 100 units above them.
    /// </summary>
    float OriginY;
    float SmallOriginY;
    int SW;
    int SH;
    float CamIndex;

    /// <summary>
    /// Resets the per-session flags and chat globals, caches the "Game" parser and the panel
    /// prefabs, and records the resting heights. It also hides both panels so that the first
    /// message fades them in.
    /// </summary>
    void Start()
    {
        isChangItem = false;
        isNoneEquip = false;
        isShowChatButton = false;
        isClickChatButton = false;
        isShowChatPanel = false;
        isShowItemPanel = false;
        isAlpha = false;

        ChatButton.SetActive(false);
        // GameObject.Find returns null when no object named "Game" exists, and the following
        // GetComponent call then throws, so the scene must contain it before Start runs.
        data = GameObject.Find("Game");
        xdata = data.GetComponent<XmlDataParse>();
        // Resources.Load yields null if the prefab path is absent. ClickName instantiates the
        // button panel from this reference.
        ButtonPanelPref = Resources.Load("GameController/Prefab/Chat/buttonPanel", typeof(GameObject)) as GameObject;
        ShowItemPref = Resources.Load("GameController/Prefab/Chat/mPanel", typeof(GameObject)) as GameObject;
        TopAnchor = GameObject.Find("TopAnchor").transform;
        // Starting each session with an empty last sender and last text, and channel 1, keeps
        // state from a previous account out of the chat input.
        Global.saveLastWords = string.Empty;
        Global.saveLastName = string.Empty;
        Global.lastChatType = 1;

        // A stored isAllMusicOff value of 1 silences all audio through the global AudioListener
        // volume.
        if (PlayerPrefs.GetInt("isAllMusicOff") == 1)
        {
            AudioListener.volume = 0f;
        }
        else if (PlayerPrefs.GetInt("isAllMusicOff") == 1 && PlayerPrefs.GetInt("isGameMusicOn") == 0)
        {
            AudioListener.volume = 1f;
        }

        // These are read before any tween runs, so they are the collapsed-bar positions that
        // Update later targets directly or offsets by 100.
        OriginY = ChatButton.transform.localPosition.y;
        SmallOriginY = mChattingBg.transform.localPosition.y;
        ChatButtonPanel = ChatButton.GetComponent<UIPanel>();
        // Both panels start fully transparent. Update sees alpha 0 while in bubble mode and starts
        // the fade-in.
        ChatButtonPanel.alpha = 0;
        MessPanel.alpha = 0;
    }

    /// <summary>
    /// The per-frame order is: sound cooldown, anchoring to Exp, tip queue, fade, bubble placement,
    /// upgrade check, xdata polls, panel dismissal, queue drains, then HideMessage. The dismissal
    /// block can return early, which skips the queue drains and HideMessage for that frame.
    /// </summary>
    void Update()
    {
        // After a "Get" tip plays its sound, PlaySound stays false for 5 units of accumulated
        // time. Time.deltaTime is already scaled, so multiplying by timeScale again stretches the
        // wait. At timeScale 0.5 it lasts 20 real seconds, and at timeScale 0 it never ends.
        if (!PlaySound)
        {
            SoundInterval += Time.deltaTime * Time.timeScale;
            if (SoundInterval >= 5.0f)
            {
                PlaySound = true;
            }
        }
        
        // Panel stays 70 units above Exp and ChattingButton 55 units above, every frame, so they
        // follow Exp wherever other code moves it.
        Panel.transform.localPosition = new Vector3(Panel.transform.localPosition.x, Exp.transform.localPosition.y + 70, Panel.transform.localPosition.z);
        ChattingButton.transform.localPosition = new Vector3(ChattingButton.transform.localPosition.x, Exp.transform.localPosition.y + 55, ChattingButton.transform.localPosition.z);

        if (TipsMoveing)//跑马灯
        {
            MoveTips();            
        }

        CheckAddTipMsg();

        // Alpha rises by the frame time, so the fade from 0 to 1 takes about one second. It stops
        // only when both panels have reached 1.
        if (isAlpha)
        {
            MessPanel.alpha += Time.deltaTime;
            ChatButtonPanel.alpha += Time.deltaTime;
            if (MessPanel.alpha >= 1 && ChatButtonPanel.alpha >= 1)
            {
                isAlpha = false;
            }
        }

        // In bubble mode the small chat icon is hidden and the bubble follows the shortcut bar.
        // Otherwise the icon background is moved the same way.
        if (isShowChatButton)
        {
            ChattingButton.SetActive(false);
            // HideMessage and Start leave the alpha at 0. Entering bubble mode in that state
            // restarts the fade.
            if (MessPanel.alpha == 0 || ChatButtonPanel.alpha == 0)
            {
                isAlpha = true;
            }
            if (ShortcutBarController.PanelStatus==0)
            {
                // Per the comments, PanelStatus 0 is the collapsed shortcut bar: the bubble eases
                // back down to OriginY over 1 second.
                if (ChatButton.transform.localPosition.y > OriginY)//快捷栏栏收起时
                {
                    iTween.MoveTo(ChatButton, iTween.Hash("position", new Vector3(ChatButton.transform.localPosition.x, OriginY, ChatButton.transform.localPosition.z), "islocal", true, "time", 1.0f, "EaseType", iTween.EaseType.easeInOutBack));
                }
            }

            if (ShortcutBarController.PanelStatus==1)
            {
                // PanelStatus 1 is the expanded bar: the bubble eases up to OriginY plus 100 over
                // 0.8 seconds.
                if (ChatButton.transform.localPosition.y < OriginY + 100)//快捷栏展开时
                {
                    iTween.MoveTo(ChatButton, iTween.Hash("position", new Vector3(ChatButton.transform.localPosition.x, OriginY + 100, ChatButton.transform.localPosition.z), "islocal", true, "time", .8f, "EaseType", iTween.EaseType.easeOutBack));
                }
            }

        }
        else
        {
            // Outside bubble mode the large icon is shown, and mChattingBg tracks the bar using
            // SmallOriginY with the same 100-unit offset and timings.
            ChattingButton.SetActive(true);
            if (ShortcutBarController.PanelStatus==0)
            {

                if (mChattingBg.transform.localPosition.y > SmallOriginY)//快捷栏栏收起时
                {
                    iTween.MoveTo(mChattingBg, iTween.Hash("position", new Vector3(mChattingBg.transform.localPosition.x, SmallOriginY, mChattingBg.transform.localPosition.z), "islocal", true, "time", 1.0f, "EaseType", iTween.EaseType.easeInOutBack));
                }
            }
            if (ShortcutBarController.PanelStatus==1)
            {

                if (mChattingBg.transform.localPosition.y < SmallOriginY + 100)//快捷栏展开时
                {
                    iTween.MoveTo(mChattingBg, iTween.Hash("position", new Vector3(mChattingBg.transform.localPosition.x, SmallOriginY + 100, mChattingBg.transform.localPosition.z), "islocal", true, "time", .8f, "EaseType", iTween.EaseType.easeOutBack));
                }
            }
        }

        // The flag is set before the call, so a check that ends with a message sent blocks further
        // checks until the flag is cleared again.
        if (!isChangItem && ItemTypeid.Count > 0)
        {
            isChangItem = true;
            ShowChangItemTip(ItemTypeid[0]);
        }

        // This runs after the bubble logic, so an open chat panel overrides the SetActive(true)
        // done by AddChatMessage.
        if (isShowChatPanel == true)//显示聊天界面时，气泡聊天隐藏
        {
            ChatButton.SetActive(false);
        }

        // The request is handled once and its flag cleared. While the chat panel is open the flag
        // is left set, so the item tip appears as soon as the panel closes.
        if (xdata != null && xdata.isShowItem == true && !isShowChatPanel)
        {
            StartCoroutine(TransformItemTip(xdata.ItemAttr));
            xdata.isShowItem = false;
        }


        // NameStr is stored before ClickName because the button handlers later send it and
        // CloseButtonPanel clears it.
        if (xdata != null && xdata.isShowName == true && !isShowChatPanel)
        {
            xdata.isShowName = false;
            NameStr = xdata.NameStr;
            ClickName();
        }


        // Handles closing either the item panel (ShowItemPanel with sp) or the name button panel
        // (ButtonPanel).
        if (isShowItemPanel == true)
        {
            if (ShowItemPanel != null)
            {
                // Releases that are not on the item panel count toward dismissal. The first raises
                // count to 1 and the second destroys the panel, after which the early return skips
                // the rest of this frame.
                if (Input.GetMouseButtonUp(0) == true && sp.isClickPanel == false)
                {
                    count++;
                    if (count > 1)
                    {
                        count = 0;
                        if (ShowItemPanel != null)
                        {
                            Destroy(ShowItemPanel);
                            ShowItemPanel = null;
                            sp = null;
                        }
                        isShowItemPanel = false;
                        return;
                    }
                }

                // When sp reports its close flag, the panel is destroyed at once and count is
                // reset, so the next panel starts counting from zero.
                if (sp.isClosePanel == true)
                {
                    
                    if (ShowItemPanel != null)
                    {
                        if (count > 0)
                        {
                            count = 0;
                        }
                        Destroy(ShowItemPanel);
                        ShowItemPanel = null;
                        sp = null;

                    }
                    isShowItemPanel = false;
                    return;
                }

                // A click on the panel itself is consumed here each frame, so it is never counted
                // toward dismissal on a later release.
                if (sp.isClickPanel == true)
                {
                    sp.isClickPanel = false;
                }

            }
            else
            {
                // With no item panel open, the same two-release rule removes the button panel
                // created by ClickName.
                if (Input.GetMouseButtonUp(0) == true)
                {
                    count++;
                    if (count > 1)
                    {
                        count = 0;
                        isShowItemPanel = false;
                        if (ButtonPanel != null)
                        {
                            Destroy(ButtonPanel);
                            ButtonPanel = null;
                        }
                    }
                }
            }
        }

        // Centre-screen texts wait until the map reports initflag 2. Each one is then forwarded to
        // the UI receiver with message type 4866, one per frame.
        if (activityMess.Count > 0 && DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2)
        {
            GarteRel.Msgparam ms = new GarteRel.Msgparam();
            ms.msgType = 4866;
            ms.param = activityMess[0];
            Global.mUIReceive.SendMessage("uiToui", ms);
            activityMess.RemoveAt(0);
        }

        // One tip per frame is handed to AddTips, which converts its markup and queues it for the
        // timed spawner.
        if (tipMess.Count > 0 && DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2)
        {
            AddTips(tipMess[0]);
            tipMess.RemoveAt(0);
        }
        // A type 7 notice takes two frames. The first assigns the HTML to ChangPanel. The second
        // checks that the rendered labels exist and have a font, removes the text, and calls
        // AddMessageToChatting, which removes the type. If the labels are not ready, isDoChang
        // still returns to true, so the HTML is assigned again on the next frame.
        if (RecieveMessage.Count > 0 && DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2)
        {
            if (messageType[0] == 7)
            {
                // 公告滚动
                if (isDoChang)
                {
                    isDoChang = false;
                    html.html = RecieveMessage[0];
                }
                else
                {
                    UILabel[] changLabels = ChangPanel.GetComponentsInChildren<UILabel>();
                    if (changLabels.Length > 0)
                    {
                        if (changLabels[0].font != null)
                        {
                            RecieveMessage.RemoveAt(0);
                            AddMessageToChatting();
                        }
                    }

                    isDoChang = true;
                }
            }
            else
            {
                // When the chat panel is closed, one message becomes a bubble and its text and
                // type are dequeued together. When the panel is open, every bubble and every
                // pending entry, type 7 notices included, is discarded; the history lists keep
                // their copies.
                if (!isShowChatPanel)
                {
                    AddChatMessage(RecieveMessage[0]);
                    RecieveMessage.RemoveAt(0);
                    messageType.RemoveAt(0);
                }
                else
                {
                    for (int i = 0; i < messageObj.Count; i++)
                    {
                        Destroy(messageObj[i]);
                    }
                    messageObj.RemoveRange(0, messageObj.Count);
                    RecieveMessage.Clear();
                    messageType.Clear();
                }

            }

        }
        // Runs last so that a bubble added this frame has already reset the ten-second timer.
        HideMessage();
    }

    /// <summary>
    /// 点击别人的名字显示
    /// </summary>
    private void ClickName()
    {
        if (ButtonPanel != null)
        {
            Destroy(ButtonPanel);
            ButtonPanel = null;
        }
        if (ShowItemPanel != null)
        {
            DisplayMap.mShowXunzhang = false;
            Destroy(ShowItemPanel);
            ShowItemPanel = null;
            sp = null;
            count = 0;
        }
        ButtonPanel = (GameObject)Instantiate(ButtonPanelPref);
        ButtonPanel.transform.parent = gameObject.transform;
        // The world position is applied first, and then the local offset of 200 and 200 and a z of
        // -20 are added in the parent's space, keeping the panel beside the link and in front of
        // the chat.
        ButtonPanel.transform.position = ShowItemPos;
        ButtonPanel.transform.localPosition = new Vector3(ButtonPanel.transform.localPosition.x + 200, ButtonPanel.transform.localPosition.y + 200, -20);
        ButtonPanel.transform.localScale = Vector3.one;
        UIButtonMessage[] buttonMessage = ButtonPanel.GetComponentsInChildren<UIButtonMessage>();
        for (int i = 0; i < buttonMessage.Length; i++)
        {
            buttonMessage[i].target = gameObject;
        }
        isShowItemPanel = true;
    }

    /// <summary>
    /// Also clears NameStr, so a later button press without a new name click sends an empty name.
    /// </summary>
    private void CloseButtonPanel()
    {
        Destroy(ButtonPanel);
        ButtonPanel = null;
        NameStr = string.Empty;
    }

    /// <summary>
    /// Parses a comma-separated item string that needs at least 23 fields. Field 1 is the type id
    /// and fields 15 to 18 are stone ids. If any non-zero id lacks a cached description, the
    /// description is requested and the method retries once after 3 seconds. The retry runs with
    /// waitsecond 3 and does not reschedule itself, so if a description is still missing it ends
    /// without showing a tip.
    /// </summary>
    public IEnumerator TransformItemTip(string item_param, int waitsecond = 0)
    {
        if (waitsecond > 0)
        {
            yield return new WaitForSeconds(waitsecond);
        }
        string itemName = string.Empty;

        string[] param = item_param.Split(',');
        // The description cache is locked for the whole check and build, matching the locks used
        // by the equipment methods.
        lock (Global.mInterClient.mItemDesp2)
        {
            if (param.Length > 22)
            {
                // TryParse leaves 0 on unparsable text, and 0 is treated as an empty stone slot,
                // so it triggers no request.
                int type_id = 0, stone1 = 0, stone2 = 0, stone3 = 0, stone4 = 0;

                int.TryParse(param[1], out type_id);
                
                int.TryParse(param[15], out stone1);

                int.TryParse(param[16], out stone2);

                int.TryParse(param[17], out stone3);

                int.TryParse(param[18], out stone4);

                bool needGetItemDesp = false;
                
                if (stone1 != 0 && !Global.mInterClient.mItemDesp2.ContainsKey(stone1))
                {
                    needGetItemDesp = true;
                    Global.mInterClient.GetItemDesp(stone1, string.Empty);
                }
                
                if (stone2 != 0 && !Global.mInterClient.mItemDesp2.ContainsKey(stone2))
                {
                    needGetItemDesp = true;
                    Global.mInterClient.GetItemDesp(stone2, string.Empty);
                }
                
                if (stone3 != 0 && !Global.mInterClient.mItemDesp2.ContainsKey(stone3))
                {
                    needGetItemDesp = true;
                    Global.mInterClient.GetItemDesp(stone3, string.Empty);
                }

                if (stone4 != 0 && !Global.mInterClient.mItemDesp2.ContainsKey(stone4))
                {
                    needGetItemDesp = true;
                    Global.mInterClient.GetItemDesp(stone4, string.Empty);
                }

                if (type_id != 0 && !Global.mInterClient.mItemDesp2.ContainsKey(type_id))
                {
                    needGetItemDesp = true;
                    Global.mInterClient.GetItemDesp(type_id, string.Empty);
                }

                // For example, with stone2 uncached, the first call requests it and schedules a
                // retry with waitsecond 3. That retry finds every id cached and builds the tip;
                // otherwise it just stops.
                if (needGetItemDesp)
                {
                    if (waitsecond == 0)
                    {
                        StartCoroutine(TransformItemTip(item_param, 3));
                    }
                    yield break;
                }

                InterItem item = new InterItem();
                // The JiaZai object on the message receiver is hidden once every needed
                // description is available.
                if (m_uiMsg != null && m_uiMsg.JiaZai != null)
                {
                    m_uiMsg.JiaZai.SetActive(false);
                }

                // Defaults come from the description and are then overwritten by the parsed fields
                // 3 and 4 below. int.Parse throws on non-numeric text, which ends the coroutine
                // without a tip.
                InterItemDef item_define = Global.mInterClient.mItemDesp2[type_id];
                item.mTypeID = type_id;
                itemName = item_define.mName;
                item.mDuraMax = item_define.mDurationMax;
                item.mDuration = item_define.mDurationMax;

                if (param.Length > 22)
                {
                    item.mLuck = int.Parse(param[2]);

                    item.mDuraMax = int.Parse(param[3]);
                    item.mDuration = int.Parse(param[4]);
                    item.mItemFlags = int.Parse(param[5]);

                    item.mAddAC = int.Parse(param[6]);

                    item.mAddMAC = int.Parse(param[7]);

                    item.mAddDC = int.Parse(param[8]);

                    item.mAddMC = int.Parse(param[9]);

                    item.mAddSC = int.Parse(param[10]);

                    item.mProtect = int.Parse(param[11]);

                    item.mAddHp = int.Parse(param[12]);

                    item.mAddMp = int.Parse(param[13]);

                    item.mSubType = int.Parse(param[14]);

                    item.mStone1 = int.Parse(param[15]);

                    item.mStone2 = int.Parse(param[16]);

                    item.mStone3 = int.Parse(param[17]);

                    item.mStone4 = int.Parse(param[18]);

                    item.mCritRate = int.Parse(param[19]);

                    item.washprayflags = int.Parse(param[20]);

                    item.washprayadd = int.Parse(param[21]);

                    item.mComat_effectiveness = int.Parse(param[22]);
                }

                // The tip panel receives the built item together with the main character's job and
                // id.
                m_uiMsg.itemTipPanel.Init(item, 0, string.Empty, Global.mInterClient.mMainCharacter.mJob, (int)Global.mInterClient.mMainCharacter.mID);
            }
        }
}


/// <summary>
/// Applies a downloaded icon only when the URL matches the one built from currentID's icon id, in
/// the form "data/i/" plus the converted id plus ".jpg", and a target texture exists. currentID
/// must be present in the description cache, or the lookup throws.
/// </summary>
public void Update_RoleIcon(string url)
{
    Texture2D tex = new Texture2D(1, 1);
    lock (Global.mInterClient.mItemDesp2)
    {

        string iconid = ToolsID2String.tran(Global.mInterClient.mItemDesp2[currentID].mIconID);
        string iconurl = "data/i/" + iconid + ".jpg";

        if (iconurl == url && showTex != null)
        {
            // LoadData is called with the fixed argument 1029, and a null result leaves the
            // current material unchanged.
            byte[] bytes = Global.netload.LoadData(iconurl, 1029);
            if (bytes != null)
            {
                tex = Global.byte2texture(bytes);
                if (tex != null)
                {
                    Material material = null;
                    // A new material is created with Item_Shader on every matching call and
                    // assigned to showTex.
                    material = new Material(Item_Shader);
                    material.mainTexture = tex;
                    showTex.material = material;
                    tex = null;

                    material = null;
                }
            }
        }
    }
}

/// <summary>
/// Converts the HTML-like tip text to NGUI markup. It removes one fixed hint phrase, turns
/// &lt;br&gt; and &lt;br/&gt; into newlines, rewrites "&lt;font color='#ff0000'&gt;" into
/// "[ff0000]" and drops closing tags, then applies every substitution in coordinate.I_Color. Null
/// or empty input is returned unchanged.
/// </summary>
private string TipStringHander(string desp)
{
    if (!string.IsNullOrEmpty(desp))
    {
        desp = desp.Replace("按Ctrl+左键发送至聊天框", string.Empty);
        desp = desp.Replace("<br>", "\n");
        desp = desp.Replace("<br/>", "\n");
        desp = desp.Replace("</br>", string.Empty);
        desp = desp.Replace("<font color='#", "[");
        // This replaces every "'>" in the text, not only those that end font tags.
        desp = desp.Replace("'>", "]");
        desp = desp.Replace("</font>", string.Empty);
        foreach (var key in coordinate.I_Color.Keys)
        {
            desp = desp.Replace(key, coordinate.I_Color[key]);
        }

    }
    return desp;
}

/// <summary>
/// Builds "&lt;font color=#…&gt;channel&lt;/font&gt;&amp;nbsp;text" from messageType[0], which
/// Update removes only after this returns. It spawns an HTML prefab 510 units wide at -250, 52
/// inside MessPanel, keeps the newest five bubbles, restarts the ten-second hide timer and relays
/// out the stack.
/// </summary>
private void AddChatMessage(string text)//主界面聊天内容显示
{
    if (ShortcutBarController.PanelStatus==0)
    {
        // The bubble snaps to its collapsed-bar height only when the bar is collapsed; otherwise
        // Update's tween keeps it raised.
        ChatButton.transform.localPosition = new Vector3(ChatButton.transform.localPosition.x, OriginY, ChatButton.transform.localPosition.z);
    }
        ChatButton.SetActive(true);
    string consumeStr = HtmlColor + colorStr[messageType[0]] + ChanelStr[messageType[0]] + "</font>";
    switch (messageType[0])
    {
        case 1:
        case 4:

            consumeStr = consumeStr + "&nbsp;" + text;
            break;
        default:
            consumeStr = consumeStr + "&nbsp;" + text;
            break;
    }
    GameObject alert = (GameObject)Instantiate(changePref);
    NGUIDemo demo = alert.GetComponent<NGUIDemo>();
    demo.mTarget = gameObject;
    demo.SetLittleFont(true);
    NGUIHTML nguihtml = alert.GetComponent<NGUIHTML>();

    nguihtml.maxLineWidth = 510;
    nguihtml.html = consumeStr;
    alert.transform.parent = MessPanel.transform;
    alert.transform.localPosition = new Vector3(-250, 52, 0);
    alert.transform.localScale = Vector3.one;
    messageObj.Add(alert);
    // With six bubbles, the loop destroys index 0 and RemoveRange drops that one entry, leaving
    // the newest five.
    if (messageObj.Count > 5)
    {
        for (int i = 0; i < messageObj.Count - 5; i++)
        {
            Destroy(messageObj[i]);

        }
        messageObj.RemoveRange(0, messageObj.Count - 5);
    }
    isShowChatButton = true;
    hideMessageTime = Time.realtimeSinceStartup;
    ReedFromList();
}

/// <summary>
/// Lays out the bubbles from newest to oldest. It counts the rendered rows of each bubble from its
/// child labels' and sprites' y positions, hides anything past six rows, and stacks the bubbles
/// upward by their measured heights. Text rows count 30 units each and sprite rows 50 units each.
/// </summary>
private void ReedFromList()
{
    if (isShowChatPanel == true) return;
    int messageLineNum = 0;
    float messageTotalHeight = 0.0f;

    for (int i = messageObj.Count - 1; i >= 0; i--)
    {
        int tempMessageLineNum = 1;
        int expressionLine = 0;
        int labelLineNum = 0;
        int spriteLineNum = 0;
        int curSpriteLineNum = 0;
        UILabel[] labels = messageObj[i].GetComponentsInChildren<UILabel>();
        UISprite[] sprites = messageObj[i].GetComponentsInChildren<UISprite>();
        // A bubble with no labels or sprites has not been built by NGUIHTML yet. Any pending retry
        // is cancelled and the whole layout is retried in 0.1 seconds, so only one retry is ever
        // queued.
        if (labels.Length == 0 && sprites.Length == 0)
        {
            CancelInvoke("ReedFromList");
            Invoke("ReedFromList", 0.1f);
            return;
        }

        if (labels.Length > 0)
        {

            curSpriteLineNum = (int)labels[0].transform.localPosition.y;
            // A first label at y -15 means the text starts one 30-unit row down, so that row is
            // counted at once.
            if (curSpriteLineNum == -15)
            {
                expressionLine++;
            }
            for (int j = 0; j < labels.Length; j++)
            {
                if ((int)labels[j].transform.localPosition.y < curSpriteLineNum)
                {
                    // 显示的消息不得超过6行
                    if (tempMessageLineNum >= 6)
                    {
                        labels[j].gameObject.SetActive(false);
                        continue;
                    }
                    // 计算换行
                    if ((curSpriteLineNum - (int)labels[j].transform.localPosition.y) % 50 == 30)
                    {
                        expressionLine++;
                    }
                    // A drop of more than 50 spans several rows. From 0 to -100, lineStep is 2
                    // with remainder 0, so 1 is added here and 1 more below, giving 2 rows. From 0
                    // to -80, lineStep is 1 with remainder 30, so 1 is added here.
                    if ((int)labels[j].transform.localPosition.y < curSpriteLineNum - 50) //跨行了
                    {
                        int lineStep = (curSpriteLineNum - (int)labels[j].transform.localPosition.y) / 50;
                        if ((curSpriteLineNum - (int)labels[j].transform.localPosition.y) % 50 == 0)
                        {
                            tempMessageLineNum += lineStep - 1;
                        }
                        else
                        {
                            tempMessageLineNum += lineStep;
                        }
                    }

                    // Labels that would start a seventh row are hidden rather than counted, which
                    // keeps each bubble to six rows.
                    if (tempMessageLineNum < 6)
                    {
                        tempMessageLineNum++;
                        curSpriteLineNum = (int)labels[j].transform.localPosition.y;
                    }
                    else
                    {
                        labels[j].transform.gameObject.SetActive(false);
                        continue;
                    }
                }
            }
        }

        // Sprites count as one row, plus one for each lower row. Once text rows and sprite rows
        // together reach six, sprites off the current row are hidden.
        if (sprites.Length > 0)
        {
            if (expressionLine < 6)
            {
                spriteLineNum++;
            }
            curSpriteLineNum = (int)sprites[0].transform.localPosition.y;
            for (int j = 0; j < sprites.Length; j++)
            {
                if (expressionLine + spriteLineNum >= 6)
                {
                    if ((int)sprites[j].transform.localPosition.y != curSpriteLineNum)
                    {
                        sprites[j].gameObject.SetActive(false);
                        continue;
                    }
                }

                if ((int)sprites[j].transform.localPosition.y < curSpriteLineNum)
                {
                    spriteLineNum++;
                    curSpriteLineNum = (int)sprites[j].transform.localPosition.y;
                }
            }
        }
        // 底消息栏跳动效果
        messageTotalHeight += expressionLine * 30 + spriteLineNum * 50;
        // Heights accumulate from the newest bubble. If the newest has 2 text rows (60 units), it
        // sits at 22.83. An older one with 1 row then reaches a total of 90 and sits at 52.83,
        // above it.
        messageObj[i].transform.localPosition = new Vector3(-250, -37.17f + messageTotalHeight, 0);
    }

}

/// <summary>
/// Only type 7 reaches this from Update. The rendered notice text is gathered from ChangPanel's
/// labels, their UILabel components are destroyed, and the text is forwarded with message type 4872
/// when the map is ready. The type head is then removed to finish the two-frame step.
/// </summary>
private void AddMessageToChatting()  //屏幕上方跑马灯消息
{
    if (messageType[0] == 7)
    {
        activityText = string.Empty;
        label = ChangPanel.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < label.Length; i++)
        {
            activityText += label[i].text;
            Destroy(label[i]);
        }
        if (DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2)
        {
            GarteRel.Msgparam ms = new GarteRel.Msgparam();
            ms.msgType = 4872;
            ms.param = activityText;
            Global.mUIReceive.SendMessage("uiToui", ms);

        }
        messageType.RemoveAt(0);

    }
    else if (messageType[0] != 1 && messageType[0] != 4)
    {
        if (Message != null)
        {
            Destroy(Message);
            Message = null;
        }
        Message = (GameObject)Instantiate(messagePref);
        Message.transform.localScale = new Vector3(1, 1, 1);
        Message.transform.parent = ChatButton.transform;
        label = Message.GetComponentsInChildren<UILabel>();
        int t = label.Length;
        for (int i = 0; i < label.Length; i++)
        {
            UIFont f = label[i].GetComponent<UIFont>();
            label[i].transform.parent = Message.transform;
            label[i].pivot = UIWidget.Pivot.Left;
            label[i].transform.localPosition = new Vector3(41, -28 * i, 0);
            label[i].transform.localScale = new Vector3(25, 25, 1);

            UIButtonMessage bm = label[i].GetComponent<UIButtonMessage>();
            if (bm != null)
            {
                bm.target = gameObject;
                BoxCollider tempcollider = label[i].GetComponent<BoxCollider>();
                // With a left pivot the text extends right from the anchor, so the collider centre
                // is moved to half its width to keep the clickable area over the text.
                tempcollider.center = new Vector3(tempcollider.size.x / 2, tempcollider.center.y, tempcollider.center.z);
            }
        }

        for (int i = 0; i < label.Length; i++)
        {
            if (i + 1 < label.Length)
            {
                if (label[i].transform.localPosition.y == label[i + 1].transform.localPosition.y)
                {
                    t--;
                }
            }

        }

        Message.transform.localPosition = new Vector3(-212, 53, 0);
        Message.transform.localScale = Vector3.one;

        // The channel tag and ShowMessageOutChatting both read messageType[0], so the type is
        // removed only after both have run.
        if (messageType.Count > 0)
        {
            UILabel cType = (UILabel)Instantiate(chatTypePref);
            cType.transform.parent = Message.transform;
            cType.text = colorStr[messageType[0]] + ChanelStr[messageType[0]] + endStr;
            cType.transform.localScale = label[0].transform.localScale;
            cType.transform.localPosition = new Vector3(1.8f, label[0].transform.localPosition.y, label[0].transform.localPosition.z);
            ShowMessageOutChatting(label, messageType[0]);
            messageType.RemoveAt(0);
        }

    }
}

/// <summary>
/// For types other than 1 and 4, this restarts the ten-second hide timer, switches to bubble mode
/// and shows ChatButton, snapping it down only while the shortcut bar is collapsed.
/// </summary>
private void ShowMessageOutChatting(UILabel[] label, int chatType)
{
    string str = ChanelStr[chatType] + ":";
    if (chatType != 1 && chatType != 4)
    {
        for (int i = 0; i < label.Length; i++)
        {
            str += label[i].text;
        }
        hideMessageTime = Time.realtimeSinceStartup;
        isShowChatButton = true;
        if (ShortcutBarController.PanelStatus == 0)
        {
            ChatButton.transform.localPosition = new Vector3(ChatButton.transform.localPosition.x, OriginY, ChatButton.transform.localPosition.z);
        }
        ChatButton.SetActive(true);
    }
}

/// <summary>
/// Measured in real time since startup, so a timeScale change does not delay hiding. Ten seconds
/// after the last bubble, everything is destroyed and both alphas drop to 0, so the next message
/// fades in again.
/// </summary>
private void HideMessage()//10s隐藏聊天
{

    if (isShowChatButton && Time.realtimeSinceStartup - hideMessageTime >= 10.0f)
    {
        ChatButtonPanel.alpha = 0;
        MessPanel.alpha = 0;
        if (Message != null)
        {
            Destroy(Message);
            Message = null;
        }
        isShowChatButton = false;
        for (int i = 0; i < messageObj.Count; i++)
        {
            Destroy(messageObj[i]);

        }
        messageObj.RemoveRange(0, messageObj.Count);
        ChatButton.SetActive(false);
    }
}

/// <summary>
/// Expects int "id", int "delay" and string "msg" entries. A missing key throws
/// KeyNotFoundException and a wrong value type throws InvalidCastException.
/// </summary>
public void CountDown(object msg)
{

    Dictionary<object, object> m = (Dictionary<object, object>)msg;
    int id = (int)m["id"];
    int delay = (int)m["delay"];
    string text = (string)m["msg"];



}

/// <summary>
/// Expects int "windowid" and int "flag" entries, with the same exceptions on a missing key or
/// wrong type.
/// </summary>
public void RecieveActivityFlag(object msg)
{
    Dictionary<object, object> m = (Dictionary<object, object>)msg;
    int wid = (int)m["windowid"];
    int flag = (int)m["flag"];
}

/// <summary>
/// Expects "windownid" as a List&lt;object&gt; of ints, plus int "num", "flag" and "texiao"
/// entries. "flag" and "texiao" are read once per list element.
/// </summary>
public void RecieveActivity(object msg)
{
    Dictionary<object, object> m = (Dictionary<object, object>)msg;
    int num = (int)m["num"];
    List<object> li = (List<object>)m["windownid"];
    for (int i = 0; i < li.Count; i++)
    {
        int windid = (int)li[i];
        int flag = (int)m["flag"];
        int texiao = (int)m["texiao"];

    }
}

/// <summary>
/// "lv" is a packed decimal. Its units digit sends the text to chat (unless the units digit of
/// "flags" is 1), the tens digit to a notice or chat, the hundreds digit to a tip, and the
/// ten-thousands digit to the centre screen. For example, lv 10101 gives units 1, tens 0, hundreds
/// 1 and ten-thousands 1: chat, tip and centre screen. The thousands digit is not read.
/// </summary>
public void ShowSystemMessage(object msg)//首页，系统公告
{
    Dictionary<object, object> m = (Dictionary<object, object>)msg;
    string text = (string)m["msg"];

    // Two event names are rewritten to a third before any routing; every branch below repeats the
    // same rewrite on its own copy.
    text = text.Replace("烈火遮天", "决战沙巴克");
    text = text.Replace("王城霸主", "决战沙巴克");
    // A message that is exactly the bare "<font color=" prefix is ignored.
    if (text == "<font color=")
    {
        return;
    }
    int t = (int)m["lv"];
    int flag = (int)m["flags"];
    if (t % 10 == 1)
    {
        if (flag % 10 != 1)
        {
           
            string msgText = (string)m["msg"];
            msgText = msgText.Replace("烈火遮天", "决战沙巴克");
            msgText = msgText.Replace("王城霸主", "决战沙巴克");
            // Each ##…## placeholder is replaced with item markup from xdata. If any lookup comes
            // back empty, the whole message is retried through GetData after 0.1 seconds and this
            // call returns without queuing anything. After 20 retries, which share the
            // mGetItemTime counter, the empty result is used, so the placeholder is simply
            // removed.
            System.Text.RegularExpressions.Regex oRegex = new System.Text.RegularExpressions.Regex(@"##(.*?)##");
            System.Text.RegularExpressions.MatchCollection mc = oRegex.Matches(msgText);
            if (mc.Count > 0)
            {
                string itemString = string.Empty;
                foreach (System.Text.RegularExpressions.Match oMatch in mc)
                {

                    if (xdata != null)
                    {
                        itemString = xdata.TransformDesp2Item(oMatch.Value);
                        if (string.IsNullOrEmpty(itemString))
                        {
                            if (mGetItemTime < 20)
                            {
                                StartCoroutine(GetData(msg));
                                return;
                            }
                            else
                            {
                                mGetItemTime = 0;
                            }
                        }

                        mGetItemTime = 0;
                        msgText = msgText.Replace(oMatch.Value, itemString);
                    }
                }
            }
            //界面底部消息栏
            if (DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2)
            {
                RecieveMessage.Add(msgText);
                messageType.Add(7);
            }
            //界面右下角大聊天栏
            RecieveMessage.Add(msgText);
            messageType.Add(6);

            if (AllRecieveMessage.Count > 200 && !isShowChatPanel)
            {
                AllRecieveMessage.RemoveRange(0, AllRecieveMessage.Count - 200);
                AllMessageType.RemoveRange(0, AllMessageType.Count - 200);
            }
            AllRecieveMessage.Add(msgText);
            AllMessageType.Add(6);

        }

    }
    if (t % 100 / 10 == 1)
    {
        // Flag 4 sends the text only to the notice, never to chat or the history. It is also
        // dropped if the map is not ready.
        if (flag == 4)
        {
            //界面底部消息栏
            string msgText = (string)m["msg"];
            msgText = msgText.Replace("烈火遮天", "决战沙巴克");
            msgText = msgText.Replace("王城霸主", "决战沙巴克");
            System.Text.RegularExpressions.Regex oRegex = new System.Text.RegularExpressions.Regex(@"##(.*?)##");
            System.Text.RegularExpressions.MatchCollection mc = oRegex.Matches(msgText);
            if (mc.Count > 0)
            {
                string itemString = string.Empty;
                foreach (System.Text.RegularExpressions.Match oMatch in mc)
                {

                    if (xdata != null)
                    {
                        itemString = xdata.TransformDesp2Item(oMatch.Value);
                        if (string.IsNullOrEmpty(itemString))
                        {
                            if (mGetItemTime < 20)
                            {
                                StartCoroutine(GetData(msg));
                                return;
                            }
                            else
                            {
                                mGetItemTime = 0;
                            }
                        }

                        mGetItemTime = 0;
                        msgText = msgText.Replace(oMatch.Value, itemString);
                    }
                }
            }
                 if (DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2)
            {
                RecieveMessage.Add(msgText);
                messageType.Add(7);
            }
        }
        else
        {
            // 界面右下角大聊天栏
            string msgText = (string)m["msg"];
            msgText = msgText.Replace("烈火遮天", "决战沙巴克");
            msgText = msgText.Replace("王城霸主", "决战沙巴克");
            System.Text.RegularExpressions.Regex oRegex = new System.Text.RegularExpressions.Regex(@"##(.*?)##");
            System.Text.RegularExpressions.MatchCollection mc = oRegex.Matches(msgText);
            if (mc.Count > 0)
            {
                string itemString = string.Empty;
                foreach (System.Text.RegularExpressions.Match oMatch in mc)
                {

                    if (xdata != null)
                    {
                        itemString = xdata.TransformDesp2Item(oMatch.Value);
                        if (string.IsNullOrEmpty(itemString))
                        {
                            if (mGetItemTime < 20)
                            {
                                StartCoroutine(GetData(msg));
                                return;
                            }
                            else
                            {
                                mGetItemTime = 0;
                            }
                        }

                        mGetItemTime = 0;
                        msgText = msgText.Replace(oMatch.Value, itemString);
                    }
                }
            }
            RecieveMessage.Add(msgText);
            messageType.Add(6);
            if (AllRecieveMessage.Count > 200 && !isShowChatPanel)
            {
                AllRecieveMessage.RemoveRange(0, AllRecieveMessage.Count - 200);
                AllMessageType.RemoveRange(0, AllMessageType.Count - 200);
            }
            AllRecieveMessage.Add(msgText);
            AllMessageType.Add(6);
        }
    }
    // A tip is built for the hundreds digit. It is dropped, not delayed, if the map is not ready
    // when the message arrives.
    if (t % 1000 / 100 == 1)
    {

        //界面左下角小聊天栏
        MessageTip messageTip = new MessageTip();
        messageTip.mType = MessageTip.MessageType.System;
        messageTip.mMessage = (string)m["msg"];
        messageTip.mMessage = messageTip.mMessage.Replace("烈火遮天", "决战沙巴克");
        messageTip.mMessage = messageTip.mMessage.Replace("王城霸主", "决战沙巴克");
        if (DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2)
            tipMess.Add(messageTip);
    }
    // Flag 10 ends processing here. Otherwise the text goes to activityMess whatever the map
    // state, and Update forwards it once the map is ready.
    if (t % 100000 / 10000 == 1)
    {
        if (flag == 10)
        { return; }
        else
        {
            //界面中间屏幕
            string msgText = (string)m["msg"];
            msgText = msgText.Replace("烈火遮天", "决战沙巴克");
            msgText = msgText.Replace("王城霸主", "决战沙巴克");
            activityMess.Add(msgText);
        }

    }
}

/// <summary>
/// Waits 0.1 seconds, counts one retry, then re-runs the whole routing with the same dictionary, so
/// branches that already succeeded run again too.
/// </summary>
IEnumerator GetData(object msg)
{
    yield return new WaitForSeconds(0.1f);
    mGetItemTime++;
    ShowSystemMessage(msg);
}

/// <summary>
/// The item link in "msg" is rewritten by ItmeFilter and written back into the caller's dictionary.
/// Type 0 (private) and types 1 to 5 are formatted with a clickable name and an optional VIP tag,
/// queued, and recorded in the history. Type 6 and any other value are ignored.
/// </summary>
public void FreshRecieveMessage(int type, object msg)
{
    if (msg != null)
    {
        Dictionary<object, object> m = (Dictionary<object, object>)msg;

        m["msg"] = ItmeFilter(m["msg"] as string);

        switch (type)
        {
            case 0:
                string byhq = string.Empty;
                string name = (string)m["name"];
                // A 【…区】 tag is removed from the displayed name only. The link keeps the raw name,
                // so "【3区】Hero" shows as "Hero" but links to "event:local_name_【3区】Hero".
                System.Text.RegularExpressions.Regex ohRegex = new System.Text.RegularExpressions.Regex(@"【(.*?)区】");
                System.Text.RegularExpressions.Match hqq = ohRegex.Match(name);
                if (hqq != null && !string.IsNullOrEmpty(hqq.Value))
                {
                    name = name.Replace(hqq.Value, string.Empty);
                }
                // A missing or non-int "vipflag" makes the cast throw, and the catch falls back to
                // the plain format without the VIP tag.
                try
                {
                    int viperflags = (int)m["vipflag"];
                    if (viperflags == 1)
                    {
                        byhq = "<a href='event:local_name_" + (string)m["name"] + "'>[ " + name + " ]</a>" + " <font color=#ff9900> [VIP]</font>" + " &nbsp;" + "对你说:" + "&nbsp;" + (string)m["msg"];
                    }
                    else
                    {
                        byhq = "<a href='event:local_name_" + (string)m["name"] + "'>[ " + name + " ]</a>" + "&nbsp;" + "对你说:" + "&nbsp;" + (string)m["msg"];
                    }
                }
                catch
                {
                    byhq = "<a href='event:local_name_" + (string)m["name"] + "'>[ " + name + " ]</a>" + "&nbsp;" + "对你说:" + "&nbsp;" + (string)m["msg"];
                }
                RecieveMessage.Add(byhq);
                messageType.Add(type);
                if (AllRecieveMessage.Count > 200 && !isShowChatPanel)
                {
                    AllRecieveMessage.RemoveRange(0, AllRecieveMessage.Count - 200);
                    AllMessageType.RemoveRange(0, AllMessageType.Count - 200);
                }
                AllRecieveMessage.Add(byhq);
                AllMessageType.Add(type);

                break;
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
                string str;

                string nameString = (string)m["name"];

                // Strips one leading "[" and every trailing "]", so "[Hero]" becomes "Hero". An
                // empty name produces no link at all.
                if (nameString.StartsWith("["))
                {
                    nameString = nameString.Substring(1);
                    nameString = nameString.TrimEnd(new char[] { ']' });
                }

                string chatPlayerName = nameString;

                if (string.IsNullOrEmpty(chatPlayerName))
                {
                    chatPlayerName = string.Empty;
                }
                else
                {
                    chatPlayerName = "<font><a href='event:local_name_" + chatPlayerName + "'>[ " + chatPlayerName + " ]</a></font>";
                }

                try
                {
                    int vipflag = (int)m["vipflag"];

                    if (vipflag == 1)
                    {
                        str = chatPlayerName + "<font color=#ff9900> [VIP]</font>" + " &nbsp;" + (string)m["msg"];
                    }
                    else
                    {
                        str = chatPlayerName + "&nbsp;" + (string)m["msg"];
                    }
                }
                catch
                {
                    str = chatPlayerName + "&nbsp;" + (string)m["msg"];
                }

                RecieveMessage.Add(str);
                messageType.Add(type);
                if (AllRecieveMessage.Count > 200 && !isShowChatPanel)
                {
                    AllRecieveMessage.RemoveRange(0, AllRecieveMessage.Count - 200);
                    AllMessageType.RemoveRange(0, AllMessageType.Count - 200);
                }
                AllRecieveMessage.Add(str);
                AllMessageType.Add(type);
                break;
            case 6:
                break;
        }

    }
}
/// <summary>
/// 物品过滤器
/// </summary>
public static string ItmeFilter(string message)
{
    if (message != null)
    {
        try
        {
            int end = message.LastIndexOf("<b><a href='event:local_tipitm_");
            if (end <= 0)
            {
                return message;
            }
            System.Text.RegularExpressions.Regex rex = new System.Text.RegularExpressions.Regex(@"##\d+,\S+##");
            System.Text.RegularExpressions.Match mat = rex.Match(message);
            if (mat.Success && end > 0)
            {
                string tem = message.Substring(end);

                int start_i = tem.IndexOf("tipitm_") + 7;
                string itemName = tem.Substring(start_i, tem.IndexOf(',') - start_i);

                int color = 0;
                // Only one character after the last comma is read. For example, "…,2" gives purple
                // '#f100ff', while an unknown or non-numeric digit keeps white.
                string lastvalue = tem.Substring(tem.LastIndexOf(',') + 1, 1);
                int.TryParse(lastvalue, out color);

                string lever = "<font color='#ffffff'>";
                switch (color)
                {
                    case 1:
                        lever = "<font color='#00b1ff'>";//蓝
                        break;
                    case 2:
                        lever = "<font color='#f100ff'>";//紫
                        break;
                    case 3:
                        lever = "<font color='#fffa00'>";//黄
                        break;
                    case 4:
                        lever = "<font color='#ff8400'>";//橙
                        break;
                    case 5:
                        lever = "<font color='#ff0000'>";//红
                        break;
                    default:
                        break;
                }
                // The result is: text before the placeholder, then everything from the link to the
                // end of the message, then the coloured name and closing tags, then the text after
                // the placeholder.
                string newStr = message.Substring(0, mat.Index) + message.Substring(end) + lever + itemName + "</font></a></b>" + message.Substring(mat.Index + mat.Value.Length);

                return newStr;

            }

        }
        catch (System.Exception)
        {

        }

    }
    return message;
}

#region 队列

/// <summary>
/// Conversion happens once here, so InitTips and the labels see only NGUI markup.
/// </summary>
void AddTips(MessageTip msgTip)
{
    msgTip.mMessage = TipStringHander(msgTip.mMessage);
    AddTipMsg.Add(msgTip);
}

/// <summary>
/// Spawns the next tip label 40 units below the rest height of -17, at -57. If the newest label is
/// still moving, it sets TipsMoveing and returns without consuming; MoveTips calls it again on
/// arrival. At 5 units per frame, a new label takes 8 frames to go from -57 to -17.
/// </summary>
void InitTips(MessageTip messageTip)//生成标
{
    for (int i=TipLabelArr.Count-1;i>=0;i--)
    {
        if (TipLabelArr[i]==null)
        {
            TipLabelArr.RemoveAt(i);
        }
    }
    if (TipLabelArr.Count>0)
    {
        if (TipLabelArr[TipLabelArr.Count-1].transform.localPosition.y!=-17)
        {
            TipsMoveing=true;
            return;
        }
    }
    // "Get" tips play a sound only once the five-unit cooldown in Update has expired, and playing
    // it restarts the cooldown.
    if (PlaySound&&messageTip.mType == MessageTip.MessageType.Get)
    {
        mMonsterSound.PlaySound(1);
        PlaySound = false;
        SoundInterval = 0;
    }
    GameObject AniLabel = (GameObject)Instantiate (this.TipsLabel) ;
    AniLabel.transform.parent = TipPanel.transform;
    AniLabel.transform.localScale = Vector3.one;
    AniLabel.transform.localPosition = new Vector3(0,-57,0);
    TipsLabel tipLabel=AniLabel.GetComponent<TipsLabel>();
    tipLabel.Label.text=messageTip.mMessage;
    // With more than five pending, the fade-in speed drops from 0.01 to 0.006.
    if (AddTipMsg.Count>5)
    {
        tipLabel.FadeInSp = 0.006f;
    }
    else
    {
        tipLabel.FadeInSp = 0.01f;
    }
    TipLabelArr.Add(tipLabel);
    AddTipMsg.RemoveAt(0);
    // A fourth label pushes the oldest out. It is set to MoveOut and re-initialised, then dropped
    // from the list, and its own TipsLabel handles the rest.
    if (TipLabelArr.Count>3)
    {
        TipLabelArr[0].mStatus=global::TipsLabel.LabelStat.MoveOut;
        TipLabelArr[0].Init();
        TipLabelArr.RemoveAt(0);
    }
}

/// <summary>
/// The first tip after the interval spawns at once. For example, with 8 pending, the interval
/// becomes 0.5 seconds until the backlog falls to 5 or fewer.
/// </summary>
void CheckAddTipMsg()
{
    CheckMsgTime+=Time.deltaTime;
    if (CheckMsgTime>=CheckMsgSp&&AddTipMsg.Count>0)
    {
        CheckMsgTime=0;
        InitTips(AddTipMsg[0]);
        if (AddTipMsg.Count>5)
        {
            CheckMsgSp=0.5f;
        }
        else
        {
            CheckMsgSp=1f;
        }
    }
}

/// <summary>
/// Moves every live label up 5 units per frame and holds its WaitTime at 0 during the move. The
/// equality test with -17 is exact because -57 plus 5 per frame is exact in floating point. On
/// arrival, moving stops and the next pending tip spawns immediately.
/// </summary>
void MoveTips()
{
    if (TipLabelArr.Count>0)
    {
        for (int i=TipLabelArr.Count-1;i>=0;i--)
        {
            if (TipLabelArr[i]==null)
            {
                TipLabelArr.RemoveAt(i);
            }
            else
            {
                TipLabelArr[i].transform.localPosition=new Vector3(TipLabelArr[i].transform.localPosition.x,TipLabelArr[i].transform.localPosition.y+5f,TipLabelArr[i].transform.localPosition.z);
                TipLabelArr[i].WaitTime=0;
            }
        }
        if (TipLabelArr.Count>0)
        {
            if (TipLabelArr[TipLabelArr.Count - 1].transform.localPosition.y == -17)
            {
                TipsMoveing = false;
                if (AddTipMsg.Count>0)
                {
                    InitTips(AddTipMsg[0]);
                }
            }
        }
    }
}

void moveOver(TipsLabel li)
{
}
void moveOver2(TipsLabel li)
{
}



#endregion
/// <summary>
/// Expects int "type" and "stat" entries; a missing key or wrong type throws.
/// </summary>
public void Showaa(object msg)
{
    Dictionary<object, object> m = (Dictionary<object, object>)msg;
    int type = (int)m["type"];
    int stat = (int)m["stat"];



}
/// <summary>
/// At most one tip is produced, from the first non-zero change in this order: gold, bound gold, the
/// second currency, then its bound form. The number keeps its sign, so a change of -50 ends the
/// "lose" text with "-50". The tip is queued only while the map is ready.
/// </summary>
public void GetMoneyMessage(object msg)
{

    Dictionary<object, object> m = (Dictionary<object, object>)msg;
    int gm_change = (int)m["gm_change"];
    int vc_change = (int)m["vc_change"];
    int gmb_change = (int)m["gmb_change"];
    int vcb_change = (int)m["vcb_change"];
    int consign_gm_change = (int)m["consign_gm_change"];
    int consign_vc_change = (int)m["consign_vc_change"];

    MessageTip tip = new MessageTip();

    if (gm_change > 0)
    {
        tip.mMessage = "获得金币" + gm_change;
        tip.mType = MessageTip.MessageType.Get;
    }
    else if (gm_change < 0)
    {
        tip.mMessage = "失去金币" + gm_change;
        tip.mType = MessageTip.MessageType.Lose;
    }
    else if (gmb_change > 0)
    {
        tip.mMessage = "获得绑定金币" + gmb_change;
        tip.mType = MessageTip.MessageType.Get;
    }
    else if (gmb_change < 0)
    {
        tip.mMessage = "失去绑定金币" + gmb_change;
        tip.mType = MessageTip.MessageType.Lose;
    }
    else if (vc_change > 0)
    {
        tip.mMessage = "获得元宝" + vc_change;
        tip.mType = MessageTip.MessageType.Get;
    }
    else if (vc_change < 0)
    {
        tip.mMessage = "失去元宝" + vc_change;
        tip.mType = MessageTip.MessageType.Lose;
    }
    else if (vcb_change > 0)
    {
        tip.mMessage = "获得绑定元宝" + vcb_change;
        tip.mType = MessageTip.MessageType.Get;
    }
    else if (vcb_change < 0)
    {
        tip.mMessage = "失去绑定元宝" + vcb_change;
        tip.mType = MessageTip.MessageType.Lose;
    }

    if (tip.mMessage != string.Empty && DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2)
        tipMess.Add(tip);
}
/// <summary>
/// With a map and target ready, a gain goes to the target's Add_Exp and a loss goes straight into
/// AddTips, skipping tipMess. A change of zero does nothing, and messages arriving before the map
/// is ready are dropped.
/// </summary>
public void RecieveEXPMessage(object msg)
{

    Dictionary<object, object> m = (Dictionary<object, object>)msg;
    int ExperienceChangeValue = (int)m["ExperienceChangeValue"];
    MessageTip tip = new MessageTip();
    tip.mType = MessageTip.MessageType.System;
    if (DisplayMap.mTarget != null && DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2)
    {

        if (ExperienceChangeValue > 0)
        {
            DisplayMap.mTarget.Add_Exp(ExperienceChangeValue);
        }
        else if (ExperienceChangeValue < 0)
        {
            tip.mMessage = "失去经验" + ExperienceChangeValue;
            AddTips(tip);
        }

    }
}

/// <summary>
/// Only an inactive skill (skill_isactive 0) is forwarded, as its type with message type 4864, and
/// only while the map is ready.
/// </summary>
public void GetSkillActive(object msg)
{
    Dictionary<object, object> m = (Dictionary<object, object>)msg;
    int skill_type = (int)m["skill_type"];
    int skill_isactive = (int)m["skill_isactive"];
    if (skill_isactive == 0)
        if (DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2)
        {
            GarteRel.Msgparam mss = new GarteRel.Msgparam();
            mss.msgType = 4864;
            mss.param = skill_type;
            Global.mUIReceive.SendMessage("uiToui", mss);

        }

}

void SetCancelTrans()
{
    isCancelTrans = false;
}

/// <summary>
/// Expects a Dictionary&lt;string, int&gt; with "position" and "show_flags". For the item at that
/// position, with show_flags of at least 1 and a known description, it queues a "gained" tip,
/// adding "X" and the count when show_flags is above 1. Wearable items the character can use are
/// then queued for the upgrade check.
/// </summary>
public void GetEquipMessage(object msg)
{
    if (isCancelTrans)
    {
        Invoke("SetCancelTrans", 0.5f);
    }
    else
    {
        Dictionary<string, int> m = (Dictionary<string, int>)msg;
        int pos = m["position"];
        int flag = m["show_flags"];
        // The locks are taken in the order description cache, then item table, the same order
        // ShowChangItemTip uses.
        lock (Global.mInterClient.mItemDesp2)
            lock (Global.mInterClient.mMainCharacter.mItems)
            {
                foreach (object i in (Global.mInterClient.mMainCharacter.mItems).Values)
                {
                    InterItem item = (InterItem)i;
                    if (item.mPosition == pos && flag >= 1 && Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID))
                    {
                        MessageTip tip = new MessageTip();
                        tip.mType = MessageTip.MessageType.Get;
                        if (flag > 1)
                        {
                            tip.mMessage = "获得" + Global.mInterClient.mItemDesp2[item.mTypeID].mName + "X" + flag;
                        }
                        else
                        {
                            tip.mMessage = "获得" + Global.mInterClient.mItemDesp2[item.mTypeID].mName;
                        }

                        // Type 10040 also sends a button message (3333) carrying its type,
                        // position, icon id and fixed button settings.
                        if (item.mTypeID == 10040)
                        {
                            Dictionary<string, int> param = new Dictionary<string, int>();
                            param.Add("Type_Id", item.mTypeID);
                            param.Add("Item_Pos", item.mPosition);
                            param.Add("Button_Type", 1027);
                            param.Add("IconID", Global.mInterClient.mItemDesp2[item.mTypeID].mIconID);
                            param.Add("Button_Pos", 9);
                            param.Add("Cover", 0);
                            GarteRel.Msgparam buttonMsg = new GarteRel.Msgparam();
                            buttonMsg.msgType = 3333;
                            buttonMsg.param = param;
                            Global.mUIReceive.SendMessage("uiToui", buttonMsg);
                        }
                        tipMess.Add(tip);
                        // The ten-thousands part of a type id is the category used by
                        // ShowChangItemTip. For example, 20345 divided by 10000 gives 2, the
                        // weapon case; 12 is listed separately here.
                        if (InterItemDef.IsEquipment(item.mTypeID) || InterItemDef.IsWingEquip(item.mTypeID) || ((item.mTypeID / 10000) == 12) || InterItemDef.Isshenqi(item.mTypeID))
                        {
                            // Requires character level at least mNeedParam, and mNeedType equal to
                            // the character's job or 0.
                            if (Global.mInterClient.mMainCharacter.mLevel >= Global.mInterClient.mItemDesp2[item.mTypeID].mNeedParam)
                            {
                                if (Global.mInterClient.mItemDesp2[item.mTypeID].mNeedType == Global.mInterClient.mMainCharacter.mJob || Global.mInterClient.mItemDesp2[item.mTypeID].mNeedType == 0)
                                {

                                    if (InterItemDef.IsCloth(item.mTypeID))
                                    {
                                        // For clothing, gender byte 200 accepts only resource ids
                                        // from 1 to 999, and any other gender only ids above 1000;
                                        // id 1000 passes neither test.
                                        if (Global.mInterClient.mMainCharacter.mGender == (byte)200)
                                        {
                                            if (Global.mInterClient.mItemDesp2[item.mTypeID].mResourceID != 0 && Global.mInterClient.mItemDesp2[item.mTypeID].mResourceID < 1000)
                                            {
                                                // The two Contains checks are independent, so a new
                                                // pair is skipped whenever its type id is already
                                                // queued and its position is already queued, even if
                                                // they belong to different entries.
                                                if (!ItemTypeid.Contains(item.mTypeID) || !ItemPosition.Contains(item.mPosition))
                                                {
                                                    ItemTypeid.Add(item.mTypeID);
                                                    ItemPosition.Add(item.mPosition);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (Global.mInterClient.mItemDesp2[item.mTypeID].mResourceID > 1000)
                                            {
                                                if (!ItemTypeid.Contains(item.mTypeID) || !ItemPosition.Contains(item.mPosition))
                                                {
                                                    ItemTypeid.Add(item.mTypeID);
                                                    ItemPosition.Add(item.mPosition);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (!ItemTypeid.Contains(item.mTypeID) || !ItemPosition.Contains(item.mPosition))
                                        {
                                            ItemTypeid.Add(item.mTypeID);
                                            ItemPosition.Add(item.mPosition);
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
    }
}

/// <summary>
/// Looks up the item at an equipped slot, such as -4, and stores its combat power and whether it is
/// shenqi. When nothing is there, it sets isNoneEquip and leaves EquipPower and IsShenqi at their
/// old values. It never clears isNoneEquip; callers clear it when they send a message.
/// </summary>
public void GetLevelInCharacter(int position)
{
    lock (Global.mInterClient.mMainCharacter.mItems)
        foreach (object i in (Global.mInterClient.mMainCharacter.mItems).Values)
        {
            InterItem item = (InterItem)i;
            if (item.mPosition == position)
            {
                lock (Global.mInterClient.mItemDesp2)
                {
                    EquipPower = Global.mInterClient.mItemDesp2[item.mTypeID].mComatEffectiveness;
                    IsShenqi = InterItemDef.Isshenqi(item.mTypeID);
                }
                return;
            }
        }
    isNoneEquip = true;
}

/// <summary>
/// Finds the first item at positions 0 to 99 with the queued type id and compares it with the
/// matching equipped slot. When the new item is better, or the slot is empty, it sends message type
/// 4868 with ItemTypeid[0]. Afterwards it always dequeues the head of both lists, and it releases
/// isChangItem only when nothing was sent.
/// </summary>
void ShowChangItemTip(int type_id)
{
    lock (Global.mInterClient.mItemDesp2)
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            bool isAni = false;
            foreach (object i in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                InterItem item = (InterItem)i;
                if (item.mPosition >= 0 && item.mPosition < 100)
                {
                    if (type_id == item.mTypeID)
                    {
                        // Wing equipment is tested before the category switch and uses slot -62.
                        if (InterItemDef.IsWingEquip(item.mTypeID))
                        {
                            GetLevelInCharacter(-62);
                            if (Global.mInterClient.mItemDesp2[item.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
                            {
                                isNoneEquip = false;
                                GarteRel.Msgparam ms = new GarteRel.Msgparam();
                                ms.msgType = 4868;
                                ms.param = ItemTypeid[0];
                                isAni = true;
                                Global.mUIReceive.SendMessage("uiToui", ms);
                            }
                        }
                        else
                        {
                            switch (item.mTypeID / 10000)//武器，头盔，项链，戒指，腰带，靴子，勋章
                            {
                                case 2://武器

                                    GetLevelInCharacter(-4);
                                    if (InterItemDef.Isshenqi(item.mTypeID))//此次穿的神器
                                    {
                                        // A new shenqi weapon wins over a non-shenqi or an empty
                                        // slot. Against another shenqi it must have higher combat
                                        // power.
                                        if (!IsShenqi||isNoneEquip)//身上有非神器或者无武器
                                        {
                                            isAni = true;
                                            isNoneEquip = false;
                                            GarteRel.Msgparam ms = new GarteRel.Msgparam();
                                            ms.msgType = 4868;
                                            ms.param = ItemTypeid[0];
                                            Global.mUIReceive.SendMessage("uiToui", ms);
                                        }
                                        else
                                        {
                                            if (Global.mInterClient.mItemDesp2[item.mTypeID].mComatEffectiveness > EquipPower)//都是神鬼或者都是普通武器
                                            {
                                                isAni = true;
                                                isNoneEquip = false;
                                                GarteRel.Msgparam ms = new GarteRel.Msgparam();
                                                ms.msgType = 4868;
                                                ms.param = ItemTypeid[0];
                                                Global.mUIReceive.SendMessage("uiToui", ms);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Because && binds tighter than ||, this reads as
                                        // (equipped not shenqi and higher power) or empty slot. A
                                        // new non-shenqi item never beats an equipped shenqi one.
                                        if (!IsShenqi && Global.mInterClient.mItemDesp2[item.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)//都是神鬼或者都是普通武器
                                        {
                                            isAni = true;
                                            isNoneEquip = false;
                                            GarteRel.Msgparam ms = new GarteRel.Msgparam();
                                            ms.msgType = 4868;
                                            ms.param = ItemTypeid[0];
                                            Global.mUIReceive.SendMessage("uiToui", ms);
                                        }
                                    }
                                    // IsShenqi is reset so the next check does not inherit this
                                    // slot's value when its own slot is empty.
                                    IsShenqi = false;

                                    break;
                                case 3://头盔

                                    GetLevelInCharacter(-6);
                                    if (InterItemDef.Isshenqi(item.mTypeID))//此次穿的神器
                                    {
                                        if (!IsShenqi || isNoneEquip)//身上有非神器或者无头盔
                                        {
                                            isAni = true;
                                            isNoneEquip = false;
                                            GarteRel.Msgparam ms = new GarteRel.Msgparam();
                                            ms.msgType = 4868;
                                            ms.param = ItemTypeid[0];
                                            Global.mUIReceive.SendMessage("uiToui", ms);
                                        }
                                        else
                                        {
                                            if (Global.mInterClient.mItemDesp2[item.mTypeID].mComatEffectiveness > EquipPower)//都是神鬼或者都是普通头盔
                                            {
                                                isAni = true;
                                                isNoneEquip = false;
                                                GarteRel.Msgparam ms = new GarteRel.Msgparam();
                                                ms.msgType = 4868;
                                                ms.param = ItemTypeid[0];
                                                Global.mUIReceive.SendMessage("uiToui", ms);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (!IsShenqi && Global.mInterClient.mItemDesp2[item.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)//都是神鬼或者都是普通头盔
                                        {
                                            isAni = true;
                                            isNoneEquip = false;
                                            GarteRel.Msgparam ms = new GarteRel.Msgparam();
                                            ms.msgType = 4868;
                                            ms.param = ItemTypeid[0];
                                            Global.mUIReceive.SendMessage("uiToui", ms);
                                        }
                                    }
                                    IsShenqi = false;
                                    break;
                                case 4://项链
                                    GetLevelInCharacter(-8);
                                    if (Global.mInterClient.mItemDesp2[item.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
                                    {
                                        isAni = true;
                                        isNoneEquip = false;
                                        GarteRel.Msgparam ms = new GarteRel.Msgparam();
                                        ms.msgType = 4868;
                                        ms.param = ItemTypeid[0];
                                        Global.mUIReceive.SendMessage("uiToui", ms);
                                    }
                                    break;
                                case 5://戒指

                                    GetLevelInCharacter(-10);
                                    if (Global.mInterClient.mItemDesp2[item.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
                                    {
                                        isAni = true;
                                        isNoneEquip = false;
                                        GarteRel.Msgparam ms = new GarteRel.Msgparam();
                                        ms.msgType = 4868;
                                        ms.param = ItemTypeid[0];
                                        Global.mUIReceive.SendMessage("uiToui", ms);
                                    }
                                    // Rings have two slots, -10 and -11. The second is compared
                                    // only if the first did not trigger, so at most one message is
                                    // sent.
                                    if (!isAni)
                                    {
                                        GetLevelInCharacter(-11);
                                        if (Global.mInterClient.mItemDesp2[item.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
                                        {
                                            isAni = true;
                                            isNoneEquip = false;
                                            GarteRel.Msgparam ms = new GarteRel.Msgparam();
                                            ms.msgType = 4868;
                                            ms.param = ItemTypeid[0];
                                            Global.mUIReceive.SendMessage("uiToui", ms);
                                        }
                                    }
                                    break;
                                case 6://手镯

                                    GetLevelInCharacter(-12);
                                    if (Global.mInterClient.mItemDesp2[item.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
                                    {
                                        isAni = true;
                                        isNoneEquip = false;
                                        GarteRel.Msgparam ms = new GarteRel.Msgparam();
                                        ms.msgType = 4868;
                                        ms.param = ItemTypeid[0];
                                        Global.mUIReceive.SendMessage("uiToui", ms);
                                    }
                                    // Bracelets use slots -12 and -13 with the same
                                    // first-then-second rule as rings.
                                    if (!isAni)
                                    {
                                        GetLevelInCharacter(-13);
                                        if (Global.mInterClient.mItemDesp2[item.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
                                        {
                                            isAni = true;
                                            isNoneEquip = false;
                                            GarteRel.Msgparam ms = new GarteRel.Msgparam();
                                            ms.msgType = 4868;
                                            ms.param = ItemTypeid[0];
                                            Global.mUIReceive.SendMessage("uiToui", ms);
                                        }
                                    }
                                    break;
                                case 7://腰带

                                    GetLevelInCharacter(-14);
                                    if (Global.mInterClient.mItemDesp2[item.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
                                    {
                                        isAni = true;
                                        isNoneEquip = false;
                                        GarteRel.Msgparam ms = new GarteRel.Msgparam();
                                        ms.msgType = 4868;
                                        ms.param = ItemTypeid[0];
                                        Global.mUIReceive.SendMessage("uiToui", ms);
                                    }
                                    break;
                                case 8://靴子

                                    GetLevelInCharacter(-16);
                                    if (Global.mInterClient.mItemDesp2[item.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
                                    {
                                        isAni = true;
                                        isNoneEquip = false;
                                        GarteRel.Msgparam ms = new GarteRel.Msgparam();
                                        ms.msgType = 4868;
                                        ms.param = ItemTypeid[0];
                                        Global.mUIReceive.SendMessage("uiToui", ms);
                                    }
                                    break;
                                case 9://勋章

                                    GetLevelInCharacter(-18);
                                    if (Global.mInterClient.mItemDesp2[item.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
                                    {
                                        isAni = true;
                                        isNoneEquip = false;
                                        GarteRel.Msgparam ms = new GarteRel.Msgparam();
                                        ms.msgType = 4868;
                                        ms.param = ItemTypeid[0];
                                        Global.mUIReceive.SendMessage("uiToui", ms);
                                    }
                                    break;
                                case 10://盔甲
                                    GetLevelInCharacter(-20);
                                    if (Global.mInterClient.mItemDesp2[item.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
                                    {
                                        isAni = true;
                                        isNoneEquip = false;
                                        GarteRel.Msgparam ms = new GarteRel.Msgparam();
                                        ms.msgType = 4868;
                                        ms.param = ItemTypeid[0];
                                        Global.mUIReceive.SendMessage("uiToui", ms);
                                    }
                                    break;
                                case 11://法宝

                                    GetLevelInCharacter(-22);
                                    if (Global.mInterClient.mItemDesp2[item.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
                                    {
                                        isAni = true;
                                        isNoneEquip = false;
                                        GarteRel.Msgparam ms = new GarteRel.Msgparam();
                                        ms.msgType = 4868;
                                        ms.param = ItemTypeid[0];
                                        Global.mUIReceive.SendMessage("uiToui", ms);
                                    }
                                    break;
                                case 12://翅膀

                                    GetLevelInCharacter(-24);
                                    // Category 12 triggers only when its slot, -24, is empty;
                                    // combat power is not compared.
                                    if (isNoneEquip)
                                    {
                                        isAni = true;
                                        isNoneEquip = false;
                                        GarteRel.Msgparam ms = new GarteRel.Msgparam();
                                        ms.msgType = 4868;
                                        ms.param = ItemTypeid[0];
                                        Global.mUIReceive.SendMessage("uiToui", ms);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }

                        // Only the first matching item is considered.
                        break;


                    }
                }
            }
            ItemTypeid.RemoveAt(0);
            ItemPosition.RemoveAt(0);
            if (!isAni)
            {
                isChangItem = false;
            }
        }

}

/// <summary>
/// Sends NameStr with message type 3843 and direction 1, then closes the button panel and clears
/// the name.
/// </summary>
private void ckzb_Click()
{
    GarteRel.Msgparam ms = new GarteRel.Msgparam();
    ms.msgType = 3843;
    ms.msgDirection = 1;
    ms.param = NameStr;
    Global.mUIReceive.SendMessage("uiToui", ms);
    CloseButtonPanel();
}

/// <summary>
/// Sends NameStr with message type 514, then closes the panel.
/// </summary>
private void jwhy_Click()
{
    GarteRel.Msgparam ms = new GarteRel.Msgparam();
    ms.msgType = 514;
    ms.param = NameStr;
    Global.mUIReceive.SendMessage("uiToui", ms);
    CloseButtonPanel();
}

/// <summary>
/// Sends NameStr with message type 3076, then closes the panel.
/// </summary>
private void siliao_Click()
{
    GarteRel.Msgparam ms = new GarteRel.Msgparam();
    ms.msgType = 3076;
    ms.param = NameStr;
    Global.mUIReceive.SendMessage("uiToui", ms);
    CloseButtonPanel();
}

/// <summary>
/// Naming the main character shows an alert and leaves the panel open. Any other name is sent with
/// message type 258.
/// </summary>
private void yqzd_Click()
{
    if (NameStr == Global.mInterClient.mMainCharacter.mName)
    {
        Global.Alert("不能邀请自己组队！");
        return;
    }
    GarteRel.Msgparam ms = new GarteRel.Msgparam();
    ms.msgType = 258;
    ms.param = NameStr;
    Global.mUIReceive.SendMessage("uiToui", ms);

    CloseButtonPanel();

}

/// <summary>
/// Empties the history, pending queues and upgrade queue. It does not destroy on-screen bubbles or
/// tips, and it does not reset isChangItem.
/// </summary>
public void Clear()
{
    AllRecieveMessage.Clear();
    AllMessageType.Clear();
    RecieveMessage.Clear();
    messageType.Clear();
    ItemTypeid.Clear();
    ItemPosition.Clear();
    tipMess.Clear();
    activityMess.Clear();
}

/// <summary>
/// When DisplayMap.ChangeCameraSize is set, the UI camera's orthographic size is restored first.
/// Leaving bubble mode makes Update show the large chat icon again.
/// </summary>
void ChatButton_Click()//点击小气泡
{
    if (DisplayMap.ChangeCameraSize)
    {
        LoginController.startChange = false;
        UICamera.mainCamera.orthographicSize = DisplayMap.UICameraSize;
    }
    isClickChatButton = true;
    isShowChatButton = false;
}

void ChattingButton_Click()//点击大图标
{
    if (DisplayMap.ChangeCameraSize)
    {
        LoginController.startChange = false;
        UICamera.mainCamera.orthographicSize = DisplayMap.UICameraSize;
    }
    isClickChatButton = true;
}

public void OpenChatButton()//窗口机制关闭聊天面板
{
    isClickChatButton = false;

}

public void onBtnDemoClicked(GameObject sender)
{

}

/// <summary>
/// ngui Link 被按下
/// </summary>
public void onLinkClicked(GameObject sender)
{
    NGUILinkText link = sender.GetComponent<NGUILinkText>();
    //点击内容产生一个显示信息的面板
    ShowItemPos = link.transform.position;
    if (link != null && xdata != null)
    {
        xdata.GotoTheTarget(link.linkText);

    }



}

Transform TopAnchor;

ShowPanel sp;

public GameObject Exp;
public GameObject Panel;

/// <summary>
/// Used when switching accounts. Clearing the upgrade queue together with the flag lets checks
/// start fresh for the new character.
/// </summary>
public void ClearItemPoition()//切换账号清数据
{
    ItemTypeid.Clear();
    ItemPosition.Clear();
    isChangItem  = false;
}

/// <summary>
/// Cached in Start. Its alpha fades together with MessPanel's and is zeroed by HideMessage.
/// </summary>
UIPanel ChatButtonPanel;
bool isAlpha=false;
private void ButtonSound() { Global.OpenCloseSound(); }

public GameObject mChattingBg;

/// <summary>
/// One retry counter shared by every ShowSystemMessage placeholder lookup. It is reset to 0 on each
/// successful or abandoned lookup.
/// </summary>
public int mGetItemTime = 0;

public MonsterSound mMonsterSound;//怪物声音
/// <summary>
/// Accumulated scaled time since a tip sound played. PlaySound becomes true once it reaches 5.
/// </summary>
private float SoundInterval = 0f;
private bool PlaySound = true;
/// <summary>
/// Real-time stamp of the latest bubble. HideMessage clears the bubbles ten seconds after it.
/// </summary>
private float hideMessageTime = 0;
}
