/*
 * At Start, gives the sibling UIScrollBar a fixed bar size and foreground scale. ReSetBarValue
 * scrolls it back to zero.
 */
using UnityEngine;

public class QHScroll : MonoBehaviour
{
	UIScrollBar Scroll;

	void Start()
	{
		Scroll = GetComponent<UIScrollBar>();
		Scroll.barSize = 0.10038f;
		Scroll.Velvovan_IsChange = true;

		Scroll.foreground.transform.localScale = new Vector3(5, 53, 1);
	}

	private void ReSetBarValue()
	{
		Scroll.scrollValue = 0;
	}
}
