// Replaces NGUI 2.x TweenAlpha: tweens the alpha of its panel, else of the first widget in its object's tree.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		float alpha = Mathf.Lerp(from, to, factor);
		UIPanel panel = NGUITools.Find<UIPanel>(gameObject);
		if (panel != null) { panel.alpha = alpha; return; }
		UIWidget widget = GetComponentInChildren<UIWidget>();
		if (widget != null) widget.alpha = alpha;
	}
}
