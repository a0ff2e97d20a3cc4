/*
 * Fills one row of a ranking-reward list: SetData sets the rank text, then shows either up to
 * three player names (arena case) or a points value, then instantiates reward icons parsed from a
 * ##-wrapped string under mRewardTran. Icons whose item description is already in
 * Global.mInterClient.mItemDesp2 get their image at once. For the rest, SetData requests the
 * description and starts UpdateReward, which re-reads the same string a second later and fills the
 * existing children in order. Clicks on spawned icons are routed back to this row, where
 * ShowItemTips looks the item up through the UIMsgReceive cached in Start.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class RankRewardItem : MonoBehaviour
{
    public UILabel mRankLab;
    public UILabel mValueLab;
    public Transform mRewardTran;
    public RewardItem mRewardPref;
    /// <summary>
    /// Counts UpdateReward runs on this object. Each run increments it at its start and the shown
    /// code never resets it, so it caps retries over the object's whole life, not per SetData call.
    /// </summary>
    int mIndex = 0;
    /// <summary>
    /// Start overwrites any Inspector value with the component on Global.mUIReceive; ShowItemTips
    /// depends on it.
    /// </summary>
    public UIMsgReceive _uiMsgRec;

    //竞技场玩家排名用
    public GameObject mNamePanel;
    public GameObject mRewardPanel;
    public GameObject mValuePanel;
    /// <summary>
    /// SetData indexes this list from 0 to 2, so it must hold at least three labels;
    /// mRankTextGoList likewise needs two entries.
    /// </summary>
    public List<UILabel> mNameList = new List<UILabel>();
    public List<GameObject> mRankTextGoList;
    // Use this for initialization
    void Start()
    {
        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
    }
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// first_rank and last_rank pick the rank text. name_str holds '_'-separated name/number pairs
    /// and is used only when value is "0"; any other value is shown as the points text. reward_str
    /// holds ##-wrapped reward entries. The rank-1 scale and the instantiated icons add to whatever
    /// an earlier call on the same row left.
    /// </summary>
    public void SetData(string first_rank, string last_rank, string name_str, string reward_str, string value)
    {
        // Ensures at most one UpdateReward is started per call, even when several rewards lack a
        // cached description.
        bool isCoroutine = false;
        if (first_rank == "1" && last_rank == "1")
        {
            mRankLab.text = "1";
            // Scale is multiplied from its current value, not set, so repeated calls give 1.5,
            // then 2.25, and so on.
            mRankLab.transform.localScale = new Vector3(mRankLab.transform.localScale.x * 1.5f, mRankLab.transform.localScale.y * 1.5f, mRankLab.transform.localScale.z * 1.5f);
        }
        else if (first_rank == "0" && last_rank == "0")
        {
            // Both bounds "0" show as 500+; any other pair such as "4","10" shows as "4-10".
            mRankLab.text = "500+";
        }
        else
        {
            mRankLab.text = first_rank + "-" + last_rank;
        }
        Regex colorReg = null;

        // The value string chooses the layout: "0" shows the name panel, anything else hides it
        // and shows value in the value panel, with the rank texts and reward panel moved to other
        // x positions.
        if (value == "0")//竞技场
        {
            mRankTextGoList[0].transform.localPosition = new Vector3(57.3f, mRankTextGoList[0].transform.localPosition.y, mRankTextGoList[0].transform.localPosition.z);
            // Element 1 takes y and z from element 0 rather than from itself, so both end at
            // element 0's height.
            mRankTextGoList[1].transform.localPosition = new Vector3(130f, mRankTextGoList[0].transform.localPosition.y, mRankTextGoList[0].transform.localPosition.z);
            mRewardPanel.transform.localPosition = new Vector3(429f, mRewardPanel.transform.localPosition.y, mRewardPanel.transform.localPosition.z);
            mValuePanel.SetActive(false);
            mNamePanel.SetActive(true);
            int rankCount = 0;
            string[] nameStrAry = name_str.Split('_');
            // Parts come in name/number pairs, and integer division drops an odd trailing part:
            // "A_12_B_250" gives 4 parts and rankCount 2, while "A_12_B" gives 3 parts and
            // rankCount 1.
            rankCount = nameStrAry.Length / 2;
            // Non-greedy pattern; the first match found in a name is cut out of it before display.
            colorReg = new Regex("【(.*?)区】");
            Match match = null;
            if (rankCount == 1)
            {
                // A name of "-1" is shown as a placeholder, and its number is not read.
                if (nameStrAry[0] == "-1")
                {
                    mNameList[0].text = "......";
                }
                else
                {
                    match = colorReg.Match(nameStrAry[0]);
                    int urr_pow = 0;
                    int.TryParse(nameStrAry[1], out urr_pow);
                    // A failed Regex.Match has an empty Value, so the emptiness check is what
                    // decides whether the name is trimmed.
                    if (match != null && !string.IsNullOrEmpty(match.Value))
                    {
                        // Numbers above 100 are shown bare and others get an lv. prefix, both
                        // inside NGUI colour markup. "X","250" gives X[f7be00](250)[-] and
                        // "X","45" gives X[f7be00](lv.45)[-]; an unparsable number becomes 0 and
                        // gets lv.
                        if (urr_pow > 100)
                        {
                            mNameList[0].text = nameStrAry[0].Replace(match.Value, string.Empty) + "[f7be00](" + nameStrAry[1] + ")[-]";
                        }
                        else
                        {
                            mNameList[0].text = nameStrAry[0].Replace(match.Value, string.Empty) + "[f7be00](lv." + nameStrAry[1] + ")[-]";
                        }
                    }
                    else if (urr_pow > 100)
                    {
                        mNameList[0].text = nameStrAry[0] + "[f7be00](" + nameStrAry[1] + ")[-]";
                    }
                    else
                    {
                        mNameList[0].text = nameStrAry[0] + "[f7be00](lv." + nameStrAry[1] + ")[-]";
                    }
                }
                // A single name sits at y 0 and the other two labels are hidden.
                mNameList[0].transform.localPosition = new Vector3(0, 0, -2);
                mNameList[1].gameObject.SetActive(false);
                mNameList[2].gameObject.SetActive(false);

            }
            else if (rankCount == 2)
            {
                if (nameStrAry[0] == "-1")
                {
                    mNameList[0].text = "......";
                }
                else
                {
                    match = colorReg.Match(nameStrAry[0]);
                    int urr_pow = 0;
                    int.TryParse(nameStrAry[1], out urr_pow);
                    if (match != null && !string.IsNullOrEmpty(match.Value))
                    {
                        if (urr_pow > 100)
                        {
                            mNameList[0].text = nameStrAry[0].Replace(match.Value, string.Empty) + "[f7be00](" + nameStrAry[1] + ")[-]";
                        }
                        else
                        {
                            mNameList[0].text = nameStrAry[0].Replace(match.Value, string.Empty) + "[f7be00](lv." + nameStrAry[1] + ")[-]";
                        }
                    }
                    else if (urr_pow > 100)
                    {
                        mNameList[0].text = nameStrAry[0] + "[f7be00](" + nameStrAry[1] + ")[-]";
                    }
                    else
                    {
                        mNameList[0].text = nameStrAry[0] + "[f7be00](lv." + nameStrAry[1] + ")[-]";
                    }
                }
                // Two names are placed 30 units apart, at y 15 and -15; the second pair is read
                // from parts 2 and 3.
                mNameList[0].transform.localPosition = new Vector3(0, 15, -2);
                if (nameStrAry[2] == "-1")
                {
                    mNameList[1].text = "......";
                }
                else
                {
                    match = colorReg.Match(nameStrAry[2]);
                    int urr_pow = 0;
                    int.TryParse(nameStrAry[3], out urr_pow);
                    if (match != null && !string.IsNullOrEmpty(match.Value))
                    {
                        if (urr_pow > 100)
                        {
                            mNameList[1].text = nameStrAry[2].Replace(match.Value, string.Empty) + "[f7be00](" + nameStrAry[3] + ")[-]";
                        }
                        else
                        {
                            mNameList[1].text = nameStrAry[2].Replace(match.Value, string.Empty) + "[f7be00](lv." + nameStrAry[3] + ")[-]";
                        }
                    }
                    else if (urr_pow > 100)
                    {
                        mNameList[1].text = nameStrAry[2] + "[f7be00](" + nameStrAry[3] + ")[-]";
                    }
                    else
                    {
                        mNameList[1].text = nameStrAry[2] + "[f7be00](lv." + nameStrAry[3] + ")[-]";
                    }
                }
                mNameList[1].transform.localPosition = new Vector3(0, -15, -2);
            }
            else if (rankCount == 3)
            {
                if (nameStrAry[0] == "-1")
                {
                    mNameList[0].text = "......";
                }
                else
                {
                    match = colorReg.Match(nameStrAry[0]);
                    int urr_pow = 0;
                    int.TryParse(nameStrAry[1], out urr_pow);
                    if (match != null && !string.IsNullOrEmpty(match.Value))
                    {
                        if (urr_pow > 100)
                        {
                            mNameList[0].text = nameStrAry[0].Replace(match.Value, string.Empty) + "[f7be00](" + nameStrAry[1] + ")[-]";
                        }
                        else
                        {
                            mNameList[0].text = nameStrAry[0].Replace(match.Value, string.Empty) + "[f7be00](lv." + nameStrAry[1] + ")[-]";
                        }
                    }
                    else if (urr_pow > 100)
                    {
                        mNameList[0].text = nameStrAry[0] + "[f7be00](" + nameStrAry[1] + ")[-]";
                    }
                    else
                    {
                        mNameList[0].text = nameStrAry[0] + "[f7be00](lv." + nameStrAry[1] + ")[-]";
                    }
                }
                // Three names sit at y 30, 0 and -30.
                mNameList[0].transform.localPosition = new Vector3(0, 30, -2);
                if (nameStrAry[2] == "-1")
                {
                    mNameList[1].text = "......";
                }
                else
                {
                    match = colorReg.Match(nameStrAry[2]);
                    int urr_pow = 0;
                    int.TryParse(nameStrAry[3], out urr_pow);
                    if (match != null && !string.IsNullOrEmpty(match.Value))
                    {
                        if (urr_pow > 100)
                        {
                            mNameList[1].text = nameStrAry[2].Replace(match.Value, string.Empty) + "[f7be00](" + nameStrAry[3] + ")[-]";
                        }
                        else
                        {
                            mNameList[1].text = nameStrAry[2].Replace(match.Value, string.Empty) + "[f7be00](lv." + nameStrAry[3] + ")[-]";
                        }
                    }
                    else if (urr_pow > 100)
                    {
                        mNameList[1].text = nameStrAry[2] + "[f7be00](" + nameStrAry[3] + ")[-]";
                    }
                    else
                    {
                        mNameList[1].text = nameStrAry[2] + "[f7be00](lv." + nameStrAry[3] + ")[-]";
                    }
                }
                mNameList[1].transform.localPosition = new Vector3(0, 0, -2);
                if (nameStrAry[4] == "-1")
                {
                    mNameList[2].text = "......";
                }
                else
                {
                    match = colorReg.Match(nameStrAry[4]);
                    int urr_pow = 0;
                    int.TryParse(nameStrAry[5], out urr_pow);
                    if (match != null && !string.IsNullOrEmpty(match.Value))
                    {
                        if (urr_pow > 100)
                        {
                            mNameList[2].text = nameStrAry[4].Replace(match.Value, string.Empty) + "[f7be00](" + nameStrAry[5] + ")[-]";
                        }
                        else
                        {
                            mNameList[2].text = nameStrAry[4].Replace(match.Value, string.Empty) + "[f7be00](lv." + nameStrAry[5] + ")[-]";
                        }
                    }
                    else if (urr_pow > 100)
                    {
                        mNameList[2].text = nameStrAry[4] + "[f7be00](" + nameStrAry[5] + ")[-]";
                    }
                    else
                    {
                        mNameList[2].text = nameStrAry[4] + "[f7be00](lv." + nameStrAry[5] + ")[-]";
                    }
                }
                mNameList[2].transform.localPosition = new Vector3(0, -30, -2);
            }
            else
            {
                // Any other count, including 0 and 4 or more, fills the first two labels from
                // pairs 0 and 1 and always puts a placeholder in the third. This branch therefore
                // needs at least four parts in name_str.
                if (nameStrAry[0] == "-1")
                {
                    mNameList[0].text = "......";
                }
                else
                {
                    match = colorReg.Match(nameStrAry[0]);
                    int urr_pow = 0;
                    int.TryParse(nameStrAry[1], out urr_pow);
                    if (match != null && !string.IsNullOrEmpty(match.Value))
                    {
                        if (urr_pow > 100)
                        {
                            mNameList[0].text = nameStrAry[0].Replace(match.Value, string.Empty) + "[f7be00](" + nameStrAry[1] + ")[-]";
                        }
                        else
                        {
                            mNameList[0].text = nameStrAry[0].Replace(match.Value, string.Empty) + "[f7be00](lv." + nameStrAry[1] + ")[-]";
                        }
                    }
                    else if (urr_pow > 100)
                    {
                        mNameList[0].text = nameStrAry[0] + "[f7be00](" + nameStrAry[1] + ")[-]";
                    }
                    else
                    {
                        mNameList[0].text = nameStrAry[0] + "[f7be00](lv." + nameStrAry[1] + ")[-]";
                    }
                }
                mNameList[0].transform.localPosition = new Vector3(0, 30, -2);
                if (nameStrAry[2] == "-1")
                {
                    mNameList[1].text = "......";
                }
                else
                {
                    match = colorReg.Match(nameStrAry[2]);
                    int urr_pow = 0;
                    int.TryParse(nameStrAry[3], out urr_pow);
                    if (match != null && !string.IsNullOrEmpty(match.Value))
                    {
                        if (urr_pow > 100)
                        {
                            mNameList[1].text = nameStrAry[2].Replace(match.Value, string.Empty) + "[f7be00](" + nameStrAry[3] + ")[-]";
                        }
                        else
                        {
                            mNameList[1].text = nameStrAry[2].Replace(match.Value, string.Empty) + "[f7be00](lv." + nameStrAry[3] + ")[-]";
                        }
                    }
                    else if (urr_pow > 100)
                    {
                        mNameList[1].text = nameStrAry[2] + "[f7be00](" + nameStrAry[3] + ")[-]";
                    }
                    else
                    {
                        mNameList[1].text = nameStrAry[2] + "[f7be00](lv." + nameStrAry[3] + ")[-]";
                    }
                }
                mNameList[1].transform.localPosition = new Vector3(0, 0, -2);
                mNameList[2].text = "......";
                mNameList[2].transform.localPosition = new Vector3(0, -30, -2);
            }

        }
        else               //积分活动
        {
            // The points layout puts the rank texts at x 73 and 151 and the reward panel at 187,
            // against 57.3, 130 and 429 in the arena layout.
            mRankTextGoList[0].transform.localPosition = new Vector3(73f, mRankTextGoList[0].transform.localPosition.y, mRankTextGoList[0].transform.localPosition.z);
            mRankTextGoList[1].transform.localPosition = new Vector3(151f, mRankTextGoList[0].transform.localPosition.y, mRankTextGoList[0].transform.localPosition.z);
            mRewardPanel.transform.localPosition = new Vector3(187f, mRewardPanel.transform.localPosition.y, mRewardPanel.transform.localPosition.z);
            mNamePanel.SetActive(false);
            mValuePanel.SetActive(true);
            mValueLab.text = value;//获取积分
        }

        // A null or empty reward_str leaves the row without icons.
        if (!string.IsNullOrEmpty(reward_str))
        {
            colorReg = null;
            // Each entry needs its own pair of ##: "##a_101_5####b_102_3##" yields a_101_5 and
            // b_102_3, but "##a_101_5##b_102_3##" yields only the first, because the shared ## is
            // consumed by the first match.
            colorReg = new Regex("##(.*?)##");
            MatchCollection matches = colorReg.Matches(reward_str);

            if (matches.Count > 0)
            {
                for (int i = 0; i < matches.Count; i++)
                {
                    // Only matches 0 to 11, twelve at most, become icons.
                    if (i > 11)
                    {
                        break;
                    }
                    string str = matches[i].Value.Replace("##", string.Empty);
                    string[] mtData = str.Split('_');
                    // part 0 is SetData's third argument and GetItemDesp's second, part 1 is
                    // parsed as the type id, and part 2 is SetData's fourth argument. An entry
                    // with fewer than three parts makes no icon but still uses up its slot index
                    // i.
                    if (mtData.Length > 2)
                    {
                        RewardItem item = Instantiate(mRewardPref) as RewardItem;
                        item.transform.parent = mRewardTran;
                        UIButtonMessage btnMsg = item.GetComponent<UIButtonMessage>();
                        if (btnMsg != null)
                        {
                            // Sends the icon's UIButtonMessage to this row's GameObject, so the
                            // message reaches this component.
                            btnMsg.target = gameObject;
                        }

                        //设置位置
                        if (matches.Count <= 3)
                        {
                            item.transform.localPosition = new Vector3(110 * i, 0, -2);
                            item.transform.localScale = Vector3.one;
                        }
                        else if (matches.Count <= 6)
                        {
                            item.transform.localPosition = new Vector3(55 * i, -25, -2);
                            item.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                        }
                        else
                        {
                            // More than 6 wraps into half-size rows of six: i = 7 gives row 1,
                            // column 1, at (55, -55).
                            int indexH = i / 6;
                            int indexW = i % 6;
                            item.transform.localPosition = new Vector3(55 * indexW, -55 * indexH, -2);
                            item.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                        }

                        //设置数据
                        int typeID = 0;
                        // A non-numeric id parses to 0 and is looked up as type 0.
                        int.TryParse(mtData[1], out typeID);
                        // The cached description supplies an icon id, which becomes a .jpg path
                        // under data/i/.
                        if (Global.mInterClient.mItemDesp2.ContainsKey(typeID))
                        {
                            int iconID = Global.mInterClient.mItemDesp2[typeID].mIconID;
                            string url = "data/i/" + ToolsID2String.tran(iconID) + ".jpg";
                            item.SetData(url, string.Empty, mtData[0], mtData[2], 0);
                        }
                        else
                        {
                            // Requests the missing description; the icon stays without data until
                            // UpdateReward finds it cached.
                            Global.mInterClient.GetItemDesp(typeID, mtData[0]);
                            if (!isCoroutine)
                            {
                                StopCoroutine("UpdateReward");
                                StartCoroutine(UpdateReward(reward_str));
                                isCoroutine = true;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits one second, then walks mRewardTran's children in sibling order, pairing child k with
    /// match k of the same string, and sets data on any icon whose type is now cached.
    /// </summary>
    IEnumerator UpdateReward(string reward_str)
    {
        yield return new WaitForSeconds(1f);
        // Runs that see mIndex below 5 re-request and restart for still-missing types. A run that
        // sees 5 or more still fills cached icons but starts nothing, so only the first four runs
        // on an object retry.
        mIndex++;
        if (!string.IsNullOrEmpty(reward_str))
        {
            Regex colorReg = new Regex("##(.*?)##");
            MatchCollection matches = colorReg.Matches(reward_str);
            if (matches.Count > 0)
            {
                int index = 0;
                // The pairing expects the children to match the parsed entries one to one; index
                // advances for every child, even one without a RewardItem.
                foreach (Transform child in mRewardTran)
                {
                    RewardItem item = child.GetComponent<RewardItem>();
                    if (item != null)
                    {
                        string str = matches[index].Value.Replace("##", string.Empty);
                        string[] mtData = str.Split('_');
                        if (mtData.Length > 2)
                        {
                            int typeID = 0;
                            int.TryParse(mtData[1], out typeID);
                            //设置数据
                            if (Global.mInterClient.mItemDesp2.ContainsKey(typeID))
                            {
                                int iconID = Global.mInterClient.mItemDesp2[typeID].mIconID;
                                string url = "data/i/" + ToolsID2String.tran(iconID) + ".jpg";
                                item.SetData(url, string.Empty, mtData[0], mtData[2], 0);
                            }
                            else if (mIndex < 5)
                            {
                                Global.mInterClient.GetItemDesp(typeID, mtData[0]);
                                StopCoroutine("UpdateReward");
                                StartCoroutine(UpdateReward(reward_str));
                            }

                        }
                    }
                    index++;
                }
            }
        }

    }

    /// <summary>
    /// Takes the clicked icon's GameObject, reads that RewardItem's mName and passes it to the XML
    /// parser on the cached UIMsgReceive to show its tips; a null sender does nothing.
    /// </summary>
    public void ShowItemTips(GameObject sender)
    {
        if (sender != null)
        {
            RewardItem mRewardItem = sender.GetComponent<RewardItem>();
            _uiMsgRec._xmlDataParse.ShowItemTips(mRewardItem.mName);
        }
    }
}
