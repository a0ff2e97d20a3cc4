using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using InterMsg;
using GarteRel;
#region 好友
public class Friends : MonoBehaviour 
{
	public UILabel Percent;
	public UISprite FriendsButtonBg;
	public UISprite EnemyButtonBg;
	public UISprite BlackListButtonBg;
	
	private int ShowStat = FRIENDS;
	public List<Dictionary<object,object>> listFriend = new List<Dictionary<object,object>>();
	public List<Dictionary<object,object>> listEnemy = new List<Dictionary<object, object>>();
	public List<Dictionary<object,object>> listBlack = new List<Dictionary<object,object>>();
	
	public const int FRIENDS = 100;
	public const int ENEMY = 50;
	public const int BLACKLIST  = 20;
	public const int CHECK = 10;
	public const int DELETE = -1;
	public const int DRAGTOBLACKLIST = 20;
	public const int DRAGTOENEMY = 50;
	public const int DRAGTOFRIENDS = 100;
	public const int PRIVATECHAT = 30;
	
	void Start ()
	{
		InteractivePanel.SetActive(false);
	}
	
	public void setInitData()
	{
		listFriend.Clear();
		listEnemy.Clear();
		listBlack.Clear();
		
		lock(Global.mInterClient.mMainCharacter.mFriends)
		{
			foreach( var fri in ((Dictionary<object, object>)Global.mInterClient.mMainCharacter.mFriends).Values )
			{
				Dictionary<object, object> f = (Dictionary<object, object>)fri;
				
				switch((int)f["title"])
				{
				case FRIENDS:
					listFriend.Add(f);
					break;
				case ENEMY:
					listEnemy.Add(f);
					break;
				case BLACKLIST:
					listBlack.Add(f);
					break;
				}
			}
		}
		CancelInvoke("setData");
		Invoke("setData",0.01f);
	}
	#region 显示好友
	private void setData()
	{
		Dictionary<object,object> item;
		GameObject w = null;
		switch (ShowStat) {
			case FRIENDS://好友
				for( int i = 0; i < listFriend.Count; i++ )
				{
					item = listFriend[i];
					newData(item);
				}
				Friends_Click();
				break;
			case ENEMY://仇人
				
				for( int i = 0; i < listEnemy.Count; i++ )
				{
					item = listEnemy[i];
					newData(item);
				}
				Enemy_Click();
				break;
			case BLACKLIST://黑名单
				
				for( int i = 0; i < listBlack.Count; i++ )
				{
					item = listBlack[i];
					newData(item);
				}
				BlackList_Click();
				break;
		}
	}
	
		
	public GameObject friendsPref;
	public GameObject friendsItem;
	#endregion
	#region 创建新数据
	private void newData(Dictionary<object,object> item)
	{
		GameObject w = null;
		w = (GameObject)Instantiate(friendsPref);
		friendsData dd = w.GetComponent<friendsData>();
		dd.init(gameObject);
		dd.setTargetBG(TargetBG);
		
		dd.Name.text = (string)item["name"];
		
		
		if((int)item["online_state"] == 0 || (int)item["title"] == BLACKLIST)
		{
			dd.Name.color = dd.Level.color = dd.Job.color = Color.gray;
			w.name = "1" + "/" + dd.Name.text;
			dd.Job.text = "/";
			dd.Level.text = "/";
		}
		else
		{
			switch((int)item["job"])
			{
			case (int)SourceConfig.JOB.JOB_SOLDIER:	
				dd.Job.color = new Color(1,0,0);
				dd.Job.text = "战士";
				break;
			case (int)SourceConfig.JOB.JOB_MAGICIAN:	
				dd.Job.color = new Color(0.3882353f,0.7921569f,0.96862745f);
				dd.Job.text = "法师";
				break;
			case (int)SourceConfig.JOB.JOB_TAOIST:	
				dd.Job.color = new Color(0.96862745f,0.74509805f,0);
				dd.Job.text = "道士";
				break;
			}
			string reborn = string.Empty;
			if((int)item["rebornlevel"] != 0)
			{
				reborn = " [f1cc00][" +((int)item["rebornlevel"]).ToString() + "转][-]";
			}
			dd.Level.text = ((int)item["level"]).ToString() + reborn;
			w.name = "0" + "/" + dd.Name.text;
			if((int)item["title"] == FRIENDS)
				FriendOnline++;
			if((int)item["title"] == ENEMY)
			{	
				dd.Name.color = Color.red;
				EnemyOnline++;
			}
			if((int)item["title"] == BLACKLIST)
				BlackOnline++;
				
		}
		w.transform.parent = friendsItem.transform;
		w.transform.localScale = Vector3.one;
		w.transform.localPosition = new Vector3(w.transform.localPosition.x, w.transform.localPosition.y, -1);
		friendsItem.GetComponent<UIGrid>().repositionNow = true;
		friendsItem.GetComponent<UIGrid>().Reposition();
	}
	public void clearData()
	{
		foreach( Transform t in friendsItem.transform)
		{
			Destroy(t.gameObject);
		}
		FriendOnline = 0;
		EnemyOnline = 0;
		BlackOnline = 0;
		
		
		friendsItem.GetComponent<UIGrid>().repositionNow = true;
		friendsItem.GetComponent<UIGrid>().Reposition();
	}
	#endregion
	#region 显示好友 仇人 黑名单
	int FriendOnline = 0;
	int EnemyOnline = 0;
	int BlackOnline = 0;
	private void Friends_Click()
	{
		Percent.text = "[00ff00]" + FriendOnline + "[-]/" + listFriend.Count;
		if(ShowStat == FRIENDS)	
			return;
		ShowStat = FRIENDS;
		ChangeTopBg();
		OtherClick();
		clearData();
		Invoke("setData",0.01f);
	}
	private void Enemy_Click()
	{
		Percent.text = "[00ff00]" + EnemyOnline + "[-]/" + listEnemy.Count;
		if(ShowStat == ENEMY)	
			return;
		ShowStat = ENEMY;
		ChangeTopBg();
		OtherClick();
		clearData();
		Invoke("setData",0.01f);
	}
	private void BlackList_Click()
	{
		Percent.text = "[00ff00]" + BlackOnline + "[-]/" + listBlack.Count;
		if(ShowStat == BLACKLIST)	
			return;
		ShowStat = BLACKLIST;
		ChangeTopBg();
		OtherClick();
		clearData();
		Invoke("setData",0.01f);
	}
	#endregion
	
