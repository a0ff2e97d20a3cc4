using System;
using UnityEngine;
using GarteRel;

/// <summary>
/// 人物/怪物/NPC 的动画状态: 身上的装扮 (衣服、武器、翅膀、坐骑), 当前动作 Action 和方向 Direction,
/// 每个 tick next() 前进一帧, 一个动作播完 mEnd 为真 (DisplayObjectPlayer 据此取下一个动作);
/// draw() 把当前帧画到各层精灵上。动画为 "h|w|wing|m/装扮号/动作号", 方向 5~7 用 1~3 的镜像
/// </summary>
public class DisplayGameObject
{
	public const int DRESS_COUNT = 4;
	public const int ACTION_COUNT = 13;
	private static readonly string[] DressPath = { "h", "w", "wing", "m" };

	public int Action;
	public int Direction;
	public int mCurrentDir;
	public int mCurrentFrame;
	public bool mEnd;
	public bool mForceLoad;
	public int[] mDress = new int[DRESS_COUNT];
	/// <summary>
	/// One animation is cached per dress layer and action. The cache is cleared whenever the loader
	/// or that dress changes, so no animation from an old path is reused.
	/// </summary>
	public DisplayAnim[][] mDressCache = new DisplayAnim[DRESS_COUNT][];
	public NetLoaderAnimation mLoader;
	public UISprite HpSprite;
	public tk2dSprite VipSprite;
	public Func<bool> Petrifaction;	// 石化时动画不动
	public Func<bool> PlayerHide;		// 被隐藏的玩家不画武器和翅膀

	private int mLastAction = -1;

	public DisplayGameObject()
	{
		for (int i = 0; i < DRESS_COUNT; i++)
		{
			mDressCache[i] = new DisplayAnim[ACTION_COUNT];
		}
	}

	public void set_loader(NetLoaderAnimation loader)
	{
		mLoader = loader;
		for (int i = 0; i < DRESS_COUNT; i++)
		{
			// Cached animations came from the previous loader, so they are dropped.
			Array.Clear(mDressCache[i], 0, ACTION_COUNT);
		}
	}

	public void dress(int type, int id)
	{
		if (type < 0 || type >= DRESS_COUNT)
		{
			return;
		}
		mDress[type] = id;
		Array.Clear(mDressCache[type], 0, ACTION_COUNT);
	}

	public int isDress(int type)
	{
		return (type >= 0 && type < DRESS_COUNT) ? mDress[type] : 0;
	}

	DisplayAnim GetAnim(int type, int action)
	{
		// A dress id of 0 or below means the layer is not worn, so no animation is returned.
		if (mDress[type] <= 0 || mLoader == null || action < 0 || action >= ACTION_COUNT)
		{
			return null;
		}
		DisplayAnim anim = mDressCache[type][action];
		if (anim == null)
		{
			// Example: weapon dress 305 with action 4 loads "w/305/4". The entry is cached even
			// before its data arrives.
			anim = mLoader.LoadAnim(DressPath[type] + "/" + mDress[type] + "/" + action, false);
			anim.mForceLoad = mForceLoad;
			mDressCache[type][action] = anim;
		}
		return anim;
	}

	/// <summary>当前动作的帧数: 衣服动画的帧数, 没有动画数据时用各动作的常用帧数</summary>
	int FrameCount()
	{
		DisplayAnim anim = GetAnim(0, Action);
		if (anim != null && anim.mFrameCount > 0)
		{
			return anim.mFrameCount;
		}
		switch (Action)
		{
		case 1:
		case 10:
		case 12:
			return 12;		// 走一步的 tick 数
		case 7:
			return 10;
		default:
			return 8;
		}
	}

	public void next()
	{
		if (Petrifaction != null && Petrifaction())
		{
			return;
		}
		if (Action != mLastAction)
		{
			mLastAction = Action;
			// Set to -1 so the increment below starts a new action at frame 0.
			mCurrentFrame = -1;
		}
		mCurrentDir = Direction;
		mEnd = false;
		mCurrentFrame++;
		int count = FrameCount();
		if (mCurrentFrame >= count)
		{
			mEnd = true;
			// Action 7 holds its last frame and every other action loops to 0. mEnd stays true
			// only for this one tick.
			mCurrentFrame = (Action == 7) ? count - 1 : 0;	// 死亡停在最后一帧
		}
	}

	public void reset()
	{
		mCurrentFrame = 0;
		mEnd = false;
	}

