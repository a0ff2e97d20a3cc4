/*
 * Puts item icons on the ItemTex slots matching ItemID: Start passes each item's icon URL to
 * SetItemTexture, which loads it into every slot whose item has that URL.
 */
using UnityEngine;

/// <summary>
/// 转生使者界面: 显示转生所需物品的图标(图标异步下载完后刷新)
/// </summary>
public class Zhuanshengshizhe : MonoBehaviour
{
    public UITexture[] ItemTex = new UITexture[0];
    public int[] ItemID = new int[0];                //与 ItemTex 一一对应的物品 typeID
    public Shader Item_Shader;

    void Start()
    {
        for (int i = 0; i < ItemID.Length; i++)
        {
            SetItemTexture(IconLoader.ItemUrl(ItemID[i]));
        }
    }

    /// <summary>
    /// 图标下载完成: 给用这个图标的格子贴图
    /// </summary>
    public void SetItemTexture(string url)
    {
        if (url == string.Empty)
        {
            return;
        }
        // Bounded by both arrays, so IDs without a matching texture slot are skipped.
        for (int i = 0; i < ItemID.Length && i < ItemTex.Length; i++)
        {
            if (IconLoader.ItemUrl(ItemID[i]) == url)
            {
                IconLoader.Load(ItemTex[i], url, UIMsgType.ZHUANSHENG_ICONLOAD, Item_Shader);
            }
        }
    }
}
