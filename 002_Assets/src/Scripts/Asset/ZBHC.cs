/*
 * Runs an equipment-combining panel. EquipInstantiate scans backpack slots 0–49 and does two
 * things: it lists each eligible item with a non-zero composite ID as a row under EquipTran,
 * sorted by that ID, and it fills four luck-item buttons from subtype-201 items. LoadEquip and
 * UnloadEquip, or AutoSelectEquip, fill SendPostion with bag positions; CheckIsRing then decides
 * whether the selection is a two-ring combination whose result can be shown locally. The five
 * positions go out through SuperEquipComposite. The public string entry points GetDate, HC_Result
 * and HC_Success show a target or rebuild the list. Icons load from data/i/<id>.jpg; when bytes or
 * definitions are not there yet, coroutines retry every half second.
 */
using InterMsg;

using UnityEngine;

using System;


using System.Collections;

using System.Collections.Generic;


public class ZBHC : MonoBehaviour {



	//窗户

	public GameObject AllLuckPanel;

	public GameObject HelpPanel;



	//装备预设体

	public GameObject EquipPref; 

	/// <summary>
	/// Result panel; GetDate shows it and ReSetSPSI hides it.
	/// </summary>
	public GameObject AddSuccess;

	/// <summary>
	/// Bonus indicator; UseLuck1–4 show it and UnloadLuck and ReSetSPSI hide it.
	/// </summary>
	public GameObject AddSuccessPlug;

	/// <summary>
	/// Row highlight; LoadEquip and UnloadEquip move it to the clicked row's y position, and
	/// AutoSelectEquip hides it when done.
	/// </summary>
	public GameObject SelectedEffect;	


	//成功率

	public UILabel SucessLabel;

	/// <summary>
	/// Bonus text set by UseLuck1–4 and reset to "0" by UnloadLuck.
	/// </summary>
	public UILabel AddSucessLabel;

	/// <summary>
	/// Parent of the list rows; a child named SelectMark is never destroyed and is skipped whenever
	/// rows are searched.
	/// </summary>
	public Transform EquipTran;



	/// <summary>
	/// Slot 0 shows the target item, slots 1–4 the chosen materials, slot 5 the luck item, so at
	/// least six entries are needed.
	/// </summary>
	public List<UITexture> ShowItemTex = new List<UITexture>();

	/// <summary>
	/// Four luck buttons; index 0 holds type 18005, 1 holds 18004, 2 holds 18003 and 3 holds 18002.
	/// </summary>
	public List<UITexture> AllLuckTex = new List<UITexture>();



	/// <summary>
	/// True when any selected item has subtype 50, which switches HeCheng_Click and LoadEquip to
	/// the ring rules.
	/// </summary>
	private bool IsRing = false;

	/// <summary>
	/// Bag positions passed to SuperEquipComposite, with int.MaxValue meaning an empty slot;
	/// indexes 0 to Count-2 take materials and index 4 takes the luck item, so five entries are
	/// expected.
	/// </summary>
	public List<int> SendPostion = new List<int>();

	/// <summary>
	/// Bag positions of the four luck items in AllLuckTex order, int.MaxValue when that item is not
	/// in the bag.
	/// </summary>
	public List<int> LuckPostion = new List<int>();

	/// <summary>
	/// Item type shown as the result; 0 (also left by a failed parse) makes TargetEquip_Click do
	/// nothing.
	/// </summary>
	private int TargetID = 0;

	/// <summary>
	/// Number of filled material slots, kept between 0 and 4 by LoadEquip and UnloadEquip.
	/// </summary>
	private int SelectedEquipNum=0;	

	private List<EquipItem> RefreshItems=new List<EquipItem>();

	/// <summary>
	/// Selected rows keyed by bag position; CheckIsRing reads only this map.
	/// </summary>
	private Dictionary<int, EquipItem> SelectedEquip = new Dictionary<int, EquipItem>();

	/// <summary>
	/// Every listed row keyed by bag position.
	/// </summary>
	private Dictionary<int, EquipItem> mEquip = new Dictionary<int, EquipItem>();

	/// <summary>
	/// Listed rows keyed by item type; a repeated type keeps the row from the highest bag slot.
	/// AutoSelectEquip uses it to find ring recipes.
	/// </summary>
	private Dictionary<int, EquipItem> mRingItem = new Dictionary<int, EquipItem>();

	private UIMsgReceive _UIMsgReceive;



	public Shader Item_Shader;

	public UIScrollBar mScroll;

	/// <summary>
	/// True only when the selected ring's two required partner types (mAC and mACMax) are both
	/// selected.
	/// </summary>
	bool CouldRing=false;

	

	/// <summary>
	/// The clear must come before the list is built; at this point mEquip is still empty, so
	/// ReSetSPSI has no rows to untick.
	/// </summary>
	void Start(){



		_UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();

		ReSetSPSI ();

		EquipInstantiate ();

	}



	//返回目标的鉴定结果  0格式: 22000_+目标id

