/*
 * Shows a map texture, either the mini map of one map or the world map, inside a UI panel, fits it
 * into a fixed box and places markers for the player, NPCs, connections, a destination and a
 * sampled route. ShowMap starts a coroutine that takes an asset bundle from the cache or downloads
 * it, hands the texture to SetTexture and rescales the panel; for the map the player is on it also
 * fills ItemPanel with markers. ClickNPCItem and ClickNpcMap turn a choice into a target cell,
 * store it in static DisplayMap fields and schedule ShowLine, which draws every third A* node
 * under LinePanel. Because the route, end point and label text live in DisplayMap statics, Start
 * can redraw them for a new instance, and Update clears them once the player stands with no route.
 */
using InterMsg;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 地图NPC寻点
/// </summary>
public class DisplayObjectNpcMap : DisplayPixesObject
{
    /// <summary>
    /// Marker positions are fractions of the map size measured from this widget's corner, so the
    /// top-left pivot set below is what lets x grow right and negated y grow down.
    /// </summary>
    public UITexture mNpcMap;
    /// <summary>
    /// Created only by LoadMiniMap when the shown map is the player's current map; until then
    /// UpdataPlayerPoint does nothing.
    /// </summary>
    private GameObject playerTrans;
    public GameObject mNameLabel;
    public GameObject mNpcPoint;
    public GameObject mPlayerPoint;
    public GameObject mMapConnPoint;
    /// <summary>
    /// Used as a probe: ClickNpcMap puts it at the touch's world position and reads localPosition
    /// back to get the click in the parent's space.
    /// </summary>
    public Transform mGetClickLocPos;
    /// <summary>
    /// Destination marker, created once from mPlayerPoint and afterwards hidden or shown again
    /// rather than rebuilt.
    /// </summary>
    public GameObject mEndPoint;
    /// <summary>
    /// When Start creates the label clone, this is replaced by that clone's UILabel, so an
    /// inspector value is not used afterwards.
    /// </summary>
    public UILabel mPosShow;
    /// <summary>
    /// Cached in Start; ClickNpcMap and the load coroutines use it and therefore need Start to have
    /// run first.
    /// </summary>
    private Transform MyTransform;
    /// <summary>
    /// Stays null until the first mini map load finds ItemPanel, and ClickNPCItem returns early
    /// while it is null.
    /// </summary>
    private Transform ItemMyTransform;
    /// <summary>
    /// Holds the route dots; Update compares its child count with DisplayMap.mNpcMapLinePosList to
    /// drop dots that no longer belong to the route.
    /// </summary>
    private Transform LineTransform;
    private XmlDataParse _xmlDataParse;

    /// <summary>
    /// 是否第一次加载小地图
    /// </summary>
    public bool mIsFirstLoad = true;
    /// <summary>
    /// 用于点击地图生成一个名字．随着地图收缩而收缩
    /// </summary>
    private GameObject mNameLab;

    /// <summary>
    /// 无需要碰撞
    /// </summary>
    public BoxCollider mXunluBoxCol;
    /// <summary>
    /// point的缩放值
    /// </summary>
    private float PointScale=14f;

    /// <summary>
    /// 小地图名称
    /// </summary>
    private string mMapFileName = string.Empty;

    #region 小地图player的坐标
    /// <summary>
    /// 生成玩家坐标定时器
    /// </summary>
    private int mUpdateTime = 0;
    #endregion

    #region 世界地图
    /// <summary>
    /// 字体大小
    /// </summary>
    private int mFontSet = 0;
    /// <summary>
    /// Used only when the UITexture has no material yet, to build one around the first texture.
    /// </summary>
    public Shader shader;
    #endregion

    /// <summary>
    /// Can be reached from a load coroutine before Start has filled mNpcMap, so it resolves the
    /// widget the same way Start does.
    /// </summary>
    public void SetTexture(Texture texture)
    {
        if (mNpcMap == null)
        {
            mNpcMap = GetComponent<UITexture>();
            mNpcMap.pivot = UIWidget.Pivot.TopLeft;
        }

        // The first call wraps the texture in a new material from shader; later calls only swap
        // the widget's texture and keep that material.
        if (mNpcMap.material == null)
        {
            Material mat = new Material(shader);

            mat.mainTexture = texture;

            mNpcMap.material = mat;
        }
        else
        {
            mNpcMap.mainTexture = texture;
        }
    }

