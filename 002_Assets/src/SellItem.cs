using UnityEngine;
using InterMsg;

/// <summary>
/// 出售栏里的一件待售物品
/// </summary>
public class SellItem : MonoBehaviour
{
    public NpcShopController _NpcShopController;
    public UITexture Sprite;            //物品图标
    public UILabel ZipNum;              //待售数量
    public InterItem It;
    /// <summary>
    /// Num is the queued count and ZipNum shows it. NpcSell always writes both together before
    /// calling SendNum.
    /// </summary>
    public int Num;

    /// <summary>
    /// 待售数量变了: 背包里同位置的物品显示剩余数量
    /// </summary>
    public void SendNum()
    {
        UIMsgReceive uiMsg = Global.mUIReceive.GetComponent<UIMsgReceive>();
        if (uiMsg.EquipPanelObj != null)
        {
            uiMsg.EquipPanelObj.SellSetObj(It.mPosition, Num);
        }
    }

    void OnClick()
    {
        _NpcShopController.OtherClick();
    }
}
