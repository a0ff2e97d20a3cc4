/*
 * Drives a two-tab upgrade screen. One tab lists item types 310002–310012, shows the selected
 * type's stats and level-up materials, and sends level-up or paid one-step requests through
 * Global.mInterClient.IconTalk. The other tab lists types 10847–10857 with owned counts and sends
 * merge requests that turn three of the previous type into one. Start requests item descriptions
 * and builds both lists. Selection handlers then read the shared mItemDesp2 and mItems tables
 * under lock. Where a description or icon is not loaded yet, 2-second retry coroutines or the
 * Update_WingIcon callback finish the work. Update plays the preview animation and toggles the
 * scroll arrows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GarteRel;
using InterMsg;

public class Wing : MonoBehaviour {
	public ItemTipPanel itemTipPanel;
	/// <summary>
	/// Active tab: 0 for the level-up panel, 1 for the merge panel. It starts at 0, so ChangePanel
	/// ignores a first request for tab 0.
	/// </summary>
	private int PanelStat;
	public GameObject WingPanel;
	public GameObject FeatherPanel;
	public UISprite WingSprite;
	public UISprite FeatherSprite;
	public Shader Item_Shader;
	/// <summary>
	/// One entry per level-up list row, in type-ID order 310002..310012, filled by InitWing.
	/// </summary>
	private List<WingItem> WingItemArr=new List<WingItem>();
	public GameObject Res_WingItem;
	public Transform WingItemPanel;
	private UIPanel WingItemPanelobj;
	/// <summary>
	/// Flat list of values parsed from the server in RefreshData case 0. WingTargetParam reads it
	/// in pairs: for target type t, index 2*(t-310002) is the coin cost and the next index is the
	/// 19057 count. For example, 310004 reads indices 4 and 5.
	/// </summary>
	private List<string> WingParamArr=new List<string>();
	public UILabel Attacks;
	public UILabel Magic;
	public UILabel Taoism;
	public UILabel Life;
	public UILabel AttacksDefense;
	public UILabel MagicDefense;
	public UILabel TargetName;
	public UILabel TargetLevel;
	public UILabel LevelName;
	public UILabel LevelLevel;
	public UISprite WingActivatingStat;
	public tk2dSprite TargetWing;
	public tk2dSprite TargetWing1;
	public Transform TargetWingLoading;
	public Transform TargetWingLoading1;
	/// <summary>
	/// True while the preview animation for the selected type is still loading; Update spins the
	/// two loading icons while it is set.
	/// </summary>
	private bool WingLoading=false;
	private float LoadingTime;
	private int TargetWingTypeID;
	public UITexture MaterialTexture1;
	public UITexture MaterialTexture2;
	public UITexture MaterialTexture3;
	public UILabel WingMateriallabel1;
	public UILabel WingMateriallabel2;
	public UILabel WingMateriallabel3;
	public UILabel WingMateriallabel4;
	public Transform SelectSprite;
	public UITexture NextWingStat;
	public Texture NextWingStatConfirm;
	public Texture NextWingStatUnConfirm;
	public GameObject WingUpSprite;
	public GameObject WingDownSprite;
	public GameObject Res_WingLevelUpEffect;
	private GameObject WingLevelUpEffect;
	public UISprite LevelUpButton;
	/// <summary>
	/// Material-slot textures whose icon bytes were not available yet, mapped to the icon path they
	/// wait for. Update_WingIcon fills them in when that path arrives, and SelectWingTarget clears
	/// the map on each new selection.
	/// </summary>
	private Dictionary<UITexture,string> WaitIcon=new Dictionary<UITexture,string>();
	public GameObject FastLevel;
	public tk2dSprite FastLevelTexture;
	public UILabel FastLevelTarget;
	public UILabel FastLevelYuanBao;
	public UILabel FastLevelNeedYuanBao;
	/// <summary>
	/// Sprite collection that FastLevelTexture holds at Start. It is used as the empty state:
	/// drawWing and CloseFastLevel put it back to blank the previews.
	/// </summary>
	private tk2dSpriteCollectionData tk2dSpriteDefault;
	private string FastTagetName=string.Empty;
	private int needYuanBao;
	/// <summary>
	/// Request key for the paid one-step level-up, received in RefreshData case 3. Zero means no
	/// offer is pending.
	/// </summary>
	private int FastLevelKey=0;
	/// <summary>
	/// Request code sent by LevelUp, set by WingTargetParam from 1102 to 1112. It stays -1 until a
	/// target in 310002..310012 has been selected, and RefreshData case 0 only picks an initial
	/// target while it is -1.
	/// </summary>
	private int LevelUpId=-1;
	private int MaterialItem1TypeId;
	private int MaterialItem2TypeId;
	private string Str_TargetLevel;
	private string Str_NeedFeatherLevel;
	private int need_Feather;
	private int need_FeatherID;
	private int need_FeatherEx;
	private int need_Coin;
	private bool ConfirmLevelUp=false;
	public GarteRel.NetLoaderAnimation mLoader;
	private GarteRel.DisplayAnim WingAnim;
	private bool LoadWing=false;
	private bool ReLoadWing=false;
	/// <summary>
	/// Current frame number of the preview animation; drawWing cycles it through 1..14.
	/// </summary>
	private int WingmFrame=1;
	/// <summary>
	/// Seconds between animation frames.
	/// </summary>
	private float mGap = 0.09f;
	private int WingIconID;
	/// <summary>
	/// Sp_time is the total time since the animation started, and mTick is the time up to which
	/// frames have been shown. drawWing advances mTick by mGap until it catches up.
	/// </summary>
	private float Sp_time=0.0f;
	private float mTick = 0.0f;
	private bool AutoSelectTarget=true;
	public GameObject Res_FeatherItem;
	public Transform FeatherItemPanel;
	private UIPanel FeatherItemPanelObj;
	public UILabel SynthesisNumLabel;
	public UILabel FeatherMateriallabel1;
	public UILabel FeatherMateriallabel2;
	public UILabel FeatherMateriallabel3;
	public UILabel FeatherMateriallabel4;
	public UITexture FeatherMaterialTexture1;
	public UITexture FeatherMaterialTexture2;
	public UITexture FeatherMaterialTexture3;
	public UITexture FeatherMaterialTexture4;
	public GameObject FeatherUpSprite;
	public GameObject FeatherDownSprite;
	public Transform FeatherSelectSprite;
	/// <summary>
	/// Selected merge target type, or -1 before InitFeather makes its first selection.
	/// </summary>
	private int TargetFeatherTypeID=-1;
	private string Str_TargetFeatherLevel;
	private string Str_NeedFeatherLevel_Feather;
	private bool ConfirmSynthesis=false;
	List<WingItem> FeatherItemArr=new List<WingItem>();
	/// <summary>
	/// Owned stack counts per type 10846..10857, keyed by type ID and rebuilt by
	/// FeatherStatisticalCont.
	/// </summary>
	private Dictionary<int,int> FeatherNum=new Dictionary<int, int>();
	
	void Start() {
		// The loop builds IDs by appending a two-digit index to "3100". For example, i=5 gives
		// "310005" and i=11 gives "310011", so descriptions for 310000..310011 and for
		// 10846..10857 are requested if they are not cached yet.
		int type=0;
		string Chtype=string.Empty;
		for(int i=0;i<12;i++)
		{
			Chtype=i<10?"0"+i.ToString():i.ToString();
			int.TryParse("3100"+Chtype,out type);
			if(!Global.mInterClient.mItemDesp2.ContainsKey(type))
			{
				Global.mInterClient.GetItemDesp(type,string.Empty);
			}

			if(!Global.mInterClient.mItemDesp2.ContainsKey(10846+i))
			{
				Global.mInterClient.GetItemDesp(10846+i,string.Empty);
			}
		}

		Global.mInterClient.GetItemDesp(19057,string.Empty);
		
		// InitWing and InitFeather need mLoader and the description cache. The panel components
		// are fetched afterwards, and tk2dSpriteDefault is captured last, before drawWing first
		// swaps FastLevelTexture's collection.
		mLoader = DisplayMap.mAnimLoader;
		InitWing();
		InitFeather();
		WingActivating();
		WingItemPanelobj=WingItemPanel.GetComponent<UIPanel>();
		FeatherItemPanelObj=FeatherItemPanel.GetComponent<UIPanel>();
		Global.mInterClient.IconTalk("chibang",string.Empty,"100");
		tk2dSpriteDefault=FastLevelTexture.Collection;
	}

	void Update () {
		drawWing();
		// The loading spinners turn 25 degrees each time 0.04 s of frame time has built up, and
		// they are hidden once drawWing clears WingLoading.
		if(WingLoading)
		{
			LoadingTime += Time.deltaTime;
			if(LoadingTime>=0.04f)
			{
				if(!TargetWingLoading.gameObject.activeSelf)
					TargetWingLoading.gameObject.SetActive(true);
				if(!TargetWingLoading1.gameObject.activeSelf)
					TargetWingLoading1.gameObject.SetActive(true);
				LoadingTime = 0.0f;
				TargetWingLoading.transform.Rotate(new Vector3(0,0,25.0f));
				TargetWingLoading1.transform.Rotate(new Vector3(0,0,25.0f));
			}
		}
		else
		{
			if(TargetWingLoading.gameObject.activeSelf)
				TargetWingLoading.gameObject.SetActive(false);
			if(TargetWingLoading1.gameObject.activeSelf)
				TargetWingLoading1.gameObject.SetActive(false);
		}

		// The arrows follow the active list's scroll position. Below y -40 only the down arrow
		// shows, above the limit (400 for the level-up list, 460 for the merge list) only the up
		// arrow shows, and in between both show.
		if(WingPanel.activeSelf)
		{
			if(WingItemPanel.localPosition.y<-40)
			{
				if(WingUpSprite.activeSelf)
					WingUpSprite.SetActive(false);
				if(!WingDownSprite.activeSelf)
					WingDownSprite.SetActive(true);
			}
			else if(WingItemPanel.localPosition.y>400)
			{
				if(WingDownSprite.activeSelf)
					WingDownSprite.SetActive(false);
				if(!WingUpSprite.activeSelf)
					WingUpSprite.SetActive(true);
			}
			else
			{
				if(!WingDownSprite.activeSelf)
					WingDownSprite.SetActive(true);
				if(!WingUpSprite.activeSelf)
					WingUpSprite.SetActive(true);
			}
		}
		else
		{
			if(FeatherItemPanel.localPosition.y<-40)
			{
				if(FeatherUpSprite.activeSelf)
					FeatherUpSprite.SetActive(false);
				if(!FeatherDownSprite.activeSelf)
					FeatherDownSprite.SetActive(true);
			}
			else if(FeatherItemPanel.localPosition.y>460)
			{
				if(FeatherDownSprite.activeSelf)
					FeatherDownSprite.SetActive(false);
				if(!FeatherUpSprite.activeSelf)
					FeatherUpSprite.SetActive(true);
			}
			else
			{
				if(!FeatherDownSprite.activeSelf)
					FeatherDownSprite.SetActive(true);
				if(!FeatherUpSprite.activeSelf)
					FeatherUpSprite.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Callback for a finished icon download identified by its path. Every row in either list whose
	/// "data/i/&lt;icon&gt;.jpg" path matches gets a new material at scale 85, as does every
	/// waiting material slot in WaitIcon. If the bytes still cannot be read, the row is left
	/// unchanged.
	/// </summary>
	public void Update_WingIcon(string url)
	{
		string checkurl=string.Empty;
		for(int i=0;i<WingItemArr.Count;i++)
		{
			checkurl="data/i/"+WingItemArr[i].ItemIconID+".jpg";
			if(checkurl==url)
			{
				byte[] Icon_byte=Global.netload.LoadData(checkurl,8451);
				if(Icon_byte!=null)
				{
					Texture Tex_des=Global.byte2texture(Icon_byte);
					if(Tex_des != null)
					{
						Material mat = new Material (Item_Shader);
						mat.mainTexture=Tex_des;
						WingItemArr[i].ItemTexture.material=mat;
						WingItemArr[i].ItemTexture.gameObject.transform.localScale = new Vector3(85, 85, 1);
						Tex_des=null;
					}
				}
			}
		}

		for(int i=0;i<FeatherItemArr.Count;i++)
		{
			checkurl="data/i/"+FeatherItemArr[i].ItemIconID+".jpg";
			if(checkurl==url)
			{
				byte[] Icon_byte=Global.netload.LoadData(checkurl,8451);
				if(Icon_byte!=null)
				{
					Texture Tex_des=Global.byte2texture(Icon_byte);
					if(Tex_des != null)
					{
						Material mat = new Material (Item_Shader);
						mat.mainTexture=Tex_des;
						FeatherItemArr[i].ItemTexture.material=mat;
						FeatherItemArr[i].ItemTexture.gameObject.transform.localScale = new Vector3(85, 85, 1);
						Tex_des=null;
					}
				}
			}
		}

		foreach (var keytexture in WaitIcon.Keys) {
			string tempurl=WaitIcon[keytexture];
			if (url==tempurl) {
				byte[] Icon_byte=Global.netload.LoadData(url,8451);
				if(Icon_byte!=null)
				{
					Texture Tex_des=Global.byte2texture(Icon_byte);
					if(Tex_des != null)
					{
						Material mat = new Material (Item_Shader);
						mat.mainTexture=Tex_des;
						keytexture.material=mat;
						keytexture.gameObject.transform.localScale = new Vector3(85, 85, 1);
						Tex_des=null;
					}
				}
			}
		}
	}

	/// <summary>
	/// Retry loop for rows created before their description or icon was available. Every 2 seconds
	/// it checks again and restarts itself until both exist. Then it sets the name, the owned count
	/// and the icon, scaled 90 for level-up rows (ItemType 0) and 75 for merge rows.
	/// </summary>
	IEnumerator UpdateItemDesp(WingItem wingItem,int typeid,int ItemType)
	{
		yield return new WaitForSeconds(2);
		string IconID=string.Empty;
		lock (Global.mInterClient.mItemDesp2) 
		{
			if(Global.mInterClient.mItemDesp2.ContainsKey(typeid))
			{
				IconID=ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeid].mIconID);
				wingItem.ItemLabelName=Global.mInterClient.mItemDesp2[typeid].mName;
				wingItem.ItemIconID=IconID;
				byte[] Icon_byte=Global.netload.LoadData("data/i/"+IconID+".jpg",8451);
				if(wingItem.ItemLabel!=null)
				{
					if(FeatherNum.ContainsKey(typeid))
					{
						wingItem.ItemLabel.text=wingItem.ItemLabelName+"([29c300]"+FeatherNum[typeid]+"[-])";
					}
					else
					{
						wingItem.ItemLabel.text=wingItem.ItemLabelName+"([29c300]0[-])";
					}

				}
				if(Icon_byte!=null)
				{
					Texture Tex_des=Global.byte2texture(Icon_byte);
					if(Tex_des != null)
					{
						Material mat = new Material (Item_Shader);
						mat.mainTexture=Tex_des;
						wingItem.ItemTexture.material=mat;
						if(ItemType==0)
						{
							wingItem.ItemTexture.gameObject.transform.localScale = new Vector3(90, 90, 1);
						}
						else
						{
							wingItem.ItemTexture.gameObject.transform.localScale = new Vector3(75, 75, 1);
						}
						Tex_des=null;
					}
				}
				else
				{
					StartCoroutine(UpdateItemDesp(wingItem,typeid,ItemType));
				}
			}
			else
			{
				StartCoroutine(UpdateItemDesp(wingItem,typeid,ItemType));
			}
		}

		// InitFeather selects 10847 at startup, possibly before its description exists.
		// Reselecting it once the description arrives fills in the material panel.
		if(typeid==10847 && TargetFeatherTypeID==10847)
		{
			SelectFeatherTarget("10847");
		}

	}

	/// <summary>
	/// Entry point for server data. Type 0 supplies the cost table and, on first use, selects a
	/// target. Type 1 follows a completed level-up. Type 2 follows an inventory change. Type 3
	/// carries the price, display name and request key for the paid one-step offer.
	/// </summary>
	public void RefreshData(int Type,string msg)
	{
		switch(Type)
		{
		case 0:
			//翅膀信息解析
			string[] GetWinfArr=new string[4];
			// Only the part before the first '?' is used. It is split by ';' and then '#', and the
			// parts are appended in order, so "a#b;c#d" adds a, b, c, d. Repeated calls append,
			// not replace.
			string[] splitArr=msg.Split(new char[]{ '?' },StringSplitOptions.RemoveEmptyEntries);
			GetWinfArr=splitArr[0].Split(new char[]{ ';' },StringSplitOptions.RemoveEmptyEntries);
			string[] GetArr=new string[4];
			for(int i=0;i<GetWinfArr.Length;i++)
			{
				GetArr=GetWinfArr[i].Split(new char[]{ '#' },StringSplitOptions.RemoveEmptyEntries);
				for(int s=0;s<GetArr.Length;s++)
				{
					WingParamArr.Add(GetArr[s]);
				}
			}

			if(LevelUpId==-1)
			{
				NextWingStat.gameObject.SetActive(false);
				int TargetId=310002;//翅膀类型ID
				lock (Global.mInterClient.mMainCharacter.mItems)
				{
					if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(-62))
					{
						InterItem item=(InterItem)Global.mInterClient.mMainCharacter.mItems[-62];
						if (item!=null)
						{
							//切换翅膀列表
							float targetpos=0;
							// With type t in slot -62, the next type t+1 is selected and the list
							// is scrolled 50 per step from 310002, capped so y does not go past
							// 424. For example, with t=310005 and y=300, the offset 200 becomes
							// 124. At 310012 or above, the equipped type itself is selected.
							if(item.mTypeID<310012)
							{
								SelectWingTarget((item.mTypeID+1).ToString());
								targetpos=(item.mTypeID+1-310002)*50;
								if(((Vector3)WingItemPanel.transform.localPosition).y+targetpos > 424f)
								{
									targetpos=(int)(424-((Vector3)WingItemPanel.transform.localPosition).y);
								}
								
								WingItemPanel.transform.localPosition += new Vector3(0,targetpos,0);
								// The clip range moves opposite to the panel, so the visible
								// window stays in place while the content shifts.
								WingItemPanelobj.clipRange-=new Vector4(0,targetpos,0,0);
								TargetId=(item.mTypeID+1);
							}
							else
							{
								SelectWingTarget((item.mTypeID).ToString());
								targetpos=(item.mTypeID-310002)*50;
								if(((Vector3)WingItemPanel.transform.localPosition).y+targetpos > 424f)
								{
									targetpos=(int)(424-((Vector3)WingItemPanel.transform.localPosition).y);
								}
								WingItemPanel.transform.localPosition += new Vector3(0,targetpos,0);
								WingItemPanelobj.clipRange-=new Vector4(0,targetpos,0,0);
								TargetId=item.mTypeID;
							}
						}
					}
					else
					{
						SelectWingTarget("310002");
					}
				}
				
				// Attaches the marker to the target row, showing the confirm texture when
				// WingLevelUpConfirm finds every requirement met. This runs after SelectWingTarget
				// has loaded the need values for that same target.
				for(int i=0;i<WingItemArr.Count;i++)
				{
					if(WingItemArr[i].ItemTypeID==TargetId)
					{
						NextWingStat.transform.parent=WingItemArr[i].gameObject.transform;
						NextWingStat.transform.localPosition=new Vector3(16.3f,17f,-3f);
						if(WingLevelUpConfirm(TargetId))
						{
							NextWingStat.mainTexture=NextWingStatConfirm;
						}
						else
						{
							NextWingStat.mainTexture=NextWingStatUnConfirm;
						}
						NextWingStat.gameObject.SetActive(true);
					}
				}
			}
			break;
		//升级翅膀
		case 1:
			// The activated level is refreshed first, so the sprite state chosen by
			// SelectWingTarget below reflects the new item.
			WingActivating();
			int TargetId_LevelUp=310002;//翅膀类型ID
			NextWingStat.gameObject.SetActive(false);
			lock (Global.mInterClient.mMainCharacter.mItems)
			{
				if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(-62))
				{
					InterItem item=(InterItem)Global.mInterClient.mMainCharacter.mItems[-62];
					if (item!=null)
					{
						//切换翅膀列表
						if(item.mTypeID<310012)
						{
							SelectWingTarget((item.mTypeID+1).ToString());
							int targetpos=(item.mTypeID+1-310002)*50;
							if(((Vector3)WingItemPanel.transform.localPosition).y+targetpos > 424f)
							{
								targetpos=(int)(424-((Vector3)WingItemPanel.transform.localPosition).y);
							}

							WingItemPanel.transform.localPosition += new Vector3(0,targetpos,0);
							WingItemPanelobj.clipRange-=new Vector4(0,targetpos,0,0);
							TargetId_LevelUp=(item.mTypeID+1);
						}
						else
						{
							SelectWingTarget((item.mTypeID).ToString());
							int targetpos=(item.mTypeID-310002)*50;
							if(((Vector3)WingItemPanel.transform.localPosition).y+targetpos > 424f)
							{
								targetpos=(int)(424-((Vector3)WingItemPanel.transform.localPosition).y);
							}
							WingItemPanel.transform.localPosition += new Vector3(0,targetpos,0);
							WingItemPanelobj.clipRange-=new Vector4(0,targetpos,0,0);
							TargetId_LevelUp=item.mTypeID;
						}
					}

				}
				else
				{
					// With nothing in slot -62, the current target is reselected to refresh its
					// display.
					SelectWingTarget(TargetWingTypeID.ToString());
				}
			}
			for(int i=0;i<WingItemArr.Count;i++)
			{
				if(WingItemArr[i].ItemTypeID==TargetId_LevelUp)
				{
					NextWingStat.transform.parent=WingItemArr[i].gameObject.transform;
					NextWingStat.transform.localPosition=new Vector3(16.3f,17f,-3f);
					if(WingLevelUpConfirm(TargetId_LevelUp))
					{
						NextWingStat.mainTexture=NextWingStatConfirm;
					}
					else
					{
						NextWingStat.mainTexture=NextWingStatUnConfirm;
					}
					NextWingStat.gameObject.SetActive(true);
				}
			}
			break;
		//物品更新
		case 2:
			FeatherStatisticalCont();
			SelectFeatherTarget(TargetFeatherTypeID.ToString());
			break;
		case 3:
			//0-需要的元宝#1-对象名称#2-对象itemid
			string[] splitArr1=msg.Split(new char[]{ '?' },StringSplitOptions.RemoveEmptyEntries);
			splitArr1=splitArr1[0].Split(new char[]{ '#' },StringSplitOptions.RemoveEmptyEntries);
			int.TryParse(splitArr1[0],out needYuanBao);
			if(needYuanBao<=0)
			{
				FastLevelNeedYuanBao.text="[fbc501]0[-] 兑换翅膀材料一键升级";
			}
			else
			{
				FastLevelNeedYuanBao.text="[fbc501]"+needYuanBao+"[-] 兑换翅膀材料一键升级";
			}

			FastTagetName=splitArr1[1];
			int.TryParse(splitArr1[2],out FastLevelKey);

			break;
		}
	}

	/// <summary>
	/// Builds eleven rows for 310002..310012, spaced 100 apart from y 161 down to -839, each
	/// calling SelectWingTarget with its type ID when clicked. Rows whose description or icon is
	/// missing are completed later by UpdateItemDesp.
	/// </summary>
	void InitWing()
	{
		//初始化翅膀列表
		int starttypeid=310002;
		string chType=string.Empty;
		float nextpos=-100;
		for(int i=0;i<11;i++)
		{
			int typeid=starttypeid+i;
			GameObject ress=(GameObject)Instantiate(Res_WingItem);
			ress.transform.parent=WingItemPanel;
			ress.transform.localPosition = new Vector3(0, 161+nextpos*i, -1);
			ress.transform.localScale = Vector3.one;
			WingItem wings=ress.GetComponent<WingItem>();
			wings.target = this.gameObject;
			wings.functionName = "SelectWingTarget";
			wings.Msg=typeid.ToString();
			wings.ItemTypeID=typeid;
			WingItemArr.Add(wings);

			lock (Global.mInterClient.mItemDesp2) 
			{
			if(Global.mInterClient.mItemDesp2.ContainsKey(typeid))
			{
				chType=ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeid].mIconID);
				wings.ItemLabelName=Global.mInterClient.mItemDesp2[typeid].mName;
				wings.ItemIconID=chType;
			}
			else
			{
				chType=typeid.ToString();
				wings.ItemIconID=chType;
				StartCoroutine(UpdateItemDesp(wings,typeid,0));
				continue;
			}
				byte[] Icon_byte=Global.netload.LoadData("data/i/"+chType+".jpg",8451);
				if(Icon_byte!=null)
				{
					Texture Tex_des=Global.byte2texture(Icon_byte);
					if(Tex_des != null)
					{
						Material mat = new Material (Item_Shader);
						mat.mainTexture=Tex_des;
						wings.ItemTexture.material=mat;
						wings.ItemTexture.gameObject.transform.localScale = new Vector3(90, 90, 1);
						Tex_des=null;
					}
				}
				else
				{
					StartCoroutine(UpdateItemDesp(wings,typeid,0));
				}
			}
		}
	}

	/// <summary>
	/// Makes a type the level-up target and redraws the panel: preview animation, marker, stats,
	/// the three material icons and the requirement labels. It does nothing while the one-step
	/// offer panel is open. A parse failure yields type 0, which matches no row.
	/// </summary>
	public void SelectWingTarget(string strMsg)
	{
		//已经购买了下级
		if (FastLevel.activeSelf) {
			return;
		}

		int TypeID=0;
		int.TryParse(strMsg,out TypeID);
		
		string chType=string.Empty;

		// Setting both flags makes drawWing blank the previews and start loading the new animation
		// on its next step.
		LoadWing=true;
		ReLoadWing=true;
		TargetWingTypeID=TypeID;
		WaitIcon.Clear();
		// Loads need_Coin, need_FeatherEx, need_FeatherID and LevelUpId for this target.
		// Everything below that checks requirements depends on these values.
		WingTargetParam();
		// Cancels a pending description retry from an earlier selection, so only one retry loop
		// runs.
		StopCoroutine("RefreshItemDesp");

		for(int i=0;i<WingItemArr.Count;i++)
		{
			if(WingItemArr[i].ItemTypeID==TargetWingTypeID)
			{
				if(WingLevelUpConfirm(TargetWingTypeID))
				{
					NextWingStat.mainTexture=NextWingStatConfirm;
				}
				else
				{
					NextWingStat.mainTexture=NextWingStatUnConfirm;
				}
				NextWingStat.gameObject.SetActive(true);
			}
		}

		for(int i=0;i<WingItemArr.Count;i++)
		{
			if(WingItemArr[i].Msg==strMsg)
			{
				SelectSprite.parent=WingItemArr[i].gameObject.transform;
				SelectSprite.transform.localPosition = new Vector3(0f, 0f, -2f);
				SelectSprite.gameObject.SetActive(true);
				break;
			}
		}

		// Types 310004..310010 scroll the list so the row sits near the top, at 100 per step from
		// 310004. For example, 310006 scrolls to y 200.
		if(TargetWingTypeID>310003 && TargetWingTypeID<310011)
		{
			float target=(TargetWingTypeID-310004)*100;
			StartCoroutine(MoveWingItems(target));
		}

		TargetLevel.text=Str_TargetLevel;
		LevelLevel.text=TargetLevel.text;

		// Shows one sprite when the target is above the highest type stored by WingActivating, and
		// the other sprite otherwise.
		if(TargetWingTypeID>PlayerPrefs.GetInt("WingActivatingLevel_"+Global.mInterClient.mMainCharacter.mName))
		{
			WingActivatingStat.spriteName="weijihuo";
		}
		else
		{
			WingActivatingStat.spriteName="yijihuo";
		}

		lock (Global.mInterClient.mItemDesp2) 
		{
			if(Global.mInterClient.mItemDesp2.ContainsKey(TypeID))
			{
				InterItemDef itemdef=Global.mInterClient.mItemDesp2[TypeID];
				if(itemdef!=null)
				{
					Attacks.text = itemdef.mDCMax.ToString();
					Magic.text = itemdef.mMCMax.ToString();
					Taoism.text = itemdef.mSCMax.ToString();
					Life.text =	itemdef.mMaxHp.ToString();
					AttacksDefense.text = itemdef.mACMax.ToString();
					MagicDefense.text = itemdef.mMACMax.ToString();
					
					if(Global.mInterClient.mItemDesp2.ContainsKey(TargetWingTypeID))
					{
						chType=ToolsID2String.tran(Global.mInterClient.mItemDesp2[TargetWingTypeID].mIconID);
						int.TryParse(chType,out WingIconID);
						TargetName.text=WingNameHander(Global.mInterClient.mItemDesp2[TargetWingTypeID].mName);
						LevelName.text=TargetName.text;
					}
					
					if(Global.mInterClient.mItemDesp2.ContainsKey(TargetWingTypeID-1))
					{
						chType=ToolsID2String.tran(Global.mInterClient.mItemDesp2[TargetWingTypeID-1].mIconID);
						WingMateriallabel1.text=Global.mInterClient.mItemDesp2[TargetWingTypeID-1].mName;
						// Red here marks the previous-level requirement as not met.
						// WingStatisticalCont turns it white when that type is in slot -62, and
						// later code reads this colour as the flag for that condition.
						WingMateriallabel1.color=Color.red;
					}
					else
					{
						chType=(TargetWingTypeID-1).ToString();
					}

					// Material slots map the previous type, the required feather type and 19057 to
					// the three textures. A type without a description gets its material cleared,
					// and an icon not yet downloaded is queued in WaitIcon.
					Dictionary<int,UITexture> MaterialTexture=new Dictionary<int,UITexture>();
					MaterialTexture.Add(TargetWingTypeID-1,MaterialTexture1);
					MaterialTexture.Add(need_FeatherID,MaterialTexture2);
					MaterialTexture.Add(19057,MaterialTexture3);
					MaterialItem1TypeId=TargetWingTypeID-1;
					MaterialItem2TypeId=need_FeatherID;
					foreach (var item in MaterialTexture.Keys) {
						if(Global.mInterClient.mItemDesp2.ContainsKey(item))
						{
							chType=ToolsID2String.tran(Global.mInterClient.mItemDesp2[item].mIconID);
							if(item==TargetWingTypeID)
								WingMateriallabel1.text=Global.mInterClient.mItemDesp2[TargetWingTypeID-1].mName;
						}
						else
						{
							MaterialTexture[item].material=null;
							continue;
						}

						byte[] Icon_byte=Global.netload.LoadData("data/i/"+chType+".jpg",8451);
						if(Icon_byte!=null)
						{
							Texture Tex_des=Global.byte2texture(Icon_byte);
							if(Tex_des != null)
							{
								Material mat = new Material (Item_Shader);
								mat.mainTexture=Tex_des;
								MaterialTexture[item].material=mat;
								MaterialTexture[item].gameObject.transform.localScale = new Vector3(85, 85, 1);
								Tex_des=null;
							}
						}
						else
						{
							WaitIcon[MaterialTexture[item]]="data/i/"+chType+".jpg";
						}
					}
				}
			}
			else
			{
				// Unknown type: its description is requested, and RefreshItemDesp reselects the
				// target once it has arrived.
				Global.mInterClient.GetItemDesp(TypeID,string.Empty);
				StartCoroutine("RefreshItemDesp");
			}
		}
		WingStatisticalCont();
	}

	/// <summary>
	/// Polls every 2 seconds until the current target's description is cached, then reruns
	/// SelectWingTarget. It is started by name so SelectWingTarget can stop it.
	/// </summary>
	IEnumerator RefreshItemDesp()
	{
		yield return new WaitForSeconds(2);
		lock (Global.mInterClient.mItemDesp2) 
		{
			if(Global.mInterClient.mItemDesp2.ContainsKey(TargetWingTypeID))
			{
				SelectWingTarget(TargetWingTypeID.ToString());
			}
			else
			{
				StartCoroutine("RefreshItemDesp");
			}
		}
	}

	/// <summary>
	/// Each type in 310002..310012 needs one feather of type 10847..10857 (target minus 299155) and
	/// a request code of 1102..1112. The coin and 19057 counts come from WingParamArr. Other types
	/// leave the previous values unchanged. An index past the end of WingParamArr throws if case 0
	/// data has not arrived.
	/// </summary>
	private void WingTargetParam()
	{
		//设置目标层级的OFFER ICONID 需求数据
		switch(TargetWingTypeID)
		{
		case 310002:
			need_Feather=1;
			int.TryParse(WingParamArr[1],out need_FeatherEx);
			int.TryParse(WingParamArr[0],out need_Coin);
			Str_TargetLevel="【二级】";
			Str_NeedFeatherLevel="二级";
			need_FeatherID=10847;
			LevelUpId=1102;
			break;
		case 310003:
			need_Feather=1;
			int.TryParse(WingParamArr[3],out need_FeatherEx);
			int.TryParse(WingParamArr[2],out need_Coin);
			Str_TargetLevel="【三级】";
			Str_NeedFeatherLevel="三级";
			need_FeatherID=10848;
			LevelUpId=1103;
			break;
		case 310004:
			need_Feather=1;
			int.TryParse(WingParamArr[5],out need_FeatherEx);
			int.TryParse(WingParamArr[4],out need_Coin);
			Str_TargetLevel="【四级】";
			Str_NeedFeatherLevel="四级";
			need_FeatherID=10849;
			LevelUpId=1104;
			break;
		case 310005:
			need_Feather=1;
			int.TryParse(WingParamArr[7],out need_FeatherEx);
			int.TryParse(WingParamArr[6],out need_Coin);
			Str_TargetLevel="【五级】";
			Str_NeedFeatherLevel="五级";
			need_FeatherID=10850;
			LevelUpId=1105;
			break;
		case 310006:
			need_Feather=1;
			int.TryParse(WingParamArr[9],out need_FeatherEx);
			int.TryParse(WingParamArr[8],out need_Coin);
			Str_TargetLevel="【六级】";
			Str_NeedFeatherLevel="六级";
			need_FeatherID=10851;
			LevelUpId=1106;
			break;
		case 310007:
			need_Feather=1;
			int.TryParse(WingParamArr[11],out need_FeatherEx);
			int.TryParse(WingParamArr[10],out need_Coin);
			Str_TargetLevel="【七级】";
			Str_NeedFeatherLevel="七级";
			need_FeatherID=10852;
			LevelUpId=1107;
			break;
		case 310008:
			need_Feather=1;
			int.TryParse(WingParamArr[13],out need_FeatherEx);
			int.TryParse(WingParamArr[12],out need_Coin);
			Str_TargetLevel="【八级】";
			Str_NeedFeatherLevel="八级";
			need_FeatherID=10853;
			LevelUpId=1108;
			break;
		case 310009:
			need_Feather=1;
			int.TryParse(WingParamArr[15],out need_FeatherEx);
			int.TryParse(WingParamArr[14],out need_Coin);
			Str_TargetLevel="【九级】";
			Str_NeedFeatherLevel="九级";
			need_FeatherID=10854;
			LevelUpId=1109;
			break;
		case 310010:
			need_Feather=1;
			int.TryParse(WingParamArr[17],out need_FeatherEx);
			int.TryParse(WingParamArr[16],out need_Coin);
			Str_TargetLevel="【十级】";
			Str_NeedFeatherLevel="十级";
			need_FeatherID=10855;
			LevelUpId=1110;
			break;
		case 310011:
			need_Feather=1;
			int.TryParse(WingParamArr[19],out need_FeatherEx);
			int.TryParse(WingParamArr[18],out need_Coin);
			Str_TargetLevel="【十一级】";
			Str_NeedFeatherLevel="十一级";
			need_FeatherID=10856;
			LevelUpId=1111;
			break;
		case 310012:
			need_Feather=1;
			int.TryParse(WingParamArr[21],out need_FeatherEx);
			int.TryParse(WingParamArr[20],out need_Coin);
			Str_TargetLevel="【十二级】";
			Str_NeedFeatherLevel="十二级";
			need_FeatherID=10857;
			LevelUpId=1112;
			break;
		}
	}

	/// <summary>
	/// Returns true only when slot -62 holds type WingId-1 and the stacks in positions 0..99 or
	/// slot -62 cover need_Feather of need_FeatherID, need_FeatherEx of 19057, and need_Coin of the
	/// character's money. The need values come from the last WingTargetParam call, not from WingId.
	/// </summary>
	bool WingLevelUpConfirm(int WingId)
	{
		bool ConfirmLevelUp=false;
		int FeatherValue=0;
		int FeatherExValue=0;
		InterItem item;
		lock (Global.mInterClient.mMainCharacter.mItems)
		{
			if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(-62))
			{
				item=(InterItem)Global.mInterClient.mMainCharacter.mItems[-62];
				if(item.mTypeID!=WingId-1)
				{
					return ConfirmLevelUp;
				}
			}
			else
			{
				return ConfirmLevelUp;
			}
			
		}

		lock (Global.mInterClient.mMainCharacter.mItems) 
		{
			foreach(var itemobj in Global.mInterClient.mMainCharacter.mItems.Values) {
				item=(InterItem)itemobj;
				if(item!=null)
				{

					if(item.mPosition>=0 && item.mPosition<100 || item.mPosition==-62)
					{

						switch(item.mTypeID)
						{
						case 10846:
						case 10847:
						case 10848:
						case 10849:
						case 10850:
						case 10851:
						case 10852:
						case 10853:
						case 10854:
						case 10855:
						case 10856:
						case 10857:
							if (item.mTypeID==need_FeatherID)
							{
								FeatherValue+=item.mZipNum;
							}
							break;
						case 19057:
							FeatherExValue+=item.mZipNum;
							break;
						}
						if(item.mTypeID==WingId-1 && item.mPosition==-62)
						{
							ConfirmLevelUp=true;
						}
					}
				}
			}
			
		}
		
		if(FeatherValue < need_Feather || Global.mInterClient.mMainCharacter.mGameMoney < need_Coin || FeatherExValue < need_FeatherEx)
		{
			ConfirmLevelUp=false;
		}
		
		return ConfirmLevelUp;
	}

	/// <summary>
	/// Counts the same materials as WingLevelUpConfirm for the current target and colours each
	/// label. When the previous level is in slot -62 (label 1 white), a shortfall is shown as
	/// have/need, e.g. "2/5" before the level text. Otherwise only the name is shown.
	/// ConfirmLevelUp becomes true on that slot match and false on any shortfall, and LevelUp reads
	/// it.
	/// </summary>
	private void WingStatisticalCont()
	{
		int FeatherValue=0;
		int FeatherExValue=0;
		InterItem item;
		//统计物品数量
		lock (Global.mInterClient.mMainCharacter.mItems) 
		{
			foreach(var itemobj in Global.mInterClient.mMainCharacter.mItems.Values) {
				item=(InterItem)itemobj;
				if(item!=null)
				{
					
					if(item.mPosition>=0 && item.mPosition<100 || item.mPosition==-62)
					{
						switch(item.mTypeID)
						{
						case 10846:
						case 10847:
						case 10848:
						case 10849:
						case 10850:
						case 10851:
						case 10852:
						case 10853:
						case 10854:
						case 10855:
						case 10856:
						case 10857:
							if (item.mTypeID==need_FeatherID)
							{
								FeatherValue+=item.mZipNum;
							}
							break;
						case 19057:
							FeatherExValue+=item.mZipNum;
							break;
						}

						if(item.mTypeID==TargetWingTypeID-1 && item.mPosition==-62)
						{
							ConfirmLevelUp=true;
							WingMateriallabel1.color=Color.white;
						}
					}
				}
			}
			
		}

		if(FeatherValue>=need_Feather)
		{
			WingMateriallabel2.text=Str_NeedFeatherLevel+"羽毛";
			WingMateriallabel2.color=Color.white;
		}
		else
		{
			if(WingMateriallabel1.color==Color.white)
			{
				WingMateriallabel2.text=FeatherValue+"/"+need_Feather+Str_NeedFeatherLevel+"羽毛";
			}
			else
			{
				WingMateriallabel2.text=Str_NeedFeatherLevel+"羽毛";
			}
			WingMateriallabel2.color=Color.red;
			ConfirmLevelUp=false;
		}
		
		if(Global.mInterClient.mMainCharacter.mGameMoney >= need_Coin)
		{
			WingMateriallabel4.text="金币";
			WingMateriallabel4.color=Color.white;
		}
		else
		{
			if(WingMateriallabel1.color==Color.white)
			{
				WingMateriallabel4.text=Global.mInterClient.mMainCharacter.mGameMoney+"/"+need_Coin+"金币";
			}
			else
			{
				WingMateriallabel4.text="金币";
			}
			WingMateriallabel4.color=Color.red;
			ConfirmLevelUp=false;
		}

		if(FeatherExValue>=need_FeatherEx)
		{
			WingMateriallabel3.text="羽灵";
			WingMateriallabel3.color=Color.white;
		}
		else
		{
			if(WingMateriallabel1.color==Color.white)
			{
				WingMateriallabel3.text=FeatherExValue+"/"+need_FeatherEx+"羽灵";
			}
			else
			{
				WingMateriallabel3.text="羽灵";
			}
			WingMateriallabel3.color=Color.red;
			ConfirmLevelUp=false;
		}
		LevelUpButton.spriteName="up";
	}
	
	/// <summary>
	/// Time-based frame stepping. Each loop pass advances mTick by 0.09 s, so a 0.2 s frame shows
	/// about two animation frames. On reload, the previews are blanked and the animation
	/// "in/&lt;icon ID&gt;" is requested. Once its sprite collection exists, both previews, and the
	/// offer preview while it is visible, show frame 1..14 in a cycle.
	/// </summary>
	void drawWing()
	{
		if (LoadWing) {
			Sp_time +=Time.deltaTime;

			while(mTick<Sp_time)
			{
				if (ReLoadWing) {
					TargetWing.Collection=tk2dSpriteDefault;
					TargetWing.SetSprite("default");
					TargetWing1.Collection=tk2dSpriteDefault;
					TargetWing1.SetSprite("default");
					WingLoading=true;
					WingAnim=null;
					string name="in/"+WingIconID.ToString();
					ReLoadWing=false;
					WingAnim=mLoader.LoadAnim(name,false);
				}
				
				if(WingAnim!=null)
				{
					tk2dSpriteCollectionData data=WingAnim.GetGameObject();
					if(data!=null)
					{
						WingLoading=false;
						if(TargetWing.Collection!=data)
						{
							TargetWing.Collection=data;
						}

						if(TargetWing1.Collection!=data)
						{
							TargetWing1.Collection=data;
						}
						TargetWing.SetSprite(WingmFrame.ToString());
						TargetWing1.SetSprite(WingmFrame.ToString());

						//飞翔的翅膀
						if(FastLevelTexture.gameObject.activeSelf && FastLevelTexture.Collection!=tk2dSpriteDefault)
						{
							FastLevelTexture.SetSprite(WingmFrame.ToString());
						}
						else if(FastLevelTexture.gameObject.activeSelf && FastLevelTexture.Collection==tk2dSpriteDefault)
						{
							FastLevelTexture.Collection=data;
						}

						WingmFrame++;
						if(WingmFrame>14)
							WingmFrame=1;
					}
				}
				
				mTick += mGap;
			}
		}
	}

	/// <summary>
	/// Three outcomes. If the previous level is not in slot -62, an alert chosen by LevelUpId is
	/// shown. If all materials are present, LevelUpId is sent and the effect and sound play.
	/// Otherwise the paid offer panel opens and "101" is sent, which leads to RefreshData case 3
	/// filling in its price.
	/// </summary>
	void LevelUp()
	{
		//已经购买了下级
		if (FastLevel.activeSelf) {
			return;
		}

		if(LevelUpId==-1)
		{
			Global.Alert("请选择升级对象！！！");
		}
		else
		{
			if(WingMateriallabel1.color!=Color.white )
			{
				switch(LevelUpId)
				{
				case 1102:
					Global.Alert("需要装备一级翅膀！！！");
					break;
				case 1112:
					if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(-62))
					{
						lock (Global.mInterClient.mMainCharacter.mItems)
						{
							InterItem item=(InterItem)Global.mInterClient.mMainCharacter.mItems[-62];
							if(item.mTypeID==310012)
								Global.Alert("你已装备最高级翅膀！！！");
							else
								Global.Alert("需要装备上一级翅膀！！！");
						}
					}else
						Global.Alert("需要装备上一级翅膀！！！");
					break;
				default:
					Global.Alert("需要装备上一级翅膀！！！");
					break;
				}
			}
			else if(ConfirmLevelUp)
			{
				Global.mInterClient.IconTalk("chibang",string.Empty,LevelUpId.ToString());
				// Any earlier effect is destroyed first, so repeated level-ups leave only one
				// effect object.
				if(WingLevelUpEffect!=null)
					UnityEngine.Object.Destroy(WingLevelUpEffect);
				WingLevelUpEffect=(GameObject)Instantiate (Res_WingLevelUpEffect);
				WingLevelUpEffect.transform.parent=WingPanel.transform;
				WingLevelUpEffect.transform.localPosition = new Vector3(-137,-70, -3);
				WingLevelUpEffect.transform.localScale = new Vector3(40.7f, 40.7f, 40.7f);
				this.audio.Play();
			}
			else
			{
				FastLevel.SetActive(true);
				FastLevelTexture.Collection=TargetWing.Collection;
				FastLevelTexture.gameObject.SetActive(true);

				FastLevelYuanBao.text=Global.mInterClient.mMainCharacter.mVCoin.ToString();
				FastLevelTarget.text=Str_TargetLevel+LevelName.text;
				Global.mInterClient.IconTalk("chibang",string.Empty,"101");
			}
		}
	}

	/// <summary>
	/// Works only after RefreshData case 3 has set a nonzero key. The panel is closed in every
	/// case. The request is sent only if the character's mVCoin covers needYuanBao, and the key is
	/// then zeroed so a second click sends nothing.
	/// </summary>
	void YuanBaoLevelUp()
	{
		if(FastLevelKey==0)
			return;
		CloseFastLevel();
		if(Global.mInterClient.mMainCharacter.mVCoin<needYuanBao)
		{
			Global.Alert("亲~一键升级成"+FastTagetName+"需要元宝"+needYuanBao+"，元宝不足啦，咱去充值吧！");
		}
		else
		{
			WingLevelUpEffect=(GameObject)Instantiate (Res_WingLevelUpEffect);
			WingLevelUpEffect.transform.parent=WingPanel.transform;
			WingLevelUpEffect.transform.localPosition = new Vector3(-137,-70, -3);
			WingLevelUpEffect.transform.localScale = new Vector3(40.7f, 40.7f, 40.7f);
			this.audio.Play();
			Global.mInterClient.IconTalk("chibang",string.Empty,FastLevelKey.ToString());
			FastLevelKey=0;
		}
	}

	/// <summary>
	/// Hides the offer panel and resets its preview to the default sprite and empty texts, so the
	/// next LevelUp starts clean and SelectWingTarget and ChangePanel accept input again.
	/// </summary>
	void CloseFastLevel()
	{
		FastLevel.SetActive(false);
		FastLevelTexture.Collection=tk2dSpriteDefault;
		FastLevelTexture.SetSprite("default");
		FastLevelTexture.gameObject.SetActive(false);
		FastLevelNeedYuanBao.text=string.Empty;
		FastLevelYuanBao.text=string.Empty;
		FastLevelTarget.text=string.Empty;
	}

	/// <summary>
	/// Posts a Msgparam with msgType 5890 to Global.mUIReceive's "uiToui" handler.
	/// </summary>
	void reloads()
	{
		GarteRel.Msgparam msg = new Msgparam ();
		msg.msgType = 5890;
		
		Global.mUIReceive.SendMessage("uiToui", msg);
	}

	/// <summary>
	/// Removes every "(n级)" marker for n from 1 to 12, so a name such as "X(3级)" is shown as "X".
	/// Null or empty input is returned as is.
	/// </summary>
	private string WingNameHander(string desp)
	{
		if(!string.IsNullOrEmpty(desp))
		{
			for(int i=1;i<13;i++)
			{
				desp=desp.Replace("("+i+"级)",string.Empty);
			}
		}
		return desp;
	}

	/// <summary>
	/// Stores the highest item type between 310000 and 310020 found anywhere in mItems, or 0 if
	/// there is none, under a PlayerPrefs key built from the character's name. SelectWingTarget
	/// compares targets against this value.
	/// </summary>
	private void WingActivating()
	{
		int ActivatingTypeID=0;
		
		lock (Global.mInterClient.mMainCharacter.mItems)
		{
			foreach(var itemobj in Global.mInterClient.mMainCharacter.mItems.Values) {
				InterItem item=(InterItem)itemobj;

				if(item.mTypeID>310000 && item.mTypeID<310020 && item.mTypeID>ActivatingTypeID)
				{
					ActivatingTypeID=item.mTypeID;
				}
			}
		}
		
		PlayerPrefs.SetInt("WingActivatingLevel_"+Global.mInterClient.mMainCharacter.mName, ActivatingTypeID);
	}

	/// <summary>
	/// Maps a material slot index to the type to show in the tip panel: 0 is the previous level, 1
	/// the required feather, 2 is 19057, and 3 is 19000. A failed parse gives 0, and any other
	/// index shows nothing.
	/// </summary>
	public void WingTip(string _MaterialItemid)
	{
		int itemId=-1;
		int.TryParse(_MaterialItemid,out itemId);
		switch(itemId)
		{
		case 0:
			WingTips(MaterialItem1TypeId);
			break;
		case 1:
			WingTips(MaterialItem2TypeId);
			break;
		case 2:
			WingTips(19057);
			break;
		case 3:
			WingTips(19000);
			break;
		}
	}

	private void WingTips(int typeId)
	{
		itemTipPanel.Tip_Click ();
		itemTipPanel.Init(null, typeId, string.Empty, 0, -1);
	}

	/// <summary>
	/// Scrolls the level-up list 15 units per frame toward target, moving the clip range opposite.
	/// It stops once y is within 10 of target. Because that window is 20 wide and the step is 15,
	/// it cannot be skipped. An existing SpringPanel is removed first so it does not pull against
	/// the movement.
	/// </summary>
	IEnumerator MoveWingItems(float target)
	{
		bool MoveOver=true;
		if((WingItemPanel.transform.localPosition.y<(target+10) && WingItemPanel.transform.localPosition.y>target) 
		   || (WingItemPanel.transform.localPosition.y>(target-10) && WingItemPanel.transform.localPosition.y<target))
		{
			MoveOver=false;
		}
		else
		{
			SpringPanel sp=WingItemPanel.GetComponent<SpringPanel>();
			if(sp!=null)
			{
				Destroy(sp);
			}
		}

		while(MoveOver)
		{
			if(WingItemPanel.transform.localPosition.y>target)
			{
				WingItemPanel.transform.localPosition-=new Vector3(0,15,0);
				WingItemPanelobj.clipRange+=new Vector4(0,15,0,0);
			}
			else
			{
				WingItemPanel.transform.localPosition+=new Vector3(0,15,0);
				WingItemPanelobj.clipRange-=new Vector4(0,15,0,0);
			}
			if((WingItemPanel.transform.localPosition.y<(target+10) && WingItemPanel.transform.localPosition.y>=target) 
			   || (WingItemPanel.transform.localPosition.y>(target-10) && WingItemPanel.transform.localPosition.y<target))
			{
				MoveOver=false;
			}
			// Yielding a plain value waits one frame between steps.
			yield return false;
		}
	}

	/// <summary>
	/// Counts owned stacks first so new rows show them. It then builds rows for 10847..10857,
	/// spaced 100 apart from y 171, each calling SelectFeatherTarget when clicked, and selects
	/// 10847 last.
	/// </summary>
	void InitFeather()
	{
		//初始化
		float yPosition=-100;
		string chType=string.Empty;
		FeatherStatisticalCont();
		for(int i=1;i<12;i++)
		{
			int typeid=10846+i;
			GameObject ress=(GameObject)Instantiate(Res_FeatherItem);
			ress.transform.parent=FeatherItemPanel;
			ress.transform.localPosition = new Vector3(0, 171+yPosition*(i-1), -1);
			ress.transform.localScale = Vector3.one;

			WingItem wings=ress.GetComponent<WingItem>();
			wings.target = this.gameObject;
			wings.functionName = "SelectFeatherTarget";
			wings.Msg=typeid.ToString();
			wings.ItemTypeID=typeid;
			FeatherItemArr.Add(wings);
			lock (Global.mInterClient.mItemDesp2) 
			{
				if(Global.mInterClient.mItemDesp2.ContainsKey(typeid))
				{
					chType=ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeid].mIconID);
					wings.ItemLabelName=Global.mInterClient.mItemDesp2[typeid].mName;
					wings.ItemLabel.text=wings.ItemLabelName+"([29c300]0[-])";
					wings.ItemIconID=chType;
				}
				else
				{
					chType=typeid.ToString();
					wings.ItemIconID=chType;
					StartCoroutine(UpdateItemDesp(wings,typeid,1));
					continue;
				}

				if(FeatherNum.ContainsKey(typeid))
				{
					wings.ItemLabel.text=wings.ItemLabelName+"([29c300]"+FeatherNum[typeid]+"[-])";
				}

				byte[] Icon_byte=Global.netload.LoadData("data/i/"+chType+".jpg",8451);
				if(Icon_byte!=null)
				{
					Texture Tex_des=Global.byte2texture(Icon_byte);
					if(Tex_des != null)
					{
						Material mat = new Material (Item_Shader);
						mat.mainTexture=Tex_des;
						wings.ItemTexture.material=mat;
						wings.ItemTexture.gameObject.transform.localScale = new Vector3(75, 75, 1);
						Tex_des=null;
					}
				}
				else
				{
					StartCoroutine(UpdateItemDesp(wings,typeid,1));
				}
			}
		}

		SelectFeatherTarget("10847");
	}

	/// <summary>
	/// Selects merge target t and shows t's icon and name as the result. The three input slots show
	/// type t-1. ConfirmSynthesis is set only when at least 3 of t-1 are owned. "10846" is ignored,
	/// having no input type in this list.
	/// </summary>
	private void SelectFeatherTarget(string strMsg)
	{
		if(strMsg=="10846")
			return;

		int TypeID=0;
		int.TryParse(strMsg,out TypeID);

		string chType=string.Empty;
		TargetFeatherTypeID=TypeID;
		FeatherStatisticalCont();
		// Cancels a pending retry, which is started by name, so reselecting does not stack retry
		// loops.
		StopCoroutine("FeatherWaitItemDef");
		
		for(int i=0;i<FeatherItemArr.Count;i++)
		{
			if(FeatherItemArr[i].Msg==strMsg)
			{
				FeatherSelectSprite.parent=FeatherItemArr[i].gameObject.transform;
				FeatherSelectSprite.transform.localPosition = new Vector3(0f, 0f, -2f);
				FeatherSelectSprite.gameObject.SetActive(true);
				break;
			}
		}

		// Targets 10848..10855 scroll the list at 80 per step from 10848; for example, 10850
		// scrolls to y 160.
		if(TargetFeatherTypeID>10847 && TargetFeatherTypeID<10856)
		{
			float target=(TargetFeatherTypeID-10848)*80;
			StartCoroutine(MoveFeatherItems(target));
		}

		lock (Global.mInterClient.mItemDesp2) 
		{
			if(Global.mInterClient.mItemDesp2.ContainsKey(TypeID))
			{
				InterItemDef itemdef=Global.mInterClient.mItemDesp2[TypeID];
				if(itemdef!=null)
				{
					if(Global.mInterClient.mItemDesp2.ContainsKey(TargetFeatherTypeID))
					{
						chType=ToolsID2String.tran(Global.mInterClient.mItemDesp2[TargetFeatherTypeID].mIconID);
						FeatherMateriallabel4.text=Global.mInterClient.mItemDesp2[TargetFeatherTypeID].mName;
					}
					else
					{
						chType=TargetFeatherTypeID.ToString();
					}
					byte[] Icon_byte=Global.netload.LoadData("data/i/"+chType+".jpg",8451);
					if(Icon_byte!=null)
					{
						Texture Tex_des=Global.byte2texture(Icon_byte);
						if(Tex_des != null)
						{
							Material mat = new Material (Item_Shader);
							mat.mainTexture=Tex_des;
							FeatherMaterialTexture4.material=mat;
							FeatherMaterialTexture4.gameObject.transform.localScale = new Vector3(85, 85, 1);
							Tex_des=null;
						}
					}
				}



				TypeID-=1;

				// If the input type's description is missing, the input slots are left unfilled
				// and FeatherWaitItemDef retries the whole selection after 2 seconds.
				if(!Global.mInterClient.mItemDesp2.ContainsKey(TypeID))
				{
					StartCoroutine("FeatherWaitItemDef");
					return;
				}

				itemdef=Global.mInterClient.mItemDesp2[TypeID];
				if(itemdef!=null)
				{
					if(Global.mInterClient.mItemDesp2.ContainsKey(TypeID))
					{
						chType=ToolsID2String.tran(Global.mInterClient.mItemDesp2[TypeID].mIconID);
						FeatherMateriallabel1.text=Global.mInterClient.mItemDesp2[TypeID].mName;
						FeatherMateriallabel2.text=Global.mInterClient.mItemDesp2[TypeID].mName;
						FeatherMateriallabel3.text=Global.mInterClient.mItemDesp2[TypeID].mName;
					}
					else
					{
						chType=TargetFeatherTypeID.ToString();
					}
					byte[] Icon_byte=Global.netload.LoadData("data/i/"+chType+".jpg",8451);
					if(Icon_byte!=null)
					{
						Texture Tex_des=Global.byte2texture(Icon_byte);
						if(Tex_des != null)
						{
							Material mat = new Material (Item_Shader);
							mat.mainTexture=Tex_des;
							FeatherMaterialTexture1.material=mat;
							FeatherMaterialTexture2.material=mat;
							FeatherMaterialTexture3.material=mat;
							FeatherMaterialTexture1.gameObject.transform.localScale = new Vector3(85, 85, 1);
							FeatherMaterialTexture2.gameObject.transform.localScale = new Vector3(85, 85, 1);
							FeatherMaterialTexture3.gameObject.transform.localScale = new Vector3(85, 85, 1);
							Tex_des=null;
						}
					}
				}

				ConfirmSynthesis=false;
				FeatherMateriallabel1.color=Color.white;
				FeatherMateriallabel2.color=Color.white;
				FeatherMateriallabel3.color=Color.white;
				// Slots turn red from the third down as the count drops. With 1 owned, slots 2 and
				// 3 are red. With 7 owned, all are white and 7/3 = 2 merges are shown.
				if(!FeatherNum.ContainsKey(TypeID))
				{
					SynthesisNumLabel.text="（可合成[29c300]0[-]次）";
					FeatherMateriallabel1.color=Color.red;
					FeatherMateriallabel2.color=Color.red;
					FeatherMateriallabel3.color=Color.red;
				}
				else if(FeatherNum[TypeID]<3)
				{
					FeatherMateriallabel3.color=Color.red;
					if(FeatherNum[TypeID]<2)
					{
						FeatherMateriallabel2.color=Color.red;
						if(FeatherNum[TypeID]<1)
						{
							FeatherMateriallabel1.color=Color.red;
						}
					}
					SynthesisNumLabel.text="（可合成[29c300]0[-]次）";
				}
				else
				{
					ConfirmSynthesis=true;
					int num=FeatherNum[TypeID]/3;

					SynthesisNumLabel.text="（可合成[29c300]"+num+"[-]次）";
				}
			}
		}
	}

	/// <summary>
	/// Retries the current merge selection after 2 seconds, for when the input type's description
	/// was not cached yet.
	/// </summary>
	IEnumerator FeatherWaitItemDef()
	{
		yield return new WaitForSeconds(2);
		SelectFeatherTarget(TargetFeatherTypeID.ToString());
	}

	/// <summary>
	/// Existing keys are zeroed rather than removed, so types no longer owned read 0. Only
	/// positions 0..99 are counted, unlike the level-up counts, which also include slot -62. Every
	/// row's label is then rewritten with its count.
	/// </summary>
	void FeatherStatisticalCont()
	{//统计物品数量
		InterItem item;
		List<int> key=new List<int>(FeatherNum.Keys);
		for(int i=0;i<key.Count;i++)
		{
			FeatherNum[key[i]]=0;
		}
		lock (Global.mInterClient.mMainCharacter.mItems) 
		{
			foreach(var itemobj in Global.mInterClient.mMainCharacter.mItems.Values) {
				item=(InterItem)itemobj;
				if(item!=null)
				{
					if(item.mPosition>=0 && item.mPosition<100)
					{
						switch(item.mTypeID)
						{
						case 10846:
						case 10847:
						case 10848:
						case 10849:
						case 10850:
						case 10851:
						case 10852:
						case 10853:
						case 10854:
						case 10855:
						case 10856:
						case 10857:
							if(FeatherNum.ContainsKey(item.mTypeID))
							{
								FeatherNum[item.mTypeID]+=item.mZipNum;
							}
							else
							{
								FeatherNum[item.mTypeID]=item.mZipNum;
							}
							break;
						}
					}
				}
			}
			
		}
		for(int i=0;i<FeatherItemArr.Count;i++)
		{
			if(FeatherNum.ContainsKey(FeatherItemArr[i].ItemTypeID))
			{
				FeatherItemArr[i].ItemLabel.text=FeatherItemArr[i].ItemLabelName+"([29c300]"+FeatherNum[FeatherItemArr[i].ItemTypeID]+"[-])";
			}
			else
			{
				FeatherItemArr[i].ItemLabel.text=FeatherItemArr[i].ItemLabelName+"([29c300]"+0+"[-])";
			}
		}
	}

	private void Synthesis()
	{
		if(TargetFeatherTypeID==-1)
		{
			Global.Alert("请选择合成对象！！！");
		}
		else
		{
			if(ConfirmSynthesis)
			{
				// The request code is 1001 plus the target's step above 10847, so 10849 sends
				// "1003".
				Global.mInterClient.IconTalk("chibang",string.Empty,(TargetFeatherTypeID-10847+1001).ToString());
			}
			else
			{
				Global.Alert("合成所需羽毛不足！！！");
			}
		}
	}
	//元宝合成
	private void SynthesisEX()
	{
		if(TargetFeatherTypeID==-1)
		{
			Global.Alert("请选择合成对象！！！");
		}
		else
		{
			if(ConfirmSynthesis)
			{
				// Same request code with a leading "1", e.g. "11003" for 10849. It is gated by the
				// same ConfirmSynthesis check.
				Global.mInterClient.IconTalk("chibang",string.Empty,"1"+(TargetFeatherTypeID-10847+1001).ToString());
			}
			else
			{
				Global.Alert("合成所需羽毛不足！！！");
			}
		}
	}

	/// <summary>
	/// Same stepping as MoveWingItems, applied to the merge list and its clip range.
	/// </summary>
	IEnumerator MoveFeatherItems(float target)
	{
		
		bool MoveOver=true;
		if((FeatherItemPanel.transform.localPosition.y<(target+10) && FeatherItemPanel.transform.localPosition.y>target) 
		   || (FeatherItemPanel.transform.localPosition.y>(target-10) && FeatherItemPanel.transform.localPosition.y<target))
		{
			MoveOver=false;
		}
		else
		{
			SpringPanel sp=FeatherItemPanel.GetComponent<SpringPanel>();
			if(sp!=null)
			{
				Destroy(sp);
			}
		}
		while(MoveOver)
		{
			if(FeatherItemPanel.transform.localPosition.y>target)
			{
				FeatherItemPanel.transform.localPosition-=new Vector3(0,15,0);
				FeatherItemPanelObj.clipRange+=new Vector4(0,15,0,0);
			}
			else
			{
				FeatherItemPanel.transform.localPosition+=new Vector3(0,15,0);
				FeatherItemPanelObj.clipRange-=new Vector4(0,15,0,0);
			}
			if((FeatherItemPanel.transform.localPosition.y<(target+10) && FeatherItemPanel.transform.localPosition.y>=target) 
			   || (FeatherItemPanel.transform.localPosition.y>(target-10) && FeatherItemPanel.transform.localPosition.y<target))
			{
				MoveOver=false;
			}
			yield return false;
		}
	}

	/// <summary>
	/// Ignored when the requested tab is already active or the offer panel is open. Switching swaps
	/// the panels and the tab sprites and sizes. Returning to tab 0 reselects the current level-up
	/// target, and tab 1 recounts owned stacks so the labels are current.
	/// </summary>
	private void ChangePanel(string StrPanelId)
	{
		int PanelId=0;
		int.TryParse(StrPanelId,out PanelId);
		//选择一样的 面板或者已经购买了下级返回
		if(PanelId==PanelStat || FastLevel.activeSelf)
			return;
		if(PanelId==0)
		{
			PanelStat=0;
			WingPanel.SetActive(true);
			FeatherPanel.SetActive(false);
			WingSprite.spriteName="biapqian_a";
			WingSprite.gameObject.transform.localScale=new Vector3(170,50,1);
			FeatherSprite.spriteName="biapqian_b";
			FeatherSprite.gameObject.transform.localScale=new Vector3(170,39,1);
			SelectWingTarget(TargetWingTypeID.ToString());
		}
		else
		{
			PanelStat=1;
			WingPanel.SetActive(false);
			FeatherPanel.SetActive(true);
			WingSprite.spriteName="biapqian_b";
			WingSprite.gameObject.transform.localScale=new Vector3(170,39,1);
			FeatherSprite.spriteName="biapqian_a";
			FeatherSprite.gameObject.transform.localScale=new Vector3(170,50,1);
			FeatherStatisticalCont();
		}
	}

	/// <summary>
	/// Delegates to Global.OpenCloseSound.
	/// </summary>
	void ClickSound()
	{
		Global.OpenCloseSound();
	}
}
