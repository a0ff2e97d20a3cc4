/*
 * On click, sends the row's name text, then its price text, then item_click to target, in that
 * order.
 */
using UnityEngine;
using InterMsg;
using GarteRel;

public class Item : MonoBehaviour {

	public GameObject target;
	public UILabel NAME;
	public UILabel PRICE;

	private void OnClick ()
	{
		target.SendMessage ("itemname_click", NAME.text);
		target.SendMessage ("itemgold_click", PRICE.text);
		target.SendMessage ("item_click");
	}
}
