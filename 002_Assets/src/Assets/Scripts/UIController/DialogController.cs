/*
 * NPC dialog panel filled from the XmlDataParse on the game receiver: the NPC name, the html text
 * and a row of reward icons built from a reward string. StartInsertData fills it and grows it from
 * 0.1 to full scale over 0.2 s. UpdateDialogUI refreshes it only while it is active. Link clicks
 * arriving at onLinkClicked go back to XmlDataParse.ParseLinkText. CloseDialog asks the UI
 * receiver, by message, to destroy the dialog rather than closing itself.
 */
using UnityEngine;

/// <summary>
/// NPC 对话面板 (UIMsgReceive._dialogController 与 _dialogControllerSpecial): 显示 XmlDataParse 收下的
/// NPC 名、对话 html 和奖励物品; 点击对话里的链接交给 XmlDataParse.ParseLinkText, 关闭按钮发 CloseDialog
/// </summary>
public class DialogController : MonoBehaviour
{
	public UILabel mNameLabel;
	public NGUIHTML mHtml;
	public Transform mRewardListPanel;
	public RewardItem mRewardPref;

	private XmlDataParse mXmlDataParse;

	/// <summary>
	/// Finds XmlDataParse on Global.mGameReceive on first use and caches it. Global.mGameReceive
	/// must therefore be set before any data is shown.
	/// </summary>
	XmlDataParse Xml()
	{
		if (mXmlDataParse == null)
		{
			mXmlDataParse = Global.mGameReceive.GetComponent<XmlDataParse>();
		}
		return mXmlDataParse;
	}

	/// <summary>打开时: 填入对话, 面板从小放大</summary>
	public void StartInsertData()
	{
		UpdateData();
		transform.localScale = new Vector3(0.1f, 0.1f, 1f);
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.2f, "islocal", true));
	}

	public void StopItween()
	{
		// Ends the open animation and snaps the panel to full size, so a panel stopped mid-tween
		// is not left part-scaled.
		iTween.Stop(gameObject);
		transform.localScale = Vector3.one;
	}

	/// <summary>对话已打开时来了新对话</summary>
	public void UpdateData()
	{
		XmlDataParse xml = Xml();
		mNameLabel.text = xml.mTalkNPCName;
		XmlDataParse.LinkTo(mHtml, gameObject);
		mHtml.html = xml.mDialogHtml;
		ShowRewardImg();
	}

	/// <summary>任务变化后刷新</summary>
	public void UpdateDialogUI()
	{
		if (gameObject.activeSelf)
		{
			UpdateData();
		}
	}

	public void CleanData()
	{
		mNameLabel.text = string.Empty;
		mHtml.html = string.Empty;
		ClearReward();
	}

	void ClearReward()
	{
		// Destroy only takes effect at frame end, so childCount stays the same during this loop.
		// New reward items are placed by their index, not by the child count.
		for (int i = mRewardListPanel.childCount - 1; i >= 0; i--)
		{
			Destroy(mRewardListPanel.GetChild(i).gameObject);
		}
	}

	/// <summary>奖励物品 "名称:物品号_名称:物品号", 图标下载完成 (类型 6409) 后重建</summary>
	public void ShowRewardImg()
	{
		ClearReward();
		string reward_str = Xml().mRewardStr;
		if (string.IsNullOrEmpty(reward_str))
		{
			return;
		}
		// Each '_'-separated entry is split on ':'. The last part is the item id; the first part
		// is the name only when a colon is present. For example, "Sword:1001_5002" gives item 1001
		// named Sword at x 0 and item 5002 with no name at x 130. An id that is not a number
		// leaves type_id at 0.
		string[] rl = reward_str.Split('_');
		for (int i = 0; i < rl.Length; i++)
		{
			string[] one_info = rl[i].Split(':');
			int type_id = 0;
			int.TryParse(one_info[one_info.Length - 1], out type_id);
			RewardItem item = (RewardItem)Instantiate(mRewardPref);
			item.transform.parent = mRewardListPanel;
			item.transform.localPosition = new Vector3(130 * i, 0, -1);
			item.transform.localScale = Vector3.one;
			item.gameObject.SetActive(true);
			string name = one_info.Length > 1 ? one_info[0] : string.Empty;
			// The same text goes into both name arguments. The icon path is built from the
			// converted id under data/i with a .jpg ending.
			item.SetData("data/i/" + ToolsID2String.tran(type_id) + ".jpg", name, name, "1", 0);
		}
	}

	void onLinkClicked(GameObject sender)
	{
		NGUILinkText link = sender.GetComponent<NGUILinkText>();
		if (link != null)
		{
			// 对话链接的回复会在面板里接着显示, 其余链接关闭面板
			bool talk = link.linkText.StartsWith("event:talk_") || link.linkText.StartsWith("event:itemtalk_");
			Xml().ParseLinkText(link.linkText, string.Empty, talk, 0);
		}
	}

	void CloseDialog()
	{
		GarteRel.Msgparam msg = new GarteRel.Msgparam();
		// Closing goes through the UI receiver's message handling rather than deactivating this
		// object directly.
		msg.msgType = UIMsg.m_UI_MESSAGE_DESTROY_MAINVIEW_DIALOG;
		Global.mUIReceive.SendMessage("uiToui", msg);
	}
}
