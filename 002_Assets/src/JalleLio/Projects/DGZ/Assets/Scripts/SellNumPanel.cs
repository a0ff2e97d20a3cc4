using UnityEngine;

/// <summary>
/// 出售数量输入框: 物品名和数量, 加减按钮改数量(确认/取消在 NpcSell)
/// </summary>
public class SellNumPanel : MonoBehaviour
{
    public UILabel Label_Name;
    public UILabel Label_Num;

    void Add_Click()
    {
        ChangeNum(1);
    }

    void Sub_Click()
    {
        ChangeNum(-1);
    }

    void ChangeNum(int add)
    {
        int num = 1;
        int.TryParse(Label_Num.text, out num);
        num += add;
        Label_Num.text = (num < 1 ? 1 : num).ToString();
    }
}
