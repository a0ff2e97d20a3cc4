/*
 * Relays a click, press or release to the method named functionName on target; the trigger setting
 * picks which event counts.
 */
using UnityEngine;

public class ButtonMsg : MonoBehaviour {

    public GameObject target;  //发送的目标
    public string functionName;
    public enum Trigger
    {
        OnClick = 0,
        OnPressUp = 1,
        OnPressDown = 2,
    }
    public Trigger trigger;
    public string Msg;

    private void OnClick()
    {
        if(trigger == Trigger.OnClick)
            SendMsg();
    }

    private void OnPress(bool isDown)
    {
        if (isDown)
        {
            if(trigger == Trigger.OnPressDown)
                SendMsg();
        }
        else
        {
            if(trigger == Trigger.OnPressUp)
                SendMsg();
        }
        
    }

    private void SendMsg()
    {
        // A set Msg goes as the only argument, so an empty string is still passed; null calls with
        // none.
        if (Msg != null)
            target.SendMessage(functionName, Msg);
        else
            target.SendMessage(functionName);
    }
}
