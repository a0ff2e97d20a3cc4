/*
 * Runs one slot of a rotating skill bar that holds either a skill or a bag item and reacts to tap,
 * swipe and long-press drag. OnPress records where the touch began. Update counts how long it is
 * held and, after one second, Drag makes the icon follow the finger. On release the slot is
 * dropped through RotaryContrillers.checkTrans and saveSet, or the controller is rotated when the
 * finger moved far enough diagonally, or ClickHander runs the slot's action. SetButton fills or
 * clears the slot and resets its cooldown, and CheckActive keeps a ring effect on the slot while
 * the matching skill's mParam1 is nonzero.
 */
using System;
using System.Collections;
using UnityEngine;

public class RotaryButton : MonoBehaviour
{
	/// <summary>
	/// Icon quad for the slot. SetButton gives it its material and hides it when the slot is
	/// emptied; it follows the finger while dragging and is put back at local origin afterwards.
	/// </summary>
	public GameObject Maskbg;

	/// <summary>
	/// Owning controller, used for rotation, saving, the shared ready effect, the icon shader and
	/// masks, and per-map data.
	/// </summary>
	public RotaryContrillers _RotaryContrillers;

	public int Type;

	/// <summary>
	/// Screen position of the accepted press, compared against the release position to detect a
	/// swipe.
	/// </summary>
	private float touch_x = 0f;

	private float touch_y = 0f;

	/// <summary>
	/// Minimum swipe distance in pixels on each axis; the 128 defaults are replaced in Start.
	/// </summary>
	private float restrictionX = 128f;

	private float restrictionY = 128f;

	/// <summary>
	/// Selects the branch in both ClickHander and SetButton (1283 or 1027); SetButton(0, 0, 0, 0)
	/// stores 0, which matches neither.
	/// </summary>
	public int ButtonType;

	public int ButtonID;

	/// <summary>
	/// Bag slot used by the 1027 path; ClickHander rewrites it when the item is found at another
	/// position.
	/// </summary>
	public int ButtonPos;

	/// <summary>
	/// Icon id that SetButton passes to ToolsID2String.tran to build the 1027 image path.
	/// </summary>
	public int ButtonIcon;

	/// <summary>
	/// Created once from the controller's shader on the first SetButton and reused for every later
	/// icon.
	/// </summary>
	private Material mat;

	public bool iSpecialButton;

	/// <summary>
	/// Seconds the current press has been held; reaching 1 switches the press into drag mode.
	/// </summary>
	private float _time = 0f;

	private float radius = 0f;

	/// <summary>
	/// Set once the hold passes one second; on release it means "drop the icon" instead of "click".
	/// </summary>
	private bool isDesIcon = false;

	/// <summary>
	/// True from an accepted single-finger press until release; Update only counts hold time while
	/// it is set.
	/// </summary>
	private bool DownMode = false;

	public GameObject ringEffect;

	/// <summary>
	/// Instance of ringEffect parented to this button, created and destroyed only by CheckActive.
	/// </summary>
	private GameObject ActiveRingEffect;

	/// <summary>
	/// Cooldown length in seconds; Update multiplies it by Time.timeScale.
	/// </summary>
	public float mCDTime = 10f;

	/// <summary>
	/// While true, Update drains mCDMask and OnPress refuses new presses with an alert.
	/// </summary>
	public bool mCDBegin = false;

	public float mCurCDTime = 0f;

	public UISlider mCDMask;

	/// <summary>
	/// Marks that the press was accepted, so a release without an accepted press is ignored.
	/// </summary>
	public bool Downing = false;

	/// <summary>
	/// In selecting mode a click goes to ReadySkillSelect, ClickHander does nothing and the hold
	/// timer does not run.
	/// </summary>
	public bool SkillSelecting = false;

	/// <summary>
	/// When false, presses are ignored, the cooldown is not updated, and the icon, ring and
	/// ready-effect scales use the larger sizes with MaxMask.
	/// </summary>
	public bool isRotateContriller = true;

	private string ImageFormat = ".jpg";

