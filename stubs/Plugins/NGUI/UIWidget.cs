// Replaces NGUI 2.x UIWidget: the base of labels, sprites and textures (colour, alpha, pivot, material).
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Pivot mPivot = Pivot.Center;
	[SerializeField] Material mMat;
	[SerializeField] Texture mTex;

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	public virtual Material material { get { return mMat; } set { mMat = value; } }

	// The texture drawn: set directly, else the material's.
	public virtual Texture mainTexture
	{
		get
		{
			if (mTex != null) return mTex;
			Material mat = material;
			return mat != null ? mat.mainTexture : null;
		}
		set
		{
			mTex = value;
			Material mat = material;
			if (mat != null) mat.mainTexture = value;
		}
	}

	// Snaps the position and the scale to whole pixels.
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		pos.x = Mathf.RoundToInt(pos.x);
		pos.y = Mathf.RoundToInt(pos.y);
		pos.z = Mathf.RoundToInt(pos.z);
		transform.localPosition = pos;

		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(Mathf.RoundToInt(scale.x), Mathf.RoundToInt(scale.y), 1f);
	}
}
