/*
 * Drives the main camera every frame. While Out is set, the orthographic size grows by 1 per
 * second up to 1.5 times the target size; after InMap it shrinks back at the same rate to the
 * target and stops. Setting ShakeOpen jitters the camera for 0.3 s by up to 0.02 on x and y. For
 * example, with a target of 5 the zoom-out stops at 7.5 after 2.5 s, and the return takes another
 * 2.5 s.
 */
using UnityEngine;

/// <summary>
/// 游戏摄像机效果: 切图时拉远(Out), 进图后拉回(InMap), 主角受击时震屏(ShakeOpen)
/// </summary>
public class GameCameraEffect : MonoBehaviour
{
    public bool Out = false;            //拉远
    public bool ShakeOpen = false;      //开始震屏
    private bool mIn = false;
    private float mShakeTime = 0f;
    private Vector3 mShakePos;
    private const float OUT_SCALE = 1.5f;       //拉远后的倍数
    private const float ZOOM_SPEED = 1f;        //每秒变化的Size
    private const float SHAKE_TIME = 0.3f;
    private const float SHAKE_RANGE = 0.02f;

    /// <summary>
    /// 进图: 从拉远的位置拉回到设置的大小
    /// </summary>
    public void InMap()
    {
        // Clears Out so the zoom-in branch runs; while Out is true, mIn is never acted on.
        Out = false;
        mIn = true;
    }

    void Update()
    {
        Camera cam = Camera.main;
        if (cam == null)
        {
            return;
        }
        // Read every frame, so a changed GameCameraSize preference applies at once.
        // DisplayMap.GameCameraSize is used only when no preference is saved.
        float size = PlayerPrefs.HasKey("GameCameraSize") ? PlayerPrefs.GetFloat("GameCameraSize") : DisplayMap.GameCameraSize;
        if (Out)
        {
            cam.orthographicSize += ZOOM_SPEED * Time.deltaTime;
            if (cam.orthographicSize >= size * OUT_SCALE)
            {
                cam.orthographicSize = size * OUT_SCALE;
            }
        }
        else if (mIn)
        {
            cam.orthographicSize -= ZOOM_SPEED * Time.deltaTime;
            if (cam.orthographicSize <= size)
            {
                cam.orthographicSize = size;
                mIn = false;
            }
        }

        if (ShakeOpen)
        {
            // ShakeOpen is a one-frame trigger. Raising it during a shake restarts the 0.3 s but
            // keeps the first rest position, so repeated hits do not make the camera drift.
            ShakeOpen = false;
            if (mShakeTime <= 0)
            {
                mShakePos = cam.transform.localPosition;
            }
            mShakeTime = SHAKE_TIME;
        }
        if (mShakeTime > 0)
        {
            mShakeTime -= Time.deltaTime;
            if (mShakeTime > 0)
            {
                cam.transform.localPosition = mShakePos + new Vector3(Random.Range(-SHAKE_RANGE, SHAKE_RANGE), Random.Range(-SHAKE_RANGE, SHAKE_RANGE), 0);
            }
            else
            {
                // On the frame the timer runs out, the camera returns exactly to its rest
                // position.
                cam.transform.localPosition = mShakePos;
            }
        }
    }
}