	private void Start()
	{
		// Swipe thresholds scale with screen size and shrink as the UI camera's orthographic size
		// grows. With a width of 1150 and size 1, the value is 1150 / 11.5 * (2 - 1) = 100 pixels;
		// a height of 700 gives 700 / 7 * 1 = 100.
		restrictionX = (float)Screen.width / 11.5f * (2f - UICamera.mainCamera.orthographicSize);
		restrictionY = (float)Screen.height / 7f * (2f - UICamera.mainCamera.orthographicSize);
	}

	private void Update()
	{
		if (DownMode && !SkillSelecting)
		{
			_time += Time.deltaTime;
			// From the first frame past one second, every frame calls Drag, so the icon tracks the
			// finger until release.
			if (_time >= 1f)
			{
				isDesIcon = true;
				Drag();
			}
		}
		if (!isRotateContriller || !mCDBegin)
		{
			return;
		}
		mCurCDTime += Time.deltaTime;
		// The slider shows the remaining fraction of the cooldown. With mCDTime 10, timeScale 1
		// and 2.5 s elapsed, it is (10 - 2.5) / 10 = 0.75.
		mCDMask.sliderValue = (mCDTime * Time.timeScale - mCurCDTime) / (mCDTime * Time.timeScale);
		// Once the fraction reaches zero it is clamped and the cooldown ends, so the next press is
		// accepted.
		if (mCDMask.sliderValue <= 0f)
		{
			mCDMask.sliderValue = 0f;
			mCDBegin = false;
		}
	}

	private void OnClick()
	{
		if (SkillSelecting)
		{
			_RotaryContrillers.ReadySkillSelect(this);
		}
	}

	private void OnPress(bool isDown)
	{
		if (isDown)
		{
			if (!isRotateContriller)
			{
				return;
			}
			if (mCDBegin)
			{
				// A press during cooldown shows an alert and is not recorded, so its release is
				// ignored as well.
				Global.Alert("技能冷却中");
				return;
			}
			Downing = true;
			Vector3 position = Input.GetTouch(0).position;
			// The start point and hold timer are only set when one finger is down, so a
			// multi-touch press can neither drag nor swipe.
			if (Input.touchCount <= 1)
			{
				touch_x = position.x;
				touch_y = position.y;
				DownMode = true;
				_time = 0f;
			}
		}
		else
		{
			if (!isRotateContriller || !Downing)
			{
				return;
			}
			Downing = false;
			Vector3 position2 = Input.GetTouch(0).position;
			DownMode = false;
			if (isDesIcon)
			{
				// The slot contents and the icon's world position are captured before SetButton
				// clears the slot, because SetButton resets these fields and moves Maskbg back to
				// local origin.
				int buttonID = ButtonID;
				int buttonType = ButtonType;
				int buttonPos = ButtonPos;
				Vector3 position3 = Maskbg.transform.position;
				SetButton(0, 0, 0, 0);
				_RotaryContrillers.checkTrans(position3, buttonID, buttonType, buttonPos);
				_RotaryContrillers.saveSet();
				Maskbg.transform.localPosition = new Vector3(0f, 0f, 0f);
			}
			else if (RotaryContrillers.JoyDir == 0)
			{
				// With JoyDir 0, a release down-left of the start by more than both thresholds
				// rotates "Down", and up-right rotates "Up"; anything else is a click. Example:
				// press at (500, 400), thresholds of 100, release at (380, 290): 380 < 400 and 290
				// < 300, so "Down".
				if (position2.x < touch_x - restrictionX && position2.y < touch_y - restrictionY && Input.touchCount < 2)
				{
					_RotaryContrillers.rotary("Down");
				}
				else if (position2.x > touch_x + restrictionX && position2.y > touch_y + restrictionY && Input.touchCount < 2)
				{
					_RotaryContrillers.rotary("Up");
				}
				else
				{
					ClickHander();
				}
			}
			else if (position2.x < touch_x - restrictionX && position2.y > touch_y + restrictionY && Input.touchCount < 2)
			{
				// For any other JoyDir the diagonals switch: up-left rotates "Down" and down-right
				// rotates "Up".
				_RotaryContrillers.rotary("Down");
			}
			else if (position2.x > touch_x + restrictionX && position2.y < touch_y - restrictionY && Input.touchCount < 2)
			{
				_RotaryContrillers.rotary("Up");
			}
			else
			{
				ClickHander();
			}
			// Every processed release resets the hold state and re-runs CheckActive after a 0.5 s
			// delay.
			isDesIcon = false;
			_time = 0f;
			StartCoroutine(WaitCheckActive());
		}
	}

