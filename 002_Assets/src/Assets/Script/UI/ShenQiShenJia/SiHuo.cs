/*
 * Shows one item offered for sale with its new and old price and a countdown. SetDate parses the
 * server message, spawns an item widget and sets its effect colour and icon material from the
 * shared item-definition table. If the definition is not there yet, it requests it and polls
 * through UpdataInterDef/RefreshItemDef every 0.5 s until it appears. Update reads the remaining
 * seconds from littleMap each frame and either shows them as minutes and seconds or sends the
 * close message. One material per icon ID is cached in ItemMat and shared by all items with that
 * icon; Update_Icon reapplies icons when a matching URL finishes loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SiHuo : MonoBehaviour 
{
	public UIMsgReceive	_UIMsgReceive;
	public GameObject	ItemPrefab;
	/// <summary>
	/// Remaining seconds, copied from littleMap.mSiHuoTime on every Update, so a value set from the
	/// inspector is overwritten.
	/// </summary>
	public int			mTime;
	public	UILabel		Min;
	public	UILabel		Sec;
	public UILabel 		OldMoney;
	public UILabel		NewMoney;
	public Shader		Item_Shader;
	/// <summary>
	/// Only items whose definition was found are added here, so Update_Icon can index mItemDesp2 by
	/// each item's Pos without a ContainsKey check.
	/// </summary>
	List<SevenDayItem>	Items = new List<SevenDayItem>();
	/// <summary>
	/// Keyed by icon ID: the first decoded texture for an ID builds the material, and later items
	/// with that ID reuse it while their own newly decoded texture is dropped.
	/// </summary>
	private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
	
	/// <summary>
	/// 设置肆伙物品及价格数据
	/// </summary>
	/// <param name="msg">Msg.物品id_数量_..._新价格_原价格</param>
	public	void SetDate(string msg)
	{
		// Only the part before the first '?' is used. Its '_' fields are [0] type ID, [1] count,
		// [3] new price and [4] old price; for example "1001_5_0_80_100" gives name "1001", count
		// "5", NewMoney "80" and OldMoney "100".
		if(msg.Split('?')[0] == string.Empty)
			return ;
		
		OldMoney.text = msg.Split('?')[0].Split('_')[4];
		NewMoney.text = msg.Split('?')[0].Split('_')[3];
		GameObject go = (GameObject)Instantiate(ItemPrefab);
		go.transform.parent = gameObject.transform;
        go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(-150,-40,-1);
		SevenDayItem Item = go.GetComponent<SevenDayItem>();
        Item.init(gameObject);
		go.name = msg.Split('?')[0].Split('_')[0];
		Item.Num.text = msg.Split('?')[0].Split('_')[1];
		bool Flag = false;

		// The definition table is read under its own lock, the same object Update_Icon and
		// RefreshItemDef lock on.
		lock(Global.mInterClient.mItemDesp2)
        {
			int typeID = -1;
			// If the ID fails to parse, TryParse leaves typeID at 0, not -1, and that 0 is then
			// looked up and requested.
			int.TryParse(msg.Split('?')[0].Split('_')[0],out typeID);
			if(Global.mInterClient.mItemDesp2.ContainsKey(typeID))
			{
				Flag = true;
				Item.Pos = typeID;
				Items.Add(Item);
				Texture2D tex = new Texture2D(4,4,Global.TextureFormatMode,false);
				byte[] bytedata = null;
				string iconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeID].mIconID);
				Item.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
				Item.OpenEffect = true;
				Item.StartLoading = true;
				// Random.Range with int arguments excludes the upper bound, so the effect ID is 0
				// to 3.
				Item.mEffectID = UnityEngine.Random.Range(0,4);
				switch(Global.mInterClient.mItemDesp2[typeID].mQuality)
				{
					case 1:
						if(DisplayMap.mBlueEffectFlag)
						    Item.EffectColor = "蓝";
						else
							Item.EffectColor = string.Empty;
						break;
					case 2:
						if(DisplayMap.mPurpleEffectFlag)
						    Item.EffectColor = "紫";
						else
							Item.EffectColor = string.Empty;
						break;
					case 3:
						if(DisplayMap.mGoldenEffectFlag)
						    Item.EffectColor = "金";
						else
							Item.EffectColor = string.Empty;
						break;
					case 4:
						if(DisplayMap.mOrangeEffectFlag)
						    Item.EffectColor = "橙";
						else
							Item.EffectColor = string.Empty;
						break;
					case 5:
						if(DisplayMap.mRedEffectFlag)
						    Item.EffectColor = "红";
						else
							Item.EffectColor = string.Empty;
						break;
					// Qualities outside 1–5 turn the effect off and leave EffectColor as it was.
					default:
						Item.OpenEffect = false;
						break;
				}
				string itemurl = "data/i/" + iconID + ".jpg";
				bytedata = Global.netload.LoadData(itemurl, 1059);
				if (bytedata != null)
				{
                    tex = Global.byte2texture(bytedata);
					if (tex != null)
					{
						if (ItemMat.ContainsKey(iconID))
						{
							Item.ItemTex.material = ItemMat[iconID];
						}
						else
						{
							Material mat1 = new Material(Item_Shader);
							mat1.mainTexture = tex;
							Item.ItemTex.material = mat1;
							ItemMat[iconID] = mat1;
						}
						tex = null;
					}
					bytedata = null;
				}
			}
			if(!Flag)
			{
				// The definition is requested and the same item is handed to the retry coroutine,
				// which finishes its setup once the definition arrives.
				Global.mInterClient.GetItemDesp(typeID, string.Empty);
				Dictionary<string, object> StartAnim = new Dictionary<string, object>();
				StartAnim.Add("typeid",typeID);
				StartAnim.Add("mItem",Item);
				StartCoroutine("UpdataInterDef",StartAnim);
			}
		}
	}
	void Update()
	{
		mTime = _UIMsgReceive.littleMap.mSiHuoTime;
		// Zero or below calls CloseSiHuo on every frame for as long as mTime stays at or under
		// zero.
		if(mTime > 0)
			SetSiHuoTime();
		else
			CloseSiHuo();
	}

	/// <summary>
	/// 设置肆伙倒计时
	/// </summary>
	private void SetSiHuoTime()
	{
		int nMin = 0;
		int nSec = 0;
		string strMin= string.Empty;
		string strSec = string.Empty;	
		
		if(mTime< 60)
		{
			nMin = 0;
			strMin = "00";
		}
		else
		{
			// Example: mTime = 125 gives nMin = 2 → "02" and nSec = 5 → "05"; mTime = 45 gives
			// "00" and "45"; 6000 seconds gives "100" minutes, since no upper cap is applied.
			nMin = mTime / 60;
			strMin = nMin > 9 ? nMin.ToString() : "0" + nMin;
		}
		Min.text = strMin ;
		
			
		nSec = mTime - nMin * 60;
		
		strSec = nSec > 9 ? nSec.ToString() : "0" + nSec;
		Sec.text = strSec ;
	}
	
	/// <summary>
	/// 倒计时完关闭事件
	/// </summary>
	private	void CloseSiHuo()
	{
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType = (int)UItype.siHuoPiPei;
		// The close is done by sending the siHuoPiPei UI message through _UIMsgReceive rather than
		// by deactivating this object.
		_UIMsgReceive.uiToui(param);
	}
	
	/// <summary>
	/// 购买按钮.
	/// </summary>
	private void BuyNow()
	{
		Global.OpenCloseSound();
		Global.mInterClient.IconTalk("marketer", string.Empty, "buy");
	}

    /// <summary>
    /// 加载完更换掉背景
    /// </summary>
    /// <param name="url"></param>
	public void Update_Icon(string url)
	{
		byte[] bytedata = null;
		string iconID;
		Texture2D tex = new Texture2D(4,4,Global.TextureFormatMode,false);
		// Every item's icon URL is rebuilt from its definition and compared with the loaded URL,
		// so each item sharing that icon picks up the texture.
		for(int i = 0;i < Items.Count;i++)
		{
			lock(Global.mInterClient.mItemDesp2)
    		{
				InterMsg.InterItemDef interDef = Global.mInterClient.mItemDesp2[Items[i].Pos];
				iconID = ToolsID2String.tran(interDef.mIconID);
				string itemurl = "data/i/" + iconID + ".jpg";
				if(url == itemurl) 
				{
					bytedata = Global.netload.LoadData(itemurl, 1059);
					if(bytedata != null) 
					{
						tex = Global.byte2texture(bytedata);
						if(tex != null)
						{
							if(ItemMat.ContainsKey(iconID))
							{
								Items[i].ItemTex.material = ItemMat[iconID];
							}
							else
							{
								Material mat1 = new Material(Item_Shader);
								mat1.mainTexture = tex;
								Items[i].ItemTex.material = mat1;
								ItemMat[iconID] = mat1;
							}
							tex = null;
						}
						bytedata = null;
					}
				}
			}
		}
	}
	IEnumerator UpdataInterDef(object param)
	{
		yield return new WaitForSeconds(0.5f);
		// Yields once for 0.5 s and then retries a single time; RefreshItemDef schedules the next
		// retry itself.
		RefreshItemDef(param);  
	}
	private void RefreshItemDef(object tmp)
	{
		Dictionary<string, object> para = (Dictionary<string, object>)tmp;
		int	typeid=(int)para["typeid"];
		SevenDayItem Item = (SevenDayItem)para["mItem"];
		bool Flag = false;
		lock(Global.mInterClient.mItemDesp2)
		{
			if(Global.mInterClient.mItemDesp2.ContainsKey(typeid))
			{
				Flag = true;
				Item.Pos = typeid;
				Items.Add(Item);
				Texture2D tex = new Texture2D(4,4,Global.TextureFormatMode,false);
				byte[] bytedata = null;
				string iconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeid].mIconID);
				Item.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
				Item.OpenEffect = true;
				Item.StartLoading = true;
				Item.mEffectID = UnityEngine.Random.Range(0,4);
				switch(Global.mInterClient.mItemDesp2[typeid].mQuality)
				{
					case 1:
						if(DisplayMap.mBlueEffectFlag)
						    Item.EffectColor = "蓝";
						else
							Item.EffectColor = string.Empty;
						break;
					case 2:
						if(DisplayMap.mPurpleEffectFlag)
						    Item.EffectColor = "紫";
						else
							Item.EffectColor = string.Empty;
						break;
					case 3:
						if(DisplayMap.mGoldenEffectFlag)
						    Item.EffectColor = "金";
						else
							Item.EffectColor = string.Empty;
						break;
					case 4:
						if(DisplayMap.mOrangeEffectFlag)
						    Item.EffectColor = "橙";
						else
							Item.EffectColor = string.Empty;
						break;
					case 5:
						if(DisplayMap.mRedEffectFlag)
						    Item.EffectColor = "红";
						else
							Item.EffectColor = string.Empty;
						break;
					default:
						Item.OpenEffect = false;
						break;
				}
				string itemurl = "data/i/" + iconID + ".jpg";
				bytedata = Global.netload.LoadData(itemurl, 1059);
				if (bytedata != null)
				{
                    tex = Global.byte2texture(bytedata);
					if (tex != null)
					{
						if (ItemMat.ContainsKey(iconID))
						{
							Item.ItemTex.material = ItemMat[iconID];
						}
						else
						{
							Material mat1 = new Material(Item_Shader);
							mat1.mainTexture = tex;
							Item.ItemTex.material = mat1;
							ItemMat[iconID] = mat1;
						}
						tex = null;
					}
					bytedata = null;
				}
			}
		}
		// Still missing: another 0.5 s retry is queued with no limit on the number of attempts,
		// and no new GetItemDesp request is sent.
		if(!Flag)
		{
			para = new Dictionary<string, object>();
			para.Add("typeid",typeid);
			para.Add("mItem",Item);
			StartCoroutine("UpdataInterDef",para);
		}
	}
	/// <summary>
	/// 点击物品事件
	/// </summary>
	/// <param name="pos">Position.</param>
	private void Item_Click(int pos)
	{
		_UIMsgReceive.itemTipPanel.Init(null,pos,string.Empty,0,-1);
	}
}
