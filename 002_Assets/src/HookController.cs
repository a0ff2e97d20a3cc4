/*
 * Runs the client's automatic fighting each frame. It picks a skill and attacks on a fixed
 * cadence, searches for monsters and nearby drops to pick up, uses potions or escape items when HP
 * or MP drop below configured percentages, and fades the hook button between its two sprites.
 * Almost all shared state lives in static DisplayMap fields (auto-fight state, player object, hook
 * point, skill flags) and in Global.mInterClient, so other code changes modes by writing those
 * fields and this component reacts on the next Update. Settings persist in PlayerPrefs: Start
 * builds the 13-entry flag list before GetSettingData loads or seeds it, and SaveSetting writes
 * values and then reloads them. Delayed steps run through MonoBehaviour.Invoke by method name, so
 * StartAutoFight, ResetPickItem and CheckItemExist must keep their names.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using InterMsg;

/// <summary>
/// The inspector must assign mAutoActTips, mAutoActTipsSprite, mHookButtonSP and mHookButtonBox,
/// because Update reads all four on every frame.
/// </summary>
public class HookController : MonoBehaviour {
	/// <summary>
	/// Loaded from and saved to the PlayerPrefs key random_pro_hp_time. mEscapeHPLowTime on the
	/// next line pairs with escape_pro_hp_time in the same way.
	/// </summary>
	public int mRandomProHPLowTime = 20;
	public int mEscapeHPLowTime = 20;
	public int mRandomProHPHighTick = 0;
	public int mEscapeProHPHighTick = 0;
	/// <summary>
	/// Paces the main attack loop in Update: IsUpdateTime(300) for near skills and
	/// IsUpdateTime(600) for the rest. ResetTime restarts the wait when mUseSkillNowFlag forces an
	/// immediate attack. Started once in Start.
	/// </summary>
	private TimeInterval mTimeInterval = new TimeInterval();
	/// <summary>
	/// Shown while an automatic mode is active. Its sprite (mAutoActTipsSprite) is set to "dg",
	/// "gj", "cj" or "xl" depending on which mode Update detects.
	/// </summary>
	public GameObject mAutoActTips;
	public UISprite mAutoActTipsSprite;
	// 通用设置
	public int mNormalAutoHPHighBP = 70;
	/// <summary>
	/// Matched with string.IndexOf against an item definition's mName, so any potion whose name
	/// occurs anywhere inside this comma-joined text qualifies. The commas are not parsed.
	/// </summary>
	public string mNormalAutoHPHighItem = "金创药(小),金创药(中),强效金创药";
	/// <summary>
	/// GP values are cooldowns multiplied by 1000 and compared with mNowTime. With GP 2 and a last
	/// use at tick 5000, the next use needs mNowTime above 7000.
	/// </summary>
	public int mNormalAutoHPHighGP = 2;
	/// <summary>
	/// BP values are percentages of the maximum. For example, 70 with mMaxMp 1234 gives a threshold
	/// of 1234 * 70 / 100 = 863 in integer arithmetic.
	/// </summary>
	public int mNormalAutoMPHighBP = 70;
	public string mNormalAutoMPHighItem = "魔法药(小),魔法药(中),强效魔法药";
	public int mNormalAutoMPHighGP = 2;
	/// <summary>
	/// Thresholds for the quick HP and MP items (SubType 4/5/8), checked after the normal potion
	/// thresholds in AutoCheckAndUseItem.
	/// </summary>
	public int mSpecialAutoHPLowBP = 25;
	public int mSpecialAutoMPLowBP = 25;
	public string mSpecialAutoHPMPLowItem = "太阳水,强效太阳水,万年雪霜,蓝灵丹,红灵丹";
	public int mSpecialAutoHPLowGP = 2;
	public int mSpecialAutoMPLowGP = 2;
	public string mAutoEscapeItem = "随机传送卷,回城卷,随机传送石,回城石";
	// 自动打怪
	public int mAutoHPLowBP = 25;
	/// <summary>
	/// Extra HP item names accepted only when AutoUseHpItem runs with force true, which happens
	/// only as the fallback from AutoUseQuickHpItem. mAutoMPLowItem plays the same role for MP.
	/// </summary>
	public string mAutoHPLowItem = "";
	public int mAutoHPLowGP = 2;
	public int mAutoMPLowBP = 25;
	public string mAutoMPLowItem = "";
	public int mAutoMPLowGP = 2;

	/// <summary>
	/// Refreshed from Global.getTime() on every Update before any potion method can run in that
	/// frame. The cooldown ticks below are compared against it.
	/// </summary>
	public uint mNowTime;
    
	/// <summary>
	/// Each tick holds the mNowTime of the last attempt for its potion kind. It is set at the start
	/// of an attempt, so the cooldown restarts even when nothing is found. It is set to 0 when a
	/// SubType 9 definition is resolved, so a failed attempt can retry on the next check.
	/// </summary>
	private int mNormalAutoHPHighTick = 0;
	public int mNormalAutoMPHighTick = 0;
	public int mSpecialAutoHPLowTick = 0;
	public int mSpecialAutoMPLowTick = 0;

    private InterSkill ns = null;
    private InterSkillDef nsd = null;
    /// <summary>
    /// Turns true for exactly one Update after 0.2 s have accumulated, and Update then calls
    /// AutoCheckAndUseItem. This limits potion checks to about five per second.
    /// </summary>
    private bool mStartToCheckHPMP = false;
    private float mCheckHPMPTime = 0;
    private float mStartToCheckHPMPTime = 0;
    public bool mAutoHPLow = false;
    public int mAutoHPLowTick = 0;
    public bool mAutoMPLow = false;
    public int mAutoMPLowTick = 0;
    public bool mAutoFindNoItem = false;
    public float mLiehuokanCDTime = 0;

    /// <summary>
    /// Hook button fade machine. mIsChangeHookButton requests a swap. mHookState 0 means animating
    /// and 1 means finished (reset on the following frame). mChangeState 0 fades out and 1 fades
    /// in.
    /// </summary>
    public UISprite mHookButtonSP;
	public bool mIsChangeHookButton = false;
    public int mHookState = 0;
	public int mChangeState = 0;

    /// <summary>
    /// Disabled while the button animates so a click cannot start another swap mid-fade; re-enabled
    /// once mIsChangeHookButton clears.
    /// </summary>
    public BoxCollider mHookButtonBox;
	/// <summary>
	/// Thirteen 0/1 flags stored as PlayerPrefs hook0..hook12. The shown code reads them by index:
	/// 0 is the item types 19000/19007/10037/10038 pickup, 1 is equipment pickup, 2 is drug pickup,
	/// 3 and 4 are normal HP/MP, 5 and 6 are quick HP/MP, 7 is fighting back against ghost types
	/// 501/504, 8 is attacking in hook mode, 10 is the escape item, 11 is the skill 106 pre-attack,
	/// and 12 is skill 412.
	/// </summary>
	public List<int> mHookSelectedList = new List<int>();

    public UIMsgReceive _uiMsgRec = new UIMsgReceive();
    // 保护自己
    public int mEscapeLowHPBP = 5;
    public int mRandomLowHPBP = 5;
	public int mOilRepairBP = 10;
	public int mVcoinRepairBP = 5;
    /// <summary>
    /// Accumulates frame time. CheckToUseMofadun runs each time it passes 10 seconds, and only for
    /// job 101.
    /// </summary>
    private float mCheckLLHDTime = 0;
    
    public long mAttackUpdateTime = 0;

	/// <summary>
	/// Last sampled logic tile of the player. Update compares it against the current tile to find
	/// out whether the player stood still for a whole sampling window.
	/// </summary>
	public Vector2 mPlayerPos = new Vector2(0, 0);
    /// <summary>
    /// Starts counting toward 0.5 s of auto-fight time. Update never resets it, so after the first
    /// half second FindMonster runs on every frame the condition holds.
    /// </summary>
    private float mFindMonTime = 0;
    /// <summary>
    /// Skill chosen on the latest Update: the queued mOneSkill if set, otherwise mDefaultKill.
    /// FindMonster also reads it when it starts an auto attack.
    /// </summary>
    public int mSkillID = 0;

	/// <summary>
	/// The 13 entries must exist before GetSettingData, which assigns by index and would throw
	/// ArgumentOutOfRangeException on an empty list. Flags 9 and 10 default to off.
	/// </summary>
	void Start() {
		mTimeInterval.StartTime();
		for (int i = 0; i < 13; i++) {
			if (i == 9 || i == 10) {
				mHookSelectedList.Add(0);
			} else {
				mHookSelectedList.Add(1);
			}
		}


		GetSettingData();
	}

	/// <summary>
	/// Per-frame order matters. Stale flags are cleared and positions sampled first, then the
	/// button animation runs. mNowTime is refreshed before FindMonster, before the attack loop and
	/// before the potion checks. The tips and button sprite update comes last, so the early returns
	/// after a cast skip it for that frame.
	/// </summary>
	void Update() {
		// The out-of-hook-point flag that FindMonster sets is cleared here once the mode is no
		// longer 1. That is the only place this class clears it.
		if (DisplayMap.mAutoFightState != 1) {
			DisplayMap.mIsOutHookPoint = false;
		}

		// In mode 2, every 5 seconds: if the player is still on the tile recorded last time and no
		// position report is pending, the current position is sent once with
		// MainPlayerLocalPosition. Otherwise the new tile is recorded. For example, (40,52)
		// followed by (40,52) triggers a report, while (41,52) is just stored.
		if (mUpdatePointTimeAutoFight < 5) {
			mUpdatePointTimeAutoFight += Time.deltaTime;
		} else {
			mUpdatePointTimeAutoFight = 0;
			if (DisplayMap.mTarget != null && DisplayMap.mAutoFightState == 2) {
				if (DisplayMap.mUpdatePos == false && (int)mPlayerPos.x == DisplayMap.mTarget.mLogicPositionX && (int)mPlayerPos.y == DisplayMap.mTarget.mLogicPositionY) {
					DisplayMap.mUpdatePos = true;
					Global.mInterClient.MainPlayerLocalPosition(DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY, DisplayMap.mTarget.mPlayer.Direction);
				} else {
					mPlayerPos.x = DisplayMap.mTarget.mLogicPositionX;
					mPlayerPos.y = DisplayMap.mTarget.mLogicPositionY;
				}
			}
		}
		// The same standing-still check for hook mode (state 1), on a 10 second window instead of
		// 5.
		if (mUpdatePointTime < 10) {
			mUpdatePointTime += Time.deltaTime;
		} else {
			mUpdatePointTime = 0;
			if (DisplayMap.mTarget != null && DisplayMap.mAutoFightState == 1) {
				if (DisplayMap.mUpdatePos == false && (int)mPlayerPos.x == DisplayMap.mTarget.mLogicPositionX && (int)mPlayerPos.y == DisplayMap.mTarget.mLogicPositionY) {
					DisplayMap.mUpdatePos = true;
					Global.mInterClient.MainPlayerLocalPosition(DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY, DisplayMap.mTarget.mPlayer.Direction);
				} else {
					mPlayerPos.x = DisplayMap.mTarget.mLogicPositionX;
					mPlayerPos.y = DisplayMap.mTarget.mLogicPositionY;
				}
			}
		}

        // Hides the hook button while the other-player status is Disable or a new-function tip is
        // showing. The fade logic below still runs on the hidden sprite.
        if (OtherPlayerStatus.OtherPlayerStat == OtherPlayerStatus.OtherPlayerStat_Enum.Disable 
		    || NewFunctionTip.NewFunctionStat == NewFunctionTip.MyEnum.In) {
            mHookButtonSP.gameObject.SetActive(false);
        } else {
            mHookButtonSP.gameObject.SetActive(true);
        }
		
		if (mIsChangeHookButton == true) {
			mHookButtonBox.enabled = false;
			if (mHookState == 0) {
				// Alpha drops by 0.2 per frame, so it takes about five frames to reach 0. At that
				// point the sprite flips between "guaji" and "quxiao", and it then climbs back by
				// 0.2 per frame to 1.
				if (mChangeState == 0 && mHookButtonSP.alpha > 0) {
					mHookButtonSP.alpha -= 0.2f;
					if (mHookButtonSP.alpha <= 0) {
						mChangeState = 1;
						if (mHookButtonSP.spriteName == "guaji") {
							mHookButtonSP.spriteName = "quxiao";
						} else {
							mHookButtonSP.spriteName = "guaji";
						}
					}
				} else {
					mHookButtonSP.alpha += 0.2f;
					if (mHookButtonSP.alpha >= 1) {
						mChangeState = 0;
						mHookState = 1;
					}
				}
			} else if (mHookState == 1) {
			  	// Runs on the frame after the fade-in completes and ends the swap, which lets the
			  	// collider re-enable on the next frame.
			  	mHookState = 0;                                                      
				mIsChangeHookButton = false;
			}
			
  		} else {
  			mHookButtonBox.enabled = true;
  		}


  		mNowTime = Global.getTime();
		
        // Target searching runs in any automatic mode or for a single requested attack
        // (mOneAttack), but only after mFindMonTime has passed 0.5 s.
        if (DisplayMap.mAutoFightState != 0 || DisplayMap.mOneAttack == true) {
            if (mFindMonTime < 0.5f) {
            	mFindMonTime += Time.deltaTime;
        	} else {
            	FindMonster();
            }
        }
        
        // DisplayMap.mTarget is the object this class moves, attacks and casts with. Everything
        // below, including potions and the mode tips, is skipped while it is null.
        if (DisplayMap.mTarget != null) {
            if (DisplayMap.mStartAutoFight == true && DisplayMap.mIsStopDoingSth == false ) {
                // 输入当前使用技能
                if (DisplayMap.mOneSkill != 0) {
                    mSkillID = DisplayMap.mOneSkill;
                } else {
                	mSkillID = DisplayMap.mDefaultKill;
                } 
            	
            	// Near skills re-attack at the 300 interval and all others at 600. A pending
            	// mUseSkillNowFlag bypasses the wait and restarts the interval so the next regular
            	// attack is not immediate.
            	if (InterSkill.IsNearSkill(mSkillID)) { // 近身
	            	if (mTimeInterval.IsUpdateTime(300) || DisplayMap.mUseSkillNowFlag == true) {
	            		if (DisplayMap.mUseSkillNowFlag == true) {
							mTimeInterval.ResetTime();
						}
						DisplayMap.mUseSkillNowFlag = false;
						
						// mSkillState 1 casts the queued mOneSkill at the attack target's tile and
						// param. State 2 also requires an attack target but casts at the player's
						// own tile and param. After a cast the method returns, so no regular
						// attack, potion check or tips update happens this frame. Without an
						// attack target the queued skill is dropped and the normal attack follows.
						if (DisplayMap.mSkillState == 1) {
							DisplayMap.mSkillState = 0;
							if (DisplayMap.mTarget.AttackTarget != null) {
								Global.mInterClient.UseSkill(DisplayMap.mOneSkill, 
								                             DisplayMap.mTarget.AttackTarget.mLogicPositionX, 
								                             DisplayMap.mTarget.AttackTarget.mLogicPositionY, 
								                             DisplayMap.mTarget.AttackTarget.mParam, 
								                             0);
								DisplayMap.mOneSkill = 0;
								return;
							} else {
								DisplayMap.mOneSkill = 0;
							}
						} else if (DisplayMap.mSkillState == 2) {
							DisplayMap.mSkillState = 0;
							if (DisplayMap.mTarget.AttackTarget != null) {
								Global.mInterClient.UseSkill(DisplayMap.mOneSkill, 
								                             DisplayMap.mTarget.mLogicPositionX, 
								                             DisplayMap.mTarget.mLogicPositionY, 
								                             DisplayMap.mTarget.mParam, 
								                             0);
								DisplayMap.mOneSkill = 0;
								return;
							} else {
								DisplayMap.mOneSkill = 0;
							}
				        }

                        // If mSkillID costs more MP than the player has, skill 100 is used as the
                        // fallback attack.
                        if (IsEnoughMagic(mSkillID) == false) {
                            DisplayMap.mTarget.attack(100);
                        } else {
							// With flag 11 on and skill 106 known and affordable, 106 is issued
							// first and mSkillID right after it in the same frame. The cost uses
							// the same formula as IsEnoughMagic, for example spell_def 5, spell 8
							// and level 2 give 5 + 8 * 3 / 4 = 11.
							if (mHookSelectedList[11] == 1 && Global.mInterClient.mMainCharacter.mSkills.ContainsKey(106)) {
								InterSkill sk = Global.mInterClient.mMainCharacter.mSkills[106] as InterSkill;
								if (Global.mInterClient.mSkillDesp.ContainsKey(106)) {
									InterSkillDef skdef = Global.mInterClient.mSkillDesp[106] as InterSkillDef;
									if (Global.mInterClient.mMainCharacter.mMp >= skdef.spell_def + skdef.spell * (sk.mLevel + 1) / 4) {
										DisplayMap.mTarget.attack(106);
									}
								}
							}
                            DisplayMap.mTarget.attack(mSkillID);
						}
	            	}
            	} else { // 远程
	            	// Ranged branch: the same queued-skill handling as the near branch, on the
	            	// longer interval and without the skill 106 pre-attack.
	            	if (mTimeInterval.IsUpdateTime(600) || DisplayMap.mUseSkillNowFlag == true) {
	            		if (DisplayMap.mUseSkillNowFlag == true) {
							mTimeInterval.ResetTime();
						}
						DisplayMap.mUseSkillNowFlag = false;
						if (DisplayMap.mSkillState == 1) {
							DisplayMap.mSkillState = 0;
							if (DisplayMap.mTarget.AttackTarget != null) {
								Global.mInterClient.UseSkill(DisplayMap.mOneSkill, 
								                             DisplayMap.mTarget.AttackTarget.mLogicPositionX, 
								                             DisplayMap.mTarget.AttackTarget.mLogicPositionY, 
								                             DisplayMap.mTarget.AttackTarget.mParam, 
								                             0);
								DisplayMap.mOneSkill = 0;
								return;
							} else {
								DisplayMap.mOneSkill = 0;
							}
						} else if (DisplayMap.mSkillState == 2) {
							DisplayMap.mSkillState = 0;
							if (DisplayMap.mTarget.AttackTarget != null) {
								Global.mInterClient.UseSkill(DisplayMap.mOneSkill, 
								                             DisplayMap.mTarget.mLogicPositionX, 
								                             DisplayMap.mTarget.mLogicPositionY, 
								                             DisplayMap.mTarget.mParam, 
								                             0);
								DisplayMap.mOneSkill = 0;
								return;
							} else {
								DisplayMap.mOneSkill = 0;
							}
				        }

                        if (IsEnoughMagic(mSkillID) == false) {
                            DisplayMap.mTarget.attack(100);
                        } else {
                            DisplayMap.mTarget.attack(mSkillID);
						}
	            	}
	            }
            }

            // 检查魔法盾
            if (Global.mInterClient.mMainCharacter.mJob == 101) {
				if (mCheckLLHDTime < 10) {
					mCheckLLHDTime += Time.deltaTime;
				} else {
					CheckToUseMofadun();
            		mCheckLLHDTime = 0;	
				}
            }

            // 喝药
			if (DisplayMap.mTarget.mState != 7 && Global.mInterClient.mMainCharacter.mHp > 0) {
				if (mStartToCheckHPMPTime < 0.2f) {
					mStartToCheckHPMPTime += Time.deltaTime;
					mStartToCheckHPMP = false;
				} else {
					mStartToCheckHPMPTime = 0;
					mStartToCheckHPMP = true;
				}
			} else {
				mStartToCheckHPMP = false;
			}
			if (mStartToCheckHPMP) {
				AutoCheckAndUseItem();
			}
            
			
			
			// The button sprite is steered toward the mode by requesting a swap only when it shows
			// the wrong name. Outside hook mode it should read "guaji", and in hook mode "quxiao".
			// Once the swap flips the name, the condition fails and no further swap is requested.
			if (DisplayMap.mIsShowTaskAnim || DisplayMap.mIsStopDoingSth) {
				mAutoActTips.SetActive(false);
				if (mHookButtonSP.spriteName == "quxiao") {
					mIsChangeHookButton = true;
				}
				return;
			} else {
				if (DisplayMap.mAutoFightState == 2) {
		            mAutoActTips.SetActive(true);
					if (mHookButtonSP.spriteName == "quxiao") {
		                mIsChangeHookButton = true;
		            }
		            mAutoActTipsSprite.spriteName = "dg";
		        } else if (DisplayMap.mAutoFightState == 1) {
		            mAutoActTips.SetActive(true);
		            if (mHookButtonSP.spriteName == "guaji") {
		                mIsChangeHookButton = true;
		            }
		            mAutoActTipsSprite.spriteName = "gj";
		        } else if (DisplayMap.mIsCollecting == true) {
		            mAutoActTips.SetActive(true);
		            if (mHookButtonSP.spriteName == "quxiao") {
		                mIsChangeHookButton = true;
		            }
		            mAutoActTipsSprite.spriteName = "cj";
		        } else if (DisplayMap.mIsCrossAuto == true) {
		            mAutoActTips.SetActive(true);
		            if (mHookButtonSP.spriteName == "quxiao") {
		                mIsChangeHookButton = true;
		            }
		            mAutoActTipsSprite.spriteName = "xl";
		        } else {
		            mAutoActTips.SetActive(false);
		            if (mHookButtonSP.spriteName == "quxiao") {
		                mIsChangeHookButton = true;
		            }
				}
			}
        }
	}
	    
	/// <summary>
	/// Toggles automatic fighting from the button's current sprite. "guaji" starts hooking. Any
	/// other name stops it, with the swap animation requested only for "quxiao".
	/// </summary>
	private void Hook() {
		if (mHookButtonSP.spriteName == "guaji") {
            mIsChangeHookButton = true;
            BeginHook();
        } else {
            if (mHookButtonSP.spriteName == "quxiao") {
                mIsChangeHookButton = true;
            }
            StopHook();
        }
    }
    
	/// <summary>
	/// Number of type 503 ghosts on the whole map that are unowned or owned by the player. It is
	/// recomputed on each CanPickUpItem call and decides whether a remembered pick-up ID is
	/// retried.
	/// </summary>
	private int itemCount = 0;
	private uint pickupItemID = 0;
	
    /// <summary>
    /// Returns early while a pick-up is in progress elsewhere or the player is petrified. When
    /// mStartFindTarget is armed, it tries a pick-up, enforces the hook radius and starts an auto
    /// attack. It then re-arms the search whenever no attack target remains.
    /// </summary>
    public void FindMonster() {
        if (XmlDataParse.BeginPickUp == true || ( DisplayMap.mTarget != null && DisplayMap.mTarget.mPetrifaction == true)) {
            return;
        }

        #region Attack
        if (DisplayMap.mStartFindTarget == true && DisplayMap.mTarget != null) {
            DisplayMap.mStartAutoFight = false;
            // Unless this is a single requested attack, walking to a drop takes priority over
            // attacking. A true result means movement toward an item is already in progress.
            if (DisplayMap.mOneAttack == false && CanPickUpItem()) {
                return;
            }
            if (DisplayMap.mAutoFightState == 1 && DisplayMap.mIsOutHookPoint == false) {
                // Hook radius of 18 tiles per axis around the hook point. With the hook point at
                // (100,100), a player at (119,100) is 19 away and is sent back, while (118,100)
                // stays. The return trip clears the target and sets mIsOutHookPoint, which blocks
                // attacks until Update clears it.
                if(Mathf.Abs(DisplayMap.mHookPoint.x - DisplayMap.mTarget.mLogicPositionX) > 18 
				   || Mathf.Abs(DisplayMap.mHookPoint.y - DisplayMap.mTarget.mLogicPositionY) > 18) {
                    DisplayMap.mTarget.Goto((int)DisplayMap.mHookPoint.x, (int)DisplayMap.mHookPoint.y);
                    DisplayMap.mIsOutHookPoint = true;
                    DisplayMap.mStartAutoFight = false;
                    DisplayMap.mLastFindTargetName = "";
                    DisplayMap.mLastFindTargetID = 0;
                    DisplayMap.mTarget.AttackTarget = null;
                    return;
                }
            }
            if (DisplayMap.mIsOutHookPoint == true) {
                return;
            }
			// With flag 8 off, hook mode still picks up items but never starts attacks, and
			// mStartFindTarget stays armed.
			if (mHookSelectedList[8] == 0 && DisplayMap.mAutoFightState == 1) {
				return;
			}
            // Uses the mSkillID chosen on the previous Update, or skill 100 when MP is short.
            if (IsEnoughMagic(mSkillID) == false) {
                DisplayMap.mTarget.autoAttack(100, true);
            } else {
                DisplayMap.mTarget.autoAttack(mSkillID, true);
            }
            
            // Disarmed after one attack start. The block below re-arms it only once the attack
            // target is gone.
            DisplayMap.mStartFindTarget = false;
        }
		
		// Re-arms searching while in any automatic mode with no attack target and no return trip
		// in progress, on every map except the one whose name is excluded here.
		if (DisplayMap.mTarget != null && DisplayMap.mAutoFightState != 0 
		    && DisplayMap.mTarget.AttackTarget == null && DisplayMap.mIsOutHookPoint == false 
			&& Global.mInterClient.mMap.mName != "屠魔战场") {
				DisplayMap.mStartFindTarget = true;
		}
        #endregion
    }
	
	// 捡物
    public bool CanPickUpItem() {
        if (DisplayMap.mIsPickUpItem == 1) {
            return true;
        }
        if (DisplayMap.mAutoFightState != 0) {
	        #region PickUpItem
	        InterGhost ghost = null;
	        Vector2 point1 = new Vector2(DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY);
	        Vector2 point2 = new Vector2(0, 0);
	        Vector2 point3 = new Vector2(0, 0);
	        lock (Global.mInterClient.mMap.mGhosts) {
	            // Counts occupied bag slots so that drops needing bag space are skipped once the
	            // count reaches InterItemDef.BagSize().
	            int slotNum = 0;
	            lock (Global.mInterClient.mMainCharacter.mItems) {
	                foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values) {
	                    if (InterItemDef.IsPosInBag(item.mPosition)) {
	                        slotNum += 1;
	                    }
	                }
	            }
	            itemCount = 0;
	            foreach (InterGhost g in Global.mInterClient.mMap.mGhosts.Values) {
	                if (g.mType == 503) {
	                    if (g.mMapItemOwner != 0 && g.mMapItemOwner != Global.mInterClient.mMainCharacter.mID) {
	                        continue;
	                    }
	                    itemCount += 1;
	                }
	            }
	            foreach (InterGhost g in Global.mInterClient.mMap.mGhosts.Values) {
	                point2.x = g.mX;
	                point2.y = g.mY;
	                if (g.mType == 503 && Vector2.Distance(point1, point2) <= 8) {
	                    // These four item types are governed only by flag 0 and ignore a full bag.
	                    // Every other drop needs a free slot, and equipment and drugs also need
	                    // flags 1 and 2. Any remaining type is taken whenever there is room.
	                    if (g.mMapItemType == 19000 || g.mMapItemType == 19007 || g.mMapItemType == 10037 || g.mMapItemType == 10038) {
	                        if (mHookSelectedList[0] == 0) {
	                            continue;
	                        }
	                    } else {
	                        if (slotNum >= InterItemDef.BagSize()) {
	                            continue;
	                        }
	                        if (InterItemDef.IsEquipment(g.mMapItemType)) {
	                            if (mHookSelectedList[1] == 0) {
	                                continue;
	                            }
	                        } else if (InterItemDef.IsDrug(g.mMapItemType)) {
	                            if (mHookSelectedList[2] == 0) {
	                                continue;
	                            }
	                        }
	                    }
	                    // Drops owned by another character are never chosen. Owner 0 counts as
	                    // free to take.
	                    if (g.mMapItemOwner != 0 && g.mMapItemOwner != Global.mInterClient.mMainCharacter.mID) {
	                        continue;
	                    }
	                    // A drop that was already chosen earlier is retried only when it is the
	                    // sole pickable drop on the map, and then CheckItemExist runs one second
	                    // later, scheduled at most once while mUpdatePos is false. When there are
	                    // several drops, the ID is cleared and the loop moves on to others.
	                    if (g.mID == DisplayMap.mPickUpItemID) {
	                        if (itemCount > 1) {
	                            DisplayMap.mPickUpItemID = 0;
	                            continue;
	                        }
	                        DisplayMap.mPickUpItemID = 0;
	                        mLastPickUpItemID = g.mID;
	                        if (DisplayMap.mUpdatePos == false) {
	                            Invoke("CheckItemExist", 1);
	                            DisplayMap.mUpdatePos = true;
	                        }
	                        return true;
	                    }
	                    // Keeps the drop nearest to the player. On equal distance the earlier one
	                    // in the collection stays.
	                    if (ghost == null) {
	                        ghost = g;
	                    } else {
	                        point2.x = ghost.mX;
	                        point2.y = ghost.mY;
	                        point3.x = g.mX;
	                        point3.y = g.mY;
	                        if (Vector2.Distance(point1, point2) > Vector2.Distance(point1, point3)) {
	                            ghost = g;
	                        }
	                    }
	                }
	            }
	            if (ghost != null) {
	                point2.x = ghost.mX;
	                point2.y = ghost.mY;
	            }
	        }
	        if (ghost != null) {
	            DisplayMap.mLastFindTargetName = ghost.mName;
	            DisplayMap.mLastFindTargetID = ghost.mID;
	            DisplayMap.mIsPickUpItem = 1;
	            // CancelInvoke before Invoke restarts the 3 second lock instead of stacking
	            // timers, so mIsPickUpItem returns to 0 three seconds after the last chosen drop.
	            CancelInvoke("ResetPickItem");
	            Invoke("ResetPickItem", 3);
	            // A positive block value at the drop's tile means it cannot be stood on directly,
	            // so the player walks to the point FindPointToGo returns instead.
	            int blockLogic = DisplayMap.GetBlockLogic(ghost.mX, ghost.mY);
	            if (blockLogic > 0) {
	                Vector2 point = DisplayMap.FindPointToGo(ghost.mX, ghost.mY);
	                DisplayMap.mTarget.Goto((int)point.x, (int)point.y, 0);
	            } else {
	                DisplayMap.mTarget.Goto(ghost.mX, ghost.mY, 0);
	            }
	            return true;
	        }
	        #endregion
        }
        return false;
    }
	
    /// <summary>
    /// Invoked by name from CanPickUpItem three seconds after a drop is chosen. It releases the
    /// pick-up lock so attacking can resume.
    /// </summary>
    void ResetPickItem() {
        DisplayMap.mIsPickUpItem = 0;
    }
	
	/// <summary>
	/// 检查拾取物品是否存在
	/// </summary>
    public void CheckItemExist() {
        if (Global.mInterClient.mMap.mGhosts.ContainsKey(mLastPickUpItemID.ToString())) {
            DisplayMap.mLastFindTargetID = 0;
            DisplayMap.mLastFindTargetName = "";
            DisplayMap.mPickUpItemID = 0;
            Global.mInterClient.MainPlayerLocalPosition(DisplayMap.mTarget.mLogicPositionX, 
			                                            DisplayMap.mTarget.mLogicPositionY, 
			                                            DisplayMap.mTarget.mPlayer.Direction);
        }
    }
	
	/// <summary>
	/// 摧毁
	/// </summary>
    public void DestroyTheEnd() {
    }
    /// <summary>
    /// ID of the drop being confirmed by CheckItemExist, set just before that check is scheduled.
    /// </summary>
    public uint mLastPickUpItemID = 0;

    /// <summary>
    /// Frame-time accumulators for the 10 second (hook mode) and 5 second (mode 2) standing-still
    /// checks in Update.
    /// </summary>
    private float mUpdatePointTime = 0;
    private float mUpdatePointTimeAutoFight = 0;
	/// <summary>
	/// 开始自动战斗
	/// </summary>
	public void BeginHook() {
        DisplayMap.mTarget.StopMove();
        DisplayMap.mIsCrossAuto = false;
		Invoke("StartAutoFight", 0.5f);
	}
	
	/// <summary>
	/// 获取配置文件
	/// </summary>
	public void GetSettingData() {
		if (PlayerPrefs.HasKey("normal_auto_hp_bp")) {
			mNormalAutoHPHighBP = PlayerPrefs.GetInt("normal_auto_hp_bp");
			mNormalAutoHPHighGP = PlayerPrefs.GetInt("normal_auto_hp_time");
			mNormalAutoMPHighBP = PlayerPrefs.GetInt("normal_auto_mp_bp");
			mNormalAutoMPHighGP = PlayerPrefs.GetInt("normal_auto_mp_time");
			mSpecialAutoHPLowBP = PlayerPrefs.GetInt("special_auto_hp_bp");
			mSpecialAutoHPLowGP = PlayerPrefs.GetInt("special_auto_hp_time");
			mSpecialAutoMPLowBP = PlayerPrefs.GetInt("special_auto_mp_bp");
			mSpecialAutoMPLowGP = PlayerPrefs.GetInt("special_auto_mp_time");
			mRandomLowHPBP = PlayerPrefs.GetInt("random_pro_hp");
			mRandomProHPLowTime = PlayerPrefs.GetInt("random_pro_hp_time");
			mEscapeLowHPBP = PlayerPrefs.GetInt("escape_pro_hp");
			mEscapeHPLowTime = PlayerPrefs.GetInt("escape_pro_hp_time");


			mHookSelectedList[0] = PlayerPrefs.GetInt("hook0");
	        mHookSelectedList[1] = PlayerPrefs.GetInt("hook1");
			mHookSelectedList[2] = PlayerPrefs.GetInt("hook2");
	        mHookSelectedList[3] = PlayerPrefs.GetInt("hook3");
	        mHookSelectedList[4] = PlayerPrefs.GetInt("hook4");
			mHookSelectedList[5] = PlayerPrefs.GetInt("hook5");
	        mHookSelectedList[6] = PlayerPrefs.GetInt("hook6");
	        mHookSelectedList[7] = PlayerPrefs.GetInt("hook7");
			mHookSelectedList[8] = PlayerPrefs.GetInt("hook8");
	        mHookSelectedList[9] = PlayerPrefs.GetInt("hook9");
	        mHookSelectedList[10] = PlayerPrefs.GetInt("hook10");
			mHookSelectedList[11] = PlayerPrefs.GetInt("hook11");
			mHookSelectedList[12] = PlayerPrefs.GetInt("hook12");
		} else {
			PlayerPrefs.SetInt("normal_auto_hp_bp", mNormalAutoHPHighBP);
			PlayerPrefs.SetInt("normal_auto_hp_time", mNormalAutoHPHighGP);
			PlayerPrefs.SetInt("normal_auto_mp_bp", mNormalAutoMPHighBP);
			PlayerPrefs.SetInt("normal_auto_mp_time", mNormalAutoMPHighGP);
			PlayerPrefs.SetInt("special_auto_hp_bp", mSpecialAutoHPLowBP);
			PlayerPrefs.SetInt("special_auto_hp_time", mSpecialAutoHPLowGP);
			PlayerPrefs.SetInt("special_auto_mp_bp", mSpecialAutoMPLowBP);
			PlayerPrefs.SetInt("special_auto_mp_time", mSpecialAutoMPLowGP);
			PlayerPrefs.SetInt("random_pro_hp", mRandomLowHPBP);
			PlayerPrefs.SetInt("random_pro_hp_time", mRandomProHPLowTime);
			PlayerPrefs.SetInt("escape_pro_hp", mEscapeLowHPBP);
			PlayerPrefs.SetInt("escape_pro_hp_time", mEscapeHPLowTime);

			mHookSelectedList[0] = 1;
	        mHookSelectedList[1] = 1;
			mHookSelectedList[2] = 1;
	        mHookSelectedList[3] = 1;
	        mHookSelectedList[4] = 1;
			mHookSelectedList[5] = 1;
	        mHookSelectedList[6] = 1;
	        mHookSelectedList[7] = 1;
			mHookSelectedList[8] = 1;
	        mHookSelectedList[9] = 0;
	        mHookSelectedList[10] = 0;
			mHookSelectedList[11] = 1;
			mHookSelectedList[12] = 1;
			
			PlayerPrefs.SetInt("hook0", mHookSelectedList[0]);
	        PlayerPrefs.SetInt("hook1", mHookSelectedList[1]);
			PlayerPrefs.SetInt("hook2", mHookSelectedList[2]);
	        PlayerPrefs.SetInt("hook3", mHookSelectedList[3]);
	        PlayerPrefs.SetInt("hook4", mHookSelectedList[4]);
			PlayerPrefs.SetInt("hook5", mHookSelectedList[5]);
	        PlayerPrefs.SetInt("hook6", mHookSelectedList[6]);
	        PlayerPrefs.SetInt("hook7", mHookSelectedList[7]);
			PlayerPrefs.SetInt("hook8", mHookSelectedList[8]);
	        PlayerPrefs.SetInt("hook9", mHookSelectedList[9]);
	        PlayerPrefs.SetInt("hook10", mHookSelectedList[10]);
			PlayerPrefs.SetInt("hook11", mHookSelectedList[11]);
			PlayerPrefs.SetInt("hook12", mHookSelectedList[12]);
		}
	}
	
	/// <summary>
	/// 获得转换的设置数字
	/// </summary>
	/// <returns>The format string number.</returns>
	/// <param name="str">String.</param>
	public string GetFormatStringNum(string str) {
		if (string.IsNullOrEmpty(str)) {
    		return "70";
    	}
    	return str.Substring(0, str.Length > 2 ? 2 : str.Length);
	}
	
	/// <summary>
	/// 获得转换的设置数字
	/// </summary>
	/// <returns>The format string number.</returns>
	/// <param name="str">String.</param>
	public string GetFormatTimeString(string str) {
		int num = 0;
		int.TryParse(str, out num);
		return num.ToString();
    }
	
	/// <summary>
	/// 保存设置
	/// </summary>
	/// <param name="normalAutoHP">Normal auto hp.</param>
	/// <param name="normalAutoHPTime">Normal auto hp time.</param>
	/// <param name="normalAutoMP">Normal auto mp.</param>
	/// <param name="normalAutoMPTime">Normal auto mp time.</param>
	/// <param name="specialAutoHP">Special auto hp.</param>
	/// <param name="specialAutoHPTime">Special auto hp time.</param>
	/// <param name="specialAutoMP">Special auto mp.</param>
	/// <param name="specialAutoMPTime">Special auto mp time.</param>
	/// <param name="randomProHP">Random pro hp.</param>
	/// <param name="randomProHPTime">Random pro hp time.</param>
	/// <param name="escapeHP">Escape hp.</param>
	/// <param name="escapeHPTime">Escape hp time.</param>
	public void SaveSetting(string normalAutoHP, string normalAutoHPTime, 
	    string normalAutoMP, string normalAutoMPTime, string specialAutoHP, 
	    string specialAutoHPTime, string specialAutoMP, string specialAutoMPTime, 
	    string randomProHP, string randomProHPTime, string escapeHP, string escapeHPTime) {
	    int val = 0;
	    int.TryParse(GetFormatStringNum(normalAutoHP), out val);
		PlayerPrefs.SetInt("normal_auto_hp_bp", val);
		int.TryParse(GetFormatTimeString(normalAutoHPTime), out val);
		PlayerPrefs.SetInt("normal_auto_hp_time", val);
	    int.TryParse(GetFormatStringNum(normalAutoMP), out val);
	    PlayerPrefs.SetInt("normal_auto_mp_bp", val);
		int.TryParse(GetFormatTimeString(normalAutoMPTime), out val);
	    PlayerPrefs.SetInt("normal_auto_mp_time", val);
	    int.TryParse(GetFormatStringNum(specialAutoHP), out val);
	    PlayerPrefs.SetInt("special_auto_hp_bp", val);
		int.TryParse(GetFormatTimeString(specialAutoHPTime), out val);
	    PlayerPrefs.SetInt("special_auto_hp_time", val);
	    int.TryParse(GetFormatStringNum(specialAutoMP), out val);
	    PlayerPrefs.SetInt("special_auto_mp_bp", val);
		int.TryParse(GetFormatTimeString(specialAutoMPTime), out val);
	    PlayerPrefs.SetInt("special_auto_mp_time", val);
	    int.TryParse(GetFormatStringNum(randomProHP), out val);
	    PlayerPrefs.SetInt("random_pro_hp", val);
		int.TryParse(GetFormatTimeString(randomProHPTime), out val);
	    PlayerPrefs.SetInt("random_pro_hp_time", val);
	    int.TryParse(GetFormatStringNum(escapeHP), out val);
	    PlayerPrefs.SetInt("escape_pro_hp", val);
		int.TryParse(GetFormatTimeString(escapeHPTime), out val);
	    PlayerPrefs.SetInt("escape_pro_hp_time", val);

		PlayerPrefs.SetInt("hook0", mHookSelectedList[0]);
        PlayerPrefs.SetInt("hook1", mHookSelectedList[1]);
		PlayerPrefs.SetInt("hook2", mHookSelectedList[2]);
        PlayerPrefs.SetInt("hook3", mHookSelectedList[3]);
        PlayerPrefs.SetInt("hook4", mHookSelectedList[4]);
		PlayerPrefs.SetInt("hook5", mHookSelectedList[5]);
        PlayerPrefs.SetInt("hook6", mHookSelectedList[6]);
        PlayerPrefs.SetInt("hook7", mHookSelectedList[7]);
		PlayerPrefs.SetInt("hook8", mHookSelectedList[8]);
        PlayerPrefs.SetInt("hook9", mHookSelectedList[9]);
        PlayerPrefs.SetInt("hook10", mHookSelectedList[10]);
		PlayerPrefs.SetInt("hook11", mHookSelectedList[11]);
		PlayerPrefs.SetInt("hook12", mHookSelectedList[12]);

		GetSettingData();

		// Turning flag 8 off during hook mode immediately disarms the search and the attack loop,
		// instead of waiting for the next search to return early.
		if (DisplayMap.mAutoFightState == 1 && mHookSelectedList[8] == 0) {
			DisplayMap.mStartFindTarget = false;
			DisplayMap.mStartAutoFight = false;
		}
	}
	
	/// <summary>
	/// 关闭界面
	/// </summary>
	public void CloseHookUI() {
		GetSettingData();   
		GarteRel.Msgparam tempData2 = new GarteRel.Msgparam();
		tempData2.msgType = 2561;
		
		Global.mUIReceive.SendMessage("uiToui", tempData2);
	}
	
	/// <summary>
	/// 停止自动功能（现在是暂停）
	/// </summary>
	public void StopHook() {
        if (DisplayMap.mAutoFightState == 1) {
            DisplayMap.mTarget.StopMove(); // 停止操作
            DisplayMap.mAutoFightState = 0;
        }
    }
    
	void ProcessAutoFight(object sender) {
		
	}
    
    #region 自动打怪
    /// <summary>
    /// Entering hook mode clears the previous target and arms the search. The hook point is always
    /// reset to the player's current tile, so calling this again while already in mode 1 re-anchors
    /// the 18 tile radius without resetting the target.
    /// </summary>
    public void StartAutoFight() {
        if (DisplayMap.mAutoFightState != 1) {
            DisplayMap.mLastFindTargetName = "";
            DisplayMap.mLastFindTargetID = 0;
            DisplayMap.mTarget.AttackTarget = null;
            DisplayMap.mStartFindTarget = true;
            DisplayMap.mAutoFightState = 1;
        }
        DisplayMap.mHookPoint.x = DisplayMap.mTarget.mLogicPositionX;
        DisplayMap.mHookPoint.y = DisplayMap.mTarget.mLogicPositionY;
	}
    #endregion
    
    #region 检测是否满血蓝
    /// <summary>
    /// Runs a potion check when the player is alive. The flag 7 branch has an empty body.
    /// </summary>
    void ProcessAutoCheckHPMP(object sender) {
        if (Global.mInterClient.mMainCharacter.mHp > 0) {
            AutoCheckAndUseItem();
        }
        if (mHookSelectedList[7] == 1) {
			
        }
    }
    #endregion

    #region 自动检测自动加血加蓝
	/// <summary>
	/// Checks run in a fixed order: escape item, normal HP, quick HP, normal MP, quick MP. Several
	/// can fire in one pass because each has its own cooldown, so at 20% HP with thresholds 70 and
	/// 25 both HP kinds are attempted. Map IDs containing "pk" disable every check, and "fb4" or
	/// "lwc" additionally disable the escape item.
	/// </summary>
	public void AutoCheckAndUseItem() {
		if (mHookSelectedList[10] == 1 && Global.mInterClient != null && Global.mInterClient.mMap != null  
		    && Global.mInterClient.mMap.mMap_ID.Contains("fb4") == false && Global.mInterClient.mMap.mMap_ID.Contains("pk") == false 
			&& Global.mInterClient.mMap.mMap_ID.Contains("lwc") == false) {
            // Integer threshold: mMaxHp 1000 with mEscapeLowHPBP 5 gives 50, so the escape item
            // fires at 50 HP or less.
            if (Global.mInterClient.mMainCharacter.mHp <= Global.mInterClient.mMainCharacter.mMaxHp * mEscapeLowHPBP / 100) {
                AutoUseEscapeItem(false);
            }
        }
        if (mHookSelectedList[3] == 1 && Global.mInterClient != null && Global.mInterClient.mMap != null 
		    && Global.mInterClient.mMap.mMap_ID.Contains("pk") == false) {
            if (Global.mInterClient.mMainCharacter.mHp <= Global.mInterClient.mMainCharacter.mMaxHp * mNormalAutoHPHighBP / 100) {
            	AutoUseHpItem(false);
            }
        }
        if (mHookSelectedList[5] == 1 && Global.mInterClient != null && Global.mInterClient.mMap != null 
		    && Global.mInterClient.mMap.mMap_ID.Contains("pk") == false) {
            if (Global.mInterClient.mMainCharacter.mHp <= Global.mInterClient.mMainCharacter.mMaxHp * mSpecialAutoHPLowBP / 100) {
                AutoUseQuickHpItem(false);
            }
        }
        if (mHookSelectedList[4] == 1 && Global.mInterClient != null && Global.mInterClient.mMap != null 
		    && Global.mInterClient.mMap.mMap_ID.Contains("pk") == false) {
            if (Global.mInterClient.mMainCharacter.mMp <= Global.mInterClient.mMainCharacter.mMaxMp * mNormalAutoMPHighBP / 100) {
            	AutoUseMpItem(false);
            }
        }
        if (mHookSelectedList[6] == 1 && Global.mInterClient != null && Global.mInterClient.mMap != null 
		    && Global.mInterClient.mMap.mMap_ID.Contains("pk") == false) {
            if (Global.mInterClient.mMainCharacter.mMp <= Global.mInterClient.mMainCharacter.mMaxMp * mSpecialAutoMPLowBP / 100) {
                AutoUseQuickMpItem(false);
            }
        }
    }
    
    #region 随机卷
	// 使用随机卷
    public void AutoUseRandomItem(bool force) {
        if (Global.mInterClient.mMap.IsInSafeArea(DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY) == false) {
            lock (Global.mInterClient.mMainCharacter.mItems.Values) {
                foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values) {
                    if (InterItemDef.IsPosInBag(item.mPosition) == false) {
                        continue;
                    }
                    if (InterItemDef.IsDissipative(item.mTypeID)) {
                        lock (Global.mInterClient.mItemDesp2) {
                            if (Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID)) {
                                InterItemDef itemDef = Global.mInterClient.mItemDesp2[item.mTypeID] as InterItemDef;
                                if (itemDef.mTypeID == 10041 || itemDef.mTypeID == 10001) {
                                    Global.mInterClient.BagUseItem(item.mPosition, item.mTypeID, 1);
                                    return;
                                }
                            }
                        }
                    }
                }
                bool found = false;
                foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values) {
                    if (InterItemDef.IsPosInBag(item.mPosition) == false) {
                        continue;
                    }
                    if (InterItemDef.IsDissipative(item.mTypeID)) {
                        lock (Global.mInterClient.mItemDesp2) {
                            if (Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID)) {
                                InterItemDef itemDef = Global.mInterClient.mItemDesp2[item.mTypeID] as InterItemDef;
                                if (itemDef.mTypeID == 10004) {
                                    Global.mInterClient.BagUseItem(item.mPosition, item.mTypeID, 1);
                                    found = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (found == true) {
                    AutoUseRandomItem(false);
                }
            }
        }
    }
    #endregion

    #region 回城卷
	// 使用回城卷
    public void AutoUseEscapeItem(bool force) {
        if (Global.mInterClient.mMap.IsInSafeArea(DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY) == false) {
            lock (Global.mInterClient.mItemDesp2) {
                lock (Global.mInterClient.mMainCharacter.mItems.Values) {
                    foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values) {
                        if (InterItemDef.IsPosInBag(item.mPosition) == false) {
                            continue;
                        }
                        if (InterItemDef.IsDissipative(item.mTypeID) == false
                            || Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID) == false) {
                            continue;
                        }
                        InterItemDef itemDef = Global.mInterClient.mItemDesp2[item.mTypeID] as InterItemDef;
                        if (itemDef.mTypeID == 10002) {
                            Global.mInterClient.BagUseItem(item.mPosition, item.mTypeID, 1);
                            return;
                        }
                    }
                    foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values) {
                        if (InterItemDef.IsPosInBag(item.mPosition) == false) {
                            continue;
                        }
                        if (InterItemDef.IsDissipative(item.mTypeID) == false
                            || Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID) == false) {
                            continue;
                        }
                        InterItemDef itemDef = Global.mInterClient.mItemDesp2[item.mTypeID] as InterItemDef;
                        if (itemDef.SubType == 9 && Global.mInterClient.mItemDesp2.ContainsKey(itemDef.ZipType)) {
                            itemDef = Global.mInterClient.mItemDesp2[itemDef.ZipType] as InterItemDef;
                        }
                        if (itemDef.mTypeID == 10002) {
                            Global.mInterClient.BagUseItem(item.mPosition, item.mTypeID, 1);
                            return;
                        }
                    }
                }
            }
        }
    }
    #endregion
    
    #region 自动加HP和MP药
	// 使用快捷加HP的药
    public void AutoUseQuickHpItem(bool force) {
        // With GP 2 and a last attempt at 10000, the next attempt waits until mNowTime passes
        // 12000.
        if (mSpecialAutoHPLowTick + mSpecialAutoHPLowGP * 1000 < mNowTime) {
        	mSpecialAutoHPLowTick = (int)mNowTime;
            lock (Global.mInterClient.mItemDesp2) {
                lock (Global.mInterClient.mMainCharacter.mItems) {
                    foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values) {
                        if (InterItemDef.IsPosInBag(item.mPosition) == false) {
                            continue;
                        }
                        if (InterItemDef.IsDissipative(item.mTypeID) 
                            && Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID)) {
                            InterItemDef itemDef = Global.mInterClient.mItemDesp2[item.mTypeID] as InterItemDef;
                            if (itemDef.SubType == 4 || itemDef.SubType == 8) {
                            	Global.mInterClient.BagUseItem(item.mPosition, item.mTypeID, 1);
                            	mSpecialAutoHPLowTick = (int)mNowTime;
                            	return;
                            }
                        }
                    }
                    foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values) {
                        if (InterItemDef.IsPosInBag(item.mPosition) == false) {
                            continue;
                        }
                        if (InterItemDef.IsDissipative(item.mTypeID) 
                            && Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID)) {
                            InterItemDef itemDef = Global.mInterClient.mItemDesp2[item.mTypeID] as InterItemDef;
                            if (itemDef.SubType == 9 && Global.mInterClient.mItemDesp2.ContainsKey(itemDef.ZipType)) {
                                itemDef = Global.mInterClient.mItemDesp2[itemDef.ZipType] as InterItemDef;
                                mSpecialAutoHPLowTick = 0;
                            }
                            if (itemDef.SubType == 4 || itemDef.SubType == 8) {
                            	Global.mInterClient.BagUseItem(item.mPosition, item.mTypeID, 1);
                            	mSpecialAutoHPLowTick = (int)mNowTime;
                            	return;
                            }
                        }
                    }
                }
            }
            AutoUseHpItem(true);
        }
    }
    // 使用HP药
    void AutoUseHpItem(bool force) {
        if (mNormalAutoHPHighTick + mNormalAutoHPHighGP * 1000 < mNowTime) {
        	mNormalAutoHPHighTick = (int)mNowTime;
            lock (Global.mInterClient.mItemDesp2) {
                lock (Global.mInterClient.mMainCharacter.mItems) {
                    foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values) {
                        if (InterItemDef.IsPosInBag(item.mPosition) == false) {
                            continue;
                        }
                        if (InterItemDef.IsDissipative(item.mTypeID) 
                            && Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID)) {
                            InterItemDef itemDef = Global.mInterClient.mItemDesp2[item.mTypeID] as InterItemDef;
                            if (itemDef.SubType == 1 || itemDef.SubType == 7) {
                                if (mNormalAutoHPHighItem.IndexOf(itemDef.mName) >= 0 
                                    || (force == true && mAutoHPLowItem.IndexOf(itemDef.mName) >= 0)) {
                                    Global.mInterClient.BagUseItem(item.mPosition, item.mTypeID, 1);
                                    mNormalAutoHPHighTick = (int)mNowTime;
                                    return;
                                }
                            }
                        }
                    }
                    foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values) {
                        if (InterItemDef.IsPosInBag(item.mPosition) == false) {
                            continue;
                        }
                        if (InterItemDef.IsDissipative(item.mTypeID) 
                            && Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID)) {
                            InterItemDef itemDef = Global.mInterClient.mItemDesp2[item.mTypeID] as InterItemDef;
                            if (itemDef.SubType == 9 && Global.mInterClient.mItemDesp2.ContainsKey(itemDef.ZipType)) {
                                itemDef = Global.mInterClient.mItemDesp2[itemDef.ZipType] as InterItemDef;
                                mNormalAutoHPHighTick = 0;
                            }
                            if (itemDef.SubType == 1 || itemDef.SubType == 7) {
                                if (mNormalAutoHPHighItem.IndexOf(itemDef.mName) >= 0 
                                    || (force == true && mAutoHPLowItem.IndexOf(itemDef.mName) >= 0)) {
                                    Global.mInterClient.BagUseItem(item.mPosition, item.mTypeID, 1);
                                    mNormalAutoHPHighTick = (int)mNowTime;
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
	// 使用快捷加MP的药
    public void AutoUseQuickMpItem(bool force) {
        if (mSpecialAutoMPLowTick + mSpecialAutoMPLowGP * 1000 < mNowTime) {
        	mSpecialAutoMPLowTick = (int)mNowTime;
            lock (Global.mInterClient.mItemDesp2) {
                lock (Global.mInterClient.mMainCharacter.mItems) {
                    foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values) {
                        if (InterItemDef.IsPosInBag(item.mPosition) == false) {
                            continue;
                        }
                        if (InterItemDef.IsDissipative(item.mTypeID) 
                            && Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID)) {
                            InterItemDef itemDef = Global.mInterClient.mItemDesp2[item.mTypeID] as InterItemDef;
                            if (itemDef.SubType == 5 || itemDef.SubType == 8) {
                            	Global.mInterClient.BagUseItem(item.mPosition, item.mTypeID, 1);
                            	mSpecialAutoMPLowTick = (int)mNowTime;
                            	return;
                            }
                        }
                    }
                    foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values) {
                        if (InterItemDef.IsPosInBag(item.mPosition) == false) {
                            continue;
                        }
                        if (InterItemDef.IsDissipative(item.mTypeID) 
                            && Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID)) {
                            InterItemDef itemDef = Global.mInterClient.mItemDesp2[item.mTypeID] as InterItemDef;
                            if (itemDef.SubType == 9 && Global.mInterClient.mItemDesp2.ContainsKey(itemDef.ZipType)) {
                                itemDef = Global.mInterClient.mItemDesp2[itemDef.ZipType] as InterItemDef;
                                mSpecialAutoMPLowTick = 0;
                            }
                            if (itemDef.SubType == 5 || itemDef.SubType == 8) {
                            	Global.mInterClient.BagUseItem(item.mPosition, item.mTypeID, 1);
                            	mSpecialAutoMPLowTick = (int)mNowTime;
                            	return;
                            }
                        }
                    }
                }
            }
            AutoUseMpItem(true);
        }
    }
	// 使用MP药
    public void AutoUseMpItem(bool force) {
        if (mNormalAutoMPHighTick + mNormalAutoMPHighGP * 1000 < mNowTime) {
        	mNormalAutoMPHighTick = (int)mNowTime;
            lock (Global.mInterClient.mItemDesp2) {
                lock (Global.mInterClient.mMainCharacter.mItems) {
                    foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values) {
                        if (InterItemDef.IsPosInBag(item.mPosition) == false) {
                            continue;
                        }
                        if (InterItemDef.IsDissipative(item.mTypeID) 
                            && Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID)) {
                            InterItemDef itemDef = Global.mInterClient.mItemDesp2[item.mTypeID] as InterItemDef;
                            if (itemDef.SubType == 2 || itemDef.SubType == 7) {
                                if (mNormalAutoMPHighItem.IndexOf(itemDef.mName) >= 0 
                                    || (force == true && mAutoMPLowItem.IndexOf(itemDef.mName) >= 0)) {
                                    Global.mInterClient.BagUseItem(item.mPosition, item.mTypeID, 1);
                                    mNormalAutoMPHighTick = (int)mNowTime;
                                    return;
                                }
                            }
                        }
                    }
                    foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values) {
                        if (InterItemDef.IsPosInBag(item.mPosition) == false) {
                            continue;
                        }
                        if (InterItemDef.IsDissipative(item.mTypeID) 
                            && Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID)) {
                            InterItemDef itemDef = Global.mInterClient.mItemDesp2[item.mTypeID] as InterItemDef;
                            if (itemDef.SubType == 9 && Global.mInterClient.mItemDesp2.ContainsKey(itemDef.ZipType)) {
                                itemDef = Global.mInterClient.mItemDesp2[itemDef.ZipType] as InterItemDef;
                                mNormalAutoMPHighTick = 0;
                            }
                            if (itemDef.SubType == 2 || itemDef.SubType == 7) {
                                if (mNormalAutoMPHighItem.IndexOf(itemDef.mName) >= 0 
                                    || (force == true && mAutoMPLowItem.IndexOf(itemDef.mName) >= 0)) {
                                    Global.mInterClient.BagUseItem(item.mPosition, item.mTypeID, 1);
                                    mNormalAutoMPHighTick = (int)mNowTime;
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion
    
    #region 使用魔法盾
	/// <summary>
	/// Casts skill 412 at the player's own tile when mMofadun is false, flag 12 is on, the skill
	/// and its definition are known, and MP covers its cost. Update calls it every 10 seconds for
	/// job 101.
	/// </summary>
	public void CheckToUseMofadun() {
		if (DisplayMap.mTarget.mMofadun == false && mHookSelectedList[12] == 1 
		    && Global.mInterClient.mMainCharacter.mSkills.ContainsKey(412)) {
            InterSkill sk = Global.mInterClient.mMainCharacter.mSkills[412] as InterSkill;
            if (Global.mInterClient.mSkillDesp.ContainsKey(412)) {
                InterSkillDef skdef = Global.mInterClient.mSkillDesp[412] as InterSkillDef;
				if (Global.mInterClient.mMainCharacter.mMp >= skdef.spell_def + skdef.spell * (sk.mLevel + 1) / 4) {
					Global.mInterClient.UseSkill(412, DisplayMap.mTarget.mLogicPositionX, 
					                             DisplayMap.mTarget.mLogicPositionY, 
					                             DisplayMap.mTarget.mParam, 
					                             0);
					return;
				}
            }
        }
	}
    #endregion
    #endregion

	/// <summary>
	/// 判断所需魔法是否足够
	/// </summary>
	/// <returns><c>true</c> if is enough magic the specified skillID; otherwise, <c>false</c>.</returns>
	/// <param name="skillID">Skill I.</param>
	public bool IsEnoughMagic(int skillID) {
        if (Global.mInterClient.mMainCharacter.mSkills.ContainsKey(skillID)) {
            InterSkill sk = Global.mInterClient.mMainCharacter.mSkills[skillID] as InterSkill;
            if (Global.mInterClient.mSkillDesp.ContainsKey(skillID)) {
                InterSkillDef skdef = Global.mInterClient.mSkillDesp[skillID] as InterSkillDef;
                if (Global.mInterClient.mMainCharacter.mMp < skdef.spell_def + skdef.spell * (sk.mLevel + 1) / 4) {
                    return false;
                }
            }
        }
        return true;
    }

	/// <summary>
	/// 查找并使用主ui技能
	/// </summary>
    public void FindAndUseSkill() {
		int skillID = DisplayMap.mLastSkill;
		if (skillID == 0) {
			skillID = DisplayMap.mDefaultKill = 408;
		}
		if (skillID != 0) {
			DisplayMap.mLastSkill = 0;
		}
    }

	/// <summary>
	/// 受到怪物攻击
	/// </summary>
	/// <param name="attacker">Attacker.</param>
	public void AttackedByAttacker(int attacker) {
		if (Global.mInterClient.mMap.mGhosts.ContainsKey(attacker.ToString())) {
			InterGhost g = Global.mInterClient.mMap.mGhosts[attacker.ToString()];
			if (g.mType == 502 && DisplayMap.mStartAutoFight == true) {
				DisplayMap.mTarget.AttackTarget = DisplayMap.mLayerMid.find_object(Convert.ToUInt32(attacker));
				DisplayMap.mTarget.AttackButton(DisplayMap.mDefaultKill);
			}
			if ((g.mType == 501 || g.mType == 504)) {
				if (mHookSelectedList[7] == 1) {
					DisplayMap.mTarget.AttackTarget = DisplayMap.mLayerMid.find_object(Convert.ToUInt32(attacker));
					DisplayMap.mTarget.AttackButton(DisplayMap.mDefaultKill);
				}
			}
		}
	}
}
