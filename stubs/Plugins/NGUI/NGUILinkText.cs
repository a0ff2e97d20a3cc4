// Replaces the NGUI HTML add-on's NGUILinkText: one link of an NGUIHTML text, holding its href.
using UnityEngine;

public class NGUILinkText : MonoBehaviour
{
	// The link's href, e.g. "event:local_name_Someone".
	public string linkText = "";
}
