/*
 * Sets up the attached UIScrollBar on start with a fixed bar size and foreground scale;
 * ReSetBarValue sets its scroll value to 0.
 */
using UnityEngine;

public class SpiritScroll : MonoBehaviour {

    private UIScrollBar Scroll;

    private void Start()
    {
        Scroll = GetComponent<UIScrollBar>();
		
        Scroll.barSize = 0.1032f;
        Scroll.Velvovan_IsChange = true;
        Scroll.foreground.transform.localScale = new Vector3(5, 53, 1);
    }


    private void ReSetBarValue()
    {
        Scroll.scrollValue = 0;
    }
}
