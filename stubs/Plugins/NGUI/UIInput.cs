// Replaces NGUI 2.x UIInput: an input field whose text its label holds.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;

	// The typed text, held by the label.
	public string text
	{
		get
		{
			if (label == null) label = GetComponentInChildren<UILabel>();
			return label != null ? label.text : "";
		}
		set
		{
			if (label == null) label = GetComponentInChildren<UILabel>();
			if (label != null) label.text = value;
		}
	}
}
