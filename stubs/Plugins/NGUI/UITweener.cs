// Replaces NGUI 2.x UITweener: the base of the tweens, run over duration seconds once, looping or ping-ponging.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Style style = Style.Once;
	public float duration = 1f;

	float mDirection = 1f;
	float mFactor = 0f;

	void Update()
	{
		mFactor += (duration > 0f ? mDirection / duration : mDirection * 1000f) * Time.deltaTime;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= (float)System.Math.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - (float)System.Math.Floor(mFactor));
				mDirection = -mDirection;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= (float)System.Math.Floor(mFactor);
				mDirection = -mDirection;
			}
		}

		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor);
			mFactor = 0f;
			enabled = false;
		}
		else OnUpdate(mFactor);
	}

	// Applies the tween at factor (0 = from, 1 = to).
	protected abstract void OnUpdate(float factor);
}
