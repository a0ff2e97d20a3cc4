/*
 * Holds the widgets of one team row and forwards clicks on the row to the object given to init.
 */
using UnityEngine;
using InterMsg;
using GarteRel;

public class teamData : MonoBehaviour {
	public UISprite ICON;
	public UILabel NAME;
	public UILabel LEVEL;
	public UILabel STATE;
	public UILabel JOB;
	public UILabel SEX;
	public GameObject VIP;
	private GameObject mtarget;
	private float xPos;
	private float yPos;
	void Update()
	{
		// Any UIPanel found on the row is removed on each frame.
		if(GetComponent<UIPanel>())
		{
			Destroy( GetComponent<UIPanel>());
		}
	}
	void OnClick ()
	{
		//获得点击坐标
		Vector3 mouse = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		xPos = mouse.x;
		yPos = mouse.y;
		// Sends the row's name and status text plus the click's world position to Pitch_On; init
		// must have been called first.
		Getnameandpos mGetnameandpos = new Getnameandpos();
		mGetnameandpos.name=NAME.text;
		mGetnameandpos.xpos=xPos;
		mGetnameandpos.ypos=yPos;
		mGetnameandpos.state=STATE.text;
		mtarget.SendMessage ("Pitch_On", mGetnameandpos);
	}
	public void init(GameObject target){
		mtarget=target;
	}

} 
