/*
 * Drives a tower progress panel: ShowSpriteTower parses a server message into labels and a target
 * width, and Update then widens the panel's clip range step by step toward that width while
 * cycling flame sprite frames every 0.2 seconds. GotoTheFb only talks to the entry NPC when the
 * player stands within 5 logical units of a matching ghost on the map. CloseSpriteTower and
 * OtherClick post a Msgparam to the shared UI receiver.
 */
using System;
using InterMsg;
using UnityEngine;
using System.Collections.Generic;
using GarteRel;

public class SpriteTower : MonoBehaviour
{
    public Transform mTextPanel;
    public UILabel mTongguanLabel;
    public UILabel mSpriteLabel;
    public int mSrcid;

    public int mUpdateID;
    public float mFireUpdateTime;
    public bool mShowSpriteTowerUI = false;
    public UIPanel mFloorProcessPanel;
    public GameObject mProcessLine;
    /// <summary>
    /// Target clip width set by ShowSpriteTower; Update grows the clip until it reaches this.
    /// </summary>
    private float mProcessWidth;
    private float mAddNum;
    private bool mMoveProcessFlag = false;

    public List<UISprite> mFireList = new List<UISprite>();

    private void Start()
    {
    }

    private void Update()
    {
        if (mMoveProcessFlag)
        {
            // With all = 25, the width is 450 and the step is 10, so about 45 frames; the last
            // step may overshoot the width.
            if (mFloorProcessPanel.clipRange.z < mProcessWidth)
            {
                mFloorProcessPanel.clipRange += new Vector4(0f, 0f, mAddNum, 0f);
                // Keeps the line at the clip's midpoint.
                mProcessLine.transform.localPosition = new Vector3(mFloorProcessPanel.clipRange.z / 2, 0, -1);
            }
            else
            {
                mMoveProcessFlag = false;
            }
        }

        if (mFireUpdateTime < 0.2f)
        {
            mFireUpdateTime += Time.deltaTime;
        }
        else
        {
            mFireUpdateTime = 0f;
            // Starting from 0, suffixes run 1 through 6, then reset to 0 so the next tick writes 1
            // again.
            mUpdateID += 1;
            for (int i = 0; i < mFireList.Count; i++)
            {
                // Replaces only the final character, so each sprite name must end in a
                // single-digit frame number.
                mFireList[i].spriteName = mFireList[i].spriteName.Substring(0, mFireList[i].spriteName.Length - 1) + mUpdateID.ToString();
            }

            if (mUpdateID == 6)
            {
                mUpdateID = 0;
            }
        }
    }

    public void ShowSpriteTower(uint srcid, string msg)
    {
        mSrcid = (int)srcid;
        string[] temp1 = msg.Split('?');
        // Needs at least four underscore fields in the text before the first '?'; index 2 is the
        // count, index 3 the sprite label.
        string[] temp = temp1[0].Split('_');
        mTongguanLabel.text = temp[2];
        int all = 0;
        int.TryParse(temp[2], out all);
        // A zero or unparsable count shrinks the clip to a fixed minimal rect and starts no
        // animation.
        if (all == 0)
        {
            mFloorProcessPanel.clipRange = new Vector4(1f, 0, 1f, 60);
        }
        else
        {
            mProcessWidth = 900f * (all / 50f);
            mAddNum = (all / 50f) * 20f;
            mMoveProcessFlag = true;
        }
        mSpriteLabel.text = temp[3];
    }

    public void CloseSpriteTower()
    {
        Msgparam param = new Msgparam();
        param.msgType = (int)Res2DMsgType.CloseSpriteTower;
        Global.mUIReceive.SendMessage("uiToui", param);
    }

    public void GotoTheFb()
    {
        bool isShenShi = false;
        // Locked so the ghost map isn't changed while it is enumerated.
        lock (Global.mInterClient.mMap.mGhosts)
        {
            var iter = Global.mInterClient.mMap.mGhosts.GetEnumerator();
            while (iter.MoveNext())
            {
                // Only the first type-500 ghost whose name contains the fixed text is checked.
                if (iter.Current.Value.mType == 500 && !string.IsNullOrEmpty(iter.Current.Value.mName) &&
                    iter.Current.Value.mName.Contains("神使"))
                {
                    isShenShi = true;
                    if (Mathf.Abs(DisplayMap.mTarget.mLogicPositionX - iter.Current.Value.mX) > 5 ||
                        Mathf.Abs(DisplayMap.mTarget.mLogicPositionY - iter.Current.Value.mY) > 5)
                    {
                        Global.Alert("少侠，您离入口NPC太远了！");
                        return;
                    }
                    break;
                }
            }
        }

        // No matching ghost gets the same distance alert.
        if (!isShenShi)
        {
            Global.Alert("少侠，您离入口NPC太远了！");
            return;
        }

        Global.mInterClient.NpcTalk(mSrcid, "ry101");
        DisplayMap.mFlyToFight = true;
    }

    public void OtherClick()
    {
        Msgparam param = new Msgparam();
        param.msgType = (int)Res2DMsgType.ClickOthers;
        param.param = this.gameObject;
        Global.mUIReceive.SendMessage("uiToui", param);
    }

    private void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
