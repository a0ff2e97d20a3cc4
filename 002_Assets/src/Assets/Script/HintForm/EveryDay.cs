using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 每日签到界面(meiriqiandao, 窗口43): 每天一格奖励, 点可签的格子签到
/// </summary>
public class EveryDay : MonoBehaviour
{
    public UIMsgReceive _UIMsgReceive;
    public int OpenState;                   //打开方式(E_EdayPanelState)
    public GameObject Res_Item;             //一天的格子(EVERYDayObj)
    public UIGrid ItemGrid;
    public Shader Item_Shader;
    private List<EVERYDayObj> mObjList = new List<EVERYDayObj>();

    /// <summary>
    /// 签到数据(talkid 0): typeid*数量*VIP双倍(1/0)*状态*按钮消息#...?  状态 0未到 1可签 2已签
    /// </summary>
    public void SetData(string msg)
    {
        // Old cells are destroyed first so repeated SetData calls don't stack cells.
        for (int i = 0; i < mObjList.Count; i++)
        {
            Destroy(mObjList[i].gameObject);
        }
        mObjList.Clear();
        // Only text before the first '?' is used and empty entries are dropped, e.g.
        // "1001*2*1*1*a#1002*1*0*0*b?" gives two cells.
        string[] days = msg.Split('?')[0].Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < days.Length; i++)
        {
            // Each entry needs at least 5 '*' fields, or the indexing below throws.
            string[] data = days[i].Split('*');
            GameObject go = (GameObject)Instantiate(Res_Item);
            go.transform.parent = ItemGrid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            EVERYDayObj obj = go.GetComponent<EVERYDayObj>();
            obj.mTarget = gameObject;
            // An unparsable typeid leaves Pos at 0.
            int.TryParse(data[0], out obj.Pos);
            obj.Num.text = data[1];
            obj.IsVip.SetActive(data[2] == "1");
            obj.ButtonMSG = data[4];
            obj.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
            obj.StartLoading = true;
            int state = 0;
            // An unparsable state counts as 0, not yet reached.
            int.TryParse(data[3], out state);
            SetState(obj, state);
            mObjList.Add(obj);
        }
        ItemGrid.Reposition();
        RefreshIcons();
    }

    /// <summary>
    /// 签到成功(talkid 1): 第几天(从1起)?
    /// </summary>
    public void ButtonState(string msg)
    {
        int day = 0;
        int.TryParse(msg.Split('?')[0], out day);
        // day is 1-based; 0, unparsable or beyond the cell count is ignored.
        if (day > 0 && day <= mObjList.Count)
        {
            EVERYDayObj obj = mObjList[day - 1];
            SetState(obj, 2);
            Vector3 scale = obj.State.transform.localScale;
            // The stamp starts at 10 times its size and shrinks back to the original over 0.4 s.
            obj.State.transform.localScale = scale * 10;
            iTween.ScaleTo(obj.State.gameObject, iTween.Hash("scale", scale, "time", 0.4f, "easeType", iTween.EaseType.linear, "islocal", true));
        }
    }

    void SetState(EVERYDayObj obj, int state)
    {
        obj.CouldLQ = state == 1;
        obj.ZheZhao.SetActive(state == 2);
        obj.State.gameObject.SetActive(state == 2);
    }

    /// <summary>
    /// 物品说明已到的格子贴图标, 未到的请求说明稍后再试
    /// </summary>
    void RefreshIcons()
    {
        bool waiting = false;
        lock (Global.mInterClient.mItemDesp2)
        {
            for (int i = 0; i < mObjList.Count; i++)
            {
                EVERYDayObj obj = mObjList[i];
                // Cells that already have an icon are skipped, so retries only handle the missing
                // ones.
                if (obj.ItemTex.material != null)
                {
                    continue;
                }
                if (!Global.mInterClient.mItemDesp2.ContainsKey(obj.Pos))
                {
                    Global.mInterClient.GetItemDesp(obj.Pos, string.Empty);
                    waiting = true;
                    continue;
                }
                obj.EffectColor = IconLoader.EffectColor(Global.mInterClient.mItemDesp2[obj.Pos].mQuality);
                // An empty color means the quality has no effect.
                obj.OpenEffect = obj.EffectColor != string.Empty;
                IconLoader.Load(obj.ItemTex, IconLoader.ItemUrl(obj.Pos), UIMsgType.SIGNIN_ICONLOAD, Item_Shader);
            }
        }
        if (waiting)
        {
            // Cancelling first keeps one pending retry; polling every 0.5 s continues while any
            // description is missing.
            CancelInvoke("RefreshIcons");
            Invoke("RefreshIcons", 0.5f);
        }
    }

    public void Update_Icon(string url)
    {
        for (int i = 0; i < mObjList.Count; i++)
        {
            if (IconLoader.ItemUrl(mObjList[i].Pos) == url)
            {
                IconLoader.Load(mObjList[i].ItemTex, url, UIMsgType.SIGNIN_ICONLOAD, Item_Shader);
            }
        }
    }

    void Item_Click(int pos)
    {
        _UIMsgReceive.itemTipPanel.Init(null, pos, string.Empty, 0, -1);
    }

    void ClosePanel()
    {
        Global.OpenCloseSound();
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = UIMsgType.QUITEVERYDAYPANEL;
        Global.mUIReceive.SendMessage("uiToui", param);
    }
}
