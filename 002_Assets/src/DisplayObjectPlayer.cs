/*
 * Displays one character on the tile map: it queues actions, plays them one at a time through the
 * mPlayer animation object, slides the pixel position between tiles, and manages floating damage,
 * heal and experience text and the labels stacked above the head. walk, run, trun, attack, magic
 * and die get a slot from NextAction, which is either mNextAction or a new entry at the end of
 * mNextActionQueue. They call DoAction at once only when mState is 0; otherwise TheUpdate calls
 * DoAction when the current animation reports mEnd. ObjUpdate paces TheUpdate by mNewUpdateGap,
 * which DoAction sets from mPlayerSpeed. CheckCanMount, SetHP and headgearPos recompute mount
 * state, HP display and head-label layout. Any code that shows or hides a head label must call
 * headgearPos afterwards so the stack is placed again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using InterMsg;
using GarteRel;
using UnityEngine;

public class DisplayObjectPlayer : DisplayPixesObject
{
	/// <summary>
	/// Layered animation for this object. DoAction sets its Action and Direction, and render passes
	/// it the clothing, weapon, wing and mount sprites to draw. DestroyTheEnd sets it to null, and
	/// TheUpdate skips animation while it is null.
	/// </summary>
	public DisplayGameObject mPlayer = new DisplayGameObject();

	/// <summary>
	/// First-in, first-out backlog of actions that arrive while mNextAction is busy. PopAction
	/// moves the head of this list into mNextAction once that slot's action is back to 0.
	/// </summary>
	public List<Action> mNextActionQueue = new List<Action>();

	/// <summary>
	/// The single action slot that DoAction consumes. An action code of 0 marks the slot as empty,
	/// and a dir of -1 means the direction has already been applied.
	/// </summary>
	public Action mNextAction = new Action();

	/// <summary>
	/// The rest of the class compares mState with literal numbers that match these constants, for
	/// example 0 for idle, 4 for attack, 5 for magic and 7 for dead.
	/// </summary>
	public const int STATE_IDLE = 0;

	public const int STATE_WALK = 1;

	public const int STATE_RUN = 2;

	public const int STATE_PREPARE = 3;

	public const int STATE_ATTACK = 4;

	public const int STATE_MAGIC = 5;

	public const int STATE_INJURY = 6;

	public const int STATE_DIE = 7;

	/// <summary>
	/// Holds one of the STATE_ values. Any non-zero value makes the public action methods queue
	/// their action instead of running DoAction straight away.
	/// </summary>
	public int mState;

	/// <summary>
	/// DoAction clears this at the start of every action and sets it from the effect's skill_type
	/// for attack and magic.
	/// </summary>
	public int mMagicID;

	/// <summary>
	/// Number of TheUpdate steps left in the current tile-to-tile move. A value of -1 means the
	/// object is not moving.
	/// </summary>
	public int mMovingCount = -1;

	public List<DisplayEffectMC> mEffects = new List<DisplayEffectMC>();

	public string mTextHPText = string.Empty;

	public float mTextMsgShowTimer = 5f;

	public float mShowTimer = 10f;

	private float mEmotionShowTimer = 5f;

	public string mInjuryTextText = string.Empty;

	/// <summary>
	/// Runs in parallel with mInjuryTickArray. Each label added here also gets a tick entry
	/// starting at 0, and postRender advances that entry up to 25.
	/// </summary>
	private List<UILabel> mInjuryTextArray = new List<UILabel>();

	private List<int> mInjuryTickArray = new List<int>();

	private List<UILabel> mExpTextArray = new List<UILabel>();

	/// <summary>
	/// Add_Injury caps this list at five entries by dropping the oldest one.
	/// </summary>
	private List<int> mCritRateTickArray = new List<int>();

	public float worldX;

	public float worldY;

	public int mHpHeight = 3;

	public int mGender;

	public uint mID;

	public int XID;

	public int mGhostJob;

	public int mLevel;

	public int mRebornLevel;

	public GameMsgReceive _gameMsgReceive;

	/// <summary>
	/// Destination tile of the current move. TheUpdate copies it into the logic position when
	/// mMovingCount runs out.
	/// </summary>
	public int mMovingTargetX;

	public int mMovingTargetY;

	/// <summary>
	/// Step count the current move started with. TheUpdate uses it as the divisor of the
	/// interpolation.
	/// </summary>
	public int mMovingStartCount;

	public bool mDispatchEvent;

	/// <summary>
	/// Number of update steps per walk move: 12 on foot and 8 when mounted.
	/// </summary>
	private int mStep;

	public int mCurHp;

	public int mMaxHp;

	public int mCurMp;

	public int mMaxMp;

	public UISlider mSpritHp;

	private GameObject mTextHp;

	public bool mSpritHPShow;

	public Texture mTextHPBitmapData;

	private UILabel mTextMsg;

	private bool mTextMsgShow;

	public bool mShowTimerCheck;

	private Texture mEmotionImg;

	private bool mEmotionShow;

	public bool mDisablePrepare;

	public bool mDisableMagic;

	public bool mDisableRun;

	public bool mTextNamePosAuto;

	private Texture mMofadunImg;

	private UILabel mInjuryText;

	private Texture mInjuryTextBitmapData;

	private UILabel mExpText;

	private Texture mCritRateMapBD;

	private Vector2 mPta = new Vector2(0f, 0f);

	private int mActionGap = 600;

	public bool SpeedUp;

	public int SpeedUpParam;

	public int mShadowType;

	public int mShowClothEff;

	public bool mShowEquipEfFoot;

	public bool mShowTitle;

	public Texture mTheLastDestDB;

	private VDD titleVDD;

	private int mTitleCurID;

	private Texture mTitleBitmapData;

	private Texture mBiEquipEfFootBD;

	private int mEquipEfFootRenderTick;

	private int mEquipEfFootCurID;

	private VDD equipEfFootVDD;

	public bool mShowEquipEfBody;

	private Texture mBiEquipEfBodyBD;

	private int mEquipEfBodyRenderTick;

	private int mEquipEfBodyCurID;

	private VDD equipEfBodyVDD;

	private Texture mMoFaDunBD;

	private int mMoFaDunRenderTick;

	private int mMoFaDunCurID;

	private VDD mMoFaDun1VDD;

	private VDD mMoFaDun2VDD;

	private VDD mMoFaDun3VDD;

	private int mMoFaDunState;

	private int mActionTick;

	public GameObject TextPrefab;

	public GameObject AddExp;

	public GameObject AddHPTextPrefab;

	public GameObject headgeaPrefab;

	public GameObject CritPrefab;

	public GameObject HighestPrefab;

	public GameObject ActivityTitlePrefab;

	/// <summary>
	/// Head labels keyed by "title", "gangsName", "YuanShenLevel" and "activityTitleName".
	/// headgearPos checks which keys are present to stack the labels. A key must be removed before
	/// its object is destroyed so that headgearPos never reads a destroyed object.
	/// </summary>
	public Dictionary<string, GameObject> headgearText = new Dictionary<string, GameObject>();

	/// <summary>
	/// HP label and HP bar objects. headgearPos tells them apart by their GameObject names "HP" and
	/// "HPBar".
	/// </summary>
	public List<GameObject> HpText = new List<GameObject>();

	private Transform MyTransform;

	private GameObject titleName;

	private GameObject gangsName;

	private GameObject activityTitleName;

	public GameObject YuanshenLevel;

	private UILabel titleNameLabel;

	private UILabel gangsNameLabel;

	private tk2dSprite YuanshenLevelLabel;

	public DisplayEffectMCOwner MoFaDun;

	public SkillSound _SkillSound;

	public mHeroSound _mHeroSound;

	public AttackSound _AttackSound;

	public Texture Default;

	public bool isRelive;

	public bool ShowName_Hp;

	public tk2dSprite setStar;

	public bool isSetStar;

	public tk2dSprite Npc_flags;

	/// <summary>
	/// Set to false for 5.5 seconds by StartMountTimer. CheckCanMount refuses to mount while it is
	/// false.
	/// </summary>
	private bool mCanMount = true;

	public GameObject ShadowTK2D;

	/// <summary>
	/// Base value that DoAction writes to mNewUpdateGap, in the tick units that ObjUpdate receives.
	/// </summary>
	private int mPlayerSpeed = 40;

	public int UpdateTickTime;

	public MainPlayerTitleAnim mMainPlayerTitle;

	private static Dictionary<string, int> km;

	/// <summary>
	/// Caches the transform and turns on per-tick update and post-render. It also hands mPlayer the
	/// HP sprite, the VIP sprite and the two callbacks it uses to ask whether the object is
	/// petrified or hidden.
	/// </summary>
	public void Awake()
	{
		MyTransform = gameObject.transform;
		mState = 0;
		mNeedUpdate = true;
		mNeedPostRender = true;
		if (mTextName != null)
		{
			mTextName.gameObject.SetActive(true);
		}
		// Object type 502 starts with its name hidden and raised to y 97. SetHP shows the name
		// again once the HP label is visible.
		if (mObjectType == 502)
		{
			mTextName.gameObject.SetActive(false);
			mTextName.gameObject.transform.localPosition = new Vector3(mTextName.gameObject.transform.localPosition.x, 97f, mTextName.gameObject.transform.localPosition.z);
		}
		mPlayer.HpSprite = mSpritHp.foreground.gameObject.GetComponent<UISprite>();
		mPlayer.VipSprite = VipSprite;
		mPlayer.Petrifaction = GetPetrifaction;
		mPlayer.PlayerHide = GetPlayerHide;
		mPlayer.Action = 0;
		Clothing_sprite.color = Color.white;
	}

	/// <summary>
	/// Clears every colour tint and status flag, destroys any paralysis effect object and makes the
	/// clothing sprite visible again.
	/// </summary>
	public void Init()
	{
		mGreenColor = false;
		mRedColor = false;
		mBlueColor = false;
		mAlphaColor = false;
		mGrayColor = false;
		mMofadun = false;
		mMofadunbegin = false;
		mPetrifaction = false;
		if (ParalysisStat != null)
		{
			UnityEngine.Object.Destroy(ParalysisStat.gameObject);
		}
		Clothing_sprite.gameObject.SetActive(true);
	}

	public bool GetPetrifaction()
	{
		return mPetrifaction;
	}

	/// <summary>
	/// Hidden when this object is flagged hidden or all players are hidden map-wide. The one
	/// exception is the object whose mParam equals DisplayMap.mTarget's, which is never reported as
	/// hidden.
	/// </summary>
	public bool GetPlayerHide()
	{
		if ((HideObj || DisplayMap.PlayerHide) && mParam != DisplayMap.mTarget.mParam)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only positive amounts are shown. Because the label is parented to this object's transform,
	/// it moves along with the character.
	/// </summary>
	public void Add_HPChangeTips(int num)
	{
		if (num < 1)
		{
			return;
		}
		// Keeps at most five labels in the list. One of the first two entries is removed at
		// random, because Random.Range with int arguments excludes the upper bound and so returns
		// 0 or 1.
		if (mInjuryTextArray.Count >= 5)
		{
			int index = UnityEngine.Random.Range(0, 2);
			UILabel uILabel = mInjuryTextArray[index];
			mInjuryTextArray.RemoveAt(index);
			UnityEngine.Object.Destroy(uILabel);
		}
		GameObject gameObject = UnityEngine.Object.Instantiate(AddHPTextPrefab) as GameObject;
		gameObject.transform.parent = MyTransform;
		gameObject.transform.localPosition = new Vector3(26.59f, 1f, -40f);
		gameObject.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
		RisingText component = gameObject.GetComponent<RisingText>();
		mInjuryText = component.Label;
		component.RisingTextType = RisingText.LabelType.AddHp;
		// For example, num = 120 displays "+120".
		mInjuryText.text = "+" + num;
		mInjuryTextArray.Add(mInjuryText);
		mInjuryTickArray.Add(0);
		mInjuryTextText = mInjuryText.text;
	}

	/// <summary>
	/// Only negative amounts are shown; zero and positive values return at once. The crit and
	/// highest prefabs are used only when the attacker is DisplayMap.mTarget. Every other case
	/// resets flags to 0 and uses the plain TextPrefab.
	/// </summary>
	public void Add_Injury(int num, uint attacker, bool Die, int flags = 301)
	{
		if (num >= 0)
		{
			return;
		}
		if (mInjuryTextArray.Count >= 5)
		{
			int index = UnityEngine.Random.Range(0, 2);
			UILabel uILabel = mInjuryTextArray[index];
			mInjuryTextArray.RemoveAt(index);
			UnityEngine.Object.Destroy(uILabel);
		}
		if (mCritRateTickArray.Count >= 5)
		{
			mCritRateTickArray.RemoveAt(0);
		}
		GameObject gameObject;
		if (flags == 701 && attacker == DisplayMap.mTarget.mParam)
		{
			gameObject = UnityEngine.Object.Instantiate(CritPrefab) as GameObject;
		}
		else if (flags == 711 && attacker == DisplayMap.mTarget.mParam)
		{
			gameObject = UnityEngine.Object.Instantiate(HighestPrefab) as GameObject;
		}
		else
		{
			flags = 0;
			gameObject = UnityEngine.Object.Instantiate(TextPrefab) as GameObject;
		}
		// Unlike heal text, damage text is parented to the global receiver and offset by this
		// object's current local position. It therefore stays where the hit landed while the
		// character keeps moving.
		gameObject.transform.parent = Global.mGameReceive.transform;
		gameObject.transform.localPosition = new Vector3(26.59f, 1f, -50f) + MyTransform.localPosition;
		gameObject.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
		RisingText component = gameObject.GetComponent<RisingText>();
		mInjuryText = component.Label;
		component.RisingTextType = RisingText.LabelType.CutHp;
		// The drift direction comes from the attacker's facing, or from this object's own facing
		// when no matching object is found in the mid layer. A killing blow reverses the
		// direction. For example, an attacker facing 2 sends the text Right, or Left if Die is
		// true.
		DisplayObjectPlayer displayObjectPlayer = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(attacker);
		DisplayGameObject displayGameObject = ((!(displayObjectPlayer != null)) ? mPlayer : displayObjectPlayer.mPlayer);
		switch (displayGameObject.Direction)
		{
		case 0:
			component.RisingTextDir = ((!Die) ? RisingText.LabelDir.Top : RisingText.LabelDir.Down);
			break;
		case 1:
		case 2:
		case 3:
			component.RisingTextDir = ((!Die) ? RisingText.LabelDir.Right : RisingText.LabelDir.Left);
			break;
		case 4:
			component.RisingTextDir = ((!Die) ? RisingText.LabelDir.Down : RisingText.LabelDir.Top);
			break;
		case 5:
		case 6:
		case 7:
			component.RisingTextDir = ((!Die) ? RisingText.LabelDir.Left : RisingText.LabelDir.Right);
			break;
		}
		// The text keeps its minus sign, so num = -350 shows "-350".
		mInjuryText.text = num.ToString();
		switch (flags)
		{
		case 701:
			// Only objects with mIsMain 0 move the crit label into the left-top UI controller. Any
			// previous crit label stored on _gameMsgReceive is destroyed first, so only one is on
			// screen at a time.
			if (mIsMain == 0)
			{
				if (_gameMsgReceive.Crit != null)
				{
					UnityEngine.Object.Destroy(_gameMsgReceive.Crit);
				}
				_gameMsgReceive.Crit = gameObject;
				gameObject.layer = 9;
				gameObject.transform.parent = _gameMsgReceive.mUIMsgRec._DisplayGround._LeftTopController.transform;
				gameObject.transform.localPosition = new Vector3(347f, -170f, -50f);
				gameObject.transform.localScale = new Vector3(43.6f, 43.6f, 1f);
				mInjuryText.text = num.ToString();
				component.DoubleInjury = true;
				if (mCritRateMapBD == null)
				{
					mCritRateTickArray.Add(0);
				}
			}
			break;
		case 703:
			mInjuryText.text = "反弹: " + num;
			break;
		case 704:
			mInjuryText.color = Color.red;
			mInjuryText.text = "闪避";
			break;
		case 711:
			component.Highest = true;
			gameObject.transform.localScale = new Vector3(20f, 20f, 1f);
			break;
		}
		mInjuryTickArray.Add(0);
		mInjuryTextText = mInjuryText.text;
		mInjuryTextArray.Add(mInjuryText);
	}

	/// <summary>
	/// Nothing is shown for zero or negative amounts, or when no AddExp prefab is assigned. For
	/// example, num = 50 shows "#+50". Like damage text, the label is parented to the global
	/// receiver at this object's position, and at most five are kept.
	/// </summary>
	public void Add_Exp(int num)
	{
		if (num <= 0 || AddExp == null)
		{
			return;
		}
		if (mExpTextArray.Count >= 5)
		{
			int index = UnityEngine.Random.Range(0, 2);
			UILabel uILabel = mExpTextArray[index];
			mExpTextArray.RemoveAt(index);
			UnityEngine.Object.Destroy(uILabel);
		}
		GameObject gameObject = UnityEngine.Object.Instantiate(AddExp) as GameObject;
		gameObject.transform.parent = Global.mGameReceive.transform;
		gameObject.transform.localPosition = new Vector3(26.59f, 1f, -40f) + MyTransform.localPosition;
		gameObject.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
		RisingText component = gameObject.GetComponent<RisingText>();
		mExpText = component.Label;
		component.RisingTextType = RisingText.LabelType.AddExp;
		mExpText.text = "#+" + num;
		mExpTextArray.Add(mExpText);
	}

	/// <summary>
	/// Gives mPlayer the shared map animation loader before the base class attaches this object to
	/// the layer.
	/// </summary>
	public override void set_owner(DisplayLayer pixesLayer)
	{
		mPlayer.set_loader(DisplayMap.mAnimLoader);
		base.set_owner(pixesLayer);
	}

	/// <summary>
	/// With _destroy false, the object is reset to an empty state: the queue and move are cleared,
	/// each sprite is set to "default" and hidden, head labels are removed from headgearText and
	/// destroyed, and mNextAction is replaced with a fresh Action. With _destroy true, references
	/// are dropped and base.DestroyTheEnd runs; that base call happens only in this branch.
	/// </summary>
	public override void DestroyTheEnd(bool _destroy)
	{
		mPlayer.DestroyTheEnd();
		if (!_destroy)
		{
			mNextActionQueue.Clear();
			mMovingCount = -1;
			mMovingTargetX = 0;
			mMovingTargetY = 0;
			mState = 0;
			if (DisplayMap.GameItem != null)
			{
				Clothing_sprite.Collection = DisplayMap.GameItem;
				Clothing_sprite.SetSprite("default");
				Clothing_sprite.gameObject.SetActive(false);
				Weapon_sprite.Collection = DisplayMap.GameItem;
				Weapon_sprite.SetSprite("default");
				Weapon_sprite.gameObject.SetActive(false);
				Wing_sprite.Collection = DisplayMap.GameItem;
				Wing_sprite.SetSprite("default");
				Wing_sprite.gameObject.SetActive(false);
				Mount_sprite.Collection = DisplayMap.GameItem;
				Mount_sprite.SetSprite("default");
				Mount_sprite.gameObject.SetActive(false);
				mEffect.Collection = DisplayMap.GameItem;
				mEffect.SetSprite("default");
				mEffect.gameObject.SetActive(false);
			}
			if (mName == GameMsgReceive.ZhanShenName)
			{
				Transform transform = base.transform.FindChild("ZhanShenTitle(Clone)");
				if (transform != null)
				{
					UnityEngine.Object.Destroy(transform.gameObject);
				}
			}
			if (MoFaDunEffect != null)
			{
				UnityEngine.Object.Destroy(MoFaDunEffect);
			}
			if (VIPEffectRing != null)
			{
				UnityEngine.Object.Destroy(VIPEffectRing.gameObject);
			}
			mMofadun = false;
			mMofadunbegin = false;
			mPetrifaction = false;
			ShowName_Hp = false;
			mDisableMagic = false;
			mMountReady = false;
			MedaSprite.SetSprite("default");
			MedaSprite.gameObject.SetActive(false);
			setStar.SetSprite("default");
			setStar.gameObject.SetActive(false);
			VipSprite.gameObject.SetActive(false);
			Npc_flags.gameObject.SetActive(false);
			mEffects.Clear();
			mMofadun = false;
			if (gangsName != null)
			{
				headgearText.Remove("gangsName");
				UnityEngine.Object.Destroy(gangsName);
			}
			if (YuanshenLevel != null)
			{
				// YuanshenLevel is only deactivated, not destroyed, because Show_YuanShenLevel
				// reparents and reactivates this same object instead of creating a new one.
				headgearText.Remove("YuanShenLevel");
				YuanshenLevel.SetActive(false);
			}
			if (titleName != null)
			{
				headgearText.Remove("title");
				UnityEngine.Object.Destroy(titleName);
			}
			if (activityTitleName != null)
			{
				headgearText.Remove("activityTitleName");
				UnityEngine.Object.Destroy(activityTitleName);
			}
			if (SuitTitleSprite != null)
			{
				UnityEngine.Object.Destroy(SuitTitleSprite.gameObject);
			}
			// The HP label is taken out of HpText before it is destroyed, so headgearPos does not
			// position a destroyed object.
			if (mTextHp != null)
			{
				if (HpText.Contains(mTextHp))
				{
					HpText.Remove(mTextHp);
				}
				UnityEngine.Object.Destroy(mTextHp);
			}
			ShadowTK2D.SetActive(false);
			mSpritHp.gameObject.SetActive(false);
			mTextName.text = string.Empty;
			mPlayer = null;
			mNextAction = new Action();
		}
		else
		{
			if (mTextHPBitmapData != null)
			{
				mTextHPBitmapData = null;
			}
			if (mInjuryTextBitmapData != null)
			{
				mInjuryTextBitmapData = null;
			}
			mPlayer = null;
			mNextAction = null;
			mEffects = null;
			mSpritHp = null;
			mEmotionImg = null;
			base.DestroyTheEnd(_destroy);
		}
	}

	/// <summary>
	/// Stores the text and raises the show flag. processMsgShowTimer and processShowTimer lower the
	/// flag again.
	/// </summary>
	public string msg
	{
		set
		{
			if (mTextMsg == null)
			{
				mTextMsg = new UILabel();
			}
			mTextMsg.text = value;
			mTextMsgShow = true;
		}
	}

	/// <summary>
	/// A null texture clears the emotion and hides it. Any other texture replaces the current one
	/// and shows it.
	/// </summary>
	public void ShowEmotion(Texture emotion, bool nohide)
	{
		if (emotion != null)
		{
			mEmotionImg = emotion;
			mEmotionShow = true;
		}
		else
		{
			mEmotionImg = null;
			mEmotionShow = false;
		}
	}

	private void processMsgShowTimer()
	{
		mTextMsgShow = false;
	}

	private void processShowTimer()
	{
		mTextMsgShow = false;
		mShowTimerCheck = false;
	}

	private void processEmotionShowTimer()
	{
		mEmotionShow = false;
	}

	/// <summary>
	/// The checks run in order: forced display via ShowName_Hp, full health, no health, damaged,
	/// then the rest. For example, with ShowName_Hp false, 100/100 hides the bar and label and
	/// returns early. 0/100 hides them as well. 30/100 sets the slider to 0.3 and the label to
	/// "30/100".
	/// </summary>
	public void SetHP(int cur_hp, int max_hp)
	{
		mCurHp = cur_hp;
		mMaxHp = max_hp;
		// With ShowName_Hp set, the full-health shortcut is skipped. A full 100/100 then reaches
		// the code below, and the bar stays visible at slider 1.
		if (ShowName_Hp)
		{
			mTextName.gameObject.SetActive(true);
			mSpritHp.gameObject.SetActive(true);
			if (mTextHp != null && mObjectType != 501 && mObjectType != 999)
			{
				mTextHp.SetActive(true);
			}
		}
		else if (cur_hp == max_hp)
		{
			if (mObjectType == 502)
			{
				mTextName.gameObject.SetActive(false);
			}
			mSpritHp.gameObject.SetActive(false);
			if (mTextHp != null)
			{
				mTextHp.SetActive(false);
			}
			headgearPos();
			return;
		}
		// Hides the bar for a zero or negative current or maximum. This also keeps the later
		// division by max_hp from dividing by zero.
		if (max_hp <= 0 || cur_hp <= 0)
		{
			mSpritHp.gameObject.SetActive(false);
			if (mTextHp != null)
			{
				mTextHp.SetActive(false);
			}
			headgearPos();
			return;
		}
		if (cur_hp > 0 && cur_hp < max_hp)
		{
			mSpritHp.gameObject.SetActive(true);
			mSpritHp.sliderValue = (float)cur_hp / (float)max_hp;
			if (mTextHp != null && mObjectType != 501)
			{
				mTextHp.SetActive(true);
			}
		}
		else if (mIsMain == 0 && !ShowName_Hp)
		{
			mSpritHp.gameObject.SetActive(false);
			if (mTextHp != null)
			{
				mTextHp.SetActive(false);
			}
			headgearPos();
			return;
		}
		if (mSpritHp != null)
		{
			mSpritHp.sliderValue = (float)cur_hp / (float)max_hp;
			// Registers the bar in HpText so that headgearPos stacks it together with the HP
			// label.
			if (!HpText.Contains(mSpritHp.gameObject))
			{
				HpText.Add(mSpritHp.gameObject);
			}
		}
		mTextHPText = cur_hp + "/" + max_hp;
		// The HP label is created only on first need, and never for object types 501 and 999. Its
		// name "HP" is what headgearPos looks for. It starts hidden when the bar is hidden.
		if (mTextHp == null)
		{
			if (mObjectType != 501 && mObjectType != 999)
			{
				mTextHp = UnityEngine.Object.Instantiate(headgeaPrefab) as GameObject;
				mTextHp.name = "HP";
				if (!HpText.Contains(mTextHp))
				{
					HpText.Add(mTextHp);
				}
				mTextHp.transform.parent = MyTransform;
				mTextHp.transform.localScale = new Vector3(16f, 16f, 1f);
				UILabel component = mTextHp.GetComponent<UILabel>();
				component.effectStyle = UILabel.Effect.Outline;
				component.effectDistance = new Vector2(2f, 2f);
				component.text = mTextHPText;
				if (!mSpritHp.gameObject.activeSelf)
				{
					mTextHp.SetActive(false);
				}
			}
		}
		else
		{
			mTextHp.GetComponent<UILabel>().text = mTextHPText;
		}
		if (mObjectType == 502 && mTextHp != null && mTextHp.activeSelf)
		{
			mTextName.gameObject.SetActive(true);
		}
		// Object types 501 and 999 never keep a visible HP label, even if one was activated
		// earlier.
		if (mTextHp != null && (mObjectType == 501 || mObjectType == 999) && mTextHp.activeSelf)
		{
			mTextHp.gameObject.SetActive(false);
		}
		headgearPos();
	}

	/// <summary>
	/// Dead objects never register a hit. Screen coordinates are converted to this object's pixel
	/// origin before mPlayer tests them.
	/// </summary>
	public override bool MyHitTest(int x, int y)
	{
		if (mState == 7)
		{
			return false;
		}
		if (mPlayer.MyHitTest(x - mPixelPositionX, y - mPixelPositionY))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The first call seeds the due tick. Each later call runs TheUpdate at most once, advances the
	/// due tick by mNewUpdateGap, and returns whether it ran. With a gap of 40 seeded at 1000, a
	/// call at 1000 runs and the next is due at 1040. A call at 1020 returns false. A call at 1200
	/// runs once and sets 1080, so a backlog is worked off one step per call.
	/// </summary>
	public bool ObjUpdate(int tick)
	{
		if (mNewUpdateTick == 0)
		{
			mNewUpdateTick = tick;
		}
		while (mNewUpdateTick <= tick)
		{
			mNewUpdateTick += mNewUpdateGap;
			TheUpdate();
			return true;
		}
		return false;
	}

	public override void TheUpdate()
	{
		int num = 0;
		int num2 = 0;
		// Slides the pixel position from the start tile toward the target tile, with tiles 48 by
		// 32 pixels. The logic position stays on the start tile until the count runs out. For
		// example, moving from (10,5) to (11,5) over 12 steps, the first step leaves 11 and an
		// elapsed count of 1. The x offset is then 48*1/12 = 4, so the pixel x is 484.
		if (mMovingCount > 0)
		{
			mMovingCount--;
			// On the last step the position snaps exactly onto the target. The count is set to -1
			// so that IsMove and MoveX report no movement.
			if (mMovingCount <= 0)
			{
				mLogicPositionX = mMovingTargetX;
				mLogicPositionY = mMovingTargetY;
				mPixelPositionX = mLogicPositionX * 48;
				mPixelPositionY = mLogicPositionY * 32;
				mMovingCount = -1;
			}
			else
			{
				int num3 = mLogicPositionX * 48;
				int num4 = mLogicPositionY * 32;
				int num5 = mMovingTargetX * 48;
				int num6 = mMovingTargetY * 32;
				int num7 = mMovingStartCount;
				int num8 = mMovingStartCount - mMovingCount;
				num = (num5 - num3) * num8 / num7;
				num2 = (num6 - num4) * num8 / num7;
				mPixelPositionX = num3 + num;
				mPixelPositionY = num4 + num2;
			}
		}
		if (mPlayer != null)
		{
			mPlayer.next();
		}
		// The next queued action starts only once the current animation has finished.
		if (mPlayer != null && mPlayer.mEnd)
		{
			DoAction();
		}
		// Walks backwards so that removing a finished effect does not skip the entry after it.
		for (int num9 = mEffects.Count - 1; num9 >= 0; num9--)
		{
			if (!mEffects[num9].mPlayFlag)
			{
				remove_effect(mEffects[num9]);
			}
			else
			{
				mEffects[num9].TheUpdate();
			}
		}
	}

	public virtual void DoHarf()
	{
	}

	/// <summary>
	/// The dress array is created on first use with four slots, for types 0 to 3. Map-wide display
	/// settings can replace the requested id, but only for objects with mIsMain other than 1.
	/// </summary>
	public void Dress(int type, int id)
	{
		if (mPlayer.mDress == null)
		{
			mPlayer.mDress = new int[4];
		}
		if (mIsMain != 1)
		{
			switch (type)
			{
			case 0:
				switch (mObjectType)
				{
				case 501:
					// For object type 501, the override applies only when the ghost has no item at
					// -6 or that item passes Isshenqi. Gender 200 then gets id 8 and any other
					// gender gets 1008.
					if (DisplayMap.mUsePlayerLast && (!Global.mInterClient.mMap.mGhosts[mParam.ToString()].mInfoItems.ContainsKey(-6) || InterItemDef.Isshenqi(((InterItem)Global.mInterClient.mMap.mGhosts[mParam.ToString()].mInfoItems[-6]).mTypeID)))
					{
						if (mGender == 200)
						{
							id = 8;
						}
						else
						{
							id = 1008;
						}
					}
					break;
				case 500:
					if (DisplayMap.mUseNPCLast && !mName.Contains("火堆"))
					{
						id = 3005;
					}
					break;
				}
				break;
			case 1:
				if (DisplayMap.mUsePlayerLast && mObjectType == 501 && (!Global.mInterClient.mMap.mGhosts[mParam.ToString()].mInfoItems.ContainsKey(-6) || InterItemDef.Isshenqi(((InterItem)Global.mInterClient.mMap.mGhosts[mParam.ToString()].mInfoItems[-6]).mTypeID)))
				{
					id = 40;
				}
				break;
			case 2:
				if (mObjectType == 501)
				{
					if (DisplayMap.mHideWing && mObjectType == 501)
					{
						id = 0;
					}
					else if (DisplayMap.mUsePlayerLast)
					{
						id = 2;
					}
				}
				break;
			}
		}
		// After dressing, the weapon, wing and mount sprites are reset to "default" and hidden.
		// render passes them to mPlayer.draw, which can set them again.
		mPlayer.dress(type, id);
		if (DisplayMap.GameItem != null)
		{
			Weapon_sprite.Collection = DisplayMap.GameItem;
			Weapon_sprite.SetSprite("default");
			Weapon_sprite.gameObject.SetActive(false);
			Wing_sprite.Collection = DisplayMap.GameItem;
			Wing_sprite.SetSprite("default");
			Wing_sprite.gameObject.SetActive(false);
			Mount_sprite.Collection = DisplayMap.GameItem;
			Mount_sprite.SetSprite("default");
			Mount_sprite.gameObject.SetActive(false);
		}
		// Type 3 is the mount slot, and any id above 0 readies the mount. Actions come in on-foot
		// and mounted pairs: idle is 0 or 11, and moving is 10 or 12. Dismounting maps 11 to 0 and
		// 12 to 10, and mounting maps the other way.
		if (type == 3)
		{
			if (id <= 0)
			{
				mMountReady = false;
			}
			else
			{
				mMountReady = true;
			}
			if (!mMountReady)
			{
				if (mObjectType == 501 || mIsMain == 1)
				{
					ShadowTK2D.SetActive(true);
				}
				switch (mPlayer.Action)
				{
				case 11:
					mPlayer.Action = 0;
					break;
				case 12:
					mPlayer.Action = 10;
					break;
				}
				if (DisplayMap.GameItem != null)
				{
					Mount_sprite.Collection = DisplayMap.GameItem;
					Mount_sprite.SetSprite("default");
					Mount_sprite.gameObject.SetActive(false);
				}
			}
			else
			{
				ShadowTK2D.SetActive(false);
				switch (mPlayer.Action)
				{
				case 0:
					mPlayer.Action = 11;
					break;
				case 10:
					mPlayer.Action = 12;
					break;
				}
			}
		}
		// Clothing ids 1 to 999 set shadow type 1 and ids 1001 to 1999 set shadow type 2. Id 1000
		// and every other id leave the shadow type unchanged.
		if (type == 0)
		{
			if (id > 0 && id < 1000)
			{
				mShadowType = 1;
			}
			if (id > 1000 && id < 2000)
			{
				mShadowType = 2;
			}
		}
	}

	public void render_shadow(int scrx, int scry)
	{
	}

	public void render_title()
	{
	}

	/// <summary>
	/// A mode is picked in priority order: gray, then alpha, then green, then plain. Each has a
	/// second code for when the map reports a non-zero alpha at this tile: gray 6/16, alpha 5/15,
	/// green 2/12 and plain 0/15. mAlpha is 0 until the map has initialised.
	/// </summary>
	public override void render()
	{
		if (DisplayMap.initflag)
		{
			mAlpha = DisplayMap.GetAlphaLogic(mLogicPositionX, mLogicPositionY);
		}
		else
		{
			mAlpha = 0;
		}
		int num = 0;
		if (mGrayColor)
		{
			num = ((mAlpha != 0) ? 16 : 6);
		}
		else if (mAlphaColor)
		{
			num = ((mAlpha != 0) ? 15 : 5);
		}
		else if (mGreenColor)
		{
			num = ((mAlpha != 0) ? 12 : 2);
		}
		else if (mAlpha != 0)
		{
			num = 15;
		}
		mPlayer.draw(num, Clothing_sprite, Weapon_sprite, Wing_sprite, Mount_sprite, mObjectType);
		// Only effects that are still playing are drawn. TheUpdate removes the finished ones.
		for (int num2 = mEffects.Count - 1; num2 >= 0; num2--)
		{
			if (mEffects[num2].mPlayFlag)
			{
				mEffects[num2].Draw(this, 0, 0);
			}
		}
		base.render();
	}

	public void HighLight(bool isHighLight)
	{
		if (isHighLight)
		{
			// The highlight colour is 64/255 grey. Switching it off sets the specular colour back
			// to black.
			Clothing_sprite.renderer.material.SetColor("_SpecColor", new Color(0.2509804f, 0.2509804f, 0.2509804f, 1f));
			Weapon_sprite.renderer.material.SetColor("_SpecColor", new Color(0.2509804f, 0.2509804f, 0.2509804f, 1f));
		}
		else
		{
			Clothing_sprite.renderer.material.SetColor("_SpecColor", new Color(0f, 0f, 0f, 1f));
			Weapon_sprite.renderer.material.SetColor("_SpecColor", new Color(0f, 0f, 0f, 1f));
		}
	}

	public int TitleHPHeight()
	{
		return 0;
	}

	public int TitleMsgHeight()
	{
		return 0;
	}

	/// <summary>
	/// An emotion flagged as shown but without an image is switched off. Each damage label's tick
	/// rises by one per call and stops at 25. mInjuryText is left pointing at the last label still
	/// under 25.
	/// </summary>
	public override void postRender(int fix)
	{
		if (mEmotionShow)
		{
			if (mEmotionImg == null)
			{
				mEmotionShow = false;
			}
		}
		else
		{
			mEmotionImg = null;
		}
		postRender();
		for (int i = 0; i < mInjuryTextArray.Count; i++)
		{
			if (mInjuryTickArray[i] >= 25)
			{
				continue;
			}
			mInjuryTickArray[i]++;
			mInjuryText = mInjuryTextArray[i];
		}
		for (int j = 0; j < mCritRateTickArray.Count; j++)
		{
			if (mCritRateTickArray[j] < 25)
			{
				mCritRateTickArray[j]++;
			}
		}
	}

	public override void set_position(int x, int y)
	{
		base.set_position(x, y);
	}

	/// <summary>
	/// Adds the effect only once; an effect already in the list is ignored.
	/// </summary>
	public void add_effect(DisplayEffectMC eff)
	{
		int num = mEffects.IndexOf(eff);
		if (num < 0)
		{
			mEffects.Add(eff);
		}
	}

	public void remove_effect(DisplayEffectMC eff)
	{
		if (mEffects.Contains(eff))
		{
			mEffects.Remove(eff);
		}
	}

	/// <summary>
	/// Runs when the slot gets a new action while idle, or when the animation ends. It applies the
	/// action in mNextAction, clears the slot and pulls the next action from the queue. That next
	/// action does not start until the next mEnd, except that a turn (action 10) chains straight
	/// on.
	/// </summary>
	protected virtual void DoAction()
	{
		// Every action starts at the base speed. Only walk and run lower the gap when SpeedUp is
		// set.
		mNewUpdateGap = mPlayerSpeed;
		mMagicID = 0;
		// While dead, each call throws away one pending action and pulls the next one. The object
		// therefore stays in state 7 until relive runs or isRelive is set.
		if (mState == 7 && mNextAction.action != 0)
		{
			mNextAction.action = 0;
			mNextAction.dir = 0;
			PopAction();
			return;
		}
		// Empty slot: choose an idle pose for the current state. The dead state keeps its pose and
		// only leaves it when isRelive is set.
		if (mNextAction.action == 0)
		{
			if (mState == 7)
			{
				PopAction();
				if (isRelive)
				{
					Idle();
					isRelive = false;
				}
				return;
			}
			if (mState == 4 || mState == 5)
			{
				if (mDisablePrepare)
				{
					Idle();
				}
				else if (CheckCanMount())
				{
					mPlayer.Action = 11;
					if (Clothing_sprite.gameObject.activeSelf)
					{
						Mount_sprite.gameObject.SetActive(true);
					}
				}
				else
				{
					mPlayer.Action = 0;
					Mount_sprite.gameObject.SetActive(false);
				}
			}
			else if (mState != 0)
			{
				Idle();
			}
			else if (mState == 0)
			{
				// Action 3 while idle goes straight to Idle. Otherwise the animation is reset
				// before the idle pose is picked.
				if (mPlayer.Action == 3)
				{
					Idle();
				}
				else
				{
					mPlayer.reset();
					if (mState == 0)
					{
						if (CheckCanMount())
						{
							mPlayer.Action = 11;
							if (Clothing_sprite.gameObject.activeSelf)
							{
								Mount_sprite.gameObject.SetActive(true);
							}
						}
						else
						{
							mPlayer.Action = 0;
							Mount_sprite.gameObject.SetActive(false);
						}
					}
				}
			}
			// Every path through the empty-slot branch except the dead one ends idle.
			mState = 0;
			return;
		}
		// The direction is applied once and marked -1, so a later action without its own direction
		// keeps the current facing.
		if (mNextAction.dir >= 0)
		{
			mPlayer.Direction = mNextAction.dir;
			mNextAction.dir = -1;
		}
		switch (mNextAction.action)
		{
		// A turn needs no animation of its own. The direction set above is enough, so the next
		// queued action is processed at once in a recursive call.
		case 10:
			mNextAction.action = 0;
			PopAction();
			DoAction();
			return;
		// Codes 1 and 9 walk one move. Object types 502 and 504 always use Action 1 and never
		// mount. Other objects ride with Action 12 and 8 steps when CheckCanMount allows;
		// otherwise they walk on foot with Action 10 and 12 steps.
		case 1:
		case 9:
		{
			if (SpeedUp)
			{
				mNewUpdateGap = mPlayerSpeed - SpeedUpParam;
			}
			if (mObjectType == 502 || mObjectType == 504)
			{
				mStep = 12;
				mPlayer.Action = 1;
			}
			else
			{
				mStep = 12;
				if (CheckCanMount())
				{
					mPlayer.Action = 12;
					if (Clothing_sprite.gameObject.activeSelf)
					{
						Mount_sprite.gameObject.SetActive(true);
					}
					mStep = 8;
				}
				else
				{
					mPlayer.Action = 10;
					Mount_sprite.gameObject.SetActive(false);
				}
			}
			Move(mStep, mNextAction.nx, mNextAction.ny);
			mState = 1;
			break;
		}
		// Running covers its move in 16 update steps. mDisableRun switches the animation to Action
		// 1 instead of 10.
		case 2:
			if (SpeedUp)
			{
				mNewUpdateGap = mPlayerSpeed - SpeedUpParam;
			}
			Move(16, mNextAction.nx, mNextAction.ny);
			if (mDisableRun)
			{
				mPlayer.Action = 1;
			}
			else
			{
				mPlayer.Action = 10;
			}
			if (mMountReady && Clothing_sprite.gameObject.activeSelf)
			{
				Mount_sprite.gameObject.SetActive(true);
			}
			mState = 2;
			break;
		case 4:
		{
			// Attacking while the mount is ready starts the 5.5-second mount lockout, so the idle
			// that follows cannot remount at once. For the main object in a mount animation, it
			// also fires processLaunchedMount and shows the shadow. When mSetectMount is set, it
			// calls OperatorMount with 2.
			if (mMountReady)
			{
				StartMountTimer();
				if (mIsMain == 1)
				{
					if (mPlayer.Action == 11 || mPlayer.Action == 12)
					{
						_gameMsgReceive.processLaunchedMount(mParam);
						Mount_sprite.gameObject.SetActive(false);
						if (mObjectType == 501 || mIsMain == 1)
						{
							ShadowTK2D.SetActive(true);
						}
						if (mSetectMount)
						{
							int typeId = Global.mInterClient.mMainCharacter.mMounts.mTypeId;
							int indexId = Global.mInterClient.mMainCharacter.mMounts.mIndexId;
							Global.mInterClient.OperatorMount(2, indexId, typeId);
						}
					}
					if (VIPEffectRing != null && !HideObj)
					{
						VIPEffectRing.gameObject.SetActive(true);
					}
				}
			}
			// With no effect data nothing is added. For skill type 100 the factory is used only
			// when running is allowed and dress slot 1 is above 0. Otherwise the freshly
			// constructed DisplayEffect above is the one handed to the effect manager.
			DisplayEffect displayEffect = new DisplayEffect();
			if (mNextAction.eff != null)
			{
				mMagicID = mNextAction.eff.skill_type;
				// Only the main object plays attack sounds, with a sound id chosen from the skill
				// type.
				if (mIsMain == 1)
				{
					if (mMagicID == 100)
					{
						_AttackSound.audio.volume = 1f;
						_AttackSound.PlaySound(1201);
					}
					else if (mMagicID == 102)
					{
						if (_mHeroSound != null)
						{
							if (mGender == 200)
							{
								_mHeroSound.audio.volume = 1f;
								_mHeroSound.PlaySound(1111);
							}
							if (mGender == 201)
							{
								_mHeroSound.audio.volume = 1f;
								_mHeroSound.PlaySound(1112);
							}
						}
					}
					else if (mMagicID == 104)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(56);
					}
					else if (mMagicID == 103)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(1132);
					}
					else if (mMagicID == 106)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(2003);
					}
				}
				if (mMagicID != 100 || (!mDisableRun && mPlayer.isDress(1) > 0))
				{
					displayEffect = DisplayEffectFactory.BuildEffect(mNextAction.eff);
				}
				if (displayEffect != null)
				{
					DisplayMap.mEffectManager.AddEffect(displayEffect);
				}
			}
			mPlayer.Action = 4;
			mState = 4;
			break;
		}
		case 5:
		{
			// Magic repeats the mount lockout from the attack case. For the main object it calls
			// OperatorMount with 2 whether or not mSetectMount is set.
			if (mMountReady)
			{
				StartMountTimer();
				if (mIsMain == 1)
				{
					if (mPlayer.Action == 11 || mPlayer.Action == 12)
					{
						_gameMsgReceive.processLaunchedMount(mParam);
						Mount_sprite.gameObject.SetActive(false);
						if (mObjectType == 501 || mIsMain == 1)
						{
							ShadowTK2D.SetActive(true);
						}
						int typeId2 = Global.mInterClient.mMainCharacter.mMounts.mTypeId;
						int indexId2 = Global.mInterClient.mMainCharacter.mMounts.mIndexId;
						Global.mInterClient.OperatorMount(2, indexId2, typeId2);
					}
					if (VIPEffectRing != null && !HideObj)
					{
						VIPEffectRing.gameObject.SetActive(true);
					}
				}
			}
			DisplayEffect displayEffect = new DisplayEffect();
			if (mNextAction.eff != null)
			{
				mMagicID = mNextAction.eff.skill_type;
				// Only the main object plays skill sounds. Each listed skill type selects its own
				// sound id, and any other type falls back to 2000.
				if (mIsMain == 1)
				{
					if (mMagicID == 401)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(10108);
					}
					else if (mMagicID == 504)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(10108);
					}
					else if (mMagicID == 408)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(10108);
					}
					else if (mMagicID == 405)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(10105);
					}
					else if (mMagicID == 503)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(10214);
					}
					else if (mMagicID == 409)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(10214);
					}
					else if (mMagicID == 514)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(10214);
					}
					else if (mMagicID == 410)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(10110);
					}
					else if (mMagicID == 508)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(10208);
					}
					else if (mMagicID == 509)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(10208);
					}
					else if (mMagicID == 506)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(10206);
					}
					else if (mMagicID == 507)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(10206);
					}
					else if (mMagicID == 406)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(10106);
					}
					else if (mMagicID == 411)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(10111);
					}
					else if (mMagicID == 512)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(10212);
					}
					else if (mMagicID == 412)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(10112);
						// Skill type 412 clears mMagicID right after its sound, so the rest of
						// this call sees it as 0.
						mMagicID = 0;
					}
					else if (mMagicID == 900)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(10111);
					}
					else if (mMagicID == 902)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(10111);
					}
					else if (mMagicID == 901)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(2003);
					}
					else if (mMagicID == 501)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(10212);
					}
					else if (mMagicID == 414)
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(10114);
					}
					else
					{
						_SkillSound.audio.volume = 1f;
						_SkillSound.PlaySound(2000);
					}
				}
				displayEffect = DisplayEffectFactory.BuildEffect(mNextAction.eff);
				if (displayEffect != null)
				{
					DisplayMap.mEffectManager.AddEffect(displayEffect);
				}
			}
			// With mDisableMagic set, the attack animation (4) is shown instead of the magic one
			// (5), but the state still records magic.
			if (mDisableMagic)
			{
				mPlayer.Action = 4;
			}
			else
			{
				mPlayer.Action = 5;
			}
			mState = 5;
			break;
		}
		case 7:
			mPlayer.Action = 7;
			mState = 7;
			// Object type 502 keeps Action 0 instead of the death animation. It spawns the
			// die-effect object at its clothing position, at z -9 and scale 80, and gives it this
			// object as its target.
			if (mObjectType == 502)
			{
				mPlayer.Action = 0;
				GameObject gameObject = UnityEngine.Object.Instantiate(_gameMsgReceive.Res_DieEffect) as GameObject;
				gameObject.transform.parent = _gameMsgReceive.transform;
				gameObject.transform.localPosition = base.transform.localPosition + Clothing_sprite.transform.localPosition;
				gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, -9f);
				gameObject.transform.localScale = new Vector3(80f, 80f, 80f);
				gameObject.GetComponent<DisplayDieEffect>().mTarget = this;
			}
			break;
		// Any unrecognised action code returns a non-idle object to the idle pose.
		default:
			if (mState != 0)
			{
				if (CheckCanMount())
				{
					mPlayer.Action = 11;
					if (Clothing_sprite.gameObject.activeSelf)
					{
						Mount_sprite.gameObject.SetActive(true);
					}
				}
				else
				{
					mPlayer.Action = 0;
					Mount_sprite.gameObject.SetActive(false);
				}
				mState = 0;
			}
			break;
		}
		// The slot is cleared before PopAction, because PopAction only refills an empty slot.
		mNextAction.action = 0;
		PopAction();
	}

	public void relive()
	{
		mState = 0;
		Idle();
	}

	/// <summary>
	/// The pose is chosen through CheckCanMount, which has side effects. It can fire
	/// processLaunchedMount, toggle the shadow and VIP ring, and call OperatorMount. The mount
	/// sprite is shown only while the clothing sprite is visible.
	/// </summary>
	private void Idle()
	{
		if (CheckCanMount())
		{
			mPlayer.Action = 11;
			if (Clothing_sprite.gameObject.activeSelf)
			{
				Mount_sprite.gameObject.SetActive(true);
			}
		}
		else
		{
			mPlayer.Action = 0;
			Mount_sprite.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Runs the pending action processing only when idle or dead. The arguments do not affect it.
	/// </summary>
	public void force_idle(int dir, int nx, int ny)
	{
		if (mState == 0 || mState == 7)
		{
			DoAction();
		}
	}

	/// <summary>
	/// Queues a turn (action 10) with the new direction. When idle it is applied at once and chains
	/// straight into the next queued action.
	/// </summary>
	public void trun(int dir)
	{
		Action action = NextAction();
		action.action = 10;
		action.dir = dir;
		if (mState == 0)
		{
			DoAction();
		}
	}

	/// <summary>
	/// Queues a one-tile walk to (nx, ny). It starts now if idle, or otherwise when the current
	/// animation ends.
	/// </summary>
	public virtual void walk(int dir, int nx, int ny)
	{
		Action action = NextAction();
		action.action = 1;
		action.dir = dir;
		action.nx = nx;
		action.ny = ny;
		if (mState == 0)
		{
			DoAction();
		}
	}

	public virtual void run(int dir, int nx, int ny)
	{
		Action action = NextAction();
		action.action = 2;
		action.dir = dir;
		action.nx = nx;
		action.ny = ny;
		if (mState == 0)
		{
			DoAction();
		}
	}

	/// <summary>
	/// Queues nothing. It only lets an idle object process whatever is already pending.
	/// </summary>
	public void injury()
	{
		if (mState == 0)
		{
			DoAction();
		}
	}

	public void attack(Eff eff_param)
	{
		Action action = NextAction();
		action.action = 4;
		action.eff = eff_param;
		if (mState == 0)
		{
			DoAction();
		}
	}

	public void magic(Eff eff_param)
	{
		Action action = NextAction();
		action.action = 5;
		action.eff = eff_param;
		if (mState == 0)
		{
			DoAction();
		}
	}

	public void die()
	{
		Action action = NextAction();
		action.action = 7;
		if (mState == 0)
		{
			DoAction();
		}
	}

	public void dead()
	{
		if (mState == 0)
		{
			DoAction();
		}
	}

	/// <summary>
	/// Returns mNextAction itself when it is empty, so the caller fills the slot in place.
	/// Otherwise it appends a fresh Action to the queue and returns that. For example, a walk
	/// issued during an attack goes to the queue and starts after the attack's slot is cleared.
	/// </summary>
	public Action NextAction()
	{
		if (mNextAction.action != 0)
		{
			Action action = new Action();
			mNextActionQueue.Add(action);
			return action;
		}
		return mNextAction;
	}

	public void PopAction()
	{
		if (mNextAction.action == 0 && mNextActionQueue.Count != 0)
		{
			mNextAction = mNextActionQueue[0];
			mNextActionQueue.RemoveAt(0);
		}
	}

	/// <summary>
	/// A value of 0 exists only inside TheUpdate, so in practice this is true exactly while a move
	/// is counting down.
	/// </summary>
	public bool IsMove()
	{
		if (mMovingCount < 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// If a move is still unfinished, the object first jumps to that move's target through
	/// set_position. The new interpolation then starts from the tile the old move was heading for.
	/// </summary>
	private void Move(int step, int x, int y)
	{
		if (mMovingCount >= 0)
		{
			set_position(mMovingTargetX, mMovingTargetY);
		}
		mMovingCount = (mMovingStartCount = step);
		mMovingTargetX = x;
		mMovingTargetY = y;
	}

	/// <summary>
	/// Changes the destination without restarting the countdown. The remaining steps interpolate
	/// toward the new tile.
	/// </summary>
	public void MoveTarget(int x, int y)
	{
		mMovingTargetX = x;
		mMovingTargetY = y;
	}

	/// <summary>
	/// While moving, this reports the destination tile rather than the start tile, so position
	/// checks such as NextPosition plan from where the object will end up.
	/// </summary>
	public override int MoveX()
	{
		if (mMovingCount >= 0)
		{
			return mMovingTargetX;
		}
		return mLogicPositionX;
	}

	public override int MoveY()
	{
		if (mMovingCount >= 0)
		{
			return mMovingTargetY;
		}
		return mLogicPositionY;
	}

	public override int MoveX2()
	{
		if (mMovingCount >= 0)
		{
			return mMovingTargetX;
		}
		return mLogicPositionX;
	}

	public override int MoveY2()
	{
		if (mMovingCount >= 0)
		{
			return mMovingTargetY;
		}
		return mLogicPositionY;
	}

	/// <summary>
	/// Whether this object stops others from entering its tile. A dead object never blocks, and
	/// neither does object type 504 or anything with mWalkThrow set. When runplayer is true, object
	/// types 501 and 502 do not block either.
	/// </summary>
	public override bool Block(bool renmonster, bool runplayer)
	{
		if (mState == 7)
		{
			return false;
		}
		if (runplayer && mObjectType == 502)
		{
			return false;
		}
		if (runplayer && mObjectType == 501)
		{
			return false;
		}
		if (mObjectType == 504)
		{
			return false;
		}
		if (mWalkThrow)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Advances up to step tiles in direction dir from MoveX/MoveY. A block value above 100 always
	/// stops a step, and any positive value stops it unless mWalkThrow is set. A stopped step keeps
	/// the previous tile. For example, with step 2, a free first tile and a blocked second tile,
	/// the result is the first tile.
	/// </summary>
	public Vector2 NextPosition(int dir, int step, bool checkobj)
	{
		int num = MoveX();
		int num2 = MoveY();
		int nx = num;
		int ny = num2;
		for (int i = 0; i < step; i++)
		{
			num = ToolsDirHelper.NextX(nx, dir);
			num2 = ToolsDirHelper.NextY(ny, dir);
			int blockLogic = DisplayMap.GetBlockLogic(num, num2, checkobj);
			if (blockLogic > 100 || (blockLogic > 0 && !mWalkThrow))
			{
				num = nx;
				num2 = ny;
			}
			nx = num;
			ny = num2;
		}
		return new Vector2(num, num2);
	}

	/// <summary>
	/// Returns the last decimal digit, for example 130046 gives 6. For a negative number the minus
	/// sign is not part of that last character, so -7 gives 7.
	/// </summary>
	public int GetLastInt(int num)
	{
		string text = num.ToString();
		text = text.Substring(text.Length - 1);
		int result;
		int.TryParse(text, out result);
		return result;
	}

	/// <summary>
	/// Effect values 1000001 and 1000002 get a suit sprite, made once as a copy of the medal sprite
	/// and named after the value. Any other value destroys an existing suit sprite. Either way the
	/// head stack is laid out again.
	/// </summary>
	public void CheckSuitEquip()
	{
		if (mTeXiao == 1000001 || mTeXiao == 1000002)
		{
			if (SuitTitleSprite == null)
			{
				SuitTitleSprite = ((GameObject)UnityEngine.Object.Instantiate(MedaSprite.gameObject)).GetComponent<tk2dSprite>();
				SuitTitleSprite.gameObject.name = "Suit";
				SuitTitleSprite.transform.parent = MyTransform;
				SuitTitleSprite.transform.localScale = new Vector3(80f, 80f, 100f);
				SuitTitleSprite.gameObject.SetActive(true);
				SuitTitleSprite.SetSprite(mTeXiao.ToString());
			}
			headgearPos();
		}
		else if (SuitTitleSprite != null)
		{
			UnityEngine.Object.Destroy(SuitTitleSprite.gameObject);
			headgearPos();
		}
	}

	/// <summary>
	/// Returns whether the object may ride now, and moves the mount visuals and client state to
	/// match. The main object never rides during either auto-fight state. Riding also needs
	/// mMountClose clear, mMountReady and mCanMount set, and the map's mNotmount equal to 0. Other
	/// objects also need mSetectMount.
	/// </summary>
	private bool CheckCanMount()
	{
		if (mIsMain == 1 && (DisplayMap.mAutoFightState == 2 || DisplayMap.mAutoFightState == 1))
		{
			return false;
		}
		int num = -1;
		if (!mMountClose && mMountReady && Global.mInterClient.mMap.mNotmount == 0 && mCanMount)
		{
			if (mIsMain == 0)
			{
				if (mSetectMount)
				{
					// processLaunchedMount and the shadow change run only when the object is not
					// already in a mounted action (11 or 12), so repeated idle checks do not
					// repeat them.
					if (mPlayer.Action != 11 && mPlayer.Action != 12)
					{
						_gameMsgReceive.processLaunchedMount(mParam);
						ShadowTK2D.SetActive(false);
					}
					if (VIPEffectRing != null)
					{
						VIPEffectRing.gameObject.SetActive(false);
					}
					if (Weapon_sprite != null)
					{
						num = Weapon_sprite.GetSpriteIdByName("default");
						if (DisplayMap.GameItem != null && Weapon_sprite.spriteId != num)
						{
							Weapon_sprite.Collection = DisplayMap.GameItem;
							Weapon_sprite.SetSprite("default");
							Weapon_sprite.gameObject.SetActive(false);
						}
					}
					return true;
				}
			}
			else if (mIsMain == 1)
			{
				if (mPlayer.Action != 11 && mPlayer.Action != 12)
				{
					_gameMsgReceive.processLaunchedMount(mParam);
					ShadowTK2D.SetActive(false);
				}
				// The main object without mSetectMount calls OperatorMount with 1 when it mounts.
				// Leaving a mounted action with mSetectMount set calls it with 2 below.
				if (!mSetectMount)
				{
					int typeId = Global.mInterClient.mMainCharacter.mMounts.mTypeId;
					int indexId = Global.mInterClient.mMainCharacter.mMounts.mIndexId;
					Global.mInterClient.OperatorMount(1, indexId, typeId);
				}
				if (VIPEffectRing != null)
				{
					VIPEffectRing.gameObject.SetActive(false);
				}
				if (Weapon_sprite != null)
				{
					num = Weapon_sprite.GetSpriteIdByName("default");
					if (DisplayMap.GameItem != null && Weapon_sprite.spriteId != num)
					{
						Weapon_sprite.Collection = DisplayMap.GameItem;
						Weapon_sprite.SetSprite("default");
						Weapon_sprite.gameObject.SetActive(false);
					}
				}
				return true;
			}
		}
		// The not-allowed path: an object still showing a mounted action fires
		// processLaunchedMount and gets its shadow back. The VIP ring is shown again unless the
		// object is hidden.
		if (mPlayer.Action == 11 || mPlayer.Action == 12)
		{
			_gameMsgReceive.processLaunchedMount(mParam);
			if (mObjectType == 501 || mIsMain == 1)
			{
				ShadowTK2D.SetActive(true);
			}
			if (mIsMain == 1 && mSetectMount)
			{
				int typeId2 = Global.mInterClient.mMainCharacter.mMounts.mTypeId;
				int indexId2 = Global.mInterClient.mMainCharacter.mMounts.mIndexId;
				Global.mInterClient.OperatorMount(2, indexId2, typeId2);
			}
		}
		if (VIPEffectRing != null && !HideObj)
		{
			VIPEffectRing.gameObject.SetActive(true);
		}
		// On every path the weapon sprite is reset to "default" and hidden, unless it already
		// shows the default sprite.
		if (Weapon_sprite != null)
		{
			num = Weapon_sprite.GetSpriteIdByName("default");
			if (DisplayMap.GameItem != null && Weapon_sprite.spriteId != num)
			{
				Weapon_sprite.Collection = DisplayMap.GameItem;
				Weapon_sprite.SetSprite("default");
				Weapon_sprite.gameObject.SetActive(false);
			}
		}
		return false;
	}

	/// <summary>
	/// All four gem ids must be at least 130000 with a last digit of at least 4 before any level is
	/// given. The result is then one more than the smallest last digit. For example, stones ending
	/// in 6, 7, 6 and 9 give 7. Any other case gives 0 with isStarLevel false.
	/// </summary>
	public int CheckGemInEquip(InterItem it, out bool isStarLevel)
	{
		int mStone = it.mStone1;
		int mStone2 = it.mStone2;
		int mStone3 = it.mStone3;
		int mStone4 = it.mStone4;
		int result = 0;
		isStarLevel = false;
		if (mStone >= 130000 && mStone2 >= 130000 && mStone3 >= 130000 && mStone4 >= 130000 && GetLastInt(mStone) >= 4 && GetLastInt(mStone2) >= 4 && GetLastInt(mStone3) >= 4 && GetLastInt(mStone4) >= 4)
		{
			result = 5;
			isStarLevel = true;
			if (GetLastInt(mStone) >= 5 && GetLastInt(mStone2) >= 5 && GetLastInt(mStone3) >= 5 && GetLastInt(mStone4) >= 5)
			{
				result = 6;
				if (GetLastInt(mStone) >= 6 && GetLastInt(mStone2) >= 6 && GetLastInt(mStone3) >= 6 && GetLastInt(mStone4) >= 6)
				{
					result = 7;
					if (GetLastInt(mStone) >= 7 && GetLastInt(mStone2) >= 7 && GetLastInt(mStone3) >= 7 && GetLastInt(mStone4) >= 7)
					{
						result = 8;
						if (GetLastInt(mStone) >= 8 && GetLastInt(mStone2) >= 8 && GetLastInt(mStone3) >= 8 && GetLastInt(mStone4) >= 8)
						{
							result = 9;
							if (GetLastInt(mStone) >= 9 && GetLastInt(mStone2) >= 9 && GetLastInt(mStone3) >= 9 && GetLastInt(mStone4) >= 9)
							{
								result = 10;
							}
						}
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Waits 0.2 seconds in a coroutine before reading the equipment.
	/// </summary>
	public void CheckMedalLevel(uint id)
	{
		StartCoroutine(WaitCheckMedalLevel(id));
	}

	private IEnumerator WaitCheckMedalLevel(uint id)
	{
		yield return new WaitForSeconds(0.2f);
		SetMedalLevel(id);
	}

	/// <summary>
	/// For the current target, it reads the main character's items; for any other id, it reads that
	/// mini ghost's info items. The first item at position -16 supplies the medal icon and ends the
	/// search. If there is none, the icon is hidden. The shared dictionaries stay locked while they
	/// are scanned.
	/// </summary>
	public void SetMedalLevel(uint id)
	{
		if (DisplayMap.mTarget != null && DisplayMap.mTarget.mParam == id)
		{
			lock (Global.mInterClient.mMainCharacter.mItems)
			{
				foreach (InterItem value in Global.mInterClient.mMainCharacter.mItems.Values)
				{
					if (value.mPosition != -16)
					{
						continue;
					}
					lock (Global.mInterClient.mItemDesp2)
					{
						Show_MedalIcon(Global.mInterClient.mItemDesp2[value.mTypeID].mIconID);
					}
					return;
				}
			}
		}
		else if (Global.mInterClient.mMap != null && Global.mInterClient.mMap.mMiniGhosts != null)
		{
			lock (Global.mInterClient.mMap.mMiniGhosts)
			{
				if (Global.mInterClient.mMap.mMiniGhosts.ContainsKey(id))
				{
					InterGhost interGhost = Global.mInterClient.mMap.mMiniGhosts[id];
					if (interGhost != null)
					{
						lock (interGhost.mInfoItems)
						{
							foreach (InterItem value2 in interGhost.mInfoItems.Values)
							{
								if (value2.mPosition != -16)
								{
									continue;
								}
								lock (Global.mInterClient.mItemDesp2)
								{
									Show_MedalIcon(Global.mInterClient.mItemDesp2[value2.mTypeID].mIconID);
								}
								return;
							}
						}
					}
				}
			}
		}
		Close_MedalIcon();
	}

	public void Show_MedalIcon(int MedalType)
	{
		MedaSprite.SetSprite(MedalType.ToString());
		MedaSprite.gameObject.SetActive(true);
		headgearPos();
	}

	public void Close_MedalIcon()
	{
		MedaSprite.gameObject.SetActive(false);
	}

	public void CheckSetStarLevel()
	{
		StartCoroutine(WaitSetStarLevel());
	}

	private IEnumerator WaitSetStarLevel()
	{
		yield return new WaitForSeconds(0.2f);
		CheckStarLevel();
	}

	/// <summary>
	/// The stars are shown only when all 11 slot positions listed below hold an item that reaches
	/// star level. Any listed item below star level hides the stars at once. The shown level is the
	/// lowest over those items, so ten items at level 7 and one at level 5 show level 5.
	/// </summary>
	public void CheckStarLevel()
	{
		lock (Global.mInterClient.mMap.mMiniGhosts)
		{
			lock (Global.mInterClient.mMainCharacter.mItems)
			{
				if (mIsMain == 1 && Global.mInterClient.mMainCharacter == null)
				{
					return;
				}
				if (mIsMain != 1 && !Global.mInterClient.mMap.mMiniGhosts.ContainsKey(mParam))
				{
					return;
				}
				bool isStarLevel = false;
				int num = 0;
				int num2 = 0;
				int num3 = 0;
				Dictionary<object, object> dictionary = new Dictionary<object, object>();
				dictionary = ((mIsMain != 1) ? Global.mInterClient.mMap.mMiniGhosts[mParam].mInfoItems : Global.mInterClient.mMainCharacter.mItems);
				foreach (InterItem value in dictionary.Values)
				{
					switch (value.mPosition)
					{
					case -4:
						num2++;
						num3 = CheckGemInEquip(value, out isStarLevel);
						// Star-level results are at least 5, so a 0 here only means no slot has
						// been counted yet.
						if (num == 0)
						{
							num = num3;
						}
						else
						{
							num = ((num3 > num) ? num : num3);
						}
						if (!isStarLevel)
						{
							Close_setStar();
							return;
						}
						continue;
					case -6:
						num2++;
						num3 = CheckGemInEquip(value, out isStarLevel);
						if (num == 0)
						{
							num = num3;
						}
						else
						{
							num = ((num3 > num) ? num : num3);
						}
						if (!isStarLevel)
						{
							Close_setStar();
							return;
						}
						continue;
					case -8:
						num2++;
						num3 = CheckGemInEquip(value, out isStarLevel);
						if (num == 0)
						{
							num = num3;
						}
						else
						{
							num = ((num3 > num) ? num : num3);
						}
						if (!isStarLevel)
						{
							Close_setStar();
							return;
						}
						continue;
					case -10:
						num2++;
						num3 = CheckGemInEquip(value, out isStarLevel);
						if (num == 0)
						{
							num = num3;
						}
						else
						{
							num = ((num3 > num) ? num : num3);
						}
						if (!isStarLevel)
						{
							Close_setStar();
							return;
						}
						continue;
					case -11:
						num2++;
						num3 = CheckGemInEquip(value, out isStarLevel);
						if (num == 0)
						{
							num = num3;
						}
						else
						{
							num = ((num3 > num) ? num : num3);
						}
						if (!isStarLevel)
						{
							Close_setStar();
							return;
						}
						continue;
					case -12:
						num2++;
						num3 = CheckGemInEquip(value, out isStarLevel);
						if (num == 0)
						{
							num = num3;
						}
						else
						{
							num = ((num3 > num) ? num : num3);
						}
						if (!isStarLevel)
						{
							Close_setStar();
							return;
						}
						continue;
					case -13:
						num2++;
						num3 = CheckGemInEquip(value, out isStarLevel);
						if (num == 0)
						{
							num = num3;
						}
						else
						{
							num = ((num3 > num) ? num : num3);
						}
						if (!isStarLevel)
						{
							Close_setStar();
							return;
						}
						continue;
					case -14:
						num2++;
						num3 = CheckGemInEquip(value, out isStarLevel);
						if (num == 0)
						{
							num = num3;
						}
						else
						{
							num = ((num3 > num) ? num : num3);
						}
						if (!isStarLevel)
						{
							Close_setStar();
							return;
						}
						continue;
					case -18:
						num2++;
						num3 = CheckGemInEquip(value, out isStarLevel);
						if (num == 0)
						{
							num = num3;
						}
						else
						{
							num = ((num3 > num) ? num : num3);
						}
						if (!isStarLevel)
						{
							Close_setStar();
							return;
						}
						continue;
					case -20:
						num2++;
						num3 = CheckGemInEquip(value, out isStarLevel);
						if (num == 0)
						{
							num = num3;
						}
						else
						{
							num = ((num3 > num) ? num : num3);
						}
						if (!isStarLevel)
						{
							Close_setStar();
							return;
						}
						continue;
					case -22:
						num2++;
						num3 = CheckGemInEquip(value, out isStarLevel);
						if (num == 0)
						{
							num = num3;
						}
						else
						{
							num = ((num3 > num) ? num : num3);
						}
						if (!isStarLevel)
						{
							Close_setStar();
							return;
						}
						continue;
					}
				}
				// num2 == 11 requires one counted item for each listed position.
				if (isStarLevel && num2 == 11 && setStar != null)
				{
					Show_setStar(num);
				}
				else
				{
					Close_setStar();
				}
			}
		}
	}

	/// <summary>
	/// Levels 5 to 10 each select a sprite and set isSetStar. Any other level still shows the
	/// object but leaves the sprite and isSetStar unchanged.
	/// </summary>
	public void Show_setStar(int Level)
	{
		switch (Level)
		{
		case 5:
			setStar.SetSprite("wumang");
			isSetStar = true;
			break;
		case 6:
			setStar.SetSprite("liuhe");
			isSetStar = true;
			break;
		case 7:
			setStar.SetSprite("qiyao");
			isSetStar = true;
			break;
		case 8:
			setStar.SetSprite("bahuang");
			isSetStar = true;
			break;
		case 9:
			setStar.SetSprite("jiutian");
			isSetStar = true;
			break;
		case 10:
			setStar.SetSprite("shidian");
			isSetStar = true;
			break;
		}
		setStar.gameObject.SetActive(true);
		headgearPos();
	}

	public void Close_setStar()
	{
		setStar.SetSprite("default");
		setStar.gameObject.SetActive(false);
		isSetStar = false;
		headgearPos();
	}

	/// <summary>
	/// Reuses the single YuanshenLevel object instead of creating a new one. Levels above 14 are
	/// shown as 14, and the sprite name is the level number.
	/// </summary>
	public void Show_YuanShenLevel(int Level)
	{
		YuanshenLevel.name = "YuanShenLevel";
		headgearText["YuanShenLevel"] = YuanshenLevel;
		YuanshenLevel.transform.parent = MyTransform;
		YuanshenLevel.transform.localScale = new Vector3(100f, 100f, 100f);
		YuanshenLevel.SetActive(true);
		Level = ((Level <= 14) ? Level : 14);
		if (YuanshenLevelLabel == null)
		{
			YuanshenLevelLabel = YuanshenLevel.GetComponent<tk2dSprite>();
		}
		YuanshenLevelLabel.SetSprite(Level.ToString());
		headgearPos();
	}

	/// <summary>
	/// The colour is packed as 0xRRGGBB. For example, 0xFF8000 gives red 1, green 128/255 (about
	/// 0.5) and blue 0.
	/// </summary>
	public void Show_gangsName(string str, int color)
	{
		if (gangsName == null)
		{
			gangsName = UnityEngine.Object.Instantiate(headgeaPrefab) as GameObject;
			gangsName.name = "gangsName";
			headgearText["gangsName"] = gangsName;
			gangsName.transform.parent = MyTransform;
			gangsName.transform.localScale = new Vector3(18f, 18f, 1f);
		}
		if (gangsNameLabel == null)
		{
			gangsNameLabel = gangsName.GetComponent<UILabel>();
		}
		gangsNameLabel.text = str;
		gangsNameLabel.effectStyle = UILabel.Effect.Outline;
		gangsNameLabel.effectDistance = new Vector2(2f, 2f);
		float r = (float)((color >> 16) & 0xFF) / 255f;
		float g = (float)((color >> 8) & 0xFF) / 255f;
		float b = (float)(color & 0xFF) / 255f;
		gangsNameLabel.color = new Color(r, g, b);
		headgearPos();
	}

	public void Close_gangsName()
	{
		if (gangsName != null)
		{
			UnityEngine.Object.Destroy(gangsName);
			if (headgearText.ContainsKey("gangsName"))
			{
				headgearText.Remove("gangsName");
			}
			headgearPos();
		}
	}

	public void Show_title(string str)
	{
		if (titleName == null)
		{
			titleName = UnityEngine.Object.Instantiate(headgeaPrefab) as GameObject;
			titleName.name = "title";
			headgearText["title"] = titleName;
			titleName.transform.parent = MyTransform;
			titleName.transform.localScale = new Vector3(18f, 18f, 1f);
		}
		if (titleNameLabel == null)
		{
			titleNameLabel = titleName.GetComponent<UILabel>();
		}
		titleNameLabel.text = str;
		titleNameLabel.effectStyle = UILabel.Effect.Outline;
		titleNameLabel.effectDistance = new Vector2(2f, 2f);
		headgearPos();
	}

	public void Close_title()
	{
		if (titleName != null)
		{
			UnityEngine.Object.Destroy(titleName);
			if (headgearText.ContainsKey("title"))
			{
				headgearText.Remove("title");
			}
			headgearPos();
		}
	}

	public void Show_ActivityTitle()
	{
		if (activityTitleName == null)
		{
			activityTitleName = UnityEngine.Object.Instantiate(ActivityTitlePrefab) as GameObject;
			activityTitleName.name = "activityTitleName";
			headgearText["activityTitleName"] = activityTitleName;
			activityTitleName.transform.parent = MyTransform;
			activityTitleName.transform.localScale = new Vector3(100f, 100f, 1f);
		}
		headgearPos();
	}

	public void Close_ActivityTitle()
	{
		if (activityTitleName != null)
		{
			UnityEngine.Object.Destroy(activityTitleName);
			if (headgearText.ContainsKey("activityTitleName"))
			{
				headgearText.Remove("activityTitleName");
			}
			headgearPos();
		}
	}

	/// <summary>
	/// Stacks the head display upward from the base point (26.59, 108, -1.5) in steps of 20. The
	/// order from the bottom is gang name, then the YuanShen level, then title. vector2 follows the
	/// top of the stack, and flag records whether any of those three labels exists. The HP label
	/// and bar, the suit sprite, the star sprite, the main title and the activity title are then
	/// placed above vector2.
	/// </summary>
	private void headgearPos()
	{
		Vector3 vector = new Vector3(26.59f, 108f, -1.5f);
		Vector3 vector2 = vector;
		float num = 20f;
		bool flag = false;
		int num2 = 0;
		// These object types have their name and VIP sprite fixed at y 85.
		if (mObjectType == 501 || mObjectType == 999 || mObjectType == 502 || mObjectType == 504)
		{
			if (mTextName != null)
			{
				mTextName.transform.localPosition = new Vector3(mTextName.transform.localPosition.x, 85f, mTextName.transform.localPosition.z);
			}
			if (VipSprite != null)
			{
				VipSprite.transform.localPosition = new Vector3(VipSprite.transform.localPosition.x, 85f, VipSprite.transform.localPosition.z);
			}
		}
		foreach (string key in headgearText.Keys)
		{
			GameObject gameObject = headgearText[key];
			switch (key)
			{
			case "YuanShenLevel":
				if (headgearText.ContainsKey("gangsName"))
				{
					gameObject.transform.localPosition = new Vector3(vector.x, vector.y + num, vector.z);
				}
				else
				{
					gameObject.transform.localPosition = new Vector3(vector.x, vector.y, vector.z);
				}
				break;
			case "gangsName":
				gameObject.transform.localPosition = new Vector3(vector.x, vector.y, vector.z);
				break;
			case "title":
				if (headgearText.ContainsKey("gangsName"))
				{
					if (headgearText.ContainsKey("YuanShenLevel"))
					{
						gameObject.transform.localPosition = new Vector3(vector.x, vector.y + 2f * num, vector.z);
					}
					else
					{
						gameObject.transform.localPosition = new Vector3(vector.x, vector.y + num, vector.z);
					}
				}
				else if (headgearText.ContainsKey("YuanShenLevel"))
				{
					gameObject.transform.localPosition = new Vector3(vector.x, vector.y + num, vector.z);
				}
				else
				{
					gameObject.transform.localPosition = new Vector3(vector.x, vector.y, vector.z);
				}
				break;
			}
		}
		if (headgearText.ContainsKey("title"))
		{
			GameObject gameObject2 = headgearText["title"];
			vector2 = gameObject2.transform.localPosition;
			flag = true;
		}
		else if (headgearText.ContainsKey("YuanShenLevel"))
		{
			GameObject gameObject3 = headgearText["YuanShenLevel"];
			vector2 = gameObject3.transform.localPosition;
			flag = true;
		}
		else if (headgearText.ContainsKey("gangsName"))
		{
			GameObject gameObject4 = headgearText["gangsName"];
			vector2 = gameObject4.transform.localPosition;
			flag = true;
		}
		// For object type 502 with fewer than three HpText entries, vector2 is reset to y 91 at
		// the start of every iteration.
		for (int i = 0; i < HpText.Count; i++)
		{
			if (HpText.Count < 3 && mObjectType == 502)
			{
				vector2 = new Vector3(26.59f, 91f, -1.5f);
			}
			if (HpText[i].name == "HP" && HpText[i].activeSelf)
			{
				if (mObjectType != 501 && mObjectType != 999)
				{
					// A y between 107 and 112 with no head label means vector2 is still the base
					// point. The HP label then goes one spacing up (128) instead of two. Object
					// types 501 and 999 place it at vector2 itself.
					if (vector2.y > 107f && vector2.y < 112f && !flag)
					{
						HpText[i].transform.localPosition = new Vector3(vector2.x, vector2.y + num, vector2.z);
					}
					else
					{
						HpText[i].transform.localPosition = new Vector3(vector2.x, vector2.y + 2f * num, vector2.z);
					}
				}
				else
				{
					HpText[i].transform.localPosition = new Vector3(vector2.x, vector2.y, vector2.z);
				}
			}
			else if (HpText[i].name == "HPBar" && HpText[i].activeSelf)
			{
				if (vector2.y > 107f && vector2.y < 112f && !flag)
				{
					HpText[i].transform.localPosition = new Vector3(-32.44f, vector2.y, vector2.z);
				}
				else
				{
					HpText[i].transform.localPosition = new Vector3(-32.44f, vector2.y + num, vector2.z);
				}
				// Any later entry, such as the suit sprite, is placed relative to the bar's
				// height.
				vector2 = new Vector3(26.59f, HpText[i].transform.localPosition.y, HpText[i].transform.localPosition.z);
			}
		}
		// Each optional sprite is placed above the current top and moves the top up by 5 more. The
		// suit sprite goes 22 up, or 25 when a head label exists; the star sprite goes 15 or 25
		// up.
		if (SuitTitleSprite != null)
		{
			if (!flag)
			{
				SuitTitleSprite.transform.localPosition = vector2 + new Vector3(0f, 22f, 0f);
			}
			else
			{
				SuitTitleSprite.transform.localPosition = vector2 + new Vector3(0f, 25f, 0f);
			}
			vector2 = SuitTitleSprite.transform.localPosition + new Vector3(0f, 5f, 0f);
		}
		if (isSetStar)
		{
			if (!flag)
			{
				setStar.transform.localPosition = vector2 + new Vector3(0f, 15f, 0f);
			}
			else
			{
				setStar.transform.localPosition = vector2 + new Vector3(0f, 25f, 0f);
			}
			vector2 = setStar.transform.localPosition + new Vector3(0f, 5f, 0f);
		}
		// Puts the medal left of the name, allowing 10 units per CJK ideograph and 5 per other
		// character. For example, 3 ideographs and 2 other characters place it 30 + 10 = 40 left
		// of the name. With a reborn level, 11 characters are subtracted from the other count
		// first, so the same name gives 30 - 45, which is 15 to the right.
		if (MedaSprite.gameObject.activeSelf && mTextName != null)
		{
			for (int j = 0; j < mTextName.text.Length; j++)
			{
				Regex regex = new Regex("^[一-龥]$");
				if (regex.IsMatch(mTextName.text[j].ToString()))
				{
					num2++;
				}
			}
			if (mRebornLevel > 0)
			{
				MedaSprite.transform.localPosition = new Vector3(mTextName.transform.localPosition.x - (float)(num2 * 10) - (float)(mTextName.text.Length - num2 - 11) * 5f, mTextName.transform.localPosition.y, mTextName.transform.localPosition.z - 0.001f);
			}
			else
			{
				MedaSprite.transform.localPosition = new Vector3(mTextName.transform.localPosition.x - (float)(num2 * 10) - (float)(mTextName.text.Length - num2) * 5f, mTextName.transform.localPosition.y, mTextName.transform.localPosition.z - 0.001f);
			}
		}
		GameMsgReceive.ZhanShenTitlePos();
		// The main title goes at the top, or 15 above it once the stack has grown past 108, and is
		// always at z -60. The activity title goes above that: 30 up when a head label exists or
		// HP is not full, otherwise 10 up, and 35 up when the stack is already high. The object
		// whose mParam equals ZhanShenID instead takes its activity title 35 above the global
		// title object.
		if (mParam != GameMsgReceive.ZhanShenID)
		{
			if (mIsMain == 1)
			{
				if (vector2.y <= 108f)
				{
					mMainPlayerTitle.transform.localPosition = vector2;
				}
				else
				{
					mMainPlayerTitle.transform.localPosition = vector2 + new Vector3(0f, 15f, 0f);
				}
				mMainPlayerTitle.transform.localPosition = new Vector3(mMainPlayerTitle.transform.localPosition.x, mMainPlayerTitle.transform.localPosition.y, -60f);
				vector2 = mMainPlayerTitle.transform.localPosition;
			}
			if (headgearText.ContainsKey("activityTitleName"))
			{
				if (vector2.y <= 108f)
				{
					if (flag || mMaxHp != mCurHp)
					{
						activityTitleName.transform.localPosition = vector2 + new Vector3(0f, 30f, 0f);
					}
					else
					{
						activityTitleName.transform.localPosition = vector2 + new Vector3(0f, 10f, 0f);
					}
				}
				else
				{
					activityTitleName.transform.localPosition = vector2 + new Vector3(0f, 35f, 0f);
				}
			}
		}
		else if (GameMsgReceive.ZhanShenTitle != null && headgearText.ContainsKey("activityTitleName"))
		{
			activityTitleName.transform.localPosition = GameMsgReceive.ZhanShenTitle.transform.localPosition + new Vector3(0f, 35f, 0f);
		}
	}

	/// <summary>
	/// Stopping by name first restarts the 5.5-second countdown. StopCoroutine with a string stops
	/// only coroutines that were started with the same string form.
	/// </summary>
	public void StartMountTimer()
	{
		mCanMount = false;
		StopCoroutine("MountTimer");
		StartCoroutine("MountTimer");
	}

	private IEnumerator MountTimer()
	{
		yield return new WaitForSeconds(5.5f);
		mCanMount = true;
	}
}
