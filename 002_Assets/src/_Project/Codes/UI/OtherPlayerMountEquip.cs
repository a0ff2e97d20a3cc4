using UnityEngine;

/// <summary>
/// 查看他人界面里的坐骑装备格: 与坐骑界面的装备格相同, 点击时显示该装备说明
/// </summary>
public class OtherPlayerMountEquip : MountEquipItem
{
    void OnClick()
    {
        SendMessageUpwards("MountEquipTips", mItemPosition);
    }
}
