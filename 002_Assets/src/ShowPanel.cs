/*
 * A small item panel that only records clicks in two public flags for the panel that opened it;
 * nothing in this class clears them.
 */
using UnityEngine;

/// <summary>
/// 物品说明小面板(GameController/Prefab/Chat/mPanel): 点中面板本身不关闭, 点关闭按钮关闭, 由打开它的界面销毁
/// </summary>
public class ShowPanel : MonoBehaviour
{
    public UISprite bgSprite;
    public UILabel label;
    public UITexture texture;
    public bool isClickPanel = false;   //本次点击落在面板上
    public bool isClosePanel = false;   //点了关闭按钮

    private Transform TopAnchor;

    /// <summary>
    /// 父界面在Y方向移动后, 让面板顶端仍贴着屏幕上沿
    /// </summary>
    public void Init(float parentY)
    {
        // TopAnchor is looked up by name once and then cached; if no such object exists, the panel
        // is not moved.
        if (TopAnchor == null)
        {
            GameObject top = GameObject.Find("TopAnchor");
            if (top == null)
            {
                return;
            }
            TopAnchor = top.transform;
        }
        // E.g. TopAnchor y 320, background y 0 and parentY 50 give 270, which the parent's offset
        // brings back to 320.
        transform.localPosition = new Vector3(transform.localPosition.x, TopAnchor.localPosition.y - bgSprite.transform.localPosition.y - parentY, transform.localPosition.z);
    }

    void OnClick()
    {
        isClickPanel = true;
    }

    void ClosePanel()
    {
        Global.OpenCloseSound();
        isClosePanel = true;
    }
}
