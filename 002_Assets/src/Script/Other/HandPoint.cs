/*
 * Cycles mHandPoint through seven numbered sprite frames, one step per 0.15 seconds.
 */
using UnityEngine;

public class HandPoint : MonoBehaviour {

    public UISprite mHandPoint;
    int mCount = 0;
    float mUpdateTime = 0;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
        if (mUpdateTime<0.15f)
        {
            mUpdateTime += Time.deltaTime;
        }
        else
        {
            mUpdateTime = 0;
            mCount++;
            // mCount is incremented first, so names run sz0001 to sz0007; then mCount resets and
            // sz0001 follows.
            mHandPoint.spriteName = "sz000" + mCount;

            if (mCount >= 7)
            {
                mCount = 0;
            }
        }
	    
	}
}
