// Replaces NGUI 2.x UIRoot: scales the UI so that the screen's height is manualHeight virtual pixels.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	// The UI camera's view is 2 units high, so one virtual pixel is 2 / manualHeight units.
	void Update()
	{
		if (manualHeight <= 0) return;
		float size = 2f / manualHeight;
		Vector3 ls = transform.localScale;
		if (ls.x != size || ls.y != size || ls.z != size) transform.localScale = new Vector3(size, size, size);
	}
}
