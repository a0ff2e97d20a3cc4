/*
 * Fills one activity row with its name, progress, liveness and link, and opens that link through
 * the XmlDataParse found on the "Game" object. SetData decides whether the required-level label
 * shows and moves the name aside for it. Start must have run before Goto can use the parser.
 */
using UnityEngine;
using InterMsg;

public class HdItem : MonoBehaviour {
public GameObject mFinishFlagButton;			//运营活动完成时显示的完成按钮
public UILabel mTaskNameLab;					//标题
public UILabel mJinduLab;						//进度
public UILabel mLivenessLab;					//活跃度
public UILabel mTaskLevelLab;                   //完成所需等级
public string mLinkText = string.Empty;			//跳转的链接
public bool mFinishFlag;						//是否完成标志位
public XmlDataParse _xmlDataParse;				//传送脚本

	void Start () {
		_xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
	}
	
	void Update () {
	
	}

	// 传送数据
	public void SetData(string task_name,string task_level,string task_process,string liveness,string link_text,bool finish_flag)
	{
        int level = 0;
        float changeNameLen = 0;
        // A task_level that does not parse leaves level at 0, so the label is not switched on. For
        // example, "30" with character level 25 shows "(30级)" and shifts the name 100 to the
        // right.
        int.TryParse(task_level, out level);
        if (Global.mInterClient.mMainCharacter.mLevel < level)
        {
            mTaskLevelLab.gameObject.SetActive(true);
            mTaskLevelLab.text = "(" + task_level + "级)";
        }
        if (mTaskLevelLab.gameObject.activeSelf)
        {
            changeNameLen = 100;
        }
        mTaskNameLab.transform.localPosition = new Vector3(mTaskNameLab.transform.localPosition.x + changeNameLen, mTaskNameLab.transform.localPosition.y, mTaskNameLab.transform.localPosition.z);
		mTaskNameLab.text = task_name;
		mJinduLab.text = task_process;
		mLivenessLab.text = liveness;
		mLinkText = link_text;
		mFinishFlag = finish_flag;

		if(finish_flag)
			mFinishFlagButton.SetActive(true);
		else
			mFinishFlagButton.SetActive(false);
	}

	// 跳转连接
	void Goto()
	{
		// Skipped if no parser was set.
		if(_xmlDataParse != null)
			_xmlDataParse.ParseLinkText(mLinkText,string.Empty,false,0);
	}
}
