// Replaces NGUI 2.x UIRoot: the root of the UI, whose height in virtual pixels is manualHeight.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}
