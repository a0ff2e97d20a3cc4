using UnityEngine;
using System.Collections.Generic;
using InterMsg;
using GarteRel;

/// <summary>
/// 角色属性界面: 主角的属性, 身上的装备, 强化, 元神, 勋章和法宝
/// </summary>
public class Attribute : MonoBehaviour
{
    public UIMsgReceive _UiMsgReceive;
    public NetLoaderAnimation mLoader;
    public Shader Item_Shader;
    public UILabel Label_Name;
    public UILabel Label_Level;
    public UILabel Label_Power;
    public UILabel Label_Guild;
    public UILabel Label_HP;
    public UILabel Label_MP;
    public UILabel Label_Exp;
    public UILabel Label_AC;
    public UILabel Label_MAC;
    public UILabel Label_DC;
    public UILabel Label_MC;
    public UILabel Label_SC;
    public UILabel Label_Accuracy;
    public UILabel Label_Dodge;
    public UILabel Label_Intensify;
    public UILabel Label_YuanShen;
    public UILabel Label_FaBao;
    public UILabel Label_FaBaoTips;
    public UILabel Label_FaBaoTime;
    public UILabel Label_Crit;
    public GameObject Res_EquipButton;      //装备格(AttributeButton)
    public UIGrid EquipGrid;
    public GameObject Res_Medal;            //勋章(MedalItem)
    public UIGrid MedalGrid;

    private Dictionary<int, AttributeButton> mEquipButtons = new Dictionary<int, AttributeButton>();
    private List<MedalItem> mMedals = new List<MedalItem>();

