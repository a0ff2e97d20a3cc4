/*
 * Drives a fund purchase panel whose buttons send "foundation" talk requests through the client.
 * Start fills the fixed description and hides all three buttons plus the claimed marker. SetDate
 * then reads a status string and chooses between the buy layout and the owned-fund layout. While
 * doing so it stores the three request strings that GouMai, LingQu and XuFei send.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;

public class JiJin : MonoBehaviour
{
    public UISprite LingQuBG;
    public UISprite Font2;
    public UISprite Font3;
    public GameObject YLQ;
    public List<UILabel> mLab = new List<UILabel>();
    public List<GameObject> mButton = new List<GameObject>();
    /// <summary>
    /// BuyMsg, GetMsg and XuMsg are filled only by SetDate. If a button is pressed before that, an
    /// empty string is sent.
    /// </summary>
    string BuyMsg = string.Empty;
    string GetMsg = string.Empty;
    string XuMsg = string.Empty;

    /// <summary>
    /// Starts true and becomes false when a claim is available ("E"). The next "O" message then
    /// plays the claimed-stamp animation once and sets it back to true. So the animation only runs
    /// on an E-to-O change seen by this instance.
    /// </summary>
    bool HasGet = true;
    void Start()
    {

        for (int i = 0; i < 3; i++)
        {
            mButton[i].SetActive(false);
            YLQ.SetActive(false);
        }
        mLab[0].text = "购买基金,10倍返还！\n您将从购买当天开始至购买后第30天,\n每天可领取 [fbc501]800[-] 绑定元宝的基金返利.\n首日和满30天,您还将额外收到 [fbc501]2000[-] 绑定元宝的返利.\n累计返利将达到 [fbc501]28000[-] 绑定元宝,价值 [fbc501]280[-] 元人民币.";
        Font2.spriteName = "25";
        Font3.spriteName = "jikehuode";
        Font2.gameObject.SetActive(true);
        Font3.gameObject.SetActive(true);
        Font2.MakePixelPerfect();
        Font3.MakePixelPerfect();
        // Places Font3 to the right of Font2, offsetting by Font2's x scale after MakePixelPerfect
        // has resized both sprites.
        Font3.transform.localPosition = new Vector3(Font2.transform.localPosition.x + Font2.transform.localScale.x, Font3.transform.localPosition.y, Font3.transform.localPosition.z);

    }

    /// <summary>
    /// Only the text before the first '?' is used: a type tag, a ':', then '_'-separated fields.
    /// For example, "type1:800_abc" gives s1 = {"800","abc"}, shows 800 and stores "abc" as BuyMsg.
    /// Input without ':' throws on the [1] index. A tag other than "type1" or "type2" only shows
    /// mLab[0].
    /// </summary>
    public void SetDate(string msg)
    {
        mLab[0].gameObject.SetActive(true);
        string[] s1 = msg.Split('?')[0].Split(':')[1].Split('_');
        if (msg.Split('?')[0].Split(':')[0] == "type1")
        {
            mLab[1].text = "您尚未购买烈火基金,\n立即购买烈火基金,您将在今日可以领取到 [00ff00]" + s1[0] + "[-] 绑定元宝.";
            mLab[1].gameObject.SetActive(true);
            mLab[2].gameObject.SetActive(false);
            BuyMsg = s1[1];
            mButton[0].transform.localPosition = new Vector3(0f, -260f, 0f);
            mButton[0].SetActive(true);
            mButton[1].SetActive(false);
            mButton[2].SetActive(false);
        }
        if (msg.Split('?')[0].Split(':')[0] == "type2")
        {
            // In type2, s1[1] to s1[4] are display values, s1[5] and s1[7] are the claim and renew
            // requests, s1[6] is the claim state and s1[8] selects the renew button.
            mLab[1].text = "您已经购买了烈火基金,\n您将总计可以获得 [00ff00]" + s1[1] + "[-] 绑定元宝的返利.";
            mLab[1].gameObject.SetActive(true);
            mLab[2].text = "剩余总计: [00ff00]" + s1[2] + "[-] 绑元.\n今日可领取: [00ff00]" + s1[3] + "[-] 绑元.\n距离基金到期还有: [00ff00]" + s1[4] + "[-] 天.";
            mLab[2].gameObject.SetActive(true);
            GetMsg = s1[5];
            XuMsg = s1[7];
            mButton[0].SetActive(false);
            // "E" shows an active claim button. "D" centres it alone; "E" in s1[8] places it left
            // of the renew button at ±120.
            if (s1[6] == "E")
            {
                if (s1[8] == "D")
                {
                    mButton[1].transform.localPosition = new Vector3(0f, -260f, 0f);
                    mButton[2].SetActive(false);
                }
                if (s1[8] == "E")
                {
                    mButton[1].transform.localPosition = new Vector3(-120f, -260f, 0f);
                    mButton[2].transform.localPosition = new Vector3(120f, -260f, 0f);
                    mButton[2].SetActive(true);
                }
                mButton[1].collider.enabled = true;
                LingQuBG.spriteName = "anniu_a";
                mButton[1].SetActive(true);
                YLQ.SetActive(false);
                HasGet = false;
            }
            // "O" hides the claim button, disables its collider and shows the claimed marker where
            // that button would sit. Values other than "E" and "O" leave buttons 1 and 2 as they
            // were.
            if (s1[6] == "O")
            {
                if (s1[8] == "D")
                {
                    mButton[1].transform.localPosition = new Vector3(0f, -260f, 0f);
                    mButton[2].SetActive(false);
                    YLQ.transform.localPosition = new Vector3(0f, -260f, 0f);
                }
                if (s1[8] == "E")
                {
                    mButton[1].transform.localPosition = new Vector3(-120f, -260f, 0f);
                    mButton[2].transform.localPosition = new Vector3(120f, -260f, 0f);
                    mButton[2].SetActive(true);
                    YLQ.transform.localPosition = new Vector3(-120f, -260f, 0f);
                }
                mButton[1].collider.enabled = false;
                LingQuBG.spriteName = "anniu_b";
                mButton[1].SetActive(false);
                YLQ.transform.localScale = new Vector3(280.425f, 175.7093f, 1f);
                YLQ.SetActive(true);
                if (!HasGet)
                {
                    // Starts the marker at a much larger scale and shrinks it to the resting scale
                    // over 0.4 seconds, giving a stamp effect.
                    YLQ.transform.localScale = new Vector3(1580f, 990f, 1f);
                    iTween.ScaleTo(YLQ, iTween.Hash("scale", new Vector3(280.425f, 175.7093f, 1f), "time", 0.4f, "easeType", iTween.EaseType.linear, "islocal", true));
                    HasGet = true;
                }
            }
        }
    }
    /// <summary>
    /// GouMai, LingQu and XuFei each send their stored string as a "foundation" icon talk.
    /// </summary>
    void GouMai()
    {
        Global.mInterClient.IconTalk("foundation", string.Empty, BuyMsg);
    }
    void LingQu()
    {
        Global.mInterClient.IconTalk("foundation", string.Empty, GetMsg);
    }
    void XuFei()
    {
        Global.mInterClient.IconTalk("foundation", string.Empty, XuMsg);
    }
}