	public void GetDate(string msg){

		// Drops everything from the first '?', so the local call "X_Y?||localdate" from
		// CheckIsRing becomes "X_Y".
		msg = msg.Split ('?') [0];

		AddSuccess.SetActive (true);

		// The text before the first '_' becomes the target type and the text after it the shown
		// rate, e.g. "1234_30" gives TargetID 1234 and label "30". A message with no '_' throws at
		// the next line.
		int.TryParse (msg.Split ('_') [0], out  TargetID);

		SucessLabel.text = msg.Split ('_') [1];

		//设置目标        

		bool IsExist = false;

		//设置目标装备

		lock (Global.mInterClient.mItemDesp2)

		{

			// The definition table is read under its lock. If the definition is missing, the code
			// asks for it and polls with UpDataTargetDef instead of drawing now.
			if (Global.mInterClient.mItemDesp2.ContainsKey (TargetID)) {

				IsExist = true;

                Texture2D tex = new Texture2D(4, 4, Global.TextureFormatMode, false);

                byte[] tmp;

                string left = ToolsID2String.tran(Global.mInterClient.mItemDesp2[TargetID].mIconID);
                string right = "data/i/" + left + ".jpg";
                // A null result means the icon bytes are not available yet, so the definition is
                // requested again and the icon is retried after half a second.
                tmp = Global.netload.LoadData(right, 288);
                if (tmp != null)
                {
                    tex = Global.byte2texture(tmp);
                    if (tex != null)
                    {
                        Material mat = new Material(Item_Shader);
                        mat.mainTexture = tex;
                        ShowItemTex[0].material = mat;
                        ShowItemTex[0].gameObject.SetActive(true);
                        // The target slot becomes clickable only once its icon is shown.
                        ShowItemTex[0].transform.parent.GetComponent<BoxCollider>().enabled = true;
                        tex = null;
                        mat = null;
                    }
                    tmp = null;
                }
                else
                {
                    Global.mInterClient.GetItemDesp(TargetID, string.Empty);
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    dic.Add("TypeID", TargetID);
                    StartCoroutine("UpDataTargetDef", dic);
                }
			}

			// Reached when the definition was absent; the coroutine keeps retrying until it
			// appears.
			if(!IsExist){

				Global.mInterClient.GetItemDesp(TargetID, string.Empty); 

	            Dictionary<string, object> dic = new Dictionary<string, object>();

	            dic.Add("TypeID", TargetID);

	            StartCoroutine("UpDataTargetDef", dic);

			}

		}

	}



	//1--鉴定结果  2--鉴定成功	

	public void HC_Result(string msg){

		// The message text is ignored; the selection is cleared, the list scrolls back to the top
		// and is rebuilt from the current bag.
		ReSetSPSI ();

		mScroll.scrollValue = 0.0f;

		EquipInstantiate ();

	}



	public void HC_Success(string msg){

		msg = msg.Split ('?') [0];

		// The whole text before '?' is the target type. Unlike GetDate, the rate label and result
		// panel are left unchanged.
		int.TryParse (msg, out TargetID);

		//设置目标        

		bool IsExist = false;

		//设置目标装备

		lock (Global.mInterClient.mItemDesp2){

			if (Global.mInterClient.mItemDesp2.ContainsKey (TargetID)) {

				IsExist = true;

                Texture2D tex = new Texture2D(4, 4, Global.TextureFormatMode, false);

                byte[] tmp;

                string left = ToolsID2String.tran(Global.mInterClient.mItemDesp2[TargetID].mIconID);

                string right = "data/i/" + left + ".jpg";

                tmp = Global.netload.LoadData(right, 288);

                if (tmp != null)
                {
                    tex = Global.byte2texture(tmp);
                    if (tex != null)
                    {
                        Material mat = new Material(Item_Shader);
                        mat.mainTexture = tex;
                        ShowItemTex[0].material = mat;
                        ShowItemTex[0].gameObject.SetActive(true);
                        ShowItemTex[0].transform.parent.GetComponent<BoxCollider>().enabled = true;
                        tex = null;
                        mat = null;
                    }
                    tmp = null;
                }
                else
                {
                    Global.mInterClient.GetItemDesp(TargetID, string.Empty);
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    dic.Add("TypeID", TargetID);
                    StartCoroutine("UpDataTargetDef", dic);
                }
			}

			if(!IsExist){

				Global.mInterClient.GetItemDesp(TargetID, string.Empty); 

	            Dictionary<string, object> dic = new Dictionary<string, object>();

	            dic.Add("TypeID", TargetID);

	            StartCoroutine("UpDataTargetDef", dic); 

			}

		}

	}



