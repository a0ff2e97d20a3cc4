/*
 * Sizes a tooltip background from its line count and keeps the tooltip panel on screen.
 * ScaleHander sets the background's localScale, which serves as its size in pixels, and Init reads
 * that size, so Init must run after ScaleHander.
 */
using UnityEngine;

/// <summary>
/// 说明面板的背景框: 按文字行数伸缩背景, 显示物品图标, 并让说明面板不出屏幕
/// </summary>
public class ExplanationBG : MonoBehaviour
{
    public UISprite BGSprite;           //背景
    public UISprite RDSprite;           //右下角
    public UIPanel MaskPanel;           //文字裁剪
    public UITexture ItemIcon;
    public string IconUrl = string.Empty;
    public int mTypeID = 0;
    public int width = 400;
    public int height = 500;            //可用的最大高度
    public Transform DownAnchor;
    public Transform RightAnchor;
    public GameObject DatePanel;        //说明面板
    public GameObject Panel;            //说明面板所在的界面
    public GameObject mPanelObj;
    public GameObject littlePanel;
    private const int LINE_HEIGHT = 26; //与文字的 localScale 一致
    private const int ICON_HEIGHT = 130;
    private const int MARGIN = 40;

    /// <summary>
    /// 说明面板摆好后, 超出屏幕下沿或右沿时移回来
    /// </summary>
    public void Init()
    {
        Vector3 pos = DatePanel.transform.localPosition;
        // Bottom edge in the anchors' space: e.g. panel y -100, parent y 0 and height 500 give
        // -600; with DownAnchor at -400 the panel moves up 200, to y 100.
        float bottom = pos.y + Panel.transform.localPosition.y - BGSprite.transform.localScale.y;
        if (bottom < DownAnchor.localPosition.y)
        {
            pos.y += DownAnchor.localPosition.y - bottom;
        }
        float right = pos.x + Panel.transform.localPosition.x + BGSprite.transform.localScale.x;
        if (right > RightAnchor.localPosition.x)
        {
            pos.x -= right - RightAnchor.localPosition.x;
        }
        DatePanel.transform.localPosition = pos;
    }

    /// <summary>
    /// 按行数设背景大小(不超过 height), 有图标时显示图标
    /// </summary>
    public void ScaleHander(int linCon, Texture2D icon)
    {
        // Ten lines give 10*26+130+40 = 430; fourteen lines give 534, which is cut to height 500.
        int h = linCon * LINE_HEIGHT + ICON_HEIGHT + MARGIN;
        if (h > height)
        {
            h = height;
        }
        BGSprite.transform.localScale = new Vector3(width, h, 1);
        // Puts the corner sprite width to the right of and h below the background's origin.
        RDSprite.transform.localPosition = new Vector3(BGSprite.transform.localPosition.x + width, BGSprite.transform.localPosition.y - h, RDSprite.transform.localPosition.z);
        // A null icon leaves ItemIcon as it was.
        if (icon != null)
        {
            ItemIcon.mainTexture = icon;
            ItemIcon.gameObject.SetActive(true);
        }
    }
}
