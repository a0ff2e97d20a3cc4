// Replaces NGUI 2.x UISprite: a sprite of an atlas, named by spriteName (with the filled sprite's fillAmount).
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";
	[SerializeField] float mFillAmount = 1f;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = string.IsNullOrEmpty(value) ? "" : value; }
	}

	// Share of the sprite shown, 0 to 1.
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	public override Material material
	{
		get { return mAtlas != null ? mAtlas.spriteMaterial : base.material; }
		set { base.material = value; }
	}
}
