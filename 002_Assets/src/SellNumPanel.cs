using UnityEngine;

/// <summary>
/// 出售数量输入框: 物品名和数量(NpcSell 填入、读取并确认/取消)
/// </summary>
public class SellNumPanel : MonoBehaviour
{
    public UILabel Label_Name;
    /// <summary>
    /// Holds the typed count. NpcSell parses it and clamps it to 1 through the stack size.
    /// </summary>
    public UILabel Label_Num;
}
