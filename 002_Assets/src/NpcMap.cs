/*
 * Runs the map window, which switches between a current-map tab and a world-map tab and rebuilds
 * the map display each time. LoadNpcMap is the shared rebuild step. Start (through ClickCurMap),
 * both tab handlers and LoadMapFile call it; it tears down the previous prefab instance and list
 * entries before cloning a fresh one. When the shown map is the player's own, GetNpcName fills a
 * scrolling list with one button per mini-map NPC and per map exit, each with its UIButtonMessage
 * target set to this object. GotoFindTarget takes such a button as sender, matches its name
 * against Global.mInterClient.mMap, calls DisplayMap.mTarget.Goto and records the destination in
 * DisplayMap's static fields.
 */
using System;
using System.Collections.Generic;
using InterMsg;
using UnityEngine;

public class NpcMap : MonoBehaviour
{
	public NpcNameData mNpcName;

	public NpcMapData mNpcMapPref;

	public DisplayObjectNpcMap mDisplayNpcMap;

	public GameObject mNpcNameList;

	public GameObject mMapList;

	public GameObject mSelect;

	private XmlDataParse _xmlDataParse;

	public UISprite mCurMapBtnSp;

	public UISprite mWorldMapBtnSp;

	/// <summary>
	/// Live clone of mNpcMapPref. LoadNpcMap destroys and nulls it before cloning the next, so this
	/// code keeps at most one at a time.
	/// </summary>
	private NpcMapData mNpcMap;

	public Transform mItemPanelTran;

	public GameObject mWorldBoxColGo;

	public Transform mLineTran;

	public GameObject mCentreLine;

	public bool mChangeMap = true;

	private void Start()
	{
        mSelect.SetActive(false);
        // Requires a scene object named "Game", because GetComponent is called directly on the
        // Find result.
        _xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
		// Opens on the current-map tab, so the first view is the player's own map with its NPC
		// list.
		ClickCurMap();
	}

	private void Update()
	{
	}

	/// <summary>
	/// A state of 1 shows the world map with the world-box collider on; any other value shows the
	/// single map named by mapfile_name. Old assets are released first, with MINMAP unloads before
	/// destroy and Resources.UnloadUnusedAssets after it, so the new prefab loads after the
	/// previous display is gone.
	/// </summary>
	public void LoadNpcMap(int state, string mapfile_name = "")
	{
		AssetManager.Instance().UnloadByTypeAndKeyword(TaskType.MINMAP, string.Empty);
		if (mNpcMap != null)
		{
			DisplayObjectNpcMap component = mNpcMap.GetComponent<DisplayObjectNpcMap>();
			if (component != null)
			{
				component.DestroyTheEnd();
			}
			UnityEngine.Object.Destroy(mNpcMap.gameObject);
			mNpcMap = null;
		}
		// mSelect sits under the same parent as the name entries, so it is skipped to keep the one
		// highlight object alive across reloads.
		foreach (Transform item in mNpcNameList.transform)
		{
			if (item.gameObject != mSelect)
			{
				UnityEngine.Object.Destroy(item.gameObject);
			}
		}
		foreach (Transform item2 in mItemPanelTran)
		{
			UnityEngine.Object.Destroy(item2.gameObject);
		}
		Resources.UnloadUnusedAssets();
        mNpcMap = (NpcMapData)UnityEngine.Object.Instantiate(mNpcMapPref);
		mNpcMap.transform.parent = mMapList.transform;
		// The list is draggable, so its position and clip window are reset so a freshly filled
		// list starts at its top.
		mNpcNameList.transform.localPosition = new Vector3(398f, 185f, -2f);
		UIPanel component2 = mNpcNameList.GetComponent<UIPanel>();
		component2.clipRange = new Vector4(25f, -241f, 300f, 536f);
		// Puts the highlight at the first entry's slot (y = 0); it stays hidden until a click in
		// GotoFindTarget shows it.
		mSelect.transform.localPosition = new Vector3(0f, 0f, -6f);
		mDisplayNpcMap = mNpcMap.GetComponent<DisplayObjectNpcMap>();
		if (state == 1)
		{
			mWorldBoxColGo.SetActive(true);
		}
		else
		{
			mWorldBoxColGo.SetActive(false);
		}
		if (mDisplayNpcMap != null)
		{
			mDisplayNpcMap.ShowMap(state, mapfile_name);
		}
		// The NPC and exit list comes from the client's current map data, so it is built only when
		// that map is the one shown. Opening another file through LoadMapFile leaves the list
		// empty.
		if (state == 0 && mapfile_name == Global.mInterClient.mMap.mMapFile)
		{
			GetNpcName();
		}
	}

