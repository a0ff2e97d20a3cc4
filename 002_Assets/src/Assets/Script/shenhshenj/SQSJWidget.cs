/*
 * A clickable image tile inside a ShenQiShenJia panel, driven by Part: "Top" and "Left" tiles
 * switch the panel's current index, and "Right" tiles send BTMSG, parse an event link or open a
 * notice copy of the prefab. Images come from three sources: a URL whose scheme contains "local"
 * is read from sqsj.LocalFilePath, a file cached under sqsj.LocalSavePath is read directly, and
 * anything else is downloaded by the GetImgData coroutine, which then writes the cache.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class SQSJWidget : MonoBehaviour
{
	public UITexture Tex;
	
	public GameObject XuanZhong;
	
	public UnityEngine.Shader mShader;
	
	public ShenQiShenJia sqsj;
	
	
	
	public string Part = string.Empty;
	public int mIndex;
	
	public UITexture BuyButton;
	
	public string BTMSG = string.Empty;
	
	public UISprite TeXiao;
	/// <summary>
	/// Seconds since the last frame change; ShinePicState runs 0 through 5 and names the TeXiao
	/// sprite.
	/// </summary>
	private float mTime = 0f;
	private int ShinePicState;
	
	public string unselecturl = string.Empty;
	public string selectedurl = string.Empty;
	
	public string TabState = string.Empty;
	public string SureBuy = string.Empty;
	
	public int BuyButtonPosX;
	public int BuyButtonPosY;
	
	public XmlDataParse _XmlDataParse;
	
	public UILabel BuyTip;
	public GameObject LeftCollider;
	public GameObject RightCollider;
	
	public string NoticeUrl = string.Empty;
	
	void Start()
	{
		// Needs a scene object named Game carrying XmlDataParse, or this line throws.
		_XmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
		
	}
	
	void FixedUpdate()
	{
		mTime += Time.deltaTime;
		// Every 0.2 seconds the state advances and wraps after 5, so sprite names cycle "10000"
		// through "10005"; e.g. state 5 becomes 6, resets to 0, giving "10000".
		if(mTime >= 0.2f)
		{
			mTime = 0;
			ShinePicState += 1;
			if(ShinePicState > 5)
			{
				ShinePicState = 0;
			}
			TeXiao.spriteName = "1000" + ShinePicState;
		}
	}
	
	
	void OnClick()
	{
		Global.OpenCloseSound();
		
		switch(Part){
		case "Top":
			// Acts only when this tile is not already the current Top index, so clicking the
			// active tab again sends nothing; TabState "1" makes LoadTex use selectedurl.
			if(sqsj.TopCurState != mIndex)
			{
				sqsj.TargetButtonBgChange(Part);
				TabState = "1";
				LoadTex();
				sqsj.TopCurState = mIndex;
				
				Global.mInterClient.IconTalk("hjwq",string.Empty,BTMSG);
			}
			break;
		case "Left":
			if(sqsj.LeftCurState != mIndex)
			{
				sqsj.TargetButtonBgChange(Part);
				TabState = "1";
				LoadTex();
				sqsj.LeftCurState = mIndex;
				
				Global.mInterClient.IconTalk("hjwq",string.Empty,BTMSG);
			}
			break;
		case "Right":
			if(BTMSG == "OpenBuyNotice")
			{
				// Builds the notice as a clone of sqsj.WidgetPrefab under this tile, with its
				// overlays hidden, both colliders shown and Part set to "Notice", which no OnClick
				// case handles.
				GameObject NewPanelPrefab = (GameObject)Instantiate(sqsj.WidgetPrefab);
				NewPanelPrefab.name = "NoticePanel";
				NewPanelPrefab.transform.parent = this.transform;
				NewPanelPrefab.transform.localScale = Vector3.one;
				NewPanelPrefab.transform.localPosition = new Vector3(-175,27,-2);
				SQSJWidget  NewPanelPrefabscript = NewPanelPrefab.GetComponent<SQSJWidget>();
				NewPanelPrefabscript.XuanZhong.SetActive(false);
				NewPanelPrefabscript.BuyButton.gameObject.SetActive(false);
				NewPanelPrefabscript.TeXiao.gameObject.SetActive(false);
				NewPanelPrefabscript.LeftCollider.SetActive(true);
				NewPanelPrefabscript.RightCollider.SetActive(true);
				NewPanelPrefabscript.Part = "Notice";
				
				BoxCollider TypeCollider = NewPanelPrefab.GetComponent<BoxCollider>();
				TypeCollider.center = new Vector3(0,0,0);
				TypeCollider.size = new Vector3(1080,600,0);
				
				// Copied so the clone's queding sends this tile's SureBuy message.
				NewPanelPrefabscript.SureBuy = SureBuy;
				
				NewPanelPrefabscript.BuyTip.text = this.BuyTip.text;
				NewPanelPrefabscript.BuyTip.gameObject.transform.localPosition = new Vector3(0,40,-1);
				NewPanelPrefabscript.BuyTip.gameObject.transform.localScale = new Vector3(32,32,1);
				NewPanelPrefabscript.BuyTip.color = new Color(181f/255f,154f/255f,82f/255f);
				NewPanelPrefabscript.BuyTip.gameObject.SetActive(true);
				
				byte[] bytes = null;
				if(NoticeUrl.Split(':')[0].Contains("local")){
					StartCoroutine(GetImgData(NoticeUrl,0,NewPanelPrefabscript,true));
				}else if(File.Exists(sqsj.LocalSavePath + sqsj.GetLastPath(NoticeUrl)))
				{
					bytes = Global.ReadBytes(sqsj.LocalSavePath + sqsj.GetLastPath(NoticeUrl));
					NewPanelPrefabscript.Tex.shader = mShader;
					NewPanelPrefabscript.Tex.mainTexture = Global.byte2texture(bytes);
					NewPanelPrefabscript.Tex.MakePixelPerfect();
				}else{
					// Not cached yet: GetImgData downloads it into the clone's Tex and saves the
					// bytes under LocalSavePath for the next click.
					StartCoroutine(GetImgData(NoticeUrl,0,NewPanelPrefabscript,false));
				}
				
				
			}
			else if(BTMSG.Contains("event")){
				// BTMSG containing "event" is treated as a link and handled by XmlDataParse
				// instead of being sent with IconTalk.
				_XmlDataParse.ParseLinkText(BTMSG,string.Empty,false,0);
			}else{
				Global.mInterClient.IconTalk("hjwq",string.Empty,BTMSG);
			}
			break;
		}
	}
	
	public void queding()
	{
		Global.mInterClient.IconTalk("hjwq",string.Empty,SureBuy);
		
		quxiao();
	}
	
	public void quxiao()
	{
		Destroy(this.gameObject);
	}
	/// <summary>
	/// Hides overlays and loads images for this Part. Top shows unselecturl when TabState is "0"
	/// and selectedurl otherwise; Left always shows unselecturl, with XuanZhong visible unless
	/// TabState is "0"; Right shows unselecturl in Tex and, unless TabState is "0", selectedurl in
	/// BuyButton.
	/// </summary>
	public void LoadTex()
	{
		byte[] bytes = null;
		
		switch(Part){
		case "Top":
			
			XuanZhong.SetActive(false);
			BuyTip.gameObject.SetActive(false);
			TeXiao.gameObject.SetActive(false);
			BuyButton.gameObject.SetActive(false);
			LeftCollider.SetActive(false);
			RightCollider.SetActive(false);
			if(TabState == "0")
			{
				if(unselecturl.Split(':')[0].Contains("local")){
					StartCoroutine(GetImgData(unselecturl,0,null,true));
				}else if(sqsj.TopLoadFromNet)
				{
					StartCoroutine(GetImgData(unselecturl,0,null,false));
				}else if(File.Exists(sqsj.LocalSavePath + sqsj.GetLastPath(unselecturl)))
				{
					bytes = Global.ReadBytes(sqsj.LocalSavePath + sqsj.GetLastPath(unselecturl));
					Tex.shader = mShader;
					Tex.mainTexture = Global.byte2texture(bytes);
					Tex.MakePixelPerfect();
				}else{
					StartCoroutine(GetImgData(unselecturl,0,null,false));
				}
			}else{
				if(selectedurl.Split(':')[0].Contains("local")){
					StartCoroutine(GetImgData(selectedurl,0,null,true));
				}else if(sqsj.TopLoadFromNet)
				{
					StartCoroutine(GetImgData(selectedurl,0,null,false));
				}else if(File.Exists(sqsj.LocalSavePath + sqsj.GetLastPath(selectedurl)))
				{
					bytes = Global.ReadBytes(sqsj.LocalSavePath + sqsj.GetLastPath(selectedurl));
					Tex.shader = mShader;
					Tex.mainTexture = Global.byte2texture(bytes);
					Tex.MakePixelPerfect();
				}else{
					StartCoroutine(GetImgData(selectedurl,0,null,false));
				}
			}
		
		break;
		
		case "Left":
			
			if(TabState == "0")
			{
				XuanZhong.SetActive(false);
			}else{
				XuanZhong.SetActive(true);
			}
			BuyTip.gameObject.SetActive(false);
			TeXiao.gameObject.SetActive(false);
			BuyButton.gameObject.SetActive(false);
			LeftCollider.SetActive(false);
			RightCollider.SetActive(false);
			
				if(unselecturl.Split(':')[0].Contains("local")){
					StartCoroutine(GetImgData(unselecturl,0,null,true));
				}else if(sqsj.TopLoadFromNet)
				{
					StartCoroutine(GetImgData(unselecturl,0,null,false));
				}else if(File.Exists(sqsj.LocalSavePath + sqsj.GetLastPath(unselecturl)))
				{
					bytes = Global.ReadBytes(sqsj.LocalSavePath + sqsj.GetLastPath(unselecturl));
					Tex.shader = mShader;
					Tex.mainTexture = Global.byte2texture(bytes);
					Tex.MakePixelPerfect();
				}else{
					StartCoroutine(GetImgData(unselecturl,0,null,false));
				}
			break;
		case "Right":
			
			XuanZhong.SetActive(false);
			BuyTip.gameObject.SetActive(false);
			LeftCollider.SetActive(false);
			RightCollider.SetActive(false);
			
			if(unselecturl.Split(':')[0].Contains("local")){
				StartCoroutine(GetImgData(unselecturl,0,null,true));
			}else if(sqsj.TopLoadFromNet)
			{
				StartCoroutine(GetImgData(unselecturl,0,null,false));
			}else if(File.Exists(sqsj.LocalSavePath + sqsj.GetLastPath(unselecturl)))
			{
				bytes = Global.ReadBytes(sqsj.LocalSavePath + sqsj.GetLastPath(unselecturl));
				Tex.shader = mShader;
				Tex.mainTexture = Global.byte2texture(bytes);
				Tex.MakePixelPerfect();
				
				// Right tiles clear sqsj.NodateRes and hide sqsj.Loading once their image is set,
				// here or in GetImgData; a failed download leaves both as they were.
				sqsj.NodateRes = false;
				sqsj.Loading.SetActive(false);
			}else{
				StartCoroutine(GetImgData(unselecturl,0,null,false));
			}
			
			if(TabState == "0")
			{
				BuyButton.gameObject.SetActive(false);
			}else{
				if(selectedurl.Split(':')[0].Contains("local")){
					StartCoroutine(GetImgData(selectedurl, 1, null,true));
				}else if(sqsj.TopLoadFromNet)
				{
					StartCoroutine(GetImgData(selectedurl, 1, null, false));
				}else if(File.Exists(sqsj.LocalSavePath + sqsj.GetLastPath(selectedurl)))
				{
					bytes = Global.ReadBytes(sqsj.LocalSavePath + sqsj.GetLastPath(selectedurl));
					BuyButton.shader = mShader;
					BuyButton.mainTexture = Global.byte2texture(bytes);
					BuyButton.MakePixelPerfect();
				}else{
					StartCoroutine(GetImgData(selectedurl, 1, null, false));
				}
				
				// Placed and shown at once, even if its texture is still downloading.
				BuyButton.gameObject.transform.localPosition = new Vector3(BuyButtonPosX,BuyButtonPosY,-1);
				BuyButton.gameObject.SetActive(true);
			}
			
			break;
		}
	}
	
	/// <summary>
	/// Loads an image over WWW and applies it: type 0 goes to wid.Tex, or to this Tex when wid is
	/// null; any other type goes to BuyButton. On error it only logs, leaving the texture
	/// unchanged.
	/// </summary>
	IEnumerator GetImgData(string url,int type,SQSJWidget wid,bool islocal)
	{
		if(islocal){
			// Keeps only the segment after the first colon, so "local:a.png" becomes LocalFilePath
			// + "a.png"; any text after a second colon is dropped.
			url = sqsj.LocalFilePath + url.Split(':')[1];
		}
		WWW getData = new WWW(url);
			yield return getData;
        	if (getData.error != null)
			{
            	Debug.Log("GetImgDataError:" + getData.error); 
			}else{
				if(type == 0){
					
					if(wid == null){
						Tex.shader = mShader;
						Tex.mainTexture = Global.byte2texture(getData.bytes);
						Tex.MakePixelPerfect();
						if(Part == "Right")
						{
							sqsj.NodateRes = false;
							sqsj.Loading.SetActive(false);
						}
					}else{
						wid.Tex.shader = mShader;
						wid.Tex.mainTexture = Global.byte2texture(getData.bytes);
						wid.Tex.MakePixelPerfect();
					}
				}else{
					BuyButton.shader = mShader;
					BuyButton.mainTexture = Global.byte2texture(getData.bytes);
					BuyButton.MakePixelPerfect();
				}
				if(!islocal)
				{
					// Only remote downloads are cached, under the same LocalSavePath + GetLastPath
					// path that LoadTex and OnClick check.
					Global.WriteBytes(sqsj.LocalSavePath + sqsj.GetLastPath(url),getData.bytes);
				}
			}
	}
}
