/*
 * Loops a six-frame sprite animation on mParalysisEffect, using the sprite collection of an
 * animation that Start loads through DisplayMap.mAnimLoader. Update adds the elapsed time and
 * advances one frame per 0.14 s step.
 */
using UnityEngine;
using GarteRel;

public class DisplayParalysis : MonoBehaviour {

    public NetLoaderAnimation mLoader;
    public tk2dSprite mParalysisEffect;
    int ParalysisFrame = 1;
    private DisplayAnim ParalysisAnim;
    private float Sp_time = 0.0f;// 时间累积
    float mTick = 0;
    float mGap = 0.14f;
    // Use this for initialization
    void Start () {
        mLoader = DisplayMap.mAnimLoader;
        Init();
    }
    
    void Init()
    {
        if (ParalysisAnim != null) ParalysisAnim = null;

        if (ParalysisAnim == null)
        {
            ParalysisAnim = mLoader.LoadAnim("m/0/0", false);
        }
    }
	
	// Update is called once per frame
	void Update () {
        Sp_time += Time.deltaTime; // 時間累積

        // Catches up after slow frames. With mTick 0 and a 0.3 s delta, the loop runs at 0, 0.14
        // and 0.28, shows three frames and leaves mTick at 0.42. mTick also advances while the
        // collection is not loaded, so those steps are lost.
        while (mTick < Sp_time)
        {
            if (ParalysisAnim != null)
            {
                tk2dSpriteCollectionData spCollection = ParalysisAnim.GetGameObject();
                if (spCollection != null)
                {
                    if (mParalysisEffect.Collection != spCollection)
                    {
                        mParalysisEffect.Collection = spCollection;
                    }
                    mParalysisEffect.SetSprite(ParalysisFrame);
                    ParalysisFrame += 1;
                    // Frames cycle 1 through 6, and frame 0 is never shown.
                    if (ParalysisFrame > 6)
                    {
                        ParalysisFrame = 1;
                    }
                }
            }

            mTick += mGap;
        }
    }
}
