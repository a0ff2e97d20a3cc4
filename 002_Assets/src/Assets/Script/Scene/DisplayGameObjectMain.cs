/*
 * Controls the player's own character: it turns go-to, follow, walk, run and attack requests into
 * single steps that are animated locally through walk/run and sent to the server through
 * Global.mInterClient. Goto and Follow only store a target; each time an action finishes with
 * mState 0, DoAction calls UpdateActionEnd, which advances DoFollow and then DoFindRoad by one
 * step along a path from DisplayMap.FindRoad. Update runs every frame: it ends an auto-fight
 * approach once a target is adjacent, keeps DisplayMap.mLastTarget in step with AttackTarget, and
 * drops reached cross-map waypoints. Most coordination happens through static DisplayMap fields
 * shared with other code.
 */
using System;
using System.Security.Cryptography;
using InterMsg;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisplayGameObjectMain : DisplayObjectPlayer
{
    /// <summary>
    /// Goto target cell, -1 on both axes when there is none; set by Goto, GotoSlow and DoFollow,
    /// and reset by StopGoto.
    /// </summary>
    private int mFindingTargetX = -1;
    private int mFindingTargetY = -1;
    /// <summary>
    /// Arrival radius for DoFindRoad, compared against the squared distance, so 2 accepts a
    /// diagonal neighbour (1+1) but not a cell two steps away in a straight line (4), and 0 demands
    /// the exact cell.
    /// </summary>
    private int mFindingRange = 2;
    private bool mFinding = false;
    /// <summary>
    /// True while mAStarArray holds a path requested for the current goto target.
    /// </summary>
    private bool mAStarFinding = false;
    /// <summary>
    /// Path cells returned by DisplayMap.FindRoad; AStarFindRoad finds the current cell in this
    /// list and steps toward the entry after it.
    /// </summary>
    public List<Vector2> mAStarArray;
    private int mAStarLastX = 0;
    private int mAStarLastY = 0;

    /// <summary>
    /// Follow distance per axis, checked separately on x and y in DoFollow.
    /// </summary>
    private int mFollowRange = 1;
    private bool mFollowing = false;
    /// <summary>
    /// Object being followed; cleared by StopFollow and DestroyTheEnd.
    /// </summary>
    private DisplayPixesObject mFollowTarget = null;

    private bool mTurning = false;
    private int mTurnTargetDir = -1;
    private DisplayPixesObject mTurnTarget = null;

    private bool mFindingMouse = false;
    private int mFindingMouseType = 0;
    /// <summary>
    /// Set true by walk and false by run; reset by StopFindingMouse.
    /// </summary>
    private bool mFindingMouseTag = false;
    
    private Texture2D mBiGotoTarget1;
    private Texture2D mBiGotoTarget2;
    private Texture2D mBiGotoTarget3;
	private Texture2D mBiTarget1;
	private Texture2D mBiTarget2;
	private Texture2D mBiTarget3;
    private int mBiGotoTargetID = 1;
    private int mBiGotoRenderTick = 0;
    
    private float mWalkSndTimer = 0.18f;

	/// <summary>
	/// Read only by CheckCiSha, where it allows a follow to end two cells away in a straight or
	/// diagonal line.
	/// </summary>
	private bool mCiShaOpen = false;
	
	private Texture mBiAutoBD = null;
	public bool mShowAutoFight = false;
	public bool mShowAutoFind = false;
	private int mAutoRenderTick = 0;
	private int mAutoCurID = 0;
	private GarteRel.VDD autoVDD;
	public HookController _hookController = null;
    XmlDataParse _xmlDataParse;
    /// <summary>
    /// Makes sure Update starts the ChangeLastTarget coroutine only once per stretch without a
    /// target.
    /// </summary>
    bool mLastTargetTimeBool = false;
    
    public int mPlantMaxHP = 0;
    public int mPlantCurHP = 0;
    public int mAutoFindByWalk = 0;
    /// <summary>
    /// Current target for attack, autoAttack and AttackButton; when it is null, Update starts the
    /// 30-second clearing of DisplayMap.mLastTarget.
    /// </summary>
    public DisplayPixesObject AttackTarget;
    public bool FindRoadAttack = false;
    float mAutoFindMonTime = 0;
    /// <summary>
    /// Seconds spent moving in auto fight or one-shot attack mode; Update uses it to limit the
    /// adjacency check to after 2 seconds of movement.
    /// </summary>
    public float attackTime = 0f;

    /// <summary>
    /// Sets up the main character. SetStartSkill is called by name through Invoke one second later,
    /// so renaming that method breaks the call without a compile error.
    /// </summary>
    void Start()
    {
        mFollowing = false;
        mDispatchEvent = true;
		Invoke("SetStartSkill",1f);
		mIsMain = 1;
        // GameObject.Find returns null when no object named "Game" exists, and the GetComponent
        // call on that null then throws.
        _hookController = GameObject.Find("Game").GetComponent<HookController>();
        _xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();

        mObjectType = 999;
    }
    void Update()
    {
        // While auto fight or a one-shot attack is active and the character is moving (state 1 or
        // 2), the adjacency test runs only after 2 seconds have passed. attackTime is reset only
        // when the test succeeds or the character stops, so once past 2 seconds the test repeats
        // every frame.
        if (DisplayMap.mAutoFightState != 0 || DisplayMap.mOneAttack)
        {
            if (mState == 2 || mState == 1)
            {
                if (attackTime < 2f)
                {
                    attackTime += Time.deltaTime;
                }
                else
                {
                    if (null != this.AttackTarget)
                    {
                        DisplayObjectPlayer _ev = this.AttackTarget as DisplayObjectPlayer;
                        // The target counts as reached when it has type 502, is not in state 7,
                        // and is at most one cell away on each axis; the goto then stops and
                        // DisplayMap is asked to look for a target.
                        if (null != _ev && _ev.mObjectType == 502 && _ev.mState != 7 && Mathf.Abs(this.mLogicPositionX - _ev.mLogicPositionX) <= 1 && Mathf.Abs(this.mLogicPositionY - _ev.mLogicPositionY) <= 1)
                        {
                            StopGoto();
                            DisplayMap.mStartFindTarget = true;
                            attackTime = 0;
                            DisplayMap.mIsPickUpItem = 0;
                        }
                    }
                }
            }
            else
            {
                attackTime = 0f;
            }
        }

        // While a target exists, any pending clear is cancelled and its name is mirrored into
        // DisplayMap.mLastTarget. StopCoroutine by name only stops coroutines started by name,
        // which matches the StartCoroutine call below.
        if (null != AttackTarget)
        {
            mLastTargetTimeBool = false;
            StopCoroutine("ChangeLastTarget");
            if (DisplayMap.mLastTarget != AttackTarget.mName)
            {
                DisplayMap.mLastTarget = AttackTarget.mName;
            }
        }
        else
        {
            // After the target is lost, the name is kept for 30 seconds and then cleared by
            // ChangeLastTarget, unless a new target appears first.
            if (DisplayMap.mLastTarget != string.Empty && mLastTargetTimeBool == false)
            {
                mLastTargetTimeBool = true;
                StartCoroutine("ChangeLastTarget");
            }
        }

        //如果任务地图不为空而且现在已经到任务目标地图后，则取消该全局变量的值
        if (mState == 0)
        {
            // Standing still ends any cross-map waypoint route.
            if (DisplayMap.mNpcMapLinePosList.Count > 0)
            {
                DisplayMap.mIsCrossAuto = false;
                DisplayMap.mNpcMapLinePosList.Clear();
            }
            if (_xmlDataParse != null)
            {
                // Reaching the last searched map cell exactly ends cross-map auto travel and hides
                // the fly button.
                if (mLogicPositionX == DisplayMap.mLastFindMapX && mLogicPositionY == DisplayMap.mLastFindMapY)
                {
                    DisplayMap.mIsCrossAuto = false;
                    _xmlDataParse.HideFlyButton();
                }
            }
        }

        // Removes at most one waypoint per frame: the first one within one cell on both axes. The
        // break avoids skipping entries after RemoveAt shifts the list. Example: standing at
        // (10,10) removes a waypoint at (11,9).
        for (int i = 0; i < DisplayMap.mNpcMapLinePosList.Count;i++)
        {
            if (Mathf.Abs(DisplayMap.mNpcMapLinePosList[i].x - mLogicPositionX) <= 1)
            {
                if (Mathf.Abs(DisplayMap.mNpcMapLinePosList[i].y - mLogicPositionY) <= 1)
                {
                    DisplayMap.mNpcMapLinePosList.RemoveAt(i);
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// Preloads two animation indices for the dress ids in mPlayer.mDress: 10 and 4 for job 100, 10
    /// and 5 for any other job. Ids of 0 or below skip loading. Example: job 100 with mDress[0] = 3
    /// loads "h/3/10" and "h/3/4" into mDressCache[0].
    /// </summary>
    public void InitLoad()
    {
        int[] _dress_index;
        if (Global.mInterClient.mMainCharacter.mJob == 100)            
            _dress_index = new int[] { 10, 4 };
        else
            _dress_index = new int[] { 10, 5 };
        int hid = mPlayer.mDress[0];
        int wid = mPlayer.mDress[1];
        string url = "";
        for (int i = 0; i < _dress_index.Length; ++i)
        {
            if (hid > 0)
            {
                url = "h/" + hid + "/" + _dress_index[i];
                mPlayer.mDressCache[0][_dress_index[i]] = mPlayer.mLoader.LoadAnim(url,false);
            }
            if (wid > 0)
            {
                url = "w/" + wid + "/" + _dress_index[i];
                mPlayer.mDressCache[1][_dress_index[i]] = mPlayer.mLoader.LoadAnim(url,false);
            }
        }
    }

    /// <summary>
    /// Passes 0 so SetDefaultSkill picks the default from the character's job and learned skills.
    /// </summary>
    private void SetStartSkill()
    {
        SetDefaultSkill(0);
    }
    
    /// <summary>
    /// Drops the follow and turn targets after base cleanup, so no other objects are held through
    /// these fields.
    /// </summary>
    public override void DestroyTheEnd(bool _destroy)
    {
        base.DestroyTheEnd(_destroy);

        mFollowTarget = null;
        mTurnTarget = null;
    }

    /// <summary>
    /// Always returns false, so a hit test never selects the main character.
    /// </summary>
    public override bool MyHitTest(int x, int y)
    {
        return false;
    }

    /// <summary>
    /// Left empty; this object's ticking runs through update_main, which calls TheUpdate.
    /// </summary>
    public override void TheNewUpdate(int tick)
    {
    }

    /// <summary>
    /// Started by name from Update once the target is lost; Update stops it if a target returns
    /// within the 30 seconds.
    /// </summary>
    IEnumerator ChangeLastTarget()
    {
        yield return new WaitForSeconds(30);
        DisplayMap.mLastTarget = string.Empty;
    }

	/// <summary>
	/// The first call only seeds mNewUpdateTick with the current tick. Later calls run TheUpdate at
	/// most once each, because the loop returns on its first pass, and advance the stored tick by
	/// one mNewUpdateGap. Example: gap 50, stored 100, tick 220 gives a run and 150, then 200 on
	/// the next call, then 250 on the one after, and only then false.
	/// </summary>
	public bool update_main(int tick)
	{
        if (mNewUpdateTick == 0)
			mNewUpdateTick = tick;
		while(mNewUpdateTick < tick)
		{
			mNewUpdateTick += mNewUpdateGap;
			TheUpdate();
			return true;
		}
		return false;
	}
	
    private void processWalkSndTimer()
    {
    }
    
    public override void DoHarf()
    {
        base.DoHarf();
    }
    
    /// <summary>
    /// When the base action leaves the character idle (mState 0), the next queued movement step
    /// starts immediately.
    /// </summary>
    protected override void DoAction()
    {
        base.DoAction();
        
        if (mState == 0)
        {
            UpdateActionEnd();
        }
    }
    
    /// <summary>
    /// DoFollow runs before DoFindRoad because it rewrites mFindingTarget and sets mFinding, so in
    /// the same call DoFindRoad walks toward the follow target's updated cell. While the joystick
    /// is held, an idle character takes one slow step in DisplayMap.mRundir.
    /// </summary>
    protected void UpdateActionEnd()
    {
        if (mFollowing)
        {
            DoFollow(false);
        }
        if (mFinding)
        {
            DoFindRoad(false);
        }
        if (XmlDataParse.JoystickDown == true)
        {
            if (DisplayMap.mRundir >= 0)
            {
                walk(DisplayMap.mRundir);
            }
        }
    }
    
    /// <summary>
    /// Uses the default arrival range of 2.
    /// </summary>
    public void Goto(int x, int y)
    {
        Goto(x, y, 2);
    }

    /// <summary>
    /// Ignored while petrified. StopFindingMouse also calls StopGoto, which discards the old path
    /// before the new target is stored. An idle character takes its first step at once; a moving
    /// one continues when its current action ends, through DoAction.
    /// </summary>
    public void Goto(int x, int y, int range)
    {
		if (mPetrifaction) return;

        if (DisplayMap.mNpcMapLinePosList.Count > 0)
            DisplayMap.mNpcMapLinePosList.Clear();
		StopFindingMouse();
		mFindingTargetX = x;
		mFindingTargetY = y;
		mFindingRange = range;
		mFinding = true;

		if (mState == 0)
      		DoFindRoad(false);
    }

    public void GotoSlow(int x, int y)
    {
        GotoSlow(x, y, 2);
    }

    /// <summary>
    /// Same as Goto, except there is no petrification check; the waypoint list is still cleared
    /// through StopFindingMouse and StopGoto.
    /// </summary>
    public void GotoSlow(int x, int y, int range)
    {
        StopFindingMouse();
        mFindingTargetX = x;
        mFindingTargetY = y;
        mFindingRange = range;
        mFinding = true;

        if (mState == 0)
            DoFindRoad(false);
    }

    /// <summary>
    /// Clears the path, the target and the auto-find display. Called on arrival, from
    /// StopFindingMouse, from StopMove and from the Update adjacency test.
    /// </summary>
    public void StopGoto()
    {
        if (DisplayMap.mNpcMapLinePosList.Count > 0)
            DisplayMap.mNpcMapLinePosList.Clear();
        StopAStarFindRoad();
        mFindingTargetX = -1;
        mFindingTargetY = -1;
        mFindingRange = 2;
        mFinding = false;

		mShowAutoFind = false;
        mAutoFindByWalk = 0;
    }
    
    /// <summary>
    /// Scores the neighbouring cell in dir through evaluatePosition.
    /// </summary>
    private int evaluateWalkDirection(int fromX, int fromY, int dir)
    {
        int nx = fromX + ToolsDirHelper.DIR_WALK_X[dir];
        int ny = fromY + ToolsDirHelper.DIR_WALK_Y[dir];
		return evaluatePosition(nx, ny);
    }
    
    private int evaluatePosition(int xx, int yy)
    {
        return evaluatePosition(xx, yy, true);
    }
    
    /// <summary>
    /// Blocked cells score int.MaxValue; open cells score their Manhattan distance to the goto
    /// target. Example: target (5,5) and cell (3,4) score 3.
    /// </summary>
    private int evaluatePosition(int xx, int yy, bool check_obj)
    {
        if (DisplayMap.GetBlockLogic(xx, yy, check_obj) > 0) return int.MaxValue;
        return Mathf.Abs(xx - mFindingTargetX) + Mathf.Abs(yy - mFindingTargetY);
    }

	/// <summary>
	/// Only while following with mCiShaOpen set, this accepts an offset of exactly 2 on one axis
	/// and 0 on the other, or 2 on both. Example: (12,10) against (10,10) is true, (12,11) is
	/// false.
	/// </summary>
	private bool CheckCiSha(int x,int y,int cx,int cy)
	{
		if (mCiShaOpen && mFollowing)
		{
			int offx = Mathf.Abs(x - cx);
			int offy = Mathf.Abs(y - cy);
			if ((offx == 2 && offy == 0) ||
			    (offx == 0 && offy == 2) ||
			    (offx == 2 && offy == 2))
			{
				return true;
			}
		}
		return false;
	}
	
    /// <summary>
    /// Arrival uses the squared distance to mFindingTarget. Example: with range 2, an offset of
    /// (1,1) arrives and (2,0) does not. When harf is true, only arrival is checked. Otherwise the
    /// existing path is tried first; if the current cell is not on it or is its last entry, a new
    /// path is requested and tried once. If that also fails, no step is sent and the character
    /// stays idle until another request.
    /// </summary>
    private void DoFindRoad(bool harf)
    {
        int dir = 0;
        int offx = mFindingTargetX - MoveX();
        int offy = mFindingTargetY - MoveY();
       
        if (offx * offx + offy * offy <= mFindingRange || CheckCiSha(mFindingTargetX,mFindingTargetY,MoveX(), MoveY()))
        {
            // The goto-end event fires only for plain gotos, not follows, and carries
            // FindRoadAttack so the listener can tell whether the goto was an attack approach.
            if (mFinding == true && mFollowing == false)
            {
                InterClientEvent.Call_PLAYER_GOTO_END(FindRoadAttack);
            }

            StopGoto();
            return;
        }
        if (harf) return;
        if (mAStarFinding)
        {
            if (AStarFindRoad()) return;
            StopAStarFindRoad();
        }
        if (!mAStarFinding)
        {
            StartAStarFindRoad();
            if (mAStarFinding && AStarFindRoad()) return;
        }
    }
    
    private void StartAStarFindRoad()
    {
        mAStarFinding = true;

        // FindRoad may return null; AStarFindRoad handles that case on its next call.
        mAStarArray = DisplayMap.FindRoad(new Vector2(MoveX(), MoveY()), new Vector2(mFindingTargetX, mFindingTargetY));
    }
    
    private void StopAStarFindRoad()
    {
        mAStarFinding = false;
        if (mAStarArray != null)
            mAStarArray.Clear();
    }
    
    /// <summary>
    /// Sends one slow step toward the path entry after the first one equal to the current cell.
    /// Example: path (3,3),(4,3),(5,4) while at (4,3) gives the offset (1,1), which Diff2Dir turns
    /// into a direction. Returns false for a null path (replacing it with an empty list), when the
    /// cell is missing from the path, or when the cell is the last entry.
    /// </summary>
    private bool AStarFindRoad()
    {
        if (mAStarArray == null)
        {
            mAStarArray = new List<Vector2>();
            return false;
        }

        Vector2 tempPoint,uf,up;

        int dir = 0;
        int lastDir = 0;
        int distance = 0;

        int mx = MoveX();
        int my = MoveY();
        for (int i = 0; i < mAStarArray.Count; ++i)
        {
            tempPoint = mAStarArray[i];
            if (tempPoint.x == mx && tempPoint.y == my)
            {
                if (mAStarArray.Count > i + 1)
                {
                    tempPoint = mAStarArray[i + 1];
                    dir = ToolsDirHelper.Diff2Dir((int)tempPoint.x - mx, (int)tempPoint.y - my);

                    SendSlowWalkEvent(dir);

                    return true;
                }
                break;
            }
        }
        return false;
    }

    /// <summary>
    /// Stores the target and range; an idle character starts moving immediately through
    /// UpdateActionEnd. DoFollow reads the target's position without a null check, so av must not
    /// be null.
    /// </summary>
    public void Follow(DisplayPixesObject av, int range)
    {
        StopFindingMouse();
        mFollowRange = range;
        mFollowing = true;
        mFollowTarget = av;
        if (mState == 0)
            UpdateActionEnd();
    }

    /// <summary>
    /// Ends the follow only; a goto already set in mFindingTarget keeps its values, but mFinding is
    /// cleared separately by DoFollow.
    /// </summary>
    public void StopFollow()
    {
		mShowAutoFind = false;
        mFollowing = false;
        mFollowRange = 1;
        mFollowTarget = null;
        
        mAutoFindByWalk = 0;
    }
    
    /// <summary>
    /// The follow ends as soon as the target is within mFollowRange on both axes, or matches
    /// CheckCiSha, while not on the same cell. When both share a cell, the character aims for the
    /// first neighbouring cell that NextPosition reports as different from its own, checking
    /// directions clockwise from its current facing. Otherwise it aims at the target's
    /// MoveX2/MoveY2 with range mFollowRange + 2 on the squared scale. Example: a follow range of 1
    /// gives 3, which accepts straight or diagonal neighbours.
    /// </summary>
    private void DoFollow(bool harf)
    {
        int offx = mFollowTarget.MoveX() - MoveX();
        int offy = mFollowTarget.MoveY() - MoveY();
		if ((Mathf.Abs(offx) <= mFollowRange && Mathf.Abs(offy) <= mFollowRange) ||
		    CheckCiSha(mFollowTarget.MoveX(), mFollowTarget.MoveY(),MoveX(), MoveY()))
        {
            if (offx != 0 || offy != 0)
            {
                mFinding = false;
                int dir = ToolsDirHelper.Diff2Dir(offx, offy);
                DisplayPixesObject con = mFollowTarget;
                StopFollow();
                return;
            }
        }

		if (harf)
			return;
	    if (offx == 0 && offy == 0)
	    {
	        mFinding = true;
	        mFindingRange = 2;
	        mFindingTargetX = mFollowTarget.MoveX2();
	        mFindingTargetY = mFollowTarget.MoveY2();
	        for (int i = mPlayer.mCurrentDir; i < mPlayer.mCurrentDir + 8; ++i )
	        {
	            int dir = i % 8;
	            Vector2 pos = NextPosition(dir, 1, true);
               	
	            if (pos.x != MoveX() || pos.y != MoveY())
	            {
	                mFindingTargetX = (int)pos.x;
	                mFindingTargetY = (int)pos.y;
	                break;
	            }
	        }
	    }
	    else
	    {
       		mFinding = true;
	        mFindingRange = mFollowRange + 2;
	        mFindingTargetX = mFollowTarget.MoveX2();
	        mFindingTargetY = mFollowTarget.MoveY2();    	
	    }
    }
    
    /// <summary>
    /// Records the mode and runs DoFindingMouse at once when idle.
    /// </summary>
    public void FindingMouse(int type)
    {
        mFindingMouse = true;
        mFindingMouseType = type;
        if (mState == 0)
            DoFindingMouse();
    }
    
    /// <summary>
    /// Also cancels any goto through StopGoto, so every method that calls this drops the current
    /// destination.
    /// </summary>
    public void StopFindingMouse()
    {
        StopGoto();
        mFindingMouse = false;
        mFindingMouseTag = false;
        mFindingMouseType = 0;
    }
    
    private void DoFindingMouse()
    {
    }
    
    /// <summary>
    /// Full stop: ends mouse finding, follow and goto, and turns off auto fight, plant loading,
    /// collecting and one-shot attack. A one-shot skill of 100 is reset to 0 for every job except
    /// 100.
    /// </summary>
    public void StopMove()
    {
		StopFindingMouse();
		StopFollow();
		StopGoto();
        DisplayMap.mStartAutoFight = false;
		if (DisplayMap.mPlantLoading.mShowLoading)
			DisplayMap.mPlantLoading.StopLoading();
		DisplayMap.mIsCollecting = false;

        DisplayMap.mOneAttack = false;
        if (DisplayMap.mOneSkill == 100 && Global.mInterClient.mMainCharacter.mJob != 100)
        {
            DisplayMap.mOneSkill = 0;
        }
    }
    
    /// <summary>
    /// Only when idle: the target cell one step away comes from NextPosition, the server is told
    /// first, and then the step is animated locally.
    /// </summary>
    public void walk(int dir)
    {
        if (mState == 0)
        {
            Vector2 p = NextPosition(dir, 1, true);
            Global.mInterClient.SlowWalk(dir, (int)p.x, (int)p.y);
            walk(dir, (int)p.x, (int)p.y);
        }
    }

    /// <summary>
    /// Every local walk step plays sound 4801 at volume 0.35 when a hero sound source exists.
    /// </summary>
    public override void walk(int dir, int nx,int ny)
    {
        mFindingMouseTag = true;
        base.walk(dir,nx,ny);
        if (_mHeroSound != null)
        {
            _mHeroSound.audio.volume = 0.35f;
            _mHeroSound.PlaySound(4801);
        }
    }

    /// <summary>
    /// Like walk(int), but covers 3 cells and uses the server's Run message.
    /// </summary>
    public void run(int dir)
    {
        if (mState == 0)
        {
            Vector2 p = NextPosition(dir, 3, true);
            Global.mInterClient.Run(dir, (int)p.x, (int)p.y);
            run(dir, (int)p.x, (int)p.y);
        }
    }

    /// <summary>
    /// Run steps clear mFindingMouseTag and play sound 4003.
    /// </summary>
    public override void run(int dir, int nx,int ny)
    {
        mFindingMouseTag = false;
        base.run(dir,nx,ny);

        if (_mHeroSound != null)
        {
            _mHeroSound.audio.volume = 0.35f;
            _mHeroSound.PlaySound(4003);
        }
    }

    /// <summary>
    /// Ignored while petrified. A target in state 7 during auto fight restarts the target search.
    /// Near skills need the target within one cell on each axis, and other skills except 410 within
    /// 8 cells; otherwise the character only moves into range with range 0 and returns, so the
    /// skill must be issued again after arrival. Skill 410 skips the range check.
    /// </summary>
    public void attack(int skill_type)
    {
		if (mPetrifaction) return;

        if (null != AttackTarget)
        {
            DisplayObjectPlayer _ev = AttackTarget as DisplayObjectPlayer;
            if (null != _ev && _ev.mObjectType == 501)
                _xmlDataParse._UIMsgReceive.Rotary._LeftTopController.AttackModePrompt(skill_type);
            if (null != _ev && _ev.mState == 7 && DisplayMap.mAutoFightState != 0)
            {
                DisplayMap.mStartAutoFight = false;
                DisplayMap.mStartFindTarget = true;
                return;
            }

            Vector2 _mainPoint = new Vector2(this.mLogicPositionX, this.mLogicPositionY);
            Vector2 _afterPoint = new Vector2(AttackTarget.mLogicPositionX, AttackTarget.mLogicPositionY);
            
            if (InterSkill.IsNearSkill(skill_type))
            {
                if (Mathf.Abs(mLogicPositionX - AttackTarget.mLogicPositionX) > 1 ||
                    Mathf.Abs(mLogicPositionY - AttackTarget.mLogicPositionY) > 1)
                {
                    int _dir = 0;
                    Vector2 _targetPoint = FindPointToGo(AttackTarget.mLogicPositionX,AttackTarget.mLogicPositionY);
                    Goto((int)_targetPoint.x, (int)_targetPoint.y,0);
                    return;
                }
            }
            else if (skill_type != 410)
            {
                if (Mathf.Abs(mLogicPositionX - AttackTarget.mLogicPositionX) > 8 ||
                    Mathf.Abs(mLogicPositionY - AttackTarget.mLogicPositionY) > 8)
                {
                    Vector2 _targetPoint = LongDistanceAttackPointHandle(AttackTarget.mLogicPositionX, AttackTarget.mLogicPositionY);
                    Goto((int)_targetPoint.x, (int)_targetPoint.y, 0);
                    return;
                }
            }
            
            // When in range, any goto is cancelled and the character faces the target (locally and
            // on the server) before the skill is sent with the target's cell and mParam.
            StopGoto();
            
            int _attackDir = attackDirHander(AttackTarget.mLogicPositionX, AttackTarget.mLogicPositionY);
            if (mPlayer.Direction != _attackDir)
            {
                trun(_attackDir);
                mPlayer.Direction = _attackDir;
                Global.mInterClient.Turn(_attackDir);
            }
            Global.mInterClient.UseSkill(skill_type, AttackTarget.mLogicPositionX, AttackTarget.mLogicPositionY, AttackTarget.mParam, 0);
        }
        else if (DisplayMap.mAutoFightState != 0)
        {
            DisplayMap.mStartAutoFight = false;
            DisplayMap.mStartFindTarget = true;
        }
    }

    /// <summary>
    /// Collects type-502 objects on the layer that are not in state 7, sorts them by pixel distance
    /// with a bubble sort, and returns a random one of the three nearest (or of all of them if
    /// there are three or fewer). Random.Range with int bounds excludes the upper bound. Example: 5
    /// candidates give index 0, 1 or 2. Returns null when there are no candidates.
    /// </summary>
    public DisplayObjectPlayer FindNearestTarget()
    {
        List<DisplayObjectPlayer> s_collection = new List<DisplayObjectPlayer>();
        DisplayObjectPlayer _d = null;
        foreach (DisplayPixesObject _o in mLayer.mObjs)
        {
            _d = _o as DisplayObjectPlayer;
            if (null != _d && _d.mObjectType == 502 && _d.mState != 7)
            {
                s_collection.Add(_d);
            }
        }

        if (s_collection.Count <= 0) return null;

        DisplayObjectPlayer em = null;
        Vector2 sv = new Vector2(0,0);
        Vector2 ev = new Vector2(0,0);
        Vector2 spl = new Vector2(mPixelPositionX, mPixelPositionY);
        for (int i = 0; i < s_collection.Count - 1; i++)
        {
            for (int j = 0; j < s_collection.Count - 1 - i; j++)
            {
                sv.x = s_collection[j].mPixelPositionX;
                sv.y = s_collection[j].mPixelPositionY;
                ev.x = s_collection[j + 1].mPixelPositionX;
                ev.y = s_collection[j + 1].mPixelPositionY;
                if (Vector2.Distance(spl, ev) < Vector2.Distance(spl, sv))
                {
                    em = s_collection[j];
                    s_collection[j] = s_collection[j + 1];
                    s_collection[j + 1] = em;
                }
            }
        }
        int _num = 0 ;
        if (s_collection.Count <= 3)
        {
            int length = s_collection.Count;
            _num = UnityEngine.Random.Range(0, length);
        }
        else {
            _num = UnityEngine.Random.Range(0, 3);
        }
        em = s_collection[_num];
        return em;
    }
    /// <summary>
    /// 自动攻击
    /// </summary>
    /// <param name="skillID">技能ID</param>
    /// <param name="isFind">是否立即查找最近目标</param>
    public void autoAttack(int skillID, bool isFind = true)
    {
        // With isFind set, a missing target or one in state 7 is replaced by FindNearestTarget. A
        // found target sets FindRoadAttack, so the goto-end event reports an attack approach, and
        // records its name and id for the auto-fight logic. With no target on the map whose name
        // matches the fixed string while auto fight is active, auto fight is switched off and the
        // character walks toward the first ghost of type 500.
        int targetX, targetY;
        
        int skillspeed = 0;
        if (isFind)
        {
            if (AttackTarget == null)
            {
                AttackTarget = FindNearestTarget();
            }
            else
            {
                DisplayObjectPlayer _monster = AttackTarget as DisplayObjectPlayer;
                if (_monster != null && _monster.mState == 7)
                {
                    AttackTarget = FindNearestTarget();
                }
            }
        }

        if (AttackTarget != null)
        {
            targetX = AttackTarget.mLogicPositionX;
            targetY = AttackTarget.mLogicPositionY;
            //自动打怪转变成寻路
            FindRoadAttack = true;

            DisplayMap.mLastFindTargetName = AttackTarget.mName;
            DisplayMap.mLastFindTargetID = AttackTarget.mParam;
            
            DisplayMap.mStartAutoFight = true;
            if (_hookController != null)
            {
                DisplayMap.mUseSkillNowFlag = true;
            }
        }
        else
        {
            if (Global.mInterClient.mMap.mName == "屠魔战场" && DisplayMap.mAutoFightState != 0)
            {
                foreach (InterGhost ig in Global.mInterClient.mMap.mGhosts.Values)
                {
                    if (ig.mType == 500)
                    {
                        DisplayMap.mAutoFightState = 0;
                        DisplayMap.mStartFindTarget = false;
                        DisplayMap.mLastFindTargetName = ig.mName;
                        DisplayMap.mLastFindTargetID = ig.mID;

                        Vector2 _mapPoint = DisplayMap.FindNpcPointHandle(ig.mX,ig.mY);
                        Goto((int)_mapPoint.x,(int)_mapPoint.y);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 近身技能类别位置变化，针对走位抗性技能处理,获得某个单位可以走到的位置
    /// </summary>
    public Vector2 NearDistanceAttackPointHandle(int x, int y)
    {
        //向x靠近
        Vector2 _newPoint = new Vector2(x, y);
        // Picks the cell next to (x,y) on the character's side by stepping each axis one cell back
        // toward the character. If that cell is blocked (value above 100, or any nonzero value
        // without mWalkThrow), each shifted axis jumps 2 cells to the far side. Example: character
        // (10,10), target (14,8) gives (13,9), or (15,7) when blocked. The flipped cell is not
        // checked again.
        if (x > mLogicPositionX)
        {
            _newPoint.x = x - 1;
        }
        else if (x == mLogicPositionX)
        {
            _newPoint.x = x;
        }
        else
        {
            _newPoint.x = x + 1;
        }
        //向y靠近
        if (y > mLogicPositionY)
        {
            _newPoint.y = y - 1;
        }
        else if (y == mLogicPositionY)
        {
            _newPoint.y = y;
        }
        else
        {
            _newPoint.y = y + 1;
        }

        int _blockData = DisplayMap.GetBlockLogic((int)_newPoint.x, (int)_newPoint.y);

        //不能通行
        if (_blockData > 100 || (_blockData > 0 && !mWalkThrow))
        {
            if (_newPoint.x > x)
            {
                _newPoint.x -= 2;
            }
            else if (_newPoint.x < x)
            {
                _newPoint.x += 2;
            }
            if (_newPoint.y > y)
            {
                _newPoint.y -= 2;
            }
            else if (_newPoint.y < y)
            {
                _newPoint.y += 2;
            }
        }
        return _newPoint;
    }
    /// <summary>
    /// 远距离技能类
    /// </summary>
    public Vector2 LongDistanceAttackPointHandle(int x, int y)
    {
        // Scans a 15 by 15 box centred on the target (offsets -7 to 7) and keeps the passable cell
        // closest in straight-line distance to the character, starting from the target cell
        // itself. The strict comparison keeps the earlier cell on ties. Example: character (0,0)
        // and target (20,0) give (13,0), which is within the 8-cell range that attack checks.
        int rangeX = 8;
        int _mrX, _mrY;
        
        int rangeY = 8;
        _mrX = x;
        _mrY = y;
        for (int j = -rangeX + 1; j < rangeX; j++)
        {
            for (int i = -rangeY + 1; i < rangeY; i++)
            {
                //计算人物到目标点的距离
                //截取到人物目标点小于现在点的距离则替换掉
                if (Vector2.Distance(new Vector2(mLogicPositionX, mLogicPositionY), new Vector2(_mrX, _mrY)) > Vector2.Distance(new Vector2(mLogicPositionX, mLogicPositionY), new Vector2(x + j, y + i)))
                {
                    if (CanGoto(x + j, y + i))
                    {
                        _mrX = x + j;
                        _mrY = y + i;
                    }
                    else
                    {
                        continue;
                    }
                }
            }
        }
        Vector2 _whatGo = new Vector2(_mrX,_mrY);
        return _whatGo;
    }

    /// <summary>
    /// 技能伤害类别攻击判定
    /// </summary>
    public void AttackButton(int skillID)
    {
        // Skill ids below 400 always walk to the target with the default range and set the
        // one-shot attack flag. Other skills compare pixel distance with half the screen width:
        // the target cell is scaled by 48 and 32, and y is negated on both sides. Beyond that
        // distance the character walks to the target; within it the skill is sent at once. Without
        // a target, the skill is aimed at the character's own cell and mParam.
        if (AttackTarget != null)
        {
            if (skillID < 400)         // 近身技能
            {
                DisplayMap.mOneAttack = true;
                DisplayMap.mMonTarget = AttackTarget.mParam;
                Goto(AttackTarget.mLogicPositionX, AttackTarget.mLogicPositionY);
            }
            else                                        // 远程技能
            {
                Vector2 targetPosition = new Vector3(AttackTarget.mLogicPositionX * 48, -AttackTarget.mLogicPositionY * 32);
                if (Vector2.Distance(new Vector3(mPixelPositionX, -mPixelPositionY), targetPosition) > Screen.width / 2)
                {
                    DisplayMap.mMonTarget = AttackTarget.mParam;
                    DisplayMap.mOneAttack = true;
                    Goto(AttackTarget.mLogicPositionX, AttackTarget.mLogicPositionY);
                }
                else
                {
                    DisplayMap.mOneAttack = true;
                    Global.mInterClient.UseSkill(skillID, AttackTarget.mLogicPositionX, AttackTarget.mLogicPositionY, AttackTarget.mParam, 0);
                }
            }      
        }
        else
        {
            DisplayMap.mOneAttack = true;
            Global.mInterClient.UseSkill(skillID, mLogicPositionX, mLogicPositionY, mParam, 0);
        }
    }
    
    /// <summary>
    /// 攻击时候的方向判定
    /// </summary>
    public int attackDirHander(int x, int y)
    {
        // Maps the target's offset to direction 0 to 7, going clockwise with 0 toward smaller y: 1
        // for smaller y and larger x, 2 for larger x, 4 for larger y, 6 for smaller x. Example:
        // character (5,5) and target (7,3) give 1. The same cell keeps the current facing.
        if (mLogicPositionY == y)
        {
            if (mLogicPositionX < x)
            {
                return 2;
            }
            else if(mLogicPositionX > x)
            {
                return 6;
            }
        }
        else if(mLogicPositionY > y)
        {
            if (mLogicPositionX < x)
            {
                return 1;
            }
            else if (mLogicPositionX > x)
            {
                return 7;
            }
            else if (mLogicPositionX == x)
            {
                return 0;
            }
        }
        else if (mLogicPositionY < y)
        {
            if (mLogicPositionX < x)
            {
                return 3;
            }
            else if (mLogicPositionX > x)
            {
                return 5;
            }
            else if (mLogicPositionX == x)
            {
                return 4;
            }
        }
        return mPlayer.Direction;
    }
    
    /// <summary>
    /// Moves 3 cells. While following, returns false without moving when the landing cell is
    /// exactly the goto target. If event dispatch is off, this still returns true but nothing is
    /// sent. The local run comes before the server message here.
    /// </summary>
    public bool SendRunEvent(int dir)
    {
        Dictionary<object, object> v = new Dictionary<object, object>();
        Vector2 p = NextPosition(dir, 3, false);
        if (mFollowing && mFindingTargetX == p.x && mFindingTargetY == p.y)
        {
            return false;
        }
        else
        {
            if (mDispatchEvent)
            {
                v["dir"] = dir;
                v["newx"] = (int)p.x;
                v["newy"] = (int)p.y;
                v["srcid"] = mParam;
				run(dir, (int)p.x, (int)p.y);
				Global.mInterClient.Run(dir, (int)p.x, (int)p.y);
            }
            return true;
        }
    }
    /// <summary>
    /// Moves 2 cells, animated with run but sent to the server as Walk. Returns false when dispatch
    /// is off.
    /// </summary>
    public bool SendWalkEvent(int dir)
    {
        Dictionary<object, object> v = new Dictionary<object, object>();
        
        if (mDispatchEvent)
        {
            Vector2 p = NextPosition(dir, 2, false);
            v["dir"] = dir;
            v["newx"] = (int)p.x;
            v["newy"] = (int)p.y;
            v["srcid"] = mParam;
			run(dir, (int)p.x, (int)p.y);
			Global.mInterClient.Walk(dir, (int)p.x, (int)p.y);
            return true;
        }
        
        return false;
    }       
    /// <summary>
    /// Moves 1 cell; this is the step AStarFindRoad uses for every path move.
    /// </summary>
    public void SendSlowWalkEvent(int dir)
    {
        Dictionary<object, object> v = new Dictionary<object, object>();
        
        if (mDispatchEvent)
        {
            Vector2 p = NextPosition(dir, 1, false);
            v["dir"] = dir;
            v["newx"] = (int)p.x;
            v["newy"] = (int)p.y;
            v["srcid"] = mParam;
			walk(dir, (int)p.x, (int)p.y);
			Global.mInterClient.SlowWalk(dir, (int)p.x, (int)p.y);
        }
    }
    /// <summary>
    /// Forwards the duration to the shared plant loading bar when one exists.
    /// </summary>
    public void addPlantLoading(float time)
    {
        if (DisplayMap.mPlantLoading != null)
            DisplayMap.mPlantLoading.SetLoadingProcess(time);
    }
    public void removePlantLoading()
    {
    }
    public void setPlantLoadingProcess()
    {
    }
    /// <summary>
    /// 设置默认技能
    /// </summary>
	public void SetDefaultSkill(int skill_type = 0)
	{
		// Always clears XmlDataParse.PointerStatus. A positive skill_type is used as given.
		// Otherwise the job decides: job 100 gets 100; job 101 gets 405 if learned, else 401, else
		// 100; job 102 gets 504 if learned, else 100. Any other job leaves mDefaultKill unchanged.
		XmlDataParse.PointerStatus = false;
		if (skill_type > 0)
		{
			DisplayMap.mDefaultKill = skill_type;
			return;
		}
		if (Global.mInterClient.mMainCharacter.mJob == 100) {
			DisplayMap.mDefaultKill = 100;
		} else if(Global.mInterClient.mMainCharacter.mJob == 101) {
			if(Global.mInterClient.mMainCharacter.mSkills.ContainsKey(405)) {
                DisplayMap.mDefaultKill = 405;
			}
			else if(Global.mInterClient.mMainCharacter.mSkills.ContainsKey(401)) {
                DisplayMap.mDefaultKill = 401;
			}
			else {
				DisplayMap.mDefaultKill = 100;
			}
		} else if(Global.mInterClient.mMainCharacter.mJob == 102) {
            if (Global.mInterClient.mMainCharacter.mSkills.ContainsKey(504))
            {
                DisplayMap.mDefaultKill = 504;
            }
            else {
				DisplayMap.mDefaultKill = 100;
            }
		}
	}
    
    private Vector2 FindPointToGo(int x,int y)
    {
        // Tries only the one neighbour of the target on the character's side, chosen by the signs
        // of the x and y offsets. Example: character (10,10) and target (7,12) give (8,11). If
        // CanGoto rejects that cell, the method falls through and returns the target cell itself.
        // attack then goes there with range 0, so the exact cell must be reached.
        int _mx, _my;
        
        _mx = x;
        _my = y;

        bool _bl = false;

        if (mLogicPositionX > _mx)
        {
            if (mLogicPositionY > _my)
            {
                if (CanGoto(_mx + 1, _my + 1))
                {
                    return new Vector2(_mx + 1, _my + 1);
                }
                else
                {
                    _bl = true;
                }
            }
            else if (mLogicPositionY == _my || _bl)
            {
                _bl = false;
                if (CanGoto(_mx + 1, _my))
                {
                    return new Vector2(_mx + 1, _my);
                }
                else
                {
                    _bl = true;
                }
            }
            else if (mLogicPositionY < _my || _bl)
            {
                _bl = false;
                if (CanGoto(_mx + 1, _my - 1))
                {
                    return new Vector2(_mx + 1, _my - 1);
                }
                else
                {
                    _bl = true;
                }
            }

        }
        else if (mLogicPositionX == _mx || _bl)
        {
            _bl = false;
            if (mLogicPositionY > _my)
            {
                if (CanGoto(_mx, _my + 1))
                {
                    return new Vector2(_mx, _my + 1);
                }
                else
                {
                    _bl = true;
                }
            }
            else if (mLogicPositionY == _my || _bl)
            {
                _bl = false;
                if (CanGoto(_mx, _my))
                {
                    return new Vector2(_mx, _my);
                }
                else
                {
                    _bl = true;
                }
            }
            else if (mLogicPositionY < _my || _bl)
            {
                _bl = false;
                if (CanGoto(_mx, _my - 1))
                {
                    return new Vector2(_mx, _my - 1);
                }
                else
                {
                    _bl = true;
                }
            }
        }
        else if (mLogicPositionX < _mx || _bl)
        {
            _bl = false;
            if (mLogicPositionY > _my)
            {
                if (CanGoto(_mx - 1, _my + 1))
                {
                    return new Vector2(_mx - 1, _my + 1);
                }
                else
                {
                    _bl = true;
                }
            }
            else if (mLogicPositionY == _my || _bl)
            {
                _bl = false;
                if (CanGoto(_mx - 1, _my))
                {
                    return new Vector2(_mx - 1, _my);
                }
                else
                {
                    _bl = true;
                }
            }
            else if (mLogicPositionY < _my || _bl)
            {
                _bl = false;
                if (CanGoto(_mx - 1, _my - 1))
                {
                    return new Vector2(_mx - 1, _my - 1);
                }
                else
                {
                    _bl = true;
                }
            }
        }
        return new Vector2(x,y);
    }
    
    private bool CanGoto(int x,int y)
    {
        // A block value above 100 is never passable, 1 to 100 is passable only with mWalkThrow,
        // and 0 is always passable. NearDistanceAttackPointHandle repeats this rule inline.
        int _blockData = DisplayMap.GetBlockLogic(x, y);

        //不能通行
        if (_blockData > 100 || (_blockData > 0 && !mWalkThrow))
        {
            return false;
        }
        else
        {
            return true;
        }
    } 
    
}
