/*
 * Drives the in-game experience bar and the HP and MP sliders from the main character's stats.
 * ExpUpdate compares the next-level threshold cached on DisplayGround with the character's current
 * one. If they match, it tweens the bar width to the new fraction. Otherwise it first fills the
 * bar, and iTween then calls onAnimationHalf, which records the new threshold and grows the bar
 * again from near zero. Exppercent and scale_x carry the target between those two calls.
 */
using UnityEngine;
using System.Collections;
using InterMsg;

public class ExpControl : MonoBehaviour 
{
    public UISprite ExpSprite;
    public UILabel ExpPoint ;
    public UIRoot   mUIRoot;
    public Transform TexturePanel;
    public UISlider Lift,Magic;
    public UILabel Label_Lift,Label_Magic;

    /// <summary>
    /// Fraction of the threshold reached and the matching bar width out of 950; set in ExpUpdate
    /// and read by onAnimationHalf.
    /// </summary>
    private float Exppercent,scale_x ;
    public DisplayGround _DisplayGround;
    public void ExpUpdate()
    {

        if (_DisplayGround.isingame)
        {
             
            if (DisplayMap.mTarget != null)
            {

                if (_DisplayGround.mExpNext == Global.mInterClient.mMainCharacter.mExperienceNext)
                {
                    if (_DisplayGround.ExpSave != Global.mInterClient.mMainCharacter.mExperience)
                    {
                        _DisplayGround.ExpSave = Global.mInterClient.mMainCharacter.mExperience;
                        Exppercent = (float)Global.mInterClient.mMainCharacter.mExperience / (float)Global.mInterClient.mMainCharacter.mExperienceNext;
                        // Example: 300 of 1000 gives 0.3, so the bar tweens to width 285 over one
                        // second.
                        scale_x = Exppercent * 950;

                        Hashtable arg = new Hashtable();
                        ExpPoint.text = Global.mInterClient.mMainCharacter.mExperience.ToString() + "/" + Global.mInterClient.mMainCharacter.mExperienceNext.ToString();
                        arg.Add("time", 1f);
                        arg.Add("scale", new Vector3(scale_x, 10, 1));
                        arg.Add("oncompleteTarget", this.gameObject);
                        arg.Add("easeType", iTween.EaseType.linear);
                        iTween.ScaleTo(ExpSprite.gameObject, arg);
                    }
                }
                else
                {
                    Exppercent = (float)Global.mInterClient.mMainCharacter.mExperience / (float)Global.mInterClient.mMainCharacter.mExperienceNext;
                    scale_x = Exppercent * 950;

                    Hashtable arg = new Hashtable();
                    ExpPoint.text = Global.mInterClient.mMainCharacter.mExperience.ToString() + "/" + Global.mInterClient.mMainCharacter.mExperienceNext.ToString();
                    // Filling the rest takes 1 - fraction seconds and the regrowth takes fraction
                    // seconds, so the two tweens total one second; 200 of 2000 fills for 0.9 s,
                    // then grows to width 95 in 0.1 s.
                    arg.Add("time", 1 - Exppercent);
                    arg.Add("scale", new Vector3(950, 10, 1));
                    arg.Add("oncompleteTarget", this.gameObject);
                    arg.Add("oncomplete", "onAnimationHalf");
                    arg.Add("easeType", iTween.EaseType.linear);
                    iTween.ScaleTo(ExpSprite.gameObject, arg);
                }
            }
            else
            {
                ExpPoint.text = string.Empty;
            }
        }
    }

    public void HP_MP_Update()
    {
        if (Global.mInterClient == null || Global.mInterClient.mMainCharacter == null)
                return;
        Label_Lift.text = ((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mHp + "/" + ((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mMaxHp;
        // Multiplying by 1.0f makes the division floating point; 450 of 600 gives 0.75.
        Lift.sliderValue = (((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mHp * 1.0f) / ((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mMaxHp;
        Label_Magic.text = ((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mMp + "/" + ((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mMaxMp;
        Magic.sliderValue = (((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mMp * 1.0f) / ((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mMaxMp;
    }

    private void onAnimationHalf()
    {
        _DisplayGround.mExpNext = Global.mInterClient.mMainCharacter.mExperienceNext;

        // The bar restarts from a near-zero width, not zero, before growing to the new level's
        // fraction.
        ExpSprite.transform.localScale = new Vector3(0.01f,10,1);
        Hashtable arg = new Hashtable();
        arg.Add("time", Exppercent);
        arg.Add("scale", new Vector3(scale_x, 10, 1));
        arg.Add("oncompleteTarget", this.gameObject);
        arg.Add("easeType", iTween.EaseType.linear);
        iTween.ScaleTo(ExpSprite.gameObject, arg);
    }
}
