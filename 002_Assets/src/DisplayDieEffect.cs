using UnityEngine;
using GarteRel;

/// <summary>
/// 怪物死亡的特效 (GameMsgReceive.Res_DieEffect 的实例, 放在怪物的位置):
/// 播放一遍死亡动画 DisplayMap.mDieAnimLoader, 播完后仍死着的怪物身体隐去, 再销毁自己
/// </summary>
public class DisplayDieEffect : MonoBehaviour
{
	public DisplayObjectPlayer mTarget;
	public tk2dSprite mSprite;

	private float mGap = 0.1f;
	private float mTime;
	private int mFrame;

	void Start()
	{
		if (mSprite == null)
		{
			mSprite = GetComponent<tk2dSprite>();
		}
	}

	void Update()
	{
		DisplayAnim anim = DisplayMap.mDieAnimLoader;
		// Without a die animation the effect is removed at once and the body is left as it is.
		if (anim == null)
		{
			Destroy(gameObject);
			return;
		}
		mTime += Time.deltaTime;
		// A long frame plays several animation frames at once, one per 0.1 s; a 12-frame animation
		// lasts 1.2 s.
		while (mTime >= mGap)
		{
			mTime -= mGap;
			if (mFrame >= anim.mFrameCount)
			{
				// The body is hidden only if the target is still dead, so a target revived
				// meanwhile stays visible.
				if (mTarget != null && mTarget.mState == DisplayObjectPlayer.STATE_DIE && mTarget.Clothing_sprite != null)
				{
					mTarget.Clothing_sprite.gameObject.SetActive(false);
				}
				Destroy(gameObject);
				return;
			}
			tk2dSpriteCollectionData data = anim.GetGameObject();
			if (data != null)
			{
				mSprite.Collection = data;
				mSprite.SetSprite(anim.GetIndex(0, mFrame));
			}
			mFrame++;
		}
	}
}
