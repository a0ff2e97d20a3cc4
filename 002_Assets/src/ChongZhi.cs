using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 充值界面(jfdh, 窗口37-39): 充值档位(CZPrefab 走 SDK 付费), 累计充值礼包和戒指奖励
/// </summary>
public class ChongZhi : MonoBehaviour
{
    public UIMsgReceive _UIMsgReceive;
    public GameObject Loading;              //等待数据
    public GameObject Res_CZItem;           //一档充值(CZPrefab)
    public UIGrid CZGrid;
    public CZLB mCZLB;                      //累计充值礼包
    public GameObject Res_Item;             //奖励物品格(SevenDayItem)
    public Shader Item_Shader;
    private List<GameObject> mCZItems = new List<GameObject>();
    private List<SevenDayItem> mItems = new List<SevenDayItem>();

    /// <summary>
    /// 充值档位(窗口38): 元宝_人民币#...?
    /// </summary>
    public void Init(string msg)
    {
        // Every call rebuilds all tiers, so a repeated window 38 message never leaves duplicate
        // tiers.
        for (int i = 0; i < mCZItems.Count; i++)
        {
            Destroy(mCZItems[i]);
        }
        mCZItems.Clear();
        // Only the text before the first '?' is read. Empty '#' segments are dropped, so "60_6#"
        // yields a single tier.
        string[] list = msg.Split('?')[0].Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < list.Length; i++)
        {
            // Each tier must hold at least "yuanbao_rmb"; data[1] is read without a length check.
            string[] data = list[i].Split('_');
            GameObject go = (GameObject)Instantiate(Res_CZItem);
            go.transform.parent = CZGrid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            CZPrefab cz = go.GetComponent<CZPrefab>();
            cz._UIMsgReceive = _UIMsgReceive;
            cz.yuanbao.text = data[0];
            cz.rmb.text = data[1];
            // A non-numeric rmb field leaves Money at 0.
            int.TryParse(data[1], out cz.Money);
            mCZItems.Add(go);
        }
        CZGrid.Reposition();
        Loading.SetActive(false);
    }

    /// <summary>
    /// 累计充值礼包(窗口37 talkid 0): 已累计_还需_按钮消息_状态_typeid*数量,typeid*数量?  状态 D未达成 E可领 其它已领
    /// </summary>
    public void Gift(string msg)
    {
        // Fields 0 to 3 are required. Field 4 is optional, and a missing one clears the items
        // under TopItem.
        string[] data = msg.Split('?')[0].Split('_');
        mCZLB.LeiJi.text = data[0];
        mCZLB.Needed1.text = data[1];
        mCZLB.BTMsg = data[2];
        if (data[3] == "D" || data[3] == "E")
        {
            mCZLB.YLQ.SetActive(false);
            mCZLB.LQButton.SetActive(true);
            // State D shows the grey, unclickable button; only E enables the collider.
            mCZLB.LQButton.collider.enabled = data[3] == "E";
            mCZLB.LQButtonBG.spriteName = data[3] == "E" ? "lingqu_a" : "lingqu_b";
        }
        else
        {
            mCZLB.LQButton.SetActive(false);
            mCZLB.YLQ.SetActive(true);
        }
        AddItems(mCZLB.TopItem, data.Length > 4 ? data[4] : string.Empty);
        Loading.SetActive(false);
    }

    /// <summary>
    /// 领取成功(窗口37 talkid 1): 按钮消息?
    /// </summary>
    public void SetBT(string msg)
    {
        // Only the reply for the current button message marks the gift as claimed; replies for any
        // other gift are ignored.
        if (msg.Split('?')[0] == mCZLB.BTMsg)
        {
            mCZLB.LQButton.SetActive(false);
            mCZLB.YLQ.SetActive(true);
        }
    }

    /// <summary>
    /// 戒指奖励(窗口39): typeid*数量,...?
    /// </summary>
    public void InitRing(string msg)
    {
        AddItems(mCZLB.RingItem, msg.Split('?')[0]);
    }

    void AddItems(Transform parent, string list)
    {
        // mItems is shared by TopItem and RingItem, so only items under this parent are removed.
        // The loop runs backwards so RemoveAt does not skip entries.
        for (int i = mItems.Count - 1; i >= 0; i--)
        {
            if (mItems[i].transform.parent == parent)
            {
                Destroy(mItems[i].gameObject);
                mItems.RemoveAt(i);
            }
        }
        string[] items = list.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < items.Length; i++)
        {
            string[] data = items[i].Split('*');
            GameObject go = (GameObject)Instantiate(Res_Item);
            go.transform.parent = parent;
            go.transform.localScale = Vector3.one;
            // Items sit 120 units apart in one row, so the third item is at x = 240.
            go.transform.localPosition = new Vector3(i * 120, 0, -1);
            SevenDayItem item = go.GetComponent<SevenDayItem>();
            item.init(gameObject);
            int.TryParse(data[0], out item.Pos);
            item.Num.text = data.Length > 1 ? data[1] : string.Empty;
            item.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
            item.StartLoading = true;
            mItems.Add(item);
        }
        RefreshIcons();
    }

    /// <summary>
    /// While LoadItems returns true it is retried every 0.5 s; CancelInvoke first keeps at most one
    /// retry pending.
    /// </summary>
    void RefreshIcons()
    {
        if (IconLoader.LoadItems(mItems, UIMsgType.CHONGZHI_ICONLOAD, Item_Shader))
        {
            CancelInvoke("RefreshIcons");
            Invoke("RefreshIcons", 0.5f);
        }
    }

    public void Update_Icon(string url)
    {
        IconLoader.UpdateItems(mItems, url, UIMsgType.CHONGZHI_ICONLOAD, Item_Shader);
    }

    void Item_Click(int pos)
    {
        _UIMsgReceive.itemTipPanel.Init(null, pos, string.Empty, 0, -1);
    }
}