	public void draw(int color, tk2dSprite cloth, tk2dSprite weapon, tk2dSprite wing, tk2dSprite mount, int object_type)
	{
		Color c = Color.white;
		// The ones digit of color picks the tint, and a value of 10 or more adds occlusion.
		// Example: 15 gives alpha 0.5 × 0.6 = 0.3.
		switch (color % 10)
		{
		case 2:
			c = new Color(0.4f, 1f, 0.4f, 1f);		// 中毒
			break;
		case 5:
			c.a = 0.5f;								// 隐身
			break;
		case 6:
			c = new Color(0.5f, 0.5f, 0.5f, 1f);	// 石化
			break;
		}
		if (color >= 10)
		{
			c.a *= 0.6f;							// 被地图遮挡
		}
		DrawLayer(0, cloth, c);
		if (object_type == 501 || object_type == 999)
		{
			bool show = cloth != null && cloth.gameObject.activeSelf && (PlayerHide == null || !PlayerHide());
			if (weapon != null && isDress(1) > 0)
			{
				// The weapon is hidden during actions 11 and 12, the actions the player switches
				// to when mounted.
				weapon.gameObject.SetActive(show && Action != 11 && Action != 12);
				DrawLayer(1, weapon, c);
			}
			if (wing != null && isDress(2) > 0)
			{
				wing.gameObject.SetActive(show);
				DrawLayer(2, wing, c);
			}
			DrawLayer(3, mount, c);
		}
	}

	void DrawLayer(int type, tk2dSprite sprite, Color c)
	{
		DisplayAnim anim = GetAnim(type, Action);
		if (sprite == null || anim == null)
		{
			return;
		}
		if (DrawFrame(sprite, anim, mCurrentDir, mCurrentFrame, true))
		{
			sprite.color = c;
		}
	}

	/// <summary>
	/// 把动画的一帧设到精灵上, 方向 5~7 水平镜像; byOffset 时按帧的偏移摆放精灵 (精灵是对象的子节点)。
	/// 动画还没载入时返回 false
	/// </summary>
	public static bool DrawFrame(tk2dSprite sprite, DisplayAnim anim, int dir, int frame, bool byOffset)
	{
		if (sprite == null || anim == null)
		{
			return false;
		}
		tk2dSpriteCollectionData data = anim.GetGameObject();
		int index = anim.GetIndex(dir, frame);
		if (data == null || index < 0)
		{
			return false;
		}
		if (sprite.Collection != data)
		{
			sprite.Collection = data;
		}
		sprite.SetSprite(index);
		// Animations with 5 or fewer directions are never flipped.
		bool mirror = dir > 4 && anim.mDirCount > 5;
		Vector3 scale = sprite.transform.localScale;
		scale.x = mirror ? -Mathf.Abs(scale.x) : Mathf.Abs(scale.x);
		sprite.transform.localScale = scale;
		if (byOffset && anim.mVDD != null)
		{
			int px = anim.mVDD.getPX(index);
			int py = anim.mVDD.getPy(index);
			// A mirrored frame measures its offset from the other side of the 48-pixel cell, so px
			// 10 becomes 38. py is negated.
			sprite.transform.localPosition = new Vector3(mirror ? 48 - px : px, -py, sprite.transform.localPosition.z);
		}
		return true;
	}

	public bool MyHitTest(int x, int y)
	{
		DisplayAnim anim = GetAnim(0, Action);
		if (anim != null && anim.mVDD != null)
		{
			int index = anim.GetIndex(mCurrentDir, mCurrentFrame);
			int w = anim.mVDD.getWidth(index);
			int h = anim.mVDD.getHeight(index);
			if (w > 0 && h > 0)
			{
				int px = anim.mVDD.getPX(index);
				int py = anim.mVDD.getPy(index);
				return x >= px && x < px + w && y >= py && y < py + h;
			}
		}
		// The fallback box is 48 wide and spans y from -64 up to 32.
		return x >= 0 && x < 48 && y >= -64 && y < 32;	// 没有帧数据时: 所在格子向上两格高
	}

	public void DestroyTheEnd()
	{
		for (int i = 0; i < DRESS_COUNT; i++)
		{
			Array.Clear(mDressCache[i], 0, ACTION_COUNT);
		}
		mLoader = null;
		HpSprite = null;
		VipSprite = null;
		Petrifaction = null;
		PlayerHide = null;
	}
}
