/*
 * Keeps a settings panel's indicator objects, the PlayerPrefs store and static fields on
 * DisplayMap in step for five colored effect switches, three on/off options and a four-way
 * shown-player limit. Start reads the saved values and shows the matching indicators. Each Select
 * method changes one choice and writes the indicator, the saved key and the DisplayMap field
 * together; some then ask DisplayMap to refresh. The toggle methods take an indicator's activeSelf
 * as the current value, so they read it before changing anything. comeback_Click returns every
 * choice to a fixed default.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectSettingPanel : MonoBehaviour
{
    /// <summary>
    /// Five effect indicators in fixed order: index 0 blue, 1 purple, 2 golden, 3 orange, 4 red. An
    /// active object means that effect is on.
    /// </summary>
    public List<GameObject> mEffectButtonList;
    /// <summary>
    /// Four limit indicators, with exactly one active after any limit Select call: index 0 stands
    /// for -1, 1 for 20, 2 for 50 and 3 for 0.
    /// </summary>
    public List<GameObject> mPeopleNumButtonList;
    public GameObject mOneNPCFlag;
    public GameObject mOnePlayerFlag;
    public GameObject mHideWingFlag;

    /// <summary>
    /// Effect keys count as on when absent, while the three option keys count as off when absent or
    /// holding anything but 1. For effects and options Start sets only the indicator objects and
    /// writes none of the matching DisplayMap fields.
    /// </summary>
    void Start()
    {
        // A missing key or a stored 1 shows the blue indicator, and any other stored integer, such
        // as 0, hides it. The same rule repeats for the other four colors without writing the key
        // back.
        if (!PlayerPrefs.HasKey("blue_effect_flag") || PlayerPrefs.GetInt("blue_effect_flag") == 1)
        {
            mEffectButtonList[0].SetActive(true);
        }
        else
        {
            mEffectButtonList[0].SetActive(false);
        }

        if (!PlayerPrefs.HasKey("purple_effect_flag") || PlayerPrefs.GetInt("purple_effect_flag") == 1)
        {
            mEffectButtonList[1].SetActive(true);
        }
        else
        {
            mEffectButtonList[1].SetActive(false);
        }

        if (!PlayerPrefs.HasKey("golden_effect_flag") || PlayerPrefs.GetInt("golden_effect_flag") == 1)
        {
            mEffectButtonList[2].SetActive(true);
        }
        else
        {
            mEffectButtonList[2].SetActive(false);
        }

        if (!PlayerPrefs.HasKey("orange_effect_flag") || PlayerPrefs.GetInt("orange_effect_flag") == 1)
        {
            mEffectButtonList[3].SetActive(true);
        }
        else
        {
            mEffectButtonList[3].SetActive(false);
        }

        if (!PlayerPrefs.HasKey("red_effect_flag") || PlayerPrefs.GetInt("red_effect_flag") == 1)
        {
            mEffectButtonList[4].SetActive(true);
        }
        else
        {
            mEffectButtonList[4].SetActive(false);
        }
        // Unlike the effects, this option is on only when the key exists and holds 1. Otherwise 0
        // is written back, so the key exists after the first run; the next two options follow the
        // same rule.
        if (PlayerPrefs.HasKey("oneNPC_flag") && PlayerPrefs.GetInt("oneNPC_flag") == 1)
        {
            mOneNPCFlag.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("oneNPC_flag", 0);
            mOneNPCFlag.SetActive(false);
        }

        if (PlayerPrefs.HasKey("onePlayer_flag") && PlayerPrefs.GetInt("onePlayer_flag") == 1)
        {
            mOnePlayerFlag.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("onePlayer_flag", 0);
            mOnePlayerFlag.SetActive(false);
        }

        if (PlayerPrefs.HasKey("hideWing_flag") && PlayerPrefs.GetInt("hideWing_flag") == 1)
        {
            mHideWingFlag.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("hideWing_flag", 0);
            mHideWingFlag.SetActive(false);
        }

        // A missing key is treated as 20 and saved, and only this branch also sets
        // DisplayMap.mShowPlayerNum. A stored value other than 20, 50, -1 or 0 matches no branch,
        // so all four indicators keep their scene state.
        if (!PlayerPrefs.HasKey("show_player_num") || PlayerPrefs.GetInt("show_player_num") == 20)
        {
            PlayerPrefs.SetInt("show_player_num", 20);
            DisplayMap.mShowPlayerNum = 20;
            mPeopleNumButtonList[0].SetActive(false);
            mPeopleNumButtonList[1].SetActive(true);
            mPeopleNumButtonList[2].SetActive(false);
            mPeopleNumButtonList[3].SetActive(false);
        }
        else if (PlayerPrefs.GetInt("show_player_num") == 50)
        {
            mPeopleNumButtonList[0].SetActive(false);
            mPeopleNumButtonList[1].SetActive(false);
            mPeopleNumButtonList[2].SetActive(true);
            mPeopleNumButtonList[3].SetActive(false);
        }
        else if (PlayerPrefs.GetInt("show_player_num") == -1)
        {
            mPeopleNumButtonList[0].SetActive(true);
            mPeopleNumButtonList[1].SetActive(false);
            mPeopleNumButtonList[2].SetActive(false);
            mPeopleNumButtonList[3].SetActive(false);
        }
        else if (PlayerPrefs.GetInt("show_player_num") == 0)
        {
            mPeopleNumButtonList[0].SetActive(false);
            mPeopleNumButtonList[1].SetActive(false);
            mPeopleNumButtonList[2].SetActive(false);
            mPeopleNumButtonList[3].SetActive(true);
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Flips the blue effect using the indicator's activeSelf as the current value. If it is
    /// active, the indicator is hidden, 0 is saved and the DisplayMap flag becomes false; otherwise
    /// the reverse happens. SelectPurple, SelectGolden, SelectOrange and SelectRed do the same on
    /// indices 1 to 4 with their own keys and flags.
    /// </summary>
    private void SelectBlue()
    {
        if (mEffectButtonList[0].activeSelf)
        {
            mEffectButtonList[0].SetActive(false);
            PlayerPrefs.SetInt("blue_effect_flag", 0);
            DisplayMap.mBlueEffectFlag = false;
        }
        else
        {
            mEffectButtonList[0].SetActive(true);
            PlayerPrefs.SetInt("blue_effect_flag", 1);
            DisplayMap.mBlueEffectFlag = true;
        }
    }

    private void SelectPurple()
    {
        if (mEffectButtonList[1].activeSelf)
        {
            mEffectButtonList[1].SetActive(false);
            PlayerPrefs.SetInt("purple_effect_flag", 0);
            DisplayMap.mPurpleEffectFlag = false;
        }
        else
        {
            mEffectButtonList[1].SetActive(true);
            PlayerPrefs.SetInt("purple_effect_flag", 1);
            DisplayMap.mPurpleEffectFlag = true;
        }
    }

    private void SelectGolden()
    {
        if (mEffectButtonList[2].activeSelf)
        {
            mEffectButtonList[2].SetActive(false);
            PlayerPrefs.SetInt("golden_effect_flag", 0);
            DisplayMap.mGoldenEffectFlag = false;
        }
        else
        {
            mEffectButtonList[2].SetActive(true);
            PlayerPrefs.SetInt("golden_effect_flag", 1);
            DisplayMap.mGoldenEffectFlag = true;
        }
    }
    
    private void SelectOrange()
    {
        if (mEffectButtonList[3].activeSelf)
        {
            mEffectButtonList[3].SetActive(false);
            PlayerPrefs.SetInt("orange_effect_flag", 0);
            DisplayMap.mOrangeEffectFlag = false;
        }
        else
        {
            mEffectButtonList[3].SetActive(true);
            PlayerPrefs.SetInt("orange_effect_flag", 1);
            DisplayMap.mOrangeEffectFlag = true;
        }
    }

    private void SelectRed()
    {
        if (mEffectButtonList[4].activeSelf)
        {
            mEffectButtonList[4].SetActive(false);
            PlayerPrefs.SetInt("red_effect_flag", 0);
            DisplayMap.mRedEffectFlag = false;
        }
        else
        {
            mEffectButtonList[4].SetActive(true);
            PlayerPrefs.SetInt("red_effect_flag", 1);
            DisplayMap.mRedEffectFlag = true;
        }
    }

    /// <summary>
    /// Shows only indicator 0, saves -1 and copies it to DisplayMap. The three other limit methods
    /// follow the same order with 20, 50 and 0.
    /// </summary>
    public void SelectNoLimit()
    {
        mPeopleNumButtonList[0].SetActive(true);
        mPeopleNumButtonList[1].SetActive(false);
        mPeopleNumButtonList[2].SetActive(false);
        mPeopleNumButtonList[3].SetActive(false);
        PlayerPrefs.SetInt("show_player_num", -1);
        DisplayMap.mShowPlayerNum = -1;
        // Comes last, after both the saved key and the static field already hold the new limit.
        DisplayMap.mLayerMid.SetHidePlayer();
    }

    public void SelectLimit_20()
    {
        mPeopleNumButtonList[0].SetActive(false);
        mPeopleNumButtonList[1].SetActive(true);
        mPeopleNumButtonList[2].SetActive(false);
        mPeopleNumButtonList[3].SetActive(false);
        PlayerPrefs.SetInt("show_player_num", 20);
        DisplayMap.mShowPlayerNum = 20;
        DisplayMap.mLayerMid.SetHidePlayer();
    }

    public void SelectLimit_50()
    {
        mPeopleNumButtonList[0].SetActive(false);
        mPeopleNumButtonList[1].SetActive(false);
        mPeopleNumButtonList[2].SetActive(true);
        mPeopleNumButtonList[3].SetActive(false);
        PlayerPrefs.SetInt("show_player_num", 50);
        DisplayMap.mShowPlayerNum = 50;
        DisplayMap.mLayerMid.SetHidePlayer();
    }

    public void SelectLimit_0()
    {
        mPeopleNumButtonList[0].SetActive(false);
        mPeopleNumButtonList[1].SetActive(false);
        mPeopleNumButtonList[2].SetActive(false);
        mPeopleNumButtonList[3].SetActive(true);
        PlayerPrefs.SetInt("show_player_num", 0);
        DisplayMap.mShowPlayerNum = 0;
        DisplayMap.mLayerMid.SetHidePlayer();
    }

    /// <summary>
    /// Flips the one-NPC option from its indicator state, saves 1 or 0 and sets
    /// DisplayMap.mUseNPCLast to match. It then calls RefreshGhostCloth(500, 0) whichever way the
    /// option went.
    /// </summary>
    public void SelectOneNPC()
    {
        if (mOneNPCFlag.activeSelf)
        {
            PlayerPrefs.SetInt("oneNPC_flag", 0);
            DisplayMap.mUseNPCLast = false;
            mOneNPCFlag.SetActive(false);
        }
        else
        {
            PlayerPrefs.SetInt("oneNPC_flag", 1);
            DisplayMap.mUseNPCLast = true;
            mOneNPCFlag.SetActive(true);
        }
		DisplayMap.RefreshGhostCloth(500, 0);
    }

    public void SelectOnePlayer()
    {
        if (mOnePlayerFlag.activeSelf)
        {
            PlayerPrefs.SetInt("onePlayer_flag", 0);
            DisplayMap.mUsePlayerLast = false;
            mOnePlayerFlag.SetActive(false);
        }
        else
        {
            PlayerPrefs.SetInt("onePlayer_flag", 1);
            DisplayMap.mUsePlayerLast = true;
            mOnePlayerFlag.SetActive(true);
        }
        // After every flip, on or off, the refresh runs four times with first argument 501 and
        // second arguments 0 through 3.
        DisplayMap.RefreshGhostCloth(501, 0);
        DisplayMap.RefreshGhostCloth(501, 1);
        DisplayMap.RefreshGhostCloth(501, 2);
        DisplayMap.RefreshGhostCloth(501, 3);

    }

    /// <summary>
    /// Uses the same flip pattern for the wing option. It makes only the RefreshGhostCloth(501, 2)
    /// call, which is one of the four calls SelectOnePlayer makes.
    /// </summary>
    public void SelectHideWing()
    {
        if (mHideWingFlag.activeSelf)
        {
            PlayerPrefs.SetInt("hideWing_flag", 0);
            DisplayMap.mHideWing = false;
            mHideWingFlag.SetActive(false);
        }
        else
        {
            PlayerPrefs.SetInt("hideWing_flag", 1);
            DisplayMap.mHideWing = true;
            mHideWingFlag.SetActive(true);
        }
        DisplayMap.RefreshGhostCloth(501, 2);
    }

    /// <summary>
    /// Restores defaults: all five effects on and the three options off, each written to its
    /// indicator, PlayerPrefs and DisplayMap. The limit goes to 50, while Start's default for a
    /// missing limit key is 20.
    /// </summary>
    public void comeback_Click()
    {
        mEffectButtonList[0].SetActive(true);
        mEffectButtonList[1].SetActive(true);
        mEffectButtonList[2].SetActive(true);
        mEffectButtonList[3].SetActive(true);
        mEffectButtonList[4].SetActive(true);
        mOnePlayerFlag.SetActive(false);
        mOneNPCFlag.SetActive(false);
        mHideWingFlag.SetActive(false);

        PlayerPrefs.SetInt("hideWing_flag", 0);
        PlayerPrefs.SetInt("onePlayer_flag", 0);
        PlayerPrefs.SetInt("oneNPC_flag", 0);
        PlayerPrefs.SetInt("blue_effect_flag", 1);
        PlayerPrefs.SetInt("purple_effect_flag", 1);
        PlayerPrefs.SetInt("golden_effect_flag", 1);
        PlayerPrefs.SetInt("orange_effect_flag", 1);
        PlayerPrefs.SetInt("red_effect_flag", 1);

        DisplayMap.mHideWing = false;
        DisplayMap.mUseNPCLast = false;
        DisplayMap.mUsePlayerLast = false;
        DisplayMap.mBlueEffectFlag = true;
        DisplayMap.mPurpleEffectFlag = true;
        DisplayMap.mGoldenEffectFlag = true;
        DisplayMap.mOrangeEffectFlag = true;
        DisplayMap.mRedEffectFlag = true;

        // SelectLimit_50 sets the indicators, saves 50, sets DisplayMap.mShowPlayerNum and calls
        // SetHidePlayer. The two lines after it write the same 50 again.
        SelectLimit_50();
        PlayerPrefs.SetInt("show_player_num", 50);
        DisplayMap.mShowPlayerNum = 50;
    }
   
}
