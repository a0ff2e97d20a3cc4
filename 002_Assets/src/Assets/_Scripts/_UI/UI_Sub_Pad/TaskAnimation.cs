/*
 * Plays a short frame animation by swapping sprite names, then clears DisplayMap's task-animation
 * flag, destroys its own object and unloads unused assets.
 */
using UnityEngine;

public class TaskAnimation : MonoBehaviour
{
    public UISprite mAnimSprite;
    public float mTaskAnimTime = 0;
    public int mTaskAnimCount = 0;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Frames advance after at least 0.1 s, and any excess time is dropped. Sprites "1" to "8"
        // are shown, and reaching 9 ends the animation.
        if (mTaskAnimTime < 0.1f)
        {
            this.mTaskAnimTime += Time.deltaTime;
        }
        else
        {
            this.mTaskAnimCount += 1;
            this.mTaskAnimTime = 0;
            if (this.mTaskAnimCount == 9)
            {
                DisplayMap.mIsShowTaskAnim = false;
                GameObject.Destroy(this.gameObject);
                Resources.UnloadUnusedAssets();
                return;
            }
            mAnimSprite.spriteName = mTaskAnimCount.ToString();
        }
	}
}
