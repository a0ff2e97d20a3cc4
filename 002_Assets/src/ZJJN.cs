/*
 * Fills a reward panel from a message dictionary. It shows a fixed yuanbao price, then creates one
 * SevenDayItem for each comma-separated name and sets it up from the definition in
 * Global.mInterClient.mItemDesp2 whose mName matches. If a name has no definition yet, the code
 * sends GetItemDesp and retries every 0.5 s through UpdataInterDef and RefreshItemDef. Icons load
 * from data/i/<icon id>.jpg, and Update_RoleIcon applies them again for a given URL. LQ claims the
 * gift for the stored type.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ZJJN : MonoBehaviour
{
	public GameObject ItemPrefab;
	public UIMsgReceive _UIMsgReceive;
	public Transform Item;
	public UISprite Yuan;
	public UILabel Money;
	/// <summary>
	/// Gift type taken from the last RecieveMessage and sent by LQ; it is 0 until a message
	/// arrives.
	/// </summary>
	int type = 0;
	string[] itemName;
	public Shader Item_Shader;

	/// <summary>
	/// Materials keyed by icon id, so all slots that show the same icon share one material.
	/// </summary>
	Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();

	/// <summary>
	/// Slots whose Pos already holds a type id; Update_RoleIcon uses each Pos as a key into
	/// mItemDesp2.
	/// </summary>
	List<SevenDayItem> Items = new List<SevenDayItem>();

	public void RecieveMessage(object msg)
	{
		Dictionary<object, object> value = msg as Dictionary<object, object>;
		type = (int)value["type"];
		// The message must carry an int "type" and a string "itemname". Trailing commas are
		// trimmed first, so "a,b," gives two names and not an empty third one.
		itemName = ((string)value["itemname"]).TrimEnd(',').Split(',');

		float money = 28.8f;

		Yuan.spriteName = "yuanbao";

		Money.text = money.ToString();
		Yuan.gameObject.SetActive(true);
		Yuan.MakePixelPerfect();

		// Moves the price label to the left of the sprite by the sprite's x scale, which
		// MakePixelPerfect has just set.
		Money.transform.localPosition = new Vector3(Yuan.transform.localPosition.x - Yuan.transform.localScale.x,
		                                            Money.transform.localPosition.y, Money.transform.localPosition.z);


		for (int i = 0; i < itemName.Length; i++)
		{
			GameObject go = (GameObject)GameObject.Instantiate(ItemPrefab);
			go.transform.parent = Item.transform;
			go.transform.localScale = Vector3.one;
			// Slots step 140 units to the right starting at x 265, so the first is at 265 and the
			// third at 545.
			go.transform.localPosition = new Vector3(265 + i * 140, 25, -1);

			SevenDayItem tmpitem = go.GetComponent<SevenDayItem>();
			tmpitem.init(gameObject);
			tmpitem.Num.text = "1";
			bool isLoaded = false;
			lock (Global.mInterClient.mItemDesp2)
			{
				foreach (InterMsg.InterItemDef idef in Global.mInterClient.mItemDesp2.Values)
				{
					// Names are matched directly. If several definitions share a name, the slot is
					// added to Items once for each match.
					if (itemName[i] == idef.mName)
					{
						isLoaded = true;
						tmpitem.Pos = idef.mTypeID;
						Items.Add(tmpitem);
						Texture2D icon = new Texture2D(4, 4, Global.TextureFormatMode, false);
						byte[] data;
						string id = ToolsID2String.tran(idef.mIconID);

						tmpitem.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
						tmpitem.OpenEffect = true;
						tmpitem.StartLoading = true;
						// Random.Range with int bounds leaves out the upper bound, so the effect
						// id is 0 to 3.
						tmpitem.mEffectID = UnityEngine.Random.Range(0, 4);
						// Each of qualities 1 to 5 gets a color name only when its DisplayMap flag
						// is on, and an empty color otherwise. Any other quality switches the
						// effect off.
						switch (idef.mQuality)
						{
							case 1:
								if (DisplayMap.mBlueEffectFlag)
								{
									tmpitem.EffectColor = "蓝";
								}
								else
								{
									tmpitem.EffectColor = string.Empty;
								}
								break;
							case 2:
								if (DisplayMap.mPurpleEffectFlag)
								{
									tmpitem.EffectColor = "紫";
								}
								else
								{
									tmpitem.EffectColor = string.Empty;
								}
								break;
							case 3:
								if (DisplayMap.mGoldenEffectFlag)
								{
									tmpitem.EffectColor = "金";
								}
								else
								{
									tmpitem.EffectColor = string.Empty;
								}
								break;
							case 4:
								if (DisplayMap.mOrangeEffectFlag)
								{
									tmpitem.EffectColor = "橙";
								}
								else
								{
									tmpitem.EffectColor = string.Empty;
								}
								break;
							case 5:
								if (DisplayMap.mRedEffectFlag)
								{
									tmpitem.EffectColor = "红";
								}
								else
								{
									tmpitem.EffectColor = string.Empty;
								}
								break;
							default:
								tmpitem.OpenEffect = false;
								break;
						}

						string url = "data/i/" + id + ".jpg";
						// If LoadData returns null, no material is set here. The slot keeps that
						// state until Update_RoleIcon is called with this URL.
						data = Global.netload.LoadData(url, 4150);
						if (data != null)
						{
							icon = Global.byte2texture(data);
							if (icon != null)
							{
								// A cached material is reused when one exists. Otherwise a new
								// Item_Shader material is built around the decoded icon and stored
								// under this id.
								if (ItemMat.ContainsKey(id))
								{
									tmpitem.ItemTex.material = ItemMat[id];
								}
								else
								{
									Material mat = new Material(Item_Shader);
									mat.mainTexture = icon;
									tmpitem.ItemTex.material = mat;
									ItemMat[id] = mat;
								}
								icon = null;
							}

							data = null;
						}
					}
				}

				// With no definition yet, the code requests one and schedules RefreshItemDef in
				// 0.5 s with this name and slot.
				if (!isLoaded)
				{
					Global.mInterClient.GetItemDesp(0, itemName[i]);
					Dictionary<string, object> value4 = new Dictionary<string, object>();
					value4.Add("name", itemName[i]);
					value4.Add("mItem", tmpitem);
					StartCoroutine("UpdataInterDef", value4);
				}
			}
		}
	}

	/// <summary>
	/// For each slot, rebuilds the icon path from its definition and, only where the path equals
	/// url, loads the bytes and applies a cached or new material. Each Pos must be a key in
	/// mItemDesp2, or the indexer throws.
	/// </summary>
	public void Update_RoleIcon(string url)
	{
		byte[] data;
		string id;
		Texture2D icon = new Texture2D(4, 4, Global.TextureFormatMode, false);
		for (int i = 0; i < Items.Count; i++)
		{
			lock (Global.mInterClient.mItemDesp2)
			{
				InterMsg.InterItemDef idef = Global.mInterClient.mItemDesp2[Items[i].Pos];
				id = ToolsID2String.tran(idef.mIconID);
				string tmp = "data/i/" + id + ".jpg";
				if (url == tmp)
				{
					data = Global.netload.LoadData(tmp, 4150);
					if (data != null)
					{
						icon = Global.byte2texture(data);
						if (icon != null)
						{
							if (ItemMat.ContainsKey(id))
							{
								Items[i].ItemTex.material = ItemMat[id];
							}
							else
							{
								Material mat = new Material(Item_Shader);
								mat.mainTexture = icon;
								Items[i].ItemTex.material = mat;
								ItemMat[id] = mat;
							}
							icon = null;
						}

						data = null;
					}
				}
			}
		}
	}

	/// <summary>
	/// Waits 0.5 s after a GetItemDesp request, then tries the lookup again for the same name and
	/// slot.
	/// </summary>
	private IEnumerator UpdataInterDef(object param)
	{
		yield return new WaitForSeconds(.5f);
		RefreshItemDef(param);
	}

	/// <summary>
	/// Sets up one pending slot the same way RecieveMessage does. If the name is still unknown it
	/// requests again and schedules itself, so retries continue every 0.5 s with no limit.
	/// </summary>
	private void RefreshItemDef(object tmp)
	{
		Dictionary<string, object> value = tmp as Dictionary<string, object>;
		string tmpName = (string)value["name"];
		SevenDayItem item = (SevenDayItem)value["mItem"];

		bool isLoaded = false;
		lock (Global.mInterClient.mItemDesp2)
		{
			foreach (InterMsg.InterItemDef idef in Global.mInterClient.mItemDesp2.Values)
			{
				if (tmpName == idef.mName)
				{
					isLoaded = true;
					item.Pos = idef.mTypeID;
					Items.Add(item);
					Texture2D icon = new Texture2D(4, 4, Global.TextureFormatMode, false);
					byte[] data;
					string id = ToolsID2String.tran(idef.mIconID);

					item.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
					item.OpenEffect = true;
					item.StartLoading = true;
					item.mEffectID = UnityEngine.Random.Range(0, 4);
					switch (idef.mQuality)
					{
						case 1:
							if (DisplayMap.mBlueEffectFlag)
							{
								item.EffectColor = "蓝";
							}
							else
							{
								item.EffectColor = string.Empty;
							}
							break;
						case 2:
							if (DisplayMap.mPurpleEffectFlag)
							{
								item.EffectColor = "紫";
							}
							else
							{
								item.EffectColor = string.Empty;
							}
							break;
						case 3:
							if (DisplayMap.mGoldenEffectFlag)
							{
								item.EffectColor = "金";
							}
							else
							{
								item.EffectColor = string.Empty;
							}
							break;
						case 4:
							if (DisplayMap.mOrangeEffectFlag)
							{
								item.EffectColor = "橙";
							}
							else
							{
								item.EffectColor = string.Empty;
							}
							break;
						case 5:
							if (DisplayMap.mRedEffectFlag)
							{
								item.EffectColor = "红";
							}
							else
							{
								item.EffectColor = string.Empty;
							}
							break;
						default:
							item.OpenEffect = false;
							break;
					}

					string url = "data/i/" + id + ".jpg";
					data = Global.netload.LoadData(url, 4150);
					if (data != null)
					{
						icon = Global.byte2texture(data);
						if (icon != null)
						{
							if (ItemMat.ContainsKey(id))
							{
								item.ItemTex.material = ItemMat[id];
							}
							else
							{
								Material mat = new Material(Item_Shader);
								mat.mainTexture = icon;
								item.ItemTex.material = mat;
								ItemMat[id] = mat;
							}
							icon = null;
						}

						data = null;
					}
				}
			}

			if (!isLoaded)
			{
				Global.mInterClient.GetItemDesp(0, tmpName);
				Dictionary<string, object> value2 = new Dictionary<string, object>();
				value2.Add("name", tmpName);
				value2.Add("mItem", item);
				StartCoroutine("UpdataInterDef", value2);
			}
		}
	}

	/// <summary>
	/// Shows txt as an alert after TipStringHander converts it, and skips an empty string. Each key
	/// read here must be present with the expected type, or the indexer or the cast throws.
	/// </summary>
	public void Reco(object msg)
	{
		Dictionary<object, object> value = msg as Dictionary<object, object>;
		int window = (int)value["window"];
		int xx = (int)value["xx"];
		int yy = (int)value["yy"];
		string txt = (string)value["txt"];
		if (txt != string.Empty)
		{
			Global.Alert(TipStringHander(txt));
		}
		string goodname = (string)value["goodname"];
	}

	//字替换
	private string TipStringHander(string desp)
	{
		// Converts HTML-style markup into label markup, so <font color='#ff0000'>Hi</font> becomes
		// [ff0000]Hi and <br> or <br/> becomes a newline. Null or empty input is returned
		// unchanged.
		if (!string.IsNullOrEmpty(desp))
		{
			desp = desp.Replace("按Ctrl+左键发送至聊天框", string.Empty);
			desp = desp.Replace("<br>", "\n");
			desp = desp.Replace("<br/>", "\n");
			desp = desp.Replace("</br>", string.Empty);
			desp = desp.Replace("<font color='#", "[");
			desp = desp.Replace("'>", "]");
			desp = desp.Replace("</font>", string.Empty);

			// Finally applies each source-to-target pair in coordinate.I_Color.
			foreach (string source in coordinate.I_Color.Keys)
			{
				desp = desp.Replace(source, coordinate.I_Color[source]);
			}
		}
		return desp;
	}

	#region UI点击事件
	/// <summary>
	/// Plays the click sound and asks mInterClient for the gift of the stored type.
	/// </summary>
	private void LQ()
	{
		PlaySound();

		Global.mInterClient.GetGift(type);
	}

	/// <summary>
	/// Opens the item tip panel for pos and passes no item object.
	/// </summary>
	private void Item_Click(int pos)
	{
		_UIMsgReceive.itemTipPanel.Init(null, pos, string.Empty, 0, -1);
	}

	void PlaySound()
	{
		Global.OpenCloseSound();
	}
	#endregion
}
