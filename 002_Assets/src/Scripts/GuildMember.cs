/*
 * Shows a guild's members as a sortable, searchable list of rows and passes actions on a chosen
 * member to the game client. setMemberData copies the member dictionaries of a cached guild into
 * MemberType records, sorts them by title and rebuilds the grid; the sort methods and MemberSearch
 * reuse that same list. MemberOperate, given a member name, opens an operation panel and remembers
 * that name, which the action handlers then send with UI messages or title-change requests. Title
 * changes are followed by clearing the rows and a delayed refetch of the list. init must run
 * before any rebuild, because rows are built behind the loading object it supplies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;
using System.Text.RegularExpressions;

public class GuildMember : MonoBehaviour {

	public GameObject MemberOperationPanel;
	public GameObject ChuanWeiPanel;
	public UILabel chuanweiname;
	/// <summary>
	/// 0 while the operation panel is closed, 1 while it is open for MemberName; only MemberOperate
	/// and OtherClick write it.
	/// </summary>
	private int MemberOperationStat=0;
	
	string GuildName=string.Empty;
	/// <summary>
	/// Member the open operation panel acts on; every action handler sends this name as its
	/// parameter.
	/// </summary>
	string MemberName=string.Empty;
	public GameObject MemberList;
	public GameObject MemberListPref;
	/// <summary>
	/// Loading indicator supplied by init; ReGrid and MemberSearch dereference it, so init must be
	/// called first.
	/// </summary>
	GameObject DUQUZHONG;
	public UIScrollBar mScrollBar;

	/// <summary>
	/// Current member records; sorting reorders it in place, and MemberSearch reads it without
	/// changing it.
	/// </summary>
	List<MemberType> arr=new List<MemberType>();
	/// <summary>
	/// Per-column toggle: 1 means the next call sorts descending, 0 means ascending.
	/// </summary>
	int namecom=1;
	int levelcom=1;
	int gongcom=1;
	int zhicom=1;
	int zuijin=1;
	
	void Start () {

		MemberOperationPanel.SetActive(false);
		ChuanWeiPanel.SetActive(false);
	}

	public void init(GameObject target)
	{
		DUQUZHONG=target;
	}

	public bool checkInReqGuild()
	{
		// A title of 101 makes setMemberData skip loading entirely.
		if(Global.mInterClient.mMainCharacter.mGuildTitle==101)
		{
			return true;
		}
		return false;
	}

	public void setMemberData(string guildname)
	{
		if(checkInReqGuild())
		{
			return;
		}

		// Only guilds already cached in the client's guild list are shown; an unknown name leaves
		// the current rows untouched.
		if(Global.mInterClient.mGuildList.ContainsKey(guildname))
		{

			InterGuild g=Global.mInterClient.mGuildList[guildname];
			Dictionary<object,object> list=g.mRealMembers;

			if(list!=null)
			{

			arr.Clear();
			foreach(Dictionary<object,object> arg in list.Values)
			{
			// Converts Unix seconds to .NET ticks: 10,000,000 ticks per second plus the tick count
			// of the Unix epoch, so 0 gives the epoch itself and 86400 one day later.
			long lasttime = (int)arg["lasttime"] * 10000000L + 621355968000000000L;
					System.DateTime dt = new System.DateTime (lasttime);

					// Each dictionary must hold all six keys with these types; the date is stored
					// already formatted as text.
					arr.Add(new MemberType((string)arg["nick_name"],(int)arg["level"],(int)arg["donation"],(int)arg["title"],dt.ToString("yyyy/MM/dd"),(int)arg["rebornlevel"]));
			}
				// A fresh load always ends sorted by title descending, e.g. 1000 before 200 before
				// 102.
				zhiwei_paixu();
			}
		}
	}

	//清除與會成員資料資訊
	public void clearMemberData()
	{
		foreach(Transform child in MemberList.transform)
		{
			// Destroy takes effect at the end of the frame, so the old rows still count as
			// children during the Reposition just below.
			Object.Destroy(child.gameObject);
		}
		
		MemberList.GetComponent<UIGrid>().repositionNow=true;
		MemberList.GetComponent<UIGrid>().Reposition();
	}

	void name_paixu()
	{
		// namecom starts at 1, so the first call sorts Z to A and sets 0; the next sorts A to Z
		// and sets 1, flipping on every call.
		switch(namecom)
		{
		case 0:
			namecom=1;

			arr.Sort (new MemberComparerUp(MemberComparerUp.ComparerType.Name));
			break;
		case 1:
			namecom=0;
			
			arr.Sort (new MemberComparerDown(MemberComparerDown.ComparerType.Name));
			break;
		}

		clearMemberData();
		// ReGrid runs after a short delay instead of at once, by which time the destroyed rows are
		// gone.
		this.Invoke("ReGrid",0.01f);
	}

	void dengji_paixu()
	{
		// Same flip as the name sort: first call highest level first, second call lowest first.
		switch(levelcom)
		{
		case 0:
			levelcom=1;
			
			arr.Sort (new MemberComparerUp(MemberComparerUp.ComparerType.Level));
			break;
		case 1:
			levelcom=0;
			
			arr.Sort (new MemberComparerDown(MemberComparerDown.ComparerType.Level));
			break;
		}
		
		clearMemberData();
		this.Invoke("ReGrid",0.01f);
	}

	void gongxian_paixu()
	{
		// Same flip on contribution values, starting descending.
		switch(gongcom)
		{
		case 0:
			gongcom=1;
			
			arr.Sort (new MemberComparerUp(MemberComparerUp.ComparerType.Gongxian));
			break;
		case 1:
			gongcom=0;
			
			arr.Sort (new MemberComparerDown(MemberComparerDown.ComparerType.Gongxian));
			break;
		}
		
		clearMemberData();
		this.Invoke("ReGrid",0.01f);
	}
	
	void zhiwei_paixu()
	{
		// Title sort has no toggle and is always descending.
		arr.Sort (new MemberComparerDown(MemberComparerDown.ComparerType.Zhiwei));
		clearMemberData();
		this.Invoke("ReGrid",0.01f);
	}

	public void ReGrid()
	{
		// The indicator stays visible while rows are built and is hidden after the grid is
		// repositioned.
		DUQUZHONG.SetActive (true);

		foreach(MemberType o in arr)
		{
			GameObject memberlist = Instantiate(MemberListPref) as GameObject;
			memberlist.transform.parent=MemberList.transform;
			memberlist.transform.localScale=Vector3.one;
			// Keeps the prefab's x and y but forces z to -1.
			memberlist.transform.localPosition=new Vector3(memberlist.transform.localPosition.x,memberlist.transform.localPosition.y,-1);
		
			guildData dd=memberlist.GetComponent<guildData>();
			dd.init(this.gameObject);
			dd.MEMBERNAME.text=o.Name;
			dd.MEMBERLEVEL.text=o.Level.ToString();

			string reb=string.Empty;
			// A nonzero reborn level is appended in NGUI color markup, where [f1cc00] sets the
			// color and [-] restores it; e.g. RebornLevel 3 appends " [f1cc00][3转][-]".
			if(o.RebornLevel!=0)reb=" [f1cc00]["+o.RebornLevel.ToString()+"转][-]";
			dd.MEMBERLEVEL.text+=reb;


			dd.MEMBERGONGXIAN.text=o.Gongxian.ToString();
			// Only titles 1000, 200 and 102 get a label and color; any other value keeps the
			// prefab's text and color.
			switch(o.Zhiwei)
			{
			case 1000:
				dd.MEMBERZHIWEI.text="会长";
					// Each channel is a byte divided by 255, e.g. 0x98/0xff is about 0.596.
					dd.MEMBERZHIWEI.color=new Color((float)(0xfe)/(float)(0xff),(float)(0x98)/(float)(0xff),(float)(0x33)/(float)(0xff),(float)(0xff)/(float)(0xff));
				break;
			case 200:
				dd.MEMBERZHIWEI.text="长老";
				dd.MEMBERZHIWEI.color=new Color((float)(0xfe)/(float)(0xff),(float)(0xfe)/(float)(0xff),(float)(0x33)/(float)(0xff),(float)(0xff)/(float)(0xff));
				break;
			case 102:
				dd.MEMBERZHIWEI.text="会员";
				dd.MEMBERZHIWEI.color=new Color((float)(0xff)/(float)(0xff),(float)(0xff)/(float)(0xff),(float)(0xff)/(float)(0xff),(float)(0xff)/(float)(0xff));
				break;
			}

			dd.ZUIJINDENGLU.text=o.Zuijin;
		}

		// Layout runs once, after every row has been parented, so the grid places the full set.
		MemberList.GetComponent<UIGrid>().repositionNow=true;
		MemberList.GetComponent<UIGrid>().Reposition();

		DUQUZHONG.SetActive (false);
	}

		/// <summary>
		/// Filters the current list by case-sensitive substring on Name, keeping arr's current sort
		/// order; an empty search string matches every member. Rows are created at once and only
		/// the layout is deferred, through the Reposition method.
		/// </summary>
		public void MemberSearch(string temp)
		{
				clearMemberData();
		
				List<MemberType> tempArr = new List<MemberType> ();
				foreach (MemberType o in arr) {
						if (o.Name.Contains (temp)) {
								tempArr.Add (o);
						}
				}
		
				DUQUZHONG.SetActive (true);
		
				for (int i=0; i<tempArr.Count; i++) {
						GameObject memberlist = Object.Instantiate (MemberListPref) as GameObject;
						memberlist.transform.parent = MemberList.transform;
						memberlist.transform.localScale = Vector3.one;
						memberlist.transform.localPosition = new Vector3 (memberlist.transform.localPosition.x, memberlist.transform.localPosition.y, -1);
				
						guildData dd = memberlist.GetComponent<guildData> ();
						dd.init (this.gameObject);
						dd.MEMBERNAME.text = tempArr [i].Name;
						dd.MEMBERLEVEL.text = tempArr [i].Level.ToString ();

				string reb=string.Empty;
				if(tempArr[i].RebornLevel!=0)reb=" [f1cc00]["+tempArr[i].RebornLevel.ToString()+"转][-]";
				dd.MEMBERLEVEL.text+=reb;
				
						dd.MEMBERGONGXIAN.text = tempArr [i].Gongxian.ToString ();
						switch (tempArr [i].Zhiwei) {
						case 1000:
								dd.MEMBERZHIWEI.text = "会长";
								dd.MEMBERZHIWEI.color = new Color ((float)(0xfe) / (float)(0xff), (float)(0x98) / (float)(0xff), (float)(0x33) / (float)(0xff), (float)(0xff) / (float)(0xff));
								break;
						case 200:
								dd.MEMBERZHIWEI.text = "长老";
								dd.MEMBERZHIWEI.color = new Color ((float)(0xfe) / (float)(0xff), (float)(0xfe) / (float)(0xff), (float)(0x33) / (float)(0xff), (float)(0xff) / (float)(0xff));
								break;
						case 102:
								dd.MEMBERZHIWEI.text = "会员";
								dd.MEMBERZHIWEI.color = new Color ((float)(0xff) / (float)(0xff), (float)(0xff) / (float)(0xff), (float)(0xff) / (float)(0xff), (float)(0xff) / (float)(0xff));
								break;
						}
				
						dd.ZUIJINDENGLU.text = tempArr [i].Zuijin;
				}
		
				DUQUZHONG.SetActive (false);
		this.Invoke("Reposition",0.01f);
		}

		void Reposition()
		{
				MemberList.GetComponent<UIGrid> ().repositionNow = true;
				MemberList.GetComponent<UIGrid> ().Reposition ();
		}
		
		void MemberOperate(string name)
		{	chuanweiname.text=name;
				// The non-greedy pattern takes the first 【…区】 tag; Match never returns null, so a
				// failed match shows as an empty Value.
				Regex myreg = new Regex(@"【(.*?)区】");
				Match mt = myreg.Match(name);
				if(mt!=null)
				{
					if(mt.Value!=string.Empty)
					{
					
				if(Global.mInterClient.mMainCharacter.mGuildTitle==1000)
				{
					// The prompt shows the name without its tag, e.g. "【1区】Name" is shown as
					// "Name"; with a title other than 1000 or 200 the label keeps the raw name.
					chuanweiname.text="你确定将 [ff9600]会长[-] 职位传给 [f1ecbd]"+name.Replace(mt.Value,string.Empty)+"[-] 吗?";
				}
						
				if(Global.mInterClient.mMainCharacter.mGuildTitle==200)
				{
					chuanweiname.text="你确定将 [fefe33]长老[-] 职位传给 [f1ecbd]"+name.Replace(mt.Value,string.Empty)+"[-] 吗?";

				}
			}
				}

		// Panel closed: open it for any name except the player's own.
		if(MemberOperationStat==0)
		{
			// Compares the full name, tag included, with the character's name.
			if(name!=Global.mInterClient.mMainCharacter.mName)
			{
			MemberOperationPanel.SetActive(true);
			MemberOperationStat=1;
			MemberName=name;
			}
else
{
Global.Alert ("无法对自己进行操作");
}
		}
		else
		{
			// Panel open: it is closed first and reopened only for a different name, so passing
			// the same member twice closes it.
			OtherClick();

			if(name==Global.mInterClient.mMainCharacter.mName)
			{
			Global.Alert ("无法对自己进行操作");
			}
			else{

		if(MemberName!=name)
		{
		MemberOperationPanel.SetActive(true);
		MemberOperationStat=1;
		MemberName=name;
		}
			}
		}
	}
	
	/// <summary>
	/// Each action handler plays the click sound and closes the panel before acting; OtherClick
	/// leaves MemberName set, so the handlers can still read it.
	/// </summary>
	void siliao()
	{
		PlaySound();
		OtherClick();

		GarteRel.Msgparam talkparam=new GarteRel.Msgparam();
		talkparam.msgType=3076;
		talkparam.param=MemberName;

		// Requests go through SendMessage on the global UI receiver to its uiToui method, carrying
		// a message type and the member name.
		Global.mUIReceive.SendMessage("uiToui",talkparam);
	}
	
	void chakan()
	{
		PlaySound();
		OtherClick();

		GarteRel.Msgparam info=new GarteRel.Msgparam();
		info.msgType=3843;
		info.msgDirection=1;
		info.param=MemberName;
		Global.mUIReceive.SendMessage("uiToui",info);
	}
	
	void jiahaoyou()
	{
		PlaySound();
		OtherClick();

		GarteRel.Msgparam info=new GarteRel.Msgparam();
		info.msgType=514;
		info.param=MemberName;
		Global.mUIReceive.SendMessage("uiToui",info);
	}
	
	void yaoqing()
	{
		PlaySound();
		OtherClick();

		// Inviting needs a nonzero group ID and the player's own name as group leader; otherwise
		// an alert is shown and nothing is sent.
		if(Global.mInterClient.mMainCharacter.mGroupID!=0)
		{
			if(Global.mInterClient.mMainCharacter.mGroupLeader==Global.mInterClient.mMainCharacter.mName)
			{
				GarteRel.Msgparam info=new GarteRel.Msgparam();
				info.msgType=258;
				info.param=MemberName;
				Global.mUIReceive.SendMessage("uiToui",info);

			}
			else
			{
				Global.Alert ("您不是队长,邀请失败");
			}
		}
		else
		{
			Global.Alert("请先创建队伍");
		}
	}
	
	/// <summary>
	/// Only title 1000 may promote: it sends title value 1 for the member, clears the rows and
	/// calls reqlistguild 0.01 s later.
	/// </summary>
	void tisheng()
	{
		PlaySound();
		OtherClick();

		if(Global.mInterClient.mMainCharacter.mGuildTitle==1000)
		{
			Global.mInterClient.ChangeGuildMemberTitle(Global.mInterClient.mMainCharacter.mGuildName,MemberName,1);
			clearMemberData();
			this.Invoke("reqlistguild",0.01f);
		}
		else
		{
			Global.Alert ("权限不够,无法进行此项操作");
		}
	}
	
	/// <summary>
	/// Titles 1000 and 200 may demote, sending title value 0 with the same clear-and-refetch
	/// sequence.
	/// </summary>
	void jiangdi()
	{
		PlaySound();
		OtherClick();

		if(Global.mInterClient.mMainCharacter.mGuildTitle==1000 || Global.mInterClient.mMainCharacter.mGuildTitle==200)
		{
			Global.mInterClient.ChangeGuildMemberTitle(Global.mInterClient.mMainCharacter.mGuildName,MemberName,0);
			clearMemberData();
			this.Invoke("reqlistguild",0.01f);
		}
		else
		{
			Global.Alert ("权限不够,无法进行此项操作");
		}
	}
	
	/// <summary>
	/// Only opens the confirmation panel; the request itself is sent by queding.
	/// </summary>
	void chuanwei()
	{
		PlaySound();
		OtherClick();

		if(Global.mInterClient.mMainCharacter.mGuildTitle==1000 || Global.mInterClient.mMainCharacter.mGuildTitle==200)
		{
			ChuanWeiPanel.SetActive(true);
		}
		else
		{
			Global.Alert ("权限不够,无法进行此项操作");
		}
	}

	/// <summary>
	/// Sends the player's own title, 1000 or 200, as the member's new title. With any other title
	/// nothing is sent and the panel just closes.
	/// </summary>
	void queding()
	{
		PlaySound();

		if(Global.mInterClient.mMainCharacter.mGuildTitle==1000)
		{
			Global.mInterClient.ChangeGuildMemberTitle(Global.mInterClient.mMainCharacter.mGuildName,MemberName,1000);
			clearMemberData();
			this.Invoke("reqlistguild",0.01f);
		}

		if(Global.mInterClient.mMainCharacter.mGuildTitle==200)
		{
			Global.mInterClient.ChangeGuildMemberTitle(Global.mInterClient.mMainCharacter.mGuildName,MemberName,200);
			clearMemberData();
			this.Invoke("reqlistguild",0.01f);
		}

		ChuanWeiPanel.SetActive(false);
	}

	void quxiao()
	{
		PlaySound();

		ChuanWeiPanel.SetActive(false);
	}
	
	/// <summary>
	/// Restricted to title 1000, and sends title value 0, the same value jiangdi sends.
	/// </summary>
	void tichu()
	{
		PlaySound();
		OtherClick();

		if(Global.mInterClient.mMainCharacter.mGuildTitle==1000)
		{
			Global.mInterClient.ChangeGuildMemberTitle(Global.mInterClient.mMainCharacter.mGuildName,MemberName,0);
			clearMemberData();
			this.Invoke("reqlistguild",0.01f);
		}
		else
		{
			Global.Alert ("权限不够,无法进行此项操作");
		}
	}

	/// <summary>
	/// Asks the client for the member list of the player's own guild with argument 101; it does not
	/// rebuild any rows itself.
	/// </summary>
	void reqlistguild()
	{
		Global.mInterClient.ListGuildMember(Global.mInterClient.mMainCharacter.mGuildName,101);
	}

	/// <summary>
	/// Hides the operation panel and resets the open state, leaving MemberName unchanged.
	/// </summary>
	void OtherClick()
	{
		MemberOperationPanel.SetActive(false);
		MemberOperationStat=0;
	}
	
	void PlaySound()
	{
		Global.OpenCloseSound();
	}
}
//成員類別
public class MemberType
{
	/// <summary>
	/// Zuijin holds the last login as a fixed-width yyyy/MM/dd string, so comparing the strings
	/// follows date order.
	/// </summary>
	private string name;
	private int level;
	private int gongxian;
	/// <summary>
	/// Title value as received, e.g. 1000, 200 or 102.
	/// </summary>
	private int zhiwei;
	private string zuijin;
	private int rebornlevel;

	public MemberType(string name,int level,int gongxian,int zhiwei,string zuijin,int rebornlevel)
	{

		this.name = name;
		this.level=level;
		this.gongxian=gongxian;
		this.zhiwei=zhiwei;
		this.zuijin=zuijin;
		this.rebornlevel=rebornlevel;
	}

	public string Name
	{
		get { return name; }
		set { name = value; }
	}
	
	public int Level
	{
		get { return level; }
		set { level = value; }
	}

	public int Gongxian
	{
		get { return gongxian; }
		set { gongxian = value; }
	}

	public int Zhiwei
	{
		get { return zhiwei; }
		set { zhiwei = value; }
	}
	
	
	public string Zuijin
	{
		get { return zuijin; }
		set { zuijin = value; }
	}

	public int RebornLevel
	{
		get { return rebornlevel; }
		set { rebornlevel = value; }
	}

	public override string ToString()
	{
		return "姓名:"+name+", 等级:"+level.ToString()+", 贡献:"+gongxian.ToString()+", 职位:"+zhiwei.ToString()+", 最近登陆:"+zuijin+", 转生等级:"+rebornlevel;
	}
	
}

//類別比較器升序
public class MemberComparerUp : IComparer<MemberType>
	{
		public enum ComparerType{
		Name=0, Level=1, Gongxian=2, Zhiwei=3, Zuijin=4
		}
		
		/// <summary>
		/// Key chosen at construction; Compare orders ascending on it.
		/// </summary>
		ComparerType type;
		
		public MemberComparerUp(ComparerType type)
		{
			this.type=type;
		}

		/// <summary>
		/// Name and Zuijin use culture-aware string CompareTo; the final return is reached only for
		/// an enum value outside the five listed, and falls back to name order.
		/// </summary>
		public int Compare(MemberType x,MemberType y)
		{

			switch(type)
			{
			case ComparerType.Name:
				return x.Name.CompareTo(y.Name);
			case ComparerType.Level:
				return x.Level.CompareTo(y.Level);
			case ComparerType.Gongxian:
				return x.Gongxian.CompareTo(y.Gongxian);
			case ComparerType.Zhiwei:
				return x.Zhiwei.CompareTo(y.Zhiwei);
			case ComparerType.Zuijin:
				return x.Zuijin.CompareTo(y.Zuijin);
			}

			return x.Name.CompareTo(y.Name);
		}
	}
	
//類別比較器降序
public class MemberComparerDown : IComparer<MemberType>
	{
		/// <summary>
		/// A separate enum from MemberComparerUp's, with the same names and values.
		/// </summary>
		public enum ComparerType{
			Name=0, Level=1, Gongxian=2, Zhiwei=3, Zuijin=4
		}
		
		ComparerType type;
		
		public MemberComparerDown(ComparerType type)
		{
			this.type=type;
		}
		
		/// <summary>
		/// Same keys as MemberComparerUp with x and y swapped: for levels 10 and 20, Compare(10,
		/// 20) returns 20.CompareTo(10), which is positive, so 20 sorts first.
		/// </summary>
		public int Compare(MemberType x,MemberType y)
		{
			
			switch(type)
			{
			case ComparerType.Name:
				return y.Name.CompareTo(x.Name);
			case ComparerType.Level:
				return y.Level.CompareTo(x.Level);
			case ComparerType.Gongxian:
				return y.Gongxian.CompareTo(x.Gongxian);
			case ComparerType.Zhiwei:
				return y.Zhiwei.CompareTo(x.Zhiwei);
			case ComparerType.Zuijin:
				return y.Zuijin.CompareTo(x.Zuijin);
			}

			return y.Name.CompareTo(x.Name);
		}
	}
