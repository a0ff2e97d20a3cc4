// Replaces NGUI 2.x UIPanel: the panel's alpha and its clipping rectangle (centre x, y, width, height).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 0f, 0f);

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
}
