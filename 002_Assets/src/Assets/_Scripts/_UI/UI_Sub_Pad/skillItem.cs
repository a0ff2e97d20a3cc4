/*
 * Fills one skill row in a list and handles its buttons. init writes the labels, experience
 * slider, stars and type badge, and records isactive and the display strings that skillDrag reads.
 * SetOtherButton sets the equip or unequip sprite, which FitOutSkill later reads to choose between
 * selecting the skill and removing it.
 */
using UnityEngine;
using System.Collections.Generic;

public class skillItem : MonoBehaviour
{
    public UILabel uName;
    public UILabel uLevel;
    public UILabel uNeedMagic;
    public UILabel uCDTime;
    public UILabel uNeedLevel;
    public UILabel uExplanation;
    public UIButtonMessage OtherButton;
    public UISprite OtherSpr;
    public GameObject BuyButton;
    public UITexture spr;
    public UISlider Exp;
    public UISprite Skill_Type;
    public Skill _Skill;
    public RotaryContrillers _RotaryContrillers;
    public List<GameObject> StarArr = new List<GameObject>();
    public int id;
    public bool isactive;
    public Transform SkillPanel;
    string STR_LEVEL = "等级 ";
    public string str_name = string.Empty;
    public string str_level = string.Empty;
    public string str_exp = string.Empty;
    public string str_param = string.Empty;
    public string str_type = string.Empty;

    /// <summary>
    /// id is read but not assigned here, so it must already be set for the special badge check to
    /// match.
    /// </summary>
    public void init(string _name, int _level, float _exp, string param, float type, bool _isactive, int _NeedLevel, int _CDTime, int _NeedMagic, int star, Transform spTransform)
    {
        SkillPanel = spTransform;
        uName.text = _name;
        // A level of -1 is shown as level 1.
        uLevel.text = _level != -1 ? STR_LEVEL + _level.ToString() : STR_LEVEL + "1";
        if (_exp <= 0)
        {
            Exp.sliderValue = 0;
        }
        else
        {
            Exp.sliderValue = _exp;
        }
        uNeedMagic.text = "魔法消耗 [ffffff]" + _NeedMagic + "[-]";
        // A negative magic cost hides the cost label; a cost of zero still shows it.
        if (_NeedMagic < 0)
        {
            uNeedMagic.gameObject.SetActive(false);
        }
        else
        {
            uNeedMagic.gameObject.SetActive(true);
        }
        uCDTime.text = "冷却时间 [ffffff]" + _CDTime + "[-]";
        uCDTime.gameObject.SetActive(true);
        // Turns on the first star entries; for example, star 3 with five entries enables indices 0
        // to 2. Later entries are left as they were.
        for (int i = 0; i < StarArr.Count; i++)
        {
            if (star > 0)
            {
                StarArr[i].SetActive(true);
                star--;
            }
            else
                break;
        }
        str_name = _name;
        str_level = uLevel.text;
        if (_isactive)
        {
            uNeedLevel.gameObject.SetActive(false);
            OtherButton.gameObject.SetActive(true);
        }
        else
        {
            OtherButton.gameObject.SetActive(false);
            if (_NeedLevel > 0)
            {
                uNeedLevel.text = _NeedLevel + "级可学";
                uNeedLevel.gameObject.SetActive(true);
            }
            else
            {
                uNeedLevel.gameObject.SetActive(false);
            }
            // Unlearned skills have their icon dimmed to 20% grey.
            spr.color = new Color(0.2f, 0.2f, 0.2f);
        }
        isactive = _isactive;
        str_param = param;
        uExplanation.text = param;
        // For ids 514, 414 and 106 this branch wins over type. A learned skill shows OtherButton,
        // and an unlearned one shows BuyButton instead.
        if (id == 514 || id == 414 || id == 106)//技能图标类型需要演示
        {
            Skill_Type.spriteName = "zhong";
            Skill_Type.transform.localScale = new Vector3(75, 75, 1);
            Skill_Type.transform.localPosition = new Vector3(-207, -31, -12);
            OtherButton.gameObject.SetActive(true);
            if (!_isactive)
            {
                OtherButton.gameObject.SetActive(false);
                BuyButton.SetActive(true);
            }
        }
        else if (type == 0)
        {
            Skill_Type.spriteName = "zhu";
        }
        else
        {
            // Any nonzero type uses this badge and hides OtherButton, even for a learned skill.
            Skill_Type.spriteName = "pei";
            OtherButton.gameObject.SetActive(false);
        }
    }
    public void SetOtherButton(int Stat)
    {
        if (Stat == 0)
        {
            OtherSpr.spriteName = "zhuangbei_a";
        }
        else
        {
            OtherSpr.spriteName = "xiexia_a";
        }
    }

    void OnClick()
    {
    }
    void FitOutSkill()
    {
        // The sprite name set by SetOtherButton acts as the equip state: the equip sprite selects
        // the skill, and anything else removes it.
        if (OtherSpr.spriteName == "zhuangbei_a")
        {
            _Skill.TrySkillSelect(id);
        }
        else
        {
            _Skill.removeRotaryButton(id);
        }
    }
    private void BuySkill()
    {
        // Sends a buy-skill window request through the global UI receiver; the message carries no
        // skill id.
        GarteRel.Msgparam mMsgparam = new GarteRel.Msgparam();
        mMsgparam.msgType = (int)Global.Windows.IsBuySkill;
        Global.mUIReceive.SendMessage("uiToui", mMsgparam);
    }
}
