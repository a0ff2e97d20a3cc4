// Replaces NGUI 2.x UISlider: a 0..1 value scaling foreground's width (no script sets a direction or a receiver).
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public Transform foreground;

	[SerializeField] float rawValue = 1f;
	[SerializeField] Vector2 mSize = Vector2.zero;

	public float sliderValue
	{
		get { return rawValue; }
		set { Set(value, false); }
	}

	void Start()
	{
		Set(rawValue, true);
	}

	// mSize: the foreground's size at a value of 1, taken from it on first use.
	void Set(float input, bool force)
	{
		if (mSize == Vector2.zero && foreground != null) mSize = foreground.localScale;
		float val = Mathf.Clamp01(input);
		if (val < 0.001f) val = 0f;
		bool changed = rawValue != val;
		rawValue = val;

		if ((force || changed) && foreground != null)
		{
			Vector3 scale = foreground.localScale;
			scale.x = mSize.x * val;
			foreground.localScale = scale;
		}
	}
}
