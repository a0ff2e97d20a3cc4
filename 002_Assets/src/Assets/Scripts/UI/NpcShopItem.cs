/*
 * A clickable shop entry holding display labels, a goods record and text fields; a click hands the
 * whole entry to its shop controller.
 */
using UnityEngine;
using InterMsg;
public class NpcShopItem : MonoBehaviour
{
    public NpcShopController ShopController;
    public UILabel Label_Name;
    public UILabel Label_Price;
    public UILabel Label_Need;
    public UITexture TextureBG;
    public InterGoods Ig;
    public string exp = string.Empty;
    public string conse = string.Empty;
    public bool IsBuy = true;
    void Start()
    { }

    /// <summary>
    /// ShopController must be assigned before any click, or this call throws a
    /// NullReferenceException.
    /// </summary>
    void OnClick()
    {
        ShopController.ShowExpPanel(this);
    }
}
