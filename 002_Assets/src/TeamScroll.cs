/*
 * Configures the attached UIScrollBar once on start with a fixed bar size and foreground scale.
 */
using UnityEngine;

public class TeamScroll : MonoBehaviour {

    private UIScrollBar Scroll;

    private void Start()
    {
        Scroll = GetComponent<UIScrollBar>();

        Scroll.barSize = 0.1402f;
        Scroll.Velvovan_IsChange = true;
		Scroll.foreground.transform.localScale = new Vector3(60,60,1);
    }
}