	/// <summary>
	/// Rebuilds the list and luck buttons from scratch. EquipTran is deactivated while rows are
	/// added and re-enabled after ReGrid has positioned them.
	/// </summary>
	void EquipInstantiate(){

		ReSetAllLuck ();

		EquipTran.gameObject.SetActive (false);

		// Object.Destroy takes effect after the current frame, so old rows are still children
		// during ReGrid; their "index_" name prefix keeps them from matching a bare composite ID.
		foreach(Transform tt in EquipTran){

			if(tt.name != "SelectMark")

				UnityEngine.Object.Destroy(tt.gameObject);

		}

		// Clears all selection state, because the old EquipItem rows are being destroyed.
		IsRing = CouldRing = false;

		SelectedEquip.Clear ();

		mEquip.Clear ();

		mRingItem.Clear ();

		//遍历背包，实例化可合成装备



		lock (Global.mInterClient.mItemDesp2) {

			lock (Global.mInterClient.mMainCharacter.mItems)

			{

				// Only backpack slots 0 to 49 are scanned, and empty slots are skipped.
				for (int i = 0; i < 50; ++i) {

					if (Global.mInterClient.mMainCharacter.mItems.ContainsKey (i)) {

						InterItem it = (InterItem)Global.mInterClient.mMainCharacter.mItems [i];

                        // Subtype 201 items with types 18005 to 18002 fill luck buttons 0 to 3.
                        // The button's collider and LuckPostion are set even when no definition or
                        // icon could be loaded, and a second item of the same type overwrites the
                        // position.
                        if(it.mSubType == 201)
                        {
                            switch(it.mTypeID)
                            {
                                case 18005:
                                    if (Global.mInterClient.mItemDesp2.ContainsKey(it.mTypeID))
                                    {
                                        InterItemDef itd = Global.mInterClient.mItemDesp2[it.mTypeID];
                                        string iconId = ToolsID2String.tran(itd.mIconID);
                                        string tmpstring = "data/i/" + iconId + ".jpg";
                                        byte[] tmp = Global.netload.LoadData(tmpstring, 288);
                                        if (tmp != null)
                                        {
                                            Texture2D tex = new Texture2D(4, 4, Global.TextureFormatMode, false);
                                            tex = Global.byte2texture(tmp);
                                            if (tex != null)
                                            {
                                                Material mat = new Material(Item_Shader);
                                                mat.mainTexture = tex;
                                                AllLuckTex[0].material = mat;
                                                AllLuckTex[0].gameObject.SetActive(true);
                                                tex = null;
                                                mat = null;
                                            }
                                            tmp = null;
                                        }
                                    }
                                    AllLuckTex[0].transform.parent.GetComponent<BoxCollider>().enabled = true;
                                    LuckPostion[0] = it.mPosition;
                                    break;
                                case 18004:
                                    if (Global.mInterClient.mItemDesp2.ContainsKey(it.mTypeID))
                                    {
                                        InterItemDef itd = Global.mInterClient.mItemDesp2[it.mTypeID];
                                        string iconId = ToolsID2String.tran(itd.mIconID);
                                        string tmpstring = "data/i/" + iconId + ".jpg";
                                        byte[] tmp = Global.netload.LoadData(tmpstring, 288);
                                        if (tmp != null)
                                        {
                                            Texture2D tex = new Texture2D(4, 4, Global.TextureFormatMode, false);
                                            tex = Global.byte2texture(tmp);
                                            if (tex != null)
                                            {
                                                Material mat = new Material(Item_Shader);
                                                mat.mainTexture = tex;
                                                AllLuckTex[1].material = mat;
                                                AllLuckTex[1].gameObject.SetActive(true);
                                                tex = null;
                                                mat = null;
                                            }
                                            tmp = null;
                                        }
                                    }
                                    AllLuckTex[1].transform.parent.GetComponent<BoxCollider>().enabled = true;
                                    LuckPostion[1] = it.mPosition;
                                    break;
                                case 18003:
                                    if (Global.mInterClient.mItemDesp2.ContainsKey(it.mTypeID))
                                    {
                                        InterItemDef itd = Global.mInterClient.mItemDesp2[it.mTypeID];
                                        string iconId = ToolsID2String.tran(itd.mIconID);
                                        string tmpstring = "data/i/" + iconId + ".jpg";
                                        byte[] tmp = Global.netload.LoadData(tmpstring, 288);
                                        if (tmp != null)
                                        {
                                            Texture2D tex = new Texture2D(4, 4, Global.TextureFormatMode, false);
                                            tex = Global.byte2texture(tmp);
                                            if (tex != null)
                                            {
                                                Material mat = new Material(Item_Shader);
                                                mat.mainTexture = tex;
                                                AllLuckTex[2].material = mat;
                                                AllLuckTex[2].gameObject.SetActive(true);
                                                tex = null;
                                                mat = null;
                                            }
                                            tmp = null;
                                        }
                                    }
                                    AllLuckTex[2].transform.parent.GetComponent<BoxCollider>().enabled = true;
                                    LuckPostion[2] = it.mPosition;
                                    break;
                                case 18002:
                                    if (Global.mInterClient.mItemDesp2.ContainsKey(it.mTypeID))
                                    {
                                        InterItemDef itd = Global.mInterClient.mItemDesp2[it.mTypeID];
                                        string iconId = ToolsID2String.tran(itd.mIconID);
                                        string tmpstring = "data/i/" + iconId + ".jpg";
                                        byte[] tmp = Global.netload.LoadData(tmpstring, 288);
                                        if (tmp != null)
                                        {
                                            Texture2D tex = new Texture2D(4, 4, Global.TextureFormatMode, false);
                                            tex = Global.byte2texture(tmp);
                                            if (tex != null)
                                            {
                                                Material mat = new Material(Item_Shader);
                                                mat.mainTexture = tex;
                                                AllLuckTex[3].material = mat;
                                                AllLuckTex[3].gameObject.SetActive(true);
                                                tex = null;
                                                mat = null;
                                            }
                                            tmp = null;
                                        }
                                    }
                                    AllLuckTex[3].transform.parent.GetComponent<BoxCollider>().enabled = true;
                                    LuckPostion[3] = it.mPosition;
                                    break;
                            }
                        }

                        // By operator precedence this reads as (plain equipment that is not magic,
                        // gem or YuanShen) OR one of the types 19097–19099, which are the extra
                        // items in AutoSelectEquip's ring recipes.
                        if (InterItemDef.IsEquipment(it.mTypeID) && !InterItemDef.IsMagicEquipment(it.mTypeID) && !InterItemDef.IsGemStone(it.mTypeID) && !InterItemDef.IsYuanShenEquip(it.mTypeID) || (it.mTypeID == 19097 || it.mTypeID == 19098 || it.mTypeID == 19099))
                        {
                            //可以合成的装备!
                            if (Global.mInterClient.mItemDesp2.ContainsKey(it.mTypeID))
                            {
                                //存在该物品!

                                InterItemDef itematt = Global.mInterClient.mItemDesp2[it.mTypeID];

                                // Only items whose definition has a non-zero mCompositeId get a
                                // row.
                                if (itematt.mCompositeId != 0)
                                {
                                    //可以合成
                                    //实例化预设体
                                    GameObject GO = (GameObject)GameObject.Instantiate(EquipPref);
                                    // The row is named by its composite ID so that ReGrid can find
                                    // it; ReGrid later renames it "index_ComID".
                                    GO.name = itematt.mCompositeId.ToString();
                                    GO.transform.parent = EquipTran;
                                    GO.transform.localScale = Vector3.one;
                                    GO.transform.localPosition = Vector3.zero;
                                    EquipItem EI = GO.GetComponent<EquipItem>();
                                    EI.mTarget = gameObject;
                                    EI.Gou.SetActive(false);
                                    EI.It = it;
                                    EI.ItemDef = itematt;
                                    EI.TypeID = it.mTypeID;
                                    EI.ComID = itematt.mCompositeId;
                                    EI.Pos = it.mPosition;
                                    if (it.mSubType == 50)
                                    {
                                        //戒指
                                        EI.Name.transform.localPosition = new Vector3(EI.Name.transform.localPosition.x, 0, EI.Name.transform.localPosition.z);
                                        // Subtype 50 names are split onto two lines after the
                                        // fourth character, so such names must be at least four
                                        // characters long or Insert throws.
                                        EI.Name.text = itematt.mName.Insert(4, "\n");
                                    }
                                    else
                                    {
                                        EI.Name.transform.localPosition = new Vector3(EI.Name.transform.localPosition.x, 20, EI.Name.transform.localPosition.z);
                                        EI.Name.text = itematt.mName;
                                    }
                                    //设置装备Texture

                                    string left = ToolsID2String.tran(itematt.mIconID);

                                    string right = "data/i/" + left + ".jpg";

                                    byte[] tmp = Global.netload.LoadData(right, 288);

                                    if (tmp != null)
                                    {
                                        Texture2D tex = new Texture2D(4, 4, Global.TextureFormatMode, false);
                                        tex = Global.byte2texture(tmp);
                                        if (tex != null)
                                        {
                                            Material mat = new Material(Item_Shader);
                                            mat.mainTexture = tex;
                                            EI.EquipTex.material = mat;
                                            EI.EquipTex.gameObject.SetActive(true);
                                            tex = null;
                                            mat = null;
                                        }
                                        tmp = null;
                                    }
                                    else
                                    {
                                        // Icon bytes are missing, so the definition is requested
                                        // and UpDataEquipDef fills in the row's texture later.
                                        Global.mInterClient.GetItemDesp(it.mTypeID, string.Empty);
                                        Dictionary<string, object> dic = new Dictionary<string, object>();
                                        dic.Add("TypeID", it.mTypeID);
                                        dic.Add("Equip", EI);
                                        StartCoroutine("UpDataEquipDef", dic);
                                    }
                                    // A bag position maps to one row; a repeated position replaces
                                    // the earlier entry.
                                    if (mEquip.ContainsKey(EI.Pos))
                                    {
                                        mEquip[EI.Pos] = EI;
                                    }
                                    else
                                    {
                                        mEquip.Add(EI.Pos, EI);

                                    }
                                    if (mRingItem.ContainsKey(it.mTypeID))
                                    {
                                        mRingItem[it.mTypeID] = EI;
                                    }
                                    else
                                    {
                                        mRingItem.Add(it.mTypeID, EI);
                                    }

                                }
                            }

                        }



                        

					}

				}

			}

		}

		// ReGrid needs mEquip filled and the new rows named by composite ID.
		ReGrid ();

		EquipTran.gameObject.SetActive (true);

	}



