/*
 * Keeps the client's map scene in static state and offers the helpers the rest of the game calls
 * against it. entermap rebuilds the mid layer, creates the loaders, spawns the hero prefab on a
 * tile and starts loading the map data. TheInit later installs that map's block and cover grids.
 * The grid is mLogicWidth by mLogicHeight tiles of 48 by 32 pixels. TheUpdate clamps the camera
 * focus to the map, and GetBlockLogic, IsValidLogic and the pixel/screen converters answer
 * per-tile questions. SetGhostName colours and titles the names above characters, and
 * CrossAutoFindRoad and DoGotoCommand drive auto-walking, including a breadth-first search across
 * connected maps. CleanData and DestroyTheEnd release per-map resources between entries.
 */
using UnityEngine;
using InterMsg;
using GarteRel;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Every member is static, so map, camera, loader and auto-walk state is shared by the whole
/// process. It carries over from one map entry to the next except for what CleanData or
/// DestroyTheEnd resets.
/// </summary>
public class DisplayMap
{
    // FightState.NormalAutoFight is set where the smelter guide stops the hero (StopMove, no cross-map walk): AUTO_NONE
    public static class FightState { public const int NormalAutoFight = AutoFightState.AUTO_NONE; }
    public const int mNPCLastClothID = 3005;
    public const int mPlayerLastWomanClothID = 1008;
    public const int mPlayerLastManClothID = 8;
    public const int mPlayerLastWeaponID = 40;
    public const int mPlayerLastWingID = 2;
    public static string mTitlePlayerID;
    public static string mMapName;
    public static int mMapVersion;
    /// <summary>
    /// Matches NetLoaderVDD.LoadAF, so entermap can bind the preloader's method once and issue its
    /// preload list through one local.
    /// </summary>
    public delegate VDD LoadEffect(string url, bool add_pre);
    /// <summary>
    /// View size in pixels. TheUpdate uses half of each to centre the focus on the hero and the
    /// full size to clamp it at the far map edge.
    /// </summary>
    public static int mWidth = 800;
    public static int mHeight = 480;

    /// <summary>
    /// mVDDLoader is built with mVDDPreLoader as its argument. CleanData and DestroyTheEnd null
    /// mVDDLoader but leave mVDDPreLoader alone, so the preloaded effects outlive map changes and
    /// only the main loader is rebuilt.
    /// </summary>
    public static NetLoaderVDD mVDDLoader = null;
    public static NetLoaderVDD mVDDPreLoader = null;
    public static NetLoaderAnimation mAnimLoader;
    public static DisplayAnim mDieAnimLoader;

    /// <summary>
    /// Taken from the main camera in entermap. TheInit, SetSafeareaData and SetMapconnData use it
    /// without a null check, so they need entermap to have run after any DestroyTheEnd.
    /// </summary>
    public static DisplayGround mGround = null;
    /// <summary>
    /// Copied from the server map on each entry and passed to the Block test that GetBlockLogic
    /// applies to objects standing on a tile.
    /// </summary>
    public static bool mRunMonster = false;
    public static bool mRunPlayer = false;
    /// <summary>
    /// Grid size in tiles. IsValidLogic, FindRoad and the clamp in TheUpdate all read it, and at 48
    /// by 32 pixels per tile the defaults give a 12288 by 8192 pixel map.
    /// </summary>
    public static int mLogicWidth = 256;
    public static int mLogicHeight = 256;

    public static DisplayLayer mLayerMid;
    public static DisplayLayer mLayerFly;
    public static List<DisplayEffectMapFly> mLayerEffect;
    /// <summary>
    /// Indexed [x, y]. A true entry makes GetBlockLogic return 1000, and mDefaultBlock answers for
    /// tiles outside the grid or when no grid is loaded.
    /// </summary>
    public static bool[,] mBlockData;
    public static int[,] mCoverData;
    public static int mDefaultBlock = 0;
    public static DisplayEffectManager mEffectManager = new DisplayEffectManager();

    public static ToolsAStar mAStar = null;
    public static Texture2D mShadowBitmap;
    public static Texture2D mJieyueBitmap;
    public static DisplayGameObject mShadowPlayerM;
    public static DisplayGameObject mShadowPlayerW;

    /// <summary>
    /// In TheUpdate these become the top-left pixel of the view. The screen/pixel converters
    /// subtract mRenderFocusX/Y instead.
    /// </summary>
    public static int mFocusX = 0;
    public static int mFocusY = 0;
    public static int mRenderFocusX = 0;
    public static int mRenderFocusY = 0;
    public static int mFocusLastStepX = 0;
    public static int mFocusLastStepY = 0;
    public static int mFocusMoveTimeX = 160;
    public static int mFocusMoveTimeY = 240;
    /// <summary>
    /// The hero created by each entermap. StopAction, DoGotoCommand, FindNpcPointHandle and
    /// AutoCrossFindPoint use it without a null check. Only CrossAutoFindRoad returns early when it
    /// is null.
    /// </summary>
    public static DisplayGameObjectMain mTarget;
    public static ToolsPlantLoader mPlantLoading;

    /// <summary>
    /// Set to Time.time by entermap and again by TheInit.
    /// </summary>
    public static float mTick = 0;
    public static int mRenderTick = 0;
    public static int mRenderCount = 0;
    public static int mRenderCountMax = 2;
    public static int mRenderGap = 0;
    public static bool mWindowFocus = true;
    public static int mSceneCharactersNum = 0;
    public static float mScale = 1.0f;

    public static bool mRightDown = false;
    /// <summary>
    /// Filled from Screen.width and Screen.height once, when the class is first initialised, so
    /// later resolution changes don't alter it.
    /// </summary>
    public static Rect mRc = new Rect(0, 0, Screen.width, Screen.height);
    public static Vector2 mPt = new Vector2(0, 0);
    public static int mRunSoundID = 4003;
    public static int mWeather = 0;
    public static int mMaskType = 0;
    public static Texture2D mMaskDestBD;
    public static byte[,] mMaskData;
    public static bool initflag = false;
    public static VDD mSafeareaVDD;
    public static VDD mMapconnVDD;
    private static GameObject Hero = null;
    private static GameObject Game = null;

    public static tk2dSpriteCollectionData GameItem;
    public static GameObject Res_VIPEffectRing;
    public static NetLoaderMapData netLoader;

    public static bool ChangeMapLoading = false;//切换地图loading状态控制
    public static bool mShowOtherPlayer = true;//显示其他玩家开关状态
    public static bool mShowPlayerName = true;//显示玩家开关状态

    public static bool mIsFlyTo = false;//检测客户端是否有飞鞋过图
    public static bool mIsCrossAuto = false;//跨地图自动寻路

    public static float GameCameraSize = 0;//游戏摄像机初始的Size
    public static float UICameraSize = 0;//UI摄像机初始的Size

    public static bool mIsCollecting = false;
    /// <summary>
    /// DoGotoCommand turns the value 1 back into 0 before a goto, and StopAction always sets it to
    /// 0.
    /// </summary>
    public static int mAutoFightState = 0;
    public static bool mIsFightingMon = false;
    public static int mWalk = 0;
    public static int mRundir = -1;

    public static string mNPCTalkTarget = string.Empty;
    public static UInt32 mMonTarget = 0;

    /// <summary>
    /// Written by DoGotoCommand and CrossAutoFindRoad to remember the last auto-walk goal.
    /// StopAction clears only the target name and ID and keeps the map and coordinates.
    /// </summary>
    public static string mLastFindMap = string.Empty;
    public static string mLastFindTargetName = string.Empty;
    public static UInt32 mLastFindTargetID = 0;
    public static int mLastFindMapX = 0;
    public static int mLastFindMapY = 0;

