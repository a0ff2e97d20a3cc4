/*
 * Builds a rectangular frame once at start: it scales the background to width by height and places
 * four edge strips and four corner pieces around the background's local position, which is used as
 * the top-left corner, with y decreasing downward.
 */
using UnityEngine;

public class PieceBG : MonoBehaviour
{
	public int width;

	public int height;

	public UISprite BgSprite;

	public UISprite LSprite;

	public UISprite LDSprite;

	public UISprite LTSprite;

	public UISprite RSprite;

	public UISprite RDSprite;

	public UISprite RTSprite;

	public UISprite TSprite;

	public UISprite DSprite;

	private void Start()
	{
		Transform transform = BgSprite.transform;
		BgSprite.transform.localScale = new Vector3((float)width, (float)height, 1f);
		// Integer division: a height of 101 gives 50, so the side strips sit at y minus 50.
		LSprite.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - (float)(height / 2), 0f);
		// Each side strip spans height minus 50 with thickness 50, so a height of 200 gives a
		// strip scaled to 150 by 50.
		LSprite.transform.localScale = new Vector3((float)height - 50f, 50f, 1f);
		LDSprite.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - (float)height, 0f);
		LTSprite.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0f);
		RSprite.transform.localScale = new Vector3((float)height - 50f, 50f, 1f);
		RSprite.transform.localPosition = new Vector3(transform.localPosition.x + (float)width, transform.localPosition.y - (float)(height / 2), 1f);
		RDSprite.transform.localPosition = new Vector3(transform.localPosition.x + (float)width, transform.localPosition.y - (float)height, 0f);
		RTSprite.transform.localPosition = new Vector3(transform.localPosition.x + (float)width, transform.localPosition.y, 0f);
		// width / 2 also truncates, so a width of 101 centres the top and bottom strips at x plus
		// 50.
		TSprite.transform.localPosition = new Vector3(transform.localPosition.x + (float)(width / 2), transform.localPosition.y, 0f);
		// The top and bottom strips span width minus 50 with thickness 50.
		TSprite.transform.localScale = new Vector3((float)width - 50f, 50f, 0f);
		DSprite.transform.localPosition = new Vector3(transform.localPosition.x + (float)(width / 2), transform.localPosition.y - (float)height, 0f);
		DSprite.transform.localScale = new Vector3((float)width - 50f, 50f, 0f);
	}
}