	public GameObject InteractivePanel;
	
	private int InteractiveStatus;//0没打开
	
	private void FriendsName_Click(Getnameandpos dofriend)//交互界面
	{
		
		if(InteractiveStatus == 0)
		{
			if(dofriend.name == Global.mInterClient.mMainCharacter.mName)
			{
				Global.Alert("无法对自己进行操作");
				return;
			}
			InteractivePanel.transform.position = new Vector3(dofriend.xpos,dofriend.ypos,0);
			InteractivePanel.transform.localPosition = new Vector3(InteractivePanel.transform.localPosition.x + TargetBG.transform.localScale.x / 2,InteractivePanel.transform.localPosition.y - TargetBG.transform.localScale.y / 2,-10);
		
			InteractivePanel.SetActive(true);
			InteractiveStatus = 1;
			NAME = dofriend.name;
		}
		else
		{
			OtherClick();
			if(dofriend.name == Global.mInterClient.mMainCharacter.mName)
			{
				Global.Alert("无法对自己进行操作");
				return;
			}
			if(NAME == dofriend.name)
				return;
			InteractivePanel.transform.position = new Vector3(dofriend.xpos,dofriend.ypos,0);
			InteractivePanel.transform.localPosition = new Vector3(InteractivePanel.transform.localPosition.x + TargetBG.transform.localScale.x / 2,InteractivePanel.transform.localPosition.y - TargetBG.transform.localScale.y / 2,-10);
		
			InteractivePanel.SetActive(true);
			InteractiveStatus = 1;
			NAME = dofriend.name;
		}
		
	}
	
