/*
 * Shows the VIP countdown and handles the claim, purchase and tip panels. setTime loads the
 * remaining seconds and starts the FixedUpdate countdown, which reformats the label twice a second
 * and reveals the recharge button when time runs out. Click handlers send draw and buy requests
 * through Global.mInterClient or post panel messages through uiToui.
 */
using UnityEngine;
using GarteRel;
using InterMsg;

public class VIP : MonoBehaviour {
	
	public UILabel BuyTips;
	public GameObject BuyPanel;				//充值面板
	public GameObject TipPanel;				//提示面板

	public UILabel VIPTime;					//VIP时间
	public GameObject czButton;				//充值按钮
	
	private int limittime;
	private bool initflag;
	private float counttime;
	private float dealtime;
	
	private int lefttime;

	private int day;
	private int hour;
	private int min;
	private int sec;

	public bool ContinueTask;

	void Start () {
		BuyPanel.SetActive(false);
		TipPanel.SetActive(false);
		czButton.SetActive(false);
		BuyTips.text = "仅需 [ff0000]40[-] 元即可享有尊贵VIP特权!";
	}
	
	void FixedUpdate () {

		if(initflag == false)
		{
			return;
		}
		
		counttime += Time.deltaTime / Time.timeScale;
		dealtime += Time.deltaTime / Time.timeScale;
		if(dealtime >= 0.5f)
		{
			dealtime = 0;
			if(limittime >= (int)counttime)
			{
				lefttime = (limittime - (int)counttime);
				// Leading zero units are dropped: e.g. 90061 s shows 1天1小时1分1秒, and 3661 s shows
				// 1小时1分1秒.
				day = lefttime / 86400;
				hour = lefttime%86400/3600;
				min = (lefttime%86400)%3600/60;
				sec =((lefttime%86400)%3600)%60;

				if(day!=0){
					VIPTime.text="剩余时间 :\n    [ff0000]"+day+"[-]天[ff0000]"+hour+"[-]小时[ff0000]"+min+"[-]分[ff0000]"+sec+"[-]秒";
				}else if(hour!=0){
					VIPTime.text="剩余时间 :\n    [ff0000]"+hour+"[-]小时[ff0000]"+min+"[-]分[ff0000]"+sec+"[-]秒";
				}else if(min!=0){
					VIPTime.text="剩余时间 :\n    [ff0000]"+min+"[-]分[ff0000]"+sec+"[-]秒";
				}else{
					VIPTime.text="剩余时间 :\n    [ff0000]"+sec+"[-]秒";
				}
			}
			else
			{
				VIPTime.text="";
				czButton.SetActive(true);
				initflag = false;
			}
		}
	}

	public void setDrawStatus(int drawstatus)
	{
	}

	public void setTime(int viptime){
		VIPTime.text="";
		limittime = viptime;
		int day = limittime/86400;
		int hour = limittime%86400/3600;
		int min = (limittime%86400)%3600/60;
		int sec =((limittime%86400)%3600)%60;
		// A positive time hides the recharge button and restarts the countdown from zero; the
		// label stays empty until the first half-second tick.
		if(limittime > 0)
		{
			czButton.SetActive(false);
			counttime = 0;
			dealtime = 0;
			initflag = true;
		}
		else
		{
			VIPTime.text="";
			czButton.SetActive(true);
			initflag = false;
		}
	}

	#region IO
	void PlaySound()
	{
		Global.OpenCloseSound();
	}
	
	void CloseVIP()
	{
		Msgparam mMsgInfo = new Msgparam();
		mMsgInfo.msgType = 5889;
		Global.mUIReceive.SendMessage("uiToui", mMsgInfo);
	}

	void ri_click()
	{
		// The first draw request is always sent, the second only while VIP time remains, and VIP
		// info is refreshed afterwards.
		Global.mInterClient.ReqToDraw(1,0,0);	
		if(limittime > 0)
		{
			Global.mInterClient.ReqToDraw(0,1,0);
		}

		Global.mInterClient.GetVipinfo(Global.mInterClient.mMainCharacter.mVip);
	}
	
	void vip_click()
	{
		// Without remaining time, this opens the buy panel instead of drawing.
		if(limittime > 0)
		{
			Global.mInterClient.ReqToDraw(0,1,0);

			Global.mInterClient.GetVipinfo(Global.mInterClient.mMainCharacter.mVip);
		}
		else
		{
			BuyPanel.SetActive(true);
		}
	}

	void cz_click()
	{
		BuyPanel.SetActive(true);
	}

	void gm_click()
	{
		// Buying needs at least 1200 mVCoin; otherwise the buy panel is swapped for the tip panel.
		if(Global.mInterClient.mMainCharacter.mVCoin >= 1200)
		{
			Global.mInterClient.ReqToBuyVip(0);
			BuyPanel.SetActive(false);
		}
		else
		{
			BuyPanel.SetActive(false);
			TipPanel.SetActive(true);
		}
	}
	
	void qx_click()
	{
		BuyPanel.SetActive(false);
	}

	void qd_click()
	{
		TipPanel.SetActive(false);
		// Closing the tip also posts msgType 5890 through uiToui.
		Msgparam mMsgInfo = new Msgparam();
		mMsgInfo.msgType = 5890;
		Global.mUIReceive.SendMessage("uiToui", mMsgInfo);
	}
	
	//外部点击
	void OtherClick(){
		Msgparam MsgInfo = new Msgparam();
		MsgInfo.msgType=12288;
		MsgInfo.param = this.gameObject;
		Global.mUIReceive.SendMessage("uiToui", MsgInfo);
	}

	#endregion IO
}
