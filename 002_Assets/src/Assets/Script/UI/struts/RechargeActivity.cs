/*
 * Drives a recharge activity panel with tab buttons and reward rows built from delimited server
 * strings. Init(0, msg) creates the tab buttons and selects the first. Click_TagButton returns the
 * current rows and items to pools, then either rebuilds from cached TagData or requests the tab
 * through IconTalk; that reply comes back through Init(1, msg). InitTagData sizes the explanation
 * text and fills reward rows. Icons that are not loaded yet are queued: Update_rechargeIcon
 * completes them when a matching URL arrives, and the UpdataItemDef coroutine polls for item
 * definitions. While content is hidden, Update spins a loading indicator until LoadingBuffer
 * reveals it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RechargeActivity : MonoBehaviour {
    public UIMsgReceive _UiMsgReceive;
    public GameObject Res_ButtonItem;
    public GameObject Res_Tag;
    public GameObject Res_Item;
    public UILabel Label_Title;
    public UILabel Label_Explanation;
    public BoxCollider Box_Explanation;
    public UIPanel UIPanel_Explanation;
    public UIDraggablePanel UIDraggable_Explanation;
    public Shader Item_Shader;

    public UIGrid ButtonItemsGrid;
    public UIGrid TagsItemGrid;
    public Transform SetButton;
    private UIPanel TagsItemPanel;

    public GameObject mContent;
    public Transform mLoading;
    float LoadingTime = 0;
    
    /// <summary>
    /// ID of the tab currently shown; replies for any other tab are cached but not built.
    /// </summary>
    int NowTag = 0;
    bool InitData = false;
    /// <summary>
    /// Count of tab requests still unanswered; only the reply that brings it to zero is kept.
    /// </summary>
    int WaitDataNum = 0;
    int WaitTag = 0;
    /// <summary>
    /// Cache of raw tab strings by tab ID, so revisiting a tab needs no new request.
    /// </summary>
    Dictionary<int, string> TagData = new Dictionary<int,string>();
    /// <summary>
    /// Pools of hidden tag rows and items, reused by InitTagData before any new instance is made.
    /// </summary>
    List<GameObject> TagItemsPoor = new List<GameObject>();
    List<GameObject> ItemsPoor = new List<GameObject>();
    List<RechargeActivityButton> ButtonItemArr = new List<RechargeActivityButton>();
    List<RechargeActivityTagItems> TagItemsArr = new List<RechargeActivityTagItems>();
    List<RechargeActivityItem> ItemsArr = new List<RechargeActivityItem>();

    /// <summary>
    /// Items whose definition is known but whose icon bytes were not loaded yet;
    /// Update_rechargeIcon drains this list.
    /// </summary>
    List<RechargeActivityItem> UpdataIconArr = new List<RechargeActivityItem>();
    /// <summary>
    /// Items still waiting for a definition; UpdataItemDef polls this list once a second.
    /// </summary>
    List<RechargeActivityItem> UpdataItemDefArr = new List<RechargeActivityItem>();  

    /// <summary>
    /// While mContent is hidden, rotates the indicator 25 degrees every 0.04 seconds of accumulated
    /// time, then hides it once content shows.
    /// </summary>
    void Update() {
        if (mLoading != null) {
            if (!mContent.activeSelf) {
                LoadingTime += Time.deltaTime;
                if (LoadingTime >= 0.04f) {
                    if (!mLoading.gameObject.activeSelf) {
                        mLoading.gameObject.SetActive(true);
                    }
                    LoadingTime = 0;
                    mLoading.Rotate(new Vector3(0, 0, 25));
                }
            }
            else {
                if (mLoading.gameObject.activeSelf) {
                    mLoading.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Called with the URL of an icon that has arrived. It scans backward so RemoveAt does not skip
    /// entries, and every queued item sharing that icon gets its own material. An item stays queued
    /// when loading or decoding still yields null.
    /// </summary>
    public void Update_rechargeIcon(string url) {
        string _url = string.Empty;
        for (int i = UpdataIconArr.Count - 1; i >= 0 ; i--) {
            _url = "data/i/" + ToolsID2String.tran(UpdataIconArr[i].mIconID) + ".jpg";
            if (_url == url) {
                byte[] data = Global.netload.LoadData(_url, 14850);
                if (data != null) {
                    Texture des = Global.byte2texture(data);
                    if (des != null) {
                        Material mat = new Material(Item_Shader);
                        mat.mainTexture = des;
                        UpdataIconArr[i].mItem_Texture.material = mat;
                        des = null;
                        UpdataIconArr.RemoveAt(i);
                    }
                }
            }
        }
    }

    public void Init(int talkid, string msg) {
        // Case 0 builds the tab buttons; case 1 takes the reply for one tab.
        switch (talkid) {
            case 0:
                // Ignores any repeated case 0 message once the buttons exist.
                if (InitData) {
                    return;
                }
                InitData = true;
                int cout = 0;
                GameObject load = null;
                // Only the part before the first '?' is read. It splits at '$' into a title and a
                // '#' list of "name|id" entries. For example, "Title$A|3#B|7" sets the title and
                // makes buttons A and B with IDs 3 and 7, and tab 3 is then opened.
                string[] _data = msg.Split(new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries);
                _data = _data[0].Split(new char[] { '$' }, System.StringSplitOptions.RemoveEmptyEntries);
                Label_Title.text = _data[0];
                _data = _data[1].Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < _data.Length; i++) {
                    if (_data[i] == string.Empty) {
                        continue;
                    }
                    string[] data_cout = _data[i].Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
                    GameObject ButtonItem = (GameObject)GameObject.Instantiate(Res_ButtonItem);
                    ButtonItem.name = cout + "_ButtonItem";
                    ButtonItem.transform.parent = ButtonItemsGrid.transform;
                    ButtonItem.transform.localScale = Vector3.one;
                    ButtonItem.transform.localPosition = Vector3.zero;
                    RechargeActivityButton cmp = ButtonItem.GetComponent<RechargeActivityButton>();
                    cmp._RechargeActivity = this;
                    cmp.ButtonName.text = data_cout[0];
                    // If the ID does not parse, TryParse leaves ButtonID at 0.
                    int.TryParse(data_cout[1], out cmp.ButtonID);
                    ButtonItemArr.Add(cmp);
                    cout++;
                }
                ButtonItemsGrid.Reposition();
                if (ButtonItemArr.Count > 0) {
                    NowTag = ButtonItemArr[0].ButtonID;
                    Click_TagButton(ButtonItemArr[0].ButtonID);
                }
                break;
            case 1:
                // Example: clicking tabs 3 then 7 before any reply leaves WaitDataNum at 2 and
                // WaitTag at 7. The first reply only lowers the count to 1 and is dropped. The
                // second is cached as tab 7 and built if 7 is still current.
                WaitDataNum--;
                if (WaitDataNum > 0) {
                    return;
                }

                if (TagData.ContainsKey(WaitTag)) {
                    TagData[WaitTag] = msg;
                }
                else {
                    TagData.Add(WaitTag, msg);
                }       
                if (WaitTag != NowTag) {
                    return;
                }
                InitTagData(msg);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The message's first '?' part splits at '$' into explanation text and a '#' list of rows.
    /// Each row is "title*items", where items are '|'-separated "id&amp;count" pairs.
    /// </summary>
    void InitTagData(string msg) {
        string[] _data = msg.Split(new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries);
        _data = _data[0].Split(new char[] { '$' }, System.StringSplitOptions.RemoveEmptyEntries);
        Label_Explanation.text = _data[0];
        string SegmentString = string.Empty;
        int _cout = 0;
        UIFont mFont = Label_Explanation.font;
        // Estimates the line count: each newline-ended segment adds its printed width times the x
        // scale, divided by lineWidth, plus 1. For example, with lineWidth 400, a segment 900 wide
        // at scale 1 adds 900 / 400 = 2 wraps plus 1, giving 3 lines.
        for (int i = 0; i < _data[0].Length; i++) {
            SegmentString += _data[0][i];
            if (_data[0][i] == '\n') {
                _cout += (int)(mFont.CalculatePrintedSize(SegmentString, true, UIFont.SymbolStyle.None).x * Label_Explanation.transform.localScale.x) / Label_Explanation.lineWidth;
                SegmentString = string.Empty;
                _cout++;
            }
        }

        // The text after the last newline is counted the same way, even when it is empty.
        _cout += (int)(mFont.CalculatePrintedSize(SegmentString, true, UIFont.SymbolStyle.None).x * Label_Explanation.transform.localScale.x) / Label_Explanation.lineWidth;
        _cout++;
        Box_Explanation.size = new Vector3(25, _cout, 0);
        // Centres the box below the top using integer halving, so 7 lines put the centre at -3.
        Box_Explanation.center = new Vector3(12.5f, -(_cout / 2), 0);
        // Removing any spring left from an earlier drag and restoring the fixed clip range and
        // position puts the explanation back at its starting view.
        SpringPanel SpringPanelCmp = UIPanel_Explanation.gameObject.GetComponent<SpringPanel>();
        Destroy(SpringPanelCmp);
        UIPanel_Explanation.clipRange = new Vector4(113, 159, 808, 185);
        UIPanel_Explanation.transform.localPosition = Vector3.zero;

        // The box collider is enabled only when the estimate exceeds 5 lines.
        if (_cout <= 5) {
            Box_Explanation.enabled = false;
        }
        else {
            Box_Explanation.enabled = true;
        }
        _data = _data[1].Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
        // Dragging is enabled only when there is more than one reward row.
        if (_data.Length > 1) {
            UIDraggable_Explanation.enabled = true;
        }
        else {
            UIDraggable_Explanation.enabled = false;
        }
        for (int i = 0; i < _data.Length; i++) {
            if (_data[i] == string.Empty) {
                continue;
            }
            string[] data_cout = _data[i].Split(new char[] { '*' }, System.StringSplitOptions.RemoveEmptyEntries);
            GameObject TagItems;
            // Takes a pooled row first and instantiates from Res_Tag only when the pool is empty.
            if (TagItemsPoor.Count == 0) {
                TagItems = (GameObject)GameObject.Instantiate(Res_Tag);
            }
            else {
                TagItems = TagItemsPoor[0];
                TagItemsPoor.RemoveAt(0);
            }
            TagItems.name = i + "_Tag";
            TagItems.transform.parent = TagsItemGrid.transform;
            TagItems.transform.localScale = Vector3.one;
            TagItems.transform.localPosition = Vector3.zero;
            TagItems.SetActive(true);
            RechargeActivityTagItems cmp = TagItems.GetComponent<RechargeActivityTagItems>();
            TagItemsArr.Add(cmp);
            cmp.mTitle.text = data_cout[0];

            data_cout = data_cout[1].Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);

            for (int j = 0; j < data_cout.Length; j++) {
                string[] data_item = data_cout[j].Split(new char[] { '&' }, System.StringSplitOptions.RemoveEmptyEntries);
                GameObject Item;
                RechargeActivityItem rai;
                if (ItemsPoor.Count == 0) {
                    Item = (GameObject)GameObject.Instantiate(Res_Item);
                    rai = Item.GetComponent<RechargeActivityItem>();
                    ItemsArr.Add(rai);
                }
                else {
                    Item = ItemsPoor[0];
                    ItemsPoor.RemoveAt(0);
                    rai = Item.GetComponent<RechargeActivityItem>();
                    ItemsArr.Add(rai);
                }
                // Rows with more than 7 items use a narrower 92-unit grid cell instead of 100.
                if (data_cout.Length > 7) {
                    Item.transform.localScale = new Vector3(0.9f, 0.9f, 1);
                    cmp.mItemsTransform.cellWidth = 92;
                }
                else {
                    Item.transform.localScale = Vector3.one;
                    cmp.mItemsTransform.cellWidth = 100;
                }
                Item.name = j + "_Item";
                Item.transform.parent = cmp.mItemsTransform.transform;
                Item.transform.localScale = Vector3.one;
                Item.transform.localPosition = new Vector3(0, 0, -2);
                Item.SetActive(true);
                rai._UiMsgReceive = _UiMsgReceive;
                rai._RechargeActivity = this;
                rai.Init_ItemNum(data_item[1]);
                int tempId;
                int.TryParse(data_item[0], out tempId);
                // mItemID must be set before SetItemEffect, which looks up the definition by this
                // ID.
                rai.mItemID = tempId;
                string IconUrl;
                // With a known definition, the icon ID is read under a lock on the shared
                // definition table. If the bytes are not loaded yet, the item waits in
                // UpdataIconArr. Without a definition, it is requested and queued for
                // UpdataItemDef.
                if (Global.mInterClient.mItemDesp2.ContainsKey(tempId)) {
                    SetItemEffect(rai);
                    lock (Global.mInterClient.mItemDesp2) {
                        rai.mIconID = Global.mInterClient.mItemDesp2[tempId].mIconID;
                        IconUrl = "data/i/" + ToolsID2String.tran(rai.mIconID) + ".jpg";
                    }
                    byte[] Icon_byte = Global.netload.LoadData(IconUrl, 14850);
                    if (Icon_byte != null) {
                        Texture des = Global.byte2texture(Icon_byte);
                        if (des != null) {
                            Material mat = new Material(Item_Shader);
                            mat.mainTexture = des;
                            rai.mItem_Texture.material = mat;
                            des = null;
                        }
                    }
                    else {
                        UpdataIconArr.Add(rai);
                    }
                }
                else {
                    Global.mInterClient.GetItemDesp(rai.mItemID, string.Empty);
                    UpdataItemDefArr.Add(rai);
                    // Starts the poller only when the queue goes from empty to one entry; a
                    // running poller drains the list and stops once it is empty.
                    if (UpdataItemDefArr.Count == 1) {
                        StartCoroutine("UpdataItemDef");
                    }
                }
            }
        }
        // Both calls use the string name, so each rebuild cancels a pending reveal and restarts
        // its 0.2-second delay; quick tab switches reveal only once.
        StopCoroutine("LoadingBuffer");
        StartCoroutine("LoadingBuffer");
    }

    /// <summary>
    /// Makes the content visible before repositioning the item grids and the tag grid. It also
    /// drops any spring motion and resets the tag grid's position and clip range.
    /// </summary>
    IEnumerator LoadingBuffer() {
        yield return new WaitForSeconds(0.2f);
        mContent.SetActive(true);
        for (int i = 0; i < TagItemsArr.Count; i++) {
            TagItemsArr[i].mItemsTransform.Reposition();
        }
        SpringPanel SpringPanelCmp = TagsItemGrid.gameObject.GetComponent<SpringPanel>();
        if (SpringPanelCmp != null) {
            Destroy(SpringPanelCmp);
        }
        TagsItemGrid.transform.localPosition = new Vector3(30, -88, 0);
        TagsItemPanel = TagsItemGrid.gameObject.GetComponent<UIPanel>();
        TagsItemPanel.clipRange = new Vector4(90, -30, 772.8f, 239.7f);
        TagsItemGrid.Reposition();
    }

    /// <summary>
    /// Requires mItemDesp2 to contain mItemID, since the indexer is used directly; both callers
    /// check ContainsKey first. The effect ID is 0 to 3 because the integer Range excludes its
    /// maximum. Qualities 1 to 5 choose a colour name only when the matching DisplayMap flag is set
    /// and empty text otherwise. Any other quality turns the effect off.
    /// </summary>
    void SetItemEffect(RechargeActivityItem activityItem)
    {
        activityItem.OpenEffect = true;
        activityItem.mEffectID = Random.Range(0, 4);
        switch (Global.mInterClient.mItemDesp2[activityItem.mItemID].mQuality)
        {
            case 1:
                if (DisplayMap.mBlueEffectFlag)
                {
                    activityItem.EffectColor = "蓝";
                }
                else
                {
                    activityItem.EffectColor = string.Empty;
                }
                break;
            case 2:
                if (DisplayMap.mPurpleEffectFlag)
                {
                    activityItem.EffectColor = "紫";
                }
                else
                {
                    activityItem.EffectColor = string.Empty;
                }
                break;
            case 3:
                if (DisplayMap.mGoldenEffectFlag)
                {
                    activityItem.EffectColor = "金";
                }
                else
                {
                    activityItem.EffectColor = string.Empty;
                }
                break;
            case 4:
                if (DisplayMap.mOrangeEffectFlag)
                {
                    activityItem.EffectColor = "橙";
                }
                else
                {
                    activityItem.EffectColor = string.Empty;
                }
                break;
            case 5:
                if (DisplayMap.mRedEffectFlag)
                {
                    activityItem.EffectColor = "红";
                }
                else
                {
                    activityItem.EffectColor = string.Empty;
                }
                break;
            default:
                activityItem.OpenEffect = false;
                break;
        }

    }

    /// <summary>
    /// Each second, scans the queue backward so removal is safe. An item leaves the queue only once
    /// its texture is built, so a known definition with no icon bytes yet retries LoadData on the
    /// next pass. The coroutine ends when the queue is empty.
    /// </summary>
    IEnumerator UpdataItemDef() {
        bool _check = true;
        while (_check) {
            for (int i = UpdataItemDefArr.Count - 1; i >= 0; i--) {
                if (Global.mInterClient.mItemDesp2.ContainsKey(UpdataItemDefArr[i].mItemID)) {
                    SetItemEffect(UpdataItemDefArr[i]);
                    string IconUrl;
                    lock (Global.mInterClient.mItemDesp2) {
                        UpdataItemDefArr[i].mIconID = Global.mInterClient.mItemDesp2[UpdataItemDefArr[i].mItemID].mIconID;
                        IconUrl = "data/i/" + ToolsID2String.tran(UpdataItemDefArr[i].mIconID) + ".jpg";
                    }
                    byte[] Icon_byte = Global.netload.LoadData(IconUrl, 14850);
                    if (Icon_byte != null) {
                        Texture des = Global.byte2texture(Icon_byte);
                        if (des != null) {
                            Material mat = new Material(Item_Shader);
                            mat.mainTexture = des;
                            UpdataItemDefArr[i].mItem_Texture.material = mat;
                            UpdataItemDefArr.RemoveAt(i);
                            des = null;
                        }
                    }
                }
            }
            if (UpdataItemDefArr.Count <= 0) {
                _check = false;
                yield return false;
            }
            else {
                yield return new WaitForSeconds(1);
            }
        }
    }

    /// <summary>
    /// Hides the content so the loading indicator runs. It returns every row and item to the pools,
    /// resetting the item fields so a reused item shows nothing from the previous tab. It then
    /// builds from the cache or sends a request.
    /// </summary>
    public void Click_TagButton(int id) {
        mContent.SetActive(false);
        for (int i = 0; i < TagItemsArr.Count; i++) {
            TagItemsArr[i].gameObject.SetActive(false);
            TagItemsPoor.Add(TagItemsArr[i].gameObject);
        }
        TagItemsArr.Clear();
        for (int i = 0; i < ItemsArr.Count; i++) {
            ItemsArr[i].mItemID = 0;
            ItemsArr[i].mIconID = 0;
            ItemsArr[i].Init_ItemNum("0");
            ItemsArr[i].mItem_Texture.material = null;
            ItemsArr[i].OpenEffect = false;
            ItemsArr[i].EffectColor = string.Empty;
            ItemsArr[i].mEffectID = 0;
            ItemsArr[i].gameObject.SetActive(false);
            ItemsPoor.Add(ItemsArr[i].gameObject);
        }
        ItemsArr.Clear();
        NowTag = id;
        TagButtonBgChange(NowTag);
        if (!TagData.ContainsKey(NowTag)) {
            WaitDataNum++;
            WaitTag = id;
            // Records the request so the matching Init(1) reply can be paired with this tab.
            Global.mInterClient.IconTalk("czhd", string.Empty, id.ToString());
        }
        else {
            InitTagData(TagData[NowTag]);
        }
    }

    public void Click_Item(int TypeID) {
        _UiMsgReceive.itemTipPanel.Tip_Click();
        _UiMsgReceive.itemTipPanel.Init(null, TypeID, string.Empty, 0, -1);
        
    }

    /// <summary>
    /// Moves the SetButton highlight under the matching button and gives it the "_a" sprite, while
    /// every other button gets "_b". If no ID matches, the highlight stays where it was.
    /// </summary>
    void TagButtonBgChange(int ButtonID) {
        for (int i = 0; i < ButtonItemArr.Count; i++) {
            if (ButtonItemArr[i].ButtonID == ButtonID) {
                SetButton.transform.parent = ButtonItemArr[i].transform;
                SetButton.transform.localPosition = new Vector3(11, 0.3f, 0);
                SetButton.transform.localScale = new Vector3(235, 70, 1);
                SetButton.gameObject.SetActive(true);
                ButtonItemArr[i].ButtonBg.spriteName = "kaianniu_a";               
            }
            else {
                ButtonItemArr[i].ButtonBg.spriteName = "kaianniu_b";
            }
        }
    }

    void Click_Recharge() {
        GarteRel.Msgparam msg = new GarteRel.Msgparam();
        msg.msgType = 5890;
        Global.mUIReceive.SendMessage("uiToui", msg);
    }

    void Click_Mall() {
        Global.mInterClient.VcoinShopList(0, 0);
    }

    void ClickSound()
    {
        Global.OpenCloseSound();
    }
}