    private void Start()
    {
        // Throws if no object named Game exists or it lacks XmlDataParse; later steps guard only
        // against a null component.
        _xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
        if (null == mNpcMap)
        {
            mNpcMap = GetComponent<UITexture>();
            mNpcMap.pivot = UIWidget.Pivot.TopLeft;
        }

        MyTransform = transform;

        // The clone is parented to this object's parent, not to this object, so it outlives this
        // component unless DestroyTheEnd removes it.
        mNameLab = (GameObject)Instantiate(mNameLabel);
        if (null != mNameLab)
        {
            mNameLab.name = "PointLab";
            mNameLab.transform.parent = MyTransform.parent;
            mNameLab.transform.localPosition = new Vector3(0, 0, -6);
            mNameLab.transform.localScale = new Vector3(20, 20, 1);

            mPosShow = mNameLab.GetComponent<UILabel>();
            mPosShow.text = string.Empty;
            mPosShow.color = Color.white;
        }

        // Kept under the same parent as the map so its localPosition can be compared directly with
        // MyTransform.localPosition.
        mGetClickLocPos = MyTransform.parent.FindChild("GetClickLocPos");
        if (null != mGetClickLocPos)
        {
            mGetClickLocPos.parent = MyTransform.parent;
            mGetClickLocPos.localPosition = new Vector3(0, 0, -6);
            mGetClickLocPos.localScale = new Vector3(1, 1, 1);

        }
        // Reparented to the shared parent so LoadMiniMap can copy the map's position and scale
        // onto it.
        LineTransform = MyTransform.parent.FindChild("LinePanel");
        LineTransform.parent = MyTransform.parent;
        NpcMap npcmapnew = null;
        if (_xmlDataParse != null && _xmlDataParse._UIMsgReceive != null && _xmlDataParse._UIMsgReceive.npcMapPanel != null)
        {
            npcmapnew = _xmlDataParse._UIMsgReceive.npcMapPanel.GetComponent<NpcMap>();
        }

        // Redraws a route kept from an earlier instance, but only when the NpcMap panel exists and
        // the shown map is the one the player is on.
        if (null != npcmapnew && mMapFileName == Global.mInterClient.mMap.mMapFile)
        {
            // The end point and its label come from values stored by the click handlers, and the
            // label sits 30 units above the marker.
            if (DisplayMap.mNpcMapLinePosList.Count > 0)
            {
                mPosShow.text = DisplayMap.mNpcPosShowText;
                mPosShow.transform.localPosition = new Vector3(DisplayMap.mNpcEndPoint.x, DisplayMap.mNpcEndPoint.y + 30, mPosShow.transform.localPosition.z);

                mEndPoint = (GameObject)Instantiate(mPlayerPoint);
                mEndPoint.name = "endPoint";
                mEndPoint.transform.parent = MyTransform.parent;
                mEndPoint.transform.localPosition = DisplayMap.mNpcEndPoint;
                mEndPoint.transform.localScale = new Vector3(15, 15, 1);
            }
            for (int i = 0; i < DisplayMap.mNpcMapLinePosList.Count; i++)
            {
                Vector2 mlinenewpt = new Vector2(0, 0);
                // The 48 and 32 cancel, leaving cell / logic size; with mLogicWidth 200, cell x 50
                // gives 0.25, a quarter of the way across the panel.
                mlinenewpt.x = DisplayMap.mNpcMapLinePosList[i].x * 48f / (DisplayMap.mLogicWidth * 48f);
                mlinenewpt.y = DisplayMap.mNpcMapLinePosList[i].y * 32f / (DisplayMap.mLogicHeight * 32f);
                GameObject mlinenew = (GameObject)Instantiate(mPlayerPoint);
                mlinenew.transform.parent = LineTransform;
                mlinenew.transform.localPosition = new Vector3(mlinenewpt.x, -mlinenewpt.y, -3f);
                mlinenew.transform.localScale = new Vector3(0.012787724f, 0.018761726f, 1);

            }

        }

    }

    private void Update()
    {
        // Once the player stands still and the route list is empty, the destination text, end
        // marker and every dot are cleared.
        if (null != DisplayMap.mTarget && DisplayMap.mTarget.mState == (int)ObjectState.eStand && DisplayMap.mNpcMapLinePosList.Count == 0)
        {
            mPosShow.text = string.Empty;
            if (null != mEndPoint)
            {
                mEndPoint.SetActive(false);
            }

            if (LineTransform.childCount > 0)
            {
                foreach (Transform child in LineTransform)
                {
                    Destroy(child.gameObject);
                }
            }
        }

        // Removes dots from the front of LinePanel until its count no longer exceeds the stored
        // route length.
        if (LineTransform.childCount > DisplayMap.mNpcMapLinePosList.Count)
        {
            int PathaPT = LineTransform.childCount - DisplayMap.mNpcMapLinePosList.Count;
            for (int i = 0; i < PathaPT; i++)
            {
                if (i < LineTransform.childCount)
                {
                    Destroy(LineTransform.GetChild(i).gameObject);
                }
            }

        }

        // Truncating each frame to whole ms drops the fraction: at 60 fps a frame adds 16, so
        // about 75 frames pass before the player marker moves.
        mUpdateTime += (int)(Time.deltaTime * 1000);
        if (mUpdateTime < 1200)
        {
            return;
        }
        mUpdateTime = 0;

        UpdataPlayerPoint();
    }

