/*
 * Keeps the activity icons and their highlight effects in step with the activity windows the
 * server enables. Start registers each ActivityItem with a nonzero ActivityID under that ID and
 * hides it. It then pulls enabled window IDs, pending flags, the 112 countdown and the mail count.
 * Accepted IDs are kept in windowid, whose order AddActivityIcon sets, and the three grids are
 * laid out again after each change. IDs queued in windowFlag are matched against windowid on the
 * next Update, and each is highlighted once. Click handlers set currentId, turn that highlight
 * off, and send a uiToui message with a fixed type number.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivityController : MonoBehaviour
{
	public UIMsgReceive _UiMsgReceive;
	//控件管理器
	public List<GameObject> activityIcon;
	//窗口ID队列
	List<int> windowid = new List<int>();
	//在场景内需要显示动画的窗口ID
	List<int> windowFlag = new List<int>();
	//已经显示过动画回传的窗口ID
	List<int> exitWinFlag = new List<int>();
	//显示动画标识
	private bool isShowDownMovie;
	public bool isOtherPeople;
	public bool isCloseMap;
	public CountDown countdown;
	//活动面板活动ICON容器
	public List<ActivityItem> ActivityItemList = new List<ActivityItem>();
	/// <summary>
	/// ActivityItemArr and ItemButton use the same ActivityID keys. Dictionary.Add throws on a
	/// repeated key, so each nonzero ActivityID in ActivityItemList must be unique.
	/// </summary>
	private Dictionary<int, ActivityItem> ActivityItemArr = new Dictionary<int, ActivityItem>();
	public UILabel EmailNum;
	private int currentId;

	//活动面板
	public UIGrid Items1;
	public UIGrid Items2;
	public UIGrid Items3;
	private Dictionary<int, GameObject> ItemButton = new Dictionary<int, GameObject>();
	private bool isShowMore;

    public ActivityItem TSWF_S;
    public ActivityItem MRQD_S;

	void Start( )
	{
		activityIcon = new List<GameObject>( );
		isShowDownMovie = false;
		isOtherPeople = false;
		isCloseMap = false;
		isShowMore = false;
		isRemove = false;
		currentId = 0;
        // The maps must be filled before RecieveActivity, because AddActivityIcon looks icons up
        // in ItemButton.
        for (int _i = 0; _i < ActivityItemList.Count; _i++)
        {
            ActivityItemList[_i].Init();
            // Items with ID 0 are initialised but never registered or hidden.
            if (ActivityItemList[_i].ActivityID != 0)
            {
                ActivityItemList[_i].gameObject.SetActive(false);
                ActivityItemArr.Add(ActivityItemList[_i].ActivityID, ActivityItemList[_i]);
                ItemButton.Add(ActivityItemList[_i].ActivityID, ActivityItemList[_i].gameObject);
            }
        }
		TSWF_S.gameObject.SetActive( true );
		MRQD_S.gameObject.SetActive( true );
		RecieveActivity( );
		RecieveActivityFlag( );
		CountDown( );
		CheckEmailNum( );
	}

	void Update( )
	{
		// While the device has no network, the ID lists are emptied every frame. The icon objects
		// stay active.
		if( Application.internetReachability == NetworkReachability.NotReachable )
			Clear( );
		if( isShowDownMovie )
		{
			isShowDownMovie = false;
			ShowMovies( );
		}
	}

	/// <summary>
	/// A flag highlights only if its ID is also in windowid. For example, with windowFlag [120,
	/// 999] and windowid [120, 121], 120 is highlighted and recorded in exitWinFlag, while 999 is
	/// dropped. ID 112 is handed to ZXJLMovies, which waits for the countdown.
	/// </summary>
	private void ShowMovies( )
	{
		for( int i = 0; i < windowFlag.Count; i ++)
		{
			for(int j = 0; j < windowid.Count; j ++)
			{
				if( windowid[j] == windowFlag[i] && IsWinIdExit(windowFlag[i], exitWinFlag) == false )
				{
					exitWinFlag.Add(windowid[j]);
					switch(windowid[j])
					{
					case 119://超级联盟动画
					case 120://沙巴克动画
					case 121://杀戮战场
					case 123://封魔大战
					case 126://组队经验活动
					case 130://红名攻城
					case 135: //小小守关（新手副本）
					case 136: //转生天庭（转生等级副本）
					case 137: //封魔大战（新服副本）
					case 138:
					case 139://守护蚩梦（三界副本）
					case 140://五行迷阵（封魔副本）
					case 141://蛮荒巨兽（四海副本）
					case 200:
					case 201:
					case 301://  传王陵
						if(ActivityItemArr.ContainsKey(windowid[j]))
							ActivityItemArr[windowid[j]].ActiveStat( true );
						break;
					case 112:
						ZXJLMovies();
						break;
					}
				}
			}
		}
		// Flags with no matching icon are discarded, not retried.
		windowFlag.Clear();
	}


	/// <summary>
	/// Takes 112 out of the shown record, reports it through ActivityNumHangder and turns its
	/// highlight off, so a later flag can highlight it again.
	/// </summary>
	public void deleteMovies()
	{
		for(int i = 0; i < exitWinFlag.Count; i++)
		{
			if( exitWinFlag[i] == 112 )
			{
				exitWinFlag.RemoveAt( i );
				_UiMsgReceive.ActivityNumHangder(112);
			}
		}
		if(ActivityItemArr.ContainsKey(112) )
			ActivityItemArr[112].ActiveStat( false );
	}

	/// <summary>
	/// Polls once a second through Invoke by method name until the countdown finishes. The string
	/// must match the method's name.
	/// </summary>
	private void ZXJLMovies()
	{
		if(countdown.isFinishCountDown)
		{
			if(ActivityItemArr.ContainsKey(112) )
				ActivityItemArr[112].ActiveStat( true );
		}
		else
			Invoke("ZXJLMovies",1);
	}

    
	private void CheckEmailNum()
	{
		int num = 0;
		// The count is read from another label's text. Text that does not parse leaves num at 0,
		// which hides the badge and clears the highlight on 138.
		int.TryParse( _UiMsgReceive.Rotary._LeftTopController.mEmailNumLab.text, out num);
		if(num > 0)
		{
			EmailNum.text = num.ToString( );
			EmailNum.gameObject.SetActive( true );
			if(ActivityItemArr.ContainsKey(138) )
				ActivityItemArr[138].ActiveStat( true );
		}
		else
		{
			EmailNum.text = num.ToString();
			EmailNum.gameObject.SetActive( false );
			if(ActivityItemArr.ContainsKey(138) )
				ActivityItemArr[138].ActiveStat( false );
		}
	}

	/// <summary>
	/// 角色成功进入地图服务器后，插入一个新的窗口ID，就会被激活。加入活动ICON中
	/// 现已改为该方式,增加所有常规活动
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void AddNewFlag(int id)
	{
		windowFlag.Add(id);
		isShowDownMovie = true;
	}

	public void CountDown()
	{
		//倒计时结束时间活动窗口ID id 112 子项key: delay, id, NowTime,本地时间是格林尼治标准时间的秒数  
		long NowTime = System.DateTime.Now.ToUniversalTime( ).Ticks / 10000000;
		lock( Global.mInterClient.mCountDownTime )
		{
			foreach( object co in Global.mInterClient.mCountDownTime.Values )
			{
				Dictionary<object, object> CountTime = co as Dictionary<object, object>;
				// Unboxing casts need "id" and "delay" boxed as int and "NowTime" as long. Any
				// other type throws InvalidCastException.
				if( CountTime != null && (int)CountTime["id"] == 112 )
				{
					// Time is now minus (start + delay). For example, with start 1000, delay 300
					// and now 1100, Time is -200, so the countdown gets 200 seconds. At now 1400,
					// Time is 100, so 112 is flagged at once.
					long Time = NowTime - ((long)CountTime["NowTime"] + (int)CountTime["delay"]);
					if( Time < 0 )
					{
						countdown.GetTime( (int)-Time, (int)CountTime["id"], this);
					}
					else
					{
						AddNewFlag( 112 );
					}
				}
			}
		}
	}

	//添加即将要开启的活动的活动窗口ID mDisposeFlag<id,time>
	public void RecieveActivityFlag( )
	{
		if( _UiMsgReceive.mDisposeFlag != null )
		{
			// Only the keys are used; the time values are ignored.
			foreach( int flag in _UiMsgReceive.mDisposeFlag.Keys )
			{
				windowFlag.Add( flag );
			}
		}
	}

	//添加将在玩家在线期间开启的活动窗口ID
	public void RecieveActivity( )
	{
		Dictionary<string, object> WinEnable = Global.mInterClient.mEnable_Window;
		if (WinEnable == null)
		{
			return;
		}
		if (!WinEnable.ContainsKey("num"))
		{
			return;
		}
		int num = (int)WinEnable["num"];
		// When "num" is present, "windownid" must hold a List<int>, or the cast throws.
		List<int> idArr = (List<int>)WinEnable["windownid"];
		
		for(int i = 0;i < idArr.Count;i ++)
		{
			int n = idArr[i];
			switch(n)
			{
			// IDs 110 and 111 are accepted but get no icon.
			case 110: //消费排行
				break;
			case 111: //充值排行
				break;
			case 112: //在线奖励
			case 119:
			case 120:
			case 121:
			case 123:
			case 126:
			case 130:
			case 135: //小小守关（新手副本）
			case 136: //转生天庭（转生等级副本）
			case 137: //封魔大战（新服副本）
			case 138:
			case 139://守护蚩梦（三界副本）
			case 140://五行迷阵（封魔副本）
			case 141://蛮荒巨兽（四海副本）
			case 200:
			case 201:
			case 301://  传王陵
				// IDs already in windowid are skipped, so repeated lists add no duplicates.
				if( IsWinIdExit(n, windowid) == false )
					AddActivityIcon(n );
				break;
			default:
				break;
			}
		}
		// Flags queued before this call are shown on the next frame.
		isShowDownMovie = true;
	}

	//判断队列中是否已存在Icon
	private bool IsWinIdExit(int winId, List<int> winIdList)
	{
		if(winIdList.Count > 0)
		{
			for(int i = 0; i < winIdList.Count; i++)
			{
				if(winIdList[i] == winId)
					return true;
			}
		}
		return false;
	}


	private void RemoveActivity(int winId)
	{
		// While isRemove is set, AddActivityIcon defers itself. RefreshIcon clears the flag, so
		// the guard holds only until the first matching removal.
		isRemove = true;
		for(int i = 0; i < windowid.Count; i++)
		{
			if(windowid[i] == winId)
			{
				if(ItemButton.ContainsKey(winId))
				{
					ItemButton[winId].SetActive( false );
					activityIcon.Remove(ItemButton[winId]);
				}
				windowid.RemoveAt(i);
				RefreshIcon();
			}
		}
		isRemove = false;
	}

	/// <summary>
	/// Only one pending ID is held; each AddActivityIcon call overwrites it.
	/// </summary>
	private int addId;
	private int addPos;
	private bool isRemove;
	private void InvokeAddIcon()
	{
		AddActivityIcon( addId );
	}

	/// <summary>
	/// 插入并且创建 Inter 响应方法实现
	/// </summary>
	/// <param name="w">活动窗口ID</param>
	private void AddActivityIcon(int w )
	{
		addId = w;
		if( isRemove )
		{
			// Retries after 0.1 seconds through InvokeAddIcon, using addId.
			Invoke("InvokeAddIcon", .1f);
			return;
		}
		//当前窗口活动的序列号，窗口中是活动窗口ID
		int pos = 0;
		if (windowid.Count > 0)
		{
			switch (w)
			{
			case 120://沙巴克->主窗口
				windowid.Insert(0, w);
				pos = 0;
				break;
			case 119://超级联盟->沙巴克的后面
				if (windowid[0] == 120)
				{
					windowid.Insert(1, w);
					pos = 1;
				}
				else
				{
					windowid.Insert(0, w);
					pos = 0;
				}
				break;
			case 127://屠魔战场->超级联盟的后面 
				if (windowid.Count >= 2)
				{
					if (windowid[0] == 120 && windowid[1] == 119)
					{
						windowid.Insert(2, w);
						pos = 2;
					}
					else if (windowid[0] == 120 || windowid[0] == 119)
					{
						windowid.Insert(1, w);
						pos = 1;
					}
					else
					{
						windowid.Insert(0, w);
						pos = 0;
					}
				}
				else if (windowid[0] == 120 || windowid[0] == 119)
				{
					windowid.Insert(1, w);
					pos = 1;
				}
				else
				{
					windowid.Insert(0, w);
					pos = 0;
				}
				break;
			case 112://在线奖励
			case 121://杀戮战场
			case 123://封魔战场
			case 126://组队经验活动
			case 130://红名攻城战
			case 135: //小小守关（新手副本）
			case 136: //转生天庭（转生等级副本）
			case 137: //封魔大战（新服副本）
			case 138:
			case 139://守护蚩梦（三界副本）
			case 140://五行迷阵（封魔副本）
			case 141://蛮荒巨兽（四海副本）
			case 200:
			case 201:
			case 301://  传王陵
				windowid.Add(w);
				pos = windowid.Count - 1;
				break;
			default:
				break;
			}
		}
		else
		{
			windowid.Add(w);
			pos = 0;
		}
		// The icon is activated and added to activityIcon whether or not w went into windowid.
		if(ItemButton.ContainsKey(w))
		{
			ItemButton[w].SetActive( true );
			activityIcon.Add(ItemButton[w]);
		}

		RefreshIcon( );
	}

	/// <summary>
	/// Reposition lays out the active children of each grid. If isRemove is set, it is cleared and
	/// the method recurses once.
	/// </summary>
	private void RefreshIcon()
	{
		if( isRemove )
		{
			isRemove = false;
			RefreshIcon( );
		}
		Items1.Reposition();
		Items2.Reposition();
		Items3.Reposition();
	}
	//关闭活动提示动画
	private void DisbelMovies()
	{
		// The highlight is switched off before the 112 check, so it goes off even when the alert
		// follows.
		if( ActivityItemArr.ContainsKey(currentId) )
			ActivityItemArr[currentId].ActiveStat( false );
			
		if(currentId == 112)
		{
			for(int i = 0; i < windowid.Count; i ++)
			{
				// While 112 is listed and its countdown is unfinished, the method returns before
				// exitWinFlag is touched, so 112 stays recorded as shown.
				if(windowid[i] == currentId && countdown.isFinishCountDown == false)
				{
					Global.Alert("时间未到");
					return;
				}
			}
		}
		
		for(int i = 0; i < exitWinFlag.Count; i++)
		{
			if( exitWinFlag[i] == currentId )
			{
				exitWinFlag.RemoveAt( i );
				// Reports the handled ID back to _UiMsgReceive.
				_UiMsgReceive.ActivityNumHangder(currentId);
			}
		}
	}

	private void Clear()
	{
		activityIcon.Clear();
		windowid.Clear();
		windowFlag.Clear();
		exitWinFlag.Clear();
	}

	private void ClickSound( )
	{
		Global.OpenCloseSound( );
	}

	private void Close( )
	{ 
		_UiMsgReceive.PanelOut( true );
	}

	//在线奖励 id = 112
	private void zaixianjiangli( int id )
	{
		currentId = id;
		DisbelMovies( );
		// The server is told the countdown finished only after the local countdown has ended.
		if(countdown.isFinishCountDown == true)
		{
			Global.mInterClient.CountDownFinish( );
		}
	}

	//强化大师，虚拟id
	private void huangjinwuqi( int id )
	{
		currentId = id;
		DisbelMovies();
		// Every handler sends a Msgparam through Unity's SendMessage to the uiToui method on
		// Global.mUIReceive; msgType chooses the panel.
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType = 13584;
		Global.mUIReceive.SendMessage("uiToui", param);
	}

	//中级技能传授
	private void zhongjijineng( int id )
	{
		currentId = id;
		DisbelMovies( );
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType = 4114;
		Global.mUIReceive.SendMessage("uiToui", param);
	}

	//千万福翁
	private void qianwanfuweng( int id )
	{
		currentId = id;
		DisbelMovies( );
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType = 4112;
		Global.mUIReceive.SendMessage("uiToui", param);
	}
	/// <summary>
	/// 珠光宝气活动 id=120
	/// </summary>
	/// <param name="id"></param>
	private void zhuguangbaoqi(int id)
	{
		currentId = id;
		DisbelMovies();
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType = 4120; //珠光宝气活动
		Global.mUIReceive.SendMessage("uiToui", param);
	}

	/// <summary>
	/// 至尊会员 id =121
	/// </summary>
	/// <param name="id"></param>
	private void zhizunhuiyuan(int id)
	{
		currentId = id;
		DisbelMovies();
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType = 4118; //至尊会员活动

		Global.mUIReceive.SendMessage("uiToui", param);

	}

	private void shouchonglibao(int id)
	{
		currentId = id;
		DisbelMovies();
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType = 13587; //首充礼包
		Global.mUIReceive.SendMessage("uiToui", param);
	}

    private void Show7DayPane(int id)
	{
		currentId = id;
		DisbelMovies();
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType = 13570;
		Global.mUIReceive.SendMessage("uiToui", param);
	}
	private void ShowEveryDayPanel(int id)
	{
		currentId = id;
		DisbelMovies();
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType = 13572;
		Global.mUIReceive.SendMessage("uiToui", param);
	}

	/// <summary>
	/// 福利大厅元宝
	/// </summary>
	/// <param name="id"></param>
	private void ShowBonusPanel(int id)
	{
		currentId = id;
		DisbelMovies();
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType = 4161;
		Global.mUIReceive.SendMessage("uiToui", param);
	}

	/// <summary>
	/// 九星连珠
	/// </summary>
	private void qixinglianzhu()
	{
		// Only shows an alert; it changes no state.
		Global.Alert("九星连珠即将开启，尽请期待！！！");
	}

	/// <summary>
	/// 开服活动 id = 137
	/// </summary>
	private void kaifuhuodong(int id)
	{
		currentId = id;
		DisbelMovies();
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType = 14336;
		Global.mUIReceive.SendMessage("uiToui", param);
	}

	/// <summary>
	/// VIP
	/// </summary>
	/// <param name="id"></param>
	private void fulidating(int id)
	{
		currentId = id;
		DisbelMovies();
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		// This handler alone sets msgDirection, to 1.
		param.msgDirection = 1;
		param.msgType = 13576;
		Global.mUIReceive.SendMessage("uiToui", param);
	}

	/// <summary>
	/// 特色玩法
	/// </summary>
	private void tesewanfa()
	{
		// Unlike the id handlers, this one leaves currentId and the highlights alone, as do EMail,
		// jiuyouhuiyuan and Everyday.
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType = 4167;
		Global.mUIReceive.SendMessage("uiToui", param);
	}

	//超值礼包
	private void chaozhilibao(int id)
	{
		currentId = id;
		DisbelMovies();
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType = 13589;
		Global.mUIReceive.SendMessage("uiToui", param);
	}
	//累充基金
	private void jijin(int id)
	{
		currentId = id;
		DisbelMovies();
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType = 13593;
		Global.mUIReceive.SendMessage("uiToui", param);
	}

	private void EMail()
	{
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType = 14592;
		Global.mUIReceive.SendMessage("uiToui", param);
	}

	private void jiuyouhuiyuan()
	{
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType = 13601;
		Global.mUIReceive.SendMessage("uiToui", param);
	}

	private void Everyday()
	{
		// Sends the same type as ShowEveryDayPanel but does not clear any highlight.
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType = 13572;
		Global.mUIReceive.SendMessage("uiToui", param);
	}
    
	private void czhd(int id)
	{
		currentId = id;
		DisbelMovies();
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType = 14848;
		Global.mUIReceive.SendMessage("uiToui", param);
	}

	//期日充值大礼对象ID
	private void qirichongzhidali(int id)
	{
		currentId = id;
		DisbelMovies();
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType = 15616;
		Global.mUIReceive.SendMessage("uiToui", param);
	}
}
