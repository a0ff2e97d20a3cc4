using UnityEngine;

// 宝石合成列表里的一颗宝石 (GemCompound 按 typeId 生成并载入图标)
public class Gem : MonoBehaviour
{
	public UITexture genTex;			// 宝石图标
	public new UILabel name;			// 宝石名称
	public UIDragPanelContents dpc;
	public int typeId;				// 宝石物品编号
	public int IconId;				// 图标编号
	public int position;				// 在列表中的序号
}
