using UnityEngine;
using GarteRel;

/// <summary>
/// 任务面板 (Resources "GameController/Prefab/Task/TaskPanel"): 左边列出 XmlDataParse 的任务,
/// 点一个任务在右边显示它的描述 (链接可点), 放弃按钮取消选中的任务
/// </summary>
public class TaskController : MonoBehaviour
{
	public Task mTaskItem;			// 一个任务条目, 点击发 OnTaskClick
	public UIGrid mTaskGrid;
	public UILabel mTaskNameLabel;
	public NGUIHTML mTaskDespHtml;

	private XmlDataParse mXmlDataParse;
	private int mSelectID = -1;

	void Start()
	{
		UpdateTaskUI();
	}

	public void UpdateTaskUI()
	{
		if (mXmlDataParse == null)
		{
			mXmlDataParse = Global.mGameReceive.GetComponent<XmlDataParse>();
			XmlDataParse.LinkTo(mTaskDespHtml, gameObject);
		}
		// Go backwards and detach each child before Destroy. Destroy waits until the end of the
		// frame, so without detaching, Reposition would still lay out the old items.
		for (int i = mTaskGrid.transform.childCount - 1; i >= 0; i--)
		{
			GameObject child = mTaskGrid.transform.GetChild(i).gameObject;
			child.transform.parent = null;
			Destroy(child);
		}
		foreach (TaskData data in mXmlDataParse.mTaskList.Values)
		{
			Task task = (Task)Instantiate(mTaskItem);
			task.transform.parent = mTaskGrid.transform;
			task.transform.localScale = Vector3.one;
			task.gameObject.SetActive(true);
			task.name = data.mTaskID.ToString();
			task.SetTaskData(data.mDesp, data.mName, data.mTaskID, data.mState, data.mParam_1, data.mParam_2, data.mParam_3, data.mParam_4);
			task.mNameLabel.text = data.mName;
			UIButtonMessage button = task.GetComponent<UIButtonMessage>();
			button.target = gameObject;
			button.functionName = "OnTaskClick";
		}
		mTaskGrid.Reposition();
		// Keep the selection while that task still exists. Otherwise fall back to the lowest task
		// ID (the list is sorted), or -1 when there are no tasks.
		if (!mXmlDataParse.mTaskList.ContainsKey(mSelectID))
		{
			mSelectID = -1;
			foreach (int id in mXmlDataParse.mTaskList.Keys)
			{
				mSelectID = id;
				break;
			}
		}
		ShowTask();
	}

	void ShowTask()
	{
		TaskData data;
		if (mXmlDataParse.mTaskList.TryGetValue(mSelectID, out data))
		{
			mTaskNameLabel.text = data.mName;
			mTaskDespHtml.html = data.mDesp;
		}
		else
		{
			mTaskNameLabel.text = string.Empty;
			mTaskDespHtml.html = string.Empty;
		}
	}

	void OnTaskClick(GameObject sender)
	{
		Task task = sender.GetComponent<Task>();
		if (task != null)
		{
			mSelectID = task.mTaskID;
			ShowTask();
		}
	}

	void CancelTask()
	{
		// -1 means no task is selected.
		if (mSelectID >= 0)
		{
			Global.mInterClient.CancelTask(mSelectID);
		}
	}

	void onLinkClicked(GameObject sender)
	{
		NGUILinkText link = sender.GetComponent<NGUILinkText>();
		if (link != null)
		{
			DisplayMap.mIsDoingTask = true;
			mXmlDataParse.ParseLinkText(link.linkText, string.Empty, true, 0);
			Msgparam msg = new Msgparam();
			// Following a link closes the task panel.
			msg.msgType = UIMsg.m_UI_MESSAGE_DESTROY_TASKPANEL;
			Global.mUIReceive.SendMessage("uiToui", msg);
		}
	}
}
