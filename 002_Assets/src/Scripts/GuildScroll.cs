/*
 * Sets the scroll bar's size and thumb scale on start, and lets callers reset its value to 0.
 */
using UnityEngine;

public class GuildScroll : MonoBehaviour {

	UIScrollBar Scroll;

	void Start () {
		Scroll=GetComponent<UIScrollBar>();
		Scroll.barSize=0.1364F;
		Scroll.Karl_IsChange=true;
		Scroll.foreground.transform.localScale=new Vector3(60,60,1);
	}
	
	public void ReSetBarValue () {
		Scroll.scrollValue=0f;
	}
}