    /// <summary>
    /// 销毁名字锚点
    /// </summary>
    public void DestroyTheEnd()
    {
        if (null != mNameLab)
        {
            Destroy(mNameLab);
            mNameLab = null;
        }
    }

    /// <summary>
    /// 更新小地图上玩家的位置
    /// </summary>
    public void UpdataPlayerPoint()
    {
        // The pixel position divides by the map's pixel size, 48 per cell across and 32 down;
        // pixel x 4800 on a 200-cell map gives 4800 / 9600 = 0.5.
        if (null != playerTrans)
        {
            Vector2 playerpt = new Vector2(0, 0);
            playerpt.x = DisplayMap.mTarget.mPixelPositionX / (DisplayMap.mLogicWidth * 48f);
            playerpt.y = DisplayMap.mTarget.mPixelPositionY / (DisplayMap.mLogicHeight * 32f);
            playerTrans.transform.localPosition = new Vector3(playerpt.x, -playerpt.y, -5);
        }
    }

    /// <summary>
    /// state 0 小地图，１为　世界地图
    /// </summary>
    public void ShowMap(int state, string mapfile_name = "")
    {
        // 0 loads the mini map, 1 the world map, and any other value does nothing. An empty file
        // name keeps the map shown last. Stopping by name before starting means a repeated call
        // restarts the load instead of running two at once.
        switch (state)
        {
            case 0:
                if (!string.IsNullOrEmpty(mapfile_name))
                {
                    mMapFileName = mapfile_name;
                }
                // The collider is on for the mini map and off for the world map.
                mXunluBoxCol.enabled = true;
                StopCoroutine("LoadMiniMap");
                StartCoroutine("LoadMiniMap");
                break;
            case 1:
                mXunluBoxCol.enabled = false;
                StopCoroutine("LoadWorldMap");
                StartCoroutine("LoadWorldMap");
                break;
        }
    }

