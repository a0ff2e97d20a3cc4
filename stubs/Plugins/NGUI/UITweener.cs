// Replaces NGUI 2.x UITweener: the base of the tweens, run once or looping over NGUI's default second (no script sets
// a duration).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
	}

	public Style style = Style.Once;

	float mFactor = 0f;

	void Update()
	{
		mFactor += Time.deltaTime;
		if (style == Style.Loop && mFactor > 1f) mFactor -= (float)System.Math.Floor(mFactor);

		if (style == Style.Once && mFactor > 1f)
		{
			OnUpdate(1f);
			mFactor = 0f;
			enabled = false;
		}
		else OnUpdate(mFactor);
	}

	// Applies the tween at factor (0 = from, 1 = to).
	protected abstract void OnUpdate(float factor);
}
