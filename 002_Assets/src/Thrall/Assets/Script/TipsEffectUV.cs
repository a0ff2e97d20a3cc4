/*
 * Cycles a sprite through numbered frames: each time the accumulated time reaches mSpeed, the
 * sprite name becomes mHead plus the frame index, and the timer restarts.
 */
using System;
using UnityEngine;
using GarteRel;
using Object = UnityEngine.Object;
using String = System.String;
using Single = System.Single;

public class TipsEffectUV : MonoBehaviour
{


    public UISprite mEffectSprite;

    public int mCount;

    public float mSpeed ;

    private int mEffectFrame ;

    private float mEffectTime ;

    public string mHead = string.Empty;

    void Update()
    {
        mEffectTime += Time.deltaTime;

        if (mEffectTime >= mSpeed)
        {
            mEffectSprite.spriteName = mHead + mEffectFrame;
            mEffectTime = 0;
            mEffectFrame++;

            // The limit is inclusive, so mCount 3 plays frames 0, 1, 2, 3 and then 0 again.
            if (mEffectFrame > mCount)
            {
                mEffectFrame = 0;
            }
        }

    }

}