    /// <summary>
    /// 显示小地图
    /// </summary>
    private IEnumerator LoadMiniMap()
    {
        // Waits 0.2 seconds before loading.
        yield return new WaitForSeconds(0.2f);
        WWW www = null;
        string mapFile = string.Empty;
        // The cache key is the asset-relative path, so a bundle downloaded once is reused by later
        // loads of the same map.
        string key = "mm/" + mMapFileName + ".af";
        mapFile = Global.ASSERT_PATH + "mm/" + mMapFileName + ".af";

        AssetBundle assetbund = AssetManager.GetAssetFromCache(key);
        if (assetbund == null)
        {
            www = new WWW(mapFile);
            yield return www;

            // If the download fails the coroutine ends and the previous texture and markers stay
            // in place.
            if (!Global.IsError(mapFile, www))
            {
                assetbund = www.assetBundle;
                AssetManager.AddToCache(key, assetbund, TaskType.MINMAP);
            }
            else
            {
                yield break;
            }
        }

        // A bundle whose main asset is not a Texture ends the load without any change.
        Texture bid = assetbund.mainAsset as Texture;
        if (null == bid)
        {
            yield break;
        }

        mIsFirstLoad = false;
        SetTexture(bid);
        // Fits the texture into a 782 x 533 box. A 1024 x 512 texture gives widthPer 0.764 and
        // heightPer 1.041, so the width fills 782, the height becomes 391 and the map moves down
        // (533 - 391) / 2 = 71 to sit centred.
        int width = (int)mNpcMap.material.mainTexture.width;
        int height = (int)mNpcMap.material.mainTexture.height;
        float widthPer = 782f / width;
        float heightPer = 533f / height;
        float space = 0;
        if (widthPer < heightPer)
        {
            space = (533f - height * widthPer) / 2f;
            MyTransform.localPosition = new Vector3(0, -space, 0);
            MyTransform.localScale = new Vector3(782, height * widthPer, 1);
        }
        else
        {
            space = (782 - width * heightPer) / 2f;
            MyTransform.localPosition = new Vector3(space, 0, 0);
            MyTransform.localScale = new Vector3(width * heightPer, 533, 1);
        }
        // ItemPanel and LinePanel take the map's position and scale, so markers placed at 0..1
        // fractions stretch onto the drawn texture.
        ItemMyTransform = MyTransform.parent.FindChild("ItemPanel");
        ItemMyTransform.parent = MyTransform.parent;
        ItemMyTransform.localPosition = LineTransform.localPosition = MyTransform.localPosition;
        ItemMyTransform.localScale = LineTransform.localScale = MyTransform.localScale;
        // Markers are built only for the player's current map, since positions come from the live
        // map data and the player's pixel position.
        if (Global.mInterClient.mMap.mMapFile == mMapFileName)
        {
            playerTrans = (GameObject)Instantiate(mPlayerPoint);
            playerTrans.transform.parent = ItemMyTransform;
            Vector2 playerPt = new Vector2(0, 0);
            playerPt.x = DisplayMap.mTarget.mPixelPositionX / (DisplayMap.mLogicWidth * 48f);
            playerPt.y = DisplayMap.mTarget.mPixelPositionY / (DisplayMap.mLogicHeight * 32f);
            playerTrans.transform.localPosition = new Vector3(playerPt.x, -playerPt.y, -5);
            // Dividing by the texture size offsets the parent's large scale; with the example
            // above a marker ends up about 14 x 0.764 ≈ 10.7 units wide.
            playerTrans.transform.localScale = new Vector3(PointScale / width, PointScale / height, 1);

            foreach (InterMapMiniNpc mininpc in Global.mInterClient.mMap.mMiniNpc)
            {
                Vector2 npcNewPoint = new Vector2(0, 0);
                // NPC cells become fractions the same way as route points, and y is negated below
                // so it grows downward from the top edge.
                npcNewPoint.x = mininpc.mX * 48f / (DisplayMap.mLogicWidth * 48f);
                npcNewPoint.y = mininpc.mY * 32f / (DisplayMap.mLogicHeight * 32f);

                GameObject npcPoint = (GameObject)Instantiate(mNpcPoint);
                npcPoint.transform.parent = ItemMyTransform;
                npcPoint.transform.localPosition = new Vector3(npcNewPoint.x, -npcNewPoint.y, -1);
                npcPoint.transform.localScale = new Vector3(PointScale / width, PointScale / height, 1);

                GameObject labelObj = (GameObject)Instantiate(mNameLabel);
                UILabel label = labelObj.GetComponent<UILabel>();
                labelObj.transform.parent = ItemMyTransform;
                // The fixed offset raises each name above its marker in the panel's normalized
                // space.
                labelObj.transform.localPosition = new Vector3(npcNewPoint.x, -npcNewPoint.y + 0.03836317f, -5f);
                label.transform.localScale = new Vector3(16f / width, 16f / height, 1);
                label.text = mininpc.mNpcName;
                label.color = Color.green;
            }

            // 传送阵的画点排列
            foreach (InterMapConn miniconn in Global.mInterClient.mMap.mConn)
            {
                Vector2 npcNewPoint = new Vector2(0, 0);
                npcNewPoint.x = miniconn.mFromX * 48f / (DisplayMap.mLogicWidth * 48f);
                npcNewPoint.y = miniconn.mFromY * 32f / (DisplayMap.mLogicHeight * 32f);

                GameObject npcPoint = (GameObject)Instantiate(mMapConnPoint);
                npcPoint.transform.parent = ItemMyTransform;
                npcPoint.transform.localPosition = new Vector3(npcNewPoint.x, -npcNewPoint.y, -1);
                npcPoint.transform.localScale = new Vector3(PointScale / width, PointScale / height, 1);

                GameObject labelObj = (GameObject)Instantiate(mNameLabel);
                UILabel label = labelObj.GetComponent<UILabel>();
                labelObj.transform.parent = ItemMyTransform;
                labelObj.transform.localPosition = new Vector3(npcNewPoint.x, -npcNewPoint.y + 0.03836317f, -5f);
                labelObj.transform.localScale = new Vector3(16f / width, 16f / height, 1);
                label.text = miniconn.mDesMapName;
                label.color = Color.white;

            }
        }

        // Only a bundle downloaded during this run is released here; a bundle taken from the cache
        // has www null and is left alone.
        if (null != www)
        {
            AssetManager.UnloadAssetBundle(www.assetBundle);
        }
    }

    /// <summary>
    /// 显示世界地图
    /// </summary>
    private IEnumerator LoadWorldMap()
    {

        // Same flow as LoadMiniMap with a 1040 x 533 box and the world bundle, but no player or
        // NPC markers are created.
        yield return new WaitForSeconds(0.2f);
        string key = "mm/world.af";
        WWW www = null;
        string mapFile = Global.ASSERT_PATH + key;

        AssetBundle asset = AssetManager.GetAssetFromCache(key);

        if (asset == null)
        {
            www = new WWW(mapFile);
            yield return www;

            if (!Global.IsError(mapFile, www))
            {
                asset = www.assetBundle;
                AssetManager.AddToCache(key, asset, TaskType.MINMAP);
            }
            else
            {
                yield break;
            }
        }

        Texture bid = asset.mainAsset as Texture;
        if (null != bid)
        {
            mIsFirstLoad = false;
            SetTexture(bid);
            int width = (int)mNpcMap.material.mainTexture.width;
            int height = (int)mNpcMap.material.mainTexture.height;
            // The wider box only changes the fit ratios; a 2080 x 533 texture gives 0.5 and 1.0,
            // so the width fills 1040 and the height becomes 266.5.
            float widthPer = 1040f / width;
            float heightPer = 533f / height;
            float space = 0;
            if (widthPer < heightPer)
            {
                space = (533f - height * widthPer) / 2f;
                MyTransform.localPosition = new Vector3(0, -space, 0);
                MyTransform.localScale = new Vector3(1040, height * widthPer, 1);
            }
            else
            {
                space = (1040 - width * heightPer) / 2f;
                MyTransform.localPosition = new Vector3(space, 0, 0);
                MyTransform.localScale = new Vector3(width * heightPer, 533, 1);
            }
        }

        if (null != www)
        {
            AssetManager.UnloadAssetBundle(www.assetBundle);
        }
    }

