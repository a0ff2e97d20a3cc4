using UnityEngine;

/// <summary>
/// 跑马灯的一行: 淡入, 停留, 上移淡出后销毁自己(ChatMessage 负责排队和上推)
/// </summary>
public class TipsLabel : MonoBehaviour
{
    /// <summary>
    /// FadeIn, then Wait for STAY_TIME seconds, then MoveOut until destroyed.
    /// </summary>
    public enum LabelStat
    {
        FadeIn,
        Wait,
        MoveOut
    }

    public UILabel Label;
    public LabelStat mStatus = LabelStat.FadeIn;
    /// <summary>
    /// Alpha added per frame, so the fade-in length depends on frame rate: 0.01 takes 100 frames.
    /// </summary>
    public float FadeInSp = 0.01f;      //每帧淡入的透明度
    public float WaitTime = 0;          //已停留时间, 被上推时清零
    private const float STAY_TIME = 3f;

    void Start()
    {
        Init();
    }

    void Update()
    {
        switch (mStatus)
        {
            case LabelStat.FadeIn:
                Label.alpha += FadeInSp;
                if (Label.alpha >= 1)
                {
                    Label.alpha = 1;
                    mStatus = LabelStat.Wait;
                }
                break;
            case LabelStat.Wait:
                WaitTime += Time.deltaTime;
                if (WaitTime >= STAY_TIME)
                {
                    mStatus = LabelStat.MoveOut;
                }
                break;
            case LabelStat.MoveOut:
                // Each frame the label moves up 2 units and loses 0.05 alpha, so from full alpha
                // it is destroyed after 20 frames.
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 2f, transform.localPosition.z);
                Label.alpha -= 0.05f;
                if (Label.alpha <= 0)
                {
                    Destroy(gameObject);
                }
                break;
        }
    }

    /// <summary>
    /// 从当前状态开始(ChatMessage 设 MoveOut 后调用, 立即移出)
    /// </summary>
    public void Init()
    {
        WaitTime = 0;
        switch (mStatus)
        {
            case LabelStat.FadeIn:
                Label.alpha = 0;
                break;
            case LabelStat.Wait:
                Label.alpha = 1;
                break;
        }
    }
}
