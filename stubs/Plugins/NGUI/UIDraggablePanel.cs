// Replaces NGUI 2.x UIDraggablePanel: a clipped panel whose contents are dragged; a press stops its spring.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public bool restrictWithinPanel = true;

	// The drag a press starts never comes (the Player has no drag input).
	public void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy || !pressed) return;
		SpringPanel sp = NGUITools.Find<SpringPanel>(gameObject);
		if (sp != null) sp.enabled = false;
	}
}
