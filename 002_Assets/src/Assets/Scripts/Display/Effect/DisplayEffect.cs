using UnityEngine;

/// <summary>
/// 技能特效的基类: mParam 是特效参数 (施放者、目标、位置)。组合特效 (DisplayEffectOwner*, DisplayEffectWait*)
/// 重写 TheInit/start/TheUpdate/DestroyTheEnd, 由各段 DisplayEffectMC 的 complete 串起来;
/// DisplayEffectManager 加入时 start(), 按 tick 调 TheNewUpdate
/// </summary>
public class DisplayEffect
{
	public delegate void DOComplete();

	public Eff mParam;

	public bool mStarted;
	public bool mDestroyed;

	public int mNewUpdateTick;
	public int mNewUpdateGap = 48;

	public DisplayEffect()
	{
	}

	public void Display_Effect(Eff param)
	{
		mParam = param;
	}

	public virtual void TheInit()
	{
		mDestroyed = false;
	}

	public virtual void start()
	{
		mStarted = true;
		mNewUpdateTick = 0;
	}

	public virtual void TheUpdate()
	{
	}

	/// <summary>按 tick 推进: 每 mNewUpdateGap 毫秒一次 TheUpdate, 开始前和结束后不动</summary>
	public void TheNewUpdate(int tick)
	{
		if (!mStarted || mDestroyed)
		{
			return;
		}
		if (mNewUpdateTick == 0)
		{
			mNewUpdateTick = tick;
		}
		while (mNewUpdateTick < tick && !mDestroyed)
		{
			mNewUpdateTick += mNewUpdateGap;
			TheUpdate();
		}
	}

	/// <summary>特效播完: 用过的精灵换回空白</summary>
	public void dispatchComplete(tk2dSprite sprite)
	{
		if (sprite != null && DisplayMap.GameItem != null)
		{
			sprite.Collection = DisplayMap.GameItem;
			sprite.SetSprite("default");
		}
		mStarted = false;
	}

	public virtual void DestroyTheEnd()
	{
		mDestroyed = true;
		mStarted = false;
	}
}
