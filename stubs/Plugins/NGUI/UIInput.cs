// Replaces NGUI 2.x UIInput: an input field typing into its label; Enter sends functionName ("OnSubmit") to eventReceiver.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public int maxChars = 0;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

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

	// Takes typed characters as NGUI's input loop does: '\b' erases, '\n' or '\r' submits, others are appended.
	public void Append(string input)
	{
		string s = text;
		foreach (char c in input)
		{
			if (c == '\b')
			{
				if (s.Length > 0) s = s.Substring(0, s.Length - 1);
			}
			else if (c == '\r' || c == '\n')
			{
				text = s;
				Submit();
				s = text;
			}
			else if (c >= ' ' && (maxChars <= 0 || s.Length < maxChars))
			{
				s += c;
			}
		}
		text = s;
	}

	void Submit()
	{
		if (eventReceiver == null) eventReceiver = gameObject;
		eventReceiver.SendMessage(functionName, text, SendMessageOptions.DontRequireReceiver);
	}
}
