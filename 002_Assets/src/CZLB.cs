/*
 * Unity component that holds panel labels, sprites and objects; on Start it moves three labels to
 * fixed horizontal positions, and LingQing plays a sound and then sends BTMsg through
 * Global.mInterClient.IconTalk with the "jfdh" key.
 */
using UnityEngine;

public class CZLB : MonoBehaviour {
	
	public UILabel TopTip;
	public UILabel LeiJi;
	public UILabel CenterTip;
	public UILabel Needed1;
	public UILabel BottomTip1;
	public UILabel BottomTip2;
	
	public GameObject TopItemAndButton;
	public Transform TopItem;
	public Transform CenterItem;
	public Transform RingItem;
	
	public GameObject LQButton;
	public UISprite LQButtonBG;
	public GameObject YLQ;
	public string BTMsg = "";


	void Start(){

		// Only x is replaced; y and z are read back from each label's current local position.
		LeiJi.transform.localPosition = new Vector3(-80f, LeiJi.transform.localPosition.y, LeiJi.transform.localPosition.z);
		Needed1.transform.localPosition = new Vector3(-218f, Needed1.transform.localPosition.y, Needed1.transform.localPosition.z);
		BottomTip2.transform.localPosition = new Vector3(-140f, BottomTip2.transform.localPosition.y, BottomTip2.transform.localPosition.z);

	}
	
	void LingQing()
	{
		PlaySound();
		// The message sent is whatever BTMsg holds at call time.
		Global.mInterClient.IconTalk("jfdh","",BTMsg);
	}
	
	void PlaySound()
	{		
		Global.OpenCloseSound();
	}
}
