/*
 * Builds the skill list of a pad window. On start it filters the rows of SkillParam.data by the
 * main character's mJob. For each matching skill it takes a pooled or new item, fills it with
 * level, progress, tip text, cost and icon, and places it in a two-column grid. Clicking an item
 * opens DatePanel, which the next left mouse press hides. Choosing a skill for the rotary shows
 * GrayBg; confirming hides it and re-marks every item against the rotary's ButtonTrans.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill : MonoBehaviour
{
    public UIMsgReceive _UIMsgReceive;
    public GameObject ItemPanel;
    public UIDraggablePanel ItemPanelDrag;
    public GameObject skillItem;
    /// <summary>
    /// Items currently shown, in layout order; SetItem places each new item relative to earlier
    /// entries, so order matters.
    /// </summary>
    List<skillItem> ItemArr = new List<skillItem>();
    /// <summary>
    /// Deactivated item objects kept for reuse; StartSkill fills it and ItemHander always takes
    /// from the front.
    /// </summary>
    List<GameObject> ItemPool = new List<GameObject>();
    /// <summary>
    /// X position of the left column in the grid; also used to derive the right column's offset in
    /// SetItem.
    /// </summary>
    float Start_PosX = -265.6f;
    /// <summary>
    /// Vertical distance between grid rows.
    /// </summary>
    float Gap_PosY = 150;
    public Shader Item_Shader;
    public SkillDataPanel DatePanel;
    public ExplanationBG ExplanationPabel;
    public GameObject enterButton;
    public GameObject GrayBg;
    /// <summary>
    /// Extension appended to every icon url, e.g. skill id 405 gives "data/s/skill405.jpg".
    /// </summary>
    string ImageFormat = ".jpg";
    void Start()
    {
        // GameObject.Find returns null when no object has that name, so reading .transform would
        // then throw.
        ExplanationPabel.DownAnchor = GameObject.Find("DownAnchor").transform;
        ExplanationPabel.RightAnchor = GameObject.Find("RightAnchor").transform;
        ExplanationPabel.DatePanel = DatePanel.gameObject;
        ExplanationPabel.Panel = this.gameObject;
        StartSkill();
        // Sized to twice the screen's pixel dimensions on each axis.
        GrayBg.transform.localScale = new Vector3(Screen.width * 2, Screen.height * 2, 1);
    }
    void Update()
    {
        // Any left press while the data panel is visible hides it.
        if (DatePanel.gameObject.activeSelf && Input.GetMouseButtonDown(0))
        {
            DatePanel.gameObject.SetActive(false);
        }
    }
    public void Update_SkillIcon(string url)
    {
        // Declared outside the loop; for a job other than 100, 101 or 102 the switch never runs a
        // case, so it stays false and nothing matches.
        bool isHave = false;
        for (int i = 0; i < SkillParam.data.GetLength(0); i++)
        {
            int mTypeID = SkillParam.data[i, 0];
            switch (Global.mInterClient.mMainCharacter.mJob)
            {
                // Job filter: job 100 takes ids 101 to 199, job 101 takes 401 to 499, job 102
                // takes 501 to 599; ids 100 and 800 pass for all three jobs. Example: job 101 with
                // id 405 passes, id 105 does not.
                case 100: if ((mTypeID > 100 && mTypeID < 200) || mTypeID == 100 || mTypeID == 800)
                    {
                        isHave = true;
                    }
                    else { isHave = false; }
                    break;
                case 101: if ((mTypeID > 400 && mTypeID < 500) || mTypeID == 100 || mTypeID == 800)
                    {
                        isHave = true;
                    }
                    else { isHave = false; }
                    break;
                case 102: if ((mTypeID > 500 && mTypeID < 600) || mTypeID == 100 || mTypeID == 800)
                    {
                        isHave = true;
                    }
                    else { isHave = false; }
                    break;
            }
            if (isHave)
            {
                string _url = "data/s/skill" + mTypeID + ImageFormat;
                // Only the row whose built url equals the argument loads the texture; other rows
                // are skipped.
                if (url == (_url))
                {
                    byte[] bytes = new byte[0];
                    Texture2D tex = new Texture2D(4, 4, Global.TextureFormatMode, false);
                    bytes = Global.netload.LoadData(url);
                    if (bytes != null)
                    {
                        tex = Global.byte2texture(bytes);
                        if (tex != null)
                        {
                            for (int j = 0; j < ItemArr.Count; j++)
                            {
                                // Items are matched by the name SetItem gave them, so every item
                                // with that skill name gets the texture.
                                if (ItemArr[j].gameObject.name == ("Item" + SkillParam.SkillName[mTypeID.ToString()]))
                                {
                                    Material mMat = new Material(Item_Shader);
                                    mMat.mainTexture = tex;
                                    ItemArr[j].spr.material = mMat;
                                    ItemArr[j].spr.transform.localScale = new Vector3(93, 93, 1);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    //启动
    void StartSkill()
    {
        bool isHave = false;
        int needMagic = 0;
        int cdTime = 0;
        int star = 0;
        // Returns every shown item to the pool first, so calling this again rebuilds the list from
        // scratch instead of adding duplicates.
        for (int i = 0; i < ItemArr.Count; i++)
        {
            ItemArr[i].gameObject.SetActive(false);
            ItemPool.Add(ItemArr[i].gameObject);
        }
        ItemArr.Clear();
        for (int i = 0; i < SkillParam.data.GetLength(0); i++)
        {
            int mTypeID = SkillParam.data[i, 0];
            switch (Global.mInterClient.mMainCharacter.mJob)
            {
                case 100: if ((mTypeID > 100 && mTypeID < 200) || mTypeID == 100 || mTypeID == 800)
                    {
                        isHave = true;
                    }
                    else { isHave = false; }
                    break;
                case 101: if ((mTypeID > 400 && mTypeID < 500) || mTypeID == 100 || mTypeID == 800)
                    {
                        isHave = true;
                    }
                    else { isHave = false; }
                    break;
                case 102: if ((mTypeID > 500 && mTypeID < 600) || mTypeID == 100 || mTypeID == 800)
                    {
                        isHave = true;
                    }
                    else { isHave = false; }
                    break;
            }
            if (isHave)
            {
                // Column 1 of the row is the skill type passed through to the item.
                int type = SkillParam.data[i, 1];
                needMagic = 0;
                if (Global.mInterClient.mMainCharacter.mSkills.ContainsKey(mTypeID))
                {
                    InterMsg.InterSkill skill = ((InterMsg.InterSkill)Global.mInterClient.mMainCharacter.mSkills[mTypeID]);
                    // The description table is read under a lock on itself.
                    lock (Global.mInterClient.mSkillDesp)
                    {
                        if (Global.mInterClient.mSkillDesp.ContainsKey(mTypeID))
                        {
                            InterMsg.InterSkillDef def = Global.mInterClient.mSkillDesp[mTypeID] as InterMsg.InterSkillDef;
                            // Integer arithmetic, multiplied before dividing. Example: spell_def
                            // 10, spell 8, level 2 gives 10 + 8*3/4 = 10 + 6 = 16. If no
                            // description exists, needMagic stays 0.
                            needMagic = def.spell_def + def.spell * (skill.mLevel + 1) / 4;
                        }
                    }
                    // Column 3 goes to ItemHander's _NeedLevel parameter and column 2 to _CDTime.
                    cdTime = SkillParam.data[i, 3];
                    star = SkillParam.data[i, 4];
                    ItemHander(skill.mTypeID, skill.mLevel, skill.mExp, type, true, cdTime, SkillParam.data[i, 2], needMagic, star);
                }
                else
                {
                    cdTime = SkillParam.data[i, 3];
                    star = SkillParam.data[i, 4];
                    // Id 800 is shown as active even when not learned, with level 1, cost -1 and a
                    // 0 in place of column 2.
                    if (mTypeID == 800)
                    {
                        ItemHander(mTypeID, 1, -1, type, true, cdTime, 0, -1, star);
                    }
                    else
                    {
                        // Cost for an unlearned skill, in integers: with column 6 = 3 and column 5
                        // = 5 it is 3 + 10/4 = 3 + 2 = 5.
                        needMagic = SkillParam.data[i, 6] + SkillParam.data[i, 5] * 2 / 4;
                        ItemHander(mTypeID, -1, -1, type, false, cdTime, SkillParam.data[i, 2], needMagic, star);
                    }
                }
            }
        }
        // After the rebuild, mark which items already sit on the rotary.
        SetItemOtherButtonStat();
    }
    void ItemHander(int mTypeID, int mLevel, int mExp, int type, bool isactive, int _NeedLevel, int _CDTime, int _NeedMagic, int star)
    {
        Texture2D tex = new Texture2D(4, 4, Global.TextureFormatMode, false);
        byte[] bytes = null;
        string _url = "data/s/skill" + mTypeID + ImageFormat;
        // The icon bytes are requested before the item is set up; a null result leaves the
        // placeholder scale below in place.
        bytes = Global.netload.LoadData(_url);
        GameObject item;

        // Reuse the oldest pooled object if there is one, otherwise instantiate the skillItem
        // prefab.
        if (ItemPool.Count > 0)
        {
            item = ItemPool[0];
            ItemPool.RemoveAt(0);
        }
        else
        {
            item = GameObject.Instantiate(skillItem) as GameObject;
        }
        item.transform.localScale = Vector3.one;
        string explain = get_skill_tip(mTypeID, mLevel);
        // Unlearned skills pass level -1, so get_skill_Exp returns -1 for them.
        float exp = get_skill_Exp(mTypeID, mLevel, mExp);
        // Every branch strips "<br>" from the tip. Unlearned ids 106, 414 and 514 also get a fixed
        // drop-source note appended.
        if (!isactive)
        {
            if (mTypeID == 106 || mTypeID == 414 || mTypeID == 514)
            {
                explain = stringHander(explain);
                explain += "掉落：废弃矿洞三层的BOSS有爆" + "";
            }
            else
            {
                explain = stringHander(explain);
            }
        }
        else
        {
            explain = stringHander(explain);
        }
        skillItem mItem = item.GetComponent<skillItem>();
        mItem.id = mTypeID;
        SetItem(item, SkillParam.SkillName[mTypeID.ToString()], mLevel, exp, explain, type, isactive, _NeedLevel, _CDTime, _NeedMagic, star);
        // Placeholder size 86x98; replaced by 90x90 only when both the bytes and the decoded
        // texture are non-null.
        mItem.spr.transform.localScale = new Vector3(86, 98, 1);
        if (bytes != null)
        {
            tex = Global.byte2texture(bytes);
            if (tex != null)
            {
                Material mMat = new Material(Item_Shader);
                mMat.mainTexture = tex;
                mItem.spr.material = mMat;
                mItem.spr.transform.localScale = new Vector3(90, 90, 1);
                tex = null;
            }
        }
    }
    void SetItem(GameObject item, string name, int level, float exp, string param, int type, bool isactive, int _NeedLevel, int _CDTime, int _NeedMagic, int star)
    {

        skillItem mItem = item.GetComponent<skillItem>();
        // Parents the item under ItemPanel and hooks its drag contents to ItemPanelDrag so it
        // scrolls with the panel.
        item.transform.parent = ItemPanel.transform;
        item.transform.localScale = new Vector3(1, 1, 1);
        item.GetComponent<UIDragPanelContents>().draggablePanel = ItemPanelDrag;
        item.name = "Item" + name;
        mItem._Skill = this;
        // _Skill is set before init so the item can call back into this component.
        mItem.init(name, level, exp, param, type, isactive, _NeedLevel, _CDTime, _NeedMagic, star, this.gameObject.transform);
        mItem._RotaryContrillers = _UIMsgReceive.Rotary;
        ItemArr.Add(mItem);
        // Grid layout: the first item goes to (Start_PosX, 189). Each even-numbered item sits 267
        // - Start_PosX to the right of the one before it. Each later odd-numbered item sits
        // Gap_PosY below the item two back. Example: item 1 at (-265.6, 189), item 2 at (267,
        // 189), item 3 at (-265.6, 39), item 4 at (267, 39).
        if (ItemArr.Count == 1)
        {
            item.transform.localPosition = new Vector3(Start_PosX, 189, 0);
        }
        else if (ItemArr.Count % 2 == 0)
        {
            item.transform.localPosition = ItemArr[ItemArr.Count - 2].transform.localPosition + new Vector3(267 - Start_PosX, 0, 0);
        }
        else
        {
            item.transform.localPosition = ItemArr[ItemArr.Count - 3].transform.localPosition + new Vector3(0, -Gap_PosY, 0);
        }
    }
    public void showdatePanel(Transform _transform, string name, string level, string exp, string param, string type)
    {
        // Sends a "uiToui" message with type PadIsNotClose before the panel opens.
        OtherClick();
        DatePanel.Label_Name.text = name;
        DatePanel.Label_Level.text = level;
        DatePanel.Label_Exp.text = exp;
        DatePanel.Label_Explain.text = param;
        DatePanel.Label_Type.text = type;

        DatePanel.gameObject.SetActive(true);
        // Placed 70 right of the item and 100 below it, shifted by ItemPanel's current y. Example:
        // item y 39 and panel y 50 give 39 - 100 + 50 = -11. The z position is kept.
        DatePanel.gameObject.transform.localPosition = new Vector3(_transform.localPosition.x + 70, _transform.localPosition.y - 100 + ItemPanel.transform.localPosition.y, DatePanel.gameObject.transform.localPosition.z);

        ExplanationPabel.Init();
    }
    /// <summary>
    /// Returns exp divided by the threshold for the next level: L1_train at level 0, L2_train at 1,
    /// L3_train at 2. It returns 1 at level 3 and -1 for any other level or an id missing from
    /// mSkillDesp. Example: level 1, exp 30, L2_train 120 gives 0.25. A zero threshold gives
    /// Infinity or NaN rather than an exception.
    /// </summary>
    float get_skill_Exp(int skill_id, int level, int exp)
    {
        float temp = -1;
        // The lock is taken on mSkills, while the keys iterated belong to mSkillDesp.
        lock (Global.mInterClient.mMainCharacter.mSkills)
        {
            foreach (var v in Global.mInterClient.mSkillDesp.Keys)
            {
                if ((int)v == skill_id)
                {
                    InterMsg.InterSkillDef _SkillDef = (InterMsg.InterSkillDef)Global.mInterClient.mSkillDesp[v];
                    if (level == 0)
                        return temp = (float)exp / (float)_SkillDef.L1_train;
                    if (level == 1)
                        return temp = (float)exp / (float)_SkillDef.L2_train;
                    if (level == 2)
                        return temp = (float)exp / (float)_SkillDef.L3_train;
                    if (level == 3)
                        return temp = 1;
                }
            }
        }

        return temp;
    }
    string get_skill_tip(int skill_type, int lv)
    {
        // Maps a skill id to its prompt text. Ids 403, 413 and any unlisted id give an empty
        // string, and 800 gives a fixed sentence. Case 105's trailing "<br>" is removed later by
        // stringHander.
        switch (skill_type)
        {
            case 101:
                float damage = (float)lv * 3f;
                return InterMsg.PromptString.cSkillTipAI;

            case 102:
                damage = 1f / (7f - (float)lv) * 100f;
                return InterMsg.PromptString.cSkillTipAJ;

            case 103:
                damage = (float)(lv + 2) / 5f * 100f;
                return InterMsg.PromptString.cSkillTipAK + InterMsg.PromptString.cSkillTipAL;

            case 104:
                damage = (float)(lv + 5) / 8f * 100f;
                return InterMsg.PromptString.cSkillTipAM + InterMsg.PromptString.cSkillTipAN;

            case 105:
                int mSuck = (lv + 1) * 10 * 2;
                return InterMsg.PromptString.cSkillTipAO + InterMsg.PromptString.cSkillTipAP + "<br>";

            case 106:
                damage = ((float)(4 + lv * 4) * 10f / 100f) * 100f;
                return InterMsg.PromptString.cSkillTipAQ + InterMsg.PromptString.cSkillTipAR;

            case 401:
                return InterMsg.PromptString.cSkillTipAS;

            case 402:
                return InterMsg.PromptString.cSkillTipAT;

            case 403:
                return string.Empty;

            case 404:
                return InterMsg.PromptString.cSkillTipAU;

            case 405:
                return InterMsg.PromptString.cSkillTipAV;

            case 406:
                return InterMsg.PromptString.cSkillTipAW;

            case 407:
                return InterMsg.PromptString.cSkillTipAX;

            case 408:
                return InterMsg.PromptString.cSkillTipAY;

            case 409:
                return InterMsg.PromptString.cSkillTipAZ;

            case 410:
                return InterMsg.PromptString.cSkillTipBA;

            case 411:
                return InterMsg.PromptString.cSkillTipBB;

            case 412:
                return InterMsg.PromptString.cSkillTipBC;

            case 413:
                return string.Empty;

            case 414:
                return InterMsg.PromptString.cSkillTipBD;

            case 501:
                return InterMsg.PromptString.cSkillTipBE;

            case 502:
                damage = (float)(lv * 3) / 8f * 100f;
                return InterMsg.PromptString.cSkillTipBF;

            case 503:
                return InterMsg.PromptString.cSkillTipBG;

            case 504:
                return InterMsg.PromptString.cSkillTipBH;
            case 505:
                return InterMsg.PromptString.cSkillTipBI;

            case 506:
                return InterMsg.PromptString.cSkillTipBJ;

            case 507:
                return InterMsg.PromptString.cSkillTipBK;

            case 509:
                return InterMsg.PromptString.cSkillTipBL;

            case 508:
                return InterMsg.PromptString.cSkillTipBM;

            case 512:
                return InterMsg.PromptString.cSkillTipBN;

            case 513:
                return InterMsg.PromptString.cSkillTipBO;

            case 514:
                return InterMsg.PromptString.cSkillTipBP;
            case 800:
                return "自动拾取掉落的物品。";
            default: return string.Empty;
        }
    }
    /// <summary>
    /// Removes every "&lt;br&gt;" from the text; null or empty input comes back unchanged.
    /// </summary>
    string stringHander(string desp)
    {
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("<br>", string.Empty);
        }
        return desp;
    }
    /// <summary>
    /// Shows the rotary's selection for this skill and brings GrayBg beside Windows_BG at z -160.
    /// </summary>
    public void TrySkillSelect(int SkillID)
    {
        _UIMsgReceive.Rotary.ShowSkillSelect(SkillID);
        GrayBg.SetActive(true);
        GrayBg.transform.parent = _UIMsgReceive.Windows_BG.transform.parent;
        GrayBg.transform.localPosition = new Vector3(0, 0, -160);
    }
    /// <summary>
    /// Confirms the rotary selection, then hides enterButton and GrayBg and moves both back under
    /// this panel. It then re-marks all items against the rotary.
    /// </summary>
    public void enterSkillSelect()
    {
        _UIMsgReceive.Rotary.EntherSkillSelect();
        enterButton.SetActive(false);
        enterButton.transform.parent = this.transform;
        GrayBg.SetActive(false);
        GrayBg.transform.parent = this.transform;
        SetItemOtherButtonStat();
    }
    /// <summary>
    /// Removes the rotary button, then clears the other-button state of every item with this id.
    /// </summary>
    public void removeRotaryButton(int id)
    {
        _UIMsgReceive.Rotary.helper_removeButton(id);
        for (int i = 0; i < ItemArr.Count; i++)
        {
            if (ItemArr[i].id == id)
            {
                // For ids 103 and 104 only: if the learned skill has mParam1 == 0, UseSkill is
                // sent with the character's own id as the target.
                if (id == 103 || id == 104)
                {
                    lock (Global.mInterClient.mMainCharacter.mSkills)
                    {
                        if (Global.mInterClient.mMainCharacter.mSkills.ContainsKey(id))
                        {
                            InterMsg.InterSkill skill = (InterMsg.InterSkill)Global.mInterClient.mMainCharacter.mSkills[id];
                            if (skill != null && skill.mParam1 == 0)
                            {
                                Global.mInterClient.UseSkill(id, 0, 0, Global.mInterClient.mMainCharacter.mID, 0);
                            }
                        }
                    }
                }
                ItemArr[i].SetOtherButton(0);
            }
        }
    }
    /// <summary>
    /// Sets every item to 0, then to 1 for each item whose id equals the ButtonID of any rotary
    /// button. The cost is items times buttons comparisons.
    /// </summary>
    void SetItemOtherButtonStat()
    {
        int count = 0;
        for (count = 0; count < ItemArr.Count; count++)
        {
            ItemArr[count].SetOtherButton(0);
        }
        for (int j = 0; j < _UIMsgReceive.Rotary.ButtonTrans.Count; j++)
        {
            for (count = 0; count < ItemArr.Count; count++)
            {
                if (_UIMsgReceive.Rotary.ButtonTrans[j].ButtonID == ItemArr[count].id)
                {
                    ItemArr[count].SetOtherButton(1);
                }
            }
        }

    }
    void OtherClick()
    {
        GarteRel.Msgparam mMsgparam = new GarteRel.Msgparam();
        mMsgparam.msgType = (int)Global.Windows.PadIsNotClose;
        mMsgparam.param = (GameObject)gameObject;
        Global.mUIReceive.SendMessage("uiToui", mMsgparam);

    }
    void ClickSound()
    {
        Global.OpenCloseSound();
    }

}
