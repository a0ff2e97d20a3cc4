using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using InterMsg;
using GarteRel;

/// <summary>
/// "Game" 上的 NPC 对话与任务解析: 收下 NPC 对话 (GetTalkData)、物品对话 (ShowItemTask) 和任务 (GetTaskData),
/// 打开对话面板和左侧任务栏; 解释对话、任务、聊天里的 event: 链接 (ParseLinkText):
///   event:talk_参数            向当前 NPC 对话 (物品对话时为 ItemTalk)
///   event:itemtalk_参数        物品对话
///   event:fly_地图_x_y_等级_NPC_类型   VIP 飞鞋传送
///   event:local_goto_[地图_]x_y[_目标[_步行]] 和 event:local_GPS_地图_x_y   自动寻路
///   event:local_name_玩家名     显示玩家信息;  event:local_tipitm_物品名,物品参数,品质   显示物品说明
/// 对话里的 &lt;reward&gt;名称:物品号_名称:物品号&lt;/reward&gt; 是奖励物品, 由对话面板显示
/// </summary>
public class XmlDataParse : MonoBehaviour
{
	public static bool BeginPickUp;			// 按了拾取: 挂机先捡东西
	public static bool JoystickDown;		// 摇杆按着: 主角一直走
	public static bool PointerStatus;		// 显示寻路目标的指示
	public static bool mIsFirstOpenTask = true;	// 刚进游戏时收到的任务不提示
	public static bool mIsGetTask;			// 正在去做任务

	/// <summary>
	/// Non-greedy, so only the first reward block matches, and SetDialog removes just that one.
	/// </summary>
	private static readonly Regex sReward = new Regex("<reward>(.*?)</reward>");
	/// <summary>
	/// The parameter runs up to a quote, whitespace or '&gt;', which is the end of an href value.
	/// </summary>
	private static readonly Regex sTalkLink = new Regex("event:talk_([^'\"\\s>]+)");
	private static readonly Regex sEventLink = new Regex("event:[^'\"\\s>]+");

	[System.NonSerialized] public UIMsgReceive _UIMsgReceive;
	public NpcTalkSound mNpcTalkSound;
	public GameObject mLeftTaskPanel;
	public GameObject mTaskShoufangButton;
	public NGUIHTML mLeftTaskHtml;
	public UIPanel mLivenessPanel;
	public GameObject mFlyButton;
	public GameObject mPointer;
	public GameObject mBuyVIPPanel;

	public string mTalkNPCName = string.Empty;
	public int mCurNpcID;
	public string mDialogHtml = string.Empty;
	public string mRewardStr = string.Empty;
	public string mTaskID = string.Empty;
	public bool mIsSell;
	public bool isShowItem;
	public string ItemAttr = string.Empty;
	public bool isShowName;
	public string NameStr = string.Empty;
	public SortedDictionary<int, TaskData> mTaskList = new SortedDictionary<int, TaskData>();

	private bool mIsItemTalk;
	private int mItemTalkID;
	private int mItemTalkSeed;
	private int mFlyType;
	private int mFlyLevel = 1;

	void Start()
	{
		if (Global.mUIReceive != null)
		{
			_UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
		}
		UIButtonMessage fly = mFlyButton.GetComponent<UIButtonMessage>();
		fly.target = gameObject;
		fly.functionName = "FlyToTarget";
		HideFlyButton();
		LinkTo(mLeftTaskHtml, gameObject);
	}

	/// <summary>让 html 里的链接点击时把 onLinkClicked 发给 target</summary>
	public static void LinkTo(NGUIHTML html, GameObject target)
	{
		NGUIDemo demo = html.GetComponent<NGUIDemo>();
		if (demo == null)
		{
			demo = html.gameObject.AddComponent<NGUIDemo>();
		}
		demo.mTarget = target;
	}

