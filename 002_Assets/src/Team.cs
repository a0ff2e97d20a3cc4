/*
 * Builds the team member list from Global.mInterClient.mMainCharacter.mGroupMembers and handles
 * actions chosen from a popup operation panel. setInfoData clears the rows and rebuilds them after
 * a short delay, while setrealStaData only patches online state on existing rows, found by
 * GameObject name. Each row's teamData sends Pitch_On here on click, which stores the clicked
 * member's name and status in NAME and STATE. The kick, captain, friend, equipment and chat
 * handlers then act on those fields. The allow-team checkbox is persisted under PlayerPrefs key
 * "group".
 */
using UnityEngine;
using System;
using GarteRel;
using InterMsg;
using System.Collections.Generic;


public class Team : MonoBehaviour {
	
	/// <summary>
	/// Name and status text of the member last picked in Pitch_On; the operation handlers read
	/// these, so they are stale until a row is clicked.
	/// </summary>
	private string NAME=string.Empty;
	private string STATE=string.Empty;
	/// <summary>
	/// First non-leader member shown online by the last rebuild; Leave_Team hands leadership to it.
	/// </summary>
	private string nextNAME=string.Empty;
	/// <summary>
	/// Member count from the last rebuild, used by Leave_Team to tell whether the leader is alone.
	/// </summary>
	private int numb;
	public GameObject TargetBG;
	/// <summary>
	/// 0 while the operation panel is hidden, 1 while it is open for NAME.
	/// </summary>
	private int OperationState;
	public GameObject OperationPanel;
	public GameObject TeamPref;
	public GameObject TeamItem;
	public UICheckbox checkbox;

