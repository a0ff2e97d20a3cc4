/*
 * Draws an attached effect clip at the object's map pixel position, converted to screen
 * coordinates, and draws nothing while no effect is set.
 */
using UnityEngine;

public class DisplayObjectEffect : DisplayPixesObject{
	public DisplayEffectMC mEffect;
    public DisplayObjectEffect()
    {
        
    }

	public override void DestroyTheEnd(bool _destroy)
	{
		// Clearing the reference first makes any later render call skip drawing.
		mEffect=null;
		base.DestroyTheEnd(_destroy);
	}
    public override void render()
    {
        if(mEffect!=null)
        {
			mEffect.Draw(this, DisplayMap.Pixel2ScreenX(mPixelPositionX), DisplayMap.Pixel2ScreenY(mPixelPositionY));
        }
    }
}
