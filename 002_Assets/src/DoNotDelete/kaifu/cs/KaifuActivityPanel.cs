/*
 * Drives a tabbed NGUI panel whose tab state lives in mState, 0 to 7. Each Click_ handler clears
 * the shared content area, highlights its button, shows the JiaZai object, stops the countdown,
 * blocks further clicks through mCanclick and sends one IconTalk request. The public Set methods
 * then take delimited reply strings, build rows or reward icons from prefabs, restart the
 * countdown in mSecondTime, switch the visible sub-view with ShowUI, and re-enable clicks. Update
 * ticks the countdown once per second and UpdateTime writes it to the label set that belongs to
 * the current mState.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using InterMsg;
using GarteRel;
using Object = UnityEngine.Object;

public class KaifuActivityPanel : MonoBehaviour
{
	/// <summary>
	/// Current tab index; -1 until the first click, so Start's call to Click_PowerRank is not
	/// rejected as a repeat of the current tab.
	/// </summary>
	public int mState = -1;
	
	public List<UISprite> mButtonBgList;
	public List<GameObject> mShowUIList;
	public Transform mSelect;
	
	//通用
	public Transform mContentTran;
	public Transform mTitleRewardTran;
	public GameObject mTitle;
	public GameObject mQuanfuyouli;
	
	public List<UISprite> mRankTitleSpList;
	public List<UILabel> mLevelRankTimeLabList;
	public List<UILabel> mLevelRankTitleLabList;
	
	public RankRewardItem mRankRewardItem;
	public RewardItem mRewardItemPref;
	
	/// <summary>
	/// Seconds remaining on the countdown; filled from reply strings and decremented by Update.
	/// </summary>
	private int mSecondTime;
	/// <summary>
	/// Time accumulated toward the next one-second tick.
	/// </summary>
	private float mOneSecond;
	/// <summary>
	/// Enables the countdown in Update; cleared by every tab click and set again when a reply
	/// supplies a time.
	/// </summary>
	private bool mStartTime;
	/// <summary>
	/// Token from the reply that Lingqu sends back as the third IconTalk argument.
	/// </summary>
	public string mLingquMsg = string.Empty;
	
	public UIMsgReceive _uiMsgRec;
	
	/// <summary>
	/// Reward text with "_[" and "]" already turned into "##" markers; kept so UpdateReward can
	/// re-parse it when item descriptions arrive later.
	/// </summary>
	private string mRewardStr = string.Empty;
	
	//公会排行
	public List<UILabel> mGuildRankTimeLabList;
	public List<UISprite> mGuildSpList;
	public GuildRewardItem mGuildRewardPref;
	public UIDraggablePanel mContentDragPanel;
	public UIPanel mContentPanel;
	
	//开服冲级
	public List<UILabel> mUpLevelTimeLabList;
	public List<UILabel> mUpLevelTipsLabList;
	public List<UISprite> mUpSpList; 
	public GameObject mJiGo;
	public UISprite mMyUpSp; 
	public List<UILabel> mMyUpLevelLabList;
	public UISprite mUpRewardTitleSp;
	
	void Start()
	{
		// Must run before Click_PowerRank, which uses _uiMsgRec.JiaZai.
		_uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
		mCanclick = true;
		mState = -1;
		Click_PowerRank();		
	}
	
	void Update()
	{
		if(mStartTime)
		{
			if(mOneSecond < 1.0f)
			{
				// Dividing by timeScale keeps the tick close to real seconds when the game is
				// slowed or sped up.
				mOneSecond += Time.deltaTime/Time.timeScale;
			}
			else
			{
				// Compares against the float accumulator (just over 1.0), so a count of 1 goes
				// straight to 0 and 5 becomes 4. The timer keeps running at 0 and keeps refreshing
				// the labels.
				if(mSecondTime > mOneSecond)
				{
					mSecondTime--;
				}
				else
				{
					mSecondTime = 0;
				}
				mOneSecond = 0.0f;
				UpdateTime();
			}
		}
	}
	
	private void CleanContent()
	{
		// Destroy is deferred to the end of the frame, so iterating the children while destroying
		// them does not disturb the loop.
		foreach (Transform item in mContentTran)
		{
            Destroy(item.gameObject);
        }
		foreach (Transform item in mTitleRewardTran)
		{
            Destroy(item.gameObject);
        }
		Resources.UnloadUnusedAssets();
		
		// Removing any SpringPanel stops a scroll animation still in progress. Restriction is
		// turned off around the removal and back on afterwards.
		mContentDragPanel.restrictWithinPanel = false;
		SpringPanel sp = mContentTran.GetComponent<SpringPanel>();
		if(sp != null)
		{
			Destroy(sp);
		}
		mContentDragPanel.restrictWithinPanel = true;
		// The position and clip range are reset together so a new list starts at the same scroll
		// origin whichever tab filled the area before.
		mContentTran.transform.localPosition = new Vector3(-246, -54, 0);
		mContentPanel.clipRange = new Vector4(373, -101, 800, 319);
	}
	
	
	//开服冲级
	private void Click_UpLevel()
	{
		// Ignores a click on the tab already shown, and any click while an earlier request is
		// still waiting for its reply; the Set methods set mCanclick back to true.
		if(mState == 0 || !mCanclick)
		{
			return;
		}		
		mCanclick = false;
		CleanContent();		
		
		mTitle.SetActive(false);	
		mQuanfuyouli.SetActive(false);
		mState = 0;
		
		_uiMsgRec.JiaZai.SetActive(true);
		// Stops the old countdown until the reply supplies a new time, so the labels of a
		// different tab are not updated meanwhile.
		mStartTime = false;
		ChangeButtonState(0);
		// The tab handlers differ only in the state number and this request: states 0, 1, 4, 5 and
		// 7 use "levelgift", 2 and 3 use "levelchart", and 6 uses "guildchart".
		Global.mInterClient.IconTalk("levelgift", string.Empty, "Open");
	}
	
	private void Click_UpPower()
	{
		if(mState == 1 || !mCanclick)
		{
			return;
		}		
		mCanclick = false;
		CleanContent();		
		
		mTitle.SetActive(false);	
		mQuanfuyouli.SetActive(false);
		mState = 1;
		
		_uiMsgRec.JiaZai.SetActive(true);
		mStartTime = false;
		ChangeButtonState(1);
		Global.mInterClient.IconTalk("levelgift", string.Empty, "OpenCE");
	}
	
	private void Click_PowerRank()
	{
		if(mState == 2 || !mCanclick)
		{
			return;
		}		
		mCanclick = false;
		CleanContent();		
		
		mTitle.SetActive(false);		
		mQuanfuyouli.SetActive(false);
		mState = 2;
		
		_uiMsgRec.JiaZai.SetActive(true);
		mStartTime = false;
		ChangeButtonState(2);
		Global.mInterClient.IconTalk("levelchart", string.Empty, "OpenCE");
	}
	
	private void Click_LevelRank()
	{
		if(mState == 3 || !mCanclick)
		{
			return;
		}		
		mCanclick = false;
		CleanContent();		
		mTitle.SetActive(false);	
		mQuanfuyouli.SetActive(false);
		mState = 3;		
		_uiMsgRec.JiaZai.SetActive(true);
		mStartTime = false;
		ChangeButtonState(3);
		Global.mInterClient.IconTalk("levelchart", string.Empty, "Open");
	}
	
	private void Click_WingRank()
	{
		if(mState == 4 || !mCanclick)
		{
			return;
		}		
		mCanclick = false;
		CleanContent();		
		mTitle.SetActive(false);		
		mQuanfuyouli.SetActive(false);
		mState = 4;	
		_uiMsgRec.JiaZai.SetActive(true);
		mStartTime = false;
		ChangeButtonState(4);
		Global.mInterClient.IconTalk("levelgift", string.Empty, "OpenWings");
	}
	
	private void Click_SpriteRank()
	{
		if(mState == 5 || !mCanclick)
		{
			return;
		}		
		mCanclick = false;
		CleanContent();		
		mTitle.SetActive(false);		
		mQuanfuyouli.SetActive(false);
		mState = 5;	
		_uiMsgRec.JiaZai.SetActive(true);
		mStartTime = false;
		ChangeButtonState(5);
		Global.mInterClient.IconTalk("levelgift", string.Empty, "OpenYs");
	}
	
	private void Click_GuildRank()
	{
		if(mState == 6 || !mCanclick)
		{
			return;
		}		
		mCanclick = false;
		CleanContent();		
		mTitle.SetActive(false);		
		mQuanfuyouli.SetActive(false);
		mState = 6;	
		_uiMsgRec.JiaZai.SetActive(true);
		mStartTime = false;
		ChangeButtonState(6);
		Global.mInterClient.IconTalk("guildchart", string.Empty, "Open");
	}
	
	private void Click_AllReward()
	{
		// Unlike the other tabs, this one does not check mCanclick and does not show JiaZai;
		// ChangeButtonState(7) re-enables clicks and shows mQuanfuyouli at once.
		if(mState == 7)
		{
			return;
		}
		mCanclick = false;
		CleanContent();		
		mTitle.SetActive(false);		
		mState = 7;	
		mStartTime = false;
		ChangeButtonState(7);
		Global.mInterClient.IconTalk("levelgift", string.Empty, "OpenHours");
	}
	
	/// <summary>
	/// Besides the highlight, index 7 also toggles the title objects and mCanclick. An index
	/// outside the button list leaves every button in the "kaianniu_b" state.
	/// </summary>
	private void ChangeButtonState(int index)
	{
		if(index == 7)
		{
			mTitle.SetActive(false);
			mQuanfuyouli.SetActive(true);
			mCanclick = true;
		}
		for(int i=0; i<mButtonBgList.Count; i++)
		{
			if(i == index)
			{
				// The selection marker keeps x at -28 and z unchanged and takes the y of the
				// chosen button's parent.
				mSelect.localPosition = new Vector3(-28, mButtonBgList[i].transform.parent.localPosition.y, mSelect.localPosition.z);
				mButtonBgList[i].spriteName = "kaianniu_a";
			}
			else
			{
				mButtonBgList[i].spriteName = "kaianniu_b";
			}
		}
	}
	
	/// <summary>
	/// Exactly one sub-view stays active: the level-up data uses 0, the rank list 1 and the guild
	/// list 2.
	/// </summary>
	private void ShowUI(int index)
	{		
		for(int i=0; i<mShowUIList.Count; i++)
		{
			if(i == index)
			{
				mShowUIList[i].SetActive(true);
			}
			else
			{
				mShowUIList[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Expects msg as "head:tail". The head holds the countdown, rank fields and bracketed rewards
	/// "_[a_b_c]"; the tail holds a claim token and a status letter before any '?'. With state 0
	/// one column layout is used, any other value the alternate one.
	/// </summary>
	public void SetLevelRankTitle(string msg, int state)
	{
		mQuanfuyouli.SetActive(false);
		if(state == 0)
		{
			mRankTitleSpList[0].spriteName = "kaifuqitiandj";
			mRankTitleSpList[1].spriteName = "wodedengjipm";
			mRankNameTitle.transform.localPosition = new Vector3(215, mRankNameTitle.transform.localPosition.y, mRankNameTitle.transform.localPosition.z);
			mRankNameTitle.spriteName = "huojiangzhi";
			mRankNameTitle.MakePixelPerfect();
			
			// The reward header takes its y and z from mRankNameTitle, so the two headers stay on
			// one line.
			mRankRewardTitle.transform.localPosition = new Vector3(555, mRankNameTitle.transform.localPosition.y, mRankNameTitle.transform.localPosition.z);
			mRankRewardTitle.spriteName = "jiangli";
			mRankRewardTitle.MakePixelPerfect();
		}
		else
		{
			mRankTitleSpList[0].spriteName = "zhanlipaihang";
			mRankTitleSpList[1].spriteName = "wodezhanlipm";
			mRankNameTitle.transform.localPosition = new Vector3(284, mRankNameTitle.transform.localPosition.y, mRankNameTitle.transform.localPosition.z);
			mRankNameTitle.spriteName = "jiangli";
			mRankNameTitle.MakePixelPerfect();
			
			mRankRewardTitle.transform.localPosition = new Vector3(608, mRankNameTitle.transform.localPosition.y, mRankNameTitle.transform.localPosition.z);
			mRankRewardTitle.spriteName = "zongjiazhi";
			mRankRewardTitle.MakePixelPerfect();
		}
		
		bool showIcon = false;
		string[] strArr = msg.Split(':');
		if(strArr.Length > 1)
		{
			// Turning the brackets into "##" pairs lets one non-greedy regex capture each reward
			// as "##a_b_c##".
			string value = strArr[0].Replace("_[", "##");
			value = value.Replace("]", "##");
			mRewardStr = value;
			Regex regex = new Regex("##(.*?)##");
			MatchCollection mc = regex.Matches(value);
			if(mc.Count > 0)
			{
				for(int i=0; i<mc.Count; i++)
				{
					// At most 16 reward icons are built (indices 0 to 15).
					if(i > 15)
					{
						break;
					}	
					string str = mc[i].Value.Replace("##", string.Empty);
					string[] arr = str.Split('_');
					if(arr.Length > 2)
					{
						RewardItem item = Instantiate(mRewardItemPref) as RewardItem;
						item.transform.parent = mTitleRewardTran;
						
						UIButtonMessage msgMessage = item.GetComponent<UIButtonMessage>();
						if(msgMessage != null)
						{
							msgMessage.target = this.gameObject;
						}
						
						// The layout depends on the total match count: up to 4 rewards sit 110 px
						// apart at full scale; 5 to 8 sit 55 px apart at half scale; more fill
						// rows of 8. For example, index 10 gives th=1 and tl=2, so the icon lands
						// at (110, -55).
						if(mc.Count <= 4)
						{
							item.transform.localPosition = new Vector3(110 * i, 0, -2);
							item.transform.localScale = Vector3.one;
						}
						else if(mc.Count <= 8)
						{
							item.transform.localPosition = new Vector3(55 * i, -25, -2);
							item.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
						}
						else
						{
							int th = i/8;
							int tl = i%8;
							item.transform.localPosition = new Vector3(55 * tl, -55 * th, -2);
							item.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
						}
						int itemID = 0;
						// Field 1 is the item id. Fields 0 and 2 are passed on to SetData, and
						// field 0 is also sent with the description request.
						int.TryParse(arr[1], out itemID);
						if(Global.mInterClient.mItemDesp2.ContainsKey(itemID))
						{
							int iconID = Global.mInterClient.mItemDesp2[itemID].mIconID;//获取物品头像ID					
							string iconPath = "data/i/" + ToolsID2String.tran(iconID) + ".jpg";//组物品头像文件路径
							item.SetData(iconPath, string.Empty, arr[0], arr[2], 0);
						}
						else
						{
							// The item's description is not cached yet, so it is requested. A
							// single UpdateReward retry is scheduled per call, and CancelInvoke
							// replaces any retry still pending.
							Global.mInterClient.GetItemDesp(itemID, arr[0]);
							if(!showIcon)
							{
								CancelInvoke("UpdateReward");
								Invoke("UpdateReward", 0.5f);
								showIcon = true;
							}
						}
						value = value.Replace(mc[i].Value, string.Empty);
					}
				}
			}
			
			// The unmodified head is split, so the underscores inside reward brackets also produce
			// fields. Field 0 is the countdown seconds; with more than 4 fields, field 1 is the
			// player's rank and fields 2 and 3 are a range.
			string[] arrss = strArr[0].Split('_');
			if(arrss.Length > 4)
			{
				int.TryParse(arrss[0], out mSecondTime);
				UpdateTime();
				mStartTime = true; 
				
				int num = 0;
				int.TryParse(arrss[1], out num);
				// A rank of 0, or text that fails to parse, shows "500+" in both labels. For
				// example, "3600_12_11_20_x" gives labels "12" and "11-20", while equal range ends
				// show a single number.
				if(num == 0)
				{
					mLevelRankTitleLabList[0].text = "500+";
					mLevelRankTitleLabList[1].text = "500+";
				}
				else
				{
					mLevelRankTitleLabList[0].text = arrss[1];
					if(arrss[2] == arrss[3])
					{
						mLevelRankTitleLabList[1].text = arrss[2];
					}
					else
					{
						mLevelRankTitleLabList[1].text = arrss[2] + "-" + arrss[3];
					}
				}
				
			}
			else if(arrss.Length > 0)
			{
				int.TryParse(arrss[0], out mSecondTime);
				UpdateTime();
				mStartTime = true; 
				
				mLevelRankTitleLabList[0].text = "?";
				mLevelRankTitleLabList[1].text = "?";
				
				// Without rank fields the claim button shows "lingqu_b". Stopping iTween first
				// ends any scale tween left by LingquSuccess, so it cannot overwrite the
				// pixel-perfect size.
				mRankTitleSpList[2].spriteName = "lingqu_b";
				iTween.Stop(mRankTitleSpList[2].gameObject);
				mRankTitleSpList[2].MakePixelPerfect();
			}
			string[] arrsss = strArr[1].Split('?');
			if(arrsss.Length > 0)
			{
				string[] arrOne = arrsss[0].Split('_');
				if(arrOne.Length > 1)
				{
					// This token is replayed by Lingqu. Status "E" shows "lingqu_a", the only
					// sprite for which Lingqu sends a request; "O" shows "yilingqu"; any other
					// letter keeps the current sprite.
					mLingquMsg = arrOne[0];
					if(arrOne[1] == "E")
					{
						mRankTitleSpList[2].spriteName = "lingqu_a";
					}
					else if(arrOne[1] == "O")
					{
						mRankTitleSpList[2].spriteName = "yilingqu";
					}
					iTween.Stop(mRankTitleSpList[2].gameObject);
					mRankTitleSpList[2].MakePixelPerfect();
				}
			}
		}
		else
		{
			// Single-segment replies carry no rewards or claim state; they are parsed only for the
			// countdown and rank labels.
			string[] arrss = strArr[0].Split('_');
			if(arrss.Length > 4)
			{
				int.TryParse(arrss[0], out mSecondTime);
				UpdateTime();
				mStartTime = true; 
				
				int num = 0;
				int.TryParse(arrss[1], out num);
				if(num == 0)
				{
					mLevelRankTitleLabList[0].text = "500+";
					mLevelRankTitleLabList[1].text = "500+";
				}
				else
				{
					mLevelRankTitleLabList[0].text = arrss[1];
					if(arrss[2] == arrss[3])
					{
						mLevelRankTitleLabList[1].text = arrss[2];
					}
					else
					{
						mLevelRankTitleLabList[1].text = arrss[2] + "-" + arrss[3];
					}
				}				
			}
			else if(arrss.Length > 0)
			{
				int.TryParse(arrss[0], out mSecondTime);
				UpdateTime();
				mStartTime = true; 
				mLevelRankTitleLabList[0].text = "?";
				mLevelRankTitleLabList[1].text = "?";
				
				mRankTitleSpList[2].spriteName = "lingqu_b";
				iTween.Stop(mRankTitleSpList[2].gameObject);
				mRankTitleSpList[2].MakePixelPerfect();
			}
		}		
		mTitle.SetActive(true);
	}
	
	/// <summary>
	/// Retry loop for reward icons whose descriptions were missing. mIndex counts consecutive
	/// attempts, and finding any description resets it to 0. While mIndex is below 5, each icon
	/// still lacking data re-requests its description and schedules another call.
	/// </summary>
	private void UpdateReward()
	{
		mIndex ++;
		if(!string.IsNullOrEmpty(mRewardStr))
		{
			Regex regexTwo = new Regex("##(.*?)##");
			MatchCollection mcTwo = regexTwo.Matches(mRewardStr); 
			if(mcTwo.Count > 0)
			{
				int intIndex = 0;
				// Children are paired with matches by position, so the nth child under
				// mTitleRewardTran is filled from the nth "##...##" token.
				foreach (Transform item in mTitleRewardTran)
				{
					RewardItem itemScript = item.GetComponent<RewardItem>();
					if(itemScript != null)
					{
						string str = mcTwo[intIndex].Value.Replace("##", string.Empty);
						string[] arr = str.Split('_');
						if(arr.Length > 2)
						{
							int itemID = 0;
							int.TryParse(arr[1], out itemID);
							if(Global.mInterClient.mItemDesp2.ContainsKey(itemID))
							{
								int iconID = Global.mInterClient.mItemDesp2[itemID].mIconID;//获取物品头像ID					
								string iconPath = "data/i/" + ToolsID2String.tran(iconID) + ".jpg";//组物品头像文件路径
								itemScript.SetData(iconPath, string.Empty, arr[0], arr[2], 0);
								mIndex = 0;
							}
							else if(mIndex < 5)
							{
								Global.mInterClient.GetItemDesp(itemID, arr[0]);
								Invoke("UpdateReward", 0.5f);
							}
						}
					}
					intIndex++;
				}
			}
		}
	}
	
	public void ShowItemTips(GameObject sender)
	{
		if(sender != null)
		{
			RewardItem item = sender.GetComponent<RewardItem>();
			// Reached through the UIButtonMessage targets set in SetLevelRankTitle; the tip is
			// looked up by the clicked icon's mName.
			_uiMsgRec._xmlDataParse.ShowItemTips(item.mName);
		}
	}
	
	/// <summary>
	/// Splits the remaining seconds into days, hours, minutes and seconds; negatives count as 0.
	/// For example, 90061 gives 1 day, 1 hour, 1 minute and 1 second.
	/// </summary>
	private void UpdateTime()
	{
		int tempTime = mSecondTime;
		if(tempTime < 0)
		{
			tempTime = 0;
		}
		
		int _day = (tempTime/(3600*24));
		tempTime = tempTime - _day * (3600*24);
		int _hour = (tempTime/(3600));
		tempTime = tempTime - _hour * (3600);
		int _minute = (tempTime/(60));
		tempTime = tempTime - _minute * (60);
		int _second = tempTime;
		
		// States 0, 1, 4 and 5 share one label set, 2 and 3 another, and 6 a third; state 7 and
		// any other value update nothing.
		switch(mState)
		{
		case 0:
		case 1:
		case 4:
		case 5:
			mUpLevelTimeLabList[0].text = _day.ToString();
			mUpLevelTimeLabList[1].text = _hour.ToString();
			mUpLevelTimeLabList[2].text = _minute.ToString();
			mUpLevelTimeLabList[3].text = _second.ToString();
			break;
		case 2:	
		case 3:	
			mLevelRankTimeLabList[0].text = _day.ToString();
			mLevelRankTimeLabList[1].text = _hour.ToString();
			mLevelRankTimeLabList[2].text = _minute.ToString();
			mLevelRankTimeLabList[3].text = _second.ToString();
			break;
		case 6:
			mGuildRankTimeLabList[0].text = _day.ToString();
			mGuildRankTimeLabList[1].text = _hour.ToString();
			mGuildRankTimeLabList[2].text = _minute.ToString();
			mGuildRankTimeLabList[3].text = _second.ToString();			
			break;			
		case 7:			
			break;			
		}
		
	}
	
	private void Lingqu()
	{
		// The sprite name doubles as the claim state, so after LingquSuccess sets "yilingqu",
		// further calls send nothing.
		if(mRankTitleSpList[2].spriteName == "lingqu_a")
		{
			Global.mInterClient.IconTalk("levelchart", string.Empty, mLingquMsg);
		}
	}
	
	public void LingquSuccess()
	{
		iTween.Stop(mRankTitleSpList[2].gameObject);
		mRankTitleSpList[2].spriteName = "yilingqu";
		mRankTitleSpList[2].MakePixelPerfect();
		Vector3 tempScale = mRankTitleSpList[2].transform.localScale;
		// The badge is blown up to ten times its x and y size and tweens back to the saved scale
		// over 0.5 s. z is left unchanged.
		mRankTitleSpList[2].transform.localScale = new Vector3(tempScale.x * 10, tempScale.y *10, tempScale.z);
		iTween.ScaleTo(mRankTitleSpList[2].gameObject, 
			iTween.Hash("scale", tempScale, "islocal", true,
				"time", 0.5f,
				"EaseType", iTween.EaseType.linear)); 
	}
	
	/// <summary>
	/// Everything after the last ':' is dropped. Each remaining segment becomes one row, 130 px
	/// below the previous, whether or not it has enough fields for SetData.
	/// </summary>
	public void SetLevelRankPlayer(string msg, int state)
	{
		string[] strArr = msg.Substring(0, msg.LastIndexOf(":")).Split(':');
		if(strArr.Length > 0)
		{
			for(int i=0; i<strArr.Length; i++)
			{
				string str = strArr[i];
				RankRewardItem item = Instantiate(mRankRewardItem) as RankRewardItem;
				if(item != null)
				{
					item.transform.parent = mContentTran;
					item.transform.localPosition = new Vector3(0, -130 * i, -3);
					item.transform.localScale = Vector3.one;
					string xingjiStr = string.Empty;
					string rewardStr = string.Empty;
					
					// A "_<...>" part is cut out first and passed on separately as xingjiStr, so
					// its underscores do not shift the fields split later.
					Regex regex = new Regex("_<(.*?)>");
					Match mc = regex.Match(str);
					if(mc != null && !string.IsNullOrEmpty(mc.Value))
					{
						xingjiStr = mc.Value.Replace("_<", string.Empty);
						xingjiStr = xingjiStr.Replace(">", string.Empty);
						str = str.Replace(mc.Value, string.Empty);
					}
					
					str = str.Replace("_[", "##");
					str = str.Replace("]", "##");
					regex = null;
					regex = new Regex("##(.*?)##");
					MatchCollection rewardCollection = regex.Matches(str);
					if(rewardCollection.Count > 0)
					{
						foreach (Match m in rewardCollection)
						{
							// All reward tokens of a row are concatenated, with their "##" markers
							// kept, into one string for the row item.
							rewardStr += m.Value;
							str = str.Replace(m.Value, string.Empty);
						}
					}
					
					string[] arrOne = str.Split('_');
					// State 0 needs two fields and passes "0" as the last argument; state 1 needs
					// three and passes the third. Rows of any other state, or with fewer fields,
					// stay empty.
					if(state == 0 && arrOne.Length > 1)//排名有称号
					{
						item.SetData(arrOne[0], arrOne[1], xingjiStr, rewardStr, "0");
					}
					else if(state == 1 && arrOne.Length > 2)
					{
						item.SetData(arrOne[0], arrOne[1], xingjiStr, rewardStr, arrOne[2]);
					}
					
				}
			}
		}
		ShowUI(1);
		_uiMsgRec.JiaZai.SetActive(false);
		mCanclick = true;
	}
	
	//更新加入帮会排行时间
	public void SetGuildTimeData(string msg)
	{
		mQuanfuyouli.SetActive(false);
		
		// Only the text before the first '?' is read. Split always yields at least one element;
		// text that fails to parse sets the countdown to 0.
		string[] strArr = msg.Split('?');
		if(strArr.Length > 0)
		{
			int.TryParse(strArr[0], out mSecondTime);
			UpdateTime();
			mStartTime = true;
		}
		
		mTitle.SetActive(true);
	}
	
	//更新加入帮会排行数据列表
	public void SetGuildRankData(string msg)
	{
		// Rewards are bracket-converted before splitting on ':'. The text after the first '?' is
		// dropped, and the first and last ':' segments are skipped as rows.
		string value = msg.Replace("_[", "##");
		value = value.Replace("]", "##");
		
		string[] strArr = value.Split('?')[0].Split(':');
		if(strArr.Length > 1)
		{
			int moveIndex = 0;
			int count = strArr.Length;
			for(int i=1; i<strArr.Length -1; i++)
			{
				string str = strArr[i];
				string rewardStr = string.Empty;
				Regex regex = new Regex("##(.*?)##");
				MatchCollection rewardCollection = regex.Matches(str);
				if(rewardCollection.Count > 0)
				{
					foreach (Match m in rewardCollection)
					{
						rewardStr += m.Value;
						str = str.Replace(m.Value, string.Empty);
					}
				}
				
				string[] arrOne = str.Split('_');
				// A row needs four fields: 0 and 2 are passed to SetData, and 3 is the status,
				// where "E" maps to 0, "D" to 1 and "O" to 2. Any other letter also gives 0 but is
				// not tracked for scrolling.
				if(arrOne.Length > 3)
				{
					int index = 0;
					GuildRewardItem item = Instantiate(mGuildRewardPref) as GuildRewardItem;
					item.transform.parent = mContentTran;
					item.transform.localPosition = new Vector3(0, -130 * (i -1), -2);
					item.transform.localScale = Vector3.one;
					
					//领取状态
					if(arrOne[3] == "E")
					{
						// Remembers the first row with status "E" so the list can scroll to it.
						if(moveIndex == 0)
						{
							moveIndex = i;
						}
						index = 0;
					}
					else if(arrOne[3] == "D")
					{
						index = 1;
					}
					else if(arrOne[3] == "O")
					{
						index = 2;
					}
					item.SetData(0, "0", i, arrOne[0], rewardStr, index, arrOne[2]); 
				}
				
			}
			// count is the number of ':' segments, at least 2 here, so the divisor is never 0. For
			// example, 12 segments with the first "E" at i=4 gives 3/11, about 0.27.
			mScrollValue = (float)(moveIndex - 1)/(count - 1);
			Invoke("SetScrollValue", 0.1f);
		}
		ShowUI(2);
		_uiMsgRec.JiaZai.SetActive(false);
		mCanclick = true;
	}
	
	/// <summary>
	/// Clamps values above 1 and clears mScrollValue after use, so the next reply starts from 0.
	/// </summary>
	private void SetScrollValue()
	{
		if(mScrollValue > 1)
		{
			mContentScroll.scrollValue = 1;
		}
		else
		{
			mContentScroll.scrollValue = mScrollValue;
		}	
		mScrollValue = 0;
	}
	
	//更新加入帮会排行领取是否成功
	public void GuildLingqu(string msg)
	{
		
		string playerName = string.Empty;
		// The text before the first '?' is matched against each row's mLingquMsg. Only the first
		// matching row is updated, and an empty name matches the first row.
		string[] nameArr = msg.Split('?');
		if(nameArr.Length > 0)
		{
			playerName = nameArr[0];
		}
		
		foreach (Transform item in mContentTran)
		{
			GuildRewardItem itemScript = item.GetComponent<GuildRewardItem>();
            if(itemScript != null && itemScript.mLingquMsg.Contains(playerName))
			{
				itemScript.LingquSuccess();
				break;
			}
        }
	}
	
	
	//更新开服冲级和开服冲战力时间
	public void SetUpLevelTime(string msg)
	{
		mQuanfuyouli.SetActive(false);
		
		// With an empty msg the countdown keeps its current value, but the title is still shown.
		if(!string.IsNullOrEmpty(msg))
		{
			string[] strArr = msg.Split('?');
			if(strArr.Length > 0)
			{
				int.TryParse(strArr[0], out mSecondTime);
				UpdateTime();
				mStartTime = true;
			}
		}
		mTitle.SetActive(true);
	}	
	
	//更新开服冲级和开服冲战力列表
	public void SetUpLevelData(string msg, int state)
	{	
		// State 1 uses one sprite set and hides reward columns 1 and 2. States 2, 3 and 4 show
		// those columns and pick their own sprites. Any other value takes the shared else setup
		// but keeps the column and label sprites left by the previous call.
		if(state == 1)
		{
			mUpLevelTipsLabList[0].gameObject.SetActive(true);
			mUpLevelTipsLabList[1].gameObject.SetActive(true);
			mUpLevelTipsLabList[2].gameObject.SetActive(false);
			
			//kaifu banner
			mUpSpList[0].spriteName = "shengjiju";
			mUpSpList[0].MakePixelPerfect();
			
			//my your
			mMyUpSp.spriteName = "wodedengji";
			mMyUpSp.MakePixelPerfect();
			
			mUpRewardTitleSp.spriteName = "lingqudengji";
			mUpRewardTitleSp.MakePixelPerfect();
			
			//reward title
		 	mUpSpList[1].gameObject.SetActive(false);
			mUpSpList[2].gameObject.SetActive(false);
			mUpSpList[3].spriteName = "shengjijl";
			mUpSpList[3].MakePixelPerfect();
			
			//juseicon
			mMyUpLevelLabList[0].gameObject.SetActive(true);
			mMyUpLevelLabList[1].gameObject.SetActive(false);
			mJiGo.SetActive(true);			
		}
		else
		{
			mUpLevelTipsLabList[0].gameObject.SetActive(false);
			mUpLevelTipsLabList[1].gameObject.SetActive(false);
			mUpLevelTipsLabList[2].gameObject.SetActive(true);
			//kaifu banner
			mUpSpList[0].spriteName = "kaifuqitian";
			mUpSpList[0].MakePixelPerfect();
			
			mUpSpList[1].gameObject.SetActive(true);
			mUpSpList[2].gameObject.SetActive(true);
			//jiangli
			mUpSpList[3].spriteName = "jikelingqu";
			mUpSpList[3].MakePixelPerfect();
			//my your
			switch(state)
			{
			case 2:		
				
				mUpSpList[1].spriteName = "juese";
				mUpSpList[1].MakePixelPerfect();
				mUpSpList[2].spriteName = "zhanli";
				mUpSpList[2].MakePixelPerfect();
				mMyUpSp.spriteName = "wodezhanli";
				mMyUpSp.MakePixelPerfect();
				mUpRewardTitleSp.spriteName = "zhanliyaoqiu";
				mUpRewardTitleSp.MakePixelPerfect();
				mMyUpLevelLabList[0].gameObject.SetActive(false);
				mMyUpLevelLabList[1].gameObject.SetActive(true);
				mJiGo.SetActive(false);
				break;
			case 3:				
				
				mUpSpList[1].spriteName = "yuanshen";
				mUpSpList[1].MakePixelPerfect();
				mUpSpList[2].spriteName = "dengji";
				mUpSpList[2].MakePixelPerfect();
				mMyUpSp.spriteName = "wodeyuanshendj";
				mMyUpSp.MakePixelPerfect();
				mUpRewardTitleSp.spriteName = "yuanshendengji";
				mUpRewardTitleSp.MakePixelPerfect();
				mMyUpLevelLabList[0].gameObject.SetActive(true);
				mMyUpLevelLabList[1].gameObject.SetActive(false);
				mJiGo.SetActive(true);
				break;
			case 4:				
				
				mUpSpList[1].spriteName = "chibang";
				mUpSpList[1].MakePixelPerfect();
				mUpSpList[2].spriteName = "dengji";
				mUpSpList[2].MakePixelPerfect();
				mMyUpSp.spriteName = "wodechibangdj";
				mMyUpSp.MakePixelPerfect();
				mUpRewardTitleSp.spriteName = "chibangdengji";
				mUpRewardTitleSp.MakePixelPerfect();
				mMyUpLevelLabList[0].gameObject.SetActive(true);
				mMyUpLevelLabList[1].gameObject.SetActive(false);
				mJiGo.SetActive(true);
				break;
			}
		}
		
		string value = msg.Replace("_[", "##");
		value = value.Replace("]", "##");
		
		string[] strArr = value.Split('?')[0].Split(':');
		
		// Segment 0 is the player's own value. It goes to whichever of the two labels the state
		// setup above left active.
		if(mMyUpLevelLabList[0].gameObject.activeSelf)
		{
			mMyUpLevelLabList[0].text = strArr[0];
		}
		else
		{
			mMyUpLevelLabList[1].text = strArr[0];
		}
		if(strArr.Length > 1)
		{
			int moveIndex = 0;
			int count = 0;
			for(int i=1; i<strArr.Length -1; i++)
			{
				string str = strArr[i];
				string rewardStr = string.Empty;
				Regex regex = new Regex("##(.*?)##");
				MatchCollection rewardCollection = regex.Matches(str);
				if(rewardCollection.Count > 0)
				{
					foreach (Match m in rewardCollection)
					{
						rewardStr += m.Value;
						str = str.Replace(m.Value, string.Empty);
					}
				}
				
				string[] arrOne = str.Split('_');
				// A row needs three fields: 0 and 1 go to SetData and 2 is the E/D/O status. The
				// row's y comes from the segment index, so a skipped segment leaves a gap.
				if(arrOne.Length > 2)
				{
					count ++;
					int index = 0;
					GuildRewardItem item = Instantiate(mGuildRewardPref) as GuildRewardItem;
					item.transform.parent = mContentTran;
					item.transform.localPosition = new Vector3(0, -130 * (i -1), -2);
					item.transform.localScale = Vector3.one;
					
					//领取状态
					if(arrOne[2] == "E")
					{
						if(moveIndex == 0)
						{
							moveIndex = i;
						}
						index = 0;
					}
					else if(arrOne[2] == "D")
					{
						index = 1;
					}
					else if(arrOne[2] == "O")
					{
						index = 2;
					}
					item.SetData(state, arrOne[0], 0, string.Empty, rewardStr, index, arrOne[1]);
				}
				
			}
			// Scroll target from the first "E" row: index 1 or 2 stays at the top; the last
			// counted row goes to the bottom; anything else is proportional. For example, the
			// first "E" at 5 of 10 rows gives 0.5.
			if(moveIndex == 1 || moveIndex == 2)
			{
				mScrollValue = 0;
			}
			else if(moveIndex == count - 1)
			{
				mScrollValue = 1;
			}
			else
			{
				mScrollValue = (float)moveIndex/ count;
			}
			
			
			Invoke("SetScrollValue", 0.1f);
			
		}
		
		ShowUI(0);
		_uiMsgRec.JiaZai.SetActive(false);
		mCanclick = true;
	}
	
	/// <summary>
	/// Click gate shared by all tab handlers: cleared on each request and set again when its reply
	/// has been shown.
	/// </summary>
	private bool mCanclick;
	public UIScrollBar mContentScroll;
	private float mScrollValue;
	public UISprite mRankNameTitle;
	public UISprite mRankRewardTitle;
	/// <summary>
	/// Consecutive UpdateReward attempts without finding a description.
	/// </summary>
	private int mIndex;
	
	public UILabel mQfylLab;
	public void SetQfylData(string msg)
	{
		string str = msg;
		if(!string.IsNullOrEmpty(str))
		{
			// Only the text before the first '?' is shown. Text containing "未" is wrapped in
			// NGUI's red color tag, anything else in green.
			str = str.Substring(0, str.IndexOf("?"));
			if(str.Contains("未"))
			{
				mQfylLab.text = "[ff0000]" + str + "[-]";
			}
			else
			{
				mQfylLab.text = "[00ff00]" + str + "[-]";
			}
		}
	}
	
	public void CloseButton()
	{
		// Closing is done by sending a message of type 14337 through "uiToui" on the shared UI
		// receiver, not by deactivating this panel directly.
		Msgparam msg = new Msgparam();
		msg.msgType = 14337; 
		Global.mUIReceive.SendMessage("uiToui", msg);
	}
}
