using UnityEngine;
using InterMsg;

public class SevenDayCz : MonoBehaviour {
    public UILabel mValueLab;
    public UISprite Yuan;
    public Transform mClipPanelTran;
    public GameObject mItem;

    void Start() {
        mValueLab.font = Global.ShouChongFont;
        // Requests this panel's data under the key qtcz.
        Global.mInterClient.IconTalk("qtcz", "", "100");
    }

    public void SetData(string msg) {
        // Item list comes before the first "#?", amount after it; without the separator nothing is
        // shown.
        string[] m = msg.Split(new string[] { "#?" }, System.StringSplitOptions.None);
        if (m.Length < 2) { return; }
        string[] t = m[1].Split(new char[] { '_' });
        if(t.Length == 0) { return; }
        int p = 0;
        // A non-numeric amount leaves p at 0; for "a#b#?30_x" the label shows 30.
        int.TryParse(t[0], out p);
        Yuan.spriteName = "yuandali";
        mValueLab.text = p.ToString();
        Yuan.gameObject.SetActive(true);
        Yuan.MakePixelPerfect();
        t = m[0].Split(new char[] { '#' });
        // Each '#' entry becomes an item 180 units below the previous one: "a#b" gives y 0 and
        // -180, with days "1" and "2".
        for (int i = 0; i < t.Length; i++) {
            GameObject go = Instantiate(mItem) as GameObject;
            go.transform.parent = mClipPanelTran;
            go.transform.localPosition = new Vector3(0, -180 * i, 0);
            go.transform.localScale = Vector3.one;
            SevenDayCzObj scri = go.GetComponent<SevenDayCzObj>();
            if (scri != null) {
                scri.SetData(t[i], i + 1, (i + 1).ToString());
            }
        }
    }

    public void SuccessLq(string msg) {
        // The text before the first '?' is the day; only the first item whose mDay equals it is
        // marked claimed.
        string[] m = msg.Split(new char[] { '?' });
        if (m.Length == 0) { return; }
        foreach (Transform tsf in mClipPanelTran) {
            SevenDayCzObj scri = tsf.GetComponent<SevenDayCzObj>();
            if (scri != null && scri.mDay == m[0]) {
                scri.SuccessLq();
                break;
            }
        }
    }

    void ChongzhiNow() {
        // Passes a VIPCZ-type message to the global UI receiver.
        Global.mUIReceive.SendMessage("uiToui", new GarteRel.Msgparam() { msgType = UIMsgType.VIPCZ });
    }
}
