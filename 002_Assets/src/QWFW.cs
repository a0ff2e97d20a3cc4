/*
 * Shows a paid package panel chosen by a type code. RecieveMessage picks the price and artwork for
 * types 4 and 6, then builds one SevenDayItem slot for each comma-separated item name. Slots are
 * matched to definitions in the shared dictionary Global.mInterClient.mItemDesp2 by name.
 * Unmatched names are requested by name and re-checked every 0.5 seconds through RefreshItemDef,
 * which requests again on each retry. Update_RoleIcon re-applies icon materials when a url
 * matches, Reco shows server text as an alert after converting its HTML-like markup, and LQ asks
 * for the gift of the stored type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class QWFW : MonoBehaviour
{
    public GameObject ItemPrefab;
    public UIMsgReceive _UIMsgReceive;
    public Transform Item;
    public UISprite Title;
    public UISprite Yuan;
    public UILabel Money;
    /// <summary>
    /// Set by RecieveMessage and used by LQ. It stays 0 until the first message.
    /// </summary>
    private int type;
    private string[] itemName;
    public Shader Item_Shader;
    /// <summary>
    /// Materials keyed by icon id string, shared across slots that show the same icon.
    /// </summary>
    Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
    public UISprite Ren;
    public UISprite Sprite2;
    public UISprite Sprite4;
    public UIAtlas mAtlas;
    /// <summary>
    /// Slots filled from a found definition. Update_RoleIcon walks only these.
    /// </summary>
    List<SevenDayItem> Items = new List<SevenDayItem>();
    public void RecieveMessage(object msg)
    {
        // The message must hold an int "type" and a string "itemname", or the casts and indexer
        // throw.
        Dictionary<object, object> o = (Dictionary<object, object>)msg;
        type = (int)o["type"];
        // Trailing commas are trimmed first, so "A,B," gives ["A","B"]. An empty string still
        // gives one empty name and therefore one slot.
        itemName = ((string)o["itemname"]).TrimEnd(',').Split(',');
        int money = 0;
        // The atlas is set for every type, but the sprite names change only for types 4 and 6.
        Sprite4.atlas = Sprite2.atlas = Ren.atlas = mAtlas;
        // Type 4 shows 108 and type 6 shows 45. Any other type shows 0 and keeps whatever sprite
        // names were there before.
        switch (type)
        {
            case 4:
                money = 108;
                Ren.spriteName = "qian_nan";
                Sprite2.spriteName = "shuangbeilaixi";
                Sprite2.MakePixelPerfect();
                Sprite4.spriteName = "zuihoujihui";
                Sprite4.MakePixelPerfect();
                break;
            case 6:
                money = 45;
                Ren.spriteName = "qian_nv";
                Sprite2.spriteName = "wuchaosuozhi";
                Sprite2.MakePixelPerfect();
                Sprite4.spriteName = "xianliangfashou";
                Sprite4.MakePixelPerfect();
                break;
            default:
                break;
        }
        Title.spriteName = "jinbidalibao";
        Yuan.spriteName = "yuanbao";
        Money.text = money.ToString();
        Title.gameObject.SetActive(true);
        Yuan.gameObject.SetActive(true);
        Title.MakePixelPerfect();
        Yuan.MakePixelPerfect();
        // Places the price label left of Yuan by Yuan's x scale, read after MakePixelPerfect has
        // just run on it.
        Money.transform.localPosition = new Vector3(Yuan.transform.localPosition.x - Yuan.transform.localScale.x, Money.transform.localPosition.y, Money.transform.localPosition.z);
        for (int i = 0; i < itemName.Length; i++)
        {
            GameObject g = (GameObject)Instantiate(ItemPrefab);
            g.transform.parent = this.Item.transform;
            g.transform.localScale = Vector3.one;
            // Slots start at x 265 and step 140 apart, at y 25.
            g.transform.localPosition = new Vector3(265 + i * 140, 25, -1);
            SevenDayItem mSev = g.GetComponent<SevenDayItem>();
            mSev.init(this.gameObject);
            // The count is always shown as 1.
            mSev.Num.text = "1";
            bool flag = false;
            lock (Global.mInterClient.mItemDesp2)
            {
                // Linear scan by display name. If several definitions share the name, each match
                // adds this slot to Items again, and the last match sets Pos.
                foreach (InterMsg.InterItemDef a in Global.mInterClient.mItemDesp2.Values)
                {
                    if (itemName[i] == a.mName)
                    {
                        flag = true;
                        mSev.Pos = a.mTypeID;
                        this.Items.Add(mSev);
                        Texture2D tex = new Texture2D(4, 4, Global.TextureFormatMode, false);
                        byte[] btTexImg;
                        string iconid = ToolsID2String.tran(a.mIconID);
                        mSev.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                        mSev.OpenEffect = true;
                        mSev.StartLoading = true;
                        mSev.mEffectID = UnityEngine.Random.Range(0, 4);
                        switch (a.mQuality)
                        {
                            case 1:
                                if (DisplayMap.mBlueEffectFlag) { mSev.EffectColor = "蓝"; }
                                else { mSev.EffectColor = string.Empty; }
                                break;
                            case 2:
                                if (DisplayMap.mPurpleEffectFlag) { mSev.EffectColor = "紫"; }
                                else { mSev.EffectColor = string.Empty; }
                                break;
                            case 3:
                                if (DisplayMap.mGoldenEffectFlag) { mSev.EffectColor = "金"; }
                                else { mSev.EffectColor = string.Empty; }
                                break;
                            case 4:
                                if (DisplayMap.mOrangeEffectFlag) { mSev.EffectColor = "橙"; }
                                else { mSev.EffectColor = string.Empty; }
                                break;
                            case 5:
                                if (DisplayMap.mRedEffectFlag) { mSev.EffectColor = "红"; }
                                else { mSev.EffectColor = string.Empty; }
                                break;
                            default:
                                mSev.OpenEffect = false;
                                break;
                        }
                        string itemuri = "data/i/" + iconid + ".jpg";
                        // Same load call as Update_RoleIcon, with the second argument 4150. A null
                        // result leaves the slot without an icon for now.
                        btTexImg = Global.netload.LoadData(itemuri, 4150);
                        if (btTexImg != null)
                        {
                            tex = Global.byte2texture(btTexImg);
                            if (tex != null)
                            {
                                // A cached material for this icon id wins, and the freshly decoded
                                // texture is not kept.
                                if (ItemMat.ContainsKey(iconid)) { mSev.ItemTex.material = ItemMat[iconid]; }
                                else
                                {
                                    Material mat = new Material(Item_Shader);
                                    mat.mainTexture = tex;
                                    mSev.ItemTex.material = mat;
                                    ItemMat[iconid] = mat;
                                }
                                tex = null;
                            }
                            btTexImg = null;
                        }
                    }
                }
                // No definition has this name yet. Request it by name with key 0, then poll by
                // name. The coroutine is started by its string name.
                if (!flag)
                {
                    Global.mInterClient.GetItemDesp(0, itemName[i]);
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("name",itemName[i]);
                    param.Add("mItem", mSev);
                    StartCoroutine("UpdataInterDef", param);
                }
            }
        }
    }
    /// <summary>
    /// For every tracked slot whose icon path equals url, reloads the image and assigns a cached or
    /// new material. It indexes the dictionary directly by Pos, so the key must still exist.
    /// </summary>
    public void Update_RoleIcon(string url)
    {
        byte[] btTexImg;
        string iconid;
        Texture2D tex = new Texture2D(4, 4, Global.TextureFormatMode, false);
        for (int i = 0; i < Items.Count; i++)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                InterMsg.InterItemDef def = Global.mInterClient.mItemDesp2[Items[i].Pos];
                iconid = ToolsID2String.tran(def.mIconID);
                string itemuri = "data/i/" + iconid + ".jpg";
                if (url == itemuri)
                {
                    btTexImg = Global.netload.LoadData(itemuri, 4150);
                    if (btTexImg != null)
                    {
                        tex = Global.byte2texture(btTexImg);
                        if (tex != null)
                        {
                            if (ItemMat.ContainsKey(iconid)) { Items[i].ItemTex.material = ItemMat[iconid]; }
                            else
                            {
                                Material mat = new Material(Item_Shader);
                                mat.mainTexture = tex;
                                Items[i].ItemTex.material = mat;
                                ItemMat[iconid] = mat;
                            }
                            tex = null;
                        }
                        btTexImg = null;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Waits half a second, then retries the name lookup for one slot.
    /// </summary>
    IEnumerator UpdataInterDef(object param)
    {
        yield return new WaitForSeconds(0.5f);
        RefreshItemDef(param);
    }
    /// <summary>
    /// Fills the slot the same way RecieveMessage does once a definition with the name exists.
    /// Otherwise it sends the name request again and reschedules itself, with no retry limit.
    /// </summary>
    void RefreshItemDef(object tmp)
    {
        Dictionary<string, object> param = (Dictionary<string, object>)tmp;
        string name = (string)param["name"];
        SevenDayItem mSev = (SevenDayItem)param["mItem"];
        bool flag = false;
        lock (Global.mInterClient.mItemDesp2)
        {
            foreach (InterMsg.InterItemDef a in Global.mInterClient.mItemDesp2.Values)
            {
                if (name == a.mName)
                {
                    flag = true;
                    mSev.Pos = a.mTypeID;
                    this.Items.Add(mSev);
                    Texture2D tex = new Texture2D(4, 4, Global.TextureFormatMode, false);
                    byte[] btTexImg;
                    string iconid = ToolsID2String.tran(a.mIconID);
                    mSev.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                    mSev.OpenEffect = true;
                    mSev.StartLoading = true;
                    mSev.mEffectID = UnityEngine.Random.Range(0, 4);
                    switch (a.mQuality)
                    {
                        case 1:
                            if (DisplayMap.mBlueEffectFlag) { mSev.EffectColor = "蓝"; }
                            else { mSev.EffectColor = string.Empty; }
                            break;
                        case 2:
                            if (DisplayMap.mPurpleEffectFlag) { mSev.EffectColor = "紫"; }
                            else { mSev.EffectColor = string.Empty; }
                            break;
                        case 3:
                            if (DisplayMap.mGoldenEffectFlag) { mSev.EffectColor = "金"; }
                            else { mSev.EffectColor = string.Empty; }
                            break;
                        case 4:
                            if (DisplayMap.mOrangeEffectFlag) { mSev.EffectColor = "橙"; }
                            else { mSev.EffectColor = string.Empty; }
                            break;
                        case 5:
                            if (DisplayMap.mRedEffectFlag) { mSev.EffectColor = "红"; }
                            else { mSev.EffectColor = string.Empty; }
                            break;
                        default:
                            mSev.OpenEffect = false;
                            break;
                    }
                    string itemuri = "data/i/" + iconid + ".jpg";
                    btTexImg = Global.netload.LoadData(itemuri, 4150);
                    if (btTexImg != null)
                    {
                        tex = Global.byte2texture(btTexImg);
                        if (tex != null)
                        {
                            if (ItemMat.ContainsKey(iconid)) { mSev.ItemTex.material = ItemMat[iconid]; }
                            else
                            {
                                Material mat = new Material(Item_Shader);
                                mat.mainTexture = tex;
                                mSev.ItemTex.material = mat;
                                ItemMat[iconid] = mat;
                            }
                            tex = null;
                        }
                        btTexImg = null;
                    }
                }
            }
            if (!flag)
            {
                Global.mInterClient.GetItemDesp(0, name);
                param = new Dictionary<string, object>();
                param.Add("name", name);
                param.Add("mItem", mSev);
                StartCoroutine("UpdataInterDef", param);
            }
        }
    }
    /// <summary>
    /// Every key read here must exist, or the indexer throws. Only a non-empty txt has a visible
    /// effect: it is shown through Global.Alert.
    /// </summary>
    public void Reco(object msg)
    {
        Dictionary<object, object> o = (Dictionary<object, object>)msg;
        int win = (int)o["window"];
        int xx = (int)o["xx"];
        int yy = (int)o["yy"];
        string txt = (string)o["txt"];
        if (txt != string.Empty)
        {
            Global.Alert(TipStringHander(txt));
        }
        string goodname = (string)o["goodname"];
    }

    #region 刷颜色
    /// <summary>
    /// Converts HTML-like markup into bracket colour codes. Example: "&lt;font
    /// color='#ff0000'&gt;Hit&lt;/font&gt;&lt;br&gt;" becomes "[ff0000]Hit" followed by a newline.
    /// Null or empty input comes back unchanged.
    /// </summary>
    private string TipStringHander(string desp)
    {
        if (!string.IsNullOrEmpty(desp))
        {
            // Drops a fixed hint phrase from the text.
            desp = desp.Replace("按Ctrl+左键发送至聊天框", string.Empty);
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("<br/>", "\n");
            desp = desp.Replace("</br>", string.Empty);
            // The font opening must become "[" before the next line runs, because that line turns
            // every remaining "'>" into "]".
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", string.Empty);
            // Finally, each key of coordinate.I_Color is replaced by its value, in the
            // dictionary's enumeration order.
            foreach (string key in coordinate.I_Color.Keys)
            {
                desp = desp.Replace(key, coordinate.I_Color[key]);
            }
        }
        return desp;
    }
    #endregion

    /// <summary>
    /// Asks the server for the gift of the type stored by the last RecieveMessage.
    /// </summary>
    void LQ()
    {
        PlaySound();
        Global.mInterClient.GetGift(type);
    }
    /// <summary>
    /// Opens the item tip panel for the given definition key.
    /// </summary>
    void Item_Click(int pos)
    {
        _UIMsgReceive.itemTipPanel.Init(null, pos, string.Empty, 0, -1);
    }

    void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
