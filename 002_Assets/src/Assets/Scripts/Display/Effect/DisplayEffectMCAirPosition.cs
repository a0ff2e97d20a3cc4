/*
 * With isAddEffect set, TheInit borrows a pooled sprite object, places it at the target tile and
 * links that object's DisplayEffectMapFly back to this effect; DestroyTheEnd undoes the link,
 * hides the object and returns it to the pool.
 */
using UnityEngine;

/// <summary>
/// 落在地面位置 (mParam.paramX, paramY) 的一段特效。isAddEffect 时自己从特效池取一个对象放到那里,
/// 由它的 DisplayEffectMapFly 推进; 否则用组合特效给的 EffectObj 和位置
/// </summary>
public class DisplayEffectMCAirPosition : DisplayEffectMC
{
	public bool isAddEffect = true;

	private GameObject mObject;
	private DisplayEffectMapFly mMapFly;

	public DisplayEffectMCAirPosition()
	{
	}

	public void Display_EffectMCAirPosition(Eff param, int resID)
	{
		base.Display_EffectMC(param, resID);
	}

	public override void TheInit()
	{
		base.TheInit();
		if (isAddEffect && mObject == null)
		{
			mObject = GameMsgReceive.AttackEffectGetPoor();
			mObject.transform.parent = Global.mGameReceive.transform;
			// Tiles are 48 by 32 pixels and y is negated for the scene, so tile (3, 2) sits at
			// (144, -64), at depth -200.
			mObject.transform.localPosition = new Vector3(mParam.paramX * 48, -mParam.paramY * 32, -200f);
			EffectObj = mObject.GetComponent<tk2dSprite>();
			mMapFly = mObject.GetComponent<DisplayEffectMapFly>();
			mMapFly._MCAirPosition = this;
		}
	}

	public override void TheUpdate()
	{
		if (mObject != null)
		{
			Draw(null, mParam.paramX * 48, -mParam.paramY * 32);
		}
		base.TheUpdate();
	}

	public override void DestroyTheEnd()
	{
		if (mObject != null)
		{
			// The back-link is cleared before pooling, so the reused object no longer drives this
			// finished effect.
			mMapFly._MCAirPosition = null;
			mObject.SetActive(false);
			GameMsgReceive.AttackEffetAddPoor(mObject);
			mObject = null;
			mMapFly = null;
		}
		base.DestroyTheEnd();
	}
}
