/*
 * Concrete display effects built on DisplayEffect and DisplayEffectMC. The single-clip classes
 * attach a clip to a player found in DisplayMap.mLayerMid by owner or target id, or to a map
 * object at a tile position. The composite classes chain their child clips on one shared
 * tk2dSprite by pointing each child's complete callback at a handler that starts the next stage.
 * Most composites take a pooled GameObject from GameMsgReceive.AttackEffectGetPoor, and that
 * object's DisplayEffectMapFly component drives their TheUpdate at the map's update gap. Where a
 * chain ends, the object goes back through AttackEffetAddPoor. The expected order of calls is
 * Display_*, TheInit, start, repeated TheUpdate, then DestroyTheEnd.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// Clip tied to the player whose id is mParam.ownerID. While isAddEffect is true, TheInit registers
/// it on that player and copies the player's facing.
/// </summary>
public class DisplayEffectMCOwner : DisplayEffectMC
{
	
	/// <summary>
	/// Composites set this to false so that the child only plays on their shared sprite and is not
	/// registered on the player.
	/// </summary>
	public bool isAddEffect = true;
	public DisplayEffectMCOwner()
	{
	}
	
	public void Display_EffectMCOwner(Eff param, int resID)
	{
		base.Display_EffectMC(param, resID);
	}
	
	public override void TheInit()
	{
		base.TheInit();
		if (!this.isAddEffect)
		{
			return;
		}
		// When the id is not found, or the object is not a DisplayObjectPlayer, nothing is
		// registered and the clip keeps the base initialisation only.
		DisplayObjectPlayer displayObjectPlayer = DisplayMap.mLayerMid.find_object(this.mParam.ownerID) as DisplayObjectPlayer;
		if (displayObjectPlayer != null)
		{
			// The facing is copied once, at init, so later turns of the player do not rotate this
			// clip.
			this.mCurrentDir = displayObjectPlayer.mPlayer.mCurrentDir;
			displayObjectPlayer.add_effect(this);
		}
	}
	
	public override void DestroyTheEnd()
	{
		// The owner is looked up again instead of being cached. If the player has left the mid
		// layer, the removal is skipped and only the base teardown runs.
		DisplayObjectPlayer displayObjectPlayer = DisplayMap.mLayerMid.find_object(this.mParam.ownerID) as DisplayObjectPlayer;
		if (displayObjectPlayer != null)
		{
			displayObjectPlayer.remove_effect(this);
		}
		base.DestroyTheEnd();
	}
}
/// <summary>
/// Clip shown as its own map object: a DisplayObjectEffect placed at mParam.paramX/paramY in the
/// mid layer, which points back at this clip.
/// </summary>
public class DisplayEffectMCPosition : DisplayEffectMC
{
	
	/// <summary>
	/// Created with the instance. DestroyTheEnd sets it to null, so a later DestroyTheEnd skips the
	/// layer removal.
	/// </summary>
	public DisplayObjectEffect mObj = new DisplayObjectEffect();
	public bool isAddEffect = true;
	
	public int mForHuoqiang;
	
	public DisplayEffectMCPosition()
	{
	}
	
	public void Display_EffectMCPosition(Eff param, int resID)
	{
		base.Display_EffectMC(param, resID);
	}
	
	public override void TheInit()
	{
		base.TheInit();
		if (this.isAddEffect)
		{
			// The owner layer and the position are set before the object is added to the layer,
			// and mEffect is set so the map object can reach this clip.
			this.mObj.set_owner(DisplayMap.mLayerMid);
			this.mObj.set_position(this.mParam.paramX, this.mParam.paramY);
			this.mObj.mEffect = this;
			DisplayMap.mLayerMid.add_object(this.mObj);
		}
	}
	
	public override void DestroyTheEnd()
	{
		// The object is removed from the layer before it is destroyed, so the layer holds no
		// reference to a dead object; the base teardown then runs in either case.
		if (this.mObj != null)
		{
			DisplayMap.mLayerMid.remove_object(this.mObj);
			this.mObj.DestroyTheEnd(true);
			this.mObj = null;
		}
		base.DestroyTheEnd();
	}
}
/// <summary>
/// Same as the owner variant, but the player looked up is the one with id mParam.paramID, and the
/// direction is not copied from that player.
/// </summary>
public class DisplayEffectMCTarget : DisplayEffectMC
{
	
	public bool isAddEffect = true;
	public DisplayEffectMCTarget()
	{
	}
	
	public void Display_EffectMCTarget(Eff param, int resID)
	{
		base.Display_EffectMC(param, resID);
	}
	
	public override void TheInit()
	{
		base.TheInit();
		if (!this.isAddEffect)
		{
			return;
		}
		DisplayObjectPlayer displayObjectPlayer = DisplayMap.mLayerMid.find_object(this.mParam.paramID) as DisplayObjectPlayer;
		if (displayObjectPlayer != null)
		{
			// Direction 0 is used whatever way the target faces.
			this.mCurrentDir = 0;
			displayObjectPlayer.add_effect(this);
		}
	}
	
	public override void DestroyTheEnd()
	{
		// The lookup uses paramID again, so it removes the effect from the same player TheInit
		// added it to, if that player is still present.
		DisplayObjectPlayer displayObjectPlayer = DisplayMap.mLayerMid.find_object(this.mParam.paramID) as DisplayObjectPlayer;
		if (displayObjectPlayer != null)
		{
			displayObjectPlayer.remove_effect(this);
		}
		base.DestroyTheEnd();
	}
}
/// <summary>
/// Keeps the effects passed to AddEffect, ticks them in insertion order, and tears them all down
/// together.
/// </summary>
public class DisplayEffectManager
{
	
	private List<DisplayEffect> mEffects = new List<DisplayEffect>();
	public DisplayEffectManager()
	{
	}
	
	private void Start()
	{
	}
	
	public void DestroyTheEnd()
	{
		// Each effect is destroyed, and the list is then cleared so the manager holds no finished
		// effects and can take new ones.
		foreach (DisplayEffect current in this.mEffects)
		{
			current.DestroyTheEnd();
		}
		this.mEffects.Clear();
	}
	
	public void TheNewUpdate(int tick)
	{
		// The tick value is passed unchanged to every effect in the order they were added.
		foreach (DisplayEffect current in this.mEffects)
		{
			current.TheNewUpdate(tick);
		}
	}
	
	/// <summary>
	/// The effect is added, then started at once. This method does not call TheInit, so any
	/// initialisation the effect needs is up to the caller.
	/// </summary>
	public void AddEffect(DisplayEffect Eff)
	{
		this.mEffects.Add(Eff);
		Eff.start();
	}
}
/// <summary>
/// Component on a pooled effect GameObject. A composite effect stores itself in one of the seven
/// fields, and FixedUpdate then drives that effect at the map's update gap. Only the first non-null
/// field, in the order checked below, is driven or destroyed.
/// </summary>
public class DisplayEffectMapFly : MonoBehaviour
{
	
	/// <summary>
	/// Used only as the draw anchor for _MCPosition; the values are truncated to int when drawn.
	/// </summary>
	public Vector3 startPos = Vector3.zero;
	public DisplayEffectOwnerFlyTarget _OwnerFlyTarget;
	
	public DisplayEffectOwnerFlyPosition _OwnerFlyPosition;
	
	public DisplayEffectOwnerTarget _OwnerTarget;
	
	public DisplayEffectOwnerPosition _OwnerPosition;
	
	public DisplayEffectMCAirPosition _MCAirPosition;
	
	public DisplayEffectMCPosition _MCPosition;
	
	public DisplayEffectWaitFlyPosition _WaitFlyPosition;
	
	/// <summary>
	/// Created in Start, which Unity runs before this object's first FixedUpdate, so FixedUpdate
	/// can rely on it.
	/// </summary>
	private TimeInterval mTimeInterval;
	private void Start()
	{
		this.mTimeInterval = new TimeInterval();
		this.mTimeInterval.StartTime();
	}
	
	/// <summary>
	/// Clears every owner reference. Because only the first non-null field is driven, a reused
	/// pooled object would otherwise keep serving the effect that was stored earlier.
	/// </summary>
	public void Init()
	{
		this._OwnerFlyTarget = null;
		this._OwnerFlyPosition = null;
		this._OwnerTarget = null;
		this._OwnerPosition = null;
		this._MCAirPosition = null;
		this._MCPosition = null;
		this._WaitFlyPosition = null;
		
	}
	
	/// <summary>
	/// Uses the same priority order as FixedUpdate, so it ends the same effect that FixedUpdate has
	/// been ticking.
	/// </summary>
	public void DestroyTheEnd()
	{
		if (this._OwnerFlyTarget != null)
		{
			this._OwnerFlyTarget.DestroyTheEnd();
		}
		else if (this._MCAirPosition != null)
		{
			this._MCAirPosition.DestroyTheEnd();
		}
		else if (this._OwnerFlyPosition != null)
		{
			this._OwnerFlyPosition.DestroyTheEnd();
		}
		else if (this._MCPosition != null)
		{
			// _MCPosition is not destroyed directly. Its loops are set to zero and its frame index
			// to the frame count, for example 12 for a 12-frame animation, and one update then
			// runs, leaving the ending to the clip's own update.
			this._MCPosition.mLoop = 0;
			this._MCPosition.mCurrentFrame = this._MCPosition.mAnim.mFrameCount;
			this._MCPosition.TheUpdate();
		}
		else if (this._OwnerTarget != null)
		{
			this._OwnerTarget.DestroyTheEnd();
		}
		else if (this._OwnerPosition != null)
		{
			this._OwnerPosition.DestroyTheEnd();
		}
		else if (this._WaitFlyPosition != null)
		{
			this._WaitFlyPosition.DestroyTheEnd();
		}
		
	}
	
	private void FixedUpdate()
	{
		// Unity's overloaded null check; nothing is ticked until the map has a target.
		if (null == DisplayMap.mTarget)
		{
			return;
		}
		// Throttles ticking to the mNewUpdateGap interval instead of every physics step.
		if (this.mTimeInterval.IsUpdateTime(DisplayMap.mTarget.mNewUpdateGap))
		{
			if (this._OwnerFlyTarget != null)
			{
				this._OwnerFlyTarget.TheUpdate();
			}
			else if (this._MCAirPosition != null)
			{
				this._MCAirPosition.TheUpdate();
			}
			else if (this._OwnerFlyPosition != null)
			{
				this._OwnerFlyPosition.TheUpdate();
			}
			else if (this._MCPosition != null)
			{
				// This clip has no composite to position it, so it is drawn at startPos before it
				// advances.
				this._MCPosition.Draw(null, (int)this.startPos.x, (int)this.startPos.y);
				this._MCPosition.TheUpdate();
			}
			else if (this._OwnerTarget != null)
			{
				this._OwnerTarget.TheUpdate();
			}
			else if (this._OwnerPosition != null)
			{
				this._OwnerPosition.TheUpdate();
			}
			else if (this._WaitFlyPosition != null)
			{
				this._WaitFlyPosition.TheUpdate();
			}
		}
	}
}
/// <summary>
/// Two-stage shield on the owner player. This clip plays first on a pooled object parented to the
/// player. Its completion handler, Nextstart, then starts the inner owner clip, which stays on the
/// player as MoFaDun.
/// </summary>
public class DisplayEffectMoFaDun : DisplayEffectMC
{
	
	private GameObject Effect;
	
	private DisplayObjectPlayer owner;
	
	/// <summary>
	/// Second stage. It shares this effect's sprite and is registered on the owner by its own
	/// TheInit.
	/// </summary>
	private DisplayEffectMCOwner _DisplayEffectMCOwner = new DisplayEffectMCOwner();
	public DisplayEffectMoFaDun()
	{
	}
	
	public void Display_EffectMoFaDun(Eff param, int resID)
	{
		// The resID argument is ignored: stage one always uses resource slot 1 and stage two slot
		// 2.
		base.Display_EffectMC(param, 1);
		this._DisplayEffectMCOwner.Display_EffectMCOwner(param, 2);
	}
	
	public override void TheInit()
	{
		base.TheInit();
		this.owner = (DisplayMap.mLayerMid.find_object(this.mParam.ownerID) as DisplayObjectPlayer);
		if (this.owner != null)
		{
			this.mCurrentDir = this.owner.mPlayer.mCurrentDir;
			this.owner.add_effect(this);
			// Parenting to the player makes the sprite follow the player; the local z is set to
			// -100.
			this.Effect = GameMsgReceive.AttackEffectGetPoor();
			this.Effect.transform.parent = this.owner.gameObject.transform;
			this.Effect.transform.localPosition = new Vector3(0f, 0f, -100f);
			this.EffectObj = this.Effect.GetComponent<tk2dSprite>();
			this._DisplayEffectMCOwner.EffectObj = this.EffectObj;
			// The first completion runs Nextstart, which then rebinds complete to DestroyTheEnd
			// for the next completion.
			this.complete = new DisplayEffect.DOComplete(this.Nextstart);
			// A player keeps one shield. An earlier shield object is destroyed outright, not
			// returned to the pool, and its inner clip is ended before the new pair is stored.
			if (this.owner.MoFaDunEffect != null)
			{
				UnityEngine.Object.Destroy(this.owner.MoFaDunEffect);
				if (this.owner.MoFaDun != null)
				{
					this.owner.MoFaDun.DestroyTheEnd();
				}
			}
			this.owner.MoFaDun = this._DisplayEffectMCOwner;
			this.owner.MoFaDunEffect = this.Effect;
			// A value of -1 in mShowPlayerNum means no cap. When the cap of visible players is
			// reached, or players are hidden, the shield stays hidden unless this is the main
			// player (mIsMain 1).
			if ((DisplayMap.mShowPlayerNum != -1 && DisplayMap.mLayerMid.UnHideObjs.Count >= DisplayMap.mShowPlayerNum) || DisplayMap.PlayerHide)
			{
				if (this.owner.mIsMain == 0)
				{
					this.owner.MoFaDunEffect.gameObject.SetActive(false);
				}
			}
			// Set only when the owner was found; otherwise this flag is left as the base set it.
			this.mPlayFlag = true;
		}
	}
	
	private void Nextstart()
	{
		// Effect is null when TheInit did not find the owner, so the effect ends at once instead
		// of starting stage two.
		if (this.Effect != null)
		{
			this.Effect.name = "MoFaDun";
			// start runs before TheInit here. With isAddEffect left true, that TheInit registers
			// the inner clip on the owner.
			this._DisplayEffectMCOwner.start();
			this._DisplayEffectMCOwner.TheInit();
			this.complete = new DisplayEffect.DOComplete(this.DestroyTheEnd);
		}
		else
		{
			this.DestroyTheEnd();
		}
	}
	
	public override void DestroyTheEnd()
	{
		// Looked up by id again; removal is skipped if the owner has gone.
		DisplayObjectPlayer displayObjectPlayer = DisplayMap.mLayerMid.find_object(this.mParam.ownerID) as DisplayObjectPlayer;
		if (displayObjectPlayer != null)
		{
			displayObjectPlayer.remove_effect(this);
		}
		// The shared object is deactivated before it goes back to the pool, so it does not render
		// while waiting for reuse.
		if (this.Effect != null)
		{
			this.Effect.SetActive(false);
			GameMsgReceive.AttackEffetAddPoor(this.Effect);
		}
		base.DestroyTheEnd();
	}
}
/// <summary>
/// Three-stage chain on one pooled sprite: an owner clip, a flight clip, then a clip where the
/// flight landed. Each child's completion starts the next. The last completion returns the pooled
/// object, dispatches, and tears the chain down.
/// </summary>
public class DisplayEffectOwnerFlyPosition : DisplayEffect
{
	
	public DisplayEffectMCOwner mOwner = new DisplayEffectMCOwner();
	public DisplayEffectMCFlyPosition mFly = new DisplayEffectMCFlyPosition();
	public DisplayEffectMCAirPosition mPosition = new DisplayEffectMCAirPosition();
	
	/// <summary>
	/// Draw anchor shared by all three children. It starts near the owner and is replaced by the
	/// landing point after the flight.
	/// </summary>
	private Vector3 TargetTransform;
	
	/// <summary>
	/// Overwritten in TheInit by the pooled object's component. That component then calls this
	/// effect's TheUpdate.
	/// </summary>
	private DisplayEffectMapFly mMapFly = new DisplayEffectMapFly();
	public DisplayEffectOwnerFlyPosition()
	{
	}
	
	public void Display_EffectOwnerFlyPosition(Eff param)
	{
		base.Display_Effect(param);
		this.mOwner.Display_EffectMCOwner(param, 1);
		this.mFly.Display_EffectMCFlyPosition(param, 2);
		this.mPosition.Display_EffectMCAirPosition(param, 3);
	}
	
	public override void TheInit()
	{
		base.TheInit();
		// The owner must be in the mid layer: the result is used without a null check.
		DisplayObjectPlayer displayObjectPlayer = DisplayMap.mLayerMid.find_object(this.mParam.ownerID) as DisplayObjectPlayer;
		GameObject gameObject = GameMsgReceive.AttackEffectGetPoor();
		gameObject.transform.parent = Global.mGameReceive.transform;
		// Anchor: the player position minus half of the clothing sprite's local offset. For
		// example, a player at (100,-200,0) with clothing at (0,60,0) gives (100,-230,0).
		gameObject.transform.localPosition = displayObjectPlayer.gameObject.transform.localPosition - displayObjectPlayer.Clothing_sprite.gameObject.transform.localPosition / 2f;
		this.TargetTransform = displayObjectPlayer.gameObject.transform.localPosition - displayObjectPlayer.Clothing_sprite.gameObject.transform.localPosition / 2f;
		tk2dSprite component = gameObject.GetComponent<tk2dSprite>();
		this.mMapFly = gameObject.GetComponent<DisplayEffectMapFly>();
		this.mMapFly._OwnerFlyPosition = this;
		this.mOwner.complete = new DisplayEffect.DOComplete(this.processComplete1);
		this.mFly.complete = new DisplayEffect.DOComplete(this.processComplete2);
		this.mPosition.complete = new DisplayEffect.DOComplete(this.processComplete3);
		// The owner and landing clips only use the shared sprite; they are not registered on the
		// player.
		this.mOwner.isAddEffect = false;
		this.mOwner.EffectObj = component;
		this.mFly.EffectObj = component;
		this.mPosition.isAddEffect = false;
		this.mPosition.EffectObj = component;
		// All three are initialised now, but start only starts mOwner. The other two are started
		// by the completion handlers.
		this.mOwner.TheInit();
		this.mFly.TheInit();
		this.mPosition.TheInit();
	}
	
	public override void DestroyTheEnd()
	{
		// Children are set to null after teardown, so this must run only once per effect.
		this.mOwner.DestroyTheEnd();
		this.mOwner = null;
		this.mFly.DestroyTheEnd();
		this.mFly = null;
		this.mPosition.DestroyTheEnd();
		this.mPosition = null;
		base.DestroyTheEnd();
	}
	
	public override void TheUpdate()
	{
		// Every child is drawn at the same anchor on each tick, with the coordinates truncated to
		// int, before any of them advances.
		this.mOwner.Draw(null, (int)this.TargetTransform.x, (int)this.TargetTransform.y);
		this.mFly.Draw((DisplayPixesObject)null, (int)this.TargetTransform.x, (int)this.TargetTransform.y);
		this.mPosition.Draw((DisplayPixesObject)null, (int)this.TargetTransform.x, (int)this.TargetTransform.y);
		this.mOwner.TheUpdate();
		this.mFly.TheUpdate();
		this.mPosition.TheUpdate();
		base.TheUpdate();
	}
	
	/// <summary>
	/// Only the first stage is started; processComplete1 and processComplete2 start the rest in
	/// order.
	/// </summary>
	public override void start()
	{
		this.mOwner.start();
		base.start();
	}
	
	private void processComplete1()
	{
		this.mFly.start();
	}
	
	private void processComplete2()
	{
		// The landing point is taken from the pooled object after the flight, with z fixed at -200
		// for the final clip.
		this.TargetTransform = new Vector3(this.mMapFly.transform.localPosition.x, this.mMapFly.transform.localPosition.y, -200f);
		this.mPosition.start();
	}
	
	private void processComplete3()
	{
		// The pooled object is deactivated and returned before dispatching the sprite and
		// destroying the children.
		this.mMapFly.gameObject.SetActive(false);
		GameMsgReceive.AttackEffetAddPoor(this.mMapFly.gameObject);
		base.dispatchComplete(this.mPosition.EffectObj);
		this.DestroyTheEnd();
	}
}
/// <summary>
/// Same three-stage chain as the fly-to-position effect, but the flight targets a player and the
/// final clip is a target clip. The anchor starts at the owner's exact position. This TheInit does
/// not call base.TheInit.
/// </summary>
public class DisplayEffectOwnerFlyTarget : DisplayEffect
{
	
	public DisplayEffectMCOwner mOwner = new DisplayEffectMCOwner();
	public DisplayEffectMCFlyTarget mFly = new DisplayEffectMCFlyTarget();
	public DisplayEffectMCTarget mPosition = new DisplayEffectMCTarget();
	
	private GameObject Effect;
	
	private Vector3 TargetTransform;
	
	private DisplayEffectMapFly mMapFly = new DisplayEffectMapFly();
	public DisplayEffectOwnerFlyTarget()
	{
	}
	
	public void Display_EffectOwnerFlyTarget(Eff param)
	{
		base.Display_Effect(param);
		this.mOwner.Display_EffectMCOwner(param, 1);
		this.mFly.Display_EffectMCFlyTarget(param, 2);
		this.mPosition.Display_EffectMCTarget(param, 3);
	}
	
	public override void TheInit()
	{
		// The owner must be present; it is used without a check.
		DisplayObjectPlayer displayObjectPlayer = DisplayMap.mLayerMid.find_object(this.mParam.ownerID) as DisplayObjectPlayer;
		this.Effect = GameMsgReceive.AttackEffectGetPoor();
		this.Effect.transform.parent = Global.mGameReceive.transform;
		this.Effect.transform.localPosition = displayObjectPlayer.gameObject.transform.localPosition;
		this.TargetTransform = displayObjectPlayer.gameObject.transform.localPosition;
		tk2dSprite component = this.Effect.GetComponent<tk2dSprite>();
		this.mMapFly = this.Effect.GetComponent<DisplayEffectMapFly>();
		this.mMapFly._OwnerFlyTarget = this;
		this.mOwner.complete = new DisplayEffect.DOComplete(this.processComplete1);
		this.mFly.complete = new DisplayEffect.DOComplete(this.processComplete2);
		this.mPosition.complete = new DisplayEffect.DOComplete(this.processComplete3);
		this.mOwner.isAddEffect = false;
		this.mOwner.EffectObj = component;
		this.mFly.EffectObj = component;
		this.mPosition.isAddEffect = false;
		this.mPosition.EffectObj = component;
		this.mOwner.TheInit();
		this.mFly.TheInit();
		this.mPosition.TheInit();
	}
	
	public override void DestroyTheEnd()
	{
		this.mOwner.DestroyTheEnd();
		this.mOwner = null;
		this.mFly.DestroyTheEnd();
		this.mFly = null;
		this.mPosition.DestroyTheEnd();
		this.mPosition = null;
		base.DestroyTheEnd();
	}
	
	public override void TheUpdate()
	{
		this.mOwner.Draw(null, (int)this.TargetTransform.x, (int)this.TargetTransform.y);
		this.mFly.Draw((DisplayPixesObject)null, (int)this.TargetTransform.x, (int)this.TargetTransform.y);
		this.mPosition.Draw(null, (int)this.TargetTransform.x, (int)this.TargetTransform.y);
		this.mOwner.TheUpdate();
		this.mFly.TheUpdate();
		this.mPosition.TheUpdate();
		base.TheUpdate();
	}
	
	public override void start()
	{
		this.mOwner.start();
		base.start();
	}
	
	private void processComplete1()
	{
		this.mFly.start();
	}
	
	private void processComplete2()
	{
		// The final clip is anchored where the pooled object ended its flight, z included.
		this.TargetTransform = this.mMapFly.transform.localPosition;
		this.mPosition.start();
	}
	
	private void processComplete3()
	{
		// Effect is set to null once it is back in the pool, so this effect no longer refers to an
		// object that may be reused.
		this.Effect.SetActive(false);
		GameMsgReceive.AttackEffetAddPoor(this.Effect);
		this.Effect = null;
		base.dispatchComplete(this.mPosition.EffectObj);
		this.DestroyTheEnd();
	}
}
/// <summary>
/// Two-stage chain on the owner player's own mEffect sprite: an owner clip, then a position clip.
/// No pooled object or DisplayEffectMapFly is involved, so TheUpdate must be driven by whoever
/// holds this effect.
/// </summary>
public class DisplayEffectOwnerPosition : DisplayEffect
{
	
	public DisplayEffectMCOwner mOwner = new DisplayEffectMCOwner();
	public DisplayEffectMCAirPosition mPosition = new DisplayEffectMCAirPosition();
	public DisplayEffectOwnerPosition()
	{
	}
	
	public void Display_EffectOwnerPosition(Eff param)
	{
		base.Display_Effect(param);
		this.mOwner.Display_EffectMCOwner(param, 1);
		this.mPosition.Display_EffectMCAirPosition(param, 2);
	}
	
	public override void TheInit()
	{
		base.TheInit();
		DisplayObjectPlayer displayObjectPlayer = DisplayMap.mLayerMid.find_object(this.mParam.ownerID) as DisplayObjectPlayer;
		// The owner must be present; its mEffect sprite is shared with the owner clip. isAddEffect
		// is left true, so that clip also registers itself on the player.
		this.mOwner.EffectObj = displayObjectPlayer.mEffect;
		this.mOwner.complete = new DisplayEffect.DOComplete(this.processComplete1);
		this.mPosition.complete = new DisplayEffect.DOComplete(this.processComplete3);
		this.mOwner.TheInit();
		this.mPosition.TheInit();
	}
	
	public override void DestroyTheEnd()
	{
		this.mOwner.DestroyTheEnd();
		this.mOwner = null;
		this.mPosition.DestroyTheEnd();
		this.mPosition = null;
		base.DestroyTheEnd();
	}
	
	public override void TheUpdate()
	{
		this.mOwner.TheUpdate();
		this.mPosition.TheUpdate();
		base.TheUpdate();
	}
	
	public override void start()
	{
		this.mOwner.start();
		base.start();
	}
	
	private void processComplete1()
	{
		this.mPosition.start();
	}
	
	private void processComplete3()
	{
		// The owner's sprite is dispatched, since this effect borrowed it rather than taking one
		// from the pool.
		base.dispatchComplete(this.mOwner.EffectObj);
		this.DestroyTheEnd();
	}
}
/// <summary>
/// Owner clip followed by a target clip, both on one pooled sprite. The target clip is redrawn each
/// tick at the target's current pixel position, so it follows a moving target, or at the tile
/// position when there is no target.
/// </summary>
public class DisplayEffectOwnerTarget : DisplayEffect
{
	
	public DisplayEffectMCOwner mOwnerEffect = new DisplayEffectMCOwner();
	public DisplayEffectMCTarget mTargetEffect = new DisplayEffectMCTarget();
	
	private Vector3 TargetTransform;
	
	private DisplayObjectPlayer target;
	
	private DisplayEffectMapFly mMapFly = new DisplayEffectMapFly();
	public DisplayEffectOwnerTarget()
	{
	}
	
	public void Display_EffectOwnerTarget(Eff param)
	{
		base.Display_Effect(param);
		this.mOwnerEffect.Display_EffectMCOwner(param, 1);
		this.mTargetEffect.Display_EffectMCTarget(param, 2);
	}
	
	public override void TheInit()
	{
		base.TheInit();
		DisplayObjectPlayer displayObjectPlayer = DisplayMap.mLayerMid.find_object(this.mParam.ownerID) as DisplayObjectPlayer;
		// The target is kept for the whole effect so TheUpdate can follow it.
		this.target = (DisplayMap.mLayerMid.find_object(this.mParam.paramID) as DisplayObjectPlayer);
		GameObject gameObject = GameMsgReceive.AttackEffectGetPoor();
		gameObject.transform.parent = Global.mGameReceive.transform;
		// Without a target, TargetTransform keeps its default of zero, and the pooled object is
		// placed at the parent's origin.
		if (this.target != null)
		{
			this.TargetTransform = this.target.transform.localPosition;
		}
		gameObject.transform.localPosition = this.TargetTransform;
		tk2dSprite component = gameObject.GetComponent<tk2dSprite>();
		this.mMapFly = gameObject.GetComponent<DisplayEffectMapFly>();
		this.mMapFly._OwnerTarget = this;
		
		this.mOwnerEffect.EffectObj = component;
		this.mTargetEffect.EffectObj = component;
		this.mOwnerEffect.isAddEffect = false;
		this.mTargetEffect.isAddEffect = false;
		this.mOwnerEffect.complete = new DisplayEffect.DOComplete(this.processComplete1);
		this.mTargetEffect.complete = new DisplayEffect.DOComplete(this.processComplete3);
		this.mOwnerEffect.TheInit();
		this.mTargetEffect.TheInit();
	}
	
	public override void DestroyTheEnd()
	{
		this.mOwnerEffect.DestroyTheEnd();
		this.mOwnerEffect = null;
		this.mTargetEffect.DestroyTheEnd();
		this.mTargetEffect = null;
		base.DestroyTheEnd();
	}
	
	public override void TheUpdate()
	{
		this.mOwnerEffect.Draw(null, (int)this.TargetTransform.x, (int)this.TargetTransform.y);

		if (this.target != null)
		{
            // Pixel y is negated to match the sign convention the draw call uses here.
            mTargetEffect.Draw(null, (target.mPixelPositionX), (-target.mPixelPositionY));
		}
		else
		{
            // Tile coordinates become pixels at 48 by 32 per tile. For example, paramX 5 and
            // paramY 3 draw at (240, -96).
            mTargetEffect.Draw(null, (mParam.paramX * 48), (-mParam.paramY * 32));
		}
		// Unlike the other composites, this TheUpdate does not call base.TheUpdate.
		this.mOwnerEffect.TheUpdate();
		this.mTargetEffect.TheUpdate();
	}
	
	public override void start()
	{
		this.mOwnerEffect.start();
		base.start();
	}
	
	private void processComplete1()
	{
		this.mTargetEffect.start();
	}
	
	private void processComplete3()
	{
		this.mMapFly.gameObject.SetActive(false);
		GameMsgReceive.AttackEffetAddPoor(this.mMapFly.gameObject);
		base.dispatchComplete(this.mOwnerEffect.EffectObj);
		// The target is cleared before teardown so the effect keeps no player reference.
		this.target = null;
		this.DestroyTheEnd();
	}
}
/// <summary>
/// Wraps one flight clip. Display_EffectWaitFlyP does not call base.Display_Effect, and start does
/// not start the flight clip.
/// </summary>
public class DisplayEffectWaitFlyP : DisplayEffect
{
	
	public DisplayEffectMCFlyPosition mFly = new DisplayEffectMCFlyPosition();
	public DisplayEffectWaitFlyP()
	{
	}
	
	public void Display_EffectWaitFlyP(Eff param)
	{
		this.mFly.Display_EffectMCFlyPosition(param, 2);
	}
	
	public override void TheInit()
	{
		base.TheInit();
		this.mFly.TheInit();
	}
	
	public override void DestroyTheEnd()
	{
		this.mFly.DestroyTheEnd();
		this.mFly = null;
		base.DestroyTheEnd();
	}
	
	public override void TheUpdate()
	{
		if (this.mFly != null)
		{
			this.mFly.TheUpdate();
		}
		base.TheUpdate();
	}
	
	public override void start()
	{
		base.start();
	}
}
/// <summary>
/// Flight and landing on a pooled sprite with no owner stage. The flight starts after a delay
/// counted in TheUpdate, and its end starts the landing clip.
/// </summary>
public class DisplayEffectWaitFlyPosition : DisplayEffect
{
	
	public DisplayEffectMCFlyPosition mFly = new DisplayEffectMCFlyPosition();
	
	public DisplayEffectMCAirPosition mPosition = new DisplayEffectMCAirPosition();
	
	/// <summary>
	/// Time accumulated since the first TheUpdate; compared against 0.74.
	/// </summary>
	public float mWaitTimer;
	
	/// <summary>
	/// Guards the delayed start so the flight is started only once.
	/// </summary>
	public bool mWaitBool;
	
	private Vector3 TargetTransform;
	
	private DisplayEffectMapFly mMapFly = new DisplayEffectMapFly();
	public DisplayEffectWaitFlyPosition()
	{
	}
	
	public void Display_EffectWaitFlyPosition(Eff param)
	{
		base.Display_Effect(param);
		this.mFly.Display_EffectMCFlyPosition(param, 2);
		this.mPosition.Display_EffectMCAirPosition(param, 3);
	}
	
	public override void TheInit()
	{
		base.TheInit();
		DisplayObjectPlayer displayObjectPlayer = DisplayMap.mLayerMid.find_object(this.mParam.ownerID) as DisplayObjectPlayer;
		GameObject gameObject = GameMsgReceive.AttackEffectGetPoor();
		gameObject.transform.parent = Global.mGameReceive.transform;
		// The anchor is computed the same way as in DisplayEffectOwnerFlyPosition: the player
		// position minus half the clothing offset.
		gameObject.transform.localPosition = displayObjectPlayer.gameObject.transform.localPosition - displayObjectPlayer.Clothing_sprite.gameObject.transform.localPosition / 2f;
		this.TargetTransform = displayObjectPlayer.gameObject.transform.localPosition - displayObjectPlayer.Clothing_sprite.gameObject.transform.localPosition / 2f;
		tk2dSprite component = gameObject.GetComponent<tk2dSprite>();
		this.mMapFly = gameObject.GetComponent<DisplayEffectMapFly>();
		this.mMapFly._WaitFlyPosition = this;
		this.mFly.EffectObj = component;
		this.mPosition.EffectObj = component;
		this.mPosition.isAddEffect = false;
		this.mFly.complete = new DisplayEffect.DOComplete(this.processComplete2);
		this.mPosition.complete = new DisplayEffect.DOComplete(this.processComplete3);
		this.mFly.TheInit();
		this.mPosition.TheInit();
	}
	
	public override void DestroyTheEnd()
	{
		this.mFly.DestroyTheEnd();
		this.mFly = null;
		this.mPosition.DestroyTheEnd();
		this.mPosition = null;
		base.DestroyTheEnd();
	}
	
	public override void TheUpdate()
	{
		// When DisplayEffectMapFly.FixedUpdate drives this, Time.deltaTime returns the fixed step.
		// The timer therefore grows by that step on each driven call, not by real time between
		// calls.
		this.mWaitTimer += Time.deltaTime;
		// The comparison is strict: with a 0.02 step on every call, 37 calls reach about 0.74, and
		// the flight starts on roughly the 38th.
		if (this.mWaitTimer > 0.74f && !this.mWaitBool)
		{
			this.mWaitBool = true;
			this.processComplete1();
		}
		// Both clips are drawn and updated every tick, including before the flight has started.
		this.mFly.Draw((DisplayPixesObject)null, (int)this.TargetTransform.x, (int)this.TargetTransform.y);
		this.mPosition.Draw((DisplayPixesObject)null, (int)this.TargetTransform.x, (int)this.TargetTransform.y);
		this.mFly.TheUpdate();
		this.mPosition.TheUpdate();
		base.TheUpdate();
	}
	
	public override void start()
	{
		base.start();
	}
	
	private void processComplete1()
	{
		this.mFly.start();
	}
	
	private void processComplete2()
	{
		// The landing clip is anchored where the pooled object ended its flight.
		this.TargetTransform = this.mMapFly.gameObject.transform.localPosition;
		this.mPosition.start();
	}
	
	private void processComplete3()
	{
		this.mMapFly.gameObject.SetActive(false);
		GameMsgReceive.AttackEffetAddPoor(this.mMapFly.gameObject);
		// The flight clip's sprite is dispatched; it is the same pooled sprite the landing clip
		// uses.
		base.dispatchComplete(this.mFly.EffectObj);
		this.DestroyTheEnd();
	}
}
/// <summary>
/// Wraps one flight-to-target clip. DestroyTheEnd runs only the base teardown and leaves mFly as it
/// is.
/// </summary>
public class DisplayEffectWaitFlyT : DisplayEffect
{
	
	public DisplayEffectMCFlyTarget mFly = new DisplayEffectMCFlyTarget();
	public DisplayEffectWaitFlyT()
	{
	}
	
	public void Display_EffectWaitFlyT(Eff param)
	{
		base.Display_Effect(param);
		this.mFly.Display_EffectMCFlyTarget(param, 2);
	}
	
	public override void TheInit()
	{
		base.TheInit();
		this.mFly.TheInit();
	}
	
	public override void DestroyTheEnd()
	{
		base.DestroyTheEnd();
	}
	
	public override void TheUpdate()
	{
		if (this.mFly != null)
		{
			this.mFly.TheUpdate();
		}
		base.TheUpdate();
	}
	
	public override void start()
	{
		base.start();
	}
}
/// <summary>
/// Charge effect. It hides the owner's sprites, runs the owner toward paramX/paramY, and plays this
/// clip. At frame 10 it turns and re-shows the owner and fires a follow-up attack.
/// </summary>
public class DisplayEffectYeManChongZhuang : DisplayEffectMC
{
	
	private float Sp_time;
	
	private float mTick;
	
	/// <summary>
	/// Fixed step of the catch-up loop in TheUpdate: one base update per 0.04 seconds of
	/// accumulated time.
	/// </summary>
	private float mGap = 0.04f;
	public DisplayEffectYeManChongZhuang()
	{
	}
	
	public void Display_EffectYeManChongZhuang(Eff param)
	{
		base.Display_EffectMC(param, 1);
	}
	
	/// <summary>
	/// Declared without override, so this runs only when called through this class's type. A call
	/// through the base type runs the base TheInit instead.
	/// </summary>
	public void TheInit()
	{
		base.TheInit();
		DisplayObjectPlayer displayObjectPlayer = DisplayMap.mLayerMid.find_object(this.mParam.ownerID) as DisplayObjectPlayer;
		if (displayObjectPlayer != null)
		{
			displayObjectPlayer.add_effect(this);
			// Movement starts together with the clip, using the turn direction and target tile
			// from the parameters.
			displayObjectPlayer.run(this.mParam.turnDir, this.mParam.paramX, this.mParam.paramY);
			if (displayObjectPlayer.Clothing_sprite != null)
			{
				displayObjectPlayer.Clothing_sprite.gameObject.SetActive(false);
			}
			if (displayObjectPlayer.Weapon_sprite != null)
			{
				displayObjectPlayer.Weapon_sprite.gameObject.SetActive(false);
			}
			if (displayObjectPlayer.Wing_sprite != null)
			{
				displayObjectPlayer.Wing_sprite.gameObject.SetActive(false);
			}
			if (displayObjectPlayer.Mount_sprite != null)
			{
				displayObjectPlayer.Mount_sprite.gameObject.SetActive(false);
			}
			if (displayObjectPlayer.VIPEffectRing != null)
			{
				displayObjectPlayer.VIPEffectRing.gameObject.SetActive(false);
			}
		}
		// Direction and the play flag are set even when the owner is missing.
		this.mCurrentDir = this.mParam.turnDir;
		this.mPlayFlag = true;
	}
	
	public override void TheUpdate()
	{
		// Catch-up loop. For example, with Sp_time at 0.10 and mTick at 0, base updates run at
		// mTick 0, 0.04 and 0.08, which leaves mTick at 0.12.
		this.Sp_time += Time.deltaTime;
		while (this.mTick < this.Sp_time)
		{
			base.TheUpdate();
			// The check sits inside the loop, so frame 10 is caught even when several frames
			// advance in a single call.
			if (this.mCurrentFrame == 10)
			{
				DisplayObjectPlayer displayObjectPlayer = DisplayMap.mLayerMid.find_object(this.mParam.ownerID) as DisplayObjectPlayer;
				if (displayObjectPlayer != null)
				{
					displayObjectPlayer.trun(this.mParam.turnDir);
					displayObjectPlayer.mPlayer.Direction = this.mParam.turnDir;
					// Sprites are re-shown only when players are not globally hidden and this
					// player is not hidden, or always for the main player. The VIP ring also needs
					// HideObj to be false.
					if (!DisplayMap.PlayerHide && !displayObjectPlayer.HideObj || displayObjectPlayer.mIsMain == 1)
					{
						if (displayObjectPlayer.Clothing_sprite != null)
						{
							displayObjectPlayer.Clothing_sprite.gameObject.SetActive(true);
						}
						if (displayObjectPlayer.Weapon_sprite != null)
						{
							displayObjectPlayer.Weapon_sprite.gameObject.SetActive(true);
						}
						if (displayObjectPlayer.Wing_sprite != null)
						{
							displayObjectPlayer.Wing_sprite.gameObject.SetActive(true);
						}
						if (displayObjectPlayer.Mount_sprite != null)
						{
							displayObjectPlayer.Mount_sprite.gameObject.SetActive(true);
						}
						if (displayObjectPlayer.VIPEffectRing != null && !displayObjectPlayer.HideObj)
						{
							displayObjectPlayer.VIPEffectRing.gameObject.SetActive(true);
						}
					}
					// The follow-up attack takes skill_type2 as both its skill type and its
					// resource id, and reuses the owner and the target tile.
					Eff eff = new Eff();
					eff.skill_type = this.mParam.skill_type2;
					eff.resID = this.mParam.skill_type2;
					eff.ownerID = this.mParam.ownerID;
					eff.paramX = this.mParam.paramX;
					eff.paramY = this.mParam.paramY;
					displayObjectPlayer.attack(eff);
				}
			}
			this.mTick += this.mGap;  
		}
	}
	
	/// <summary>
	/// Only logs. It neither calls the base DestroyTheEnd nor removes this effect from the player
	/// it was added to.
	/// </summary>
	public override void DestroyTheEnd()
	{
		Debug.Log("DestroyTheEnd");
	}
}
