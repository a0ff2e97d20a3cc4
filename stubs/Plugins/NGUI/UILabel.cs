// Replaces NGUI 2.x UILabel (with the project's own LinCon: the number of lines the text prints on).
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
	}

	[SerializeField] UIFont mFont;
	[SerializeField] string mText = "";
	[SerializeField] int mMaxLineWidth = 0;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Vector2 mEffectDistance = new Vector2(1f, 1f);

	public string text
	{
		get { return mText; }
		set { mText = string.IsNullOrEmpty(value) ? "" : value; }
	}

	public UIFont font { get { return mFont; } set { mFont = value; } }

	public override Material material
	{
		get
		{
			Material mat = base.material;
			if (mat == null && mFont != null) mat = mFont.material;
			return mat;
		}
		set { base.material = value; }
	}

	// Width in pixels where the text wraps; 0 for no wrapping.
	public int lineWidth { get { return mMaxLineWidth; } set { mMaxLineWidth = value; } }

	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }

	public Vector2 effectDistance { get { return mEffectDistance; } set { mEffectDistance = value; } }

	// Lines the text prints on once wrapped at lineWidth (the label's scale is its font size in pixels).
	public int LinCon
	{
		get
		{
			float limit = 0f;
			float scale = transform != null ? transform.localScale.x : 1f;
			if (mMaxLineWidth > 0 && scale > 0f) limit = mMaxLineWidth / scale;
			int count = 0;
			foreach (string line in UIFont.StripSymbols(mText).Split('\n'))
			{
				float width = UIFont.LineWidth(line);
				count += (limit > 0f && width > limit) ? (int)System.Math.Ceiling(width / limit) : 1;
			}
			return count;
		}
	}

	// The label's scale becomes its font's pixel size.
	public override void MakePixelPerfect()
	{
		if (mFont != null)
		{
			transform.localScale = new Vector3(mFont.size, mFont.size, 1f);
			Vector3 pos = transform.localPosition;
			transform.localPosition = new Vector3(Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.y), Mathf.RoundToInt(pos.z));
		}
		else base.MakePixelPerfect();
	}
}
