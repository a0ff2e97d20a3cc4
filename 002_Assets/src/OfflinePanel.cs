using UnityEngine;

/// <summary>
/// 离线挂机界面(窗口41, "OfflinePanel"): 离线时间、有效时间、可领的经验和双倍、四倍的金币(netNotifyOfflineExpInfo);
/// 领取: IconTalk("lxgj", "", "1"/"2"/"4"), 领过后服务器回 talkid 2 关上面板
/// </summary>
public class OfflinePanel : MonoBehaviour
{
    public UILabel Label_Time;      //离线时间
    public UILabel Label_Valid;     //有效时间/上限
    public UILabel Label_Exp;       //一倍经验
    public UILabel Label_Price2;    //双倍的金币
    public UILabel Label_Price4;    //四倍的金币

    void Start()
    {
        // The values are read once in Start. The labels do not change while the panel stays open.
        Label_Time.text = TimeText(Global.mInterClient.mOfflineTime);
        Label_Valid.text = TimeText(Global.mInterClient.mOfflineTimeValide) + "/" + TimeText(Global.mInterClient.mOfflineTimeValideMax);
        Label_Exp.text = Global.mInterClient.mOfflineExp.ToString();
        Label_Price2.text = Global.mInterClient.mOfflinePrice2.ToString();
        Label_Price4.text = Global.mInterClient.mOfflinePrice4.ToString();
    }

    //秒 → 时:分:秒
    string TimeText(int seconds)
    {
        // Seconds become h:mm:ss, and the hours are not wrapped. 3725 gives "1:02:05", and 90000
        // gives "25:00:00".
        return (seconds / 3600) + ":" + (seconds / 60 % 60).ToString("00") + ":" + (seconds % 60).ToString("00");
    }

    void Get1_Click()
    {
        // The third argument is the multiplier "1", "2" or "4", matching the exp and the two price
        // labels.
        Global.mInterClient.IconTalk("lxgj", string.Empty, "1");
    }

    void Get2_Click()
    {
        Global.mInterClient.IconTalk("lxgj", string.Empty, "2");
    }

    void Get4_Click()
    {
        Global.mInterClient.IconTalk("lxgj", string.Empty, "4");
    }

    void ClosePanel()
    {
        Global.OpenCloseSound();
        Global.mUIReceive.GetComponent<UIMsgReceive>().PanelOut(true);
    }
}
