/*
 * Runs a gem fusion screen. It shows a scrolling list of 60 target gems, a preview of the selected
 * target and its two materials, a success-rate bar, and a picker for luck charms that raise the
 * rate. Selecting a row stores the target type and calls CheckGemFromEquip, which scans bag slots
 * 0 to 49 under a lock, records where two materials sit and sets the rate from the row's tier.
 * GemCompound_Click then sends those positions, the target type and the loaded charm's bag
 * position through Global.mInterClient. Icons come from item definitions in mItemDesp2; a missing
 * definition is requested, and a coroutine checks again every half second. Update closes the charm
 * picker and the shared tooltip panel by counting mouse releases, and Clear resets all charm state
 * after a successful fusion.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;
using InterMsg;

public class GemCompound : MonoBehaviour
{
    public UIScrollBar mBar;
    public GameObject mBsHechengPanel;
    public GameObject GemPref;
    public GameObject GemListPanel;
    public UIDraggablePanel gemDragPanel;
    public UIDraggablePanel luckydrag;
    public Shader Item_Shader;
    private int currentGemType = 0;//合成的宝石类型，确认合成物品
    /// <summary>
    /// Icon id of the selected row, which Update_SingleGemIcon compares against a downloaded path.
    /// </summary>
    private int currentGemIcon = 0;
    private UIAtlas ats;
    /// <summary>
    /// Full width of the rate bar: the bar's x scale is this times barRate, so a rate of 0.8 gives
    /// 436.
    /// </summary>
    public const float RATEWIDTH = 545;
    /// <summary>
    /// Preview slots: index 0 shows the target gem, and 1 and 2 show the two materials.
    /// GemCompound_Click treats a missing texture in slot 1 or 2 as not enough material.
    /// </summary>
    public UITexture[] CompGemSp;
    public UISprite bar;
    public UILabel rate;
    public GameObject cursor;
    public UITexture luckyTex;//当前选择的幸运符颜色
    
    public GameObject ShowPanel;
    public GameObject LuckyPanel;
    public GameObject LuckyShowPanel;
    public GameObject[] showButton;
    public GameObject LuckyObj;
    private GameObject ShowPref;
    private GameObject ShowItemPanel;
    private ShowPanel showpanel;

    /// <summary>
    /// Set while the tooltip panel is open; Update reads it to close that panel on the second
    /// outside release.
    /// </summary>
    private bool isShowItemPanel = false;
    /// <summary>
    /// Set while the charm picker is open; Update closes the picker on the second release counted
    /// in luckyCount.
    /// </summary>
    private bool isShowLuckyPanel = false;
    /// <summary>
    /// Release counter for the tooltip panel. It is reset to 0 whenever the panel is opened, and
    /// the panel closes once it goes past 1.
    /// </summary>
    public int ShowItemCount = 0;

    public List<GameObject> LuckyObject = new List<GameObject>();//叠加lucky的位置
    /// <summary>
    /// Lucky scripts kept at the same index as their GameObjects in LuckyObject; that index is also
    /// the slot number passed to Init and to ShowLuck.
    /// </summary>
    public List<Lucky> lucky = new List<Lucky>();
    private List<GameObject> gemStone = new List<GameObject>();//列表里的宝石集合（GameObject）
    private List<Gem> gemScr = new List<Gem>();//列表里的宝石集合（脚本挂在GameObject上的）	
    /// <summary>
    /// Row index of the selected target; -1 means nothing is selected, and CheckGemFromEquip
    /// returns early then.
    /// </summary>
    private int currentCompGemPos = -1;
    /// <summary>
    /// Only entries 0 and 1 are written, by CheckGemFromEquip, and GemCompound_Click sends them as
    /// the two material positions.
    /// </summary>
    private int[] currentGemPos = new int[12];//材料在背包中的位置
    public int luckyID = -1; //幸运符id
    /// <summary>
    /// Stays -1 while no charm is loaded and is passed as is to DoGemStoneFusion.
    /// </summary>
    public int luckyPos = -1;//幸运符在背包里的位置
    public int currentLuckyPos = -1;//当前选择的幸運符的位置

    /// <summary>
    /// Release counter for the charm picker, handled the same way as ShowItemCount.
    /// </summary>
    private int luckyCount = 0;
    private Transform TopAnchor = null;
    /// <summary>
    /// This component itself, fetched in Start and handed to every Lucky slot through Init.
    /// </summary>
    private GemCompound gemCom = null;

    /// <summary>
    /// Base success rate of the selected tier, set by CheckGemFromEquip.
    /// </summary>
    private float rated = 0;
    /// <summary>
    /// Displayed rate: rated plus currentAddLuck, capped at 1.
    /// </summary>
    private float barRate = 0;
    private float currentAddLuck = 0;//加了幸运符的概率増加數值

    //UI

    public UILabel Label2;
    public UITexture bssptex;
    /// <summary>
    /// Material for the icon of the fixed type 139000. CreateSingleGem or RefreshGemDef builds it,
    /// and CheckGemFromEquip reuses it as the material shown for tier-0 rows.
    /// </summary>
    private Material bsspmat = null;

    void Start()
    {
        // TopAnchor is used later to position the tooltip panel vertically.
        TopAnchor = GameObject.Find("TopAnchor").transform;
        // Prefab for the tooltip panel, instantiated on demand by Lucky_Click and ShowLuck.
        ShowPref = Resources.Load("GameController/Prefab/Chat/mPanel", typeof(GameObject)) as GameObject;
        gemCom = this.gameObject.GetComponent<GemCompound>();
        luckyID = -1;
        luckyPos = -1;
        isShowLuckyPanel = false;
        luckyTex.material = null;
        LuckyPanel.SetActive(false);
        ShowPanel.SetActive(false);
        cursor.SetActive(false);
        // Runs before CreateAllGem so that bsspmat can already exist when row 0 is selected
        // automatically, provided the definition is cached. Otherwise the tier-0 material slot
        // stays empty until CheckGemFromEquip runs again.
        CreateSingleGem(bssptex, 139000);
        CreateAllGem();
    }

    public void Clear()
    {
        // Destroys every charm slot so the next Lucky_Click takes its rebuild path (LuckyObject
        // empty) and rescans the bag. The rate bar is not redrawn here; CompoundSucefful
        // recomputes it right after.
        for (int i = 0; i < LuckyObject.Count;i++)
        {
            Destroy(LuckyObject[i]);
        }
        LuckyObject.Clear();
        lucky.Clear();
        luckyTex.enabled = false;
        luckyTex.material = null;
        luckyID = -1;
        luckyPos = -1;
        currentAddLuck = 0;
    }

    void Update()
    {
        // Tooltip closing: a release outside the panel (isClickPanel false) is counted, so a
        // single release does not close the panel and the second one does.
        if(isShowItemPanel && ShowItemPanel!=null)
        {
            if(Input.GetMouseButtonUp(0) && !showpanel.isClickPanel)
            {
                ShowItemCount++;
                if(ShowItemCount>1)
                {
                    isShowItemPanel = false;
                    ShowItemCount = 0;
                    Destroy(ShowItemPanel);
                    ShowItemPanel = null;
                    showpanel = null;
                    ShowPanel.SetActive(false);
                }
            }
            else if(showpanel.isClosePanel)
            {
                isShowItemPanel = false;
                ShowItemCount = 0;
                Destroy(ShowItemPanel);
                ShowItemPanel = null;
                showpanel = null;
                ShowPanel.SetActive(false);
            }
            else if(showpanel.isClickPanel && showpanel!=null)
            {
                showpanel.isClickPanel  = false;
            }
        }

        // The charm picker follows the same two-release rule; ShowLuck and Bg_Click reset
        // luckyCount to keep it open. On close, the list position and clip range go back to the
        // values Lucky_Click sets, which resets its scroll.
        if(isShowLuckyPanel && Input.GetMouseButtonUp(0))
        {
            luckyCount++;
            if(luckyCount>1)
            {
                isShowLuckyPanel = false;
                LuckyShowPanel.transform.localPosition = new Vector3(-200f, 50, 0);
                LuckyShowPanel.GetComponent<UIPanel>().clipRange = new Vector4(200, -50, 510, 220);
                LuckyPanel.SetActive(false);
            }
        }
    }

    public void CompoundSucefful(object msg)
    {
        // Drops the loaded charm and all charm slots, then recounts materials for the same target
        // so the preview and the rate match the new bag contents.
        Clear();
        CheckGemFromEquip(currentGemType, currentCompGemPos);
    }

    public void RefreshItem()
    {
        // Recounts materials for the current target and leaves the loaded charm in place.
        CheckGemFromEquip(currentGemType, currentCompGemPos);
    }

    /*创建所有宝石*/
    private void CreateAllGem()
    {
        // The list is built only once: if GemListPanel already has any UILabel child, nothing is
        // created.
        if (GemListPanel.GetComponentsInChildren<UILabel>().Length <= 0)
        {
            // Sixty rows stacked 85 units apart, with row i at y = -85*i.
            for (int i = 0; i < 60; i++)
            {
                GameObject tmp = Instantiate(GemPref) as GameObject;
                tmp.name = "Gem" + i;
                tmp.transform.parent = GemListPanel.transform;
                tmp.transform.localScale = Vector3.one;
                tmp.transform.localPosition = new Vector3(0, -85 * i, 0);

                gemStone.Add(tmp);
                // i%10 + (i/10)*10 equals i, so the type id is 130000+i. Row 23 gives 3 + 20 = 23,
                // which is type 130023. Rows fall into groups of ten, and i%10 is the tier that
                // CheckGemFromEquip uses.
                int tmptypeid = 130000 + i % 10 + ((int)i / 10) * 10;

                Gem tmpgem = tmp.GetComponent<Gem>();
                tmpgem.dpc.draggablePanel = gemDragPanel;
                tmpgem.typeId = tmptypeid;
                tmpgem.position = i;
                tmpgem.genTex.transform.localScale = new Vector3(70, 70, 1);
                // If the definition is not cached, it is requested and UpdataInterDef polls for
                // it; until then the row has no name or icon.
                lock (Global.mInterClient.mItemDesp2)
                {
                    if (!Global.mInterClient.mItemDesp2.ContainsKey(tmptypeid))
                    {
                        Global.mInterClient.GetItemDesp(tmptypeid, string.Empty);
                        Dictionary<string, object> tmpInterDef = new Dictionary<string, object>();
                        tmpInterDef.Add("typeid", tmptypeid);
                        tmpInterDef.Add("mItem", tmpgem);
                        StartCoroutine("UpdataInterDef", tmpInterDef);
                    }
                    else
                    {
                        InterItemDef tmpinter = Global.mInterClient.mItemDesp2[tmptypeid];
                        string tmpIconId = ToolsID2String.tran(tmpinter.mIconID);
                        tmpgem.IconId = tmpinter.mIconID;
                        tmpgem.name.text = tmpinter.mName;
                        string source = "data/i/" + tmpIconId + ".jpg";

                        // When LoadData returns null, no material is set here; Update_GemIcon can
                        // fill it later from the same path.
                        byte[] v_result = Global.netload.LoadData(source, (int)ResAction.INTER_ITEM);
                        if (v_result != null)
                        {
                            Texture2D texture2 = new Texture2D(1, 1);
                            texture2 = Global.byte2texture(v_result);
                            if (texture2 != null)
                            {
                                Material mat = new Material(Item_Shader);
                                mat.mainTexture = texture2;
                                tmpgem.genTex.material = mat;
                                texture2 = null;
                                mat = null;
                            }
                        }
                    }
                }
                gemScr.Add(tmpgem);
                // Position, clip range and scroll are set on every pass with fixed values, so the
                // end result is the same as setting them once.
                GemListPanel.transform.localPosition = new Vector3(-345, 185, 0);
                GemListPanel.GetComponent<UIPanel>().clipRange = new Vector4(-1, -224, 350, 528);
                mBar.scrollValue = 0.001f;

                // Row 0 is selected as soon as it exists. This works inside the loop because a
                // tier-0 row reads only gemScr[0] and bsspmat, never gemScr[pos-1].
                if (i == 0)
                {
                    getTouchId(i);
                }
            }
        }
    }

    public void Update_GemIcon(string url)
    {
        // Rebuilds each row's icon path and compares it with url, so url must have the same
        // data/i/<id>.jpg form. The break means only the first matching row is updated, and
        // nothing changes if LoadData still returns null.
        for(int i=0;i<gemScr.Count;i++)
        {
            string tmpIconId = ToolsID2String.tran(gemScr[i].IconId);
            string source = "data/i/" + tmpIconId + ".jpg";
            if (source == url)
            {
    
                byte[] source_data = Global.netload.LoadData(source, (int)ResAction.INTER_ITEM);
                if (source_data != null)
                {
                    Texture2D source_data2 = new Texture2D(1, 1);
                    source_data2 = Global.byte2texture(source_data);
                    if (source_data2 != null)
                    {
                        Material mat = new Material(Item_Shader);
                        mat.mainTexture = source_data2;
                        gemScr[i].genTex.material = mat;
                        source_data2 = null;
                        mat = null;
                    }
                    source_data = null;
                }
                break;
            }
        }
    }

    private void CreateSingleGem(UITexture texture, int gemtype)
    {
        // Loads one fixed type's icon into texture with the INTER_ITEM_BLUE load action and keeps
        // the material in bsspmat. A missing definition is requested and retried through
        // UpdataGemDef.
        lock (Global.mInterClient.mItemDesp2)
        {
            if (!Global.mInterClient.mItemDesp2.ContainsKey(gemtype))
            {
                Global.mInterClient.GetItemDesp(gemtype, string.Empty);
                Dictionary<string, object> tmpInterDef = new Dictionary<string, object>();
                tmpInterDef.Add("typeid", gemtype);
                tmpInterDef.Add("mtexture", texture);
                StartCoroutine("UpdataGemDef", tmpInterDef);
            }
            else
            {
                InterItemDef tmpinter = Global.mInterClient.mItemDesp2[gemtype];
                string tmpIconId = ToolsID2String.tran(tmpinter.mIconID);
                string source = "data/i/" + tmpIconId + ".jpg";
                byte[] v_result = Global.netload.LoadData(source, (int)ResAction.INTER_ITEM_BLUE);
                if (v_result != null)
                {
                    Texture2D texture2 = new Texture2D(1, 1);
                    texture2 = Global.byte2texture(v_result);
                    if (texture2 != null)
                    {
                        bsspmat = new Material(Item_Shader);
                        bsspmat.mainTexture = texture2;
                        texture.material = bsspmat;
                        texture2 = null;
                    }
                    v_result = null;
                }
            }
        }
    }

    public void Update_SingleGemIcon(string url)
    {
        // Matches url against the selected row's icon and puts the loaded icon into material slot
        // 1.
        string tmpIconId = ToolsID2String.tran(currentGemIcon);
        string source = "data/i/" + tmpIconId + ".jpg";
        if (source == url)
        {

            byte[] source_data = Global.netload.LoadData(source, (int)ResAction.INTER_ITEM_BLUE);
            if (source_data != null)
            {
                Texture2D source_data2 = new Texture2D(1, 1);
                source_data2 = Global.byte2texture(source_data);
                if (source_data2 != null)
                {
                    Material mat = new Material(Item_Shader);
                    mat.mainTexture = source_data2;
                    CompGemSp[1].material = mat;
                    source_data2 = null;
                    mat = null;
                }
            }
        }
    }

    /*根据宝石类型，确认要合成的宝石*/
    private void CheckGemFromEquip(int Gemtype, int pos)
    {
        // No row has been selected yet.
        if(pos<0)
        {
            return;
        }
        // Clears both material slots before the recount, so stale materials from the previous
        // target never remain.
        CompGemSp[1].material = null;
        CompGemSp[2].material = null;
        cursor.SetActive(true);
        // Since typeId is 130000+pos, this reduces to -85*pos, the row's own y; pos 23 gives
        // -1955.
        cursor.transform.localPosition = new Vector3(0, -85 * (((int)(gemScr[pos].typeId-130000)/10)*10+pos%10), -2);
        int gemCount = 0;
        // Base rate by tier pos%10: tiers 0, 1 and 2 give 1.0, 0.9 and 0.8; tiers 3, 4 and 5 give
        // 0.5, 0.3 and 0.2; tiers 6 to 9 give 0.1.
        switch (pos%10)
        {
            case 0:
                rated = 1.0f;
                break;
            case 1:
                rated = 0.9f;
                break;
            case 2:
                rated = 0.8f;
                break;
            case 3:
                rated = 0.5f;
                break;
            case 4:
                rated = 0.3f;
                break;
            case 5:
                rated = 0.2f;
                break;
            case 6:
                rated = 0.1f;
                break;
            case 7:
                rated = 0.1f;
                break;
            case 8:
                rated = 0.1f;
                break;
            case 9:
                rated = 0.1f;
                break;
        }
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            // Looks up bag slots 0 to 49 by key and skips empty ones.
            for (int k = 0; k < 50; k++)
            {
                if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(k))
                {
                    InterItem tmpItem = (InterItem)Global.mInterClient.mMainCharacter.mItems[k];
                    if (InterItemDef.IsGemStone(tmpItem.mTypeID))
                    {
                        // Tier-0 targets use type 139000 as their material. Other tiers use the
                        // type just before the target, so target 130023 needs 130022.
                        if(pos%10==0)
                        {
                            if (tmpItem.mTypeID == 139000)
                            {
                                // The first two matching stacks fill currentGemPos[0] and [1]; any
                                // further stacks only raise gemCount.
                                if (gemCount < 2)
                                {
                                    currentGemPos[gemCount] = tmpItem.mPosition;
                                }
                                gemCount++;
                            }
                            // Right after the first stack is found, in the same pass, a stack
                            // holding more than one gem counts as both materials, so both
                            // positions point to that bag slot. If it holds a single gem, a later
                            // stack supplies the second.
                            if(gemCount==1)
                            {
                                if (tmpItem.mTypeID == 139000)
                                {
                                    if(tmpItem.mZipNum>1)
                                    {
                                        currentGemPos[1] = tmpItem.mPosition;
                                        gemCount = 2;
                                    }                                    
                                }                                
                            }
                        }
                        else
                        {
                            if (tmpItem.mTypeID == (gemScr[pos].typeId-1))
                            {
                                if (gemCount < 2)
                                {
                                    currentGemPos[gemCount] = tmpItem.mPosition;
                                }
                                gemCount++;
                            }
                            if (gemCount == 1)
                            {
                                if (tmpItem.mTypeID == (gemScr[pos].typeId - 1))
                                {
                                    if (tmpItem.mZipNum > 1)
                                    {
                                        currentGemPos[1] = tmpItem.mPosition;
                                        gemCount = 2;
                                    }
                                }
                            }
                        }
                    }
                }
                // This display update sits inside the slot loop, so it runs 50 times, and the
                // state left after slot 49 is what shows. Counts above 2 match no branch below and
                // keep what the count-2 pass set. For example, tier 3 with a 30-luck charm gives
                // 0.5 + 0.3 = 0.8, a label of 80% and a bar x scale of 436.
                barRate = rated + currentAddLuck;
                if(barRate>=1)
                {
                    barRate = 1;
                }
                rate.text = (barRate * 100) + "%";
                CompGemSp[0].material = gemScr[pos].genTex.material;
                bar.transform.localScale = new Vector3(RATEWIDTH * barRate, bar.transform.localScale.y, bar.transform.localScale.z);
                // Slot 1 shows the first material and slot 2 the second; both are filled only at
                // count 2, which is what GemCompound_Click checks.
                if (gemCount == 0)
                {
                    CompGemSp[1].material = null;
                    CompGemSp[2].material = null;
                }
                else if (gemCount == 1)
                {
                    if(pos%10==0)
                    {
                        // The tier-0 material is the fixed-type icon in bsspmat; the slot stays
                        // empty while that icon has not loaded.
                        CompGemSp[1].material = bsspmat;
                        if (bsspmat != null)
                        {
                            CompGemSp[1].material.mainTexture = bsspmat.mainTexture;
                        }
                    }
                    else
                    {
                        // Other tiers show the previous row's material, the same one as that row's
                        // list icon.
                        CompGemSp[1].material = gemScr[pos - 1].genTex.material;
                    }
                    CompGemSp[2].material = null;
                }
                else if (gemCount == 2)
                {
                    if (pos % 10 == 0)
                    {
                        CompGemSp[1].material = bsspmat;
                        if (bsspmat != null)
                        {
                            CompGemSp[1].material.mainTexture = bsspmat.mainTexture;
                        }
                    }
                    else
                    {
                        CompGemSp[1].material = gemScr[pos - 1].genTex.material;
                    }
                    CompGemSp[2].material = CompGemSp[1].material;
                }
            }
        }
    }

    void getTouchId(int pos)
    {
        // Choosing the row that is already selected does nothing; otherwise the row's type and
        // icon are stored and the materials recounted.
        if (currentCompGemPos == pos)
        {
            return;
        }
        currentCompGemPos = pos;
        currentGemType = gemScr[pos].typeId;
        currentGemIcon = gemScr[pos].IconId;
        CheckGemFromEquip(currentGemType, currentCompGemPos);

    }

    /*合成期间播放声音*/
    void GemCompound_Click()
    {
        ButtonSound();
        // Both material slots must hold a texture, which happens only when CheckGemFromEquip found
        // two materials and their icon is loaded. luckyPos is -1 when no charm is loaded.
        if (CompGemSp[1].mainTexture == null || CompGemSp[2].mainTexture == null)
        {
            Global.Alert("材料不足,无法合成");
            return;
        }
        Global.mInterClient.DoGemStoneFusion(currentGemPos[0], currentGemPos[1], currentGemType, luckyPos);
    }

    //打开幸運符界面
    void Lucky_Click()
    {
        // Opens the charm picker with a fresh release count and puts the list back at its start
        // position and clip.
        isShowLuckyPanel = true;
        luckyCount = 0;
        LuckyPanel.SetActive(true);
        LuckyShowPanel.transform.localPosition = new Vector3(-200f, 50, 0);
        LuckyShowPanel.GetComponent<UIPanel>().clipRange = new Vector4(200, -50, 510, 220);
        int count = 0;//背包里有幸运符的数量，临时变量
        // When the slots already exist, only slots with a missing icon are reloaded; the bag is
        // not rescanned until Clear empties the lists.
        if (LuckyObject.Count > 0)
        {
            for (int i = 0; i < lucky.Count;i++)
            {
                if(lucky[i].texture.material==null || lucky[i].texture.mainTexture==null)
                {
                    // The id > 0 test skips slots that hold no charm.
                    if (lucky[i].id > 0)
                    {
                        lock (Global.mInterClient.mItemDesp2)
                        {
                            InterItemDef tmpinterdef = Global.mInterClient.mItemDesp2[lucky[i].id];
                            string tmpIconId = ToolsID2String.tran(tmpinterdef.mIconID);
                            string source = "data/i/" + tmpIconId + ".jpg";

                            // When the icon bytes are not available, the definition is requested
                            // again and UpdataLuckDef retries.
                            byte[] v_result = Global.netload.LoadData(source, (int)ResAction.INTER_ITEM_ADD_LUCK);
                            if (v_result != null)
                            {
                                Texture2D texture2 = new Texture2D(1, 1);
                                texture2 = Global.byte2texture(v_result);
                                if (texture2 != null)
                                {
                                    Material mat = new Material(Item_Shader);
                                    mat.mainTexture = texture2;
                                    lucky[i].texture.material = mat;
                                    texture2 = null;
                                    mat = null;
                                }
                                v_result = null;
                            }
                            else
                            {
                                //表中物品IconId加载到texture的方法 
                                Global.mInterClient.GetItemDesp(lucky[i].id, string.Empty);
                                Dictionary<string, object> param = new Dictionary<string, object>();
                                param.Add("typeid", lucky[i].id);
                                param.Add("mluck", lucky[i]);
                                StartCoroutine("UpdataLuckDef", param);
                            }
                        }
                    }
                }               
            }
        }
        else
        {
            // First open: creates 10 slots in a 5-column grid, 100 units apart, so slot 7 sits at
            // x 200, y -100.
            for (int i = 0; i < 10; i++)
            {
                GameObject tmp = Instantiate(LuckyObj) as GameObject;
                tmp.transform.parent = LuckyShowPanel.transform;
                tmp.transform.localScale = Vector3.one;
                tmp.transform.localPosition = new Vector3((i % 5) * 100, -100 * (i / 5), -1);
                Lucky tmpLucky = tmp.GetComponent<Lucky>();
                tmpLucky.Init(gemCom, i);
                tmpLucky.bm.target = tmp;
                tmpLucky.dpc.draggablePanel = luckydrag;
                LuckyObject.Add(tmp);
                lucky.Add(tmpLucky);
            }

            lock (Global.mInterClient.mItemDesp2)
            {
                lock (Global.mInterClient.mMainCharacter.mItems)
                {
                    // Fills slots in bag order with every item of subtype 201. Past the tenth, a
                    // new slot is added to the same grid, so count 12 goes to x 200, y -200.
                    for (int j = 0; j < 50; j++)
                    {
                        if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(j))
                        {
                            InterItem tmp = (InterItem)Global.mInterClient.mMainCharacter.mItems[j];
                            if (tmp.mSubType == 201)//幸運符
                            {
                                if (count < 10)
                                {
                                    lucky[count].pos = tmp.mPosition;
                                    lucky[count].id = tmp.mTypeID;//幸運符物品id
                                    lucky[count].luck = Global.mInterClient.mItemDesp2[tmp.mTypeID].mLuck;//幸運符幸運值
                                }
                                else
                                {
                                    GameObject tmpLuck = Instantiate(LuckyObj) as GameObject;
                                    tmpLuck.transform.parent = LuckyShowPanel.transform;
                                    tmpLuck.transform.localScale = Vector3.one;
                                    tmpLuck.transform.localPosition = new Vector3((count % 5) * 100, -100 * (count / 5), -1);
                                    Lucky tmpScrLuck = tmpLuck.GetComponent<Lucky>();
                                    tmpScrLuck.Init(gemCom, count);
                                    tmpScrLuck.bm.target = tmpLuck;
                                    tmpScrLuck.dpc.draggablePanel = luckydrag;
                                    LuckyObject.Add(tmpLuck);
                                    lucky.Add(tmpScrLuck);
                                    lucky[count].pos = tmp.mPosition;
                                    lucky[count].id = tmp.mTypeID;//幸運符物品id
                                    lucky[count].luck = Global.mInterClient.mItemDesp2[tmp.mTypeID].mLuck;//幸運符幸運值
                                  
                                }


                                // Loads the charm's icon the same way as the refresh path above;
                                // null bytes hand the slot to UpdataLuckDef.
                                Texture2D luckyTexture = new Texture2D(1, 1);
                                InterItemDef tmpinterdef = Global.mInterClient.mItemDesp2[tmp.mTypeID];
                                string tmpIconId = ToolsID2String.tran(tmpinterdef.mIconID);
                                string source = "data/i/" + tmpIconId + ".jpg";

                                byte[] v_result = Global.netload.LoadData(source, (int)ResAction.INTER_ITEM_ADD_LUCK);
                                if (v_result != null)
                                {
                                    luckyTexture = Global.byte2texture(v_result);
                                    if (luckyTexture != null)
                                    {
                                        Material mat = new Material(Item_Shader);
                                        mat.mainTexture = luckyTexture;
                                        lucky[count].texture.material = mat;
                                        luckyTexture = null;
                                        mat = null;
                                    }
                                    v_result = null;
                                }
                                else
                                {
                                    //表中物品IconId加载到texture的方法 
                                    Global.mInterClient.GetItemDesp(tmp.mTypeID, string.Empty);
                                    Dictionary<string, object> param = new Dictionary<string, object>();
                                    param.Add("typeid", lucky[count].id);
                                    param.Add("mluck", lucky[count]);
                                    StartCoroutine("UpdataLuckDef", param);
                                }
                                count++;
                            }
                        }
                    }
                }
            }

        }
        // When a charm is already loaded, the tooltip opens over the picker with showButton[1] and
        // the remove caption instead of the use button.
        if(luckyTex.mainTexture != null && luckyID>0)
        {
            ShowItemCount = 0;
            ShowPanel.SetActive(true);
            showButton[0].SetActive(false);
            showButton[1].SetActive(true);
            Label2.text = "卸    下";
            isShowItemPanel = true;
            // The tooltip object is created once and reused, and ShowLuck shares it.
            if (ShowItemPanel == null)
            {
                ShowItemPanel = Instantiate(ShowPref) as GameObject;
  
            }
            if(showpanel==null)
            {
                showpanel = ShowItemPanel.GetComponent<ShowPanel>();
            }
            ShowItemPanel.transform.parent = ShowPanel.transform;
            ShowItemPanel.transform.localScale = Vector3.one;
            // y is TopAnchor's local y minus the background sprite's and the parent's local y,
            // which places the panel relative to TopAnchor.
            ShowItemPanel.transform.localPosition = new Vector3(0, TopAnchor.localPosition.y - showpanel.bgSprite.transform.localPosition.y - ShowPanel.transform.parent.localPosition.y, 0);

            lock (Global.mInterClient.mItemDesp2)
            {
                InterItemDef idef = Global.mInterClient.mItemDesp2[luckyID];
                showpanel.texture.material = luckyTex.material;
                showpanel.texture.mainTexture = luckyTex.mainTexture;
                // The tip text is converted to label markup by TipStringHander before display.
                showpanel.label.text = TipStringHander(Global.mInterClient.ItemTip(null, idef,null,null,false, false, false,0, -1, -1));
            }
        }
    }

    
    void Load_Click()
    {      
        // Loads the charm picked in ShowLuck, so currentLuckyPos must be a valid slot index. Luck
        // is a percent: 20 becomes 0.2, so tier 1 (0.9) reaches 1.1, is capped at 1 and shows
        // 100%.
        luckyID = lucky[currentLuckyPos].id;
        luckyPos = lucky[currentLuckyPos].pos;
        currentAddLuck = lucky[currentLuckyPos].luck / 100.0f;

        barRate = rated + currentAddLuck;
        if (barRate >= 1.0f)
        {
            barRate = 1.0f;
        }

        rate.text = (barRate * 100) + "%";
        bar.transform.localScale = new Vector3(RATEWIDTH * barRate, bar.transform.localScale.y, bar.transform.localScale.z);

        luckyTex.enabled = true;
        // The loaded charm's icon is shown by sharing the slot's material and texture.
        luckyTex.material = lucky[currentLuckyPos].texture.material;
        luckyTex.mainTexture = lucky[currentLuckyPos].texture.mainTexture;
    }

    public void Upload_Click()
    {
        // Unloads the charm and returns to the base tier rate, which never exceeds 1, so no cap is
        // needed here.
        luckyID = -1;
        luckyPos = -1;
        currentAddLuck = 0;

        barRate = rated + currentAddLuck;

        rate.text = (barRate * 100) + "%";
        bar.transform.localScale = new Vector3(RATEWIDTH * barRate, bar.transform.localScale.y, bar.transform.localScale.z);

        // Clearing mainTexture is what makes Lucky_Click stop offering the remove option.
        luckyTex.mainTexture = null;
        luckyTex.enabled = false;
    }

    public void ShowLuck(int pos)
    {
        // Each click restarts the picker's release count so the picker stays open. Empty slots (id
        // <= 0) show nothing more; otherwise the slot becomes currentLuckyPos for Load_Click and
        // the tooltip opens with the use button showButton[0].
        isShowLuckyPanel = true;
        luckyCount = 0;
        if (lucky[pos].id <= 0)
        {
            return;
        }
        isShowItemPanel = true;
        ShowItemCount = 0;
        currentLuckyPos = pos;
   
        ShowPanel.SetActive(true);
        showButton[0].SetActive(true);
        showButton[1].SetActive(false);
        Label2.text = "使    用";
        isShowItemPanel = true;
        if (ShowItemPanel == null)
        {
            ShowItemPanel = Instantiate(ShowPref) as GameObject;

        }
        if (showpanel == null)
        {
            showpanel = ShowItemPanel.GetComponent<ShowPanel>();
        }
        ShowItemPanel.transform.parent = ShowPanel.transform;
        ShowItemPanel.transform.localScale = Vector3.one;
        ShowItemPanel.transform.localPosition = new Vector3(0, TopAnchor.localPosition.y - showpanel.bgSprite.transform.localPosition.y - ShowPanel.transform.parent.localPosition.y, 0);

        lock (Global.mInterClient.mItemDesp2)
        {
            InterItemDef idef = Global.mInterClient.mItemDesp2[lucky[pos].id];
            showpanel.texture.material = lucky[pos].texture.material;
            showpanel.texture.mainTexture = lucky[pos].texture.mainTexture;
            showpanel.label.text = TipStringHander(Global.mInterClient.ItemTip(null, idef, null, null, false, false, false, 0, -1, -1));
        }
    }
    private void Bg_Click()
    {
        // A click on the picker background restarts the count, so that click does not close the
        // picker.
        isShowLuckyPanel = true;
        luckyCount = 0;        
    }



    private string TipStringHander(string desp)
    {
        // Converts the HTML-like tip into bracket color markup, so <font
        // color='#FF0000'>Sword</font> becomes [FF0000]Sword. Line-break tags become newlines, the
        // chat-send hint is removed, and then each key of coordinate.I_Color is replaced by its
        // value. The '> replacement applies to any such pair in the text, and null or empty input
        // is returned unchanged.
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("按Ctrl+左键发送至聊天框", string.Empty);
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("<br/>", "\n");
            desp = desp.Replace("</br>", string.Empty);
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", string.Empty);
            foreach (var key in coordinate.I_Color.Keys)
            {
                desp = desp.Replace(key, coordinate.I_Color[key]);
            }
        }
        return desp;
    }


    void ButtonSound()
    {
        Global.OpenCloseSound();
    }

    IEnumerator UpdataInterDef(object param)
    {
        // Waits half a second and then tries again. This coroutine is started by name, so the
        // string passed to StartCoroutine must match this method's name.
        yield return new WaitForSeconds(0.5f);

        RefreshItemDef(param);
    }

    void RefreshItemDef(object tmp)
    {
        Dictionary<string, object> tmpdic = tmp as Dictionary<string, object>;
        int typeid = (int)tmpdic["typeid"];
        Gem tmpInter = (Gem)tmpdic["mItem"];
        lock (Global.mInterClient.mItemDesp2)
        {
            // If the definition is still missing, it is requested again and another wait starts,
            // so polling repeats without limit until it arrives. Null icon bytes are not retried
            // here.
            if (!Global.mInterClient.mItemDesp2.ContainsKey(typeid))
            {
                Global.mInterClient.GetItemDesp(typeid, string.Empty);

                tmpdic = new Dictionary<string, object>();
                tmpdic.Add("typeid", typeid);
                tmpdic.Add("mItem", tmpInter);

                StartCoroutine("UpdataInterDef", tmpdic);
            }
            else
            {
                InterItemDef tmpinter = Global.mInterClient.mItemDesp2[typeid];
                string tmpIconId = ToolsID2String.tran(tmpinter.mIconID);
                // Fills the row the same way as the cached branch of CreateAllGem.
                tmpInter.IconId = tmpinter.mIconID;
                tmpInter.name.text = tmpinter.mName;
                string source = "data/i/" + tmpIconId + ".jpg";

                byte[] v_result = Global.netload.LoadData(source, (int)ResAction.INTER_ITEM);
                if (v_result != null)
                {
                    Texture2D texture2 = new Texture2D(1, 1);
                    texture2 = Global.byte2texture(v_result);
                    if (texture2 != null)
                    {
                        Material mat = new Material(Item_Shader);
                        mat.mainTexture = texture2;
                        tmpInter.genTex.material = mat;
                        texture2 = null;
                        mat = null;
                    }
                    v_result = null;
                }
            }
        }
    }

    IEnumerator UpdataLuckDef(object param)
    {
        yield return new WaitForSeconds(0.5f);

        RefreshLuckDef(param);
    }

    void RefreshLuckDef(object tmp)
    {
        Dictionary<string, object> tmpdic = tmp as Dictionary<string, object>;
        int typeid = (int)tmpdic["typeid"];
        Lucky tmpInter = (Lucky)tmpdic["mluck"];
        // Indexes the definition directly, so it must already be cached. The method retries only
        // while the icon bytes are unavailable, requesting the definition again each time.
        lock (Global.mInterClient.mItemDesp2)
        {
            InterItemDef tmpinter = Global.mInterClient.mItemDesp2[typeid];
            string tmpIconId = ToolsID2String.tran(tmpinter.mIconID);
            string source = "data/i/" + tmpIconId + ".jpg";

            byte[] v_result = Global.netload.LoadData(source, (int)ResAction.INTER_ITEM_ADD_LUCK);
            if (v_result != null)
            {
                Texture2D texture2 = new Texture2D(1, 1);
                texture2 = Global.byte2texture(v_result);
                if (texture2 != null)
                {
                    Material mat = new Material(Item_Shader);
                    mat.mainTexture = texture2;
                    tmpInter.texture.material = mat;
                    texture2 = null;
                    mat = null;
                }
                v_result = null;
            }
            else
            {
                //表中物品IconId加载到texture的方法
                Global.mInterClient.GetItemDesp(typeid, string.Empty);

                tmpdic = new Dictionary<string, object>();
                tmpdic.Add("typeid", typeid);
                tmpdic.Add("mluck", tmpInter);

                StartCoroutine("UpdataLuckDef", tmpdic);
            }

        }
    }


    IEnumerator UpdataGemDef(object param)
    {
        yield return new WaitForSeconds(0.5f);

        RefreshGemDef(param);
    }

    void RefreshGemDef(object tmp)
    {
        Dictionary<string,object> tmpdic = tmp as Dictionary<string ,object>;
        int typeid = (int)tmpdic["typeid"];
        UITexture tmpInter = (UITexture)tmpdic["mtexture"];
        lock (Global.mInterClient.mItemDesp2)
        {
            // Retries while the definition is missing. Once it is found, bsspmat is replaced with
            // a new material, which CheckGemFromEquip picks up the next time it runs.
            if (!Global.mInterClient.mItemDesp2.ContainsKey(typeid))
            {               
                Global.mInterClient.GetItemDesp(typeid, string.Empty);

                tmpdic = new Dictionary<string, object>();
                tmpdic.Add("typeid", typeid);
                tmpdic.Add("mtexture", tmpInter);

                StartCoroutine("UpdataGemDef", tmpdic);
            }
            else
            {
                InterItemDef tmpinter = Global.mInterClient.mItemDesp2[typeid];
                string tmpIconId = ToolsID2String.tran(tmpinter.mIconID);         
                string source = "data/i/" + tmpIconId + ".jpg";

                byte[] v_result = Global.netload.LoadData(source, (int)ResAction.INTER_ITEM_BLUE);
                if (v_result != null)
                {
                    Texture2D texture2 = new Texture2D(1, 1);
                    texture2 = Global.byte2texture(v_result);
                    if (texture2 != null)
                    {                       
                        bsspmat = new Material(Item_Shader);
                        bsspmat.mainTexture = texture2;
                        tmpInter.material = bsspmat;
                        texture2 = null;
                    }
                    v_result = null;
                }
            }
        }
    }

  
}
