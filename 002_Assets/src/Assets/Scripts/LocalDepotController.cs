/*
 * Drives a grid-based depot window: items whose mPosition lies in 1000 to 1999 appear as pooled
 * icon objects on a scrollable grid of background cells, and position changes are requested from
 * the server through ItemPositionExchange. Equip2V3 is the shared slot table: column 0 holds the
 * EquipArr index of the item in that slot or -1, and columns 1 and 2 hold the slot's local x and
 * y. OpenDepot runs InitArr, then Init, then _OpenDepot, with short coroutine delays between them.
 * ChangeItem rebuilds a single slot, and DragHandler and CheckPos turn drops into position
 * exchanges. A detail panel shows the clicked item's tooltip, and a buy panel requests extra
 * slots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LocalDepotController : MonoBehaviour
{
    public UIMsgReceive _UIMsgReceive;

    /// <summary>
    /// Res_ItemBg is the prefab for ordinary background cells; Res_ItemBgL is used for the last
    /// cell only and gets this object as its button target.
    /// </summary>
    public GameObject Res_ItemBg,Res_ItemBgL;
    public GameObject Res_Item;
    public GameObject PutToEquipButton;

    public GameObject BuyPanel;
    public GameObject mScrollBar;
    public UILabel Num;
    public UILabel Price;
    /// <summary>
    /// mTime accumulates time for the 0.1 s polling in FixedUpdate; mNum is the last purchase
    /// quantity parsed from Num.
    /// </summary>
    private float mTime = 0f;
    private int mNum;

    /// <summary>
    /// ItemPool holds deactivated item objects for reuse; ItemMat caches one material per icon
    /// name, so items sharing an icon share a material.
    /// </summary>
    private List<EquipSpr> ItemPool = new List<EquipSpr>();
    private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
    public Shader Item_Shader;
    
    public EquipShowPanel ShowPanel;
    private GameObject DepotPanelObj;


    //装备栏控制
    private List<EquipSpr> EquipArr = new List<EquipSpr>();
    private List<Transform> EquipTra = new List<Transform>();
    private List<GameObject> EquipBgArr = new List<GameObject>();
    /// <summary>
    /// Slot table with one row per depot slot (slot = mPosition - 1000): [s,0] is the EquipArr
    /// index of the item in slot s or -1 when empty, and [s,1] and [s,2] are the slot's local x and
    /// y. Rows never written keep 0.
    /// </summary>
    public float[,] Equip2V3 = new float[1000,3];
    /// <summary>
    /// Grid shape: column is 4 cells per row; row and MaxEquipNum are recomputed by InitArr from 49
    /// plus mDepotSlotAdd.
    /// </summary>
    private int column = 4;
    private int row = 24;
    private int MaxEquipNum = 48;
    /// <summary>
    /// Top-left cell position and cell pitch: cell (x, y) sits at equipPos.x + 130x, equipPos.y -
    /// 130y.
    /// </summary>
    private Vector3 equipPos = new Vector3(-200, 191.4f, -1);
    private float _dx = 130;
    private float _dy = 130;
    /// <summary>
    /// _OpenDepot does nothing while this is false, and CloseDepot clears it.
    /// </summary>
    public bool isOpenDepot = false;

    /// <summary>
    /// RD and LT mark the bottom-right and top-left of the visible grid area; DragHandler treats a
    /// drop outside them as leaving the depot.
    /// </summary>
    public Transform RD;
    public Transform LT;

    public UIButtonMessage UpLvButton;
    public UIButtonMessage CloseButton;
    public UIButtonMessage ArrangeButton;
    public GameObject ItemPanel;
    public GameObject ItemBgPanel;
    public GameObject DepotBg;

    private string WEIGHT = "重量 : ";
    private string DURABLE = "耐久 : ";
    private string PROPERTY = "属性 : ";

    /// <summary>
    /// Set by showPanel_Click, so the next mouse-up handled by ShowPanelHander keeps the detail
    /// panel open instead of hiding it.
    /// </summary>
    private bool isClickPanel = false;

    /// <summary>
    /// Stays false until the mouse-up that opened the detail panel has passed, so that same release
    /// does not close the panel again.
    /// </summary>
    private bool ShowPanelOver;

    /// <summary>
    /// buttonNum of the item last shown in the detail panel, which is its EquipArr index;
    /// PutToEquip acts on it.
    /// </summary>
    private int _smarr;
    // Use this for initialization
    void Start()
    {
        // The buy panel starts hidden until UpLvDepot opens it.
        BuyPanel.SetActive(false);
        
        //初始化
        DepotPanelObj = gameObject;

        // ShowPanel takes its screen anchors from the shared UI receiver; they are set before
        // ShowPanel.Init runs.
        ShowPanel.DownAnchor = _UIMsgReceive.DownAnchor.transform;
        ShowPanel.TopAnchor = _UIMsgReceive.TopAnchor.transform;
        ShowPanel.RightAnchor = _UIMsgReceive.rightAnchor.transform;
        ShowPanel.DatePanel = ShowPanel.gameObject;
        ShowPanel.Panel = DepotPanelObj;
        ShowPanel.Init();
        PutToEquipButton.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        // Two mouse-ups are needed to close the panel: the first one after opening only sets
        // ShowPanelOver, and the next one calls ShowPanelHander.
        if (ShowPanel.gameObject.activeSelf)
		{
			if (Input.GetMouseButtonUp(0) && ShowPanelOver)
            {
                ShowPanelHander();
            }
            else if (!ShowPanelOver)
            {
                ShowPanelOver = Input.GetMouseButtonUp(0)?true:false;
            }
		}
    }
    
    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so this refresh runs
        // roughly every 0.1 s of fixed steps.
        mTime += Time.deltaTime;
        if (mTime >= 0.1f)
        {
            mTime = 0;

            // On unparsable text, TryParse leaves mNum at 0 and the price shows 0; a quantity of 3
            // shows 600.
            int.TryParse(Num.text, out mNum);
            Price.text = (mNum * 200).ToString();
            
        }
    }


    private void PutToEquip()
    {
        // Moves the selected depot item into the first free backpack slot: keys 0 to 48 of mItems
        // are checked under its lock, and the first absent key becomes the target.
        int id = this._smarr;


        EquipSpr EquipSprTemp = EquipArr[id].GetComponent<EquipSpr>();

        int temp = -1;


        int count = 49;
        lock (Global.mInterClient.mMainCharacter.mItems)
        {

            for (int i = 0; i < count; i++)
            {


                if (!Global.mInterClient.mMainCharacter.mItems.ContainsKey(i))
                {
                    temp = i;
                    break;


                }


            }

        }
        // -1 means all 49 backpack slots are occupied, so the user is alerted that the bag is full
        // and no request is sent.
        if (temp == -1)
        {
            Global.Alert("背包已满,无法取出");

            return;

        }
        // Only the request is sent; the local arrays are not changed here.
        Global.mInterClient.ItemPositionExchange(EquipSprTemp.it.mPosition, temp);
    }



    private void ShowPanelHander()
    {
        // A click on the panel itself sets isClickPanel, which spares the panel once; the flag is
        // then cleared.
        if (!isClickPanel)
        {
            ShowPanel.SetPanelAlpha(false);
			ShowPanel.gameObject.SetActive(false);
            ShowPanelOver = false;
        }
        else
        {
            isClickPanel = false;
        }
    }

    private void showPanel_Click()
    {
        isClickPanel = true;
    }

    void Init()
    {
        // Only the last existing cell is destroyed, since that is the one made from Res_ItemBgL.
        // Building then resumes at index Count - 1 of the remaining list, or at 0 when the list is
        // empty.
        if (EquipBgArr.Count > 0)
        {
            GameObject t = EquipBgArr[EquipBgArr.Count - 1];
            EquipBgArr.RemoveAt(EquipBgArr.Count - 1);
            Destroy(t);
        }
        int iEquipIndex = EquipBgArr.Count - 1 < 0 ? 0 : EquipBgArr.Count - 1;
        int EquipArrLength = MaxEquipNum;
        // Grid coordinates follow from the start index: with 4 columns, index 6 gives xIndex 2 and
        // yIndex 1, which is local position (60, 61.4).
        int xIndex = (iEquipIndex) % column;
        int yIndex = iEquipIndex / column;
        for (int i = iEquipIndex; i < EquipArrLength; i++)
        {
            GameObject bg;
            // Only the final cell uses Res_ItemBgL and sends its button messages to this
            // controller.
            if (i == EquipArrLength - 1)
            {
                bg = (GameObject)Instantiate(Res_ItemBgL);
                bg.GetComponent<UIButtonMessage>().target = gameObject;
            }
            else
            {
                bg = (GameObject)Instantiate(Res_ItemBg);
            }
            // Each cell forwards drags to the scrollable item panel, so the grid can be scrolled
            // by dragging a cell.
            bg.GetComponent<UIDragPanelContents>().draggablePanel = ItemPanel.GetComponent<UIDraggablePanel>();
            bg.transform.parent = ItemBgPanel.transform;
            bg.transform.localScale = new Vector3(102f, 102f, 1);
            bg.transform.localPosition = new Vector3(equipPos.x + _dx * (xIndex), equipPos.y - _dy * (yIndex), -1);
            bg.name = ("Bg_" + i);
            EquipBgArr.Add(bg);

            // Cells advance row by row: after the fourth column, placement wraps to the next row.
            xIndex++;
            if (xIndex >= column)
            {
                yIndex++;
                xIndex = 0;
            }
        }
    }

    /// <summary>
    /// InitArr runs before Init and before items are placed, since it sets MaxEquipNum and the slot
    /// coordinates. It also resets every occupancy entry it writes to -1.
    /// </summary>
    void InitArr()
    {
        int iEquipIndex = 0;
        int count = 49 + Global.mInterClient.mMainCharacter.mDepotSlotAdd;
        MaxEquipNum = count;
        // row is count divided by column, rounded up: 49 slots give 13 rows, 52 give 13, and 53
        // give 14.
        row = count % column == 0 ? count / column : count / column + 1;
        for (int vx = 0; vx < row; vx++)
        {
            for (int vy = 0; vy < column; vy++)
            {
                Equip2V3[iEquipIndex, 0] = -1;
                Equip2V3[iEquipIndex, 1] = equipPos.x + vy * _dx;
                Equip2V3[iEquipIndex, 2] = equipPos.y - vx * _dy;
                iEquipIndex++;
                // Stops once MaxEquipNum - 1 entries are filled, so with 49 slots, indices 0 to 47
                // are written.
                if (iEquipIndex >= MaxEquipNum - 1)
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// For a given icon path, rebuilds the material of every shown item whose icon resolves to that
    /// path. The material is stored in ItemMat under the icon name, replacing any earlier cached
    /// one.
    /// </summary>
    public void Update_DepotIcon(string url)
    {
        for (int i = 0; i < EquipArr.Count; i++)
        {
            lock (Global.mInterClient.mItemDesp2)
            {


                // The path is built as data/i/ plus the converted icon ID plus .jpg, the same form
                // _OpenDepot loads, so only a path in exactly that form matches.
                string name = "data/i/" + ToolsID2String.tran(Global.mInterClient.mItemDesp2[EquipArr[i].GetComponent<EquipSpr>().it.mTypeID].mIconID) + ".jpg";
                if (url == name)
                {
                    byte[] by;
                    Texture2D tex = new Texture2D(4, 4, Global.TextureFormatMode, false);
                    by = Global.netload.LoadData(url, (int)NetLoadManager.LoadType.GUILD_PORTRAIT);

                    // If loading returns null or decoding fails, the item keeps its current
                    // material.
                    if (by != null)
                    {
                        tex = Global.byte2texture(by);
                        if (tex != null)
                        {
                            Material cmaterial = new Material(Item_Shader);
                            cmaterial.mainTexture = tex;
                            EquipSpr ES = EquipArr[i].GetComponent<EquipSpr>();

                            ES.TheTexture.material = cmaterial;

                            string itemName;
                            lock (Global.mInterClient.mItemDesp2)
                            {

                                itemName = ToolsID2String.tran(Global.mInterClient.mItemDesp2[ES.it.mTypeID].mIconID);



                            }
                            ItemMat[itemName] = cmaterial;
                        }

                    }

                }
            }


        }
    }


    public void showPanel(GameObject Gobj)
    {
        // Tells other windows that a click happened here, then resets ShowPanelOver so the opening
        // mouse-up does not close the panel.
        OtherClick();
        ShowPanelOver = false;

        EquipSpr ES = Gobj.GetComponent<EquipSpr>(); 

        InterMsg.InterItemDef IID;

        lock (Global.mInterClient.mItemDesp2)
        {

            // Items without a definition in mItemDesp2 show no panel at all.
            if (!Global.mInterClient.mItemDesp2.ContainsKey(ES.it.mTypeID))
            {

                return;
            }


            IID = Global.mInterClient.mItemDesp2[ES.it.mTypeID];
        }

        // The tooltip text comes from ItemTip and is converted to label markup by TipStringHander.
        this.ShowPanel.Label_name.text = this.TipStringHander(Global.mInterClient.ItemTip(ES.it, IID, null, null, false, false, false, 0, -1, -1));

        // Recorded for PutToEquip, which looks the item up in EquipArr by this number.
        _smarr = ES.EquipBt.buttonNum;
         
        // The panel is placed slightly right of and below the clicked item, in world units.
        ShowPanel.transform.position = Gobj.transform.position + new Vector3(0.5f, -0.3f, -0.15f);
        ShowPanel.gameObject.SetActive(true);

        lock (Global.mInterClient.mItemDesp2)
        {
            string name = "data/i/" + ToolsID2String.tran(Global.mInterClient.mItemDesp2[ES.it.mTypeID].mIconID) + ".jpg";
            byte[] de1 = Global.netload.LoadData(name
                ,
                (int)NetLoadManager.LoadType.NPC) ;

            Texture2D des = Global.byte2texture(de1);

            // InitPos is deferred by 0.05 s, so it runs after the panel has been activated with
            // its new text.
            StartCoroutine(wait(des));
        }
    }

    IEnumerator wait(Texture2D des)
    {
        yield return new WaitForSeconds(0.05f);
        ShowPanel.InitPos(ShowPanel.Label_name.LinCon,des ,  null,null);
    }



    /// <summary>
    /// Converts HTML-like tooltip markup to NGUI label markup. Line breaks become newlines,
    /// &lt;font color='#RRGGBB'&gt; becomes [RRGGBB], closing tags are dropped, and the Ctrl+click
    /// send-to-chat hint is removed. For example, &lt;font
    /// color='#ff0000'&gt;Sword&lt;/font&gt;&lt;br&gt; becomes [ff0000]Sword followed by a newline.
    /// </summary>
    string TipStringHander(string desp)
    {
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("按Ctrl+左键发送至聊天框", string.Empty);
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("<br/>", "\n");
            desp = desp.Replace("</br>", string.Empty);
            desp = desp.Replace("<font color='#", "[");
            // This replaces every "'>" in the text, not only those that end a font tag.
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", string.Empty);


            // Each key of coordinate.I_Color is then replaced by its mapped value; null or empty
            // input is returned unchanged.
            foreach (string key in coordinate.I_Color.Keys)
            {

                desp = desp.Replace(key, coordinate.I_Color[key]);


            }

        }
        return desp;
    }


    /// <summary>
    /// _arr carries the dragged item's EquipArr index, the drag offset in x and y, and a velocity.
    /// The item has already moved by the offset, so Pos minus the offset is where it started.
    /// </summary>
    public void DragHandler(float[] _arr, bool isEnter, RotaryButton rotary)
    {
        int num = (int)_arr[0];

        float x = Mathf.Abs(_arr[1]);

        float y = Mathf.Abs(_arr[2]);

        float velocity = _arr[3];

        Vector3 Pos = EquipArr[num].transform.localPosition;
        // Outside the LT/RD area, with y measured against the scrolled ItemPanel, the drop is
        // passed to the equipment panel's CheckPos. The coordinates are offset by this panel's and
        // ItemPanel's positions, and the item jumps back to its start.
        if (Pos.x < LT.localPosition.x ||
            Pos.x > RD.localPosition.x ||
            Pos.y > LT.transform.localPosition.y - ItemPanel.transform.localPosition.y ||
            Pos.y < RD.transform.localPosition.y - ItemPanel.transform.localPosition.y)
        {
            EquipSpr ES = EquipArr[num].GetComponent<EquipSpr>();
            if (_UIMsgReceive.EquipPanelObj != null)
            {
                _UIMsgReceive.EquipPanelObj.CheckPos(
                    EquipArr[num].transform.localPosition.x + transform.localPosition.x,
                    EquipArr[num].transform.localPosition.y + ItemPanel.transform.localPosition.y + transform.localPosition.y, ES.it.mTypeID, ES.it.mPosition);
            }
            Vector3 Vold = Pos - new Vector3(_arr[1], _arr[2], 0);
            EquipArr[num].transform.localPosition = Vold;

            return;
        }
        // The offset is rounded to whole cells: less than half a cell (65) gives 0, otherwise (x -
        // 65) / 130 + 1 truncated, so 100 gives 1 and 200 gives 2.
        int tempX = (int)((x - _dx / 2) / _dx + 1);
        tempX = x < _dx / 2 ? 0 : tempX;
        tempX = (_arr[1] < 0) ? -tempX : tempX;
        int tempY = (int)((y - _dx / 2) / _dx + 1);
        tempY = y < _dx / 2 ? 0 : tempY;
        // Screen y grows upward while row numbers grow downward, so a negative y offset moves to a
        // higher row number.
        tempY = _arr[2] < 0 ? tempY : -tempY;
        for (int i = 0; i < MaxEquipNum; i++)
        {

            // Target slot = current slot + rows × 4 + columns. Columns are not clamped, so moving
            // right from the last column lands in the next row. Example: slot 5 dragged by (140,
            // -120) gives tempX 1, tempY 1 and target 10.
            int endNum = tempY * column + i + tempX;
            // A target that is below 0, above the table length, or equal to MaxEquipNum tweens the
            // item back to its start over 0.2 s.
            if (Equip2V3[i, 0] == num && (endNum < 0 || endNum > Equip2V3.GetLength(0) || endNum == MaxEquipNum))
            {
                Vector3 Vold = Pos - new Vector3(_arr[1], _arr[2], 0);
                iTween.MoveTo(EquipArr[num].gameObject, iTween.Hash("position", Vold, "time", 0.2f, "EaseType", iTween.EaseType.linear, "islocal", true));
                return;
            }
            if (Equip2V3[i, 0] == num)
            {
                // An occupied target also sends the item back; items are not swapped.
                if (Equip2V3[endNum, 0] != -1)
                {
                    Vector3 Vold = Pos - new Vector3(_arr[1], _arr[2], 0);
                    iTween.MoveTo(EquipArr[num].gameObject, iTween.Hash("position", Vold, "time", 0.2f, "EaseType", iTween.EaseType.linear, "islocal", true));
                    return;
                }
                EquipArr[num].transform.localPosition = new Vector3(Equip2V3[endNum, 1], Equip2V3[endNum, 2], -4);

                EquipSpr ES = EquipArr[num].GetComponent<EquipSpr>();
                // The server receives the depot position (slot + 1000), while the local table is
                // updated immediately.
                Global.mInterClient.ItemPositionExchange(ES.it.mPosition, endNum + 1000);
                Equip2V3[endNum, 0] = num;
                Equip2V3[i, 0] = -1;
                break;
            }
        }
    }



    /// <summary>
    /// Accepts a drop from another panel when the point lies inside the DepotBg rectangle centred
    /// on this panel, and requests moving item Pos into the first slot whose occupancy is -1.
    /// Returns false before Start has run or when the point is outside; Id is not used.
    /// </summary>
    public bool CheckPos(float x, float y, int Id, int Pos)
    {
        if (DepotPanelObj == null)
        {
            return false;
        }
        float scalX = DepotBg.transform.localScale.x;
        float scalY = DepotBg.transform.localScale.y;
        if (x < transform.localPosition.x + scalX / 2 && x > transform.localPosition.x - scalX / 2 &&
            y < transform.localPosition.y + scalY / 2 && y > transform.localPosition.y - scalY / 2)
        {
            int emptyIndex = 0;
            for (int i = 0; i < Equip2V3.GetLength(0); i++)
            {
                if (Equip2V3[i, 0] == -1)
                {
                    // If no entry equals -1, emptyIndex stays 0 and that value is sent.
                    emptyIndex = i + 1000;
                    break;
                }
            }




            Global.mInterClient.ItemPositionExchange(Pos, emptyIndex);

            return true;
        }
        return false;
    }

    void arrange()
    {
        Global.mInterClient.SortItem(1);
    }




    public void OpenDepot()
    {

        // The rebuild runs in a coroutine: after 0.01 s, InitArr and then Init; after another 0.01
        // s, _OpenDepot. InitArr comes first because Init reads MaxEquipNum.
        StartCoroutine(WaitDepot());

    }


    IEnumerator WaitDepot()
    {

        yield return new WaitForSeconds(0.01f);

        InitArr();
        Init();
        StartCoroutine(wait1());

    }

    IEnumerator wait1()
    {

        yield return new WaitForSeconds(0.01f);

        _OpenDepot();

    }
	
    public void _OpenDepot()
    {
        // Returns at once while the depot is closed, so a rebuild still pending from OpenDepot
        // does nothing after CloseDepot.
        if (!isOpenDepot)
        {
            return;
        }



        row = 12;
        column = 4;
        // row is 12 plus the rows needed by extra slots. With MaxEquipNum 49 and no added slots,
        // num is 0 - 3 = -3; -3 / 4 is 0 and -3 % 4 is nonzero, so row becomes 13.
        int num = Global.mInterClient.mMainCharacter.mDepotSlotAdd - (column - MaxEquipNum % column);

        row += num / column;
        if (num % column != 0)
        {
            row += 1;
        }
        int index = 0;
        Texture2D t = new Texture2D(4, 4, Global.TextureFormatMode, false);
        byte[] by;
        // Every shown item is returned to the pool before rebuilding, so EquipArr indices start
        // again from 0.
        for (int i = 0; i < EquipArr.Count; i++)
        {
            EquipArr[i].gameObject.SetActive(false);

            EquipArr[i].TheTexture.material = null;

            ItemPool.Add(EquipArr[i]);
        }
        EquipArr.Clear();

        // mItems is locked first and mItemDesp2 inside it; ChangeItem nests the locks in the same
        // order.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {

            foreach (object key in Global.mInterClient.mMainCharacter.mItems.Keys)
            {
                InterMsg.InterItem IIT = (InterMsg.InterItem)Global.mInterClient.mMainCharacter.mItems[key];

                // Only positions 1000 to 1999 belong to the depot; the slot is mPosition - 1000.
                if (IIT.mPosition >= 1000 && IIT.mPosition < 2000)
                {


                    string itemName;
                    string name;
                    lock (Global.mInterClient.mItemDesp2)
                    {

                        itemName = ToolsID2String.tran(Global.mInterClient.mItemDesp2[IIT.mTypeID].mIconID);
                        name = "data/i/" + itemName + ".jpg";

                    }

                    by = Global.netload.LoadData(name,
                        (int)NetLoadManager.LoadType.GUILD_PORTRAIT);

                    GameObject EquipObj;
                    // Pooled objects are reused first, taken from the front of the list.
                    if (ItemPool.Count != 0)
                    {
                        EquipObj = ItemPool[0].gameObject;
                        EquipObj.SetActive(true);

                        ItemPool.RemoveAt(0);

                    }
                    else
                    {
                        EquipObj = (GameObject)Instantiate(Res_Item);

                    }
                    EquipButton EButton = EquipObj.GetComponent<EquipButton>();
                    EButton.ItemPanel = ItemPanel;
                    EquipObj.transform.parent = ItemPanel.transform;
                    EquipObj.transform.localScale = new Vector3(96, 96, 1);

                    EquipSpr ES = EquipObj.GetComponent<EquipSpr>();



                    // The stack label shows only for counts above 1.
                    if (IIT.mZipNum > 1)
                    {
                        ES.TheLabel.gameObject.SetActive(true);
                        ES.TheLabel.text = IIT.mZipNum.ToString();

                    }
                    else
                    {
                        ES.TheLabel.gameObject.SetActive(false);
                    }


                    if (by != null)
                    {
                        t = Global.byte2texture(by);
                        if (t != null)
                        {
                            // A cached material for the icon name takes precedence, and the
                            // freshly decoded texture is then not used.
                            if (ItemMat.ContainsKey(itemName))
                            {
                                ES.TheTexture.material = ItemMat[itemName];

                            }
                            else
                            {
                                Material cmaterial = new Material(Item_Shader);
                                cmaterial.mainTexture = t;

                                ES.TheTexture.material = cmaterial;

                                ItemMat[itemName] = cmaterial;
                            }

                            t = null;
                        }

                        by = null;
                    }
                    EquipObj.name = "Item" + index;

                    EButton.isEquip = false;
                    // buttonNum equals the item's index in EquipArr, which showPanel and
                    // DragHandler rely on.
                    EButton.buttonNum = index;
                    // If the slot index falls outside Equip2V3, the method stops here and leaves
                    // this item and all later ones unplaced; the lock statement still releases
                    // mItems.
                    try
                    {
                        EquipObj.transform.localPosition = new Vector3(Equip2V3[IIT.mPosition - 1000, 1], Equip2V3[IIT.mPosition - 1000, 2], -2);

                    }
                    catch
                    {
                        return;

                    }
                    EquipObj.GetComponent<UIDragPanelContents>().draggablePanel = ItemPanel.GetComponent<UIDraggablePanel>();
                    ES.it = IIT;

                    // Bit 0x1 of mItemFlags sets Binding.
                    if ((IIT.mItemFlags & 0x1) != 0)
                    {
                        ES.Binding = true;

                    }
                    else
                    {
                        ES.Binding = false;
                    }
					
                    // Occupancy records the EquipArr index, matching the Add below.
                    Equip2V3[IIT.mPosition - 1000, 0] = index;

                    EquipArr.Add(ES);

                    index++;
                }
            }


        }
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Refreshes a single depot position after it changed. Any shown object at Pos is pooled, a new
    /// one is built if mItems now holds a depot item at Pos, and then all shown items are
    /// renumbered and repositioned.
    /// </summary>
    public void ChangeItem(int Pos)
    {
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            bool Yue = false;
            int index = 0;
            InterMsg.InterItem ITT = new InterMsg.InterItem();

            Texture2D t = new Texture2D(4, 4, Global.TextureFormatMode, false);
            byte[] by;
            foreach (object in1 in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                ITT = (InterMsg.InterItem)in1;
                if (ITT.mPosition >= 1000 && ITT.mPosition < 2000)
                {
                    // index counts depot items in enumeration order up to the match; the
                    // renumbering at the end replaces it.
                    index++;
                    if (ITT != null && ITT.mPosition == Pos)
                    {
                        Yue = true;
                        break;
                    }
                }
            }
            for (int i = 0; i < EquipArr.Count; i++)
            {
                // Matching entries are hidden, stripped of their material, freed in the slot table
                // and pooled.
                if (EquipArr[i].it.mPosition == Pos)
                {


                    EquipArr[i].gameObject.SetActive(false);

                    EquipArr[i].TheTexture.material = null;


                    Equip2V3[Pos - 1000, 0] = -1;

                    ItemPool.Add(EquipArr[i]);


                    EquipArr.RemoveAt(i);
                }
            }
            if (Yue)
            {


                string itemName;
                string name;
                lock (Global.mInterClient.mItemDesp2)
                {

                    itemName = ToolsID2String.tran(Global.mInterClient.mItemDesp2[ITT.mTypeID].mIconID);
                    name = "data/i/" + itemName + ".jpg";

                }

                by = Global.netload.LoadData(name,
                    (int)NetLoadManager.LoadType.GUILD_PORTRAIT);

                GameObject EquipObj;
                if (ItemPool.Count != 0)
                {
                    EquipObj = ItemPool[0].gameObject;
                    EquipObj.SetActive(true);

                    ItemPool.RemoveAt(0);

                }
                else
                {
                    EquipObj = (GameObject)Instantiate(Res_Item);

                }
                EquipButton EButton = EquipObj.GetComponent<EquipButton>();
                EButton.ItemPanel = ItemPanel;
                EquipObj.transform.parent = ItemPanel.transform;
                EquipObj.transform.localScale = new Vector3(96, 96, 1);

                EquipSpr ES = EquipObj.GetComponent<EquipSpr>();



                if (ITT.mZipNum > 1)
                {
                    ES.TheLabel.gameObject.SetActive(true);
                    ES.TheLabel.text = ITT.mZipNum.ToString();

                    // Here the stack label is also moved to the lower-right corner of the icon.
                    ES.TheLabel.transform.localPosition = new Vector3(0.35f, -0.35f, -2);
                }
                else
                {
                    ES.TheLabel.gameObject.SetActive(false);
                }


                if (by != null)
                {
                    t = Global.byte2texture(by);
                    if (t != null)
                    {
                        if (ItemMat.ContainsKey(itemName))
                        {
                            ES.TheTexture.material = ItemMat[itemName];

                        }
                        else
                        {
                            Material cmaterial = new Material(Item_Shader);
                            cmaterial.mainTexture = t;

                            ES.TheTexture.material = cmaterial;

                            ItemMat[itemName] = cmaterial;
                        }

                        t = null;
                    }

                    by = null;
                }
                EquipObj.name = "Item" + index;

                EButton.isEquip = false;
                EButton.buttonNum = index;
                EquipObj.transform.localPosition = new Vector3(Equip2V3[ITT.mPosition - 1000, 1], Equip2V3[ITT.mPosition - 1000, 2], -4);
                EquipObj.GetComponent<UIDragPanelContents>().draggablePanel = ItemPanel.GetComponent<UIDraggablePanel>();
                ES.it = ITT;

                if ((ITT.mItemFlags & 0x1) != 0)
                {
                    ES.Binding = true;

                }
                else
                {
                    ES.Binding = false;
                }
				
                Equip2V3[ITT.mPosition - 1000, 0] = index;

                EquipArr.Add(ES);
            }
        }
        // InitArr resets the occupancy entries, so the loop below writes them back from EquipArr
        // with fresh indices and positions.
        InitArr();

        for (int i = 0; i < EquipArr.Count; i++)
        {
            EquipArr[i].EquipBt.buttonNum = i;
            EquipArr[i].gameObject.name = "Item" + i;
            Equip2V3[EquipArr[i].it.mPosition - 1000, 0] = i;
            EquipArr[i].gameObject.transform.localPosition = new Vector3(Equip2V3[EquipArr[i].it.mPosition - 1000, 1], Equip2V3[EquipArr[i].it.mPosition - 1000, 2], -4);
        }
        Resources.UnloadUnusedAssets();
    }


    /// <summary>
    /// Opens the buy panel with the scrollbar at its full value and the quantity set to 1.
    /// </summary>
    private void UpLvDepot()
    {
        UIScrollBar bar = mScrollBar.GetComponent<UIScrollBar>();

        bar.scrollValue = 1;

        Num.text = "1";
        BuyPanel.SetActive(true);

    }


    private void SureButton_Click()
    {
        // The request is sent only while fewer than 999 background cells exist. mNum is the
        // quantity FixedUpdate last parsed from Num, so it can lag the text by up to one polling
        // interval.
        if (EquipBgArr.Count < 999)
        {
            Global.mInterClient.AddDepotSlot(mNum);
        }
        BuyPanel.SetActive(false);
        ClickSound();
    }
    private void CancleButton_Click()
    {
        BuyPanel.SetActive(false);
        ClickSound();
    }

    /// <summary>
    /// Recomputes the slot table and rebuilds the background cells for the new slot count; item
    /// objects are left as they are.
    /// </summary>
    public void UpLvDepotHander()
    {
        InitArr();
        Init();
    }
    private void CloseDepot()
    {
        // Clearing isOpenDepot first makes any pending _OpenDepot return.
        isOpenDepot = false;
        Des_Depot();

    }

    private void Des_Depot()
    {

        // The lists are cleared and set to null, so methods that use them cannot run on this
        // instance afterwards; the close message then goes to the UI receiver.
        ItemPool.Clear();
        ItemPool = null;
        ItemMat.Clear();
        ItemMat = null;
        EquipArr.Clear();
        EquipArr = null;
        EquipBgArr.Clear();
        EquipBgArr = null;
        GarteRel.Msgparam msg = new GarteRel.Msgparam();


        msg.msgType = GarteRel.wndMsgID.wnd_localdepot_close;

        _UIMsgReceive.uiToui(msg);
    }
	
    private void OtherClick()
    {
        // Broadcasts OTHER_ON_CLICK, with this object as the parameter, through Unity SendMessage
        // to uiToui on the global UI receiver.
        GarteRel.Msgparam msg = new GarteRel.Msgparam();
        msg.msgType = GarteRel.Type.OTHER_ON_CLICK;
        msg.param = gameObject;
        Global.mUIReceive.SendMessage("uiToui", msg);

    }

    private void ClickSound()
    {
        Global.OpenCloseSound();
    }
}
