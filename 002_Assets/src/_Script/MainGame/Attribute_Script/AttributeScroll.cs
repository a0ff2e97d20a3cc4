/*
 * Each frame pins the attached scroll bar's size to 0.2 while LockingSize holds, and sets
 * Karl_IsChange.
 */
using UnityEngine;

public class AttributeScroll : MonoBehaviour
{
    UIScrollBar Scroll;
    public bool LockingSize = true;

    void Start()
    {
        Scroll = GetComponent<UIScrollBar>();
    }

    void Update()
    {
        if (LockingSize)
        {
            Scroll.barSize = 0.2f;
        }

        Scroll.Karl_IsChange = true;
    }
}
