/*
 * Runs a treasure-hunt panel with a ring of 16 lamp slots, a special prize slot and a result
 * popup. Server data enters through four methods: SetDate fills the prize board, BottonsDate sets
 * costs, remaining tries, scroll IDs and the special prize state, msgDate queues notices, and
 * SetResultDate starts a draw. Button handlers send IconTalk commands or uiToui messages, and they
 * refuse while any of IsStart, IsTenStart, ShakeStart or TenShakeStart is set. FixedUpdate drives
 * each animation as a timed state machine: spin or random flashing, then blinking, then a
 * countdown that closes the popup through RefreshItem. Item icons use Materials shared through
 * ItemMat, and StartPos is saved in PlayerPrefs so the lit lamp survives reopening.
 */
using UnityEngine;
using InterMsg;
using System;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;

public class Bonus:MonoBehaviour {
	
	public GameObject jieguo;
	public GameObject jieguoBG;
	public GameObject NoticesItem;
	public GameObject JIANGPINGITEM;
	public GameObject TEJIANGITEM;
	public GameObject JIEGUOITEM;
	public GameObject TeJiangButton;
	public UISprite TeJiangBG;
	public GameObject YiLingQu;
	public GameObject BonusItem;
	/// <summary>
	/// Lamp sprites indexed by board position; the code reads indexes 0 to 15 directly, so the list
	/// must hold at least 16 entries.
	/// </summary>
	public List<UISprite> DENG = new List<UISprite>();
	public UISprite JB;
	public UILabel Notices;
	public UILabel BounsPoint;
	public UILabel LeftTimes;
	public UILabel CountTime;
	public UILabel Cost1;
	public UILabel Cost2;
	public UILabel TenTime;
	public UISprite BG1;
	public UISprite BG2;
	public UISprite MJTitle;
	/// <summary>
	/// Index of the currently lit lamp. SpeedChange advances it with wraparound from 15 to 0, and
	/// the end of a spin saves it under "BonusStartPos".
	/// </summary>
	public int StartPos;
	/// <summary>
	/// Steps beyond the full laps needed to reach RealStopPos from StartPos, always in the range 0
	/// to 15.
	/// </summary>
	private int StopPos;
	/// <summary>
	/// Board position the server picked in a single draw. The shake phase blinks this lamp, and
	/// RefreshItem removes the item named after it.
	/// </summary>
	private int RealStopPos;
	private bool IsStart;
	private float mTime;
	/// <summary>
	/// Lamp steps taken in the current spin; FixedUpdate chooses each step's delay from this value.
	/// </summary>
	private int Count;
	private int mCount;
	private bool ShakeStart;
	private float sTime;
	private int Round;
	private bool StartCountTime;
	private float cTime;
	private int TimeCount;
	/// <summary>
	/// Board positions won in a ten draw. They are lit on the last flash frame and then blinked.
	/// </summary>
	private List<int> tlist = new List<int>();
	private bool IsTenStart;
	private float tTime;
	private int tCount;
	private float ttTime;
	private int ttCount;
	private bool TenShakeStart;
	public Shader Item_Shader;
	/// <summary>
	/// Materials keyed by icon path, so items with the same icon share one Material.
	/// </summary>
	private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
	/// <summary>
	/// Every item created by CreatItem; Update_Icon scans this list when an icon file arrives.
	/// </summary>
	private List<SevenDayItem> EquipArr = new List<SevenDayItem>();
	/// <summary>
	/// Layout selector for CreatItem: 1 places items on the prize board or the special slot, and 2
	/// places them in the result popup.
	/// </summary>
	private int IsJPorJG = 0;
	/// <summary>
	/// 1 while a board refresh for a new realm is held back; RefreshItem replays tempparam through
	/// SetDate and resets this to 0.
	/// </summary>
	private int State = 0;
	private object tempparam;
	/// <summary>
	/// Tracks whether the special prize was last seen as claimed, so the stamp zoom in BottonsDate
	/// plays only on the change from unclaimed to claimed.
	/// </summary>
	private bool HasGet = true;
	/// <summary>
	/// Current realm name. It stays empty until the first SetDate; after that it decides whether a
	/// new payload must be deferred.
	/// </summary>
	private string TitleState = string.Empty;
	/// <summary>
	/// Remaining-tries text held back from BottonsDate and written to LeftTimes only when the
	/// result popup closes.
	/// </summary>
	private string mTimes = string.Empty;
	/// <summary>
	/// Notice texts queued by msgDate; SetNotice turns them into labels and then empties the queue.
	/// </summary>
	private List<string> SQB = new List<string>();
	public UIScrollBar mBar;
	public ItemTipPanel ShowDesPanel;
	/// <summary>
	/// Board items except the special slot, named "Item"+pos so RefreshItem can find the one won.
	/// </summary>
	public List<GameObject> mJiangPin = new List<GameObject>();
	public UIAtlas mItemEffect;
	public GameObject MJBox;
	public GameObject JuanZhouItem;
	/// <summary>
	/// Scroll item type IDs parsed by BottonsDate. Changemijing looks for them in the inventory,
	/// and Item_Click offers a use button for them.
	/// </summary>
	private int Juan1_ID = 0;
	private int Juan2_ID = 0;
	/// <summary>
	/// 0 while the scroll box is closed and 1 while it is open; Changemijing toggles between the
	/// two.
	/// </summary>
	private int MJBoxState = 0;
	private bool Isjuanzhou = false;
	private bool IsFirst;
	public GameObject MJTitleJump;
	public GameObject TipsPanel;
	/// <summary>
	/// Makes the first paid single draw of this component's lifetime show the TipsPanel
	/// confirmation before anything is sent.
	/// </summary>
	private bool FirstFree = true;
	/// <summary>
	/// True when the open popup came from a single draw, so RefreshItem removes the won item from
	/// the board; a ten draw leaves the board unchanged.
	/// </summary>
	private bool OneDesult = false;
	public UIAtlas mBonusAtlas;
	static Dictionary<string, int> mt;

