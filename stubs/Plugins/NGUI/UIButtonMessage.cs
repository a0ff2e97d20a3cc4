// Replaces NGUI 2.x UIButtonMessage: on a click sends functionName to target, as NGUI does.
using UnityEngine;

// The message carries the button's object; target is the button's own object when none is set.
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	/// <summary>
	/// Only clicks send here. NGUI's UIButtonMessage can also send on press, release, hover or
	/// double-click, chosen by its trigger.
	/// </summary>
	public void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
