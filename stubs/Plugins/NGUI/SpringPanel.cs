// Replaces NGUI 2.x SpringPanel: springs a clipped panel to target, its clip range following.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	/// <summary>
	/// Fixed here; in NGUI, strength is a public field, default 10, that callers may set.
	/// </summary>
	const float Strength = 10f;

	public Vector3 target = Vector3.zero;

	float mThreshold = 0f;

	void OnEnable()
	{
		mThreshold = 0f;
	}

	void Update()
	{
		Vector3 before = transform.localPosition;
		if (mThreshold == 0f) mThreshold = Distance(before, target) * 0.005f;

		float t = 1f - (float)System.Math.Exp(-Strength * Mathf.Min(Time.deltaTime, 1f));
		Vector3 after = before + (target - before) * t;
		bool arrived = Distance(after, target) <= mThreshold;
		if (arrived) after = target;
		transform.localPosition = after;

		Vector3 offset = after - before;
		UIPanel panel = NGUITools.Find<UIPanel>(gameObject);
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= offset.x;
			cr.y -= offset.y;
			panel.clipRange = cr;
		}
		if (arrived) enabled = false;
	}

	static float Distance(Vector3 a, Vector3 b)
	{
		Vector3 d = a - b;
		return Mathf.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
	}
}
