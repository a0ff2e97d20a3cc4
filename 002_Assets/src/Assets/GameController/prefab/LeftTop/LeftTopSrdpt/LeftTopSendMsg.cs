/*
 * Forwards a click or press on this object to Target by SendMessage, calling FunctionName with
 * this object's name, the object itself, or SendNumber as sendMode chooses. The trigger field
 * picks which one event is forwarded; the others return at once.
 */
using UnityEngine;

public class LeftTopSendMsg : MonoBehaviour {
	public GameObject Target;
	public SendMode sendMode;
	public float SendNumber;
	public Trigger trigger;
	
	public string FunctionName = string.Empty;

	void Start () {
	
	}

	void Update () {
	
	}

	void OnClick()
	{
		if(trigger != Trigger.OnClick)
			return;
		if(sendMode == SendMode.Name)
			Target.SendMessage(FunctionName,gameObject.name);
		else if(sendMode == SendMode.gameObject)
			Target.SendMessage(FunctionName,gameObject);
		else if(sendMode == SendMode.Number)
			Target.SendMessage(FunctionName,SendNumber);
	}
	
	void OnPress(bool isDown)
	{
		// A press is forwarded only on the matching edge: OnPressUp on release (isDown false),
		// OnPressDown on press (isDown true).
		if(trigger != Trigger.OnPressUp && trigger != Trigger.OnPressDown)
			return;
		if(trigger == Trigger.OnPressUp && isDown == false)
		{
			if(sendMode == SendMode.Name)
				Target.SendMessage(FunctionName,gameObject.name);
			else if(sendMode == SendMode.gameObject)
				Target.SendMessage(FunctionName,gameObject);
			else if(sendMode == SendMode.Number)
				Target.SendMessage(FunctionName,SendNumber);
		}
		else  if(trigger == Trigger.OnPressDown && isDown == true)
		{
			if(sendMode == SendMode.Name)
				Target.SendMessage(FunctionName,gameObject.name);
			else if(sendMode == SendMode.gameObject)
				Target.SendMessage(FunctionName,gameObject);
			else if(sendMode == SendMode.Number)
				Target.SendMessage(FunctionName,SendNumber);
		}
	}

	public enum SendMode
	{
		/// <summary>
		/// Number is 0, so it is the default sendMode for a new component.
		/// </summary>
		Number = 0,
		Name,
		gameObject,	
	}

	public enum Trigger
	{
		OnClick,
		OnPressUp,
		OnPressDown,
	}
}
