/*
 * Builds one day's row of a multi-day reward panel from an underscore-separated message. Every
 * field except the last two is an "id*count" reward, the second-to-last picks the claim-state
 * sprite, and the last is kept as the argument sent when claiming. SetData creates one reward
 * prefab per item and fills it from the client's item-description cache. An item that is not
 * cached yet triggers a description request and sets a flag, which FixedUpdate turns into a retry
 * through UpdateData about a second later. LingQu sends the claim request and SuccessLq animates
 * the claimed state.
 */
using UnityEngine;
using InterMsg;

public class SevenDayCzObj : MonoBehaviour {
    public UIMsgReceive _UIMsgReceive;
    public Transform m_ItemTransform;
    public GameObject m_ItemPrefab;
    // 日
    public UISprite m_DaySp;
    public UISprite m_DaySpRight;
    // 领取状态
    public UISprite m_LqStateSp;

    /// <summary>
    /// Serialized so the day index shows in the Inspector; SetData overwrites it, and FixedUpdate
    /// reuses it with mMsg for retries.
    /// </summary>
    [SerializeField]
    private int mIndex;
    /// <summary>
    /// Holds the last underscore field of the message, which LingQu passes unchanged to IconTalk.
    /// </summary>
    private string mLqStr = "";
    private string mMsg = "";
    public string mDay = "";

    /// <summary>
    /// Set when a reward's description was missing. FixedUpdate counts mUpdateTime up to one
    /// second, then clears both values and calls UpdateData. UpdateData sets the flag again if an
    /// id is still missing, so retries repeat each second until every id resolves.
    /// </summary>
    private bool mUpdateFlag = false;
    private float mUpdateTime = 0;
    void Awake() {
        // Cached so ShowItemTips can reach the tip panel.
        _UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
    }
    void FixedUpdate() {
        if(mUpdateFlag) {
            if(mUpdateTime < 1) {
                mUpdateTime += Time.deltaTime;
            } else {
                mUpdateFlag = false;
                mUpdateTime = 0;
                UpdateData(mMsg, mIndex);
            }
        }
    }

    public void SetData(string msg, int index, string day) {
        mMsg = msg;
        mIndex = index;
        mDay = day;

        // Day sprites are named by the index, so index 3 selects sprite "3" on both sides.
        m_DaySp.spriteName = mIndex.ToString();
        m_DaySpRight.spriteName = mIndex.ToString();
        m_DaySp.MakePixelPerfect();
        m_DaySpRight.MakePixelPerfect();

        // Example: "101*5_102*3_4_abc" splits into four fields. 101*5 and 102*3 become rewards at
        // x 0 and 110, "4" selects "lingqu_a", and "abc" becomes mLqStr. A message without an
        // underscore builds nothing.
        string[] t = msg.Split(new char[] { '_' });
        if(t.Length > 1) {
            for (int i = 0; i < t.Length; i++) {
                if(i == t.Length - 1) {
                    mLqStr = t[i];
                }
                else if(i == t.Length - 2) {
                    string k = t[i];
                    // State codes outside 1 to 5 leave the state sprite as it was.
                    switch(k) {
                        case "1":
                            m_LqStateSp.spriteName = "weikaiqi";
                                break;
                        case "2":
                            m_LqStateSp.spriteName = "lingqu_b";
                                break;
                        case "3":
                            m_LqStateSp.spriteName = "yijisu";
                                break;
                        case "4":
                            m_LqStateSp.spriteName = "lingqu_a";
                                break;
                        case "5":
                            m_LqStateSp.spriteName = "yilingqu";
                                break;
                    }
                    m_LqStateSp.MakePixelPerfect();
                }
                else {
                    // Limits rewards to indices 0 to 8, so at most nine are built.
                    if(i > 8) { break; }
                    GameObject go = Instantiate(m_ItemPrefab) as GameObject;
                    go.transform.parent = m_ItemTransform;
                    // Spacing and scale shrink as the field count grows so more rewards fit. Under
                    // 8 fields (up to five rewards) they sit 110 apart at full size; 8 fields
                    // gives 90 apart at 0.8, 9 fields 80 at 0.7, and 10 fields 70 at 0.6.
                    if(t.Length < 8) {
                        go.transform.localPosition = new Vector3(110 * i, 0, 0);
                        go.transform.localScale = Vector3.one;
                    } else if(t.Length == 8) {
                        go.transform.localPosition = new Vector3(90 * i, -10, 0);
                        go.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    } else if(t.Length == 9) {
                        go.transform.localPosition = new Vector3(80 * i, -15, 0);
                        go.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    } else if(t.Length == 10) {
                        go.transform.localPosition = new Vector3(70 * i, -20, 0);
                        go.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    }
                    UIButtonMessage btn = go.GetComponent<UIButtonMessage>();
                    if(btn != null) {
                        // Each reward's button sends its message to this object, so a method here
                        // such as ShowItemTips receives the click.
                        btn.target = this.gameObject;
                    }
                    RewardItem ri = go.GetComponent<RewardItem>();
                    if(ri != null) {
                        string[] s = t[i].Split(new char[] { '*' });
                        if(s.Length == 0) { continue; }
                        int id = 0;
                        int.TryParse(s[0], out id);
                        if(Global.mInterClient != null && Global.mInterClient.mItemDesp2.ContainsKey(id)) {
                            int typeid = Global.mInterClient.mItemDesp2[id].mIconID;
                            string iconPath = "data/i/" + ToolsID2String.tran(typeid) + ".jpg";
                            ri.SetData(iconPath, string.Empty, Global.mInterClient.mItemDesp2[id].mName, s[1], id);
                        } else {
                            // For an unknown id, requests its description and records the id on
                            // the item, so UpdateData can find this item later by matching
                            // mTypeID.
                            Global.mInterClient.GetItemDesp(id);
                            ri.mTypeID = id;
                            if(!mUpdateFlag) { mUpdateFlag = true; }
                        }
                    }
                }
            }
        }
    }

