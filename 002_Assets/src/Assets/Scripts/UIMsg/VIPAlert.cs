/*
 * Handles the VIP renewal prompt: renewing sends a buy request when the player has at least 1200
 * coins, otherwise it alerts, and both buttons close the panel through a UI message.
 */
using UnityEngine;
using GarteRel;

/// <summary>
/// VIP,提示充值界面
/// </summary>
public class VIPAlert : MonoBehaviour
{
    //续费
    private void xufei()
    {
        ButtonSound();
        if (Global.mInterClient.mMainCharacter.mVCoin >= 1200)
        {
            // The panel closes only after a request is sent; with too few coins it stays open
            // behind the alert.
            Global.mInterClient.ReqToBuyVip(0);
            CloseThis();
        }
        else
        {
            Global.Alert("亲,元宝不足啦!赶紧去充值吧!");
        }
    }

    //取消
    private void quxiao()
    {
        ButtonSound();
        CloseThis();
    }

    private void CloseThis(bool gc_clean = true)
    {
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 4881;
        param.param = gc_clean;
        Global.mUIReceive.SendMessage("uiToui", param);
    }

    private void ButtonSound()
    {
        Global.OpenCloseSound();
    }
}
