/*
 * Runs a gem-inlay panel. It lists the main character's equipped pieces in a row list and the gems
 * held in the bag as a grid of clickable icons. The player picks a piece, stages up to four bag
 * gems into its slots, and then sends an inlay or removal request through Global.mInterClient.
 * Start builds the gem grid before the equipment list, and RefreshItem repeats both steps and then
 * redraws the selected piece. Slot contents are kept per fixed equipment index 0–11 in
 * gemStone1..4, while equipPos maps that index to a UI row and allEquipPos maps it to the item
 * position sent to the server. Icons are read from Global.netload, and the Update_* methods
 * reapply them when a url arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;
using System;

/// <summary>
/// Most view references are public fields, some declared at the end of the class, and they must be
/// wired in the scene. The selection methods such as wuqi are reached by name through equipButton
/// functionName and SendMessage.
/// </summary>
public class GemStoneInlay : MonoBehaviour {

	/// <summary>
	/// 打开说明面板
	/// </summary>
	public GameObject Introduce;
	/// <summary>
	/// 光标图片
	/// </summary>
	public GameObject cursor;
	/// <summary>
	/// 拿取宝石界面（单独挪到左侧）
	/// </summary>
	public GameObject TakeOffPanel;
    /// <summary>
    /// 宝石贴图
    /// </summary>
    public GameObject gemPref;
	
	/// <summary>
	/// 装备镶宝石的卡槽
	/// </summary>
	private int[] gemStone1 = null;
	/// <summary>
	/// LoadEquipOfGemStoneInlay reallocates each of the four arrays with 12 entries, so a fixed
	/// index with no equipped piece reads 0. A value above 0 is the gem type id in that slot, and
	/// GemStoneInlay_Click treats 0 as an empty slot on the server side.
	/// </summary>
	private int[] gemStone2 = null;
	private int[] gemStone3 = null;
	private int[] gemStone4 = null;
	/// <summary>
	/// 记录镶嵌卡槽
	/// </summary>
	private int[] rabbetCount = new int[]{ -1, -1, -1, -1 };
	/// <summary>
	/// 卡槽宝石icon
	/// </summary>
	private int[] EWGid = new int[]{ -1, -1, -1, -1 };

	/// <summary>
	/// 可镶嵌宝石列表的父物体
	/// </summary>
	public GameObject KeXiangqianBs;
    /// <summary>
    /// 镶嵌后宝石存储
    /// </summary>
    public List<GameObject> gemObject = new List<GameObject>();

	/// <summary>
	/// Kept parallel to gemObject, so entry n is the GemInBack of gemObject[n]. Both lists are
	/// appended together in GetResourceOfGemStoneInlay, and indices such as rabbetCount values and
	/// currentGemPosBack point into them.
	/// </summary>
	public List<GemInBack> geminback = new List<GemInBack>();

	/// <summary>
	/// 帮助介绍面板
	/// </summary>
	public GameObject introducePanel;

	private Transform TopAnchor = null;
	/// <summary>
	/// Update_GemIcon writes to this only while it is non-null. It is set back to null each time
	/// the tip panel is closed.
	/// </summary>
	private UITexture showTex = null;

	/// <summary>
	/// ShowMessage显示脚本
	/// </summary>
	private UIMsgReceive uiMsgRec = null;

	/// <summary>
	/// 显示宝石信息选项面板 预设体 及实体
	/// </summary>
	public GameObject ShowPref;
	/// <summary>
	/// Destroyed and nulled together with showpanel and showTex wherever the tip panel closes, so
	/// the Update checks see all three as a group.
	/// </summary>
	private GameObject ShowItemPanel = null;
	private ShowPanel showpanel = null;
	/// <summary>
	/// 镶嵌位置
	/// </summary>
	private int[] currentInlayPos = new int[4];
	private int[] allgemPos = new int[10];
	/// <summary>
	/// For each fixed equipment index, holds the item's mPosition, which is its negative slot code.
	/// It is the equipment argument to DoGemStoneInlay and netReqDestroyStone.
	/// </summary>
	private int[] allEquipPos = new int[12];
	/// <summary>
	/// 装备位置映射
	/// </summary>
	private int[] equipPos = new int[12];
	/// <summary>
	/// 当前装备的数
	/// </summary>
	private int equipNum = 0;
	/// <summary>
	/// Grid index of the last clicked bag gem. getGemClickNum sets it and UseGem reads it.
	/// </summary>
	private int currentGemPosBack = 0;
	/// <summary>
	/// Slot number 1–4 chosen by GemOff1..4. UpLoadGem subtracts 1 to index the slot arrays, and
	/// Yes_Click maps it to a request code.
	/// </summary>
	private int currentGemPos = 0;
	/// <summary>
	/// Type id whose description is shown in the tip. PutInGem sets it and Update_GemIcon looks it
	/// up again.
	/// </summary>
	private int currentID = 0;
	/// <summary>
	/// Counts mouse releases while the effect popup is open, and the popup hides on the second
	/// release. ShowItemCount does the same for the tip panel.
	/// </summary>
	private int EffectCount = 0;
	private int ShowItemCount = 0;
	/// <summary>
	/// Frame counters for the six slot glows. FixedUpdate steps each one through 1..3 and then
	/// wraps it to 0.
	/// </summary>
	private int EffectCount1;
	private int EffectCount2;
	private int EffectCount3;
	private int EffectCount4;
	private int EffectCount5;
	private int EffectCount6;

	/// <summary>
	/// Per-glow timers that FixedUpdate accumulates and resets every 0.2 seconds.
	/// </summary>
	private float EffectTime1 = 0f;
	private float EffectTime2 = 0f;
	private float EffectTime3 = 0f;
	private float EffectTime4 = 0f;
	private float EffectTime5 = 0f;
	private float EffectTime6 = 0f;
	private float EffectTime = 0.0f;

	private float offsetY = 0f;
	private float originY = 0.0f;

	/// <summary>
	/// 六个层级光效的开关
	/// </summary>
	private bool isEffect1;
	/// <summary>
	/// Set only by CheckGemInEquip, inside nested conditions, so a higher glow flag is true only
	/// when every lower one is also true.
	/// </summary>
	private bool isEffect2;
	private bool isEffect3;
	private bool isEffect4;
	private bool isEffect5;
	private bool isEffect6;

	/// <summary>
	/// True while a tip panel is shown. Update's close logic runs only under this flag.
	/// </summary>
	private bool isShowItem = false;
	private bool isShowEffect = false;
	/// <summary>
	/// Toggled by IntroduceButton and forced false by Introduce_Click.
	/// </summary>
	private bool isClickIntro = false;
	/// <summary>
	/// 标识是否是第一次装载装备
	/// </summary>
	private bool FirstLoadEquip = true;
	/// <summary>
	/// 标识要镶嵌的宝石是否与已镶嵌的宝石同类型
	/// </summary>
	private bool gemTypeConflict = false;

	/// <summary>
	/// Keyed by the equipped item's mPosition, and the value is the equipTex entry showing it.
	/// Update_RoleIcon finds its target through this map.
	/// </summary>
	private Dictionary<int,UITexture> ItemArr = new Dictionary<int,UITexture> ();
	
	/// <summary>
	/// The equipped items that received a row, in the order LoadEquipOfGemStoneInlay met them.
	/// </summary>
	private List<InterItem> ItemItArr = new List<InterItem> ();

	/// <summary>
	/// 当前装备类型 记录为上下左右装备与衣服
	/// </summary>
	private int currentEquipCount = -1;

	/// <summary>
	/// uiMsgRec is fetched first because Update dereferences it every frame. The gem grid is built
	/// before the equipment list so that geminback is already filled when the first default
	/// selection runs CheckGemInEquip.
	/// </summary>
	void Start () {
		uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive> ();

		TopAnchor = GameObject.Find ("TopAnchor").transform;

		// Loads the prefab from Resources, replacing any value assigned in the inspector.
		ShowPref = Resources.Load ("GameController/Prefab/Chat/mPanel",typeof(GameObject)) as GameObject;

		// bg is the effect-description popup that Effect1_Click..Effect6_Click show and Update
		// hides.
		bg.SetActive (false);

		isEffect1 = isEffect2 = isEffect3 = isEffect4 = isEffect5 = isEffect6 = isClickIntro = isShowEffect = isShowItem = false;

		Introduce.SetActive (false);
		cursor.SetActive (false);
		TakeOffPanel.SetActive (false);
		introducePanel.SetActive (false);

		//加载镶嵌面板上显示所对应的资源(白色的空宝石贴图)
		GetResourceOfGemStoneInlay ();

		//加载装备贴图
		LoadEquipOfGemStoneInlay ();

	}

	/// <summary>
	/// Destroys the grid objects and empties the lists. It leaves the gemStone arrays and
	/// currentEquipCount untouched, so a later RefreshItem rebuilds everything from the character's
	/// items.
	/// </summary>
	public void Clear() {
		for(int i = 0; i< gemObject.Count; ++i) {
			Destroy(gemObject[i]);
		}
		gemObject.Clear();
		geminback.Clear();
		ItemArr.Clear();
		ItemItArr.Clear();
	}

	/// <summary>
	/// Each active glow advances its sprite every 0.2 s. Starting from 0 the counter yields
	/// guang_a_1, guang_a_2 and guang_a_3, wraps to 0, and then yields guang_a_1 again.
	/// </summary>
	void FixedUpdate()
	{
		//设置光效
		if (isEffect1)
		{
			EffectTime1 += Time.deltaTime;
			if (EffectTime1 >= 0.2f)
			{
				EffectTime1 = 0f;
				EffectCount1 += 1;
				Effect[0].spriteName = "guang_a_" + EffectCount1;
				if (EffectCount1 >= 3)
				{
					EffectCount1 = 0;
				}
			}
		}

		if (isEffect2)
		{
			EffectTime2 += Time.deltaTime;
			if (EffectTime2 >= 0.2f)
			{
				EffectTime2 = 0f;
				EffectCount2 += 1;
				Effect[1].spriteName = "guang_a_" + EffectCount2;
				if (EffectCount2 >= 3)
				{
					EffectCount2 = 0;
				}
			}
		}
		if (isEffect3)
		{
			EffectTime3 += Time.deltaTime;
			if (EffectTime3 >= 0.2f)
			{
				EffectTime3 = 0f;
				EffectCount3 += 1;
				Effect[2].spriteName = "guang_a_" + EffectCount3;
				if (EffectCount3 >= 3)
				{
					EffectCount3 = 0;
				}
			}
		}
		if (isEffect4)
		{
			EffectTime4 += Time.deltaTime;
			if (EffectTime4 >= 0.2f)
			{
				EffectTime4 = 0f;
				EffectCount4 += 1;
				Effect[3].spriteName = "guang_a_" + EffectCount4;
				if (EffectCount4 >= 3)
				{
					EffectCount4 = 0;
				}
			}
		}
		if (isEffect5)
		{
			EffectTime5 += Time.deltaTime;
			if (EffectTime5 >= 0.2f)
			{
				EffectTime5 = 0f;
				EffectCount5 += 1;
				Effect[4].spriteName = "guang_a_" + EffectCount5;
				if (EffectCount5 >= 3)
				{
					EffectCount5 = 0;
				}
			}
		}
		if (isEffect6)
		{
			EffectTime6 += Time.deltaTime;
			if (EffectTime6 >= 0.2f)
			{
				EffectTime6 = 0f;
				EffectCount6 += 1;
				Effect[5].spriteName = "guang_a_" + EffectCount6;
				if (EffectCount6 >= 3)
				{
					EffectCount6 = 0;
				}
			}
		}
	}

	void Update () {
		// Mirrors the tip panel's active state onto introducePanel on every frame.
		if (uiMsgRec.itemTipPanel.gameObject.activeSelf) {
			introducePanel.SetActive (true);
		} else {
			introducePanel.SetActive (false);
		}
        //选择栏操作及选择栏消失以及显示宝石表现
        if (ShowItemPanel != null && showpanel != null&&isShowItem) {
            // The tip panel closes on the second mouse release outside it, because the first
            // release is the click that opened it. It only closes this way while no smelter tips
            // panel exists.
            if (Input.GetMouseButtonUp(0) && !showpanel.isClickPanel && uiMsgRec != null
                && uiMsgRec.smelterTipsPanel == null) {
                ShowItemCount++;
                if (ShowItemCount > 1)
                {
                    ShowItemCount = 0;
                    Destroy(ShowItemPanel);
                    ShowItemPanel = null;
                    showTex = null;
                    showpanel = null;
                    isShowItem = false;
                    introducePanel.SetActive(false);
                }
            }
            else if (showpanel.isClosePanel) {
                ShowItemCount = 0;
                Destroy(ShowItemPanel);
                ShowItemPanel = null;
                showTex = null;
                showpanel = null;
                isShowItem = false;
                introducePanel.SetActive(false);
            }
            else if (showpanel.isClickPanel&&showpanel!=null)
            {
                showpanel.isClickPanel = false;
            }
		}

		//六个光效展示面板控制
		if (isShowEffect && Input.GetMouseButtonUp (0)) {
			EffectCount++;
			if(EffectCount>1){
				isShowEffect = false;
				bg.SetActive(false);
				EffectCount = 0;
			}
		}
	}

	/// <summary>
	/// Rebuilds the grid and the equipment rows from the current items. If a piece was selected, it
	/// redraws that piece's slots and glows from the freshly read gem arrays.
	/// </summary>
	public void RefreshItem() {
		GetResourceOfGemStoneInlay ();
		LoadEquipOfGemStoneInlay ();
		if (currentEquipCount != -1) {
			CheckGemInEquip (currentEquipCount, gemStone1 [currentEquipCount], gemStone2 [currentEquipCount], gemStone3 [currentEquipCount], gemStone4 [currentEquipCount]);
		}
	}

	/// <summary>
	/// 更新所有宝石的图片贴图
	/// </summary>
	public void Update_RoleIcon(string url)
	{
		// Called with a downloaded url. It finds the first listed equipped item whose icon url
		// matches and assigns that texture to its row through ItemArr, and the break means only
		// the first matching item is updated.
		for (int i = 0; i < ItemItArr.Count; i++) {
			lock (Global.mInterClient.mItemDesp2) {
				string icon = ToolsID2String.tran (Global.mInterClient.mItemDesp2 [ItemItArr [i].mTypeID].mIconID);
				string url1 = "data/i/" + icon + ".jpg";
				//如果下载回来的图片与当前图片一致
				if (url1 == url) {
					//为该宝石icon赋值
					byte[] wwwbyte = Global.netload.LoadData (url1, 288);
					if (wwwbyte != null) {
						Texture2D icontex = new Texture2D (1, 1);
						icontex = Global.byte2texture (wwwbyte);
						if (icontex != null) {
							Material mark = new Material (Item_Shader);
							mark.mainTexture = icontex;
							ItemArr [ItemItArr [i].mPosition].material = mark;
							icontex = null;
							mark = null;
						}
						wwwbyte = null;
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// 加载装备贴图
	/// </summary>
	private void LoadEquipOfGemStoneInlay(){
		// isNum is set by each handled switch case and decides whether the item gets an icon and
		// map entries.
		bool isNum = false;
        bool resizeToTexture = false;
		// Each equipped piece takes the next row in equipTex, equipLab and equipButton in
		// dictionary enumeration order. equipPos records which row each fixed index landed in, so
		// if the weapon is met second, equipPos[0] becomes 1.
		equipNum = 0;
		UITexture propTex = new UITexture();
		ItemArr.Clear();
		ItemItArr.Clear();
		this.gemStone1 = new int[12];
		this.gemStone2 = new int[12];
		this.gemStone3 = new int[12];
		this.gemStone4 = new int[12];
		//还原当前装备projector
		currentEquip.shader = null;
		currentEquip.mainTexture = null;
		currentEquip.material = null;

		for (int i = 0; i < equipTex.Length; i++) {
			// Every row is reactivated and emptied here. Rows whose label stays empty are hidden
			// again after the scan.
			equipLab[i].transform.parent.gameObject.SetActive(true);
			equipTex [i].shader = null;
			equipTex [i].mainTexture = null;
			equipTex [i].material = null;
			equipLab [i].text = string.Empty;
		}
        lock (Global.mInterClient.mItemDesp2)
        {
	       lock (Global.mInterClient.mMainCharacter.mItems){

		        foreach ( KeyValuePair<object,object> item in Global.mInterClient.mMainCharacter.mItems) {
			        InterMsg.InterItem it = (InterMsg.InterItem) item.Value;
			        isNum = false;
                    resizeToTexture = false;
			        // Maps slot code to fixed index: -4→0, -14→1, -6→2, -10→3, -11→4, -12→5,
			        // -13→6, -18→8, -20→9, -22→10 and -8→11. The code -16 and any other code get
			        // no row.
			        switch ( it.mPosition ) {
			        case -4:
				        isNum = true;
				        propTex = equipTex[equipNum];
				        equipLab [equipNum].text = Global.mInterClient.mItemDesp2 [it.mTypeID].mName;
				        // For the -4 and -6 cases only, a name containing "·" gets a line break
				        // plus indentation after that character.
				        if(equipLab [equipNum].text.Contains("·"))
				        {
					        equipLab [equipNum].text = equipLab [equipNum].text.Replace("·","·\n       ");
				        }
				        // The button's functionName is the selection method name that the default
				        // selection later sends with SendMessage.
				        equipButton [equipNum].functionName = "wuqi";
				        gemStone1 [0] = it.mStone1;
				        gemStone2 [0] = it.mStone2;
				        gemStone3 [0] = it.mStone3;
				        gemStone4 [0] = it.mStone4;
				        equipPos [0] = equipNum;
				        allEquipPos [0] = it.mPosition;
				        equipNum += 1;
				        break;
			        case -6:				//衣服
				        isNum = true;
				        propTex = equipTex[equipNum];

				        equipLab [equipNum].text = Global.mInterClient.mItemDesp2 [it.mTypeID].mName;
				        if(equipLab [equipNum].text.Contains("·"))
				        {
					        equipLab [equipNum].text = equipLab [equipNum].text.Replace("·","·\n       ");
				        }
				        equipButton [equipNum].functionName = "yifu";
				        gemStone1 [2] = it.mStone1;
				        gemStone2 [2] = it.mStone2;
				        gemStone3 [2] = it.mStone3;
				        gemStone4 [2] = it.mStone4;
				        equipPos [2] = equipNum;
				        allEquipPos[2] = it.mPosition;
				        equipNum += 1;
				        break;
			        case -8:			//帽子
				        isNum = true;
				        propTex = equipTex[equipNum];
				        equipLab [equipNum].text = Global.mInterClient.mItemDesp2 [it.mTypeID].mName;
				        equipButton [equipNum].functionName = "maozi";
				        gemStone1 [11] = it.mStone1;
				        gemStone2 [11] = it.mStone2;
				        gemStone3 [11] = it.mStone3;
				        gemStone4 [11] = it.mStone4;
				        equipPos [11] = equipNum;
				        allEquipPos[11] = it.mPosition;
				        equipNum += 1;
				        break;
			        case -10:			//左戒指
				        isNum = true;
				        propTex = equipTex[equipNum];

				        equipLab [equipNum].text = Global.mInterClient.mItemDesp2 [it.mTypeID].mName;
				        equipButton [equipNum].functionName = "zuojiezhi";
				        gemStone1 [3] = it.mStone1;
				        gemStone2 [3] = it.mStone2;
				        gemStone3 [3] = it.mStone3;
				        gemStone4 [3] = it.mStone4;
				        equipPos [3] = equipNum;
				        allEquipPos[3] = it.mPosition;
				        equipNum += 1;
				        break;
			        case -11:			//右戒指
				        isNum = true;
				        propTex = equipTex[equipNum];
				        equipLab [equipNum].text = Global.mInterClient.mItemDesp2 [it.mTypeID].mName;
				        equipButton [equipNum].functionName = "youjiezhi";
				        gemStone1 [4] = it.mStone1;
				        gemStone2 [4] = it.mStone2;
				        gemStone3 [4] = it.mStone3;
				        gemStone4 [4] = it.mStone4;
				        equipPos [4] = equipNum;
				        allEquipPos[4] = it.mPosition;
				        equipNum += 1;
				        break;
			        case -12:			//左手
				        isNum = true;
				        propTex = equipTex[equipNum];
				        equipLab [equipNum].text = Global.mInterClient.mItemDesp2 [it.mTypeID].mName;
				        equipButton [equipNum].functionName = "zuoshou";
				        gemStone1 [5] = it.mStone1;
				        gemStone2 [5] = it.mStone2;
				        gemStone3 [5] = it.mStone3;
				        gemStone4 [5] = it.mStone4;
				        equipPos [5] = equipNum;
				        allEquipPos[5] = it.mPosition;
				        equipNum += 1;
				        break;
			        case -13:			//右手
				        isNum = true;
				        propTex = equipTex[equipNum];
				        equipLab [equipNum].text = Global.mInterClient.mItemDesp2 [it.mTypeID].mName;
				        equipButton [equipNum].functionName = "youshou";
				        gemStone1 [6] = it.mStone1;
				        gemStone2 [6] = it.mStone2;
				        gemStone3 [6] = it.mStone3;
				        gemStone4 [6] = it.mStone4;
				        equipPos [6] = equipNum;
				        allEquipPos[6] = it.mPosition;
				        equipNum += 1;
				        break;
			        case -14:			//项链
				        isNum = true;
				        propTex = equipTex[equipNum];
				        equipLab [equipNum].text = Global.mInterClient.mItemDesp2 [it.mTypeID].mName;
				        equipButton [equipNum].functionName = "xianglian";
				        gemStone1 [1] = it.mStone1;
				        gemStone2 [1] = it.mStone2;
				        gemStone3 [1] = it.mStone3;
				        gemStone4 [1] = it.mStone4;
				        equipPos [1] = equipNum;
				        allEquipPos[1] = it.mPosition;
				        equipNum += 1;
				        break;
			        case -16:			//勋章
				        break;
			        case -18:			//腰带
				        isNum = true;
				        propTex = equipTex[equipNum];
				        equipLab [equipNum].text = Global.mInterClient.mItemDesp2 [it.mTypeID].mName;
				        equipButton [equipNum].functionName = "yaodai";
				        gemStone1 [8] = it.mStone1;
				        gemStone2 [8] = it.mStone2;
				        gemStone3 [8] = it.mStone3;
				        gemStone4 [8] = it.mStone4;
				        equipPos [8] = equipNum;
				        allEquipPos[8] = it.mPosition;
				        equipNum += 1;
				        break;
			        case -20:			//鞋子
				        isNum = true;
				        propTex = equipTex[equipNum];
				        equipLab [equipNum].text = Global.mInterClient.mItemDesp2 [it.mTypeID].mName;
				        equipButton [equipNum].functionName = "xiezi";
				        gemStone1 [9] = it.mStone1;
				        gemStone2 [9] = it.mStone2;
				        gemStone3 [9] = it.mStone3;
				        gemStone4 [9] = it.mStone4;
				        equipPos [9] = equipNum;
				        allEquipPos[9] = it.mPosition;
				        equipNum += 1;
				        break;
			        case -22:			//徽章
				        isNum = true;
				        propTex = equipTex[equipNum];
				        equipLab [equipNum].text = Global.mInterClient.mItemDesp2 [it.mTypeID].mName;
				        equipButton [equipNum].functionName = "baoshi";
				        gemStone1 [10] = it.mStone1;
				        gemStone2 [10] = it.mStone2;
				        gemStone3 [10] = it.mStone3;
				        gemStone4 [10] = it.mStone4;
				        equipPos [10] = equipNum;
				        allEquipPos[10] = it.mPosition;
				        equipNum += 1;
				        break;
			        }
			        // When LoadData returns null, the row is still shown with an empty texture,
			        // and Update_RoleIcon can fill it later when called with this url.
			        if (isNum) {
				        byte[] byteData;
				        string icon = ToolsID2String.tran(Global.mInterClient.mItemDesp2 [it.mTypeID].mIconID);
				        string url = "data/i/" + icon + ".jpg";
				        byteData = Global.netload.LoadData(url,288);
				        if(byteData != null){
					        Texture2D iconTex = new Texture2D(1,1);
					        iconTex = Global.byte2texture(byteData);
					        if(iconTex!=null){
						        Material mark = new Material(Item_Shader);
						        mark.mainTexture = iconTex;
						        propTex.material = mark;
						        // resizeToTexture is false for every item in this method, so rows
						        // keep their own scale.
						        if(resizeToTexture)
						        {
							        propTex.gameObject.transform.localScale = new Vector3(iconTex.width,iconTex.height,1);
						        }
						        iconTex = null;
						        mark = null;
					        }
					        byteData = null;
				        }
				        propTex.gameObject.SetActive(true);
				        ItemItArr.Add(it);
				        // Registers the row under the item's mPosition so that Update_RoleIcon can
				        // reach it.
				        ItemArr[it.mPosition] = propTex;
			        }
		        }
	       }
        }

		for (int i = 0; i < equipLab.Length; i++) {
			if(equipLab [i].text == string.Empty){
				equipLab[i].transform.parent.gameObject.SetActive(false);
			}
		}
		propTex = null;

		//如果是第一打开镶嵌界面
		if (FirstLoadEquip) {
			FirstLoadEquip = false;
			//默认选择第一个准备镶嵌的装备
			bool isFirstLoad = true;
			for (int i = 0; i < equipButton.Length; i++) {
				if(isFirstLoad && equipButton[i].functionName != string.Empty){
					isFirstLoad = false;
					if(equipButton[i].gameObject.GetComponent<UIButtonMessage>().target!=null){
						equipButton[i].gameObject.GetComponent<UIButtonMessage>().target.SendMessage(equipButton[i].functionName);
					}
				}
			}
		}

	}

	/// <summary>
	/// 得到背包宝石信息
	/// </summary>
	private void GetResourceOfGemStoneInlay(){
		//清空所有的的对象
		if (gemObject.Count > 0) {
			for( int i = 0;i < gemObject.Count; i++){
				Destroy (gemObject[i]);
			}
			gemObject.Clear();
			geminback.Clear();
		}

		//创建十个灰色宝石
		GameObject gem = null;
		// Ten placeholder icons are always created, five per row, 109 units apart horizontally and
		// 90 vertically. For example, index 7 lands at (218, -90).
		for (int index = 0; index < 10; index++) {
			gem = Instantiate(gemPref) as GameObject;
			gem.transform.parent = KeXiangqianBs.transform;
			gem.transform.localScale = Vector3.one;
			gem.transform.localPosition = new Vector3(109 * (index % 5), -90 * (index / 5), -1);
			GemInBack gemBack = gem.GetComponent<GemInBack>();
			gemBack.dpc.draggablePanel = dragpanel;
			//将灰色宝石信息push入List
			geminback.Add(gemBack);
			//将灰色宝石对象push入List
			gemObject.Add(gem);
		}

		//命中数量
		int n = 0;
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
	        foreach (KeyValuePair<object,object> item in Global.mInterClient.mMainCharacter.mItems) {
		        InterMsg.InterItem it = (InterMsg.InterItem) item.Value;

		        // Accepts only gem items in bag positions 0–99. Because the check is n <= 50, at
		        // most 51 gems are listed, and type 139000 is skipped.
		        if( it.mPosition >=0 && it.mPosition < 100 && n <= 50 &&  InterMsg.InterItemDef.IsGemStone( it.mTypeID )){
			        if( it.mTypeID == 139000 ){  
				        continue;
			        }
                    lock (Global.mInterClient.mItemDesp2)
                    {
	                    InterMsg.InterItemDef def 
		                    = Global.mInterClient.mItemDesp2[ it.mTypeID ];

	                    //如果灰色宝石小于10
	                    if(n < 10) {
		                    geminback[n].gemId = it.mTypeID;
		                    geminback[n].gemIcon = def.mIconID;
		                    geminback[n].gemPos = it.mPosition;
		                    geminback[n].position = n;
		                    geminback[n].Num.text = it.mZipNum.ToString();
	                    }
	                    else
	                    {
		                    gem = Instantiate(gemPref) as GameObject;
		                    gem.transform.parent = KeXiangqianBs.transform;
		                    gem.transform.localScale = Vector3.one;
		                    gem.transform.localPosition = new Vector3 (109 * (n % 5), -90 * (n / 5), -1);
		                    GemInBack gemBack = gem.GetComponent<GemInBack>();
		
		                    gemBack.gemId = it.mTypeID;
		                    gemBack.gemPos = it.mPosition;
		                    gemBack.gemIcon = def.mIconID;
		                    gemBack.position = n;
		                    gemBack.dpc.draggablePanel = dragpanel;
		                    gemBack.Num.text = it.mZipNum.ToString();

		                    gemObject.Add(gem);
		                    geminback.Add(gemBack);
	                    }
                        byte[] byteData;
                        // Reads the icon from geminback[n], which holds for both branches because
                        // the new entry was appended at index n.
                        string icon = ToolsID2String.tran(geminback[n].gemIcon);
                        string url = "data/i/" + icon + ".jpg";
                        byteData = Global.netload.LoadData(url,1044);
                        if (byteData != null)
                        {
                            Texture2D iconTex = new Texture2D(1, 1);
                            iconTex = Global.byte2texture(byteData);
                            if (iconTex != null)
                            {
                                Material mark = new Material(Item_Shader);
                                mark.mainTexture = iconTex;
                                geminback[n].gemSp.material = mark;
                                iconTex = null;
                                mark = null;
                            }
                            byteData = null;
                        }
					    n++;
                    }
		        }
	        }
        }
		// Placeholders left without a gem have their collider disabled. CheckGemInEquip re-enables
		// only entries with a non-zero gemId and gemIcon, so these placeholders stay off.
		if(n < 10)
		{
			for (int i = n; i < 10; i++) {
				gemObject[i].GetComponent<Collider>().enabled = false;
			}
		}
	}

	/// <summary>
	/// 更新宝石
	/// </summary>
	public void Update_InlayGem(string url){
		//将镶嵌面板所有的灰色宝石信息取出,对应修改里面所有贴图
		Texture2D iconr = new Texture2D (1, 1);
		byte[] wwwByte;
		string icon1, url1;

		for (int iLoop2 = 0; iLoop2 < geminback.Count; iLoop2++) {
			icon1 = ToolsID2String.tran(geminback [iLoop2].gemIcon);
			url1 = "data/i/" + icon1 + ".jpg";

			if (url1 == url) {
				wwwByte = Global.netload.LoadData(url1,1044);
				if (wwwByte != null) {
					iconr = Global.byte2texture (wwwByte);
					if (iconr != null) {
						Material mark = new Material(Item_Shader);
						mark.mainTexture = iconr;
						geminback[iLoop2].gemSp.material = mark;
						iconr = null;
						mark = null;
					}
				}
				break;
			}
		}

		//判断镶嵌面板上已镶嵌的宝石，如果有镶嵌的则更换对应贴图
		for (int i = 0; i < EWGid.Length; i++) {
			if(EWGid[i]>0) {
				icon1 = ToolsID2String.tran(geminback[i].gemIcon);
				url1 = "data/i/" + EWGid[i] + ".jpg";
				
				if (url1 == url) {
					wwwByte = Global.netload.LoadData(url1,1044);
					if (wwwByte != null) {
						iconr = Global.byte2texture (wwwByte);
						if (iconr != null) {
							Material mark = new Material(Item_Shader);
							mark.mainTexture = iconr;
							EWGtex[i].material = mark;
							iconr = null;
							mark = null;
						}
						wwwByte = null;
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// 得到一个整数最后一位
	/// </summary>
	/// <returns>The last int.</returns>
	/// <param name="num">Number.</param>
	public int GetLastInt(int num){
		// Returns the last decimal digit: 130047 gives 7, 0 gives 0, and -5 gives 5 because the
		// minus sign is not the last character.
		string gemLv = num.ToString ();
		gemLv = gemLv.Substring (gemLv.Length - 1);
		int _gemLv;
		int.TryParse (gemLv, out _gemLv);
		return _gemLv;
	}

	/// <summary>
	/// 得到宝石材质
	/// </summary>
	void getGemTexture(UITexture texture, int typeId, int count)
	{
		// Scans every item description for the matching type id. It records the icon id in
		// EWGid[count] even when no texture bytes are available.
		lock (Global.mInterClient.mItemDesp2)
        {
	        foreach (KeyValuePair<object,InterMsg.InterItemDef> item in Global.mInterClient.mItemDesp2) {
		        if(item.Value.mTypeID == typeId){
			        EWGid[count] = item.Value.mIconID;
			        byte[] byteData;
			        string icon = ToolsID2String.tran(item.Value.mIconID);
			        string url = "data/i/" + icon + ".jpg";
			        byteData = Global.netload.LoadData(url,1044);
			        if(byteData != null){
				        Texture2D iconTex = new Texture2D(1,1);
				        iconTex = Global.byte2texture(byteData);
				        if(iconTex!=null){
					        //设置宝石贴图资源
					        Material mark = new Material(Item_Shader);
					        mark.mainTexture = iconTex;
					        texture.material = mark;
					        iconTex = null;
					        mark = null;
				        }
				        byteData = null;
			        }
		        }
		    }
        }
	}

	/// <summary>
	/// 显示可镶嵌的孔及贴图
	/// </summary>
	void CheckGemInEquip(int count,int gem1,int gem2,int gem3,int gem4){
		// Clears all staged bag positions, so switching pieces drops any gems staged for the
		// previous one.
		for (int i = 0; i < currentInlayPos.Length; i++) {
			currentInlayPos[i] = -1;
		}
		//根据各个宝石的等级 设置孔位光效及开关
		isEffect1 = isEffect2 = isEffect3 = isEffect4 = isEffect5 = isEffect6 = false;
		// Resets all six glows to the static sprite before the level test decides which ones
		// animate.
		for (int i = 0; i < Effect.Length; i++) {
			Effect [i].spriteName = "guang_b";
		}

		//设置最高总等级光效
		if (gem1 >= 130000 && gem2 >= 130000 && gem3 >= 130000 && gem4 >= 130000 && GetLastInt (gem1) >=4 && GetLastInt (gem2) >= 4 && GetLastInt (gem3) >= 4 && GetLastInt (gem4) >= 4) {
			//设置一孔里的四个宝石光效条件
			isEffect1 = true;
			if ( GetLastInt (gem1) >= 5 && GetLastInt (gem2) >= 5 && GetLastInt (gem3) >= 5 && GetLastInt (gem4) >= 5){
				//设置二孔里的四个宝石光效条件
				isEffect2 = true;
				if ( GetLastInt (gem1) >= 6 && GetLastInt (gem2) >= 6 && GetLastInt (gem3) >= 6 && GetLastInt (gem4) >= 6){
					//设置三孔里的四个宝石光效条件
					isEffect3 = true;
					if( GetLastInt (gem1) >= 7 && GetLastInt (gem2) >= 7 && GetLastInt (gem3) >= 7 && GetLastInt (gem4) >= 7){
						//设置四孔里的四个宝石光效条件
						isEffect4 = true;
						if( GetLastInt (gem1) >= 8 && GetLastInt (gem2) >= 8 && GetLastInt (gem3) >= 8 && GetLastInt (gem4) >= 8){
							//设置五孔里的四个宝石光效条件
							isEffect5 = true;
							if( GetLastInt (gem1) >= 9 && GetLastInt (gem2) >= 9 && GetLastInt (gem3) >= 9 && GetLastInt (gem4) >= 9){
								//设置六孔里的四个宝石光效条件
								isEffect6 = true;
							}
						}
					}
				}
			}
		}

		//设置试戴界面 当前装备projector
		currentEquip.material = equipTex [equipPos [count]].material;

		//恢复灰色宝石列表中所有宝石的点击
		for (int i = 0; i < geminback.Count; i++) {
			// Re-enables grid gems that a previous staging had disabled, skipping placeholders
			// that hold no gem.
			if( geminback[i].gemId != 0 && geminback[i].gemIcon !=0){
				geminback[i].boxCollider.enabled = true;
			}
		}
	
		//每次都会先将之前已经镶嵌的宝石清掉
		for (int i = 0; i < EWGtex.Length; i++) {
			EWGtex [i].material = null;
			EWGid [i] = -1;
		}
		
		// Only slots with a positive type id are drawn. getGemTexture also fills EWGid for them,
		// which UseGem relies on.
		if (gem1 > 0) {
            getGemTexture(EWGtex[0], gem1, 0);
		}
		if (gem2 > 0) {
			getGemTexture(EWGtex[1], gem2, 1);
		}
		if (gem3 > 0) {
			getGemTexture(EWGtex[2], gem3, 2);
		}
		if (gem4 > 0) { 
			getGemTexture(EWGtex[3], gem4, 3);
		}
	}

	/// <summary>
	/// 镶嵌宝石
	/// </summary>
	private void UseGem(){
		// While a smelter tips panel exists, the open tip panel is closed before staging.
		if (uiMsgRec != null&&uiMsgRec.smelterTipsPanel!=null) {
			Destroy(ShowItemPanel);
			ShowItemPanel = null;
			showTex = null;
			showpanel = null;
			isShowItem = false;
			introducePanel.SetActive(false);
		}
		if (currentEquipCount >= 0) {
			//判断装备是否已经镶嵌四个宝石
			int nNum = 0;
			bool sameState = false;
			// Counts only slots that have both a material and a positive EWGid, which are the gems
			// drawn by CheckGemInEquip. Staged gems set only the material, so they count neither
			// toward the limit of four nor toward the same-type test.
			for (int i=0; i<EWGtex.Length; ++i)
			{   
				if (EWGtex[i].material != null && EWGid[i] > 0)
				{
					// Two icon ids are treated as the same kind when their integer quotients by
					// 100 are equal; for example, 12345 and 12399 both give 123.
					if ( EWGid[i]/100 == geminback[currentGemPosBack].gemIcon/100 )
					{
						sameState = true;
					}
					
					nNum++;
				}
			}
			
			if (nNum == 4)
			{
				Global.Alert("无法鑲嵌更多的宝石！");
				return;   
			} else if ( sameState )
			{
				Global.Alert("无法鑲嵌相同屬性的宝石！");
				return;
			}
			
			// Stages into the first slot without a material. It copies the grid gem's material,
			// disables that gem's collider so it cannot be staged twice, and records its grid
			// index and bag position. If all four slots already have a material, nothing is
			// staged.
			for (int i = 0; i < EWGtex.Length; i++) {
				//当该位置没有宝石的时候 在该卡槽镶上宝石
				if (EWGtex[i].material == null )
				{
					EWGtex[i].material = geminback[currentGemPosBack].gemSp.material;
					geminback[currentGemPosBack].boxCollider.enabled = false;
					rabbetCount[i] = currentGemPosBack;

					//记录将要镶嵌的位置
					currentInlayPos[i] = geminback[currentGemPosBack].gemPos;
					break;
				}
			}
		}
		else
		{
			Global.Alert("请先选择需要镶嵌的装备！！");
		}
	}
	/// <summary>
	/// 放入宝石，卸下宝石
	/// </summary>
    private void PutInGem(bool isButtom,int count)
    {
		// When isButtom is true, count is a grid index and that entry's gemId must be at least
		// 10000. Otherwise count is itself a type id and must be at least 10000.
		if ( isButtom ) {
			if( geminback[count].gemId < 10000){
				return;
			}
		}
		else{
			if( count < 10000){
				return;
			}
		}
		
	    ShowItemCount = 0;
	    introducePanel.SetActive (true);
	
	    // Switches the popup between its put-in and take-off variants and records the type id that
	    // the tip shows.
	    if ( isButtom ) {
		
		    ShowSp[0].SetActive(true);
		    ShowSp[1].SetActive(false);

		    Label2.text = "放    入";
		    currentID = geminback[count].gemId;
	    } else {
		    ShowSp[0].SetActive(false);
		    ShowSp[1].SetActive(true);

		    Label2.text = "卸    下";
		    currentID = count;
	    }
        lock (Global.mInterClient.mItemDesp2)
        {
	        // Looks up the description by currentID, and its name is what the tip parser displays.
	        InterItemDef def
		        = Global.mInterClient.mItemDesp2[ currentID ];	    
		
		    string icon = ToolsID2String.tran(def.mIconID);
		    string url = "data/i/" + icon + ".jpg";
		    byte[] byteData;
		    byteData = Global.netload.LoadData(url,1030);
		    if(byteData != null){
			    Texture2D iconTex = new Texture2D(1, 1);
			    iconTex = Global.byte2texture(byteData);
			    if(iconTex!=null){
				    Material mark = new Material(Item_Shader);
				    mark.mainTexture = iconTex;
				    iconTex = null;
				    mark = null;
			    }
			    byteData = null;
		    }
            if(uiMsgRec!=null) {
		        uiMsgRec._xmlDataParse.ShowItemTips(def.mName);
	        }
        }
    }
	
	/// <summary>
	/// 根据ID找到改ID的贴图并赋值
	/// </summary>
	public void Update_GemIcon(string url){
		// Applies the downloaded texture to showTex only when the url matches the icon of
		// currentID and a tip texture exists.
		lock (Global.mInterClient.mItemDesp2) {
			InterMsg.InterItemDef _itemDesp = Global.mInterClient.mItemDesp2 [currentID];
			
			string icon = ToolsID2String.tran(_itemDesp.mIconID);
			string url2 = "data/i/" + icon + ".jpg";
			
			if (url2 == url && showTex != null) {
				//创建贴图空间，准备装入网络下载中所需的图片
				byte[] byteData;
				byteData = Global.netload.LoadData(url2,1030);
				if(byteData != null){
					Texture2D iconTex = new Texture2D(1, 1);
					iconTex = Global.byte2texture(byteData);
					if(iconTex!=null){
						Material mark = new Material(Item_Shader);
						mark.mainTexture = iconTex;
						showTex.material = mark;
						iconTex = null;
						mark = null;
					}
					byteData = null;
				}
			}
		}
	}

	/// <summary>
	/// Turns markup into bracket color tags, so "&lt;font color='#ff0000'&gt;x&lt;/font&gt;"
	/// becomes "[ff0000]x". It also drops line-break variants and the chat hint text, then replaces
	/// each key of coordinate.I_Color with its value. Null or empty input is returned unchanged.
	/// </summary>
	private string TipStringHander(string desp){
		if (!string.IsNullOrEmpty(desp)) {
			desp = desp.Replace("按Ctrl+左键发送至聊天框",string.Empty);
			desp = desp.Replace("<br>","\n");
			desp = desp.Replace("<br/>","\n");
			desp = desp.Replace("</br>",string.Empty);
			desp = desp.Replace("<font color='#","[");
			desp = desp.Replace("'>","]");
			desp = desp.Replace("</font>",string.Empty);
			foreach (string p_Color in coordinate.I_Color.Keys) {
				desp = desp.Replace(p_Color,coordinate.I_Color[p_Color]);
			}
		}
		return desp;
	}

	/// <summary>
	/// 卸载宝石
	/// </summary>
	void UpLoadGem(){
		// Expects currentGemPos to be 1–4 as set by GemOff1..4, so that temp indexes slot 0–3.
		int temp = currentGemPos - 1;
		
		if (currentEquipCount >= 0) {
			//从后台获取当前卡槽没有宝石的值
			if ( temp == 0 ) {
				if ( gemStone1[currentEquipCount] > 0 ) {
					Yes_Click();
				} else {
					EWGtex[0].material = null;
				}
			} 
			if ( temp == 1 ){
				if ( gemStone2[currentEquipCount] > 0 ) {
					Yes_Click();	
				} else {
					EWGtex[1].material = null;
				}
			}
			if ( temp == 2 ) {
				if ( gemStone3[currentEquipCount] > 0 ) {
					Yes_Click();
				} else {
					EWGtex[2].material = null;
				}
			}
			if ( temp == 3 ) {
				if ( gemStone4[currentEquipCount] > 0 ) {
					Yes_Click();
				} else {
					EWGtex[3].material = null;
				}
			}

			//还原所有灰色宝石box为启动状态
			if (rabbetCount[temp] >= 0) {
				geminback[rabbetCount[temp]].boxCollider.enabled = true;
				rabbetCount[temp] = -1;
				currentInlayPos[temp] = -1;
			}
		}
	}

	/// <summary>
	/// 打开关闭描述面板
	/// </summary>
	void IntroduceButton(){
		isClickIntro = !isClickIntro;
		if (isClickIntro) {
			Introduce.SetActive(true);
		} else {
			Introduce.SetActive(false);
		}
	}

	void Introduce_Click () {
		isClickIntro = false;
		Introduce.SetActive(false);
	}

	/// <summary>
	/// 检查要镶嵌宝石的种类
	/// </summary>
	void CheckGemType(int curPos) {
        // Finds the bag item at curPos and compares its group, (typeId - 130000) / 10, with the
        // groups of the piece's four server-side gems. For example, 130047 and 130041 both give 4
        // and conflict. An empty slot gives -13000 and never matches, and a curPos of -1 matches
        // no bag item.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
	        foreach ( KeyValuePair<object,object> item in Global.mInterClient.mMainCharacter.mItems) {
		        InterMsg.InterItem it = (InterMsg.InterItem) item.Value;
		        if( it.mPosition >=0 && it.mPosition < 100 && it.mPosition == curPos){
			        int temptypeId =  (it.mTypeID - 130000) / 10;
			        if ((gemStone1[currentEquipCount] - 130000) / 10 == temptypeId ||
			            (gemStone2[currentEquipCount] - 130000) / 10 == temptypeId ||
			            (gemStone3[currentEquipCount] - 130000) / 10 == temptypeId ||
			            (gemStone4[currentEquipCount] - 130000) / 10 == temptypeId ) {
			            // Reports the conflict and sets the flag that GemStoneInlay_Click checks.
			            // The caller runs this once per staged position, so more than one message
			            // can appear.
			            string tempstr = "此装备已镶嵌同类型的宝石，镶嵌失败！";
			            GarteRel.Msgparam msgParams = new GarteRel.Msgparam ();
			            msgParams.msgType = (int)Global.ChatMessage.ShowInfo;
			            msgParams.param = tempstr;
			            Global.mUIReceive.SendMessage ("uiToui", msgParams);
			            gemTypeConflict = true;
                        return;
			        }

		        }
	        }
        }
	}

	/// <summary>
	/// 开始镶嵌
	/// </summary>
	void GemStoneInlay_Click () {
		// Three outcomes are possible: no piece selected, at least one staged gem (a slot with a
		// material whose server value is 0), or nothing to inlay.
		if (currentEquipCount == -1){
			string tempstr = "没有需要镶嵌的装备，镶嵌失败！";
			GarteRel.Msgparam msgParams = new GarteRel.Msgparam ();
			msgParams.msgType = (int)Global.ChatMessage.ShowInfo;
			msgParams.param = tempstr;
			Global.mUIReceive.SendMessage ("uiToui", msgParams);
		}
		else if((EWGtex[0].material != null && gemStone1[currentEquipCount] == 0) || 
			(EWGtex[1].material != null && gemStone2[currentEquipCount] == 0) ||
			(EWGtex[2].material != null && gemStone3[currentEquipCount] == 0) ||
			(EWGtex[3].material != null && gemStone4[currentEquipCount] == 0)){ 
			gemTypeConflict = false;
			for(int iLoop1=0; iLoop1<currentInlayPos.Length; ++iLoop1)
			{
				CheckGemType(currentInlayPos[iLoop1]);
			}
			if (gemTypeConflict) {
				return;
			}
			// Sends the four staged bag positions, with -1 for any unstaged slot, and the piece's
			// item position.
			Global.mInterClient.DoGemStoneInlay (currentInlayPos [0], currentInlayPos [1], currentInlayPos [2], currentInlayPos [3], allEquipPos [currentEquipCount]);	
		}else{
			string tempstr = "没有宝石，镶嵌失败！";
			GarteRel.Msgparam msgParams = new GarteRel.Msgparam ();
			msgParams.msgType = (int)Global.ChatMessage.ShowInfo;
			msgParams.param = tempstr;
			Global.mUIReceive.SendMessage ("uiToui", msgParams);
		}
	}

	/// <summary>
	/// Records slot 1 as current and shows the tip for its gem. A server-side gem above 10000 is
	/// shown by its own type id, and a staged gem is shown by its grid gemId found through
	/// rabbetCount[0].
	/// </summary>
	void GemOff1() { 
		if (EWGtex.Length <= 0) {
			return;
		} else {
			currentGemPos = 1;
			if(currentEquipCount>=0){
				if(EWGtex[0].material!=null){
					if(gemStone1[currentEquipCount]>10000){
						PutInGem(false,gemStone1[currentEquipCount]);
					}else{
						PutInGem (false, geminback [rabbetCount [0]].gemId);
					}
				}
			}
		}
	}

	/// <summary>
	/// Same as GemOff1 for slot 2, reading gemStone2 and rabbetCount[1].
	/// </summary>
	void GemOff2() { 
		if (EWGtex.Length <= 0) {
			return;
		} else {
			currentGemPos = 2;
			if(currentEquipCount>=0){
				if(EWGtex[1].material!=null){
					if(gemStone2[currentEquipCount]>10000){
						PutInGem(false,gemStone2[currentEquipCount]);
					}else{
						PutInGem (false, geminback [rabbetCount [1]].gemId);
					}
				}
			}
			
		}
	}

	/// <summary>
	/// Same as GemOff1 for slot 3, reading gemStone3 and rabbetCount[2].
	/// </summary>
	void GemOff3() { 
		if (EWGtex.Length <= 0) {
			return;
		} else {
			currentGemPos = 3;
			if(currentEquipCount>=0){
				if(EWGtex[2].material!=null){
					if(gemStone3[currentEquipCount]>10000){
						PutInGem(false,gemStone3[currentEquipCount]);
					}else{
						PutInGem (false, geminback [rabbetCount [2]].gemId);
					}
				}
			}
			
		}
	}

	/// <summary>
	/// Same as GemOff1 for slot 4, reading gemStone4 and rabbetCount[3].
	/// </summary>
	void GemOff4() { 
		if (EWGtex.Length <= 0) {
			return;
		} else {
			currentGemPos = 4;
			if(currentEquipCount>=0){
				if(EWGtex[3].material!=null){
					if(gemStone4[currentEquipCount]>10000){
						PutInGem(false,gemStone4[currentEquipCount]);
					}else{
						PutInGem (false, geminback [rabbetCount [3]].gemId);
					}
				}
			}
			
		}
	}

	/// <summary>
	/// 选择武器
	/// </summary>
	void wuqi() {
		// Fixed index 0, filled from slot code -4. The cursor moves to the y position of the row
		// that equipPos assigned to this index.
		currentEquipCount = 0;
		CheckGemInEquip (currentEquipCount, gemStone1[currentEquipCount], gemStone2[currentEquipCount], gemStone3[currentEquipCount], gemStone4[currentEquipCount]);
		cursor.SetActive (true);
		cursor.transform.localPosition = new Vector3 (0f, equipLab [equipPos[currentEquipCount]].transform.parent.transform.localPosition.y, -2f);
	}

	/// <summary>
	/// 选择项链
	/// </summary>
	void xianglian() {
		// Fixed index 1, filled from slot code -14.
		currentEquipCount = 1;
		CheckGemInEquip (currentEquipCount, gemStone1[currentEquipCount], gemStone2[currentEquipCount], gemStone3[currentEquipCount], gemStone4[currentEquipCount]);
		cursor.SetActive (true);
		cursor.transform.localPosition = new Vector3 (0f, equipLab [equipPos[currentEquipCount]].transform.parent.transform.localPosition.y, -2f);
	}

	/// <summary>
	/// 选择衣服
	/// </summary>
	void yifu() {
		// Fixed index 2, filled from slot code -6.
		currentEquipCount = 2;
		CheckGemInEquip (currentEquipCount, gemStone1[currentEquipCount], gemStone2[currentEquipCount], gemStone3[currentEquipCount], gemStone4[currentEquipCount]);
		cursor.SetActive (true);
		cursor.transform.localPosition = new Vector3 (0f, equipLab [equipPos[currentEquipCount]].transform.parent.transform.localPosition.y, -2f);
	}

	/// <summary>
	/// 选择左戒指
	/// </summary>
	void zuojiezhi() {
		// Fixed index 3, filled from slot code -10.
		currentEquipCount = 3;
		CheckGemInEquip (currentEquipCount, gemStone1[currentEquipCount], gemStone2[currentEquipCount], gemStone3[currentEquipCount], gemStone4[currentEquipCount]);
		cursor.SetActive (true);
		cursor.transform.localPosition = new Vector3 (0f, equipLab [equipPos[currentEquipCount]].transform.parent.transform.localPosition.y, -2f);
	}

	/// <summary>
	/// 选择右戒指
	/// </summary>
	void youjiezhi() {
		// Fixed index 4, filled from slot code -11.
		currentEquipCount = 4;
		CheckGemInEquip (currentEquipCount, gemStone1[currentEquipCount], gemStone2[currentEquipCount], gemStone3[currentEquipCount], gemStone4[currentEquipCount]);
		cursor.SetActive (true);
		cursor.transform.localPosition = new Vector3 (0f, equipLab [equipPos[currentEquipCount]].transform.parent.transform.localPosition.y, -2f);
	}

	/// <summary>
	/// 选择左手镯
	/// </summary>
	void zuoshou() {
		// Fixed index 5, filled from slot code -12.
		currentEquipCount = 5;
		CheckGemInEquip (currentEquipCount, gemStone1[currentEquipCount], gemStone2[currentEquipCount], gemStone3[currentEquipCount], gemStone4[currentEquipCount]);
		cursor.SetActive (true);
		cursor.transform.localPosition = new Vector3 (0f, equipLab [equipPos[currentEquipCount]].transform.parent.transform.localPosition.y, -2f);
	}

	/// <summary>
	/// 选择右手镯
	/// </summary>
	void youshou() {
		// Fixed index 6, filled from slot code -13.
		currentEquipCount = 6;
		CheckGemInEquip (currentEquipCount, gemStone1[currentEquipCount], gemStone2[currentEquipCount], gemStone3[currentEquipCount], gemStone4[currentEquipCount]);
		cursor.SetActive (true);
		cursor.transform.localPosition = new Vector3 (0f, equipLab [equipPos[currentEquipCount]].transform.parent.transform.localPosition.y, -2f);
	}

	/// <summary>
	/// 选择勋章
	/// </summary>
	void xunzhang() {
		// Fixed index 7. No case in LoadEquipOfGemStoneInlay writes this index, so its gem entries
		// keep the 0 from allocation.
		currentEquipCount = 7;
		CheckGemInEquip (currentEquipCount, gemStone1[currentEquipCount], gemStone2[currentEquipCount], gemStone3[currentEquipCount], gemStone4[currentEquipCount]);
		cursor.SetActive (true);
		cursor.transform.localPosition = new Vector3 (0f, equipLab [equipPos[currentEquipCount]].transform.parent.transform.localPosition.y, -2f);
	}

	/// <summary>
	/// 选择腰带
	/// </summary>
	void yaodai() {
		// Fixed index 8, filled from slot code -18.
		currentEquipCount = 8;
		CheckGemInEquip (currentEquipCount, gemStone1[currentEquipCount], gemStone2[currentEquipCount], gemStone3[currentEquipCount], gemStone4[currentEquipCount]);
		cursor.SetActive (true);
		cursor.transform.localPosition = new Vector3 (0f, equipLab [equipPos[currentEquipCount]].transform.parent.transform.localPosition.y, -2f);
	}

	/// <summary>
	/// 选择鞋子
	/// </summary>
	void xiezi() {
		// Fixed index 9, filled from slot code -20.
		currentEquipCount = 9;
		CheckGemInEquip (currentEquipCount, gemStone1[currentEquipCount], gemStone2[currentEquipCount], gemStone3[currentEquipCount], gemStone4[currentEquipCount]);
		cursor.SetActive (true);
		cursor.transform.localPosition = new Vector3 (0f, equipLab [equipPos[currentEquipCount]].transform.parent.transform.localPosition.y, -2f);
	}

	/// <summary>
	/// 选择徽章
	/// </summary>
	void baoshi() {
		// Fixed index 10, filled from slot code -22.
		currentEquipCount = 10;
		CheckGemInEquip (currentEquipCount, gemStone1[currentEquipCount], gemStone2[currentEquipCount], gemStone3[currentEquipCount], gemStone4[currentEquipCount]);
		cursor.SetActive (true);
		cursor.transform.localPosition = new Vector3 (0f, equipLab [equipPos[currentEquipCount]].transform.parent.transform.localPosition.y, -2f);
	}
	
	/// <summary>
	/// 选择帽子
	/// </summary>
	void maozi() {
		// Fixed index 11, filled from slot code -8.
		currentEquipCount = 11;
		CheckGemInEquip (currentEquipCount, gemStone1[currentEquipCount], gemStone2[currentEquipCount], gemStone3[currentEquipCount], gemStone4[currentEquipCount]);
		cursor.SetActive (true);
		cursor.transform.localPosition = new Vector3 (0f, equipLab [equipPos[currentEquipCount]].transform.parent.transform.localPosition.y, -2f);
	}

	/// <summary>
	/// 按钮音效
	/// </summary>
	void ButtonSound()
	{
	    Global.OpenCloseSound();
	}
	

	/// <summary>
	/// 卸载宝石取消
	/// </summary>
	void No_Click() {
		// Hides the take-off panel without sending any request.
		TakeOffPanel.SetActive (false);
	}

	/// <summary>
	/// 确认卸载宝石
	/// </summary>
	void Yes_Click() {
		// Slots 1–4 map to the request codes 3200, 3300, 3400 and 3500. Any other currentGemPos
		// sends 0 as the code.
		int num=0;
		switch (currentGemPos) {
		case 1:
			num = 3200;
			break;
		case 2:
			num = 3300;
			break;
		case 3:
			num = 3400;
			break;
		case 4:
			num = 3500;
			break;
		}
		Global.mInterClient.netReqDestroyStone (allEquipPos [currentEquipCount], num);
	}
	/// <summary>
	/// 设置光效展示面板
	/// </summary>
	void Effect1_Click() {
		// Effect popups 1–3 sit at x 95 and popups 4–6 at x 455. EffectCount is reset so that the
		// next two mouse releases close the popup.
		isShowEffect = true;
		EffectCount = 0;
		this.bg.transform.localPosition = new Vector3 (95f,-115f,-4f);
		this.bg.SetActive(true);
		EffectIntro.text = "五级宝石加成\n当前装备宝石属性+15%";
	}
	void Effect2_Click() {
		isShowEffect = true;
		EffectCount = 0;
		this.bg.transform.localPosition = new Vector3 (95f,-115f,-4f);
		this.bg.SetActive(true);
		EffectIntro.text = "六级宝石加成\n当前装备宝石属性+35%";
	}
	void Effect3_Click() {
		isShowEffect = true;
		EffectCount = 0;
		this.bg.transform.localPosition = new Vector3 (95f,-115f,-4f);
		this.bg.SetActive(true);
		EffectIntro.text = "七级宝石加成\n当前装备宝石属性+60%";
	}
	void Effect4_Click() {
		isShowEffect = true;
		EffectCount = 0;
		this.bg.transform.localPosition = new Vector3 (455f,-115f,-4f);
		this.bg.SetActive(true);
		EffectIntro.text = "八级宝石加成\n当前装备宝石属性+65%";
	}
	void Effect5_Click() {
		isShowEffect = true;
		EffectCount = 0;
		this.bg.transform.localPosition = new Vector3 (455f,-115f,-4f);
		this.bg.SetActive(true);
		EffectIntro.text = "九级宝石加成\n当前装备宝石属性+70%";
	}
	void Effect6_Click() {
		isShowEffect = true;
		EffectCount = 0;
		this.bg.transform.localPosition = new Vector3 (455f,-115f,-4f);
		this.bg.SetActive(true);
		EffectIntro.text = "十级宝石加成\n当前装备宝石属性+75%";
	}

	/// <summary>
	/// 获取宝石序号
	/// </summary>
	void getGemClickNum(int pos) {
		// Records the clicked grid index for UseGem and opens its put-in tip.
		currentGemPosBack = pos;
		
		PutInGem(true, currentGemPosBack);
	}

	/// <summary>
	/// PutInGem sets its text to the put-in or take-off caption.
	/// </summary>
	public UILabel Label2;//卸下宝石跳出label
	public UILabel EffectIntro;
	/// <summary>
	/// 试衣装备贴图
	/// </summary>
	public UITexture currentEquip;

	/// <summary>
	/// Every icon material in this class is built with this shader.
	/// </summary>
	public Shader Item_Shader;

	/// <summary>
	/// The effect popup, positioned and filled by Effect1_Click..Effect6_Click.
	/// </summary>
	public GameObject bg;
	
	/// <summary>
	/// Assigned to the drag component of every grid icon so the grid scrolls with this panel.
	/// </summary>
	public UIDraggablePanel dragpanel;
	/// <summary>
	/// 镶嵌卡槽
	/// </summary>
	public UITexture[] EWGtex;
	/// <summary>
	/// 下方装备列表贴图
	/// </summary>
	public UITexture[] equipTex;
	/// <summary>
	/// 下方装备列表
	/// </summary>
	public UILabel[] equipLab;
	/// <summary>
	/// 下方装备列表是否存储标记
	/// </summary>
	public UIButtonMessage[] equipButton;
	/// <summary>
	/// 卸载宝石返回页面
	/// </summary>
	public GameObject[] ShowSp;

	/// <summary>
	/// Needs at least six sprites: FixedUpdate animates indices 0–5 and CheckGemInEquip resets all
	/// of them.
	/// </summary>
	public UISprite[] Effect;
}