	//重新对格子进行排序

	void ReGrid(){

		// Lays the rows out in ascending composite-ID order, 80 units apart from y=15. For
		// example, ComIDs [12302, 12301, 12301] become "0_12301" at 15, "1_12301" at -65 and
		// "2_12302" at -145.
		List<int> tmp = new List<int> ();

		List<GameObject> tmpTran = new List<GameObject> ();

		foreach(int i in mEquip.Keys){

			tmp.Add (mEquip[i].ComID);

		}

		// Duplicate IDs stay in the list, and each copy claims one still-unplaced row.
		tmp.Sort();

		foreach(Transform tt in EquipTran){

			if(tt.name != "SelectMark")

			tmpTran.Add (tt.gameObject);

		}

		for(int i=0; i<tmp.Count; i++){

			foreach(GameObject itm in tmpTran){

				if(itm.name == tmp[i].ToString())

				{

					itm.transform.localPosition = new Vector3(itm.transform.localPosition.x , 15 - i * 80 , itm.transform.localPosition.z);

					// The index prefix is what AutoSelectEquip parses to walk rows in display
					// order, and it stops a placed row from matching again.
					itm.name = i + "_" + itm.name;

					// Removing the row and breaking at once keeps the foreach from running over a
					// changed list.
					tmpTran.Remove(itm);

					break;

				}	

			}

		}

	}



    //加载装备

