/*
 * Drives timed plant collection for the entity in DisplayMap.mTarget. While
 * DisplayMap.mIsCollecting is set and nothing is targeted, Update retries StartToCollectPlant
 * about once a second. That call picks the nearest living ghost named
 * DisplayMap.mLastFindTargetName. If the ghost is more than one logic unit away, the entity walks
 * toward it; otherwise SetLoadingProcess turns the entity to face it and shows a progress bar.
 * Update then fills the bar over the given time, cancels it if the ghost dies, and on completion
 * sends CollectPlant and clears the shared target fields.
 */
using System.Collections.Generic;
using UnityEngine;
using InterMsg;
using System;

public class ToolsPlantLoader : MonoBehaviour {

    /// <summary>
    /// Duration of the current bar in seconds; zero means no bar is running.
    /// </summary>
    private float mPlantTime = 0f;
    /// <summary>
    /// Seconds elapsed on the current bar.
    /// </summary>
    private float mUpdateTime = 0f;
    public GameObject mPlantLoading = null;
    public UISprite mPercentSprite = null;
    public UILabel mPercentLabel = null;
    public bool mShowLoading = false;

    public bool mWaitPlantRefresh = false;
    /// <summary>
    /// Accumulates frame time so collection is retried roughly once a second.
    /// </summary>
    public float mCollectTime = 0f;

    public void Update()
    {
        // Collecting stays on only while a task is in progress.
        if (!DisplayMap.mIsDoingTask)
        {
            DisplayMap.mIsCollecting = false;
        }
        // Searches only while no target is set, so once a target is assigned the retry counter
        // stops advancing.
        if (DisplayMap.mIsCollecting && DisplayMap.mTarget.AttackTarget == null )
        {
            if (mCollectTime < 1.0f )
            {
                mCollectTime += Time.deltaTime;
            }
            else
            {
                mCollectTime = 0f;
                StartToCollectPlant();
            }
        }

        // The bar advances only after SetLoadingProcess has set a positive time, and only while
        // the target remains set.
        if (mShowLoading && DisplayMap.mTarget.AttackTarget != null && mPlantTime > 0 )
        {
            if (mUpdateTime < mPlantTime)
            {
                if (IsPlantDead())
                {
                    StopLoading();
                    return;
                }
                mUpdateTime += Time.deltaTime;
                // Elapsed share as an integer percent, e.g. 0.5 s of a 1.0 s bar gives 50; clamped
                // because the last frame's increment can overshoot.
                var percent = (int)((mUpdateTime * 100) / mPlantTime);
                if (percent > 100)
                {
                    percent = 100;
                }
                mPercentLabel.text = percent.ToString() + "%";
                // 183 is the bar's full width in local units, so 50% scales it to 91.5.
                mPercentSprite.transform.localScale = new Vector3(183f * (percent / 100f), 
                    mPercentSprite.transform.localScale.y , mPercentSprite.transform.localScale.z);

            }
            else
            {
                // Time is up: hide the bar, request collection of the remembered ghost ID, then
                // clear the name, ID and target.
                mShowLoading = false;
                mPlantTime = 0;
                mUpdateTime = 0;
                mPlantLoading.SetActive(false);
                Global.mInterClient.CollectPlant(DisplayMap.mLastFindTargetID);
                DisplayMap.mLastFindTargetName = string.Empty;
                DisplayMap.mLastFindTargetID = 0;
                DisplayMap.mTarget.AttackTarget = null;
            }
        }
    }

    public void TheInit()
    {

    }

    public void StopLoading()
    {
        mShowLoading = false;
        mPlantTime = 0;
        mUpdateTime = 0;
        mPlantLoading.SetActive(false);
    }

    /// <summary>
    /// Gives true only when the ghost with DisplayMap.mLastFindTargetID has mDead equal to 1; a
    /// missing ID or a living match both give false.
    /// </summary>
    public bool IsPlantDead()
    {
        lock (Global.mInterClient.mMap.mGhosts)
        {
            foreach (InterGhost p in Global.mInterClient.mMap.mGhosts.Values)
            {
                if (p.mID == DisplayMap.mLastFindTargetID)
                {
                    if (p.mDead == 1)
                    {
                        return true;
                    }
                    else
                    {
                        break;
                    }

                }
            }
        }

        return false;
    }