    // 更新Icon
    private void UpdateData(string msg, int index) {
        // Walks every child under m_ItemTransform and looks for the reward field whose id equals
        // that child's mTypeID. Only the first t.Length - 2 fields are searched, so the state and
        // claim fields are never treated as rewards.
        string[] t = msg.Split(new char[] { '_' });
        if(t.Length > 1) {
            foreach(Transform tsf in m_ItemTransform) {
                RewardItem ri = tsf.GetComponent<RewardItem>();
                if(ri != null) {
                    for(int i = 0; i < t.Length - 2; i++) {
                        string[] s = t[i].Split(new char[] { '*' });
                        if(s.Length == 0) { continue; }
                        int id = 0;
                        int.TryParse(s[0], out id);
                        if(ri.mTypeID == id) {
                            if(Global.mInterClient != null && Global.mInterClient.mItemDesp2.ContainsKey(id)) {
                                int typeid = Global.mInterClient.mItemDesp2[id].mIconID;
                                string iconPath = "data/i/" + ToolsID2String.tran(typeid) + ".jpg";
                                ri.SetData(iconPath, string.Empty, Global.mInterClient.mItemDesp2[id].mName, s[1], id);
                            } else {
                                Global.mInterClient.GetItemDesp(id);
                                if(!mUpdateFlag) { mUpdateFlag = true; }
                            }
                            // Stops at the first matching field, so a repeated id fills the item
                            // from its first occurrence.
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Takes the clicked reward object and opens the tip panel with that item's name.
    /// </summary>
    private void ShowItemTips(GameObject go) {
        if(go != null) {
            RewardItem ri = go.GetComponent<RewardItem>();
            if(ri != null) {
                _UIMsgReceive.itemTipPanel.Init(null, 0, ri.mName, 0, -1);
            }
        }
    }

    private void LingQu() {
        // Only the state-4 sprite counts as claimable, so clicks in any other state do nothing.
        if(m_LqStateSp.spriteName == "lingqu_a") {
            Global.OpenCloseSound();
            Global.mInterClient.IconTalk("qtcz", string.Empty, mLqStr);
        }
    }

    // 成功领取后
    public void SuccessLq() {
        m_LqStateSp.spriteName = "yilingqu";
        m_LqStateSp.MakePixelPerfect();
        // The original scale is captured first so the tween can return the sprite to it. The
        // sprite jumps to ten times its width and height (depth unchanged) and shrinks back
        // linearly over half a second.
        Vector3 vec = m_LqStateSp.transform.localScale;
        m_LqStateSp.transform.localScale = new Vector3(vec.x * 10, vec.y * 10, vec.z);
        iTween.ScaleTo(m_LqStateSp.gameObject, iTween.Hash("scale", vec, "islocal", true, "time", 0.5f, "EaseType", iTween.EaseType.linear));
    }
}
