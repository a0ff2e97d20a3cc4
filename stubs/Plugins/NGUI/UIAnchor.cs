// Replaces NGUI 2.x UIAnchor: keeps its object at a side of the screen, moved by relativeOffset (parts of the screen).
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	// Empty: the main UI camera. Not serialized here: a prefab could only have held it empty (the camera is the scene's),
	// so an anchor in a missing prefab's placeholder does not get a blank camera of its own to stand against.
	[System.NonSerialized] public Camera uiCamera = null;
	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;

	void Update()
	{
		Camera cam = uiCamera != null ? uiCamera : UICamera.mainCamera;
		if (cam == null) return;

		float w = Screen.width;
		float h = Screen.height;
		Vector3 v = new Vector3(w * 0.5f, h * 0.5f, 0f);
		if (side == Side.Right || side == Side.TopRight || side == Side.BottomRight) v.x = w;
		else if (side == Side.Left || side == Side.TopLeft || side == Side.BottomLeft) v.x = 0f;
		if (side == Side.Top || side == Side.TopRight || side == Side.TopLeft) v.y = h;
		else if (side == Side.Bottom || side == Side.BottomRight || side == Side.BottomLeft) v.y = 0f;

		v.x = Mathf.RoundToInt(v.x + relativeOffset.x * w);
		v.y = Mathf.RoundToInt(v.y + relativeOffset.y * h);

		Vector3 world = cam.ScreenToWorldPoint(v);
		world.z = transform.position.z;
		if (transform.position != world) transform.position = world;
	}
}
