/*
 * Each frame the ring destroys itself once its player is gone, hides while the player is dead, and
 * steps through the ring's sprites every 0.1 s.
 */
using UnityEngine;

/// <summary>
/// VIP 玩家脚下的光环 (DisplayMap.Res_VIPEffectRing 的实例, 挂在玩家下面): 循环播放光环的帧,
/// 玩家死亡时隐去, 玩家不在了就销毁
/// </summary>
public class VIPEffect : MonoBehaviour
{
	public DisplayObjectPlayer Target;
	public tk2dSprite mRing;

	private float mGap = 0.1f;
	private float mTime;
	private int mFrame;

	void Update()
	{
		if (Target == null)
		{
			Destroy(gameObject);
			return;
		}
		if (mRing == null || mRing.Collection == null)
		{
			return;
		}
		mRing.gameObject.SetActive(Target.mState != DisplayObjectPlayer.STATE_DIE);
		mTime += Time.deltaTime;
		// The loop catches up after a long frame: 0.25 s elapsed advances three frames and keeps
		// 0.05 s toward the next one.
		while (mTime >= mGap)
		{
			mTime -= mGap;
			mFrame++;
			if (mFrame >= mRing.Collection.spriteDefinitions.Length)
			{
				mFrame = 0;
			}
			mRing.SetSprite(mFrame);
		}
	}
}