	public void ClickHander()
	{
		if (SkillSelecting)
		{
			return;
		}
		// Cleared on every click that is not in selecting mode, including clicks later refused for
		// lack of mana.
		XmlDataParse.PointerStatus = false;
		// Mana check for the 1283 path, applied only when the skill is in both mSkillDesp and
		// mSkills, and skipped for 800, 103 and 104. The cost uses integer division: spell_def 10,
		// spell 8 and level 2 give 10 + 8 * 3 / 4 = 16.
		if (ButtonType == 1283 && ButtonID != 800 && Global.mInterClient.mSkillDesp.ContainsKey(ButtonID) && Global.mInterClient.mMainCharacter.mSkills.ContainsKey(ButtonID))
		{
			InterMsg.InterSkillDef interSkillDef = Global.mInterClient.mSkillDesp[ButtonID] as InterMsg.InterSkillDef;
			InterMsg.InterSkill interSkill = Global.mInterClient.mMainCharacter.mSkills[ButtonID] as InterMsg.InterSkill;
			if (ButtonID != 103 && ButtonID != 104 && Global.mInterClient.mMainCharacter.mMp < interSkillDef.spell_def + interSkillDef.spell * (interSkill.mLevel + 1) / 4)
			{
				Global.Alert("您的魔法值不足。");
				isDesIcon = false;
				_time = 0f;
				return;
			}
		}
		switch (ButtonType)
		{
		case 1283:
		{
			if ((UnityEngine.Object)DisplayMap.mPlantLoading != (UnityEngine.Object)null && DisplayMap.mPlantLoading.mShowLoading)
			{
				DisplayMap.mPlantLoading.StopLoading();
			}
			XmlDataParse.BeginPickUp = false;
			// ID 800 counts the items in bag positions under the items lock. If the bag is full it
			// alerts; otherwise it stops movement, clears the target and search state, and raises
			// BeginPickUp.
			if (ButtonID == 800)
			{
				int num = 0;
				lock (Global.mInterClient.mMainCharacter.mItems)
				{
					foreach (InterMsg.InterItem value in Global.mInterClient.mMainCharacter.mItems.Values)
					{
						if (InterMsg.InterItemDef.IsPosInBag(value.mPosition))
						{
							num++;
						}
					}
				}
				if (num >= InterMsg.InterItemDef.BagSize())
				{
					Global.Alert("包裹已满，不能拾取");
					break;
				}
				DisplayMap.mTarget.StopMove();
				DisplayMap.mTarget.AttackTarget = null;
				DisplayMap.mLastFindTargetID = 0u;
				DisplayMap.mLastFindTargetName = string.Empty;
				XmlDataParse.BeginPickUp = true;
				DisplayMap.mIsPickUpItem = 0;
				break;
			}
			if (ButtonID == 412 && DisplayMap.mTarget.mMofadun)
			{
				Global.Alert("你已开启魔法盾。");
				break;
			}
			// In this method, mSkillState is set to 1 when the skill is aimed at AttackTarget and
			// 2 when it is aimed at the player's own position. In auto-fight the skill is only
			// queued through mOneSkill; otherwise AttackModePrompt runs and UseSkill is sent at
			// once. ID 105 also sends 106 first, at the same target.
			if ((ButtonID == 105 || ButtonID == 503) && DisplayMap.mTarget.AttackTarget != null)
			{
				int mLogicPositionX = DisplayMap.mTarget.AttackTarget.mLogicPositionX;
				int mLogicPositionY = DisplayMap.mTarget.AttackTarget.mLogicPositionY;
				uint mParam = DisplayMap.mTarget.AttackTarget.mParam;
				if (DisplayMap.mStartAutoFight)
				{
					DisplayMap.mOneSkill = ButtonID;
					DisplayMap.mSkillState = 1;
				}
				else
				{
					_RotaryContrillers._LeftTopController.AttackModePrompt(ButtonID);
					if (ButtonID == 105)
					{
						Global.mInterClient.UseSkill(106, mLogicPositionX, mLogicPositionY, mParam);
						Global.mInterClient.UseSkill(ButtonID, mLogicPositionX, mLogicPositionY, mParam);
					}
					else
					{
						Global.mInterClient.UseSkill(ButtonID, mLogicPositionX, mLogicPositionY, mParam);
					}
				}
			}
			else if (ButtonID == 505 || ButtonID == 412 || ButtonID == 411 || ButtonID == 406 || ButtonID == 402 || ButtonID == 101 || ButtonID == 105 || ButtonID == 506 || ButtonID == 501 || ButtonID == 503)
			{
				// 105 and 503 reach this list only without an attack target, so they fall to the
				// own-position cast. 501 aims at the attack target only when that target's
				// mObjectType is 501, and otherwise casts at the player.
				if (ButtonID == 501)
				{
					if (DisplayMap.mTarget.AttackTarget != null)
					{
						DisplayObjectPlayer displayObjectPlayer = (DisplayObjectPlayer)DisplayMap.mTarget.AttackTarget;
						if (displayObjectPlayer != null && displayObjectPlayer.mObjectType == 501)
						{
							int mLogicPositionX2 = DisplayMap.mTarget.AttackTarget.mLogicPositionX;
							int mLogicPositionY2 = DisplayMap.mTarget.AttackTarget.mLogicPositionY;
							uint mParam2 = DisplayMap.mTarget.AttackTarget.mParam;
							if (DisplayMap.mStartAutoFight)
							{
								DisplayMap.mOneSkill = ButtonID;
								DisplayMap.mSkillState = 1;
							}
							else
							{
								_RotaryContrillers._LeftTopController.AttackModePrompt(ButtonID);
								Global.mInterClient.UseSkill(ButtonID, mLogicPositionX2, mLogicPositionY2, mParam2);
							}
						}
						else
						{
							int mLogicPositionX3 = DisplayMap.mTarget.mLogicPositionX;
							int mLogicPositionY3 = DisplayMap.mTarget.mLogicPositionY;
							uint mParam3 = DisplayMap.mTarget.mParam;
							if (DisplayMap.mStartAutoFight)
							{
								DisplayMap.mOneSkill = ButtonID;
								DisplayMap.mSkillState = 2;
							}
							else
							{
								_RotaryContrillers._LeftTopController.AttackModePrompt(ButtonID);
								Global.mInterClient.UseSkill(ButtonID, mLogicPositionX3, mLogicPositionY3, mParam3);
							}
						}
						break;
					}
					int mLogicPositionX4 = DisplayMap.mTarget.mLogicPositionX;
					int mLogicPositionY4 = DisplayMap.mTarget.mLogicPositionY;
					uint mParam4 = DisplayMap.mTarget.mParam;
					if (DisplayMap.mStartAutoFight)
					{
						DisplayMap.mOneSkill = ButtonID;
						DisplayMap.mSkillState = 2;
					}
					else
					{
						_RotaryContrillers._LeftTopController.AttackModePrompt(ButtonID);
						Global.mInterClient.UseSkill(ButtonID, mLogicPositionX4, mLogicPositionY4, mParam4);
					}
				}
				else
				{
					int mLogicPositionX5 = DisplayMap.mTarget.mLogicPositionX;
					int mLogicPositionY5 = DisplayMap.mTarget.mLogicPositionY;
					uint mParam5 = DisplayMap.mTarget.mParam;
					if (DisplayMap.mStartAutoFight)
					{
						DisplayMap.mOneSkill = ButtonID;
						DisplayMap.mSkillState = 2;
					}
					else
					{
						_RotaryContrillers._LeftTopController.AttackModePrompt(ButtonID);
						Global.mInterClient.UseSkill(ButtonID, mLogicPositionX5, mLogicPositionY5, mParam5);
					}
				}
			}
			else if (Global.mInterClient.mMainCharacter != null && Global.mInterClient.mMainCharacter.mJob == 100 && ButtonID != 100)
			{
				// For a character whose mJob is 100, 103 and 104 are cast at the player. Other IDs
				// go to the attack target if there is one, and to the player otherwise.
				if (ButtonID == 104 || ButtonID == 103)
				{
					int mLogicPositionX6 = DisplayMap.mTarget.mLogicPositionX;
					int mLogicPositionY6 = DisplayMap.mTarget.mLogicPositionY;
					uint mParam6 = DisplayMap.mTarget.mParam;
					if (DisplayMap.mStartAutoFight)
					{
						DisplayMap.mOneSkill = ButtonID;
						DisplayMap.mSkillState = 2;
					}
					else
					{
						_RotaryContrillers._LeftTopController.AttackModePrompt(ButtonID);
						Global.mInterClient.UseSkill(ButtonID, mLogicPositionX6, mLogicPositionY6, mParam6);
					}
				}
				else if (DisplayMap.mTarget.AttackTarget != null)
				{
					int mLogicPositionX7 = DisplayMap.mTarget.AttackTarget.mLogicPositionX;
					int mLogicPositionY7 = DisplayMap.mTarget.AttackTarget.mLogicPositionY;
					uint mParam7 = DisplayMap.mTarget.AttackTarget.mParam;
					if (DisplayMap.mStartAutoFight)
					{
						DisplayMap.mOneSkill = ButtonID;
						DisplayMap.mSkillState = 1;
					}
					else
					{
						_RotaryContrillers._LeftTopController.AttackModePrompt(ButtonID);
						Global.mInterClient.UseSkill(ButtonID, mLogicPositionX7, mLogicPositionY7, mParam7);
					}
				}
				else
				{
					int mLogicPositionX8 = DisplayMap.mTarget.mLogicPositionX;
					int mLogicPositionY8 = DisplayMap.mTarget.mLogicPositionY;
					uint mParam8 = DisplayMap.mTarget.mParam;
					if (DisplayMap.mStartAutoFight)
					{
						DisplayMap.mOneSkill = ButtonID;
						DisplayMap.mSkillState = 2;
					}
					else
					{
						_RotaryContrillers._LeftTopController.AttackModePrompt(ButtonID);
						Global.mInterClient.UseSkill(ButtonID, mLogicPositionX8, mLogicPositionY8, mParam8);
					}
				}
			}
			else if (DisplayMap.mTarget.AttackTarget != null && ButtonID != 507 && ButtonID != 508 && ButtonID != 509 && ButtonID != 512)
			{
				// 409 is aimed at the attack target. In auto-fight it is queued with state 1 when
				// the current map has an entry in MapData, and state 0 when it does not. Any other
				// ID hands the attack to autoAttack with mOneSkill and mOneAttack set.
				if (ButtonID == 409)
				{
					int mLogicPositionX9 = DisplayMap.mTarget.AttackTarget.mLogicPositionX;
					int mLogicPositionY9 = DisplayMap.mTarget.AttackTarget.mLogicPositionY;
					uint mParam9 = DisplayMap.mTarget.AttackTarget.mParam;
					if (CheckMapSet())
					{
						if (DisplayMap.mStartAutoFight)
						{
							DisplayMap.mOneSkill = ButtonID;
							DisplayMap.mSkillState = 1;
						}
						else
						{
							_RotaryContrillers._LeftTopController.AttackModePrompt(ButtonID);
							Global.mInterClient.UseSkill(ButtonID, mLogicPositionX9, mLogicPositionY9, mParam9);
						}
					}
					else if (DisplayMap.mStartAutoFight)
					{
						DisplayMap.mOneSkill = ButtonID;
						DisplayMap.mSkillState = 0;
					}
					else
					{
						_RotaryContrillers._LeftTopController.AttackModePrompt(ButtonID);
						Global.mInterClient.UseSkill(ButtonID, mLogicPositionX9, mLogicPositionY9, mParam9);
					}
				}
				else
				{
					DisplayMap.mOneSkill = ButtonID;
					DisplayMap.mOneAttack = true;
					DisplayMap.mTarget.autoAttack(ButtonID);
				}
			}
			else
			{
				// IDs listed in AllTarget arm the shared ready effect on this button instead of
				// sending a skill. This applies to 507, 508, 509 and 512 always, and to the others
				// only without an attack target. ReadyButtonID records the owner so SetButton can
				// disarm it later, and the scale follows the layout: 101, 89 for a special button,
				// 166.7 for the other layout.
				if (AllTarget())
				{
					RotaryContrillers.isAllTargetReady = true;
					_RotaryContrillers.ReadyEffect.transform.parent = base.gameObject.transform;
					_RotaryContrillers.ReadyButtonID = ButtonID;
					if (isRotateContriller)
					{
						_RotaryContrillers.ReadyEffect.transform.localScale = new Vector3(101f, 101f, 1f);
						if (iSpecialButton)
						{
							_RotaryContrillers.ReadyEffect.transform.localScale = new Vector3(89f, 89f, 1f);
						}
					}
					else
					{
						_RotaryContrillers.ReadyEffect.transform.localScale = new Vector3(166.7f, 166.7f, 1f);
					}
					_RotaryContrillers.ReadyEffect.transform.localPosition = new Vector3(0f, 0f, -2f);
					_RotaryContrillers.ReadyEffect.SetActive(true);
					break;
				}
				// Otherwise the nearest target, when one exists, becomes AttackTarget and the
				// skill is left to the find-target flags. With no nearby target, the skill is cast
				// at the player's own position.
				if ((UnityEngine.Object)DisplayMap.mTarget != (UnityEngine.Object)null)
				{
					DisplayObjectPlayer displayObjectPlayer2 = DisplayMap.mTarget.FindNearestTarget();
					if ((UnityEngine.Object)displayObjectPlayer2 != (UnityEngine.Object)null)
					{
						DisplayMap.mTarget.AttackTarget = DisplayMap.mLayerMid.find_object(displayObjectPlayer2.mParam);
						DisplayMap.mOneSkill = ButtonID;
						DisplayMap.mOneAttack = true;
						DisplayMap.mStartFindTarget = true;
					}
					else
					{
						int mLogicPositionX10 = DisplayMap.mTarget.mLogicPositionX;
						int mLogicPositionY10 = DisplayMap.mTarget.mLogicPositionY;
						uint mParam10 = DisplayMap.mTarget.mParam;
						DisplayMap.mOneAttack = true;
						if (DisplayMap.mStartAutoFight)
						{
							DisplayMap.mOneSkill = ButtonID;
							DisplayMap.mSkillState = 2;
						}
						else
						{
							_RotaryContrillers._LeftTopController.AttackModePrompt(ButtonID);
							Global.mInterClient.UseSkill(ButtonID, mLogicPositionX10, mLogicPositionY10, mParam10);
						}
					}
				}
			}
			break;
		}
		case 1027:
			lock (Global.mInterClient.mMainCharacter.mItems)
			{
				// The first pass looks for the item at the saved bag position. The second accepts
				// any position from 0 to 99 and stores it in ButtonPos, so the next click matches
				// on the first pass. Both passes use one item and return from inside the lock.
				foreach (object value2 in Global.mInterClient.mMainCharacter.mItems.Values)
				{
					InterMsg.InterItem interItem = (InterMsg.InterItem)value2;
					if (interItem.mPosition >= 0 && interItem.mPosition < 100 && interItem.mPosition == ButtonPos && interItem.mTypeID == ButtonID)
					{
						Global.mInterClient.BagUseItem(ButtonPos, ButtonID, 1);
						return;
					}
				}
				foreach (object value3 in Global.mInterClient.mMainCharacter.mItems.Values)
				{
					InterMsg.InterItem interItem2 = (InterMsg.InterItem)value3;
					if (interItem2.mPosition >= 0 && interItem2.mPosition < 100 && interItem2.mTypeID == ButtonID)
					{
						ButtonPos = interItem2.mPosition;
						Global.mInterClient.BagUseItem(ButtonPos, ButtonID, 1);
						return;
					}
				}
				// When no matching item is left in the bag, the slot is emptied and the layout
				// saved.
				SetButton(0, 0, 0, 0);
				_RotaryContrillers.saveSet();
				Maskbg.transform.localPosition = Vector3.zero;
				break;
			}
		}
	}

