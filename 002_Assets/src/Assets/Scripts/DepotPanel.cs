/*
 * Slides its object 600 units right in local space over 0.3 seconds when it starts, and points the
 * upgrade, close and arrange buttons' messages at Target.
 */
using UnityEngine;

public class DepotPanel : MonoBehaviour
{
	
	public GameObject Target;
	
	public UIButtonMessage UpLvButton;
	public UIButtonMessage CloseButton;
	public UIButtonMessage ArrangeButton;
	public GameObject ItemPanel;
	public GameObject ItemBgPanel;
	public GameObject DepotBg;
	public GameObject ShowPanel;
	
	private Transform myTransform;
	
	// Use this for initialization
	void Start ()
	{
		myTransform = transform;
		iTween.MoveTo(gameObject,iTween.Hash("position",new Vector3(myTransform.localPosition.x + 600,myTransform.localPosition.y,0),"time",0.3,"easeType",iTween.EaseType.linear,"isLocal",true));
		
		// Target must already be assigned when Start runs, since each button copies the reference
		// only once here.
		UpLvButton.target = Target;
		CloseButton.target = Target;
		ArrangeButton.target = Target;
		
	}
}
