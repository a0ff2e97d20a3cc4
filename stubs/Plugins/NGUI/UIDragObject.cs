// Replaces NGUI 2.x UIDragObject, with the project's own Karl_iSDiy / Velvovan_iSDiy flags.
using UnityEngine;

// While either flag is set, a press does not pick the object up (the scripts hand the press to the list instead).
public class UIDragObject : MonoBehaviour
{
	public Transform target;
	public Vector3 scale = Vector3.one;
	public bool Karl_iSDiy = false;
	public bool Velvovan_iSDiy = false;

	bool mPressed = false;

	public void OnPress(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy || target == null) return;
		mPressed = pressed && !Karl_iSDiy && !Velvovan_iSDiy;
	}

	public void OnDrag(Vector2 delta)
	{
		if (!enabled || !gameObject.activeInHierarchy || target == null || !mPressed) return;
		target.localPosition += new Vector3(delta.x * scale.x, delta.y * scale.y, 0f);
	}
}
