using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;

/// <summary>
/// 物品说明面板: 显示物品说明和图标, 可带操作按钮(按钮上挂 ItemTipButtonMsg), 点面板外关闭
/// </summary>
public class ItemTipPanel : MonoBehaviour
{
    public UILabel Label_Tip;
    public UITexture ItemIcon;
    public Shader Item_Shader;
    public GameObject ButtonPanel;          //按钮的父物体, 按钮以名字区分
    private GameObject mTarget;             //按钮消息的接收者
    private List<GameObject> mButtons = new List<GameObject>();
    private bool mClicked = false;          //本次点击不关闭
    private string mIconUrl = string.Empty;
    private InterItem mItem;
    private int mTypeID = -1;
    private string mName = string.Empty;
    private int mTargetJob = 0;
    private int mTargetID = -1;

    /// <summary>
    /// A mouse release closes the panel unless Tip_Click or OnClick set mClicked first; the flag
    /// spares only one release.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            if (mClicked)
            {
                mClicked = false;
            }
            else
            {
                Close();
            }
        }
    }

    /// <summary>
    /// 显示物品说明: item 为空时按 typeID 显示; target/targetID 为查看别人装备时的职业和ID
    /// </summary>
    public void Init(InterItem item, int typeID, string name, int target = 0, int targetID = -1)
    {
        mItem = item;
        mTypeID = item != null ? item.mTypeID : typeID;
        mName = name;
        mTargetJob = target;
        mTargetID = targetID;
        // HideButtons also clears mTarget, so InitButton has to be called after Init, not before.
        HideButtons();
        gameObject.SetActive(true);
        ItemIcon.material = null;
        InterItemDef def = null;
        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(mTypeID))
            {
                def = Global.mInterClient.mItemDesp2[mTypeID];
            }
        }
        // Description not cached yet: request it and retry Init after 0.5 s.
        if (def == null)
        {
            Label_Tip.text = string.Empty;
            Global.mInterClient.GetItemDesp(mTypeID, name);
            // Stopping first leaves at most one pending retry when Init is called repeatedly.
            StopCoroutine("WaitItemDesp");
            StartCoroutine("WaitItemDesp");
            return;
        }
        Label_Tip.text = TipStringHander(Global.mInterClient.ItemTip(item, def, null, null, false, false, false, 0, target, targetID));
        mIconUrl = "data/i/" + ToolsID2String.tran(def.mIconID) + ".jpg";
        LoadIcon();
    }

    IEnumerator WaitItemDesp()
    {
        yield return new WaitForSeconds(0.5f);
        // Init calls HideButtons, which hides and forgets the buttons and target, so save them
        // here and restore them after Init.
        GameObject target = mTarget;
        List<GameObject> buttons = new List<GameObject>(mButtons);
        // If the description is still missing, Init starts another WaitItemDesp, so this polls
        // every 0.5 s until it arrives or Close stops it.
        Init(mItem, mTypeID, mName, mTargetJob, mTargetID);
        mTarget = target;
        for (int i = 0; i < buttons.Count; i++)
        {
            buttons[i].SetActive(true);
            mButtons.Add(buttons[i]);
        }
    }

    /// <summary>
    /// 显示按钮: key 为 ButtonPanel 下按钮的名字, value 为点击时发给 target 的方法名
    /// </summary>
    public void InitButton(Dictionary<string, string> buttons, GameObject target)
    {
        mTarget = target;
        foreach (KeyValuePair<string, string> kv in buttons)
        {
            // Names not found under ButtonPanel are skipped; a found button without
            // ItemTipButtonMsg throws on the next lines.
            Transform button = ButtonPanel.transform.Find(kv.Key);
            if (button == null)
            {
                continue;
            }
            ItemTipButtonMsg msg = button.GetComponent<ItemTipButtonMsg>();
            msg.TipPanel = this;
            msg.FunctionName = kv.Value;
            button.gameObject.SetActive(true);
            mButtons.Add(button.gameObject);
        }
    }

    public void ButtonClickHander(string functionName)
    {
        Global.OpenCloseSound();
        if (mTarget != null)
        {
            mTarget.SendMessage(functionName);
        }
        Close();
    }

    /// <summary>
    /// 打开面板的这次点击不关闭面板
    /// </summary>
    public void Tip_Click()
    {
        mClicked = true;
    }

    public void UpdataTipIcon(string url)
    {
        // Only a load for the icon currently shown is applied; late results for an earlier item
        // are ignored.
        if (url == mIconUrl)
        {
            LoadIcon();
        }
    }

    void OnClick()
    {
        mClicked = true;
    }

    void LoadIcon()
    {
        IconLoader.Load(ItemIcon, mIconUrl, UIMsgType.ITEMTIPPANEL_ICONLOAD, Item_Shader);
    }

    void HideButtons()
    {
        for (int i = 0; i < mButtons.Count; i++)
        {
            mButtons[i].SetActive(false);
        }
        mButtons.Clear();
        mTarget = null;
    }

    void Close()
    {
        StopCoroutine("WaitItemDesp");
        HideButtons();
        // Clearing the url makes later icon notifications ignored while the panel is closed.
        mIconUrl = string.Empty;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// ItemTip 的 html 说明换成 NGUI 的文字(换行、颜色)
    /// </summary>
    public static string TipStringHander(string desp)
    {
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("</br>", string.Empty);
            // Order matters: the opening tag becomes "[" before "'>" becomes "]", e.g. "<font
            // color='#ff0000'>x</font>" gives "[ff0000]x[-]".
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("' >", "]");
            desp = desp.Replace("</font>", "[-]");
            // Runs last, on the already converted text.
            foreach (string key in coordinate.I_Color.Keys)
            {
                desp = desp.Replace(key, coordinate.I_Color[key]);
            }
        }
        return desp;
    }
}
