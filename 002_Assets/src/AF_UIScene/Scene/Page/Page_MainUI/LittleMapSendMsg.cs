using UnityEngine;

/// <summary>
/// Attach this script and you'll be able to specify a function that will be called on the specified object when OnPress event gets sent by NGUI.
/// </summary>

[AddComponentMenu("Game/UI/Button Send MessageUnit")]
public class LittleMapSendMsg : MonoBehaviour
{
	public enum Trigger
	{
		OnPressUp,
        OnPressDown,
	}

    public GameObject target;
    public string functionName;
    public Trigger trigger;


    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            if (trigger == Trigger.OnPressDown)
            {
                target.SendMessage(functionName);
            }
        }
        else
        {
            if (trigger == Trigger.OnPressUp)
            {
                target.SendMessage(functionName);
            }
        }
    }

}