    public static bool mStartAutoFight = false;
    public static bool mStartFindTarget = false;

    public static bool mOneAttack = false;
    /// <summary>
    /// CrossAutoFindRoad resets the value 100 to 0 whenever the main character's job isn't 100.
    /// </summary>
    public static int mOneSkill = 0;
    public static int mSkillState = 0;
    public static int mLastSkill = 0;

    public static int mDefaultKill = 0;
    public static bool PlayerHide = false;

    public static bool isStart = false;
    public static bool mIsDoTask = false;
    public static string mUIToNotice = string.Empty;

    public static bool mIsConnectAgain = false;
    public static int mConnectState = 0;

    public static bool mIsAutoLogin = false;

    public static bool mIsDoingTask = false;

    public static bool mIsFirstInGame = false;

    public static Vector2 mHookPoint = new Vector2(0,0);

    public static bool mIsShowTaskAnim = false;

    public static bool mIsOutHookPoint = false;

    public static bool mIsDelayTalk = false;


    public static bool mIsStopDoingSth = false;

    public static bool ChangeCameraSize = false;

    public static float ChangeCameraParam = 1f;

    public static bool mFlyToFight = false;

    public static bool mFindAttackMonPos = false;

    public static int mFindAttackX = 0;

    public static int mFindAttackY = 0;

    public static UInt32 mPickUpItemID = 0;

    public static string mLastTarget = string.Empty;

    public static int mIsPickUpItem = 0;

    public static string mLoginName = string.Empty;

    public static string mPassword = string.Empty;

    public static bool mShowXunzhang = false;

    public static string mTmzcState = string.Empty;

    //NPC地图路线
    public static List<Vector2> mNpcMapLinePosList = new List<Vector2>();
    public static Vector3 mNpcEndPoint = new Vector3(0, 0, 0);
    //NPC地图名称临时存储
    public static string mNpcPosShowText = string.Empty;

    //加载的所有玩家的头像临时保存
    public static Dictionary<string, Texture> playerTexture = new Dictionary<string, Texture>();

    public static int mDialogImgIndex = 0;

    public static string mGameArea = string.Empty; //游戏区服的名称

    public static int mMallState = 0;

    public static int mTransferState = 0;

    //所有活动要显示的积分
    public static int mAllActivityLevelPoint = 0;

    /// <summary>
    /// Loaded from PlayerPrefs in start, where each defaults to on.
    /// </summary>
    public static bool mBlueEffectFlag = false;
    public static bool mPurpleEffectFlag = false;
    public static bool mOrangeEffectFlag = false;
    public static bool mGoldenEffectFlag = false;
    public static bool mRedEffectFlag = false;

    public static int mShowPlayerNum = -1; //显示最大玩家数量（默认是-1，50）

    public static bool mUpdatePos = false;

    public static string mServerName = string.Empty;
    public static string mServerId = string.Empty;

    public static bool mUseSkillNowFlag = false; //输出信息，是否使用了技能

    /// <summary>
    /// Also loaded in start, but these three default to off.
    /// </summary>
    public static bool mUseNPCLast = false;

    public static bool mUsePlayerLast = false;

    public static bool mHideWing = false;

    /// <summary>
    /// Runs once, lazily, from entermap through the isStart guard. It turns PlayerPrefs keys into
    /// the display flags, writing a default when a key is missing. It then loads the Hero prefab
    /// and looks up the "Game" object. entermap instantiates the hero from that prefab and parents
    /// it to that object, so both must resolve.
    /// </summary>
    static void start()
    {
        //根据从Player里面读取的设置值对各项目进行初始化
        if (!PlayerPrefs.HasKey("blue_effect_flag") || PlayerPrefs.GetInt("blue_effect_flag") == 1)
        {
            PlayerPrefs.SetInt("blue_effect_flag", 1);
            mBlueEffectFlag = true;
        }
        else
        {
            mBlueEffectFlag = false;
        }

        if (!PlayerPrefs.HasKey("purple_effect_flag") || PlayerPrefs.GetInt("purple_effect_flag") == 1)
        {
            PlayerPrefs.SetInt("purple_effect_flag", 1);
            mPurpleEffectFlag = true;
        }
        else
        {
            mPurpleEffectFlag = false;
        }

        if (!PlayerPrefs.HasKey("orange_effect_flag") || PlayerPrefs.GetInt("orange_effect_flag") == 1)
        {
            PlayerPrefs.SetInt("orange_effect_flag", 1);
            mOrangeEffectFlag = true;
        }
        else
        {
            mOrangeEffectFlag = false;
        }

        if (!PlayerPrefs.HasKey("golden_effect_flag") || PlayerPrefs.GetInt("golden_effect_flag") == 1)
        {
            PlayerPrefs.SetInt("golden_effect_flag", 1);
            mGoldenEffectFlag = true;
        }
        else
        {
            mGoldenEffectFlag = false;
        }

        if (!PlayerPrefs.HasKey("red_effect_flag") || PlayerPrefs.GetInt("red_effect_flag") == 1)
        {
            PlayerPrefs.SetInt("red_effect_flag", 1);
            mRedEffectFlag = true;
        }
        else
        {
            mRedEffectFlag = false;
        }

        // Defaults to 50 and stores it. An existing value is used as stored, with no range check.
        if (!PlayerPrefs.HasKey("show_player_num"))
        {
            PlayerPrefs.SetInt("show_player_num", 50);
            mShowPlayerNum = 50;
        }
        else
        {
            mShowPlayerNum = PlayerPrefs.GetInt("show_player_num");
        }

        // Opposite default from the effect flags. Only a stored 1 turns the flag on, and a missing
        // key or any other value such as 2 is rewritten as 0.
        if ((PlayerPrefs.HasKey("oneNPC_flag")) && (PlayerPrefs.GetInt("oneNPC_flag") == 1))
        {
            mUseNPCLast = true;
        }
        else
        {
            PlayerPrefs.SetInt("oneNPC_flag", 0);
            mUseNPCLast = false;
        }

        if ((PlayerPrefs.HasKey("onePlayer_flag")) && (PlayerPrefs.GetInt("onePlayer_flag") == 1))
        {
            mUsePlayerLast = true;
        }
        else
        {
            PlayerPrefs.SetInt("onePlayer_flag", 0);
            mUsePlayerLast = false;
        }

        if ((PlayerPrefs.HasKey("hideWing_flag")) && (PlayerPrefs.GetInt("hideWing_flag") == 1))
        {
            mHideWing = true;
        }
        else
        {
            PlayerPrefs.SetInt("hideWing_flag", 0);
            mHideWing = false;
        }
        // Set before the prefab and scene lookups, so a failed lookup here is not retried by later
        // entermap calls.
        isStart = true;
        Hero = (GameObject)Resources.Load("GameController/Player/Hero");
        Game = GameObject.Find("Game");
    }

    #region 地图处理函数

