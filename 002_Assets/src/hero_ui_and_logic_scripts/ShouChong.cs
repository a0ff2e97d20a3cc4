/*
 * Builds a three-slot reward panel from a server string and tracks whether each slot can be
 * claimed. Init splits the string into segments, one per slot: a value label, a claim key and a
 * state letter. It also spawns one icon for each bracketed item entry and styles it from the
 * shared item definition table, holding a lock on that table. Items whose definition is not yet
 * known trigger a request and a half-second retry coroutine. Icon textures load through
 * Global.netload, one material is kept per icon name, and Update_Icon applies images that arrive
 * later. The claim buttons send the stored keys, and SetState animates the marker of the slot
 * whose key comes back.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using InterMsg;

public class ShouChong : MonoBehaviour
{
    public GameObject ItemPrefab;
    public UIMsgReceive _UIMsgReceive;
    public Shader Item_Shader;
    /// <summary>
    /// JiaZhi, LQButton, YiLingQu, LQButtonBG, Item and ButtonMsg are parallel by slot: index i of
    /// each belongs to segment i of the Init string, so they need as many entries as there are
    /// segments.
    /// </summary>
    public List<UILabel> JiaZhi = new List<UILabel>();
    public List<GameObject> LQButton = new List<GameObject>();
    public List<GameObject> YiLingQu = new List<GameObject>();
    public List<UISprite> LQButtonBG = new List<UISprite>();
    public List<Transform> Item = new List<Transform>();
    /// <summary>
    /// Holds only icons whose definition was found; Update_Icon scans this list, so icons still
    /// waiting for a definition are not refreshed by it.
    /// </summary>
    List<SevenDayItem> Items = new List<SevenDayItem>();
    /// <summary>
    /// Material cache keyed by translated icon name, so icons that share an image share one
    /// Material; an entry is added only after a texture has decoded.
    /// </summary>
    Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
    /// <summary>
    /// Claim keys in parse order. LQ1 to LQ3 and SetState read indices 0 to 2, and Init only
    /// appends, so a second Init call leaves the first call's keys at those indices.
    /// </summary>
    List<string> ButtonMsg = new List<string>();

    void Start()
    {
        // Hides the button and marker of the first three slots; because Start runs before the
        // first frame, button states set by an Init call made earlier are overwritten here.
        for (int j = 0; j < 3; j++)
        {
            LQButton[j].SetActive(false);
            YiLingQu[j].SetActive(false);
        }
    }
    //领取元宝描述信息
    public void Init(string msg)
    {

        // Turning "_[" and "]" into "#" makes each bracketed item entry a #...# run that the regex
        // below can find; any other "]" in the text also becomes "#".
        msg = msg.Replace("_[", "#");
        msg = msg.Replace("]", "#");
        // Only text before the first '?' is parsed. Example:
        // "x_10_k1_E_[a_5_2]:x_20_k2_D_[b_6_1]?..." becomes the segments "x_10_k1_E#a_5_2#" and
        // "x_20_k2_D#b_6_1#".
        String[] msg2 = msg.Split('?')[0].Split(':');
        for (int i = 0; i < msg2.Length; i++)
        {
            // An empty segment, such as one left by a trailing ':', ends parsing, and no later
            // segment is handled.
            if (msg2[i] == string.Empty)
            {
                return;
            }

            // The lazy pattern matches each #...# pair separately, so "#a_5_2##b_6_1#" yields two
            // items rather than one long match.
            Regex R = new Regex("#(.*?)#");
            MatchCollection MC = R.Matches(msg2[i]);
            List<String> matchs = new List<String>();
            //匹配到物品
            if (MC.Count > 0)
            {
                foreach (Match m in MC)
                {
                    matchs.Add(m.Value);
                    // Removing the item runs leaves the slot fields alone. Example:
                    // "x_10_k1_E#a_5_2#" becomes "x_10_k1_E".
                    msg2[i] = msg2[i].Replace(m.Value, string.Empty);
                }
            }

            // After the split, index 1 is the displayed value, index 2 the claim key and index 3
            // the state letter. Index 0 is not read.
            JiaZhi[i].text = msg2[i].Split('_')[1];
            ButtonMsg.Add(msg2[i].Split('_')[2]);
            // "D" shows the button with its collider off and sprite lingqu_b, so it cannot be
            // clicked. "E" shows it clickable with lingqu_a. Any other letter hides the button and
            // shows the YiLingQu marker.
            if (msg2[i].Split('_')[3] == "D")
            {
                YiLingQu[i].SetActive(false);
                LQButton[i].collider.enabled = false;
                LQButton[i].SetActive(true);
                LQButtonBG[i].spriteName = "lingqu_b";
            }
            else if (msg2[i].Split('_')[3] == "E")
            {
                YiLingQu[i].SetActive(false);
                LQButton[i].collider.enabled = true;
                LQButton[i].SetActive(true);
                LQButtonBG[i].spriteName = "lingqu_a";

            }
            else
            {
                LQButton[i].SetActive(false);
                YiLingQu[i].SetActive(true);

            }
            // Each regex match is one item. After the '#' marks are stripped, "a_5_2" gives
            // display name "a", definition id 5 and count text "2".
            for (int j = 0; j < MC.Count; j++)
            {
                matchs[j] = matchs[j].Replace("#", string.Empty);
                GameObject tempItem = (GameObject)Instantiate(ItemPrefab);
                tempItem.transform.parent = Item[i].transform;
                tempItem.transform.localScale = Vector3.one;
                // Icons sit in a row under the slot's Item transform, at x = 0, 150, 300 for the
                // first three.
                tempItem.transform.localPosition = new Vector3(j * 150, 0, -1);
                SevenDayItem item = tempItem.GetComponent<SevenDayItem>();
                item.init(this.gameObject);
                item.name = matchs[j].Split('_')[0];
                item.Num.gameObject.transform.localPosition = new Vector3(item.Num.gameObject.transform.localPosition.x, item.Num.gameObject.transform.localPosition.y, -3);
                item.Num.text = matchs[j].Split('_')[2];
                bool found = false;
                lock (Global.mInterClient.mItemDesp2)
                {
                    int zz = -1;
                    // If the id text does not parse, TryParse sets zz to 0, not -1, so the lookup
                    // and any request use id 0.
                    int.TryParse(matchs[j].Split('_')[1], out zz);
                    if (Global.mInterClient.mItemDesp2.ContainsKey(zz))
                    {
                        found = true;
                        item.Pos = zz;
                        Items.Add(item);
                        Texture2D tempTexture = new Texture2D(4, 4, Global.TextureFormatMode, false);
                        byte[] tempByte;
                        string name = ToolsID2String.tran(Global.mInterClient.mItemDesp2[zz].mIconID);
                        item.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                        item.OpenEffect = true;
                        item.StartLoading = true;
                        // The int overload of Random.Range excludes its upper bound, so the effect
                        // id is 0, 1, 2 or 3.
                        item.mEffectID = UnityEngine.Random.Range(0, 4);
                        // Qualities 1 to 5 each pick a colour tag, but only while the matching
                        // DisplayMap flag is set. With the flag off, the effect stays on with an
                        // empty tag. Any other quality turns the effect off.
                        switch (Global.mInterClient.mItemDesp2[zz].mQuality)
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
                        // Update_Icon rebuilds this same "data/i/<name>.jpg" path to match
                        // incoming urls, so the format must stay identical in both places.
                        string Url = "data/i/" + name + ".jpg";
                        tempByte = Global.netload.LoadData(Url, 1048);
                        // If no bytes are available yet, the icon gets no material now. The item
                        // is already in Items, so a later Update_Icon call with this path can fill
                        // it in.
                        if (tempByte != null)
                        {
                            tempTexture = Global.byte2texture(tempByte);
                            if (tempTexture != null)
                            {
                                // A cached material takes precedence, and the texture just decoded
                                // is not used; the first texture loaded for a name is the one
                                // every sharing icon shows.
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
                    // The definition is requested by id and checked again after half a second. The
                    // id and the icon are bundled in one dictionary because the string form of
                    // StartCoroutine passes a single object argument.
                    if (!found)
                    {
                        Global.mInterClient.GetItemDesp(zz, string.Empty);
                        Dictionary<string, object> temp = new Dictionary<string, object>();
                        temp.Add("typeid", zz);
                        temp.Add("mItem", item);
                        StartCoroutine("UpdataInterDef", temp);
                    }
                }

            }
        }
    }
    //领取后描述信息刷新
    public void SetState(string msg)
    {

        // Compares only the part of msg before '?' with each stored key. Identical keys in several
        // slots would mark them all. The method needs at least three keys from Init.
        if (msg.Split('?')[0] == ButtonMsg[0])
        {
            LQButton[0].SetActive(false);
            // The marker starts at ten times its final scale (1580x990) and shrinks linearly to
            // 158x99 over 0.4 seconds, in local space.
            YiLingQu[0].transform.localScale = new Vector3(1580, 990, 1);
            YiLingQu[0].SetActive(true);
            iTween.ScaleTo(YiLingQu[0], iTween.Hash("scale", new Vector3(158, 99, 1), "time", 0.4f, "easeType", iTween.EaseType.linear, "islocal", true));
        }
        if (msg.Split('?')[0] == ButtonMsg[1])
        {
            LQButton[1].SetActive(false);
            YiLingQu[1].transform.localScale = new Vector3(1580, 990, 1);
            YiLingQu[1].SetActive(true);
            iTween.ScaleTo(YiLingQu[1], iTween.Hash("scale", new Vector3(158, 99, 1), "time", 0.4f, "easeType", iTween.EaseType.linear, "islocal", true));

        }
        if (msg.Split('?')[0] == ButtonMsg[2])
        {
            LQButton[2].SetActive(false);
            YiLingQu[2].transform.localScale = new Vector3(1580, 990, 1);
            YiLingQu[2].SetActive(true);
            iTween.ScaleTo(YiLingQu[2], iTween.Hash("scale", new Vector3(158, 99, 1), "time", 0.4f, "easeType", iTween.EaseType.linear, "islocal", true));

        }

    }
    /// <summary>
    /// Given the path of a newly available image, reloads it and applies it to every listed icon
    /// whose definition points at that path.
    /// </summary>
    public void Update_Icon(string url)
    {
        byte[] tempByte;
        Texture2D tempTexture = new Texture2D(4, 4, Global.TextureFormatMode, false);
        for (int i = 0; i < Items.Count; i++)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                // Indexing without a ContainsKey check relies on Items holding only icons whose
                // Pos was confirmed present in the table.
                InterItemDef mDef = Global.mInterClient.mItemDesp2[Items[i].Pos];
                string name = ToolsID2String.tran(mDef.mIconID);
                string Url = "data/i/" + name + ".jpg";
                if (url == Url)
                {
                    tempByte = Global.netload.LoadData(Url, 1048);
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
    /// <summary>
    /// Waits half a second so the definition requested just before can arrive before the table is
    /// checked again.
    /// </summary>
    IEnumerator UpdataInterDef(object param)
    {
        yield return new WaitForSeconds(0.5f);
        RefreshItemDef(param);
    }
    /// <summary>
    /// Applies the same styling and texture steps as Init once the definition exists. On a miss it
    /// schedules another half-second check without sending a new request, so it keeps polling until
    /// the definition appears.
    /// </summary>
    void RefreshItemDef(object tmp)
    {
        Dictionary<string, object> p = (Dictionary<string, object>)tmp;
        int typeid = (int)p["typeid"];
        SevenDayItem item = (SevenDayItem)p["mItem"];
        bool _found = false;
        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(typeid))
            {
                _found = true;
                item.Pos = typeid;
                Items.Add(item);
                Texture2D tempTexture = new Texture2D(4, 4, Global.TextureFormatMode, false);
                byte[] tempByte;
                string name = ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeid].mIconID);
                item.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                item.OpenEffect = true;
                item.StartLoading = true;
                item.mEffectID = UnityEngine.Random.Range(0, 4);
                switch (Global.mInterClient.mItemDesp2[typeid].mQuality)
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
                tempByte = Global.netload.LoadData(Url, 1048);
                if (tempByte != null)
                {
                    tempTexture = Global.byte2texture(tempByte);
                    if (tempTexture != null)
                    {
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
            if (!_found)
            {
                Dictionary<string, object> temp = new Dictionary<string, object>();
                temp.Add("typeid", typeid);
                temp.Add("mItem", item);
                StartCoroutine("UpdataInterDef", temp);
            }
        }
    }

    /// <summary>
    /// Plays the click sound and forwards a message of type 5890 to Global.mUIReceive through its
    /// "uiToui" handler.
    /// </summary>
    void CZ()
    {
        PlaySound();
        GarteRel.Msgparam mMsg = new GarteRel.Msgparam();
        mMsg.msgType = 5890;
        Global.mUIReceive.SendMessage("uiToui", mMsg);
    }

    /// <summary>
    /// Sends the first slot's stored claim key; LQ2 and LQ3 do the same for slots two and three, so
    /// Init must have stored at least that many keys.
    /// </summary>
    void LQ1()
    {
        PlaySound();
        Global.mInterClient.IconTalk("sclb", string.Empty, ButtonMsg[0]);
    }
    void LQ2()
    {
        PlaySound();
        Global.mInterClient.IconTalk("sclb", string.Empty, ButtonMsg[1]);
    }
    void LQ3()
    {
        PlaySound();
        Global.mInterClient.IconTalk("sclb", string.Empty, ButtonMsg[2]);
    }
    /// <summary>
    /// Opens the shared item tip panel for pos, with the other arguments fixed.
    /// </summary>
    void Item_Click(int pos)
    {
        _UIMsgReceive.itemTipPanel.Init(null, pos, string.Empty, 0, -1);
    }

    /// <summary>
    /// Shared click feedback used by every button handler in this class.
    /// </summary>
    void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