    void LoadEquip(EquipItem equip)
    {

		SelectedEffect.transform.localPosition = new Vector3(0 , equip.transform.localPosition.y , 0);

		SelectedEffect.SetActive (true);

		// Four materials is the limit; further loads only alert.
		if (SelectedEquipNum >= 4) {
		    Global.Alert ("材料已满,请先合成!"); 

		} else {

			// Picking a material hides the current target icon and makes the target slot
			// unclickable.
			ShowItemTex[0].gameObject.SetActive(false);

			ShowItemTex[0].transform.parent.GetComponent<BoxCollider>().enabled = false;

			// The last SendPostion slot is excluded because it is reserved for the luck item.
			for (int i = 0; i < SendPostion.Count -1; i++) {

				// The first empty slot takes the item, so slots fill from index 0 upward.
				if (SendPostion [i] == int.MaxValue) {						

					//判断是否为戒指合成

					if(IsRing && CouldRing && SelectedEquip.Count >=3)

					{

						// Once a valid ring combination has three selected items, no more
						// materials are accepted.
						Global.Alert ("材料已满,请先合成!"); 

						return;

					}


					//设置图片

					if(equip.EquipTex.mainTexture != null)
					{

						// If the row's icon is not loaded yet, UpdataSelectedDef copies it into
						// the slot once it arrives.
						ShowItemTex[i+1].mainTexture = equip.EquipTex.mainTexture;

						ShowItemTex[i+1].gameObject.SetActive(true);
					}

					else
					{

						Dictionary<string,object> dic=new Dictionary<string, object>();

						dic.Add("SelectedEquip",ShowItemTex[i+1]);

						dic.Add("Equip",equip);

						StartCoroutine("UpdataSelectedDef",dic);

					}					

					// SendPostion slot i matches ShowItemTex slot i+1.
					SendPostion[i] = equip.Pos;

					equip.Gou.SetActive(true);

					SelectedEquipNum ++;

					if(SelectedEquip.ContainsKey (equip.Pos))
					{

						SelectedEquip[equip.Pos] = equip;

					}

					else
					{

						SelectedEquip.Add(equip.Pos , equip);

					}
					// Rechecking ring rules after each addition can call GetDate, which shows the
					// local result.
					CheckIsRing();

					// With four non-ring materials, a request is sent at once with last argument
					// 0. SelectedEquipNum is pinned to 4 so later loads hit the "full" alert.
					if(!CouldRing && SelectedEquipNum >= 4)
					{

						SelectedEquipNum = 4;

						Global.mInterClient.SuperEquipComposite(SendPostion[0] , SendPostion[1] , SendPostion[2] , SendPostion[3] , SendPostion[4] ,0);

					}

					break;

				}

			} 

		}

	}

	//卸载装备

	void UnloadEquip(EquipItem equip)

	{

		SelectedEffect.transform.localPosition = new Vector3(0 , equip.transform.localPosition.y , 0);

		SelectedEffect.SetActive (true);

		// Searches every slot, including the luck slot at the end.
		for(int i = 0 ; i < SendPostion.Count ; i++)

		{

			if(SendPostion[i] == equip.Pos)

			{

				ShowItemTex[0].gameObject.SetActive(false);

				ShowItemTex[0].transform.parent.GetComponent<BoxCollider>().enabled = false;

				ShowItemTex[i+1].gameObject.SetActive(false);

				// Freeing the slot lets the next LoadEquip reuse this index.
				SendPostion[i] = int.MaxValue;

				// Any shown rate no longer applies once a material is removed.
				SucessLabel.text = "0";

				equip.Gou.SetActive(false);

				SelectedEquipNum --;

				if(SelectedEquipNum <= 0)

				{

					SelectedEquipNum = 0;

				}

				if(SelectedEquip.ContainsKey(equip.Pos))

				{

					SelectedEquip.Remove(equip.Pos);

				}

				// Ring state is recomputed so that removing a partner ring clears CouldRing.
				CheckIsRing();

				break;

			}

		}

	}



	//判断是否戒指合成

	void CheckIsRing(){

		// Both flags are rebuilt from SelectedEquip alone, so CheckIsRing can be called after any
		// change.
		IsRing = CouldRing = false;

		bool isRing = false;

		bool first = false;

		bool end = false;

		foreach (int i in SelectedEquip.Keys) {			

			//判断是否戒指

			if(SelectedEquip[i].It.mSubType == 50)

			{

				// For each selected ring, the other selected items are checked for its ItemDef.mAC
				// and ItemDef.mACMax types.
				isRing = IsRing = true;

				//判断首装备是否存在

				foreach(int j in SelectedEquip.Keys){

					if(SelectedEquip[j].TypeID ==  SelectedEquip[i].ItemDef.mAC)

					{

						first = true;

					}

					if(SelectedEquip[j].TypeID == SelectedEquip[i].ItemDef.mACMax)

					{

						end = true;

					}

				}

				// 两个戒指合成 --- 判断是否满足

				if(first && end)

				{
				   CouldRing = true;
				   // Builds a local GetDate message with mMACMax as the target type and mMAC as
				   // the shown rate, so the result appears without a server round trip.
				   GetDate(SelectedEquip[i].ItemDef.mMACMax.ToString() + "_" + SelectedEquip[i].ItemDef.mMAC.ToString() + "?||localdate");
				}

				else

				{

					CouldRing = false;

				}

			}

		}

		// With no subtype-50 item selected, both flags end up false.
		if(!isRing)

		{

			IsRing = CouldRing = false;

		}

	}



	//开启至尊警世幸运箱子列表

	void Luck_Click(){

		if (AllLuckPanel.activeSelf)

			AllLuckPanel.SetActive (false);

		else

			AllLuckPanel.SetActive (true);

	}



	//自动筛选合成材料