    /// <summary>
    /// Builds the scene for a newly entered map. It resets the layers and effects, creates the
    /// loaders on first use, and spawns and configures the hero at tile (characterx, charactery).
    /// It also starts loading the map file. The block and cover grids are not set here: until
    /// TheInit supplies them, block queries use whatever mBlockData holds, or mDefaultBlock when it
    /// is null.
    /// </summary>
    public static void entermap(String map_name, int mask_type, int weather, NetLoaderMaster modeLoad, int characterx, int charactery)
    {
        if (!isStart) start();
        mMapName = map_name;
        mWeather = (int)weather;
        mMaskType = (int)mask_type;

        // A fresh mid layer on every entry. The previous layer object is simply no longer
        // referenced from here.
        mLayerMid = new DisplayLayer();
        mLayerMid.TheInit();

        // The effect list is created once. On later entries each existing effect is torn down,
        // re-initialised and deactivated so it can be reused, and null slots are skipped.
        if (mLayerEffect == null)
        {
            mLayerEffect = new List<DisplayEffectMapFly>();
        }
        else
        {
            for (int i = 0; i < mLayerEffect.Count; i++)
            {
                if (mLayerEffect[i] != null)
                {
                    mLayerEffect[i].DestroyTheEnd();
                    mLayerEffect[i].Init();
                    mLayerEffect[i].gameObject.SetActive(false);
                }
            }
        }

        // Preloading happens only on the first entry in the process. Jobs 100, 101 and 102 each
        // get their own list of effect paths, and any other job preloads nothing.
        if (mVDDPreLoader == null)
        {
            //首先完整加载一次VDD容器
            mVDDPreLoader = new NetLoaderVDD();
            mVDDPreLoader.TheInit(null);
            LoadEffect callfunc = new LoadEffect(mVDDPreLoader.LoadAF);

            if (Global.mInterClient.mMainCharacter.mJob == 100)
            {
                callfunc("e/103/1", true);
                callfunc("e/104/1", true);
                callfunc("e/106/1", true);
            }
            else if (Global.mInterClient.mMainCharacter.mJob == 101)
            {
                callfunc("e/405/1", true);
                callfunc("e/405/2", true);
                callfunc("e/408/1", true);
                callfunc("e/408/2", true);
                callfunc("e/409/1", true);
                callfunc("e/409/2", true);
                callfunc("e/412/1", true);
                callfunc("e/412/2", true);
                callfunc("e/414/1", true);
                callfunc("e/414/2", true);
                callfunc("e/411/1", true);
            }
            else if (Global.mInterClient.mMainCharacter.mJob == 102)
            {
                callfunc("e/503/1", true);
                callfunc("e/503/2", true);
                callfunc("e/504/1", true);
                callfunc("e/504/2", true);
                callfunc("e/504/3", true);
                callfunc("e/508/2", true);
                callfunc("e/508/3", true);
                callfunc("e/509/2", true);
                callfunc("e/509/3", true);
                callfunc("e/514/2", true);
                callfunc("e/514/3", true);
            }
        }

        // Recreated after CleanData or DestroyTheEnd null it, always chained to the long-lived
        // preloader.
        if (mVDDLoader == null)
        {
            mVDDLoader = new NetLoaderVDD();
            mVDDLoader.TheInit(mVDDPreLoader);
        }

        // Looked up by name once and cached. GameObject.Find only returns active objects, so the
        // panel must be active in the scene the first time.
        if (mPlantLoading == null)
        {
            mPlantLoading = GameObject.Find("PlantLoadingPanel").GetComponent<ToolsPlantLoader>();
        }
        // Rebuilt on every entry from the current VDD loader and the master loader's own animation
        // loader. CleanData disposes the previous one.
        mAnimLoader = new NetLoaderAnimation();
        mAnimLoader.TheInit(mVDDLoader, modeLoad.mAnimLoader, modeLoad);

        // Loaded once and kept until CleanData destroys it.
        if (mDieAnimLoader == null)
        {
            mDieAnimLoader = mAnimLoader.LoadAnim("sw/1/0", false);
        }

        mTick = Time.time;
        mLayerMid.mSort = true;

        mGround = Camera.main.GetComponent<DisplayGround>();

        // Setting transform.parent keeps the world scale, so the local scale is reset to one after
        // parenting under Game.
        mTarget = ((GameObject)GameObject.Instantiate(Hero)).GetComponent<DisplayGameObjectMain>();
        mTarget.gameObject.transform.parent = Game.transform;
        mTarget.gameObject.transform.localScale = Vector3.one;
        // Tile to pixel uses 48 by 32 pixels per tile. For example, tile (10, 5) becomes pixel
        // (480, 160).
        mTarget.mPixelPositionX = characterx * 48;
        mTarget.mPixelPositionY = charactery * 32;

        // Starts loading "map/<name>" under Global.ASSERT_PATH. The handle is kept so CleanData
        // can dispose of it.
        netLoader = new NetLoaderMapData();
        netLoader.Load(Global.ASSERT_PATH + "map/" + map_name);

        mRunMonster = Global.mInterClient.mMap.mRunMonster;
        mRunPlayer = Global.mInterClient.mMap.mRunPlayer;
        // The owner layer is set before any other setup. The hero is added to that same layer only
        // after it is fully dressed and positioned.
        mTarget.set_owner(mLayerMid);
        mTarget.mParam = Global.mInterClient.mMainCharacter.mID;

        mTarget.mShowClothEff = Global.mInterClient.mMainCharacter.mTeXiao;
        mTarget.SetHP(Global.mInterClient.mMainCharacter.mHp, Global.mInterClient.mMainCharacter.mMaxHp);
        mTarget.mLevel = Global.mInterClient.mMainCharacter.mLevel;
        mTarget.mRebornLevel = Global.mInterClient.mMainCharacter.mRebornLevel;
        mTarget.mTeXiao = Global.mInterClient.mMainCharacter.mTeXiao;

        // A positive VIPTIME marks the local player as VIP for the name plate.
        bool isVIP = UIMsgReceive.VIPTIME > 0 ? true : false;

        // Starts as a white name. SetGhostName right after applies the same colour, title and
        // guild rules used for other characters.
        mTarget.SetName(Global.mInterClient.mMainCharacter.mName, ((int)(0xffffff)), isVIP);
        mTarget.mIsMain = 1;
        mTarget._gameMsgReceive = Game.GetComponent<GameMsgReceive>();
        SetGhostName(Global.mInterClient.mMainCharacter, mTarget);
        //由于一进来之前没有任何消息，所以用此方法初始化玩家的等级
        mTarget.CheckSetStarLevel();
        mTarget._gameMsgReceive.CheckParalysis(mTarget);
        mTarget._gameMsgReceive.CheckRingBuff();
        mTarget.CheckSuitEquip();
        mTarget.mTextNameShow = true;
        mTarget.mTextNamePos = Global.mInterClient.mPlayerNameHeight;
        mTarget.mGender = Global.mInterClient.mMainCharacter.mGender;
        // Slots 0 to 3 are cloth, weapon, wing and mount, the same numbering RefreshGhostCloth
        // uses.
        mTarget.Dress(0, Global.mInterClient.mMainCharacter.mCloth);
        mTarget.Dress(1, Global.mInterClient.mMainCharacter.mWeapon);
        mTarget.Dress(2, Global.mInterClient.mMainCharacter.mWing);
        mTarget.Dress(3, Global.mInterClient.mMainCharacter.mMount);
        // Mount visibility is stored per character name. On the first login it is stored as 1. A
        // stored 0 sets mMountClose and any other value clears it.
        if (!PlayerPrefs.HasKey("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName))
        {
            PlayerPrefs.SetInt("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName, 1);
        }
        int status=PlayerPrefs.GetInt("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName);
        if (status == 0)
        {
            mTarget.mMountClose = true;
        }
        else
        {
            mTarget.mMountClose = false;
        }

        // mEquipEffect 0 hides both effects, 1 shows the foot effect only, and 2 shows foot and
        // body. Any other value leaves the hero's own defaults.
        if (Global.mInterClient.mMainCharacter.mEquipEffect == 0)
        {
            mTarget.mShowEquipEfFoot = false;
            mTarget.mShowEquipEfBody = false;
        }
        else if (Global.mInterClient.mMainCharacter.mEquipEffect == 1)
        {
            mTarget.mShowEquipEfFoot = true;
            mTarget.mShowEquipEfBody = false;
        }
        else if (Global.mInterClient.mMainCharacter.mEquipEffect == 2)
        {
            mTarget.mShowEquipEfFoot = true;
            mTarget.mShowEquipEfBody = true;
        }

        mTarget.set_position(characterx, charactery);
        mTarget.mPlayer.Direction = Global.mInterClient.mMainCharacter.mDir;
        // Added to the layer only after position and direction are set.
        mLayerMid.add_object(mTarget);

        // When the local character's name equals GameMsgReceive.ZhanShenName, the title message is
        // sent with the hero's ID.
        if (Global.mInterClient.mMainCharacter.mName == GameMsgReceive.ZhanShenName)
        {
            Global.mGameReceive.SendMessage("SetPlayerTitle", mTarget.mParam);
        }

		// Ghosts are keyed by the ID as a string. If the local character is also in that table,
		// its entry re-runs the name rules. Status key 0 sets mMofadunbegin and sends message type
		// 33042 with the hero's ID.
		if(Global.mInterClient.mMap.mGhosts.ContainsKey(mTarget.mParam.ToString()))
		{
		    InterGhost gh   = Global.mInterClient.mMap.mGhosts[mTarget.mParam.ToString()];
	        SetGhostName(gh, mTarget);
	        if(gh.mStatus.ContainsKey(0))
	        {
	            mTarget.mMofadunbegin = true;
	            Msgparam msgp = new Msgparam();
	            msgp.msgType = 33042;
	            msgp.param = mTarget.mParam;
	            Global.mGameReceive.SendMessage("interTogame",msgp);
	        }
		}
        // A hero entering with HP at or below zero is put straight into the dead state.
        if (Global.mInterClient.mMainCharacter.mHp <= 0)
        {
            mTarget.dead();
        }
		
        // Job 100 walks with the warrior speed parameter from the client settings.
        if (Global.mInterClient.mMainCharacter.mJob == 100)//战士
        {
            mTarget.SpeedUp = true;
            mTarget.SpeedUpParam = Global.mInterClient.mWalkSpeedWarriorClientParam;
        }

        // Centre of the start tile, for example tile (10, 5) gives (504, 176). The next TheUpdate
        // replaces this with a clamped top-left view position.
        mFocusX = (characterx * 48) + 24;
        mFocusY = (charactery * 32) + 16;
		initflag = true;

        // Called last, once the hero is dressed, named, positioned and added to the layer.
        mTarget.InitLoad();
    }

    public static void DieMask()
    {
    }

    public static void ClearDieMask()
    {
    }

    public static void ResetSize()
    {
    }

    public static void BuildMask(int mask_type)
    {
    }

    public static void processResize()
    {
        ResetSize();
    }

    public static void SetRenderGap(int i)
    {
    }
    #endregion

    /// <summary>
    /// Records whether the window has focus in mWindowFocus.
    /// </summary>
    public static void processActivate()
    {
        mWindowFocus = true;
    }

    public static void processDeactivate()
    {
        mWindowFocus = false;
    }

    public static DisplayPixesObject MouseFocusObject
    {
        set
        {
        }
    }

    /// <summary>
    /// Installs a loaded map's grids. Arrays are reference types, so mBlockData and mCoverData
    /// share storage with mapdata, and later SetBlockLogic writes show up in mapdata's array too.
    /// mGround must already be set by entermap.
    /// </summary>
    public static void TheInit(DisplayMapData mapdata)
    {
        mBlockData = mapdata.mBlockData;
        mDefaultBlock = mapdata.mDefaultBlock;
        mCoverData = mapdata.mCoverData;
        mGround.TheInit(mapdata);
        mTick = Time.time;
    }

    /// <summary>
    /// Passes the safe-area data straight to mGround, so it can only be called after entermap.
    /// </summary>
    public static void SetSafeareaData(int size, int x, int y)
    {
        //安全区需要标准新建，如果有旧数据则替换
        mGround.CreateSafearea(size, x, y);
    }

    /// <summary>
    /// Passes the connection data straight to mGround, with the same need for entermap to have run.
    /// </summary>
    public static void SetMapconnData(String desname, int x, int y)
    {
        //地图连接处数据同样保存起来备用，也做标准新建
        mGround.CreateMapConn(desname, x, y);
    }

    /// <summary>
    /// Cancels auto-fight, task walking and cross-map auto-walk and stops the hero. mLastFindMap
    /// and its coordinates remain. mTarget must be set.
    /// </summary>
    public static void StopAction()
    {
        mStartAutoFight = false;
        mAutoFightState = 0;
        mIsDoTask = false;
        mIsDoingTask = false;
        mLastFindTargetName = String.Empty;
        mLastFindTargetID = 0;
        mTarget.StopMove();
        mIsCrossAuto = false;
    }

    #region 寻路位置的重新刷新
    /// <summary>
    /// Runs a fresh A* search from sp to ep in tile coordinates on the current grid. The solver is
    /// disposed and mAStar reset to null before the path is returned, so the field never holds a
    /// solver between calls. The solver receives only mBlockData, not the object check that
    /// GetBlockLogic adds.
    /// </summary>
    public static List<Vector2> FindRoad(Vector2 sp, Vector2 ep)
    {
        List<Vector2> nodes = new List<Vector2>();

        mAStar = new ToolsAStar();
        mAStar.TheInit(DisplayMap.mBlockData, mLogicWidth, mLogicHeight, sp, ep);

        nodes = mAStar.findPath();
		
        mAStar.DestroyTheEnd();
        mAStar = null;

        return nodes;
    }
#endregion
    #region 内存刷新功能

    /// <summary>
    /// Releases per-map resources: the death animation, the map data loader, the ground's map
    /// contents, the animation and VDD loaders, both grids, the shadow sprites and cached head
    /// textures. mGround stays (only CleanMap is called), as do mTarget, the layers and the
    /// preloader. Passing false skips asset unloading and the forced collection, which are the
    /// costly steps.
    /// </summary>
    public static void CleanData(bool gc_clean = true)
    {
        if (mDieAnimLoader != null)
        {
            mDieAnimLoader.DestroyTheEnd();
            mDieAnimLoader = null;
        }

        if (netLoader != null)
        {
            netLoader.DestroyTheEnd();
            netLoader = null;
        }

        if (mGround != null)
        {
            mGround.CleanMap();
        }

        if (mAnimLoader != null)
        {
            mAnimLoader.DestroyTheEnd();
            mAnimLoader = null;
        }

        if (mVDDLoader != null)
        {
            mVDDLoader.DestroyTheEnd();
            mVDDLoader = null;
        }

        mBlockData = null;
        mCoverData = null;

        if (mShadowPlayerM != null)
        {
            mShadowPlayerM.DestroyTheEnd();
            mShadowPlayerM = null;
        }

        if (mShadowPlayerW != null)
        {
            mShadowPlayerW.DestroyTheEnd();
            mShadowPlayerW = null;
        }

        playerTexture.Clear();

        // Resources.UnloadUnusedAssets frees assets no longer referenced now that the loaders are
        // gone, then a full GC runs.
        if (gc_clean)
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }

    /// <summary>
    /// Heavier teardown than CleanData. It drops the hero reference and destroys mGround itself, so
    /// SetSafeareaData, SetMapconnData and TheInit need another entermap afterwards. It leaves
    /// mDieAnimLoader, netLoader and playerTexture as they are, so calling CleanData first also
    /// releases those.
    /// </summary>
    public static void DestroyTheEnd(bool gc_clean = true)
    {
        mTarget = null;

        if (mGround != null)
        {
            mGround.DestroyTheEnd();
            mGround = null;
        }

        if (mAnimLoader != null)
        {
            mAnimLoader.DestroyTheEnd();
            mAnimLoader = null;
        }

        if (mVDDLoader != null)
        {
            mVDDLoader.DestroyTheEnd();
            mVDDLoader = null;
        }

        mBlockData = null;
        mCoverData = null;

        if (mShadowPlayerM != null)
        {
            mShadowPlayerM.DestroyTheEnd();
            mShadowPlayerM = null;
        }

        if (mShadowPlayerW != null)
        {
            mShadowPlayerW.DestroyTheEnd();
            mShadowPlayerW = null;
        }

        mSafeareaVDD = null;
        mMapconnVDD = null;

        if (gc_clean)
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }

	#endregion
    public static DisplayPixesObject MyHitTest(int x, int y)
    {
        return null;
    }

	#region 渲染器控制功能

    /// <summary>
    /// Centres the view on the hero: focus = hero pixel + half a tile (24, 16) − half the view,
    /// clamped to [0, map pixels − view]. With defaults, a hero at pixel (100, 50) gives (−276,
    /// −174), clamped to (0, 0). On a 256 by 256 grid the far limit is (11488, 7712). The upper
    /// clamp runs last, so a map narrower than the view ends with a negative focus. For example, 10
    /// tiles gives 480 − 800 = −320.
    /// </summary>
    public static void TheUpdate()
    {
        if (mTarget != null)
        {
            mFocusX = mTarget.mPixelPositionX + 24 - (mWidth / 2);
            mFocusY = mTarget.mPixelPositionY + 16 - (mHeight / 2);

            if (mFocusX < 0)
            {
                mFocusX = 0;
            }

            if (mFocusY < 0)
            {
                mFocusY = 0;
            }

            if (mFocusX > ((mLogicWidth * 48) - mWidth))
            {
                mFocusX = (mLogicWidth * 48) - mWidth;
            }

            if (mFocusY > ((mLogicHeight * 32) - mHeight))
            {
                mFocusY = (mLogicHeight * 32) - mHeight;
            }
        }
    }

    public static void ShowJieyue()
    {
    }

    /// <summary>
    /// Lazily builds the male and female shadow sprites on the current animation loader, dressing
    /// slot 0 with 1 and 1001 and forcing their load. CleanData and DestroyTheEnd destroy them, so
    /// they are rebuilt here after a map change.
    /// </summary>
    static void render(int focusx, int focusy)
    {
        if (mShadowPlayerM == null)
        {
            mShadowPlayerM = new DisplayGameObject();
            mShadowPlayerM.set_loader(mAnimLoader);
            mShadowPlayerM.dress(0, 1);
            mShadowPlayerM.mForceLoad = true;
        }

        if (mShadowPlayerW == null)
        {
            mShadowPlayerW = new DisplayGameObject();
            mShadowPlayerW.set_loader(mAnimLoader);
            mShadowPlayerW.dress(0, 1001);
            mShadowPlayerW.mForceLoad = true;
        }
	}

    /// <summary>
    /// Subtracts the render focus. Negative pixel positions are shifted one more tile width (48) to
    /// the left. With a focus of 100, x = 10 gives −90, while x = −10 gives −158.
    /// </summary>
    public static int Pixel2ScreenX(int x)
    {
        if (x < 0)
        {
            return x - mRenderFocusX - 48;
        }
        else
        {
            return x - mRenderFocusX;
        }
    }

    /// <summary>
    /// Same rule vertically, with one extra tile height (32) for negative y.
    /// </summary>
    public static int Pixel2ScreenY(int y)
    {
        if (y < 0)
        {
            return y - mRenderFocusY - 32;
        }
        else
        {
            return y - mRenderFocusY;
        }
    }

    /// <summary>
    /// Inverts only the non-negative branch. Screen2PixelX(Pixel2ScreenX(x)) returns x for x ≥ 0
    /// but is 48 short for negative x.
    /// </summary>
    public static int Screen2PixelX(int x)
    {
        return x + mRenderFocusX;
    }

    public static int Screen2PixelY(int y)
    {
        return y + mRenderFocusY;
    }

    /// <summary>
    /// Cover value of a tile. Both a tile outside the grid and a missing cover grid give 0.
    /// </summary>
    public static int GetAlphaLogic(int x, int y)
    {
        int ret = 0;

        if (!IsValidLogic(x, y))
        {
            return 0;
        }

        if (mCoverData != null)
        {
            ret = mCoverData[x, y];
        }

        return ret;
    }
    /// <summary>
    /// Marks a tile as terrain-blocked, after which GetBlockLogic returns 1000 for it. Out-of-grid
    /// tiles and a missing grid are ignored.
    /// </summary>
    public static void SetBlockLogic(int x, int y)
    {
        if (IsValidLogic(x, y))
        {
            if(mBlockData!=null)
            {
                mBlockData[x, y] = true;
            }
        }
    }

    /// <summary>
    /// Includes the object check, which is what the auto-walk callers rely on.
    /// </summary>
    public static int GetBlockLogic(int x, int y)
    {
        return GetBlockLogic(x, y, true);
    }

    /// <summary>
    /// Returns 1000 for a terrain-blocked tile and 0 for a free one. It returns mDefaultBlock
    /// outside the grid or when no grid is loaded. It returns 1 when the terrain value is 0 but an
    /// object on the tile blocks under the current run flags. Callers treat values above 100 as
    /// impassable and 1 to 100 as passable only when the hero's mWalkThrow is set.
    /// </summary>
    public static int GetBlockLogic(int x, int y, bool checkobj)
    {
        int ret = 0;
        if (mBlockData != null)
        {
            if (IsValidLogic(x, y))
            {
                if (mBlockData[x, y])
                {
                    ret = 1000;
                }
                else
                {
                    ret = 0;
                }
            }
            else
            {
                ret = mDefaultBlock;
            }
        }
        else
        {
            ret = mDefaultBlock;
        }

        // The object check runs only for a 0 result, which includes out-of-grid tiles when
        // mDefaultBlock is 0. In that case mLayerMid must exist.
        if ((ret == 0) && checkobj)
        {
            DisplayPixesObject obj = mLayerMid.find_object_position(x, y);

            // The implicit truth test makes a missing object count as not blocking.
            if (obj && obj.Block(mRunMonster, mRunPlayer))
            {
                ret = 1;
            }
        }

        return ret;
    }

    /// <summary>
    /// Valid means 0 ≤ x &lt; mLogicWidth and 0 ≤ y &lt; mLogicHeight. On the default 256 grid, 255
    /// is valid and 256 is not.
    /// </summary>
    public static bool IsValidLogic(int x, int y)
    {
        if (((x < 0) || (x >= mLogicWidth)) || ((y < 0) || (y >= mLogicHeight)))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Picks a name colour from the ghost's type and applies names, titles and guild tags. Types
    /// 502, 501/999 and 505 call SetName. Types 507, 500 and 504 only choose a colour. The chosen
    /// colour is finally stored in g.mNameColor unless the cloth ID falls in [3300, 3500).
    /// </summary>
    public static void SetGhostName(InterMsg.InterGhost g, DisplayObjectPlayer obj)
    {
        int color = 0xffffff;
        String name = g.mName;

        obj.mName = g.mName;

        if (g == null)
        {
            return;
        }
        if ((g.mType == 502) || (g.mType == 507))
        {//怪物或建筑设置默认特有颜色
            color = 0xff8862;
            if (g.mType == 502)
            {
                string newName = name;
                #region 删除我们不需要的东西
                // Strips every digit before appending the level. For example, "Wolf12" at level 5
                // shows as "Wolf Lv5".
                if (!string.IsNullOrEmpty(newName))
                {
                    newName = newName.Replace("0", string.Empty);
                    newName = newName.Replace("1", string.Empty);
                    newName = newName.Replace("2", string.Empty);
                    newName = newName.Replace("3", string.Empty);
                    newName = newName.Replace("4", string.Empty);
                    newName = newName.Replace("5", string.Empty);
                    newName = newName.Replace("6", string.Empty);
                    newName = newName.Replace("7", string.Empty);
                    newName = newName.Replace("8", string.Empty);
                    newName = newName.Replace("9", string.Empty);
                }
                #endregion
                obj.SetName(newName + " Lv" + g.mLevel, color, false);
            }

        }
        else if ((g.mType == 501) || (g.mType == 999))
        {//是玩家或宠物
            // Players and type 999 get the emotion display refreshed with a null argument before
            // recolouring.
            obj.ShowEmotion(null, true);
            if (g.mType == 501)
            {
                // Only type 501 goes through the attack-mode colours. Mode 102 is green for
                // members of the local player's group. Mode 103 is blue for the same guild and
                // pink for another guild, when both sides hold a guild title above 101. Mode 105
                // is blue for named teammates and red for everyone else. Any other mode is green
                // for same-guild titled members.
                switch (Global.mInterClient.mMainCharacter.mAttackMode)
                {
                    case 102:
                        if ((Global.mInterClient.mMainCharacter.mGroupID > 0)
                            && (g.mGroupID == Global.mInterClient.mMainCharacter.mGroupID))
                        {
                            color = 0x00ff00;
                        }
                        break;
                    case 103:
                        if ((g.mGuildName.Length > 0) && (g.mGuildTitle > 101) && (Global.mInterClient.mMainCharacter.mGuildTitle > 101)
                            && (Global.mInterClient.mMainCharacter.mGuildName.Length > 0))
                        {
                            if (Global.mInterClient.mMainCharacter.mGuildName == g.mGuildName)
                            {
                                color = 0x0000ff;
                            }
                            else
                            {
                                color = 0xED9FFF;
                            }
                        }
                        break;

                    case 105:
                        if ((Global.mInterClient.mMainCharacter.mTeamID > 0)
                            && (g.mTeamID == Global.mInterClient.mMainCharacter.mTeamID)
                            && ((g.mTeamName.Length > 0)))
                        {
                            color = 0x0000ff;
                        }
                        else
                        {
                            color = 0xff0000;
                        }
                        break;

                    default:
                        if ((g.mGuildName.Length > 0) && (g.mGuildTitle > 101) && (Global.mInterClient.mMainCharacter.mGuildTitle > 101)
                            && (Global.mInterClient.mMainCharacter.mGuildName.Length > 0)
                            && (Global.mInterClient.mMainCharacter.mGuildName == g.mGuildName)
                            )
                        {
                            color = 0x00ff00;
                        }

                        break;

                }
            }

        // b is the VIP marker. For the local player it comes from VIPTIME, and attack mode 105
        // also forces its own name blue. Everyone else uses g.mVip. This block also runs for type
        // 999.
        bool b = false;
            if (((Global.mInterClient.mMainCharacter.mID == g.mID)))
            {
                if (UIMsgReceive.VIPTIME > 0)
                {
                    b = true;
                }
                if (Global.mInterClient.mMainCharacter.mAttackMode == 105)
                {
                    color = 0x0000ff;
                }
            }
            else
            {
                b = g.mVip > 0 ? true : false;
            }
            // PK colours apply only to ghosts outside a team and override the attack-mode colour.
            // PKValue ≥ 200 is red, then PKState > 0 is grey, then PKValue ≥ 100 is yellow. For
            // example, PKValue 150 with PKState 0 gives yellow.
            if (g.mTeamID == 0)
            {
                if (g.mPKValue >= 200)
                {
                    color = ((int)(0xff0000));
                }
                else
                    if (g.mPKState > 0)
                {
                    color = ((int)(0x888888));
                }
                else
                        if (g.mPKValue >= 100)
                {
                    color = ((int)(0xffff00));
                }

            }

            // During a war, any guild member is magenta, and the local player's own guild and the
            // local player are dark green. This overrides every earlier choice.
            if ((Global.mInterClient.mWarState > 0) && (g.mGuildName.Length > 0))
            {
                color = ((int)(0xff00ff));

                if ((g.mGuildName.Length > 0) && (Global.mInterClient.mMainCharacter.mGuildName.Length > 0)
                    && (Global.mInterClient.mMainCharacter.mGuildName == g.mGuildName))
                {
                    color = (int)(0x339900);
                }

                if (g.mID == Global.mInterClient.mMainCharacter.mID)
                {
                    color = (int)(0x339900);
                }
            }

            // Only exact red sets mRedColor. Nothing in this method sets it back to false.
            if (color == 0xFF0000)
            {
                obj.mRedColor = true;
            }
            obj.SetName(name, color, b);
            obj.CheckMedalLevel(g.mID);

            #region 逻辑简化，把玩家怪物所有称谓同样来源
            // The ghost's title is converted to bracket colour markup and shown, or the title is
            // closed when the conversion gives an empty string.
            if (mNamePreHander(g.mNamePre) != string.Empty)//判定玩家是否存在称谓
            {
                obj.Show_title(mNamePreHander(g.mNamePre));

            }
            else
            {
                obj.Close_title();
            }

            //判定元神要特殊处理
            if (g.yuanshenlevel != 0)
            {
                obj.Show_YuanShenLevel(g.yuanshenlevel);
            }

            if (g.mNamePro.Length > 0) //玩家是否存在活动称谓。
            {
                obj.Show_ActivityTitle();
            }
            else
            {
                obj.Close_ActivityTitle();
            }
            #endregion

            // Only titles 102, 200 and 1000 show a guild tag, with a 【…区】 region prefix removed
            // first. For example, "【3区】Alpha" becomes "Alpha". Title 200 appends " 长老" and 1000
            // appends " 会长". Any other title, or no guild, closes the tag.
            if (g.mGuildName != string.Empty)//是否存在帮会
            {
                if ((g.mGuildTitle == 102) || (g.mGuildTitle == 200) || (g.mGuildTitle == 1000))
                {
                    string gName = g.mGuildName;
                    Regex regex = new Regex("【(.*?)区】");
                    Match match = regex.Match(gName);
                    if (match != null && !string.IsNullOrEmpty(match.Value))
                    {
                        gName = gName.Replace(match.Value, string.Empty);
                    }
                    switch (g.mGuildTitle)
                    {
                        case 102://副会长
                            obj.Show_gangsName(gName, 0xFFFFFF);
                            break;
                        case 200://长老
                            obj.Show_gangsName(gName + " 长老", 0xFF2FB3);
                            break;
                        case 1000://会长
                            obj.Show_gangsName(gName + " 会长", 0xFE34F3);
                            break;
                    }
                }
                else
                {
                    obj.Close_gangsName();
                }
            }
            else
            {
                obj.Close_gangsName();
            }
        }
        else if (g.mType == 500)
        {
            //NPC至少有一个特殊颜色，暂时先强制换成绿色
            color = 0x00ff00;

        }
        else if (g.mType == 504)
        {//隐身玩家
            //强制设定隐身玩家的颜色为蓝色
            color = ((int)(0x0000ff));
        }
        else if (g.mType == 505)
        {
            // Type 505 joins the title and suffix around the name with <br> breaks, each only when
            // non-empty.
            color = ((int)(0x00ffff));
            if (g.mNamePre.Length > 0)
            {
                name = g.mNamePre + "<br>" + name;
            }
            if (g.mNamePro.Length > 0)
            {
                name = name + "<br>" + g.mNamePro;
            }
            obj.SetName(name, color, false);
        }

        // Cloth IDs from 3300 up to but not including 3500 keep their previous mNameColor. For
        // example, cloth 3400 is skipped and 3299 is updated.
        if ((g.mCloth < 3300) || (g.mCloth >= 3500))
        {
            g.mNameColor = color;
        }
    }

    /// <summary>
    /// Turns HTML font tags into bracket colour markup. For example, "&lt;font
    /// color='#ff0000'&gt;Hero&lt;/font&gt;" becomes "[ff0000]Hero[-]". Null or empty input is
    /// returned unchanged.
    /// </summary>
    private static string mNamePreHander(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            str = str.Replace("<font color='#", "[");
            str = str.Replace("'>", "]");
            str = str.Replace("</font>", "[-]");
        }
        return str;
    }
    #endregion

    /// <summary>
    /// Starts auto-walk to tile (x, y) on map_name. On the current map it walks there, or beside
    /// the target if that tile is blocked. Otherwise it walks to a connection leading straight to
    /// map_name, or else searches outward through mMiniMapConn from each connection in mConn order
    /// and walks to the first one whose search reaches map_name. If nothing is found it shows an
    /// alert.
    /// </summary>
    public static void CrossAutoFindRoad(String map_name, int x, int y, string target_npc, int walk)
    {


        if (mTarget == null)
        {
            return;
        }

        // A null target leaves the previously remembered target name in place.
        if (target_npc != null)
        {
            mLastFindTargetName = target_npc;
        }

        mOneAttack = false;
        if (mOneSkill == 100 && Global.mInterClient.mMainCharacter.mJob != 100)
        {
            mOneSkill = 0;
        }

        if ((Global.mInterClient.mMap.mMap_ID == map_name))
        {
            mIsCrossAuto = true;
            mTarget.mShowAutoFind = true;
            mTarget.mAutoFindByWalk = walk;
            // A value above 100, meaning terrain, always redirects through AutoCrossFindPoint. A
            // value from 1 to 100 redirects only when the hero can't walk through. For example, a
            // value of 1 with mWalkThrow set is walked to directly.
            int value = GetBlockLogic(x, y);
            if (value > 100 || (value > 0 && !mTarget.mWalkThrow))
            {
                Vector2 td = AutoCrossFindPoint(x, y);
                mLastFindMapX = (int)td.x;
                mLastFindMapY = (int)td.y;
                mTarget.Goto((int)td.x, (int)td.y);
            }
            else
            {
                mTarget.Goto(x, y);
            }
        }
        else
        {
            mWalk = walk;
            bool find_flag = false;
            // A connection whose destination is map_name wins immediately. Goto takes its source
            // tile with the extra argument 1.
            foreach (InterMapConn mp in Global.mInterClient.mMap.mConn)
            {
                if (mp.mDesMapID == map_name)
                {
                    mIsCrossAuto = true;
                    mTarget.mShowAutoFind = true;
                    mTarget.mAutoFindByWalk = walk;
                    mTarget.Goto(mp.mFromX, mp.mFromY, 1);
                    find_flag = true;
                    break;
                }
            }

            if (!find_flag)
            {
                bool select_flag = false;
                int level_count  = 300;
                int tx = 0;
                int ty = 0;

                // Breadth-first search per connection. find_map is the visited set, seeded with
                // the current map. find_stack is the frontier, starting at the connection's
                // destination. Each round expands one level, for up to 100 rounds. For example,
                // from A via B, with B→C and C→target, round 1 adds C and round 2 finds the
                // target.
                foreach (InterMapConn mp in Global.mInterClient.mMap.mConn)
                {
                    bool find_min_level = false;
                    int rec_count = 0;
                    Dictionary<string, string> find_map = new Dictionary<string, string>();
                    find_map[Global.mInterClient.mMap.mMap_ID] = Global.mInterClient.mMap.mMap_ID;
                    List<string> find_stack = new List<string>();
                    find_stack.Add(mp.mDesMapID);

                    while ((rec_count < 100) && (!find_min_level))
                    {
                        rec_count++;
                        if (rec_count >= level_count)
                        {
                            break;
                        }

                        String[] objs = find_stack.ToArray();
                        find_stack = new List<string>();

                        foreach (String map_id in objs)
                        {
                            if (find_min_level)
                            {
                                break;
                            }

                            find_map[map_id] = map_id;
                            // Maps without an entry in mMiniMapConn are skipped and add nothing to
                            // the next frontier.
                            if (Global.mInterClient.mMiniMapConn[map_id] != null)
                            {
                                foreach (String next_map_id in Global.mInterClient.mMiniMapConn[map_id].ToArray())
                                {
                                    if (next_map_id == map_name)
                                    {
                                        find_min_level = true;
                                        //无论如何先记上这个地图与坐标位置
                                        if (rec_count < level_count)
                                        {
                                            select_flag = true;
                                            level_count = rec_count;
                                            tx = mp.mFromX;
                                            ty = mp.mFromY;
                                        }

                                        break;
                                    }

                                    // A map is queued only when it is neither visited nor already
                                    // in the next frontier, so each map is expanded at most once
                                    // per search.
                                    if (!find_map.ContainsKey(next_map_id) && !find_stack.Contains(next_map_id))
                                    {
                                        find_stack.Add(next_map_id);
                                    }
                                }
                            }
                        }
                    }

                    // Stops at the first connection whose search succeeds, without comparing
                    // levels against later connections.
                    if (find_min_level)
                    {
                        break;
                    }
                }

                // select_flag is set only when some search reached map_name. Goto then heads to
                // that connection's source tile.
                if (select_flag)
                {
                    mIsCrossAuto = true;
                    mTarget.mShowAutoFind = true;
                    mTarget.mAutoFindByWalk = walk;
                    mTarget.Goto(tx, ty, 1);
                }
				else
				{
					Global.Alert("无法到达指定地点，请先传送回城！");
				}
			}
		}
	}

    /// <summary>
    /// Runs a goto command. Elements 0 and 1 are not read. With 4 elements, [2] and [3] are x and y
    /// on the current map. With 5 to 7, [2] is the map, [3] and [4] are x and y, [5] is the target
    /// name and [6] is the walk mode. Any other length only clears auto-fight state 1 and sets
    /// mIsDoTask.
    /// </summary>
    public static void DoGotoCommand(String[] param)
    {
        if (mAutoFightState == 1)
        {
            mAutoFightState = 0;
        }

        mIsDoTask = true;

        if (param.Length == 4)
        {
            //自动寻路的对象是目的地地图和X,Y坐标
            int x = 0;
            // int.TryParse leaves 0 on bad input, so an unparsable coordinate becomes tile 0.
            int y = 0;
            int.TryParse(param[2], out x);
            int.TryParse(param[3], out y);
            mLastFindMap = Global.mInterClient.mMap.mMap_ID;
            mLastFindMapX = x;
            mLastFindMapY = y;
            mLastFindTargetName = string.Empty;
            mLastFindTargetID = 0;

            // Same blocked test as CrossAutoFindRoad. A hard or untraversable tile is replaced by
            // the point from FindPointToGo, and that point is remembered as the goal.
            int value = GetBlockLogic(x, y);
            if (value > 100 || (value > 0 && !mTarget.mWalkThrow))
            {
                Vector2 td = FindPointToGo(x, y);
                mLastFindMapX = (int)td.x;
                mLastFindMapY = (int)td.y;
                mTarget.Goto((int)td.x, (int)td.y);
            }
            else
            {
                mTarget.Goto(x, y);
            }
        }

        if (param.Length == 5 || param.Length == 6 || param.Length == 7)
        {
            //自动寻路的对象是目的地地图和X,Y坐标和目标NPC
            string target = string.Empty;

            if (param.Length == 6 || param.Length == 7)
            {
                target = param[5];
            }

            string map_id = param[2];
            int x = 0;
            int y = 0;
            int.TryParse(param[3], out x);
            int.TryParse(param[4], out y);
            // Map IDs containing "xhc" stay on the current map when it is already an "xhc" map,
            // and otherwise go to "xhc0".
            if (map_id.Contains("xhc"))//行会仓库的特殊处理
            {
                if (Global.mInterClient.mMap.mMap_ID.Contains("xhc"))
                {
                    mLastFindMap = Global.mInterClient.mMap.mMap_ID;
                }
                else
                {
                    mLastFindMap = "xhc0";
                }
            }
            else
            {
                mLastFindMap = map_id;
            }
            mLastFindMapX = x;
            mLastFindMapY = y;

            // Switching to a different target cancels any collecting in progress.
            if (mLastFindTargetName != target)
            {
                mIsCollecting = false;
            }
            mLastFindTargetName = target;

            // The first ghost whose name matches supplies the target ID. If none matches,
            // mLastFindTargetID keeps its previous value, and an empty target matches a ghost with
            // an empty name.
            lock (Global.mInterClient.mMap.mGhosts)
            {
                foreach (InterGhost g in Global.mInterClient.mMap.mGhosts.Values)
                {
                    if (g.mName == target)
                    {
                        mLastFindTargetID = g.mID;
                        break;
                    }
                }
            }


            // The walk mode stays 0 unless a seventh element parses as an integer.
            int walk = 0;
            if (param.Length == 7)
            {
                int.TryParse(param[6], out walk);
            }
            // The resolved map, which may be the "xhc" substitute, is passed on instead of the raw
            // param[2].
            CrossAutoFindRoad(mLastFindMap, x, y, target, walk);
        }
    }

    /// <summary>
    /// Moves the goal one tile toward the hero on each axis where they are more than one tile
    /// apart, so the hero stops next to the target. For example, a hero at (10, 10) and an NPC at
    /// (15, 10) give (14, 10). If that tile is blocked, including by an object, FindPointToGo is
    /// used with the original tile.
    /// </summary>
    public static Vector2 FindNpcPointHandle(int x, int y)
    {
        int tx = x;
        int ty = y;

        if (Mathf.Abs(x - mTarget.mLogicPositionX) > 1)
        {
            if (x > mTarget.mLogicPositionX)
            {
                x--;

            }
            else
            {
                x++;
            }
        }
        if (Mathf.Abs(y - mTarget.mLogicPositionY) > 1)
        {
            if (y > mTarget.mLogicPositionY)
            {
                y--;
            }
            else
            {
                y++;
            }
        }
        Vector2 d = new Vector2(x, y);

        if (DisplayMap.GetBlockLogic((int)d.x, (int)d.y) > 0)
        {
            d = FindPointToGo(tx, ty);
        }
        return d;
    }

    /// <summary>
    /// The flag is always stored. The layer is told to hide or show players only when the layer and
    /// the ghost table exist.
    /// </summary>
    public static void HidePlayer(bool isHibe)
    {
        PlayerHide = isHibe;
        if ((mLayerMid != null) && (Global.mInterClient != null) && (Global.mInterClient.mMap != null) && (Global.mInterClient.mMap.mGhosts != null))
        {
            mLayerMid.Hide_PlayerObj(isHibe);
        }
    }



    /// <summary>
    /// Re-dresses every displayed ghost of objType in one slot: 0 cloth, 1 weapon, 2 wing, 3 mount.
    /// Other slot numbers do nothing. The cast fails with InvalidCastException for an object that
    /// isn't a DisplayObjectPlayer.
    /// </summary>
    public static void RefreshGhostCloth(int objType, int type)
    {
        lock (Global.mInterClient.mMap.mGhosts)
        {
            foreach (InterGhost g in Global.mInterClient.mMap.mGhosts.Values)
            {
                if (objType == g.mType)
                {
                    DisplayPixesObject obj = mLayerMid.find_object(g.mID);
                    if (obj != null)
                    {
                        switch (type)
                        {
                            case 0:
                                ((DisplayObjectPlayer)obj).Dress(type, g.mCloth);
                                break;
                            case 1:
                                ((DisplayObjectPlayer)obj).Dress(type, g.mWeapon);
                                break;
                            case 3:
                                ((DisplayObjectPlayer)obj).Dress(type, g.mMount);
                                break;
                            case 2:
                                ((DisplayObjectPlayer)obj).Dress(type, g.mWing);
                                break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Searches along the target's row, one tile per step, for the first tile passing the same
    /// blocked test the callers use. It steps right when the hero is right of x and left otherwise.
    /// For example, a hero at x = 20 with target x = 10 blocked and x = 11 free returns (11, y).
    /// </summary>
    public static Vector2 AutoCrossFindPoint(int x, int y)
    {
        Vector2 td = new Vector2(x, y);

        if (mTarget.mLogicPositionX > x)
        {//往右边
            while (td.x > 0 && td.x < mLogicWidth)
            {
                td += new Vector2(1, 0);
                if (GetBlockLogic((int)td.x, (int)td.y) > 100 || (GetBlockLogic((int)td.x, (int)td.y) > 0 && !mTarget.mWalkThrow))
                {

                }
                else
                {
                    return td;
                }
            }
        }
        else if (mTarget.mLogicPositionX <= x)
        {//往左边
            while (td.x > 0 && td.x < mLogicWidth)
            {
                td += new Vector2(-1, 0);
                if (GetBlockLogic((int)td.x, (int)td.y) > 100 || (GetBlockLogic((int)td.x, (int)td.y) > 0 && !mTarget.mWalkThrow))
                {

                }
                else
                {
                    return td;
                }
            }
        }
        else if (mTarget.mLogicPositionX <= x)
        {//往左边
            while (td.x > 0 && td.x < mLogicWidth)
            {
                td += new Vector2(-1, 0);
                if (GetBlockLogic((int)td.x, (int)td.y) > 100 || (GetBlockLogic((int)td.x, (int)td.y) > 0 && !mTarget.mWalkThrow))
                {

                }
                else
                {
                    return td;
                }
            }

        }
        else if (mTarget.mLogicPositionY > y)
        {//往下
            while (td.y > 0 && td.y < mLogicHeight)
            {
                td += new Vector2(0, 1);
                if (GetBlockLogic((int)td.x, (int)td.y) > 100 || (GetBlockLogic((int)td.x, (int)td.y) > 0 && !mTarget.mWalkThrow))
                {

                }
                else
                {
                    return td;
                }
            }
        }
        else if (mTarget.mLogicPositionY <= y)
        {//往上
            while (td.y > 0 && td.y < mLogicHeight)
            {
                td += new Vector2(0, -1);
                if (GetBlockLogic((int)td.x, (int)td.y) > 100 || (GetBlockLogic((int)td.x, (int)td.y) > 0 && !mTarget.mWalkThrow))
                {

                }
                else
                {
                    return td;
                }
            }
        }
		// When the row scan leaves the grid without a usable tile, the player is alerted and the
		// hero's own tile is returned, so Goto doesn't move.
		Global.Alert("对不起，无法自动寻路到该目的地，请重新选择目的地！");
        return new Vector2(mTarget.mLogicPositionX, mTarget.mLogicPositionY);

    }

    /// <summary>
    /// Returns (x, y) as given. DoGotoCommand and FindNpcPointHandle use it as their fallback point
    /// for a blocked goal.
    /// </summary>
    public static Vector2 FindPointToGo(int x, int y)
    {
        Vector2 retPos = new Vector2(x, y);

        return retPos;
    }

}
