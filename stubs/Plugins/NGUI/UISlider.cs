// Replaces NGUI 2.x UISlider: a 0..1 value scaling foreground; a change sends functionName to eventReceiver.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public enum Direction
	{
		Horizontal,
		Vertical,
	}

	public Transform foreground;
	public Direction direction = Direction.Horizontal;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";

	[SerializeField] float rawValue = 1f;
	[SerializeField] Vector2 mSize = Vector2.zero;

	public float sliderValue
	{
		get { return rawValue; }
		set { Set(value, false); }
	}

	// The foreground's size at a value of 1.
	public Vector2 fullSize
	{
		get
		{
			if (mSize == Vector2.zero && foreground != null) mSize = foreground.localScale;
			return mSize;
		}
		set { mSize = value; }
	}

	void Start()
	{
		Set(rawValue, true);
	}

	void Set(float input, bool force)
	{
		Vector2 size = fullSize;
		float val = Mathf.Clamp01(input);
		if (val < 0.001f) val = 0f;
		float prevStep = sliderValue;
		rawValue = val;
		float nextStep = sliderValue;

		if (force || prevStep != nextStep)
		{
			if (foreground != null)
			{
				Vector3 scale = foreground.localScale;
				if (direction == Direction.Horizontal) scale.x = size.x * nextStep;
				else scale.y = size.y * nextStep;
				foreground.localScale = scale;
			}
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, nextStep, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
