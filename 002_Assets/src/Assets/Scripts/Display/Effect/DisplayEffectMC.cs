using UnityEngine;
using GarteRel;

/// <summary>
/// 一段特效动画: 播放动画 "e/技能号/段号" (resID) 的帧, 画在 EffectObj 上; 播完 (mLoop 用尽) 时调用 complete。
/// isAddEffect 的子类挂到人物身上由人物的 TheUpdate 推进, 其余由 DisplayEffectMapFly 或组合特效推进
/// </summary>
public class DisplayEffectMC : DisplayEffect
{
	public DOComplete complete;
	public tk2dSprite EffectObj;
	public DisplayAnim mAnim;
	public int mResID;
	public int mCurrentDir;
	public int mCurrentFrame;
	public int mLoop;			// 播完后再播的次数, -1 为一直播
	public bool mPlayFlag;

	public DisplayEffectMC()
	{
	}

	public void Display_EffectMC(Eff param, int resID)
	{
		base.Display_Effect(param);
		mResID = resID;
	}

	public override void TheInit()
	{
		base.TheInit();
		if (mAnim == null && DisplayMap.mAnimLoader != null)
		{
			mAnim = DisplayMap.mAnimLoader.LoadAnim("e/" + mParam.skill_type + "/" + mResID, false);
		}
	}

	public override void start()
	{
		base.start();
		mCurrentFrame = 0;
		mPlayFlag = true;
	}

	public int FrameCount()
	{
		return mAnim != null ? mAnim.mFrameCount : 0;
	}

	public override void TheUpdate()
	{
		if (!mPlayFlag)
		{
			return;
		}
		mCurrentFrame++;
		if (mCurrentFrame >= FrameCount())
		{
			if (mLoop != 0)
			{
				if (mLoop > 0)
				{
					mLoop--;
				}
				mCurrentFrame = 0;
				return;
			}
			mPlayFlag = false;
			if (complete != null)
			{
				complete();
			}
		}
	}

	/// <summary>obj 为空时 (x, y) 是 EffectObj 在 Game 下的位置 (y 已取负); 否则特效跟着 obj, 只换帧</summary>
	public virtual void Draw(DisplayPixesObject obj, int x, int y)
	{
		if (!mPlayFlag || EffectObj == null)
		{
			return;
		}
		if (obj == null)
		{
			EffectObj.transform.localPosition = new Vector3(x, y, EffectObj.transform.localPosition.z);
		}
		DisplayGameObject.DrawFrame(EffectObj, mAnim, mCurrentDir, mCurrentFrame, obj != null);
	}

	public override void DestroyTheEnd()
	{
		mPlayFlag = false;
		complete = null;
		mAnim = null;
		base.DestroyTheEnd();
	}
}
