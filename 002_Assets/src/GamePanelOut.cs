/*
 * A close button that sends a UIMsgType quit code to the UI receiver when it is clicked; each
 * instance chooses its code.
 */
using UnityEngine;

/// <summary>
/// 面板底框上的关闭按钮: 点击时按当前打开的面板发对应的退出消息
/// </summary>
public class GamePanelOut : MonoBehaviour
{
    /// <summary>
    /// Each member's value is the UIMsgType code itself, so the cast in OnClick gives the message
    /// to send. Unity stores the chosen member as its number, so changing a value changes every
    /// saved button that uses it.
    /// </summary>
    public enum PanelName
    {
        QUITOTHERPANEL = UIMsgType.QUITOTHERHDUI,
        QUITSHOUCHONGPANEL = UIMsgType.QUITSHOUCHONGPANEL,
        QUITZJJNPANEL = UIMsgType.QUITZJJNPANEL,
        QUITQWFWPANEL = UIMsgType.QUITQWFWPANEL,
        QUITZGBQPANEL = UIMsgType.QUITZGBQPANEL,
        QUITZZHYPANEL = UIMsgType.QUITZZHYPANEL,
        QUITTESEWANFAPANEL = UIMsgType.QUITTESEWANFAPANEL,
        CLOSEBONUS = UIMsgType.CLOSEBONUS,
        QUIT7DAYPANEL = UIMsgType.QUIT7DAYPANEL,
        QUITSEVENDAYCZ = UIMsgType.QUITSEVENDAYCZ,
        QUITEVERYDAYPANEL = UIMsgType.QUITEVERYDAYPANEL,
        QUITJIJINPANEL = UIMsgType.QUITJIJINPANEL,
        QUITFULIPANEL = UIMsgType.QUITFULIPANEL,
        QUITJYPANEL = UIMsgType.QUITJYPANEL,
        QUITSIHUO = UIMsgType.QUITSIHUOPANEL,
        QUITSHENQIPANEL = UIMsgType.QUITSHENQIPANEL,
        QUITKAIFU = UIMsgType.QUITKAIFU,
        QUITSVIP = UIMsgType.QUITSVIPPANEL,
        QUITCHAOZHIPANEL = UIMsgType.QUITCHAOZHIPANEL
    }

    public PanelName OutTarget = PanelName.QUITOTHERPANEL;

    void OnClick()
    {
        Global.OpenCloseSound();
        GarteRel.Msgparam msg = new GarteRel.Msgparam();
        msg.msgType = (int)OutTarget;
        // Unity's SendMessage calls the receiver's uiToui method with this Msgparam.
        Global.mUIReceive.SendMessage("uiToui", msg);
    }
}