	void Start () {
		OperationPanel.SetActive(false);
		if(PlayerPrefs.HasKey("group")){
			int l = PlayerPrefs.GetInt("group");	
			if(l==1){
				checkbox.startsChecked = true;
			}else{
				checkbox.startsChecked = false;
			}
		}else{
			PlayerPrefs.SetInt("group", 1);
			checkbox.startsChecked = true;
		}
	}
	//初始化
	public void setInfoData (){
		clearData();
		// Destroy from clearData only takes effect at the end of the frame, so the rebuild waits
		// 0.01 s; CancelInvoke keeps repeated calls within that delay from queuing duplicate
		// rebuilds.
		CancelInvoke("setrealInfoData");
		Invoke("setrealInfoData",0.01f);
	}
	void setrealInfoData (){
		Dictionary<object, object>[] teammembers = new Dictionary<object, object>[Global.mInterClient.mMainCharacter.mGroupMembers.Count];
		Global.mInterClient.mMainCharacter.mGroupMembers.CopyTo(teammembers);
		numb=teammembers.Length;
		nextNAME=string.Empty;
		for(int i=0;i<teammembers.Length;i++)
		{
			GameObject  mTeamItem = (GameObject)Instantiate(TeamPref);
			// The row is named after the member so setrealStaData can find it later.
			mTeamItem.name = (string)teammembers[i]["name"];
			// Example: members [leader, A with level, job and gender all 0, B at level 35] give
			// nextNAME = B, since A counts as offline.
			if(nextNAME==string.Empty){
				if((string)teammembers[i]["name"]!=Global.mInterClient.mMainCharacter.mGroupLeader){
					if(((int)teammembers[i]["levels"]!=0)||((int)teammembers[i]["jobs"]!=0)||((int)teammembers[i]["genders"]!=0)){
						nextNAME=(string)teammembers[i]["name"];
					}
				}
			}
			teamData team = mTeamItem.GetComponent<teamData>();
			team.init(this.gameObject);
			// The leader gets the huangying sprite at a larger scale; everyone else gets baiying.
			if((string)teammembers[i]["name"]==Global.mInterClient.mMainCharacter.mGroupLeader){
				team.ICON.spriteName="huangying";
				team.ICON.gameObject.transform.localScale=new Vector3(37,53,1);
			}else{
				team.ICON.spriteName="baiying";
				team.ICON.gameObject.transform.localScale=new Vector3(29,41,1);
			}
			team.NAME.text=(string)teammembers[i]["name"];
			if((int)teammembers[i]["levels"]==0){
			 	team.LEVEL.text="/";
				team.LEVEL.color=new Color(0.7098039f,0.7098039f,0.7058824f);
			}else{
				team.LEVEL.text=((int)teammembers[i]["levels"]).ToString();
			}
			// A nonzero reborn level appends a gold tag, e.g. level 60 with reborn 2 shows "60
			// [f1cc00][2转][-]"; level 0 shows a grey "/" instead of a number.
			string rebornlevelstr=string.Empty;
			if((int)teammembers[i]["rebornlevel"]!=0){
				rebornlevelstr=" [f1cc00]["+((int)teammembers[i]["rebornlevel"])+"转][-]";
			}
			team.LEVEL.text+=rebornlevelstr;
			// Job codes 100, 101 and 102 map to 战士, 法师 and 道士 with their own colours; 0 shows a
			// grey "/", and any other code leaves the prefab's text.
			if((int)teammembers[i]["jobs"]==100){
				team.JOB.text="战士";
				team.JOB.color=new Color(1,0.0f,0.0f);
			}
			if((int)teammembers[i]["jobs"]==101){
				team.JOB.text="法师";
				team.JOB.color=new Color(0.38823530f,0.7921569f,0.9686275f);
			}
			if((int)teammembers[i]["jobs"]==102){
				team.JOB.text="道士";
				team.JOB.color=new Color(0.9686275f,0.7450981f,0.0000000f);
			}
			if((int)teammembers[i]["jobs"]==0){
				team.JOB.text="/";
				team.JOB.color=new Color(0.7098039f,0.7098039f,0.7058824f);
			}
			if((int)teammembers[i]["genders"]==200){
				team.SEX.text="男";
			}
			if((int)teammembers[i]["genders"]==201){
				team.SEX.text="女";
			}
			if((int)teammembers[i]["genders"]==0){
				team.SEX.text="/";
				team.SEX.color=new Color(0.7098039f,0.7098039f,0.7058824f);
			}
			if((int)teammembers[i]["vips"]==0){
				team.VIP.SetActive(false);
			}else{
				team.VIP.SetActive(true);
			}
			// Offline is inferred only when level, job and gender are all 0.
			if(((int)teammembers[i]["levels"]==0)&&((int)teammembers[i]["jobs"]==0)&&((int)teammembers[i]["genders"]==0)){
				team.STATE.text="离线";
				team.STATE.color=new Color(0.7098039f,0.7098039f,0.7058824f);
			}else{
				team.STATE.text="在线";
			}
			mTeamItem.transform.parent = TeamItem.transform;
			mTeamItem.transform.localScale = Vector3.one;
			// After parenting, z is forced to -1 while x and y keep the prefab's values.
			mTeamItem.transform.localPosition = new Vector3(mTeamItem.transform.localPosition.x,mTeamItem.transform.localPosition.y,-1.0f);
		}
		TeamItem.GetComponent<UIGrid>().repositionNow = true;
		TeamItem.GetComponent<UIGrid>().Reposition();
	}
	public void setStaData (){
		// Unlike setInfoData, earlier pending calls are not cancelled.
		Invoke("setrealStaData",0.01f);
	}
	void setrealStaData (){
		Dictionary<object, object>[] teammembers = new Dictionary<object, object>[Global.mInterClient.mMainCharacter.mGroupMembers.Count];
		Global.mInterClient.mMainCharacter.mGroupMembers.CopyTo(teammembers);
		for(int i=0;i<teammembers.Length;i++)
		{
			// Each member is compared against every row by name.
			foreach(Transform child in TeamItem.transform) {
				if(child.gameObject.name == (string)teammembers[i]["name"])
				{
					teamData team = child.gameObject.GetComponent<teamData>();
					// Members without a "state" key are left untouched; 101 shows online, and any
					// other value greys the row and hides the VIP mark.
					if((teammembers[i].ContainsKey("state"))){
						if((int)teammembers[i]["state"]==101){
							team.STATE.text="在线";
						}else{
							team.STATE.text="离线";
							team.STATE.color=new Color(0.7098039f,0.7098039f,0.7058824f);
							team.LEVEL.text="/";
							team.LEVEL.color=new Color(0.7098039f,0.7098039f,0.7058824f);
							team.JOB.text="/";
							team.JOB.color=new Color(0.7098039f,0.7098039f,0.7058824f);
							team.SEX.text="/";
							team.SEX.color=new Color(0.7098039f,0.7098039f,0.7058824f);
							team.VIP.SetActive(false);
						}
					}
				}
			}
		}
	}

