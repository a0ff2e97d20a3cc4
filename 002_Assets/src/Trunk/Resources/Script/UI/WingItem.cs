/*
 * Button item that spins a loading indicator until its texture is set. On the click or press edge
 * chosen by trigger, it calls functionName on target and passes Msg when Msg is not null.
 */
using UnityEngine;

public class WingItem : MonoBehaviour
{
    public GameObject target;
    public string functionName;
    public string Msg;
	public Trigger trigger;
	public UITexture ItemTexture;
	public UILabel  ItemLabel;
	public string ItemLabelName;
	public int ItemTypeID;
	public string ItemIconID;
	public GameObject Loading;
	private float LoadingTime;

	public enum Trigger
	{
		OnClick,
		OnPressUp,
		OnPressDown,
	}

	void Update( )
	{
		if( Loading != null )
		{
			// Loading appears only after 0.04 s without a texture and is hidden again once a
			// texture is set.
			if( ItemTexture.mainTexture == null )
			{
				LoadingTime += Time.deltaTime;
				if( LoadingTime >= 0.04f )
				{
					if( Loading.activeSelf == false )
						Loading.SetActive( true );
					LoadingTime = 0;
					Loading.transform.Rotate( new Vector3( 0f, 0f, 25f ) );
				}
			}
			else if( Loading.activeSelf )
				Loading.SetActive( false );
		}
	}

	void OnClick ()
	{
		if (trigger == Trigger.OnClick)
		{
			SendMsg();
		}
	}

	void OnPress (bool isDown)
	{
		// Both the press and the release arrive here, and only the edge that matches trigger sends
		// the message.
		if (isDown)
		{
			if (trigger == Trigger.OnPressDown)
				SendMsg ();
		}
		else if (trigger == Trigger.OnPressUp)
		{
			SendMsg ();
		}
	}

	void SendMsg ()
	{
        if (Msg != null)
        {
            target.SendMessage(functionName, Msg);
        }
        else
        {
            target.SendMessage(functionName);
        }
	}
}