	void Start() {
		
		jieguoBG.transform.localScale=new Vector3(3640f,2400f,1f);
		YiLingQu.SetActive(false);
		TipsPanel.SetActive(false);
		TeJiangButton.SetActive(false);
		jieguoBG.SetActive(false);
		MJBox.SetActive(false);
		YellowLightInit();
		MJTitle.atlas = mBonusAtlas;
		BounsPoint.text = Global.mInterClient.mMainCharacter.mVCoin.ToString();
		Global.mInterClient.IconTalk("TreasureFind",string.Empty,"tfmsg1");
		// TitleState is still empty here unless SetDate has already run, so the title starts
		// bobbing between y -30 and -25.
		if(TitleState == string.Empty) {
			MJTitleJump.transform.localPosition = new Vector3(0f,-30f,0f);
			iTween.MoveTo(MJTitleJump,iTween.Hash("position",new Vector3(0f,-25f,0f),"islocal",true,"time",0.7f,"EaseType",iTween.EaseType.linear,"loopType",iTween.LoopType.pingPong));
		}
		// Restores the lit lamp from the last spin. Without this key, StartPos keeps its inspector
		// value, which YellowLightInit has already lit.
		if(PlayerPrefs.HasKey("BonusStartPos")) {
			StartPos = PlayerPrefs.GetInt("BonusStartPos");
			for(int i=0;i<16;i++) {
				DENG[i].spriteName = "deng_1";
				DENG[i].MakePixelPerfect();
			}
			DENG[StartPos].spriteName = "deng_b";
			DENG[StartPos].MakePixelPerfect();
		}
	}
	/// <summary>
	/// The payload maps "secret_name" to a realm name, and each other key to a dictionary with pos,
	/// iItemID, num and iDisable. If a new realm arrives after the first one, TitleState is updated
	/// at once but the rebuild is parked in tempparam with State 1. RefreshItem replays it when the
	/// result popup closes. On that replay the name already matches, so the rebuild proceeds.
	/// </summary>
	public void SetDate(object param) {
		var list = (Dictionary<string,object>)param;
		if(!string.IsNullOrEmpty(TitleState) && TitleState != (string)list["secret_name"]) {
			TitleState = (string)list["secret_name"];
			tempparam = param;
			State = 1;
			return;
		}
		// Removes the old board items. The two lists are cleared inside the loop, so they are
		// cleared only when at least one child exists.
		foreach(Transform child in JIANGPINGITEM.transform) {                              
			Destroy(child.gameObject);
			EquipArr.Clear();
			mJiangPin.Clear();
		}
		foreach(string key in list.Keys) {
			if(key != "secret_name") {
				var newList = (Dictionary<string,object>)list[key];
				IsJPorJG = 1;
				// Items whose iDisable is not 0 are skipped, which leaves their slot empty.
				if((int)newList["iDisable"] == 0) {
					CreatItem((int)newList["pos"],(int)newList["iItemID"],(int)newList["num"]);
				}
			}else {
				// On the first call the title and background colour are set directly. On later
				// calls the title slides up to y 190, and the matching Anim method swaps the
				// sprite and colour and then slides it back.
				switch((string)list[key]) {
					case "玄妙秘境":
						if(TitleState == string.Empty) {
							TitleState = "玄妙秘境";
							MJTitle.spriteName = "xuanmiaomijing";
							BG1.color = BG2.color = new Color(1f,1f,1f);
						}else {
							iTween.Stop(MJTitleJump);
							iTween.MoveTo(MJTitleJump,iTween.Hash("position",new Vector3(0f,190f,0f),"time",0.4f,"EaseType",iTween.EaseType.linear,"islocal",true,
							                                      "oncompleteTarget",gameObject,"oncomplete","Anim1"));
						}
						break;
					case "天玄秘境":
						if(TitleState == string.Empty) {
							TitleState = "天玄秘境";
							MJTitle.spriteName = "tianxuanmijing";
							BG1.color = BG2.color = new Color(68f/255f,1f,201f/255f);
						}else {
							iTween.Stop(MJTitleJump);
							iTween.MoveTo(MJTitleJump,iTween.Hash("position",new Vector3(0f,190f,0f),"time",0.4f,"EaseType",iTween.EaseType.linear,"islocal",true,
							                                      "oncompleteTarget",gameObject,"oncomplete","Anim2"));
						}
						break;
					case "神话秘境":
						if(TitleState == string.Empty) {
							TitleState = "神话秘境";
							MJTitle.spriteName = "shenhuamijing";
							BG1.color = BG2.color = new Color(199f/255f,0f,1f);
						}else {
							iTween.Stop(MJTitleJump);
							iTween.MoveTo(MJTitleJump,iTween.Hash("position",new Vector3(0f,190f,0f),"time",0.4f,"EaseType",iTween.EaseType.linear,"islocal",true,
							                                      "oncompleteTarget",gameObject,"oncomplete","Anim3"));
						}
						break;
				}
			}
		}
	}
	/// <summary>
	/// iTween completion callback for the first realm. It sets the title and colour, then returns
	/// the title to y -30, and AnimStart resumes the bobbing.
	/// </summary>
	private void Anim1() {
		TitleState = "玄妙秘境";
		MJTitle.spriteName = "xuanmiaomijing";
		BG1.color = BG2.color = new Color(1f,1f,1f);
		iTween.MoveTo(MJTitleJump,iTween.Hash("position",new Vector3(0f,-30f,0f),"time",0.4f,"EaseType",iTween.EaseType.linear,"islocal",true,
		                                      "oncompleteTarget",gameObject,"oncomplete","AnimStart"));
	}
	private void Anim2() {
		TitleState = "天玄秘境";
		MJTitle.spriteName = "tianxuanmijing";
		BG1.color = BG2.color = new Color(68f/255f,1f,201f/255f);
		iTween.MoveTo(MJTitleJump,iTween.Hash("position",new Vector3(0f,-30f,0f),"time",0.4f,"EaseType",iTween.EaseType.linear,"islocal",true,
		                                      "oncompleteTarget",gameObject,"oncomplete","AnimStart"));
	}
	private void Anim3() {
		TitleState = "神话秘境";
		MJTitle.spriteName = "shenhuamijing";
		BG1.color = BG2.color = new Color(199f/255f,0f,1f);
		iTween.MoveTo(MJTitleJump,iTween.Hash("position",new Vector3(0f,-30f,0f),"time",0.4f,"EaseType",iTween.EaseType.linear,"islocal",true,
		                                      "oncompleteTarget",gameObject,"oncomplete","AnimStart"));
	}
	/// <summary>
	/// Restarts the endless ping-pong bob between y -30 and -25 after a title swap.
	/// </summary>
	private void AnimStart() {
		iTween.MoveTo(MJTitleJump,iTween.Hash("position",new Vector3(0f,-25f,0f),"islocal",true,"time",0.7f,"EaseType",iTween.EaseType.linear,"loopType",iTween.LoopType.pingPong));
	}
	/// <summary>
	/// Builds one item view. pos is a board slot (0 to 15, or 16 for the special prize) when
	/// IsJPorJG is 1, and a popup slot (0 to 10) otherwise. It sets the count text and icon, and
	/// records the item in EquipArr. An item whose description is not cached yet gets its icon
	/// later from UpdateItemIcon.
	/// </summary>
	private void CreatItem(int pos,int ItemID,int num) {
		GameObject go = (GameObject)Instantiate(BonusItem);
		if(IsJPorJG == 1) {
			go.name = "Item" + pos;
			if(pos == 16) {
				go.transform.parent = TEJIANGITEM.transform;
				go.transform.localPosition = new Vector3(-48f,0,-1);
			}else {
				mJiangPin.Add(go);
				go.transform.parent = JIANGPINGITEM.transform;
				// Board slots run clockwise from the top-left corner. The top row spans x -352 to
				// 256 in steps of 121.6, then come the right column, the bottom row and the left
				// column. For example, pos 3 gives x = -352 + 3*121.6 = 12.8.
				switch(pos) {
					case 0:
						go.transform.localPosition = new Vector3(-352f,170f,-1);
						break;
					case 1:
						go.transform.localPosition = new Vector3(-230.4f,170f,-1);
						break;
					case 2:
						go.transform.localPosition = new Vector3(-108.8f,170f,-1);
						break;
					case 3:
						go.transform.localPosition = new Vector3(12.8f,170f,-1);
						break;
					case 4:
						go.transform.localPosition = new Vector3(134.4f,170f,-1);
						break;
					case 5:
						go.transform.localPosition = new Vector3(256f,170f,-1);
						break;
					case 6:
						go.transform.localPosition = new Vector3(256f,62f,-1);
						break;
					case 7:
						go.transform.localPosition = new Vector3(256f,-46f,-1);
						break;
					case 8:
						go.transform.localPosition = new Vector3(256f,-154f,-1);
						break;
					case 9:
						go.transform.localPosition = new Vector3(134.4f,-154f,-1);
						break;
					case 10:
						go.transform.localPosition = new Vector3(12.8f,-154f,-1);
						break;
					case 11:
						go.transform.localPosition = new Vector3(-108.8f,-154f,-1);
						break;
					case 12:
						go.transform.localPosition = new Vector3(-230.4f,-154f,-1);
						break;
					case 13:
						go.transform.localPosition = new Vector3(-352f,-154f,-1);
						break;
					case 14:
						go.transform.localPosition = new Vector3(-352f,-46f,-1);
						break;
					case 15:
						go.transform.localPosition = new Vector3(-352f,62f,-1);
						break;
				}
			}
		}else {
			go.name = "GetItem_" + ItemID;
			go.transform.parent = JIEGUOITEM.transform;
			// Popup slot 0 is the lone centre slot of a single draw; slots 1 to 10 form two rows
			// of five, 110 units apart, for a ten draw.
			if(pos == 0) {
				go.transform.localPosition = new Vector3(82f,32f,-1);
			}else {
				switch(pos) {
					case 1:
						go.transform.localPosition = new Vector3(-138f,82f,-1);
						break;
					case 2:
						go.transform.localPosition = new Vector3(-28f,82f,-1);
						break;
					case 3:
						go.transform.localPosition = new Vector3(82f,82f,-1);
						break;
					case 4:
						go.transform.localPosition = new Vector3(192f,82f,-1);
						break;
					case 5:
						go.transform.localPosition = new Vector3(302f,82f,-1);
						break;
					case 6:
						go.transform.localPosition = new Vector3(-138f,-18f,-1);
						break;
					case 7:
						go.transform.localPosition = new Vector3(-28f,-18f,-1);
						break;
					case 8:
						go.transform.localPosition = new Vector3(82f,-18f,-1);
						break;
					case 9:
						go.transform.localPosition = new Vector3(192f,-18f,-1);
						break;
					case 10:
						go.transform.localPosition = new Vector3(302f,-18f,-1);
						break;
				}
			}
		}
		go.transform.localScale = Vector3.one;
		SevenDayItem mItem = go.GetComponent<SevenDayItem>();
		mItem.init(gameObject);
		int Shinum = 0;
		int Wannum = 0;
		// Large counts are shortened with E for 100000000 and W for 10000, dropping the remainder.
		// For example, 123456789 gives Shinum 1 and leaves 23456789, so Wannum is 2345 and the
		// text is "1E2345W". 54321 gives "5W", and counts up to 9999 are shown in full.
		if(num > 99999999) {
			Shinum = num / 100000000;
			num -= Shinum*100000000;
			Wannum = num / 10000;
			mItem.Num.text = Shinum + "E" + Wannum + "W";
		}else if(num > 9999) {
			Wannum =num / 10000;
			mItem.Num.text = Wannum + "W";
		}else {
			mItem.Num.text = num.ToString();
		}
		int countzaolv = 0;
		Texture2D mtex2=new Texture2D(4, 4, Global.TextureFormatMode, false);
		// The item description dictionary is shared with the network client, so every read of it
		// here is done under its lock.
		lock(Global.mInterClient.mItemDesp2) {

			if(Global.mInterClient.mItemDesp2.ContainsKey(ItemID) == true) {

				byte[] textureBytes;
				string path_icon = ToolsID2String.tran(Global.mInterClient.mItemDesp2[ItemID].mIconID);
				
				mItem.ItemEffect.atlas = mItemEffect;
				mItem.OpenEffect = true;
				mItem.StartLoading = true;
				mItem.mEffectID = UnityEngine.Random.Range(0,4);
				
				// Qualities 1 to 5 each pick an effect colour, but only when the matching
				// DisplayMap flag is on; otherwise the colour is left empty. Any other quality
				// turns the effect off.
				switch(Global.mInterClient.mItemDesp2[ItemID].mQuality) {
					case 1:            if(DisplayMap.mBlueEffectFlag)
						{
							mItem.EffectColor = "蓝";
						}else
						{
							mItem.EffectColor=string.Empty;
						}
						break;
					case 2:            if(DisplayMap.mPurpleEffectFlag)
						{
							mItem.EffectColor = "紫";
						}else
						{
							mItem.EffectColor=string.Empty;
						}
						break;
					case 3:
						if(DisplayMap.mGoldenEffectFlag)
						{
							mItem.EffectColor = "金";
						}else
						{
							mItem.EffectColor=string.Empty;
						}
						break;
					case 4:
						if(DisplayMap.mOrangeEffectFlag)
						{
							mItem.EffectColor = "橙";
						}else
						{
							mItem.EffectColor=string.Empty;
						}
						break;
					case 5:
						if(DisplayMap.mRedEffectFlag)
						{
							mItem.EffectColor = "红";
						}
						else
						{
							mItem.EffectColor=string.Empty;
						}
						break;
					default:
						mItem.OpenEffect = false;
						break;
				}

                string path_resource = "data/i/" + path_icon + ".jpg";
				// The icon is read as JPEG bytes. An existing Material for the same icon path is
				// reused, and only a new one is stored in ItemMat.
				textureBytes = Global.netload.LoadData(path_resource,1045);
				if(textureBytes != null) {
					mtex2 = Global.byte2texture(textureBytes);
					if(mtex2 != null) {
						if(ItemMat.ContainsKey(path_icon)) {
							mItem.ItemTex.material = ItemMat[path_icon];
						}else {
							Material iconMat = new Material(Item_Shader);
							iconMat.mainTexture = mtex2;
							mItem.ItemTex.material = iconMat;
							ItemMat[path_icon] = iconMat;
						}
                        mtex2 = null;
					}
                    textureBytes = null;
				}
			}else {
				// No description is cached yet, so one is requested and the coroutine fills in the
				// icon later.
				Global.mInterClient.GetItemDesp(ItemID,string.Empty);
				StartCoroutine(UpdateItemIcon(mItem,ItemID));
			}
		}
		// Pos stores the item type ID rather than the slot; Update_Icon and Item_Click use it as
		// the key into mItemDesp2.
		mItem.Pos = ItemID;
		EquipArr.Add(mItem);
		if(pos != 16) {
			countzaolv++;
		}
		Resources.UnloadUnusedAssets();
	}
	/// <summary>
	/// Waits 3 seconds and then applies the same effect and icon setup as CreatItem. If the
	/// description is still missing, it requests it again and starts a new copy of itself, so it
	/// keeps polling every 3 seconds until the description exists.
	/// </summary>
	IEnumerator UpdateItemIcon(SevenDayItem mItem,int ItemID) {
		yield return new WaitForSeconds(3f);
		Texture2D mtex2=new Texture2D(4, 4, Global.TextureFormatMode, false);
		lock(Global.mInterClient.mItemDesp2) {
			if(Global.mInterClient.mItemDesp2.ContainsKey(ItemID)) {
				
				string path_icon = ToolsID2String.tran(Global.mInterClient.mItemDesp2[ItemID].mIconID);
				mItem.ItemEffect.atlas = mItemEffect;
				mItem.OpenEffect = true;
				mItem.StartLoading = true;
				mItem.mEffectID = UnityEngine.Random.Range(0,4);
				
				switch(Global.mInterClient.mItemDesp2[ItemID].mQuality) {
					case 1:            if(DisplayMap.mBlueEffectFlag)
						{
							mItem.EffectColor = "蓝";
						}else
						{
							mItem.EffectColor=string.Empty;
						}
						break;
					case 2:            if(DisplayMap.mPurpleEffectFlag)
						{
							mItem.EffectColor = "紫";
						}else
						{
							mItem.EffectColor=string.Empty;
						}
						break;
					case 3:
						if(DisplayMap.mGoldenEffectFlag)
						{
							mItem.EffectColor = "金";
						}else
						{
							mItem.EffectColor=string.Empty;
						}
						break;
					case 4:
						if(DisplayMap.mOrangeEffectFlag)
						{
							mItem.EffectColor = "橙";
						}else
						{
							mItem.EffectColor=string.Empty;
						}
						break;
					case 5:
						if(DisplayMap.mRedEffectFlag)
						{
							mItem.EffectColor = "红";
						}
						else
						{
							mItem.EffectColor=string.Empty;
						}
						break;
					default:
						mItem.OpenEffect = false;
						break;
				}

                string path_resource = "data/i/" + path_icon + ".jpg";
				byte[] textureBytes = Global.netload.LoadData(path_resource,1045);
				if(textureBytes != null) {
					mtex2 = Global.byte2texture(textureBytes);
					if(mtex2 != null) {
						if(ItemMat.ContainsKey(path_icon)) {
							mItem.ItemTex.material = ItemMat[path_icon];
						}else {
							Material iconMat = new Material(Item_Shader);
							iconMat.mainTexture = mtex2;
							mItem.ItemTex.material = iconMat;
							ItemMat[path_icon] = iconMat;
						}
                        mtex2 = null;
					}
                    textureBytes = null;
				}
			}else {
                Global.mInterClient.GetItemDesp(ItemID, string.Empty);
                StartCoroutine(UpdateItemIcon(mItem, ItemID));
			}
		}
	}
	/// <summary>
	/// Shows the item tip for the given type ID. While the scroll box is open, clicking one of the
	/// two scroll IDs adds a use button that calls back UseJuanZhou1 or UseJuanZhou2 on this
	/// object.
	/// </summary>
	private void Item_Click(int pos) {
		ShowDesPanel.Init(null,pos,string.Empty);
		if(Isjuanzhou == true) {
			Dictionary<string,string> button = new Dictionary<string,string>();
			if(pos == Juan1_ID) {
				button.Add("1.UseButton","UseJuanZhou1");
				ShowDesPanel.InitButton(button,gameObject);
			}
			if(pos == Juan2_ID) {
				button.Add("1.UseButton","UseJuanZhou2");
				ShowDesPanel.InitButton(button,gameObject);
			}
		}
	}
	/// <summary>
	/// Sends the "f3" command followed by "Open", then closes the scroll box and destroys its item
	/// views so the next Changemijing builds them afresh.
	/// </summary>
	private void UseJuanZhou1() {
		Global.mInterClient.IconTalk("TreasureFind",string.Empty,"f3");
		Global.mInterClient.IconTalk("TreasureFind",string.Empty,"Open");
		MJBox.SetActive(false);
		MJBoxState = 0;
		foreach(Transform child in JuanZhouItem.transform) {                              
			Destroy(child.gameObject);
		}
	}
	/// <summary>
	/// Same as UseJuanZhou1, but sends the "f5" command for the second scroll.
	/// </summary>
	private void UseJuanZhou2() {
		Global.mInterClient.IconTalk("TreasureFind",string.Empty,"f5");
		Global.mInterClient.IconTalk("TreasureFind",string.Empty,"Open");
		MJBox.SetActive(false);
		MJBoxState = 0;
		foreach(Transform child in JuanZhouItem.transform) {                              
			Destroy(child.gameObject);
		}
	}
	/// <summary>
	/// Parses the text before '?' into fields split on ':', and then each field into parts split on
	/// '_'. Field 0 part 4 is the cost type and part 5 the single-draw amount. Field 1 part 5 is
	/// the ten-draw amount. Field 2 parts 3 and 5 are the scroll IDs. Field 3 part 3 is the special
	/// prize state, field 4 part 2 the tries left, and field 5 parts 2 and 3 the special item ID
	/// and count. Fewer parts than these indexes throws.
	/// </summary>
	public void BottonsDate(string msg) {
		BounsPoint.text = Global.mInterClient.mMainCharacter.mVCoin.ToString();
		string ChangeJuanZhou = msg.Split('?')[0];
		string[] strArr2 = ChangeJuanZhou.Split(':');
		Juan1_ID = int.Parse(strArr2[2].Split('_')[3]);
		Juan2_ID = int.Parse(strArr2[2].Split('_')[5]);
		// When the cost type is the 免费 literal, the coin icon is hidden and Cost1 shows that
		// literal, which Bouns1 checks to skip its confirmation.
		if(strArr2[0].Split('_')[4] == "免费") {
			JB.gameObject.SetActive(false);
			Cost1.text = strArr2[0].Split('_')[4];
		}else {
			JB.gameObject.SetActive(true);
			if(strArr2[0].Split('_')[4] == "金币") {
				JB.spriteName = "jinbi";
				JB.gameObject.transform.localScale = new Vector3(35f,29f,1f);
			}else {
				JB.spriteName = "yuanbao";
				JB.gameObject.transform.localScale = new Vector3(41f,29f,1f);
			}
			Cost1.text = "x " + strArr2[0].Split('_')[5];
		}
		Cost2.text = "x " + strArr2[1].Split('_')[5];
		mTimes = strArr2[4].Split('_')[2];
		// While a realm change is pending, the label shows "0" when its current text compares at
		// or below the new value, and TenTime is left unchanged. The comparison is on strings, so
		// "10" sorts before "9". mTimes still receives the new value for when the popup closes.
		if(LeftTimes.text.CompareTo(mTimes) <= 0 && State == 1) {
			LeftTimes.text = "0";
		}else {
			LeftTimes.text = strArr2[4].Split('_')[2];
			TenTime.text = strArr2[4].Split('_')[2];
		}
		
		// The special slot is rebuilt only when the server sends a non-empty item ID.
		if(strArr2[5].Split('_')[2] != string.Empty) {
			foreach(Transform child in TEJIANGITEM.transform) {                              
				Destroy(child.gameObject);
			}
			IsJPorJG = 1;
			CreatItem(16,int.Parse(strArr2[5].Split('_')[2]),int.Parse(strArr2[5].Split('_')[3]));
		}
		// "E" shows a claim button that can be pressed, "D" shows it with its collider disabled,
		// and any other value shows the claimed stamp.
		if(strArr2[3].Split('_')[3] == "E") {
			HasGet = false;
			YiLingQu.SetActive(false);
			TeJiangButton.collider.enabled = true;
			TeJiangButton.SetActive(true);
			TeJiangBG.spriteName = "lingqu_a";
		}else if(strArr2[3].Split('_')[3] == "D") {
			HasGet = false;
			YiLingQu.SetActive(false);
			TeJiangButton.collider.enabled = false;
			TeJiangButton.SetActive(true);
			TeJiangBG.spriteName = "lingqu_b";
		}else {
			TeJiangButton.SetActive(false);
			YiLingQu.SetActive(true);
			if(!HasGet) {
				YiLingQu.transform.localScale = new Vector3(10f,10f,1f);
				iTween.ScaleTo(YiLingQu,iTween.Hash("scale",new Vector3(1f,1f,1f),"time",0.4f,"easeType",iTween.EaseType.linear,"islocal",true));
				HasGet = true;
			}
		}
	}
	/// <summary>
	/// Expects text of the form "&lt;n&gt;_&lt;text&gt;" before '?'. "none" replaces the shown
	/// notices with the queued ones. Any other text is queued, and for n from 1 to 9 the command
	/// "tfmsg" + (n+1) is sent; for example, n 3 sends "tfmsg4". Other values of n only queue the
	/// text.
	/// </summary>
	public void msgDate(string msg) {
		string msg2 = msg.Split('?')[0];
		int tempNum = int.Parse(msg2.Split('_')[0]);
		string newmsg = msg2.Split('_')[1];
		if(newmsg == "none") {
			foreach(Transform child in NoticesItem.transform) {                              
				Destroy(child.gameObject);
			}
			SetNotice();
		}else {
			SQB.Add(newmsg);
			if(tempNum <= 9) {
				switch(tempNum) {
					case 1:
						Global.mInterClient.IconTalk("TreasureFind",string.Empty,"tfmsg2");
						break;
					case 2:
						Global.mInterClient.IconTalk("TreasureFind",string.Empty,"tfmsg3");
						break;
					case 3:
						Global.mInterClient.IconTalk("TreasureFind",string.Empty,"tfmsg4");
						break;
					case 4:
						Global.mInterClient.IconTalk("TreasureFind",string.Empty,"tfmsg5");
						break;
					case 5:
						Global.mInterClient.IconTalk("TreasureFind",string.Empty,"tfmsg6");
						break;
					case 6:
						Global.mInterClient.IconTalk("TreasureFind",string.Empty,"tfmsg7");
						break;
					case 7:
						Global.mInterClient.IconTalk("TreasureFind",string.Empty,"tfmsg8");
						break;
					case 8:
						Global.mInterClient.IconTalk("TreasureFind",string.Empty,"tfmsg9");
						break;
					case 9:
						Global.mInterClient.IconTalk("TreasureFind",string.Empty,"tfmsg10");
						break;
				}
			}
		}
	}
	/// <summary>
	/// Turns HTML font tags into NGUI colour codes, so "&lt;font color='#ff0000'&gt;a&lt;/font&gt;"
	/// becomes "[ff0000]a[-]". Null or empty input is returned unchanged.
	/// </summary>
	string TipStringHander(string desp) {
		if(!string.IsNullOrEmpty(desp)) {
			desp = desp.Replace("<font color='#","[");
			desp = desp.Replace("'>","]");
			desp = desp.Replace("</font>","[-]");
		}
		return desp;
	}
	/// <summary>
	/// Stacks one label per queued notice, 80 units apart going down. Each ##text## span becomes
	/// white text. For every such match, each "x" in the label gets a green colour prefix and one
	/// closing "[-]" is appended at the end.
	/// </summary>
	private void SetNotice() {
		if(SQB.Count > 0) {
			for(int i=0;i<SQB.Count;i++) {
				UILabel item = (UILabel)Instantiate(Notices);
				item.gameObject.transform.parent = NoticesItem.transform;
				item.gameObject.transform.localPosition = new Vector3(-2,0-80*i,-1);
				item.gameObject.transform.localScale = new Vector3(25,25,1);
				item.text = TipStringHander(SQB[i]);
				Regex rx = new Regex("##(.*?)##");
				MatchCollection mc = rx.Matches(item.text);
				string str = string.Empty;
				if(mc.Count > 0) {
					foreach(Match ma in mc) {
						str = ma.Value;
						str = str.Replace("##",string.Empty);
						string color_hex = string.Empty;
						color_hex = "ffffff";
						item.text = item.text.Replace(ma.Value,"[" + color_hex + "]" + str + "[-]");
						item.text = item.text.Replace("x","[00ff00]x");
						item.text = item.text + "[-]";
					}
				}
			}
		}
		SQB.Clear();
	}
	/// <summary>
	/// Called with the path of an icon file that has finished loading. For each item whose icon
	/// path equals it, builds a new Material and replaces the ItemMat entry for that icon.
	/// Destroyed items compare equal to null and are skipped.
	/// </summary>
	public void Update_Icon(string url) {
		
		for(int i=0;i<EquipArr.Count;i++) {
			
			string path;
			lock(Global.mInterClient.mItemDesp2) {
				if(EquipArr[i] == null)
					continue;
				
				path = "data/i/" + ToolsID2String.tran(Global.mInterClient.mItemDesp2[EquipArr[i].GetComponent<SevenDayItem>().Pos].mIconID) + ".jpg";
			}
			
			if(url == path) {
				byte[] textureBytes;
				Texture2D mtex2 = new Texture2D(4,4,Global.TextureFormatMode,false);
				
				textureBytes = Global.netload.LoadData(url,1045);
				if(textureBytes != null) {
					mtex2 = Global.byte2texture(textureBytes);
					if(mtex2 != null) {
						
						
						Material iconMat = new Material(Item_Shader);
						iconMat.mainTexture = mtex2;
						SevenDayItem mItem = EquipArr[i].GetComponent<SevenDayItem>();
						mItem.ItemTex.material = iconMat;
						string path_icon;
						lock(Global.mInterClient.mItemDesp2) {
							path_icon = ToolsID2String.tran(Global.mInterClient.mItemDesp2[mItem.Pos].mIconID);
						}
						ItemMat[path_icon] = iconMat;
					}
					
				}
			}
		}
	}
	/// <summary>
	/// Messages with send_type 4 are ignored. Every key other than send_type, name and
	/// treasure_find_num holds one won item with pos, type_id and num. A treasure_find_num of 1
	/// starts the spin, with the item shown in popup slot 0. Any other value starts the random
	/// flashing, with items placed in popup slots 1, 2 and onward.
	/// </summary>
	public void SetResultDate(object param) {
		var list = (Dictionary<string,object>)param;
		if((int)list["send_type"] != 4) {
			int j = 1;
			foreach(Transform child in JIEGUOITEM.transform) {                              
				Destroy(child.gameObject);
			}
			IsJPorJG = 2;
			tlist.Clear();
			foreach(string key in list.Keys) {
				if(key != "send_type" && key != "name" && key != "treasure_find_num") {
					var newList = (Dictionary<string,object>)list[key];
					if((int)list["treasure_find_num"] == 1) {
						RealStopPos = (int)newList["pos"];
						// Clockwise distance from the lit lamp to the target. For example,
						// StartPos 13 and RealStopPos 2 give StopPos = 16 - (13 - 2) = 5.
						if(RealStopPos >= StartPos) {
							StopPos = RealStopPos - StartPos;
						}else {
							StopPos = 16 - (StartPos - RealStopPos);
						}
						// With int arguments, Random.Range excludes the upper bound, so Round is
						// always 2.
						Round = UnityEngine.Random.Range(2,3);
						IsStart = true;
						YellowLightInit();
						CreatItem(0,(int)newList["type_id"],(int)newList["num"]);
					}else {
						tlist.Add((int)newList["pos"]);
						IsTenStart = true;
						CreatItem(j,(int)newList["type_id"],(int)newList["num"]);
						j++;
					}
				}
			} 
		}
	}
	/// <summary>
	/// Timers add deltaTime divided by timeScale, so each delay lasts about the same number of real
	/// seconds whatever the time scale.
	/// </summary>
	void FixedUpdate() {
		if(IsStart) {
			mTime += Time.deltaTime/Time.timeScale;
			// The spin eases in with delays of 0.8, 0.4, 0.3, 0.2 and 0.1 seconds, runs at 0.05,
			// and eases out with 0.1 to 0.5 before the last step. It takes 16*Round + StopPos
			// steps in total. With Round 2 and StopPos 5, that is 37 steps, and 37 mod 16 = 5
			// lands on RealStopPos. The shortest spin is 32 steps, so the ease-in and ease-out
			// counts never overlap.
			if(Count == 0) {
				if(mTime >= 0.8f) {
					SpeedChange();
				}
			}else if(Count == 16*Round -1 + StopPos) {
				if(mTime >= 0.5f) {
					SpeedChange();
					IsStart = false;
					// StartPos already equals RealStopPos after the last step; it is set again and
					// saved so the next spin starts from this lamp.
					StartPos = RealStopPos;
					PlayerPrefs.SetInt("BonusStartPos",StartPos);
					Count = 0;
					ShakeStart = true;
				}
			}else if(Count == 16*Round -2 + StopPos || Count == 1) {
				if(mTime >= 0.4f) {
					SpeedChange();
				}
			}else if(Count == 16*Round -3 + StopPos || Count == 2) {
				if(mTime >= 0.3f) {
					SpeedChange();
				}
			}else if(Count == 16*Round -4 + StopPos || Count == 3) {
				if(mTime >= 0.2f) {
					SpeedChange();
				}
			}else if(Count == 16*Round -5 + StopPos || Count == 4) {
				if(mTime >= 0.1f) {
					SpeedChange();
				}
			}else {
				if(mTime >= 0.05f) {
					SpeedChange();
				}
			}
		}
		// Toggles the winning lamp 6 times, 0.25 seconds apart, then opens the result popup. When
		// the popup finishes scaling, StartCount begins the countdown.
		if(ShakeStart) {
			sTime += Time.deltaTime/Time.timeScale;
			if(mCount < 6) {
				if(sTime >= 0.25f) {
					sTime = 0f;
					mCount++;
					if(DENG[RealStopPos].spriteName == "deng_b") {
						DENG[RealStopPos].spriteName = "deng_1";
					}else if(DENG[RealStopPos].spriteName == "deng_1"){
						DENG[RealStopPos].spriteName = "deng_b";
					}
					DENG[RealStopPos].MakePixelPerfect();
				}
			}else {
				jieguoBG.SetActive(true);
				OneDesult = true;
				iTween.ScaleTo(jieguo,iTween.Hash("scale",new Vector3(1f,1f,1f),"time",0.4f,"easeType",iTween.EaseType.linear,"islocal",true,"oncompleteTarget",gameObject,"oncomplete","StartCount"));
				iTween.MoveTo(jieguo,iTween.Hash("position",new Vector3(0f,-50f,-6f),"time",0.4f,"EaseType",iTween.EaseType.linear,"islocal",true));
				mCount = 0;
				ShakeStart = false;
				MJTitle.gameObject.GetComponent<AudioSource>().Play();
			}
		}
		// Shows 20 random sets of lamps, 0.1 seconds apart, playing the sound on the first frame.
		// The frame where tCount reaches 20 shows the real tlist lamps.
		if(IsTenStart) {
			tTime += Time.deltaTime/Time.timeScale;
			if(tCount < 20) {
				if(tCount == 0) {
					NoticesItem.GetComponent<AudioSource>().Play();
				}
				if(tTime >= 0.1f) {
					tTime = 0f;
					tCount++;
					TenLightsInit();
				}
			}else {
				tCount = 0;
				IsTenStart = false;
				TenShakeStart = true;
			}
		}
		// Blinks all the won lamps 6 times, then opens the popup as a ten draw, so OneDesult is
		// false.
		if(TenShakeStart) {
			ttTime += Time.deltaTime/Time.timeScale;
			if(ttCount < 6) {
				if(ttTime >= 0.25f) {
					ttTime = 0f;
					ttCount++;
					for(int i=0;i<tlist.Count;i++) {
						if(DENG[tlist[i]].spriteName == "deng_b") {
							DENG[tlist[i]].spriteName = "deng_1";
						}else if(DENG[tlist[i]].spriteName == "deng_1"){
							DENG[tlist[i]].spriteName = "deng_b";
						}
						DENG[tlist[i]].MakePixelPerfect();
					}
				}
			}else {
				jieguoBG.SetActive(true);
				OneDesult = false;
				iTween.ScaleTo(jieguo,iTween.Hash("scale",new Vector3(1f,1f,1f),"time",0.4f,"easeType",iTween.EaseType.linear,"islocal",true,"oncompleteTarget",gameObject,"oncomplete","StartCount"));
				iTween.MoveTo(jieguo,iTween.Hash("position",new Vector3(0f,-50f,-6f),"time",0.4f,"EaseType",iTween.EaseType.linear,"islocal",true));
				ttCount = 0;
				TenShakeStart = false;
				MJTitle.gameObject.GetComponent<AudioSource>().Play();
			}
		}
		// Ticks once per second: ticks 0 to 14 show 14 down to 0, and tick 15 clears the text.
		// When TimeCount reaches 16, the popup closes exactly as in LingQu.
		if(StartCountTime) {
			cTime += Time.deltaTime/Time.timeScale;
			if(TimeCount < 16) {
				if(cTime >= 1.0f) {
					cTime = 0f;
					if(TimeCount < 15) {
						CountTime.text = "[00ff00]" + (14-TimeCount) + "[-] 秒后自动领取";
					}else {
						CountTime.text = string.Empty;
					}
					TimeCount++;
				}
			}else {
				iTween.ScaleTo(jieguo,iTween.Hash("scale",new Vector3(0.01f,0.01f,1f),"time",0.4f,"easeType",iTween.EaseType.linear,"islocal",true));
				iTween.MoveTo(jieguo,iTween.Hash("position",new Vector3(125f,-306f,-6f),"time",0.4f,"EaseType",iTween.EaseType.linear,"islocal",true,
				                                 "oncomplete","RefreshItem","oncompletetarget",gameObject));
				jieguoBG.SetActive(false);
				StartCountTime = false;
				LeftTimes.text = mTimes;
				TimeCount = 0;
			}
		}
	}
	private void StartCount() {
		StartCountTime = true;
	}
	/// <summary>
	/// Plays the sound of the lamp being left, advances StartPos with wraparound from 15 to 0, and
	/// relights the ring. Each call is one spin step and resets the step timer.
	/// </summary>
	private void SpeedChange() {
		mTime = 0f;
		Count ++;
		switch(StartPos) {
			case 0:
				DENG[0].gameObject.GetComponent<AudioSource>().Play();
				break;
			case 1:
				DENG[1].gameObject.GetComponent<AudioSource>().Play();
				break;
			case 2:
				DENG[2].gameObject.GetComponent<AudioSource>().Play();
				break;
			case 3:
				DENG[3].gameObject.GetComponent<AudioSource>().Play();
				break;
			case 4:
				DENG[4].gameObject.GetComponent<AudioSource>().Play();
				break;
			case 5:
				DENG[5].gameObject.GetComponent<AudioSource>().Play();
				break;
			case 6:
				DENG[6].gameObject.GetComponent<AudioSource>().Play();
				break;
			case 7:
				DENG[7].gameObject.GetComponent<AudioSource>().Play();
				break;
			case 8:
				DENG[8].gameObject.GetComponent<AudioSource>().Play();
				break;
			case 9:
				DENG[9].gameObject.GetComponent<AudioSource>().Play();
				break;
			case 10:
				DENG[10].gameObject.GetComponent<AudioSource>().Play();
				break;
			case 11:
				DENG[11].gameObject.GetComponent<AudioSource>().Play();
				break;
			case 12:
				DENG[12].gameObject.GetComponent<AudioSource>().Play();
				break;
			case 13:
				DENG[13].gameObject.GetComponent<AudioSource>().Play();
				break;
			case 14:
				DENG[14].gameObject.GetComponent<AudioSource>().Play();
				break;
			case 15:
				DENG[15].gameObject.GetComponent<AudioSource>().Play();
				break;
		}
		if(StartPos == 15) {
			StartPos = 0;
		}else {
			StartPos ++;
		}
		YellowLightInit();
	}
	/// <summary>
	/// Single draw. A free cost sends "f1" at once. The first paid draw only opens TipsPanel, where
	/// Sure sends "f1"; later paid draws send "f1" directly.
	/// </summary>
	private void Bouns1() {
		PlaySound();
		if(!IsStart && !IsTenStart && !ShakeStart && !TenShakeStart)
		{
			if(Cost1.text == "免费") {
				Global.mInterClient.IconTalk("TreasureFind",string.Empty,"f1");
			}else if(FirstFree){
				TipsPanel.SetActive(true);
				FirstFree = false;
			}else {
				Global.mInterClient.IconTalk("TreasureFind",string.Empty,"f1");
			}
		}else {
			Global.Alert("寻宝中,请稍后");
		}
	}
	private void Sure() {
		Global.mInterClient.IconTalk("TreasureFind",string.Empty,"f1");
		TipsPanel.SetActive(false);
	}
	private void Cancel() {
		TipsPanel.SetActive(false);
	}
	/// <summary>
	/// Ten draw: sends "f2" unless an animation is running.
	/// </summary>
	private void Bouns10() {
		PlaySound();
		if(!IsStart && !IsTenStart && !ShakeStart && !TenShakeStart) {
			Global.mInterClient.IconTalk("TreasureFind",string.Empty,"f2");
		}else {
			Global.Alert("寻宝中,请稍后");
		}
	}
	/// <summary>
	/// Toggles the scroll box. On opening, it searches inventory positions 0 to 99 for the two
	/// scroll IDs and shows one item view for each scroll it finds. The second view moves to x -103
	/// when the first is absent. If neither scroll is found, it shows an alert, and MJBoxState
	/// stays 0.
	/// </summary>
	private void Changemijing() {
		PlaySound();
		if(IsStart || IsTenStart || ShakeStart || TenShakeStart) {
			Global.Alert("寻宝中,请稍后再试");
			return;
		}

		if(MJBoxState == 0) {
		bool isHasJuan1 = false;
		bool isHasJuan2 = false;
		int zipNum1 = 0;
		int zipNum2 = 0;

		lock(Global.mInterClient.mMainCharacter.mItems) {

			foreach(object i in Global.mInterClient.mMainCharacter.mItems.Values) {
				InterMsg.InterItem newi = (InterMsg.InterItem)i;
				// If several stacks match the same ID, the last one iterated sets the count that
				// is shown.
				if(newi.mPosition >= 0 && newi.mPosition < 100) {
					if(newi.mTypeID == Juan1_ID) {
						isHasJuan1 = true;
						zipNum1 = newi.mZipNum;
					}

					if(newi.mTypeID == Juan2_ID) {
						isHasJuan2 = true;
						zipNum2 = newi.mZipNum;
					}
				}
			}
		}
        Isjuanzhou = false;
        if (isHasJuan1 == true)
        {
            MJBox.SetActive(true);
            MJBoxState = 1;
            Isjuanzhou = true;
            GameObject go1 = (GameObject)Instantiate(BonusItem);
            go1.name = "秘镜卷轴" + Juan1_ID;
            go1.transform.parent = JuanZhouItem.transform;
            go1.transform.localPosition = new Vector3(-103, 0, -1);
            go1.transform.localScale = Vector3.one;
            SevenDayItem mItem1 = go1.GetComponent<SevenDayItem>();
            mItem1.init(gameObject);
            mItem1.Pos = Juan1_ID;
            mItem1.Num.text = zipNum1.ToString();
            bool icon_isreq = false;
            lock (Global.mInterClient.mItemDesp2)
            {
                if (Global.mInterClient.mItemDesp2.ContainsKey(Juan1_ID) == true)
                {

                    Texture2D mtex = new Texture2D(4, 4, Global.TextureFormatMode, false);
                    icon_isreq = true;
                    byte[] textureBytes;
                    InterMsg.InterItemDef mitemdesc1 = Global.mInterClient.mItemDesp2[Juan1_ID];
					string path1 = ToolsID2String.tran(mitemdesc1.mIconID);

					string path_resource = "data/i/" + path1 + ".jpg";
					textureBytes = Global.netload.LoadData(path_resource,1045);
					if(textureBytes != null) {
						mtex = Global.byte2texture(textureBytes);
                        if (mtex != null)
                        {
							if(ItemMat.ContainsKey(path1)) {
								mItem1.ItemTex.material = ItemMat[path1];
							}else {
								Material mat = new Material(Item_Shader);
								mat.mainTexture = mtex;
								mItem1.ItemTex.material = mat;
								ItemMat[path1] =  mat;
							}
                            mtex = null;
                        }
                        textureBytes = null;
					}
				}
				if(icon_isreq == false) {
					Global.mInterClient.GetItemDesp(Juan1_ID,string.Empty);
					StartCoroutine(UpdateItemIcon(mItem1,Juan1_ID));
				}
			}
		}
		
		if(isHasJuan2 == true) {
			MJBox.SetActive(true);
			MJBoxState = 1;
			Isjuanzhou = true;
			GameObject go2 = (GameObject)Instantiate(BonusItem);
			go2.name = "神话秘镜卷轴" + Juan2_ID;
			go2.transform.parent = JuanZhouItem.transform;
			if(isHasJuan1 == true) {
				go2.transform.localPosition = new Vector3(7,0,-1);
			}else {
				go2.transform.localPosition = new Vector3(-103,0,-1);
			}
			go2.transform.localScale = Vector3.one;
			SevenDayItem mItem2 = go2.GetComponent<SevenDayItem>();
			mItem2.init(gameObject);
			mItem2.Pos = Juan2_ID;
			mItem2.Num.text = zipNum2.ToString();
			bool icon_isreq = false;
			lock(Global.mInterClient.mItemDesp2) {
				if(Global.mInterClient.mItemDesp2.ContainsKey(Juan2_ID) == true) {
					Texture2D mtex = new Texture2D(4,4,Global.TextureFormatMode,false);

					icon_isreq = true;
					byte[] textureBytes;
					
					InterMsg.InterItemDef mitemdesc2 = Global.mInterClient.mItemDesp2[Juan2_ID];
					string path2 = ToolsID2String.tran(mitemdesc2.mIconID);
					
					string path_resource = "data/i/" + path2 + ".jpg";
					textureBytes = Global.netload.LoadData(path_resource,1045);
					if(textureBytes != null) {
						mtex = Global.byte2texture(textureBytes);
						if(mtex != null) {
							if(ItemMat.ContainsKey(path2)) {
								mItem2.ItemTex.material = ItemMat[path2];
							}else {
								Material mat = new Material(Item_Shader);
								mat.mainTexture = mtex;
								mItem2.ItemTex.material = mat;
								ItemMat[path2] =  mat;
							}
							mtex = null;
						}
						textureBytes = null;
					}
				}
				if(icon_isreq == false) {
					Global.mInterClient.GetItemDesp(Juan2_ID,string.Empty);
					StartCoroutine(UpdateItemIcon(mItem2,Juan2_ID));
				}
			}
		}
		if(!isHasJuan1 && !isHasJuan2) {
			Global.Alert("背包里没有秘镜卷轴,无法更换秘镜");
		}
	}else {
			MJBox.SetActive(false);
			MJBoxState = 0;
			foreach(Transform child in JuanZhouItem.transform) {
				Destroy(child.gameObject);
			}
		}
	}
	/// <summary>
	/// Closes the result popup early. It shrinks and moves the popup away, and RefreshItem runs on
	/// completion. It also stops the countdown and shows the held-back tries count.
	/// </summary>
	private void LingQu() {
		PlaySound();
		iTween.ScaleTo(jieguo,iTween.Hash("scale",new Vector3(0.01f,0.01f,1f),"time",0.4f,"easeType",iTween.EaseType.linear,"islocal",true));
		iTween.MoveTo(jieguo,iTween.Hash("position",new Vector3(125f,-306f,-6f),"time",0.4f,"EaseType",iTween.EaseType.linear,"islocal",true,
		                                 "oncomplete","RefreshItem","oncompletetarget",gameObject));
		jieguoBG.SetActive(false);
		StartCountTime = false;
		LeftTimes.text = mTimes;
		TimeCount = 0;
	}
	/// <summary>
	/// Resets the countdown label for the next popup. After a single draw, it removes the won board
	/// item. It then replays any realm change that SetDate deferred.
	/// </summary>
	private void RefreshItem() {
		CountTime.text = "[00ff00]15[-] 秒后自动领取";
		if(OneDesult) {
			for(int i=0;i<mJiangPin.Count;i++) {
				if(mJiangPin[i].name == "Item"+RealStopPos) {
					Destroy(mJiangPin[i]);
					mJiangPin.Remove(mJiangPin[i]);
				}
			}
		}
		if(State == 1) {
			State = 0;
			SetDate(tempparam);
		}
	}
	/// <summary>
	/// Sends a uiToui message with a fixed type while no animation is running; otherwise it shows
	/// an alert.
	/// </summary>
	private void BounsDepot() {
		PlaySound();
		if(!IsStart && !IsTenStart && !ShakeStart && !TenShakeStart) {
			GarteRel.Msgparam mt = new GarteRel.Msgparam();
			mt.msgType = 4163;
			Global.mUIReceive.SendMessage("uiToui",mt);
		}else {
			Global.Alert("寻宝中,请稍后再打开");
		}
	}
	/// <summary>
	/// Sends a uiToui message with a different fixed type while no animation is running; otherwise
	/// it shows an alert.
	/// </summary>
	private void ChongZhi() {
		PlaySound();
		if(!IsStart && !IsTenStart && !ShakeStart && !TenShakeStart) {
			GarteRel.Msgparam mt = new GarteRel.Msgparam();
			mt.msgType = 5890;
			Global.mUIReceive.SendMessage("uiToui",mt);
		}else {
			Global.Alert("寻宝中,请稍后点击充值");
		}
	}
	/// <summary>
	/// Claims the special prize by sending "f4" unless an animation is running.
	/// </summary>
	private void GetBingo() {
		PlaySound();
		if(!IsStart && !IsTenStart && !ShakeStart && !TenShakeStart) {
			Global.mInterClient.IconTalk("TreasureFind",string.Empty,"f4");
		}else {
			Global.Alert("寻宝中,请稍后领取");
		}
	}
	/// <summary>
	/// Dims all 16 lamps and lights only StartPos.
	/// </summary>
	private void YellowLightInit() {
		for(int i=0;i<16;i++) {
			DENG[i].spriteName = "deng_1";
			DENG[i].MakePixelPerfect();
		}
		DENG[StartPos].spriteName = "deng_b";
		DENG[StartPos].MakePixelPerfect();
	}
	/// <summary>
	/// Lights 10 distinct random lamps by drawing from the remaining indexes without replacement.
	/// On the frame where tCount is 20, it replaces that pattern with exactly the positions in
	/// tlist.
	/// </summary>
	private void TenLightsInit() {
		List<int> mOriginalArr = new List<int>();
		for(int i=0;i<16;i++) {
			mOriginalArr.Add(i);
			DENG[i].spriteName = "deng_1";
			DENG[i].MakePixelPerfect();
		}
		
		List<int> mResultArr = new List<int>();
		for(int i=0;i<10;i++) {
			if(mOriginalArr.Count > 0) {
				int rdNum = UnityEngine.Random.Range(0,mOriginalArr.Count);
				mResultArr.Add(mOriginalArr[rdNum]);
				mOriginalArr.RemoveAt(rdNum);
			}else {
				break;
			}
		}
		for(int i=0;i<mResultArr.Count;i++) {
			DENG[mResultArr[i]].spriteName = "deng_b";
			DENG[mResultArr[i]].MakePixelPerfect();
		}
		if(tCount == 20) {
			for(int i=0;i<16;i++) {
				if(tlist.Contains(i)) {
					DENG[i].spriteName = "deng_b";
					DENG[i].MakePixelPerfect();
				}else {
					DENG[i].spriteName = "deng_1";
					DENG[i].MakePixelPerfect();
				}
			}
		}
	}
	/// <summary>
	/// Sends a uiToui message with a fixed type while no animation is running; otherwise it shows
	/// an alert.
	/// </summary>
	private void CloseBouns() {
		PlaySound();
		if(!IsStart && !IsTenStart && !ShakeStart && !TenShakeStart) {
			GarteRel.Msgparam mt = new GarteRel.Msgparam();
			mt.msgType = 4162;
			Global.mUIReceive.SendMessage("uiToui",mt);
		}else {
			Global.Alert("寻宝中,请稍后关闭");
		}
	}
	private void PlaySound() {
		Global.OpenCloseSound();
	}
}
