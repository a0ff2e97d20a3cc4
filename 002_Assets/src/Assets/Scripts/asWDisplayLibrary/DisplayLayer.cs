/*
 * Keeps the display objects of one layer in three lists and drives per-tick update, rendering and
 * hit testing over them. The first list holds every object. The other two hold the objects that
 * wanted per-tick updates or post-render handling when they were added. Objects whose mParam
 * matches a map ghost of type 501 or 504 are also filed by mParam in HideObjs or UnHideObjs, and
 * each object's clothing, weapon, VIPEffectRing, wing, mount and MoFaDunEffect sprites are
 * switched on or off to keep the visible count near DisplayMap.mShowPlayerNum. add_object and
 * remove_object keep the lists and dictionaries in step, SetHidePlayer rebalances the two
 * dictionaries against the limit, and Hide_PlayerObj toggles the sprites of visible entries
 * without moving them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DisplayLayer
{
	/// <summary>
	/// Every object in the layer, in insertion order; render walks it and find_object returns the
	/// first match from it. DestroyTheEnd sets it to null.
	/// </summary>
	public List<DisplayPixesObject> mObjs = new List<DisplayPixesObject>();
	/// <summary>
	/// Subset of mObjs whose mNeedUpdate was true when added; only these receive TheNewUpdate
	/// ticks.
	/// </summary>
	public List<DisplayPixesObject> mUpdateObjs = new List<DisplayPixesObject>();
	/// <summary>
	/// Subset whose mNeedPostRender was true when added; it is the only list MyHitTest searches.
	/// </summary>
	public List<DisplayPixesObject> mPostRenderObjs = new List<DisplayPixesObject>();
	
	public bool mSort = false;
	
	public bool mCacheRerender = true;
	public int mCacheFocusX;
	public int mCacheFocusY;
	public Rect mRc = new Rect(0,0,0,0);
	public Vector2 mPt = new Vector2(0,0);
    public Vector2 mPt2 = new Vector2(0, 0);

    /// <summary>
    /// Tracked ghost objects whose sprites were switched off to honour the display limit, keyed by
    /// mParam. Code that moves an entry checks the target dictionary first and then removes the key
    /// from the source.
    /// </summary>
    public Dictionary<uint, DisplayPixesObject> HideObjs = new Dictionary<uint, DisplayPixesObject>();
    /// <summary>
    /// Tracked ghost objects counted against DisplayMap.mShowPlayerNum; Hide_PlayerObj walks only
    /// this dictionary.
    /// </summary>
    public Dictionary<uint, DisplayPixesObject> UnHideObjs = new Dictionary<uint, DisplayPixesObject>();

	/// <summary>
	/// Clears the three lists only; HideObjs and UnHideObjs keep their entries.
	/// </summary>
	public void TheInit ()
	{
		mObjs.Clear();
		mUpdateObjs.Clear();
        mPostRenderObjs.Clear();
	}
	
	
	/// <summary>
	/// Passes true to each object's own DestroyTheEnd, then drops the list. Once mObjs is null, a
	/// later add_object, find_object, render or second DestroyTheEnd would throw, so the layer
	/// cannot be used after this. The other lists and both dictionaries are left as they are.
	/// </summary>
	public void DestroyTheEnd()
	{
		for( int i=0; i<mObjs.Count; ++i)
		{
			mObjs[i].DestroyTheEnd(true);
		}
		
		mObjs = null;
	}

	/// <summary>
	/// The Contains checks keep each list free of duplicates. mNeedUpdate and mNeedPostRender are
	/// read only at this point, so changing them later does not move the object between lists.
	/// </summary>
	public void add_object(DisplayPixesObject obj)
	{
		if(mObjs.Contains(obj)==false)
		{
			mObjs.Add(obj);
		}
		if (obj.mNeedUpdate) {
			
			if (mUpdateObjs.Contains(obj) == false) 
			{
				mUpdateObjs.Add(obj);			
			}
		}
		if (obj.mNeedPostRender) {
			
			if (mPostRenderObjs.Contains(obj) == false) 
			{
				mPostRenderObjs.Add(obj);
			}
		}

        //显示主角，不加入列表处理
        if (DisplayMap.mTarget != null && obj.mParam == DisplayMap.mTarget.mParam)
        {
            // Returning before the dictionaries are touched means this object is never counted
            // against mShowPlayerNum, nor switched by SetHidePlayer or Hide_PlayerObj.
            return;
        }
        // Ghost keys are mParam written as a decimal string, while the dictionaries here use the
        // uint itself. Objects of any other ghost type, or with no ghost, stay in the lists only.
        if (Global.mInterClient.mMap.mGhosts.ContainsKey(obj.mParam.ToString()))
        {
            if (Global.mInterClient.mMap.mGhosts[obj.mParam.ToString()].mType == 501 || Global.mInterClient.mMap.mGhosts[obj.mParam.ToString()].mType == 504)
            {
                // The object's current HideObj flag picks the dictionary. Nothing here checks
                // mShowPlayerNum or switches sprites, so the visible count can exceed the limit
                // until SetHidePlayer runs.
                if (obj.HideObj)
                {
                    // Dictionary.Add throws if the key is already present, so a tracked object
                    // must not be added again before remove_object drops its key.
                    HideObjs.Add(obj.mParam, obj);
                }
                else
                {
                    UnHideObjs.Add(obj.mParam, obj);
                }
            }
        }
	}

    /// <summary>
    /// Switches the six sprites of entries in UnHideObjs off when isHibe is true and on otherwise,
    /// without changing HideObj or either dictionary; HideObjs entries are untouched. The lock is
    /// taken on the shared mGhosts dictionary, so it only excludes code that locks that same
    /// object.
    /// </summary>
    public void Hide_PlayerObj(bool isHibe)
    {
        lock (Global.mInterClient.mMap.mGhosts)
        {
            foreach (uint key in UnHideObjs.Keys)
            {
                DisplayPixesObject obj = UnHideObjs[key];
                if (Global.mInterClient.mMap.mGhosts.ContainsKey(obj.mParam.ToString()))
                {
                    // && binds tighter than ||, so type 501 passes whatever mIsMainSlave is, and
                    // the mIsMainSlave == 0 test applies only to type 504. Entries whose ghost has
                    // left mGhosts are skipped.
                    if (Global.mInterClient.mMap.mGhosts[obj.mParam.ToString()].mType == 501 || Global.mInterClient.mMap.mGhosts[obj.mParam.ToString()].mType == 504 && obj.mIsMainSlave == 0)
                    {
                        if (isHibe)
                        {

                            if (obj.Clothing_sprite != null)
                            {
                                obj.Clothing_sprite.gameObject.SetActive(false);
                            }
                            if (obj.Weapon_sprite != null)
                            {
                                obj.Weapon_sprite.gameObject.SetActive(false);
                            }
                            if (obj.VIPEffectRing != null)
                            {
                                obj.VIPEffectRing.gameObject.SetActive(false);
                            }
                            if (obj.Wing_sprite != null)
                            {
                                obj.Wing_sprite.gameObject.SetActive(false);
                            }
                            if (obj.Mount_sprite != null)
                            {
                                obj.Mount_sprite.gameObject.SetActive(false);
                            }
                            if (obj.MoFaDunEffect != null)
                            {
                                obj.MoFaDunEffect.gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            if (obj.Clothing_sprite != null)
                            {
                                obj.Clothing_sprite.gameObject.SetActive(true);
                            }
                            if (obj.Weapon_sprite != null)
                            {
                                obj.Weapon_sprite.gameObject.SetActive(true);
                            }
                            if (obj.VIPEffectRing != null)
                            {
                                obj.VIPEffectRing.gameObject.SetActive(true);
                            }
                            if (obj.Wing_sprite != null)
                            {
                                obj.Wing_sprite.gameObject.SetActive(true);
                            }
                            if (obj.Mount_sprite != null)
                            {
                                obj.Mount_sprite.gameObject.SetActive(true);
                            }
                            if (obj.MoFaDunEffect != null)
                            {
                                obj.MoFaDunEffect.gameObject.SetActive(true);
                            }
                        }
                    }
                }
            }
        }       
    }

	/// <summary>
	/// List.Remove ignores absent objects. The flags are read again here, so removal reaches the
	/// same lists as add_object only if mNeedUpdate and mNeedPostRender are unchanged since then.
	/// </summary>
	public void remove_object(DisplayPixesObject obj)
	{
		mObjs.Remove(obj);		
		if (obj.mNeedUpdate) {
			mUpdateObjs.Remove(obj);
		}
		if (obj.mNeedPostRender) {
			mPostRenderObjs.Remove(obj);
		}

        // A hidden object leaving frees no visible slot, so it is only dropped from HideObjs.
        if (obj.HideObj)
        {
            if (HideObjs.ContainsKey(obj.mParam))
            {
                HideObjs.Remove(obj.mParam);
            }
        }
        else
        {
            if (UnHideObjs.ContainsKey(obj.mParam))
            {
                UnHideObjs.Remove(obj.mParam);
            }
            // A visible object leaving frees a slot, so at most one hidden entry is promoted: the
            // first enumerated key not already visible, and only while UnHideObjs is below
            // mShowPlayerNum. Example: limit 3 with 3 visible; after the removal 2 < 3, so one
            // hidden entry reappears. With the limit at -1 the test never passes. The keys are
            // copied so HideObjs can change inside the loop.
            List<uint> keys = new List<uint>(HideObjs.Keys);
            foreach (uint key in keys)
            {
                if (UnHideObjs.Count < DisplayMap.mShowPlayerNum)
                {
                    DisplayPixesObject obj2 = HideObjs[key];
                    if (!UnHideObjs.ContainsKey(key))
                    {
                        obj2.HideObj = false;
                        UnHideObjs.Add(key, obj2);

                        if (obj2.Clothing_sprite != null)
                        {
                            obj2.Clothing_sprite.gameObject.SetActive(true);
                        }
                        if (obj2.Weapon_sprite != null)
                        {
                            obj2.Weapon_sprite.gameObject.SetActive(true);
                        }
                        if (obj2.VIPEffectRing != null)
                        {
                            obj2.VIPEffectRing.gameObject.SetActive(true);
                        }
                        if (obj2.Wing_sprite != null)
                        {
                            obj2.Wing_sprite.gameObject.SetActive(true);
                        }
                        if (obj2.Mount_sprite != null)
                        {
                            obj2.Mount_sprite.gameObject.SetActive(true);
                        }
                        if (obj2.MoFaDunEffect != null)
                        {
                            obj2.MoFaDunEffect.gameObject.SetActive(true);
                        }
                        if (HideObjs.ContainsKey(key))
                        {
                            HideObjs.Remove(key);
                        }
                        break;
                    }
                }
            }
        }


        // Runs whichever branch was taken, so the key ends up in neither dictionary even if
        // HideObj changed after the object was filed.
        if (UnHideObjs.ContainsKey(obj.mParam))
        {
            UnHideObjs.Remove(obj.mParam);
        }
        if (HideObjs.ContainsKey(obj.mParam))
        {
            HideObjs.Remove(obj.mParam);
        }
	}

	/// <summary>
	/// Linear scan returning the first mObjs entry with this mParam, or null.
	/// </summary>
	public DisplayPixesObject find_object(uint param)
	{
		for( int i=0; i<mObjs.Count; ++i)
		{
			if( mObjs[i].mParam == param)
			{
				return mObjs[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the first object on the given logic cell. Objects with mParam 0 are skipped, so
	/// position lookup never finds them.
	/// </summary>
	public DisplayPixesObject find_object_position(int x, int y)
	{
		for( int i=0; i<mObjs.Count; ++i)
		{
            if (mObjs[i].mLogicPositionX == x && mObjs[i].mLogicPositionY == y && mObjs[i].mParam != 0)
			{
				return mObjs[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Runs three passes over mPostRenderObjs from last to first: first only mHitTestPrior above 1,
	/// then above 0, then every object. The first hit is returned. Example: A with priority 2 added
	/// before B with priority 0, both hit: the first pass returns A although B is later. A missed
	/// object may be tested up to three times, and objects outside mPostRenderObjs are never hit.
	/// </summary>
	public DisplayPixesObject MyHitTest(int x, int y)
	{
		DisplayPixesObject obj;
		for( int i=mPostRenderObjs.Count-1; i>=0; --i)
		{
			obj = mPostRenderObjs[i];
			
			if (obj.mHitTestPrior > 1) 
			{
				if (obj.MyHitTest (x, y)) {
					
					return obj;
				}
			}
		}
		
		for( int i=mPostRenderObjs.Count-1; i>=0; --i)
		{
			obj = mPostRenderObjs[i];
			if (obj.mHitTestPrior > 0) 
			{
				if (obj.MyHitTest (x, y)) {
					
					return obj;
				}
			}
		}

		for (int i = mPostRenderObjs.Count - 1; i >= 0; --i)
		{
			obj = mPostRenderObjs[i];
			if (obj.MyHitTest (x, y)) 
			{			
				return obj;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Forwards the tick only to mUpdateObjs, in insertion order.
	/// </summary>
	public void TheNewUpdate(int tick)
	{
		for(int i=0; i<mUpdateObjs.Count; ++i)
		{
			mUpdateObjs[i].TheNewUpdate(tick);
		}
	}
	
	/// <summary>
	/// Calls render on every object in mObjs in insertion order, so later-added objects render
	/// after earlier ones.
	/// </summary>
	public void render(int focusx, int focusy)
	{
		for(int i=0; i<mObjs.Count; ++i)
		{
			mObjs[i].render();
		}
	}

	public void post_render(int focusx, int focusy)
	{
		for(int i=0; i<mPostRenderObjs.Count; ++i)
		{
			if (mPostRenderObjs[i].mNeedPostRender) 
			{
				
			}
		}
	}

    /// <summary>
    /// Rebalances UnHideObjs against DisplayMap.mShowPlayerNum, moving entries between the
    /// dictionaries and switching their sprites. A limit of -1 empties HideObjs.
    /// </summary>
    public void SetHidePlayer()
    {
        //恢复显示其他玩家
        if (DisplayMap.mShowPlayerNum == -1)
        {
            // Every hidden entry has its sprites set from DisplayMap.PlayerHide: off when true, on
            // when false. Entries not already visible and with mIsMainSlave other than 1 move to
            // UnHideObjs with HideObj set true. The Clear afterwards drops the rest, such as
            // mIsMainSlave 1 entries, from both dictionaries.
            List<uint> keys = new List<uint>(HideObjs.Keys);
            foreach (uint key in keys)
            {
                DisplayPixesObject obj2 = HideObjs[key];
                if (!UnHideObjs.ContainsKey(key) && obj2.mIsMainSlave != 1)
                {
                    obj2.HideObj = true;
                    UnHideObjs.Add(key, obj2);
                    if (HideObjs.ContainsKey(key))
                    {
                        HideObjs.Remove(key);
                    }
                }

                if (!DisplayMap.PlayerHide)
                {
                    if (obj2.Clothing_sprite != null)
                    {
                        obj2.Clothing_sprite.gameObject.SetActive(true);
                    }
                    if (obj2.Weapon_sprite != null)
                    {
                        obj2.Weapon_sprite.gameObject.SetActive(true);
                    }
                    if (obj2.VIPEffectRing != null)
                    {
                        obj2.VIPEffectRing.gameObject.SetActive(true);
                    }
                    if (obj2.Wing_sprite != null)
                    {
                        obj2.Wing_sprite.gameObject.SetActive(true);
                    }
                    if (obj2.Mount_sprite != null)
                    {
                        obj2.Mount_sprite.gameObject.SetActive(true);
                    }
                    if (obj2.MoFaDunEffect != null)
                    {
                        obj2.MoFaDunEffect.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (obj2.Clothing_sprite != null)
                    {
                        obj2.Clothing_sprite.gameObject.SetActive(false);
                    }
                    if (obj2.Weapon_sprite != null)
                    {
                        obj2.Weapon_sprite.gameObject.SetActive(false);
                    }
                    if (obj2.VIPEffectRing != null)
                    {
                        obj2.VIPEffectRing.gameObject.SetActive(false);
                    }
                    if (obj2.Wing_sprite != null)
                    {
                        obj2.Wing_sprite.gameObject.SetActive(false);
                    }
                    if (obj2.Mount_sprite != null)
                    {
                        obj2.Mount_sprite.gameObject.SetActive(false);
                    }
                    if (obj2.MoFaDunEffect != null)
                    {
                        obj2.MoFaDunEffect.gameObject.SetActive(false);
                    }
                }
            }

            HideObjs.Clear();
            return;
        }

        int sonNum = 0;
        //恢复显示玩家
        if (DisplayMap.mShowPlayerNum - UnHideObjs.Count > 0)
        {
            // The shortfall sets how many passes run, and each pass promotes at most one entry.
            // Example: limit 5 with 3 visible and 4 hidden gives sonNum 2, so two entries are
            // shown and two stay hidden. The inner test stops early once HideObjs is empty.
            sonNum = DisplayMap.mShowPlayerNum - UnHideObjs.Count;
            for (int i = 0; i < sonNum; i++)
            {
                if (UnHideObjs.Count < DisplayMap.mShowPlayerNum && HideObjs.Count > 0)
                {
                    // Keys are copied again on each pass because the previous pass removed one. A
                    // hidden key that is also in UnHideObjs is passed over.
                    List<uint> keys = new List<uint>(HideObjs.Keys);
                    foreach (uint key in keys)
                    {
                        DisplayPixesObject obj2 = HideObjs[key];
                        
                        if (!UnHideObjs.ContainsKey(key))
                        {
                            obj2.HideObj = false;
                            UnHideObjs.Add(key, obj2);
                            
                            if (obj2.Clothing_sprite != null)
                            {
                                obj2.Clothing_sprite.gameObject.SetActive(true);
                            }
                            if (obj2.Weapon_sprite != null)
                            {
                                obj2.Weapon_sprite.gameObject.SetActive(true);
                            }
                            if (obj2.VIPEffectRing != null)
                            {
                                obj2.VIPEffectRing.gameObject.SetActive(true);
                            }
                            if (obj2.Wing_sprite != null)
                            {
                                obj2.Wing_sprite.gameObject.SetActive(true);
                            }
                            if (obj2.Mount_sprite != null)
                            {
                                obj2.Mount_sprite.gameObject.SetActive(true);
                            }
                            if (obj2.MoFaDunEffect != null)
                            {
                                obj2.MoFaDunEffect.gameObject.SetActive(true);
                            }
                            if (HideObjs.ContainsKey(key))
                            {
                                HideObjs.Remove(key);
                            }
                            break;
                        }
                    }
                }
                else
                {
                    break;
                }
                   
            }

        }
        else
        {
            // The surplus is zero when the count equals the limit, so nothing changes. Example:
            // limit 2 with 5 visible gives 3 passes. Each pass takes the first enumerated visible
            // entry not already hidden and with mIsMainSlave other than 1, switches its sprites
            // off and moves it to HideObjs. Entries with mIsMainSlave 1 are never demoted, so the
            // count can stay above the limit.
            sonNum = UnHideObjs.Count - DisplayMap.mShowPlayerNum;
            for (int i = 0; i < sonNum; i++)
            {
                if (UnHideObjs.Count > DisplayMap.mShowPlayerNum)
                {
                    List<uint> keys = new List<uint>(UnHideObjs.Keys);
                    foreach (uint key in keys)
                    {
                        DisplayPixesObject obj2 = UnHideObjs[key];
                        if (!HideObjs.ContainsKey(key) && obj2.mIsMainSlave != 1)
                        {
                            obj2.HideObj = true;
                            HideObjs.Add(key, obj2);
                            if (obj2.Clothing_sprite != null)
                            {
                                obj2.Clothing_sprite.gameObject.SetActive(false);
                            }
                            if (obj2.Weapon_sprite != null)
                            {
                                obj2.Weapon_sprite.gameObject.SetActive(false);
                            }
                            if (obj2.VIPEffectRing != null)
                            {
                                obj2.VIPEffectRing.gameObject.SetActive(false);
                            }
                            if (obj2.Wing_sprite != null)
                            {
                                obj2.Wing_sprite.gameObject.SetActive(false);
                            }
                            if (obj2.Mount_sprite != null)
                            {
                                obj2.Mount_sprite.gameObject.SetActive(false);
                            }
                            if (obj2.MoFaDunEffect != null)
                            {
                                obj2.MoFaDunEffect.gameObject.SetActive(false);
                            }
                            if (UnHideObjs.ContainsKey(key))
                            {
                                UnHideObjs.Remove(key);
                            }
                            break;
                        }                        
                    }
                }
                else
                {
                    break;
                }

            }

        }
	}
}
