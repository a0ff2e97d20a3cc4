using UnityEngine;
using System.Collections.Generic;
using InterMsg;

/// <summary>
/// 装备抛光/还原: 在身上的装备中选一件, 用背包里的强化石重随附加属性(EquipReRandAdd), 或还原(EquipClean)
/// </summary>
public class EquipPolished : MonoBehaviour
{
    public UITexture EquipIcon;
    public UILabel Label_Equip;         //装备说明
    public UILabel Label_Result;
    public Shader Item_Shader;

    private List<InterItem> mEquips = new List<InterItem>();
    private int mCurrent = 0;
    private string mIconUrl = string.Empty;

    void Start()
    {
        Label_Result.text = string.Empty;
        RefreshEquips();
    }

    /// <summary>
    /// 身上的装备(不含元神)
    /// </summary>
    void RefreshEquips()
    {
        mEquips.Clear();
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                // Only worn slots, excluding yuanshen slots.
                if (InterItemDef.IsPosOnLoad(item.mPosition) && !InterItemDef.IsPosInYuanShen(item.mPosition))
                {
                    mEquips.Add(item);
                }
            }
        }
        // Sorting by position, highest first, keeps mCurrent pointing into the same order after
        // each refresh; an index past the end falls back to 0.
        mEquips.Sort((a, b) => b.mPosition.CompareTo(a.mPosition));
        if (mCurrent >= mEquips.Count)
        {
            mCurrent = 0;
        }
        ShowEquip();
    }

    void ShowEquip()
    {
        EquipIcon.material = null;
        if (mEquips.Count == 0)
        {
            Label_Equip.text = "身上没有可抛光的装备";
            mIconUrl = string.Empty;
            return;
        }
        InterItem item = mEquips[mCurrent];
        lock (Global.mInterClient.mItemDesp2)
        {
            // No retry here; the text stays empty until ShowEquip runs again after a refresh or
            // Next/Prev.
            if (!Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID))
            {
                Global.mInterClient.GetItemDesp(item.mTypeID, string.Empty);
                Label_Equip.text = string.Empty;
                mIconUrl = string.Empty;
                return;
            }
            InterItemDef def = Global.mInterClient.mItemDesp2[item.mTypeID];
            Label_Equip.text = ItemTipPanel.TipStringHander(Global.mInterClient.ItemTip(item, def, null, null, false, false, false, 0, -1, -1));
            mIconUrl = "data/i/" + ToolsID2String.tran(def.mIconID) + ".jpg";
        }
        Update_RoleIcon(mIconUrl);
    }

    void Next_Click()
    {
        if (mEquips.Count > 0)
        {
            // Wraps around, e.g. with 3 equips, 2 goes to 0.
            mCurrent = (mCurrent + 1) % mEquips.Count;
            ShowEquip();
        }
    }

    void Prev_Click()
    {
        if (mEquips.Count > 0)
        {
            // Adding Count keeps the % operand non-negative, e.g. with 3 equips, 0 goes to
            // (0+3-1)%3 = 2.
            mCurrent = (mCurrent + mEquips.Count - 1) % mEquips.Count;
            ShowEquip();
        }
    }

    /// <summary>
    /// 抛光: 消耗背包里的一块强化石
    /// </summary>
    void Polished_Click()
    {
        Global.OpenCloseSound();
        if (mEquips.Count == 0)
        {
            return;
        }
        int stonePos = -1;
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            // Uses the first matching item the dictionary yields, so which stone is taken is not
            // fixed.
            foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                if (InterItemDef.IsPosInBag(item.mPosition) && InterItemDef.IsPosInUpgradeStone(item.mTypeID))
                {
                    stonePos = item.mPosition;
                    break;
                }
            }
        }
        if (stonePos < 0)
        {
            Global.Alert("背包里没有强化石");
            return;
        }
        // The outcome comes back through PolishedResult or WashResule, which refresh the list.
        Global.mInterClient.EquipReRandAdd(mEquips[mCurrent].mPosition, stonePos);
    }

    /// <summary>
    /// 还原附加属性
    /// </summary>
    void Wash_Click()
    {
        Global.OpenCloseSound();
        if (mEquips.Count > 0)
        {
            Global.mInterClient.EquipClean(mEquips[mCurrent].mPosition);
        }
    }

    /// <summary>
    /// 抛光/还原结果: res, 100 为成功
    /// </summary>
    public void PolishedResult(object msg)
    {
        // msg must be a boxed int; any other type throws.
        Label_Result.text = (int)msg == 100 ? "成功" : "失败";
        RefreshEquips();
    }

    /// <summary>
    /// 新的附加属性: attr(属性名), add(数值)
    /// </summary>
    public void WashResule(object msg)
    {
        Dictionary<object, object> data = (Dictionary<object, object>)msg;
        // Both keys must be present with these types, or the cast or lookup throws.
        Label_Result.text = (string)data["attr"] + " +" + (int)data["add"];
        RefreshEquips();
    }

    public void Update_RoleIcon(string url)
    {
        // Skips empty urls and loads finished for an equip no longer shown.
        if (url != mIconUrl || url == string.Empty)
        {
            return;
        }
        IconLoader.Load(EquipIcon, url, UIMsgType.INTENSIFY_ICONLOAD, Item_Shader);
    }
}