	/// <summary>
	/// NPCs come first, then exits labelled with their destination map, all on one running index 75
	/// units apart. For example, 3 NPCs and 2 exits sit at y = 0, -75, -150, -225, -300. Dragging
	/// is turned off when there are 7 or fewer entries.
	/// </summary>
	public void GetNpcName()
	{
		int num = 0;
		foreach (InterMapMiniNpc item in Global.mInterClient.mMap.mMiniNpc)
		{
			NpcNameData npcNameData = (NpcNameData)UnityEngine.Object.Instantiate(mNpcName);
			npcNameData.transform.parent = mNpcNameList.transform;
			UIButtonMessage component = npcNameData.gameObject.GetComponent<UIButtonMessage>();
			component.target = base.gameObject;
			npcNameData.SetName(item.mNpcName);
			npcNameData.transform.localPosition = new Vector3(0f, -75 * num, -5f);
			// Setting transform.parent keeps the world scale, so the local scale is reset to one
			// afterwards.
			npcNameData.transform.localScale = Vector3.one;
			num++;
		}
		foreach (InterMapConn item2 in Global.mInterClient.mMap.mConn)
		{
			NpcNameData npcNameData2 = (NpcNameData)UnityEngine.Object.Instantiate(mNpcName);
			npcNameData2.transform.parent = mNpcNameList.transform;
			UIButtonMessage component2 = npcNameData2.gameObject.GetComponent<UIButtonMessage>();
			component2.target = base.gameObject;
			npcNameData2.SetName(item2.mDesMapName);
			npcNameData2.transform.localPosition = new Vector3(0f, -75 * num, -5f);
			npcNameData2.transform.localScale = Vector3.one;
			num++;
		}
		UIDraggablePanel component3 = mNpcNameList.GetComponent<UIDraggablePanel>();
		if (Global.mInterClient.mMap.mMiniNpc.Count + Global.mInterClient.mMap.mConn.Count <= 7)
		{
			component3.enabled = false;
		}
		else
		{
			component3.enabled = true;
		}
	}

	public void CloseNpcMapUI()
	{
	}

