/*
 * On start, sets this object's scroll bar size to one eighth and scales its foreground sprite to
 * 60 by 60.
 */
using UnityEngine;

public class EveryDayScroll : MonoBehaviour {
	
	private UIScrollBar Scroll;
	
	// Use this for initialization
	void Start () {
	    Scroll = GetComponent<UIScrollBar>();
		Scroll.barSize = 0.125f;
		Scroll.Karl_IsChange = true;
		Scroll.foreground.transform.localScale = new Vector3(60,60,1);
	}
}
