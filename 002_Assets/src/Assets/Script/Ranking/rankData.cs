/*
 * A ranking row: on click it converts the mouse position to world coordinates and sends label2's
 * text with that x and y to the GameObject set by init, as a RankingName_Click message.
 */
using UnityEngine;

public class rankData : MonoBehaviour 
{
	public UILabel label1;
	public UILabel label2;
	public UILabel label3;
	public UILabel label4;
	
	public UISprite Num;
	public UISprite Tip;
	public UISprite BG1;
	public UISprite BG2;
	
	public GameObject FartherItem;
	
	private GameObject mtarget;
	private GameObject TargetItemBG;
	
	private float xPos,yPos;
	
	void Update()
	{
		if(this.gameObject.GetComponent<UIPanel>() != null)
		{
			Destroy(this.gameObject.GetComponent<UIPanel>());
		}
	}
	void OnClick()
	{
		Vector3 tp = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		xPos = tp.x;
		yPos = tp.y;
		Getnameandpos rankanddata = new Getnameandpos();
		rankanddata.name = label2.text;
		rankanddata.xpos = xPos;
		rankanddata.ypos = yPos;
		// init must have run first; otherwise mtarget is null and this throws.
		mtarget.SendMessage("RankingName_Click",rankanddata);
	}
	
	public void init(GameObject target)
	{
		mtarget = target;
	}
	
	public void setTargetBG(GameObject targetbg)
	{
		TargetItemBG = targetbg;
	}
}
