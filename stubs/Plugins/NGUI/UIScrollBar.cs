// Replaces NGUI 2.x UIScrollBar, with the project's own Karl_IsChange / Velvovan_IsChange flags.
using UnityEngine;

// scrollValue (0..1) places foreground along background and barSize is its share of it; while either flag is set
// the foreground keeps the size the caller gave it.
public class UIScrollBar : MonoBehaviour
{
	public enum Direction
	{
		Horizontal,
		Vertical,
	}

	public UISprite background;
	public UISprite foreground;
	public Direction direction = Direction.Horizontal;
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

	// Lays the foreground over the background: sized by barSize unless the caller sizes it, placed by scrollValue.
	public void ForceUpdate()
	{
		if (background == null || foreground == null) return;
		Transform bg = background.transform;
		Transform fg = foreground.transform;
		float val = mScroll;
		bool keepSize = Karl_IsChange || Velvovan_IsChange;

		if (direction == Direction.Horizontal)
		{
			float fgWidth = keepSize ? fg.localScale.x : bg.localScale.x * mSize;
			background.pivot = UIWidget.Pivot.Left;
			foreground.pivot = UIWidget.Pivot.Left;
			fg.localPosition = new Vector3(bg.localPosition.x + val * (bg.localScale.x - fgWidth), bg.localPosition.y, fg.localPosition.z);
			if (!keepSize) fg.localScale = new Vector3(fgWidth, bg.localScale.y, 1f);
		}
		else
		{
			float fgHeight = keepSize ? fg.localScale.y : bg.localScale.y * mSize;
			background.pivot = UIWidget.Pivot.Top;
			foreground.pivot = UIWidget.Pivot.Top;
			fg.localPosition = new Vector3(bg.localPosition.x, bg.localPosition.y - val * (bg.localScale.y - fgHeight), fg.localPosition.z);
			if (!keepSize) fg.localScale = new Vector3(bg.localScale.x, fgHeight, 1f);
		}
	}
}
