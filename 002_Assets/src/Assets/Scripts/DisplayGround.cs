/*
 * Runs the on-map display for the main camera. A MAPDATALOADOK event of type VDMLOADOK, arriving
 * while this object is DisplayMap.mGround, passes the map data to DisplayMap.TheInit; TheInit here
 * records the map, clears the map-change flags, refreshes the experience display and sets initflag
 * to 2. While initflag is 2, Update advances the main character and the other players by a
 * millisecond tick, lets DisplayMap update, renders the objects and centres the camera on the
 * focus rectangle. CleanMap and DestroyTheEnd remove connection points and safe areas and lower
 * initflag.
 */
using System.Collections.Generic;
using UnityEngine;
using GarteRel;

/// <summary>
/// 主摄像机上的地图: 收到地图数据 (NetLoaderMapData 发出 MAPDATALOADOK) 后交给 DisplayMap.TheInit (地图出来, 关掉加载界面),
/// 之后每帧推进主角和地图上的对象、画出它们, 摄像机跟着主角; 管理地图连接点和安全区的显示对象。
/// initflag: 0 未进地图, 1 换地图中, 2 地图可用
/// </summary>
public class DisplayGround : MonoBehaviour
{
	public LeftTopController _LeftTopController;
	public ExpControl EXP;
	public DisplayObjectConn mMapConnPrefab;
	public DisplayObjectSafeArea mSafeareaPrefab;

	public int initflag;
	public bool isingame;
	public int ExpSave;
	public int mExpNext;
	public DisplayMapData mMapData;

	private List<DisplayObjectConn> mMapConns = new List<DisplayObjectConn>();
	private List<DisplayObjectSafeArea> mSafeareas = new List<DisplayObjectSafeArea>();

	void Awake()
	{
		// Subscribed in Awake and removed in OnDestroy, so the event never calls a destroyed
		// ground.
		GarteRelEvent.MAPDATALOADOK += processMapDataLoadOK;
	}

	void OnDestroy()
	{
		GarteRelEvent.MAPDATALOADOK -= processMapDataLoadOK;
	}

	void processMapDataLoadOK(object param)
	{
		Msgparam msg = param as Msgparam;
		// Other listeners may receive the same event; the mGround check lets only the current
		// ground act on it.
		if (msg != null && msg.msgType == GarteRelEvent.VDMLOADOK && DisplayMap.mGround == this)
		{
			DisplayMap.TheInit((DisplayMapData)msg.param);
		}
	}

	public void TheInit(DisplayMapData mapdata)
	{
		mMapData = mapdata;
		DisplayMap.mLogicWidth = mapdata.mLogicWidth;
		DisplayMap.mLogicHeight = mapdata.mLogicHeight;
		DisplayMap.ChangeMapLoading = false;
		//换地图时 GameMsgReceive 让主角停手 (mIsStopDoingSth), 新地图出来了就可以再打怪、挂机
		DisplayMap.mIsStopDoingSth = false;
		initflag = 2;
		isingame = true;
		ExpSave = -1;
		mExpNext = Global.mInterClient.mMainCharacter.mExperienceNext;
		EXP.ExpUpdate();
		EXP.HP_MP_Update();
		//小地图上的地图名 (LittleMap 只在离开地图时清空它)
		Global.mUIReceive.GetComponent<UIMsgReceive>().littleMap.Label_MapName.text = Global.mInterClient.mMap.mName;
		//地图出来了: 关掉进游戏时的加载界面 (断线时 UIMsgReceive 以它判断地图是否已出现)
		Msgparam msg = new Msgparam();
		msg.msgType = UIMsg.m_UI_MESSAGE_DESTROY_LOADINGPANEL;
		Global.mUIReceive.SendMessage("uiToui", msg);
	}

	/// <summary>像素坐标 (x, y) 是否在摄像机看得到的范围 (多留一格)</summary>
	public static bool isInMap(int x, int y)
	{
		// The view is widened by one tile on each side; with mFocusX 100 and mWidth 800, x from 52
		// to 948 counts as visible.
		return x >= DisplayMap.mFocusX - 48 && x <= DisplayMap.mFocusX + DisplayMap.mWidth + 48
			&& y >= DisplayMap.mFocusY - 32 && y <= DisplayMap.mFocusY + DisplayMap.mHeight + 32;
	}

