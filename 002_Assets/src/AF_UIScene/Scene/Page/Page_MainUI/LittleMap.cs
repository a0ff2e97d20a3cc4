/*
 * Drives the minimap corner of the main UI: clock, battery gauge, player coordinates, map panel
 * folding, a badge count and two countdown buttons. Init must run before use, because it clears
 * the counters and restarts the battery coroutine, which polls Recieve every 120 seconds. Update
 * is the heartbeat: it ticks the OffDeadTime and mSiHuoTime countdowns once per unscaled second
 * and recounts the badge when OnlineTimeDelay runs out. Every 0.2 seconds it also updates
 * coordinates and button visibility, and on every fifth pass the clock. OtherActivity sets the
 * flags this polling reads, and SetActivityParam counts badge items from shared
 * Global.mInterClient data.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class LittleMap : MonoBehaviour
{
    
	private Recieve m_recieve;
	public UILabel LocalTime;//显示本地时间
    private float BPower = 1.0F;
    public UISlider BatteryPower;//表示电力
    public UISprite BatteryFull;
	public Transform GameCamera;//游戏相机
	public Transform Frame;
	public UILabel Label_Coordinate;//坐标
    public UILabel Label_MapName;//地图名
    public UIMsgReceive _UiMsgReceive;
    public GameObject MapPanel;//缩放小背景
    public UISprite packUpButtonBg;//缩放按钮背景

    public UISprite HibeOtherButtonBg;//隐藏其他玩家按钮背景
	private int[] mOldCoordinate=new int[2];//存放之前人物坐标用于判断是否发发生变化
    /// <summary>
    /// Holds a QUYU_CODE value cast to int; packUpMap and packUpMap2 switch it between CLOSE and
    /// OPEN together with the button sprite and the panel rotation.
    /// </summary>
    private int packUpStatus = 0;
    public bool PanelStatus= false;
    /// <summary>
    /// Holds a HIDE_CODE value cast to int, toggled by HibeOther.
    /// </summary>
    private int HibeOtherStatus = 0;
    /// <summary>
    /// Remaining offline countdown in whole seconds. It is static, so every instance reads and
    /// writes the same value, and Update shows OffTimeButton while it is above zero.
    /// </summary>
    public static int OffDeadTime = 0;
    /// <summary>
    /// Init sets this to 0, and Update moves it from 1 to 2.
    /// </summary>
    public int mGetSiHuo = 0;
    public int mGetSiHuoNum = 0;
    public GameObject SiHuoButton;
    /// <summary>
    /// Remaining seconds for the SiHuoButton countdown, set through SetSiHuoButton; while it is
    /// above zero the button is shown and ticked down.
    /// </summary>
    public int mSiHuoTime = 0;
    /// <summary>
    /// Fractional seconds carried between frames for the mSiHuoTime countdown; OffDeadLocalTime
    /// does the same for OffDeadTime.
    /// </summary>
    private float mSiHuoLocalTime=0;
    public UILabel mSiHuoTimeLabel;
    /// <summary>
    /// Index 0 to 6 into the colour cycle of SetSiHuoTime; OffLabelColor plays the same role for
    /// SetOffLineTime.
    /// </summary>
    private int mSiHuoLabelColor = 0;

    public UILabel Label_DisposeFlagNum;
    private bool startMovies = false;
    public UISprite VipButtonEffect;

    /// <summary>
    /// Seconds until a pending countdown entry comes due, as last written by SetActivityParam;
    /// Update counts it down and recounts the badge when it reaches zero.
    /// </summary>
    private float OnlineTimeDelay = 0;
    /// <summary>
    /// Counttime and Dealtime both accumulate unscaled time; Dealtime gates the update to every
    /// half second, and Counttime is the amount then subtracted from OnlineTimeDelay.
    /// </summary>
    private float Counttime = 0;
    private float Dealtime = 0;

    public GameObject VipButtonEffectObj;
    public GameObject VipButtonEffectT;

    public GameObject mLeaveButton;
    public GameObject mLeaveTips;

    /// <summary>
    /// Set by OtherActivity from the window id list; Update reads both flags every 0.2 seconds to
    /// decide whether shouchonglibao and chaozhilibao are shown.
    /// </summary>
    private bool ActivityDay = false;
    private bool chaozhilibaoSet = false;
    public GameObject chaozhilibao;
    public GameObject shouchonglibao;

    private float OffDeadLocalTime = 0;
    private int OffLabelColor = 0;
    public GameObject OffTimeButton;
    public UILabel OffTimeLabel;

    /// <summary>
    /// Scaled time since the last 0.2-second poll in Update; mTimeUpdateFlag counts those polls so
    /// that the clock redraws on every fifth one.
    /// </summary>
    private float mUpdateTime = 0;
    private int mTimeUpdateFlag = 0;

    void Start()
    {
        m_recieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
    }
 
	//更新电量
	IEnumerator UpdateBattery()
	{
        // Runs until Init stops it. It reads the battery fraction at once and again after each
        // 120-second wait in scaled game time. At or below 0.2 the low sprite is used, so 0.15
        // gives "dianliang1" and 0.5 gives "dianliang", and the same fraction drives the slider.
        while (true)
        {
			BPower = m_recieve.getBatteryPercent();
			if (BPower <= 0.2f)
			{
                BatteryFull.spriteName = "dianliang1";				
			}
            else
            {
                BatteryFull.spriteName = "dianliang";				
            }
            BatteryPower.sliderValue = BPower;
		    yield return new WaitForSeconds(120);
       }
    }

    /// <summary>
    /// Resets both countdowns, the badge and mGetSiHuo so earlier state does not carry over, hides
    /// both countdown buttons, and resolves Recieve if Start has not run yet.
    /// </summary>
    public void Init()
    {
        VipButtonEffectT.SetActive(false);
        VipButtonEffectObj.SetActive(false);
        Label_DisposeFlagNum.text = string.Empty;
        startMovies = false;

        OffTimeButton.SetActive(false);
        SiHuoButton.SetActive(false);

        mGetSiHuoNum = 0;
        mSiHuoTime = 0;
        mGetSiHuo = 0;
        OffDeadTime = 0;
        if (m_recieve == null)
        {
            m_recieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
        }

        // Stopping by name first keeps a single UpdateBattery loop running when Init is called
        // again; the string overload of StopCoroutine stops only coroutines started by name, as
        // this one is.
        StopCoroutine("UpdateBattery");
        StartCoroutine("UpdateBattery");
    }

    /// <summary>
    /// Counts pending items for the badge on the VIP button and shows the count, or hides the badge
    /// and its effects when the count is zero. With no mDisposeFlag, only due countdown entries
    /// count. Otherwise, matching window ids, due countdowns when COUNT_TIME_THREE is enabled, and
    /// an unread mail count each add to the total.
    /// </summary>
    public void SetActivityParam()
    {

        long _time=0;
        int _num = 0;
        if (_UiMsgReceive.mDisposeFlag == null)
        {
            if (Global.mInterClient.mCountDownTime != null)
            {
                //当前时间
                _time = DateTime.Now.ToUniversalTime().Ticks / 10000000;
                // Holds the dictionary's lock while enumerating, so other code that locks the same
                // object cannot change it mid-loop.
                lock (Global.mInterClient.mCountDownTime)
                {
                    foreach (object _countDown in Global.mInterClient.mCountDownTime.Values)
                    {
                        System.Collections.Generic.Dictionary<object, object> _CountDown = _countDown as System.Collections.Generic.Dictionary<object, object>;
                        if (_CountDown != null)
                        {
                            //当前时间 - （刷新时间 + 补偿时间）
                            long _CountDown_time = _time - ((long)_CountDown["NowTime"] + (int)_CountDown["delay"]);
                            //显示vip福利
                            if (_CountDown_time >= 0)
                            {
                                _num++;
                            }
                            else
                            {
                                this.OnlineTimeDelay = (-_CountDown_time);
                            }
                        }
                    }
                }
                if (_num <= 0)
                {
                    Label_DisposeFlagNum.text = string.Empty;
                    VipButtonEffectT.SetActive(false);
                    VipButtonEffectObj.SetActive(false);
                }
                else
                {
                    VipButtonEffectT.SetActive(true);
                    VipButtonEffectObj.SetActive(true);
                    Label_DisposeFlagNum.text = _num.ToString();
                }
            }
            // Returns here even when mCountDownTime is null, which leaves the badge as it was.
            return;
        }

        // A key counts once for each time its id appears in the windownid list, so a duplicated id
        // adds two; keys of other activity types add nothing. mEnable_Window must be non-null
        // here, because lock throws on null.
        foreach (int desc in _UiMsgReceive.mDisposeFlag.Keys)
        {
            switch (desc)
            {
                case(int)Global.ActivityType.XMZT:             
                case (int)Global.ActivityType.GRZT:                  
                case (int)Global.ActivityType.YQBHD:                   
                case (int)Global.ActivityType.KF:                   
                case (int)Global.ActivityType.KFWOW:
                case (int)Global.ActivityType.ZSZD:
                case (int)Global.ActivityType.MLWL:                 
                case (int)Global.ActivityType.MLWL_TWO:                   
                case (int)Global.ActivityType.YLJT:                   
                case (int)Global.ActivityType.BOSSZT:                      
                case (int)Global.ActivityType.ZJL:                 
                case (int)Global.ActivityType.MGZ:                  
                case (int)Global.ActivityType.JZ:
                case (int)Global.ActivityType.COUNT_TIME_FOUR:
				case (int)Global.ActivityType.WDCL_REFRESH_MONSTER:
				case (int)Global.ActivityType.SFTG:
                    {
                        lock(Global.mInterClient.mEnable_Window)
                        {
                            if (Global.mInterClient.mEnable_Window.ContainsKey("windownid"))
                            {

                                System.Collections.Generic.List<int> _windownid = (System.Collections.Generic.List<int>)Global.mInterClient.mEnable_Window["windownid"];
                                for (int i = 0; i < _windownid.Count; i++)
                                {
                                    int j = _windownid[i];
                                    if (j == desc)
                                    {
                                        _num++;
                                    }
                                }
                            }
                        }
                    } break;
            }
        }
        // _flag records whether COUNT_TIME_THREE is among the enabled window ids; only then are
        // countdown entries counted in this branch.
        bool _flag = false;
        lock (Global.mInterClient.mEnable_Window)
        {
            if (Global.mInterClient.mEnable_Window.ContainsKey("windownid"))
            {

                System.Collections.Generic.List<int> _windownid = (System.Collections.Generic.List<int>)Global.mInterClient.mEnable_Window["windownid"];
                for (int i = 0; i < _windownid.Count; i++)
                {
                    int j = _windownid[i];
                    if (j == (int)Global.ActivityType.COUNT_TIME_THREE)
                    {
                        _flag = true;
                        break;
                    }
                }
            }
        }

        if (_flag)
        {
            //当前时间
            _time = DateTime.Now.ToUniversalTime().Ticks / 10000000;
            lock (Global.mInterClient.mCountDownTime)
            {
                foreach (object _countDown in Global.mInterClient.mCountDownTime.Values)
                {
                    System.Collections.Generic.Dictionary<object, object> _CountDown = _countDown as System.Collections.Generic.Dictionary<object, object>;
                    if (_CountDown != null)
                    {
                        //当前时间 - （刷新时间 + 补偿时间）
                        long _CountDown_time = _time - ((long)_CountDown["NowTime"] + (int)_CountDown["delay"]);
                        //显示在线礼包
                        if (_CountDown_time >= 0)
                        {
                            _num++;
                        }
                        else
                        {
                            this.OnlineTimeDelay = (-_CountDown_time);
                        }
                    }
                }
            }
        }

        // Adds one for mail when the mail label parses to a number above zero; text that does not
        // parse leaves _temp at 0.
        if (_UiMsgReceive.Rotary._LeftTopController.mEmailNumLab != null)
        {

            if (!string.IsNullOrEmpty(_UiMsgReceive.Rotary._LeftTopController.mEmailNumLab.text))
            {
                int _temp = 0;
                int.TryParse(_UiMsgReceive.Rotary._LeftTopController.mEmailNumLab.text,out _temp);
                //设置邮件
                if (_temp > 0)
                {
                    _num++;
                }
            }
        }

        if (_num <= 0)
        {
            Label_DisposeFlagNum.text = string.Empty;
            VipButtonEffectT.SetActive(false);
            VipButtonEffectObj.SetActive(false);
        }
        else
        {
            VipButtonEffectT.SetActive(true);
            VipButtonEffectObj.SetActive(true);
            Label_DisposeFlagNum.text = _num.ToString();
        }
    }

    void Update()
    {
        if (OffDeadTime > 0)
        {
            // Dividing by timeScale turns scaled deltaTime back into real seconds, so the
            // countdown ignores game speed. Subtracting 1.0 instead of zeroing keeps the
            // remainder, so 1.03 leaves 0.03; at most one second is taken per frame.
            OffDeadLocalTime += Time.deltaTime / Time.timeScale;

            if (OffDeadLocalTime >= 1.0f)
            {
                OffDeadLocalTime -= 1.0f;
                OffDeadTime--;
                SetOffLineTime();
            }

            // The offline button takes chaozhilibao's place when it first appears.
            if (!OffTimeButton.activeSelf)
            {
                OffTimeButton.transform.localPosition = chaozhilibao.transform.localPosition;
                OffTimeButton.SetActive(true);
            }
        }
        else
        {
            // Runs on any frame without an offline countdown; moving mGetSiHuo from 1 to 2 makes
            // this marketer request go out only once.
            if (mGetSiHuo == 1)
            {
                mGetSiHuo = 2;
                Global.mInterClient.IconTalk("marketer", string.Empty, "init");
            }

            if (OffTimeButton.activeSelf)
            {
                OffTimeButton.SetActive(false);
            }
        }

        if (mSiHuoTime > 0)
        {
            mSiHuoLocalTime += Time.deltaTime / Time.timeScale;

            if (mSiHuoLocalTime >= 1.0f)
            {
                mSiHuoLocalTime -= 1.0f;
                mSiHuoTime--;
                SetSiHuoTime();
            }

            // When the offline button is showing, it sits at chaozhilibao's spot, so this button
            // moves 130 units to its left; otherwise it takes that spot itself. The position is
            // reapplied every frame while the countdown runs.
            if (OffTimeButton.activeSelf)
            {
                SiHuoButton.transform.localPosition = new Vector3(chaozhilibao.transform.localPosition.x - 130, chaozhilibao.transform.localPosition.y, chaozhilibao.transform.localPosition.z);
            }
            else
            {
                SiHuoButton.transform.localPosition = chaozhilibao.transform.localPosition;
            }

            if (!SiHuoButton.activeSelf)
            {
                SiHuoButton.SetActive(true);
            }
        }
        else if (SiHuoButton.activeSelf)
        {
            SiHuoButton.SetActive(false);
        }


        // VIP福利  在线礼包  时间间隔
        if (OnlineTimeDelay > 0)
        {
            Counttime += Time.deltaTime / Time.timeScale;
            Dealtime += Time.deltaTime / Time.timeScale;
            // Works in half-second steps. With OnlineTimeDelay at 1.2, three steps of about 0.5
            // bring it to roughly -0.3, and the badge is then recounted, which may set a new
            // delay.
            if (Dealtime > 0.5f)
            {
                Dealtime = 0;
                OnlineTimeDelay = OnlineTimeDelay - Counttime;
                Counttime = 0;
                if (OnlineTimeDelay <= 0)
                {
                    SetActivityParam();
                }
            }
        }

        // Uses scaled deltaTime, unlike the countdowns above, so this polling slows with game
        // speed.
        mUpdateTime += Time.deltaTime;
        if (mUpdateTime > 0.2f)
        {
            mUpdateTime = 0;
            if (DisplayMap.mTarget != null)
            {
                // Rewrites the label only when the logic position changes, using mOldCoordinate as
                // the cache.
                if (mOldCoordinate[0] != DisplayMap.mTarget.mLogicPositionX || mOldCoordinate[1] != DisplayMap.mTarget.mLogicPositionY)
                {
                    mOldCoordinate[0] = DisplayMap.mTarget.mLogicPositionX;
                    mOldCoordinate[1] = DisplayMap.mTarget.mLogicPositionY;
                    Label_Coordinate.text = mOldCoordinate[0] + "," + mOldCoordinate[1];
                }
            }
            else
            {
                // With no target, the coordinate and map name are cleared and the leave button is
                // hidden.
                Label_Coordinate.text = string.Empty;
                Label_MapName.text = string.Empty;
                mLeaveButton.SetActive(false);
            }

            if (chaozhilibaoSet)
            {
                // chaozhilibao gives way while either countdown button occupies its position.
                if (OffTimeButton.activeSelf || SiHuoButton.activeSelf)
                {
                    chaozhilibao.SetActive(false);
                }
                else
                {
                    chaozhilibao.SetActive(true);
                }
            }
            else
            {
                if (chaozhilibao.activeSelf)
                {
                    chaozhilibao.SetActive(false);
                }
            }

            if (ActivityDay)
            {
                // shouchonglibao is hidden while OtherPlayerStat is Normal or NewFunctionStat is
                // In, even when ActivityDay is set.
                if (OtherPlayerStatus.OtherPlayerStat == OtherPlayerStatus.MyEnum.Normal || NewFunctionTip.NewFunctionStat == NewFunctionTip.MyEnum.In)
                {
                    shouchonglibao.SetActive(false);
                }
                else
                {
                    shouchonglibao.SetActive(true);
                }
            }
            else
            {
                if (shouchonglibao.activeSelf)
                {
                    shouchonglibao.SetActive(false);
                }
            }

            //时间每秒更新
            mTimeUpdateFlag++;
            // Five polls of about 0.2 seconds each give roughly one second between clock redraws.
            if (mTimeUpdateFlag >= 5)
            {
                #region 显示当前时间
                // Pads to two digits, so hour 9 becomes "09" and 14 stays "14".
                string time_hour = (System.DateTime.Now.Hour > 9) ? System.DateTime.Now.Hour.ToString() : ("0" + System.DateTime.Now.Hour);
                string time_minute = (System.DateTime.Now.Minute > 9) ? System.DateTime.Now.Minute.ToString() : ("0" + System.DateTime.Now.Minute);
                LocalTime.text = time_hour + ":" + time_minute;
                mTimeUpdateFlag = 0;
                #endregion
            }
        }
    }

    /// <summary>
    /// Formats OffDeadTime as mm:ss and steps the label colour. For example, 125 seconds gives _min
    /// 2 and _sec 5, shown as "02:05"; minutes above 99 print three digits.
    /// </summary>
    private void SetOffLineTime()
    {
        int _min = 0;
        int _sec = 0;
        string _minStr = string.Empty;
        string _secStr = string.Empty;

        if (OffDeadTime < 60)
        {
            _min = 0;
            _minStr = "00";
        }
        else
        {
            _min = OffDeadTime / 60;
            _minStr = (_min > 9) ? _min.ToString() : ("0" + _min);
        }

        _sec = (OffDeadTime - _min * 60);
        _secStr = (_sec > 9) ? _sec.ToString() : ("0" + _sec);

        OffTimeLabel.text = _minStr + ":" + _secStr;

        // Cycles 1, 2, … 6, 0, so each call, one per second, switches the label to the next of
        // seven colours; the first call after a fresh start uses case 1.
        OffLabelColor++;
        OffLabelColor = OffLabelColor > 6 ? 0 : OffLabelColor;

        switch (OffLabelColor)
        {
            case 0:
                OffTimeLabel.color = new Color(255, 0, 0);
                break;
            case 1:
                OffTimeLabel.color = new Color(255, 102, 0);
                break;
            case 2:
                OffTimeLabel.color = new Color(12, 0, 255);
                break;
            case 3:
                OffTimeLabel.color = new Color(255, 0, 240);
                break;
            case 4:
                OffTimeLabel.color = new Color(252, 255, 0);
                break;
            case 5:
                OffTimeLabel.color = new Color(0, 255, 0);
                break;
            case 6:
                OffTimeLabel.color = new Color(0, 255, 222);
                break;
        }
    }

    /// <summary>
    /// Uses the same mm:ss format and seven-colour cycle as SetOffLineTime, but for mSiHuoTime and
    /// with its own colour counter.
    /// </summary>
    private void SetSiHuoTime()
    {
        int _min = 0;
        int _sec = 0;
        string _minStr = string.Empty;
        string _secStr = string.Empty;

        if (mSiHuoTime < 60)
        {
            _min = 0;
            _minStr = "00";
        }
        else
        {
            _min = mSiHuoTime / 60;
            _minStr = (_min > 9) ? _min.ToString() : ("0" + _min);
        }

        _sec = (mSiHuoTime - _min * 60);
        _secStr = (_sec > 9) ? _sec.ToString() : ("0" + _sec);

        mSiHuoTimeLabel.text = _minStr + ":" + _secStr;

        mSiHuoLabelColor++;
        mSiHuoLabelColor = mSiHuoLabelColor > 6 ? 0 : mSiHuoLabelColor;

        switch (mSiHuoLabelColor)
        {
            case 0:
                mSiHuoTimeLabel.color = new Color(255, 0, 0);
                break;
            case 1:
                mSiHuoTimeLabel.color = new Color(255, 102, 0);
                break;
            case 2:
                mSiHuoTimeLabel.color = new Color(12, 0, 255);
                break;
            case 3:
                mSiHuoTimeLabel.color = new Color(255, 0, 240);
                break;
            case 4:
                mSiHuoTimeLabel.color = new Color(252, 255, 0);
                break;
            case 5:
                mSiHuoTimeLabel.color = new Color(0, 255, 0);
                break;
            case 6:
                mSiHuoTimeLabel.color = new Color(0, 255, 222);
                break;
        }

    }


    //收起
    private void packUpMap()
    {
        // Toggles between states. From CLOSE it opens, rotating MapPanel to 90 degrees over 0.3
        // seconds; from any other state it closes, rotating back to 0. packUpStatus starts at 0,
        // so whether the first call opens depends on the value of QUYU_CODE.CLOSE.
        if (packUpStatus == (int)QUYU_CODE.CLOSE)
        {
            packUpStatus = (int)QUYU_CODE.OPEN;
            packUpButtonBg.spriteName = "06b";
            GarteRel.Msgparam param = new GarteRel.Msgparam();
            param.msgType = 4160;

            Global.mUIReceive.SendMessage("uiToui", param);
            iTween.RotateTo(MapPanel, iTween.Hash("rotation", new Vector3(0, 0, 90), "time", 0.3f, "EaseType", iTween.EaseType.linear));

            // The same param object is reused for a second message; SendMessage calls receivers
            // synchronously, so the first send has already been handled when msgType changes.
            param.msgType = 2;
            Global.mUIReceive.SendMessage("uiToui", param);
        }
        else
        {
            packUpStatus = (int)QUYU_CODE.CLOSE;
            packUpButtonBg.spriteName = "05b";
            GarteRel.Msgparam param = new GarteRel.Msgparam();
            param.msgType = 4153;

            Global.mUIReceive.SendMessage("uiToui", param);
            iTween.RotateTo(MapPanel, iTween.Hash("rotation", new Vector3(0, 0, 0), "time", 0.3f, "EaseType", iTween.EaseType.linear));

            param.msgType = 3;
            Global.mUIReceive.SendMessage("uiToui", param);
        }
    }


    //收起2
    public void packUpMap2()
    {
        // One-way version driven by PanelStatus: true only opens a closed panel and false only
        // closes an open one, so repeated calls with the same state do nothing. Unlike packUpMap,
        // it sends only the first message of each pair.
        if (PanelStatus)
        {

            if (packUpStatus == (int)QUYU_CODE.CLOSE)
            {


                GarteRel.Msgparam param = new GarteRel.Msgparam();
                param.msgType = 4160;

                Global.mUIReceive.SendMessage("uiToui", param);
                packUpStatus = (int)QUYU_CODE.OPEN;
                packUpButtonBg.spriteName = "06b";
                iTween.RotateTo(MapPanel, iTween.Hash("rotation", new Vector3(0, 0, 90), "time", 0.3f, "EaseType", iTween.EaseType.linear));
            }

        }
        else
        {

            if (packUpStatus != (int)QUYU_CODE.CLOSE)
            {
                GarteRel.Msgparam param = new GarteRel.Msgparam();
                param.msgType = 4153;

                Global.mUIReceive.SendMessage("uiToui", param);

                packUpStatus = (int)QUYU_CODE.CLOSE;
                packUpButtonBg.spriteName = "05b";
                iTween.RotateTo(MapPanel, iTween.Hash("rotation", new Vector3(0, 0, 0), "time", 0.3f, "EaseType", iTween.EaseType.linear));
            }

        }




    }
    //隐藏其他玩家
    private void HibeOther()
    {

        // Each call flips between hiding and showing other players through DisplayMap.HidePlayer
        // and swaps the button sprite to match.
        if (HibeOtherStatus == (int)HIDE_CODE.CLOSE)
        {
            DisplayMap.HidePlayer(true);
            HibeOtherStatus = (int)HIDE_CODE.OPEN;
            HibeOtherButtonBg.spriteName = "03b";
        }
        else
        {
            DisplayMap.HidePlayer(false);
            HibeOtherStatus = (int)HIDE_CODE.CLOSE;
            HibeOtherButtonBg.spriteName = "04b";
        }

    }
    //活动
    public void Activity()
    {
        // Posts message 4165 to the UI receiver, then makes an IconTalk request.
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 4165;

        Global.mUIReceive.SendMessage("uiToui", param);
 
        Global.mInterClient.IconTalk("rchd", string.Empty, "100");
    }
    //收到活动值域
    public void OtherActivity()
    {

        // Rebuilds the activity flags from mEnable_Window. shouchonglibao, chaozhilibaoSet and
        // ActivityDay are cleared first, so an id missing from the list turns its button off. The
        // dictionary must contain "windownid", because the indexer throws otherwise.
        Dictionary<string, object> _Enable_Window = Global.mInterClient.mEnable_Window;
        if (_Enable_Window == null)
        {
            return;
        }

        System.Collections.Generic.Dictionary<string, bool> _dictionary = null;

        GarteRel.Msgparam param = new GarteRel.Msgparam();

        shouchonglibao.SetActive(false);
        chaozhilibaoSet = false;
        ActivityDay = false;

        System.Collections.Generic.List<int> _windownid = (System.Collections.Generic.List<int>)_Enable_Window["windownid"];
        for (int i = 0; i < _windownid.Count; i++)
        {
            int j = _windownid[i];
                switch (j)
                {
                    case (int)Global.ActivityType.COUNT_TIME_ONE:
                    //超值礼包
                    chaozhilibaoSet = true;
                    break;
                    case (int)Global.ActivityType.COUNT_TIME_TWO:
                    //首充礼包
                    ActivityDay = true;
                    shouchonglibao.SetActive(true);
                    break;
                // Each REFRESH_DAILY_ACTIVITY id sends message 5 with EveryDay true straight to
                // _UiMsgReceive; the param object is shared with the fallback below.
                case (int)Global.ActivityType.REFRESH_DAILY_ACTIVITY:
                    _dictionary = new Dictionary<string, bool>();
                    _dictionary.Add("EveryDay", true);
                        param.msgType = 5;
                        param.param = _dictionary;
                        _UiMsgReceive.uiToui(param);
                        break;
                }
        }


        // When that id never appeared, message 5 goes out with EveryDay false, so the receiver
        // hears either way.
        if (_dictionary == null)
        {
            _dictionary = new Dictionary<string, bool>();
            _dictionary.Add("EveryDay", false);
            param.msgType = 5;
            param.param = _dictionary;
            _UiMsgReceive.uiToui(param);
        }
    }

    private void OpenShouchonglibao()
    {
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 13587;
        Global.mUIReceive.SendMessage("uiToui", param);
    }

    private void OpenChaozhilibao()
    {
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 13589;
        Global.mUIReceive.SendMessage("uiToui", param);
    }

    //npc地图
    private void NpcMap()
    {

        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 4132;
        Global.mUIReceive.SendMessage("uiToui", param);

    }

    //离开按钮
    private void ClickLeaveButton()
    {
        CancelTips();
        mLeaveTips.SetActive(true);
    }

    //确定离开
    private void SureLeaveFB()
    {
        // Checks map id substrings in this order, and the first match picks the Fly call, so an id
        // containing both "fb3" and "gj" takes the first branch. With no match nothing flies, but
        // the tips still close.
        if (Global.mInterClient.mMap.mMap_ID.Contains("fb3"))
        {
            Global.mInterClient.Fly("bqwc", 60, 83, 1, string.Empty, 10);
        }
        else
          if (Global.mInterClient.mMap.mMap_ID.Contains("bosstz"))
        {
            Global.mInterClient.Fly("bqwc", 48, 73, 1, string.Empty, 10);
        }
        else
            if (Global.mInterClient.mMap.mMap_ID.Contains("ryzt"))
        {
            Global.mInterClient.Fly("bqwc", 54, 87, 1, string.Empty, 10);
        }
        else
            if (Global.mInterClient.mMap.mMap_ID.Contains("gj"))
        {
            Global.mInterClient.Fly("tc", 83, 94, 1, string.Empty, 10);
        }
        else
            if (Global.mInterClient.mMap.mMap_ID.Contains("hdzc"))
        {
            Global.mInterClient.Fly("tc", 96, 97, 1, string.Empty, 10);
        }

        CancelTips();
    }

    //取消离开
    public void CancelTips()
    {
        mLeaveTips.SetActive(false);
    }

    /// <summary>
    /// Any value above zero makes Update show SiHuoButton and count it down by one per real second.
    /// </summary>
    public void SetSiHuoButton(int _time)
    {
        mSiHuoTime = _time;
    }

    private void OpenSiHuo()
    {
        // Passes the remaining seconds as the payload of message 13603.
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 13603;
        param.param = mSiHuoTime;
        _UiMsgReceive.uiToui(param);
    }

    private void OpenOffLine()
    {
        Global.mInterClient.IconTalk("lxgj", string.Empty, "100");
    }

    private void ClickSound()
    {
        Global.OpenCloseSound();
    }
}
