/*
 * Animates a slider from 0 to 1 over time seconds, hiding the label until filled.
 */
using UnityEngine;

public class SliderShower : MonoBehaviour {
	public UISlider mUISlider = null;
	public UISprite mSpriteLabel;
	bool isStarting = false;
	float currentValue = 0;
	float timeElapsed;
	public float time = 0.7f;
	// Update is called once per frame
	void Update () {
		if(isStarting)
		{
			mSpriteLabel.enabled=false;
			timeElapsed +=Time.deltaTime;
			// With time 0.7, value 0.99 is reached after about 0.693 s, then snaps to 1.
			currentValue = Mathf.Lerp(0,1,timeElapsed/time);
			mUISlider.sliderValue = currentValue;
			if(currentValue>=0.99f)
			{
				mSpriteLabel.enabled=true;
				mUISlider.sliderValue = 1;
				isStarting = false;
			}
		}
	}
	public void Restart()
	{
		// Calls made while a fill is running are ignored.
		if(!isStarting)
		{
			timeElapsed = 0.0f;
			currentValue = 0.0f;
			isStarting = true;
		}
	}
}
