// Replaces NGUI 2.x UICheckbox: a checked state; a change sends "OnActivate" to its own object (no receiver is set).
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public bool startsChecked = true;

	bool mChecked = true;
	bool mStarted = false;

	public bool isChecked
	{
		get { return mChecked; }
		set { Set(value); }
	}

	void Start()
	{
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
		}
		else if (mChecked != state)
		{
			mChecked = state;
			gameObject.SendMessage("OnActivate", mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}
}
