/*
 * On start, gives every non-null label in mLabelList the shared Global.QiangHuaFont.
 */
using System.Collections.Generic;
using UnityEngine;

public class QiangHuaFont : MonoBehaviour {
    public List<UILabel> mLabelList;
    // Use this for initialization
    void Start() {
        if (mLabelList.Count > 0)
        {
            foreach (UILabel mLabel in mLabelList)
            {
                if (mLabel != null)
                {
                    mLabel.font = Global.QiangHuaFont;
                }
            }
        }
    }
}
