/*
 * Shows an activity notice and then fades it out. AddAcitivityTips converts HTML-style markup to
 * NGUI colour tags and sizes the background to the wrapped line count. It shows the panel 0.2 s
 * later through ShowText, which arms Close for 8 s. Close starts the alpha fade in FixedUpdate,
 * which calls CloseActivity once alpha reaches zero.
 */
using UnityEngine;
using GarteRel;

public class ActivityTips : MonoBehaviour
{
    private int showActivityCount;
    private bool isCloseActivityTips;
    private string text;
    public GameObject panel;
    public GameObject ChangePref;
    private GameObject ChangedMess;                                         //自动切换  提醒信息

    private int textLength;                                                 //公告的字的长度
    public GameObject mBgTop;
    public GameObject mBgBottom;
    public GameObject mBgCenter;
    public UIPanel uiPanel;
    public UILabel mTextLab;
    private UIFont uiFont;

    // Use this for initialization
    void Start()
    {
    }

    void Update()
    {
    }

    void FixedUpdate()
    {
        if (isCloseActivityTips)
        {
            // Time.deltaTime inside FixedUpdate is the fixed step, so alpha falls from 1 to 0 in
            // about one second of fixed steps.
            if (uiPanel.alpha > 0)
            {
                uiPanel.alpha -= Time.deltaTime;
            }
            else
            {
                // The flag is cleared before CloseActivity, so the close message is sent only once
                // per fade.
                isCloseActivityTips = false;
                CloseActivity();
            }
        }
    }
    public void AddAcitivityTips(object msg)
    {
        if (msg == null)
        {
            return;
        }

        mTextLab.transform.parent = panel.transform;
        mTextLab.transform.localPosition = new Vector3(0, 0 , -1);
        panel.transform.localScale = Vector3.one;

        panel.SetActive(false);
        mTextLab.text = TipStringHander((string)msg);
        Invoke("ShowText", 0.2f);

        if (uiFont == null)
        {
            // The font is cached after the first successful load; while it is null, the
            // backgrounds keep their current size.
            uiFont = Resources.Load("GameController/Font/A750-14", typeof(UIFont)) as UIFont;
        }

        if (uiFont != null && mTextLab.lineWidth > 0)
        {
            int line = (int)(uiFont.CalculatePrintedSize(mTextLab.text, true, UIFont.SymbolStyle.None).x * mTextLab.transform.localScale.x) / mTextLab.lineWidth;

            mBgTop.transform.localPosition = new Vector3(mBgTop.transform.localPosition.x, (line + 1) * 15 + 12,
                                                         mBgTop.transform.localPosition.z);
            mBgBottom.transform.localPosition = new Vector3(mBgBottom.transform.localPosition.x, -((line + 1) * 15 + 12),
                                                            mBgBottom.transform.localPosition.z);
            mBgCenter.transform.localScale = new Vector3(mBgCenter.transform.localScale.x, (line + 1) * 30 + 20,
                                                         mBgCenter.transform.localScale.z);
        }
    }

    void ShowText()
    {
        panel.SetActive(true);
        isCloseActivityTips = false;
        uiPanel.alpha = 1;

        // Cancelling first lets a newer tip restart the 8 s timer, so an older tip's timer cannot
        // close it early.
        CancelInvoke("Close");
        Invoke("Close", 8f);
    }

    void Close()
    {
        isCloseActivityTips = true;
        panel.SetActive(false);
    }

    /// <summary>
    /// Packs gc_clean into a Msgparam and passes it to the uiToui method of Global.mUIReceive;
    /// FixedUpdate calls this with the default true.
    /// </summary>
    public void CloseActivity(bool gc_clean = true)
    {
        Msgparam msg = new Msgparam();
        msg.param = gc_clean;
        msg.msgType = 4867;
        Global.mUIReceive.SendMessage("uiToui", msg);
        msg = null;
    }

    private string TipStringHander(string desp)
    {
        if (!string.IsNullOrEmpty(desp))
        {
            // For example, <font color='#ff0000'>hi</font> becomes [ff0000]hi[-]. Each key of
            // coordinate.I_Color is then replaced by its value.
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("</br>", string.Empty);
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("' >", "]");
            desp = desp.Replace("</font>", "[-]");
            foreach (string key in coordinate.I_Color.Keys)
            {
                desp = desp.Replace(key, coordinate.I_Color[key]);
            }
        }
        return desp;
    }
}
