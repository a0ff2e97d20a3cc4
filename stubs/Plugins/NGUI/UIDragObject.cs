// Replaces NGUI 2.x UIDragObject, with the project's own Karl_iSDiy / Velvovan_iSDiy flags.
using UnityEngine;

// The scripts press it and set and read the flags; a press only starts the drags that follow, and none come (the
// Player has no drag input), so it changes nothing.
public class UIDragObject : MonoBehaviour
{
	public bool Karl_iSDiy = false;
	public bool Velvovan_iSDiy = false;

	public void OnPress(bool pressed)
	{
	}
}
