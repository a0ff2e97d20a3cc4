/*
 * Drives the portrait panel shown for another character on the map. loadMsg fills name, level, HP
 * and portrait from the display object and the ghost table, then OpenOtherPlayer fades the panel
 * in and sets the static OtherPlayerStat. Each frame, Update refreshes HP while saveId is set,
 * closes the panel once the ghost or the attack target disappears, and steps the fade alpha. Panel
 * buttons set ClickPortrait and pass actions to Global.mInterClient or send Msgparam messages
 * through uiMsgRec or Global.mUIReceive. Confirm and property panels are loaded from Resources on
 * demand and destroyed by the request handlers, the tween callback or CloseAllPanel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;

public class OtherPlayerStatus : MonoBehaviour
{
	/// <summary>
	/// Whether the portrait panel is shown (In) or hidden (Out); the value lives in the public
	/// static OtherPlayerStat, so it can be read without an instance.
	/// </summary>
	public enum OtherPlayerStatEnum
	{
		In,         //进入
		Out         //弹出
	}
	// LittleMap and HookController hide their buttons while the player panel is in: both names stand for In
	public static class MyEnum { public const OtherPlayerStatEnum Normal = OtherPlayerStatEnum.In; }
	public static class OtherPlayerStat_Enum { public const OtherPlayerStatEnum Disable = OtherPlayerStatEnum.In; }
	
	/// <summary>
	/// Starts as Out and is switched only by OpenOtherPlayer.
	/// </summary>
	public static OtherPlayerStatEnum OtherPlayerStat = OtherPlayerStatEnum.Out;
    public GameObject Res_Item;
    public Shader Item_Shader;  //使用的Shader
    public UIMsgReceive uiMsgRec;
    public GameObject OtherButtonPanel;//对玩家操作面板
    public GameObject OtherButtonBt;//对玩家操作的按钮
    public UIPanel PortraitPanel;
    /// <summary>
    /// Created by ShowConfirmPanel only when null, reused while it exists, and destroyed by
    /// EnterRequest, CancelRequest or CloseAllPanel.
    /// </summary>
    private GameObject ConfirmPanel;//确认对话框
    public GameObject TransactionPanel;//交易对话框
    private Transaction TransactionSc;
    /// <summary>
    /// Found by matching a ghost's name in ShowConfirmPanel and reset to 0 by CancelRequest.
    /// </summary>
    private uint TransactionID;  //交易对象ID
    /// <summary>
    /// Created by ShowEquip only when null, and destroyed by PropertyPanelOver after the slide-out
    /// or by CloseAllPanel.
    /// </summary>
    private GameObject PropertyPanel;//查看装备面板
    public OtherPlayerProperty PropertyPanelSc;//查看装备面板脚本
    public Transform LeftAnchor;
    public UILabel Label_name;//玩家名字
    public UILabel Label_level;//玩家等级
    public UILabel Label_life;//玩家血量
    public UISlider Slider_Hp;//玩家血量
    public UISprite Sprite_Portrait;
    /// <summary>
    /// Static flag set to true by loadMsg and by the panel buttons, and cleared by Update on the
    /// next mouse release.
    /// </summary>
    public static bool ClickPortrait;//玩家头像被点击
    private bool OtherButtonStatus;
    /// <summary>
    /// Two-step latch for closing the button panel: one mouse release arms it and the following
    /// release closes the panel.
    /// </summary>
    private bool ModePanelOver;
    private Dictionary<int, GameObject> ItemArr = new Dictionary<int, GameObject>();//物品的集合
    private Dictionary<int, GameObject> DesItemArr = new Dictionary<int, GameObject>();
    private Dictionary<int, int> ItemArrType = new Dictionary<int, int>();
    private Dictionary<int, int> DesItemArrType = new Dictionary<int, int>();

    /// <summary>
    /// Id of the character shown in the panel; 0 means none, which stops the HP refresh in Update.
    /// </summary>
    public uint saveId;
    private int saveType;
    /// <summary>
    /// Fade state: ShowPlayer means a fade is running, ShowPlayerIn gives its direction, and
    /// ShowPlayerTime counts time toward the next alpha step.
    /// </summary>
    private bool ShowPlayer;
    private bool ShowPlayerIn;
    private float ShowPlayerTime;
    public Collider BgCollider;
    /// <summary>
    /// Name of the player whose trade request is pending; EnterRequest passes it to
    /// AgreeTradeInvite and CancelRequest clears it.
    /// </summary>
    private string saveName = string.Empty;
    void Start()
    {
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            // With the button panel open and ModePanelOver false, the first release only arms the
            // latch; the second release closes the panel and disarms it.
            if (OtherButtonPanel.activeSelf && ModePanelOver)
            {
                ChangeButtonPanel(false);
                ModePanelOver = false;
            }
            else if (ModePanelOver == false)
            {
                // Inside this block the mouse-up test is already true, so this line arms the
                // latch.
                ModePanelOver = Input.GetMouseButtonUp(0) ? true : false;
            }
            ClickPortrait = false;
        }

        // Closes the panel automatically once the shown id leaves the ghost table or the player's
        // attack target is cleared, but only while the panel is active and not fading out.
        if (PortraitPanel.gameObject.activeSelf && ShowPlayerIn && DisplayMap.mTarget != null)
        {
            //判断当前对话对象在屏幕范围内
            if (!Global.mInterClient.mMap.mGhosts.ContainsKey(saveId.ToString()))
            {
                OpenOtherPlayer(false);
            }
            else if (DisplayMap.mTarget.AttackTarget == null)
            {
                OpenOtherPlayer(false);
            }
        }

        //如果当前操作对象有效
        if (saveId != 0)
        {
            DisplayObjectPlayer obj = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(saveId);
            if (obj == null || !Global.mInterClient.mMap.mGhosts.ContainsKey(saveId.ToString()))
            {
                // Returning here also skips the fade step below for this frame.
                return;
            }
            // The float cast makes the division fractional, so 30 of 120 HP gives a slider value
            // of 0.25 and the label "30/120".
            Slider_Hp.sliderValue = (float)obj.mCurHp / obj.mMaxHp;
            Label_life.text = (string.Concat(new object[] 
                   {
                       obj.mCurHp,
                       "/",
                       obj.mMaxHp
                   }));
        }
        if (ShowPlayer)
        {
            ShowPlayerTime += Time.deltaTime;
            // Alpha moves by 0.12 per step of at least 0.01 s, so a fade-in from 0 takes nine
            // steps: 0.96 after eight, then 1.08, which is clamped to 1.
            if (ShowPlayerTime >= 0.01f)
            {
                if (ShowPlayerIn)
                {
                    PortraitPanel.alpha += 0.12f;
                    if (PortraitPanel.alpha >= 1)
                    {
                        PortraitPanel.alpha = 1;
                        ShowPlayer = false;
                    }
                }
                else
                {
                    PortraitPanel.alpha -= 0.12f;
                    // At the end of a fade-out the panel is deactivated and the direction is reset
                    // to In, ready for the next open.
                    if (PortraitPanel.alpha <= 0)
                    {
                        PortraitPanel.alpha = 0;
                        PortraitPanel.gameObject.SetActive(false);
                        ShowPlayer = false;
                        ShowPlayerIn = true;
                    }
                }
                ShowPlayerTime = 0;
            }
        }
    }

    /// <summary>
    /// Needs both a display object and a ghost entry for the id; if either is missing, nothing
    /// changes and the panel stays as it was.
    /// </summary>
    public void loadMsg(uint id)
    {
        DisplayObjectPlayer obj = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(id);
        if (obj == null || !Global.mInterClient.mMap.mGhosts.ContainsKey(id.ToString()))
        {
            return;
        }
        InterGhost info = Global.mInterClient.mMap.mGhosts[id.ToString()];
        Label_level.text = info.mLevel.ToString();
        Slider_Hp.sliderValue = (float)obj.mCurHp / obj.mMaxHp;
        saveType = obj.mObjectType;
        // Only this branch builds the portrait from job and gender and shows the action button;
        // other types get a digit-stripped name and no button.
        if (obj.mObjectType == 501)
        {
            Label_name.text = obj.mName;
            SetPortrait(info.mGhostJob, info.mGhostGender, false);
            OtherButtonBt.SetActive(true);
        }
        else
        {
            // Every digit 0 to 9 is removed from the displayed name, so "Wolf12" becomes "Wolf".
            string name = obj.mName;
            name = name.Replace("0", string.Empty);
            name = name.Replace("1", string.Empty);
            name = name.Replace("2", string.Empty);
            name = name.Replace("3", string.Empty);
            name = name.Replace("4", string.Empty);
            name = name.Replace("5", string.Empty);
            name = name.Replace("6", string.Empty);
            name = name.Replace("7", string.Empty);
            name = name.Replace("8", string.Empty);
            name = name.Replace("9", string.Empty);
            Label_name.text = name;
            SetPortrait(0, 0, true);
            OtherButtonBt.SetActive(false);
        }
        saveId = id;
        ClickPortrait = true;
        OpenOtherPlayer(true);
        // The info request uses the original name, with its digits, not the stripped label text.
        Global.mInterClient.InfoPlayer(obj.mName);
    }

    //查看玩家信息
    public void OpenOtherPlayer(bool status)
    {
        // Opening sends message 4149, shows the panel with a fade-in, enables the background
        // collider and sets the state to In.
        if (status)
        {
            GarteRel.Msgparam msgParam = new GarteRel.Msgparam();
            msgParam.msgType = 4149;
            Global.mUIReceive.SendMessage("uiToui", msgParam);
            PortraitPanel.gameObject.SetActive(true);
            ShowPlayer = true;
            ShowPlayerTime = 0;
            ShowPlayerIn = true;
            BgCollider.enabled = true;
            OtherPlayerStat = OtherPlayerStatEnum.In;
            // NewFunctionTip is moved to OutWait unless it is already Out or In.
            if (NewFunctionTip.NewFunctionStat != (NewFunctionTip.MyEnum.Out) && NewFunctionTip.NewFunctionStat != (NewFunctionTip.MyEnum.In))
            {
                NewFunctionTip.NewFunctionStat = NewFunctionTip.MyEnum.OutWait;
            }
        }
        else
        {
            // Closing sends message 4148, hides the button panel, starts the fade-out and clears
            // saveId, so the HP refresh stops at once while the panel fades.
            GarteRel.Msgparam msgParam = new GarteRel.Msgparam();
            msgParam.msgType = 4148;
            Global.mUIReceive.SendMessage("uiToui", msgParam);

            ChangeButtonPanel(false);
            ShowPlayer = true;
            ShowPlayerTime = 0;
            ShowPlayerIn = false;
            saveId = 0;
            BgCollider.enabled = false;
            OtherPlayerStat = OtherPlayerStatEnum.Out;
        }
    }

    //打开悬停面板
    private void ChangeButtonPanel(bool status)
    {
        if (status)
        {
            OtherButtonPanel.SetActive(true);
            OtherButtonStatus = true;
        }
        else
        {
            OtherButtonPanel.SetActive(false);
            OtherButtonStatus = false;
        }
    }


    /// <summary>
    /// Maps gender 200 or 201 and job 100 to 102 to a portrait sprite name. Any other combination,
    /// and every call with Monster set to true, leaves the current sprite unchanged.
    /// </summary>
    private void SetPortrait(int job, int Gender, bool Monster)
    {
        if (Monster)
        {

        }
        else if (Gender == 200)
        {
            if (Gender == 200)
            {
                switch (job)
                {
                    case 100: Sprite_Portrait.spriteName = "MalePriests"; break;
                    case 101: Sprite_Portrait.spriteName = "MaleMaster"; break;
                    case 102: Sprite_Portrait.spriteName = "MaleSoldiers"; break;//战士
                }
            }
        }
        else if (Gender == 201)
        {
            switch (job)
            {
                case 100: Sprite_Portrait.spriteName = "FemalePriests"; break;
                case 101: Sprite_Portrait.spriteName = "FemaleMaster"; break;
                case 102: Sprite_Portrait.spriteName = "FemaleSoldiers"; break;
            }
        }
    }

    public void Update_PropertyIcon(string url)
    {
        if (PropertyPanelSc != null)
        {
            PropertyPanelSc.Update_PropertyIcon(url);
        }
    }

    //更新查看装备面板属性
    public void Update_PropertyDate(uint id, string name)
    {
        // Data is applied only while the property panel exists and the name matches its
        // TargetName, so replies about other players are ignored.
        if (PropertyPanel != null && name == PropertyPanelSc.TargetName)
        {
            PropertyPanelSc.TargetID = id;
            PropertyPanelSc.SetDate();
        }
    }

    //关闭查看装备面板
    public void CloseProperty()
    {
        Hashtable ht = new Hashtable();
        // PropertyPanel must exist here because its y position is read. The panel slides over 0.3
        // s to the x where ShowEquip spawns it, then iTween calls PropertyPanelOver on this
        // object.
        ht.Add("position", new Vector3(LeftAnchor.localPosition.x - 200, PropertyPanel.transform.localPosition.y, 0));
        ht.Add("time", 0.3f);
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("islocal", true);
        ht.Add("oncomplete", "PropertyPanelOver");
        ht.Add("oncompletetarget", this.gameObject);
        iTween.MoveTo(PropertyPanel, ht);
    }

    private void PropertyPanelOver()
    {
        // Once the panel is destroyed, the field compares equal to null, so ShowEquip can build a
        // new panel.
        Destroy(PropertyPanel);
        PropertyPanelSc = null;
    }

   
    //显示确认对话框       
    public void ShowConfirmPanel(string str_name)
    {
        if (ConfirmPanel == null)
        {
            ConfirmPanel = (GameObject)Instantiate(Resources.Load("OtherPlayerStatus/Prefab/ConfirmPanel"));
            ConfirmPanel.transform.parent = this.gameObject.transform;
            ConfirmPanel.transform.localPosition = new Vector3(0, -this.transform.localPosition.y, -300);
            ConfirmPanel.transform.localScale = Vector3.one;
        }
        TransactionRequest sc = ConfirmPanel.GetComponent<TransactionRequest>();
        sc.Target = this.gameObject;
        sc.Init(str_name);
        saveName = str_name;

        // Holds a lock on the ghost table while searching it. The loop never breaks, so if several
        // ghosts share the name, the last one found sets TransactionID.
        lock (Global.mInterClient.mMap.mGhosts)
        {
            foreach (InterGhost info in Global.mInterClient.mMap.mGhosts.Values)
            {
                if (info.mName == str_name)
                {
                    TransactionID = info.mID;
                }
            }
        }
    }

    //接受请求
    private void EnterRequest()
    {
        if (ConfirmPanel != null)
        {
            Destroy(ConfirmPanel);
        }
        // saveName is left set after the trade is accepted; only CancelRequest clears it.
        Global.mInterClient.AgreeTradeInvite(saveName);
    }

    //取消请求
    private void CancelRequest()
    {
        TransactionID = 0;
        if (ConfirmPanel != null)
        {
            Destroy(ConfirmPanel);
        }
        saveName = string.Empty;       
    }

    //显示发送的等待请求
    public void ShowWaitBgSprite()
    {
        Global.Alert("交易请求已发送，等待对方回复。");
    }

    //打开玩家操作的面板
    private void OtherButton()
    {
        // Resetting the latch means the next mouse release arms it instead of closing the panel
        // that was just opened.
        ClickPortrait = true;
        ModePanelOver = false;
        ChangeButtonPanel(true);
    }

    //关闭玩家头像
    private void CloseButton()
    {
        // Besides closing the panel, this clears the attack target, hides its name and HP bar, and
        // stops auto fight.
        OpenOtherPlayer(false);
        if (DisplayMap.mTarget != null)
        {
            DisplayObjectPlayer obj = (DisplayObjectPlayer)DisplayMap.mTarget.AttackTarget;
            // Unity's bool test on the object is false for a destroyed object as well as for null.
            if (obj)
            {
                obj.ShowName_Hp = false;
                obj.SetHP(obj.mCurHp, obj.mMaxHp);
            }
            DisplayMap.mTarget.AttackTarget = null;
        }
        DisplayMap.mLastTarget = string.Empty;
        DisplayMap.mStartAutoFight = false;
        DisplayMap.mAutoFightState = 0;
    }

    //查看玩家装备
    private void CheckEquip()
    {
        ClickPortrait = true;
        GarteRel.Msgparam msgParam = new GarteRel.Msgparam();
        msgParam.msgType = 3843;
        msgParam.msgDirection = 0;
        // The target id goes in param with direction 0.
        msgParam.param = saveId;
        uiMsgRec.uiToui(msgParam);        
    }

    //加好友
    private void InFriend()
    {
        ClickPortrait = true;
        DisplayObjectPlayer obj = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(saveId);
        if (obj == null)
        {
            return;
        }
        GarteRel.Msgparam msgParam = new GarteRel.Msgparam();
        msgParam.msgType = 514;
        msgParam.param = obj.mName;
        uiMsgRec.uiToui(msgParam);
    }

    //进组队伍
    private void InTeam()
    {
        ClickPortrait = true;
        // Does nothing when the "group" preference has never been saved. A value of 1 allows
        // joining; any other value shows the disabled alert.
        if (PlayerPrefs.HasKey("group"))
        {
            int IsGroup = PlayerPrefs.GetInt("group");
            if (IsGroup == 1)
            {
                // Joining requires that the local character has no group, that the target is in
                // the ghost table, and that the target's group id is non-zero.
                if (Global.mInterClient.mMainCharacter.mGroupID != 0)
                {
                    Global.Alert("您已有队伍");
                    return;
                }
                else
                {
                    if (!Global.mInterClient.mMap.mGhosts.ContainsKey(saveId.ToString()))
                    {
                        return;
                    }
                    InterGhost info = Global.mInterClient.mMap.mGhosts[saveId.ToString()];
                    if (info.mGroupID == 0)
                    {
                        Global.Alert("该玩家不在队伍中");
                        return;
                    }
                    Global.mInterClient.JoinGroup(info.mGroupID);
                }
            }
            else
            {
                Global.Alert("已关闭组队,请前往队伍界面勾选允许组队");
            }
        }
    }

    //发起私聊
    private void PrivateTask()
    {
        ClickPortrait = true;
        DisplayObjectPlayer obj = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(saveId);
        if (obj != null)
        {
            GarteRel.Msgparam msgParam = new GarteRel.Msgparam();
            msgParam.msgType = 3076;
            msgParam.param = obj.mName;
            uiMsgRec.uiToui(msgParam);
        }
    }


    //交易按钮
    private void TransactionClick()
    {
        ClickPortrait = true;

        // Sends the label text, which is the name shown in the panel, not a stored id.
        Global.mInterClient.TradeInvite(Label_name.text);
        ShowWaitBgSprite();
    }

    //组队按钮		
    private void Team()
    {
        ClickPortrait = true;//防止触发地图移动事件
        // Unlike InTeam, a missing "group" key counts as allowed here; only a saved value of 0
        // blocks the request.
        if (PlayerPrefs.HasKey("group") && PlayerPrefs.GetInt("group") == 0)
        {
            Global.Alert("已关闭组队,请前往队伍界面勾选允许组队");
        }
        else
        {
            Global.mInterClient.FastTeam(Label_name.text);
        }
    }

    //关闭对话框/面板    
    public void CloseAllPanel()
    {
        if (ConfirmPanel != null)
        {
            Destroy(ConfirmPanel);
        }
        if (TransactionPanel != null)
        {
            Destroy(TransactionPanel);
        }
        if (PropertyPanel != null)
        {
            Destroy(PropertyPanel);
        }
    }

    //查看玩家装备
    public void ShowEquip(string name)
    {
        // Opens only when no property panel exists. It asks for the player's info, which arrives
        // through Update_PropertyDate, and spawns the panel 200 units left of LeftAnchor, the same
        // x that CloseProperty slides it back to.
        if (PropertyPanel == null)
        {
            Global.mInterClient.InfoPlayer(name);          
            PropertyPanel = (GameObject)Instantiate(Resources.Load("OtherPlayerStatus/Prefab/PropertyPanel"));
            PropertyPanel.transform.parent = this.transform;
            PropertyPanel.transform.localScale = Vector3.one;
            PropertyPanel.transform.localPosition = new Vector3(LeftAnchor.localPosition.x - 200, -384, -200);
            PropertyPanelSc = PropertyPanel.GetComponent<OtherPlayerProperty>();
            PropertyPanelSc.TargetName = name;
            PropertyPanelSc.Label_Name.text = name;
        }
    }

    //点击声音
    private void ClickSound()
    {
        Global.OpenCloseSound();
    }

    //打开玩家操作的面板
    public void OtherClick()
    {
        GarteRel.Msgparam msgParam = new GarteRel.Msgparam();
        msgParam.msgType = 12288;
        // The message carries the trade panel when one exists and this object otherwise.
        if (TransactionPanel != null)
        {
            msgParam.param = TransactionPanel;
        }
        else
        {
            msgParam.param = this.gameObject;
        }
        Global.mUIReceive.SendMessage("uiToui", msgParam);
    }
}
