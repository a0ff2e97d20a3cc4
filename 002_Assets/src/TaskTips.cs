using UnityEngine;

/// <summary>
/// 屏幕下方的一条提示 (TaskTipsPanel 的实例, UIMsgReceive 最多叠三条): 显示文字, 停留 mShowTime 秒后淡出
/// </summary>
public class TaskTips : MonoBehaviour
{
	public UILabel mTipsLabel;
	public float mShowTime = 3f;
	public float mFadeTime = 0.5f;

	private float mTime;

	public void AddTaskTips(object param)
	{
		string text = param != null ? param.ToString() : string.Empty;
		// Turns font tags into NGUI colour markup. "<font color='#ff0000'>x</font>" becomes
		// "[ff0000]x[-]". The opening tags are replaced before "'>" and "\">", so those become the
		// closing bracket.
		text = text.Replace("<br>", "\n").Replace("<font color='#", "[").Replace("<font color=\"#", "[")
			.Replace("'>", "]").Replace("\">", "]").Replace("</font>", "[-]");
		mTipsLabel.text = text;
		mTipsLabel.alpha = 1f;
		mTime = 0f;
	}

	void Update()
	{
		mTime += Time.deltaTime;
		if (mTime > mShowTime)
		{
			// Alpha drops from 1 to 0 over mFadeTime once mShowTime has passed. Clamp01 then holds
			// it at 0, and the object is not destroyed. AddTaskTips restarts the timer.
			mTipsLabel.alpha = Mathf.Clamp01(1f - (mTime - mShowTime) / mFadeTime);
		}
	}
}
