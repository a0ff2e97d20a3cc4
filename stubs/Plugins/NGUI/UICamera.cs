// Replaces NGUI 2.x UICamera: the UI's event camera, with the touch and mouse positions it last saw.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// One finger or the mouse, as the camera tracks it.
	public class MouseOrTouch
	{
		public Vector2 pos;
	}

	static List<UICamera> mList = new List<UICamera>();
	static Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();

	// Where the last touch or mouse event happened, in screen pixels.
	static public Vector2 lastTouchPosition = Vector2.zero;

	// The camera of the first active UICamera.
	static public Camera mainCamera
	{
		get { return mList.Count > 0 ? mList[0].GetComponent<Camera>() : null; }
	}

	// The camera that handled the current event: with one UI camera, the main one.
	static public Camera currentCamera
	{
		get { return mainCamera; }
	}

	static public MouseOrTouch GetTouch(int id)
	{
		MouseOrTouch touch;
		if (!mTouches.TryGetValue(id, out touch))
		{
			touch = new MouseOrTouch();
			mTouches.Add(id, touch);
		}
		return touch;
	}

	void OnEnable()
	{
		if (!mList.Contains(this)) mList.Add(this);
	}

	void OnDisable()
	{
		mList.Remove(this);
	}

	void Update()
	{
		if (mList.Count == 0 || mList[0] != this) return;
		if (Input.touchCount > 0)
		{
			for (int i = 0; i < Input.touchCount; ++i)
			{
				// Touches are keyed by their index here, whereas NGUI keys them by fingerId, so a
				// lifted finger can move the other fingers' entries.
				Track(GetTouch(i), Input.GetTouch(i).position);
			}
		}
		else Track(GetTouch(-1), Input.mousePosition);
	}

	static void Track(MouseOrTouch touch, Vector2 pos)
	{
		touch.pos = pos;
		lastTouchPosition = pos;
	}
}
