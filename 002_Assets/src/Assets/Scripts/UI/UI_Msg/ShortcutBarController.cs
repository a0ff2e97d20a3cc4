/*
 * Drives the bottom shortcut bar of feature buttons and the animation shown when a feature
 * unlocks. Init locks the listed feature buttons and lays them out. ShowPanel toggles the bar,
 * with InPanel and OutPanel sliding the Items row and starting per-frame coroutines that move the
 * rotary panel and joystick anchors and spin the tag icon. An unlock runs as a chain:
 * ShowNewFunction grows a backdrop and clones the tip icon, Click_NewFunctionEffect shrinks the
 * backdrop, CloseNewFunctionBg flies the icon to its button, and FuncShowOver unlocks the button
 * and resumes or stops the task flow. The static PanelStatus is shared by all these steps, and the
 * coroutines read it to stop early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;

public class ShortcutBarController : MonoBehaviour 
{
    public UIMsgReceive _UiMsgReceive;
    public GameObject gameController;
    public GameObject Items;
    public UIAnchor ShortcutAnchor;
    public UIAnchor RotaryPanel;

    public UIAnchor mJoystickAnchor;
    public BoxCollider mJoystickCollider;

    /// <summary>
    /// Buttons in bar order; ItemPosHander places them by list index, skipping hidden ones whose
    /// ReadyStat is not set.
    /// </summary>
    public List<ShortcutSendMsg> ItemButton = new List<ShortcutSendMsg>();

    public ShortcutSendMsg Item_AttributeButton;
    public ShortcutSendMsg Item_SkillButton;    //技能
    public ShortcutSendMsg Item_WingButton;  //翅膀系统
    public ShortcutSendMsg Item_FurnaceButton;  //强化系统
    public ShortcutSendMsg Item_SpiritButton;  //元神系统
    public ShortcutSendMsg Item_MountButton;  //坐骑系统
    /// <summary>
    /// Button targeted by the running unlock animation. ShowNewFunction sets it and every later
    /// step of the chain reads it; it is null in the VIP case.
    /// </summary>
    ShortcutSendMsg Item_Hander;

    public Transform CenterAnchor;

    public NewFunctionTip NewFunctionTip;
    public NewFunctionEffect NewFunctionEffectPanel;
    public GameObject NewFunctionBg;
    /// <summary>
    /// Clone of the tip icon that flies across the screen; FuncShowOver destroys it.
    /// </summary>
    GameObject NewFunctionEffectIcon;
    public GameObject NewFunctionParticle;

    /// <summary>
    /// True from ShowNewFunction until FuncShowOver; while it is set, ConfirmNewFunction skips the
    /// relayout.
    /// </summary>
    public  static bool ShowNewFunctionEffect = false;

    /// <summary>
    /// Set when the unlock was the equipment strengthening entry. FuncShowOver then closes the bar
    /// and sends a different message instead of continuing the task, and clears the flag.
    /// </summary>
    bool mIsOpenSmelter = false;

    /// <summary>
    /// 0 when the bar is slid down and 1 when it is up. It is static, so every instance shares it.
    /// </summary>
    public static int PanelStatus = 0;

    public Transform ShortcutBarTag;

    public void Init()
    {
        // An argument other than 0 only closes: if the bar was open, it slides out and PanelStatus
        // becomes 0.
        ShowPanel(1);

        NewFunctionParticle.SetActive(false);

        for (int _num = 0; _num < ItemButton.Count; ++_num)
        {
            // Buttons are matched by their GameObject name, so renaming one in the scene removes
            // it from this lock list.
            switch (ItemButton[_num].name)
            {
                case "3.SkillButton":
                case "9.WingButton":
                case "8.FurnaceButton":
                case "10.MountButton":
                case "11.SpiritButton":
                    // Locked look: red background, foreground cover shown, icon hidden and
                    // collider off. ItemActive undoes each of these.
                    ItemButton[_num].ItemIconBG.color = new Color(1, 0, 0);
                    ItemButton[_num].ItemIconForeground.gameObject.SetActive(true);
                    ItemButton[_num].ItemIcon.gameObject.SetActive(false);
                    ItemButton[_num].gameObject.collider.enabled = false;
                    break;
            }
        }
        // Hidden buttons take no slot, so the visible ones close up.
        ItemPosHander();

        if (Global.mInterClient.mMainCharacter != null)
        {
            // Below level 38 the effect panel is created ahead of time; above 38 an existing one
            // is destroyed. At exactly 38 neither branch runs and the panel is left as it is.
            if (NewFunctionEffectPanel == null && Global.mInterClient.mMainCharacter.mLevel < 38)
            {
                GameObject NewFunctionEffect = (GameObject)Instantiate(Resources.Load("NewFunction/NewFunctionEffect"));
                NewFunctionEffect.transform.parent = transform.parent;
                NewFunctionEffect.transform.localPosition = new Vector3(0, 0, -290);
                NewFunctionEffect.transform.localScale = Vector3.one;
                NewFunctionEffectPanel = NewFunctionEffect.GetComponent<NewFunctionEffect>();
            }
            else if(Global.mInterClient.mMainCharacter.mLevel > 38 && NewFunctionEffectPanel != null)
            {
                Destroy(NewFunctionEffectPanel.gameObject);
            }
        }
    }

    /// <summary>
    /// Only prepares the tip; nothing here starts the effect, which waits for ShowNewFunction.
    /// </summary>
    public void ReadyNewFunction(string Icon, string msg, string msgDetail)
    {
        NewFunctionTip.Init(Icon, msg, msgDetail);
    }

    public void ShowNewFunction(string Icon)
    {
        // If either dialog is open, message 6405 goes out over uiToui before the effect starts.
        if (_UiMsgReceive._dialogController.gameObject.activeSelf || _UiMsgReceive._dialogControllerSpecial.gameObject.activeSelf)
        {
            GarteRel.Msgparam mparam = new GarteRel.Msgparam();
            mparam.msgType = 6405;
            Global.mUIReceive.SendMessage("uiToui", mparam);
        }
        // Builds the panel here for characters past level 38, whose panel Init destroyed or never
        // created.
        if (NewFunctionEffectPanel == null)
        {
            GameObject NewFunctionEffect = (GameObject)Instantiate(Resources.Load("NewFunction/NewFunctionEffect"));
            NewFunctionEffect.transform.parent = transform.parent;
            NewFunctionEffect.transform.localPosition = new Vector3(0, 0, -290);
            NewFunctionEffect.transform.localScale = Vector3.one;
            NewFunctionEffectPanel = NewFunctionEffect.GetComponent<NewFunctionEffect>();
        }

        ShowNewFunctionEffect = true;

        NewFunctionBg.SetActive(true);

        // The clone gets its own UIPanel. It is placed at world origin, moved to local z -10
        // inside the effect panel and given the tip icon's scale.
        NewFunctionEffectIcon = (GameObject)Instantiate(NewFunctionTip.Icon);
        NewFunctionEffectIcon.AddComponent<UIPanel>();
        NewFunctionEffectIcon.transform.parent = NewFunctionEffectPanel.transform;
        NewFunctionEffectIcon.transform.position = Vector3.zero;
        NewFunctionEffectIcon.transform.localPosition = new Vector3(NewFunctionEffectIcon.transform.localPosition.x, NewFunctionEffectIcon.transform.localPosition.y, -10);
        NewFunctionEffectIcon.transform.localScale = NewFunctionTip.Icon.transform.localScale;
        NewFunctionEffectIcon.SetActive(true);
        NewFunctionEffectPanel.gameObject.SetActive(true);

        // The clone needs children named Icon_Sprite, IconName and Icon_Bg; if one is missing,
        // Find returns null and the following call throws.
        NewFunctionEffectPanel.Effect_Icon = NewFunctionEffectIcon.transform.Find("Icon_Sprite").gameObject.GetComponent<UISprite>();
        NewFunctionEffectPanel.Effect_IconName = NewFunctionEffectIcon.transform.Find("IconName").gameObject.GetComponent<UISprite>();
        NewFunctionEffectPanel.Effect_IconBG = NewFunctionEffectIcon.transform.Find("Icon_Bg").gameObject.GetComponent<UISprite>();
        NewFunctionEffectPanel.InitIconName(Icon);

        NewFunctionEffectPanel.InitIcon(NewFunctionEffectIcon);

        // Maps the feature name to the button the icon will fly to. The names in the last group,
        // and any unlisted name, leave Item_Hander as the previous call set it. VIP clears it, so
        // the icon flies to the VIP button instead.
        switch (Icon)
        {
            case "炼器系统":
                Item_Hander = Item_AttributeButton;
                break;
            case "技能系统":
                Item_Hander = Item_SkillButton;
                break;
            case "翅膀系统":
                Item_Hander = Item_WingButton;
                break;
            case "装备强化":
                Item_Hander = Item_FurnaceButton;
                mIsOpenSmelter = true;
                break;
            case "元神系统":
                Item_Hander = Item_SpiritButton;
                break;
            case "勋章系统":
                // This name reuses the skill button as its target.
                Item_Hander = Item_SkillButton;
                break;
            case "坐骑系统":
                Item_Hander = Item_MountButton;
                NewFunctionTip.NewFunctionStat = NewFunctionTip.MyEnum.Out;
                break;
            case "VIP":
                Item_Hander = null;
                break;
            case "神识之塔":
            case "降妖除魔":
            case "篝火系统":
            case "三足鼎立":
            case "VIP功能":
            case "屠魔战场":
            case "经验副本":
            case "五行轮回":
            case "BOSS挑战":
                NewFunctionTip.NewFunctionStat = NewFunctionTip.MyEnum.Out;
                break;
        }
        // Both branches grow the backdrop to twice the screen size over 0.7 s. Only with a target
        // button does it then call ShowShortcutBar, so that button's bar is up when the icon
        // arrives.
        if (Item_Hander != null)
        {
            Item_Hander.ReadyStat = true;
            iTween.ScaleTo(NewFunctionBg, iTween.Hash("Scale", new Vector3(Screen.width * 2, Screen.height * 2, 1), "time", 0.7f, "islocal", true,
                                                      "EaseType", iTween.EaseType.linear, "oncomplete", "ShowShortcutBar", "oncompleteTarget", this.gameObject));
        }
        else
        {
            iTween.ScaleTo(NewFunctionBg, iTween.Hash("Scale", new Vector3(Screen.width * 2, Screen.height * 2, 1), "time", 0.7f, "islocal", true,
                                                      "EaseType", iTween.EaseType.linear));
        }
    }

    /// <summary>
    /// Reverses the backdrop growth, and CloseNewFunctionBg continues the chain when the tween
    /// ends. With a target button, the bar is also slid up right away.
    /// </summary>
    void Click_NewFunctionEffect()
    {
        NewFunctionEffectPanel.PanelStat = NewFunctionEffect.MyEnum.Out;

        iTween.ScaleTo(NewFunctionBg, iTween.Hash("Scale", new Vector3(1, 1, 1), "time", 0.7f, "islocal", true, "EaseType", iTween.EaseType.linear, "oncomplete", "CloseNewFunctionBg", "oncompleteTarget", this.gameObject));

        if (Item_Hander != null)
            ShowShortcutBar();
    }

    /// <summary>
    /// Plays the unlock sound at half volume, hides the backdrop and flies the icon for 0.7 s to
    /// its button, or to the VIP button when there is none. The oncompleteparams flag tells
    /// FuncShowOver whether to keep the task going: true for a button, false for VIP.
    /// </summary>
    void CloseNewFunctionBg()
    {
        audio.clip = NewFunctionEffectPanel.NewFunctionAudio;
        audio.volume = 0.5f;
        audio.Play();

        NewFunctionBg.SetActive(false);
        if (NewFunctionEffectIcon != null)
        {
            // Stops any earlier tween still running on the icon before the move starts.
            iTween.Stop(NewFunctionEffectIcon);
            if (Item_Hander != null)
                iTween.MoveTo(NewFunctionEffectIcon, iTween.Hash("position", Item_Hander.transform.position, "time", 0.7f,
                                                                   "EaseType", iTween.EaseType.linear, "oncomplete", "FuncShowOver", "oncompleteparams", true, "oncompleteTarget", this.gameObject));
            else
                iTween.MoveTo(NewFunctionEffectIcon, iTween.Hash("position", _UiMsgReceive._DisplayGround._LeftTopController.VipButtonBg.transform.position, "time", 0.7f,
                                                                   "EaseType", iTween.EaseType.linear, "oncomplete", "FuncShowOver", "oncompleteparams", false, "oncompleteTarget", this.gameObject));
        }
        else
            FuncShowOver(true);
    }

    /// <summary>
    /// Ends the unlock: activates the target button and clears its ReadyStat, shows the particle at
    /// the icon's last position for 3 s, and destroys the icon. It also hides the effect panel,
    /// reset to In with alpha 0 for the next run.
    /// </summary>
    void FuncShowOver(bool ContinueTask)
    {
        if (Item_Hander != null)
        {
            Item_Hander.ItemActive();
            Item_Hander.ReadyStat = false;
        }

        ShowNewFunctionEffect = false;

        if (NewFunctionEffectIcon != null)
            NewFunctionParticle.transform.position = NewFunctionEffectIcon.transform.position;
        NewFunctionParticle.SetActive(true);
        StartCoroutine(ParticleTime());
        Destroy(NewFunctionEffectIcon);
        NewFunctionEffectPanel.gameObject.SetActive(false);

        NewFunctionEffectPanel.PanelStat = NewFunctionEffect.MyEnum.In;
        NewFunctionEffectPanel.MyPanel.alpha = 0;


        // After a button unlock, the task flow resumes if a task was running, except after the
        // strengthening unlock. After the VIP path, message 5888 goes out and both task flags are
        // cleared.
        if (DisplayMap.mIsDoingTask && ContinueTask && !mIsOpenSmelter)
            _UiMsgReceive._xmlDataParse.StartToGetTask();
        else if (!ContinueTask)
        {
            GarteRel.Msgparam param = new GarteRel.Msgparam();
            param.msgType = 5888;
            param.param = true;
            Global.mUIReceive.SendMessage("uiToui", param);
            DisplayMap.mIsDoingTask = false;
            DisplayMap.mIsDoTask = false;
        }
        // Normal button unlocks leave the bar open for 5 s and then close it; calling ShowPanel
        // first cancels this timer.
        if (Item_Hander != null && !mIsOpenSmelter)
            StartCoroutine("CloseShortcutBar");
        // The strengthening unlock closes the bar at once and sends message 13056 instead.
        if (mIsOpenSmelter)
        {
            OutPanel();        
            PanelStatus = 0;
            GarteRel.Msgparam param = new GarteRel.Msgparam();            
            param.msgType = 13056;
            Global.mUIReceive.SendMessage("uiToui", param);
            mIsOpenSmelter = false;
        }
    }

    /// <summary>
    /// Started by name, so ShowPanel can cancel it with StopCoroutine(string).
    /// </summary>
    IEnumerator CloseShortcutBar()
    {
        yield return new WaitForSeconds(5);
        ShowPanel(1);
    }

    IEnumerator ParticleTime()
    {
        yield return new WaitForSeconds(3);
        NewFunctionParticle.SetActive(false);
    }

    /// <summary>
    /// Relayout comes first, so the ReadyStat button, still hidden, already has its slot when the
    /// bar rises.
    /// </summary>
    void ShowShortcutBar()
    {
        ItemPosHander();
        PanelStatus = 1;
        InPanel();
    }

    /// <summary>
    /// Unlocks a button directly, with no animation. Names without a case change no button, and the
    /// relayout is skipped while an unlock effect is showing.
    /// </summary>
    public void ConfirmNewFunction(string Icon)
    {
        switch (Icon)
        {
            case "技能系统":
                Item_SkillButton.ItemActive();        
                break;
            case "翅膀系统":
                Item_WingButton.ItemActive();
                break;
            case "装备强化":
                Item_FurnaceButton.ItemActive();
                break;
            case "元神系统":
                Item_SpiritButton.ItemActive();
                break;
            case "坐骑系统":
                Item_MountButton.ItemActive();
                break;            
        }
        if (!ShowNewFunctionEffect)
        {
            ItemPosHander();

        }
    }

    /// <summary>
    /// Visible or ReadyStat buttons are counted into slots, and slot n sits at x = -495 + 90n. Slot
    /// 0 and slot Count-1 use y 79, the others y 97; the last slot exists only when every button
    /// counts. For example, with 12 buttons all counted, slot 3 is at (-225, 97) and slot 11 at
    /// (495, 79).
    /// </summary>
    void ItemPosHander()
    {
        int Loop = 0;
        float StartX = -495f;
        float SBGap = 90f;
        for (int j = 0; j < ItemButton.Count; j++)
        {
            if (ItemButton[j].gameObject.activeSelf || ItemButton[j].ReadyStat)
            {
                if (Loop == 0)
                {
                    ItemButton[j].transform.localPosition = new Vector3(StartX, 79, 0);
                }
                else if (Loop == ItemButton.Count - 1)
                {
                    ItemButton[j].transform.localPosition = new Vector3(StartX + Loop * SBGap, 79, 0);
                }
                else
                    ItemButton[j].transform.localPosition = new Vector3(StartX + Loop * SBGap, 97, 0);
                Loop++;
            }
        }
    }

    /// <summary>
    /// With _num 0 the call toggles, but opening happens only while the rotary panel is back at
    /// offset zero, so a half-finished close blocks a reopen. Any other value only closes. Every
    /// call cancels the pending auto-close.
    /// </summary>
    public void ShowPanel(int _num)
    {
        StopCoroutine("CloseShortcutBar");
        if (_num == 0)
        {
            if (PanelStatus == 0)
            {
                if (RotaryPanel.relativeOffset == Vector2.zero)
                {
                    PanelStatus += 1;
                    InPanel();
                }
            }
            else if (PanelStatus == 1)
            {
                OutPanel();
                PanelStatus -= 1;
            }
        }
        else
        {
            if (PanelStatus == 1)
            {
                OutPanel();
                PanelStatus = 0;
            }
        }
    }

    void InPanel()
    {
        // Slides Items to local origin over 0.6 s with an overshoot ease and shrinks the joystick
        // collider to 150 by 150, centred. OutPanel restores a larger, offset box.
        iTween.MoveTo(Items, iTween.Hash("position", new Vector3(0, 0, 0), "time", 0.6f, "islocal", true, "EaseType", iTween.EaseType.easeOutBack));

        mJoystickCollider.center = Vector3.zero;
        mJoystickCollider.size = new Vector3(150, 150, 0);
        StopCoroutine("RotaryPanelyDown");
        StopCoroutine("JoystickDown");
        StopCoroutine("ShortcutBarTagUp");

        StartCoroutine(RotaryPanelyUp());
        StartCoroutine(JoystickUp());

        // The tag coroutine is started by name, so StopCoroutine(string) can stop it.
        StartCoroutine("ShortcutBarTagUp");
    }

    void OutPanel()
    {
        // Items drop 178 units below their open position.
        iTween.MoveTo(Items, iTween.Hash("position", new Vector3(0, -178, 0), "time", 0.6f, "islocal", true, "EaseType", iTween.EaseType.easeInBack));


        mJoystickCollider.center = new Vector3(-39.3f, -53F, 0);
        mJoystickCollider.size = new Vector3(300, 300, 0);

        StopCoroutine("RotaryPanelyUp");
        StopCoroutine("JoystickUp");
        StopCoroutine("ShortcutBarTagUp");

        // With the game controller active, the anchors and tag ease down after 0.4 s; otherwise
        // they snap to the closed pose at once.
        if (gameController.activeSelf)
        {
            StartCoroutine(RotaryPanelyDown(0.4F));
            StartCoroutine(JoystickDown(0.4F));

            StartCoroutine(ShortcutBarTagDown(0.4F));
        }
        else
        {
            RotaryPanel.relativeOffset = Vector2.zero;
            mJoystickAnchor.relativeOffset = Vector2.zero;
            ShortcutBarTag.localEulerAngles = Vector3.zero;
            ShortcutBarTag.localScale = new Vector3(32f, 32f, 1f);
        }
    }

    /// <summary>
    /// Three-phase, per-frame animation: the tag shrinks 1.4 per frame from 32 to 25 (5 frames),
    /// then spins 30 degrees per frame until the reported angle reaches 180, then grows back to 32.
    /// If PanelStatus turns 0, the loop runs one more step and stops, leaving the tag partway.
    /// </summary>
    IEnumerator ShortcutBarTagUp()
    {
        int ShortcutBarTagStat = 0;

        bool Move = true;
        while (Move)
        {
            if (PanelStatus == 0)
            {
                Move = false;
            }

            switch (ShortcutBarTagStat)
            {
                case 0:
                    ShortcutBarTag.localScale = new Vector3(ShortcutBarTag.localScale.x - 0.1f * 14, ShortcutBarTag.localScale.y - 0.1f * 14, 1f) ;
                    if (ShortcutBarTag.localScale.x <= 25)
                    {
                        ShortcutBarTag.localScale = new Vector3(25, 25, 1f);
                        ShortcutBarTagStat = 1;
                    }
                    break;

                case 1:
                    // localEulerAngles.z reads back between 0 and 360, so starting from 0 the
                    // first step reads 330 and the test is met after six steps at 180. The angle
                    // is then pinned to -180.
                    ShortcutBarTag.localEulerAngles = new Vector3(0, 0, ShortcutBarTag.localEulerAngles.z - 0.1f * 300);
                    if (ShortcutBarTag.localEulerAngles.z <= 180)
                    {
                        ShortcutBarTag.localEulerAngles = new Vector3(0, 0, -180);
                        ShortcutBarTagStat = 2;
                    }
                    break;

                case 2:
                    ShortcutBarTag.localScale = new Vector3(ShortcutBarTag.localScale.x + 0.1f * 14, ShortcutBarTag.localScale.y + 0.1f * 14, 1f);
                    if (ShortcutBarTag.localScale.x >= 32)
                    {
                        ShortcutBarTag.localScale = new Vector3(32, 32, 1f);
                        Move = false;
                    }
                    break;
            }

            yield return false;
        }
    }

    /// <summary>
    /// After the wait, runs the same phases as ShortcutBarTagUp but turns back to 0; it quits early
    /// when PanelStatus turns 1.
    /// </summary>
    IEnumerator ShortcutBarTagDown(float WaitTime)
    {
        yield return new WaitForSeconds(WaitTime);

        int ShortcutBarTagStat = 0;

        bool Move = true;
        while (Move)
        {
            if (PanelStatus == 1)
            {
                Move = false;
            }

            switch (ShortcutBarTagStat)
            {
                case 0:
                    ShortcutBarTag.localScale = new Vector3(ShortcutBarTag.localScale.x - 0.1f * 14, ShortcutBarTag.localScale.y - 0.1f * 14, 1f);
                    if (ShortcutBarTag.localScale.x <= 25)
                    {
                        ShortcutBarTag.localScale = new Vector3(25, 25, 1f);
                        ShortcutBarTagStat = 1;
                    }
                    break;

                case 1:
                    ShortcutBarTag.localEulerAngles = new Vector3(0, 0, ShortcutBarTag.localEulerAngles.z - 0.1f * 300);
                    // From -180 (read as 180), six 30-degree steps reach 0. The <= 1 test also
                    // accepts a float result slightly above 0.
                    if (ShortcutBarTag.localEulerAngles.z <= 1)
                    {
                        ShortcutBarTag.localEulerAngles = new Vector3(0, 0, 0);
                        ShortcutBarTagStat = 2;
                    }
                    break;

                case 2:
                    ShortcutBarTag.localScale = new Vector3(ShortcutBarTag.localScale.x + 0.1f * 14, ShortcutBarTag.localScale.y + 0.1f * 14, 1f);
                    if (ShortcutBarTag.localScale.x >= 32)
                    {
                        ShortcutBarTag.localScale = new Vector3(32, 32, 1f);
                        Move = false;
                    }
                    break;
            }

            yield return false;
        }
    }

    /// <summary>
    /// Raises the rotary anchor by 0.017 per frame up to 0.13, about 8 frames. If the bar is
    /// already closed when this starts, the anchor snaps to 0 and nothing else happens.
    /// </summary>
    IEnumerator RotaryPanelyUp()
    {
        bool Move = true;

        if (PanelStatus == 0)
        {
            Move = false;
            RotaryPanel.relativeOffset = Vector2.zero;
        }

        while (Move)
        {
            RotaryPanel.relativeOffset = new Vector2(0, RotaryPanel.relativeOffset.y + 0.017f);
            if (RotaryPanel.relativeOffset.y > 0.13f)
            {
                RotaryPanel.relativeOffset = new Vector2(0, 0.13f);
                Move = false;
            }

            yield return false;
        }
    }

    /// <summary>
    /// After the wait, PanelStatus is checked again: if the bar was reopened meanwhile, the anchor
    /// snaps to 0.13 instead of lowering.
    /// </summary>
    IEnumerator RotaryPanelyDown(float WaitTime)
    {
        yield return new WaitForSeconds(WaitTime);

        bool Move = true;
        if (PanelStatus == 1)
        {
            Move = false;
            RotaryPanel.relativeOffset = new Vector2(0, 0.13f);
        }

        while (Move)
        {
            RotaryPanel.relativeOffset = new Vector2(0, RotaryPanel.relativeOffset.y - 0.017f);
            if (RotaryPanel.relativeOffset.y < 0)
            {
                RotaryPanel.relativeOffset = new Vector2(0, 0);
                Move = false;
            }

            yield return false;
        }
    }

    /// <summary>
    /// Like RotaryPanelyUp but with a ceiling of 0.11 (7 frames), and no snap when the bar is
    /// closed.
    /// </summary>
    IEnumerator JoystickUp()
    {
        bool Move = true;
        if (PanelStatus == 0)
        {
            Move = false;
        }

        while (Move)
        {
            mJoystickAnchor.relativeOffset = new Vector2(0, mJoystickAnchor.relativeOffset.y + 0.017f);
            if (mJoystickAnchor.relativeOffset.y > 0.11f)
            {
                mJoystickAnchor.relativeOffset = new Vector2(0, 0.11f);
                Move = false;
            }

            yield return false;
        }
    }

    /// <summary>
    /// Lowers the joystick anchor to 0 after the wait; it stops without moving if the bar was
    /// reopened.
    /// </summary>
    IEnumerator JoystickDown(float WaitTime)
    {
        yield return new WaitForSeconds(WaitTime);

        bool Move = true;
        if (PanelStatus == 1)
        {
            Move = false;
        }
        while (Move)
        {
            mJoystickAnchor.relativeOffset = new Vector2(0, mJoystickAnchor.relativeOffset.y - 0.017f);
            if (mJoystickAnchor.relativeOffset.y < 0)
            {
                mJoystickAnchor.relativeOffset = new Vector2(0, 0);
                Move = false;
            }

            yield return false;
        }
    }

    void ClickSound()
    {
        Global.OpenCloseSound();
    }
}