	/// <summary>
	/// NPC names are searched before exit names, so a name shared by both resolves to the NPC. An
	/// NPC's tile goes through DisplayMap.FindNpcPointHandle. An exit's from-tile is nudged 3
	/// toward the character on each axis where the character is more than 3 away. For example, exit
	/// x 50 with the character at 60 gives 53, and with the character at 52 it stays 50.
	/// </summary>
	public void GotoFindTarget(GameObject sender)
	{
		if (!(sender != null))
		{
			return;
		}
		mSelect.SetActive(true);
		mSelect.transform.localPosition = sender.transform.localPosition;
		// Any click on an entry clears these auto-fight fields, even when the name then matches
		// nothing.
		DisplayMap.mAutoFightState = 0;
		DisplayMap.mStartAutoFight = false;
		NpcNameData component = sender.GetComponent<NpcNameData>();
		foreach (InterMapMiniNpc item in Global.mInterClient.mMap.mMiniNpc)
		{
			if (item.mNpcName == component.mNpcName)
			{
				DisplayMap.mLastFindTargetName = item.mNpcName;
				Vector2 vector = DisplayMap.FindNpcPointHandle(item.mX, item.mY);
				DisplayMap.mTarget.Goto((int)vector.x, (int)vector.y);
				DisplayMap.mLastFindMapX = (int)vector.x;
				DisplayMap.mLastFindMapY = (int)vector.y;
				if (mDisplayNpcMap != null)
				{
					mDisplayNpcMap.ClickNPCItem(component.mNpcName, vector);
				}
				return;
			}
		}
		foreach (InterMapConn item2 in Global.mInterClient.mMap.mConn)
		{
			if (!(item2.mDesMapName == component.mNpcName))
			{
				continue;
			}
			DisplayMap.mLastFindTargetName = item2.mDesMapName;
			Vector2 vector2 = new Vector2(item2.mFromX, item2.mFromY);
			if (DisplayMap.mTarget != null)
			{
				if (DisplayMap.mTarget.mLogicPositionX > vector2.x + 3f)
				{
					vector2.x += 3f;
				}
				else if (DisplayMap.mTarget.mLogicPositionX < vector2.x - 3f)
				{
					vector2.x -= 3f;
				}
				if (DisplayMap.mTarget.mLogicPositionY > vector2.y + 3f)
				{
					vector2.y += 3f;
				}
				else if (DisplayMap.mTarget.mLogicPositionY < vector2.y - 3f)
				{
					vector2.y -= 3f;
				}
			}
			DisplayMap.mLastFindMapX = (int)vector2.x;
			DisplayMap.mLastFindMapY = (int)vector2.y;
			DisplayMap.mTarget.Goto(DisplayMap.mLastFindMapX, DisplayMap.mLastFindMapY);
			if (mDisplayNpcMap != null)
			{
				// The map display gets the exit's unadjusted tile, while the character is sent to
				// the nudged one.
				mDisplayNpcMap.ClickNPCItem(component.mNpcName, new Vector2(item2.mFromX, item2.mFromY));
			}
			break;
		}
	}

	public void OtherClick()
	{
		GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
		msgparam.msgType = 12288;
		msgparam.param = base.gameObject;
		Global.mUIReceive.SendMessage("uiToui", msgparam);
	}

	private void PlaySound()
	{
		Global.OpenCloseSound();
	}

	/// <summary>
	/// The sender GameObject's name is used as the map file name, and that map is opened as a
	/// single map (state 0).
	/// </summary>
	private void LoadMapFile(GameObject sender)
	{
		if (sender != null)
		{
			mCentreLine.SetActive(true);
			LoadNpcMap(0, sender.name);
		}
	}

	/// <summary>
	/// Swaps the two tab sprites so the current-map tab shows as active, then reloads the player's
	/// own map file.
	/// </summary>
	private void ClickCurMap()
	{
		mCentreLine.SetActive(true);
		mWorldBoxColGo.SetActive(false);
		mCurMapBtnSp.spriteName = "biapqian_a";
		mCurMapBtnSp.MakePixelPerfect();
		mWorldMapBtnSp.spriteName = "biapqian_b";
		mWorldMapBtnSp.MakePixelPerfect();
		LoadNpcMap(0, Global.mInterClient.mMap.mMapFile);
	}

	/// <summary>
	/// Route lines and the PointLab and endPoint markers sit directly under mLineTran and mMapList,
	/// which LoadNpcMap's teardown does not clear. They are removed here before the world view
	/// loads with no file name.
	/// </summary>
	private void ClickWorldMap()
	{
		mSelect.SetActive(false);
		mCentreLine.SetActive(false);
		mWorldBoxColGo.SetActive(true);
		mCurMapBtnSp.spriteName = "biapqian_b";
		mCurMapBtnSp.MakePixelPerfect();
		mWorldMapBtnSp.spriteName = "biapqian_a";
		mWorldMapBtnSp.MakePixelPerfect();
		foreach (Transform item in mLineTran)
		{
			UnityEngine.Object.Destroy(item.gameObject);
		}
		foreach (Transform item2 in mMapList.transform)
		{
			if (item2.name == "PointLab" || item2.name == "endPoint")
			{
				UnityEngine.Object.Destroy(item2.gameObject);
			}
		}
		LoadNpcMap(1);
	}
}
