/*
 * Lets the player set the joystick side and two camera zoom levels, and persists them in
 * PlayerPrefs. Start loads the stored side and the slider positions. Every frame, Update copies
 * both slider values into the UI and main camera orthographic sizes, PlayerPrefs and DisplayMap
 * fields, and writes any side change flagged by ChangDirButton_Click. comeback_Click restores the
 * left side, computes default camera sizes from the screen and then reloads the sliders from them.
 */
using UnityEngine;

public class UISettingPanel : MonoBehaviour
{
    public int SettingsPanelStatus;
    public UICheckbox[] checkBox;
    public GameObject[] ChangeDirPanel;
	
    /// <summary>
    /// Static, so other scripts can read these without a reference; Start resets the first two each
    /// time a panel instance starts.
    /// </summary>
    public static bool isShowJoystick;
	public static bool isCheckJoystatic;
	public static bool isLeftDir = true;
	/// <summary>
	/// Set by ChangDirButton_Click and cleared by Update after it stores the new side and swaps the
	/// visuals on the next frame.
	/// </summary>
	private bool isChangDir = false;
	
	private GamePanelController gameController;
    void Start()
    {
        m_recieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
        gameController = FindObjectOfType(typeof(GamePanelController)) as GamePanelController;
        isChangDir = false;
        isShowJoystick = true;
		isCheckJoystatic = false;
		InitSlider();
        
		// A stored 1 means isLeftDir is false; a missing key reads as 0 and selects the left side.
		if (PlayerPrefs.GetInt ("isLeftDir") == 1) {
			isLeftDir = false;
			ChangeDirPanel[0].SetActive(true);
            ChangeDirPanel[1].SetActive(false);

            mLeftOrRightSP.spriteName = "you";
		} else {
			isLeftDir = true;
			ChangeDirPanel[1].SetActive(true);
            ChangeDirPanel[0].SetActive(false);
            mLeftOrRightSP.spriteName = "zuo";
		}
    }

	
    void Update()
    {
        if (isChangDir)
        {
            if (!isLeftDir)
            {
                PlayerPrefs.SetInt("isLeftDir", 1);
                ChangeDirPanel[0].SetActive(true);
                ChangeDirPanel[1].SetActive(false);

                mLeftOrRightSP.spriteName = "you";
            }
            else
            {
                PlayerPrefs.SetInt("isLeftDir", 0);
                ChangeDirPanel[1].SetActive(true);
                ChangeDirPanel[0].SetActive(false);
                mLeftOrRightSP.spriteName = "zuo";
            }
            isChangDir = false;
        }
        // The UI size is sliderValue / 2 + mUICameraMinSize, so a slider at 0.4 gives
        // mUICameraMinSize + 0.2; InitSlider applies the inverse, (size - min) * 2.
        UICamera.mainCamera.orthographicSize = this.UISlider.sliderValue / 2 + UIMsgReceive.mUICameraMinSize;
        PlayerPrefs.SetFloat("UICameraSize", this.UISlider.sliderValue / 2 + UIMsgReceive.mUICameraMinSize);
        DisplayMap.ChangeCameraParam = PlayerPrefs.GetFloat("UICameraSize");
		DisplayMap.UICameraSize = DisplayMap.ChangeCameraParam;
        // The game size is sliderValue * 0.5 + 0.2, so a slider from 0 to 1 covers 0.2 to 0.7, and
        // 0.5 gives 0.45.
        Camera.main.orthographicSize = (this.GameSlider.sliderValue * 10) * 0.05f + 0.2f;
        PlayerPrefs.SetFloat("GameCameraSize", (this.GameSlider.sliderValue*10)*0.05f+0.2f);

    }
    
    
    /// <summary>
    /// 切换摇杆方向
    /// </summary>
    void ChangDirButton_Click()
    {
        // The side flips here and is sent to GamePanelController at once, but PlayerPrefs and the
        // panel visuals change only in the next Update.
        isChangDir = true;
        isLeftDir = !isLeftDir;
        gameController.SendMessage("ChangJoystaic",isLeftDir);
    }

    public UISlider GameSlider;
    public UISlider UISlider;
    
    public UISprite mLeftOrRightSP;

	private Recieve  m_recieve;
    public void comeback_Click()
    {
        // Toggles only when the right side is set, so the result is always the left side.
        if (isLeftDir == false)
        {
            ChangDirButton_Click();
        }

        // A height/width ratio strictly between 0.73 and 0.78, such as 768/1024 = 0.75, gets UI
        // size 1.2; any other ratio gets 1.
        float ScreenRit = (float)Screen.height / (float)Screen.width;
        if (ScreenRit > 0.73f && ScreenRit < 0.78f)
        {
            DisplayMap.ChangeCameraParam = 1.2f;
            DisplayMap.UICameraSize = 1.2f;
            PlayerPrefs.SetFloat("UICameraSize", DisplayMap.ChangeCameraParam);
        }
        else//15:9  16:9
        {
            DisplayMap.ChangeCameraParam = 1f;
            DisplayMap.UICameraSize = 1f;
            PlayerPrefs.SetFloat("UICameraSize", DisplayMap.ChangeCameraParam);
        }
		// This equals 280 / Screen.height, clamped to 0.3 through 0.7: 720 px gives about 0.389,
		// while 1080 px gives 0.259, which is raised to 0.3.
		DisplayMap.GameCameraSize = 0.5f / ((float)Screen.height/7f / 80);

        DisplayMap.GameCameraSize = DisplayMap.GameCameraSize > 0.7f ? 0.7f : DisplayMap.GameCameraSize;
        DisplayMap.GameCameraSize = DisplayMap.GameCameraSize < 0.3f ? 0.3f : DisplayMap.GameCameraSize;
        PlayerPrefs.SetFloat("GameCameraSize", DisplayMap.GameCameraSize);

        // Moves the sliders to the newly stored sizes so the next Update writes the same values
        // back instead of the old slider positions.
        InitSlider();
    }

    void ButtonSound()
    {
        Global.OpenCloseSound();
    }

    void InitSlider()
    {
        // A missing key reads as 0, which is below 0.2, so the first run falls back to
        // DisplayMap.GameCameraSize; a stored 0.45 puts the slider at (0.45 - 0.2) / 0.05 / 10 =
        // 0.5.
        if (PlayerPrefs.GetFloat("GameCameraSize") > 0.7f
            || PlayerPrefs.GetFloat("GameCameraSize") < 0.2f)
        {
            PlayerPrefs.SetFloat("GameCameraSize", DisplayMap.GameCameraSize);
            GameSlider.sliderValue = (DisplayMap.GameCameraSize - 0.2f) / 0.05f / 10;
        }
        else
        {
            GameSlider.sliderValue = (PlayerPrefs.GetFloat("GameCameraSize") - 0.2f) / 0.05f / 10;
        }

        // Same fallback for the UI size, bounded by mUICameraMinSize and mUICameraMaxSize.
        if (PlayerPrefs.GetFloat("UICameraSize") > UIMsgReceive.mUICameraMaxSize
            || PlayerPrefs.GetFloat("UICameraSize") < UIMsgReceive.mUICameraMinSize)
        {
            PlayerPrefs.SetFloat("UICameraSize", DisplayMap.UICameraSize);
            UISlider.sliderValue = (DisplayMap.UICameraSize - UIMsgReceive.mUICameraMinSize) * 2;
        }
        else
        {
            UISlider.sliderValue = (PlayerPrefs.GetFloat("UICameraSize") - UIMsgReceive.mUICameraMinSize) * 2;
        }
    }
}
