/*
 * Fills a reward strip from a comma-separated list of "id*count" entries, one SevenDayItem per
 * entry, laid out left to right. Items whose description is already in the client's shared
 * description cache get their quality effect and icon at once. The rest request the description
 * and retry every half second through the UpdataInterDef coroutine and RefreshItemDef. Icons that
 * are not available yet are filled later when Update_Icon is called with a matching path. Item
 * clicks arrive at Item_Click and open the item tip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;

public class SevenDayObj : MonoBehaviour {
    public UISprite Day;
    public UISprite LQButtonBG;
    public GameObject LQ;
    public GameObject LQButton;
    public GameObject ItemPanel;
    public Shader Item_Shader;

    public UIMsgReceive _UIMsgReceive;
    public GameObject ItemPrefab;

    /// <summary>
    /// Keyed by the icon string from ToolsID2String.tran, so every slot showing the same icon uses
    /// one material.
    /// </summary>
    Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();

    /// <summary>
    /// Holds only slots whose description was found. Update_Icon walks this list, and each entry's
    /// Pos is an id already present in the description cache.
    /// </summary>
    List<SevenDayItem> Items = new List<SevenDayItem>();

    public void SetData(string msg)
    {
        string[] itemList = msg.Split(new char[]{ ',' });

        for (int i = 0; i < itemList.Length; i++)
        {
            GameObject item =(GameObject)Instantiate(ItemPrefab);
            item.transform.parent = ItemPanel.transform;
            item.transform.localScale =  Vector3.one;
            // Slots sit 120 units apart starting at -276, so the first is at -276 and the fourth
            // at 84.
            item.transform.localPosition = new Vector3(-276 + 120 * i, 0, -1);
            SevenDayItem scri = item.GetComponent<SevenDayItem>();
            scri.init(this.gameObject);
            // The GameObject is named by the id field and the label shows the count; "2005*10"
            // gives a slot named 2005 showing 10.
            item.name = itemList[i].Split(new char[] { '*' })[0];
            scri.Num.text = itemList[i].Split(new char[] { '*' })[1];
            bool flag = false;
            // The description cache is read only while holding its lock, so other code locking the
            // same dictionary cannot change it mid-read.
            lock (Global.mInterClient.mItemDesp2)
            {
                int ItemID = -1;
                // A field that fails to parse leaves ItemID at 0, because TryParse overwrites it,
                // and the lookup then goes ahead with 0.
                int.TryParse(itemList[i].Split(new char[] { '*' })[0],out ItemID);
                if (Global.mInterClient.mItemDesp2.ContainsKey(ItemID))
                {
                    flag = true;
                    scri.Pos = ItemID;
                    Items.Add(scri);
                    Texture2D _Texture = new Texture2D(4, 4, Global.TextureFormatMode, false);
                    string _Str = ToolsID2String.tran(Global.mInterClient.mItemDesp2[ItemID].mIconID);

                    scri.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                    scri.OpenEffect = true;
                    // StartLoading keeps the slot's spinner visible until a texture is assigned,
                    // either here or in Update_Icon.
                    scri.StartLoading = true;
                    scri.mEffectID = Random.Range(0, 4);
                    // Qualities 1 to 5 pick the effect sprite prefix when the matching DisplayMap
                    // flag is on. An empty prefix keeps the effect hidden, and any other quality
                    // turns the effect off.
                    switch (Global.mInterClient.mItemDesp2[ItemID].mQuality)
                    {
                        case 1:
                            if (DisplayMap.mBlueEffectFlag) { scri.EffectColor = "蓝"; } else { scri.EffectColor = ""; }
                            break;
                        case 2:
                            if (DisplayMap.mPurpleEffectFlag) { scri.EffectColor = "紫"; } else { scri.EffectColor = ""; }
                            break;
                        case 3:
                            if (DisplayMap.mGoldenEffectFlag) { scri.EffectColor = "金"; } else { scri.EffectColor = ""; }
                            break;
                        case 4:
                            if (DisplayMap.mOrangeEffectFlag) { scri.EffectColor = "橙"; } else { scri.EffectColor = ""; }
                            break;
                        case 5:
                            if (DisplayMap.mRedEffectFlag) { scri.EffectColor = "红"; } else { scri.EffectColor = ""; }
                            break;
                        default:
                            scri.OpenEffect = false;
                            break;
                    }
                    var urlstr = "data/i/" + _Str + ".jpg";
                    // A null result leaves the slot on its spinner, and the icon then comes in
                    // through Update_Icon.
                    var data = Global.netload.LoadData(urlstr, 1046);
                    if (data != null)
                    {
                        _Texture = Global.byte2texture(data);
                        if (_Texture != null)
                        {
                            // When a material for this icon already exists it is reused, and the
                            // newly decoded texture is left unused.
                            if (ItemMat.ContainsKey(_Str))
                            {
                                scri.ItemTex.material = ItemMat[_Str];
                            }
                            else
                            {
                                Material _Material = new Material(Item_Shader);
                                _Material.mainTexture = _Texture;
                                scri.ItemTex.material = _Material;
                                ItemMat[_Str] = _Material;
                            }
                            _Texture = null;
                        }
                        data = null;
                    }

                }

                if (flag == false)
                {
                    // When the description is missing, requests it and retries after half a
                    // second. The id and slot are packed into a dictionary because the coroutine
                    // takes a single object argument.
                    Global.mInterClient.GetItemDesp(ItemID);
                    Dictionary<string, object> mparam = new Dictionary<string, object>();
                    mparam.Add("typeid", ItemID);
                    mparam.Add("mItem", scri);
                    // Started by name, so renaming UpdataInterDef breaks this call without a
                    // compile error.
                    StartCoroutine("UpdataInterDef", mparam);
                }







            }
            
            


        }

    }

    //物品图标刷新
    public void Update_Icon(string url)
    {
        // Compares each tracked slot's icon path with url and, for every match, loads the bytes
        // and assigns the cached or a new material. One call can therefore fill several slots that
        // share an icon.
        byte[] data;
        Texture2D _Texture;
        _Texture = new Texture2D(4, 4, Global.TextureFormatMode, false);
        string _URL;

        for (int i = 0; i < Items.Count; i++)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                // Indexes the cache directly, since only slots with a cached description are in
                // Items.
                InterItemDef _InterItemDef = Global.mInterClient.mItemDesp2[Items[i].Pos];
                _URL = ToolsID2String.tran(_InterItemDef.mIconID);

                var urlstr = "data/i/" + _URL + ".jpg";

                if (url == urlstr)
                {
                    data = Global.netload.LoadData(urlstr, 1046);
                    if (data != null)
                    {
                        _Texture = Global.byte2texture(data);
                        if (_Texture != null)
                        {
                            if (ItemMat.ContainsKey(_URL))
                            {
                                Items[i].ItemTex.material = ItemMat[_URL];
                            }
                            else
                            {
                                Material _Material = new Material(Item_Shader);
                                _Material.mainTexture = _Texture;
                                Items[i].ItemTex.material = _Material;
                                ItemMat[_URL] = _Material;
                            }
                            _Texture = null;
                        }
                        data = null;
                    }
                }
            }     
        }
    }

    IEnumerator UpdataInterDef(object param)
    {
        // Waits half a second before each retry, giving the description request time to answer.
        yield return new WaitForSeconds(0.5f);
        RefreshItemDef(param);
    }

    void RefreshItemDef(object tmp)
    {
        // Unpacks the id and slot packed by SetData or by an earlier retry, then repeats SetData's
        // setup for that slot.
        Dictionary<string, object> param = (Dictionary<string, object>)tmp;
        int ItemID = (int)param["typeid"];
        SevenDayItem scri = (SevenDayItem)param["mItem"];

        bool flag = false;
        lock (Global.mInterClient.mItemDesp2)
        {

            if (Global.mInterClient.mItemDesp2.ContainsKey(ItemID))
            {
                flag = true;
                scri.Pos = ItemID;
                Items.Add(scri);
                Texture2D _Texture = new Texture2D(4, 4, Global.TextureFormatMode, false);
                string _Str = ToolsID2String.tran(Global.mInterClient.mItemDesp2[ItemID].mIconID);

                scri.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                scri.OpenEffect = true;
                scri.StartLoading = true;
                scri.mEffectID = Random.Range(0, 4);
                switch (Global.mInterClient.mItemDesp2[ItemID].mQuality)
                {
                    case 1:
                        if (DisplayMap.mBlueEffectFlag) { scri.EffectColor = "蓝"; } else { scri.EffectColor = ""; }
                        break;
                    case 2:
                        if (DisplayMap.mPurpleEffectFlag) { scri.EffectColor = "紫"; } else { scri.EffectColor = ""; }
                        break;
                    case 3:
                        if (DisplayMap.mGoldenEffectFlag) { scri.EffectColor = "金"; } else { scri.EffectColor = ""; }
                        break;
                    case 4:
                        if (DisplayMap.mOrangeEffectFlag) { scri.EffectColor = "橙"; } else { scri.EffectColor = ""; }
                        break;
                    case 5:
                        if (DisplayMap.mRedEffectFlag) { scri.EffectColor = "红"; } else { scri.EffectColor = ""; }
                        break;
                    default:
                        scri.OpenEffect = false;
                        break;
                }
                var urlstr = "data/i/" + _Str + ".jpg";
                var data = Global.netload.LoadData(urlstr, 1046);
                if (data != null)
                {
                    _Texture = Global.byte2texture(data);
                    if (_Texture != null)
                    {
                        if (ItemMat.ContainsKey(_Str))
                        {
                            scri.ItemTex.material = ItemMat[_Str];
                        }
                        else
                        {
                            Material _Material = new Material(Item_Shader);
                            _Material.mainTexture = _Texture;
                            scri.ItemTex.material = _Material;
                            ItemMat[_Str] = _Material;
                        }
                        _Texture = null;
                    }
                    data = null;
                }

            }
            // If the description is still missing, schedules another retry, with no limit on
            // attempts; the description itself is requested only in SetData.
            if (flag == false)
            {
                Dictionary<string, object> mparam = new Dictionary<string, object>();
                mparam.Add("typeid", ItemID);
                mparam.Add("mItem", scri);
                StartCoroutine("UpdataInterDef", mparam);
            }
        }

    }

    /// <summary>
    /// Reached through SevenDayItem.OnClick's SendMessage, where pos is the slot's item id.
    /// </summary>
    void Item_Click(int pos)
    {
        _UIMsgReceive.itemTipPanel.Init(null, pos, "", 0, -1);
    }

    /// <summary>
    /// Sends the claim request with fixed arguments, and no state check is made here.
    /// </summary>
    void LingQu()
    {
        Global.OpenCloseSound();
        Global.mInterClient.IconTalk("qrhl", "", "1001");
    }
}
