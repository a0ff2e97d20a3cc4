/*
 * Shows three toggle markers for all music off, game music and incidental music, kept in step with
 * the PlayerPrefs keys isAllMusicOff, isGameMusicOn and isIncidentalMusicOn. Start reads the keys
 * into the markers. Each click handler flips one marker and writes its key, and two of them also
 * set AudioListener.volume. Turning on either of the last two markers clears the all-off marker.
 * comeback_Click restores the pattern that zeroed keys produce.
 */
using UnityEngine;

public class MusicSettingPanel : MonoBehaviour
{
    public GameObject[] checkBox;

	void Start ()
    {
		// A value of 1 shows the all-off marker and also sets the other two keys to 1, which the
		// checks below turn into hidden markers; any other value leaves the markers as placed in
		// the scene.
		if(PlayerPrefs.GetInt("isAllMusicOff")==0)
        {
            checkBox[0].SetActive(false);
        }
        else if(PlayerPrefs.GetInt("isAllMusicOff")==1)
        {
            
                checkBox[0].SetActive(true);
                PlayerPrefs.SetInt("isIncidentalMusicOn", 1);
                PlayerPrefs.SetInt("isGameMusicOn", 1);
        }

		// These two markers are shown when their key is 0 and hidden when it is 1, the opposite of
		// the all-off marker.
		if(PlayerPrefs.GetInt("isGameMusicOn")==0)
        {
            checkBox[1].SetActive(true);
        }
		else if(PlayerPrefs.GetInt("isGameMusicOn")==1)
        {
            checkBox[1].SetActive(false);
        }

		if(PlayerPrefs.GetInt("isIncidentalMusicOn")==0)
        {
            checkBox[2].SetActive(true);
        }
		else if(PlayerPrefs.GetInt("isIncidentalMusicOn")==1)
        {
            checkBox[2].SetActive(false);
        }
	}
	

	void Update ()
    {
	}

    //全部静音音乐界面点击函数
    void CloseMusic_Click()
    {
        // Both branches set AudioListener.volume to 0; turning the all-off marker on also hides
        // the other two markers and stores 1 in all three keys.
        if (checkBox[0].activeSelf)
        {
            //if音乐界面表示全关闭时
            checkBox[0].SetActive(false);
            PlayerPrefs.SetInt("isAllMusicOff", 0);
            AudioListener.volume = 0;
        }
        else
        {
            checkBox[0].SetActive(true);
            checkBox[1].SetActive(false);
            checkBox[2].SetActive(false);
            PlayerPrefs.SetInt("isAllMusicOff", 1);
            PlayerPrefs.SetInt("isIncidentalMusicOn", 1);
            PlayerPrefs.SetInt("isGameMusicOn", 1);
            AudioListener.volume = 0;
        }
    }

    //游戏音乐界面点击函数
    void GameMusic_Click()
    {
        // Hiding this marker stores 1 and sets volume 0; showing it stores 0, clears the all-off
        // marker and key, and sets volume 1.
        if (checkBox[1].activeSelf)
        {
            checkBox[1].SetActive(false);
            PlayerPrefs.SetInt("isGameMusicOn", 1);
            AudioListener.volume = 0;
        }
        else
        {
            if (checkBox[0].activeSelf)
            {
                {//front 开启 那么isAllMusic = 0
                    checkBox[0].SetActive(false);
                    PlayerPrefs.SetInt("isAllMusicOff", 0);

                }
            }
            checkBox[1].SetActive(true);
            PlayerPrefs.SetInt("isGameMusicOn", 0);
            AudioListener.volume = 1;
        }
    }

    //音乐界面点击函数
    void IncidentalMusic_Click()
    {
        // Same toggle as GameMusic_Click, but AudioListener.volume is left unchanged.
        if (checkBox[2].activeSelf)
        {
            
            checkBox[2].SetActive(false);
            PlayerPrefs.SetInt("isIncidentalMusicOn", 1);
        }
        else
        {
            if (checkBox[0].activeSelf)
                {//background 开启 那么isAllMusic = 0
                    checkBox[0].SetActive(false);
                    PlayerPrefs.SetInt("isAllMusicOff", 0);

                }
            PlayerPrefs.SetInt("isIncidentalMusicOn", 0);
            checkBox[2].SetActive(true);
        }
    }

    public void comeback_Click()
    {
        // Hides the all-off marker, shows the other two, stores 0 in all three keys and sets
        // volume 1, the same marker state Start builds from zeroed keys.
        checkBox[0].SetActive(false);
        checkBox[1].SetActive(true);
        checkBox[2].SetActive(true);
        PlayerPrefs.SetInt("isAllMusicOff", 0);
        PlayerPrefs.SetInt("isIncidentalMusicOn", 0);
        PlayerPrefs.SetInt("isGameMusicOn", 0);
        AudioListener.volume = 1;
    }

    void ButtonSound()
    {
        Global.OpenCloseSound();
    }
}