	void  AutoSelectEquip(){

		// Three fixed ring recipes are tried first, in this order. Each one loads its two rings
		// and then the matching 19097–19099 item, after clearing any earlier selection.
		if (mRingItem.ContainsKey (19097) && mRingItem.ContainsKey (50104) && mRingItem.ContainsKey (50109)) {

			ReSetSPSI();

			LoadEquip(mRingItem[50104]);

			LoadEquip(mRingItem[50109]);

			LoadEquip(mRingItem[19097]);

		} else if (mRingItem.ContainsKey (19098) && mRingItem.ContainsKey (50105) && mRingItem.ContainsKey (50107)) {

			ReSetSPSI();

			LoadEquip(mRingItem[50105]);

			LoadEquip(mRingItem[50107]);

			LoadEquip(mRingItem[19098]);

		} else if (mRingItem.ContainsKey (19099) && mRingItem.ContainsKey (50103) && mRingItem.ContainsKey (50111)) {			

			ReSetSPSI();

			LoadEquip(mRingItem[50103]);

			LoadEquip(mRingItem[50111]);

			LoadEquip(mRingItem[19099]);

		}

		else if (EquipTran.childCount < 5) {

			// childCount includes SelectMark if it is present, so fewer than five children means
			// at most four rows.
			Global.Alert ("材料不足，无法合成!");

		} else {

			ReSetSPSI();

			// tmp collects rows in display order (the "index_" prefix), skipping rows whose
			// composite ID divided by 100 is 90, e.g. 9050.
			List<GameObject> tmp = new List<GameObject>();

			//先对物品进行排序

			for (int i=0; i<mEquip.Count; i++) {

				foreach(int m in mEquip.Keys){

					int intname;

					// Row names here are "index_ComID", so Split('_')[1] is the composite ID.
					int.TryParse(mEquip[m].gameObject.name.Split('_')[1] , out intname);

					if(mEquip[m].gameObject.name.Split('_')[0] == i.ToString() && (intname/100 != 90))

					{

						tmp.Add(mEquip[m].gameObject);

						break;

					}

				}

			}

			//查询物品中是否有满足4个数量相同的物品..            

			List<string> No = new List<string>();	

			// No holds each kept row's composite ID as a string, still in display order.
			for (int i=0; i<tmp.Count; i++) {

				No.Add(tmp[i].name.Split('_')[1]);

			}

			//记录物品

			Dictionary<string,int> Record = new Dictionary<string, int> ();

			for (int i=0; i<No.Count; i++) {

				// Dropping the last two digits groups IDs by base, e.g. "12301" and "12302" both
				// count under "123".
				string JustName = No[i].Substring(0 , No[i].Length-2);

				if(Record.ContainsKey(JustName)){

					Record[JustName] ++;

				}

				else{

					Record.Add(JustName , 1);

				}

			}

			//确定这4个物品

			Dictionary<string,int> Location = new Dictionary<string, int> ();

			// Location counts exact composite IDs, e.g. "12301".
			for (int i=0; i<No.Count; i++) {

				if(Location.ContainsKey(No[i])){

					Location[No[i]] ++;

				}

				else{

					Location.Add(No[i] , 1);

				}

			}

			// MyPos becomes the display index of the first row of the first base with at least
			// four rows.
			int MyPos = 0;

			bool one = false;

			foreach(string jj in Record.Keys){

				// With IDs 12301, 12301, 12302, 12302, base "123" counts 4, so one is true and
				// MyPos is the first 12301's index.
				if(Record[jj]>=4)

				{

					one = true;

					for (int m=0; m<tmp.Count; m++) {

						if(tmp[m].name.Split('_')[1].Substring(0 , tmp[m].name.Split('_')[1].Length-2) == jj)

						{

							int.TryParse(tmp[m].name.Split('_')[0] , out MyPos);

							break;

						}

					}

					break;

				}

			}

			//取得四个几个

			if(one)

			{

				bool ll=false;

				foreach(string B_N in Record.Keys){

					if(Record[B_N]>=4)

					{

						foreach(string l_n in Location.Keys){

							// If one exact ID in a qualifying base has four or more rows, MyPos
							// moves to that ID's first row instead. In the example no exact ID
							// reaches 4, so MyPos stays.
							if(l_n.Substring(0 , l_n.Length-2) == B_N && Location[l_n] >=4)

							{

								ll = true;

								for(int i=0; i<tmp.Count;i++)

								{

									if(tmp[i].name.Split('_')[1] == l_n)

									{

										int.TryParse(tmp[i].name.Split('_')[0] , out MyPos);

										break;

									}

								}

								break;

							}

						}

					}

				}

				//表示四个数量相等的东西都找到了

			}	

			//进行合成操作

			if(!one)

			{

				// No base reached four rows.
				Global.Alert ("品级不一样，无法合成!");

			}

			else

			{

				// Loads the four rows at display indexes MyPos to MyPos+3. Because ReGrid sorted
				// by composite ID, rows with the same ID or base sit next to each other.
				for(int m =MyPos ; m<MyPos+4;m++)

				{

					foreach(Transform jj in EquipTran)

					{

						if(jj.name != "SelectMark" &&jj.name.Split('_')[0] == m.ToString())

						{

							EquipItem ee = jj.GetComponent<EquipItem>();

							LoadEquip(ee);

							break;

						}

					}

				}

			}

		}

		// The highlight left by the LoadEquip calls is hidden.
		SelectedEffect.SetActive (false);

	}

	

	//合成按钮

	void HeCheng_Click(){

		//判断是否为戒指合成

		if(IsRing){

			// Ring combinations are sent with any number of materials once CouldRing holds, using
			// last argument 1.
			if(CouldRing){

				//能合成

				Global.mInterClient.SuperEquipComposite(SendPostion[0],SendPostion[1],SendPostion[2],SendPostion[3],SendPostion[4],1);

			}

			else if(SelectedEquip.Count >=3)

			{

				// Three or more items are selected, but the required partner rings are not both
				// there.
				Global.Alert ("装备错误，无法合成!");

			}

			else

			{

				Global.Alert ("材料不足，无法合成!");

			}

		}

		else if(SelectedEquipNum < 4){

			Global.Alert ("材料不足，无法合成!");

		}

		else

		{

			// Four non-ring materials are sent with last argument 1; any empty slot, including an
			// unused luck slot, is sent as int.MaxValue.
			Global.mInterClient.SuperEquipComposite(SendPostion[0],SendPostion[1],SendPostion[2],SendPostion[3],SendPostion[4],1);

		}

	}