	/// <summary>
	/// True only when the client and its map exist and the controller's MapData has an entry under
	/// the current map's name.
	/// </summary>
	private bool CheckMapSet()
	{
		if (Global.mInterClient != null && Global.mInterClient.mMap != null && _RotaryContrillers.MapData.ContainsKey(Global.mInterClient.mMap.mName))
		{
			return true;
		}
		return false;
	}

	private IEnumerator SkillWait(int _SkillID, int paramX, int paramY, uint paramID, int auto)
	{
		yield return new WaitForSeconds(0.3f);
		Global.mInterClient.UseSkill(_SkillID, paramX, paramY, paramID, auto);
		if (DisplayMap.mAutoFightState != 0)
		{
			DisplayMap.mStartAutoFight = true;
		}
	}

	/// <summary>
	/// Lists the IDs that use the ready-effect path in ClickHander; any other ID returns false.
	/// </summary>
	public bool AllTarget()
	{
		switch (ButtonID)
		{
		default:
			return false;
		case 507:
		case 508:
		case 509:
		case 512:
		case 514:
		case 408:
		case 409:
		case 414:
			return true;
		}
	}

	public void SetButton(int _id, int type, int pos, int IconID)
	{
		Texture2D texture2D = new Texture2D(4, 4, Global.TextureFormatMode, false);
		string text = string.Empty;
		if (mat == null)
		{
			mat = new Material(_RotaryContrillers.button_shader);
		}
		// Compared against the old ButtonID before it is overwritten, so a slot that owns the
		// armed ready effect disarms it when changed or cleared.
		if (_RotaryContrillers.ReadyButtonID == ButtonID)
		{
			RotaryContrillers.isAllTargetReady = false;
			_RotaryContrillers.ReadyEffect.SetActive(false);
		}
		// All zeros empties the slot by hiding the icon. Otherwise the image is loaded from a path
		// built from the id or icon, and the icon is shown only when both the data and the texture
		// are non-null.
		if (_id == 0 && type == 0 && pos == 0)
		{
			Maskbg.SetActive(false);
		}
		else
		{
			switch (type)
			{
			case 1283:
			{
				text = "data/s/skill" + _id + ImageFormat;
				byte[] array = Global.netload.LoadData(text, 3330);
				if (array != null)
				{
					texture2D = Global.byte2texture(array);
					if ((UnityEngine.Object)texture2D != (UnityEngine.Object)null)
					{
						mat.SetTexture("_MainTex", texture2D);
						if (isRotateContriller)
						{
							mat.SetTexture("_Mask", _RotaryContrillers.MinMask);
						}
						else
						{
							mat.SetTexture("_Mask", _RotaryContrillers.MaxMask);
						}
						Maskbg.renderer.material = mat;
						Maskbg.SetActive(true);
					}
				}
				break;
			}
			case 1027:
			{
				text = "data/i/" + ToolsID2String.tran(IconID) + ImageFormat;
				byte[] array = Global.netload.LoadData(text, 3330);
				if (array != null)
				{
					texture2D = Global.byte2texture(array);
					if ((UnityEngine.Object)texture2D != (UnityEngine.Object)null)
					{
						mat.SetTexture("_MainTex", texture2D);
						if (isRotateContriller)
						{
							mat.SetTexture("_Mask", _RotaryContrillers.MinMask);
						}
						else
						{
							mat.SetTexture("_Mask", _RotaryContrillers.MaxMask);
						}
						Maskbg.renderer.material = mat;
						Maskbg.SetActive(true);
					}
				}
				break;
			}
			}
			// Icon scale follows the layout: 104, 78 for a special button, 147 for the other
			// layout.
			if (isRotateContriller)
			{
				Maskbg.transform.localScale = new Vector3(104f, 104f, 0f);
				if (iSpecialButton)
				{
					Maskbg.transform.localScale = new Vector3(78f, 78f, 0f);
				}
			}
			else
			{
				Maskbg.transform.localScale = new Vector3(147f, 147f, 0f);
			}
		}
		// The cooldown, collider and icon position are reset on every call. The new fields are
		// stored before CheckActive because it matches skills by ButtonID.
		mCDMask.sliderValue = 0f;
		mCDBegin = false;
		base.collider.enabled = true;
		Maskbg.transform.localPosition = new Vector3(0f, 0f, 0f);
		ButtonType = type;
		ButtonID = _id;
		ButtonPos = pos;
		ButtonIcon = IconID;
		CheckActive();
		// Placing 103 or 104 in a slot immediately casts it at the player, or queues it in
		// auto-fight, when the skill is known and its mParam1 is 0.
		if (ButtonID != 103 && ButtonID != 104)
		{
			return;
		}
		if (DisplayMap.mTarget != null)
		{
			lock (Global.mInterClient.mMainCharacter.mSkills)
			{
				if (!Global.mInterClient.mMainCharacter.mSkills.ContainsKey(ButtonID))
				{
					return;
				}
				InterMsg.InterSkill interSkill = (InterMsg.InterSkill)Global.mInterClient.mMainCharacter.mSkills[ButtonID];
				if (interSkill != null && interSkill.mParam1 == 0)
				{
					int mLogicPositionX = DisplayMap.mTarget.mLogicPositionX;
					int mLogicPositionY = DisplayMap.mTarget.mLogicPositionY;
					uint mParam = DisplayMap.mTarget.mParam;
					DisplayMap.mOneAttack = true;
					if (DisplayMap.mStartAutoFight)
					{
						DisplayMap.mOneSkill = ButtonID;
						DisplayMap.mSkillState = 2;
					}
					else
					{
						Global.mInterClient.UseSkill(ButtonID, mLogicPositionX, mLogicPositionY, mParam);
					}
				}
			}
		}
	}

