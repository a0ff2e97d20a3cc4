using UnityEngine;
using System;
using System.Collections.Generic;
using InterMsg;

/// <summary>
/// 邮件界面: 打开时请求邮件列表, 点邮件读内容, 领取附件
/// </summary>
public class EmailController : MonoBehaviour
{
    public GameObject Res_EmailItem;        //列表中的一封邮件, 子物体 Title/Time(UILabel), State(UISprite)
    public UIGrid EmailGrid;
    public GameObject ContentPanel;
    public UILabel Label_Title;
    public UILabel Label_Content;
    public UILabel Label_Items;             //附件
    public GameObject LingquButton;         //领取附件

    private Dictionary<int, GameObject> mEmails = new Dictionary<int, GameObject>();
    /// <summary>
    /// -1 means no mail is open, and Lingqu_Click sends nothing while it holds.
    /// </summary>
    private int mCurIndex = -1;

    void Start()
    {
        ContentPanel.SetActive(false);
        Global.mInterClient.OpenMail();
    }

    /// <summary>
    /// 邮件列表: List&lt;Dictionary&lt;string,int&gt;&gt; index/istate/mailtime/content_type
    /// </summary>
    public void LoadEmail(object param)
    {
        // Each list reply replaces the whole list. Rows are destroyed before the map is cleared so
        // none stay behind in the grid.
        foreach (GameObject go in mEmails.Values)
        {
            Destroy(go);
        }
        mEmails.Clear();
        List<Dictionary<string, int>> list = (List<Dictionary<string, int>>)param;
        for (int i = 0; i < list.Count; i++)
        {
            AddItem(list[i]["index"], list[i]["istate"], list[i]["mailtime"]);
            // The list carries no titles. Each one is requested here and filled in by
            // GetEmailTitle.
            Global.mInterClient.GetMailTitle(list[i]["index"]);
        }
        EmailGrid.Reposition();
    }

    /// <summary>
    /// 邮件标题: index/istate/strTitle
    /// </summary>
    public void GetEmailTitle(object param)
    {
        Dictionary<string, object> data = (Dictionary<string, object>)param;
        int index = (int)data["index"];
        if (!mEmails.ContainsKey(index))
        {
            // A title can arrive for an index not listed yet. The row is then built with mailtime
            // 0, which shows the epoch date.
            AddItem(index, (int)data["istate"], 0);
            EmailGrid.Reposition();
        }
        mEmails[index].transform.Find("Title").GetComponent<UILabel>().text = (string)data["strTitle"];
        SetState(index, (int)data["istate"]);
    }

    /// <summary>
    /// 邮件内容: strContent/index/istate/items(type_id,num,flag)
    /// </summary>
    public void GetEmailContent(object param)
    {
        Dictionary<string, object> data = (Dictionary<string, object>)param;
        mCurIndex = (int)data["index"];
        if (mEmails.ContainsKey(mCurIndex))
        {
            Label_Title.text = mEmails[mCurIndex].transform.Find("Title").GetComponent<UILabel>().text;
        }
        Label_Content.text = (string)data["strContent"];
        SetState(mCurIndex, (int)data["istate"]);

        List<Dictionary<string, int>> items = (List<Dictionary<string, int>>)data["items"];
        string text = string.Empty;
        // The lock is needed because mItemDesp2 is shared with the net client.
        lock (Global.mInterClient.mItemDesp2)
        {
            for (int i = 0; i < items.Count; i++)
            {
                int typeID = items[i]["type_id"];
                if (Global.mInterClient.mItemDesp2.ContainsKey(typeID))
                {
                    text += Global.mInterClient.mItemDesp2[typeID].mName + " x" + items[i]["num"] + "\n";
                }
                else
                {
                    // Unknown item types are requested, and the numeric type id is shown until
                    // then.
                    Global.mInterClient.GetItemDesp(typeID, string.Empty);
                    text += typeID + " x" + items[i]["num"] + "\n";
                }
            }
        }
        Label_Items.text = text;
        // The claim button shows only when the mail has attachments.
        LingquButton.SetActive(items.Count > 0);
        ContentPanel.SetActive(true);
    }