	public void CreateMapConn(string desname, int x, int y)
	{
		DisplayObjectConn conn = (DisplayObjectConn)Instantiate(mMapConnPrefab);
		conn.transform.parent = Global.mGameReceive.transform;
		conn.transform.localScale = Vector3.one;
		// Tile coordinates become pixels (48 by 32) with y negated, matching how effects are
		// placed.
		conn.transform.localPosition = new Vector3(x * 48, -y * 32, -0.5f);
		conn.gameObject.SetActive(true);
		conn.SetMapConnData(desname, x, y);
		mMapConns.Add(conn);
	}

	public void CreateSafearea(int size, int x, int y)
	{
		DisplayObjectSafeArea area = (DisplayObjectSafeArea)Instantiate(mSafeareaPrefab);
		area.transform.parent = Global.mGameReceive.transform;
		area.transform.localScale = Vector3.one;
		// Unlike connection points, a safe area stays at the origin and gets its size and tile
		// only through SetSafeareaData.
		area.transform.localPosition = Vector3.zero;
		area.gameObject.SetActive(true);
		area.SetSafeareaData(size, x, y);
		mSafeareas.Add(area);
	}

	/// <summary>离开地图: 去掉连接点和安全区</summary>
	public void CleanMap()
	{
		foreach (DisplayObjectConn conn in mMapConns)
		{
			// The null check skips entries that were already destroyed, which Unity's == reports
			// as null.
			if (conn != null)
			{
				Destroy(conn.gameObject);
			}
		}
		mMapConns.Clear();
		foreach (DisplayObjectSafeArea area in mSafeareas)
		{
			if (area != null)
			{
				Destroy(area.gameObject);
			}
		}
		mSafeareas.Clear();
		mMapData = null;
		// Only a ready map drops to 1; a ground that never loaded stays at 0.
		if (initflag == 2)
		{
			initflag = 1;
		}
	}

	public void DestroyTheEnd()
	{
		// CleanMap may have set initflag to 1, so it is forced to 0 afterwards to mean that no map
		// is loaded.
		CleanMap();
		initflag = 0;
		isingame = false;
	}

	void Update()
	{
		if (initflag != 2 || DisplayMap.mTarget == null || DisplayMap.mLayerMid == null)
		{
			return;
		}
		// The tick is milliseconds since DisplayMap.mTick; Time.time 12.5 with mTick 10 gives
		// 2500.
		int tick = (int)((Time.time - DisplayMap.mTick) * 1000);
		// The main character is advanced first and on its own, and the loop below skips it.
		DisplayMap.mTarget.update_main(tick);
		// The object list is copied so that updates which add or remove objects don't break the
		// iteration.
		List<DisplayPixesObject> objs = new List<DisplayPixesObject>(DisplayMap.mLayerMid.mObjs);
		foreach (DisplayPixesObject obj in objs)
		{
			DisplayObjectPlayer player = obj as DisplayObjectPlayer;
			if (player != null && player != DisplayMap.mTarget && player.mPlayer != null)
			{
				// Players without mPlayer data are neither updated nor rendered, while non-player
				// objects are only rendered.
				player.ObjUpdate(tick);
			}
		}
		DisplayMap.TheUpdate();
		// The render focus is fixed after DisplayMap.TheUpdate, so every object drawn this frame
		// uses the same focus.
		DisplayMap.mRenderFocusX = DisplayMap.mFocusX;
		DisplayMap.mRenderFocusY = DisplayMap.mFocusY;
		foreach (DisplayPixesObject obj in objs)
		{
			DisplayObjectPlayer player = obj as DisplayObjectPlayer;
			if (obj != null && (player == null || player.mPlayer != null))
			{
				obj.render();
			}
		}
		// The centre of the view rectangle in Game-local coordinates, with y negated, is converted
		// to world space; the camera keeps its own z.
		Vector3 center = new Vector3(DisplayMap.mFocusX + DisplayMap.mWidth / 2f, -(DisplayMap.mFocusY + DisplayMap.mHeight / 2f), 0f);
		Vector3 pos = Global.mGameReceive.transform.TransformPoint(center);
		transform.position = new Vector3(pos.x, pos.y, transform.position.z);
	}
}
