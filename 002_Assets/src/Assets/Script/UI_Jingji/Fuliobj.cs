/*
 * Builds a row of reward item icons from a comma-separated message and lets the player claim the
 * reward. SetData splits the message into "id*count" entries, creates one ItemPrefab per entry
 * under ItemPanel, and sizes and spaces the entries by how many there are. Each entry is filled
 * from the shared item definition table mItemDesp2 when its definition is there. When a definition
 * is absent, the client is asked for it and a coroutine calls RefreshItemDef every half second
 * until it arrives. Icon textures come from "data/i/<name>.jpg", Update_Icon applies them once
 * that URL has loaded, and ItemMat shares one material per icon name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using InterMsg;
using GarteRel;

public class Fuliobj : MonoBehaviour
{
	public UILabel NeedLevel;
	public UISprite LQButtonBG;
	public GameObject YLQ;
	public GameObject LQButton;
	public GameObject ItemPanel;
	
	public Shader Item_Shader;
	public UIMsgReceive _UIMsgReceive;
	public GameObject ItemPrefab;
	/// <summary>
	/// Icon name to material; an entry is added only after a texture decodes, so a failed load is
	/// retried on the next lookup.
	/// </summary>
	private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
	
	/// <summary>
	/// Only items whose definition was found are listed here, so Update_Icon skips entries still
	/// waiting in RefreshItemDef.
	/// </summary>
	private List<SevenDayItem> Items = new List<SevenDayItem>();
	/// <summary>
	/// Sent as the third argument of IconTalk when LingQu runs.
	/// </summary>
	public string BTMSG=string.Empty;
	/// <summary>
	/// Each non-empty entry must contain '*', or the count lookup fails. Empty entries, such as one
	/// after a trailing comma, are skipped, but they still count toward tmpArray.Length and the
	/// index i, so they affect layout and leave a gap.
	/// </summary>
	public void SetData(string msg)
	{
		string[] tmpArray = msg.Split(',');
		
		for(int i=0;i<tmpArray.Length;i++)
		{
			if(string.IsNullOrEmpty(tmpArray[i]))
			{
				continue;
			}
			
			GameObject prefabChar = (GameObject)GameObject.Instantiate(ItemPrefab);
			prefabChar.transform.parent = ItemPanel.transform;
			// The layout depends on the total entry count. With 7 entries the scale is 0.8 and x =
			// -300 + 92.5*i, so i = 6 lands at 255. Fewer than 6 or more than 11 entries use full
			// scale with 120 spacing.
			switch(tmpArray.Length)
			{
				case 6:
					
					prefabChar.transform.localScale = new Vector3(0.9f, 0.9f, 1);
					prefabChar.transform.localPosition = new Vector3(-300 + 108 * i, 0f, -1f);
					break;
				case 7:
					prefabChar.transform.localScale = new Vector3(0.8f, 0.8f, 1);
					prefabChar.transform.localPosition = new Vector3(-300 + 92.5f * i, 0f, -1f);
					break;
				case 8:
					prefabChar.transform.localScale = new Vector3(0.7f, 0.7f, 1);
					prefabChar.transform.localPosition = new Vector3(-300 + 81 * i, 0f, -1f);
					break;
				case 9:
					prefabChar.transform.localScale = new Vector3(0.7f, 0.7f, 1);
					prefabChar.transform.localPosition = new Vector3(-300 + 71 * i, 0f, -1f);
					break;
				case 10:
					prefabChar.transform.localScale = new Vector3(0.6f, 0.6f, 1);
					prefabChar.transform.localPosition = new Vector3(-300 + 64 * i, 0f, -1f);
					break;
				case 11:
					prefabChar.transform.localScale = new Vector3(0.6f, 0.6f, 1);
					prefabChar.transform.localPosition = new Vector3(-300 + 58 * i, 0f, -1f);
					break;
				default:
					prefabChar.transform.localScale = Vector3.one;
					prefabChar.transform.localPosition = new Vector3(-300 + 120 * i, 0f, -1f);
					break;
			}
			
			
			
			SevenDayItem tmpSDI = prefabChar.GetComponent<SevenDayItem>();
			tmpSDI.init(this.gameObject);
			prefabChar.name = tmpArray[i].Split('*')[0];
			tmpSDI.Num.text = tmpArray[i].Split('*')[1];
			bool result = false;
			// The definition table is read and written under this lock, so lookups and inserts do
			// not overlap with other users of mItemDesp2.
			lock(Global.mInterClient.mItemDesp2)
			{
				int _pos = -1;
				// If the id is not numeric, TryParse leaves _pos at 0 and the lookup uses 0.
				int.TryParse(tmpArray[i].Split('*')[0], out _pos);
				
				if(Global.mInterClient.mItemDesp2.ContainsKey(_pos))
				{
					result = true;
					tmpSDI.Pos = _pos;
					this.Items.Add(tmpSDI);
					
					byte[] img=null;
					Texture2D tmpT=new Texture2D(4, 4, Global.TextureFormatMode,false);
					InterItemDef _BoardItemDef =(Global.mInterClient.mItemDesp2[_pos]);
		
					string name = ToolsID2String.tran(_BoardItemDef.mIconID);
					
					tmpSDI.ItemEffect.atlas = this._UIMsgReceive.Res_ItemEffect;
					tmpSDI.OpenEffect = true;
					tmpSDI.StartLoading = true;
					// The integer Random.Range excludes its maximum, so this picks 0 to 3.
					tmpSDI.mEffectID = UnityEngine.Random.Range(0, 4);
					// Qualities 1 to 5 get a colour tag only while the matching DisplayMap flag is
					// set. Otherwise the tag is empty but OpenEffect stays true. Any other quality
					// turns the effect off.
					switch(Global.mInterClient.mItemDesp2[_pos].mQuality)
					{
							//蓝
						case 1:
							if(DisplayMap.mBlueEffectFlag)
							{
								tmpSDI.EffectColor="蓝";
							}
							else
							{
								tmpSDI.EffectColor=string.Empty;
							}
							break;
							//紫
						case 2:
							if(DisplayMap.mPurpleEffectFlag)
							{
								tmpSDI.EffectColor="紫";
							}
							else
							{
								tmpSDI.EffectColor=string.Empty;
							}
							break;
							//金
						case 3:
							if(DisplayMap.mGoldenEffectFlag)
							{
								tmpSDI.EffectColor="金";
							}
							else
							{
								tmpSDI.EffectColor=string.Empty;
							}
							break;
							//橙
						case 4:
							if(DisplayMap.mOrangeEffectFlag)
							{
								tmpSDI.EffectColor="橙";
							}
							else
							{
								tmpSDI.EffectColor=string.Empty;
							}
							break;
						case 5:
							if(DisplayMap.mRedEffectFlag)
							{
								tmpSDI.EffectColor="红";
							}
							else
							{
								tmpSDI.EffectColor=string.Empty;
							}
							break;
						default:
							tmpSDI.OpenEffect = false;
							break;
					}
					
					string tmpUrl = "data/i/"+name+".jpg";
					// When no bytes are returned, the item keeps its prefab texture until
					// Update_Icon is called with this same URL.
					img=Global.netload.LoadData(tmpUrl,1047);
					if(img!=null)
					{
						tmpT=Global.byte2texture(img);
						
						if(tmpT!=null)
						{
							// On a cache hit, the texture just decoded is not used and the shared
							// material is applied instead.
							if(ItemMat.ContainsKey(name))
							{
								tmpSDI.ItemTex.material=ItemMat[name];
							}
							else
							{
								Material mat = new Material(Item_Shader);
								mat.mainTexture=tmpT;
								tmpSDI.ItemTex.material=mat;
								ItemMat[name]=mat;
								
							}
							tmpT=null;
						}
						img=null;
					}
				}
				// The item already shows its name and count, but it joins Items only once
				// RefreshItemDef finds the definition.
				if(!result)
				{
					//向网络请求缺少的数据
					Global.mInterClient.GetItemDesp(_pos,string.Empty);
					Dictionary<string, object> param = new Dictionary<string, object>();
					param.Add("typeid", _pos);
					param.Add("mItem",tmpSDI);
					// The coroutine is started by its string name, so renaming UpdataInterDef
					// breaks this call and the one in RefreshItemDef.
					StartCoroutine("UpdataInterDef",param);
				}
			}
		}
	}
	
	
	/// <summary>
	/// Every tracked item whose icon path equals url gets the material, so several items that share
	/// an icon all update from one call.
	/// </summary>
	public void Update_Icon(string url)
	{
		byte[] img=null;
		Texture2D tmpT=new Texture2D(4, 4, Global.TextureFormatMode,false);
		for(int i=0;i<Items.Count;i++)
		{
			lock(Global.mInterClient.mItemDesp2)
			{
				
				InterItemDef _BoardItemDef =(Global.mInterClient.mItemDesp2[Items[i].Pos]);
		
				string name = ToolsID2String.tran(_BoardItemDef.mIconID);
					
				string tmpUrl = "data/i/"+name+".jpg";
				
				if(url==tmpUrl)
				{
					img=Global.netload.LoadData(tmpUrl,1047);
					if(img!=null)
					{
						tmpT=Global.byte2texture(img);
						
						if(tmpT!=null)
						{
							if(ItemMat.ContainsKey(name))
							{
								Items[i].ItemTex.material=ItemMat[name];
							}
							else
							{
								Material mat = new Material(Item_Shader);
								mat.mainTexture=tmpT;
								Items[i].ItemTex.material=mat;
								ItemMat[name]=mat;
								
							}
							tmpT=null;
						}
						img=null;
					}
					
				}
				
				
			}
		}	
	}
	
	/// <summary>
	/// Waits half a second so the requested definition has time to arrive before the retry.
	/// </summary>
	private IEnumerator UpdataInterDef(object param)
	{
		yield return new WaitForSeconds(0.5f);
		this.RefreshItemDef(param);
	}
	
	/// <summary>
	/// Repeats SetData's fill step for one item. If the definition is still missing, it reschedules
	/// itself with no retry limit and does not call GetItemDesp again. Polling stops when the
	/// definition appears or the coroutine is halted, for example by destroying or deactivating the
	/// GameObject.
	/// </summary>
	private void RefreshItemDef(object tmp)
	{
		Dictionary<string, object> param = (Dictionary<string, object>)tmp;
		int typeid = (int)param["typeid"];
		SevenDayItem tmpSDI = (SevenDayItem)param["mItem"];
		
		bool result = false;
		lock(Global.mInterClient.mItemDesp2)
		{
			if(Global.mInterClient.mItemDesp2.ContainsKey(typeid))
			{
				result = true;
				tmpSDI.Pos = typeid;
				this.Items.Add(tmpSDI);
				
				byte[] img=null;
				Texture2D tmpT=new Texture2D(4, 4, Global.TextureFormatMode,false);
				InterItemDef _BoardItemDef =(Global.mInterClient.mItemDesp2[typeid]);
		
				string name = ToolsID2String.tran(_BoardItemDef.mIconID);
				
				tmpSDI.ItemEffect.atlas = this._UIMsgReceive.Res_ItemEffect;
				tmpSDI.OpenEffect = true;
				tmpSDI.StartLoading = true;
				tmpSDI.mEffectID = UnityEngine.Random.Range(0, 4);
				switch(Global.mInterClient.mItemDesp2[typeid].mQuality)
				{
						//蓝
					case 1:
						if(DisplayMap.mBlueEffectFlag)
						{
							tmpSDI.EffectColor="蓝";
						}
						else
						{
							tmpSDI.EffectColor=string.Empty;
						}
						break;
						//紫
					case 2:
						if(DisplayMap.mPurpleEffectFlag)
						{
							tmpSDI.EffectColor="紫";
						}
						else
						{
							tmpSDI.EffectColor=string.Empty;
						}
						break;
						//金
					case 3:
						if(DisplayMap.mGoldenEffectFlag)
						{
							tmpSDI.EffectColor="金";
						}
						else
						{
							tmpSDI.EffectColor=string.Empty;
						}
						break;
						//橙
					case 4:
						if(DisplayMap.mOrangeEffectFlag)
						{
							tmpSDI.EffectColor="橙";
						}
						else
						{
							tmpSDI.EffectColor=string.Empty;
						}
						break;
					case 5:
						if(DisplayMap.mRedEffectFlag)
						{
							tmpSDI.EffectColor="红";
						}
						else
						{
							tmpSDI.EffectColor=string.Empty;
						}
						break;
					default:
						tmpSDI.OpenEffect = false;
						break;
				}
				
				string tmpUrl = "data/i/"+name+".jpg";
				img=Global.netload.LoadData(tmpUrl,1047);
				if(img!=null)
				{
					tmpT=Global.byte2texture(img);
						
					if(tmpT!=null)
					{
						if(ItemMat.ContainsKey(name))
						{
							tmpSDI.ItemTex.material=ItemMat[name];
						}
						else
						{
							Material mat = new Material(Item_Shader);
							mat.mainTexture=tmpT;
							tmpSDI.ItemTex.material=mat;
							ItemMat[name]=mat;
							
						}
						tmpT=null;
					}
					img=null;
				}
			}
			if(!result)
			{
				//...更新数据后再次请求刷新
				param = new Dictionary<string, object>();
				param.Add("typeid", typeid);
				param.Add("mItem", tmpSDI);
				StartCoroutine("UpdataInterDef", param);
			}
		}
	}
	
	
	/// <summary>
	/// Opens the shared item tip panel for the given definition id.
	/// </summary>
	private void Item_Click(int pos)
	{
		this._UIMsgReceive.itemTipPanel.Init(null,pos,string.Empty,0,-1);
	}
	
	private void LingQu()
	{
		Global.OpenCloseSound();
		// Plays the click sound, then sends the claim request "djlb" with BTMSG.
		Global.mInterClient.IconTalk("djlb",string.Empty,this.BTMSG);
	}
}
