/*
 * Two list-entry components show a target's name, plus level and HP for players. They store the
 * target's id and type, and for NPCs also its map coordinates, for later use.
 */
using UnityEngine;

public class NpcTargetItem : MonoBehaviour
{
    public UILabel mNameLab;
    public uint mID;
    public int mType;
    public int mX;
    public int mY;
    public void SetData(string name, uint id,int type,int x,int y)
    {
        mNameLab.text = name;
        mID = id;
        mType = type;
        mX = x;
        mY = y;
    }
}
public class PlayerTargetItem : MonoBehaviour
{
    public UILabel mLevelLab;
    public UILabel mHPLab;
    public UILabel mNameLab;
    public uint mID;
    public int mType;
    public void SetData(string level,string hp, string name, uint id, int type)
    {
        // Only type 502 changes the name colour; any other type leaves the label with whatever
        // colour it already has.
        if (type == 502)
        {
            mNameLab.color = new Color(1.0f, 153.0f/255.0f, 34.0f/255.0f);
        }
        mLevelLab.text = "" + level;
        mHPLab.text = hp;
        mNameLab.text = name;
        mID = id;
        mType = type;
    }
}