    public void SetLoadingProcess(float time)
    {
        if (DisplayMap.mTarget.AttackTarget != null)
        {
            // Turns the entity to face the target before showing the bar, and sends the turn only
            // when the direction changes.
            int dir = DisplayMap.mTarget.attackDirHander(
                    DisplayMap.mTarget.AttackTarget.mLogicPositionX,
                    DisplayMap.mTarget.AttackTarget.mLogicPositionY
                );
            if (DisplayMap.mTarget.mPlayer.Direction != dir)
            {
                DisplayMap.mTarget.trun(dir);
                DisplayMap.mTarget.mPlayer.Direction = dir;
                Global.mInterClient.Turn(dir);
            }


            mPlantLoading.SetActive(true);
            transform.position = new Vector3(
                DisplayMap.mTarget.AttackTarget.transform.position.x,
                DisplayMap.mTarget.AttackTarget.transform.position.y,
                transform.position.z);
            // After matching the target's world X and Y, shifts the bar by 20 and 70 local units.
            transform.localPosition += new Vector3(20, 70, 0);
            mShowLoading = true;
            mPlantTime = time;
        }
    }

    public void StartToCollectPlant()
    {
        // Without a target entity there is no position to search from.
        if (DisplayMap.mTarget == null)
        {
            return;
        }
        var g = FindNearestTarget(DisplayMap.mLastFindTargetName);
        if (g != null)
        {
            DisplayMap.mTarget.AttackTarget = DisplayMap.mLayerMid.find_object(g.mID);
            DisplayMap.mLastFindTargetID = g.mID;
            Vector2 pos = new Vector2(g.mX, g.mY);
            Vector2 selfPos = new Vector2(DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY);
            float distance = Vector2.Distance(pos, selfPos);

            // Beyond one logic unit the entity walks to a point from FindNpcPointHandle and no bar
            // starts; within it, a fixed one-second bar begins.
            if (distance > 1.0f)
            {
                Vector2 targetPos = DisplayMap.FindNpcPointHandle(g.mX, g.mY);

                DisplayMap.mTarget.Goto((int)targetPos.x, (int)targetPos.y);
                return;
            }
            else
            {
                SetLoadingProcess(1.0f);
            }
        }
    }

    /// <summary>
    /// Gathers living ghosts with an exactly matching name under the dictionary lock, then keeps
    /// the one closest to the entity's logic position; returns null when none match.
    /// </summary>
    public InterGhost FindNearestTarget(string name)
    {
        List<InterGhost> FindedTargets = new List<InterGhost>();
        lock (Global.mInterClient.mMap.mGhosts)
        {
            foreach (InterGhost g in Global.mInterClient.mMap.mGhosts.Values)
            {
                if (g.mName == name)
                {
                    if (g.mDead == 1)
                    {
                        continue;
                    }
                    FindedTargets.Add(g);
                }

            }
        }
        if (FindedTargets.Count <= 0)
        {
            return null;
        }
        InterGhost FindTarget = FindedTargets[0];
        Vector2 FirstTargetPos = new Vector2(0f, 0f);
        Vector2 TargetPos = new Vector2(0f, 0f);
        Vector2 selfPos = new Vector2(DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY);
        // Starts from the first candidate and replaces it only when a later one is strictly
        // nearer, e.g. distances 5, 3, 3 pick the second.
        for (int i = 1; i < FindedTargets.Count; i++)
        {
            InterGhost g = FindedTargets[i];
            FirstTargetPos.x = FindTarget.mX;
            FirstTargetPos.y = FindTarget.mY;
            TargetPos.x = g.mX;
            TargetPos.y = g.mY;
            if (Vector2.Distance(selfPos, TargetPos) < Vector2.Distance(selfPos, FirstTargetPos))
            {
                FindTarget = g;
            }
        }
        FindedTargets.Clear();
        return FindTarget;
    }
}