	void Update()
	{
		bool show = PointerStatus && DisplayMap.mTarget != null;
		if (mPointer.activeSelf != show)
		{
			mPointer.SetActive(show);
		}
		if (show)
		{
			// Cells are 48x32 and the pointer sits at the cell centre with y going down. For
			// example, cell (2,3) gives (120, -112).
			mPointer.transform.localPosition = new Vector3(DisplayMap.mLastFindMapX * 48 + 24, -DisplayMap.mLastFindMapY * 32 - 16, -1f);
		}
		// mIsPickUpItem 0 means no pickup walk is underway. GotoNearestItem sets it to 1, so no
		// new walk starts until it is cleared.
		if (BeginPickUp && DisplayMap.mTarget != null && DisplayMap.mIsPickUpItem == 0)
		{
			GotoNearestItem();
		}
	}

	/// <summary>
	/// 按了拾取: 走向最近的自己能捡的地上物品 (到了由 GameMsgReceive.processGotoEnd 拾取), 地上没有了就停
	/// </summary>
	void GotoNearestItem()
	{
		InterGhost nearest = null;
		int x = DisplayMap.mTarget.mLogicPositionX;
		int y = DisplayMap.mTarget.mLogicPositionY;
		lock (Global.mInterClient.mMap.mGhosts)
		{
			foreach (InterGhost g in Global.mInterClient.mMap.mGhosts.Values)
			{
				// Only items owned by nobody (0) or by the main character count. Distance is in
				// cells along x plus y.
				if (g.mType == ModeCommand.INTER_OBJECT_TYPE_ITEM && (g.mMapItemOwner == 0 || g.mMapItemOwner == Global.mInterClient.mMainCharacter.mID)
				    && (nearest == null || Mathf.Abs(g.mX - x) + Mathf.Abs(g.mY - y) < Mathf.Abs(nearest.mX - x) + Mathf.Abs(nearest.mY - y)))
				{
					nearest = g;
				}
			}
		}
		// Nothing left to pick up, so leave pickup mode and Update stops calling this.
		if (nearest == null)
		{
			BeginPickUp = false;
			return;
		}
		DisplayMap.mLastFindTargetName = nearest.mName;
		DisplayMap.mLastFindTargetID = nearest.mID;
		DisplayMap.mIsPickUpItem = 1;
		//物品所在格走不进去时走到它旁边 (HookController.CanPickUpItem 也这样)
		Vector2 point = DisplayMap.GetBlockLogic(nearest.mX, nearest.mY) > 0 ? DisplayMap.FindPointToGo(nearest.mX, nearest.mY) : new Vector2(nearest.mX, nearest.mY);
		DisplayMap.mTarget.Goto((int)point.x, (int)point.y, 0);
	}

	void SendUI(int msg_type, object param)
	{
		Msgparam msg = new Msgparam();
		msg.msgType = msg_type;
		msg.param = param;
		Global.mUIReceive.SendMessage("uiToui", msg);
	}

	#region 对话
	/// <summary>NPC 对话: title 为 NPC 名, msg 为对话 html; 空对话关闭对话面板</summary>
	public void GetTalkData(string title, string msg, uint srcid)
	{
		mIsItemTalk = false;
		mIsGetTask = false;
		DisplayMap.mTransferState = 0;
		mCurNpcID = (int)srcid;
		mTalkNPCName = title != null ? title : string.Empty;
		SetDialog(msg);
	}

	/// <summary>使用物品弹出的对话, 其中的链接以 ItemTalk 回复</summary>
	public void ShowItemTask(string msg, int item_id, int seed)
	{
		mIsItemTalk = true;
		mItemTalkID = item_id;
		mItemTalkSeed = seed;
		DisplayMap.mTransferState = 1;
		mCurNpcID = 0;
		mTalkNPCName = string.Empty;
		lock (Global.mInterClient.mItemDesp2)
		{
			if (Global.mInterClient.mItemDesp2.ContainsKey(item_id))
			{
				mTalkNPCName = Global.mInterClient.mItemDesp2[item_id].mName;
			}
		}
		SetDialog(msg);
	}

