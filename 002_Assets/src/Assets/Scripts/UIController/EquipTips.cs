/*
 * Tip for one equipment type. ShowEquipTips stores the type id, fills the name and tip text, and
 * schedules Close after 8 s; each new call restarts that timer. While the item's description is
 * not cached, Refresh requests it and checks again every 0.5 s until it is there. Both ways of
 * closing, the button and the timeout, end in CloseShowEquipTips, which cancels any pending retry
 * and sends CLOSEEQUIPTIPS to the UI receiver.
 */
using UnityEngine;
using GarteRel;
using InterMsg;

/// <summary>
/// 装备提示: 显示一件装备的名字和说明, 可一键穿上, 几秒后自动关闭
/// </summary>
public class EquipTips : MonoBehaviour
{
    public UILabel Label_Name;
    public UILabel Label_Tip;
    /// <summary>
    /// Holds -1 until ShowEquipTips stores a type id.
    /// </summary>
    private int mTypeID = -1;

    /// <summary>
    /// param: 装备的 typeID (int)
    /// </summary>
    public void ShowEquipTips(object param)
    {
        mTypeID = (int)param;
        Refresh();
        CancelInvoke("Close");
        Invoke("Close", 8f);
    }

    void Refresh()
    {
        // Holds the description table's lock while checking and reading it. The retry is only
        // scheduled under the lock and runs later, outside it.
        lock (Global.mInterClient.mItemDesp2)
        {
            if (!Global.mInterClient.mItemDesp2.ContainsKey(mTypeID))
            {
                Global.mInterClient.GetItemDesp(mTypeID, string.Empty);
                Invoke("Refresh", 0.5f);
                return;
            }
            InterItemDef def = Global.mInterClient.mItemDesp2[mTypeID];
            Label_Name.text = def.mName;
            // The tip text is built from the item definition alone, with no item instance, and
            // then formatted by ItemTipPanel.
            Label_Tip.text = ItemTipPanel.TipStringHander(Global.mInterClient.ItemTip(null, def, null, null, false, false, false, 0, -1, -1));
        }
    }

    /// <summary>
    /// 穿上背包里的这件装备
    /// </summary>
    void Equip_Click()
    {
        Global.OpenCloseSound();
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                // Only the first bag item of this type is used. If none is in the bag, nothing is
                // sent, but the tip still closes.
                if (InterItemDef.IsPosInBag(item.mPosition) && item.mTypeID == mTypeID)
                {
                    Global.mInterClient.BagUseItem(item.mPosition, mTypeID, 1);
                    break;
                }
            }
        }
        CloseShowEquipTips(true);
    }

    void Close()
    {
        CloseShowEquipTips(true);
    }

    public void CloseShowEquipTips(bool gc_clean = true)
    {
        CancelInvoke("Refresh");
        Msgparam msg = new Msgparam();
        // gc_clean is carried as the close message's param.
        msg.param = gc_clean;
        msg.msgType = UIMsgType.CLOSEEQUIPTIPS;
        Global.mUIReceive.SendMessage("uiToui", msg);
    }
}
