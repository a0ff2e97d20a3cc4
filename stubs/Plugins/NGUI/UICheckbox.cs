// Replaces NGUI 2.x UICheckbox: a checked state; a change sends functionName ("OnActivate") to eventReceiver.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public UISprite checkSprite;
	public bool startsChecked = true;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	bool mChecked = true;
	bool mStarted = false;

	public bool isChecked
	{
		get { return mChecked; }
		set { Set(value); }
	}

	void Awake()
	{
		if (checkSprite != null) checkSprite.alpha = startsChecked ? 1f : 0f;
	}

	void Start()
	{
		if (eventReceiver == null) eventReceiver = gameObject;
		mChecked = !startsChecked;
		mStarted = true;
		Set(startsChecked);
	}

	public void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}

	void Set(bool state)
	{
		if (!mStarted)
		{
			mChecked = state;
			startsChecked = state;
			if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
		}
		else if (mChecked != state)
		{
			mChecked = state;
			if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}
}