	void SetDialog(string msg)
	{
		// A null message becomes empty, so the regex and Trim below have a string to work on.
		msg = msg != null ? msg : string.Empty;
		Match reward = sReward.Match(msg);
		mRewardStr = reward.Success ? reward.Groups[1].Value : string.Empty;
		// The reward markup is cut out of the shown html. The panel shows mRewardStr separately.
		mDialogHtml = reward.Success ? msg.Remove(reward.Index, reward.Length) : msg;
		Match talk = sTalkLink.Match(mDialogHtml);
		// The first talk link gives the task ID. For example, "event:talk_accept1" gives
		// "accept1".
		mTaskID = talk.Success ? talk.Groups[1].Value : string.Empty;
		// A dialog that is empty or only whitespace closes the panel instead of opening it.
		SendUI(mDialogHtml.Trim().Length > 0 ? UIMsg.m_UI_MESSAGE_CREATE_MAINVIEW_DIALOG : UIMsg.m_UI_MESSAGE_DESTROY_MAINVIEW_DIALOG, null);
	}

	public void PlayNpcSound(string npc_name, Vector3 pos)
	{
		string state = null;
		// Checked in order, and the first matching name wins.
		if (npc_name.Contains("比奇城主")) state = NPCTALKAUDIOSTATE.BIQICHENGZHU;
		else if (npc_name.Contains("仓库")) state = NPCTALKAUDIOSTATE.CANGKU;
		else if (npc_name.Contains("传送员")) state = NPCTALKAUDIOSTATE.CHUANSONGYUAN;
		else if (npc_name.Contains("经验副本")) state = NPCTALKAUDIOSTATE.JINGYANFUBEN;
		else if (npc_name.Contains("武林争霸")) state = NPCTALKAUDIOSTATE.WULINZHENGBA;
		else if (npc_name.Contains("新手指导员")) state = NPCTALKAUDIOSTATE.XINSHOUZHIDAOYUAN;
		else if (npc_name.Contains("药店")) state = NPCTALKAUDIOSTATE.YAODIANSHANGREN;
		else if (npc_name.Contains("除魔")) state = NPCTALKAUDIOSTATE.XIANGYAOFUMO;
		else if (npc_name.Contains("三足鼎立")) state = NPCTALKAUDIOSTATE.SANZUDINGLI;
		else if (npc_name.ToLower().Contains("boss挑战")) state = NPCTALKAUDIOSTATE.BOSSTIAOZHAN;
		if (state != null)
		{
			mNpcTalkSound.transform.position = pos;
			mNpcTalkSound.PlaySound(state);
		}
	}
	#endregion

	#region 链接
	public void ParseLinkText(string linkText, string npcName = "", bool keepDialog = false, int npcID = 0)
	{
		// Only event: links are handled. Anything else returns before the dialog is closed.
		if (string.IsNullOrEmpty(linkText) || !linkText.Trim().StartsWith("event:"))
		{
			return;
		}
		string link = linkText.Trim();
		string body = link.Substring("event:".Length);
		// Split from the whole link, so param[0] is "event:head" and param[1] is the first
		// argument. rest keeps everything after the first underscore. For example,
		// "event:local_goto_3_10_20" gives head "local", param[1] "goto" and rest "goto_3_10_20".
		string[] param = link.Split('_');
		string head = param[0].Substring("event:".Length);
		string rest = body.IndexOf('_') >= 0 ? body.Substring(body.IndexOf('_') + 1) : string.Empty;
		if (!string.IsNullOrEmpty(npcName))
		{
			DisplayMap.mLastFindTargetName = npcName;
		}
		switch (head)
		{
		case "talk":
			// Any talk parameter containing "sell" marks a selling dialog.
			mIsSell = rest.Contains("sell");
			if (rest.StartsWith("jinru"))
			{
				// Stores the whole link, not only the parameter.
				DisplayMap.mTmzcState = link;	// 屠魔战场进入第几层
			}
			if (mIsItemTalk)
			{
				Global.mInterClient.ItemTalk(mItemTalkID, mItemTalkSeed, rest);
			}
			else
			{
				// An explicit npcID wins over the NPC of the current dialog.
				Global.mInterClient.NpcTalk(npcID > 0 ? npcID : mCurNpcID, rest);
			}
			break;
		case "itemtalk":
			Global.mInterClient.ItemTalk(mItemTalkID, mItemTalkSeed, rest);
			break;
		case "fly":
			Fly(param);
			break;
		case "local":
			ParseLocal(param, rest);
			break;
		}
		// Callers from the task bar, chat and fly button pass keepDialog so the dialog stays open.
		if (!keepDialog)
		{
			SendUI(UIMsg.m_UI_MESSAGE_DESTROY_MAINVIEW_DIALOG, null);
		}
	}

