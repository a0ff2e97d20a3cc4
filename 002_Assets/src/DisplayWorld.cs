// Name           :  DisplayWorld.cs
// Description    :  一个游戏实例，主要驱动器，通过getInterClient获得当前游戏客户端，建立显示树，而不是逻辑树，反参考主程序


using System.Collections.Generic;
using UnityEngine;
using GarteRel;
using InterMsg;

/// <summary>
/// MonoBehaviour that links the logical client in mInterClient with the displayed main player and
/// the static DisplayMap state. Map changes are copied into DisplayMap and the player, mouse events
/// become player movement, and route requests become Goto calls. Most members read mInterClient and
/// mMainPlayer without null checks, so both must be assigned before any map change or input
/// arrives.
/// </summary>
public class DisplayWorld : MonoBehaviour 
{
    //--------------------------------------------------------------------------------------------------
    // 实例内容
    //--------------------------------------------------------------------------------------------------    
    // 对应的逻辑客户端          
    public InterClient mInterClient;
    /// <summary>
    /// Copied into the static DisplayMap.mTitlePlayerID by processAutoCheckHPMP whenever it is not
    /// empty.
    /// </summary>
    public string mTitlePlayerID;
    public Texture2D mEnteringBitmap;
	public Texture2D mEnteringBD;

    // 资源下载
    public NetLoaderMapData mBinaryMapLoader = null;	
    // 该内容拥有玩家的参考
    public DisplayGameObjectMain mMainPlayer = null;
    // 数据接收器
    public DisplayRecver mRecver = null;       
    // 数据发送器，是为全局的，而不是每个玩家一个的，因此它应该是在管理器里的。
    public DisplaySender mSender = null;

    // 资源文件夹
    public string mResPath;
    public string mVer;
    //--------------------------------------------------------------------------------------------------
    // 操作内容
    //--------------------------------------------------------------------------------------------------
    public int mTargetID = 0;
    /// <summary>
    /// Player picked for following; FollowTargetPlayer copies it into mTargetID before following.
    /// </summary>
    public int mTargetPlayerID = 0;
    public int mTargetPlantID = 0;
    private int mTargetX = 0;
    private int mTargetY = 0;    

    // 移动状态:
    // 0: 原位
    // 1: 走动  
    // 2: 攻击
    // 3: 等待
    public int mMoveState = 0;
    public bool mShowOtherPlayer = true;

    public bool mUseSkillLock = false;
    public int mUseSkillLockTime;
    public float mFollowTimer = 0.1f;
    //--------------------------------------------------------------------------------------------------
    // 自动寻路
    //--------------------------------------------------------------------------------------------------
    public string mAutoFindRoadTargetMap = string.Empty;
    public int mAutoFindRoadTargetX = 0;
    public int mAutoFindRoadTargetY = 0;
    public int mAutoFindRoadByWalk = 0;
	/// <summary>
	/// NPC to talk to at the end of the route. Each CrossAutoFindRoad call overwrites it, even with
	/// an empty name, and StopAllAutoAction clears it.
	/// </summary>
	public string mNPCTalkTarget = string.Empty;
    //--------------------------------------------------------------------------------------------------
    // 自动挂机
    //--------------------------------------------------------------------------------------------------
    // 消灭怪物
    public bool mAutoFightBack = false;
    public bool mAutoFightM = false;
    public int mAutoFightCenterX = 0;
    public int mAutoFightCenterY = 0;
    public int mAutoFightRange = 20;
    public string mAutoFightMon = string.Empty;
    
    // 自动寻路
    public int mAutoFindExt = 0;
    
    // 自动收集地物
    public bool mAutoPickItem = false;

    public bool mAutoPickDisp = true;
    public bool mAutoPickGold = true;
        
	public int mAutoHPHighTick;
	public int mAutoMPHighTick;
	public bool mAutoHPHigh = true;
    public int mAutoHPHighBP = 75;
    public string mAutoHPHighItem = "金创药(小),金创药(中),强效金创药";
    public int mAutoHPHighGP = 3;
    
    public bool mAutoMPHigh = true;
    public int mAutoMPHighBP = 75;
    public string mAutoMPHighItem = "魔法药(小),魔法药(中),强效魔法药";
    public int mAutoMPHighGP = 3;
    
