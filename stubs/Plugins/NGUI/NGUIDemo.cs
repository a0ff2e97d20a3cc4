// Replaces the NGUI HTML add-on's NGUIDemo: the object its links report to (mTarget) and the font size it sets.
using UnityEngine;

public class NGUIDemo : MonoBehaviour
{
	const int LittleFontSize = 20;
	const int NormalFontSize = 24;

	// Receives "onLinkClicked" with the clicked link's object.
	public GameObject mTarget;

	public void SetLittleFont(bool little)
	{
		NGUIHTML html = NGUITools.Find<NGUIHTML>(gameObject);
		if (html != null) html.mFontSize = little ? LittleFontSize : NormalFontSize;
	}
}