	private void Drag()
	{
		// Projects the current UI touch into world space and sets z to -1 for the icon's position.
		Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.GetTouch(0).pos);
		Vector3 origin = ray.origin;
		origin.z = -1f;
		Maskbg.gameObject.transform.position = origin;
	}

	private IEnumerator WaitCheckActive()
	{
		yield return new WaitForSeconds(0.5f);
		CheckActive();
	}

	public void CheckActive()
	{
		// Only the first skill whose mTypeID equals ButtonID is considered. A nonzero mParam1
		// keeps a single ring instance sized to the layout, and zero destroys it. When no skill
		// matches, as with an item or empty slot, any ring is destroyed.
		lock (Global.mInterClient.mMainCharacter.mSkills)
		{
			foreach (object value in Global.mInterClient.mMainCharacter.mSkills.Values)
			{
				InterMsg.InterSkill interSkill = (InterMsg.InterSkill)value;
				if (interSkill.mTypeID != ButtonID)
				{
					continue;
				}
				if (interSkill.mParam1 == 0)
				{
					if ((UnityEngine.Object)ActiveRingEffect != (UnityEngine.Object)null)
					{
						UnityEngine.Object.Destroy(ActiveRingEffect);
					}
				}
				else if ((UnityEngine.Object)ActiveRingEffect == (UnityEngine.Object)null)
				{
					ActiveRingEffect = (GameObject)UnityEngine.Object.Instantiate(ringEffect);
					ActiveRingEffect.transform.parent = base.gameObject.transform;
					if (isRotateContriller)
					{
						if (iSpecialButton)
						{
							ActiveRingEffect.transform.localScale = new Vector3(18.5f, 18.5f, 18.5f);
						}
						else
						{
							ActiveRingEffect.transform.localScale = new Vector3(22f, 22f, 22f);
						}
						ActiveRingEffect.transform.localPosition = new Vector3(0f, 0f, -10f);
					}
					else
					{
						ActiveRingEffect.transform.localScale = new Vector3(34.5f, 34.5f, 34.5f);
						ActiveRingEffect.transform.localPosition = new Vector3(0f, 0f, -30f);
					}
				}
				return;
			}
			if ((UnityEngine.Object)ActiveRingEffect != (UnityEngine.Object)null)
			{
				UnityEngine.Object.Destroy(ActiveRingEffect);
			}
		}
	}
}
