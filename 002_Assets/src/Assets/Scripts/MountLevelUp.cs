/*
 * Plays a UI sprite effect in fixed mGap steps of built-up time. LevelUp shows frames named "1"
 * onward and destroys the object after frame 8. AttribluteUp fades the alpha in and out three
 * times, then deactivates the object. AttribluteUpInit resets the timers and counters so the pulse
 * can play again.
 */
using UnityEngine;

public class MountLevelUp : MonoBehaviour
{
	public enum Type
	{
		LevelUp,
		AttribluteUp
	}

	public Type mAnimationType;

	private bool AttribluteUpStatus;

	private int AttribluteUpNum;

	public UISprite mEffect;

	private float mSp_time;

	private float mTick;

	private int mEffectKey = 1;

	public float mGap = 0.1f;

	public void AttribluteUpInit()
	{
		AttribluteUpStatus = false;
		AttribluteUpNum = 0;
		mTick = 0f;
		mSp_time = 0f;
		base.gameObject.SetActive(value: true);
	}

	private void Update()
	{
		mSp_time += Time.deltaTime;
		if (mAnimationType == Type.LevelUp)
		{
			// The while loop catches up on several steps when a frame took longer than mGap.
			while (mTick < mSp_time)
			{
				mEffect.spriteName = mEffectKey.ToString();
				mEffect.MakePixelPerfect();
				mEffectKey++;
				if (mEffectKey > 8)
				{
					// Destroy takes effect at the end of the frame, so the loop still finishes its
					// catch-up steps.
					UnityEngine.Object.Destroy(base.gameObject);
				}
				mTick += mGap;
			}
			return;
		}
		if (mAnimationType != Type.AttribluteUp)
		{
			return;
		}
		while (mTick < mSp_time)
		{
			if (!AttribluteUpStatus)
			{
				// At 0.02 alpha per step and the default 0.1 s gap, each fade in or out takes 50
				// steps, about 5 s.
				mEffect.alpha += 0.02f;
				if (mEffect.alpha >= 1f)
				{
					AttribluteUpStatus = true;
					AttribluteUpNum++;
				}
			}
			else
			{
				mEffect.alpha -= 0.02f;
				if (mEffect.alpha <= 0f)
				{
					AttribluteUpStatus = false;
					if (AttribluteUpNum >= 3)
					{
						mEffect.alpha = 0f;
						AttribluteUpStatus = false;
						base.gameObject.SetActive(value: false);
					}
				}
			}
			mTick += mGap;
		}
	}
}
