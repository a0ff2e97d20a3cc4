/*
 * Only the destination changes: it follows the target's current pixel position on every draw, so a
 * moving target is tracked, and falls back to the fixed tile if the target isn't found.
 */
using UnityEngine;

/// <summary>飞向目标对象 (mParam.paramID) 的一段特效; 目标不在时飞向 (paramX, paramY)</summary>
public class DisplayEffectMCFlyTarget : DisplayEffectMCFlyPosition
{
	public DisplayEffectMCFlyTarget()
	{
	}

	public void Display_EffectMCFlyTarget(Eff param, int resID)
	{
		base.Display_EffectMC(param, resID);
	}

	protected override Vector3 Destination()
	{
		DisplayPixesObject target = DisplayMap.mLayerMid != null ? DisplayMap.mLayerMid.find_object(mParam.paramID) : null;
		if (target != null)
		{
			return new Vector3(target.mPixelPositionX, -target.mPixelPositionY, 0f);
		}
		return base.Destination();
	}
}