    /// <summary>
    /// 查找NPC 所在的位置　以及路线。
    /// </summary>
    public void ClickNPCItem(string npc_name, Vector2 npcpoint_v2)
    {
        // Does nothing until a mini map has been loaded, because ItemPanel and LinePanel are
        // needed for lookup and drawing.
        if (null == ItemMyTransform || null == LineTransform)
        {
            return;
        }
        foreach (Transform child in ItemMyTransform)
        {
            UILabel lab = child.GetComponent<UILabel>();

            if (lab != null)
            {
                // The first label whose text equals the name wins; NPC and connection labels are
                // searched alike.
                if (lab.text == npc_name)
                {
                    if (null == mEndPoint)
                    {
                        mEndPoint = (GameObject)Instantiate(mPlayerPoint);
                        mEndPoint.name = "endPoint";
                        mEndPoint.transform.parent = MyTransform.parent;
                        mEndPoint.transform.localScale = new Vector3(15, 15, 1);
                    }
                    else
                    {
                        mEndPoint.SetActive(true);
                    }
                    // Stores the target in DisplayMap and clears auto fight. Unlike ClickNpcMap,
                    // it calls no pathfinding routine here, and ShowLine draws whatever A* path
                    // the player's target then has.
                    DisplayMap.mIsCrossAuto = true;

                    DisplayMap.mLastFindMap = Global.mInterClient.mMap.mMap_ID;
                    DisplayMap.mLastFindTargetName = npc_name;

                    DisplayMap.mAutoFightState = Const.AUTO_FIGHT_STATE_NONE;
                    DisplayMap.mStartAutoFight = false;

                    Vector3 clickNpc = lab.transform.position;

                    // The old route is wiped before the new one is drawn, so Start and Update
                    // never see a mix of two routes.
                    DisplayMap.mNpcMapLinePosList.Clear();
                    foreach (Transform child2 in LineTransform)
                    {
                        Destroy(child2.gameObject);
                    }

                    // The world position of the label is copied, then the marker moves 20 units
                    // down locally so it sits near the NPC dot under the name.
                    mEndPoint.transform.position = clickNpc;
                    mEndPoint.transform.localPosition = new Vector3(mEndPoint.transform.localPosition.x, mEndPoint.transform.localPosition.y - 20, -4f);
                    DisplayMap.mNpcEndPoint = mEndPoint.transform.localPosition;
                    mPosShow.transform.localPosition = new Vector3(mEndPoint.transform.localPosition.x, mEndPoint.transform.localPosition.y + 30, mPosShow.transform.localPosition.z);

                    // The coordinates shown are the caller's values cut to integers, and the text
                    // is kept in DisplayMap so a later Start can restore it.
                    string showpos = "(" + ((int)npcpoint_v2.x) + ", " + ((int)npcpoint_v2.y) + ")";
                    mPosShow.text = showpos;
                    DisplayMap.mNpcPosShowText = showpos;

                    // The 0.2 second delay gives the player's path time to fill before ShowLine
                    // samples it.
                    Invoke("ShowLine", 0.2f);
                    break;
                }
            }
        }

    }

