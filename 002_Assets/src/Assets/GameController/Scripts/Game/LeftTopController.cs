/*
 * Drives the top-left HUD for the main character: name, level, portrait, VIP badge, money labels,
 * the attack-mode panel and the peace-mode warning blink. The lowercase start() is the entry
 * point; it restarts a money-refresh coroutine and, after a short delay, fills in the character's
 * fields and sets attack mode to peace. Update polls the VIP timer once per second and closes the
 * mode panel on a second mouse release. Combat code calls AttackModePrompt, which shares
 * AttackModePromptTime with the blink coroutine so repeated calls extend one blink instead of
 * starting several. Button clicks send Msgparam messages through "uiToui" to other UI.
 */
using UnityEngine;
using System.Collections;
using InterMsg;
using GarteRel;
using System.Timers;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class LeftTopController : MonoBehaviour                                       
{
	public UIMsgReceive _UIMsgReceive;
	public UILabel Name;//角色名
	public UILabel Level;//角色等级
	public UISprite PeaceMode;
	public UISprite PeaceModeBg;
    public UISprite PeaceModeBg2;
	public UISprite Portrait;//角色头像
	public UISprite VipButtonBg;//角色VIP按钮
    public UISprite mLeftTopBG;
    public UISprite mLeftTopBG2;

	private GameObject ModePanel;//模式切换面板
    public UILabel Label_Coin;
    public UILabel Label_GameMoney;
	
	/// <summary>
	/// Accumulates deltaTime in Update and is reset once it passes one second.
	/// </summary>
	private float mUpdateTime = 0f;			//数据刷新计时
	/// <summary>
	/// Only 0 or 1 is assigned; it starts at 0 until Update's first one-second tick reads the VIP
	/// timer.
	/// </summary>
	private int VipStatus;					//VIP当前状态
	/// <summary>
	/// Armed by the first mouse release after the mode panel exists; the next release closes the
	/// panel.
	/// </summary>
	private bool ModePanelOver;				//模式切换面板判断是否关闭

	private int VipButtonEffectStatus = 1;	//VIP按钮特效状态
	public GameObject TsakButton;			//切换按钮
	public GameObject BuffButton;			//功能按钮
    public UISprite VipButtonEffect;        //VIP按钮特效（运营活动）
	public GameObject VipButtonEffecObj;    //VIP按钮特效OBJ（运营活动）
	public GameObject VipButtonEffectT;		//VIP按钮特效坐标
	private float VipButtonEffectTime = 0f;	//VIP按钮效果时间（运营活动）
	
	public GameObject RolePanel;			//主角信息界面
	private bool isShowMovies;              //是否显示娃娃
	private bool RolePanelHide;             //是否隐藏角色头像

    /// <summary>
    /// Seconds left in the peace-mode blink; a value of 0 or less means no blink is running.
    /// </summary>
    private float AttackModePromptTime;     //攻击提示
    
    	/* -------------------运营活动按钮相关数据------------ */
	public UILabel mEmailNumLab;//邮件数量
	public GameObject mEmailGo;//邮件按钮
	public GameObject mEveryDayButton;//每日必做
	public UIGrid mActivityButtonList;//按钮列表

    void Start()
    {
        isShowMovies = true;
        
    }
   
    /// <summary>
    /// Refreshes both currency labels every 5 seconds forever, and only waits while no main
    /// character exists. Values above 9999 are shortened: 123456789 gives e=1, remainder 23456789,
    /// w=2345, shown as "1e2345w"; 56789 gives "5w"; 9999 is shown in full.
    /// </summary>
    IEnumerator UpdateMoney()
    {
        while (true)
        {
            if (Global.mInterClient.mMainCharacter == null)
            {
                yield return new WaitForSeconds(5f);
                continue;
            }
            int money = (int)Global.mInterClient.mMainCharacter.mGameMoney;
            int e = 0;
            int w = 0;
            if (money > 99999999)//大于亿
            {
                e = money / 100000000;
                money = money - e * 100000000;
                w = money / 10000;
                Label_GameMoney.text = e + "e" + w + "w";
            }
            else if (money > 9999)
            {
                w = money / 10000;
                Label_GameMoney.text = w + "w";
            }
            else
            {
                Label_GameMoney.text = money.ToString();
            }

            money = Global.mInterClient.mMainCharacter.mVCoin;
            if (money > 99999999)
            {
                e = money / 100000000;
                money = money - e * 100000000;
                w = money / 10000;
                Label_Coin.text = e + "e" + w + "w";
            }
            else if (money > 9999)
            {
                w = money / 10000;
                Label_Coin.text = w + "w";
            }
            else
            {
                Label_Coin.text = money.ToString();
            }
            yield return new WaitForSeconds(5f);
        }
    }

    public void start()
    {
        // Unity can stop a coroutine by name only if it was started by name, so both calls use the
        // string form; stopping first keeps repeated start() calls from running two refresh loops.
        StopCoroutine("UpdateMoney");
        StartCoroutine("UpdateMoney");
        StartCoroutine(wait());
        
        // Ends any blink still running and restores the normal peace background, so the prompt
        // starts from a known state.
        StopCoroutine("AttackModePromptUpdate");
        AttackModePromptTime = 0f;
        PeaceModeBg.alpha = 1f;
        PeaceModeBg2.alpha = 0f;
    }
    /// <summary>
    /// Runs once, 0.5 seconds after start(), and reads mMainCharacter without a null check, so the
    /// character must exist by then.
    /// </summary>
    IEnumerator wait()
    {
        yield return new WaitForSeconds(0.5f);
        // A reborn level above 0 shows the second background instead of the first.
        if (Global.mInterClient.mMainCharacter.mRebornLevel > 0)
        {
            mLeftTopBG.alpha = 0f;
            mLeftTopBG2.alpha = 1f;
        }
        else
        {
            mLeftTopBG.alpha = 1f;
            mLeftTopBG2.alpha = 0f;
        }

        // VipStatus is still whatever Update last set, so a first call shows "VIP_c" until the
        // one-second poll runs.
        VipStatusChange();
        SetPortrait();
        // Sends a peace-mode request to the client every time start() runs.
        modeButton("5.PeaceButton");
        Level.text = Global.mInterClient.mMainCharacter.mLevel.ToString();
        SetMainPlayerName();
    }
    #region 设置角色名
    public void SetMainPlayerName()
    {
        string nickName = Global.mInterClient.mMainCharacter.mName;
        if (nickName != null && nickName != string.Empty)
        {
            // Strips a 【…区】 tag from the name, e.g. "【12区】Tom" becomes "Tom"; Replace removes
            // every copy of the matched text.
            Regex groupName = new Regex(@"【(.*?)区】");
            Match grouprName = groupName.Match(nickName);
            if (groupName != null && !string.IsNullOrEmpty(grouprName.Value))
            {
                nickName = nickName.Replace(grouprName.Value, string.Empty);
            }
            // The reborn count is appended in NGUI colour markup, e.g. level 2 gives
            // "Tom[f1cc00][2转][-]".
            if (Global.mInterClient.mMainCharacter.mRebornLevel > 0)
            {
                Name.text = nickName + "[f1cc00][" + Global.mInterClient.mMainCharacter.mRebornLevel + "转][-]";
            }
            else
            {
                Name.text = nickName;
            }
        }
    }
    #endregion

    void Update()
    {
        // Both the client and its character may be missing before login, so nothing below runs
        // until they exist.
        if (Global.mInterClient == null || Global.mInterClient.mMainCharacter == null)
        {
            return;
        }

		mUpdateTime += Time.deltaTime;
		if (mUpdateTime > 1f)
		{
			mUpdateTime = 0f;
			VipStatus = UIMsgReceive.VIPTIME > 0 ? 1 : 0;
			VipStatusChange();
		}

		if(ModePanel != null)
		{
			// The release that sets ModePanelOver is not the one that closes the panel: release
			// one arms it, release two destroys it and undoes ShowModePanel's changes by sliding
			// BuffButton back to x=64 and re-showing the task panel and its button.
			if(Input.GetMouseButtonUp(0) == true && ModePanelOver == true)
			{
				Destroy(ModePanel);

				iTween.MoveTo(BuffButton,iTween.Hash("position",new Vector3(64,BuffButton.transform.localPosition.y,BuffButton.transform.localPosition.z),"time", 0.5f, "EaseType", iTween.EaseType.easeInOutBack,"islocal", true));
				_UIMsgReceive._xmlDataParse.mLeftTaskPanel.SetActive(true);
                _UIMsgReceive._xmlDataParse.mTaskShoufangButton.SetActive(true);
				ModePanelOver = false;
			}
			else
				if(ModePanelOver == false)
					ModePanelOver = Input.GetMouseButtonUp(0) == true ? true : false;
		}

    }

    //VIP状态切换
    private void VipStatusChange()
    {
        // Values other than 0 and 1 leave the sprite unchanged; the comparison avoids resetting
        // the sprite every second when nothing changed.
        switch (VipStatus)
        {
            case 0:
                if (VipButtonBg.spriteName != "VIP_c")
                {
                    VipButtonBg.spriteName = "VIP_c";
                }
                break;
            case 1:
                if (VipButtonBg.spriteName != "VIP_b")
                {
                    VipButtonBg.spriteName = "VIP_b";
                }
                break;
        }
    }
    //按钮事件
    void Vip_Click()
    {
        Msgparam msg = new Msgparam();
        msg.msgType = 5888;
        Global.mUIReceive.SendMessage("uiToui", msg);
    }
    void ChongZhi_Click()
    {
        Msgparam msg = new Msgparam();
        msg.msgType = 5890;
        Global.mUIReceive.SendMessage("uiToui", msg);
    }

    //设置模式面板
    void ShowModePanel()
    {
        if (ModePanel == null)
        {
            ModePanel = (GameObject)Instantiate(Resources.Load("GameController/Prefab/LeftTop/Prefab/OtherPanel"));
            ModePanel.transform.parent = transform;
            ModePanel.transform.localPosition = new Vector3(15f, -170f, -40f);
            ModePanel.transform.localScale = Vector3.one;
            LeftTopOther _LeftTopOther = ModePanel.GetComponent<LeftTopOther>();
            _LeftTopOther.leftTop_Panel = gameObject;
            _LeftTopOther.Init();
        }
        // Runs on every call, even when the panel already existed, sliding BuffButton to x=-64 and
        // hiding the task panel.
        iTween.MoveTo(BuffButton, iTween.Hash("position", new Vector3(-64, BuffButton.transform.localPosition.y, BuffButton.transform.localPosition.z), "time", 0.5f, "EaseType", iTween.EaseType.easeInOutBack, "islocal", true));
        _UIMsgReceive._xmlDataParse.mLeftTaskPanel.SetActive(false);
        _UIMsgReceive._xmlDataParse.mTaskShoufangButton.SetActive(false);
    }

    #region 模式切换
    //模式切换
    public void modeButton(string str)
    {
        // Maps a button object name to an attack mode; unknown names send nothing.
        switch (str)
        {
            case "0.AllButton":
                Global.mInterClient.ChangeAttackMode((int)AttackMode.ATTACKMODE_ALL);
                break;
            case "2.CampButton":
                Global.mInterClient.ChangeAttackMode((int)AttackMode.ATTACKMODE_CAMP);
                break;
            case "1.EvilButton":
                Global.mInterClient.ChangeAttackMode((int)AttackMode.ATTACKMODE_EVIL);
                break;
            case "3.GuildButton":
                Global.mInterClient.ChangeAttackMode((int)AttackMode.ATTACKMODE_GUILD);
                break;
            case "5.PeaceButton":
                Global.mInterClient.ChangeAttackMode((int)AttackMode.ATTACKMODE_PEACE);
                break;
            case "4.TeamButton":
                Global.mInterClient.ChangeAttackMode((int)AttackMode.ATTACKMODE_TEAM);
                break;
        }
    }
    #endregion
    #region 主角信息界面
    void Portrait_Click()
    {
        Msgparam msg = new Msgparam();
        // Unlike the other handlers, this one sends through the linked _UIMsgReceive and sets a
        // direction of 0.
        msg.msgType = 1;
        msg.msgDirection = 0;
        _UIMsgReceive.SendMessage("uiToui", msg);
    }
    #region 攻击模式切换提示
    /// <summary>
    /// Blinks the peace background only when the character is in peace mode, has a player as attack
    /// target and uses a skill not listed by AllTarget.
    /// </summary>
    public void AttackModePrompt(int SkillID)
    {
        if (Global.mInterClient.mMainCharacter == null || DisplayMap.mTarget == null || DisplayMap.mTarget.AttackTarget == null)
            return;
        if (Global.mInterClient.mMainCharacter.mAttackMode == (int)AttackMode.ATTACKMODE_PEACE)
        {
            if (DisplayMap.mTarget.AttackTarget.mObjectType == (int)ObjectType.OBJECTTYPE_PLAYER)
            {
                if (AllTarget(SkillID))
                {
                    return;
                }
                // A timer of 0 or less means no blink coroutine is running, so one is started;
                // otherwise resetting the timer to 3 seconds extends the running blink.
                if (AttackModePromptTime <= 0)
                {
                    AttackModePromptTime = 3f;                    
                    StartCoroutine("AttackModePromptUpdate");
                }
                else
                {
                    AttackModePromptTime = 3f;
                }
            }
        }
    }
    #endregion
    #region 攻击模式（和平）的闪烁效果
    IEnumerator AttackModePromptUpdate()
    {
        // Each frame moves the two backgrounds 0.05 alpha in opposite directions, reversing at
        // 0.05 and 0.95, so a full sweep takes about 20 frames.
        bool alphaUp = false;
        while (AttackModePromptTime>0)
        {
            AttackModePromptTime -= Time.deltaTime;
            if (alphaUp)
            {
                PeaceModeBg.alpha += 0.05f;
                PeaceModeBg2.alpha -= 0.05f;
            }
            else
            {
                PeaceModeBg.alpha -= 0.05f;
                PeaceModeBg2.alpha += 0.05f;
            }
            if (PeaceModeBg.alpha <= 0.05f)
            {
                alphaUp = true;
            }
            else if (PeaceModeBg.alpha >= 0.95f)
            {
                // Once the timer is nearly spent and the background is almost opaque, snaps to the
                // resting state and ends the loop.
                if (AttackModePromptTime < 0.2)
                {
                    AttackModePromptTime = 0;
                    PeaceModeBg.alpha = 1f;
                    PeaceModeBg2.alpha = 0f;
                }
                else
                    alphaUp = false;
            }
            // If the timer ran out mid-fade, it is refilled with just enough frames to finish: at
            // alpha 0.6 while rising, (1 - 0.6) / 0.05 = 8 frames of deltaTime; while falling, 20
            // more frames are added to cover the turn back up.
            if (AttackModePromptTime <= 0 && PeaceModeBg.alpha != 1f)
            {
                AttackModePromptTime = (1f - PeaceModeBg.alpha) / 0.05f * Time.deltaTime;
                if (alphaUp == false)
                {
                    AttackModePromptTime += 20f * Time.deltaTime;
                }
            }
            yield return false;
        }
        yield return false;
    }
    #endregion
    #region 转生按钮显亮
    /// <summary>
    /// Starts the fade only if the second background is not already fully shown.
    /// </summary>
    public void RebornlevelUp()
    {
        if (mLeftTopBG2.alpha < 1f)
        {
            StartCoroutine("RebornlevelUpUpdate");
        }
    }
    IEnumerator RebornlevelUpUpdate()
    {
        // Waits 3 seconds, then raises the second background by 0.025 per frame, 40 frames from 0
        // to 1, and hides the first only at the end.
        yield return new WaitForSeconds(3f);
        bool alphaUp = true;
        while (alphaUp)
        {
            mLeftTopBG2.alpha += 0.025f;
            if (mLeftTopBG2.alpha >= 1f)
            {
                alphaUp = false;
                mLeftTopBG2.alpha = 1f;
                mLeftTopBG.alpha = 0f;
            }
            yield return null;
        }
    }
    #endregion
    /// <summary>
    /// Returns true for the listed action IDs, which makes AttackModePrompt skip the warning.
    /// </summary>
    public bool AllTarget(int SkillID)
    {
        switch (SkillID)
        {
            case (int)ActionDefine.ACTION_COMBOSKILL1_RANGE1:
            case (int)ActionDefine.ACTION_COMBOSKILL2_RANGE1:
            case (int)ActionDefine.ACTION_BASE6_RANGE6:
            case (int)ActionDefine.ACTION_COMBOSKILL4_RANGE1:
            case (int)ActionDefine.ACTION_COMBOSKILL5_RANGE1:
            case (int)ActionDefine.ACTION_HALO3_RANGE3:
            case (int)ActionDefine.ACTION_HALO4_RANGE3:
            case (int)ActionDefine.ACTION_BASE10_RANGE10:
                return true;              
        }
        return false;
    }
    /// <summary>
    /// 隐藏角色形象
    /// </summary>
    /// <param name="Hide"></param>
    public void HideRolePanel(bool Hide)
    {
        // Hiding also destroys an open mode panel and clears its flag, so a later mouse release
        // cannot close a panel that no longer exists.
        if (Hide)
        {
            if (ModePanel != null)
            {
                Destroy(ModePanel);
                ModePanelOver = false;
            }
            // Slides the role panel up to y=250 to hide it; showing slides it back to the local
            // origin.
            iTween.MoveTo(RolePanel, iTween.Hash("position", new Vector3(0, 250f, 0), "time", 0.7f, "EaseType", iTween.EaseType.easeOutBack, "islocal", true));
            iTween.MoveTo(BuffButton, iTween.Hash("position", new Vector3(64f, BuffButton.transform.localPosition.y, BuffButton.transform.localPosition.z), "time", 0.5f, "EaseType", iTween.EaseType.easeInOutBack, "islocal", true));
            RolePanelHide = true;
        }
        else
        {
            iTween.MoveTo(RolePanel, iTween.Hash("position", Vector3.zero, "time", 0.4f, "EaseType", iTween.EaseType.linear, "islocal", true));
            RolePanelHide = false;
        }
    }
    #endregion
	
	/* -------------------运营活动按钮相关函数------------ */
	// 设置是否显示运营活动中的按钮
	public void SetButtonStatus(Dictionary<string ,bool> param)
	{
		// Only "EMail" and "EveryDay" keys have an effect; other keys are ignored.
		foreach(string key in param.Keys)
		{
			switch(key)
			{
				case "EMail": // 邮件
					if(param[key])
						mEmailGo.SetActive(true);
					else
						mEmailGo.SetActive(false);
					break;
				case "EveryDay": // 每日必做
					if(param[key])
						mEveryDayButton.SetActive(true);
					else
						mEveryDayButton.SetActive(false);
					break;
			}
		}
		// Relays out the grid after the buttons change so the visible buttons close up their gaps.
		mActivityButtonList.Reposition();
	}

    #region 头像按职业显示
    void SetPortrait()
    {
        int job = Global.mInterClient.mMainCharacter.mJob;
        int Gender = Global.mInterClient.mMainCharacter.mGender;

        // Gender 200 selects the Male sprites and 201 the Female ones; jobs 100 to 102 pick the
        // class sprite. Any other value leaves the portrait unchanged.
        if (Gender == 200)
        {
            switch (job)
            {
                case 100:
                    Portrait.spriteName = "MalePriests";
                    break;
                case 101:
                    Portrait.spriteName = "MaleMaster";
                    break;
                case 102:
                    Portrait.spriteName = "MaleSoldiers";
                    break;
            }
        }
        else if (Gender == 201)
        {
            switch (job)
            {
                case 100:
                    Portrait.spriteName = "FemalePriests";
                    break;
                case 101:
                    Portrait.spriteName = "FemaleMaster";
                    break;
                case 102:
                    Portrait.spriteName = "FemaleSoldiers";
                    break;
            }
        }
    }
    #endregion

	// 显示邮件面板
	void OpenEmail()
	{
		Msgparam msg = new Msgparam();
        msg.msgType = 14592;
        Global.mUIReceive.SendMessage("uiToui", msg);
	}
	
	// 显示每日必做
	public void OpenEveyDay()
	{
        Msgparam msg = new Msgparam();
        msg.msgType = 13572;
        Global.mUIReceive.SendMessage("uiToui", msg);
	}

    void ClickSound()
    {
        Global.OpenCloseSound();
    }
}