	public int mAutoHPMPLowBP = 0;
	public int mAutoHPMPLowTick;
    public bool mAutoHPMPLow = true;
    public string mAutoHPMPLowItem = "太阳水,强效太阳水,万年雪霜,蓝灵丹,红灵丹";
    public int mAutoHPMPLowGP = 1;
    public string mAutoEscapeItem = "随机传送卷,回城卷,随机传送石,回城石";

    public int mAutoHPLowBP = 25;
    public bool mAutoHPLow = false;
    public string mAutoHPLowItem = string.Empty;
    
	public int mAutoMPLowTick;
    public int mAutoMPLowGP = 1;
    
    
    public bool mAutoFindNoItem = false;
    public bool mStopAutoFight = false;

    public float mAutoFindTimer = 10f;
    public float mAutoFightTimer = 0.6f;
    public float mAutoCheckHPMP = 0.5f;
    public float mAutoBlankFightTimer = 0.1f;
	public float mCollectPlantTimer = 0.1f;
    // 拾取动作过滤:
    public int mAutoPickEquipType = 0;
    /*
     * 0: 所有装备
     * 1: 灰色装备
     * 2: 白色，灰色装备
     * 3: 白色，蓝色，灰色装备
     * 4: 白色，蓝色，绿色，灰色装备
     * 5: 白色，蓝色，绿色，金色，灰色装备
     * 6: 白色，蓝色，绿色，橙色，金色，灰色装备
    */
    public int mAutoPickMedType = 0;
    /*
     * 0: 所有药品
     * 1: 吃掉类药品
     * 2: 增加金钱类药品
    */
    public int mAutoPickPropsType = 0;

    /*
     * 0: 数据包数量类
     * 1: 使用类
    */
    public bool mAutoCleanBodies = true;
    public bool mAutoPickEquip = true;
    public bool mAutoPickProps = true;

    public bool mAutoSkillHide = false;
    public bool mAutoUseShift = false;

    public bool mAutoSkillZYJF = true;
    public bool mAutoSkillLHNZ = true;
    private bool mLHNZState = true;
    public bool mAutoSkillHYJF = true;
    bool bHYJFFind = false;
    private bool mHYJFState = true;
    public bool mZYJFState = true;


    public bool mAutoSkillLLHD = true;
    public bool mAutoEscape = true;

    public bool mAutoSkillRecall = true;
    public bool mAutoSkillRecallCheck = true;

    public bool mOilRepair = true;
    public int mEscapeLowHPBP = 5;
    public int mOilRepairBP = 10;
    public bool mVcoinRepair = true;
    public int mVcoinRepairBP = 5;

    public int mAutoSingleSkill = 10;
    public int mAutoAOESkill = 20;

    
    
    public int mSkillGap = (int)(Time.time * 1000);

    //--------------------------------------------------------------------------------------
    // 定时处理流程
    //--------------------------------------------------------------------------------------
    float mCheckAndUseTimer = 300;
    float mCheckLLHDTimer = 10;
    #region unity monobehaviour interface -------------------------------------------------------------------
    public DisplayWorld(InterClient ic)
    {
    }

    public void TheInit()
    {
    }

    /// <summary>
    /// Releases the receiver, the sender when one exists, and the client reference. mRecver is
    /// dereferenced without a check, so it must be set before this is called.
    /// </summary>
    public void DestroyTheEnd()
    {
        mRecver.DestroyTheEnd();
        mRecver = null;
        if (mSender != null)
        {
            mSender.DestroyTheEnd();
        }
        mSender = null;
        mInterClient = null;
    }
    private void processCheckAndUse()
    {

    }
    private void processCheckLLHD()
    {
    }

    /// <summary>
    /// Publishes mTitlePlayerID to DisplayMap's static field; an empty ID leaves whatever value
    /// DisplayMap already holds.
    /// </summary>
    public void processAutoCheckHPMP()
    {
        if (mAutoFightBack )
        {
        }
		
        if (mTitlePlayerID != string.Empty)
        {
            DisplayMap.mTitlePlayerID = mTitlePlayerID;
        }
    }

    #endregion

