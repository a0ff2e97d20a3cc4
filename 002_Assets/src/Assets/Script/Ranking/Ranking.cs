/*
 * Shows a paged ranking list for one of six chart types. A tab click clears the rows and requests
 * page 0 through Global.mInterClient.GetChartInfo. Each reply reaches setData, which defers to
 * setrealData to build one row per dictionary entry. Update asks for the next page when the scroll
 * bar reaches the bottom, but only after a full page of 10 has re-armed HasSentMsg. Clicking a row
 * opens OperatePanel, whose buttons pass that player's name to the UI receiver as "uiToui"
 * messages.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankDate
{
	public int num = 0;
	public int date;
	public string name = string.Empty;
}

public class Ranking : MonoBehaviour
{
	public GameObject rankPref;
	public GameObject rankItem;
	public GameObject DUQUZHONG;
	
	public GameObject OperatePanel;
	public GameObject TargetBG;
	
	public RankingScroll _RankingScroll;
	
	public UISprite QYButtonBG;
	public UISprite ZSButtonBG;
	public UISprite FSButtonBG;
	public UISprite DZButtonBG;
	public UISprite FHButtonBG;
	public UISprite ZLButtonBG;
	public UISprite TSTBG;
	
	/// <summary>
	/// Chart type ids passed to GetChartInfo and compared with each reply's DDType.
	/// </summary>
	public const int QYRANK = 100;
	public const int ZSRANK = 101;
	public const int FSRANK = 102;
	public const int DZRANK = 103;
	public const int FHRANK = 104;
	public const int ZLRANK = 106;
	
	private int page;
	private int type;
	
	private int ShowStat = QYRANK;
	
	/// <summary>
	/// Number of the last full page drawn, or -1 when nothing has been drawn; a reply carrying this
	/// page again is ignored.
	/// </summary>
	private int curpage = -1;
	/// <summary>
	/// 0 while OperatePanel is hidden, 1 while it is open for rankingName.
	/// </summary>
	private int OperateStat = 0;
	private object mDate;
	
	private float LoadingTime = 0;
	/// <summary>
	/// True until the local player's name appears in a drawn row; until then MyPoint shows "?".
	/// </summary>
	private bool HavePos = true;
	/// <summary>
	/// Allows one next-page request at a time; it is set false when a request goes out and true
	/// again only when a reply holds exactly 10 rows.
	/// </summary>
	private bool HasSentMsg = true;
	private string rankingName;
	
	public UILabel MyPoint;
	
	void Start()
	{
		DUQUZHONG.SetActive(false);
		OperatePanel.SetActive(false);
	}
	
	void Update()
	{
		// For example, once page 2 has been drawn, reaching the bottom asks for page 3 of the same
		// type.
		if(_RankingScroll.GetComponent<UIScrollBar>().scrollValue >= 0.99f && HasSentMsg)
		{
			HasSentMsg = false;
			Global.mInterClient.GetChartInfo(type,page+1);
		}
	}
	
	void FixedUpdate()
	{
		LoadingTime += Time.deltaTime;
		if(LoadingTime >= 0.04f)
		{
			LoadingTime = 0;
			DUQUZHONG.transform.Rotate(new Vector3(0, 0, 25));
		}
	}
	
	public void setData(object data)
	{
		mDate = data;
		
		// Rows are built 0.01 seconds later by Invoke with the method name as a string, so
		// renaming setrealData would stop the list from filling.
		Invoke("setrealData", 0.01f);
	}
	
	void setrealData()
	{
		if(mDate != null)
		{
			#region 排行榜数据不为空
			
			// An empty list draws nothing but still hides the spinner.
			List<Dictionary<object, object>> datalist = (List<Dictionary<object, object>>)mDate;
			page = -1;
			type = 0;
			
			if(datalist.Count > 0)
			{
				type = (int)datalist[0]["DDType"];
				
				// A reply for another tab is dropped, and type and page are reset to ShowStat and
				// curpage so the next scroll request still targets the shown chart.
				if(type != ShowStat)
				{
					type = ShowStat;
					page = curpage;
					return;
				}
				
				page = (int)datalist[0]["DDPage"];
				// The same page arriving twice is skipped so its rows are not added again.
				if(page == curpage){
					return;
				}
				
				// Page 0 or an earlier page restarts the list, so the old rows are removed before
				// the new ones are added.
				if(page==0 || page < curpage)
				{
					clearData();
				}
			}
			
			for(int i=0;i<datalist.Count;i++)
			{
				GameObject rankInfo = Instantiate(rankPref) as GameObject;
				rankData rank = rankInfo.GetComponent<rankData>();
				
				// Rank is page*10+i+1, so the fourth entry (i=3) of page 2 is rank 24, named "24_"
				// followed by the player name.
				rankInfo.name = page*10+i+1 + "_" + (string)datalist[i]["DDName"]; 
				rank.init(this.gameObject);
				rank.setTargetBG(TargetBG);
				
				switch(page*10+i+1)
				{
				case 1:
					rank.Num.spriteName = "no1";
					rank.BG1.spriteName = "no1di";
					rank.BG2.spriteName = "no1di";
					break;
				case 2:
					rank.Num.spriteName = "no2";
					rank.BG1.spriteName = "no2di";
					rank.BG2.spriteName = "no2di";
					break;
				case 3:
					rank.Num.spriteName = "no3";
					rank.BG1.spriteName = "no3di";
					rank.BG2.spriteName = "no3di";
					break;
				default:
					break;
				}
				// Ranks 1 to 3 show a medal sprite instead of the number label, and every later
				// rank gets the plain "ptk_zhong" background.
				if(page*10+i+1 < 4)
				{
					rank.label1.gameObject.SetActive(false);
					rank.Num.gameObject.SetActive(true);
					rank.Tip.gameObject.SetActive(true);
				}else{
					rank.BG1.spriteName = "ptk_zhong";
					rank.BG2.spriteName = "ptk_zhong";
					rank.label1.gameObject.SetActive(true);
					rank.Num.gameObject.SetActive(false);
					rank.Tip.gameObject.SetActive(false);
				}
				
				rank.label1.text = (page*10+i+1).ToString();
				rank.label2.text = (string)datalist[i]["DDName"];
				
				// MyPoint is reset to a small "?" for each row until the main character's name
				// matches. It then shows that rank in the larger font, and HavePos stops further
				// changes until clearData.
				if(HavePos){
				MyPoint.font = Global.mFont14;
				MyPoint.gameObject.transform.localScale = new Vector3(28f,28f,1f);
				MyPoint.color = new Color(181f/255f,154f/255f,82f/255f);
				MyPoint.text = "?";
				if((string)datalist[i]["DDName"] == Global.mInterClient.mMainCharacter.mName)
				{
					MyPoint.font = Global.RankFont;
					MyPoint.gameObject.transform.localScale = new Vector3(40f,40f,1f);
					MyPoint.color = new Color(255f/255f,255f/255f,255f/255f);
					MyPoint.text = (page*10+i+1).ToString();
					HavePos = false;
				}}
				int temp = (int)datalist[i]["DDJob"];
				// Job codes 100, 101 and 102 set the class text and colour; any other code leaves
				// label3 as the prefab set it.
				switch(temp)
				{
				case 100:
					rank.label3.color = new Color(255f/255f,0f/255f,0f/255f);
					rank.label3.text = "战士";
					break;
				case 101:
					rank.label3.color = new Color(99f/255f,202f/255f,246f/255f);
					rank.label3.text = "法师";
					break;
				case 102:
					rank.label3.color = new Color(247f/255f,190f/255f,0f/255f);
					rank.label3.text = "道士";
					break;
				}
				
				string colorString =  string.Empty ;
				// A rebirth level other than 0 appends a suffix in colour markup, except on the
				// FHRANK and ZLRANK tabs.
				if(ShowStat != FHRANK && ShowStat != ZLRANK && (int)datalist[i]["DDRebornLevel"] != 0)
				{
					colorString = " [f1cc00][" + (int)datalist[i]["DDRebornLevel"] + "转]" + "[-]";
				}
				
				rank.label4.text = ((int)datalist[i]["DDParam"]).ToString() + colorString;

				rankInfo.transform.parent = rankItem.transform;
				rankInfo.transform.localScale = Vector3.one;
				
				// Rows are stacked 60 units apart starting at y = 218, so rank 24 sits at 218 -
				// 23*60 = -1162.
				rankInfo.transform.localPosition = new Vector3(0f,218-(page*10+i)*60f,-1f);
			}
			
			// After a reply with fewer than 10 rows, HasSentMsg stays false, so scrolling requests
			// nothing more until a later reply holds 10 rows.
			if(datalist.Count == 10){
				curpage = page;
				HasSentMsg = true;
			}
			#endregion
		}
		// Reached after drawing or an empty reply, but not after the early returns above.
		if(DUQUZHONG.activeSelf)
		{
			DUQUZHONG.SetActive(false);
		}
	}
	
	/// <summary>
	/// Removes every drawn row and resets paging and the own-rank search, so the next reply starts
	/// from an empty list.
	/// </summary>
	public void clearData()
	{
		foreach(Transform child in rankItem.transform)
		{
			Destroy(child.gameObject);
		}
		
		mDate = null;
		curpage = -1;
		HavePos = true;
	}
	
	/// <summary>
	/// ShowStat is set before ChangeTopBg because that method reads it; the rows are then cleared,
	/// the spinner is shown and page 0 is requested.
	/// </summary>
	void QY_Click()
	{
		if(ShowStat == QYRANK)
		{
			return;
		}
		ShowStat = QYRANK;
		ChangeTopBg();
		OtherClick();
		clearData();
		DUQUZHONG.SetActive(true);
		Global.mInterClient.GetChartInfo(QYRANK,0);
	}
	void ZS_Click()
	{
		if(ShowStat == ZSRANK)
		{
			return;
		}
		ShowStat = ZSRANK;
		ChangeTopBg();
		OtherClick();
		clearData();
		DUQUZHONG.SetActive(true);
		Global.mInterClient.GetChartInfo(ZSRANK,0);
	}
	void FS_Click()
	{
		if(ShowStat == FSRANK)
		{
			return;
		}
		ShowStat = FSRANK;
		ChangeTopBg();
		OtherClick();
		clearData();
		DUQUZHONG.SetActive(true);
		Global.mInterClient.GetChartInfo(FSRANK,0);
	}
	void DZ_Click()
	{
		if(ShowStat == DZRANK)
		{
			return;
		}
		ShowStat = DZRANK;
		ChangeTopBg();
		OtherClick();
		clearData();
		DUQUZHONG.SetActive(true);
		Global.mInterClient.GetChartInfo(DZRANK,0);
	}
	void FH_Click()
	{
		if(ShowStat == FHRANK)
		{
			return;
		}
		ShowStat = FHRANK;
		ChangeTopBg();
		OtherClick();
		clearData();
		DUQUZHONG.SetActive(true);
		Global.mInterClient.GetChartInfo(FHRANK,0);
	}
	void ZL_Click()
	{
		if(ShowStat == ZLRANK)
		{
			return;
		}
		ShowStat = ZLRANK;
		ChangeTopBg();
		OtherClick();
		clearData();
		DUQUZHONG.SetActive(true);
		Global.mInterClient.GetChartInfo(ZLRANK,0);
	}
	
	/// <summary>
	/// With the panel closed, clicking another player opens OperatePanel at that row, shifted by
	/// half of TargetBG's scale right and down. With it open, the click closes it first; clicking
	/// the same player leaves it closed, while a different player reopens it. The local player's
	/// own row only raises an alert.
	/// </summary>
	void RankingName_Click(Getnameandpos dorank)
	{
		if(OperateStat == 0)
		{
			if(dorank.name != Global.mInterClient.mMainCharacter.mName)
			{
				OperateStat = 1;
			OperatePanel.transform.position = new Vector3(dorank.xpos,dorank.ypos,0f);
			OperatePanel.transform.localPosition = new Vector3(OperatePanel.transform.localPosition.x + TargetBG.transform.localScale.x/2,OperatePanel.transform.localPosition.y - TargetBG.transform.localScale.y/2, -10);
			OperatePanel.SetActive(true);
			rankingName = dorank.name;
			}else{
			Global.Alert("无法对自己进行操作");
			}
		}else{
			OtherClick();
			if(dorank.name == Global.mInterClient.mMainCharacter.mName){
				Global.Alert("无法对自己进行操作");
			}else{
			if(rankingName != dorank.name){
			OperatePanel.transform.position = new Vector3(dorank.xpos,dorank.ypos,0f);
			OperatePanel.transform.localPosition = new Vector3(OperatePanel.transform.localPosition.x + TargetBG.transform.localScale.x/2,OperatePanel.transform.localPosition.y - TargetBG.transform.localScale.y/2, -10);
			OperatePanel.SetActive(true);
			OperateStat = 1;
			rankingName = dorank.name;
			}
		}
		}
	}
	
	/// <summary>
	/// CheckEquip and AddFriend work the same way, each with its own message type.
	/// </summary>
	void PrivateChat()
	{
		OtherClick();
		GarteRel.Msgparam massge;
		massge = new GarteRel.Msgparam();
		massge.msgType = 3076;//选中密聊
		massge.param = rankingName;
		Global.mUIReceive.SendMessage("uiToui", massge);
	}
	
	void CheckEquip()
	{
		OtherClick();
		GarteRel.Msgparam massge;
		massge = new GarteRel.Msgparam();
		massge.msgType = 3843;
		massge.msgDirection = 1;
		massge.param = rankingName;
		Global.mUIReceive.SendMessage("uiToui", massge);
	}
	
	void AddFriend()
	{
		OtherClick();
		GarteRel.Msgparam massge;
		massge = new GarteRel.Msgparam();
		massge.msgType = 514;
		massge.param = rankingName;
		Global.mUIReceive.SendMessage("uiToui", massge);
	}
	
	void PlaySound()
	{
		Global.OpenCloseSound();
	}
	
	void CloseRank()
	{
		GarteRel.Msgparam massge;
		massge = new GarteRel.Msgparam();
		massge.msgType = 0x0801;
		Global.mUIReceive.SendMessage("uiToui", massge);
	}
	
	/// <summary>
	/// Hides the operate panel and notifies the UI receiver, passing this object as the parameter.
	/// </summary>
	void OtherClick()
	{
		OperatePanel.SetActive(false);
		OperateStat = 0;
		
		GarteRel.Msgparam massge;
		massge = new GarteRel.Msgparam();
		massge.msgType = 12288;
		massge.param = this.gameObject;
		Global.mUIReceive.SendMessage("uiToui", massge);
	}
	
	/// <summary>
	/// Marks the ShowStat button with "anniu1_a" and the others with "anniu1_b", then sets the
	/// header sprite and its width for that chart.
	/// </summary>
	void ChangeTopBg()
	{
		_RankingScroll.ReSetBarValue();
		switch(ShowStat){
		case QYRANK:
			QYButtonBG.spriteName = "anniu1_a";
			ZSButtonBG.spriteName = "anniu1_b";
			FSButtonBG.spriteName = "anniu1_b";
			DZButtonBG.spriteName = "anniu1_b";
			FHButtonBG.spriteName = "anniu1_b";
			ZLButtonBG.spriteName = "anniu1_b";
			TSTBG.spriteName = "dengji";
			TSTBG.gameObject.transform.localScale = new Vector3(70f,40f,1f);
			break;
		case ZSRANK:
			QYButtonBG.spriteName = "anniu1_b";
			ZSButtonBG.spriteName = "anniu1_a";
			FSButtonBG.spriteName = "anniu1_b";
			DZButtonBG.spriteName = "anniu1_b";
			FHButtonBG.spriteName = "anniu1_b";
			ZLButtonBG.spriteName = "anniu1_b";
			TSTBG.spriteName = "dengji";
			TSTBG.gameObject.transform.localScale = new Vector3(70f,40f,1f);
			break;
		case FSRANK:
			QYButtonBG.spriteName = "anniu1_b";
			ZSButtonBG.spriteName = "anniu1_b";
			FSButtonBG.spriteName = "anniu1_a";
			DZButtonBG.spriteName = "anniu1_b";
			FHButtonBG.spriteName = "anniu1_b";
			ZLButtonBG.spriteName = "anniu1_b";
			TSTBG.spriteName = "dengji";
			TSTBG.gameObject.transform.localScale = new Vector3(70f,40f,1f);
			break;
		case DZRANK:
			QYButtonBG.spriteName = "anniu1_b";
			ZSButtonBG.spriteName = "anniu1_b";
			FSButtonBG.spriteName = "anniu1_b";
			DZButtonBG.spriteName = "anniu1_a";
			FHButtonBG.spriteName = "anniu1_b";
			ZLButtonBG.spriteName = "anniu1_b";
			TSTBG.spriteName = "dengji";
			TSTBG.gameObject.transform.localScale = new Vector3(70f,40f,1f);
			break;
		case FHRANK:
			QYButtonBG.spriteName = "anniu1_b";
			ZSButtonBG.spriteName = "anniu1_b";
			FSButtonBG.spriteName = "anniu1_b";
			DZButtonBG.spriteName = "anniu1_b";
			FHButtonBG.spriteName = "anniu1_a";
			ZLButtonBG.spriteName = "anniu1_b";
			TSTBG.spriteName = "jinbi";
			TSTBG.gameObject.transform.localScale = new Vector3(65f,40f,1f);
			break;
		case ZLRANK:
			QYButtonBG.spriteName = "anniu1_b";
			ZSButtonBG.spriteName = "anniu1_b";
			FSButtonBG.spriteName = "anniu1_b";
			DZButtonBG.spriteName = "anniu1_b";
			FHButtonBG.spriteName = "anniu1_b";
			ZLButtonBG.spriteName = "anniu1_a";
			TSTBG.spriteName = "zhandouli";
			TSTBG.gameObject.transform.localScale = new Vector3(98f,40f,1f);
			break;
		}
	}
}
