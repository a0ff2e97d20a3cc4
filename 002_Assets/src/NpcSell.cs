/*
 * Runs the sell-to-NPC window: a fixed grid of 48 background cells, with one entry per chosen
 * inventory item laid over it in rows of five, 150 units apart. ConfirmSellItem opens the quantity
 * prompt, and EnterSellNum clamps the count and passes it to CreateItem. CreateItem either adds to
 * an existing entry for the same inventory slot or makes a new one whose icon is loaded through
 * Global.netload. onEnterSell shows the totals in two coin kinds, and EnterSell sends one NPCSell
 * per unit before clearing the lists and closing through ShopController.
 */
using System;
using System.Collections.Generic;
using InterMsg;
using UnityEngine;

public class NpcSell : MonoBehaviour
{
	public GameObject Res_SellItem;

	public GameObject Res_SellItemBg;

	public NpcShopController ShopController;

	/// <summary>
	/// Parallel lists: SellItemItArr[i] is the SellItem component of SellItemArr[i]. CreateItem
	/// appends to both together, and ItemPos lays entries out by index.
	/// </summary>
	public List<SellItem> SellItemItArr = new List<SellItem>();

	public List<GameObject> SellItemArr = new List<GameObject>();

	private Vector2 StartPos = new Vector2(-300f, 157f);

	private int Distance = 150;

	private int gridNum = 48;

	private int column = 5;

	public Shader Item_Shader;

	public GameObject ItemPanel;

	public GameObject ItemBgPanel;

	public GameObject SellPanelBg;

	public UILabel SellPriceLabel;

	public GameObject PricePanel;

	public SellNumPanel sellNumPanel;

	private UIDraggablePanel ItemPanelDrag;

	public uint NpcID;

	private Transform MyTransform;

	/// <summary>
	/// Item waiting for a quantity. ConfirmSellItem sets it, and EnterSellNum and CloseeSellNum
	/// read it, so they must come after it.
	/// </summary>
	private InterItem TargetItem;

	public UIMsgReceive uiMsg;

	private void Start()
	{
		MyTransform = base.transform;
		ItemPanelDrag = ItemPanel.GetComponent<UIDraggablePanel>();
		SellItemArr.Clear();
		SellItemItArr.Clear();
		InitBg();
		uiMsg = Global.mUIReceive.GetComponent<UIMsgReceive>();
	}

	private void Update()
	{
	}

