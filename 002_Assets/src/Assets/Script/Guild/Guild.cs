/*
 * Guild window controller that switches between four tabbed sub-panels, each built from a
 * Resources prefab under MyPanel and filled by a Global.mInterClient request. ShowStat holds the
 * open tab. A click-driven switch destroys the old panel with ClosePanel, updates ShowStat, then
 * lets ChangeTopBg restyle the tab buttons and build the new panel. The creation dialog is a
 * separate prefab whose CreatGuild component calls back into CompleteCreat or CancelCreat by
 * SendMessage. DUQUZHONG is handed to each sub-panel's init, is spun in FixedUpdate while active,
 * and is activated on each tab switch.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

/// <summary>
/// Plain data holder pairing a name and a state string with an x/y position; the fields start empty
/// or zero.
/// </summary>
public class Getnameandpos {
	public string name = string.Empty;
	public string state =string.Empty;
	public float xpos = 0;
	public float ypos = 0;
}

public class Guild : MonoBehaviour {
	public GameObject yijingshenqing;
	public GameObject chuangjiangonghui;
	public GameObject ReqJoinPanel;
	public UILabel ReqGuildName;
	public GameObject MyGuild;
	public GameObject GuildMember;
	public GameObject ReqGuildList;
	public GameObject GuildList;
	public GameObject CreatGuild;
	public GameObject MyPanel;
	public GameObject BottomPanel;
	public GameObject DUQUZHONG;
	/// <summary>
	/// Seconds accumulated toward the next rotation step of DUQUZHONG in FixedUpdate.
	/// </summary>
	private float LoadingTime = 0;
	public UISprite MyGuildButtonBG;
	public UISprite ReqListButtonBG;
	public UISprite MemberListButtonBG;
	public UISprite GuildListButtonBG;
	public UISprite CreatGuildButtonBG;
	public UILabel SearchLabel;
	public const int MYGUILD = 0;
	public const int MEMBERLIST = 1;
	public const int REQLIST = 2;
	public const int GUILDLIST = 3;
	/// <summary>
	/// Open tab, one of the four constants above. With the default of 3 (GUILDLIST), Start builds
	/// the guild list panel first.
	/// </summary>
	public int ShowStat = 3;

	/// <summary>
	/// Hides DUQUZHONG, the bottom panel and the request panel, then builds the panel for the
	/// starting ShowStat.
	/// </summary>
	void Start () {
		DUQUZHONG.SetActive(false);
		BottomPanel.SetActive(false);
		ReqJoinPanel.SetActive(false);
		ChangeTopBg();
	}
	void FixedUpdate()
	{
		if(DUQUZHONG.activeSelf)
		{
			// Works in 0.04-second ticks: once the total reaches 0.04 it resets and the object
			// turns 25 degrees about z. The rotation therefore runs only while DUQUZHONG is
			// active.
			LoadingTime += Time.deltaTime;
			if(LoadingTime >= 0.04f)
			{
				LoadingTime = 0;
				DUQUZHONG.transform.Rotate(new Vector3(0,0,25));
			}
		}
	}
	
	/// <summary>
	/// True only when mGuildTitle is exactly 101. The tab handlers treat that case like having no
	/// guild, and CheckReq and ReqCheck use it to show the request panel with the stored guild
	/// name.
	/// </summary>
	public bool checkInReqGuild()
	{
		if(Global.mInterClient.mMainCharacter.mGuildTitle == 101)
		{return true;}
		return false;
	}
	
	//我的公会被点击
	public void MyGuild_Click()
	{
		if(checkInReqGuild()){ Global.Alert("您还未加入任何公会"); return;}
		// Clicking the tab that is already open does nothing, so its panel is neither rebuilt nor
		// requested again.
		if(ShowStat == MYGUILD){ return;}
		if(Global.mInterClient.mMainCharacter.mGuildName != string.Empty)
		{
			// ClosePanel must run while ShowStat still names the old tab, because it picks the
			// panel to destroy from ShowStat.
			ClosePanel();
			CancelCreatGuild();
			ShowStat = MYGUILD;
			ChangeTopBg();
			DUQUZHONG.SetActive(true);
		}
		else
		{
			Global.Alert("您还未加入任何公会");	
		}
	}
	//公会申请列表被点击
	private void ReqList_Click()
	{
		if(checkInReqGuild()){ Global.Alert("您还未加入任何公会"); return;}
		if(ShowStat == REQLIST){ return;}
		if(Global.mInterClient.mMainCharacter.mGuildName==string.Empty)
		{
			Global.Alert("您还未加入任何公会");
		}
		else if(Global.mInterClient.mMainCharacter.mGuildTitle < 200)
		{
			// Guild titles below 200 are refused this tab even when a guild name is set.
			Global.Alert("权限不够,无法查看此项");
		}
		else
		{
			ClosePanel();
			CancelCreatGuild();
			ShowStat = REQLIST;
			ChangeTopBg();
			DUQUZHONG.SetActive(true);
		}
	}
	//公会成员列表被点击
	private void MemberList_Click()
	{
		if(checkInReqGuild()){ Global.Alert("您还未加入任何公会"); return;}
		if(ShowStat == MEMBERLIST){ return;}
		if(Global.mInterClient.mMainCharacter.mGuildName!=string.Empty)
		{
			ClosePanel();
			CancelCreatGuild();
			ShowStat = MEMBERLIST;
			ChangeTopBg();
			DUQUZHONG.SetActive(true);
		}
		else
		{
			Global.Alert("您还未加入任何公会");
		}
	}
	//公会列表被点击
	public void GuildList_Click()
	{
		// This tab needs no guild name and no title check, so it is the one tab open to everyone;
		// it still skips a rebuild when already shown.
		if(ShowStat == GUILDLIST){ return;}
		ClosePanel();
		CancelCreatGuild();
		ShowStat = GUILDLIST;
		ChangeTopBg();
		DUQUZHONG.SetActive(true);
	}
	

	
	
	public void CheckReq(string name)
	{
		string tmpName =string.Empty;
		// Lazy match of a 【…区】 prefix like the one CompleteCreat adds. For example, "【3区】Foo" is
		// displayed as "Foo".
		Regex singleP = new Regex(@"【(.*?)区】");
		Match singleM = singleP.Match(tmpName);
		// Characters below level 12 are stopped before any request panel opens.
		if(Global.mInterClient.mMainCharacter.mLevel < 12)
		{
			Global.Alert("11级以上才能申请加入行会");
			return;
		}
		// There are three cases. A title of 101 only redisplays the stored guild name; an empty
		// guild name sends a new join request; a character already in a guild is told to leave
		// first.
		if(checkInReqGuild())
		{
			ReqJoinPanel.SetActive(true);
			tmpName = Global.mInterClient.mMainCharacter.mGuildName;
			singleM = singleP.Match(tmpName);
			if(singleM != null && !string.IsNullOrEmpty(singleM.Value))
			{
				tmpName = tmpName.Replace(singleM.Value,string.Empty);
			}
			ReqGuildName.text="你申请加入 [ffff00]"+tmpName+"[-] 公会的申请正在审核当中,请耐心等候...";
		}
		else if(Global.mInterClient.mMainCharacter.mGuildName==string.Empty)
		{
			ReqJoinPanel.SetActive(true);
			tmpName = name;
			singleM=singleP.Match(tmpName);
			if(singleM != null && !string.IsNullOrEmpty(singleM.Value))
			{
				tmpName = tmpName.Replace(singleM.Value,string.Empty);
			}
			ReqGuildName.text="你申请加入 [ffff00]"+tmpName+"[-] 公会的申请正在审核当中,请耐心等候...";
			// The join request carries the full name argument, prefix included; only the displayed
			// text is stripped.
			Global.mInterClient.JoinGuild(name,0);
			Global.Alert("申请已发送");
		}
		else
		{
			Global.Alert("请先退出公会后再申请加入其它公会");
		}
	}
	
	/// <summary>
	/// Same as the title-101 branch of CheckReq but without a target name: it shows the stored
	/// guild name, or alerts when the title is not 101.
	/// </summary>
	private void ReqCheck()
	{
		if(Global.mInterClient.mMainCharacter.mLevel < 12)
		{
			Global.Alert("11级以上才能申请加入行会");
			return;
		}
		
		if(checkInReqGuild())
		{
			ReqJoinPanel.SetActive(true);
			string tmpName = Global.mInterClient.mMainCharacter.mGuildName;
			Regex singleP = new Regex(@"【(.*?)区】");
			Match singleM = singleP.Match(tmpName);
			if(singleM != null && !string.IsNullOrEmpty(singleM.Value))
			{
				tmpName = tmpName.Replace(singleM.Value,string.Empty);
			}
			ReqGuildName.text="你申请加入 [ffff00]"+tmpName+"[-] 公会的申请正在审核当中,请耐心等候...";
		}
		else
		{
			Global.Alert("你未申请加入任何公会");
		}
	}
	
	private void queding()
	{
		this.PlaySound();
		ReqJoinPanel.SetActive(false);
	}
	
	private void quxiao()
	{
		this.PlaySound();
		// Closing the request panel this way also calls LeaveGuild, whereas queding only hides it.
		Global.mInterClient.LeaveGuild();
		ReqJoinPanel.SetActive(false);
	}
	
	
	//创建公会被点击
	private void CreatGuild_Click()
	{
		if(checkInReqGuild()){ Global.Alert("您已申请加入其它公会,无法创建"); return;}
		// An already open creation dialog blocks a second one.
		if(this.CreatGuild!=null){ return;}
		if(Global.mInterClient.mMainCharacter.mGuildName==string.Empty)
		{
			if(this.CreatGuild==null)
			{
				CreatGuildButtonBG.spriteName = "chuangjiangh_c";
				UnityEngine.Object characterPrefab = Resources.Load("GameController/Prefab/Guild/5_creatguild", typeof(GameObject));	
				this.CreatGuild = (GameObject)GameObject.Instantiate(characterPrefab);
				this.CreatGuild.transform.parent=this.MyPanel.transform;
				this.CreatGuild.transform.localScale=Vector3.one;
				this.CreatGuild.transform.localPosition=new Vector3(0f,0f,-5f);
				CreatGuild mCreatGuild = this.CreatGuild.GetComponent<CreatGuild>();
				// Passing this GameObject lets the dialog's SendMessage reach the private
				// CompleteCreat and CancelCreat here, since SendMessage calls methods by name on
				// the target's components regardless of access.
				mCreatGuild.init(this.gameObject);
				DUQUZHONG.SetActive(false);
			}
		}
		else
		{
			Global.Alert("请先退出公会再创建");
		}
	}

	private void CompleteCreat(string name)
	{
		// The dialog is destroyed before the create request is sent, whatever the name.
		CancelCreatGuild();
		if(!string.IsNullOrEmpty(name))
		{
			// Prefixes the game area, e.g. area 3 and "Foo" become "【3区】Foo"; an empty name is
			// sent without a prefix.
			name = "【" + DisplayMap.mGameArea + "区】" + name ;
		}
		Global.mInterClient.CreateGuild(name,0);
		// After one second, isinguild opens My Guild if the character now has a guild name, else
		// the guild list. Both handlers return when their tab is already open, so staying on the
		// guild list changes nothing.
		this.Invoke("isinguild",1);
	}
	private void isinguild()
	{
		if(Global.mInterClient.mMainCharacter.mGuildName!=string.Empty)
		{
			MyGuild_Click();
		}
		else
		{
			GuildList_Click();
		}
	}
	private void CancelCreat()
	{
		CancelCreatGuild();
	}
	
	private void CancelCreatGuild()
	{
		// Does nothing when no dialog is open. Otherwise it restores the create button sprite,
		// destroys the dialog and clears the field so CreatGuild_Click can open a new one.
		if(this.CreatGuild != null)
		{
			CreatGuildButtonBG.spriteName = "chuangjiangh_b";
			GameObject.Destroy(this.CreatGuild);
			this.CreatGuild=null;
		}
	}
	
	//搜索对应的
	private void Search()
	{
		// Each case resets the panel's scroll to 0. An empty field or the "请输入" placeholder set by
		// ChangeTopBg reloads the full list, while any other text runs that panel's search.
		// MYGUILD has no case, so searching there does nothing.
		switch(ShowStat)
		{
		case MEMBERLIST:
			if(this.GuildMember != null)
			{
				this.GuildMember.GetComponent<GuildMember>().mScrollBar.scrollValue = 0;
				if(SearchLabel.text == "请输入" || SearchLabel.text==string.Empty)
				{
					this.GuildMember.GetComponent<GuildMember>().setMemberData(Global.mInterClient.mMainCharacter.mGuildName);
				}
				else
				{
					this.GuildMember.GetComponent<GuildMember>().MemberSearch(SearchLabel.text);
				}
			}
			break;
		case REQLIST:
			if(this.ReqGuildList != null)
			{
				this.ReqGuildList.GetComponent<ReqGuildList>().mScrollBar.scrollValue = 0;
				if(SearchLabel.text == "请输入" || SearchLabel.text==string.Empty)
				{
					this.ReqGuildList.GetComponent<ReqGuildList>().reqsetdata(Global.mInterClient.mMainCharacter.mGuildName);
				}
				else
				{
					this.ReqGuildList.GetComponent<ReqGuildList>().ReqSearch(SearchLabel.text);
				}
			}
			break;
		case GUILDLIST:
			if(this.GuildList != null)
			{
				this.GuildList.GetComponent<GuildList>().mScrollBar.scrollValue = 0;
				if(SearchLabel.text == "请输入" || SearchLabel.text==string.Empty)
				{
					this.GuildList.GetComponent<GuildList>().setGuildListData();
				}
				else
				{
					this.GuildList.GetComponent<GuildList>().GuildSearch(SearchLabel.text);
				}
			}
			break;
		}
	}

	private void PlaySound()
	{
		Global.OpenCloseSound();
	}
	
	private void CloseGuild()
	{
		// Hands a Msgparam of type 1537 to uiToui on Global.mUIReceive; no panel of this object is
		// destroyed here.
		PlaySound();
		GarteRel.Msgparam messsage = new GarteRel.Msgparam();
		messsage.msgType = 1537;
        Global.mUIReceive.SendMessage("uiToui",messsage);
	}
	
	//删除当前的子面板
	private void ClosePanel()
	{
		// Destroys only the panel of the current ShowStat and nulls its field, so ChangeTopBg
		// rebuilds it the next time that tab is chosen.
		switch(ShowStat)
		{
		case MYGUILD:
			Destroy(MyGuild);
			MyGuild = null;
			break;
		case MEMBERLIST:
			Destroy(GuildMember);
			GuildMember = null;
			break;
		case REQLIST:
			Destroy(ReqGuildList);
			ReqGuildList = null;
			break;
		case GUILDLIST:
			Destroy(GuildList);
			GuildList = null;
			break;
		}
	}
	
	//改变顶部显示面板
	private void ChangeTopBg()
	{
		// The selected tab gets sprite biapqian_a at height 50, the others biapqian_b at 39. A
		// sub-panel is instantiated, given DUQUZHONG, parented under MyPanel and requested from
		// the server only when its field is null.
		switch(ShowStat)
		{
		case MYGUILD:
			// My Guild hides the bottom panel and clears the search text instead of setting the
			// placeholder.
			BottomPanel.SetActive(false);
			MyGuildButtonBG.spriteName = "biapqian_a";
			MyGuildButtonBG.gameObject.transform.localScale = new Vector3(170,50,1);
			ReqListButtonBG.spriteName = "biapqian_b";
			ReqListButtonBG.gameObject.transform.localScale = new Vector3(170,39,1);
			MemberListButtonBG.spriteName = "biapqian_b";
			MemberListButtonBG.gameObject.transform.localScale = new Vector3(170,39,1);
			GuildListButtonBG.spriteName = "biapqian_b";
			GuildListButtonBG.gameObject.transform.localScale = new Vector3(170,39,1);
			SearchLabel.text =string.Empty;
			if(this.MyGuild == null)
			{
				UnityEngine.Object characterPrefab = Resources.Load("GameController/Prefab/Guild/1_myguild", typeof(GameObject));	
				this.MyGuild = (GameObject)GameObject.Instantiate(characterPrefab);
				MyGuild mMyGuild = this.MyGuild.GetComponent<MyGuild>();
				mMyGuild.init(DUQUZHONG);
				this.MyGuild.transform.parent=this.MyPanel.transform;
				this.MyGuild.transform.localScale=Vector3.one;
				this.MyGuild.transform.localPosition=Vector3.zero;
				Global.mInterClient.GetGuildInfo(Global.mInterClient.mMainCharacter.mGuildName,0);
			}
			break;
		case MEMBERLIST:
			BottomPanel.SetActive(true);
			// yijingshenqing and chuangjiangonghui are shown only on the guild list tab.
			yijingshenqing.SetActive(false);
			chuangjiangonghui.SetActive(false);
			MyGuildButtonBG.spriteName = "biapqian_b";
			MyGuildButtonBG.gameObject.transform.localScale = new Vector3(170,39,1);
			ReqListButtonBG.spriteName = "biapqian_b";
			ReqListButtonBG.gameObject.transform.localScale = new Vector3(170,39,1);
			MemberListButtonBG.spriteName = "biapqian_a";
			MemberListButtonBG.gameObject.transform.localScale = new Vector3(170,50,1);
			GuildListButtonBG.spriteName = "biapqian_b";
			GuildListButtonBG.gameObject.transform.localScale = new Vector3(170,39,1);
			SearchLabel.text = "请输入";
			if(this.GuildMember == null)
			{
				UnityEngine.Object characterPrefab = Resources.Load("GameController/Prefab/Guild/2_member", typeof(GameObject));	
				this.GuildMember = (GameObject)GameObject.Instantiate(characterPrefab);
				GuildMember mGuildMember = this.GuildMember.GetComponent<GuildMember>();
				mGuildMember.init(DUQUZHONG);
				this.GuildMember.transform.parent=this.MyPanel.transform;
				this.GuildMember.transform.localScale=Vector3.one;
				this.GuildMember.transform.localPosition=Vector3.zero;
				// The member and request lists use the same call, with 101 and 100 as the second
				// argument respectively.
				Global.mInterClient.ListGuildMember(Global.mInterClient.mMainCharacter.mGuildName,101);
			}
			break;
		case REQLIST:
			BottomPanel.SetActive(true);
			yijingshenqing.SetActive(false);
			chuangjiangonghui.SetActive(false);
			MyGuildButtonBG.spriteName = "biapqian_b";
			MyGuildButtonBG.gameObject.transform.localScale = new Vector3(170,39,1);
			ReqListButtonBG.spriteName = "biapqian_a";
			ReqListButtonBG.gameObject.transform.localScale = new Vector3(170,50,1);
			MemberListButtonBG.spriteName = "biapqian_b";
			MemberListButtonBG.gameObject.transform.localScale = new Vector3(170,39,1);
			GuildListButtonBG.spriteName = "biapqian_b";
			GuildListButtonBG.gameObject.transform.localScale = new Vector3(170,39,1);
			SearchLabel.text = "请输入";
			if(this.ReqGuildList == null)
			{
				UnityEngine.Object characterPrefab = Resources.Load("GameController/Prefab/Guild/3_reqlist", typeof(GameObject));	
				this.ReqGuildList = (GameObject)GameObject.Instantiate(characterPrefab);
				ReqGuildList mReqGuildList = this.ReqGuildList.GetComponent<ReqGuildList>();
				mReqGuildList.init(DUQUZHONG);
				this.ReqGuildList.transform.parent=this.MyPanel.transform;
				this.ReqGuildList.transform.localScale=Vector3.one;
				this.ReqGuildList.transform.localPosition=Vector3.zero;
				Global.mInterClient.ListGuildMember(Global.mInterClient.mMainCharacter.mGuildName,100);
			}
			break;
		case GUILDLIST:
			BottomPanel.SetActive(true);
			yijingshenqing.SetActive(true);
			chuangjiangonghui.SetActive(true);
			MyGuildButtonBG.spriteName = "biapqian_b";
			MyGuildButtonBG.gameObject.transform.localScale = new Vector3(170,39,1);
			ReqListButtonBG.spriteName = "biapqian_b";
			ReqListButtonBG.gameObject.transform.localScale = new Vector3(170,39,1);
			MemberListButtonBG.spriteName = "biapqian_b";
			MemberListButtonBG.gameObject.transform.localScale = new Vector3(170,39,1);
			GuildListButtonBG.spriteName = "biapqian_a";
			GuildListButtonBG.gameObject.transform.localScale = new Vector3(170,50,1);
			SearchLabel.text = "请输入";
			if(this.GuildList == null)
			{
				UnityEngine.Object characterPrefab = Resources.Load("GameController/Prefab/Guild/4_guildlist", typeof(GameObject));	
				this.GuildList = (GameObject)GameObject.Instantiate(characterPrefab);
				GuildList mGuildList = this.GuildList.GetComponent<GuildList>();
				mGuildList.init(DUQUZHONG);
				// Set before ListGuild(0) is sent, so the new panel starts with isLastPage true.
				mGuildList.isLastPage=true;
				this.GuildList.transform.parent=this.MyPanel.transform;
				this.GuildList.transform.localScale=Vector3.one;
				this.GuildList.transform.localPosition=Vector3.zero;
				Global.mInterClient.ListGuild(0);
			}
			break;
		}
	}
}
