/*
 * Fades in a list of labels one at a time and then shows a swinging guide pointer. On start it
 * places the background prefab under bgPanel with its collider disabled, and writes the current
 * target's name into the first label. GotoSpiritTower and OpenMall are the two exits. Each clears
 * the task flag and closes the panel through CloseUI, then either sends a map link through
 * XmlDataParse or asks the client for the shop list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GetSpiritTips : MonoBehaviour {

	/// <summary>
	/// LabelTime starts above the 0.5 s step, so the first label begins on the very first Update.
	/// LabelStatus starts at -1, so that first increment selects index 0.
	/// </summary>
	bool PlayLabel = false;
	float LabelTime = 2.5f;
	int LabelStatus = -1;
	public List<UILabel> LabelArr =  new List<UILabel>();
	public GameObject Guide;
	public XmlDataParse _xmlDataParse;
	public Transform bgPanel;
	public UITexture Lingxing_0;
	public UITexture Lingxing_1;
	
	void Start() 
	{
		GameObject mGame = GameObject.Find("Game");
		if(mGame != null)
		{
			_xmlDataParse = mGame.GetComponent<XmlDataParse>();
		}	
		
		GameObject bg = Resources.Load("Holy/BgSprite", typeof(GameObject)) as GameObject;
		if(bg != null)
		{
			GameObject bgs = (GameObject)Instantiate(bg);
			bgs.transform.parent = bgPanel;
			bgs.transform.localPosition = Vector3.zero;
			UISprite uibg = bgs.GetComponent<UISprite>();
			if(uibg != null)
			{
				uibg.MakePixelPerfect();
			}
			BoxCollider abc = bgs.GetComponent<BoxCollider>();
			if(abc != null)
			{
				abc.enabled = false;
			}
		}
			
		// Needs at least one entry in LabelArr and a non-null DisplayMap.mTarget.
		LabelArr[0].text = DisplayMap.mTarget.mName;
		PlayLabel = true;
		Guide.gameObject.transform.localPosition = new Vector3(50, -105,Guide.gameObject.transform.localPosition.z);
		Guide.gameObject.SetActive(false);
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
					Guide.SetActive(true);
					// Guide swings in local space between x 50 and x 300 at y -105, each leg
					// taking 1.5 s.
					iTween.MoveTo(Guide.gameObject,iTween.Hash("position", new Vector3(300, -105,Guide.gameObject.transform.localPosition.z),
				                                        "time", 1.5f, "EaseType", iTween.EaseType.linear,"LoopType", iTween.LoopType.pingPong,"islocal",true));
				
				}
			}
		}
	}

	//文字渐显
	IEnumerator LabelAlpha(UILabel label)
	{
		bool UnOver = true;
		// Alpha rises 0.06 every fourth frame, so from 0 a label needs 17 steps (about 68 frames)
		// to reach 1, where it is clamped. The two textures follow the labels named 5_Label and
		// 6_Label.
		int _time = 0;
		while(UnOver)
		{
			_time++;
			if(_time>3)
			{
				_time = 0;
				label.alpha+=0.06f;
				if(label.name == "5_Label")
				{
					Lingxing_0.alpha = label.alpha;
				}
				else if(label.name == "6_Label")
				{
					Lingxing_1.alpha = label.alpha;
				}
			}
			if(label.alpha>=1f)
			{
				label.alpha = 1f;
				if(label.name == "5_Label")
				{
					Lingxing_0.alpha = 1f;
				}
				else if(label.name == "6_Label")
				{
					Lingxing_1.alpha = 1f;
				}
				UnOver = false;
			}
			yield return null;
		}
	}
	
	public void GotoSpiritTower()
	{
		// Because the flag is cleared first, CloseUI does not call StartToGetTask on this path.
		DisplayMap.mIsDoingTask = false;
		CloseUI();
		string netword = string.Empty;
		UIMsgReceive uiv = Global.mUIReceive.GetComponent<UIMsgReceive>();
		if(uiv != null)
		{
			// A VIPTIME of zero or less picks the walking link, and any positive value picks the
			// fly link. The link is sent only when both UIMsgReceive and XmlDataParse were found.
			if(UIMsgReceive.VIPTIME <= 0)
			{
				netword = "event:local_goto_tc_97_81_神识之塔";
			}
			else
			{
				netword = "event:fly_tc_97_81_1_神识之塔_2";
			}
			if(_xmlDataParse != null)
			{
				DisplayMap.mLastFindTargetName = "神识之塔";
				_xmlDataParse.ParseLinkText(netword,string.Empty,false,0);
			}
		}
	}
	
	public void OpenMall()
	{
		DisplayMap.mIsDoingTask = false;
		CloseUI();
		Global.mInterClient.VcoinShopList(0, 0);
	}
	
	void CloseUI()
	{
		GarteRel.Msgparam mp = new GarteRel.Msgparam();
        mp.msgType = 13059;
        Global.mUIReceive.SendMessage("uiToui", mp);
		
		if(DisplayMap.mIsDoingTask && _xmlDataParse != null)
		{
			_xmlDataParse.StartToGetTask();
		}
	}
}
