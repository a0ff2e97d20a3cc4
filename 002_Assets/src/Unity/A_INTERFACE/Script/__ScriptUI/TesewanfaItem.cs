/*
 * Shows one activity row as a name sprite, a time line and a level line, and keeps the row's
 * description, link text and reward string for the owning panel to read when the row is selected.
 */
using UnityEngine;

public class TesewanfaItem : MonoBehaviour
{
	public UISprite mHdNameSP;
	public UILabel mHdTimeStateLab;
	public UILabel mHdTimeLab;
	public UILabel mLevelStateLab;
	public UILabel mLevelLab;
	public GameObject mTimePanel;
	public GameObject mLevelPanel;
	public string mNameId = string.Empty;
	public string mTimeState = string.Empty;
	public string mTime = string.Empty;
	public string mLevel = string.Empty;
	public string mDesp = string.Empty;
	public string mLinkText = string.Empty;
	public string mRewardIcon = string.Empty;	

	void Start()
	{

	}

	void Update()
	{
	
	}

	/// <summary>
	/// state is the panel's tab index: tabs 2 and 3 get one level caption and the others get the
	/// other; tabs 1 and 2 put time and level side by side on one row (x 80 and 286), while tabs 0
	/// and 3 stack them at x 80.
	/// </summary>
	public void SetItemData(string name_id, string time_state, string time, string level, string desp, string link_text, string reward, int state)
	{
		mHdNameSP.spriteName = mNameId = name_id;
        mHdNameSP.MakePixelPerfect();
        mHdNameSP.transform.localScale = new Vector3(mHdNameSP.transform.localScale.x * 1.2f, mHdNameSP.transform.localScale.y * 1.2f, mHdNameSP.transform.localScale.z);
		mTimeState = time_state;
		mHdTimeStateLab.text = time_state + "：";
		mHdTimeLab.text = mTime = time;
		mLevelLab.text = mLevel = level;
		mDesp = desp;
		mLinkText = link_text;
		mRewardIcon = reward;
		if(state ==2 || state == 3)
		{
			mLevelStateLab.text = "推荐等级：";
		}
		else
		{
			mLevelStateLab.text = "最低等级：";
		}
		if(state ==1 || state == 2)
		{
			mTimePanel.transform.localPosition = new Vector3(80, 0, -2);
			mLevelPanel.transform.localPosition = new Vector3(286, 0, -2); 
		}
		else
		{
			mTimePanel.transform.localPosition = new Vector3(80, 15, -2);
			mLevelPanel.transform.localPosition = new Vector3(80, -13, -2);
		}
	}
}
