using UnityEngine;

/// <summary>
/// 滚动条调整
/// </summary>
public class VIPScroll : MonoBehaviour
{

    private UIScrollBar Scroll;
    // Use this for initialization
	void Start () {
	    Scroll = GetComponent<UIScrollBar>();
	    Scroll.barSize = 0.1068f;
	    Scroll.Velvovan_IsChange = true;
	    Scroll.foreground.transform.localScale = new Vector3(5, 53, 1);
	}
}
