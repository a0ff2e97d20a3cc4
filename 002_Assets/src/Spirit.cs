using UnityEngine;
using System.Collections.Generic;
using InterMsg;

/// <summary>
/// 元神界面(ys, 窗口5): 元神等级和经验, 元神装备(位置 -48~-30), 升级和精炼丹快捷购买
/// </summary>
public class Spirit : MonoBehaviour
{
    public UILabel Label_Level;
    public UILabel Label_Exp;
    public UISlider ExpSlider;
    public UILabel Label_Stone;             //精炼丹数量
    public UILabel Label_EquipAttr;         //元神装备加成
    public GameObject Res_EquipItem;        //元神装备格(SpiritEquipItem)
    public UIGrid EquipGrid;
    public Shader Item_Shader;
    private Dictionary<int, SpiritEquipItem> mEquips = new Dictionary<int, SpiritEquipItem>();

    /// <summary>
    /// Positions are collected first, so the item lock is released before each equipment cell is
    /// built.
    /// </summary>
    void Start()
    {
        List<int> positions = new List<int>();
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                if (InterItemDef.IsPosInYuanShen(item.mPosition))
                {
                    positions.Add(item.mPosition);
                }
            }
        }
        for (int i = 0; i < positions.Count; i++)
        {
            UpdateEquipDate(positions[i]);
        }
    }

    /// <summary>
    /// 元神信息(talkid 1): 等级_经验_升级经验_精炼丹数量?
    /// </summary>
    public void setData(string msg)
    {
        // Text after the first '?' is dropped. "12_300_1000_5?" gives level 12, exp 300/1000,
        // slider 0.3 and 5 stones. Exp is read only when there are at least three fields;
        // otherwise exp and expMax stay 0.
        string[] data = msg.Split('?')[0].Split('_');
        int level = 0, exp = 0, expMax = 0;
        int.TryParse(data[0], out level);
        if (data.Length > 2)
        {
            int.TryParse(data[1], out exp);
            int.TryParse(data[2], out expMax);
        }
        Global.mInterClient.mMainCharacter.yuanshenlevel = level;
        Label_Level.text = level + "级";
        Label_Exp.text = exp + "/" + expMax;
        // An expMax of 0 leaves the slider empty instead of dividing by zero.
        ExpSlider.sliderValue = expMax > 0 ? (float)exp / expMax : 0;
        if (data.Length > 3)
        {
            Label_Stone.text = data[3];
        }
    }

    /// <summary>
    /// 元神装备加成(talkid 3): 属性#属性...?
    /// </summary>
    public void zbSetData(string msg)
    {
        // Each '#' starts a new line in the bonus label.
        Label_EquipAttr.text = msg.Split('?')[0].Replace("#", "\n");
    }

    /// <summary>
    /// 精炼丹快捷购买完成(talkid 4): 精炼丹数量?
    /// </summary>
    public void QuickBuy(string msg)
    {
        Label_Stone.text = msg.Split('?')[0];
    }

    void LevelUp_Click()
    {
        Global.OpenCloseSound();
        Global.mInterClient.IconTalk("ys", string.Empty, "101");
    }

    void QuickBuy_Click()
    {
        Global.OpenCloseSound();
        Global.mInterClient.IconTalk("ys", string.Empty, "102");
    }

    /// <summary>
    /// 物品变化: 元神装备位置的刷新装备格
    /// </summary>
    public void UpdateEquipDate(int position)
    {
        if (!InterItemDef.IsPosInYuanShen(position))
        {
            return;
        }
        InterItem item = null;
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterItem it in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                if (it.mPosition == position)
                {
                    item = it;
                    break;
                }
            }
        }
        if (item == null)
        {
            if (mEquips.ContainsKey(position))
            {
                Destroy(mEquips[position].gameObject);
                mEquips.Remove(position);
                EquipGrid.Reposition();
            }
            return;
        }
        if (!mEquips.ContainsKey(position))
        {
            GameObject go = (GameObject)Instantiate(Res_EquipItem);
            go.transform.parent = EquipGrid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            SpiritEquipItem equip = go.GetComponent<SpiritEquipItem>();
            equip.ButtonMsg.Target = gameObject;
            equip.ButtonMsg.ClickMessage = "Equip_Click";
            equip.ButtonMsg.buttonPos = position;
            mEquips[position] = equip;
            EquipGrid.Reposition();
        }
        SpiritEquipItem spiritEquip = mEquips[position];
        // Cleared first so the previous icon is not shown while the new one loads.
        spiritEquip.ItemTexture.material = null;
        lock (Global.mInterClient.mItemDesp2)
        {
            if (!Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID))
            {
                // The definition is requested and the name left blank. The icon is loaded only
                // when this method runs again after the definition arrives.
                Global.mInterClient.GetItemDesp(item.mTypeID, string.Empty);
                spiritEquip.Label_Name.text = string.Empty;
                return;
            }
            spiritEquip.Label_Name.text = Global.mInterClient.mItemDesp2[item.mTypeID].mName;
            IconLoader.Load(spiritEquip.ItemTexture, IconLoader.ItemUrl(item.mTypeID), UIMsgType.SPIRITPANEL_ICONLOAD, Item_Shader);
        }
    }

    /// <summary>
    /// Called when an icon URL finishes loading. Every cell whose item uses that URL gets the icon
    /// applied.
    /// </summary>
    public void Update_SpiritIcon(string url)
    {
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                if (mEquips.ContainsKey(item.mPosition) && IconLoader.ItemUrl(item.mTypeID) == url)
                {
                    IconLoader.Load(mEquips[item.mPosition].ItemTexture, url, UIMsgType.SPIRITPANEL_ICONLOAD, Item_Shader);
                }
            }
        }
    }

    void Equip_Click(int pos)
    {
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                if (item.mPosition == pos)
                {
                    Global.mUIReceive.GetComponent<UIMsgReceive>().itemTipPanel.Init(item, 0, string.Empty, 0, -1);
                    break;
                }
            }
        }
    }
}