	public void clearData()
	{
		// Rows disappear only at the end of the frame, which is why setInfoData delays its
		// rebuild.
		foreach(Transform child in TeamItem.transform)
		{
			Destroy(child.gameObject);
		}
		TeamItem.GetComponent<UIGrid>().repositionNow = true;
		TeamItem.GetComponent<UIGrid>().Reposition();
	}
	//创建队伍
	void Creat_Team()
	{
		// mGroupID 0 means no team, and only then is a create request sent.
		if(Global.mInterClient.mMainCharacter.mGroupID==0)
		{
			Global.mInterClient.CreateGroup(0);
		}
		else
		{
			Global.Alert("您已有队伍");	
		}
	}
	//离开队伍
	void Leave_Team()
	{
		if(Global.mInterClient.mMainCharacter.mGroupID!=0)
		{
			// A non-leader simply leaves. A leader who is alone (numb 1) also leaves; with others
			// present, leadership passes to nextNAME first when one was found.
			if(Global.mInterClient.mMainCharacter.mGroupLeader!=Global.mInterClient.mMainCharacter.mName)
			{
				Global.mInterClient.LeaveGroup();
			}
			else
			{
				if(numb==1)
				{
					Global.mInterClient.LeaveGroup();
				}
				else
				{
					if(nextNAME!=string.Empty)
					{
						Global.mInterClient.GroupSetLeader(nextNAME);
					}
					Global.mInterClient.LeaveGroup();
				}
			}
		}
	}
	//操作面板
	void Pitch_On(Getnameandpos doteam)
	{
		// With the panel closed, a click on another member opens it. With it open, any click
		// closes it through OtherClick, and a different member reopens it, so clicking the same
		// member twice toggles it off.
		if(OperationState==0)
		{
			if(doteam.name!=Global.mInterClient.mMainCharacter.mName)
			{
				OperationPanel.transform.position = new Vector3(doteam.xpos,doteam.ypos,0 );
				// Shifts right by half TargetBG's x scale and down by half its y scale at z -10;
				// e.g. scale (200,100) moves the panel +100 x and -50 y from the click point.
				OperationPanel.transform.localPosition = new Vector3(OperationPanel.transform.localPosition.x+TargetBG.transform.localScale.x/2,OperationPanel.transform.localPosition.y
		                                                                       -TargetBG.transform.localScale.y/2,-10);
				OperationPanel.SetActive(true);
				OperationState=1;
				NAME=doteam.name;
				STATE=doteam.state;
			}
			else
			{
				Global.Alert("无法对自己进行操作");
			}
		}
		else
		{
			OtherClick();
			if(doteam.name==Global.mInterClient.mMainCharacter.mName)
			{
				Global.Alert("无法对自己进行操作");
			}
			else
			{
				if(NAME!=doteam.name)
				{
					OperationPanel.transform.position = new Vector3(doteam.xpos,doteam.ypos,0 );
					OperationPanel.transform.localPosition = new Vector3(OperationPanel.transform.localPosition.x+TargetBG.transform.localScale.x/2,OperationPanel.transform.localPosition.y
		                                                                       -TargetBG.transform.localScale.y/2,-10);
					OperationPanel.SetActive(true);
					OperationState=1;
					NAME=doteam.name;
					STATE=doteam.state;
				}
			}

		}
	}
	void OtherClick()
	{
		OperationPanel.SetActive(false);
		OperationState=0;
		// Besides hiding the panel, posts msgType 12288 carrying this object through uiToui.
		Msgparam MsgInfo = new Msgparam();
		MsgInfo.msgType=12288;
		MsgInfo.param = this.gameObject;
		Global.mUIReceive.SendMessage("uiToui", MsgInfo);
	}
	//踢出队伍
	void Kick_Out()
	{
		// Only the leader may kick, and the target is the NAME picked in Pitch_On.
		if(Global.mInterClient.mMainCharacter.mGroupLeader==Global.mInterClient.mMainCharacter.mName)
		{
		    OperationPanel.SetActive(false);
		    OperationState=0;
			Global.mInterClient.GroupKickMember(NAME);
		}
		else
		{
            OtherClick();
            Global.Alert("您不是队长");	
		}


	}
	//队长权限转移
	void Transfer_Captain()
	{
		// STATE is the row's status text captured at click time, so a later change is not seen
		// here.
		if (STATE=="在线")
		{
			if(Global.mInterClient.mMainCharacter.mGroupLeader==Global.mInterClient.mMainCharacter.mName)
			{
			    OperationPanel.SetActive(false);
		        OperationState=0;
				Global.mInterClient.GroupSetLeader(NAME);
			}
			else
			{
                OtherClick();
                Global.Alert("您不是队长");	
			}

		}
		else
		{
			Global.Alert("该玩家不在线,无法移交队长");	
		}

	}
	//加好友
	void Add_Friend()
	{
		// These three handlers each close the panel first, then post a msgType carrying NAME; the
		// equipment view also sets msgDirection 1.
		OtherClick();
        Msgparam MsgInfo = new Msgparam();
        MsgInfo.msgType=514;
        MsgInfo.param = NAME;
        Global.mUIReceive.SendMessage("uiToui", MsgInfo);
	}
	//查看装备
	void Check_Equip()
	{
		OtherClick();
        Msgparam MsgInfo = new Msgparam();
        MsgInfo.msgType=3843;
        MsgInfo.msgDirection=1;
        MsgInfo.param = NAME;
        Global.mUIReceive.SendMessage("uiToui", MsgInfo);
	}
	//悄悄话
	void Private_Chat()
	{
		OtherClick();
        Msgparam MsgInfo = new Msgparam();
        MsgInfo.msgType=3076;
        MsgInfo.param = NAME;
        Global.mUIReceive.SendMessage("uiToui", MsgInfo);

	}
	//允许组队
	void Enable_Team()
	{

		// Stored as 1 or 0 under "group", the same key Start reads to set the checkbox.
		if(checkbox.isChecked)
		{
            PlayerPrefs.SetInt("group", 1);
		}
		else
		{
            PlayerPrefs.SetInt("group", 0);
		}
	}
	void PlaySound()
	{
        Global.OpenCloseSound();
	}
	void CloseTeam()
	{
		PlaySound ();
		Msgparam MsgInfo = new Msgparam();
		MsgInfo.msgType=257;
		Global.mUIReceive.SendMessage("uiToui", MsgInfo);
	}

}
