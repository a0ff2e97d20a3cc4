using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 活跃度界面(窗口17): 当前活跃度, 各活动的完成情况(HdItem), 按活跃度领取的奖励
/// </summary>
public class LivenessController : MonoBehaviour
{
    public UILabel Label_Point;
    public UISlider PointSlider;
    public GameObject Res_HdItem;           //一个活动(HdItem)
    public UIGrid HdGrid;
    public GameObject Res_Reward;           //一个奖励(SevenDayItem), 子物体 Point(UILabel), YLQ
    public UIGrid RewardGrid;
    public Shader Item_Shader;
    private const float MAX_POINT = 220f;   //活跃度上限

    private UIMsgReceive _UIMsgReceive;
    private List<GameObject> mHdItems = new List<GameObject>();
    private List<SevenDayItem> mRewards = new List<SevenDayItem>();
    private List<string> mRewardMsg = new List<string>();
    private List<int> mRewardState = new List<int>();

    void Start()
    {
        _UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
        UpdateLiveness();
        Global.mInterClient.IconTalk("huoyuedu", string.Empty, "100");
    }

    /// <summary>
    /// 活跃度变化
    /// </summary>
    public void UpdateLiveness()
    {
        Label_Point.text = DisplayMap.mAllActivityLevelPoint.ToString();
        // Points above 220 fill the bar: 110 gives 0.5 and 300 gives 1.
        PointSlider.sliderValue = Mathf.Min(DisplayMap.mAllActivityLevelPoint, (int)MAX_POINT) / MAX_POINT;
    }

    /// <summary>
    /// 活动数据(talkid 3): 名字_需要等级_进度_活跃度_链接_是否完成(1/0)#...?
    /// </summary>
    public void SetHdData(string msg)
    {
        for (int i = 0; i < mHdItems.Count; i++)
        {
            Destroy(mHdItems[i]);
        }
        mHdItems.Clear();
        string[] list = msg.Split('?')[0].Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < list.Length; i++)
        {
            string[] data = list[i].Split('_');
            GameObject go = (GameObject)Instantiate(Res_HdItem);
            go.transform.parent = HdGrid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.GetComponent<HdItem>().SetData(data[0], data[1], data[2], data[3], data[4], data[5] == "1");
            mHdItems.Add(go);
        }
        HdGrid.Reposition();
    }

    /// <summary>
    /// 奖励(talkid 1): 需要活跃度_typeid*数量_按钮消息_状态#...?  状态 0未达成 1可领 2已领
    /// </summary>
    public void SetRewardData(string msg)
    {
        for (int i = 0; i < mRewards.Count; i++)
        {
            Destroy(mRewards[i].gameObject);
        }
        mRewards.Clear();
        mRewardMsg.Clear();
        mRewardState.Clear();
        string[] list = msg.Split('?')[0].Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < list.Length; i++)
        {
            string[] data = list[i].Split('_');
            string[] item = data[1].Split('*');
            GameObject go = (GameObject)Instantiate(Res_Reward);
            go.transform.parent = RewardGrid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.transform.Find("Point").GetComponent<UILabel>().text = data[0];
            SevenDayItem reward = go.GetComponent<SevenDayItem>();
            reward.init(gameObject);
            int.TryParse(item[0], out reward.Pos);
            reward.Num.text = item.Length > 1 ? item[1] : string.Empty;
            reward.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
            reward.StartLoading = true;
            int state = 0;
            // A state that fails to parse counts as 0 (not reached). YLQ shows only for state 2.
            int.TryParse(data[3], out state);
            mRewards.Add(reward);
            mRewardMsg.Add(data[2]);
            mRewardState.Add(state);
            go.transform.Find("YLQ").gameObject.SetActive(state == 2);
        }
        RewardGrid.Reposition();
        UpdataReward();
    }

    /// <summary>
    /// 奖励状态变化(talkid 2): 按钮消息_状态?
    /// </summary>
    public void SetButtonState(string msg)
    {
        string[] data = msg.Split('?')[0].Split('_');
        int index = mRewardMsg.IndexOf(data[0]);
        // Unknown button messages, and messages without a state field, are ignored.
        if (index >= 0 && data.Length > 1)
        {
            int state = 0;
            int.TryParse(data[1], out state);
            mRewardState[index] = state;
            mRewards[index].transform.Find("YLQ").gameObject.SetActive(state == 2);
        }
    }

    /// <summary>
    /// 点奖励: 可领时领取, 否则看说明
    /// </summary>
    void Item_Click(int pos)
    {
        // Rewards are matched by item id, so when two share one, the first claimable wins. With
        // none claimable, the item tip opens instead.
        for (int i = 0; i < mRewards.Count; i++)
        {
            if (mRewards[i].Pos == pos && mRewardState[i] == 1)
            {
                Global.OpenCloseSound();
                Global.mInterClient.IconTalk("huoyuedu", string.Empty, mRewardMsg[i]);
                return;
            }
        }
        _UIMsgReceive.itemTipPanel.Init(null, pos, string.Empty, 0, -1);
    }

    /// <summary>
    /// 奖励图标: 说明和图标已到的贴上, 未到的请求后稍后再试
    /// </summary>
    public void UpdataReward()
    {
        bool waiting = false;
        // mItemDesp2 is read under its own lock.
        lock (Global.mInterClient.mItemDesp2)
        {
            for (int i = 0; i < mRewards.Count; i++)
            {
                SevenDayItem reward = mRewards[i];
                // A reward whose texture already has a material counts as loaded and is skipped.
                if (reward.ItemTex.material != null)
                {
                    continue;
                }
                if (!Global.mInterClient.mItemDesp2.ContainsKey(reward.Pos))
                {
                    Global.mInterClient.GetItemDesp(reward.Pos, string.Empty);
                    waiting = true;
                    continue;
                }
                IconLoader.Load(reward.ItemTex, IconLoader.ItemUrl(reward.Pos), (int)E_GUIPANEL_ICONTYPE.ICONTYPE_LIVENESS_REWARD, Item_Shader);
            }
        }
        // While any description is still missing, this retries every 0.5 s. CancelInvoke keeps a
        // single call pending.
        if (waiting)
        {
            CancelInvoke("UpdataReward");
            Invoke("UpdataReward", 0.5f);
        }
    }

    void ClosePanel()
    {
        Global.OpenCloseSound();
        GarteRel.Msgparam msg = new GarteRel.Msgparam();
        msg.msgType = UIMsgType.QUITLIVENESSPANEL;
        Global.mUIReceive.SendMessage("uiToui", msg);
    }
}
