/*
 * Lists pending join requests for a guild and lets the member act on one of them. reqsetdata
 * clears the rows and, a moment later, builds one row per entry in the guild's mEnteringMembers.
 * It also caches each entry as a ReqType in arr so ReqSearch can filter by name without new data.
 * ReqOperate toggles an action panel for the chosen name. tongguo and jujue send a title change
 * for that name, clear the rows and request the member list again. init must be called first,
 * because the loading object it stores is toggled by setData and ReqSearch.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;

public class ReqGuildList : MonoBehaviour
{
    private string ReqName = string.Empty;
    private List<ReqType> arr = new List<ReqType>();
    public GameObject ReqOperationPanel;
    /// <summary>
    /// 0 means the action panel is closed and 1 means it is open for ReqName.
    /// </summary>
    private int ReqOperationStat;
    public GameObject ReqList;
    public GameObject ReqListPref;
    /// <summary>
    /// Loading indicator supplied by init. setData and ReqSearch throw if init was never called.
    /// </summary>
    private GameObject DUQUZHONG;
    public UIScrollBar mScrollBar;
    private string guildname = string.Empty;

    private void Start()
    {
        ReqOperationPanel.SetActive(false);
    }
    public void init(GameObject target)
    {
        DUQUZHONG = target;
    }
    /// <summary>
    /// The short Invoke delay runs setData in a later frame, after Unity has carried out the
    /// Destroy calls made by reqclearData.
    /// </summary>
    public void reqsetdata(string name)
    {
        guildname = name;
        reqclearData();
        Invoke("setData", 0.01f);
    }
    /// <summary>
    /// Does nothing if the guild name is not in mGuildList or has no entering-members data. Each
    /// value must be a dictionary with "nick_name", "level", "job" and "gender"; a missing key or
    /// wrong type throws.
    /// </summary>
    private void setData()
    {
        if (Global.mInterClient.mGuildList.ContainsKey(guildname))
        {
            InterGuild tg = Global.mInterClient.mGuildList[guildname];
            Dictionary<object, object> Data = tg.mEnteringMembers;
            if (Data != null)
            {
                // arr is cleared only here, so a missing guild keeps the previous cache for
                // ReqSearch.
                arr.Clear();
                DUQUZHONG.SetActive(true);
                foreach (Dictionary<object, object> item in Data.Values)
                {
                    GameObject temp = (GameObject)Instantiate(ReqListPref);
                    temp.transform.parent = ReqList.transform;
                    temp.transform.localScale = Vector3.one;
                    temp.transform.localPosition = new Vector3(temp.transform.localPosition.x, temp.transform.localPosition.y, -1f);
                    guildData m_data = temp.GetComponent<guildData>();
                    m_data.init(gameObject);
                    m_data.SHENQINGREN.text = (string)item["nick_name"];
                    m_data.DENGJI.text = ((int)item["level"]).ToString();
                    // Any job code other than 100 or 101 shows as 道士, and any gender other than
                    // 200 shows as 女.
                    if ((int)item["job"] == 100)// 战士 100
                    {
                        m_data.ZHIYE.text = "战士";
                    }
                    else if ((int)item["job"] == 101)// 法师 101
                    {
                        m_data.ZHIYE.text = "法师";
                    }
                    else// 道士
                    {
                        m_data.ZHIYE.text = "道士";
                    }

                    if ((int)item["gender"] == 200)//性别男200
                    {
                        m_data.XINGBIE.text = "男";
                    }
                    else
                    {
                        m_data.XINGBIE.text = "女";
                    }
                    // Caches the displayed job and gender text rather than the raw codes, so
                    // ReqSearch rebuilds rows with the same labels.
                    arr.Add(new ReqType((string)item["nick_name"], (int)item["level"], m_data.ZHIYE.text, m_data.XINGBIE.text));
                }
                ReqList.GetComponent<UIGrid>().repositionNow = true;
                ReqList.GetComponent<UIGrid>().Reposition();
                DUQUZHONG.SetActive(false);

            }
        }
    }
    public void reqclearData()
    {

        // Destroy takes effect at the end of the frame, so the immediate Reposition below still
        // sees the old children.
        foreach (Transform go in ReqList.transform)
        {
            Destroy(go.gameObject);
        }
        ReqList.GetComponent<UIGrid>().repositionNow = true;
        ReqList.GetComponent<UIGrid>().Reposition();
    }
    /// <summary>
    /// Clicking a row opens the panel only for guild titles 1000 or 200; anyone else gets an alert.
    /// While the panel is open, a click on the same name closes it, and a click on a different name
    /// reopens it for that name.
    /// </summary>
    void ReqOperate(string name)
    {
        if (ReqOperationStat == 0)
        {
            if (Global.mInterClient.mMainCharacter.mGuildTitle == 1000 || Global.mInterClient.mMainCharacter.mGuildTitle == 200)
            {
                ReqOperationPanel.SetActive(true);
                ReqOperationStat = 1;
                ReqName = name;
            }
            else
            {
                Global.Alert("权限不够,无法进行此项操作");
            }
        }
        else
        {
            OtherClick();
            if (ReqName != name)
            {
                ReqOperationPanel.SetActive(true);
                ReqOperationStat = 1;
                ReqName = name;
            }
        }

    }
    /// <summary>
    /// tongguo sends title 1 for ReqName and jujue sends title 0. Both then clear the rows and
    /// request the member list with 100, and both need title 1000 or 200.
    /// </summary>
    void tongguo()
    {
        PlaySound();
        OtherClick();
        if (Global.mInterClient.mMainCharacter.mGuildTitle == 1000 || Global.mInterClient.mMainCharacter.mGuildTitle == 200)
        {
            Global.mInterClient.ChangeGuildMemberTitle(Global.mInterClient.mMainCharacter.mGuildName, ReqName, 1);
            reqclearData();
            Global.mInterClient.ListGuildMember(Global.mInterClient.mMainCharacter.mGuildName, 100);
        }
    }
    void jujue()
    {
        PlaySound();
        OtherClick();
        if (Global.mInterClient.mMainCharacter.mGuildTitle == 1000 || Global.mInterClient.mMainCharacter.mGuildTitle == 200)
        {
            Global.mInterClient.ChangeGuildMemberTitle(Global.mInterClient.mMainCharacter.mGuildName, ReqName, 0);
            reqclearData();
            Global.mInterClient.ListGuildMember(Global.mInterClient.mMainCharacter.mGuildName, 100);
        }
    }
    /// <summary>
    /// Rebuilds the rows from the cached arr without server data.
    /// </summary>
    public void ReqSearch(string temp)
    {
        reqclearData();
        List<ReqType> li = new List<ReqType>();
        foreach (ReqType item in arr)
        {
            // string.Contains is ordinal and case-sensitive. An empty search text matches every
            // cached entry.
            if (item.Name.Contains(temp))
            {
                li.Add(item);
            }
        }
        DUQUZHONG.SetActive(true);
        for (int i = 0; i < li.Count; i++)
        {
            GameObject temp1 = (GameObject)Instantiate(ReqListPref);
            temp1.transform.parent = ReqList.transform;
            temp1.transform.localScale = Vector3.one;
            temp1.transform.localPosition = new Vector3(temp1.transform.localPosition.x, temp1.transform.localPosition.y, -1f);

            guildData m_data = temp1.GetComponent<guildData>();
            m_data.init(gameObject);
            m_data.SHENQINGREN.text = li[i].Name;
            m_data.DENGJI.text = li[i].Level.ToString();
            m_data.ZHIYE.text = li[i].Job;
            m_data.XINGBIE.text = li[i].Sex;
        }
        // Repositioning is delayed so it runs after the Destroy calls made by reqclearData.
        Invoke("Reposition", 0.01f);
        DUQUZHONG.SetActive(false);
    }
    private void Reposition()
    {
        ReqList.GetComponent<UIGrid>().repositionNow = true;
        ReqList.GetComponent<UIGrid>().Reposition();
    }
    void OtherClick()
    {
        ReqOperationPanel.SetActive(false);
        ReqOperationStat = 0;
    }
    void PlaySound()
    {
        Global.OpenCloseSound();
    }
}


/// <summary>
/// Plain record of one request's name, level and display job and gender text, built by setData and
/// read by ReqSearch.
/// </summary>
public class ReqType
{
    private string name;
    private int level;
    private string job;
    private string sex;
    public ReqType(string name, int level, string job, string sex)
    {
        this.name = name;
        this.level = level;
        this.job = job;
        this.sex = sex;
    }

    public string Name
    {
        get
        {
            return this.name;
        }
        set
        {
            this.name = value;
        }
    }

    public int Level
    {
        get
        {
            return this.level;
        }
        set
        {
            this.level = value;
        }
    }

    public string Job
    {
        get
        {
            return this.job;
        }
        set
        {
            this.job = value;
        }
    }

    public string Sex
    {
        get
        {
            return this.sex;
        }
        set
        {
            this.sex = value;
        }
    }

    public override string ToString()
    {
        return "申请人姓名:" + name + ", 申请人等级:" + level.ToString() + ", 职业:" + job.ToString() + ", 性别:" + sex.ToString();
    }

}
