/*
 * Drives a settings window with four tabs (hook, UI, effect, music). Each tab click restyles the
 * four tab sprites and shows or hides the extra buttons and the line. It then hides the sub-panel
 * that mState names through ClosePanel, records the new tab in mState and shows that tab's panel,
 * so mState tracks the panel on screen. comeback_Click passes a reset to the active tab's panel
 * component. The role and account handlers post a message to Global.mUIReceive and clear
 * DisplayMap.mIsAutoLogin.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tab identifiers stored in mState; the values 0 to 3 match the indices in mBgList that each tab
/// highlights.
/// </summary>
public class SettingState
{
    public const int HOOK = 0;
    public const int UI = 1;
    public const int EFFECT = 2;
    public const int MUSIC = 3;
}

public class SettingPanelController : MonoBehaviour {
	/// <summary>
	/// Starts as UI to match the panel that Start shows; ClosePanel reads it to decide which panel
	/// to hide.
	/// </summary>
	private int mState = SettingState.UI;
	private Recieve m_recieve;
	
	public List<UISprite> mBgList;
	public List<GameObject> mButtonList;
	public GameObject mLine;
	UIMsgReceive _uiMsgRec;

	public GameObject EffectSettingPanel;
	public GameObject MusicSettingPanel;
	public GameObject UISettingPanel;

    public GameObject HookPanel;
    /// <summary>
    /// Cached in Start; it is null if the HookPanel object has no HookPanel component, which is why
    /// the tab handlers check it before calling BackSetting.
    /// </summary>
    private HookPanel _hookPanel;

    void Start()
    {
        _hookPanel = HookPanel.GetComponent<HookPanel>();
        UISettingPanel.SetActive(true);
        mState = SettingState.UI;
        HookPanel.SetActive(false);
        EffectSettingPanel.SetActive(false);
        MusicSettingPanel.SetActive(false);
        // Both lookups run once here, so an active object named AF_Recieve must exist in the scene
        // when Start runs.
        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        m_recieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();

    }

    void Update()
    {
    
    }

    //挂机设置界面按钮点击函数
    public void Click_Hook()
    {

        // Exactly one of the four tab backgrounds gets the selected sprite, by tab index, so
        // mBgList needs at least four entries.
        mBgList[0].spriteName = "biapqian_a";
        mBgList[1].spriteName = "biapqian_b";
        mBgList[2].spriteName = "biapqian_b";
        mBgList[3].spriteName = "biapqian_b";
        // MakePixelPerfect resizes each widget to the pixel size of its newly assigned sprite.
        foreach (UISprite sp in mBgList)
        {
            sp.MakePixelPerfect();
        }
        // The hook tab hides every extra button and the line, unlike the other three tabs.
        foreach (GameObject go in mButtonList)
        {
            go.SetActive(false);
        }

        mLine.SetActive(false);
        // ClosePanel hides the previous tab's panel using the old mState, so it must run before
        // mState is set to HOOK.
        ClosePanel();
        mState = SettingState.HOOK;
        HookPanel.SetActive(true);
    }

    //UI界面设置界面按钮点击函数
    public void Click_UI()
    {
        // Leaving any tab for this one lets the hook panel run BackSetting first; the same call
        // appears in the effect and music handlers.
        if (_hookPanel != null)
        {
            _hookPanel.BackSetting();
        }
        mBgList[0].spriteName = "biapqian_b";
        mBgList[1].spriteName = "biapqian_a";
        mBgList[2].spriteName = "biapqian_b";
        mBgList[3].spriteName = "biapqian_b";
        foreach (UISprite sp in mBgList)
        {
            sp.MakePixelPerfect();
        }
        // The UI tab shows every extra button, including any past index 3.
        foreach (GameObject go in mButtonList)
        {
            go.SetActive(true);
        }

        mLine.SetActive(true);
        ClosePanel();
        mState = SettingState.UI;
        UISettingPanel.SetActive(true);
    }

    //特效与人数界面按钮点击函数
    void Click_Effect()
    {
        if (_hookPanel != null)
        {
            _hookPanel.BackSetting();
        }
        mBgList[0].spriteName = "biapqian_b";
        mBgList[1].spriteName = "biapqian_b";
        mBgList[2].spriteName = "biapqian_a";
        mBgList[3].spriteName = "biapqian_b";
        foreach (UISprite sp in mBgList)
        {
            sp.MakePixelPerfect();
        }
        // Hides buttons 0 and 1 and shows 2 and 3; a button past index 3 keeps its current state.
        // Click_Music uses the same split.
        for(int i=0;i<mButtonList.Count;i++)
        {
            switch(i)
            {
                case 0:
                case 1:
                    mButtonList[i].SetActive(false);
                    break;
                case 2:
                case 3:
                    mButtonList[i].SetActive(true);
                    break;
            }
        }

        mLine.SetActive(true);
        ClosePanel();
        mState = SettingState.EFFECT;
        EffectSettingPanel.SetActive(true);
    }

    //音乐界面按钮点击函数
    public void Click_Music()
    {
        if (_hookPanel != null)
        {
            _hookPanel.BackSetting();
        }
        mBgList[0].spriteName = "biapqian_b";
        mBgList[1].spriteName = "biapqian_b";
        mBgList[2].spriteName = "biapqian_b";
        mBgList[3].spriteName = "biapqian_a";
        foreach (UISprite sp in mBgList)
        {
            sp.MakePixelPerfect();
        }

        for (int i = 0; i < mButtonList.Count; i++)
        {
            switch (i)
            {
                case 0:
                case 1:
                    mButtonList[i].SetActive(false);
                    break;
                case 2:
                case 3:
                    mButtonList[i].SetActive(true);
                    break;
            }
        }

        mLine.SetActive(true);
        ClosePanel();
        mState = SettingState.MUSIC;
        MusicSettingPanel.SetActive(true);
    }

    //关闭左边背景板底下的控制子界面
    public void ClosePanel()
    {
        // Hides only the panel for the current mState; a value outside 0 to 3 hides nothing.
        switch (mState)
        {
            case SettingState.HOOK:
                HookPanel.SetActive(false);
                break;
            case SettingState.UI:
                UISettingPanel.SetActive(false);
                break;
            case SettingState.EFFECT:
                EffectSettingPanel.SetActive(false);
                break;
            case SettingState.MUSIC:
                MusicSettingPanel.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// 切换角色
    /// </summary>
    void ChangeRoleButton_Click()
    {
        // The request goes through the uiToui handler on Global.mUIReceive as a Msgparam carrying
        // only a message type, and auto login is cleared afterwards.
        GarteRel.Msgparam param = new GarteRel.Msgparam() { msgType = 5633 };
        Global.mUIReceive.SendMessage("uiToui", param);
        DisplayMap.mIsAutoLogin = false;
    }

    /// <summary>
    /// 切换账号
    /// </summary>
    void ChangeAccoutButton_Click()
    {
        // Same path as ChangeRoleButton_Click, differing only in msgType.
        GarteRel.Msgparam param = new GarteRel.Msgparam() { msgType = 5632 };
        Global.mUIReceive.SendMessage("uiToui", param);
        DisplayMap.mIsAutoLogin = false;
    }

    void comeback_Click()
    {
        // Resets only the active tab's panel, and only while its object is active; HOOK has no
        // case, so nothing is reset on the hook tab.
        switch (mState)
        {
            
            case SettingState.UI:
                if (UISettingPanel.activeSelf)
                {
                    UISettingPanel ui = UISettingPanel.GetComponent<UISettingPanel>();
                    ui.comeback_Click();
                }
                break;
            case SettingState.EFFECT:
                if (EffectSettingPanel.activeSelf)
                {
                    EffectSettingPanel effect = EffectSettingPanel.GetComponent<EffectSettingPanel>();
                    effect.comeback_Click();
                }
                break;
            case SettingState.MUSIC:
                if (MusicSettingPanel.activeSelf)
                {
                    MusicSettingPanel music = MusicSettingPanel.GetComponent<MusicSettingPanel>();
                    music.comeback_Click();
                }
                break;
        }
    }

    //点击账号中心button函数
    void PersonalCentreButton_Click()
    {
        // Delegates to the Recieve component found in Start.
        m_recieve.OpenAccountsManager();
    }
}