	public GameObject TargetBG;
	public string NAME;
	
	#region 5个功能：查看属性 删除 拉到名单 添加好友 私聊  
	#region 直接查看好友属性
	private void CheckButton_Click()
	{
		OtherClick();
		Msgparam args = new Msgparam();
		args.msgType = UIMsgType.SHOW_FRIENDS_PROFILE;
		args.msgDirection = 1;
		args.param = NAME;
		
		Global.mUIReceive.SendMessage("uiToui", args);
	}
	#endregion
	#region 删除好友
	private void DeleteButton_Click()
	{
		OtherClick();
		Global.mInterClient.FriendChange(NAME,DELETE);
		
		Global.Alert("已删除好友 " + NAME);
	}
	#endregion
	#region 拉到黑名单
	private void DragToBlackListButton_Click()
	{
		OtherClick();
		Global.mInterClient.FriendChange(NAME,DRAGTOBLACKLIST);		
	
		Global.Alert("已将 " + NAME + " 拉至黑名单");	
	}
	#endregion
	#region 拉到仇人
	private void DragToEnemyButton_Click()
	{
		OtherClick();
		Global.mInterClient.FriendChange(NAME,DRAGTOENEMY);
		
		Global.Alert(NAME + " 现在是您的仇人");
	}
	#endregion
	#region 拉到好友
	private void DragToFriendsButton_Click()
	{
		OtherClick();
		Global.mInterClient.FriendChange(NAME,DRAGTOFRIENDS);
		
		Global.Alert("已将 " + NAME + " 添加为好友");
	}
	#endregion
	#region 私聊
	private void PrivateChatButton_Click()
	{
		OtherClick();
		Msgparam args = new Msgparam();
		args.msgType = UIMsgType.SEND_PRIVATE_MSG_PANEL;
		args.param = NAME;
		
		Global.mUIReceive.SendMessage("uiToui", args);
	}
	#endregion
	#endregion
	private void OtherClick()
	{
		InteractivePanel.SetActive(false);
		InteractiveStatus = 0;
		
		Msgparam args = new Msgparam();
		args.msgType = UIMsgType.RESET_FRIEND_SCROLL_BAR;
		args.param = gameObject;
		Global.mUIReceive.SendMessage("uiToui", args);
	}
	
	
	void PlaySound()
	{
		Global.OpenCloseSound();
	}
	void CloseFriend()
	{
		Msgparam args = new Msgparam();
		args.msgType = UIMsgType.CLOSE_FRIEND_PANEL;
		Global.mUIReceive.SendMessage("uiToui", args);
	}
	
	void ChangeTopBg()
	{
		switch(ShowStat)
		{
		case FRIENDS:
			FriendsButtonBg.spriteName = "biapqian_a";
			FriendsButtonBg.gameObject.transform.localScale = new Vector3(170,50,1);
			EnemyButtonBg.spriteName = "biapqian_b";
			EnemyButtonBg.gameObject.transform.localScale = new Vector3(170,39,1);
			BlackListButtonBg.spriteName = "biapqian_b";
			BlackListButtonBg.gameObject.transform.localScale = new Vector3(170,39,1);
			break;
		case ENEMY:
			FriendsButtonBg.spriteName = "biapqian_b";
			FriendsButtonBg.gameObject.transform.localScale = new Vector3(170,39,1);
			EnemyButtonBg.spriteName = "biapqian_a";
			EnemyButtonBg.gameObject.transform.localScale = new Vector3(170,50,1);
			BlackListButtonBg.spriteName = "biapqian_b";
			BlackListButtonBg.gameObject.transform.localScale = new Vector3(170,39,1);
			break;
		case BLACKLIST:
			FriendsButtonBg.spriteName = "biapqian_b";
			FriendsButtonBg.gameObject.transform.localScale = new Vector3(170,39,1);
			EnemyButtonBg.spriteName = "biapqian_b";
			EnemyButtonBg.gameObject.transform.localScale = new Vector3(170,39,1);
			BlackListButtonBg.spriteName = "biapqian_a";
			BlackListButtonBg.gameObject.transform.localScale = new Vector3(170,50,1);
			break;
		}
	}
}

