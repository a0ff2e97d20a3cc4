/*
 * Draw moves the sprite by frame index, and TheUpdate snaps it onto the destination on the last
 * frame, before the base class loops or completes.
 */
using UnityEngine;

/// <summary>
/// 从起点 (Draw 给的位置) 飞向地面位置 (mParam.paramX, paramY) 的一段特效: 随帧移动 EffectObj,
/// 朝飞行方向取动画的方向, 最后一帧到达终点后调用 complete
/// </summary>
public class DisplayEffectMCFlyPosition : DisplayEffectMC
{
	public DisplayEffectMCFlyPosition()
	{
	}

	public void Display_EffectMCFlyPosition(Eff param, int resID)
	{
		base.Display_EffectMC(param, resID);
	}

	/// <summary>终点, Game 下的位置</summary>
	protected virtual Vector3 Destination()
	{
		return new Vector3(mParam.paramX * 48, -mParam.paramY * 32, 0f);
	}

	public override void Draw(DisplayPixesObject obj, int x, int y)
	{
		if (!mPlayFlag || EffectObj == null)
		{
			return;
		}
		Vector3 dest = Destination();
		// The direction comes from the start-to-destination offset, with y flipped back because
		// scene y is negative.
		mCurrentDir = ToolsDirHelper.Diff2Dir((int)dest.x - x, y - (int)dest.y);
		// t is frame over count, so frame 5 of 10 is halfway; Max avoids dividing by zero without
		// an animation, and t never reaches 1, hence the snap in TheUpdate.
		float t = (float)mCurrentFrame / Mathf.Max(FrameCount(), 1);
		EffectObj.transform.localPosition = new Vector3(x + (dest.x - x) * t, y + (dest.y - y) * t, EffectObj.transform.localPosition.z);
		DisplayGameObject.DrawFrame(EffectObj, mAnim, mCurrentDir, mCurrentFrame, false);
	}

	public override void TheUpdate()
	{
		if (mPlayFlag && EffectObj != null && mCurrentFrame + 1 >= FrameCount())
		{
			Vector3 dest = Destination();
			EffectObj.transform.localPosition = new Vector3(dest.x, dest.y, EffectObj.transform.localPosition.z);
		}
		base.TheUpdate();
	}
}