	void ParseLocal(string[] param, string rest)
	{
		// A bare "event:local" has no sub-command and matches nothing.
		switch (param.Length > 1 ? param[1] : string.Empty)
		{
		case "goto":
		case "GPS":
			if (DisplayMap.mTarget != null)
			{
				PointerStatus = true;
				DisplayMap.DoGotoCommand(param);
			}
			break;
		case "name":
			// rest starts with "name_". What follows is the player name, with any underscores
			// kept.
			NameStr = rest.Substring("name_".Length);
			isShowName = true;
			break;
		case "tipitm":
			string item = rest.Substring("tipitm_".Length);
			// Keeps everything after the first comma, the item parameters and quality written by
			// TransformDesp2Item. For example, "tipitm_Sword,0,12,3" gives "0,12,3".
			ItemAttr = item.IndexOf(',') >= 0 ? item.Substring(item.IndexOf(',') + 1) : string.Empty;
			isShowItem = true;
			break;
		}
	}

	void Fly(string[] param)
	{
		// At least a map, x and y are needed.
		if (param.Length < 4)
		{
			return;
		}
		// Without VIP time, show the buy panel in fly-shoe mode (state 0) instead of flying.
		if (UIMsgReceive.VIPTIME <= 0)
		{
			ShowBuyVIPPanel(0);
			return;
		}
		// TryParse leaves 0 on bad input. level is 1 only when it is absent; an unparsable level
		// becomes 0.
		int x, y, level = 1, type = 0;
		int.TryParse(param[2], out x);
		int.TryParse(param[3], out y);
		if (param.Length > 4)
		{
			int.TryParse(param[4], out level);
		}
		string npc = param.Length > 5 ? param[5] : string.Empty;
		if (param.Length > 6)
		{
			int.TryParse(param[6], out type);
		}
		// Recorded as the current path target, which FlyToTarget and the pointer read back.
		DisplayMap.mIsFlyTo = true;
		DisplayMap.mLastFindMap = param[1];
		DisplayMap.mLastFindMapX = x;
		DisplayMap.mLastFindMapY = y;
		DisplayMap.mLastFindTargetName = npc;
		Global.mInterClient.Fly(param[1], x, y, level, npc, type);
	}

	/// <summary>聊天里的链接: 只有本地的 (寻路、玩家、物品)</summary>
	public void GotoTheTarget(string linkText)
	{
		// Only local_ links are run from chat, so talk and fly requests cannot be sent from a chat
		// message.
		if (linkText != null && linkText.StartsWith("event:local_"))
		{
			ParseLinkText(linkText, string.Empty, true, 0);
		}
	}

	/// <summary>任务栏里的链接被点</summary>
	void onLinkClicked(GameObject sender)
	{
		NGUILinkText link = sender.GetComponent<NGUILinkText>();
		if (link != null)
		{
			DisplayMap.mIsDoingTask = true;
			ParseLinkText(link.linkText, string.Empty, true, 0);
		}
	}

