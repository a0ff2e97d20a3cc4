using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 9U会员礼包界面(jyhl, 窗口44): 每档礼包的奖励和领取按钮
/// </summary>
public class JYGift : MonoBehaviour
{
    public UIMsgReceive _UIMsgReceive;
    public GameObject Res_Gift;             //一档礼包, 子物体 Name(UILabel), Items, LQButton(UIButtonMessage), YLQ
    public UIGrid GiftGrid;
    public GameObject Res_Item;             //奖励物品格(SevenDayItem)
    public Shader Item_Shader;
    private Dictionary<string, GameObject> mGifts = new Dictionary<string, GameObject>();
    private List<SevenDayItem> mItems = new List<SevenDayItem>();

    /// <summary>
    /// 礼包(talkid 0): 名字_按钮消息_状态_typeid*数量,typeid*数量#...?  状态 D未达成 E可领 其它已领
    /// </summary>
    public void SetDate(string msg)
    {
        foreach (GameObject go in mGifts.Values)
        {
            Destroy(go);
        }
        mGifts.Clear();
        mItems.Clear();
        string[] gifts = msg.Split('?')[0].Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < gifts.Length; i++)
        {
            string[] data = gifts[i].Split('_');
            GameObject gift = (GameObject)Instantiate(Res_Gift);
            // The button message is also the object name and the dictionary key. LingQu_Click
            // reads it back from the button's parent.
            gift.name = data[1];
            gift.transform.parent = GiftGrid.transform;
            gift.transform.localScale = Vector3.one;
            gift.transform.localPosition = Vector3.zero;
            gift.transform.Find("Name").GetComponent<UILabel>().text = data[0];
            UIButtonMessage button = gift.transform.Find("LQButton").GetComponent<UIButtonMessage>();
            button.target = gameObject;
            button.functionName = "LingQu_Click";
            // The button shows for D and E, but only E is clickable. Any other state hides the
            // button and shows YLQ.
            button.collider.enabled = data[2] == "E";
            button.gameObject.SetActive(data[2] == "D" || data[2] == "E");
            gift.transform.Find("YLQ").gameObject.SetActive(data[2] != "D" && data[2] != "E");
            // The item field is optional; a gift with only three fields gets no items.
            string[] items = data.Length > 3 ? data[3].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries) : new string[0];
            for (int j = 0; j < items.Length; j++)
            {
                string[] item = items[j].Split('*');
                GameObject go = (GameObject)Instantiate(Res_Item);
                go.transform.parent = gift.transform.Find("Items");
                go.transform.localScale = Vector3.one;
                // Items sit 120 units apart, so the third lands at x = 240.
                go.transform.localPosition = new Vector3(j * 120, 0, -1);
                SevenDayItem sdi = go.GetComponent<SevenDayItem>();
                sdi.init(gameObject);
                // A type id that fails to parse leaves Pos at 0. A missing count shows as empty.
                int.TryParse(item[0], out sdi.Pos);
                sdi.Num.text = item.Length > 1 ? item[1] : string.Empty;
                sdi.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                sdi.StartLoading = true;
                mItems.Add(sdi);
            }
            mGifts[data[1]] = gift;
        }
        GiftGrid.Reposition();
        RefreshIcons();
    }

    /// <summary>
    /// 领取成功(talkid 1): 按钮消息?
    /// </summary>
    public void ButtonDate(string msg)
    {
        string key = msg.Split('?')[0];
        // A message for a gift not in the current list is ignored.
        if (mGifts.ContainsKey(key))
        {
            mGifts[key].transform.Find("LQButton").gameObject.SetActive(false);
            mGifts[key].transform.Find("YLQ").gameObject.SetActive(true);
        }
    }

    void LingQu_Click(GameObject button)
    {
        Global.OpenCloseSound();
        Global.mInterClient.IconTalk("jyhl", string.Empty, button.transform.parent.name);
    }

    void RefreshIcons()
    {
        // While LoadItems returns true, this reschedules itself every 0.5 s. CancelInvoke keeps
        // only one call pending.
        if (IconLoader.LoadItems(mItems, UIMsgType.JYGIFT_ICONLOAD, Item_Shader))
        {
            CancelInvoke("RefreshIcons");
            Invoke("RefreshIcons", 0.5f);
        }
    }

    public void Update_Icon(string url)
    {
        IconLoader.UpdateItems(mItems, url, UIMsgType.JYGIFT_ICONLOAD, Item_Shader);
    }

    void Item_Click(int pos)
    {
        _UIMsgReceive.itemTipPanel.Init(null, pos, string.Empty, 0, -1);
    }
}
