/*
 * Drives an NPC panel with three tabs, a start/stop button, a countdown and two looping sprite
 * animations. setData parses the NPC's message, fills the labels, sets the button state and starts
 * the countdown. FixedUpdate then animates the sprites, closes the panel when the player moves
 * away from the NPC, re-requests data every 10 seconds and ticks the countdown. Button handlers
 * send NpcTalk or NpcShop requests to the NPC id stored by setData.
 */
using UnityEngine;
using InterMsg;
using GarteRel;
using System.Collections.Generic;

public class Toast : MonoBehaviour {
	
	/// <summary>
	/// Tab ids kept in ShowStat; ShowStat starts at 0 (KAOHUO), which matches Start leaving only
	/// KAOHUOPanel visible.
	/// </summary>
	public const int KAOHUO = 0;
	public const int JIATAN = 1;
	public const int POSHUI = 2;
	private int ShowStat;

	private string mtoastdata;
	private int mtoast;

	private float mTime;

	public UILabel POINT;
	public UILabel EXP;
	
	public UILabel TIME;

	private int limittime;
	private bool initflag;
	private float counttime;
	private float dealtime;
	private float refreshtime;
	
	private int lefttime;

	public XmlDataParse _xmlDataParse;

	private bool near;

	public UISprite KAOHUOButtonBG;				//按钮切换背景
	public UISprite JIATANButtonBG;				//按钮切换背景
	public UISprite POSHUIButtonBG;				//按钮切换背景
	public UISprite STARTButtonBG;			//开始按钮切换背景
	public UISprite FireTexture;
	public UISprite GoldTexture;
	public GameObject KAOHUOPanel;			//靠火的面板
	public GameObject JIATANPanel;			//加炭的面板
	public GameObject POSHUIPanel;			//泼水的面板

	private int FirePicState = 1;			//靠火的图片状态
	private int GoldPicState = 1;			//金币的图片状态

	void Start () {
		JIATANPanel.SetActive(false);
		POSHUIPanel.SetActive(false);
		_xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
	}
	
	void FixedUpdate () {

		// Inside FixedUpdate, deltaTime is the fixed step, so frames advance every 0.1 s of fixed
		// steps: fire cycles kh10001 to kh10009 and gold cycles jb10001 to jb10008.
		mTime += Time.deltaTime;

		if(mTime >= 0.1f)
		{
			mTime = 0;
			FirePicState ++;
			if(FirePicState > 9)
			{
				FirePicState = 1;
			}

			FireTexture.spriteName = "kh1000" + FirePicState;

			GoldPicState ++;
			if(GoldPicState > 8)
			{
				GoldPicState = 1;
			}
			
			GoldTexture.spriteName = "jb1000" + GoldPicState;
		}

		// Closes with the same msgType 4097 as CloseToast when NPC mCurNpcID is gone or its
		// Manhattan distance to DisplayMap.mTarget exceeds 7; e.g. dx 5 and dy 3 give 8, which
		// closes the panel.
		if(near)
		{
			DisplayObjectPlayer npc = DisplayMap.mLayerMid.find_object((uint)_xmlDataParse.mCurNpcID) as DisplayObjectPlayer;
			if(npc != null)
			{
				if(Mathf.Abs(npc.mLogicPositionX - DisplayMap.mTarget.mLogicPositionX) + Mathf.Abs(npc.mLogicPositionY - DisplayMap.mTarget.mLogicPositionY) > 7)
				{
					Msgparam msgparam = new Msgparam();
					msgparam.msgType = 4097;
					Global.mUIReceive.SendMessage("uiToui", msgparam);
					near = false;
				}
			}
			else
			{
				Msgparam msgparam = new Msgparam();
				msgparam.msgType = 4097;
				Global.mUIReceive.SendMessage("uiToui", msgparam);
				near = false;
			}
		}
		// Dividing by timeScale turns scaled time back into real seconds; NpcTalk(mtoast, "101")
		// is sent every 10 s even when no countdown runs.
		refreshtime += Time.deltaTime / Time.timeScale;
		if(refreshtime >= 10f)
		{
			refreshtime = 0;
			Global.mInterClient.NpcTalk(mtoast,"101");
		}
		if(initflag == false)
		{
			return;
		}
		
		counttime += Time.deltaTime / Time.timeScale;
		dealtime += Time.deltaTime / Time.timeScale;
		// Twice a second, the label shows limittime minus whole elapsed seconds; e.g. limittime 30
		// and counttime 12.7 show 18. Once elapsed time passes limittime, ticking stops and the
		// last value stays.
		if(dealtime >= 0.5f)
		{
			dealtime = 0;
			if(limittime >= (int)counttime)
			{
				lefttime = (limittime - (int)counttime);
				if(lefttime < 0)
				{
					lefttime = 0;
				}
				TIME.text = lefttime.ToString();
			}
			else
			{
				initflag = false;
			}
		}
	}
	