	/// <summary>聊天里的物品 "##物品参数##" (参数 1 为物品号) 换成物品链接; 物品说明还没有时先去取, 返回空串</summary>
	public string TransformDesp2Item(string desp)
	{
		// For example, "##0,1234,5##" gives "0,1234,5" and type ID 1234.
		string param = desp.Trim('#');
		string[] p = param.Split(',');
		int type_id;
		if (p.Length < 2 || !int.TryParse(p[1], out type_id))
		{
			return desp;
		}
		InterItemDef def;
		lock (Global.mInterClient.mItemDesp2)
		{
			if (!Global.mInterClient.mItemDesp2.ContainsKey(type_id))
			{
				Global.mInterClient.GetItemDesp(type_id, string.Empty);
				// The description is requested and the item shows as nothing until it has arrived.
				return string.Empty;
			}
			def = Global.mInterClient.mItemDesp2[type_id];
		}
		// This link has the format ParseLocal reads for tipitm: name, the original parameters,
		// then quality.
		return "<b><a href='event:local_tipitm_" + def.mName + "," + param + "," + def.mQuality + "'><font color='#"
			+ QualityColor(def.mQuality) + "'>[" + def.mName + "]</font></a></b>";
	}

	static string QualityColor(int quality)
	{
		switch (quality)
		{
		case (int)E_ITEM_QUALITY.Blue: return "00b1ff";
		case (int)E_ITEM_QUALITY.Purple: return "f100ff";
		case (int)E_ITEM_QUALITY.Gold: return "fffa00";
		case (int)E_ITEM_QUALITY.Orange: return "ff8400";
		case (int)E_ITEM_QUALITY.Red: return "ff0000";
		default: return "ffffff";
		}
	}
	#endregion

	#region 面板
	public void ShowItemTips(string item_name)
	{
		// Stays 0 when no known item has this name.
		int type_id = 0;
		lock (Global.mInterClient.mItemDesp2)
		{
			foreach (InterItemDef def in Global.mInterClient.mItemDesp2.Values)
			{
				if (def.mName == item_name)
				{
					type_id = def.mTypeID;
					break;
				}
			}
		}
		if (_UIMsgReceive == null)
		{
			_UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
		}
		_UIMsgReceive.itemTipPanel.Init(null, type_id, item_name);
	}

	/// <summary>提示购买 VIP: state 0 为飞鞋, 1 为表情</summary>
	public void ShowBuyVIPPanel(int state)
	{
		GameObject panel = (GameObject)Instantiate(mBuyVIPPanel);
		panel.transform.parent = Global.mUIReceive.transform;
		panel.transform.localScale = Vector3.one;
		panel.transform.localPosition = new Vector3(0f, 0f, Global.AlertMsgDepth);
		panel.SetActive(true);
		panel.GetComponent<BuyVIPPanel>().Init(state);
	}

	/// <summary>寻路目标太远时显示飞鞋按钮, 点击按 type、level 传送到寻路目标</summary>
	public void ShowFlyButton(int type, int level)
	{
		mFlyType = type;
		mFlyLevel = level;
		mFlyButton.SetActive(true);
	}

	public void HideFlyButton()
	{
		mFlyButton.SetActive(false);
	}

	void FlyToTarget()
	{
		HideFlyButton();
		// Rebuilds a fly link from the last path target, so it goes through the same VIP check and
		// parsing as a clicked link.
		ParseLinkText("event:fly_" + DisplayMap.mLastFindMap + "_" + DisplayMap.mLastFindMapX + "_" + DisplayMap.mLastFindMapY + "_"
			+ mFlyLevel + "_" + DisplayMap.mLastFindTargetName + "_" + mFlyType, string.Empty, true, 0);
	}

