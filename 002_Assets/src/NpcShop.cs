/*
 * Buy and repair window view. Start points every listed button's message target at
 * NpcShopController, and Update recomputes the buy price every frame from the typed quantity.
 */
using UnityEngine;

public class NpcShop : MonoBehaviour
{
	public NpcShopController _NpcShopController;

	public GameObject ItemPanel;

	public GameObject ItemPanelBg;

	public UIButtonMessage BuyButton;

	public UIButtonMessage UnEnterButton;

	public UIButtonMessage CloseButton;

	public UIButtonMessage RepairButton;

	public UIButtonMessage onBuyButton;

	public EquipShowPanel ShowPanel;

	public GameObject BuyPanel;

	public UILabel BuyInputLabel;

	public UILabel BuyPriceLabel;

	public UILabel BuyNameLabel;

	public GameObject RepairPanel;

	public UIButtonMessage EnterRepair;

	public UIButtonMessage CloseRepair;

	public ButtonMsg CubeBg;

	public UILabel RepairLabel;

	/// <summary>
	/// Holds the parsed quantity, then, within the same Update, the total price.
	/// </summary>
	public int neetCoin;

	private Transform MyTransform;

	private void Start()
	{
		MyTransform = base.transform;
		BuyButton.target = _NpcShopController.gameObject;
		UnEnterButton.target = _NpcShopController.gameObject;
		CloseButton.target = _NpcShopController.gameObject;
		RepairButton.target = _NpcShopController.gameObject;
		onBuyButton.target = _NpcShopController.gameObject;
		EnterRepair.target = _NpcShopController.gameObject;
		CloseRepair.target = _NpcShopController.gameObject;
		CubeBg.target = _NpcShopController.gameObject;
	}

	/// <summary>
	/// While the buy panel is open and the input is not just "|", the quantity is parsed (0 if
	/// unparsable), capped at 99 and multiplied by the target item's price. For example, 5 at price
	/// 20 shows 100. Shop type 0 picks its currency label from price_type, and any other shop type
	/// is labelled as contribution. Otherwise the input resets to 1 and the price to 0, so a
	/// reopened panel starts from 1.
	/// </summary>
	private void Update()
	{
		if (BuyPanel.activeSelf && BuyInputLabel.text != null && BuyInputLabel.text != "|")
		{
			int.TryParse(BuyInputLabel.text, out neetCoin);
			if (neetCoin > 99)
			{
				BuyInputLabel.text = "99";
				neetCoin = 99;
			}
			neetCoin *= _NpcShopController.ItemTarget.Ig.price;
			switch (_NpcShopController.NpcShopType)
			{
			case 0:
				switch (_NpcShopController.ItemTarget.Ig.price_type)
				{
				case 0:
					BuyPriceLabel.text = neetCoin + "金币";
					break;
				case 3:
					BuyPriceLabel.text = neetCoin + "绑金";
					break;
				case 1:
					BuyPriceLabel.text = neetCoin + "元宝";
					break;
				case 2:
					BuyPriceLabel.text = neetCoin + "绑定元宝";
					break;
				}
				break;
			default:
				BuyPriceLabel.text = neetCoin + "贡献度";
				break;
			}
		}
		else
		{
			BuyInputLabel.text = "1";
			BuyPriceLabel.text = "0";
		}
	}

	private void ShowPanelHander()
	{
		_NpcShopController.ShowPanelHander();
	}

	private void OtherClick()
	{
		_NpcShopController.OtherClick();
	}

	private void ClickSound()
	{
		Global.OpenCloseSound();
	}
}
