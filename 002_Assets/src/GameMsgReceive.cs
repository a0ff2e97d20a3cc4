/*
 * Takes game messages from the UI and from the network client and applies them to the on-screen
 * map. UI calls run at once through uiTogame. Network messages are pushed into a locked queue by
 * interTogame and handled one at a time in Update, so every scene change happens on Unity's main
 * loop. Sighted ghosts are not spawned at once: their ids wait in MeetList and the MapMeet
 * coroutine spawns at most one per frame, while a ping counter in Update restarts the coroutine
 * when it stalls. Player, dropped-item and attack-effect objects are recycled through three pools
 * kept under the scene object named Poor. Buff, ring and title handlers rebuild icons and overhead
 * labels from the client's ghost and character records, and a map change rebuilds the map, its
 * objects and its looping background sounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GarteRel;
using InterMsg;

public class GameMsgReceive : MonoBehaviour
{
	public GameObject otherPlayerPrefab;
	public GameObject MapItemTK2D;
	public GameObject otherPlayerParent;
	/// <summary>
	/// Prefab loaded in Awake and shared by the static attack-effect pool, which instantiates it
	/// when the pool is empty.
	/// </summary>
	public static GameObject Res_AttackEffect;
	public Camera GameCamera;
	/// <summary>
	/// Holds Msgparam messages from interTogame until Update handles them. Every access is under
	/// lock(queue), and only Update and DestroyedTheEnd remove entries.
	/// </summary>
	public Queue queue = new Queue();
	public XmlDataParse _xmlDataParse;
	public UIMsgReceive mUIMsgRec;
	public GameObject mLoadText;
	public GameObject mMapResLoadText;
	public GameObject mAutoActTips;
	/// <summary>
	/// Parent of every pooled object while it is idle; Awake finds it by name.
	/// </summary>
	public static Transform PoorTransform;
	public NetLoaderMaster netloaderM = null;
	
	/// <summary>
	/// True from UI_GAME_LOGIN until the enter-game or map-change message is handled. While it is
	/// true, Update slides the loading bar open; otherwise Update sets mLoadPer back to 0.
	/// </summary>
	public bool enterflag = false;
	/// <summary>
	/// Idle dropped-item objects. processMapMeet takes them from the front, processMapBye appends
	/// them at the end, and map quit trims the list to 50.
	/// </summary>
	private List<GameObject> mObjectItemPoor = new List<GameObject>();
	/// <summary>
	/// Idle player objects, prefilled with 50 by InitObj. processMapMeet takes them from the end,
	/// and processMapBye returns those whose mIsMain is 0. Map quit trims the list to 50.
	/// </summary>
	private List<GameObject> mObjectPoor = new List<GameObject>();
	/// <summary>
	/// Static so that the static AttackEffectGetPoor and AttackEffetAddPoor can share it; InitObj
	/// prefills it with 20.
	/// </summary>
	public static List<GameObject> mAttackEffectPoor  = new List<GameObject>();
	/// <summary>
	/// Ghost ids seen on the map but not spawned yet. MapMeet spawns them in list order, and
	/// processMapDequeue drops ids that leave before they are spawned.
	/// </summary>
	public List<System.Object> MeetList = new List<System.Object>();
	private string heroname = string.Empty;
	private float MapMeet_time = 0f;
	private float MapMeet_time2 = 0f;
	/// <summary>
	/// MapMeetPing counts passes of the MapMeet loop, and MapMeetPingTime counts seconds since
	/// Update last checked; together they detect a stalled MapMeet coroutine.
	/// </summary>
	private int MapMeetPing = 0;
	private float MapMeetPingTime = 0f;
	/// <summary>
	/// Static title object, holder id and holder name set through processPlayerTitle. At most one
	/// title object exists, and it is reparented onto whichever player holds the title.
	/// </summary>
	public static GameObject ZhanShenTitle;
	public static uint ZhanShenID = 0u;
	public static string ZhanShenName = string.Empty;
	public BuffController Buff;
	public static float GameScale;
	public SkillSound _SkillSound;
	public mHeroSound _mHeroSound;
	public AttackSound _AttackSound;
	public LevelUpHDTSSound _LevelUpHDTSSound;
	public SceneSound _SceneSound;
	public TenLoopSound _TenLoopSound;
	public NpcMap mNpcMap; 
	/// <summary>
	/// False for 5.5 seconds after StartMountTimer; MountTimer sets it back to true.
	/// </summary>
	public  bool mCanMount = true;
	public GameObject LittlePlayer;
	int mTalkNpcID = 0;
	public int mLoadPer;
	public tk2dSpriteCollectionData GameItem;
	public GameObject Res_VIPEffectRing;
	public GameObject Res_Paralysis;
	public GameObject Res_DieEffect;
	public UIPanel mLoadingBarPanel;
	public HookController _hookController;
	public GameObject Crit;
	
	/// <summary>
	/// Registers this object as Global.mGameReceive and subscribes processEnterOK to the enter-game
	/// event, so the enter-game reply arrives here. GameObject.Find returns null when the scene has
	/// no object named Poor, and reading its transform then throws, so that object must exist
	/// before this runs.
	/// </summary>
	void Awake ()
	{
		Global.mGameReceive = gameObject;
		_xmlDataParse = GetComponent<XmlDataParse>();
		GarteRelEvent.ENTERGAMEOK += processEnterOK;

		PoorTransform = GameObject.Find("Poor").transform;
		Res_AttackEffect = (GameObject)Resources.Load("GameController/Player/AttactEffect", typeof(GameObject));
	}
	
	void Start ()
	{
		// Scales the whole root by 1 / Screen.height: at a screen height of 720 each axis is
		// scaled by about 0.00139. DisplayMap gets the screen size and the shared sprite resources
		// before MapMeet starts. MapMeet is started by its name so that Update can stop and
		// restart it by the same name.
		GameScale = 1f / Screen.height;
		transform.localScale = new Vector3(GameScale, GameScale, GameScale);
		DisplayMap.mHeight = Screen.height;
		DisplayMap.mWidth = Screen.width;
		DisplayMap.GameItem = GameItem;
		DisplayMap.Res_VIPEffectRing = Res_VIPEffectRing;
		StartCoroutine("MapMeet");	
	}


	/// <summary>
	/// Starts the prefill only when at least one of the two pools is empty; InitObj skips any pool
	/// that already holds objects.
	/// </summary>
	void InitObjBegin()
	{
		if(mObjectPoor.Count == 0 || mAttackEffectPoor.Count == 0)
		{
			StartCoroutine(InitObj());
		}
	}
	

	/// <summary>
	/// Fills the player pool with 50 and the effect pool with 20 inactive objects. It yields after
	/// each one, so the instantiation is spread over about 70 frames instead of stalling a single
	/// frame.
	/// </summary>
	IEnumerator InitObj()
	{
		GameObject obj = null;

		if(mObjectPoor.Count == 0)
		{
			for(int i = 0; i < 50 ; i++)
			{
				obj =(GameObject) Instantiate(otherPlayerPrefab);
				obj.transform.parent = PoorTransform;
				obj.SetActive(false);
				mObjectPoor.Add(obj);
				yield return false;
			}
		}
		
		if(mAttackEffectPoor.Count == 0)
		{

			for(int i =0 ; i < 20 ; i++)
			{
				obj = (GameObject)Instantiate(Res_AttackEffect);
				obj.transform.parent = PoorTransform;
				obj.SetActive(false);
				mAttackEffectPoor.Add(obj);
				yield return false;
			}
		}
	}

	/// <summary>
	/// Returns an attack effect to the static pool. It reparents the effect under Poor,
	/// reinitialises its DisplayEffectMapFly, and resets its sprite to the default sprite of the
	/// shared GameItem collection, so a reused effect starts from a blank frame.
	/// </summary>
	public static void AttackEffetAddPoor(GameObject obj)
	{
		obj.transform.parent = PoorTransform;
		obj.GetComponent<DisplayEffectMapFly>().Init();

		tk2dSprite ts = obj.GetComponent<tk2dSprite>();

		ts.Collection = DisplayMap.GameItem;
		ts.SetSprite("default");
		mAttackEffectPoor.Add(obj);
	}

	/// <summary>
	/// Hands out an attack effect. It pops the most recently pooled one, or instantiates the prefab
	/// when the pool is empty. Either way the effect's DisplayEffectMapFly ends up listed in
	/// DisplayMap.mLayerEffect; the Contains check keeps a reused effect from being listed twice.
	/// </summary>
	public static GameObject AttackEffectGetPoor()
	{
		GameObject mPoor = null;
		if(mAttackEffectPoor.Count > 0)
		{
			mPoor = mAttackEffectPoor[mAttackEffectPoor.Count - 1];
			mPoor.SetActive(true);
			if(!DisplayMap.mLayerEffect.Contains(mPoor.GetComponent<DisplayEffectMapFly>()))
			{
				DisplayMap.mLayerEffect.Add(mPoor.GetComponent<DisplayEffectMapFly>());
			}
			mAttackEffectPoor.RemoveAt(mAttackEffectPoor.Count - 1);
		}
		else
		{
			mPoor = (GameObject)Instantiate(Res_AttackEffect);
			DisplayMap.mLayerEffect.Add(mPoor.GetComponent<DisplayEffectMapFly>());
		}

		return mPoor;
	}


	
	/// <summary>
	/// Looks up the loading panel on the UI receiver and, when it is found, shows its load text and
	/// rewinds the loading bar. Each FindChild result is used directly, so the panel needs children
	/// named 7_Load and 2_LoadingBar or the lookup throws.
	/// </summary>
	public void SetLoadingBar ()
	{
		mUIMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
		if(mUIMsgRec != null)
		{
			if(mUIMsgRec.loadingPanel != null)
			{
				mLoadText=mUIMsgRec.loadingPanel.transform.FindChild("7_Load").gameObject;
				if(mLoadText!=null){
					mLoadText.SetActive(true);
					UISprite sp = mLoadText.GetComponent<UISprite>();
					if(sp!=null){
						sp.spriteName = "jiazaixt";
					}
				}
				mLoadingBarPanel=mUIMsgRec.loadingPanel.transform.FindChild("2_LoadingBar").GetComponent<UIPanel>();
				// Only x changes. Update adds 20 to it each frame while enterflag is true and x is
				// below 0, so starting from -610 the bar is fully open after 31 frames (-610 + 31
				// × 20 = 10).
				mLoadingBarPanel.clipRange = new Vector4(-610f , mLoadingBarPanel.clipRange.y , mLoadingBarPanel.clipRange.z , mLoadingBarPanel.clipRange.w);
			}
		}
	}

	/// <summary>
	/// Drops the loading references; once mLoadingBarPanel is null, Update stops moving the bar.
	/// </summary>
	public void DestroyLoadingBar ()
	{
		mLoadText = null;
		mMapResLoadText = null;
		mLoadingBarPanel = null;
	}
	
	public void DestroyedTheEnd ()
	{
		// Discards queued messages from the previous session, under the same lock Update uses, so
		// none of them runs after a new login.
		lock(this.queue)
		{
			this.queue.Clear();
		}
		
		netloaderM = null;
	}
	
	/// <summary>
	/// Runs when the ENTERGAMEOK event fires; Awake subscribes it. It needs netloaderM, which only
	/// UI_GAME_LOGIN creates. EnterGame is not called here. It is queued as
	/// GAME_SEAMLESS_ENTERGAME, so it runs later inside Update with the hero name stored at login.
	/// </summary>
	public void processEnterOK (object param)
	{
		DisplayMap.mMapconnVDD = netloaderM.mMapconnVDD;
		DisplayMap.mSafeareaVDD = netloaderM.mSafeareaVDD;

		Msgparam msg = new Msgparam();

		msg.msgType = ModeCommand.GAME_SEAMLESS_ENTERGAME;
		msg.param = param;

		interTogame(msg);
		
		// Clearing enterflag and the loading references stops the loading bar animation in Update.
		enterflag = false;
		//加载bundle 完成后清除loading bar
		DestroyLoadingBar();
	}
	
	/// <summary>
	/// Handles UI messages synchronously, unlike interTogame. The cast throws when obj is not a
	/// Msgparam.
	/// </summary>
	public void uiTogame (System.Object obj)
	{
		Msgparam msg = (Msgparam)obj;
		switch(msg.msgType)
		{
		// Login keeps the hero name for the later EnterGame call, clears the old queue and loader,
		// and frees unused assets. It then creates a new loader, rewinds the loading bar and sets
		// enterflag so the bar starts moving.
		case ModeCommand.UI_GAME_LOGIN:
			heroname = msg.param.ToString();
			DestroyedTheEnd();
			
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			
			netloaderM = new NetLoaderMaster();
			netloaderM.TheInit(string.Empty, "1.0", "192.168.1.1");
			
			SetLoadingBar();
			
			enterflag = true;
			break;
		case ModeCommand.UI_GAME_ATTACK:
			attack(msg.param);
			break;
		case ModeCommand.UI_GAME_DIE:
			die(msg.msgDirection);
			break;
		case ModeCommand.UI_GAME_IDLE:
			idle((DisplayGameObjectMain)msg.param, msg.msgDirection);
			break;
		case ModeCommand.UI_GAME_MAGIC:
			magic(msg.msgDirection);
			break;
		case ModeCommand.UI_GAME_RUN:
			run(msg.msgDirection);
			break;
		case ModeCommand.UI_GAME_WALK:
			walk(msg.msgDirection);
			break;
		case ModeCommand.UI_GAME_ALIVE:
			break;
		case ModeCommand.UI_GAME_TIME_EFFECT_RELEASE:
			break;
		}
	}
	
	void gameTogame (System.Object obj)
	{

	}

	/// <summary>
	/// Entry point for the network client's messages. It only enqueues under the lock; Update
	/// applies the messages in arrival order on the next frame.
	/// </summary>
	public void interTogame (System.Object obj)
	{
		lock(queue)
		{
			queue.Enqueue(obj);
		}
	}

	/// <summary>
	/// Destroys every child of the other-player parent. Destroy takes effect only at the end of the
	/// frame, so childCount stays the same during the loop and every index is visited.
	/// </summary>
	public void CleanPlayerItem()
	{
		for(int i = 0 ; i < otherPlayerParent.transform.childCount ; i++)
		{
			Destroy(otherPlayerParent.transform.GetChild(i).gameObject);
		}
	}
	
	
	void Update ()
	{
		#region MapMeetPing
		// Every 3 seconds, resets the counter if MapMeet ran at least once since the last check;
		// otherwise stops the coroutine and starts it again. MapMeet raises the counter on each
		// loop pass, so a running coroutine always passes this check.
		MapMeetPingTime += Time.deltaTime;
		if(MapMeetPingTime >= 3f)
		{
			MapMeetPingTime = 0;
			if(MapMeetPing > 0)
			{
				MapMeetPing = 0;
			}
			else
			{ 
				StopCoroutine("MapMeet");
				StartCoroutine("MapMeet");
			}
		}
		#endregion
		if(enterflag)
		{
			if(mLoadingBarPanel!=null){
				if(mLoadingBarPanel.clipRange.x < 0f)
				{
					mLoadingBarPanel.clipRange += new Vector4(20f , 0f , 0f , 0f);
				}
			}
		}
		else
		{
			mLoadPer = 0;
		}

		// The count is read under the lock and refreshed after each dequeue, so messages added
		// while earlier ones are handled are also handled in the same frame.
		int queuelength;
		lock(queue)
		{
			queuelength = queue.Count;
		}
		
		while(queuelength > 0)
		{
			Msgparam msg;
			
			// Uses Peek rather than Dequeue, so the message stays queued while it is handled and
			// the finally block removes it afterwards. If a handler throws, the finally block
			// still removes the message; the failing message is dropped, and the exception ends
			// this frame's loop, leaving the rest for the next frame.
			lock(queue)
			{
				if(queue.Count==0){
					break;
				}
				msg = (Msgparam)queue.Peek();
			}

			try
			{
			switch(msg.msgType)
			{
			// Sends EnterGame with the name stored by UI_GAME_LOGIN.
			case ModeCommand.GAME_SEAMLESS_ENTERGAME:
				Global.mInterClient.EnterGame(heroname);
				break;
			case InterMsg.ModeCommand.GAME_EXP_CHANGE:
				mUIMsgRec._DisplayGround.EXP.ExpUpdate();
				mUIMsgRec._DisplayGround.EXP.HP_MP_Update();
				break;
			// Map change. When DisplayMap.initflag is already set, the old map's state is torn
			// down first. On the first entry, the login time, the SkillSlave coroutine and the
			// mail request are started instead. Both initflag checks run before entermap. The
			// teardown destroys the main character object, and the lines after entermap read
			// DisplayMap.mTarget without a null check.
			case ModeCommand.GAME_SEAMLESS_CHANGEMAP:
				Global.mInterClient.GetVipinfo(Global.mInterClient.mMainCharacter.mVip);
				DisplayMap.mIsOutHookPoint = false;
				//清除技能相关的信息
				DisplayMap.mOneAttack = false;
				// mOneSkill is reset from 100 to 0, except when the job value is also 100.
				if(DisplayMap.mOneSkill == 100 && Global.mInterClient.mMainCharacter.mJob != 100)
				{
					DisplayMap.mOneSkill = 0;
				}
				XmlDataParse.mIsGetTask = false;

				if(DisplayMap.mPlantLoading != null && DisplayMap.mPlantLoading.mShowLoading)
				{
					DisplayMap.mPlantLoading.StopLoading();
				}
				//判断是否进屠魔战场了
				InterMsg.InterMap im = (InterMsg.InterMap)msg.param;
				if(DisplayMap.initflag) {
					// On the map whose name is tested here, mFlyToFight is set. When mTmzcState is
					// also event:talk_jinru, the alert about clearing bag space is shown.
					if(Global.mInterClient.mMap.mName == "屠魔战场"){
						DisplayMap.mFlyToFight = true;
						if(DisplayMap.mTmzcState == "event:talk_jinru")
						{
							Global.Alert("为了避免不必要的损失，请先清理背包，保持足够的空间！");
						}
					}
					#region 前后地图变化时对应的值不同需重新设置
					//切换地图时先隐藏传送点名称
					mUIMsgRec.littleMap.CancelTips();
					GarteRel.Msgparam spara1 = new GarteRel.Msgparam();
					spara1.msgType = ModeCommand.GAME_UI_MAIN_UI_RECOVER_BTN;
					msg.param = false;
					
					Global.mUIReceive.SendMessage("uiToui", spara1);
					DisplayMap.ChangeMapLoading = true;//添加判断条件防止动画和人物人的频繁切换
					DisplayMap.mAutoFightState = 0;
					if(ZhanShenTitle != null)
					{
						GameObject.Destroy(ZhanShenTitle);
						ZhanShenTitle = null;
					}	
					#endregion
					// The old main character object is stopped (unless a cross-map auto move is in
					// progress), told to clean up, and destroyed.
					if(DisplayMap.mTarget != null)
					{					
						if(!DisplayMap.mIsCrossAuto)
						{
							DisplayMap.mTarget.StopMove();
						}
						DisplayMap.mTarget.DestroyTheEnd(true);
						GameObject.Destroy(DisplayMap.mTarget.gameObject);
					}
					// Resets pick-up and action state, forgets pending ghost spawns, clears
					// DisplayMap data and destroys other players and the target selection, so no
					// display object from the old map stays.
					DisplayMap.mIsStopDoingSth = true;
					DisplayMap.mIsPickUpItem = 0;
					MeetList.Clear();
					DisplayMap.CleanData(true);
					CleanPlayerItem();
					_xmlDataParse.ClearTargetSelect(false);
				}
				else
				{
					DisplayMap.mIsDoingTask = false;
				}	
			
				
				// First entry only: records the login time as UTC ticks, starts SkillSlave and
				// requests mail.
				if(!DisplayMap.initflag) {
					UIMsgReceive.LoginTime = DateTime.Now.ToUniversalTime().Ticks;
					StartCoroutine(SkillSlave());
					
					Global.mInterClient.OpenMail();
				}
				
				// The chat item lists are emptied here; the level-up scan in processPlay_Effect
				// appends to them.
				enterflag = false;
				mUIMsgRec._ChatMessage.ItemTypeid.Clear();
				mUIMsgRec._ChatMessage.ItemPosition.Clear();
				// Loads the new map with the main character's logic position taken from the
				// client.
				DisplayMap.entermap(im.mMapFile,im.mMaskType,im.mWeather,netloaderM,
				                    Global.mInterClient.mMainCharacter.mX, Global.mInterClient.mMainCharacter.mY);
				// 地图NPC对话音效,地图背景音效播放
				_xmlDataParse.mNpcTalkSound.audio.Stop ();
				// All three audio sources are stopped, and their clips and cached clip fields are
				// cleared, before the new map's sounds are chosen. This way no clip from the old
				// map keeps playing or stays held through these fields.
				_SceneSound.audio.Stop();
				_TenLoopSound.audio.Stop ();
				
				_SceneSound.gameObject.GetComponent<AudioSource> ().audio.clip = null;
				_TenLoopSound.gameObject.GetComponent<AudioSource> ().audio.clip = null;

				_SceneSound._10300 = null;

				_TenLoopSound._8102 = null;
				_TenLoopSound._8901 = null;
				_TenLoopSound._10301 = null;
				_TenLoopSound._10302 = null;


				//笔墨卧城地图音效
				if(Global.mInterClient.mMap.mMap_ID.Contains("xhc"))
				{
					if(_SceneSound.audio.isPlaying)
					{
						_SceneSound.audio.Stop ();
					}
					// Map ids containing xhc take this branch first, so the exact-id switch below
					// never sees them. The scene source is stopped, and clip 10302 is loaded from
					// Resources/Audio and played on the looping source.
					_TenLoopSound._10302 = Resources.Load ("Audio/10302", typeof(AudioClip)) as AudioClip;
					_TenLoopSound.PlaySound (10302);
				}
				else
				{
					// The exact map id picks the clip: bianjingxd plays 8102, sc plays 8901, tc
					// and bqwc play 10301, fb4 and schg play 10303, and any other id leaves both
					// sources silent. Each clip is loaded by its number and passed to PlaySound
					// with the same number.
					switch(Global.mInterClient.mMap.mMap_ID)
					{
						//边境宣都音效
						case "bianjingxd":
						if(_TenLoopSound.audio.isPlaying)
						{
							_TenLoopSound.audio.Stop ();
						}
						_TenLoopSound._8102 = Resources.Load ("Audio/8102", typeof(AudioClip)) as AudioClip;
						_TenLoopSound.PlaySound (8102);
						break;
						
						//三城地区音效
						case "sc":
						if(_TenLoopSound.audio.isPlaying)
						{
							_TenLoopSound.audio.Stop ();
						}
						_TenLoopSound._8901 = Resources.Load("Audio/8901",typeof(AudioClip)) as AudioClip;
						_TenLoopSound.PlaySound(8901);
						break;

						//封魔谷和落樱镇音效 
						case "tc":
						case "bqwc":
						if(_SceneSound.audio.isPlaying)
						{
							_SceneSound.audio.Stop ();
						}
						_TenLoopSound._10301 = Resources.Load ("Audio/10301", typeof(AudioClip)) as AudioClip;
						_TenLoopSound.PlaySound (10301);
						break;
							
						//世界地图音效
						case "fb4":
						case "schg":
						if(_SceneSound.audio.isPlaying)
						{
							_SceneSound.audio.Stop ();
						}
						//沙城未开之前世界地图是没有背景音效的
						if(Global.mInterClient.mMap.mMap_ID == "schg" && Global.mInterClient.mWarState == 0)
						{
							// Reached only on schg while mWarState is 0: the looping source is
							// stopped and no clip plays. Any other war state on schg, and every
							// visit to fb4, plays 10303.
							if(_TenLoopSound.audio.isPlaying)
							{
								_TenLoopSound.audio.Stop ();
							}
						}
						else{
						      _TenLoopSound._10303 = Resources.Load ("Audio/10303", typeof(AudioClip)) as AudioClip;
							  _TenLoopSound.PlaySound (10303);
						}
						break;
						
						//目前没有背景音
						default:
						_SceneSound.audio.Stop();
						_TenLoopSound.audio.Stop();
						break;
					}
				}
				
				// The new main character receives the sound components, and its buffs are rebuilt
				// from its ghost record.
				DisplayMap.mTarget._SkillSound	= _SkillSound;
				DisplayMap.mTarget._mHeroSound 	= _mHeroSound;
				DisplayMap.mTarget._AttackSound = _AttackSound;
				processPlayer_Buff(DisplayMap.mTarget.mParam);
				break;
			case ModeCommand.GAME_SEAMLESS_CHANGE_SERVICE:
				
				break;
			// A sighting only queues the ghost's id; MapMeet spawns it later.
			case ModeCommand.GAME_MAP_MEET:
				processMapMeetAddQueue(msg.param);
				break;
			case ModeCommand.GAME_MAP_CONN:
				processMapConn(msg.param);
				break;
			case ModeCommand.GAME_MAP_SAFEAREA:
				processMapSafearea(msg.param);
				break;
			// A leave message either cancels a pending spawn or removes the displayed object.
			case ModeCommand.GAME_MAP_BYE:
				processMapDequeue(msg.param);
				break;
			case ModeCommand.GAME_MAP_QUIT:
				// Map quit closes the panels opened by the UI receiver, drops pending spawns,
				// starts the camera's out effect and trims both pools to 50.
				UIMsgReceive urc = Global.mUIReceive.GetComponent<UIMsgReceive>();
				urc.PanelOut(true);
				urc.JiaZai.SetActive(false);
				urc.CloseSpecialPanels();
				foreach(int num in urc.TipsNum)
				{
					urc.ClosePanel(num,true);
				}
				urc.TipsNum.Clear();
				if(urc._HDTS.gameObject.activeSelf)
				{
					urc._HDTS.gameObject.SetActive(false);
				}
				MeetList.Clear();
				mUIMsgRec.GameCameraEffect.Out = true;
				// Removes the oldest surplus objects from the front and keeps the last 50.
				// Counting down keeps the lower indices valid during removal. With 58 objects
				// pooled, count is 8 and indices 7 down to 0 are destroyed.
				if(mObjectPoor.Count > 50)
				{
					int count = mObjectPoor.Count - 50;
					for(int i = count - 1 ; i >= 0 ; i--)
					{
						Destroy(mObjectPoor[i]);
						mObjectPoor.RemoveAt(i);
					}
				}

				if(mObjectItemPoor.Count > 50)
				{
					int count = mObjectItemPoor.Count - 50;
					for(int i = count - 1 ; i >= 0 ; i--)
					{
						Destroy(mObjectItemPoor[i]);
						mObjectItemPoor.RemoveAt(i);
					}
				}

				break;
			case ModeCommand.GAME_MAP_RELIVE:
				processRelive(msg.param);
				break;
			case ModeCommand.GAME_MAP_ATTACKMODE_RES:
				processAttackModeRes(msg.param);
				break;
			// Walk, run and jump messages carry the same keys, and all three end in player.walk
			// with the new tile. mWalkThrow is set from whether the destination lies in a safe
			// area. The values are unboxed with exact casts, so the dictionary must hold int for
			// newx, newy and dir and uint for srcid, or the cast throws.
			case ModeCommand.GAME_PLAYER_WALK:
				if(DisplayMap.mLayerMid == null)
				{
					break;
				}
				Dictionary<System.Object,System.Object> walkd = msg.param as Dictionary<System.Object,System.Object>;
				if(walkd != null)
				{
					int walkx = (int)walkd["newx"];
					int walky = (int)walkd["newy"];
					int walkdir = (int)walkd["dir"];
					uint walksrc = (uint)walkd["srcid"];
					DisplayObjectPlayer player = (DisplayObjectPlayer)(DisplayMap.mLayerMid.find_object(walksrc));
					
					if((player != null)&&(Global.mInterClient != null)&&(Global.mInterClient.mMap != null))
					{
                        if (Global.mInterClient.mMap.IsInSafeArea(walkx, walky))
                        {
                            player.mWalkThrow = true;
                        }
                        else
                        {
                            player.mWalkThrow = false;
                        }
						player.walk(walkdir,walkx,walky);
					}
				}
				break;
			// Run messages use the same walk call as walk messages.
			case ModeCommand.GAME_PLAYER_RUN:
				if(DisplayMap.mLayerMid == null)
				{
					break;
				}
				Dictionary<System.Object,System.Object> rund = msg.param as Dictionary<System.Object,System.Object>;
				if(rund != null)
				{
					int runx = (int)rund["newx"];
					int runy = (int)rund["newy"];
					int rundir = (int)rund["dir"];
					uint runsrc = (uint)rund["srcid"];
					DisplayObjectPlayer player = (DisplayObjectPlayer)(DisplayMap.mLayerMid.find_object(runsrc));
					
					if(player != null)
					{
                        if (Global.mInterClient.mMap.IsInSafeArea(runx, runy))
                        {
                            player.mWalkThrow = true;
                        }
                        else
                        {
                            player.mWalkThrow = false;
                        }
						player.walk(rundir,runx,runy);
					}
				}
				break;
			case ModeCommand.GAME_PLAYER_DIE:
				processDie(msg.param);
				break;
				
			case ModeCommand.GAME_MAGIC_USESKILL:
				processUseSkill(msg.param);
				break;
			case ModeCommand.GAME_PLAYER_RESKILL:
				processRseSkill(msg.param);
				break;
			case ModeCommand.GAME_PLAYER_TURN:
				processTurn(msg.param);
				break;
			case ModeCommand.GAME_PLAYER_INJURY:
				ProcessInjury(msg.param);
				break;
			case ModeCommand.GAME_MAGIC_EFFECT:
				processPlay_Effect(msg.param);
				break;
			case ModeCommand.GAME_PLAYER_USESKILL:
				processUseSkill_Ex(msg.param);
				break;
			case ModeCommand.GAME_PK_STATE_EFFECT:
				processPKstate_Effect(msg.param);
				break;
			// Jumps are also applied through walk.
			case ModeCommand.GAME_PLAYER_JUMP:
				if(DisplayMap.mLayerMid == null)
				{
					break;
				}
				Dictionary<System.Object,System.Object> jumpd = msg.param as Dictionary<System.Object,System.Object>;
				if(jumpd != null)
				{
					int jumpx = (int)jumpd["newx"];
					int jumpy = (int)jumpd["newy"];
					int jumpdir = (int)jumpd["dir"];
					uint jumpsrc = (uint)jumpd["srcid"];
					DisplayObjectPlayer player = (DisplayObjectPlayer)(DisplayMap.mLayerMid.find_object(jumpsrc));
					
					if(player != null)
					{
                        if (Global.mInterClient.mMap.IsInSafeArea(jumpx, jumpy))
                        {
                            player.mWalkThrow = true;
                        }
                        else
                        {
                            player.mWalkThrow = false;
                        }
						player.walk(jumpdir,jumpx,jumpy);
					}
				}
				break;
			// Moves the local main character: sets its facing, then starts a move to the given
			// tile.
			case ModeCommand.GAME_PLAYER_GOTO:
				Dictionary<System.Object,System.Object> GotoDate = msg.param as Dictionary<System.Object,System.Object>;
				if(GotoDate != null && DisplayMap.mTarget != null)
				{
					DisplayMap.mTarget.mPlayer.Direction = (int)GotoDate["dir"];
					DisplayMap.mTarget.MoveTarget((int)GotoDate["newx"],(int)GotoDate["newy"]);				
				}
				break;
			case ModeCommand.GAME_PLAYER_CHANGE:
				processPlayerChange(msg.param);
				break;
			
			case ModeCommand.GAME_ITEMTALK:
				processItemTalk(msg.param);
				
				break;

			case ModeCommand.GAME_PLAYER_BUFF_CHANGE:
				processPlayer_BuffChange(msg.param);
				break;
			case ModeCommand.GAME_MAP_MEET_INFO_CHANGE:
				processHpMpChange(msg.param);
				break;
			// A teleport sets the object's position directly, with no movement. For the main
			// character it also clears mIsDelayTalk and raises the goto-end event, which leads to
			// processGotoEnd.
			case ModeCommand.GAME_MAP_TELEPORT:
				Dictionary<System.Object, System.Object> gotodata = msg.param as Dictionary<System.Object, System.Object>;
				if (gotodata != null && DisplayMap.mLayerMid != null)
				{
					uint gotosrc = (uint)gotodata["srcid"];
					int gotox = (int)gotodata["newx"];
					int gotoy = (int)gotodata["newy"];
					DisplayPixesObject obj = DisplayMap.mLayerMid.find_object(gotosrc);
					if (obj != null)
					{
						obj.set_position(gotox, gotoy);
					}
					//如果该人物为玩家主角
					if(DisplayMap.mTarget!=null&&gotosrc==DisplayMap.mTarget.mParam){
						DisplayMap.mIsDelayTalk = false;
						InterClientEvent.Call_PLAYER_GOTO_END(null);
					}
					
				}
				
				break;
			case ModeCommand.GAME_MAGIC_HIT:

				break;
			case ModeCommand.GAME_PLAYER_GOTO_END:
				processGotoEnd();
				break;
			case ModeCommand.GAME_PLAYER_TITLE:
				processPlayerTitle (msg.param);
				break;
			case ModeCommand.GAME_UPDATE_JIESUO:
				break;
			case ModeCommand.GAME_PLAYER_FINDROAD:
				processFindRoadGoto(msg.param);
				break;
			case ModeCommand.GAME_MAP_MEET_NPC_SHOW_FLAGS:
				processNpcShowFlags(msg.param);
				break;
			case ModeCommand.GAME_CHECK_MAIN_PLAYER_POSITION:
				processMainPlayerPosition(msg.param);
				break;
			case ModeCommand.GAME_OPERATION_MOUNT:
				processOperatorMount(msg.param);
				break;
			case ModeCommand.GAME_FRIEND_CHARINFO:
				break;
			default:
				break;
			}
			
			}
			finally
			{
				lock(queue)
				{
					if(queue.Count > 0)
					{
						queue.Dequeue();
						queuelength = queue.Count;
					}
				}
			}
		}
	}

    /// <summary>
    /// Runs once per first map entry. After 1.5 seconds, if a main character exists and the job
    /// value is 102, it casts skill 505 on the main character at its own tile. SetFirstGetTask then
    /// clears mIsFirstOpenTask 1.5 seconds later, about 3 seconds after entry.
    /// </summary>
    IEnumerator SkillSlave()
    {
        yield return new WaitForSeconds(1.5f);

        if(DisplayMap.mTarget!=null){
			if(Global.mInterClient.mMainCharacter.mJob == 102 )
			{
				Global.mInterClient.UseSkill(505, DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY, DisplayMap.mTarget.mParam,0);
			}
		}
		StartCoroutine (SetFirstGetTask ());

    }

    IEnumerator SetFirstGetTask()
    {
         yield return new WaitForSeconds(1.5f);
        XmlDataParse.mIsFirstOpenTask = false;
    }

	
	/// <summary>
	/// Forwards the UI attack button value; it needs an int param and a main character.
	/// </summary>
	void attack (System.Object param)
	{
		DisplayMap.mTarget.AttackButton((int)param);
	}
	
	void die (int msgDirection)
	{

	}
	
	void idle (DisplayGameObjectMain go, int msgDirection)
	{
	}
	
	void magic (int msgDirection)
	{
	}
	
	/// <summary>
	/// While the main character's mState is not 0, the direction is only stored in
	/// DisplayMap.mRundir; in state 0 the character runs at once.
	/// </summary>
	void run (int msgDirection)
	{
		if(DisplayMap.mTarget == null)
		{
			return;
		}
		if(DisplayMap.mTarget.mState != 0 )
		{
			DisplayMap.mRundir = msgDirection;
		}
		else
		{
			DisplayMap.mTarget.run(msgDirection);
		}
	}
	
	/// <summary>
	/// Same rule as run, but it starts a walk; both methods store into the same mRundir.
	/// </summary>
	void walk (int msgDirection)
	{
		if(DisplayMap.mTarget == null)
		{
			return;
		}
		if(DisplayMap.mTarget.mState != 0 )
		{
			DisplayMap.mRundir = msgDirection;
		}
		else
		{
			DisplayMap.mTarget.walk(msgDirection);
		}
		
	}
	//-------------------- process messages from interClient ---------------------
	
	void processMapConn (System.Object param)
	{
		// Passes the connection's destination name and source tile to DisplayMap; param must be an
		// InterMapConn.
		InterMapConn desMap = param as InterMapConn;
		DisplayMap.SetMapconnData(desMap.mDesMapName,desMap.mFromX,desMap.mFromY);
	}

	void processMapSafearea (System.Object param)
	{
		// Passes the safe area's size and position to DisplayMap; param must be an
		// InterMapSafeArea.
		InterMapSafeArea Safearea = param as InterMapSafeArea;
		DisplayMap.SetSafeareaData(Safearea.mSize,Safearea.mX,Safearea.mY);
	}

	/// <summary>
	/// Adds a sighted ghost's id to MeetList only once, so a repeated sighting does not queue a
	/// second spawn.
	/// </summary>
	void processMapMeetAddQueue (System.Object param)
	{
		InterGhost go = (InterMsg.InterGhost)param;
		if(!MeetList.Contains(go.mID))
		{
			MeetList.Add(go.mID);
		}
	}

	
	/// <summary>
	/// If the id is still waiting in MeetList, the ghost was never displayed, so removing the id is
	/// enough. Otherwise processMapBye removes its display object. Contains compares boxed values,
	/// so param must be boxed as the same type as the stored mID.
	/// </summary>
	void processMapDequeue (System.Object param)
	{
		
		if(MeetList.Contains(param))
		{
			MeetList.Remove(param);
				
		}
		else
		{
			processMapBye(param);
		}

	}

	/// <summary>
	/// Spawns at most one pending ghost per frame. It looks up the first MeetList id, as a string
	/// key, in the client's ghost table while holding that table's lock. If the ghost is present,
	/// it is spawned and its id removed. If not, the id stays first and is tried again next frame,
	/// and later ids wait behind it. MapMeetPing is raised on each pass for the Update watchdog.
	/// </summary>
	private IEnumerator MapMeet()
	{
		InterGhost go = null;
		while(true)
		{
			MapMeetPing++;
            if (MeetList.Count > 0)
            {
				if(Global.mInterClient != null)
				{
					lock(Global.mInterClient.mMap.mGhosts)
					{
						if(Global.mInterClient.mMap.mGhosts.ContainsKey(MeetList[0].ToString()))
						{
							go = Global.mInterClient.mMap.mGhosts[MeetList[0].ToString()];
							processMapMeet(go);
							MeetList.Remove(MeetList[0]);
						}
					}
				}
				yield return null;
			}
			else
			{
				yield return null;
			}
		}
		
	}
	
    /// <summary>
    /// Builds the display object for one ghost and skips ghosts that are already in the middle
    /// layer. Types other than 503 and 999 become DisplayObjectPlayer objects, reused from
    /// mObjectPoor when possible. Type 503 becomes a DisplayObjectItem taken from mObjectItemPoor
    /// or the MapItemTK2D prefab. Type 999 is not displayed here.
    /// </summary>
    private void processMapMeet(System.Object param)
    {
        InterGhost go = param as InterGhost;

        if (DisplayMap.mLayerMid != null)
        {
            DisplayPixesObject exist = DisplayMap.mLayerMid.find_object(go.mID);
            if (exist != null)
            {
                return;
            }
        }
		if(go.mType != 503 && go.mType != 999){
			GameObject obj = null;
			DisplayObjectPlayer player = null;
			bool isReady = false;
			// A pooled object is reset before use (Init, state 0, action 0, running allowed,
			// shadowed name). Awake is called on it again at the end, because Unity calls Awake
			// only once per object.
			if(mObjectPoor.Count > 0)
			{
				
				obj = mObjectPoor[mObjectPoor.Count - 1];
				mObjectPoor.RemoveAt(mObjectPoor.Count - 1);
				player = obj.GetComponent<DisplayObjectPlayer>();
				if(player.mPlayer == null)
				{
					player.mPlayer = new DisplayGameObject();
				}

				player.Init();
				player.mState = 0;
				player.mPlayer.Action = 0;
				isReady = true;
                player.mDisableRun = false;
				player.mTextName.effectStyle = UILabel.Effect.Shadow;
			}
			else 
			{
				obj= (GameObject)Instantiate(otherPlayerPrefab);
				player = obj.GetComponent<DisplayObjectPlayer>();
			}

			// Setup shared by every non-item type: parenting, owner link, id, type, and the four
			// dress slots 0 to 3, filled from cloth, weapon, wing and mount.
			obj.transform.parent = otherPlayerParent.transform;
			obj.transform.localScale = Vector3.one;
			player._gameMsgReceive = this;
			player.ShadowTK2D.SetActive(false);
			player.mTeXiao = go.mTeXiao;
			player.mParam = go.mID;
			player.mObjectType = go.mType;
            player.gameObject.SetActive(true);
            DisplayMap.SetGhostName(go, player);
			player.Dress(0, go.mCloth);
			player.Dress(1, go.mWeapon);

            player.Dress(2, go.mWing);
            player.Dress(3, go.mMount);

			DisplayMap.mLayerMid.add_object(player);
			// Types 502, 505 and 507 get an auto-positioned name and cannot cast, prepare or run.
			// Each also sets mWalkThrow from whether its tile lies in a safe area, as the walk
			// handlers do.
			if (go.mType == 502)
			{
                player.mLevel = go.mLevel;

                player.mTextNamePosAuto = true;
                //金甲不能释放技能
                player.mDisableMagic = true;
                player.mDisablePrepare = true;
                player.mDisableRun = true;

                //设置是否进出安全区域
                if (Global.mInterClient.mMap.IsInSafeArea(go.mX, go.mY))
                {
                    player.mWalkThrow = true;
                }
                else
                {
                    player.mWalkThrow = false;
                }


			}
            else if (go.mType == 505)
            {
                player.mName = go.mName;
                player.mID = go.mID;
                player.mTextNamePosAuto = true;
                player.mDisableMagic = true;
                player.mDisablePrepare = true;
                player.mDisableRun = true;
                //设置是否进出安全区域
                if (Global.mInterClient.mMap.IsInSafeArea(go.mX, go.mY))
                {
                    player.mWalkThrow = true;
                }
                else
                {
                    player.mWalkThrow = false;
                }

            }
			else if(go.mType == 507)
			{
				player.mTextNamePosAuto = true;
				//金甲不能释放技能
				player.mDisableMagic = true;
				player.mDisablePrepare = true;
				player.mDisableRun = true;
				//设置是否进出安全区域
				if (Global.mInterClient.mMap.IsInSafeArea(go.mX, go.mY))
				{
					player.mWalkThrow = true;
				}
				else
				{
					player.mWalkThrow = false;
				}
			}
            else if (go.mType == 501)
            {
				// Type 501 copies identity, job, gender, level and rebirth level. mHide follows
				// the show-other-players setting, and the shadow is turned on. InfoPlayer asks the
				// client for this player's worn items, and processPlayer_Buff rebuilds its buff
				// visuals.
				player.mShowClothEff = go.mTeXiao;
				player.mID = go.mID;
				player.mName = go.mName;
				player.mGhostJob = go.mGhostJob;
				player.mGender = go.mGhostGender;
                player.mLevel = go.mLevel;
                player.mRebornLevel = go.mRebornLevel;

                player.mHide = !DisplayMap.mShowOtherPlayer;
                player.ShadowTK2D.SetActive(true);

                //取得玩家已穿戴物品
                Global.mInterClient.InfoPlayer(player.mName);
                processPlayer_Buff(player.mParam);

                // Visibility cap: an mShowPlayerNum of -1 means no cap. Otherwise, with a cap of
                // 20 and 20 objects already unhidden, this player gets HideObj, and its cloth,
                // weapon, VIP ring, wing and mount sprites are switched off.
                if (DisplayMap.mShowPlayerNum != -1 && DisplayMap.mLayerMid.UnHideObjs.Count >= DisplayMap.mShowPlayerNum)
                {
                    player.HideObj = true;
                }

                if (player.HideObj || DisplayMap.PlayerHide)
                {
                    player.Clothing_sprite.gameObject.SetActive(false);
                    player.Weapon_sprite.gameObject.SetActive(false); ;
                    if (player.VIPEffectRing != null)
                    {
                        player.VIPEffectRing.gameObject.SetActive(false);
                    }

                    player.Wing_sprite.gameObject.SetActive(false);
                    player.Mount_sprite.gameObject.SetActive(false);
                }
                // A player whose name matches mLastTarget becomes the main character's attack
                // target again, and its info panel is reloaded.
                if (player.mName == DisplayMap.mLastTarget && DisplayMap.mTarget != null)
                {
					DisplayMap.mTarget.AttackTarget = player;
					mUIMsgRec.OplayerS.loadMsg(go.mID);
                }

                //更新玩家自已在安区域中的行走情况
                if (Global.mInterClient.mMap.IsInSafeArea(go.mX, go.mY))
                {
                    player.mWalkThrow = true;
                }
                else
                {
                    player.mWalkThrow = false;
                }

                //检测是否战神主题
                if (player.mName == ZhanShenName)
                {
                    // Reattaches the title when the new player has the name stored in
                    // ZhanShenName.
                    SetPlayerTitle(go.mID);
                }

				// mEquipEffect 0 shows no equipment effect, 1 shows the foot effect only, and 2
				// shows both foot and body. Other values leave the flags as they were on the
				// reused object.
				if(go.mEquipEffect == 0)
				{
					player.mShowEquipEfFoot = false;
					player.mShowEquipEfBody = false;
				}
				else if(go.mEquipEffect == 1)
				{
					player.mShowEquipEfFoot = true;
					player.mShowEquipEfBody = false;
				}
				else if(go.mEquipEffect == 2)
				{
					player.mShowEquipEfFoot = true;
					player.mShowEquipEfBody = true;
				}

            }
            else if (go.mType == 504)  //主角的召唤宠物
            {
                // Marks the summon as the main character's own when its name contains the main
                // character's name; only a match starting after position 0 passes the test.
                if (go.mName.IndexOf(Global.mInterClient.mMainCharacter.mName) > 0)
                {
                    player.mIsMainSlave = 1;
                }

                // Other players' summons follow the same hide rules as type 501, with null checks
                // on the wing and mount sprites; the main character's own summon is exempt from
                // these rules.
                if (player.mIsMainSlave == 0)
                {
                    player.mHide = !DisplayMap.mShowOtherPlayer;

                    if (DisplayMap.mShowPlayerNum != -1 && DisplayMap.mLayerMid.UnHideObjs.Count >= DisplayMap.mShowPlayerNum)
                    {
                        player.HideObj = true;
                    }

                    if (player.HideObj || DisplayMap.PlayerHide)
                    {
                        player.Clothing_sprite.gameObject.SetActive(false);
                        player.Weapon_sprite.gameObject.SetActive(false); ;
                        if (player.VIPEffectRing != null)
                        {
                            player.VIPEffectRing.gameObject.SetActive(false);
                        }

                        if (player.Wing_sprite != null)
                        {
                            player.Wing_sprite.gameObject.SetActive(false);
                        }

						if(player.Mount_sprite != null)
						{
							player.Mount_sprite.gameObject.SetActive(false);
						}
                    }
                }

                //更新召唤兽自已在安全区域内的行走状况
                if (Global.mInterClient.mMap.IsInSafeArea(go.mX, go.mY))
                {
                    player.mWalkThrow = true;
                }
                else
                {
                    player.mWalkThrow = false;
                }

                player.mMoveGap = 30; //召唤兽与主角保持一个适当的距离
                player.SetName(go.mName, go.mNameColor, false);
                //召唤兽的名字不加描边
                player.mTextName.effectStyle = UILabel.Effect.None;
                player.mTextNamePosAuto = true;
                //金甲不能释放技能
                player.mDisableMagic = true;
                player.mDisablePrepare = true;
                player.mDisableRun = true;

            }
            else if (go.mType == 500) //npc
			{
				// NPCs always show their name label at the client's NPC name height; the name text
				// is set only when mShowPlayerName is on.
				player.mTextNameShow = true;
				player.mTextNamePos = Global.mInterClient.mNpcNameHeight;
                if (DisplayMap.mShowPlayerName)
                {
                    player.SetName(go.mName, go.mNameColor, false);
                }
			}
			
			// set_position converts the tile position to pixels. The transform uses those pixels
			// with y negated and z = -y / 100, so z follows the vertical position: a pixel y of
			// 300 gives z -3.
			player.set_position(go.mX,go.mY);
			player._SkillSound	= _SkillSound;
			player._mHeroSound 	= _mHeroSound;
			player._AttackSound = _AttackSound;
			
			obj.transform.localPosition = new Vector3(player.mPixelPositionX , -player.mPixelPositionY , -player.mPixelPositionY / 100f);
			player.mPlayer.Direction = go.mDir;
			// HP is applied only when mMaxHp is positive. A ghost that arrives with 0 HP or less
			// is shown dead straight away.
			if(go.mMaxHp > 0) 
			{
				if(go.mHp <= 0) 
				{
					player.SetHP(0,0);
					player.die ();
				}
				else
				{
					player.SetHP(go.mHp, go.mMaxHp);
				}
			}

			player.set_owner(DisplayMap.mLayerMid);
            // Only pooled objects need Awake called by hand.
            if (isReady)
            {
               player.Awake();
            }

            #region npc头顶显示感叹号等

            // NPC flag sprite: tanhao for the main-flag value, wenhao for the task-flag value,
            // hidden for anything else. processNpcShowFlags applies the same rule on later
            // updates.
            if (go.mType == 500)
            {
                //填充NPC头顶状态信息
                switch (go.mNpcShowFlags)
                {
                    case (int)NpcShowFlagMask.NPC_SHOW_FLAG_MAIN:
                        player.Npc_flags.SetSprite("tanhao");
                        player.Npc_flags.gameObject.SetActive(true);
                        break;
                    case (int)NpcShowFlagMask.NPC_SHOW_FLAG_TASK:
                        player.Npc_flags.SetSprite("wenhao");
                        player.Npc_flags.gameObject.SetActive(true);
                        break;

                    default:
                        player.Npc_flags.gameObject.SetActive(false);
                        break;
                }

            }
            #endregion
				

		}
		else if(go.mType == 503){
			#region 道具显示
			// Item defaults are icon 1, random 0.5 and colour 16777215 (0xFFFFFF). The item
			// definition table, keyed by go.mCloth, overrides them when it has the id. Cloth,
			// weapons and the three listed ids raise random to 1, and only a positive mColor
			// replaces the colour.
			int num = 1;
			float random = 0.5f;
			int newColor = 16777215;
			lock(Global.mInterClient.mItemDesp2)
			{
				if(Global.mInterClient.mItemDesp2.ContainsKey(go.mCloth))
				{
					num = Global.mInterClient.mItemDesp2[go.mCloth].mIconID;
					if (InterItemDef.IsCloth (go.mCloth) || InterItemDef.IsWeapon (go.mCloth)||go.mCloth==19000||go.mCloth==19007||go.mCloth==120009) {
						random = 1f;
					}
					InterItemDef mInterItemDef = Global.mInterClient.mItemDesp2[go.mCloth];
					if(mInterItemDef.mColor>0){
						newColor = mInterItemDef.mColor;
					}
				}
			}


			GameObject go1 = null;
			// Item objects are taken from the front of their pool, unlike player objects.
			if(mObjectItemPoor.Count > 0)
			{
				go1 = mObjectItemPoor[0];
				mObjectItemPoor.RemoveAt(0);
				go1.SetActive(true);
			}
			else
			{
				go1 = (GameObject)Instantiate(MapItemTK2D);
			}
			go1.transform.parent = otherPlayerParent.transform;
			go1.transform.localScale = new Vector3(1f,1f,1f);
			DisplayObjectItem curItem = go1.GetComponent<DisplayObjectItem>();
			curItem.set_position(go.mX,go.mY);
			// Items keep their existing z and use the negated pixel y.
			go1.transform.localPosition = new Vector3((float)curItem.mPixelPositionX,(float)(-curItem.mPixelPositionY),curItem.transform.localPosition.z);
			curItem.mObjectType = 503;
			curItem.Display_ObjectItem(go.mX,go.mY,num,random);
			curItem.TheInit(DisplayMap.mVDDLoader);
			curItem.mParam = go.mID;
			curItem.mHitTestPrior = 2;
			curItem.SetName(go.mName,newColor,0,0,false);
			curItem.set_owner(DisplayMap.mLayerMid);
			curItem.mTextNameShow = true;
			DisplayMap.mLayerMid.add_object(curItem);
			#endregion
		}
        
        
    }

	/// <summary>
	/// Removes one displayed object by id. The main character's attack target is cleared first, so
	/// it never points at an object that is being pooled. Items go back to mObjectItemPoor. Player
	/// objects are cleaned up, but only those with mIsMain 0 are deactivated and pooled. Every
	/// removed object is parented under Poor and taken out of the middle layer. The param must be a
	/// boxed UInt32.
	/// </summary>
	void processMapBye(System.Object param)
	{
		if(DisplayMap.mLayerMid == null)
		{
			return;
		}
		UInt32 go = (UInt32)param;
		DisplayPixesObject obj = DisplayMap.mLayerMid.find_object(go);
		if(DisplayMap.mTarget != null && DisplayMap.mTarget.AttackTarget != null
			&& DisplayMap.mTarget.AttackTarget.mParam == go //处理被攻击者下线的情况
			)
		{
			DisplayMap.mTarget.AttackTarget = null;
		}

		if(obj != null)
		{

			if (obj.mObjectType == 503){
				DisplayObjectItem curItem = (DisplayObjectItem)obj;
				curItem.DestroyTheEnd(false);
				obj.gameObject.SetActive(false);
				mObjectItemPoor.Add(curItem.gameObject);
			}
			else{
				DisplayObjectPlayer player = (DisplayObjectPlayer)obj;
				player.DestroyTheEnd(false);

				if(obj.mIsMain == 0)
				{
					obj.gameObject.SetActive(false);
					mObjectPoor.Add(player.gameObject);
				}
			}

			obj.transform.parent = PoorTransform;
			DisplayMap.mLayerMid.remove_object(obj);
			obj = null;
		}
	}

	//------------------------------------------------------------------------------------
	void processItemTalk(System.Object param)
	{
		// Shows the item task dialog using the message's msg, item_id and seed.
		Dictionary<System.Object, System.Object> item = param as Dictionary<System.Object, System.Object>;
		if (item != null)
		{
			_xmlDataParse.ShowItemTask((string)item["msg"],(int)item["item_id"],(int)item["seed"]);
		}
	}

	void processAttackModeRes(System.Object param)
	{
		// The background sprite is set to hepingkuang1 for every mode, and only mode 101 replaces
		// it. Unknown modes leave the mode sprite unchanged. Afterwards, every ghost that has a
		// display object gets its name rebuilt by SetGhostName.
		mUIMsgRec._DisplayGround._LeftTopController.PeaceModeBg.spriteName = "hepingkuang1";
		//, 全体=100, 和平, 组队, 行会5.包括联盟, 善恶, 阵营
		switch(Global.mInterClient.mMainCharacter.mAttackMode)
		{
		case 100:
			mUIMsgRec._DisplayGround._LeftTopController.PeaceMode.spriteName = "quanti";
			break;
		case 101:
			mUIMsgRec._DisplayGround._LeftTopController.PeaceMode.spriteName = "heping";
			mUIMsgRec._DisplayGround._LeftTopController.PeaceModeBg.spriteName = "lvanniu";
			break;
		case 102:
			mUIMsgRec._DisplayGround._LeftTopController.PeaceMode.spriteName = "zudui";
			break;
		case 103:
			mUIMsgRec._DisplayGround._LeftTopController.PeaceMode.spriteName = "gonghui_zi";
			break;
		case 104:
			mUIMsgRec._DisplayGround._LeftTopController.PeaceMode.spriteName = "shane";
			break;
		case 105:
			mUIMsgRec._DisplayGround._LeftTopController.PeaceMode.spriteName = "zhenying";
			break;
		default:
			break;
		}
		lock(Global.mInterClient.mMap.mGhosts)
		{
			foreach(InterGhost go in Global.mInterClient.mMap.mGhosts.Values)
			{
				DisplayObjectPlayer player = DisplayMap.mLayerMid.find_object(go.mID) as DisplayObjectPlayer;
				
				// Unity's bool conversion is false for null and for destroyed objects, so stale or
				// non-player layer entries are skipped.
				if ((bool)player)
				{
					DisplayMap.SetGhostName(go, player);
				}
			}
		}
		
	}
	
	/// <summary>
	/// Refreshes a displayed player after an appearance change. It updates the equipment effect
	/// flags and dress slots, runs the star and suit checks, and updates the paralysis sprite and
	/// ring buffs. It then finishes the buff bar and rebuilds the name and the equip panel title.
	/// InfoPlayer is requested for everyone except the main character.
	/// </summary>
	void processPlayerChange(System.Object param)
	{
		if(DisplayMap.mLayerMid == null)
		{
			return;
		}
		UInt32 go = Convert.ToUInt32(param);
		DisplayObjectPlayer player = (DisplayObjectPlayer)(DisplayMap.mLayerMid.find_object(go));
		
		if(player != null)
		{
			if(Global.mInterClient.mMap.mGhosts.ContainsKey(go.ToString()))
			{
				InterGhost nego = Global.mInterClient.mMap.mGhosts[go.ToString()];
				player.mShowClothEff = nego.mTeXiao;

				if(nego.mEquipEffect == 0)
				{
					player.mShowEquipEfFoot = false;
					player.mShowEquipEfBody = false;
				}
				else if(nego.mEquipEffect == 1)
				{
					player.mShowEquipEfFoot = true;
					player.mShowEquipEfBody = false;
				}
				else if(nego.mEquipEffect == 2)
				{
					player.mShowEquipEfFoot = true;
					player.mShowEquipEfBody = true;
				}

				player.mTeXiao = nego.mTeXiao;
				player.Dress(0,nego.mCloth);
				player.Dress(1,nego.mWeapon);
				player.Dress(2,nego.mWing);
                player.Dress(3, nego.mMount);
				
				if((DisplayMap.mTarget == null)||(player.mParam != DisplayMap.mTarget.mParam)){
					Global.mInterClient.InfoPlayer(player.mName);
				}

				player.CheckSetStarLevel();
				player.CheckSuitEquip ();
				CheckParalysis(player);
				CheckRingBuff();
				Buff.InitOver();
				DisplayMap.SetGhostName(nego, player);
				if(mUIMsgRec.EquipPanelObj != null)
				{
					mUIMsgRec.EquipPanelObj.ResetEquipPowerTitle();
				}
			}
		}
		
	}
	
	/// <summary>
	/// Sets a ghost's HP bar from its stored record, showing 0 when the ghost is marked dead. For
	/// the main character, a positive hp_change shows a gain bubble and the HP/MP bars refresh.
	/// After that, the stored mHp is overwritten with the message's hp. SetHP and the bar refresh
	/// have already read the stored value by then.
	/// </summary>
	void processHpMpChange(System.Object param)
	{
        if (DisplayMap.mLayerMid == null || Global.mInterClient == null || Global.mInterClient.mMap == null || Global.mInterClient.mMap.mGhosts == null)
        {
            return;
        }

		Dictionary<System.Object,System.Object> d = param as Dictionary<System.Object,System.Object>;
		
		if(d != null)
		{
			UInt32 src = (UInt32)d["id"];
			int newhp = (int)d["hp"];
			int hpChange = 0;
			if(d.ContainsKey("hp_change"))
			{
				hpChange = (int)d["hp_change"];
			}
			if(Global.mInterClient.mMap.mGhosts.ContainsKey(src.ToString()))
			{
				DisplayObjectPlayer player = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(src);
				if(player!=null && Global.mInterClient.mMap.mGhosts.ContainsKey(src.ToString()))
				{
					InterGhost go = Global.mInterClient.mMap.mGhosts[src.ToString()];
					
					if(go.mDead > 0)
					{
						player.SetHP(0,0);		
					}
					else
					{
						player.SetHP(go.mHp,go.mMaxHp);						
					}
					if(src == Global.mInterClient.mMainCharacter.mID)
					{
	                    //增加或者增加一定生命提升泡泡
	                    if (hpChange > 0)
	                    { 
	                      player.Add_HPChangeTips(hpChange);
	                    }	
						mUIMsgRec._DisplayGround.EXP.HP_MP_Update();
						Global.mInterClient.mMap.mGhosts[src.ToString()].mHp = newhp; //血量矫正
					}
				}
			}
		}
		
	}
	
	/// <summary>
	/// Skill-ready notice. With skill_param 0 and a main character, skill types NEXTZHAO and
	/// BANYUETUN are sent to the UI as RESKILL_BEGIN, together with the button to light. Other
	/// types send nothing.
	/// </summary>
	void processRseSkill (System.Object param)
	{
		Dictionary<System.Object,System.Object> d = param as Dictionary<System.Object,System.Object>;
		
		if((DisplayMap.mTarget!=null)&&((int)d["skill_param"] == 0))
		{
			Msgparam msg = new Msgparam();
			msg.msgType = ModeCommand.GAME_UI_MAIN_UI_RESKILL_BEGIN;
			bool isSkill = true;
			switch((int)d["skill_type"])
			{
				case ModeCommand.GAME_UI_MAIN_UI_SKILL_NEXTZHAO:
					msg.param = ModeCommand.GAME_UI_MAIN_UI_SKILL_NEXTZHAO;
					msg.msgDirection = ModeCommand.GAME_UI_MAIN_UI_BUTTON_BUTTER;
					break;
				case ModeCommand.GAME_UI_MAIN_UI_SKILL_BANYUETUN:
					msg.param = ModeCommand.GAME_UI_MAIN_UI_SKILL_BANYUETUN;
					msg.msgDirection = ModeCommand.GAME_UI_MAIN_UI_BUTTON_RUN;
					break;
				default:
					isSkill = false;
					break;
			}
			if(isSkill)
			{
				Global.mUIReceive.SendMessage("uiToui",msg);
			}
		}
	}
	
	/// <summary>
	/// Plays a skill cast on its caster, and ignores skill_type 412 while the caster's
	/// mMofadunbegin is set. Types 400 and above, except 901, run the magic animation. Lower types
	/// and 901 run the attack animation, except 105, which does neither here and gets its sound in
	/// processUseSkill_Ex. For example, 412 runs magic and 901 runs attack.
	/// </summary>
	void processUseSkill (System.Object param)
	{
		Dictionary<System.Object,System.Object> d = param as Dictionary<System.Object,System.Object>;
		
		if(d != null)
		{
			DisplayObjectPlayer player =(DisplayObjectPlayer)DisplayMap.mLayerMid.find_object((UInt32)d["srcid"]);
			if(player != null)
			{
				Eff eff = new Eff();
				eff.skill_type = (int)d["skill_type"];
				eff.skill_name = (string)d["skill_name"];
				eff.paramX = (int)d["paramX"];
				eff.paramY = (int)d["paramY"];
				
				eff.paramID = (UInt32)d["paramID"];
				eff.ownerID = (UInt32)d["srcid"];
				eff.resID = (int)d["resID"];
				if(eff.skill_type == 412 && player.mMofadunbegin)
				{
					return;
				}
				
				if(eff.skill_type >= 400 && eff.skill_type != 901)
				{
					player.magic(eff);
				}
				else
				{
					if(eff.skill_type != 105)
					{
						player.attack(eff);
					}
				}
				
				
			}
		}
	}
	
	void processTurn (System.Object param)
	{
		
		Dictionary<System.Object,System.Object> d = param as Dictionary<System.Object,System.Object>;
		
		if(d != null)
		{
			DisplayObjectPlayer player =  DisplayMap.mLayerMid.find_object((UInt32)d["srcid"]) as DisplayObjectPlayer;
			
			if(player != null)
			{
				if(player.mPlayer.Direction != (int)d["dir"])
				{
					player.trun((int)d["dir"]);
				}
			}
		}
	}
	
	/// <summary>
	/// Builds a visual effect from the message. The first 412 effect on a caster without
	/// mMofadunbegin is also replayed as a skill cast through processUseSkill. mMofadunbegin is set
	/// only after that call, because processUseSkill ignores 412 once the flag is set; later 412
	/// effects therefore skip the cast.
	/// </summary>
	void processPlay_Effect (System.Object param)
	{
		Dictionary<System.Object,System.Object> d = param as Dictionary<System.Object,System.Object>;
		
		if(d != null)
		{
			Eff eff = new Eff();
			eff.skill_name = (string)d["skill_name"];
			eff.skill_type = (int)d["skill_type"];
			eff.paramID = (UInt32)d["paramID"];
			eff.resID = (int)d["resID"];
			eff.ownerID = (UInt32)d["ownerID"];
			eff.paramX = (int)d["paramX"];
			eff.paramY = (int)d["paramY"];
			DisplayObjectPlayer player =(DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(eff.ownerID);
			if(player != null && eff.skill_type == 412 && !player.mMofadunbegin)
			{
				Dictionary<System.Object,System.Object> d2 = new Dictionary<System.Object,System.Object>();
				
				d2["skill_type"] = eff.skill_type;
				d2["skill_name"] = eff.skill_name;
				
				d2["paramX"] = eff.paramX;
				d2["paramY"] = eff.paramY;
				d2["paramID"] = eff.paramID;
				d2["srcid"] = eff.ownerID;
				d2["resID"] = eff.resID;
				processUseSkill(d2);
				player.mMofadunbegin = true;
			}

			//玩家主角升级
			if(player!=null&&eff.skill_type==602&& player.mIsMain==1){
				// A 602 effect on the main character plays the level-up sound and updates the
				// level label.
				_LevelUpHDTSSound.audio.volume = 1f;
				_LevelUpHDTSSound.PlaySound(10215);
				mUIMsgRec._DisplayGround._LeftTopController.Level.text = Global.mInterClient.mMainCharacter.mLevel.ToString();
			}


			DisplayEffect effobj = DisplayEffectFactory.BuildEffect(eff);

			if(effobj != null)
			{
				DisplayMap.mEffectManager.AddEffect(effobj);
			}
			// After a 602 on the main character, each carried item that is equipment, a wing, a
			// shenqi or has a type id in the 12xxxx range (120009 / 10000 is 12) is checked. It
			// must need a level no higher than the character's, and its need type must be 0 or
			// equal the job. Cloth must also match gender: for gender value 200 its resource id
			// must be 1 to 999, otherwise above 1000. A passing item is added when its type id or
			// its position is not listed yet.
			if(DisplayMap.mTarget != null && eff.ownerID == DisplayMap.mTarget.mParam && eff.skill_type == 602)
			{
				lock(Global.mInterClient.mMainCharacter.mItems)
				{
					foreach(object o in Global.mInterClient.mMainCharacter.mItems.Values)
					{
						InterItem item = o as InterItem;
						if(InterItemDef.IsEquipment(item.mTypeID) || InterItemDef.IsWingEquip(item.mTypeID) || item.mTypeID / 10000 == 12 || InterItemDef.Isshenqi(item.mTypeID))
						{
							if(Global.mInterClient.mMainCharacter.mLevel >= Global.mInterClient.mItemDesp2[item.mTypeID].mNeedParam)
							{
								if(Global.mInterClient.mItemDesp2[item.mTypeID].mNeedType == 
									Global.mInterClient.mMainCharacter.mJob || Global.mInterClient.mItemDesp2[item.mTypeID].mNeedType == 0)
								{
									if(InterItemDef.IsCloth(item.mTypeID))
									{
										if(Global.mInterClient.mMainCharacter.mGender == 200)
										{
											if(Global.mInterClient.mItemDesp2[item.mTypeID].mResourceID != 0 
												&& Global.mInterClient.mItemDesp2[item.mTypeID].mResourceID < 1000)
											{
												if(!mUIMsgRec._ChatMessage.ItemTypeid.Contains(item.mTypeID)
													|| !mUIMsgRec._ChatMessage.ItemPosition.Contains(item.mPosition))
												{
													mUIMsgRec._ChatMessage.ItemTypeid.Add(item.mTypeID);
													mUIMsgRec._ChatMessage.ItemPosition.Add(item.mPosition);
												}
											}
										}
										else
										{
											if(Global.mInterClient.mItemDesp2[item.mTypeID].mResourceID > 1000)
											{
												if(!mUIMsgRec._ChatMessage.ItemTypeid.Contains(item.mTypeID)
													|| !mUIMsgRec._ChatMessage.ItemPosition.Contains(item.mPosition))
												{
													mUIMsgRec._ChatMessage.ItemTypeid.Add(item.mTypeID);
													mUIMsgRec._ChatMessage.ItemPosition.Add(item.mPosition);
												}
											}
										}
									}
									else
									{
										if(!mUIMsgRec._ChatMessage.ItemTypeid.Contains(item.mTypeID)
											|| !mUIMsgRec._ChatMessage.ItemPosition.Contains(item.mPosition))
										{
											mUIMsgRec._ChatMessage.ItemTypeid.Add(item.mTypeID);
											mUIMsgRec._ChatMessage.ItemPosition.Add(item.mPosition);
										}
									}
								}
							}
						}
					}
				}
			}
			
		}
	}

	/// <summary>
	/// Builds the effect for an extended skill message; its resID equals skill_type_id. Type 105
	/// also plays sound 3001 at full volume.
	/// </summary>
	void processUseSkill_Ex(System.Object param)
	{
		Dictionary<System.Object,System.Object> d = param as Dictionary<System.Object,System.Object>;
		if(d != null)
		{
			Eff eff = new Eff();
			
			eff.skill_type = (int)d["skill_type_id"];
			eff.skill_type2 = (int)d["skill_type_id2"];
			eff.paramID = (UInt32)d["tagetID"];
			eff.resID = (int)d["skill_type_id"];
			eff.turnDir = (int)d["turnDir"];
			eff.ownerID = (UInt32)d["srcid"];
			eff.paramX = (int)d["paramX"];
			eff.paramY = (int)d["paramY"];		
			
			DisplayObjectPlayer player = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(eff.ownerID);
			DisplayEffect effobj = DisplayEffectFactory.BuildEffect(eff);
            if (eff.skill_type == 105)
            {
				_SkillSound.audio.volume = 1f;
				_SkillSound.PlaySound(3001);
            }
   
			if(effobj != null)
			{
				DisplayMap.mEffectManager.AddEffect(effobj);
			}
		}

	}
	
	/// <summary>
	/// Adds the LaunchedMount effect (type 10000) on the main character. It does so only when param
	/// is the main character's id and its mMount is at least 3.
	/// </summary>
	public void processLaunchedMount(System.Object param)
	{
		//不是骑在马上
		if(Global.mInterClient.mMainCharacter == null
          || Global.mInterClient.mMainCharacter.mID != (uint)param
          || Global.mInterClient.mMainCharacter.mMount < 3)
		{
			return;
		}

		Eff meff = new Eff();
		meff.skill_name = "LaunchedMount";
		meff.skill_type = 10000;
		meff.ownerID = (uint)param;
		meff.paramID = (uint)param;
		DisplayEffect eff = DisplayEffectFactory.BuildEffect(meff);

		if(eff != null)
		{
			DisplayMap.mEffectManager.AddEffect(eff);
		}

	}
	
	/// <summary>
	/// Rebuilds the name of a type 501 or 999 ghost after a PK state change.
	/// </summary>
	void processPKstate_Effect (System.Object param)
	{
		if(DisplayMap.mLayerMid == null || Global.mInterClient.mMap == null || Global.mInterClient.mMap.mGhosts == null)
		{
			return;
		}

		if(Global.mInterClient.mMap.mGhosts.ContainsKey(((UInt32)param).ToString()))
		{
            InterGhost go = Global.mInterClient.mMap.mGhosts[((UInt32)param).ToString()];

			if(go.mType == 501 || go.mType == 999)
			{
				DisplayObjectPlayer player =(DisplayObjectPlayer)(DisplayMap.mLayerMid.find_object(((UInt32)param)));
				
				if(player != null)
				{
					DisplayMap.SetGhostName(go, player);
				}
			}
		}
		
	}
	
	/// <summary>
	/// Handles a death, and only while a main character exists. The victim's HP is set to 0. If the
	/// victim is the main character and its mState is not already 7, a gender-dependent sound plays
	/// before die() runs.
	/// </summary>
	void processDie (System.Object param)
	{
		Dictionary<System.Object,System.Object> d = param as Dictionary<System.Object,System.Object>;
		
		if(d != null && DisplayMap.mTarget != null)
		{
			DisplayObjectPlayer player = DisplayMap.mLayerMid.find_object((UInt32)d["srcid"]) as DisplayObjectPlayer;

			if(player != null)
			{
				// attacker arrives as a boxed int and is converted to UInt32 before the lookup.
				UInt32 uid = Convert.ToUInt32((int)d["attacker"]);
				DisplayObjectPlayer att = DisplayMap.mLayerMid.find_object(uid) as DisplayObjectPlayer;
				// Damage numbers appear only when change is nonzero and the victim is not type
				// 507. The main character must also be the attacker or the victim, or a summon of
				// the main character must be either one.
				if(player.mObjectType != 507 &&(int)d["change"] != 0)
				{
					
					if( (DisplayMap.mTarget != null && uid ==  DisplayMap.mTarget.mParam) || 
						(DisplayMap.mTarget != null && ((UInt32)d["srcid"]) ==  DisplayMap.mTarget.mParam) || 
						(att!=null && att.mIsMainSlave == 1) || (player.mIsMainSlave  ==1) )
					{
						player.Add_Injury((int)d["change"],player.mParam,true,301);

						// UI message 13312 is sent when the main character killed a type 501 or
						// when the victim is the main character.
						if((uid == DisplayMap.mTarget.mParam && player.mObjectType == 501) || player.mIsMain == 1)
						{
							Msgparam injuryMsg = new Msgparam();
							injuryMsg.msgType = 13312;
							Global.mUIReceive.SendMessage("uiToui",injuryMsg);
						}
													
						// If the main character was mount-ready, mounting is blocked for 5.5
						// seconds. In action 11 or 12, the LaunchedMount effect plays and the
						// shadow is shown again.
						if(player.mIsMain == 1)
						{
							if(player.mMountReady)
							{
								StartMountTimer();
	                            if (player.mPlayer.Action == 11 || player.mPlayer.Action == 12)
	                            {
	                                processLaunchedMount(player.mParam);
	                                player.ShadowTK2D.SetActive(true);
	                            }
							}
						}
					}

				}
				player.SetHP(0,0);

				if(player.mParam == Global.mInterClient.mMainCharacter.mID && player.mState != 7 )
				{
					if(_mHeroSound!=null ){
						if(Global.mInterClient.mMainCharacter.mGender == 200)
						{
							_mHeroSound.audio.volume = 0.5f;
							_mHeroSound.PlaySound(152);
						}
						else
						{
							_mHeroSound.audio.volume = 0.5f;
							_mHeroSound.PlaySound(153);
						}
					}

				}

				player.die();
				
				// The main character's death: a nonzero mOptionAutoAlive shows the auto-relive
				// alert, while 0 opens the self-relive UI and stops auto fight. Movement stops in
				// both cases.
				if(player.mParam == Global.mInterClient.mMainCharacter.mID)
				{
					//自动回城复活
					if(Global.mInterClient.mMap.mOptionAutoAlive != 0)
					{
						Global.Alert(PromptString.cRecverAutoRelive);
					}
					else
					{
						Msgparam msg = new Msgparam();
						msg.msgType = ModeCommand.GAME_UI_MAIN_UI_SELF_RELIVE;
						Global.mUIReceive.SendMessage("uiToui",msg);
						
						DisplayMap.mAutoFightState = 0;
					}
					DisplayMap.mTarget.StopMove();
				}
				else
				{	
					// Another object died. If it was the attack target, the target is dropped, the
					// other-player panel is closed and, with auto fight on, target search
					// restarts. With no attack target, search restarts only in auto fight state 1.
					if(DisplayMap.mTarget.AttackTarget != null)
					{
						if((UInt32)d["srcid"] == DisplayMap.mTarget.AttackTarget.mParam)
						{
							DisplayMap.mStartAutoFight = false;
							
							DisplayMap.mTarget.AttackTarget = null;
							DisplayMap.mLastFindTargetID = 0;
							//关闭查看他人面板，防止死尸没消除
							mUIMsgRec.OplayerS.OpenOtherPlayer(false);

							if(DisplayMap.mAutoFightState != 0)
							{
								DisplayMap.mStartFindTarget = true;
							}
						}
					}
					else{//是自动攻击
						DisplayMap.mStartAutoFight = false;
						if(DisplayMap.mAutoFightState == 1)
						{
							DisplayMap.mStartFindTarget = true;
						}
					}

                    
                    // A pending one-shot attack is cleared, resetting skill 100 the same way as a
                    // map change does.
                    if (DisplayMap.mOneAttack)
                    {
                        if (DisplayMap.mOneSkill == 100 && Global.mInterClient.mMainCharacter.mJob != 100)
                        {
                            DisplayMap.mOneSkill = 0;
                        }

                        DisplayMap.mOneAttack = false;
                    }
				}
			}
		}
	}
	
	/// <summary>
	/// Revival. For the main character, movement stops and the UI gets RELIVE_END. Type 502 objects
	/// not in mState 7 only get isRelive set. All others have their cloth, weapon, wing, mount and
	/// effect sprites reset to default and hidden before relive(), so old equipment is not drawn on
	/// the revived body.
	/// </summary>
	void processRelive (System.Object param)
	{
		Dictionary<System.Object,System.Object> d = param as Dictionary<System.Object,System.Object>;

		if(d != null && DisplayMap.mTarget != null)
		{
			UInt32 uid= System.Convert.ToUInt32(d["srcid"]);
			DisplayObjectPlayer player =(DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(uid);
			if(player != null)
			{

				if(uid == Global.mInterClient.mMainCharacter.mID)
				{
					DisplayMap.mTarget.StopMove();
					Msgparam msg = new Msgparam();
					msg.msgType = ModeCommand.GAME_UI_MAIN_UI_SELF_RELIVE_END;
					Global.mUIReceive.SendMessage("uiToui",msg);
				}
				
				
				if(player.mObjectType == 502 && player.mState != 7)
				{
					player.isRelive = true;
				}
				else
				{
					if(player.Clothing_sprite != null)
					{
						player.Clothing_sprite.Collection = DisplayMap.GameItem;
						player.Clothing_sprite.SetSprite("default");
						player.Clothing_sprite.gameObject.SetActive(false);	
					}

					if(player.Weapon_sprite != null)
					{
						player.Weapon_sprite.Collection = DisplayMap.GameItem;
						player.Weapon_sprite.SetSprite("default");
						player.Weapon_sprite.gameObject.SetActive(false);
					}
					if(player.Wing_sprite != null)
					{
						player.Wing_sprite.Collection = DisplayMap.GameItem;
						player.Wing_sprite.SetSprite("default");
						player.Wing_sprite.gameObject.SetActive(false);
					}
					if(player.Mount_sprite != null)
					{
						player.Mount_sprite.Collection = DisplayMap.GameItem;
						player.Mount_sprite.SetSprite("default");
						player.Mount_sprite.gameObject.SetActive(false);
					}
					if(player.mEffect!=null){
						player.mEffect.Collection = DisplayMap.GameItem;
						player.mEffect.SetSprite("default");
						player.mEffect.gameObject.SetActive(false);
					}
					player.relive();
				}


			}
		}

		
	}


	
	/// <summary>
	/// Applies damage in two steps: first the auto-hook break rule, then the HP bar, hurt
	/// animation, damage numbers and hurt sound.
	/// </summary>
	private void ProcessInjury(System.Object param)
	{
		Dictionary<System.Object,System.Object> d = param as Dictionary<System.Object,System.Object>;
		
		if(d != null && DisplayMap.mTarget != null)
		{
			UInt32 src = (UInt32)d["srcid"];
			int newhp = (int)d["newhp"];
			int change = (int)d["change"];
			int flags = (int)d["flags"];
			UInt32 att = System.Convert.ToUInt32((int)d["attacker"]);

			// Auto-hook break in auto fight state 1. The main character must be at half HP or less
			// (500 of 1000 gives 0.5), on a map whose id contains none of fb4, pk or lwc, with
			// PlayerPrefs hook9 set to 1, and hit by a type 501 ghost. Then hooking stops, and
			// StartHook restarts it 1 second later. CancelInvoke first drops any restart already
			// scheduled, so repeated hits only postpone it.
			if(DisplayMap.mAutoFightState == 1 && src == DisplayMap.mTarget.mParam)
			{
				if((float)newhp / (float)Global.mInterClient.mMainCharacter.mMaxHp <= 0.5f)
				{
					if(Global.mInterClient != null && Global.mInterClient.mMap != null
					   && !Global.mInterClient.mMap.mMap_ID.Contains("fb4")
					   && !Global.mInterClient.mMap.mMap_ID.Contains("pk")
					   && !Global.mInterClient.mMap.mMap_ID.Contains("lwc")
					     )
					{
						if(PlayerPrefs.HasKey("hook9") && PlayerPrefs.GetInt("hook9") == 1)
						{
							if(Global.mInterClient.mMap.mGhosts.ContainsKey(att.ToString()))
							{
								if(Global.mInterClient.mMap.mGhosts[att.ToString()].mType == 501)
								{
									_hookController.StopHook();
									_hookController.AutoUseRandomItem(false);
									CancelInvoke("StartHook");
									Invoke("StartHook",1f);
								}
							}
						}
					}
				}
			}
			{
				// The HP bar uses the message's newhp against the stored max, or 0 when the ghost
				// is marked dead. Damage numbers follow the same who-is-involved rule as
				// processDie, and flags is passed through to Add_Injury.
				DisplayObjectPlayer player =(DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(src);
				
				if(player != null)
				{
					if(Global.mInterClient.mMap.mGhosts.ContainsKey(src.ToString()))
					{
						InterGhost go = Global.mInterClient.mMap.mGhosts[src.ToString()];
						
						if(go.mDead > 0)
						{
							player.SetHP(0,0);
						}
						else
						{
							player.SetHP(newhp,go.mMaxHp);
						}
						player.injury();
						DisplayObjectPlayer attacker = (DisplayObjectPlayer)(DisplayMap.mLayerMid.find_object(att));
						
						if(att == DisplayMap.mTarget.mParam || src == DisplayMap.mTarget.mParam ||
							(attacker != null && attacker.mIsMainSlave == 1) || player.mIsMainSlave == 1)
						{
							player.Add_Injury(change,att,false,flags);
							
							if(player.mIsMain == 1)
							{
								// As in processDie, being hit while mount-ready blocks mounting
								// for 5.5 seconds and may play the LaunchedMount effect.
								if(player.mMountReady)
								{
									StartMountTimer();
                                    if (player.mPlayer.Action == 11 || player.mPlayer.Action == 12)
                                    {
                                        processLaunchedMount(player.mParam);

                                        if (player.mObjectType == 501 || player.mIsMain == 1)
                                        {
                                            player.ShadowTK2D.SetActive(true);
                                        }
                                    }
								}

							}

						}
						
						// The main character plays hurt sound 150 for gender value 200 and 151
						// otherwise. The volume is set on _mHeroSound, which a map change assigns
						// to the main character as player._mHeroSound.
						if(player.mParam == Global.mInterClient.mMainCharacter.mID && player!=null && _mHeroSound!=null)
						{
							if(Global.mInterClient.mMainCharacter.mGender == 200)
							{
								_mHeroSound.audio.volume = 1f;
								player._mHeroSound.PlaySound(150);
							}
							else
							{
								_mHeroSound.audio.volume = 1f;
								player._mHeroSound.PlaySound(151);
							}
						}
						
					}
				}	
			}
		}
	}

	/// <summary>
	/// Invoke target used by the auto-hook break in ProcessInjury.
	/// </summary>
	void StartHook()
	{
		_hookController.BeginHook();
	}
	
	/// <summary>
	/// Applies one status change. The param is a dictionary with string keys, unlike most handlers.
	/// The status id in the message selects the entry, but the entry stored in the ghost's mStatus
	/// is used instead of the message's copy. A positive dura applies it through Buff_Hander in
	/// change mode. Otherwise the visual flags tied to ids 0, 1, 5 and 20 are cleared and, for the
	/// main character, the buff icon is removed. A status id missing from mStatus changes nothing.
	/// </summary>
	void processPlayer_BuffChange(System.Object param)
	{
		Dictionary<string,System.Object> d = param as Dictionary<string,System.Object>;
		
		if(d != null)
		{
			UInt32 ID = (UInt32)d["ID"];
			
			if(ID != 0 && DisplayMap.mLayerMid != null)
			{
				lock(Global.mInterClient.mMap.mGhosts)
				{
					if(Global.mInterClient.mMap.mGhosts.ContainsKey(ID.ToString()))
					{
						InterGhost ig = null;
						ig = Global.mInterClient.mMap.mGhosts[ID.ToString()];
						
						if(ig != null)
						{
							InterStatus ns = (InterStatus)d["status"];
							bool ismain = false;
							if(DisplayMap.mTarget != null && ig.mID == DisplayMap.mTarget.mParam)
							{
								ismain = true;
							}
							DisplayPixesObject obj = DisplayMap.mLayerMid.find_object(ID);
							
							if(obj != null)
							{
								bool mMofadun = false;
								int temp_buff_s_id = ns.id;
								uint curTime = Global.getTime() / 1000;
								if(ig.mStatus.ContainsKey(ns.id))
								{
									ns = (InterStatus)ig.mStatus[ns.id];
									if(ns != null&&ns.dura > 0)
									{
										mMofadun = Buff_Hander(ismain,temp_buff_s_id,ns,obj,mMofadun,true);
									}
									else
									{
										if(ns!=null){
											switch (temp_buff_s_id)
											{
												case 0: obj.mMofadun	  = false;break;
												case 1: obj.mAlphaColor	  = false;break;
												case 5: obj.mGreenColor	  = false;break;
												case 20: obj.mGrayColor	  = false;obj.mPetrifaction = false;break;
												default:break;
											}
											if(ismain)
											{
												Buff.RemoveBuffItem(temp_buff_s_id);
											}
										}
									}

								}
								
								// Buff_Hander returns true only when status 0 has just turned on;
								// the skill412 effect is then played at the object's pixel
								// position.
								if(mMofadun)
								{
									Dictionary<System.Object,System.Object> d2 = new Dictionary<System.Object, object>();
									
									d2["skill_name"] = "skill412";
									d2["skill_type"] = 412;
									d2["paramID"] = obj.mParam;
									d2["resID"] = 0;
									d2["ownerID"] = obj.mParam;
									d2["paramX"] = obj.mPixelPositionX;
									d2["paramY"] = obj.mPixelPositionY;
									
									processPlay_Effect(d2);
								}
							}
							//主角buff状态
							if(ismain)
							{
								Buff.InitOver();
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies one active status to an object. For the main character it updates (ChangeBuff true)
	/// or creates the buff icon and its tooltip; the icon name comes first, and several ids can
	/// share one icon. Ids 1, 5 and 20 also set visual flags on any object. For id 0 it returns
	/// true only when the object's mMofadun was off and is now on. Every other id returns the
	/// mMofadun value passed in. Unlisted ids, such as 26 or 36 to 39, do nothing.
	/// </summary>
	bool Buff_Hander(bool isMain,int i,InterStatus ns,DisplayPixesObject obj,bool mMofadun,bool ChangeBuff )
	{
		switch (i)
		{
			case 0: 
			
			#region 0-30 Status
			if(obj.mMofadun)
			{
				mMofadun = false;
			}
			else
			{
				mMofadun = true;
				obj.mMofadun = true;
			}

			if(isMain)
			{
					if(ChangeBuff)
						Buff.BuffItemChange("buff0",i,PromptString.cStatusFashenlindun,ns.dura);
					else
						Buff.CreateBuffItem("buff0",i,PromptString.cStatusFashenlindun,ns.dura);}
					break;
			case 1: 
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff2",i,PromptString.cStatusYingshen,ns.dura);//隐身
						else
							Buff.CreateBuffItem("buff2",i,PromptString.cStatusYingshen,ns.dura);//隐身
					}
					obj.mAlphaColor =true;
					break;
			case 2: 
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff13",i,PromptString.cStatusMoshenpihu,ns.dura);
						else
							Buff.CreateBuffItem("buff13",i,PromptString.cStatusMoshenpihu,ns.dura);
					}
					break;
			case 3: 
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff8",i,PromptString.cStatusDoushenpihu,ns.dura);
						else
							Buff.CreateBuffItem("buff8",i,PromptString.cStatusDoushenpihu,ns.dura);
					}
					break;
			case 4: 
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff15",i,PromptString.cStatusZhongdu ,ns.dura);
						else
							Buff.CreateBuffItem("buff15",i,PromptString.cStatusZhongdu ,ns.dura);
					}
					break;
			case 5:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff15",i,PromptString.cStatusZhongduJianshaofangyu,ns.dura);
						else
							Buff.CreateBuffItem("buff15",i,PromptString.cStatusZhongduJianshaofangyu,ns.dura);
					}
					obj.mGreenColor = true;
					break;
			case 6:
					if(isMain)
					{
						string ss = PromptString.cStatusHuifuHPMP;
						// param packs two bytes: bits 8 to 15 hold the HP amount and bits 0 to 7
						// the MP amount. For example, param 7690 (0x1E0A) gives HP 30 and MP 10.
						int b = (ns.param >> 0) & 0xFF;
						int a = (ns.param >> 8) & 0xFF;
						ss = ss 	+ "\n" + PromptString.cStatusHuifuHP + " " + a.ToString() + " " + PromptString.cItemTipDian;
						ss = ss 	+ "\n" + PromptString.cStatusHuifuMP + " " + b.ToString() + " " + PromptString.cItemTipDian;
						if(ChangeBuff)
							Buff.BuffItemChange("buff16",i,ss,ns.dura);
						else
							Buff.CreateBuffItem("buff16",i,ss,ns.dura);

					}
					break;
			case 7:
					if(isMain){
						// Percent tooltips divide param by 100 and print one decimal, so param
						// 1250 shows 12.5%. Ids 13 and 15 use the same rule, while id 17 prints
						// param itself.
						if(ChangeBuff)
							Buff.BuffItemChange("buff10",i,PromptString.cStatusExpMul + Convert.ToDouble(ns.param / 100f).ToString("0.0") + "%",ns.dura);
						else
							Buff.CreateBuffItem("buff10",i,PromptString.cStatusExpMul + Convert.ToDouble(ns.param / 100f).ToString("0.0") + "%",ns.dura);
					}
					break;
			case 8:
					if(isMain){
					if(ChangeBuff)
						Buff.BuffItemChange("buff8",i,PromptString.cStatusACAdd + ns.param + PromptString.cItemTipDian,ns.dura);
					else
						Buff.CreateBuffItem("buff8",i,PromptString.cStatusACAdd + ns.param + PromptString.cItemTipDian,ns.dura);
					}
					break;
			case 9:
					if(isMain){
					if(ChangeBuff)
						Buff.BuffItemChange("buff13",i,PromptString.cStatusMACAdd + ns.param + PromptString.cItemTipDian,ns.dura);
					else
						Buff.CreateBuffItem("buff13",i,PromptString.cStatusMACAdd + ns.param + PromptString.cItemTipDian,ns.dura);
					}
					break;
			case 10:
					if(isMain){
					if(ChangeBuff)
						Buff.BuffItemChange("buff9",i,PromptString.cStatusDCAdd + ns.param + PromptString.cItemTipDian,ns.dura);
					else
						Buff.CreateBuffItem("buff9",i,PromptString.cStatusDCAdd + ns.param + PromptString.cItemTipDian,ns.dura);
					}
					break;
			case 11:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff12",i,PromptString.cStatusMCAdd + ns.param + PromptString.cItemTipDian,ns.dura);
						else
							Buff.CreateBuffItem("buff12",i,PromptString.cStatusMCAdd + ns.param + PromptString.cItemTipDian,ns.dura);
					}
					break;
			case 12:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff6",i,PromptString.cStatusSCAdd + ns.param + PromptString.cItemTipDian,ns.dura);
						else
							Buff.CreateBuffItem("buff6",i,PromptString.cStatusSCAdd + ns.param + PromptString.cItemTipDian,ns.dura);
					}
					break;
			case 13:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff9",i,PromptString.cStatusMonDropAddProb + Convert.ToDouble(ns.param / 100f).ToString("0.0") + "%",ns.dura);
						else
							Buff.CreateBuffItem("buff9",i,PromptString.cStatusMonDropAddProb + Convert.ToDouble(ns.param / 100f).ToString("0.0") + "%",ns.dura);
					}
					break;
			case 14:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff5",i,PromptString.cStatusPaoDian,ns.dura);
						else
							Buff.CreateBuffItem("buff5",i,PromptString.cStatusPaoDian,ns.dura);
					}
					break;
			case 15:
					if(isMain){
					if(ChangeBuff)
						Buff.BuffItemChange("buff1",i,PromptString.cStatusWudi + Convert.ToDouble(ns.param / 100f).ToString("0.0") + "%",ns.dura);
					else
						Buff.CreateBuffItem("buff1",i,PromptString.cStatusWudi + Convert.ToDouble(ns.param / 100f).ToString("0.0") + "%",ns.dura);
					}
					break;

			case 16:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff2",i,PromptString.cStatusYingshengBig,ns.dura);
						else
							Buff.CreateBuffItem("buff2",i,PromptString.cStatusYingshengBig,ns.dura);
					}
					break;
			case 17:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff21",i,PromptString.cStatusSiwangwupingbaohu + Convert.ToDouble(ns.param).ToString("0.0") + "%",ns.dura);
						else
							Buff.CreateBuffItem("buff21",i,PromptString.cStatusSiwangwupingbaohu + Convert.ToDouble(ns.param).ToString("0.0") + "%",ns.dura);
					}
					break;
			case 18:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff18",i,PromptString.cStatusPKDown1 + ns.param + PromptString.cStatusPKDown2,ns.dura);
						else
							Buff.CreateBuffItem("buff18",i,PromptString.cStatusPKDown1 + ns.param + PromptString.cStatusPKDown2,ns.dura);
					}
					break;
			case 19:
					if(isMain){
						string tips =PromptString.cStatusQiseshendan;
						// Each range scales the client's per-step minimum and maximum by param: a
						// base of 3 to 5 with param 2 reads 6-10. The HP and MP max percentages
						// are base plus gap × param; for example, base 5, gap 2 and param 3 give
						// 11%.
						tips = tips 	+ "\n" + PromptString.cStatusQiseshendanAC   
								+ (Global.mInterClient.mStatusQiseshendanAC * ns.param).ToString()+"-"+(Global.mInterClient.mStatusQiseshendanACMax * ns.param).ToString();

						tips = tips 	+ "\n" + PromptString.cStatusQiseshendanMAC
								+ (Global.mInterClient.mStatusQiseshendanMAC * ns.param).ToString()+"-"+(Global.mInterClient.mStatusQiseshendanMACMax * ns.param).ToString();

						tips = tips 	+ "\n" + PromptString.cStatusQiseshendanDC
								+ (Global.mInterClient.mStatusQiseshendanDC * ns.param).ToString()+"-"+(Global.mInterClient.mStatusQiseshendanDCMax * ns.param).ToString();

						tips = tips 	+ "\n" + PromptString.cStatusQiseshendanMC
								+ (Global.mInterClient.mStatusQiseshendanMC * ns.param).ToString()+"-"+(Global.mInterClient.mStatusQiseshendanMCMax * ns.param).ToString();

						tips = tips 	+ "\n" + PromptString.cStatusQiseshendanSC
								+ (Global.mInterClient.mStatusQiseshendanSC * ns.param).ToString()+"-"+(Global.mInterClient.mStatusQiseshendanSCMax * ns.param).ToString();
						


						int HPad = Global.mInterClient.mStatusQiseshendanHpmaxBase + Global.mInterClient.mStatusQiseshendanHpmaxGap * ns.param;
						tips = tips 	+ "\n" + PromptString.cStatusQiseshendanHPMax
								+ HPad.ToString() + "%";

						int MPad = Global.mInterClient.mStatusQiseshendanMpmaxBase + Global.mInterClient.mStatusQiseshendanMpmaxGap * ns.param;
						tips = tips 	+ "\n" + PromptString.cStatusQiseshendanMPMax
								+ MPad.ToString() + "%";
		
						if(ChangeBuff)
							Buff.BuffItemChange("buff20",i,tips,ns.dura);
						else
							Buff.CreateBuffItem("buff20",i,tips,ns.dura);
					}
					break;
			case 20:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff11",i,PromptString.cStatusMabi,ns.dura);
						else
							Buff.CreateBuffItem("buff11",i,PromptString.cStatusMabi,ns.dura);}
					obj.mPetrifaction = true;
					obj.mGrayColor = true;
					break;
			case 21:
					if(isMain)//元神护体
					{

					// Ids 21, 22 and 25 build the same scaled ranges from their own client
					// constants; id 25 adds an HP line scaled by param.
					string tips=PromptString.cStatusYuanshenhuti;
					tips = tips 	+ "\n" + PromptString.cStatusQiseshendanAC   
							+ (Global.mInterClient.mStatusYuanshenhutiAC * ns.param).ToString()+"-"+(Global.mInterClient.mStatusYuanshenhutiACMax * ns.param).ToString();

						tips = tips 	+ "\n" + PromptString.cStatusQiseshendanMAC
								+ (Global.mInterClient.mStatusYuanshenhutiMAC * ns.param).ToString()+"-"+(Global.mInterClient.mStatusYuanshenhutiMACMax * ns.param).ToString();

						tips = tips 	+ "\n" + PromptString.cStatusQiseshendanDC
								+ (Global.mInterClient.mStatusYuanshenhutiDC * ns.param).ToString()+"-"+(Global.mInterClient.mStatusYuanshenhutiDCMax * ns.param).ToString();

						tips = tips 	+ "\n" + PromptString.cStatusQiseshendanMC
								+ (Global.mInterClient.mStatusYuanshenhutiMC * ns.param).ToString()+"-"+(Global.mInterClient.mStatusYuanshenhutiMCMax * ns.param).ToString();

						tips = tips 	+ "\n" + PromptString.cStatusQiseshendanSC
								+ (Global.mInterClient.mStatusYuanshenhutiSC * ns.param).ToString()+"-"+(Global.mInterClient.mStatusYuanshenhutiSCMax * ns.param).ToString();

						if(ChangeBuff)
							Buff.BuffItemChange("buff3",i,tips,ns.dura);
						else
							Buff.CreateBuffItem("buff3",i,tips,ns.dura);
					}
					break;
			case 22:
					if(isMain)//霸气护体
					{
						string tips="霸气护体";
						tips = tips 	+ "\n" + PromptString.cStatusQiseshendanAC   
								+ (Global.mInterClient.mStatusBaqihutiAC * ns.param).ToString()+"-"+(Global.mInterClient.mStatusBaqihutiACMax * ns.param).ToString();

						tips = tips 	+ "\n" + PromptString.cStatusQiseshendanMAC
								+ (Global.mInterClient.mStatusBaqihutiMAC * ns.param).ToString()+"-"+(Global.mInterClient.mStatusBaqihutiMACMax * ns.param).ToString();

						tips = tips 	+ "\n" + PromptString.cStatusQiseshendanDC
								+ (Global.mInterClient.mStatusBaqihutiDC * ns.param).ToString()+"-"+(Global.mInterClient.mStatusBaqihutiDCMax * ns.param).ToString();

						tips = tips 	+ "\n" + PromptString.cStatusQiseshendanMC
								+ (Global.mInterClient.mStatusBaqihutiMC * ns.param).ToString()+"-"+(Global.mInterClient.mStatusBaqihutiMCMax * ns.param).ToString();

						tips = tips 	+ "\n" + PromptString.cStatusQiseshendanSC
								+ (Global.mInterClient.mStatusBaqihutiSC * ns.param).ToString()+"-"+(Global.mInterClient.mStatusBaqihutiSCMax * ns.param).ToString();

						if(ChangeBuff)
							Buff.BuffItemChange("buff3",i,tips,ns.dura);
						else
							Buff.CreateBuffItem("buff3",i,tips,ns.dura);
					}
					break;
			case 23:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff4",i,"增加生命值:" + ns.param,ns.dura);
						else
							Buff.CreateBuffItem("buff4",i,"增加生命值:" + ns.param,ns.dura);
					}
					break;
			case 24:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff12",i,"增加魔法值:" + ns.param,ns.dura);
						else
							Buff.CreateBuffItem("buff12",i,"增加魔法值:" + ns.param,ns.dura);
					}
					break;
			case 25:
					if(isMain){//会员
						
						string tips="会员护体";
						tips = tips 	+ "\n" + PromptString.cStatusQiseshendanAC   
								+ (Global.mInterClient.mStatusVipAC * ns.param).ToString()+"-"+(Global.mInterClient.mStatusVipACMax * ns.param).ToString();

						tips = tips 	+ "\n" + PromptString.cStatusQiseshendanMAC
								+ (Global.mInterClient.mStatusVipMAC * ns.param).ToString()+"-"+(Global.mInterClient.mStatusVipMACMax * ns.param).ToString();

						tips = tips 	+ "\n" + PromptString.cStatusQiseshendanDC
								+ (Global.mInterClient.mStatusVipDC * ns.param).ToString()+"-"+(Global.mInterClient.mStatusVipDCMax * ns.param).ToString();

						tips = tips 	+ "\n" + PromptString.cStatusQiseshendanMC
								+ (Global.mInterClient.mStatusVipMC * ns.param).ToString()+"-"+(Global.mInterClient.mStatusVipMCMax * ns.param).ToString();

						tips = tips 	+ "\n" + PromptString.cStatusQiseshendanSC
								+ (Global.mInterClient.mStatusVipSC * ns.param).ToString()+"-"+(Global.mInterClient.mStatusVipSCMax * ns.param).ToString();
						tips = tips + "\n增加生命值:" + (Global.mInterClient.mStatusVipHp *ns.param).ToString();
						if(ChangeBuff)
							Buff.BuffItemChange("buff3",i,tips,ns.dura);
						else
							Buff.CreateBuffItem("buff3",i,tips,ns.dura);
					}
					break;
			case 27:
					if(isMain)//多倍攻击
					{
						// Multiplier tooltips show param / 10000 + 1 with two decimals, so param
						// 5000 shows 1.50. Ids 40 and 41 use the same rule.
						if(ChangeBuff)
							Buff.BuffItemChange("buff7",i,"多倍攻击:" + Convert.ToDouble(ns.param / 10000f + 1).ToString("0.00") + "倍",ns.dura);
						else
							Buff.CreateBuffItem("buff7",i,"多倍攻击:" + Convert.ToDouble(ns.param / 10000f + 1).ToString("0.00") + "倍",ns.dura);
					}
					break;
			case 28:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff4",i,"宝石精华增加生命值:" + ns.param,ns.dura);
						else
							Buff.CreateBuffItem("buff4",i,"宝石精华增加生命值:" + ns.param,ns.dura);
					}
					break;
			case 29:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff8",i,"宝石精华增加物理防御:" + ns.param,ns.dura);
						else
							Buff.CreateBuffItem("buff8",i,"宝石精华增加物理防御:" + ns.param,ns.dura);
					}
					break;
			case 30:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff13",i,"宝石精华增加魔法防御:" + ns.param,ns.dura);
						else
							Buff.CreateBuffItem("buff13",i,"宝石精华增加魔法防御:" + ns.param,ns.dura);
					}
					break;
			#endregion
			#region 31 - EndStatus

			case 31:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff9",i,"宝石精华增加物理攻击:" + ns.param,ns.dura);
						else
							Buff.CreateBuffItem("buff9",i,"宝石精华增加物理攻击:" + ns.param,ns.dura);
					}
					break;
			case 32:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff12",i,"宝石精华增加魔法攻击:" + ns.param,ns.dura);
						else
							Buff.CreateBuffItem("buff12",i,"宝石精华增加魔法攻击:" + ns.param,ns.dura);
					}
					break;
			case 33:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff6",i,"宝石精华增加道术攻击:" + ns.param,ns.dura);
						else
							Buff.CreateBuffItem("buff6",i,"宝石精华增加道术攻击:" + ns.param,ns.dura);
					}
					break;
			case 34:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff5",i,"经验宝石打怪经验加成30%",ns.dura);
						else
							Buff.CreateBuffItem("buff5",i,"经验宝石打怪经验加成30%",ns.dura);
					}
					break;
			case 35:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff17",i,"经验宝石未激活，请穿戴在身上.:" + ns.param,ns.dura);
						else
							Buff.CreateBuffItem("buff17",i,"经验宝石未激活，请穿戴在身上.:" + ns.param,ns.dura);}
					break;
			case 40:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff22",i,"全属性提升:" + Convert.ToDouble(ns.param / 10000f + 1).ToString("0.00") + "倍",ns.dura);
						else
							Buff.CreateBuffItem("buff22",i,"全属性提升:" + Convert.ToDouble(ns.param / 10000f + 1).ToString("0.00") + "倍",ns.dura);
					}
					break;
			case 41:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff22",i,"全属性提升:" + Convert.ToDouble(ns.param / 10000f + 1).ToString("0.00") + "倍",ns.dura);
						else
							Buff.CreateBuffItem("buff22",i,"全属性提升:" + Convert.ToDouble(ns.param / 10000f + 1).ToString("0.00") + "倍",ns.dura);
					}
					break;
			case 42:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff8",i,"最大物防提升:" + ns.param + PromptString.cItemTipDian + "\n最小物防提升:" + ns.param + PromptString.cItemTipDian,ns.dura);
						else
							Buff.CreateBuffItem("buff8",i,"最大物防提升:" + ns.param + PromptString.cItemTipDian + "\n最小物防提升:" + ns.param + PromptString.cItemTipDian,ns.dura);
					}
					break;
			case 43:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff13",i,"最大魔防提升:" + ns.param + PromptString.cItemTipDian+  "\n最小魔防提升:" + ns.param + PromptString.cItemTipDian,ns.dura);
						else
							Buff.CreateBuffItem("buff13",i,"最大魔防提升:" + ns.param + PromptString.cItemTipDian+  "\n最小魔防提升:" + ns.param + PromptString.cItemTipDian,ns.dura);
					}
					break;
			case 44:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff9",i,"最大物攻提升:" + ns.param + PromptString.cItemTipDian+  "\n最小物攻提升:" + ns.param + PromptString.cItemTipDian,ns.dura);
						else
							Buff.CreateBuffItem("buff9",i,"最大物攻提升:" + ns.param + PromptString.cItemTipDian+  "\n最小物攻提升:" + ns.param + PromptString.cItemTipDian,ns.dura);
					}
					break;
			case 45:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff12",i,"最大魔攻提升:" + ns.param + PromptString.cItemTipDian+  "\n最小魔攻提升:" + ns.param + PromptString.cItemTipDian,ns.dura);
						else
							Buff.CreateBuffItem("buff12",i,"最大魔攻提升:" + ns.param + PromptString.cItemTipDian+  "\n最小魔攻提升:" + ns.param + PromptString.cItemTipDian,ns.dura);
					}
					break;
			case 46:
					if(isMain){
						if(ChangeBuff)
							Buff.BuffItemChange("buff6",i,"最大道攻提升:" + ns.param + PromptString.cItemTipDian+  "\n最小道攻提升:" + ns.param + PromptString.cItemTipDian,ns.dura);
						else
							Buff.CreateBuffItem("buff6",i,"最大道攻提升:" + ns.param + PromptString.cItemTipDian+  "\n最小道攻提升:" + ns.param + PromptString.cItemTipDian,ns.dura);
					}
					break;
			#endregion
			default:
				break;
		}
		return mMofadun;

	}

	/// <summary>
	/// Rebuilds all statuses of one object from scratch, on spawn and on map change. For the main
	/// character the buff bar is reset first with Buff.Init and finished with CheckRingBuff and
	/// InitOver. All colour and petrifaction flags are cleared. Each active status is then created
	/// through Buff_Hander, and expired entries clear their flags and icons. obj.mMofadun itself is
	/// not cleared here, so an object whose flag is already on gets false from case 0 and no new
	/// skill412 effect.
	/// </summary>
	void processPlayer_Buff (System.Object param)
	{
		UInt32 ID = (UInt32)param;
		
		if(ID != 0 && (DisplayMap.mLayerMid != null))
		{
			lock(Global.mInterClient.mMap.mGhosts)
			{
				if(Global.mInterClient.mMap.mGhosts.ContainsKey(ID.ToString()))
				{
					InterGhost ig = null;
					ig = Global.mInterClient.mMap.mGhosts[ID.ToString()];
					
					if(ig != null)
					{
						bool ismain = false;
						if(DisplayMap.mTarget != null && ig.mID == DisplayMap.mTarget.mParam)
						{
							ismain = true;
							Buff.Init();
						}

						DisplayPixesObject obj = DisplayMap.mLayerMid.find_object(ID);
						if(obj != null)
						{
							obj.mAlphaColor = false;
							obj.mGreenColor = false;
							obj.mRedColor = false;
							obj.mBlueColor = false;
							obj.mPetrifaction = false;
							bool mMofadun = false;
							obj.mGrayColor = false;
							
							int temp_buff_s_id = 0;
							// The keys of mStatus are boxed ints; each one is cast before its
							// entry is looked up.
							foreach(object o in ig.mStatus.Keys)
							{
								temp_buff_s_id = (int)o;
								InterStatus ns = ig.mStatus[temp_buff_s_id] as InterStatus;
								
								if(ns != null&&ns.dura > 0)
								{
									mMofadun = Buff_Hander(ismain,temp_buff_s_id,ns,obj,mMofadun,false);
								}
								else
								{
									if(ns!=null){
										switch (temp_buff_s_id)
										{
											case 0: obj.mMofadun	  = false;break;
											case 1: obj.mAlphaColor	  = false;break;
											case 5: obj.mGreenColor	  = false;break;
											case 20: obj.mGrayColor	  = false;obj.mPetrifaction = false;break;
											default:break;
										}
										if(ismain)
										{
											Buff.RemoveBuffItem(temp_buff_s_id);
										}
									}
								}
							}

							if(mMofadun)
							{
								Dictionary<System.Object,System.Object> d2 = new Dictionary<System.Object, object>();
								
								d2["skill_name"] = "skill412";
								d2["skill_type"] = 412;
								d2["paramID"] = obj.mParam;
								d2["resID"] = 0;
								d2["ownerID"] = obj.mParam;
								d2["paramX"] = obj.mPixelPositionX;
								d2["paramY"] = obj.mPixelPositionY;
							
								processPlay_Effect(d2);
							}
						
						    
						}
						if(ismain)
						{
							CheckRingBuff();
							Buff.InitOver();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows or removes the paralysis sprite above an object. The main character is checked through
	/// its own items, and others through their mMiniGhosts info items; nothing is done when no info
	/// is known. If item 50103 or 50114 is found at position -10 or -11, a Res_Paralysis sprite is
	/// created as a child at (-50, 47) with scale 100, unless one exists. Otherwise any existing
	/// sprite is destroyed.
	/// </summary>
	public void CheckParalysis(DisplayPixesObject obj)
	{
		Dictionary<System.Object,System.Object> mdic = new Dictionary<System.Object, object>();

		if(obj.mIsMain == 1)
		{
			mdic = Global.mInterClient.mMainCharacter.mItems;
		}
		else
		{
			if(Global.mInterClient.mMap.mMiniGhosts.ContainsKey(obj.mParam))
			{
				mdic = Global.mInterClient.mMap.mMiniGhosts[obj.mParam].mInfoItems;
			}
			else
			{
				return;
			}

		}

		List<int> mpos = new List<int>();
		mpos.Add(-10);
		mpos.Add(-11);

		for(int i = 0 ; i < mpos.Count ; i++)
		{
			if(mdic.ContainsKey(mpos[i]))
			{
				// Both shared item tables are locked while the item is read.
				lock(Global.mInterClient.mMainCharacter.mItems)
				{
					lock(Global.mInterClient.mMap.mMiniGhosts)
					{
						InterItem item = (InterItem)mdic[mpos[i]];
						if(item.mTypeID == 50103 || item.mTypeID == 50114)
						{
							if(obj.ParalysisStat == null)
							{
								GameObject go = (GameObject)Instantiate(Res_Paralysis);
								go.transform.parent = obj.transform;
								go.transform.localPosition = new Vector3(-50f , 47f , 0f);
								go.transform.localScale = new Vector3(100f , 100f , 100f);
								obj.ParalysisStat = go.GetComponent<tk2dSprite>();
							}
							return;
						}
					}
				}
			}
		}
		if(obj.ParalysisStat != null)
		{
			Destroy(obj.ParalysisStat.gameObject);
		}
	}

	/// <summary>
	/// Syncs the main character's ring buff icons with the items at positions -10 and -11. Each
	/// equipped candidate id is removed from the list and gets an icon with a fixed description and
	/// no duration. Ids left in the list are removed from the buff bar. For example, with 50104 at
	/// -10 and nothing at -11, 50104 gets its icon and the other nine ids are removed.
	/// </summary>
	public void CheckRingBuff()
	{
		if(Global.mInterClient.mMainCharacter.mItems != null)
		{
			int[] pos = new int[]{ -10, -11 };

			List<int> mItemList = new List<int>();
			mItemList.Add(50103);
			mItemList.Add(50104);
			mItemList.Add(50105);
			mItemList.Add(50107);
			mItemList.Add(50108);
			mItemList.Add(50109);
			mItemList.Add(50110);
			mItemList.Add(50112);
			mItemList.Add(50113);
			mItemList.Add(50114);



			for(int i = 0 ; i < pos.Length ; i++)
			{
				if(Global.mInterClient.mMainCharacter.mItems.ContainsKey(pos[i]))
				{
					lock(Global.mInterClient.mMainCharacter.mItems)
					{
						InterItem item = (InterItem)Global.mInterClient.mMainCharacter.mItems[pos[i]];
						if(mItemList.Contains(item.mTypeID))
						{
							mItemList.Remove(item.mTypeID);
						}
						switch(item.mTypeID)
						{
							case 50103:
							Buff.CreateBuffItem(item.mTypeID.ToString(),item.mTypeID,"攻击时有一定几率使目标进\n入麻痹状态；被麻痹的目标\n将无法移动及反击。",0f);
							break;
						case 50104:
							Buff.CreateBuffItem(item.mTypeID.ToString(),item.mTypeID,"HP每减少1%，则扣除0.6%MP抵御此次伤害。",0f);
							break;
						case 50105:
							Buff.CreateBuffItem(item.mTypeID.ToString(),item.mTypeID,"死亡后立即满血蓝复活。",0f);
							break;
						case 50107:
							Buff.CreateBuffItem(item.mTypeID.ToString(),item.mTypeID,"当受到的伤害大于剩余血量\n时，强制血量为1，攻击力\n提升100%，持续5秒。",0f);
							break;
						case 50108:
							Buff.CreateBuffItem(item.mTypeID.ToString(),item.mTypeID,"使用后进入隐身状态，攻击\n或被招式命中时自动解除隐身。",0f);
							break;
						case 50109:
							Buff.CreateBuffItem(item.mTypeID.ToString(),item.mTypeID,"对目标造成伤害的同时，立\n即为自身回复当前所造成伤\n害值20%的血量。",0f);
							break;
						case 50110:
							Buff.CreateBuffItem(item.mTypeID.ToString(),item.mTypeID,"通过祝福油获得的幸运值基础上，额外增加5点幸运值。",0f);
							break;
						case 50111:
							Buff.CreateBuffItem(item.mTypeID.ToString(),item.mTypeID,"提升35%暴击率。",0f);
							break;
						case 50112:
							Buff.CreateBuffItem(item.mTypeID.ToString(),item.mTypeID,"消耗魔法值来抵消部分伤害\n，对目标造成伤害时附带\n20%嗜血。",0f);
							break;
						case 50113:
							Buff.CreateBuffItem(item.mTypeID.ToString(),item.mTypeID,"首次死亡后，进入5秒反击状态，强制血量为1，攻击\n力提升100%，之后玩家再\n次死亡的话，则会立即满蓝\n满血复活。",0f);
							break;
						case 50114:
							Buff.CreateBuffItem(item.mTypeID.ToString(),item.mTypeID,"提升35%暴击率，攻击使对\n手几率麻痹，被麻痹的目标\n将无法移动及反击。",0f);
							break;
						default:
							break;
						}
					}
				}
			}
			for(int i = 0 ; i < mItemList.Count ; i++)
			{
				Buff.RemoveBuffItem(mItemList[i]);
			}
		}
		
	}

	/// <summary>
	/// Stores the title holder's name and attaches the title to the first ghost with that name.
	/// When no ghost on the map has that name, the existing title object is destroyed. The stored
	/// name lets processMapMeet attach the title when that player appears later.
	/// </summary>
	void processPlayerTitle (System.Object param)
	{
		Dictionary<System.Object,System.Object> d = param as Dictionary<System.Object,System.Object>;
		if(d != null)
		{
			ZhanShenName = (string)d["name"];
			lock(Global.mInterClient.mMap.mGhosts)
			{
				foreach(InterGhost go in Global.mInterClient.mMap.mGhosts.Values)
				{
					if(go.mName == (string)d["name"])
					{
						SetPlayerTitle(go.mID);
						return ;
					}
				}
			}
			if(ZhanShenTitle != null)
			{
				Destroy(ZhanShenTitle);
			}
		}
	}

	/// <summary>
	/// Records the holder id even when the player is not displayed. The title object is created
	/// once from Resources and reparented, then ZhanShenTitlePos stacks it above the player's other
	/// labels. If the player is not in the layer, the title is destroyed.
	/// </summary>
	void SetPlayerTitle(UInt32 id)
	{
		if(DisplayMap.mLayerMid == null)
		{
			return;
		}
		DisplayObjectPlayer obj = (DisplayObjectPlayer)(DisplayMap.mLayerMid.find_object(id));
		ZhanShenID = id;
		if(obj != null)
		{
			if(ZhanShenTitle == null)
			{
				ZhanShenTitle = (GameObject)Instantiate(Resources.Load("GameController/Player/ZhanShenTitle"));
			}
			ZhanShenTitle.transform.parent = obj.gameObject.transform;
			ZhanShenTitle.transform.localPosition = new Vector3(26.6f,120,0f);
			ZhanShenTitle.transform.localScale = new Vector3(138f,40f,1f);
			ZhanShenTitlePos(); 
		}
		else
		{
			if(ZhanShenTitle != null)
			{
				Destroy(ZhanShenTitle);
			}
		}

		
	}

	/// <summary>
	/// Places the title above the topmost overhead label. It goes at y 150 when the player has no
	/// headgear text, set star or suit title. Otherwise it goes 25 above the last HP text when that
	/// is shown, but 32 above the set star or suit title when either exists. Failing those, it goes
	/// 25 above the title, YuanShenLevel or gangsName headgear text, checked in that order. If
	/// nothing matches, the y set by SetPlayerTitle stays. x is fixed at 26.59.
	/// </summary>
	public static void ZhanShenTitlePos()
	{
		DisplayObjectPlayer obj = (DisplayObjectPlayer)(DisplayMap.mLayerMid.find_object(ZhanShenID));
		int gap = 32;
		int hpgap = 25;
		if(obj != null && ZhanShenTitle != null)
		{

			if(obj.headgearText.Count == 0 && !obj.isSetStar && obj.SuitTitleSprite == null)
			{
                ZhanShenTitle.transform.localPosition = new Vector3(26.59f, 150, 0f);
			}
			else
			{
				if(obj.HpText.Count > 0 && obj.HpText[0].gameObject.activeSelf)
				{
					ZhanShenTitle.transform.localPosition = obj.HpText[obj.HpText.Count - 1].transform.localPosition + new Vector3(0f,hpgap,0f);
					if(obj.isSetStar)
					{
						ZhanShenTitle.transform.localPosition = obj.setStar.transform.localPosition + new Vector3(0f , gap , 0f);
					}
					else if(obj.SuitTitleSprite != null)
					{
						ZhanShenTitle.transform.localPosition = obj.SuitTitleSprite.transform.localPosition + new Vector3(0f , gap , 0f);
					}
				}
				else if(obj.isSetStar)
				{
					ZhanShenTitle.transform.localPosition = obj.setStar.transform.localPosition + new Vector3(0f , gap , 0f);
				}
				else if(obj.SuitTitleSprite != null)
				{
					ZhanShenTitle.transform.localPosition = obj.SuitTitleSprite.transform.localPosition + new Vector3(0f , gap , 0f);
				}
				else if(obj.headgearText.ContainsKey("title"))
				{
					ZhanShenTitle.transform.localPosition = obj.headgearText["title"].transform.localPosition + new Vector3(0f,hpgap,0f);
				}
				else if(obj.headgearText.ContainsKey("YuanShenLevel"))
				{
					ZhanShenTitle.transform.localPosition = obj.headgearText["YuanShenLevel"].transform.localPosition + new Vector3(0f , hpgap , 0f);
				}
				else if(obj.headgearText.ContainsKey("gangsName"))
				{
                    ZhanShenTitle.transform.localPosition = obj.headgearText["gangsName"].transform.localPosition + new Vector3(0f, hpgap, 0f);
				}
                ZhanShenTitle.transform.localPosition = new Vector3(26.59f, ZhanShenTitle.transform.localPosition.y, 0);
			}
		}
		//战神主角重新设置血量块的标题
		if(DisplayMap.mTarget != null && DisplayMap.mTarget.mParam == ZhanShenID && ZhanShenTitle != null)
		{
			// When the title holder is the main character, its own title is placed 5 units above
			// the title.
			DisplayMap.mTarget.mMainPlayerTitle.transform.localPosition = new Vector3(ZhanShenTitle.transform.localPosition.x , ZhanShenTitle.transform.localPosition.y + 5 , DisplayMap.mTarget.mMainPlayerTitle.transform.localPosition.z);
		}
	}

	//玩家npc头顶状态信息修改
	void processNpcShowFlags(System.Object param)
	{
		// Updates an NPC's flag sprite with the same rule as processMapMeet; param must be an
		// InterGhost.
		InterGhost go =(InterGhost)param;
		DisplayObjectPlayer player = (DisplayObjectPlayer)(DisplayMap.mLayerMid.find_object(go.mID));
		
		if(go != null&&player!=null)
		{
			//填充NPC头顶状态信息
			switch(go.mNpcShowFlags){
			case (int)NpcShowFlagMask.NPC_SHOW_FLAG_MAIN:
				player.Npc_flags.SetSprite("tanhao");
				player.Npc_flags.gameObject.SetActive(true);
				break;
			case (int)NpcShowFlagMask.NPC_SHOW_FLAG_TASK:
				player.Npc_flags.SetSprite("wenhao");
				player.Npc_flags.gameObject.SetActive(true);
				break;
				
			default :
				player.Npc_flags.gameObject.SetActive(false);
				break;
			}

		}
	}
	
	/// <summary>
	/// Decides what to do when an automatic move ends. It clears pick-up and pointer state. After
	/// leaving a hook point in auto fight state 1, it returns to target search. It ends cross-map
	/// auto movement when the main character is within 2 tiles on both axes of the last find point
	/// on the same map (10,10 against 12,9 passes). It resumes fighting when a one-shot attack has
	/// a target. Otherwise it scans the ghosts and acts on the first one, by type, that the move
	/// was for.
	/// </summary>
	void processGotoEnd ()
	{
        DisplayMap.mIsPickUpItem = 0;
        XmlDataParse.PointerStatus = false;

        if (DisplayMap.mIsOutHookPoint && DisplayMap.mAutoFightState == 1)
        {
            DisplayMap.mIsOutHookPoint = false;
            DisplayMap.mStartFindTarget = true;
            return;
        }

        if (DisplayMap.mTarget == null)
        {
            return;
        }

        if (DisplayMap.mTarget != null && Global.mInterClient != null && Global.mInterClient.mMap != null && Global.mInterClient.mMap.mMap_ID == DisplayMap.mLastFindMap
            && Math.Abs(DisplayMap.mTarget.mLogicPositionX - DisplayMap.mLastFindMapX) <= 2
            && Math.Abs(DisplayMap.mTarget.mLogicPositionY - DisplayMap.mLastFindMapY) <= 2)
        {
            DisplayMap.mIsCrossAuto = false;
        }
		//目标是怪的时候继续攻击
		if(DisplayMap.mTarget != null && DisplayMap.mTarget.AttackTarget != null && DisplayMap.mOneAttack)
		{
			if(DisplayMap.mTarget._hookController != null)
			{
				DisplayMap.mUseSkillNowFlag = true;
			}
			DisplayMap.mStartAutoFight = true;
			return;
		}
			lock(Global.mInterClient.mMap.mGhosts)
			{
				
				foreach(InterGhost go in Global.mInterClient.mMap.mGhosts.Values)
				{
					switch(go.mType)
					{
					// NPC: talks to it, unless its dialog is already open for the same NPC, then
					// clears the find target.
					case ModeCommand.INTER_OBJECT_TYPE_NPC:
						if(go.mName == DisplayMap.mLastFindTargetName)
						{
								if(mUIMsgRec._dialogController.gameObject.activeSelf || mUIMsgRec._dialogControllerSpecial.gameObject.activeSelf)
								{
									if(_xmlDataParse.mTalkNPCName == go.mName)
									{
										DisplayMap.mLastFindTargetName = string.Empty;
										DisplayMap.mLastFindTargetID = 0;
										DisplayMap.mIsCrossAuto = false;
										return;
									}
								}
								if(DisplayMap.mLayerMid != null && DisplayMap.mLayerMid.find_object(go.mID) != null)
								{
									_xmlDataParse.PlayNpcSound(DisplayMap.mLastFindTargetName,DisplayMap.mLayerMid.find_object(go.mID).transform.position);
								}
							
							Global.mInterClient.NpcTalk((int)go.mID,"100");
							DisplayMap.mLastFindTargetName = string.Empty;
							DisplayMap.mLastFindTargetID = 0;

							DisplayMap.mIsCrossAuto = false;
							return;
						}
						break;
					// Type 501 whose id equals mMonTarget: auto fight resumes while the attack
					// target is still in the layer.
					case 501:
						if(DisplayMap.mTarget != null && DisplayMap.mTarget.AttackTarget != null && go.mID == DisplayMap.mMonTarget)
						{
							DisplayPixesObject obj =(DisplayPixesObject)(DisplayMap.mLayerMid.find_object(DisplayMap.mTarget.AttackTarget.mParam));
							if(obj != null)
							{
								if(DisplayMap.mTarget != null && DisplayMap.mTarget._hookController != null)
								{
									DisplayMap.mUseSkillNowFlag = true;
								}
								DisplayMap.mStartAutoFight = true;
								
								DisplayMap.mIsCrossAuto = false;
								return;
							}
						}
						break;
					// Type 502 matched by name outside auto fight state 1: task search switches to
					// state 2. Matched by id: a dead one (mState 7) clears mMonTarget, and a live
					// one becomes the attack target.
					case 502:
						if(DisplayMap.mAutoFightState != 1 && go.mName == DisplayMap.mLastFindTargetName)
						{
							DisplayMap.mIsDoTask = false;
							DisplayMap.mStartFindTarget = true;
							DisplayMap.mAutoFightState = 2;
							DisplayMap.mIsCrossAuto = false;
							return;
						}
						if(go.mID == DisplayMap.mLastFindTargetID)
						{
							DisplayPixesObject obj =(DisplayPixesObject)(DisplayMap.mLayerMid.find_object(DisplayMap.mLastFindTargetID));
							DisplayObjectPlayer player = obj as DisplayObjectPlayer;
							if(player!=null&&player.mState==7){
								//死亡状态重置下，防止战神找到死的怪物
								DisplayMap.mMonTarget = 0;
								DisplayMap.mIsCrossAuto = false;
								return;
							}
							if(DisplayMap.mTarget != null && obj != null)
							{
								DisplayMap.mTarget.AttackTarget = obj;
								if(DisplayMap.mTarget != null && DisplayMap.mTarget._hookController != null)
								{
									DisplayMap.mUseSkillNowFlag = true;
								}
								DisplayMap.mStartAutoFight = true;
							}
							DisplayMap.mMonTarget = 0;
							return;
						}
						break;
					// Collectable matched by name during a task: collecting starts through the
					// plant loader. Matched by id: plant loading is added to the main character.
					case ModeCommand.INTER_OBJECT_TYPE_COLLECT:
						if(DisplayMap.mIsDoTask&&go.mName==DisplayMap.mLastFindTargetName){ 
							DisplayMap.mIsDoTask = false;
							DisplayMap.mIsCollecting = true;  
							//发送面板消息
							DisplayMap.mPlantLoading.StartToCollectPlant();   
							DisplayMap.mIsCrossAuto = false;
							return;
						}
						if(DisplayMap.mTarget != null && go.mID == DisplayMap.mLastFindTargetID)
						{ 
							DisplayMap.mTarget.addPlantLoading(1);
							DisplayMap.mIsCrossAuto = false;
							return;
						}
						break;
					// Item: sends the pick-up request and remembers the picked id; in auto fight
					// state 1, target search restarts.
					case ModeCommand.INTER_OBJECT_TYPE_ITEM:
						if(go.mID == DisplayMap.mLastFindTargetID)
						{
							Global.mInterClient.PickUp(go.mID);
							DisplayMap.mPickUpItemID = go.mID;
							DisplayMap.mLastFindTargetName = string.Empty;
							DisplayMap.mLastFindTargetID = 0;
							if(DisplayMap.mAutoFightState == 1)
							{
								DisplayMap.mStartFindTarget = true;
								return;
							}
						}
						break;
					}
					
				}
			}

	}

	/// <summary>
	/// Clears mUpdatePos. If the client-side position and facing equal cpos_x, cpos_y and cdir, the
	/// main character is sent to spos_x, spos_y. A mismatch or a missing key leaves it where it is.
	/// </summary>
	void processMainPlayerPosition(System.Object param)
	{
		DisplayMap.mUpdatePos = false;
		Dictionary<System.String, System.Int32 > argInfo = param as Dictionary<System.String, System.Int32>;
		
		if (argInfo != null)
		{
			if(argInfo.ContainsKey("cpos_x") && argInfo.ContainsKey("cpos_y") && argInfo.ContainsKey("cdir")
			   && DisplayMap.mTarget.mLogicPositionX == argInfo["cpos_x"] && DisplayMap.mTarget.mLogicPositionY == argInfo["cpos_y"] && DisplayMap.mTarget.mPlayer.Direction == argInfo["cdir"]
			  )
			{
				if(argInfo.ContainsKey("spos_x") && argInfo.ContainsKey("spos_y") && argInfo.ContainsKey("sdir"))
				{
					Int32 sx = argInfo["spos_x"];
					Int32 sy = argInfo["spos_y"];
					Int32 sdir = argInfo["sdir"];

						DisplayMap.mTarget.Goto(sx, sy, 0);
				}
			}
		}
		
	}

	/// <summary>
	/// Sets mSetectMount to true when flags is 0 and to false otherwise. The direct cast throws
	/// when param is not a Dictionary&lt;string, int&gt;.
	/// </summary>
	void processOperatorMount(System.Object param)
	{
		Dictionary<System.String,System.Int32> argInfo = (Dictionary<String,Int32>)param;

		if(argInfo != null)
		{
			DisplayPixesObject obj = DisplayMap.mLayerMid.find_object((uint)argInfo["id"]);
			if(obj != null)
			{
				if(argInfo["flags"] == 0)
				{
					obj.mSetectMount = true;
				}
				else
				{
					obj.mSetectMount = false;
				}
			}
		}
	}

    public void processFindRoadGoto (System.Object param)
	{
    }

    /// <summary>
    /// Blocks mounting for 5.5 seconds. A new call restarts the wait, so calls at 0 s and 3 s keep
    /// mCanMount false until 8.5 s.
    /// </summary>
    public void StartMountTimer()
    {
        mCanMount = false;
        StopCoroutine("MountTimer");
        StartCoroutine("MountTimer");
    }

	IEnumerator MountTimer()
    {
        yield return new WaitForSeconds(5.5f);
        mCanMount = true;
    }
}
