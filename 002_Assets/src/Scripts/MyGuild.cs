/*
 * Fills a Unity guild panel's labels from a guild entry in the client's guild list, and resets
 * them to placeholders when the character has no guild. It also handles the panel buttons:
 * donating, toggling the donation panel, saving the notice and leaving the guild. mguildsetdata
 * strips a bracketed region tag from the guild and master names, and picks the title text and
 * colour from the character's guild title. It then hides the object passed to init, so init must
 * run first. SaveNote checks the edited notice and restores the stored mNote when the save is
 * rejected.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using InterMsg;

public class MyGuild : MonoBehaviour {

	public UILabel mGuildName;
	public UILabel mGuildLevel;
	public UILabel mGuildCommander;
	public UILabel mGuildNumb;
	public UILabel mMap;
	public UILabel mGuildProsperity;
	public UILabel mGuildJob;
	public UILabel mGuildContribution;
	public UILabel mGuildNoticeInput;

	private int JuanPanelState=0;

	public GameObject JuanPanel;

	/// <summary>
	/// Set by init and hidden once data has been shown; both data methods use it without a null
	/// check, so init must be called before either of them.
	/// </summary>
	GameObject DUQUZHONG;

	/// <summary>
	/// Last notice loaded from the guild, used to restore the input field when a save is rejected.
	/// </summary>
	string mNote=string.Empty;
	// Use this for initialization
	void Start () {
		JuanPanel.SetActive(false);
	}

	public void init(GameObject target)
	{
		DUQUZHONG=target;
	}

	public void mguildsetdata(string guildname)
	{
		if(Global.mInterClient.mGuildList.ContainsKey(guildname))
		{
			InterGuild g=Global.mInterClient.mGuildList[guildname];
			
			mGuildName.text=g.mName;
			mGuildLevel.text=g.mLevel.ToString();

			// Non-greedy pattern for the first 【…区】 tag; its text is removed from the shown name,
			// e.g. "【3区】Name" becomes "Name".
			Regex myreg = new Regex(@"【(.*?)区】");
			
			Match mt = myreg.Match(g.mMasterName);

			if(mt!=null)
			{
			if(mt.Value!=string.Empty)
			{
				mGuildCommander.text=g.mMasterName.Replace(mt.Value,string.Empty);
			}
			}

			mt = myreg.Match(g.mName);
			if(mt!=null)
			{
			if(mt.Value!=string.Empty)
			{
				mGuildName.text=g.mName.Replace(mt.Value,string.Empty);
			}
			}

			mGuildNumb.text = g.mMemberNumber.ToString()+"/"+g.Member_Max.ToString();
			mGuildProsperity.text=g.mDonation.ToString();

			// Titles other than 1000, 200 and 102 leave the job label's previous text and colour
			// unchanged.
			switch(Global.mInterClient.mMainCharacter.mGuildTitle)
			{
			case 1000:
				mGuildJob.text="会长";
				mGuildJob.color=new Color((float)(0xfe)/(float)(0xff),(float)(0x98)/(float)(0xff),(float)(0x33)/(float)(0xff),(float)(0xff)/(float)(0xff));
				break;
			case 200:
				mGuildJob.text="长老";
				mGuildJob.color=new Color((float)(0xfe)/(float)(0xff),(float)(0xfe)/(float)(0xff),(float)(0x33)/(float)(0xff),(float)(0xff)/(float)(0xff));
				break;
			case 102:
				mGuildJob.text="会员";
				mGuildJob.color=new Color((float)(0xff)/(float)(0xff),(float)(0xff)/(float)(0xff),(float)(0xff)/(float)(0xff),(float)(0xff)/(float)(0xff));
				break;
			}

			if(g.IsKingGuild==0)
			{
				mMap.text="当前公会没有占领的驻地,快去驻地争霸占领吧.";
			}
			else
			{
				mMap.text="皇城";
			}
				
			mGuildContribution.text=g.mMydonation.ToString();
			mGuildNoticeInput.text=g.mNotice;
			mNote=g.mNotice;
			DUQUZHONG.SetActive (false);
		}
	}

	public void mguildresetdata(string guildname)
	{
		// Title 101 makes checkInReqGuild true and skips the whole refresh, including the no-guild
		// reset below.
		if(checkInReqGuild())
		{
			return;
		}

		if(Global.mInterClient.mGuildList.ContainsKey(guildname))
		{
			mGuildProsperity.text=Global.mInterClient.mMainCharacter.GuildDonation.ToString();
			mGuildContribution.text=Global.mInterClient.mMainCharacter.MemberDonation.ToString();
		}

		// Runs after the donation update, so a character with an empty guild name ends with every
		// label set to placeholders.
		if(Global.mInterClient.mMainCharacter.mGuildName==string.Empty)
		{
			mGuildName.text="未加入公会";
			mGuildLevel.text="无";
			mGuildCommander.text="无";
			mGuildNumb.text="0/40";
			mGuildProsperity.text="0";
			mGuildJob.text="无";
			mGuildContribution.text="0";
			mGuildNoticeInput.text=string.Empty;
			DUQUZHONG.SetActive (false);
		}
	}

	public bool checkInReqGuild()
	{
		if(Global.mInterClient.mMainCharacter.mGuildTitle==101)
		{
			return true;
		}
		return false;
	}
	void GuildShop()
	{
		PlaySound();
		Global.mInterClient.ReqGuildShop(0);
	}



	
	void Juan()
	{
		PlaySound();
		// JuanPanelState mirrors the panel's active state; it starts at 0 to match Start hiding
		// the panel.
		if(JuanPanelState==0)
		{
			JuanPanel.SetActive(true);
			JuanPanelState=1;
		}
		else
		{
			JuanPanel.SetActive(false);
			JuanPanelState=0;
		}
		
	}

	void GiveGold()
	{
		PlaySound();
		// Donate is passed 2 here, while the two other donation buttons pass 0 and 1.
		Global.mInterClient.Donate(2);
	}

	void GiveVcion1()
	{
		PlaySound();
		Global.mInterClient.Donate(0);
	}

	void GiveVcion2()
	{
		PlaySound();
		Global.mInterClient.Donate(1);
	}


	void SaveNote()
	{
		PlaySound();
		int temp=CharNum(mGuildNoticeInput.text);
		// CharNum scores each non-ASCII character as 2, so 126 allows 63 Chinese characters or 126
		// ASCII ones; 64 Chinese characters score 128 and are rejected.
		if(temp>126)
		{
			Global.Alert("公告内容限63字以内,请重新输入");
			mGuildNoticeInput.text=mNote;
		}
		else
		{
		// Only title 1000 may change the notice; any other title gets an alert and the old notice
		// back.
		if(Global.mInterClient.mMainCharacter.mGuildTitle==1000)
		{
			Global.mInterClient.SetGuildInfo(Global.mInterClient.mMainCharacter.mGuildName.ToString(),string.Empty,mGuildNoticeInput.text);
		}
		else
		{
			Global.Alert("权限不够,无法修改公会公告");
			mGuildNoticeInput.text=mNote;
		}
		}
	}

	void QuiteGuild()
	{
		PlaySound();
	}

	void Sure()
	{
		PlaySound();
		if(Global.mInterClient.mMainCharacter.mGuildName!=string.Empty)
		{
			// Titles 1000 and 200 cannot leave; any other title leaves, then the Guild component
			// two levels up is asked to show its guild list.
			if(Global.mInterClient.mMainCharacter.mGuildTitle==1000)
			{
				Global.Alert("会长无法退出公会");
			}
			else if(Global.mInterClient.mMainCharacter.mGuildTitle==200)
			{
				Global.Alert("长老无法直接退出公会");
			}
			else
			{
				Global.mInterClient.LeaveGuild();
				Guild p=transform.parent.parent.GetComponent<Guild>();
				p.GuildList_Click();
				Global.Alert("您已退出公会");
			}
		}
	}

	void Cancel()
	{
		PlaySound();
	}

	void PlaySound()
	{
		Global.OpenCloseSound();
	}

	

	//计算中文个数
	//计算char的Unicode码前一个字节为0，后为一个字节的值;汉字的unicode码都大于127.
	public int CharNum(string CString)
	{
		int a = 0;
		for (int i = 0; i < CString.Length; i++)
		{
			// Characters with a code below 128 add 1 and all others add 2.
			if (System.Convert.ToInt32(System.Convert.ToChar(CString.Substring(i, 1))) < System.Convert.ToInt32(System.Convert.ToChar(128)))
			{
				a++;
			}
			else
			{
				a = a + 2;
			}
		}
		return a;
	}
}
