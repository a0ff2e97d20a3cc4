/*
 * Sets up the sibling UIScrollBar on start with a fixed bar size and foreground scale.
 */
using UnityEngine;

public class SevenDayScroll : MonoBehaviour {
    UIScrollBar Scroll;

    void Start()
    {
        Scroll = GetComponent<UIScrollBar>();
        Scroll.barSize = 0.1212f;
        Scroll.Velvovan_IsChange = true;
        Scroll.foreground.transform.localScale = new Vector3(60, 60, 1);
    }

}