    /// <summary>
    /// 设置点击小地图坐标．引导寻路
    /// </summary>
    public void ClickNpcMap()
    {
        Vector2 tmpClickClickScreenpixFind = new Vector2(0, 0);

        // Only the first touch is read; with no active touch the method returns without any
        // effect.
        if (Input.touchCount <= 0)
        {
            return;
        }

        tmpClickClickScreenpixFind.x = Input.GetTouch(0).position.x;
        tmpClickClickScreenpixFind.y = Input.GetTouch(0).position.y;
        // The click becomes a fraction of the panel: with the map at local x 0 and scale x 782, a
        // click at local x 391 gives 0.5, and y is negated because the panel grows downward.
        Vector3 tmpVector3 = UICamera.mainCamera.ScreenToWorldPoint(tmpClickClickScreenpixFind);

        mGetClickLocPos.position = tmpVector3;


        float npcMapX = MyTransform.localScale.x;
        float npcMapY = MyTransform.localScale.y;
        float tmpClickfindx = (mGetClickLocPos.localPosition.x - MyTransform.localPosition.x) / npcMapX;
        float tmpClickfindy = -(mGetClickLocPos.localPosition.y - MyTransform.localPosition.y) / npcMapY;


        Vector2 tmpClickClickfind = new Vector2(0, 0);
        // On the player's current map the fraction is scaled by the live logic size; with
        // mLogicWidth 200 the example above gives cell x 100.
        if (mMapFileName == Global.mInterClient.mMap.mMapFile)
        {
            tmpClickClickfind = new Vector2(tmpClickfindx * DisplayMap.mLogicWidth, tmpClickfindy * DisplayMap.mLogicHeight);

            DisplayMap.mLastFindMap = Global.mInterClient.mMap.mMap_ID;
            int tmpblock = DisplayMap.GetBlockLogic((int)tmpClickClickfind.x, (int)tmpClickClickfind.y);


            // A blocked cell on the current map shows an alert and returns before any route state
            // changes.
            if (tmpblock > (int)BlockType.BLOCK || (tmpblock > (int)BlockType.BLOCK_NONE))
            {
                Global.Alert("此区域无法移动");
                return;
            }
        }
        else
        {

            int tmpcross_lastfindx = 0;
            int numcross_lastfindy = 0;
            // Other maps have no loaded logic size, so each known file name supplies a fixed grid
            // size and the map id for pathfinding. A name not listed leaves both sizes at 0, so
            // the target becomes cell (0, 0) and mLastFindMap keeps its previous value.
            switch (mMapFileName)
            {
                case "bianjingxd":   //边境许都
                    DisplayMap.mLastFindMap = Const.MAP_BIANJINGXD;
                    tmpcross_lastfindx = 62;
                    numcross_lastfindy = 125;
                    break;

                case "bqwc":  // 毕圻乌巢
                    DisplayMap.mLastFindMap = Const.MAP_BQWC;
                    tmpcross_lastfindx = 117;
                    numcross_lastfindy = 128;
                    break;

                case "bsmz3":  // 八色迷阵
                    DisplayMap.mLastFindMap = Const.MAP_DYRY;
                    tmpcross_lastfindx = 64;
                    numcross_lastfindy = 72;

                    //  求出什么点定位的传送玩家， vip的话可以传送玩家．普通只能传送，寻找传送员进行传送
                    tmpClickClickfind = new Vector2(tmpClickfindx * tmpcross_lastfindx, tmpClickfindy * numcross_lastfindy);

                    if (UIMsgReceive.VIPTIME > 0f)
                    {
                        int tmpblock = DisplayMap.GetBlockLogic((int)tmpClickClickfind.x, (int)tmpClickClickfind.y);
                        //结果是："100"或"21"，表不可走
                        if (tmpblock > (int)BlockType.BLOCK || (tmpblock > (int)BlockType.BLOCK_NONE && DisplayMap.mTarget.mWalkThrow == false))
                        {
                            tmpClickClickfind = DisplayMap.AutoCrossFindPoint((int)tmpClickClickfind.x, (int)tmpClickClickfind.y);
                        }

                        DisplayMap.mLastFindMapX = (int)tmpClickClickfind.x;
                        DisplayMap.mLastFindMapY = (int)tmpClickClickfind.y;
                        Global.mInterClient.Fly(DisplayMap.mLastFindMap, (int)tmpClickClickfind.x, (int)tmpClickClickfind.y, 1, string.Empty, 0);
                    }
                    else
                    {
                        Global.Alert("对不起，该地图无法自动寻路到达，非VIP请使用传送石或寻找传送员进行传送。");
                    }
                    return;

                case "digong1":   // 荒芜地宫
                    DisplayMap.mLastFindMap = Const.E_MAP_DIGONG1;
                    tmpcross_lastfindx = 87;
                    numcross_lastfindy = 109;

                    //  求出什么点定位的传送玩家， vip的话可以传送玩家．普通只能传送，寻找传送员进行传送
                    tmpClickClickfind = new Vector2(tmpClickfindx * tmpcross_lastfindx, tmpClickfindy * numcross_lastfindy);

                    if (UIMsgReceive.VIPTIME > 0f)
                    {
                        int tmpblock = DisplayMap.GetBlockLogic((int)tmpClickClickfind.x, (int)tmpClickClickfind.y);
                        //结果是："100"或"21"，表不可走
                        if (tmpblock > (int)BlockType.BLOCK || (tmpblock > (int)BlockType.BLOCK_NONE && DisplayMap.mTarget.mWalkThrow == false))
                        {
                            tmpClickClickfind = DisplayMap.AutoCrossFindPoint((int)tmpClickClickfind.x, (int)tmpClickClickfind.y);
                        }

                        DisplayMap.mLastFindMapX = (int)tmpClickClickfind.x;
                        DisplayMap.mLastFindMapY = (int)tmpClickClickfind.y;
                        Global.mInterClient.Fly(DisplayMap.mLastFindMap, (int)tmpClickClickfind.x, (int)tmpClickClickfind.y, 1, string.Empty, 0);

                    }
                    else
                    {
                        Global.Alert("对不起，该地图无法自动寻路到达，非VIP请使用传送石或寻找传送员进行传送。");
                    }
                    return;

                case "dongxue1":   //独狼林
                    DisplayMap.mLastFindMap = Const.E_MAP_DONGXUE1;
                    tmpcross_lastfindx = 205;
                    numcross_lastfindy = 185;

                    // 求出什么点定位的传送玩家， vip的话可以传送玩家．普通只能传送，寻找传送员进行传送
                    tmpClickClickfind = new Vector2(tmpClickfindx * tmpcross_lastfindx, tmpClickfindy * numcross_lastfindy);

                    if (UIMsgReceive.VIPTIME > 0f)
                    {
                        int tmpblock = DisplayMap.GetBlockLogic((int)tmpClickClickfind.x, (int)tmpClickClickfind.y);
                        //结果是："100"或"21"，表不可走
                        if (tmpblock > (int)BlockType.BLOCK || (tmpblock > (int)BlockType.BLOCK_NONE && DisplayMap.mTarget.mWalkThrow == false))
                        {
                            tmpClickClickfind = DisplayMap.AutoCrossFindPoint((int)tmpClickClickfind.x, (int)tmpClickClickfind.y);
                        }

                        DisplayMap.mLastFindMapX = (int)tmpClickClickfind.x;
                        DisplayMap.mLastFindMapY = (int)tmpClickClickfind.y;
                        Global.mInterClient.Fly(DisplayMap.mLastFindMap, (int)tmpClickClickfind.x, (int)tmpClickClickfind.y, 1, string.Empty, 0);
                    }
                    else
                    {
                        Global.Alert("对不起，该地图无法自动寻路到达，非VIP请使用传送石或寻找传送员进行传送。");
                    }
                    return;

                case "dushe":    //毒蛇谷
                    DisplayMap.mLastFindMap = Const.E_MAP_DUSHE;
                    tmpcross_lastfindx = 85;
                    numcross_lastfindy = 88;
                    break;

                case "kdyc":  //昆仑野猪
                    DisplayMap.mLastFindMap = Const.MAP_KDYC;
                    tmpcross_lastfindx = 82;
                    numcross_lastfindy = 92;
                    break;
                case "sc":  // 神川洞口
                    DisplayMap.mLastFindMap = Const.MAP_CSDK;
                    tmpcross_lastfindx = 186;
                    numcross_lastfindy = 185;
                    break;
                case "swsm":       // 死亡深谷
                    DisplayMap.mLastFindMap = Const.E_MAP_SIWANGSHEN_GU;
                    tmpcross_lastfindx = 83;
                    numcross_lastfindy = 93;
                    break;
                case "tc":         // 天岑 地图
                    DisplayMap.mLastFindMap = Const.MAP_TC;
                    tmpcross_lastfindx = 150;
                    numcross_lastfindy = 162;
                    break;
                case "wgd1c":      // 襄阳古道1层
                    DisplayMap.mLastFindMap = Const.E_MAP_WANGUDAO1;
                    tmpcross_lastfindx = 102;
                    numcross_lastfindy = 200;
                    break;
                case "xhc":      //焉耆孤城
                    DisplayMap.mLastFindMap = "xhc0";
                    tmpcross_lastfindx = 80;
                    numcross_lastfindy = 100;
                    break;

                case "zd1c":     //罪渊一层
                    DisplayMap.mLastFindMap = Const.MAP_ZD1C;
                    tmpcross_lastfindx = 117;
                    numcross_lastfindy = 112;
                    break;
                case "zmsmyc":     // 藏密雪谷
                    DisplayMap.mLastFindMap = Const.MAP_ZMSMYC;
                    tmpcross_lastfindx = 240;
                    numcross_lastfindy = 192;
                    break;
            }

            // The clicked fraction times that map's grid size gives the target cell.
            tmpClickClickfind = new Vector2(tmpClickfindx * tmpcross_lastfindx, tmpClickfindy * numcross_lastfindy);
        }


        // Starting a walk cancels auto fight and any collecting in progress.
        DisplayMap.mAutoFightState = Const.AUTO_FIGHT_STATE_NONE;
        DisplayMap.mStartAutoFight = false;

        if (DisplayMap.mIsCollecting)
        {
            DisplayMap.mIsCollecting = false;
            DisplayMap.mPlantLoading.StopLoading();
        }

        // The old route and its dots go before the new target is set, and the end marker is
        // created or shown again.
        DisplayMap.mNpcMapLinePosList.Clear();
        foreach (Transform child2 in LineTransform)
        {
            Destroy(child2.gameObject);
        }

        if (mEndPoint == null)
        {
            mEndPoint = (GameObject)Instantiate(mPlayerPoint);
            mEndPoint.name = "endPoint";
            mEndPoint.transform.parent = MyTransform.parent;
            mEndPoint.transform.localScale = new Vector3(15, 15, 1);
        }
        else
        {
            mEndPoint.SetActive(true);
        }

        // Clearing the target id and name marks this as a walk to a point rather than to an NPC.
        DisplayMap.mLastFindTargetID = 0;
        DisplayMap.mLastFindTargetName = string.Empty;

        DisplayMap.mLastFindMapX = (int)tmpClickClickfind.x;
        DisplayMap.mLastFindMapY = (int)tmpClickClickfind.y;


        // If the cell is blocked, and the player cannot walk through, it is replaced by the cell
        // AutoCrossFindPoint returns before the route starts.
        int blocks = DisplayMap.GetBlockLogic((int)tmpClickClickfind.x, (int)tmpClickClickfind.y);
        if (blocks > (int)BlockType.BLOCK || (blocks > (int)BlockType.BLOCK_NONE) && !DisplayMap.mTarget.mWalkThrow)
        {

            tmpClickClickfind = DisplayMap.AutoCrossFindPoint((int)tmpClickClickfind.x, (int)tmpClickClickfind.y);

        }

        DisplayMap.mIsCrossAuto = true;
        // Pathfinding runs for every map, including other maps, with the map id chosen above.
        DisplayMap.CrossAutoFindRoad(DisplayMap.mLastFindMap, (int)tmpClickClickfind.x, (int)tmpClickClickfind.y, "", 1);

        // The marker, label and route are drawn only for the current map, since another map's
        // picture does not match the player's route.
        if (mMapFileName == Global.mInterClient.mMap.mMapFile)  //点击当前地图寻点
        {
            mEndPoint.transform.localPosition = new Vector3(mGetClickLocPos.localPosition.x, mGetClickLocPos.localPosition.y, -2f);
            DisplayMap.mNpcEndPoint = mEndPoint.transform.localPosition;
            mPosShow.transform.localPosition = new Vector3(mGetClickLocPos.localPosition.x, mGetClickLocPos.localPosition.y + 30, mPosShow.transform.localPosition.z);

            string showpos = "(" + ((int)tmpClickClickfind.x) + ", " + ((int)tmpClickClickfind.y) + ")";
            mPosShow.text = showpos;
            DisplayMap.mNpcPosShowText = showpos;

            Invoke("ShowLine", 0.2f);
        }
        else if (_xmlDataParse != null)  //点击跨地图或地方传送
        {
            // For another map no route is drawn; the fly button is shown, except on MAP_CSDK,
            // where it is hidden.
            if (DisplayMap.mLastFindMap != Const.MAP_CSDK)  //暂时一个传点点击触发器不支持跳跃的地方判断
            {
                _xmlDataParse.ShowFlyButton(8, 1);   //跨地图或者本地图点击寻点超过屏幕显示传送
            }
            else
            {
                _xmlDataParse.HideFlyButton();
            }

        }

    }

