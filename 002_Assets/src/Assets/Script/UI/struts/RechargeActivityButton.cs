/*
 * Clicking plays the shared open/close sound, then tells RechargeActivity which tab was chosen
 * through ButtonID.
 */
using UnityEngine;

/// <summary>
/// 充值活动左侧的页签按钮
/// </summary>
public class RechargeActivityButton : MonoBehaviour
{
    public RechargeActivity _RechargeActivity;
    public UISprite ButtonBg;
    public UILabel ButtonName;
    public int ButtonID;

    void OnClick()
    {
        Global.OpenCloseSound();
        _RechargeActivity.Click_TagButton(ButtonID);
    }
}
