// Replaces NGUI 2.x TweenAlpha: tweens the alpha of its panel, else of the first widget in its object's tree.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float alpha
	{
		get
		{
			UIPanel panel = NGUITools.Find<UIPanel>(gameObject);
			if (panel != null) return panel.alpha;
			UIWidget widget = GetComponentInChildren<UIWidget>();
			return widget != null ? widget.alpha : 0f;
		}
		set
		{
			UIPanel panel = NGUITools.Find<UIPanel>(gameObject);
			if (panel != null) { panel.alpha = value; return; }
			UIWidget widget = GetComponentInChildren<UIWidget>();
			if (widget != null) widget.alpha = value;
		}
	}

	protected override void OnUpdate(float factor)
	{
		alpha = Mathf.Lerp(from, to, factor);
	}
}
