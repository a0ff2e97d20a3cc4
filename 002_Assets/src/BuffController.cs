using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主角的状态(buff)栏: 每个状态一个图标 (精灵名如 "buff8"), 点击图标显示它的说明和剩余时间。
/// dura 为持续秒数, 0 为常驻; 到时自动移除。GameMsgReceive 在状态变化时调用, InitOver 后重新排列
/// </summary>
public class BuffController : MonoBehaviour
{
	class BuffItem
	{
		public GameObject obj;
		public string tips;
		public float endTime;	// 0: 常驻
	}

	public GameObject mBuffItem;	// 一个状态图标 (UISprite), 点击发 OnBuffClick
	public UILabel mTipsLabel;		// 状态说明
	public float mGap = 40f;

	private Dictionary<int, BuffItem> mItems = new Dictionary<int, BuffItem>();
	private int mTipsID = -1;

	public void Init()
	{
		foreach (BuffItem item in mItems.Values)
		{
			Destroy(item.obj);
		}
		mItems.Clear();
		HideTips();
	}

	public void CreateBuffItem(string sprite_name, int id, string tips, float dura)
	{
		// Create and BuffItemChange call each other only on opposite branches, so at most one hop
		// happens.
		if (mItems.ContainsKey(id))
		{
			BuffItemChange(sprite_name, id, tips, dura);
			return;
		}
		BuffItem item = new BuffItem();
		item.obj = (GameObject)Instantiate(mBuffItem);
		item.obj.name = id.ToString();
		item.obj.transform.parent = transform;
		item.obj.transform.localScale = Vector3.one;
		item.obj.SetActive(true);
		UIButtonMessage button = item.obj.GetComponent<UIButtonMessage>();
		button.target = gameObject;
		button.functionName = "OnBuffClick";
		// Added before BuffItemChange, which would otherwise call back into CreateBuffItem.
		mItems.Add(id, item);
		BuffItemChange(sprite_name, id, tips, dura);
	}

	public void BuffItemChange(string sprite_name, int id, string tips, float dura)
	{
		BuffItem item;
		if (!mItems.TryGetValue(id, out item))
		{
			CreateBuffItem(sprite_name, id, tips, dura);
			return;
		}
		item.obj.GetComponent<UISprite>().spriteName = sprite_name;
		item.tips = tips;
		// 0 means permanent. For example, dura 30 at time 100 ends at 130.
		item.endTime = dura > 0 ? Time.time + dura : 0f;
		if (mTipsID == id)
		{
			ShowTips(id);
		}
	}

	public void RemoveBuffItem(int id)
	{
		BuffItem item;
		if (mItems.TryGetValue(id, out item))
		{
			Destroy(item.obj);
			mItems.Remove(id);
			if (mTipsID == id)
			{
				HideTips();
			}
			// Re-layout so the remaining icons close the gap.
			InitOver();
		}
	}

	/// <summary>按状态编号从左到右排列图标</summary>
	public void InitOver()
	{
		List<int> ids = new List<int>(mItems.Keys);
		ids.Sort();
		for (int i = 0; i < ids.Count; i++)
		{
			mItems[ids[i]].obj.transform.localPosition = new Vector3(i * mGap, 0f, 0f);
		}
	}

	void OnBuffClick(GameObject sender)
	{
		int id;
		// The object name is the buff ID set when the icon was created.
		if (int.TryParse(sender.name, out id))
		{
			if (mTipsID == id)
			{
				HideTips();
			}
			else
			{
				ShowTips(id);
			}
		}
	}

	void ShowTips(int id)
	{
		BuffItem item = mItems[id];
		mTipsID = id;
		string text = item.tips;
		if (item.endTime > 0)
		{
			// Rounded up, so 0.2 seconds left shows as 1 second.
			text += "\n剩余时间: " + (int)System.Math.Ceiling(item.endTime - Time.time) + "秒";
		}
		mTipsLabel.text = text;
		mTipsLabel.gameObject.SetActive(true);
	}

	void HideTips()
	{
		mTipsID = -1;
		if (mTipsLabel != null)
		{
			mTipsLabel.gameObject.SetActive(false);
		}
	}

	void Update()
	{
		// Collected first because RemoveBuffItem changes mItems, which cannot happen while it is
		// being enumerated.
		List<int> ended = new List<int>();
		foreach (KeyValuePair<int, BuffItem> pair in mItems)
		{
			if (pair.Value.endTime > 0 && Time.time >= pair.Value.endTime)
			{
				ended.Add(pair.Key);
			}
		}
		foreach (int id in ended)
		{
			RemoveBuffItem(id);
		}
		if (mTipsID >= 0)
		{
			// Refreshed every frame so the remaining time counts down.
			ShowTips(mTipsID);
		}
	}
}