    /// <summary>
    /// 新邮件: index/strTitle/content_type
    /// </summary>
    public void AddEmail(object param)
    {
        Dictionary<string, object> data = (Dictionary<string, object>)param;
        int index = (int)data["index"];
        if (!mEmails.ContainsKey(index))
        {
            // New mail gets the current time in the same seconds-since-1970 form that AddItem
            // decodes.
            AddItem(index, 0, (int)((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds));
        }
        mEmails[index].transform.Find("Title").GetComponent<UILabel>().text = (string)data["strTitle"];
        EmailGrid.Reposition();
    }

    /// <summary>
    /// 删除邮件: size/index(List&lt;int&gt;)
    /// </summary>
    public void DeleteEmail(object param)
    {
        Dictionary<string, object> data = (Dictionary<string, object>)param;
        List<int> indexs = (List<int>)data["index"];
        for (int i = 0; i < indexs.Count; i++)
        {
            if (mEmails.ContainsKey(indexs[i]))
            {
                Destroy(mEmails[indexs[i]]);
                mEmails.Remove(indexs[i]);
            }
            // Checked even when the row is gone, so the content panel closes whenever its mail is
            // deleted.
            if (indexs[i] == mCurIndex)
            {
                mCurIndex = -1;
                ContentPanel.SetActive(false);
            }
        }
        EmailGrid.Reposition();
    }

    /// <summary>
    /// 领取附件成功: index/openstate/mailnewstate
    /// </summary>
    public void SuccessLingqu(object param)
    {
        Dictionary<string, int> data = (Dictionary<string, int>)param;
        SetState(data["index"], data["mailnewstate"]);
        // Only the open mail's attachment text and button are cleared.
        if (data["index"] == mCurIndex)
        {
            Label_Items.text = string.Empty;
            LingquButton.SetActive(false);
        }
    }

    void AddItem(int index, int istate, int mailtime)
    {
        GameObject go = (GameObject)Instantiate(Res_EmailItem);
        // The row is named after the mail index. Email_Click parses the name back, so it must stay
        // a plain integer.
        go.name = index.ToString();
        go.transform.parent = EmailGrid.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        // mailtime counts seconds from 1970-01-01. 86400 gives 1970-01-02 before the conversion to
        // local time, so the shown day can shift with the time zone.
        go.transform.Find("Time").GetComponent<UILabel>().text = new DateTime(1970, 1, 1).AddSeconds(mailtime).ToLocalTime().ToString("yyyy-MM-dd");
        UIButtonMessage btn = go.GetComponent<UIButtonMessage>();
        btn.target = gameObject;
        // UIButtonMessage calls Email_Click on this object by name when a row is clicked. Renaming
        // that method stops clicks with no error.
        btn.functionName = "Email_Click";
        mEmails[index] = go;
        SetState(index, istate);
    }

    void SetState(int index, int istate)
    {
        if (mEmails.ContainsKey(index))
        {
            // State 0 shows "weidu"; any other state shows "yidu".
            mEmails[index].transform.Find("State").GetComponent<UISprite>().spriteName = istate == 0 ? "weidu" : "yidu";
        }
    }

    void Email_Click(GameObject go)
    {
        Global.OpenCloseSound();
        int index = -1;
        if (int.TryParse(go.name, out index))
        {
            Global.mInterClient.GetMailData(index);
        }
    }

    void Lingqu_Click()
    {
        Global.OpenCloseSound();
        if (mCurIndex >= 0)
        {
            Global.mInterClient.GetMailItem(mCurIndex);
        }
    }

    void ClosePanel()
    {
        Global.OpenCloseSound();
        GarteRel.Msgparam msg = new GarteRel.Msgparam();
        msg.msgType = UIMsgType.QUITEMAILPANEL;
        // Closing is requested from the UI receiver rather than done here.
        Global.mUIReceive.SendMessage("uiToui", msg);
    }
}
