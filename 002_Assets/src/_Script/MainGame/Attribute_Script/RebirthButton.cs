/*
 * On click, calls the method named by Trigger on Target with ButtonID.
 */
using UnityEngine;

public class RebirthButton : MonoBehaviour
{
    public GameObject Target;
    public int ButtonID;

    public string Trigger;

	void Start ()
    {
	}
	
	void Update ()
    {
	}

    void OnClick()
    {
        Target.SendMessage(Trigger, ButtonID);
    }
}
