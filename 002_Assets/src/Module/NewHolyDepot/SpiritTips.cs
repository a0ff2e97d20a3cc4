/*
 * Runs a step-by-step pointer guide. On start it sends messages 4153 and 3 to the UI receiver, and
 * builds a background and a hidden effect whose button messages both report to this object. It
 * then fades in the labels and starts the Guide pointer bobbing. DesPanel removes the labels and
 * background and sends the pointer to the portrait button. Each pointer arrival calls
 * GuideMoveOver, which shows the effect at that spot. Guide_Click then advances mIndex: step 0
 * moves on to the spirit shortcut button, and step 1 closes the panel and sends message 3584.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpiritTips : MonoBehaviour {

	bool PlayLabel = false;
	float LabelTime = 2.5f;
	int LabelStatus = -1;
	public List<UILabel> LabelArr =  new List<UILabel>();
	public GameObject BgSprite;
	public GameObject LabelPanel;
	public GameObject Guide;
	public GameObject GuideEffect;
	int GuideEffectStatus = 0;
	float GuideEffectTime = 0;
	public UIPanel mUiPanel;
	public GameObject PortraitButton;
	public GameObject SpiritButton;
	/// <summary>
	/// Guide step counter. Guide_Click increments it on every call, so values of 2 or more only
	/// hide the effect.
	/// </summary>
	public int mIndex = 0;
	public UITexture Lingxing_0;
	public XmlDataParse _xmlDataParse;
	public Transform bgPanel;
	public Texture dsd;
	void Start() 
	{
		GarteRel.Msgparam mp = new GarteRel.Msgparam();
        mp.msgType = 4153;
        Global.mUIReceive.SendMessage("uiToui", mp);
		
        // The same Msgparam is reused; only msgType changes between the two sends.
        mp.msgType = 3;
        Global.mUIReceive.SendMessage("uiToui", mp);	
		
		GameObject mGame = GameObject.Find("Game");
		if(mGame != null)
		{
			_xmlDataParse = mGame.GetComponent<XmlDataParse>();
		}	
		
		GameObject bg = Resources.Load("Holy/BgSprite", typeof(GameObject)) as GameObject;
		if(bg != null)
		{
			BgSprite = (GameObject)Instantiate(bg);
			BgSprite.transform.parent = bgPanel;
			BgSprite.transform.localPosition = Vector3.zero;
			UISprite uibg = BgSprite.GetComponent<UISprite>();
			if(uibg != null)
			{
				uibg.MakePixelPerfect();
			}
			UIButtonMessage abc = BgSprite.GetComponent<UIButtonMessage>();
			if(abc != null)
			{
				// Pointing the button message at this object routes background clicks to this
				// component.
				abc.target = gameObject;
			}
		}
		
		GameObject temp = Resources.Load("Holy/Baozha", typeof(GameObject)) as GameObject;
		if(temp != null)
		{
			GuideEffect = (GameObject)Instantiate(temp);
			GuideEffect.transform.parent = transform;
			GuideEffect.transform.localPosition = Vector3.zero;
			GuideEffect.transform.localScale = Vector3.one;
			UIButtonMessage uibg = GuideEffect.GetComponent<UIButtonMessage>();
			if(uibg != null)
			{
				uibg.target = gameObject;
			}
			GuideEffect.SetActive(false);
		}
			
		LabelArr[0].text = DisplayMap.mTarget.mName;
		PlayLabel = true;
		// The pointer bobs in local space between (76,-53) and (126,-83), each leg taking 0.5 s.
		Guide.transform.localPosition = new Vector3(76, -53,Guide.transform.localPosition.z);
		iTween.MoveTo(Guide,iTween.Hash("position", new Vector3(126, -83,Guide.transform.localPosition.z),
				                                        "time", 0.5f, "EaseType", iTween.EaseType.linear,"LoopType", iTween.LoopType.pingPong,"islocal",true));
		PortraitButton = GameObject.Find("PortraitButton");
		SpiritButton = GameObject.Find("5.SpiritButton");
	}
	
	void Update() 
	{
		if(PlayLabel)
		{
			LabelTime+=Time.deltaTime;
			if(LabelTime>0.5f)
			{
				LabelStatus++;
				LabelTime = 0;
				if(LabelStatus<LabelArr.Count)
				{
					StartCoroutine(LabelAlpha(LabelArr[LabelStatus]));
				}
				else
				{
					PlayLabel = false;
				}
			}
		}
	}

	//文字渐显
	IEnumerator LabelAlpha(UILabel label)
	{
		bool UnOver = true;
		int _time = 0;
		while(UnOver)
		{
			_time++;
			if(_time>3)
			{
				_time = 0;
				// Alpha rises 0.12 every fourth frame, so from 0 a label reaches 1 after 9 steps,
				// about 36 frames. The texture tracks the label named 4_Label.
				label.alpha+=0.12f;
				if(label.name == "4_Label")
				{
					Lingxing_0.alpha = label.alpha;
				}
			}
			if(label.alpha>=1f)
			{
				label.alpha = 1f;
				UnOver = false;
				if(label.name == "4_Label")
				{
					Lingxing_0.alpha = 1f;
				}
			}
			yield return null;
		}
	}
	void MoveGuide()
	{
		// BgSprite is still reachable here right after DesPanel calls Destroy on it, because Unity
		// defers destruction until after the current update.
		BoxCollider Bc1 = BgSprite.gameObject.GetComponent<BoxCollider>();
		if(Bc1 != null)
		{
			Bc1.enabled = false;
		}
		Vector3 tempv3 = Vector3.zero;
		if(PortraitButton!=null)
		{
			foreach(Transform child in PortraitButton.transform)
			{
				if(child.name == "Background")
				{
					// The pointer tweens in world space to the Background child with z forced to
					// -1. That position is handed to GuideMoveOver when the tween ends.
					tempv3 = child.position;
					tempv3 = new Vector3(tempv3.x,tempv3.y,-1);
					iTween.Stop(Guide);
					iTween.MoveTo(Guide,iTween.Hash("position",tempv3,
							                        "time", 1.5f, "EaseType", iTween.EaseType.linear,"oncomplete", "GuideMoveOver", "oncompleteparams", tempv3, 
							                        "oncompletetarget", gameObject));	
				}
			}
		}
	}
	void GuideMoveOver(Vector3 v3)
	{
		// The effect goes to the arrival point at z -0.5, and at step 0 it is then lowered 18
		// local units.
		GuideEffect.transform.position = new Vector3(v3.x,v3.y,-0.5f);
		float tempY = GuideEffect.transform.localPosition.y;
		if(mIndex == 0)
		{
			tempY = GuideEffect.transform.localPosition.y - 18;
		}
		GuideEffect.transform.localPosition = new Vector3(GuideEffect.transform.localPosition.x,tempY,GuideEffect.transform.localPosition.z);
		GuideEffect.SetActive(true);
		iTween.Stop(Guide);
		// The pointer then bobs diagonally from where it stopped: from local (200,100) it swings
		// to (260,40), while at step 1 y is kept, giving (260,100). Arrivals from MoveToShortCut
		// see mIndex already at 1, since Guide_Click increments it before the 0.5 s Invoke fires.
		float tempX = Guide.transform.localPosition.x + 60;
		float tempYY = Guide.transform.localPosition.y - 60;
		if(mIndex == 1)
		{
			tempYY =  Guide.transform.localPosition.y;
		}
		iTween.MoveTo(Guide,iTween.Hash("position", new Vector3(tempX, tempYY,Guide.transform.localPosition.z),
				                                        "time", 0.5f, "EaseType", iTween.EaseType.linear,"LoopType", iTween.LoopType.pingPong,"islocal",true));
	}	
	void DesPanel()
	{
		for(int i=0;i<LabelArr.Count;i++)
		{
			if(LabelArr[i]!=null)
			{
				Destroy(LabelArr[i].gameObject);
			}
		}
		if(BgSprite != null)
		{
			Destroy(BgSprite);
		}
		if(LabelPanel != null)
		{
			Destroy(LabelPanel.gameObject);
		}
		MoveGuide();
	}
	void Guide_Click()
	{
		GuideEffect.SetActive(false);
		GarteRel.Msgparam mp = new GarteRel.Msgparam();
		switch(mIndex)
		{
		case 0:
			// Message 1 with direction 0 is sent only when PanelStatus is 0; the pointer move is
			// delayed 0.5 s either way.
			if(ShortcutBarController.PanelStatus == 0)
			{
				mp.msgType = 1;
				mp.msgDirection = 0;
				Global.mUIReceive.SendMessage("uiToui", mp);
			}
			Invoke("MoveToShortCut",0.5f);
			break;
		case 1:
			Invoke("ShowSpirit",0.5f);
			break;
		}
		mIndex++;
	}
	void MoveToCloseUI()
	{
		GameObject SmelterPanel = GameObject.Find("SmelterPanel");
		if(SmelterPanel != null)
		{
			foreach(Transform child in SmelterPanel.transform)
			{
				if(child.name == "1_CloseUI")
				{
					Vector3 tempv3 = Vector3.zero;
					tempv3 = child.position;
					tempv3 = new Vector3(tempv3.x,tempv3.y,-1);
					iTween.Stop(Guide);
					iTween.MoveTo(Guide,iTween.Hash("position",tempv3,
							                        "time", 1f, "EaseType", iTween.EaseType.linear,"oncomplete", "GuideMoveOver", "oncompleteparams", tempv3, 
							                        "oncompletetarget", gameObject));
					// Only the first child named 1_CloseUI is used.
					break;
				}
			}
		}
	}
	void MoveToShortCut()
	{
		if(SpiritButton != null)
		{
			Vector3 tempv3 = Vector3.zero;
			tempv3 = SpiritButton.transform.position;
			tempv3 = new Vector3(tempv3.x,tempv3.y,-1);
			iTween.Stop(Guide);
			iTween.MoveTo(Guide,iTween.Hash("position",tempv3,
					                        "time", 1.5f, "EaseType", iTween.EaseType.linear,"oncomplete", "GuideMoveOver", "oncompleteparams", tempv3, 
					                        "oncompletetarget", gameObject));
		}
	}
	void ShowSpirit()
	{
		// Clearing the flag before CloseUI keeps it from calling StartToGetTask. Message 3584
		// follows the close message 13061.
		DisplayMap.mIsDoingTask = false;
		CloseUI();
		GarteRel.Msgparam mp = new GarteRel.Msgparam();
		mp.msgType = 3584;
	    Global.mUIReceive.SendMessage("uiToui", mp);
	}
	void CloseUI()
	{
		GarteRel.Msgparam mp = new GarteRel.Msgparam();
        mp.msgType = 13061;
        Global.mUIReceive.SendMessage("uiToui", mp);
		if(DisplayMap.mIsDoingTask && _xmlDataParse != null)
		{
			_xmlDataParse.StartToGetTask();
		}
	}
}
