using UnityEngine;

/// <summary>
/// 主界面布局: 摇杆放左边时技能盘在右下, 反之对调(设置界面和进入游戏时发 ChangJoystaic)
/// </summary>
public class GamePanelController : MonoBehaviour
{
    public UIAnchor JoystickAnchor;     //摇杆的锚点
    public UIAnchor RotaryAnchor;       //技能盘的锚点

    void ChangJoystaic(bool isLeft)
    {
        RotaryContrillers rotary = Global.mUIReceive.GetComponent<UIMsgReceive>().Rotary;
        //技能盘 JoyDir 为 Left 时按钮朝左展开, 即技能盘在右边、摇杆在左边
        if (rotary != null && (RotaryContrillers.JoyDir == RotaryContrillers.Dir.Left) != isLeft)
        {
            rotary.ChangeJoyDir();
        }
        JoystickAnchor.side = isLeft ? UIAnchor.Side.BottomLeft : UIAnchor.Side.BottomRight;
        RotaryAnchor.side = isLeft ? UIAnchor.Side.BottomRight : UIAnchor.Side.BottomLeft;
    }
}
