using UnityEngine;
using GarteRel;

/// <summary>
/// 技能激活提示: 显示激活的技能名和图标, 几秒后自动关闭
/// </summary>
public class ActivateTips : MonoBehaviour
{
    public UILabel Label_Name;
    public UITexture SkillIcon;
    public Shader Item_Shader;
    private string mIconUrl = string.Empty;

    /// <summary>
    /// param: 激活的技能ID (int)
    /// </summary>
    public void GetSkillActive(object param)
    {
        int skillID = (int)param;
        if (SkillParam.SkillName.ContainsKey(skillID.ToString()))
        {
            Label_Name.text = SkillParam.SkillName[skillID.ToString()];
        }
        else
        {
            Label_Name.text = string.Empty;
        }
        mIconUrl = "data/s/skill" + skillID + ".jpg";
        LoadIcon();
        // Cancel the pending close first, so a new activation restarts the five-second timer
        // instead of closing early.
        CancelInvoke("Close");
        Invoke("Close", 5f);
    }

    public void Update_SkillIcon(string url)
    {
        // Only reload when the finished download is this tip's current icon. Other downloads are
        // ignored.
        if (url == mIconUrl)
        {
            LoadIcon();
        }
    }

    void LoadIcon()
    {
        IconLoader.Load(SkillIcon, mIconUrl, UIMsgType.ACTIVATESKILL, Item_Shader);
    }

    void Close()
    {
        CloseActivate(true);
    }

    public void CloseActivate(bool gc_clean = true)
    {
        Msgparam msg = new Msgparam();
        msg.param = gc_clean;
        msg.msgType = UIMsgType.CLOSEACTIVATETIPS;
        Global.mUIReceive.SendMessage("uiToui", msg);
    }
}
