/*
 * Drives a four-slot character selection screen: `init` fills the slots from the server's
 * character list, `ChangeState` moves the highlight when a slot is clicked, and `SuccessDelete`
 * shifts the remaining characters left after a confirmed deletion. Each slot's look is kept in
 * parallel arrays indexed by slot, and `charaterList` holds the matching character at the same
 * index. Whenever the selection changes, the large portrait's parent is hidden and `JiaZai` is
 * shown, and `ShowCharacter` reverses that 0.3 s later. `mCharacterName` and `mCharacterIndex`
 * track the current selection for `StartGame`, `DeleteCharacter` and `SuccessDelete`. Screen
 * switches go through `Global.mUIReceive.SendMessage("uiToui", ...)`.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class SelectCharacter : MonoBehaviour
{
    /// <summary>
    /// Name of the highlighted character; it is passed to the Login object by `StartGame` and
    /// matched against `Global.mInterClient.mCharList` by `SuccessDelete`, so it must track
    /// `mCharacterIndex`.
    /// </summary>
    private string mCharacterName = string.Empty;

    /// <summary>
    /// Holds at most four characters, in the same order as the slots, so `charaterList[i]`
    /// describes slot `i` until `SuccessDelete` removes an entry.
    /// </summary>
    private List<InterMsg.InterChar> charaterList = new List<InterMsg.InterChar>();
    /// <summary>
    /// Frame sprite for the highlighted slot; unhighlighted occupied slots use `NORMAL1`.
    /// </summary>
    private const string CLICK = "kuang1.1";
    private const string NORMAL1 = "kuang2";

    /// <summary>
    /// Frame sprite for the first empty slot; it also serves as state, since `ChangeState` and
    /// `SuccessDelete` detect the empty slot by comparing `spriteName` against this value.
    /// </summary>
    private const string AddCHARATER = "kuang3";
    public GameObject mTarget;
    public GameObject mDelTips;
    public UILabel charatersNameLabel;
    public UISprite mSelectCharacterImage;
    public GameObject mStartGameButton;
    public GameObject mDeleteButton;
    public GameObject mNameBg;
    public GameObject mHalo;

    private LoginController _loginController;
    /// <summary>
    /// Slot index of the current selection; `DeleteCharacter` uses it to pick which name to send to
    /// the server.
    /// </summary>
    public int mCharacterIndex = 0;
    /// <summary>
    /// `level`, `zhiYe`, `icon`, `ji`, `createCharater`, `allCharacters` and `charaters` are
    /// parallel per-slot arrays; the loops here assume each has four entries, one per slot.
    /// </summary>
    public UILabel[] level;
    public UISprite[] zhiYe;
    public UISprite[] icon;
    public UISprite[] ji;
    public GameObject[] createCharater;
    public GameObject[] allCharacters;
    public UISprite[] charaters;
    public BoxCollider mGonggaoBox;
    /// <summary>
    /// Both fonts are loaded lazily from Resources; every use checks for null and reloads, so they
    /// work again after `DestroyTheEnd` clears them.
    /// </summary>
    private UIFont selectFont = null;
    private UIFont unselectFont = null;
    /// <summary>
    /// Caches the message receiver and fonts, and finds the Login object used both as `SendMessage`
    /// target and as the `LoginController` source.
    /// </summary>
    void Start()
    {
        if (_uiMsgRec == null)
        {
            _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        }
        if (selectFont == null)
        {
            selectFont = Resources.Load("GameController/Font/SelectedFont", typeof(UIFont)) as UIFont;
        }
        if (unselectFont == null)
        {
            unselectFont = Resources.Load("GameController/Font/UnSelectedFont", typeof(UIFont)) as UIFont;
        }
        mTarget = GameObject.Find("Login");
        _loginController = GameObject.Find("Login").GetComponent<LoginController>();
    }

    void Update()
    {

    }

    /// <summary>
    /// Drops the font references only; any later use reloads them through the null checks.
    /// </summary>
    public void DestroyTheEnd()
    {
        selectFont = null;
        unselectFont = null;
    }

    /// <summary>
    /// Rebuilds the whole screen from `chars`, always selecting slot 0; entries past the fourth are
    /// ignored.
    /// </summary>
    public void init(List<InterMsg.InterChar> chars)
    {
        ResetUI();
        // With no characters the start, delete, name background and halo objects are hidden; the
        // code below then turns slot 0 into the create slot.
        if (chars.Count == 0)
        {
            mStartGameButton.SetActive(false);
            mDeleteButton.SetActive(false);
            mNameBg.SetActive(false);
            mHalo.SetActive(false);
        }
        charaterList.Clear();
        // Caps at four slots, e.g. 6 characters → `count` 4, and no create slot is shown.
        int count = chars.Count < 4 ? chars.Count : 4;
        // Matches the first "【...区】" segment so it can be cut from the displayed name, e.g.
        // "【12区】Hero" shows as "Hero".
        Regex regex = new Regex("【(.*?)区】");
        for (int i = 0; i < count; i++)
        {
            charaterList.Add(chars[i]);
            // The name label and `mCharacterName` always come from `chars[0]`, the selected slot,
            // regardless of `i`; repeating this per iteration gives the same result.
            mCharacterName = chars[0].mName;
            Match mtch = regex.Match(chars[0].mName);
            if (mtch != null && !string.IsNullOrEmpty(mtch.Value))
            {
                charatersNameLabel.text = chars[0].mName.Replace(mtch.Value, string.Empty);
            }
            else
            {
                charatersNameLabel.text = chars[0].mName;
            }
            // `mLevel` packs two values: the upper 16 bits go in brackets after the name, the
            // lower 16 bits are the level. For example, 0x00020032 shows "Hero[2转]" with level
            // "50".
            if (chars[0].mLevel >> 16 > 0)
            {
                charatersNameLabel.text += "[" + (chars[0].mLevel >> 16).ToString() + "转]";
            }
            charaters[0].spriteName = CLICK;
            allCharacters[i].SetActive(true);
            // Enables the collider on the job sprite's grandparent so the occupied slot can be
            // clicked; `ResetUI` disables colliders on the create slots' grandparents.
            zhiYe[i].gameObject.transform.parent.parent.gameObject.collider.enabled = true;
            zhiYe[i].gameObject.SetActive(true);
            icon[i].gameObject.SetActive(true);
            ji[i].gameObject.SetActive(true);
            // Job codes 100, 101 and 102 select the sprite families; a gender of 200 picks the
            // "nan" icon, any other value the "nv" icon. Slot 0 gets the bare name and other slots
            // the "_1" suffix, matching what `GetName` adds and strips. Any other job code leaves
            // these sprites as they were.
            int jobNum = chars[i].mJob;
            switch (jobNum)
            {
                case 100:
                    zhiYe[i].spriteName = i == 0 ? "zhanshi" : "zhanshi_1";
                    if (chars[i].mGender == 200)
                    {
                        icon[i].spriteName = i == 0 ? "nanzhanshi" : "nanzhanshi_1";
                    }
                    else
                    {
                        icon[i].spriteName = i == 0 ? "nvzhanshi" : "nvzhanshi_1";
                    }

                    break;
                case 101:
                    zhiYe[i].spriteName = i == 0 ? "fashi" : "fashi_1";
                    if (chars[i].mGender == 200)
                    {
                        icon[i].spriteName = i == 0 ? "nanfashi" : "nanfashi_1";
                    }
                    else
                    {
                        icon[i].spriteName = i == 0 ? "nvfashi" : "nvfashi_1";
                    }

                    break;
                case 102:
                    zhiYe[i].spriteName = i == 0 ? "daoshi" : "daoshi_1";
                    if (chars[i].mGender == 200)
                    {
                        icon[i].spriteName = i == 0 ? "nandaoshi" : "nandaoshi_1";
                    }
                    else
                    {
                        icon[i].spriteName = i == 0 ? "nvdaoshi" : "nvdaoshi_1";
                    }

                    break;
            }
			// With no upper bits the whole value is the level; otherwise only the low 16 bits are
			// shown, e.g. 0x00010050 → "80".
			if(chars[i].mLevel>>16 <=0)
            level[i].text = chars[i].mLevel.ToString();
			else
			level[i].text = (chars[i].mLevel&0x0000ffff).ToString();
            level[i].gameObject.SetActive(true);
            // The selected slot's level uses the selected font; all others use the unselected one.
            if (i == 0)
            {
                if (selectFont == null)
                {
                    selectFont = Resources.Load("GameController/Font/SelectedFont", typeof(UIFont)) as UIFont;
                }
                level[i].font = selectFont;
            }
            else
            {
                if (unselectFont == null)
                {
                    unselectFont = Resources.Load("GameController/Font/UnSelectedFont", typeof(UIFont)) as UIFont;
                }
                level[i].font = unselectFont;
            }
        }
        // The portrait uses the slot-0 icon name plus "_s"; its parent stays hidden and `JiaZai`
        // is shown until `ShowCharacter` runs.
        if (count > 0)
        {
            if (_uiMsgRec == null)
            {
                _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
            }
            _uiMsgRec.JiaZai.SetActive(true);
            mSelectCharacterImage.transform.parent.gameObject.SetActive(false);
            mSelectCharacterImage.transform.gameObject.SetActive(true);
            mSelectCharacterImage.spriteName = icon[0].spriteName + "_s";
            mSelectCharacterImage.MakePixelPerfect();
            // Portraits whose sprite name contains "zhanshi" sit at x = 0; every other portrait
            // sits at x = 11, keeping y and z.
            if (mSelectCharacterImage.spriteName.Contains("zhanshi"))
            {
                mSelectCharacterImage.transform.localPosition = new Vector3(0, mSelectCharacterImage.transform.localPosition.y, mSelectCharacterImage.transform.localPosition.z);
            }
            else
            {
                mSelectCharacterImage.transform.localPosition = new Vector3(11, mSelectCharacterImage.transform.localPosition.y, mSelectCharacterImage.transform.localPosition.z);
            }
            // Cancelling first means that with rapid reselection only the latest call's 0.3 s
            // timer reveals the portrait; `Invoke` is by name, so renaming `ShowCharacter`
            // silently breaks this.
            CancelInvoke("ShowCharacter");
            Invoke("ShowCharacter", 0.3f);
        }
        else
        {
            mSelectCharacterImage.transform.parent.gameObject.SetActive(false);
            mSelectCharacterImage.transform.gameObject.SetActive(false);
        }
        // The first free slot becomes the create slot and slots after it are hidden. With 2
        // characters, slot 2 is the create slot and slot 3 is hidden.
        if (count < 4)
        {
            charaters[count].spriteName = AddCHARATER;
            allCharacters[count].SetActive(true);
            createCharater[count].SetActive(true);

            createCharater[count].transform.parent.parent.collider.enabled = true;
            UIButtonMessage uiBtn = createCharater[count].transform.parent.parent.GetComponent<UIButtonMessage>();
            for (int i = count + 1; i < 4; i++)
            {
                allCharacters[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Returns every slot to the unselected, empty look and disables the create slots' colliders
    /// before `init` repopulates them.
    /// </summary>
    private void ResetUI()
    {
        foreach (UISprite uiSprite in charaters)
        {
            uiSprite.spriteName = NORMAL1;
        }
        foreach (UILabel l in level)
        {
            l.gameObject.SetActive(false);
        }
        foreach (UISprite i in ji)
        {
            i.gameObject.SetActive(false);
        }
        foreach (UISprite z in zhiYe)
        {
            z.gameObject.SetActive(false);
        }
        foreach (UISprite image in icon)
        {
            image.gameObject.SetActive(false);
        }
        foreach (GameObject game in createCharater)
        {
            game.SetActive(false);
            game.transform.parent.parent.gameObject.collider.enabled = false;
        }
    }
    /// <summary>
    /// Clicking the create slot starts character creation; clicking an occupied slot highlights it
    /// and unhighlights all others.
    /// </summary>
    public void ChangeState(int clickIndex)
    {
        // This check runs before the `activeSelf` test because create slots have their icon hidden
        // and would otherwise return early.
        if (charaters[clickIndex].spriteName == AddCHARATER)
        {
            AddCharater();
        }
        // Hidden or empty slots (icon inactive) change nothing.
        if (!icon[clickIndex].transform.gameObject.activeSelf)
        {
            return;
        }
        // Iterates over every slot, including inactive ones, so all non-clicked slots receive the
        // "_1" variants even if unused.
        for (int i = 0; i < charaters.Length; i++)
        {
            if (clickIndex == i)
            {
                Regex regex = new Regex("【(.*?)区】");
                Match mtch = null;
                // The create slot keeps its marker sprite; otherwise it would lose the
                // `AddCHARATER` state other code relies on.
                if (charaters[i].spriteName != AddCHARATER)
                {
                    charaters[i].spriteName = CLICK;
                    mCharacterIndex = clickIndex;
                }
                // Reads the name by slot index, which is valid only while `charaterList` stays
                // aligned with the slots.
                if (charaterList != null && charaterList.Count > 0)
                {                    
                    mCharacterName = charaterList[i].mName;
                    mtch = regex.Match(mCharacterName);                    
                    if (mtch != null && !string.IsNullOrEmpty(mtch.Value))
                    {
                        charatersNameLabel.text = mCharacterName.Replace(mtch.Value, string.Empty);
                    }
                    else
                    {
                        charatersNameLabel.text = charaterList[i].mName;
                    }                    
                    if (charaterList[i].mLevel >> 16 > 0)
                    {
                        charatersNameLabel.text += "[" + (charaterList[i].mLevel >> 16).ToString() + "转]";
                    }
                }
                // Mode 0 strips "_1", giving the selected sprite variant, e.g. "fashi_1" →
                // "fashi".
                icon[i].spriteName = GetName(icon[i].spriteName, 0);
                if (selectFont == null)
                {
                    selectFont = Resources.Load("GameController/Font/SelectedFont", typeof(UIFont)) as UIFont;
                }
                level[i].font = selectFont;
                ji[i].spriteName = GetName(ji[i].spriteName, 0);
                zhiYe[i].spriteName = GetName(zhiYe[i].spriteName, 0);
                if (_uiMsgRec == null)
                {
                    _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
                }
                _uiMsgRec.JiaZai.SetActive(true);
                mSelectCharacterImage.transform.parent.gameObject.SetActive(false);
                mSelectCharacterImage.spriteName = icon[i].spriteName + "_s";
                mSelectCharacterImage.MakePixelPerfect();
                if (mSelectCharacterImage.spriteName.Contains("zhanshi"))
                {
                    mSelectCharacterImage.transform.localPosition = new Vector3(0, mSelectCharacterImage.transform.localPosition.y, mSelectCharacterImage.transform.localPosition.z);
                }
                else
                {
                    mSelectCharacterImage.transform.localPosition = new Vector3(11, mSelectCharacterImage.transform.localPosition.y, mSelectCharacterImage.transform.localPosition.z);
                }
                CancelInvoke("ShowCharacter");
                Invoke("ShowCharacter", 0.3f);
            }
            else
            {
                // Non-selected slots keep the create marker if they have it; otherwise they get
                // the normal frame.
                if (charaters[i].spriteName != AddCHARATER)
                {
                    charaters[i].spriteName = NORMAL1;
                }
                // Mode 1 adds "_1" only if it is missing, so repeated clicks never stack suffixes.
                icon[i].spriteName = GetName(icon[i].spriteName, 1);
                if (unselectFont == null)
                {
                    unselectFont = Resources.Load("GameController/Font/UnSelectedFont", typeof(UIFont)) as UIFont;
                }
                level[i].font = unselectFont;
                ji[i].spriteName = GetName(ji[i].spriteName, 1);
                zhiYe[i].spriteName = GetName(zhiYe[i].spriteName, 1);
            }

        }
    }
    /// <summary>
    /// 刪除角色
    /// </summary>
    public void DeleteCharacter()
    {
        // Only sends the delete request for the selected character; the screen is updated later by
        // `SuccessDelete`.
        mDelTips.SetActive(false);
        if (charaterList.Count > 0)
        {

            Global.mInterClient.DeleteCharacter(charaterList[mCharacterIndex].mName);
        }
    }
    public void Cancel()
    {
        mDelTips.SetActive(false);
    }
    public void ShowDeleteTips()
    {
        mDelTips.SetActive(true);
    }
    /// <summary>
    /// 人物删除成功
    /// </summary>
    public void SuccessDelete()
    {
        // Runs after the server confirms deletion. It removes the character from the global list,
        // shifts the slot visuals left to close the gap, reselects a neighbour, and only then
        // drops the entry from `charaterList`.
        if (_loginController != null)
            _loginController.DelectChar();
        // Removes only the first entry whose name matches `mCharacterName`; the `break` stops
        // enumeration right after `Remove`, since continuing a `foreach` over a modified `List`
        // throws.
        foreach (InterMsg.InterChar charcter in Global.mInterClient.mCharList)
        {
            if (charcter.mName == mCharacterName)
            {
                Global.mInterClient.mCharList.Remove(charcter);
                break;
            }
        }
        // `index` keeps the deleted slot for the final `charaterList.Remove`, because
        // `mCharacterIndex` may move to the previous slot below.
        int index = mCharacterIndex;
        // Deleting the last slot (3 of 4) selects slot 2, and slot 3 becomes the create slot.
        if (index == charaters.Length - 1)
        {
            charaters[index - 1].spriteName = CLICK;
            icon[index - 1].spriteName = GetName(icon[index - 1].spriteName, 0);
            if (unselectFont == null)
            {
                unselectFont = Resources.Load("GameController/Font/UnSelectedFont", typeof(UIFont)) as UIFont;
            }
            level[index - 1].font = unselectFont;
            ji[index - 1].spriteName = GetName(ji[index - 1].spriteName, 0);
            zhiYe[index - 1].spriteName = GetName(zhiYe[index - 1].spriteName, 0);
            mCharacterIndex = index - 1;
            if (_uiMsgRec == null)
            {
                _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
            }
            _uiMsgRec.JiaZai.SetActive(true);
            mSelectCharacterImage.transform.parent.gameObject.SetActive(false);
            mSelectCharacterImage.spriteName = icon[index - 1].spriteName + "_s";
            mSelectCharacterImage.MakePixelPerfect();
            if (mSelectCharacterImage.spriteName.Contains("zhanshi"))
            {
                mSelectCharacterImage.transform.localPosition = new Vector3(0, mSelectCharacterImage.transform.localPosition.y, mSelectCharacterImage.transform.localPosition.z);
            }
            else
            {
                mSelectCharacterImage.transform.localPosition = new Vector3(11, mSelectCharacterImage.transform.localPosition.y, mSelectCharacterImage.transform.localPosition.z);
            }
            CancelInvoke("ShowCharacter");
            Invoke("ShowCharacter", 0.3f);
            Regex regex = new Regex("【(.*?)区】");            
            // `charaterList` is still unshortened here, so `index - 1` names the character now
            // highlighted.
            mCharacterName = charaterList[index - 1].mName;
            Match mtch = regex.Match(mCharacterName);            
            if (mtch != null && !string.IsNullOrEmpty(mtch.Value))
            {
                charatersNameLabel.text = mCharacterName.Replace(mtch.Value, string.Empty);
            }
            else
            {
                charatersNameLabel.text = mCharacterName;
            }
            if (charaterList[index - 1].mLevel >> 16 > 0)
            {
                charatersNameLabel.text += "[" + (charaterList[index - 1].mLevel >> 16).ToString() + "转]";
            }
            // The deleted slot becomes the create slot; its character visuals are hidden.
            charaters[index].spriteName = AddCHARATER;
            createCharater[index].SetActive(true);
            icon[index].transform.gameObject.SetActive(false);
            level[index].transform.gameObject.SetActive(false);
            ji[index].transform.gameObject.SetActive(false);
            zhiYe[index].transform.gameObject.SetActive(false);
        }
        else
        {
            // Walks from the deleted slot rightwards, pulling each next slot's visuals one place
            // left until it reaches the create slot. Example with 3 characters and index 1: at i =
            // 1, slot 2 is copied into slot 1 and selected; at i = 2, slot 3 is the create slot,
            // so slot 2 becomes the create slot and slot 3 is hidden.
            for (int i = index; i < charaters.Length - 1; i++)
            {
                // The next slot is the create slot, so this slot takes that role, and the next
                // slot is hidden because nothing remains to the right.
                if (charaters[i + 1].spriteName == AddCHARATER)
                {
                    charaters[i].spriteName = AddCHARATER;
                    createCharater[i].SetActive(true);
                    icon[i].transform.gameObject.SetActive(false);
                    level[i].transform.gameObject.SetActive(false);
                    ji[i].transform.gameObject.SetActive(false);
                    zhiYe[i].transform.gameObject.SetActive(false);
                    allCharacters[i + 1].SetActive(false);
                    // Reached when the deleted character was the last occupied slot, so selection
                    // moves to the previous one. At index 0 there is no previous slot, and the
                    // check at the end hides the portrait instead.
                    if (index == i && index!=0)
                    {
                        charaters[i - 1].spriteName = CLICK;
                        icon[i - 1].spriteName = GetName(icon[i - 1].spriteName, 0);
                        if (unselectFont == null)
                        {
                            unselectFont = Resources.Load("GameController/Font/UnSelectedFont", typeof(UIFont)) as UIFont;
                        }
                        level[i - 1].font = unselectFont;
                        ji[i - 1].spriteName = GetName(ji[i - 1].spriteName, 0);
                        zhiYe[i - 1].spriteName = GetName(zhiYe[i - 1].spriteName, 0);
                        mCharacterIndex = i - 1;
                        if (_uiMsgRec == null)
                        {
                            _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
                        }
                        _uiMsgRec.JiaZai.SetActive(true);
                        mSelectCharacterImage.transform.parent.gameObject.SetActive(false);
                        mSelectCharacterImage.spriteName = icon[i - 1].spriteName + "_s";
                        mSelectCharacterImage.MakePixelPerfect();
                        if (mSelectCharacterImage.spriteName.Contains("zhanshi"))
                        {
                            mSelectCharacterImage.transform.localPosition = new Vector3(0, mSelectCharacterImage.transform.localPosition.y, mSelectCharacterImage.transform.localPosition.z);
                        }
                        else
                        {
                            mSelectCharacterImage.transform.localPosition = new Vector3(11, mSelectCharacterImage.transform.localPosition.y, mSelectCharacterImage.transform.localPosition.z);
                        }
                        CancelInvoke("ShowCharacter");
                        Invoke("ShowCharacter", 0.3f);
                        Regex regex = new Regex("【(.*?)区】");
                        mCharacterName = charaterList[i - 1].mName;
                        Match mtch = regex.Match(mCharacterName);
                        if (mtch != null && !string.IsNullOrEmpty(mtch.Value))
                        {
                            charatersNameLabel.text = mCharacterName.Replace(mtch.Value, string.Empty);
                        }
                        else
                        {
                            charatersNameLabel.text = mCharacterName;
                        }
                        if (charaterList[i - 1].mLevel >> 16 > 0)
                        {
                            charatersNameLabel.text += "[" + (charaterList[i - 1].mLevel >> 16).ToString() + "转]";
                        }
                    }
                    break;
                }
                else
                {
                    // `cc` is 0 for the slot that replaces the deleted one, which becomes selected
                    // and keeps `mCharacterIndex`; it is 1 for later slots, which stay unselected.
                    int cc = 0;
                    if (i == index)
                    {
                        cc = 0;
                    }
                    else
                    {
                        cc = 1;
                    }
                    // Copies the right-hand neighbour's sprites and level text, then sets the
                    // selected or unselected suffix for this position.
                    icon[i].spriteName = GetName(icon[i + 1].spriteName, cc);
                    level[i].text = level[i + 1].text;
                    if (cc == 0)
                    {
                        if (selectFont == null)
                        {
                            selectFont = Resources.Load("GameController/Font/SelectedFont", typeof(UIFont)) as UIFont;
                        }
                        level[i].font = selectFont;
                    }
                    else
                    {
                        if (unselectFont == null)
                        {
                            unselectFont = Resources.Load("GameController/Font/UnSelectedFont", typeof(UIFont)) as UIFont;
                        }
                        level[i].font = unselectFont;
                    }
                    ji[i].spriteName = GetName(ji[i + 1].spriteName, cc);
                    zhiYe[i].spriteName = GetName(zhiYe[i + 1].spriteName, cc);
                    if (cc == 0)
                    {
                        if (_uiMsgRec == null)
                        {
                            _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
                        }
                        _uiMsgRec.JiaZai.SetActive(true);
                        mSelectCharacterImage.transform.parent.gameObject.SetActive(false);
                        mSelectCharacterImage.spriteName = icon[i].spriteName + "_s";
                        mSelectCharacterImage.MakePixelPerfect();
                        if (mSelectCharacterImage.spriteName.Contains("zhanshi"))
                        {
                            mSelectCharacterImage.transform.localPosition = new Vector3(0, mSelectCharacterImage.transform.localPosition.y, mSelectCharacterImage.transform.localPosition.z);
                        }
                        else
                        {
                            mSelectCharacterImage.transform.localPosition = new Vector3(11, mSelectCharacterImage.transform.localPosition.y, mSelectCharacterImage.transform.localPosition.z);
                        }
                        CancelInvoke("ShowCharacter");
                        Invoke("ShowCharacter", 0.3f);
                        Regex regex = new Regex("【(.*?)区】");
                        // `i + 1` is used because `charaterList` has not been shortened yet; after
                        // the final `Remove` the same character sits at `i`.
                        mCharacterName = charaterList[i + 1].mName;
                        Match mtch = regex.Match(mCharacterName);
                        if (mtch != null && !string.IsNullOrEmpty(mtch.Value))
                        {
                            charatersNameLabel.text = mCharacterName.Replace(mtch.Value, string.Empty);
                        }
                        else
                        {
                            charatersNameLabel.text = mCharacterName;
                        }
                        if (charaterList[i + 1].mLevel >> 16 > 0)
                        {
                            charatersNameLabel.text += "[" + (charaterList[i + 1].mLevel >> 16).ToString() + "转]";
                        }
                    }
                    // When the pair is the last two slots (i = 2), no create slot was met, so the
                    // list was full; the freed last slot becomes the create slot.
                    if (i == charaters.Length - 2)
                    {
                        charaters[i + 1].spriteName = AddCHARATER;
                        createCharater[i + 1].SetActive(true);
                        icon[i + 1].transform.gameObject.SetActive(false);
                        level[i + 1].transform.gameObject.SetActive(false);
                        ji[i + 1].transform.gameObject.SetActive(false);
                        zhiYe[i + 1].transform.gameObject.SetActive(false);
                    }
                }
            }
        }
        // If slot 0 is now the create slot, no characters remain, so the portrait and name are
        // cleared.
        if (charaters[0].spriteName == AddCHARATER)
        {
            mSelectCharacterImage.transform.parent.gameObject.SetActive(false);
            mSelectCharacterImage.transform.gameObject.SetActive(false);
            charatersNameLabel.text = null;
        }
        // Done last because every lookup above uses pre-removal indices.
        charaterList.Remove(charaterList[index]);
        if (charaterList.Count <= 0)
        {
            mStartGameButton.SetActive(false);
            mDeleteButton.SetActive(false);
            mNameBg.SetActive(false);
            mHalo.SetActive(false);
        }
    }
    /// <summary>
    /// 刪除角色失败
    /// </summary>
    public void FailedDelete()
    {

    }
    /// <summary>
    /// Sends the `LOGIN_SELECT_CHARACTER` message and then `LOGIN_CREATE_CHARACTER` through the
    /// same `msg`; `SendMessage` runs the receiver synchronously, so reusing the object after the
    /// first call does not alter what was already delivered.
    /// </summary>
    public void AddCharater()
    {
        GarteRel.Msgparam msg = new GarteRel.Msgparam();
        msg.msgType = (int)uiDefine.LOGIN_SELECT_CHARACTER;
        Global.mUIReceive.SendMessage("uiToui", msg);
        msg.msgType = (int)uiDefine.LOGIN_CREATE_CHARACTER;
        msg.param = null;
        Global.mUIReceive.SendMessage("uiToui", msg);
    }
    /// <summary>
    /// 1为鼠标移开事件
    /// </summary>
    private string GetName(string soure, int type)
    {
        // Mode 0 cuts at the first "_1" (removing it and anything after it); mode 1 ensures a "_1"
        // suffix.
        if (type == 0)
        {
            return soure.Substring(0, (soure.IndexOf("_1") > 0) ? soure.IndexOf("_1") : soure.Length);
        }
        else
        {
            // `IndexOf` must be greater than 0, so a string beginning with "_1" counts as having
            // none and gains another suffix.
            if (soure.IndexOf("_1") > 0)
            {
                return soure;
            }
            else
            {
                return soure + "_1";
            }
        }
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame()
    {
        // Sets the connect state, sends the `LOGIN_SELECT_CHARACTER` message, then hands the
        // selected name to the Login object before asking it to start; the name must be sent first
        // so `StartGame` there sees it.
        DisplayMap.mConnectState = (int)ConnectState.STATE_ENTER_GAME;
        GarteRel.Msgparam msg = new GarteRel.Msgparam();
        msg.msgType = (int)uiDefine.LOGIN_SELECT_CHARACTER;
        Global.mUIReceive.SendMessage("uiToui", msg);
        mTarget.SendMessage("SetCharacterName", mCharacterName);
        mTarget.SendMessage("StartGame");
    }

    public void ShowLogin()
    {
        // Sends `LOGIN_SELECT_CHARACTER` and then `LOGIN_BULLENTIN` through `uiToui`, reusing one
        // message object as `AddCharater` does.
        GarteRel.Msgparam msg = new GarteRel.Msgparam();
        msg.msgType = (int)uiDefine.LOGIN_SELECT_CHARACTER;
        Global.mUIReceive.SendMessage("uiToui", msg);
        msg.msgType = (int)uiDefine.LOGIN_BULLENTIN;
        msg.param = null;
        Global.mUIReceive.SendMessage("uiToui", msg);
    }
    /// <summary>
    /// 请求公告信息
    /// </summary>
    public void ShowNotice()
    {
        // Disables the notice button's collider for 2 seconds so repeated clicks cannot send
        // repeated bulletin requests.
        mGonggaoBox.enabled = false;
        // Invoked by name; renaming `ResetGonggaoBox` would leave the collider disabled.
        Invoke("ResetGonggaoBox", 2);
        _loginController.GetBullentin(false);
    }
    private void ResetGonggaoBox()
    {
        mGonggaoBox.enabled = true;
    }
    public void SelectCharater1()
    {
        mCharacterIndex = 0;
        ChangeState(0);
    }

    public void SelectCharater2()
    {
        mCharacterIndex = 1;
        ChangeState(1);
    }

    public void SelectCharater3()
    {
        mCharacterIndex = 2;
        ChangeState(2);
    }

    public void SelectCharater4()
    {
        mCharacterIndex = 3;
        ChangeState(3);
    }

    private void PlaySound()
    {
        Global.OpenCloseSound();
    }
    /// <summary>
    /// Looked up lazily from `Global.mUIReceive` before each use; its `JiaZai` object is shown
    /// while the portrait is hidden.
    /// </summary>
    UIMsgReceive _uiMsgRec;
    /// <summary>
    /// 显示角色
    /// </summary>
    void ShowCharacter()
    {
        // Target of the delayed `Invoke`: hides `JiaZai` and shows the portrait parent that the
        // selection code hid.
        if (_uiMsgRec == null)
        {
            _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        }
        _uiMsgRec.JiaZai.SetActive(false);
        mSelectCharacterImage.transform.parent.gameObject.SetActive(true);
    }

    public class Tip
    {
        private GameObject level;
        private GameObject zhiYe;
        private GameObject icon;
        private GameObject CreateCharater;
        private GameObject ji;
    }
}
