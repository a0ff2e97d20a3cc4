/*
 * Turns drags on an on-screen stick into walk or run commands. OnDrag moves the thumb, picks one
 * of eight directions and messages the game receiver only when the direction or the run state
 * changes. OnPress resets the stick on release.
 */
using UnityEngine;

/// <summary>
/// 屏幕摇杆: 按下拖动时按方向(0上,顺时针到7左上)让主角走 (推到边上时跑), 松开停下
/// </summary>
public class UIJoystick : MonoBehaviour
{
    public Transform Thumb;             //摇杆头
    public float Radius = 60f;          //摇杆头最大偏移
    private Vector3 mCenter;
    private Vector2 mOffset = Vector2.zero;
    private int mLastDir = -1;
    private bool mLastRun = false;

    void Start()
    {
        mCenter = Thumb.localPosition;
    }

    void OnPress(bool pressed)
    {
        XmlDataParse.JoystickDown = pressed;
        if (!pressed)
        {
            mOffset = Vector2.zero;
            Thumb.localPosition = mCenter;
            // With -1 here, the next drag past the dead zone always sends a message.
            mLastDir = -1;
            DisplayMap.mRundir = -1;
        }
    }

    void OnDrag(Vector2 delta)
    {
        mOffset = mOffset + delta;
        float length = Vector2.Distance(mOffset, Vector2.zero);
        if (length > Radius)
        {
            // Clamped to the rim: with Radius 60, an offset of (90,0) becomes (60,0). Only a
            // clamped stick runs.
            mOffset = new Vector2(mOffset.x * Radius / length, mOffset.y * Radius / length);
            length = Radius;
        }
        Thumb.localPosition = new Vector3(mCenter.x + mOffset.x, mCenter.y + mOffset.y, mCenter.z);
        // Inside 30% of Radius (18 at 60) nothing is sent, and DisplayMap.mRundir keeps its last
        // value.
        if (length < Radius * 0.3f)
        {
            return;
        }
        // Atan2(x,y) measures clockwise from up: (0,60) gives 0, (60,0) gives 2, straight down
        // gives 4, and (-42,-42) gives -3, which +8 wraps to 5.
        int dir = (Mathf.RoundToInt(Mathf.Atan2(mOffset.x, mOffset.y) / (float)(System.Math.PI / 4)) + 8) % 8;
        DisplayMap.mRundir = dir;
        bool run = length >= Radius;
        if (dir != mLastDir || run != mLastRun)
        {
            mLastDir = dir;
            mLastRun = run;
            GarteRel.Msgparam msg = new GarteRel.Msgparam();
            msg.msgType = run ? InterMsg.ModeCommand.UI_GAME_RUN : InterMsg.ModeCommand.UI_GAME_WALK;
            msg.msgDirection = dir;
            Global.mGameReceive.SendMessage("uiTogame", msg);
        }
    }
}