	/// <summary>换地图等: 取消选中的目标; stopFight 时也停下挂机</summary>
	public void ClearTargetSelect(bool stopFight)
	{
		if (DisplayMap.mTarget != null)
		{
			DisplayMap.mTarget.AttackTarget = null;
		}
		DisplayMap.mMonTarget = 0;
		DisplayMap.mLastFindTargetID = 0;
		PointerStatus = false;
		if (stopFight)
		{
			DisplayMap.mStartAutoFight = false;
			DisplayMap.mAutoFightState = AutoFightState.AUTO_NONE;
		}
	}

	public void AddLivenessAnim(int addpoint)
	{
		// Stopping by name only works because the coroutine was started by name. A new gain
		// restarts the animation from the current total.
		StopCoroutine("LivenessAnim");
		StartCoroutine("LivenessAnim", addpoint);
	}

	/// <summary>活跃度条 (满 220) 在一秒内从加之前涨到当前的活跃度</summary>
	IEnumerator LivenessAnim(int addpoint)
	{
		// 0..220 points map to clip y -80..0. For example, 110 points gives -40.
		float from = -80 + ((float)(DisplayMap.mAllActivityLevelPoint - addpoint) / 220 * 80);
		float to = -80 + ((float)DisplayMap.mAllActivityLevelPoint / 220 * 80);
		// t grows by frame time, so the fill takes about one second. The last set snaps to the
		// exact value.
		for (float t = 0f; t < 1f; t += Time.deltaTime)
		{
			Vector4 clip = mLivenessPanel.clipRange;
			mLivenessPanel.clipRange = new Vector4(clip.x, from + (to - from) * t, clip.z, clip.w);
			yield return null;
		}
		Vector4 end = mLivenessPanel.clipRange;
		mLivenessPanel.clipRange = new Vector4(end.x, to, end.z, end.w);
	}
	#endregion

	#region 任务
	/// <summary>任务变化: 描述为空的任务已完成, 移出任务列表; 之后刷新任务栏</summary>
	public void GetTaskData(string desp, string name, int id, int state, int param_1, int param_2, int param_3, int param_4)
	{
		// An empty description means the task is done. Removing an ID that is not in the list does
		// nothing.
		if (string.IsNullOrEmpty(desp))
		{
			mTaskList.Remove(id);
		}
		else
		{
			TaskData task;
			if (!mTaskList.TryGetValue(id, out task))
			{
				task = new TaskData();
				mTaskList.Add(id, task);
			}
			task.SetTaskData(desp, name, id, state, param_1, param_2, param_3, param_4);
		}
		// No tip while the first batch of tasks arrives after entering the game.
		if (!mIsFirstOpenTask)
		{
			SendUI(UIMsg.m_UI_MESSAGE_CREATE_TS_TIPS, "任务更新: " + name);
		}
		SendUI(UIMsg.m_UI_MESSAGE_CREATE_MAINVIEW_TASK, null);
		// Continue automatically only while the player follows tasks and no task walk is already
		// running.
		if (DisplayMap.mIsDoingTask && !mIsGetTask)
		{
			StartToGetTask();
		}
	}

	/// <summary>左侧任务栏: 每个任务的名称和描述 (描述里的链接可点)</summary>
	public void UpdateTaskData()
	{
		StringBuilder sb = new StringBuilder();
		foreach (TaskData task in mTaskList.Values)
		{
			sb.Append("<font color='#fffa00'>").Append(task.mName).Append("</font><br>").Append(task.mDesp).Append("<br>");
		}
		mLeftTaskHtml.html = sb.ToString();
	}

	/// <summary>去做第一个任务: 执行它描述里的第一个链接</summary>
	public void StartToGetTask()
	{
		// Lowest task ID first. Tasks whose description has no event link are skipped.
		foreach (TaskData task in mTaskList.Values)
		{
			Match link = sEventLink.Match(task.mDesp);
			if (link.Success)
			{
				// Flags are set before the link runs, so task updates it causes do not start
				// another walk.
				mIsGetTask = true;
				DisplayMap.mIsDoingTask = true;
				ParseLinkText(link.Value, string.Empty, true, 0);
				return;
			}
		}
	}
	#endregion
}
