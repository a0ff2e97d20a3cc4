/*
 * Sets up the attached UIScrollBar's size and foreground scale on Start; ReSetBarValue scrolls it
 * back to zero.
 */
using UnityEngine;

public class RankingScroll : MonoBehaviour 
{
	private UIScrollBar Scroll;
	
	void Start()
	{
		Scroll = this.GetComponent<UIScrollBar>();
		Scroll.barSize = 0.1126f;
		Scroll.Karl_IsChange = true;
		Scroll.foreground.transform.localScale = new Vector3(60f, 60f, 1f);
	}
	public void ReSetBarValue()
	{
		Scroll.scrollValue = 0.0f;
	}
}
