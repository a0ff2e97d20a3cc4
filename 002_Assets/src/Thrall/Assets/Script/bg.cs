/*
 * Lays out a nine-piece window frame of NGUI sprites around a background rectangle of width by
 * height, sizing each piece through its transform scale. Start runs this layout only when isLarge
 * is set. Init first assigns a pivot to each piece and then runs a similar layout with one axis of
 * each edge fixed at 5. Corners sit at the rectangle's corners, and edges stretch between them,
 * overlapping the corners at both ends. Close and title are optional and placed only when
 * assigned.
 */
using System;
using UnityEngine;
using GarteRel;
using Object = UnityEngine.Object;
using String = System.String;
using Single = System.Single;

public class bg : MonoBehaviour
{
	public float width;
	public float height;
	public UISprite bgSprite;
	public UISprite BSprite;
	public UISprite LBSprite;
	public UISprite LSprite;
	public UISprite LTSprite;
	public UISprite RBSprite;
	public UISprite RSprite;
	public UISprite RTSprite;
	public UISprite TSprite;
	public UISprite title;
	public UISprite Close;
	public bool isLarge = true;
	// Use this for initialization
	void Start ()
	{
		if (isLarge)
		{
			bgSprite.transform.localScale = new Vector3(width,height,1);
			bgSprite.transform.localPosition = Vector3.zero;
			LTSprite.transform.localPosition = Vector3.zero;
			// The left edge starts 10 units above the bottom of the top-left corner, so the two
			// overlap.
			LSprite.transform.localPosition = new Vector3(0, -(LTSprite.transform.localScale.y-10), 0);
			// Edge length is the gap between the corners plus 10 at each end. For example, with
			// height 300 and corner heights of 40 and 40: 300-40-40+20 = 240.
			LSprite.transform.localScale = new Vector3(LSprite.transform.localScale.x, bgSprite.transform.localScale.y - LTSprite.transform.localScale.y - LBSprite.transform.localScale.y + 20);
			LBSprite.transform.localPosition = new Vector3(0, -bgSprite.transform.localScale.y,1);
			BSprite.transform.localPosition = new Vector3(LBSprite.transform.localScale.x-10, -bgSprite.transform.localScale.y,0);
			BSprite.transform.localScale = new Vector3(bgSprite.transform.localScale.x - LBSprite.transform.localScale.x - RBSprite.transform.localScale.x+20, BSprite.transform.localScale.y,1);
			RBSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x, -bgSprite.transform.localScale.y,0);
			RSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x, -bgSprite.transform.localScale.y+RBSprite.transform.localScale.y-10,0);
			RSprite.transform.localScale = new Vector3(RSprite.transform.localScale.x,LSprite.transform.localScale.y,LSprite.transform.localScale.z);
			RTSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x,0,0);
			// The top edge is anchored 15 units inside the top-right corner. Its length adds 30,
			// so it reaches 15 units into each top corner.
			TSprite.transform.localPosition = new Vector3(RTSprite.transform.localPosition.x-RTSprite.transform.localScale.x+15,0,0);
			TSprite.transform.localScale = new Vector3(bgSprite.transform.localScale.x-RTSprite.transform.localScale.x-LTSprite.transform.localScale.x+30,TSprite.transform.localScale.y,1);
			if (Close != null)
			{
				// The close button sits 4 units in from the right edge and 6 units down from the
				// top.
				Close.transform.localPosition = new Vector3(bgSprite.transform.localScale.x-4,-6,0);
			}
			if (title != null)
			{
				title.transform.localPosition = new Vector3(bgSprite.transform.localScale.x/2,-10,0);
			}
			// Runs after the frame is placed, because the frame positions above read the full
			// height. The background is then shortened by 10 and moved down 10. With a top-left
			// pivot, its top starts below the top edge and its bottom stays at -height.
			bgSprite.transform.localScale = new Vector3(bgSprite.transform.localScale.x, bgSprite.transform.localScale.y - 10, 1);
			bgSprite.transform.localPosition = new Vector3(0, -10, 0);
		}
	}

    public void Init()
    {
        // Pivots are set before any positions, because each position below places the point that
        // its pivot names.
        bgSprite.pivot = UIWidget.Pivot.TopLeft;
        BSprite.pivot = UIWidget.Pivot.BottomLeft;
        LBSprite.pivot = UIWidget.Pivot.BottomLeft;
        LSprite.pivot = UIWidget.Pivot.TopRight;
        LTSprite.pivot = UIWidget.Pivot.TopLeft;
        RBSprite.pivot = UIWidget.Pivot.BottomRight;
        RSprite.pivot = UIWidget.Pivot.BottomLeft;
        RTSprite.pivot = UIWidget.Pivot.TopRight;
        TSprite.pivot = UIWidget.Pivot.TopRight;

		bgSprite.transform.localScale = new Vector3(width,height,1);
		bgSprite.transform.localPosition = Vector3.zero;
		LTSprite.transform.localPosition = Vector3.zero;
		LSprite.transform.localPosition = new Vector3(0, -(LTSprite.transform.localScale.y-10), 0);
		// Unlike Start, the computed length goes in the x component, and y is fixed at 5.
		LSprite.transform.localScale = new Vector3(bgSprite.transform.localScale.y - LTSprite.transform.localScale.y - LBSprite.transform.localScale.y + 20, 5,1);
		LBSprite.transform.localPosition = new Vector3(0, -bgSprite.transform.localScale.y,1);
		BSprite.transform.localPosition = new Vector3(LBSprite.transform.localScale.x-10, -bgSprite.transform.localScale.y,0);
		BSprite.transform.localScale = new Vector3(bgSprite.transform.localScale.x - LBSprite.transform.localScale.x - RBSprite.transform.localScale.x+20, 5,1);
		RBSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x, -bgSprite.transform.localScale.y,0);
		RSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x, -bgSprite.transform.localScale.y+RBSprite.transform.localScale.y-10,0);
        // The right edge copies the left edge's whole scale, so both sides get the same length and
        // thickness.
        RSprite.transform.localScale = LSprite.transform.localScale;
		RTSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x,0,0);
		TSprite.transform.localPosition = new Vector3(RTSprite.transform.localPosition.x-RTSprite.transform.localScale.x+15,0,0);
		TSprite.transform.localScale = new Vector3(bgSprite.transform.localScale.x-RTSprite.transform.localScale.x-LTSprite.transform.localScale.x+30,5,1);
    }
	// Update is called once per frame
	void Update ()
	{
	}
}