	/// <summary>
	/// msg has the form "point_seconds_exp?state_…". Fields 0, 1 and 2 before '?' go to POINT, TIME
	/// and EXP, and field 1 is also parsed into limittime (0 if unparsable). A missing '?' or fewer
	/// than three fields throws IndexOutOfRangeException.
	/// </summary>
	public void setData(string msg,uint srcid){
		mtoastdata = msg.Split('?')[0];
		string mstr = msg.Split('?')[1];
		string[] temparray;
		temparray = mtoastdata.Split('_');
		int.TryParse(temparray[1],out limittime);
		string temparraystate = mstr.Split('_')[0];
		List<int> stateList = Global.ControlList(temparraystate);
		// Oper comes from the first field after '?' through Global.ControlList and
		// getControlList(list, 10, 1). A value of 1 shows the close sprite and starts the
		// countdown when limittime is positive; anything else shows the start sprite.
		int Oper = Global.getControlList(stateList,10,1);	
		if(Oper == 1)							//状态是1而不是0
		{
			STARTButtonBG.spriteName = "guanbikaohuo";
			STARTButtonBG.gameObject.transform.localScale = new Vector3(153,29,1);
			if(limittime > 0)
			{
				counttime = 0;
				dealtime = 0;
				initflag = true;
			}
			else
			{
				initflag = false;
			}
		}else{									//状态是0而不是1
			STARTButtonBG.spriteName = "kaishikaohuo";
			STARTButtonBG.gameObject.transform.localScale = new Vector3(154,29,1);
			initflag = false;
		}		
		POINT.text = temparray[0];
		EXP.text = temparray[2];
		TIME.text = temparray[1];
		// Arms the distance check and stores the NPC id used by every NpcTalk and NpcShop call.
		near = true;
		mtoast = (int)srcid;
	}

	#region IO
	void PlaySound()
	{
		Global.OpenCloseSound();
	}

	void CloseToast()
	{
		Msgparam mMsgInfo = new Msgparam();
		mMsgInfo.msgType = 4097;
		Global.mUIReceive.SendMessage("uiToui", mMsgInfo);
	}
	
	void kaohuo_click()
	{
		// Clicking the tab that is already active does nothing.
		if(ShowStat == KAOHUO){
			return;
		}
		ShowStat = KAOHUO;
		ChangeTopBg();
	}
	void jiatan_click()
	{
		if(ShowStat == JIATAN){
			return;
		}
		ShowStat = JIATAN;
		ChangeTopBg();
	}
	void poshui_click()
	{
		if(ShowStat == POSHUI){
			return;
		}
		ShowStat = POSHUI;
		ChangeTopBg();
	}
	void store_click()
	{
		Global.mInterClient.NpcShop((uint)mtoast,0);
	}
	//外部点击
	void OtherClick(){

	}
	void start_click()
	{
		// Sends kaishi or guanbi depending on the current sprite, which is set back to the same
		// value, so the button flips only when a later setData reports the new state.
		switch(STARTButtonBG.spriteName)
		{
		case "kaishikaohuo": 
			Global.mInterClient.NpcTalk(mtoast,"kaishi");
			STARTButtonBG.spriteName = "kaishikaohuo";
			STARTButtonBG.gameObject.transform.localScale = new Vector3(154,29,1);
			break;
		case "guanbikaohuo": 
			Global.mInterClient.NpcTalk(mtoast,"guanbi");
			STARTButtonBG.spriteName = "guanbikaohuo";
			STARTButtonBG.gameObject.transform.localScale = new Vector3(153,29,1);
			break;
		}	
	}
	void sc_click()
	{
		// Each of these six buttons sends its own fixed command string to the NPC.
		Global.mInterClient.NpcTalk(mtoast,"jiaxt");
	}
	void mc_click()
	{
		Global.mInterClient.NpcTalk(mtoast,"jiazt");
	}
	void lc_click()
	{
		Global.mInterClient.NpcTalk(mtoast,"jiadt");
	}
	void sb_click()
	{
		Global.mInterClient.NpcTalk(mtoast,"jiaoxs");
	}
	void mb_click()
	{
		Global.mInterClient.NpcTalk(mtoast,"jiaozs");
	}
	void lb_click()
	{
		Global.mInterClient.NpcTalk(mtoast,"jiaods");
	}
	#endregion 

	#region 其它
	//改变按键栏的背景
	void ChangeTopBg()
	{
		// The active tab gets biapqian_a at height 50 and its panel shown; the other two get
		// biapqian_b at height 39 and their panels hidden.
		switch(ShowStat)
		{
		case KAOHUO:
			KAOHUOButtonBG.spriteName = "biapqian_a";
			KAOHUOButtonBG.gameObject.transform.localScale = new Vector3(170,50,1);
			JIATANButtonBG.spriteName = "biapqian_b";
			JIATANButtonBG.gameObject.transform.localScale = new Vector3(170,39,1);
			POSHUIButtonBG.spriteName = "biapqian_b";
			POSHUIButtonBG.gameObject.transform.localScale = new Vector3(170,39,1);
			KAOHUOPanel.SetActive(true);
			JIATANPanel.SetActive(false);
			POSHUIPanel.SetActive(false);
			break;
		case JIATAN :
			KAOHUOButtonBG.spriteName = "biapqian_b";
			KAOHUOButtonBG.gameObject.transform.localScale = new Vector3(170,39,1);
			JIATANButtonBG.spriteName = "biapqian_a";
			JIATANButtonBG.gameObject.transform.localScale = new Vector3(170,50,1);
			POSHUIButtonBG.spriteName = "biapqian_b";
			POSHUIButtonBG.gameObject.transform.localScale = new Vector3(170,39,1);
			KAOHUOPanel.SetActive(false);
			JIATANPanel.SetActive(true);
			POSHUIPanel.SetActive(false);
			break;
		case POSHUI :
			KAOHUOButtonBG.spriteName = "biapqian_b";
			KAOHUOButtonBG.gameObject.transform.localScale = new Vector3(170,39,1);
			JIATANButtonBG.spriteName = "biapqian_b";
			JIATANButtonBG.gameObject.transform.localScale = new Vector3(170,39,1);
			POSHUIButtonBG.spriteName = "biapqian_a";
			POSHUIButtonBG.gameObject.transform.localScale = new Vector3(170,50,1);
			KAOHUOPanel.SetActive(false);
			JIATANPanel.SetActive(false);
			POSHUIPanel.SetActive(true);
			break;
		}
	}
	#endregion 
}