	/// <summary>
	/// Cell i lands in row i / 5, column i % 5, because the num counter restarts whenever the row
	/// changes. For example, i = 7 is row 1, column 2 at (-300 + 300, 157 - 150) = (0, 7). Each
	/// cell is tied to the item panel's drag, so dragging the background scrolls the items.
	/// </summary>
	private void InitBg()
	{
		int num = -1;
		int num2 = 0;
		int num3 = 0;
		for (int i = 0; i < gridNum; i++)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Res_SellItemBg);
			gameObject.transform.parent = ItemBgPanel.transform;
			gameObject.transform.localScale = new Vector3(102f, 102f, 1f);
			num2 = i / column;
			if (num2 == num3)
			{
				num++;
			}
			else
			{
				num = 0;
				num3 = num2;
			}
			gameObject.transform.localPosition = new Vector3((float)((double)StartPos.x + (double)((float)Distance * (float)num)), (float)((double)StartPos.y - (double)((float)Distance * (float)num2)), 0f);
			gameObject.GetComponent<UIDragPanelContents>().draggablePanel = ItemPanelDrag;
		}
	}

	public void ConfirmSellItem(InterItem it)
	{
		// mItemDesp2 is locked around every read in this class.
		lock (Global.mInterClient.mItemDesp2)
		{
			TargetItem = it;
			if (Global.mInterClient.mItemDesp2.ContainsKey(TargetItem.mTypeID))
			{
				sellNumPanel.Label_Name.text = Global.mInterClient.mItemDesp2[TargetItem.mTypeID].mName;
			}
			else
			{
				sellNumPanel.Label_Name.text = string.Empty;
			}
			sellNumPanel.Label_Num.text = "1";
			sellNumPanel.gameObject.SetActive(true);
		}
	}

	private void EnterSellNum()
	{
		int result = 1;
		int.TryParse(sellNumPanel.Label_Num.text, out result);
		// Clamps the count to 1..mZipNum; TryParse leaves 0 on bad text, which then becomes 1. For
		// example, "abc" gives 1, and "50" on a stack of 20 gives 20.
		result = ((result <= TargetItem.mZipNum) ? result : TargetItem.mZipNum);
		result = ((result >= 1) ? result : 1);
		CreateItem(TargetItem, result);
		sellNumPanel.gameObject.SetActive(false);
		sellNumPanel.Label_Name.text = string.Empty;
		sellNumPanel.Label_Num.text = string.Empty;
	}

	private void CloseeSellNum()
	{
		sellNumPanel.gameObject.SetActive(false);
		sellNumPanel.Label_Name.text = string.Empty;
		sellNumPanel.Label_Num.text = string.Empty;
		if (uiMsg.EquipPanelObj != null)
		{
			uiMsg.EquipPanelObj.SellRepItem(TargetItem.mPosition);
		}
	}

	/// <summary>
	/// Entries are keyed by inventory slot (mPosition). A repeat add for the same slot sums with
	/// the count shown in the entry's label, caps at the stack size and calls SendNum instead of
	/// making an entry. For example, 3 shown plus 4 added on a stack of 5 gives 5.
	/// </summary>
	public void CreateItem(InterItem it, int ZipNum)
	{
		for (int i = 0; i < SellItemItArr.Count; i++)
		{
			if (SellItemItArr[i].It.mPosition == it.mPosition)
			{
				int result = 0;
				int.TryParse(SellItemItArr[i].ZipNum.text, out result);
				result += ZipNum;
				if (result > SellItemItArr[i].It.mZipNum)
				{
					result = SellItemItArr[i].It.mZipNum;
				}
				SellItemItArr[i].ZipNum.text = result.ToString();
				SellItemItArr[i].Num = result;
				SellItemItArr[i].SendNum();
				return;
			}
		}
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Res_SellItem);
		gameObject.transform.parent = ItemPanel.transform;
		gameObject.transform.localScale = Vector3.one;
		SellItem component = gameObject.GetComponent<SellItem>();
		component.Num = ZipNum;
		component.ZipNum.text = ZipNum.ToString();
		component.It = it;
		component._NpcShopController = ShopController;
		Texture2D texture2D = new Texture2D(4, 4, Global.TextureFormatMode, mipmap: false);
		lock (Global.mInterClient.mItemDesp2)
		{
			// The icon path is data/i/<converted icon id>.jpg. If loading or decoding yields null,
			// the entry keeps its default sprite material.
			string text = ToolsID2String.tran(Global.mInterClient.mItemDesp2[it.mTypeID].mIconID);
			string url = "data/i/" + text + ".jpg";
			byte[] array = Global.netload.LoadData(url, 1026);
			if (array != null)
			{
				texture2D = Global.byte2texture(array);
				if (texture2D != null)
				{
					Material material = new Material(Item_Shader);
					material.mainTexture = texture2D;
					component.Sprite.material = material;
					texture2D = null;
				}
			}
		}
		SellItemArr.Add(gameObject);
		SellItemItArr.Add(component);
		// Every add lays out all entries again, so list order decides grid position.
		ItemPos();
	}

	private void ItemPos()
	{
		int num = -1;
		int num2 = 0;
		int num3 = 0;
		for (int i = 0; i < SellItemArr.Count; i++)
		{
			num2 = i / column;
			if (num2 == num3)
			{
				num++;
			}
			else
			{
				num = 0;
				num3 = num2;
			}
			SellItemArr[i].transform.localPosition = new Vector3((float)((double)StartPos.x + (double)((float)Distance * (float)num)), (float)((double)StartPos.y - (double)((float)Distance * (float)num2)), -2f);
		}
	}

	/// <summary>
	/// Finds the inventory item at slot Pos and assigns it to every entry whose item has type id
	/// -1, reporting each to the equipment panel with that entry's count. Entries with a real type
	/// id are left as they are.
	/// </summary>
	public void ItemChange(int Pos)
	{
		lock (Global.mInterClient.mMainCharacter.mItems)
		{
			foreach (object value in Global.mInterClient.mMainCharacter.mItems.Values)
			{
				InterItem interItem = (InterItem)value;
				if (interItem.mPosition != Pos)
				{
					continue;
				}
				for (int i = 0; i < SellItemItArr.Count; i++)
				{
					InterItem it = SellItemItArr[i].It;
					if (it.mTypeID == -1)
					{
						SellItemItArr[i].It = interItem;
						if (uiMsg.EquipPanelObj != null)
						{
							uiMsg.EquipPanelObj.SellSetObj(interItem.mPosition, SellItemItArr[i].Num);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The unit price is a third of the definition price using integer division. For equipment it
	/// is also scaled by duration over max duration, and it is floored at 1. For example, price 100
	/// with duration 30 of 60 gives 100/3 = 33, then 33*30/60 = 16. Entries with item flag bit 1
	/// add to num3 and the rest to num2, and only positive totals are shown.
	/// </summary>
	private void onEnterSell()
	{
		if (SellItemItArr.Count < 1)
		{
			Global.Alert("没有物品可以出售。");
		}
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		string empty = string.Empty;
		string empty2 = string.Empty;
		int num4 = 0;
		lock (Global.mInterClient.mItemDesp2)
		{
			InterItemDef interItemDef = default(InterItemDef);
			for (int i = 0; i < SellItemItArr.Count; i++)
			{
				interItemDef = Global.mInterClient.mItemDesp2[SellItemItArr[i].It.mTypeID];
				num4 = interItemDef.mPrice / 3;
				if (InterItemDef.IsEquipment(SellItemItArr[i].It.mTypeID))
				{
					num4 = interItemDef.mPrice / 3 * SellItemItArr[i].It.mDuration / SellItemItArr[i].It.mDuraMax;
				}
				if (num4 <= 0)
				{
					num4 = 1;
				}
				if ((SellItemItArr[i].It.mItemFlags & 1) != 0)
				{
					num3 += num4 * SellItemItArr[i].Num;
				}
				else
				{
					num2 += num4 * SellItemItArr[i].Num;
				}
			}
			SellPriceLabel.text = string.Empty;
			if (num2 > 0)
			{
				SellPriceLabel.text = SellPriceLabel.text + num2 + " 金币";
			}
			if (num3 > 0)
			{
				// The four-space gap separates the totals only when both are shown.
				if (SellPriceLabel.text != string.Empty)
				{
					SellPriceLabel.text = SellPriceLabel.text + "    " + num3 + " 绑定金币";
				}
				else
				{
					SellPriceLabel.text = SellPriceLabel.text + num3 + " 绑定金币";
				}
			}
		}
		PricePanel.SetActive(value: true);
	}

	private void CloseEnterSell()
	{
		SellPriceLabel.text = 0 + " 金币";
		PricePanel.SetActive(value: false);
	}

	/// <summary>
	/// Sends one NPCSell per unit, capped at the stack size, so an entry of 3 sends three requests
	/// for the same slot and type id.
	/// </summary>
	private void EnterSell()
	{
		int num = 1;
		for (int i = 0; i < SellItemItArr.Count; i++)
		{
			num = ((SellItemItArr[i].Num <= SellItemItArr[i].It.mZipNum) ? SellItemItArr[i].Num : SellItemItArr[i].It.mZipNum);
			for (int j = 0; j < num; j++)
			{
				Global.mInterClient.NPCSell(NpcID, SellItemItArr[i].It.mPosition, SellItemItArr[i].It.mTypeID);
			}
		}
		SellItemItArr.Clear();
		if (SellItemArr.Count > 1)
		{
			for (int num2 = SellItemArr.Count - 1; num2 >= 0; num2--)
			{
				UnityEngine.Object.Destroy(SellItemArr[num2]);
			}
		}
		CloseEnterSell();
		CloseSell();
	}

	private void CloseSell()
	{
		SellItemItArr.Clear();
		if (SellItemArr.Count > 1)
		{
			for (int num = SellItemArr.Count - 1; num >= 0; num--)
			{
				UnityEngine.Object.Destroy(SellItemArr[num]);
			}
		}
		ShopController.CloseSellPanel();
	}

	private void OtherClick()
	{
		ShopController.OtherClick();
	}

	private void ClickSound()
	{
		Global.OpenCloseSound();
	}
}
