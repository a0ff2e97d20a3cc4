/*
 * Animates a displayed number moving from an old value to a new one. Init works out the difference
 * and step size, then starts DifferenceUpdate, which slides and fades in a signed difference
 * label. Once that label settles, it starts PowerUpdate to count the main label toward the new
 * value, and fades the difference label out a second later. Two seconds after counting ends,
 * RemoveUpdate fades the whole panel and destroys the object. Setting mRemove from outside starts
 * that fade early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GarteRel;

public class PowerAnimation : MonoBehaviour {
    public UIPanel mMyPanel;
    public UISprite mSpriteBg;
    public UILabel mPowerLabel;
    public UILabel mDifferenceLabel;
    public GameObject mItem;
    /// <summary>
    /// Also serves as the running counter: PowerUpdate steps it by one until it passes mNewAllce.
    /// </summary>
    private int mOldAllce = 10;
    private int mNewAllce = 10;
    private int mDifference;
    private bool mRise;
    private int mNeedTime = 5;//动画执行时间
    private int mSpeed = 1;//执行速度，幅度
    public bool mRemove;
    private bool BeginPowerUpdate = false;

    /// <summary>
    /// The flag is cleared in the same frame, so each request starts exactly one fade coroutine.
    /// </summary>
    void Update() {
        if (mRemove) {
            StartCoroutine(RemoveUpdate());
            mRemove = false;
        }
    }

    public void Init(int oldAllce, int newAllce) {
        mOldAllce = oldAllce;
        mNewAllce = newAllce;
        mDifference = mNewAllce - mOldAllce;
        // Integer division runs before the float divide. A difference of 1350 gives 1350 / 5 =
        // 270, then 270 / 27 = 10, so about 10 values pass per frame. Any difference under 135
        // ends up below 1 and is clamped to 1.
        mSpeed = (int)(Mathf.Abs(mDifference) / mNeedTime / 27f);
        if (mSpeed < 1) {
            mSpeed = 1;
        }
        // A zero difference takes the falling branch: the label reads "0", and PowerUpdate ends on
        // its first step without touching the main label.
        if (mDifference > 0) {
            mRise = true;
            mDifferenceLabel.transform.localPosition = new Vector3(7,100,0);
            mDifferenceLabel.text = "+" + mDifference.ToString();
        }
        else {
            mRise = false;
            mDifferenceLabel.transform.localPosition = new Vector3(7,-100,0);
            mDifferenceLabel.text = mDifference.ToString();
        }
        StartCoroutine(DifferenceUpdate());
    }

    IEnumerator ShowBackground() {
        bool change = true;
        while (change) {
            mSpriteBg.fillAmount += 0.1f;
            mPowerLabel.alpha += 0.1f;
            if (!BeginPowerUpdate && mSpriteBg.fillAmount >= 0.6f) {
                StartCoroutine(DifferenceUpdate());
                BeginPowerUpdate = true;
            }
            if (mSpriteBg.fillAmount >= 1) {
                change = false;
            }
            yield return false;
        }
    }

    void StartPowerUpdate() {
        StartCoroutine(PowerUpdate());
    }

    /// <summary>
    /// Each frame raises alpha by 0.05 and moves the label 3.4 toward the centre. Starting from
    /// alpha 0 at y 100, alpha reaches 1 after about 20 frames, near y 32. That satisfies the
    /// below-40 test; the falling case mirrors this from -100 with an above -40 test. The loop
    /// stops only when both conditions hold.
    /// </summary>
    IEnumerator DifferenceUpdate() {
        bool change = true;
        while (change) {
            if (mDifferenceLabel.alpha < 1) {
                mDifferenceLabel.alpha += 0.05f;
            }
            if (mRise) {
                mDifferenceLabel.transform.localPosition += new Vector3(0, -3.4f, 0);
                if (mDifferenceLabel.alpha >= 1) {
                    if (mDifferenceLabel.transform.localPosition.y < 40) {
                        change = false;
                        StartPowerUpdate();
                        // Keeps the difference visible for one second while the counter runs,
                        // before fading it.
                        yield return new WaitForSeconds(1);
                        StartCoroutine(RemoveDifferenceUpdate());
                    }
                }
            }
            else {
                mDifferenceLabel.transform.localPosition += new Vector3(0, 3.4f, 0);
                if (mDifferenceLabel.alpha >= 1) {
                    if (mDifferenceLabel.transform.localPosition.y > -40) {
                        change = false;
                        StartPowerUpdate();
                        yield return new WaitForSeconds(1);
                        StartCoroutine(RemoveDifferenceUpdate());
                    }
                }
            }
            yield return false;
        }
    }

    /// <summary>
    /// Yields only when the counter is a multiple of mSpeed, so about mSpeed values go by per
    /// frame. The step that overshoots mNewAllce ends the loop instead of writing the text, so the
    /// label's last value is mNewAllce itself.
    /// </summary>
    IEnumerator PowerUpdate() {
        bool change = true;
        while (change) {
            if (mRise) {
                mOldAllce += 1;
                if (mOldAllce > mNewAllce) {
                    change = false;
                    yield return new WaitForSeconds(2);
                    StartCoroutine(RemoveUpdate());
                }
                else {
                    mPowerLabel.text = mOldAllce.ToString();
                }
            }
            else {
                mOldAllce -= 1;
                if (mOldAllce < mNewAllce) {
                    change = false;
                    yield return new WaitForSeconds(2);
                    StartCoroutine(RemoveUpdate());
                }
                else {
                    mPowerLabel.text = mOldAllce.ToString();
                }
            }           
            if (mOldAllce % mSpeed == 0) {
                yield return false;
            }
        }
    }

    /// <summary>
    /// Fades by 0.05 per frame and clamps alpha to exactly 0 so it cannot go negative.
    /// </summary>
    IEnumerator RemoveDifferenceUpdate() {
        bool change = true;
        while (change) {
            mDifferenceLabel.alpha -= 0.05f;
            if (mDifferenceLabel.alpha <= 0) {              
                change = false;
                mDifferenceLabel.alpha = 0;
            }
            yield return false;
        }
    }

    /// <summary>
    /// Fades the panel by 0.05 per frame, about 20 frames from full alpha. It then destroys this
    /// object, which also ends any of its coroutines still running.
    /// </summary>
    IEnumerator RemoveUpdate() {
        bool change = true;
        while (change) {
            mMyPanel.alpha -= 0.05f;
            if (mMyPanel.alpha <= 0) {
                change = false;
                Destroy(gameObject);
            }
            yield return false;
        }
    }
}
