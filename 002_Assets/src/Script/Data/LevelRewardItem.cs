/*
 * Holds one level-reward row's display: SetData writes the given level string to both mLevelLab
 * and mLevel and records the state value, without checking either.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelRewardItem : MonoBehaviour
{
    public int mState = 0;
    public string mLevel;
    public UILabel mLevelLab;
    public UILabel mPowerLab;
    public GameObject mButton;
    public GameObject mRewardPref;
    public List<string> mRewardStrList = new List<string>();
    // Use this for initialization
    void Start()
    {
        
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void SetData(string level, int state)
    {
        // The chained assignment stores level in mLevel first, then puts that same string on the
        // label.
        mLevelLab.text = mLevel = level;
        mState = state;
    }

    void CreateRewardImg()
    {
        if (mRewardStrList.Count > 0)
        {
            foreach (string path in mRewardStrList)
            {
            }
        }
    }
}
