/*
 * On start, places the banner 200 units below its anchor's local y. MoveOver then fades the label
 * by 0.2 alpha per frame and destroys the object once alpha is 0.2 or less.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


public class ShenShiZhiTaLevel : MonoBehaviour 
{
    public Transform Anchor;
    public UILabel _Label;
  
	void Start()
    {
        float lY = Anchor.localPosition.y;
        transform.localPosition = new Vector3(0,lY-200,0);
    }

    public void MoveOver()
    {
        StartCoroutine(FadeOut());
    }

    IEnumerator FadeOut()
    {
        while(true)
        {
            _Label.alpha -= 0.2f;                      
            if(_Label.alpha <= 0.2f)
            {
                Destroy(gameObject);
            }
            yield return false;
        }
    }
}