	/// <summary>
	/// UseLuck1–4 each put luck button n's texture and bag position into the luck slot
	/// (ShowItemTex[5], SendPostion[4]). They differ only in the bonus text shown: 10, 15, 25 or
	/// 50.
	/// </summary>
	void UseLuck1(){

		ShowItemTex [5].mainTexture = AllLuckTex [0].mainTexture;

		ShowItemTex [5].gameObject.SetActive (true);

		SendPostion [4] = LuckPostion [0];

		AddSucessLabel.text = "10";

		AddSuccessPlug.SetActive (true);

		CloseAllLuckPanel ();

	}



	void UseLuck2(){

		ShowItemTex [5].mainTexture = AllLuckTex [1].mainTexture;

		ShowItemTex [5].gameObject.SetActive (true);

		SendPostion [4] = LuckPostion [1];

		AddSucessLabel.text = "15";

		AddSuccessPlug.SetActive (true);

		CloseAllLuckPanel ();

	}



	void UseLuck3(){

		ShowItemTex [5].mainTexture = AllLuckTex [2].mainTexture;

		ShowItemTex [5].gameObject.SetActive (true);

		SendPostion [4] = LuckPostion [2];

		AddSucessLabel.text = "25";

		AddSuccessPlug.SetActive (true);

		CloseAllLuckPanel ();

	}



	void UseLuck4(){

		ShowItemTex [5].mainTexture = AllLuckTex [3].mainTexture;

		ShowItemTex [5].gameObject.SetActive (true);

		SendPostion [4] = LuckPostion [3];

		AddSucessLabel.text = "50";

		AddSuccessPlug.SetActive (true);

		CloseAllLuckPanel ();

	}



	//卸载幸运箱子

	void UnloadLuck(){

		// Puts the luck slot back to empty and clears its bonus text.
		ShowItemTex [5].gameObject.SetActive (false);

		SendPostion [4] = int.MaxValue;

		AddSucessLabel.text = "0";

		AddSuccessPlug.SetActive (false);

		CloseAllLuckPanel ();

	}



	void TargetEquip_Click(){

		// Shows item details for the current target only when one is set.
		if (TargetID != 0) {

			_UIMsgReceive.itemTipPanel.Init(null,TargetID,string.Empty,0,-1);
		}
	}



	void Help_Click(){

		if (HelpPanel.activeSelf)

			HelpPanel.SetActive (false);

		else

			HelpPanel.SetActive (true);

	}

	/// <summary>
	/// Closes both pop-up panels without toggling.
	/// </summary>
	void Other_Click(){

		if (AllLuckPanel.activeSelf)

			AllLuckPanel.SetActive (false);

		if (HelpPanel.activeSelf)

			HelpPanel.SetActive (false);

	}



	void CloseAllLuckPanel(){

		AllLuckPanel.SetActive (false);

	}

	void CloseHelpPanel(){

		HelpPanel.SetActive (false);

	}



	//全局刷新   [item Equip set to defaultsetting]

	void ReSetSPSI(){

		// Clears every slot and selection, and unticks every listed row, but keeps the list itself
		// (mEquip and mRingItem).
		for(int i=0; i<ShowItemTex.Count;i++)

			ShowItemTex [i].gameObject.SetActive (false);

		for (int i =0; i < SendPostion.Count; i++)

			SendPostion [i] = int.MaxValue;

		foreach(int kk in mEquip.Keys)

		{

			if(mEquip[kk] != null)

			mEquip [kk].Gou.SetActive (false);

		}

		IsRing = CouldRing = false;

		SelectedEquip.Clear ();

		SucessLabel.text = "0";

		SelectedEquipNum = 0;

		SelectedEffect.SetActive (false);

		AddSuccess.SetActive (false);

		AllLuckPanel.SetActive (false);

		HelpPanel.SetActive (false);

		AddSuccessPlug.SetActive (false);

	}



	//初始化Luck

	void ReSetAllLuck(){

		// Hides all luck buttons and makes them unclickable until EquipInstantiate finds the items
		// again.
		for(int i=0; i<AllLuckTex.Count;i++){

			AllLuckTex[i].gameObject.SetActive(false);

			AllLuckTex[i].transform.parent.GetComponent<BoxCollider>().enabled=false;

		}

		for(int i =0 ;i<LuckPostion.Count;i++)

			LuckPostion[i] = int.MaxValue;

	}

	

	/// <summary>
	/// Called with a downloaded icon path, and redraws every listed row whose definition's icon
	/// path equals it.
	/// </summary>
	public void Update_Icon(string url) {//更新动态获取的图标

		Texture2D texture = new Texture2D(1,1);

		byte[] data=null;

		string left="";

		string right="";

		// The loop index is used directly as an mEquip key, so only bag positions 0 to
		// mEquip.Count-1 are checked.
		for (int i=0; i<mEquip.Count;i++)

		{

			lock(Global.mInterClient.mItemDesp2)

		    {

				if (mEquip.ContainsKey (i) && Global.mInterClient.mItemDesp2.ContainsKey (mEquip[i].TypeID)) {

				left = ToolsID2String.tran (Global.mInterClient.mItemDesp2 [mEquip [i].TypeID].mIconID);

				right = "data/i/" + left + ".jpg";

				if(right == url)

				{						

					data=Global.netload.LoadData(right, 288);

					if(data!=null)

					{

						texture=Global.byte2texture(data);

						if(texture!=null)

						{

							Material mat = new Material(Item_Shader);

							mat.mainTexture=texture;

							mEquip[i].EquipTex.material=mat;

							mEquip[i].EquipTex.gameObject.SetActive(true);

							texture=null;

							mat = null;

						}

					}



				}

			}

	    	}

	    }

	}



