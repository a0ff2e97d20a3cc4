/*
 * Shows the new-player welcome panel. Start adds a background sprite from Resources, sizes a
 * backdrop collider to 1.5× the screen, shows the main character's name and makes all three panels
 * opaque. StartGame starts a fade-out, which Update carries out. CloseUI runs 1.5 s later: it
 * sends a message of type 12545 to the UI receiver and asks XmlDataParse to start getting tasks.
 */
using InterMsg;
using UnityEngine;

public class NewPlayerTips : MonoBehaviour
{
	private XmlDataParse _xmlDataParse;

	public UILabel mNameLabel;

	public GameObject mStar;

	public GameObject mNewPlayerTips;

	private bool mIsQuit;

	public UIPanel mUiPanel;

	public UIPanel mTaskTipsUiPanel;

	public UIPanel mClickTipsUiPanel;

	public BoxCollider mBgBoxCollider;

	private void Start()
	{
		GameObject gameObject = Resources.Load("Holy/BgSprite", typeof(GameObject)) as GameObject;
		if (gameObject != null)
		{
			GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate(gameObject);
			gameObject2.transform.parent = base.gameObject.transform;
			UISprite component = gameObject2.GetComponent<UISprite>();
			if (component != null)
			{
				component.MakePixelPerfect();
				// After MakePixelPerfect, a sprite whose x scale is exactly 906 is offset by (10,
				// 20). Any other size is centred.
				if (gameObject2.transform.localScale.x == 906f)
				{
					gameObject2.transform.localPosition = new Vector3(10f, 20f, 0f);
				}
				else
				{
					gameObject2.transform.localPosition = Vector3.zero;
				}
			}
			BoxCollider component2 = gameObject2.GetComponent<BoxCollider>();
			if (component2 != null)
			{
				// The background's own collider is switched off so that it takes no input.
				component2.enabled = false;
			}
		}
		// Oversized to cover the screen. For example, 1280×720 gives a 1920×1080 collider.
		mBgBoxCollider.size = new Vector3((float)Screen.width * 1.5f, (float)Screen.height * 1.5f, 1f);
		_xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
		mNameLabel.text = ((InterGhost)Global.mInterClient.mMainCharacter).mName;
		if (mUiPanel != null)
		{
			mUiPanel.alpha = 1f;
		}
		if (mTaskTipsUiPanel != null)
		{
			mTaskTipsUiPanel.alpha = 1f;
		}
		if (mClickTipsUiPanel != null)
		{
			mClickTipsUiPanel.alpha = 1f;
		}
	}

	private void Update()
	{
		if (mIsQuit && mUiPanel != null)
		{
			// The click-tips alpha drops by deltaTime and that value is copied to the other two
			// panels, so all three fade together over about one second.
			mUiPanel.alpha = (mTaskTipsUiPanel.alpha = (mClickTipsUiPanel.alpha -= Time.deltaTime));
			if (mUiPanel.alpha <= 0f)
			{
				mIsQuit = false;
			}
		}
	}

	public void StartGame()
	{
		mIsQuit = true;
		// The fade of about one second ends before CloseUI runs at 1.5 s.
		Invoke("CloseUI", 1.5f);
	}

	private void CloseUI()
	{
		GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
		msgparam.msgType = 12545;
		Global.mUIReceive.SendMessage("uiToui", msgparam);
		_xmlDataParse.StartToGetTask();
	}
}