    /// <summary>
    /// Brings the display in line with a newly entered map. It copies the map's monster and player
    /// run flags into DisplayMap, applies the equipment effect setting, places the main player on
    /// tile (mainX, mainY) and marks it dead when HP is zero or less. It then creates a new sender
    /// and centres the map focus on that tile.
    /// </summary>
    internal void ChangeMap(string name, int mask_type, int weather, int mainX, int mainY)
    {
        DisplayMap.mRunMonster = mInterClient.mMap.mRunMonster;
        DisplayMap.mRunPlayer = mInterClient.mMap.mRunPlayer;
        // mEquipEffect levels: 0 hides both the foot and body effects, 1 shows only the foot
        // effect, and 2 shows both. Any other value leaves the flags from the previous map
        // unchanged.
        if (mInterClient.mMainCharacter.mEquipEffect == 0)
        {
            mMainPlayer.mShowEquipEfFoot = false;
            mMainPlayer.mShowEquipEfBody = false;
        }
        else if (mInterClient.mMainCharacter.mEquipEffect == 1)
        {
            mMainPlayer.mShowEquipEfFoot = true;
            mMainPlayer.mShowEquipEfBody = false;
        }
        else if (mInterClient.mMainCharacter.mEquipEffect == 2)
        {
            mMainPlayer.mShowEquipEfFoot = true;
            mMainPlayer.mShowEquipEfBody = true;  
        }
        mMainPlayer.set_position(mainX, mainY);
        if (mInterClient.mMainCharacter.mHp <= 0)
        {
            mMainPlayer.dead();
        }
        // Only job value 100 turns on SpeedUp, taking its parameter from the client's
        // mWalkSpeedWarriorClientParam; other jobs keep whatever SpeedUp state the player already
        // has.
        if (mInterClient.mMainCharacter.mJob == 100)
        {
            mMainPlayer.SpeedUp = true;
            mMainPlayer.SpeedUpParam = mInterClient.mWalkSpeedWarriorClientParam;
        }
        // A new sender is created on every map change, bound to the current client and main
        // player.
        mSender = new DisplaySender(mInterClient, mMainPlayer);
        // Tiles are 48 by 32 pixels and the focus goes to the tile centre: tile (10, 5) gives
        // pixel (504, 176).
        DisplayMap.mFocusX = mainX * 48 + 24;
        DisplayMap.mFocusY = mainY * 32 + 16;
    }

    private void processMapLoadBegin()
    {
    }
    private void processMapLoadEnd()
    {
    }

    /// <summary>
    /// Starts an automatic walk to (x, y) on map_name. On the current map the player walks there
    /// directly. Otherwise the target is stored and the player walks to the origin tile of the
    /// first connection on this map that leads to map_name.
    /// </summary>
    public void CrossAutoFindRoad(string map_name, int x, int y, string target_npc, int walk)
    {
        mNPCTalkTarget = target_npc;
        if (mInterClient.mMap.mMap_ID == map_name)
        {
            // 地图内寻路，到达指定位置
            mMainPlayer.mShowAutoFind = true;
            mMainPlayer.mAutoFindByWalk = walk;
            mMainPlayer.Goto(x, y, 5);
            
        }
        else
        {
            // The target is stored before any connection is searched, so it stays set even when no
            // direct connection to map_name exists.
            mAutoFindRoadTargetMap = map_name;
            mAutoFindRoadTargetX = x;
            mAutoFindRoadTargetY = y;
            mAutoFindRoadByWalk = walk;
            bool found = false;
			// Only the first connection whose destination is map_name is used; its origin tile
			// (mFromX, mFromY) becomes the walk target.
			foreach (InterMapConn conn in mInterClient.mMap.mConn)
            {
                if (conn.mDesMapID == map_name )
                {

					mMainPlayer.mShowAutoFind = true;
					mMainPlayer.mAutoFindByWalk = walk;
					mMainPlayer.Goto(conn.mFromX, conn.mFromY, 1);
                    found = true;
                    break;
                }
            }
            // 如果直接寻路失败，则需要先求解迷你地图，然后进行两级寻路
            if (!found)
            {
                int MAX_NODENUM = 300;
				// 查当前地图所有的相位线
				foreach (InterMapConn conn in mInterClient.mMap.mConn)
				{
                    // For each connection leaving the current map, a new visited table is seeded
                    // with the current map, and the connection's destination becomes the first set
                    // of maps to visit. valid_links caps the loop at 100 rounds.
                    bool found1 = false;
                    int valid_links = 0;
                    Dictionary<string, string> existing_maps = new Dictionary<string, string>();
                    existing_maps[mInterClient.mMap.mMap_ID] = mInterClient.mMap.mMap_ID;
					// 将起始点加入已经找到的地图表
                    List<string> new_maps = new List<string>();
                    new_maps.Add(conn.mDesMapID);

					while (valid_links < 100 && !found1)
					{
						++valid_links;

						if (valid_links >= MAX_NODENUM)
							break;
                        // The current set is copied into cur_map, and new_maps restarts empty for
                        // the next round.
                        object[] cur_map = new_maps.ToArray();
                        new_maps = new List<string>();
                        

						foreach (string map in cur_map)
						{
							if (found1)
								break;

							existing_maps[map] = map;
                            
                            if(mInterClient.mMiniMapConn[map] != null)
                            {
                            }

						}
					}
				}
            }
        }
    }
    