    /// <summary>
    /// 显示寻路路线
    /// </summary>
    private void ShowLine()
    {
        // While the player is moving but has no A* nodes yet, this polls again every 0.2 seconds
        // until a path appears.
        if (DisplayMap.mTarget.mState != (int)ObjectState.eStand && DisplayMap.mTarget.mAStarArray.Count == 0)
        {
            Invoke("ShowLine", 0.2f);
            return;

        }

        if (null != DisplayMap.mTarget && null != DisplayMap.mTarget.mAStarArray)
        {

            // Samples every third node from index 3, so a path of 10 nodes yields dots at 3, 6 and
            // 9; each is stored and drawn so Start can redraw it.
            for (int i = 3; i < DisplayMap.mTarget.mAStarArray.Count; i += 3)
            {
                if (i <= (DisplayMap.mTarget.mAStarArray.Count - 1))
                {
                    DisplayMap.mNpcMapLinePosList.Add(new Vector2(DisplayMap.mTarget.mAStarArray[i].x, DisplayMap.mTarget.mAStarArray[i].y));
                    Vector2 mlinenewpt = new Vector2(0, 0);
                    mlinenewpt.x = DisplayMap.mTarget.mAStarArray[i].x * 48f / (DisplayMap.mLogicWidth * 48f);
                    mlinenewpt.y = DisplayMap.mTarget.mAStarArray[i].y * 32f / (DisplayMap.mLogicHeight * 32f);

                    GameObject mlinenew = (GameObject)Instantiate(mPlayerPoint);
                    mlinenew.transform.parent = LineTransform;
                    mlinenew.transform.localPosition = new Vector3(mlinenewpt.x, -mlinenewpt.y, -2f);
                    mlinenew.transform.localScale = new Vector3(0.008951407f, 0.013133208f, 1);

                    // The fly button state is set again for every dot, using the same MAP_CSDK
                    // rule as ClickNpcMap.
                    if (null != _xmlDataParse)
                    {
                        if (DisplayMap.mLastFindMap != Const.MAP_CSDK)  //暂时一个传点点击触发器不支持跳跃的地方判断
                        {
                            _xmlDataParse.ShowFlyButton(8, 1);
                        }
                        else
                        {
                            _xmlDataParse.HideFlyButton();
                        }

                    }
                }
            }


        }

    }

}
