/*
 * Shows a join request from the player named by the string passed to setData. Accepting sends
 * AgreeJoinGroup for that name; accepting and cancelling each post msgType 261 through uiToui.
 */
using UnityEngine;
using GarteRel;
using InterMsg;

public class TeamReq : MonoBehaviour {

	public UILabel NAME;
	
	private string name=string.Empty;

	public void setData (object data){
			name=(string)data;
			NAME.text="玩家 [00ff00]"+name+"[-] \n\n申请加入你的队伍";
	}
	//接受加入队伍
	void AgreeJoinGroup()
	{
		Global.mInterClient.AgreeJoinGroup(name);
		Msgparam MsgInfo = new Msgparam();
		MsgInfo.msgType=261;
		Global.mUIReceive.SendMessage("uiToui", MsgInfo);
	}
	
	//取消组队对话框
	void CancelJoinGroup()
	{
		
		Msgparam MsgInfo = new Msgparam();
		MsgInfo.msgType=261;
		Global.mUIReceive.SendMessage("uiToui", MsgInfo);
	}
	void PlaySound()
	{
        Global.OpenCloseSound();
	}
}
