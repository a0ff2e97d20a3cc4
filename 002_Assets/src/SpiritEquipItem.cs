/*
 * Holds inspector references to one item's picture, name and attribute button.
 */
using UnityEngine;

public class SpiritEquipItem : MonoBehaviour {

	public UITexture ItemTexture;			//物品图片
	public UILabel Label_Name;				//物品名字
	public AttributeButton ButtonMsg;		//物品属性

	public SpiritEquipItem()
	{

	}

}
