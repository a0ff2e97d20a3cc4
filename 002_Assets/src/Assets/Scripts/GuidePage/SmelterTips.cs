/*
 * Runs a scripted tutorial that teaches equipment strengthening. It first fades in intro labels
 * over a background while the first narration clip plays. It then moves a pulsing circle or frame,
 * a pointer panel and a sliding tip box over the portrait, the furnace button, the weapon slot and
 * the strengthen button in turn. Start hides the rest of the UI through messages to
 * Global.mUIReceive. Update drives the label fades, the tip fade-in and a retry poll. Guide_Click
 * advances mIndex by one step per accepted click, and mGuideMoving blocks clicks until a delayed
 * Invoke has placed the guide for the next step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SmelterTips : MonoBehaviour {
	public GameObject GuidePanel;
	public UISprite mMoveGuide;
	public GameObject mCircle;
	public GameObject mRect;
	public GameObject BgSprite;
	public GameObject LabelPanel;
	public List<UILabel> LabelArr = new List<UILabel>(); //用来存储LabelPanel上的子物体:label
	private int GuideEffectStatus = 0;
	private float GuideEffectTime = 0f;
	public UIPanel mUiPanel; //分次显示 (Button01)
	/// <summary>
	/// Starts above the 2-second threshold checked in Update, so the first label begins fading on
	/// the first frame instead of after a two-second wait.
	/// </summary>
	private float LabelTime = 2.5f; //用来操作gameobj
	/// <summary>
	/// Starts at -1 so that the first increment in Update selects LabelArr[0].
	/// </summary>
	private int LabelStatus = -1; //用来操作gameobj
	private bool PlayLabel = false; //用来操作gameobj
	public GameObject PortraitButton; //头像
	public GameObject FurnaceButton; //强化界面入口
	/// <summary>
	/// Step read by Guide_Click: 0 opens the shortcut bar, 1 opens the smelter, 2 points at the
	/// strengthen button, 3 strengthens, and 4 closes. HideBgPanel also tests for 0 and 5.
	/// </summary>
	public int mIndex; //强化流程管理
	public UISprite Movies;
	public UITexture Qianghuashi; //强化石的贴图
	public UITexture Baoshi; //橙钻的贴图
	public UITexture BdGold; //金币的贴图
	public Shader mShader;
	private Vector3 mPortraitButtonScale = new Vector3(0, 0, 0);
	private Vector3 mFurnaceButtonScale = new Vector3(0, 0, 0);
	public UIPanel ImgPanel;
	public GameObject BgPanel;
	public GameObject CloseButton;
	/// <summary>
	/// True while a delayed reposition is pending. Guide_Click ignores clicks until MoveToShortCut
	/// or a successful MoveToSmelter sets it back to false.
	/// </summary>
	public bool mGuideMoving = false;
	
	public XmlDataParse _xmlDataParse; //XmlDataPar脚本
	/// <summary>
	/// Set by MoveToSmelter when the weapon slot object "0_wq" is not in the scene yet. Update then
	/// searches for it every frame and calls MoveToSmelter again once it appears.
	/// </summary>
	private bool mCheckQianghua = false;
	private bool mCheckXiangqian = false;
	private SmelterTipsSound mSmelterTipsSound; //声音脚本

	public GameObject mTipsPanel;
	public UIPanel mTipsUIPanel; //跳过的panel
	public UILabel mTipsText; //提示的text
	public GameObject mTiaoguoGo;
	public GameObject mFinishText;
	public List<UILabel> mTipsLabList;

	private UIMsgReceive _uiMsgRec; //接发收消息	
	public UIButtonMessage uiButMsg; //执行完武器强化后设置可以关闭
	public List<GameObject> mLabaStopList;

	void Start () {
		if (DisplayMap.ChangeCameraSize)
		{
			LoginController.startChange = false;
			UICamera.mainCamera.orthographicSize = DisplayMap.UICameraSize;
		}
		// Kept for later steps, which read its leftAnchor, rightAnchor and smelterPanel to
		// position the tip box and reach the strengthen panel.
		_uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
		mTiaoguoGo.SetActive(true);
		mFinishText.SetActive(false);
		// Stays disabled until ShowGuide enables it after a successful strengthen, so this button
		// message has no effect during the earlier steps.
		uiButMsg.enabled = false;
		GuidePanel.SetActive(false); //开始的时候设置为false
		mCircle.SetActive(false); //大圆圈
		mRect.SetActive(false); //大方框
		CloseButton.SetActive(false); //关闭按钮
		mTipsPanel.SetActive(false); //提示panel

		// Both mute indicators start hidden and are shown only when the global listener volume is
		// zero. ClickLaba later toggles them as a pair.
		mLabaStopList[0].SetActive(false);
		mLabaStopList[1].SetActive(false);
		if (AudioListener.volume == 0) {
			mLabaStopList[0].SetActive(true);
			mLabaStopList[1].SetActive(true);
		}

		// One Msgparam instance serves both messages; only msgType changes between the two
		// SendMessage calls.
		GarteRel.Msgparam mpInfo = new GarteRel.Msgparam ();
		mpInfo.msgType = (int)Global.MsgType.HideAllButtonCollider;
		Global.mUIReceive.SendMessage("uiToui",mpInfo);	
		mpInfo.msgType = (int)Global.MsgType.HidePortrait;
		Global.mUIReceive.SendMessage ("uiToui", mpInfo);

		GameObject SmelterTipsSoundGo=GameObject.Find("SmelterTipsSound");
		if(SmelterTipsSoundGo!=null){
			mSmelterTipsSound=SmelterTipsSoundGo.GetComponent<SmelterTipsSound>();
		}
		// Each narration step follows one pattern: clear the previous clip field, load the next
		// clip from Resources, then play it by its key. Update later checks audio001 to tell when
		// the intro clip has finished.
		if(mSmelterTipsSound!=null){
			mSmelterTipsSound.audio.volume=1f;
			mSmelterTipsSound.audio001=Resources.Load("Audio/SmelterTips/smeltertips001",typeof(AudioClip)) as AudioClip;
			mSmelterTipsSound.PlaySound("001");
		}

		GameObject GameGo=GameObject.Find("Game");
		if(GameGo!=null){
			_xmlDataParse=GameGo.GetComponent<XmlDataParse>();
		}

		// The background is instantiated under this object at its local origin. Its
		// UIButtonMessage target is pointed here so that its click message is handled by a method
		// on this GameObject.
		GameObject BgSpriteGo=Resources.Load("Holy/BgSprite",typeof(GameObject)) as GameObject;
		if(BgSpriteGo!=null){
			BgSprite=(GameObject)Instantiate(BgSpriteGo);
			BgSprite.transform.parent=transform;
			BgSprite.transform.localPosition=Vector3.zero;
			UISprite mBgSprite=BgSprite.GetComponent<UISprite>();
			if(mBgSprite!=null){
				mBgSprite.MakePixelPerfect();
			}
			UIButtonMessage BgButtonMsg=BgSprite.GetComponent<UIButtonMessage>();
			if(BgButtonMsg!=null){
				BgButtonMsg.target=gameObject;
			}

		}
		//大圆圈的伸缩
		iTween.ScaleTo(mCircle,iTween.Hash("scale",new Vector3(0.8f,0.8f,0.8f),
		                                   "islocal",true,
		                                   "time",0.5f,
		                                   "EaseType",iTween.EaseType.linear,
		                                   "loopType",iTween.LoopType.pingPong));
		//大方框的伸缩
		iTween.ScaleTo(mRect,iTween.Hash("scale",new Vector3(0.8f,0.8f,0.8f),
		                                 "islocal",true,
		                                 "time",0.5f,
		                                 "EaseType",iTween.EaseType.linear,
		                                 "loopType",iTween.LoopType.pingPong));

		// Hands control to Update's label sequence. The ping-pong tweens above keep the circle and
		// frame pulsing between their start scale and 0.8 every half second whenever they are
		// shown.
		PlayLabel=true;

		// Both are looked up by name in the scene. Their transforms are read right away, and
		// MoveGuide and MoveToShortCut position the guide on them later.
		PortraitButton=GameObject.Find("PortraitButton");
		FurnaceButton=GameObject.Find("8.FurnaceButton");
		
		mPortraitButtonScale=PortraitButton.transform.localScale;
		mFurnaceButtonScale=FurnaceButton.transform.localScale;
	
	}

	void Update () {
		// Fades the arrow as it slides down: at local y 0 the alpha is 1, at y 20 it is 0.5, and
		// at y 40 it is 0.
		mMoveGuide.alpha=(40-mMoveGuide.transform.localPosition.y)/40;//箭头循环向下移动
	
		// Each step sets mTipsUIPanel.alpha to 0, and this line raises it by the frame time, so
		// the tip box fades in over about one second.
		if(mTipsUIPanel.alpha<1f){
			mTipsUIPanel.alpha+=Time.deltaTime;
		}

		if(PlayLabel){
			LabelTime+=Time.deltaTime;
			// One label starts fading every time the timer passes 2 seconds. Once all labels have
			// started, the same 2-second tick checks whether the intro clip has stopped before
			// starting GuideMove.
			if(LabelTime>2f){
				LabelStatus+=1;
				LabelTime=0f;

				if(LabelStatus<LabelArr.Count){
					StartCoroutine(LabelAlpha(LabelArr[LabelStatus]));
				}else{
					if(mSmelterTipsSound!=null){
						if(mSmelterTipsSound.audio.clip==mSmelterTipsSound.audio001){
							if(!mSmelterTipsSound.audio.isPlaying){
								// PlayLabel is cleared here so GuideMove starts only once.
								// MoveGuide also clears it, which covers calls from DesPanel and
								// HideBgPanel.
								StartCoroutine(GuideMove()); //提示开始移动
								PlayLabel=false;
							}
						}
					}
				}
			}
		}

		// Retries a MoveToSmelter that ran before the smelter's weapon slot existed; the flag is
		// cleared before the call.
		if(mCheckQianghua){
			GameObject QianghuaGoTmp=GameObject.Find("0_wq");
			if(QianghuaGoTmp!=null){
				mCheckQianghua=false;
				MoveToSmelter();
			}
		}

	}
	
	/// <summary>
	/// Raises the label's alpha by 0.12 on every fourth frame until it reaches 1. From 0, that
	/// takes nine steps (0.12 × 9 = 1.08, clamped to 1), which is about 36 frames. A label already
	/// at full alpha stops after one frame.
	/// </summary>
	private IEnumerator LabelAlpha(UILabel label){
		bool UnOver = true;
		int _time = 0;
		
		while(UnOver)
		{
			_time++;
			
			if(_time > 3)
			{
				_time = 0;
				label.alpha+=0.12f;
			}
			
			if(label.alpha >= 1)
			{
				label.alpha = 1f;
				UnOver = false;
			}
			
			yield return 0;
		}
	}
	
	private IEnumerator GuideMove()
	{
		yield return new WaitForSeconds(0.5f);
		MoveGuide();
	}
	
	/// <summary>
	/// Points the guide at the portrait's "Background" child. It hides the intro background and
	/// labels, shows the circle and the pointer 120 units below, and slides the tip box in. It is
	/// reached from GuideMove, DesPanel and HideBgPanel when mIndex is 0.
	/// </summary>
	private void MoveGuide() //移动到头像 设置状态值
	{

		PlayLabel=false;
		Vector3 _vec=Vector3.zero;
		if(PortraitButton!=null){
			foreach(Transform tran in PortraitButton.transform){
				if(tran.name=="Background"){
					// Setting the alpha to 0 lets Update fade the tip box back in with the new
					// text.
					mTipsUIPanel.alpha=0f;

					if(mSmelterTipsSound!=null){
						mSmelterTipsSound.audio001=null;
						mSmelterTipsSound.audio002=Resources.Load("Audio/SmelterTips/smeltertips002",typeof(AudioClip)) as AudioClip;
						mSmelterTipsSound.PlaySound("002");
					}

					// The world position gets z -1, and each object's local z is then forced to -2
					// after placement so the highlight sits in front of the UI it marks.
					_vec=tran.position;
					_vec=new Vector3(_vec.x,_vec.y,-1f);
					//UI的偏移
					BgSprite.SetActive(false);
					LabelPanel.SetActive(false);
					GuidePanel.SetActive(true);
					//tip
					mTipsLabList[0].text="首先请您点击屏幕左上方人物头像";
					mTipsLabList[1].text="打开快捷操作栏";
					mTipsLabList[2].text=string.Empty;
					mTipsPanel.SetActive(true);
					mCircle.transform.position=_vec;
					mCircle.transform.localPosition=new Vector3(mCircle.transform.localPosition.x,mCircle.transform.localPosition.y,-2f);
					mCircle.SetActive(true);
					GuidePanel.transform.position=_vec;
					GuidePanel.transform.localPosition=new Vector3(GuidePanel.transform.localPosition.x,GuidePanel.transform.localPosition.y-120f,-2f);
					mTipsPanel.transform.position=_uiMsgRec.leftAnchor.transform.position;

					float temp=0;
					// The tip box starts at the left anchor. If the pointer is less than 300 units
					// to its right, the box is shifted 320 right; otherwise it lines up with the
					// pointer. Example: anchor x -400 and pointer x -200 give a gap of 200, so
					// temp is -80 and the box slides from -130 to -80 over one second.
					if(GuidePanel.transform.localPosition.x-mTipsPanel.transform.localPosition.x<300){
						temp=mTipsPanel.transform.localPosition.x+320;
					}else{
						temp=GuidePanel.transform.localPosition.x;
					}
					mTipsPanel.transform.localPosition=new Vector3(temp-50f,GuidePanel.transform.localPosition.y-110f,-2f);
					iTween.MoveTo(mTipsPanel,iTween.Hash("position",new Vector3(temp,GuidePanel.transform.localPosition.y-110f,-2f),
					                                     "time",1f,
					                                     "EaseType",iTween.EaseType.linear,
					                                     "islocal",true
					                                     ));
				}
			}
		}
	}

	private void GuideMoveOver(Vector3 v3) 
	{
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so MoveGuide's SetActive calls on BgSprite and
	/// LabelPanel still reach live objects.
	/// </summary>
	private void DesPanel() //结束的时候执行的方法 
	{
		for (int i = 0; i < LabelArr.Count; i++) 
		{ //提示文本有几个就循环几个
			if (LabelArr[i] != null) 
			{ 
				Destroy(LabelArr[i].gameObject); //销毁label文本
			}
		}
		if(BgSprite!=null){
			Destroy(BgSprite);
		}
		if (LabelPanel != null) 
		{ //在销毁LabelPanel子元素之后锁毁LabelPanel
			Destroy(LabelPanel.gameObject);
		}
		MoveGuide();
	}

	private void Guide_Click()
	{
		// Clicks that arrive during a pending delayed move are dropped without advancing mIndex.
		if(mGuideMoving)
		{
			return;
		}
		GarteRel.Msgparam mpInfo = new GarteRel.Msgparam ();
		switch(mIndex)
		{
				//点击本身
			case 0: //菜单栏
				// The shortcut bar is opened only if ShortcutBarController reports it closed.
				// MoveToShortCut runs half a second later so the furnace button has time to
				// appear.
				if (ShortcutBarController.PanelStatus == 0) 
				{ 
					mpInfo.msgType = (int)Global.MsgType.ShowShortcutBarPanel;
					mpInfo.msgDirection = (int)GarteRel.MsgDirection.UiToUi; 
					Global.mUIReceive.SendMessage("uiToui",mpInfo);	
				}
				mGuideMoving = true;
				Invoke("MoveToShortCut",0.5f); //锻造按钮
				break;
				//点击菜单栏移动到强化界面
			case 1:
				mGuideMoving = true;
				// ShowSmelter opens the smelter and schedules MoveToSmelter, which clears
				// mGuideMoving only once the weapon slot is found.
				ShowSmelter();
			
				break;
				//步骤2强化
			case 2: //强化
				// Every reference on the path to the EquipIntensify component is checked. If any
				// link is missing, the step does nothing but mIndex still advances.
				if(_uiMsgRec!=null){
					if(_uiMsgRec.smelterPanel!=null){
						Smelter mSmelterScript=_uiMsgRec.smelterPanel.GetComponent<Smelter>();
						if(mSmelterScript!=null){
							if(mSmelterScript.EquipIntensifyPanel!=null){
								EquipIntensify mItemIntensifyTmp=mSmelterScript.EquipIntensifyPanel.GetComponent<EquipIntensify>();
								if(mItemIntensifyTmp!=null){

									mTipsUIPanel.alpha=0f;

									if(mSmelterTipsSound!=null){
										mSmelterTipsSound.audio004=null;
										mSmelterTipsSound.audio005=Resources.Load("Audio/SmelterTips/smeltertips005",typeof(AudioClip)) as AudioClip;
										mSmelterTipsSound.PlaySound("005");
									}

									Vector3 _vec=Vector3.zero;
									_vec=mItemIntensifyTmp.mQianghuaButtonBg.transform.position;

									mCircle.SetActive(false);
									mRect.SetActive(true);
									mRect.transform.position=_vec;
									mRect.transform.localPosition=new Vector3(mRect.transform.localPosition.x,mRect.transform.localPosition.y,-2f);
									GuidePanel.transform.position=_vec;
									GuidePanel.transform.localPosition=new Vector3(GuidePanel.transform.localPosition.x,GuidePanel.transform.localPosition.y+120f,-2f);
									// Writes 180f into the z component of the rotation, as
									// MoveToShortCut does. MoveToSmelter and ShowGuide write 0f
									// back, so the panel's orientation depends on which of these
									// ran last.
									GuidePanel.transform.localRotation=new Quaternion(GuidePanel.transform.localRotation.x,GuidePanel.transform.localRotation.y,180f,GuidePanel.transform.localRotation.w);
									
									mTipsLabList[0].text="请点击强化按键，即可进行装备强化";
									mTipsLabList[1].text=string.Empty;
									mTipsLabList[2].text=string.Empty;
									mTipsPanel.transform.position=_uiMsgRec.leftAnchor.transform.position;
									// Here the pointer sits 120 above the button and the tip box
									// 240 above it, entering from 50 units to the left.
									mTipsPanel.transform.localPosition=new Vector3(GuidePanel.transform.localPosition.x-50f,GuidePanel.transform.localPosition.y+240f,-2f);
									iTween.MoveTo(mTipsPanel,iTween.Hash("position",new Vector3(GuidePanel.transform.localPosition.x,GuidePanel.transform.localPosition.y+240f,-2f),
									                                     "time",1f,
									                                     "EaseType",iTween.EaseType.linear,
									                                     "islocal",true
									                                     ));
								}
							}
						}
					}
				}
				break;
			case 3: //执行强化
				if(_uiMsgRec!=null){
					if(_uiMsgRec.smelterPanel!=null){
						Smelter mSmelterScript=_uiMsgRec.smelterPanel.GetComponent<Smelter>();
						if(mSmelterScript!=null){
							if(mSmelterScript.EquipIntensifyPanel!=null){
								EquipIntensify mItemIntensifyTmp=mSmelterScript.EquipIntensifyPanel.GetComponent<EquipIntensify>();
								if(mItemIntensifyTmp!=null){
									// Hides all guide visuals and the skip object, shows the
									// finish text, then runs the actual strengthen.
									GuidePanel.SetActive(false);
									mRect.SetActive(false);
									mTipsPanel.SetActive(false);
									mTiaoguoGo.SetActive(false);
									mFinishText.SetActive(true);
									mItemIntensifyTmp.ItemIntensify(); //点击强化的状态设置
								}
							}
						}
					}
				}
				break;
			case 4: //关闭引导
				CloseSmelterTips(); 
				break;
		}
		// mIndex advances after every accepted click, including clicks that fall through a case
		// without effect or come after step 4.
		mIndex++;
	}
	/// <summary>
	/// Each of the MoveTo helpers from here on finds a target by name, puts GuidePanel on it at
	/// local z -2, shifts it 120 units left, and passes the target's world position to
	/// GuideMoveOver.
	/// </summary>
	private void MoveToCloseUI(){
		GameObject SmelterGo=GameObject.Find("SmelterPanel");
		if(SmelterGo!=null){
			foreach(Transform tran in SmelterGo.transform){
				if(tran.name=="1_CloseUI"){
					Vector3 _vec=Vector3.zero;
					_vec=tran.position;
					GuidePanel.transform.position=_vec;
					GuidePanel.transform.localPosition=new Vector3(GuidePanel.transform.localPosition.x,GuidePanel.transform.localPosition.y,-2f);
					GuidePanel.transform.localPosition+=new Vector3(-120f,0f,0f);
					
					GuideMoveOver(_vec);
					break;
				}
			}
		}
	}
	private void MoveToXiangqian()
	{
		GameObject XiangqianButtonGo=GameObject.Find("4_XiangqianButton");
		if(XiangqianButtonGo!=null){
			Vector3 _vec=Vector3.zero;
			_vec=XiangqianButtonGo.transform.position;
			GuidePanel.transform.position=_vec;
			GuidePanel.transform.localPosition=new Vector3(GuidePanel.transform.localPosition.x,GuidePanel.transform.localPosition.y,-2f);
			GuidePanel.transform.localPosition+=new Vector3(-120f,0f,0f);
			
			GuideMoveOver(_vec);	
		}

	}
	/// <summary>
	/// There is no break here, so if several children are named "Load", the last one decides the
	/// position.
	/// </summary>
	private void MoveToInBaoshi()
	{
		GameObject XiangqianButtonGo=GameObject.Find("IntroducePanel");
		if(XiangqianButtonGo!=null){
			foreach(Transform tran in XiangqianButtonGo.transform){
				if(tran.name=="Load"){
					Vector3 _vec=Vector3.zero;
					_vec=tran.position;
					GuidePanel.transform.position=_vec;
					GuidePanel.transform.localPosition=new Vector3(GuidePanel.transform.localPosition.x,GuidePanel.transform.localPosition.y,-2f);
					GuidePanel.transform.localPosition+=new Vector3(-120f,0f,0f);
					GuideMoveOver(_vec);	
				}
			}

		}
	}
	/// <summary>
	/// Runs half a second after step 0. It plays clip 003, puts the circle on the furnace button,
	/// and puts the pointer 100 above it. The tip box is placed from the right anchor.
	/// </summary>
	private void MoveToShortCut() //点3（锻造按钮的流动移动动画）--点击步骤0执行
	{
		if(FurnaceButton!=null){
			mTipsUIPanel.alpha=0f;
			if(mSmelterTipsSound!=null){
				mSmelterTipsSound.audio002=null;
				mSmelterTipsSound.audio003=Resources.Load("Audio/SmelterTips/smeltertips003",typeof(AudioClip)) as AudioClip;
				mSmelterTipsSound.PlaySound("003");
			}
			Vector3 _vec=Vector3.zero;
			_vec=FurnaceButton.transform.position;
			GuidePanel.transform.position=_vec;
			mCircle.transform.position=_vec;
			mCircle.transform.localPosition=new Vector3(mCircle.transform.localPosition.x,mCircle.transform.localPosition.y,-2f);
			mTipsLabList[0].text="请点击强化按钮，进入强化界面";
			mTipsLabList[1].text=string.Empty;
			mTipsLabList[2].text=string.Empty;
			GuidePanel.transform.localPosition=new Vector3(GuidePanel.transform.localPosition.x,GuidePanel.transform.localPosition.y+100f,-2f);
			GuidePanel.transform.localRotation=new Quaternion(GuidePanel.transform.localRotation.x,GuidePanel.transform.localRotation.y,180f,GuidePanel.transform.localRotation.w);
			mTipsPanel.transform.position=_uiMsgRec.rightAnchor.transform.position;

			float temp=0;
			// This mirrors MoveGuide's rule from the right side. Example: anchor x 500 and pointer
			// x 300 give a gap of 200, so temp is 180 and the box slides left from 230 to 180.
			if(mTipsPanel.transform.localPosition.x-GuidePanel.transform.localPosition.x<300f){
				temp=mTipsPanel.transform.localPosition.x-320f;
			}else{
				temp=GuidePanel.transform.localPosition.x;
			}
			mTipsPanel.transform.localPosition=new Vector3(temp+50f,GuidePanel.transform.localPosition.y+240f,-2f);

			iTween.MoveTo(mTipsPanel,iTween.Hash("position",new Vector3(temp,GuidePanel.transform.localPosition.y+240f,-2f),
			                                     "time",1f,
			                                     "EaseType",iTween.EaseType.linear,
			                                     "islocal",true
			                                     ));
		}
		// This clears mGuideMoving even when FurnaceButton is missing, so the next click is
		// accepted either way.
		mGuideMoving = false;
	}

	/// <summary>
	/// Runs half a second after step 1, and again from Update if the weapon slot was missing. It
	/// circles the slot's "Item" child, places the tip box 80 below the pointer, and shows the
	/// close button over the smelter's "10-Close".
	/// </summary>
	private void MoveToSmelter() //点2（强化台的流动移动动画）--点击步骤1执行
	{
		GameObject Equip1=GameObject.Find("0_wq");
		if(Equip1!=null){
			if(mSmelterTipsSound!=null){
				mSmelterTipsSound.audio003=null;
				mSmelterTipsSound.audio004=Resources.Load("Audio/SmelterTips/smeltertips004",typeof(AudioClip)) as AudioClip;
				mSmelterTipsSound.PlaySound("004");
			}
			foreach(Transform tran in Equip1.transform){
				if(tran.name=="Item"){
					mTipsUIPanel.alpha=0f;
					Vector3 _vec=Vector3.zero;
					_vec=tran.position;
					mCircle.transform.position=_vec;
					mCircle.transform.localPosition=new Vector3(mCircle.transform.localPosition.x,mCircle.transform.localPosition.y,-2f);
					GuidePanel.transform.position=_vec;
					GuidePanel.transform.localPosition=new Vector3(GuidePanel.transform.localPosition.x,GuidePanel.transform.localPosition.y-120f,-2f);
					GuidePanel.transform.localRotation=new Quaternion(GuidePanel.transform.localRotation.x,GuidePanel.transform.localRotation.y,0f,GuidePanel.transform.localRotation.w);

					mTipsLabList[0].text="在这个界面，您可以强化您的装备栏";
					mTipsLabList[1].text="请点击左上方的武器栏";
					mTipsLabList[2].text=string.Empty;
					mTipsPanel.transform.position=_uiMsgRec.leftAnchor.transform.position;

					float temp=0;
					if(GuidePanel.transform.localPosition.x-mTipsPanel.transform.localPosition.x<300){
						temp=mTipsPanel.transform.localPosition.x+320;
					}else{
						temp=GuidePanel.transform.localPosition.x;
					}
					mTipsPanel.transform.localPosition=new Vector3(temp-50f,GuidePanel.transform.localPosition.y-80f,-2f);
					iTween.MoveTo(mTipsPanel,iTween.Hash("position",new Vector3(temp,GuidePanel.transform.localPosition.y-80f,-2f),
					                                     "time",1f,
					                                     "EaseType",iTween.EaseType.linear,
					                                     "islocal",true
					                                     ));
					break;
				}
			}

			GameObject CloseButtonGo=GameObject.Find("OutterBG");
			if(CloseButtonGo!=null){
				foreach(Transform tran in CloseButtonGo.transform){
					if(tran.name=="10-Close"){
						Vector3 _vec=Vector3.zero;
						_vec=tran.position;
						CloseButton.SetActive(true);
						CloseButton.transform.position=_vec;
						CloseButton.transform.localPosition=new Vector3(CloseButton.transform.localPosition.x,CloseButton.transform.localPosition.y,-2f);
						break;
					}
				}
			}
			mGuideMoving = false;
		}else{
			// mGuideMoving stays true on this path, so clicks are ignored until Update finds the
			// slot and this method succeeds.
			mCheckQianghua=true;
		}
	}

	private void MoveToBsXiangqian()
	{
		GameObject BaoshiXiangqianGo=GameObject.Find("2_BaoshiXiangqian");
		if(BaoshiXiangqianGo!=null){
			Vector3 _vec=Vector3.zero;
			_vec=BaoshiXiangqianGo.transform.position;
			GuidePanel.transform.position=_vec;
			GuidePanel.transform.localPosition=new Vector3(GuidePanel.transform.localPosition.x,GuidePanel.transform.localPosition.y,-2f);
			GuidePanel.transform.localPosition+=new Vector3(-120f,0f,0f);
			
			GuideMoveOver(_vec);	
		}

	}

	private void MoveToBaoshiEquip()
	{
		GameObject Equip1=GameObject.Find("Equip1");
		if(Equip1!=null){
			foreach(Transform tran in Equip1.transform){
				if(tran.name=="bg"){
					Vector3 _vec=Vector3.zero;
					_vec=tran.position;
					GuidePanel.transform.position=_vec;
					GuidePanel.transform.localPosition=new Vector3(GuidePanel.transform.localPosition.x,GuidePanel.transform.localPosition.y,-2f);
					GuidePanel.transform.localPosition+=new Vector3(-120f,0f,0f);
					GuideMoveOver(_vec);
					break;
				}
			}
		}else{
			mCheckXiangqian=true;
		}
		
	}
	
	/// <summary>
	/// The first child of "3_KeXiangqianBs" is taken as the target.
	/// </summary>
	private void MoveToBaoshi()
	{
		GameObject Equip1=GameObject.Find("3_KeXiangqianBs");
		if(Equip1!=null){
			foreach(Transform tran in Equip1.transform){
				if(tran!=null){
					Vector3 _vec=Vector3.zero;
					_vec=tran.position;
					GuidePanel.transform.position=_vec;
					GuidePanel.transform.localPosition=new Vector3(GuidePanel.transform.localPosition.x,GuidePanel.transform.localPosition.y,-2f);
					GuidePanel.transform.localPosition+=new Vector3(-120f,0f,0f);
					GuideMoveOver(_vec);
					break;
				}
			}
		}

	}
	private void ShowSmelter() //打开Smelter
	{
		GarteRel.Msgparam mpInfo = new GarteRel.Msgparam ();
		mpInfo.msgType = (int)Global.MsgType.ShowSmelter;
		Global.mUIReceive.SendMessage ("uiToui",mpInfo);	
		Invoke("MoveToSmelter",0.5f); //锻造按钮
	}

	/// <summary>
	/// Public entry that shows the success message after strengthening. It moves the frame 90 units
	/// right of the right item background and places the pointer 120 below it.
	/// </summary>
	public void ShowGuide() //开始动效
	{

		if(mSmelterTipsSound!=null){
			mSmelterTipsSound.audio005=null;
			mSmelterTipsSound.audio006=Resources.Load("Audio/SmelterTips/smeltertips006",typeof(AudioClip)) as AudioClip;
			mSmelterTipsSound.PlaySound("006");
		}

		GuidePanel.SetActive(true);
		mRect.SetActive(true);
		if(_uiMsgRec!=null){
			if(_uiMsgRec.smelterPanel!=null){
				Smelter mSmelterScript=_uiMsgRec.smelterPanel.GetComponent<Smelter>();
				if(mSmelterScript!=null){
					if(mSmelterScript.EquipIntensifyPanel!=null){
						EquipIntensify mItemIntensifyTmp=mSmelterScript.EquipIntensifyPanel.GetComponent<EquipIntensify>();
						if(mItemIntensifyTmp!=null){
							mTipsUIPanel.alpha=0f;
							Vector3 _vec=Vector3.zero;
							_vec=mItemIntensifyTmp.mRightItemBg.transform.position;
							mRect.transform.position=_vec;
							mRect.transform.localPosition=new Vector3(mRect.transform.localPosition.x+90f,mRect.transform.localPosition.y,-2f);
							// The running pulse is stopped and the frame set to 1.8. After 0.3
							// seconds, ScaleRect restarts a ping-pong toward 1.5 around that
							// larger size.
							iTween.Stop(mRect);
							mRect.transform.localScale=new Vector3(1.8f,1.8f,1.8f);
							Invoke("ScaleRect", 0.3f);
							GuidePanel.transform.position=_vec;
							GuidePanel.transform.localPosition=new Vector3(GuidePanel.transform.localPosition.x+90f,GuidePanel.transform.localPosition.y-120f,-2f);
							GuidePanel.transform.localRotation=new Quaternion(GuidePanel.transform.localRotation.x,GuidePanel.transform.localRotation.y,0f,GuidePanel.transform.localRotation.w);

							mTipsLabList[0].text="恭喜您，强化成功了，无论您今后更换什么武器";
							mTipsLabList[1].text="强化为您的角色带来的能力加成都将一直保留";
							mTipsLabList[2].text="祝您在战场上一展英姿，所向披靡";
							mTipsPanel.SetActive(true);
							mTipsPanel.transform.position=_uiMsgRec.leftAnchor.transform.position;
							mTipsPanel.transform.localPosition=new Vector3(GuidePanel.transform.localPosition.x-50f,GuidePanel.transform.localPosition.y-80f,-2f);
							iTween.MoveTo(mTipsPanel,iTween.Hash("position",new Vector3(GuidePanel.transform.localPosition.x,GuidePanel.transform.localPosition.y-80f,-2f),
							                                     "time",1f,
							                                     "EaseType",iTween.EaseType.linear,
							                                     "islocal",true
							                                     ));

						}
					}
				}
			}
		}
		// This runs even when the intensify panel lookup fails.
		uiButMsg.enabled=true;

	}
	private void ScaleRect(){
		//大方框的伸缩
		iTween.ScaleTo(mRect,iTween.Hash("scale",new Vector3(1.5f,1.5f,1.5f),
		                                 "islocal",true,
		                                 "time",0.5f,
		                                 "EaseType",iTween.EaseType.linear,
		                                 "loopType",iTween.LoopType.pingPong));
	}
	private void DelayGuide() //延迟加载
	{
		GuidePanel.SetActive(true);
	}


	/// <summary>
	/// At step 0 this jumps straight to the portrait step. At later steps it slides BgPanel off to
	/// local x -1500 over half a second, and at step 5 it also moves the guide to
	/// "2_BaoshiXiangqian".
	/// </summary>
	private void HideBgPanel(){
		if(mIndex==0){
			MoveGuide();
		}else{
			iTween.MoveTo(BgPanel, iTween.Hash("position", new Vector3(-1500f, BgPanel.transform.localPosition.y, BgPanel.transform.localPosition.z),
			                                   "time", 0.5f,
			                                   "EaseType", iTween.EaseType.linear,
			                                   "islocal", true
			                                   ));
			if(mIndex==5){
				MoveToBsXiangqian();
			}
		}


	}

	/// <summary>
	/// Mute toggling is ignored while the global listener volume is zero. The first indicator's
	/// active state serves as the current mute state, and the narration volume is set to match.
	/// </summary>
	private void ClickLaba(){
		if(AudioListener.volume!=0){
			if(mLabaStopList[0].activeSelf){
				mLabaStopList[0].SetActive(false);
				mLabaStopList[1].SetActive(false);
				mSmelterTipsSound.audio.volume=1f;
			}else{
				mLabaStopList[0].SetActive(true);
				mLabaStopList[1].SetActive(true);
				mSmelterTipsSound.audio.volume=0f;
			}
		}

	}
	/// <summary>
	/// CloseUI closes the smelter as well as the guide, while CloseSmelterTips only sends
	/// CloseGuideUI.
	/// </summary>
	private void CloseUI()
	{
		GarteRel.Msgparam mpInfo = new GarteRel.Msgparam ();
		mpInfo.msgType = (int)Global.MsgType.CloseSmelter; 
		Global.mUIReceive.SendMessage ("uiToui",mpInfo);	

		mpInfo.msgType = (int)Global.MsgType.CloseGuideUI;
		Global.mUIReceive.SendMessage ("uiToui",mpInfo);	
		
	}

	private void CloseSmelterTips(){
		GarteRel.Msgparam mpInfo = new GarteRel.Msgparam ();
		mpInfo.msgType = (int)Global.MsgType.CloseGuideUI;
		Global.mUIReceive.SendMessage ("uiToui",mpInfo);	

	}

	/// <summary>
	/// Behaves exactly like a click on the guide: it advances the current step and obeys the same
	/// mGuideMoving block.
	/// </summary>
	private void Pass(){
		Guide_Click();
	}

}