#endregion
#region 更改好友滚动条
public class FriendsScroll : MonoBehaviour
{
	UIScrollBar Scroll;
	void Start ()
	{
		Scroll = GetComponent<UIScrollBar>();
		Scroll.barSize = 0.1222f;
		Scroll.Velvovan_IsChange = true;
		Scroll.foreground.transform.localScale = new Vector3(60,60,1);
	}
	
	void ReSetBarValue()
	{
		Scroll.scrollValue = 0;
	}
}
#endregion
#region 单个好友数据
public class friendsData : MonoBehaviour
{
	public UILabel Name;
	public UILabel Job;
	public UILabel Level;
	
	public GameObject FartherItem;
	
	private GameObject mtarget;
	
	public void init(GameObject target)
	{
		mtarget = target;
	}
	
	private GameObject TargetItemBG;
	
	public void setTargetBG(GameObject targetbg)
	{
		TargetItemBG = targetbg;
	}

	float xPos;
	float yPos;

	void OnClick()//交互界面
	{
		Vector3 thispos = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		
		xPos = thispos.x;
		yPos = thispos.y;
		
		Getnameandpos dofriend = new Getnameandpos();
		dofriend.name = Name.text;
		
		dofriend.xpos = xPos;
		
		dofriend.ypos = yPos;
		
		mtarget.SendMessage("FriendsName_Click",dofriend);
	}
}
#if UNUSED_DUPLICATE // Getnameandpos is built from Assets/Script/Guild/Guild.cs (the fuller copy)
public class Getnameandpos
{
	public string name;
	
	public float xpos;
	public float ypos;
}
#endif

#endregion
#region 福利活动界面数据
public class Fuli : MonoBehaviour {
	public const int DENGJILIBAO = 0;
	public const int JIHUOMADUIHUAN = 1;
	public int State = DENGJILIBAO;
	
	public GameObject LevelGiftPanel;
	public GameObject JiHuoMaPanel;
	
	public GameObject JiHuoButton;
	public UISprite LevelGiftButtonBG;
	public UISprite CDKEYButtonBG;
	
	public UILabel CD_KEY;
	
	public UIMsgReceive _UIMsgReceive;
	
	public Transform objitem;//物品列表
	public GameObject objprefab;
	
	private int mLevel;
	private int mRebornLevel;
	
	public List<Fuliobj> mObjList = new List<Fuliobj>();
	void Start ()
	{
		mLevel = Global.mInterClient.mMainCharacter.mLevel;
		mRebornLevel = Global.mInterClient.mMainCharacter.mRebornLevel;
	}
	
