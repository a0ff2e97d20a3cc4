/*
 * Sets up the attached UIScrollBar on start with a fixed bar size and fixed foreground and
 * background scales.
 */
using UnityEngine;

public class ZYZScroll : MonoBehaviour {

    private UIScrollBar Scroll;
    // Use this for initialization
    void Start()
    {
        Scroll = GetComponent<UIScrollBar>();
        Scroll.barSize = 0.244f;
        Scroll.Velvovan_IsChange = true;
        Scroll.foreground.transform.localScale = new Vector3(5, 20, 1);
        Scroll.background.transform.localScale = new Vector3(5, 82, 1);
    }
}
