/*
 * Shows a team invitation from the dictionary passed to setData, which must hold a string
 * "leader_name" and an int "group_id". Accepting sends AgreeInviteGroup with both; accepting and
 * cancelling each post msgType 260 through uiToui.
 */
using UnityEngine;
using System.Collections.Generic;
using GarteRel;
using InterMsg;

public class TeamInvite : MonoBehaviour
{	
	public UILabel NAME;
	private string name=string.Empty;
	private int InviteId;
	public void setData (object data){
		Dictionary<object, object> teamdata = (Dictionary<object, object>) data;
		name=(string)teamdata["leader_name"];
		NAME.text="玩家 [00ff00]"+name+"[-] \n\n邀请你加入队伍";
		InviteId=(int)teamdata["group_id"];
	}
	//接受加入队伍
	void AgreeJoinGroup()
	{
		Global.mInterClient.AgreeInviteGroup(name,InviteId);
		Msgparam MsgInfo = new Msgparam();
		MsgInfo.msgType=260;
		Global.mUIReceive.SendMessage("uiToui", MsgInfo);
	}

	//取消组队对话框
	void CancelJoinGroup()
	{

		Msgparam MsgInfo = new Msgparam();
		MsgInfo.msgType=260;
		Global.mUIReceive.SendMessage("uiToui", MsgInfo);
	}
	void PlaySound()
	{
        Global.OpenCloseSound();
	}
}
