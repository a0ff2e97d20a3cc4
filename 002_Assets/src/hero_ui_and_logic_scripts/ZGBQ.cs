/*
 * Shows one gift offer: a fixed price of 18 beside a currency sprite, a row of item icons named in
 * an incoming message, and a claim action that requests the gift by its type. RecieveMessage
 * resolves each name by scanning the shared definition table, holding a lock on it. A name with no
 * match triggers a request by name, and UpdataInterDef and RefreshItemDef retry every half second
 * until the definition exists. Resolved icons join Items and share one material per icon name, and
 * Update_RoleIcon applies images that arrive later. Reco shows converted tip text as an alert, and
 * LQ claims using the type kept from the last RecieveMessage.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using InterMsg;

public class ZGBQ : MonoBehaviour
{

    public GameObject ItemPrefab;
    public UIMsgReceive _UIMsgReceive;
    public Transform Item;
    public UISprite Yuan;
    public UILabel Money;
    /// <summary>
    /// Set by RecieveMessage; it stays 0 if LQ runs before any message has arrived.
    /// </summary>
    int type;
    string[] itemName;
    public Shader Item_Shader;
    /// <summary>
    /// Material cache keyed by translated icon name, filled only after a texture decodes, so icons
    /// with the same image share one Material.
    /// </summary>
    Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();

    /// <summary>
    /// Icons whose definition was resolved; Update_RoleIcon walks this list when an image arrives.
    /// </summary>
    List<SevenDayItem> Items = new List<SevenDayItem>();
    public void RecieveMessage(object msg)
    {
        // The message must carry an int under "type" and a string under "itemname", or the casts
        // throw before anything is drawn.
        Dictionary<object, object> data = (Dictionary<object, object>)msg;
        type = (int)data["type"];
        // Trailing commas are trimmed before splitting, so "A,B," and "A,B,," both give ["A",
        // "B"].
        itemName = ((string)data["itemname"]).TrimEnd(',').Split(',');
        // The price text is fixed at 18 and does not come from the message.
        int yuanbao = 18;
        Yuan.spriteName = "yuanbao";
        Money.text = yuanbao.ToString();
        Yuan.gameObject.SetActive(true);
        // MakePixelPerfect sizes the sprite to its pixel dimensions, so the localScale.x used next
        // is its width. Example: Yuan at x 100 with width 30 puts Money at x 70.
        Yuan.MakePixelPerfect();
        Money.transform.localPosition = new Vector3(Yuan.transform.localPosition.x - Yuan.transform.localScale.x, Money.transform.localPosition.y, Money.transform.localPosition.z);
        for (int i = 0; i < itemName.Length; i++)
        {
            GameObject tempItem = (GameObject)Instantiate(ItemPrefab);
            tempItem.transform.parent = Item.transform;
            tempItem.transform.localScale = Vector3.one;
            // Icons start at x 265 and step by 140, giving 265, 405 and 545 for the first three,
            // all at y 25.
            tempItem.transform.localPosition = new Vector3(265 + i * 140, 25, -1);
            SevenDayItem item = tempItem.GetComponent<SevenDayItem>();
            item.init(this.gameObject);
            item.Num.text = string.Empty;
            bool found = false;
            lock (Global.mInterClient.mItemDesp2)
            {
                // The scan does not stop at the first match. Every definition with this name is
                // applied, adding the icon to Items once per match and leaving Pos at the last one
                // visited.
                foreach (InterItemDef def in Global.mInterClient.mItemDesp2.Values)
                {
                    if (itemName[i] == def.mName)
                    {
                        found = true;
                        item.Pos = def.mTypeID;
                        Items.Add(item);
                        Texture2D tempTexture = new Texture2D(4, 4, Global.TextureFormatMode, false);
                        byte[] tempByte;
                        string name = ToolsID2String.tran(def.mIconID);
                        item.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                        item.OpenEffect = true;
                        item.StartLoading = true;
                        // Gives a random effect id of 0 to 3, since the int upper bound of
                        // Random.Range is exclusive.
                        item.mEffectID = UnityEngine.Random.Range(0, 4);
                        // Quality picks the colour tag when its DisplayMap flag is on and an empty
                        // tag when it is off; qualities outside 1 to 5 switch the effect off.
                        switch (def.mQuality)
                        {
                            case 1:
                                if (DisplayMap.mBlueEffectFlag)
                                {
                                    item.EffectColor = "蓝";
                                }
                                else
                                {
                                    item.EffectColor = string.Empty;
                                }
                                break;
                            case 2:
                                if (DisplayMap.mPurpleEffectFlag)
                                {
                                    item.EffectColor = "紫";
                                }
                                else
                                {
                                    item.EffectColor = string.Empty;
                                }
                                break;
                            case 3:
                                if (DisplayMap.mGoldenEffectFlag)
                                {
                                    item.EffectColor = "金";
                                }
                                else
                                {
                                    item.EffectColor = string.Empty;
                                }
                                break;
                            case 4:
                                if (DisplayMap.mOrangeEffectFlag)
                                {
                                    item.EffectColor = "橙";
                                }
                                else
                                {
                                    item.EffectColor = string.Empty;
                                }
                                break;
                            case 5:
                                if (DisplayMap.mRedEffectFlag)
                                {
                                    item.EffectColor = "红";
                                }
                                else
                                {
                                    item.EffectColor = string.Empty;
                                }
                                break;
                            default:
                                item.OpenEffect = false;
                                break;
                        }
                        string Url = "data/i/" + name + ".jpg";
                        tempByte = Global.netload.LoadData(Url, 4150);
                        // With no bytes yet, the icon stays without a material until
                        // Update_RoleIcon is called with this same path.
                        if (tempByte != null)
                        {
                            tempTexture = Global.byte2texture(tempByte);
                            if (tempTexture != null)
                            {
                                // An existing cached material is reused and the newly decoded
                                // texture is not used.
                                if (ItemMat.ContainsKey(name))
                                {
                                    item.ItemTex.material = ItemMat[name];
                                }
                                else
                                {
                                    Material tempMat = new Material(Item_Shader);
                                    tempMat.mainTexture = tempTexture;
                                    item.ItemTex.material = tempMat;
                                    ItemMat[name] = tempMat;
                                }
                                tempTexture = null;
                            }
                            tempByte = null;
                        }
                    }
                }
                // The definition is requested by name with id 0, and the name and icon are packed
                // into one dictionary for the single-argument coroutine start.
                if (!found)
                {
                    Global.mInterClient.GetItemDesp(0, itemName[i]);
                    Dictionary<string, object> temp = new Dictionary<string, object>();
                    temp.Add("name", itemName[i]);
                    temp.Add("mItem", item);
                    StartCoroutine("UpdataInterDef", temp);
                }
            }
        }
    }
    /// <summary>
    /// For each listed icon, rebuilds the "data/i/&lt;name&gt;.jpg" path from its definition and
    /// reloads the image only when that path equals url. Pos is used as a key directly, which
    /// relies on it having come from a definition found in the table.
    /// </summary>
    public void Update_RoleIcon(string url)
    {

        byte[] tempByte;
        Texture2D tempTexture = new Texture2D(4, 4, Global.TextureFormatMode, false);
        for (int i = 0; i < Items.Count; i++)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                InterItemDef mDef = Global.mInterClient.mItemDesp2[Items[i].Pos];
                string name = ToolsID2String.tran(mDef.mIconID);
                string Url = "data/i/" + name + ".jpg";
                if (url == Url)
                {
                    tempByte = Global.netload.LoadData(Url, 4150);
                    if (tempByte != null)
                    {
                        tempTexture = Global.byte2texture(tempByte);
                        if (tempTexture != null)
                        {
                            if (ItemMat.ContainsKey(name))
                            {
                                Items[i].ItemTex.material = ItemMat[name];
                            }
                            else
                            {
                                Material tempMat = new Material(Item_Shader);
                                tempMat.mainTexture = tempTexture;
                                Items[i].ItemTex.material = tempMat;
                                ItemMat[name] = tempMat;
                            }
                            tempTexture = null;
                        }
                        tempByte = null;
                    }
                }
            }
        }
    }

    IEnumerator UpdataInterDef(object param)
    {
        // Gives the name request half a second to be answered before the table is scanned again.
        yield return new WaitForSeconds(0.5f);
        RefreshItemDef(param);
    }
    /// <summary>
    /// Repeats the name scan for one pending icon. Unlike the first attempt's follow-up, every miss
    /// here sends a fresh request by name before waiting another half second, so requests repeat
    /// until the name resolves.
    /// </summary>
    void RefreshItemDef(object tmp)
    {
        Dictionary<string, object> p = (Dictionary<string, object>)tmp;
        string name = (string)p["name"];
        SevenDayItem item = (SevenDayItem)p["mItem"];
        bool _found = false;
        lock (Global.mInterClient.mItemDesp2)
        {
            foreach (InterItemDef def in Global.mInterClient.mItemDesp2.Values)
            {
                if (name == def.mName)
                {
                    _found = true;
                    item.Pos = def.mTypeID;
                    Items.Add(item);
                    Texture2D tempTexture = new Texture2D(4, 4, Global.TextureFormatMode, false);
                    byte[] tempByte;
                    string _name = ToolsID2String.tran(def.mIconID);
                    item.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                    item.OpenEffect = true;
                    item.StartLoading = true;
                    item.mEffectID = UnityEngine.Random.Range(0, 4);
                    switch (def.mQuality)
                    {
                        case 1:
                            if (DisplayMap.mBlueEffectFlag)
                            {
                                item.EffectColor = "蓝";
                            }
                            else
                            {
                                item.EffectColor = string.Empty;
                            }
                            break;
                        case 2:
                            if (DisplayMap.mPurpleEffectFlag)
                            {
                                item.EffectColor = "紫";
                            }
                            else
                            {
                                item.EffectColor = string.Empty;
                            }
                            break;
                        case 3:
                            if (DisplayMap.mGoldenEffectFlag)
                            {
                                item.EffectColor = "金";
                            }
                            else
                            {
                                item.EffectColor = string.Empty;
                            }
                            break;
                        case 4:
                            if (DisplayMap.mOrangeEffectFlag)
                            {
                                item.EffectColor = "橙";
                            }
                            else
                            {
                                item.EffectColor = string.Empty;
                            }
                            break;
                        case 5:
                            if (DisplayMap.mRedEffectFlag)
                            {
                                item.EffectColor = "红";
                            }
                            else
                            {
                                item.EffectColor = string.Empty;
                            }
                            break;
                        default:
                            item.OpenEffect = false;
                            break;
                    }
                    string Url = "data/i/" + _name + ".jpg";
                    tempByte = Global.netload.LoadData(Url, 4150);
                    if (tempByte != null)
                    {
                        tempTexture = Global.byte2texture(tempByte);
                        if (tempTexture != null)
                        {
                            if (ItemMat.ContainsKey(_name))
                            {
                                item.ItemTex.material = ItemMat[_name];
                            }
                            else
                            {
                                Material tempMat = new Material(Item_Shader);
                                tempMat.mainTexture = tempTexture;
                                item.ItemTex.material = tempMat;
                                ItemMat[_name] = tempMat;
                            }
                            tempTexture = null;
                        }
                        tempByte = null;
                    }
                }
            }
            if (!_found)
            {
                Global.mInterClient.GetItemDesp(0, name);
                Dictionary<string, object> temp = new Dictionary<string, object>();
                temp.Add("name", name);
                temp.Add("mItem", item);
                StartCoroutine("UpdataInterDef", temp);
            }
        }

    }
    /// <summary>
    /// Every key must be present with the cast type, or the lookup or cast throws before the alert.
    /// Only a non-empty txt produces output, converted by TipStringHander.
    /// </summary>
    public void Reco(object msg)
    {
        Dictionary<object, object> d = (Dictionary<object, object>)msg;
        int window = (int)d["window"];
        int xx = (int)d["xx"];
        int yy = (int)d["yy"];
        string txt = (string)d["txt"];
        if (txt != string.Empty)
        {
            Global.Alert(TipStringHander(txt));
        }
        string goodname = (string)d["goodname"];

    }
    /// <summary>
    /// 转换物品Tip文本
    /// </summary>
    /// <param name="desp"></param>
    /// <returns></returns>
    private string TipStringHander(string desp)
    {
        // A null or empty string is returned unchanged. Example: "Hp<br><font
        // color='#ff0000'>Sword</font>" becomes "Hp\n[ff0000]Sword".
        if (!String.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("按Ctrl+左键发送至聊天框", string.Empty);
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("<br/>", "\n");
            desp = desp.Replace("</br>", string.Empty);
            // Together with the next replacement, this turns a font colour tag into a [RRGGBB]
            // colour code. Because "'>" is replaced everywhere, that pair also changes in any
            // other text.
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", string.Empty);
            // Finally replaces each key of coordinate.I_Color with its mapped value, in the
            // dictionary's enumeration order.
            foreach (string color in coordinate.I_Color.Keys)
            {
                desp = desp.Replace(color, coordinate.I_Color[color]);
            }
        }
        return desp;
    }
    /// <summary>
    /// Claims the gift for the type stored by the last RecieveMessage.
    /// </summary>
    void LQ()
    {
        PlaySound();
        Global.mInterClient.GetGift(type);
    }
    /// <summary>
    /// Opens the shared item tip panel for pos, with the other arguments fixed.
    /// </summary>
    void Item_Click(int pos)
    {
        _UIMsgReceive.itemTipPanel.Init(null, pos, string.Empty, 0, -1);
    }

    /// <summary>
    /// Click feedback shared by LQ and any other handler that calls it.
    /// </summary>
    void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
