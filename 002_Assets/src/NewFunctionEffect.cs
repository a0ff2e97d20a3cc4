/*
 * Drives a new-function announcement panel. Update fades MyPanel in or out according to PanelStat
 * and slowly spins Effect_one. InitIcon starts an endless up-and-down bob of a supplied icon, and
 * InitIconName chooses sprites and layout for a named function. PanelStat is public and read every
 * frame, so setting it to In or Out from elsewhere starts a fade, and each fade settles in Wait
 * once alpha reaches its limit.
 */
using UnityEngine;

public class NewFunctionEffect : MonoBehaviour
{
    public enum MyEnum
    {
        In,
        Wait,
        Out,
    }
    /// <summary>
    /// Defaults to In, the first enum member, so the panel begins fading in on its first frame
    /// unless it is set otherwise.
    /// </summary>
    public MyEnum PanelStat;
    public UIPanel MyPanel;

    public GameObject Effect_one;
    public UISprite Effect_Name;
    public UISprite Effect_Icon;
    public UISprite Effect_IconName;
    public UISprite Effect_IconBG;
    public UISprite Effect_Tip;
    public UISprite Effect_Tip1;
    GameObject Icon;

    float ChangeEffect_time = 0f;
    float Effect_time = 0f;

    public AudioClip NewFunctionAudio;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        switch (PanelStat)
        {
            case MyEnum.In:
                // The timer resets to zero on each step, so alpha changes by at most 0.02 per
                // frame; at 60 fps that is one step per frame, about 50 frames (roughly 0.83 s)
                // from 0 to 1.
                Effect_time += Time.deltaTime;
                if (Effect_time > 0.01f)
                {
                    Effect_time = 0f;
                    MyPanel.alpha += 0.02f;
                    if (MyPanel.alpha >= 1f)
                    {
                        PanelStat = MyEnum.Wait;
                    }
                }
                break;
            case MyEnum.Out:
                Effect_time += Time.deltaTime;
                if (Effect_time > 0.01f)
                {
                    Effect_time = 0f;
                    MyPanel.alpha -= 0.02f;
                    if (MyPanel.alpha <= 0f)
                    {
                        PanelStat = MyEnum.Wait;
                    }
                }
                break;
            default:
                break;
        }
        // This runs independently of the fade, so Effect_one keeps turning one degree around z at
        // most every 0.1 s, even in Wait.
        ChangeEffect_time += Time.deltaTime;
        if (ChangeEffect_time > 0.1f)
        {
            ChangeEffect_time = 0f;
            Effect_one.transform.eulerAngles += new Vector3(0f, 0f, 1f);
        }
    }

    public void InitIcon(GameObject obj)
    {
        Icon = obj;
        IconHander();
    }

    void IconHander()
    {
        if (Icon == null)
        {
            return;
        }
        // Alternates the target: an icon below y -4 heads to 5 and any other heads to -5, so
        // starting at 0 it goes to -5, then 5, then -5 again.
        int num = Icon.transform.localPosition.y < -4f ? 5: -5;
        // oncomplete calls IconHander again by name on this object, chaining 0.7 s linear local
        // moves at x 0, z -10 until Icon becomes null.
        iTween.MoveTo(Icon, iTween.Hash("position", new Vector3(0, num, -10), "islocal", true, "time", .7f, "EaseType", iTween.EaseType.linear, "oncomplete", "IconHander", "oncompleteTarget", this.gameObject));
    }
    public void InitIconName(string Icon)
    {
        // Restores the default tip layout before the switch because the VIP case moves, rescales
        // and hides these sprites; an unmatched name keeps this layout but leaves the previous
        // call's sprite names.
        Effect_Tip.transform.localPosition = new Vector3(-182.15f, -205.3f, -3f);
        Effect_Tip1.transform.localPosition = new Vector3(262f, -205.3f, -3f);
        Effect_Name.transform.localPosition = new Vector3(-166.6f, -205.3f, -3f);
        Effect_IconName.gameObject.SetActive(true);
        Effect_Name.gameObject.SetActive(true);
        Effect_Tip1.gameObject.SetActive(true);
        Effect_Tip.spriteName = "xingongneng";
        Effect_Tip.transform.localScale = new Vector3(511f, 56f, 1f);
        switch (Icon)
        {
            case "炼器系统":
                Effect_Name.spriteName = "lianxi";
                Effect_Icon.spriteName = "FaBaoIcon";
                Effect_IconName.spriteName = "lianxi_zi";
                break;
            case "技能系统":
                Effect_Name.spriteName = "jineng";
                Effect_Icon.spriteName = "Skill";
                Effect_IconName.spriteName = "jineng_zi";
                break;
            case "翅膀系统":
                Effect_Name.spriteName = "chibang";
                Effect_Icon.spriteName = "chibang";
                Effect_IconName.spriteName = "shebang_zi";
                break;
            case "装备强化":
                Effect_Name.spriteName = "qianghua";
                Effect_Icon.spriteName = "qianghua";
                Effect_IconName.spriteName = "qianghua_zi";
                break;
            case "元神系统":
                Effect_Name.spriteName = "yuanshen";
                Effect_Icon.spriteName = "yuanshen";
                Effect_IconName.spriteName = "yuanshen_zi";
                break;
            case "勋章系统":
                Effect_Name.spriteName = "xunzhang";
                Effect_Icon.spriteName = "80012";
                // This entry has no name sprite, so it is hidden rather than assigned.
                Effect_IconName.gameObject.SetActive(false);
                break;
            case "坐骑系统":
                Effect_Name.spriteName = "Mount";
                Effect_Icon.spriteName = "Mount";
                Effect_IconName.spriteName = "Mount_zi";
                break;
            case "VIP":
                // VIP uses a wider tip centred at x 16 and leaves only the icon and tip visible.
                Effect_Tip.spriteName = "vip";
                Effect_Tip.transform.localPosition = new Vector3(16f, -205.3f, -3f);
                Effect_Tip.transform.localScale = new Vector3(879f, 58f, 1f);
                Effect_Icon.gameObject.transform.localScale = new Vector3(104f, 42f, 1f);
                Effect_Icon.spriteName = "VIP_b";
                Effect_Tip1.gameObject.SetActive(false);
                Effect_Name.gameObject.SetActive(false);
                Effect_IconBG.gameObject.SetActive(false);
                Effect_IconName.gameObject.SetActive(false);
                break;
        }
    }
}
