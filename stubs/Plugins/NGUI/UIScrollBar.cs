// Replaces NGUI 2.x UIScrollBar, with the project's own Karl_IsChange / Velvovan_IsChange flags.
using UnityEngine;

// scrollValue (0..1) places foreground along background and barSize is its share of it; while either flag is set
// the foreground keeps the size the caller gave it.
public class UIScrollBar : MonoBehaviour
{
	public UISprite background;
	public UISprite foreground;
	public bool Karl_IsChange = false;
	public bool Velvovan_IsChange = false;

	[SerializeField] float mScroll = 0f;
	[SerializeField] float mSize = 1f;

	public float scrollValue
	{
		get { return mScroll; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mScroll != val)
			{
				mScroll = val;
				// NGUI also calls onChange at this point, but this stub has no listeners.
				ForceUpdate();
			}
		}
	}

	public float barSize
	{
		get { return mSize; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mSize != val)
			{
				mSize = val;
				ForceUpdate();
			}
		}
	}

	void Start()
	{
		ForceUpdate();
	}

	// Lays the foreground over the background from the left (no script sets a direction): sized by barSize unless the
	// caller sizes it, placed by scrollValue.
	void ForceUpdate()
	{
		if (background == null || foreground == null) return;
		Transform bg = background.transform;
		Transform fg = foreground.transform;
		bool keepSize = Karl_IsChange || Velvovan_IsChange;

		float fgWidth = keepSize ? fg.localScale.x : bg.localScale.x * mSize;
		background.pivot = UIWidget.Pivot.Left;
		foreground.pivot = UIWidget.Pivot.Left;
		fg.localPosition = new Vector3(bg.localPosition.x + mScroll * (bg.localScale.x - fgWidth), bg.localPosition.y, fg.localPosition.z);
		if (!keepSize) fg.localScale = new Vector3(fgWidth, bg.localScale.y, 1f);
	}
}