	public void HideJiHuo()
	{
		JiHuoButton.SetActive(false);
		DJLB();
	}
	public void LevelData(string msg)
	{
		string[] str = msg.Split('?');
		
		string[] words = str[0].Split('#');//礼包内容
		
		string num = msg.Split('?')[1].Split('_')[0];
		
		List<string> numPD = new List<string>();
		var ss = num.Split(';');
		for(int j = 0 ; j < ss.Length ; j++)
		{
			if(ss[j] != string.Empty && ss[j] != "0")
			{
				numPD.Add(ss[j]);
			}
		}
		
		mObjList.Clear();
		
		for(int i = 0 ; i < words.Length ; i++)
		{
			if(words[i] != string.Empty)
			{
				GameObject obj = (GameObject)Instantiate(objprefab);
				obj.name = "Obj" + i;
				obj.transform.parent = objitem;
				
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = new Vector3(0,120 - i * 170,-1);
				
				Fuliobj fuliObj = obj.GetComponent<Fuliobj>();
				mObjList.Add(fuliObj);
				
				string[] SmallWord = words[i].Split(';');
				
				string LevelNeed = SmallWord[0];
				
				string ObjList = SmallWord[1];
				
				string BTID = SmallWord[2];
				
				int jsj = 0;
				int.TryParse(LevelNeed.Split('_')[0],out jsj);
				int zsj = 0;
				int.TryParse(LevelNeed.Split('_')[1],out zsj);
				
				if(mRebornLevel > zsj)//人物转生大于需要转生
				{	
					if(zsj == 0)
					{
						fuliObj.NeedLevel.text = "需要  [00ff00]" + jsj + "级[-]";
					}
					else
					{
						fuliObj.NeedLevel.text = "需要  [00ff00]" + zsj + "转" + jsj + "级[-]";
					}
				}
				else if(mRebornLevel < zsj)//人物转生小于需要转生
				{
					fuliObj.NeedLevel.text = "需要  [ff0000]" + zsj + "转" + jsj + "级[-]";
				}
				else//转生数相等
				{
					if(mLevel >= jsj)
					{
						if(zsj == 0)
						{
							fuliObj.NeedLevel.text = "需要  [00ff00]" + jsj + "级[-]";
						}
						else
						{
							fuliObj.NeedLevel.text = "需要  [00ff00]" + zsj + "转" + jsj + "级[-]";
						}
					}
					else
					{
						if(zsj == 0)
						{
							fuliObj.NeedLevel.text = "需要  [ff0000]" + jsj + "级[-]";
						}
						else
						{
							fuliObj.NeedLevel.text = "需要  [ff0000]" + zsj + "转" + jsj + "级[-]";
						}
					}
				}
				
				if(numPD.Contains((i+1).ToString()))
				{
					fuliObj.LQButton.SetActive(false);
					fuliObj.YLQ.SetActive(true);
				}
				else
				{
					fuliObj.YLQ.SetActive(false);
					if(mRebornLevel > zsj)
					{
						fuliObj.LQButtonBG.spriteName = "lingqu_a";
						fuliObj.LQButton.collider.enabled = true;
					}
					else if(mRebornLevel < zsj)
					{
						fuliObj.LQButtonBG.spriteName = "lingqu_b";
						fuliObj.LQButton.collider.enabled = false;
					}
					else
					{
						if(mLevel >= jsj)
						{
							fuliObj.LQButtonBG.spriteName = "lingqu_a";
							fuliObj.LQButton.collider.enabled = true;
						}
						else
						{
							fuliObj.LQButtonBG.spriteName = "lingqu_b";
							fuliObj.LQButton.collider.enabled = false;
						}
					}
					fuliObj.LQButton.SetActive(true);
				}
					
				int jj = 0;
				int.TryParse(BTID,out jj);
				fuliObj.BTMSG = ((int)(1000 + jj)).ToString();
				
				fuliObj._UIMsgReceive = _UIMsgReceive;
				
				fuliObj.SetData(ObjList);
			}
		}
		_UIMsgReceive.JiaZai.SetActive(false);
	}
	