    private void processMapLoadProcess()
    {
        
    }

    private void processMapLoadProcess2()
    {

    }

    /// <summary>
    /// Cancels following, goto and mouse-follow movement on the main player when there is one. It
    /// then clears the target and every cross-map routing field, so no queued route or NPC talk
    /// survives the call.
    /// </summary>
    public void StopAllAutoAction()
    {
        if (mMainPlayer != null)
        {
            mMainPlayer.StopFollow();
            mMainPlayer.StopGoto();
            mMainPlayer.StopFindingMouse();
        }
        mTargetID = 0;
        mNPCTalkTarget = string.Empty;
        mAutoFindRoadTargetMap = string.Empty;
        mAutoFindRoadTargetX = 0;
        mAutoFindRoadTargetY = 0;
        mAutoFindRoadByWalk = 0;
    }

    /// <summary>
    /// On a right press, the screen point is converted to map pixels and divided by the 48 by 32
    /// tile size, so pixel (100, 70) is tile (2, 2). Mouse-follow in mode 2 starts only when that
    /// tile differs from the player's tile, but mRightDown is set either way. Nothing happens until
    /// DisplayMap.initflag is true.
    /// </summary>
    public void OnRightClickDown(int x, int y, bool ctl, bool shift, bool alt)
    {
        if (DisplayMap.initflag)
        {
            DisplayMap.mRightDown = true;
            int newX = DisplayMap.Screen2PixelX(x)/48;
            int newY = DisplayMap.Screen2PixelY(y)/32;
            
            if (newX != mMainPlayer.mLogicPositionX || newY != mMainPlayer.mLogicPositionY)
            {
                mMainPlayer.FindingMouse(2);
            }
        }
    }

    /// <summary>
    /// Clears the right-button flag and stops mouse-follow; like the press handler, it is ignored
    /// until DisplayMap is initialized.
    /// </summary>
    public void OnRightClickUp(int x, int y, bool ctl, bool shift, bool alt)
    {
        if (DisplayMap.initflag)
        {
            DisplayMap.mRightDown = false;
            mMainPlayer.StopFindingMouse();
        }
    }

    public void OnRightClickMove(int x, int y, bool ctl, bool shift, bool alt)
    {

    }


    /// <summary>
    /// Any left press first cancels every automatic action, then hit-tests the display map at the
    /// press position.
    /// </summary>
    public void OnLeftMouseDown(int x, int y, bool ctl, bool shift, bool alt)
    {
        StopAllAutoAction();
        DisplayPixesObject po = DisplayMap.MyHitTest(x,y);

    }

    /// <summary>
    /// Stops mouse-follow; mMainPlayer must be set before the first left release.
    /// </summary>
    public void OnLeftMouseUp(int x, int y, bool ctl, bool shift, bool alt)
    {
        mMainPlayer.StopFindingMouse();
    }

    public void OnMouseMove(int x, int y, bool ctl, bool shift, bool alt)
    {
        DisplayPixesObject po = DisplayMap.MyHitTest(x,y);

    }

    public void FollowTargetPlayer()
    {
        mTargetID = mTargetPlayerID;
        FollowTargetID();
    }

    
    private void processFollowEnd()
    {
    }
    
    private void processGotoEnd()
    {
        if (mTargetID > 0)
        {
            if (mInterClient.mMap.mGhosts[mTargetID.ToString()] != null)
            {
            }
        }
    }

    

    private void procerssFollowTimer()
    {
        if (mUseSkillLock)
        {
            return;
        }

    }

    /// <summary>
    /// Needs a positive mTargetID plus a non-null client and map. The target is then looked up in
    /// mGhosts under the ID's decimal string and read as an InterGhost.
    /// </summary>
    public bool FollowTargetID()
    {
        if (mTargetID > 0 && mInterClient != null && mInterClient.mMap != null)
		{
			if (mInterClient.mMap.mGhosts[mTargetID.ToString()] != null)
	        {
		        InterGhost target = mInterClient.mMap.mGhosts[mTargetID.ToString()] as InterGhost;
	        }
		}
        return false;
    }

}
