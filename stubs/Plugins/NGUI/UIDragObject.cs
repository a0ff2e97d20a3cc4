// Replaces NGUI 2.x UIDragObject, with the project's own Karl_iSDiy / Velvovan_iSDiy flags.
using UnityEngine;

// Pressed, a drag moves the object it is on (NGUI's target: the item cells drag themselves), unless its script drags
// it itself (Velvovan_iSDiy: the bag's cell leaves it set until the cell is picked up).
public class UIDragObject : MonoBehaviour
{
	public bool Karl_iSDiy = false;
	public bool Velvovan_iSDiy = false;
	bool mPressed;

	public void OnPress(bool pressed)
	{
		mPressed = pressed;
	}

	void OnDrag(Vector2 delta)
	{
		// This moves by the raw delta. NGUI projects the drag through the camera onto a plane and
		// adds momentum.
		if (mPressed && !Velvovan_iSDiy)
			transform.localPosition += new Vector3(delta.x, delta.y, 0f);
	}
}
