/*
 * Builds a reward panel from a server message. Init pulls the bracketed item entries out of the
 * message, fills the price and value labels, and spawns one SevenDayItem slot for each entry. Each
 * slot is filled from the shared item-definition dictionary Global.mInterClient.mItemDesp2. When a
 * definition is missing, Init requests it, and a coroutine re-checks every 0.5 seconds through
 * RefreshItemDef until the definition appears. Icons are loaded by path and wrapped in materials
 * cached per icon id, and Update_Icon re-applies them to tracked slots whose icon path matches a
 * given url.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;

public class ChaoZhiHaoLi : MonoBehaviour
{
    public GameObject ItemPrefab;
    public UIMsgReceive _UIMsgReceive;
    public Transform Item;
    public UISprite Yuan;
    public UILabel Need;
    public UILabel JiaZhi;
    /// <summary>
    /// Fourth '_' field of the message head. Init keeps it and LQ passes it back unchanged to
    /// IconTalk.
    /// </summary>
    private string BTMsg = string.Empty;
    /// <summary>
    /// Holds only the slots whose definition was found, and Update_Icon walks only these. Inside
    /// Init a local list with the same name hides this field, so there it is reached as this.Items.
    /// </summary>
    List<SevenDayItem> Items = new List<SevenDayItem>();
    public Shader Item_Shader;
    /// <summary>
    /// Materials keyed by icon id string. Every slot showing the same icon shares one Material.
    /// </summary>
    Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
    public void Init(string msg)
    {
        // Turns each "_[...]" entry into "#...#" so the lazy regex can match the entries one by
        // one. Example: "x_100_500_abc_[3_1021_2]?y" becomes "x_100_500_abc#3_1021_2#?y". The
        // match "#3_1021_2#" is then removed, leaving the head "x_100_500_abc".
        msg = msg.Replace("_[", "#");
        msg = msg.Replace("]", "#");
        System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("#(.*?)#");
        MatchCollection mc = reg.Matches(msg);
        // Local list of raw entries, still wrapped in '#'. It hides the SevenDayItem field of the
        // same name.
        List<string> Items = new List<string>();
        if (mc.Count > 0)
        {
            foreach (System.Text.RegularExpressions.Match m in mc)
            {
                Items.Add(m.Value);
                msg = msg.Replace(m.Value, string.Empty);
            }
        }
        int need = 0;
        int jiazhi = 0;
        // Splits the head before '?' on '_'. Field 1 is the price, field 2 is the value and field
        // 3 goes to BTMsg. TryParse yields 0 for a non-numeric field, but indexing throws
        // IndexOutOfRangeException when the head has fewer than four fields.
        int.TryParse(msg.Split('?')[0].Split('_')[1], out need);
        int.TryParse(msg.Split('?')[0].Split('_')[2], out jiazhi);
        // Fires for a value of 20000 or more, since 20000 * 5 = 100000 > 99999.
        if (jiazhi * 5 > 99999) { JiaZhi.transform.localScale = new Vector3(26, 26, 1); }
        Yuan.spriteName = "yuanbao";
        Need.text = need.ToString();
        JiaZhi.text = jiazhi.ToString();
        Yuan.gameObject.SetActive(true);
        Yuan.MakePixelPerfect();
        BTMsg = msg.Split('?')[0].Split('_')[3];
        for (int i = 0; i < Items.Count; i++)
        {
            // Each entry is "a_b_c". Field 0 goes into the slot name, field 1 is the definition
            // key, and field 2 is the count text. An entry with fewer than three fields throws
            // here.
            Items[i] = Items[i].Replace("#", string.Empty);
            GameObject g = (GameObject)Instantiate(ItemPrefab);
            g.transform.parent = Item;
            g.transform.localScale = Vector3.one;
            // Lays the slots out in a row, 120 units apart, in entry order.
            g.transform.localPosition = new Vector3(i * 120, 0, -1);
            SevenDayItem mSev = g.GetComponent<SevenDayItem>();
            mSev.init(this.gameObject);
            mSev.name = i + "_" + Items[i].Split('_')[0];
            // Changes only the z of the count label, to -3, and keeps its x and y.
            mSev.Num.gameObject.transform.localPosition = new Vector3(mSev.Num.gameObject.transform.localPosition.x, mSev.Num.gameObject.transform.localPosition.y, -3);
            mSev.Num.text = Items[i].Split('_')[2];
            bool flag = false;
            // The lock is held for both the dictionary lookup and the icon load. The coroutine
            // start below also happens inside it.
            lock (Global.mInterClient.mItemDesp2)
            {
                int pos = -1;
                // The -1 initial value does not survive: TryParse sets pos to 0 when field 1 is
                // not a number.
                int.TryParse(Items[i].Split('_')[1], out pos);
                if (Global.mInterClient.mItemDesp2.ContainsKey(pos))
                {
                    flag = true;
                    mSev.Pos = pos;
                    this.Items.Add(mSev);
                    // Placeholder texture. It is replaced by the decoded image, or dropped if
                    // decoding fails.
                    Texture2D tex = new Texture2D(4, 4, Global.TextureFormatMode, false);
                    byte[] btTexImg;
                    string iconid = ToolsID2String.tran(Global.mInterClient.mItemDesp2[pos].mIconID);
                    mSev.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                    mSev.OpenEffect = true;
                    mSev.StartLoading = true;
                    // The integer Random.Range excludes the upper bound, so the effect id is 0 to
                    // 3.
                    mSev.mEffectID = UnityEngine.Random.Range(0, 4);
                    // Qualities 1 to 5 set a colour tag only while the matching DisplayMap flag is
                    // on; otherwise the tag is empty but OpenEffect stays true. Any other quality
                    // turns the effect off.
                    switch (Global.mInterClient.mItemDesp2[pos].mQuality)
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
                    // Icon path built from the translated icon id. Update_Icon compares against
                    // this same form.
                    string itemuri = "data/i/" + iconid + ".jpg";
                    // A null result leaves the slot without an icon material. Update_Icon can fill
                    // it in later for the matching url.
                    btTexImg = Global.netload.LoadData(itemuri, 1049);
                    if (btTexImg != null)
                    {
                        tex = Global.byte2texture(btTexImg);
                        if (tex != null)
                        {
                            // When the icon is already cached, the cached material is used and the
                            // texture just decoded is not kept.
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
                // The definition is not yet known: request it by key with an empty name, then
                // poll. The coroutine is started by its string name, so renaming UpdataInterDef
                // breaks this call.
                if (!flag)
                {
                    Global.mInterClient.GetItemDesp(pos, string.Empty);
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("typeid", pos);
                    param.Add("mItem", mSev);
                    StartCoroutine("UpdataInterDef", param);
                }
            }
        }
    }
    /// <summary>
    /// For every tracked slot whose icon path equals url, reloads the image and assigns a material,
    /// reusing the cache. The dictionary is indexed directly by Pos, so each tracked key must still
    /// be present.
    /// </summary>
    public void Update_Icon(string url)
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
                    btTexImg = Global.netload.LoadData(itemuri, 1049);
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
    /// Waits half a second, then retries the definition lookup for one slot.
    /// </summary>
    IEnumerator UpdataInterDef(object param)
    {
        yield return new WaitForSeconds(0.5f);
        RefreshItemDef(param);
    }
    /// <summary>
    /// Repeats Init's filling steps for one slot once its key exists. Otherwise it reschedules
    /// itself every 0.5 s with no retry limit, and unlike Init it does not send a new request.
    /// </summary>
    void RefreshItemDef(object tmp)
    {
        Dictionary<string, object> param = (Dictionary<string, object>)tmp;
        int typeid = (int)param["typeid"];
        SevenDayItem mSev = (SevenDayItem)param["mItem"];
        bool flag = false;
        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(typeid))
            {
                flag = true;
                mSev.Pos = typeid;
                this.Items.Add(mSev);
                Texture2D tex = new Texture2D(4, 4, Global.TextureFormatMode, false);
                byte[] btTexImg;
                string iconid = ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeid].mIconID);
                mSev.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                mSev.OpenEffect = true;
                mSev.StartLoading = true;
                mSev.mEffectID = UnityEngine.Random.Range(0, 4);
                switch (Global.mInterClient.mItemDesp2[typeid].mQuality)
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
                btTexImg = Global.netload.LoadData(itemuri, 1049);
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
            if (!flag)
            {
                param = new Dictionary<string, object>();
                param.Add("typeid", typeid);
                param.Add("mItem", mSev);
                StartCoroutine("UpdataInterDef", param);
            }
        }
    }
    /// <summary>
    /// IconTalk is always sent with BTMsg. The UI message 13590 follows only when the character's
    /// mVCoin covers the price shown in Need.
    /// </summary>
    void LQ()
    {
        PlaySound();
        Global.mInterClient.IconTalk("czhl", string.Empty, BTMsg);
        int jiazhi = -1;
        // If Need.text is not a number, TryParse sets jiazhi to 0, so the check passes for any
        // coin count of 0 or more.
        int.TryParse(Need.text,out jiazhi);
        if (Global.mInterClient.mMainCharacter.mVCoin >= jiazhi)
        {
            GarteRel.Msgparam msg = new GarteRel.Msgparam();
            msg.msgType = 13590;
            Global.mUIReceive.SendMessage("uiToui",msg);
        }
    }
    /// <summary>
    /// Plays the click sound, then posts UI message 5890 through uiToui.
    /// </summary>
    void CZ()
    {
        PlaySound();
        GarteRel.Msgparam msg = new GarteRel.Msgparam();
        msg.msgType = 5890;
        Global.mUIReceive.SendMessage("uiToui", msg);
    }
    /// <summary>
    /// Opens the item tip panel for the given definition key.
    /// </summary>
    void Item_Click(int pos)
    {
        _UIMsgReceive.itemTipPanel.Init(null, pos, string.Empty, 0, -1);
    }
    #region 声音
    /// <summary>
    /// Every button handler here calls this first.
    /// </summary>
    void PlaySound()
    {
        Global.OpenCloseSound();
    }
    #endregion
}