	//设置所选链接数据

	IEnumerator UpdataSelectedDef(object param)

	{

	// The half-second wait gives the row's own icon load time to finish.
	yield return new WaitForSeconds(0.5f);

	ReFreshSelectedDef(param);



	}



	//刷新所选链接数据

	void ReFreshSelectedDef(object tmp)

	{

	Dictionary<string, object> msg = (Dictionary<string, object>)tmp;

	UITexture be =(UITexture)msg["SelectedEquip"];

	EquipItem itr=(EquipItem)msg["Equip"];

	// If the row's texture is still missing, the same parameters are rescheduled, so this polls
	// every half second with no limit.
	if(itr!=null)

	{

		if(itr.EquipTex.mainTexture != null)

		{

			be.mainTexture = itr.EquipTex.mainTexture;

			be.gameObject.SetActive(true);



		}

		else

		{

				msg =new Dictionary<string, object>();

				msg.Add("SelectedEquip",be);

				msg.Add("Equip",itr);

				StartCoroutine("UpdataSelectedDef",msg);

			

		}

	}

	}



	//设置装备链接数据

	IEnumerator UpDataEquipDef(object param)

	{

		// Each round waits half a second before checking the definition table again.
		yield return new WaitForSeconds(0.5f);

		ReFreshEquipDef(param);

		

	}

	

	//刷新装备链接数据

	void ReFreshEquipDef(object tmp)

	{

		Dictionary<string, object> msg = (Dictionary<string, object>)tmp;

		int typeId=(int)msg["TypeID"];

		EquipItem itr=(EquipItem)msg["Equip"];

		// When the definition is still absent or the row is null, nothing is rescheduled and
		// polling stops.
		if(itr!=null&&Global.mInterClient.mItemDesp2.ContainsKey(typeId))

	{

		InterItemDef itte=Global.mInterClient.mItemDesp2[typeId];

		string	left=ToolsID2String.tran(itte.mIconID);

		string 	right="data/i/" + left + ".jpg";

      byte[] data=Global.netload.LoadData(right, 288);

		if(data!=null)

		{

			Texture2D texture = new Texture2D(4,4, Global.TextureFormatMode, false);

			texture=Global.byte2texture(data);

			if(texture!=null)

			{

				Material mat = new Material(Item_Shader);

				mat.mainTexture=texture;

				itr.EquipTex.material=mat;

				itr.EquipTex.gameObject.SetActive(true);

				texture=null;

				mat = null;

			}

			data=null;

		}

		else

		{

			// The definition exists but the icon bytes do not, so both are requested again and
			// polling continues.
			Global.mInterClient.GetItemDesp(typeId, string.Empty);

			msg=new Dictionary<string, object>();

			msg.Add("TypeID",typeId);

			msg.Add("Equip",itr);

			StartCoroutine("UpDataEquipDef",msg);

		}

	}

	}



	//下载目标数据

	IEnumerator UpDataTargetDef(object param)

	{

	// Each round waits half a second before trying to show the target icon again.
	yield return new WaitForSeconds(0.5f);

	ReFreshTargetDef(param);



	}



	//刷新目标数据

	void ReFreshTargetDef(object tmp)

	{

	Dictionary<string, object> msg = (Dictionary<string, object>)tmp;

	int typeId=(int)msg["TypeID"];

	bool IsExist = false;

	lock(Global.mInterClient.mItemDesp2)

	{

		// Unlike ReFreshEquipDef, this keeps polling even while the definition is absent (the
		// branch below), and draws into the target slot once both the definition and icon exist.
		if (Global.mInterClient.mItemDesp2.ContainsKey(typeId)) {

			IsExist = true;

			Texture2D tex = new Texture2D(4, 4, Global.TextureFormatMode, false);

		    byte[] tmp2;

			string left = ToolsID2String.tran (Global.mInterClient.mItemDesp2 [typeId].mIconID);

			string right = "data/i/" + left + ".jpg";

            tmp2 = Global.netload.LoadData(right, 288);

			if (tmp2 != null) {

				tex = Global.byte2texture (tmp2);

				if (tex != null) {

					Material mat = new Material (Item_Shader);

					mat.mainTexture = tex;

					ShowItemTex [0].material = mat;

					ShowItemTex [0].gameObject.SetActive (true);

					ShowItemTex[0].transform.parent.GetComponent<BoxCollider>().enabled = true;

					tex = null;

					mat = null;

				}

				tmp2 = null;

			}else
			{

				// Requests the definition for the TargetID field while retrying with the typeId
				// parameter; the two match whenever the target has not changed since the coroutine
				// started.
				Global.mInterClient.GetItemDesp(TargetID, string.Empty);

				Dictionary<string, object> dic = new Dictionary<string, object>();

				dic.Add("TypeID", typeId);

				StartCoroutine("UpDataTargetDef", dic);

			}

		}

		if(!IsExist){

			msg = new Dictionary<string, object>();

            msg.Add("TypeID", typeId);

            StartCoroutine("UpDataTargetDef", msg);
		}

	}

	}

}
