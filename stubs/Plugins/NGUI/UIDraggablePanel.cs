// Replaces NGUI 2.x UIDraggablePanel: a clipped panel whose contents are dragged by moving the panel against its clip.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public bool restrictWithinPanel = true;
	public Vector3 scale = Vector3.one;

	bool mPressed = false;

	// A press stops the panel's spring; the drag follows until release.
	public void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		mPressed = pressed;
		if (pressed)
		{
			SpringPanel sp = NGUITools.Find<SpringPanel>(gameObject);
			if (sp != null) sp.enabled = false;
		}
	}

	public void Drag(Vector2 delta)
	{
		if (!enabled || !gameObject.activeInHierarchy || !mPressed) return;
		MoveRelative(new Vector3(delta.x * scale.x, delta.y * scale.y, 0f));
	}

	// Moves the panel's contents by the offset: the panel moves, its clip range moves back so the view stays put.
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel panel = NGUITools.Find<UIPanel>(gameObject);
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= relative.x;
			cr.y -= relative.y;
			panel.clipRange = cr;
		}
	}
}