	public void SetLevelButton(string msg)
	{
		for(int i = 0 ; i < mObjList.Count ; i++)
		{
			int id_s = 0;
			int.TryParse(msg.Split('?')[0],out id_s);
			
			if(i == id_s -1)
			{
				mObjList[i].LQButton.SetActive(false);
				mObjList[i].YLQ.transform.localScale = new Vector3(1580,990,1);
				mObjList[i].YLQ.SetActive(true);
				iTween.ScaleTo(mObjList[i].YLQ,iTween.Hash("scale", new Vector3(158,99,1), "time", 0.4f,"easeType", iTween.EaseType.linear,"islocal",true));
			}
		}
	}
	#region 切换按钮
	private void DJLB()
	{
		Global.OpenCloseSound();
		if(State == DENGJILIBAO)
			return;
		State = DENGJILIBAO;
		ChangeTopBg();
	}
	private void JHMDH()
	{
		Global.OpenCloseSound();
		if(State == JIHUOMADUIHUAN)
			return;
		State = JIHUOMADUIHUAN;
		ChangeTopBg();
	}
	#endregion
	#region CD——KEY兑换
	private void CD_KEY_Click()//确定按钮
	{
		Global.OpenCloseSound();
		StartCoroutine(GET());
	}
	private IEnumerator GET()
	{
		WWWForm form = new WWWForm();
		form.AddField("name",Global.mInterClient.mMainCharacter.mName);
		form.AddField("code",CD_KEY.text);
		form.AddField("sid",Global.mInterClient.SessionID());
		
		WWW getData = new WWW(Global.server.Substring(0,Global.server.LastIndexOf("/"))+"/"+"newgetgift.php",form);
		yield return getData;
		if(getData.error != null)
		{
			Global.Alert("礼包领取失败!");
		}
		else
		{
			string rettext = getData.text;
			int retcode;
			int.TryParse(rettext, out retcode);
			switch(retcode)
			{
				case 1:
					Invoke("RefreshGift",0.1f);
					Invoke("SuccessTip",0.5f);
				break;
				case -1:
					Global.Alert("系统错误,请稍后再试!");
				break;
				case -2:
					Global.Alert("激活码不存在!");
				break;
				case -3:
					Global.Alert("激活码已过期!");
				break;
				case -4:
					Global.Alert("已经领取过这种类型的礼包!");
				break;
				case -5:
					Global.Alert("领取失败，请稍后再试!");
				break;
			}
			if (getData != null && getData.assetBundle)
			{
				AssetManager.UnloadAssetBundle(getData.assetBundle);
			}
		}
		getData = null;
	}
	void SuccessTip()
	{
		Global.Alert("领取成功!");
	}
	#endregion
	
	#region 激活码兑换
	public void GetGift()
	{
		Invoke("RefreshGift",2);
		if(_UIMsgReceive != null)
		{
			_UIMsgReceive.JiaZai.SetActive(true);
		}
	}
	public void RefreshGift()
	{
		if(_UIMsgReceive != null)
		{
			_UIMsgReceive.JiaZai.SetActive(false);
		}
		Global.mInterClient.FreshGift();
	}
	#endregion
	#region 福利活动界面方法
	private void CloseFuli()
	{
		Global.OpenCloseSound();
		Msgparam args = new Msgparam();
		args.msgType = UIMsgType.FU_LI_AND_DUI_HUAN;
		Global.mUIReceive.SendMessage("uiToui", args);
	}
	#endregion
	#region 切换样式
	void ChangeTopBg()
	{
		switch(State)
		{
		case DENGJILIBAO:
			LevelGiftButtonBG.spriteName = "biapqian_a";
			LevelGiftButtonBG.gameObject.transform.localScale = new Vector3(170,50,1);
			CDKEYButtonBG.spriteName = "biaoqian_b1";
			CDKEYButtonBG.gameObject.transform.localScale = new Vector3(207,39,1);
			
			LevelGiftPanel.SetActive(true);
			JiHuoMaPanel.SetActive(false);
			break;
		case JIHUOMADUIHUAN:
			LevelGiftButtonBG.spriteName = "biapqian_b";
			LevelGiftButtonBG.gameObject.transform.localScale = new Vector3(170,39,1);
			CDKEYButtonBG.spriteName = "biaoqian_a1";
			CDKEYButtonBG.gameObject.transform.localScale = new Vector3(207,50,1);
			
			LevelGiftPanel.SetActive(false);
			JiHuoMaPanel.SetActive(true);
			break;
		}
	}
	#endregion
}
#endregion
