/*
 * Shared frame behind regular panels. Callers first fill the outer frame's centre and size and the
 * inner frame's top-left corner and size; ShowBG then places both frames and sizes their sliced
 * sprites through localScale instead of width and height. SetInnerBG and ChangeInnerBG only store
 * a value or sprite name, so the offset takes effect on the next ShowBG. HideBG only deactivates
 * the two frames and leaves all stored sizes for the next panel.
 */
using UnityEngine;

/// <summary>
/// 常规面板共用的底框：打开面板前由 UIMsgReceive 设好外框(中心、宽高)和内框(左上角、宽高)再 ShowBG，
/// 面板挂在它下面；PanelOut 时 HideBG。尺寸用 localScale 表示(NGUI 切片精灵)
/// </summary>
public class BGController : MonoBehaviour
{
	public float center_x;
	public float center_y;
	public float width;
	public float height;
	public float innerToTop;        //外框顶到内框顶(标题栏高)
	public float innerBGLeftX;
	public float innerBGTopY;
	public float innerBGWidth;
	public float innerBGHeight;

	public GameObject OutterBG;     //外框，子物体里有关闭按钮 10-Close
	public UISprite OutterSprite;
	public GameObject InnerBG;      //内框
	public UISprite InnerSprite;    //内框底图
	public UISprite InnerFill;      //内框里换过的底图(ChangeInnerBG)
	public GameObject Huawen;       //内框四角花纹

	/// <summary>
	/// Space kept free above the inner fill. It stays in effect across ShowBG calls until
	/// SetInnerBG changes it; 0 makes the fill cover the whole inner frame.
	/// </summary>
	private float mInnerFillTop;

	/// <summary>
	/// onlyOutter: 面板自带内框，只显示外框；innerFill: 内框用 ChangeInnerBG 换的底图；noHuawen: 不要花纹
	/// </summary>
	public void ShowBG(bool onlyOutter, bool innerFill, bool noHuawen)
	{
		OutterBG.SetActive(true);
		OutterBG.transform.localPosition = new Vector3(center_x, center_y, OutterBG.transform.localPosition.z);
		OutterSprite.transform.localScale = new Vector3(width, height, 1);

		// With onlyOutter the method returns here, so the inner fill, its offset and the corner
		// patterns keep whatever state they last had.
		InnerBG.SetActive(!onlyOutter);
		if (onlyOutter)
		{
			return;
		}
		InnerBG.transform.localPosition = new Vector3(innerBGLeftX, innerBGTopY, InnerBG.transform.localPosition.z);
		InnerSprite.transform.localScale = new Vector3(innerBGWidth, innerBGHeight, 1);
		InnerFill.gameObject.SetActive(innerFill);
		// Moves the fill down by mInnerFillTop and cuts its height by the same amount. For
		// example, an inner height of 400 with a top of 40 gives a fill 360 high that starts 40
		// below its parent's origin.
		InnerFill.transform.localPosition = new Vector3(0, -mInnerFillTop, InnerFill.transform.localPosition.z);
		InnerFill.transform.localScale = new Vector3(innerBGWidth, innerBGHeight - mInnerFillTop, 1);
		Huawen.SetActive(!noHuawen);
	}

	public void HideBG()
	{
		OutterBG.SetActive(false);
		InnerBG.SetActive(false);
	}

	/// <summary>
	/// 内框底图从内框顶往下让出 top(放页签)
	/// </summary>
	public void SetInnerBG(float top)
	{
		mInnerFillTop = top;
	}

	public void ChangeInnerBG(string spriteName)
	{
		InnerFill.spriteName = spriteName;
	}

	public void ChangeOutterBG(string spriteName)
	{
		OutterSprite.spriteName = spriteName;
	}
}