    void Start()
    {
        // The inspector value of mLoader is replaced by the map's loader on start.
        mLoader = DisplayMap.mAnimLoader;
        loadData();
        List<int> positions = new List<int>();
        // Positions are gathered first so the item lock is not held while buttons are built.
        // ChangeItem takes the same lock again.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                // This is the same test as ChangeItem's: a worn slot that is not a YuanShen one.
                if (InterItemDef.IsPosOnLoad(item.mPosition) && !InterItemDef.IsPosInYuanShen(item.mPosition))
                {
                    positions.Add(item.mPosition);
                }
            }
        }
        for (int i = 0; i < positions.Count; i++)
        {
            ChangeItem(positions[i]);
        }
        Intensify();
    }

    /// <summary>
    /// 属性刷新
    /// </summary>
    public void loadData()
    {
        InterCharacter c = Global.mInterClient.mMainCharacter;
        Label_Name.text = c.mName;
        // Level 45 at reborn 2 shows "45L[2转]"; reborn 0 adds nothing.
        Label_Level.text = c.mLevel + "L" + (c.mRebornLevel > 0 ? "[" + c.mRebornLevel + "转]" : string.Empty);
        Label_Power.text = c.mAllce.ToString();
        Label_Guild.text = c.mGuildName;
        Label_HP.text = c.mHp + "/" + c.mMaxHp;
        Label_MP.text = c.mMp + "/" + c.mMaxMp;
        Label_Exp.text = c.mExperience + "/" + c.mExperienceNext;
        Label_AC.text = c.mAC + " - " + c.mMaxAC;
        Label_MAC.text = c.mMAC + " - " + c.mMaxMAC;
        Label_DC.text = c.mDC + " - " + c.mMaxDC;
        Label_MC.text = c.mMC + " - " + c.mMaxMC;
        Label_SC.text = c.mSC + " - " + c.mMaxSC;
        Label_Accuracy.text = c.mAccuracy.ToString();
        Label_Dodge.text = c.mDodge.ToString();
        Label_YuanShen.text = c.yuanshenlevel > 0 ? c.yuanshenlevel + "级" : string.Empty;
        // A RebirthPanel must sit under this object, or this line throws.
        GetComponentInChildren<RebirthPanel>().SetDate();
    }

    /// <summary>
    /// 身上 pos 位置的装备变了
    /// </summary>
    public void ChangeItem(int pos)
    {
        // Bag items and YuanShen slots get no button, so any position may be passed in.
        if (!InterItemDef.IsPosOnLoad(pos) || InterItemDef.IsPosInYuanShen(pos))
        {
            return;
        }
        InterItem item = null;
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterItem it in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                if (it.mPosition == pos)
                {
                    item = it;
                    break;
                }
            }
        }
        // The slot was emptied, so its button goes and the grid closes the gap.
        if (item == null)
        {
            if (mEquipButtons.ContainsKey(pos))
            {
                Destroy(mEquipButtons[pos].gameObject);
                mEquipButtons.Remove(pos);
                EquipGrid.Reposition();
            }
            return;
        }
        if (!mEquipButtons.ContainsKey(pos))
        {
            GameObject go = (GameObject)Instantiate(Res_EquipButton);
            go.name = pos.ToString();
            go.transform.parent = EquipGrid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            AttributeButton button = go.GetComponent<AttributeButton>();
            button._UiMsgReceive = _UiMsgReceive;
            button.Target = gameObject;
            button.ClickMessage = "Equip_Click";
            button.buttonPos = pos;
            mEquipButtons[pos] = button;
            EquipGrid.Reposition();
        }
        AttributeButton equip = mEquipButtons[pos];
        // The old icon is cleared before the new one loads, so a changed item never shows the last
        // one's picture.
        equip.BuiTexture.material = null;
        equip.StartLoading = true;
        lock (Global.mInterClient.mItemDesp2)
        {
            // Without the description the quality is unknown. The description is asked for, and
            // the button is left without icon or effect for now.
            if (!Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID))
            {
                Global.mInterClient.GetItemDesp(item.mTypeID, string.Empty);
                return;
            }
            equip.EffectColor = IconLoader.EffectColor(Global.mInterClient.mItemDesp2[item.mTypeID].mQuality);
            // A quality with no colour gives an empty string, and then no effect.
            equip.OpenEffect = equip.EffectColor != string.Empty;
            IconLoader.Load(equip.BuiTexture, IconLoader.ItemUrl(item.mTypeID), UIMsgType.ROLEPANEL_ICONLOAD, Item_Shader);
        }
    }

    /// <summary>
    /// 强化结果: 显示身上装备的强化等级之和
    /// </summary>
    public void Intensify()
    {
        int level = 0;
        lock (Global.mInterClient.mEquipWindow)
        {
            foreach (object win in Global.mInterClient.mEquipWindow.Values)
            {
                // Each value must be an InterEquipWindow, or the cast throws. Windows at levels 3,
                // 5 and 0 show "+8".
                level += ((InterEquipWindow)win).mLevel;
            }
        }
        Label_Intensify.text = "+" + level;
    }

    /// <summary>
    /// 元神信息: level_exp_maxexp?
    /// </summary>
    public void SpiritSetData(string msg)
    {
        // "12_300_1000?" shows "12级". A level that does not parse stays 0 and clears the label.
        string[] data = msg.Split('?')[0].Split('_');
        int level = 0;
        int.TryParse(data[0], out level);
        Label_YuanShen.text = level > 0 ? level + "级" : string.Empty;
    }

    /// <summary>
    /// 勋章(talkid 0): typeid*是否置灰(1/0)#...?
    /// </summary>
    public void RefreshData(int talkid, string msg)
    {
        if (talkid != 0)
        {
            return;
        }
        // Every message rebuilds the whole medal row.
        for (int i = 0; i < mMedals.Count; i++)
        {
            Destroy(mMedals[i].gameObject);
        }
        mMedals.Clear();
        // "1001*1#1002*0#?" gives two medals, the first one gray. The empty piece after the last
        // '#' is dropped.
        string[] medals = msg.Split('?')[0].Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < medals.Length; i++)
        {
            string[] data = medals[i].Split('*');
            GameObject go = (GameObject)Instantiate(Res_Medal);
            go.transform.parent = MedalGrid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            MedalItem medal = go.GetComponent<MedalItem>();
            int.TryParse(data[0], out medal.mTypeId);
            // A medal with no flag counts as not gray.
            medal.mGray = data.Length > 1 && data[1] == "1";
            medal.Target = this;
            medal.BSprite.gameObject.SetActive(medal.mGray);
            mMedals.Add(medal);
            lock (Global.mInterClient.mItemDesp2)
            {
                if (Global.mInterClient.mItemDesp2.ContainsKey(medal.mTypeId))
                {
                    IconLoader.Load(medal.BTexture, IconLoader.ItemUrl(medal.mTypeId), UIMsgType.MEDALPANEL_ICONLOAD, Item_Shader);
                }
                else
                {
                    Global.mInterClient.GetItemDesp(medal.mTypeId, string.Empty);
                }
            }
        }
        MedalGrid.Reposition();
    }

    /// <summary>
    /// 法宝: 等级_战斗力?
    /// </summary>
    public void FaBaoInit(string msg)
    {
        string[] data = msg.Split('?')[0].Split('_');
        // "5_1200?" shows "5级  战斗力 1200"; text with no '_' is shown as it stands.
        Label_FaBao.text = data.Length > 1 ? data[0] + "级  战斗力 " + data[1] : data[0];
    }

    /// <summary>
    /// 法宝说明文字
    /// </summary>
    public void TipsData(string msg)
    {
        Label_FaBaoTips.text = msg.Split('?')[0].Replace("#", "\n");
    }

    /// <summary>
    /// 法宝剩余秒数
    /// </summary>
    public void TimeChange(string msg)
    {
        int seconds = 0;
        int.TryParse(msg.Split('?')[0], out seconds);
        // 3725 seconds shows "01:02:05". Past 99 hours the hour field just grows.
        Label_FaBaoTime.text = (seconds / 3600).ToString("00") + ":" + (seconds % 3600 / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
    }

    /// <summary>
    /// 法宝暴击说明
    /// </summary>
    public void CritData(string msg)
    {
        Label_Crit.text = msg.Split('?')[0].Replace("#", "\n");
    }

    public void Update_RoleIcon(string url)
    {
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                // Every worn item with this url is reloaded, so two slots holding one type both
                // get the icon.
                if (mEquipButtons.ContainsKey(item.mPosition) && IconLoader.ItemUrl(item.mTypeID) == url)
                {
                    IconLoader.Load(mEquipButtons[item.mPosition].BuiTexture, url, UIMsgType.ROLEPANEL_ICONLOAD, Item_Shader);
                }
            }
        }
    }

    public void Update_MedalIcon(string url)
    {
        for (int i = 0; i < mMedals.Count; i++)
        {
            if (IconLoader.ItemUrl(mMedals[i].mTypeId) == url)
            {
                IconLoader.Load(mMedals[i].BTexture, url, UIMsgType.MEDALPANEL_ICONLOAD, Item_Shader);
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
                    // Only the first item found at the slot gets the tip.
                    _UiMsgReceive.itemTipPanel.Init(item, 0, string.Empty, 0, -1);
                    break;
                }
            }
        }
    }
}
