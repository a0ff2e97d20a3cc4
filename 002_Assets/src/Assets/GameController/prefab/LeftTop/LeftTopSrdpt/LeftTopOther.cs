/*
 * Points all six LeftTopSendMsg buttons at the shared left-top panel so their messages reach it;
 * Init must run before any of them is clicked, and ClickSound plays the open/close sound.
 */
using UnityEngine;

public class LeftTopOther : MonoBehaviour {
public GameObject leftTop_Panel;
public LeftTopSendMsg AllButton;
public LeftTopSendMsg CampButton;
public LeftTopSendMsg Evilutton;
public LeftTopSendMsg Guildutton;
public LeftTopSendMsg PeaceButton;
public LeftTopSendMsg TeamButton;

	public void Init()
	{
		AllButton.Target = leftTop_Panel;
		CampButton.Target = leftTop_Panel;
		Evilutton.Target = leftTop_Panel;
		Guildutton.Target = leftTop_Panel;
		PeaceButton.Target = leftTop_Panel;
		TeamButton.Target = leftTop_Panel;
	}

    void ClickSound()
    {
        Global.OpenCloseSound();
    }
}
