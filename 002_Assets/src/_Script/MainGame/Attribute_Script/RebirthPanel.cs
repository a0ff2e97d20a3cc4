/*
 * Shows the main character's rebirth figures and lets the player stage attribute point allocations
 * before sending them in one call. The nine add counters hold staged clicks; Update_Label_NowNum
 * multiplies them by the character's per-attribute increments, and both label lists use indexes 0
 * to 8 for DC, MC, SC, AC, MAC, Dodge, Accuracy, max HP and max MP. A bulk add runs addPoints,
 * which records TargetID and shows the cap, then EnterAddPanel, which repeats addPoint and closes.
 * Other panels confirm a point reset, extra rebirths and rebirth itself, each checking coins or
 * level first.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;
using GarteRel;

public class RebirthPanel : MonoBehaviour
{
    public UILabel Label_Surplus;
    public UILabel Label_NowRebLevel;
    public UILabel Label_nextLevel;
    public UILabel Label_addAttribute;
    public UILabel Label_loseLevel;
    public UILabel Label_SuccessChance;
    public UILabel Label_handselReb;
    public UILabel Label_SurplusReb;
    public UILabel Label_RebNeedGameMoney;

    public GameObject AddsPanel;
    public UILabel Label_AddsInput;
    public UILabel Label_AddsMax;

    public GameObject ClearPointPanel;
    public GameObject AddRebNumPanel;
    public UILabel Label_AddRebInput;

    

    /// <summary>
    /// Both lists must hold at least nine labels, indexed in the attribute order used by the
    /// switches below.
    /// </summary>
    public List<UILabel> Label_AllNum = new List<UILabel>();
    public List<UILabel> Label_NowNum = new List<UILabel>();

    /// <summary>
    /// Attribute index chosen by addPoints for a bulk add; -1 means none, and addPoint changes no
    /// counter for it.
    /// </summary>
    int TargetID=-1;//目标ID
    /// <summary>
    /// Each add field counts staged clicks, not points: the points spent on an attribute are its
    /// count times the character's matching Incr value, and all return to zero in EnterPoint.
    /// </summary>
    int addDc =0 ;
    int addMc =0 ;
    int addSc = 0;
    int addAc = 0;
    int addMAc =0 ;
    int addDodge =0 ;
    int addAccuracy = 0;
    int addMaxHP = 0;
    int addMaxMP = 0;

    //public function
    public void SetDate()
    {
        // The cast requires mMainCharacter to be an InterGhost, or it throws before any label is
        // filled.
        Label_NowRebLevel.text = ((InterGhost)Global.mInterClient.mMainCharacter).mRebornLevel.ToString()+"转";
        Label_Surplus.text = (Global.mInterClient.mMainCharacter.mRebornPropsPoint).ToString();
        Label_nextLevel.text = (Global.mInterClient.mMainCharacter.mNeedLevel).ToString();
        Label_addAttribute.text = "+"+(Global.mInterClient.mMainCharacter.mAddAttrPoint).ToString();
        Label_loseLevel.text = (Global.mInterClient.mMainCharacter.mDownLevel).ToString();
        Label_SuccessChance.text = (Global.mInterClient.mMainCharacter.mRebornSuccessProb).ToString();
        Label_handselReb.text = (Global.mInterClient.mMainCharacter.mGiftRebornTimes).ToString();
        Label_SurplusReb.text = (Global.mInterClient.mMainCharacter.mRemainRebornTimes).ToString();
        Label_RebNeedGameMoney.text = (Global.mInterClient.mMainCharacter.mRebornNeedGameMoney).ToString();

        Label_AllNum[0].text = (Global.mInterClient.mMainCharacter.mDCReb).ToString();
        Label_AllNum[1].text = (Global.mInterClient.mMainCharacter.mMCReb).ToString();
        Label_AllNum[2].text = (Global.mInterClient.mMainCharacter.mSCReb).ToString();
        Label_AllNum[3].text = (Global.mInterClient.mMainCharacter.mACReb).ToString();
        Label_AllNum[4].text = (Global.mInterClient.mMainCharacter.mMACReb).ToString();
        Label_AllNum[5].text = (Global.mInterClient.mMainCharacter.mDodgeReb).ToString();
        Label_AllNum[6].text = (Global.mInterClient.mMainCharacter.mAccuracyReb).ToString();
        Label_AllNum[7].text = (Global.mInterClient.mMainCharacter.mHPMAXReb).ToString();
        Label_AllNum[8].text = (Global.mInterClient.mMainCharacter.mMPMAXReb).ToString();

        Update_Label_NowNum();
    }
    //private function
    void Update_Label_NowNum()
    {
        // Each label shows staged points over the per-click increment: with addDc at 3 and
        // IncrDCPoint at 2, the DC label reads 6/2.
        Label_NowNum[0].text = (addDc * Global.mInterClient.mMainCharacter.IncrDCPoint).ToString() + "/" + Global.mInterClient.mMainCharacter.IncrDCPoint;
        Label_NowNum[1].text = (addMc * Global.mInterClient.mMainCharacter.IncrMCPoint).ToString() + "/" + Global.mInterClient.mMainCharacter.IncrMCPoint;
        Label_NowNum[2].text = (addSc * Global.mInterClient.mMainCharacter.IncrSCPoint).ToString() + "/" + Global.mInterClient.mMainCharacter.IncrSCPoint;
        Label_NowNum[3].text = (addAc * Global.mInterClient.mMainCharacter.IncrACPoint).ToString() + "/" + Global.mInterClient.mMainCharacter.IncrACPoint;
        Label_NowNum[4].text = (addMAc * Global.mInterClient.mMainCharacter.IncrMACPoint).ToString() + "/" + Global.mInterClient.mMainCharacter.IncrMACPoint;
        Label_NowNum[5].text = (addDodge * Global.mInterClient.mMainCharacter.IncrDodgePoint).ToString() + "/" + Global.mInterClient.mMainCharacter.IncrDodgePoint;
        Label_NowNum[6].text = (addAccuracy * Global.mInterClient.mMainCharacter.IncrAccuracyPoint).ToString() + "/" + Global.mInterClient.mMainCharacter.IncrAccuracyPoint;
        Label_NowNum[7].text = (addMaxHP * Global.mInterClient.mMainCharacter.IncrHPMAXPoint).ToString() + "/" + Global.mInterClient.mMainCharacter.IncrHPMAXPoint;
        Label_NowNum[8].text = (addMaxMP * Global.mInterClient.mMainCharacter.IncrMPMAXPoint).ToString() + "/" + Global.mInterClient.mMainCharacter.IncrMPMAXPoint;
    }

    void addPoint(int id)
    {
        // Unknown ids, including the -1 TargetID left by CloseAddPanels, change no counter but
        // still refresh the labels.
        switch (id)
        {
            case 0://DC
                this.addDc += 1;
                break;
            case 1:
                this.addMc += 1;
                break;
            case 2:
                this.addSc += 1;
                break;
            case 3:
                this.addAc += 1;
                break;
            case 4:
                this.addMAc += 1;
                break;
            case 5:
                this.addDodge += 1;
                break;
            case 6:
                this.addAccuracy += 1;
                break;
            case 7:
                this.addMaxHP += 1;
                break;
            case 8:
                this.addMaxMP += 1;
                break;
        }

        Update_Label_NowNum();
    }

    void addPoints(int id)
    {
        this.TargetID = id;
        AddsPanel.SetActive(true);
        int Max = 0;
        var c = Global.mInterClient.mMainCharacter;
        // Remaining points are the reborn point pool minus everything staged so far; with 10
        // points, 6 staged and IncrMCPoint at 2, remain is 4.
        int remain = c.mRebornPropsPoint - (addDc * c.IncrDCPoint + addMc * c.IncrMCPoint + addSc * c.IncrSCPoint
            + addAc * c.IncrACPoint + addMAc * c.IncrMACPoint + addDodge * c.IncrDodgePoint
            + addAccuracy * c.IncrAccuracyPoint + addMaxHP * c.IncrHPMAXPoint + addMaxMP * c.IncrMPMAXPoint);
        // Clamping keeps the cap from going negative when staged points already exceed the pool.
        if (remain < 0) remain = 0;
        //计算做大值
        switch (id)
        {
            case 0://DC
                // The cap is the whole number of clicks that fit in what remains, so the example
                // above gives Max 2; each increment must be nonzero, since integer division by
                // zero throws.
                Max = remain / Global.mInterClient.mMainCharacter.IncrDCPoint;
                break;
            case 1:
                Max = remain / Global.mInterClient.mMainCharacter.IncrMCPoint;
                break;
            case 2:
                Max = remain / Global.mInterClient.mMainCharacter.IncrSCPoint;
                break;
            case 3:
                Max = remain / Global.mInterClient.mMainCharacter.IncrACPoint;
                break;
            case 4:
                Max = remain / Global.mInterClient.mMainCharacter.IncrMACPoint;
                break;
            case 5:
                Max = remain / Global.mInterClient.mMainCharacter.IncrDodgePoint;
                break;
            case 6:
                Max = remain / Global.mInterClient.mMainCharacter.IncrAccuracyPoint;
                break;
            case 7:
                Max = remain / Global.mInterClient.mMainCharacter.IncrHPMAXPoint;
                break;
            case 8:
                Max = remain / Global.mInterClient.mMainCharacter.IncrMPMAXPoint;
                break;
        }

        // EnterAddPanel reads this label back as the limit, so it must hold a plain integer.
        Label_AddsMax.text = Max.ToString();
    }


    void EnterAddPanel()
    {
        // Both labels must parse as integers or int.Parse throws; a zero or negative entry passes
        // the check and stages nothing.
        int num = int.Parse(Label_AddsInput.text);
        int max = int.Parse(Label_AddsMax.text);
        if (num > max)
        {
            Global.Alert("输入错误");
            return;
        }
        // Calling addPoint once per unit keeps the counters and labels in step with single clicks.
        for (int i = 0; i < num; i++)
        {
            addPoint(TargetID);
        }
        CloseAddPanels();

    }

    void CloseAddPanels()
    {
        AddsPanel.SetActive(false);
        Label_AddsMax.text = "0";
        Label_AddsInput.text = "0";
        // With TargetID reset, a later EnterAddPanel that is not preceded by addPoints stages
        // nothing.
        TargetID = -1;
    }

    void EnterPoint()
    {
        // Code 101 sends the staged counts with accuracy passed before dodge, unlike the field
        // order, so keep this argument order when editing.
        Global.mInterClient.RebornAttributeChange(101, addDc, addMc, addSc, addAc, addMAc, addAccuracy, addDodge, addMaxHP, addMaxMP);
        // Counters reset as soon as the call returns, without waiting on any reply, so the staged
        // column drops back to zero.
        addDc = addMc = addSc = addAc = addMAc = addDodge = addAccuracy = addMaxHP = addMaxMP = 0;
        Update_Label_NowNum();
    }

    void ClearPoint()
    {
        ClearPointPanel.SetActive(true);
    }

    void EnterClearPoint()
    {
        // Code 100 with all-zero counts is sent only when the character holds at least 999 mVCoin;
        // the confirm panel closes on either branch.
        if (Global.mInterClient.mMainCharacter.mVCoin >= 999)
        {
            Global.mInterClient.RebornAttributeChange(100, 0, 0, 0, 0, 0, 0, 0, 0, 0);
        }
        else
        {
            Global.Alert("元宝不足，请充值");
        }
        CloseClearPoint();
    }

    void CloseClearPoint()
    {
        ClearPointPanel.SetActive(false);
    }

    void AddRebNum()
    {
        AddRebNumPanel.SetActive(true);
        Label_AddRebInput.text = "0";
    }

    void EnterAddRebNum()
    {
        int num = int.Parse(Label_AddRebInput.text);
        // The cost is 999 mVCoin per requested rebirth, so an input of 2 needs 1998.
        if (num * 999 > Global.mInterClient.mMainCharacter.mVCoin)
        {
            Global.Alert("元宝不足，请充值");
        }
        else
        {
           // Sends code 201 with mGiftRebornTimes plus one; when coins fall short, the panel stays
           // open.
           Global.mInterClient.RebornUpdate(201, Global.mInterClient.mMainCharacter.mGiftRebornTimes + 1);
            CloseAddRebNum();
        }
    }

    void CloseAddRebNum()
    {
        AddRebNumPanel.SetActive(false);
        Label_AddRebInput.text = "0";
    }

    void EnterReb()
    {
        // Rebirth is requested with code 201 and 0 only once mLevel reaches mNeedLevel; otherwise
        // an alert is shown and nothing is sent.
        if (((InterGhost)Global.mInterClient.mMainCharacter).mLevel >= Global.mInterClient.mMainCharacter.mNeedLevel)
        {
            Global.mInterClient.RebornUpdate(201, 0);
        }
        else
        {
            Global.Alert("你的等级不足，加油哦亲!~~~");
        }
    }
}
