/*
 * At Start, gives the sibling UIScrollBar a fixed bar size and foreground scale. ReSetBarValue
 * returns its scroll value to zero.
 */
using UnityEngine;

public class XQScroll : MonoBehaviour
{
	UIScrollBar Scroll;

	void Start()
	{
		Scroll = GetComponent<UIScrollBar>();
		Scroll.barSize = 0.28649f;
		Scroll.Velvovan_IsChange = true;

		Scroll.foreground.transform.localScale = new Vector3(8, 53, 1);
	}

	private void ReSetBarValue()
	{
		Scroll.scrollValue = 0;
	}
}
