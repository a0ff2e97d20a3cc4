/*
 * Turns an item button into a click target or a draggable item. Each press and click is routed to
 * the Equip target when isEquip is set, otherwise to the Transaction target. Update times a held
 * press, and after 0.4 s without drag movement it lifts the button, reparents it to the target,
 * stops the panel scrolling and hands the press to DragTarget. Release returns the button to
 * ItemPanel. If the Velvovan_iSDiy flag was false at release, the drop is reported.
 */
using UnityEngine;
 

//========================
//动态信息的数据类
//========================
public class TargetData
{
	public InterMsg.InterItem it=null;
	// 物品绑定状态
	public bool Binding     = false;
}
public class EquipButton : MonoBehaviour {
	public bool isEquip = true;
	public bool isSend = true;
	public Transaction TransactionTarget;
	public Equip Target;
	public string ClickMessage;
	public string DargMessage = string.Empty;
	public int buttonNum;
	public int ItemPos;
	private Vector3 buttonPos;
	/// <summary>
	/// Set by the first press-down, cleared on release or once the long-press promotion runs; gates
	/// the timer in Update.
	/// </summary>
	private bool isClick = false;
	public bool isDrag = false;
	public UIDragObject DragTarget;
	public UIDragPanelContents _UIDragPanelContents;
	private float _time = 0;
	private Transform MyTransform;
	private RotaryButton rotary;
	private bool isEnter = false;
	private bool isDrags = false;
	public GameObject ItemPanel;
	private bool TouchDown = false;
	public bool TransactionClick = false;
	private float EquipType = 1;
	
	void Start()
	{
		MyTransform = this.gameObject.transform;
	}
	void Update()
	{
		if(!TransactionClick)
		{
			if(isDrag)
			{
				if(isClick)
				{
					_time += Time.deltaTime;
					if(_time>0.4f)
					{
						if(!isDrags)
						{
							// Lifting z to -250 brings the held item in front of the other slots.
							MyTransform.localPosition =  new Vector3(MyTransform.localPosition.x, MyTransform.localPosition.y, -250f);
							
							if(isEquip) MyTransform.parent = Target.transform;
							else MyTransform.parent = TransactionTarget.transform;
							
							// Toggling active state re-runs OnDisable/OnEnable so components pick
							// up the new parent.
							this.gameObject.SetActive(false);
							this.gameObject.SetActive(true);
							
							DragTarget.Velvovan_iSDiy = false;
							
							// Ends the scroll panel's press and disables it, so the panel stops
							// scrolling while the item is dragged.
							_UIDragPanelContents.OnPress(false);
							_UIDragPanelContents.enabled = false;
							
							DragTarget.OnPress(true);
							
							isClick = false;
						}
					}
				}
			}
		}
	}
	void OnClick()
	{
		if(isSend)
		{
			 if(isEquip) Target.SendMessage(ClickMessage, buttonNum);
			 else TransactionTarget.SendMessage(ClickMessage, buttonNum);
		}
		else
		{
			if(isEquip) Target.showPanel(this.gameObject);
			else TransactionTarget.showPanel(this.gameObject);
		}
	}
	void OnPress(bool isDown)
	{
		if(isDown)
		{
			// Repeated down events don't overwrite buttonPos, so the drag is measured from the
			// first press.
			if(!TouchDown)
			{
				isClick = true;
				buttonPos = MyTransform.localPosition;
			}
			TouchDown = true;
		}
		else if(!isDown)
		{
			// Only buttons with a nonempty DargMessage reset press state on release.
			if(DargMessage!= string.Empty)
			{
				TouchDown = false;
				_time = 0;
				isClick = false;
				isDrags = false;
				
				// Read before the flag is set back to true below.
				bool isR = DragTarget.Velvovan_iSDiy;
				if(isEquip) MyTransform.localPosition =  new Vector3(MyTransform.localPosition.x, MyTransform.localPosition.y, -4f);
				else MyTransform.localPosition =  new Vector3(MyTransform.localPosition.x, MyTransform.localPosition.y, -1f);
				DragTarget.OnPress(false);
				DragTarget.Velvovan_iSDiy = true;
				_UIDragPanelContents.enabled = true;
				MyTransform.parent = ItemPanel.transform;
				
				this.gameObject.SetActive(false);
				this.gameObject.SetActive(true);
				
				if (isR==false)
				{
					if(isEquip)
					{
						// Example: pressed at (10, 20) and released at (60, -5) gives move (50,
						// -25), so the array is {buttonNum, 50, -25, 1}.
						Vector3 move = base.transform.localPosition - buttonPos;
						float[] move_Float = new float[]{buttonNum, move.x, move.y, EquipType};
						Target.DragHandler(move_Float, isEnter, rotary);
					}
					else
					{
						Vector3 move = base.transform.localPosition;
						float[] move_Float = new float[]{buttonNum, move.x, move.y, EquipType};
						// The transaction side gets the absolute local position, ItemPos and the
						// button itself instead of a displacement.
						TransactionTarget.CheckPos(move.x, move.y, buttonNum, ItemPos, this.gameObject);
					}
				}
			}
		}
	}
	void OnDrag(Vector2 delta)
	{
		// Movement of 2 or more on either axis counts, so delta (1.5, 1.9) does not mark a drag.
		if(delta.x>=2 || delta.x<=-2 || delta.y>=2 || delta.y<=-2)
		{
			isDrags = true;
		}
	}
}
