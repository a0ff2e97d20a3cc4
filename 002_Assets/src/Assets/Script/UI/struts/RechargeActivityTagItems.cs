using UnityEngine;

/// <summary>
/// 充值活动的一档奖励: 标题和一排物品
/// </summary>
public class RechargeActivityTagItems : MonoBehaviour
{
    public UILabel mTitle;
    public UIGrid mItemsTransform;      //物品的排列
}
