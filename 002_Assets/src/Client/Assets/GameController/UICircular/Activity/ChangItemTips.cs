/*
 * Shows an auto-equip prompt for one item type, counts down, and then uses that item from the bag.
 * AddChangItemTip spawns a SevenDayItem card and fills in its name, combat value, quality effect
 * and icon from Global.mInterClient.mItemDesp2, then starts the countdown. If the description is
 * not there yet, it requests it, and RefreshItemDef retries every 0.5 s. FixedUpdate counts six
 * one-second ticks; then ChangeItem_Click uses the first matching bag item and starts the pop
 * animation in Update, which ends in CloseChange. Icon materials are cached per icon id in ItemMat
 * and are shared by the card setup and Update_RoleIcon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GarteRel;
using InterMsg;

public class ChangItemTips : MonoBehaviour
{
    public UILabel ZHANDOULI;
    public UILabel NAME;
    public UILabel TIME;
    private int position;
    private int typeID;
    public Shader Item_Shader;
    /// <summary>
    /// Maps an icon id string to its Material, so each icon gets one Material per component; later
    /// cards with the same icon reuse it.
    /// </summary>
    Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
    private ShowPanel sp;
    /// <summary>
    /// isChang runs the pop animation in Update; isLarge and isSmall select its grow or shrink
    /// phase.
    /// </summary>
    private bool isChang;
    private bool isLarge;
    private bool isSmall;
    private float scaleTime;
    public GameObject ItemPrefab;
    public UIMsgReceive _UIMsgReceive;
    /// <summary>
    /// This is the card whose Pos holds the typeID of the last found description. Update_RoleIcon
    /// reads it, so it must be set before that call.
    /// </summary>
    private SevenDayItem Items;
    private bool StartCountTime;               //刷新时间
    private float cTime;                       //刷新时间
    /// <summary>
    /// Counts the one-second countdown ticks done so far, from 0 to 6.
    /// </summary>
    private int TimeCount;
    // Use this for initialization
	void Start ()
    {
        // These are set only here, so the grow-then-shrink animation runs once per component
        // instance.
        scaleTime = 1.0f;
        isLarge = true;
        isSmall = false;
	}

    void Update()
    {
        if (isChang)
        {
            // The scale is applied before it is stepped, so each frame shows the previous frame's
            // value.
            gameObject.transform.localScale = new Vector3(scaleTime, scaleTime, 1);
            if (isLarge)
            {
                // Grows at 2 per second, so going from 1.0 to 1.3 takes about 0.15 s.
                scaleTime += Time.deltaTime * 2;
                if (scaleTime >= 1.3f)
                {
                    isLarge = false;
                    isSmall = true;
                }
            }

            if (isSmall)
            {
                // Shrinks at 4 per second, so going from about 1.3 to 0 takes about 0.33 s; then
                // the prompt is closed once.
                scaleTime -= Time.deltaTime * 4;
                if (scaleTime <= 0.0F)
                {
                    isChang = false;
                    CloseChange();
                }             
            }
        }
    }
    void FixedUpdate()
    {
        if (StartCountTime)
        {
            // Dividing by Time.timeScale keeps each tick close to one real second when the game's
            // time scale changes.
            cTime += Time.deltaTime/Time.timeScale;
            // Ticks 0 to 5 write 5 down to 0 into the label, one per second, so the label first
            // changes one second after the prompt appears.
            if (TimeCount < 6)
            {
                if (cTime >= 1)
                {
                    cTime = 0;
                    switch (TimeCount)
                    {
                        case 0:
                            TIME.text = "[00ff00]5[-] 秒后自动装备";
                            break;
                        case 1:
                            TIME.text = "[00ff00]4[-] 秒后自动装备";
                            break;
                        case 2:
                            TIME.text = "[00ff00]3[-] 秒后自动装备";
                            break;
                        case 3:
                            TIME.text = "[00ff00]2[-] 秒后自动装备";
                            break;
                        case 4:
                            TIME.text = "[00ff00]1[-] 秒后自动装备";
                            break;
                        case 5:
                            TIME.text = "[00ff00]0[-] 秒后自动装备";
                            break;
                    }
                    TimeCount++;
                }
            }
            else
            {
                // On the first step after the sixth tick, the countdown stops, resets for reuse
                // and equips the item, about six seconds after AddChangItemTip.
                StartCountTime = false;
                TimeCount = 0;
                ChangeItem_Click();
            }
        }
    }
    public void AddChangItemTip(object msg)
    {
        // Each call spawns a new card under this object, sized to 1 and placed at a fixed local
        // offset.
        GameObject changUI = (GameObject)Instantiate(ItemPrefab);//自动切换窗口
        changUI.transform.parent = transform;                
        changUI.transform.localScale = Vector3.one;
        changUI.transform.localPosition = new Vector3(-185, 0, -1);
        SevenDayItem mItem = changUI.GetComponent<SevenDayItem>();
        mItem.init(gameObject);
        // msg must be a boxed int; any other type throws InvalidCastException after the card has
        // already been spawned.
        typeID = (int)msg;            //装备的typeID
        StartCountTime = true;

        bool isFind = false;
        // The lock on the shared description dictionary is held for the whole lookup, the icon
        // load and the retry request.
        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(typeID) == true)
            {
                isFind = true;
                mItem.Pos = typeID;
                Items = mItem;
                // This is a 4x4 placeholder; it is replaced by the decoded texture if the icon
                // bytes load.
                Texture2D itemmap = new Texture2D(4, 4, Global.TextureFormatMode, false);
                
                NAME.text = Global.mInterClient.mItemDesp2[typeID].mName;
                ZHANDOULI.text = "+" + Global.mInterClient.mItemDesp2[typeID].mComatEffectiveness;
                byte[] b;
                string itemtexid = ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeID].mIconID);

                #region Citem 相应颜色装备的特图的设置

                mItem.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                mItem.OpenEffect = true;
                mItem.StartLoading = true;
                // Random.Range with int bounds excludes the maximum, so the effect id is 0, 1, 2
                // or 3.
                mItem.mEffectID = Random.Range(0, 4);
                // Qualities 1 to 5 set a colour name only when the matching DisplayMap flag is on;
                // otherwise the name is empty while the effect stays open. Any other quality turns
                // the effect off.
                switch (Global.mInterClient.mItemDesp2[typeID].mQuality)
                {
                    case 1:                //CItem的颜色：BLUE
                        if (DisplayMap.mBlueEffectFlag)
                        {
                            mItem.EffectColor = "蓝";
                        }
                        else
                        {
                            mItem.EffectColor = string.Empty;
                        }
                        break;
                    case 2:                //CItem的颜色：PURPLE
                        if (DisplayMap.mPurpleEffectFlag)
                        {
                            mItem.EffectColor = "紫";
                        }
                        else
                        {
                            mItem.EffectColor = string.Empty;
                        }
                        break;
                    case 3:                //CItem的颜色：GOLDEN
                        if (DisplayMap.mGoldenEffectFlag)
                        {
                            mItem.EffectColor = "金";
                        }
                        else
                        {
                            mItem.EffectColor = string.Empty;
                        }
                        break;
                    case 4:                //CItem的颜色：ORANGE
                        if (DisplayMap.mOrangeEffectFlag)
                        {
                            mItem.EffectColor = "橙";
                        }
                        else
                        {
                            mItem.EffectColor = string.Empty;
                        }
                        break;
                    case 5:                //CItem的颜色：RED
                        if (DisplayMap.mRedEffectFlag)
                        {
                            mItem.EffectColor = "红";
                        }
                        else
                        {
                            mItem.EffectColor = string.Empty;
                        }
                        break;
                    default:               //CItem的颜色：其他颜色为WHITE
                        mItem.OpenEffect = false;
                        break;
                }

                #endregion

                // The icon path is built from the converted icon id. When Global.netload returns
                // null bytes, the card keeps its current material.
                string url = "data/i/" + itemtexid + ".jpg";
                b = Global.netload.LoadData(url, (int)Global.DATATABLE.IMAGE);
                if (b != null)
                {
                    itemmap = Global.byte2texture(b);
                    if (itemmap != null)
                    {
                        // A cached material for this icon id is reused and the freshly decoded
                        // texture is not applied. Otherwise, a new material is made from
                        // Item_Shader and cached.
                        if (ItemMat.ContainsKey(itemtexid))
                        {
                            mItem.ItemTex.material = ItemMat[itemtexid];
                        }
                        else
                        {
                            Material m = new Material(Item_Shader);
                            m.mainTexture = itemmap;
                            mItem.ItemTex.material = m;
                            ItemMat[itemtexid] = m;
                        }
                        itemmap = null;
                    }
                    b = null;
                }          
            }
            if (isFind == false)
            {
                // Asks the client for the missing description, then passes typeID and the card to
                // the coroutine under string keys that RefreshItemDef reads back.
                Global.mInterClient.GetItemDesp(typeID, string.Empty);
                Dictionary<string, object> _TempData = new Dictionary<string, object>();
                _TempData.Add("typeid", typeID);
                _TempData.Add("mItem", mItem);
                StartCoroutine("UpdataInterDef", _TempData);
            }
        }

    }

    /// <summary>
    /// Called with the path of a loaded icon. It acts only when the path equals the icon path for
    /// Items.Pos, and then applies the cached material or a new one to that card.
    /// </summary>
    public void Update_RoleIcon(string url)
    {
        Texture2D itemmap = new Texture2D(4, 4, Global.TextureFormatMode, false);
        byte[] b;
        string ItemTexId;
        lock (Global.mInterClient.mItemDesp2)
        {
            // The indexer throws if Items.Pos has no description, and a NullReferenceException
            // follows if Items is unset.
            InterItemDef s_item = Global.mInterClient.mItemDesp2[Items.Pos];
            ItemTexId = ToolsID2String.tran(s_item.mIconID);
            string rurl = "data/i/" + ItemTexId + ".jpg";
            if (url == rurl)
            {
                b = Global.netload.LoadData(rurl, (int)Global.DATATABLE.IMAGE);
                if (b != null)
                {
                    itemmap = Global.byte2texture(b);
                    if (itemmap != null)
                    {
                        if (ItemMat.ContainsKey(ItemTexId))
                        {
                            Items.ItemTex.material = ItemMat[ItemTexId];
                        }
                        else
                        {
                            Material m = new Material(Item_Shader);
                            m.mainTexture = itemmap;
                            Items.ItemTex.material = m;
                            ItemMat[ItemTexId] = m;
                        }
                        itemmap = null;
                    }
                    b = null;
                }
            }
        }
    }

    /// <summary>
    /// The coroutine is started by name so it can take one argument; it waits 0.5 s and then tries
    /// the lookup again.
    /// </summary>
    IEnumerator UpdataInterDef(object param)
    {
        yield return new WaitForSeconds(0.5f);
        RefreshItemDef(param);
    }
    /// <summary>
    /// Repeats AddChangItemTip's fill-in for the stored card, but does not spawn a card, request
    /// the description or start the countdown.
    /// </summary>
    private void RefreshItemDef(object tmp)
    {
        Dictionary<string, object> _TempData = (Dictionary<string, object>)tmp;
        int _TypeID = (int)_TempData["typeid"];
        SevenDayItem mItem = (SevenDayItem)_TempData["mItem"];
        bool isFind = false;
        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(_TypeID) == true)
            {
                isFind = true;
                mItem.Pos = _TypeID;
                Items = mItem;
                Texture2D itemmap = new Texture2D(4, 4, Global.TextureFormatMode, false);
                NAME.text = Global.mInterClient.mItemDesp2[_TypeID].mName;
                ZHANDOULI.text = "+" + Global.mInterClient.mItemDesp2[_TypeID].mComatEffectiveness;
                byte[] b;
                string itemtexid = ToolsID2String.tran(Global.mInterClient.mItemDesp2[_TypeID].mIconID);

                #region Citem 相应颜色装备的特图的设置

                mItem.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                mItem.OpenEffect = true;
                mItem.StartLoading = true;
                mItem.mEffectID = Random.Range(0, 4);
                switch (Global.mInterClient.mItemDesp2[_TypeID].mQuality)
                {
                    case 1:                //CItem的颜色：BLUE
                        if (DisplayMap.mBlueEffectFlag)
                        {
                            mItem.EffectColor = "蓝";
                        }
                        else
                        {
                            mItem.EffectColor = string.Empty;
                        }
                        break;
                    case 2:                //CItem的颜色：PURPLE
                        if (DisplayMap.mPurpleEffectFlag)
                        {
                            mItem.EffectColor = "紫";
                        }
                        else
                        {
                            mItem.EffectColor = string.Empty;
                        }
                        break;
                    case 3:                //CItem的颜色：GOLDEN
                        if (DisplayMap.mGoldenEffectFlag)
                        {
                            mItem.EffectColor = "金";
                        }
                        else
                        {
                            mItem.EffectColor = string.Empty;
                        }
                        break;
                    case 4:                //CItem的颜色：ORANGE
                        if (DisplayMap.mOrangeEffectFlag)
                        {
                            mItem.EffectColor = "橙";
                        }
                        else
                        {
                            mItem.EffectColor = string.Empty;
                        }
                        break;
                    case 5:                //CItem的颜色：RED
                        if (DisplayMap.mRedEffectFlag)
                        {
                            mItem.EffectColor = "红";
                        }
                        else
                        {
                            mItem.EffectColor = string.Empty;
                        }
                        break;
                    default:               //CItem的颜色：其他颜色为WHITE
                        mItem.OpenEffect = false;
                        break;
                }

                #endregion

                string url = "data/i/" + itemtexid + ".jpg";
                b = Global.netload.LoadData(url, (int)Global.DATATABLE.IMAGE);
                if (b != null)
                {
                    itemmap = Global.byte2texture(b);
                    if (itemmap != null)
                    {
                        if (ItemMat.ContainsKey(itemtexid))
                        {
                            mItem.ItemTex.material = ItemMat[itemtexid];
                        }
                        else
                        {
                            Material m = new Material(Item_Shader);
                            m.mainTexture = itemmap;
                            mItem.ItemTex.material = m;
                            ItemMat[itemtexid] = m;
                        }
                        itemmap = null;
                    }
                    b = null;
                }
            }
            if (isFind == false)
            {
                // Until the description appears, this reschedules itself every 0.5 s with no limit
                // and without asking the client again.
                _TempData = new Dictionary<string, object>();
                _TempData.Add("typeid", _TypeID);
                _TempData.Add("mItem", mItem);
                StartCoroutine("UpdataInterDef", _TempData);
            }
        }
    }

    private void Item_Click(int pos)
    {
        _UIMsgReceive.itemTipPanel.Init(null, pos, string.Empty, 0, -1); 
    }

    private void ChangeItem_Click()
    {
        // Under the lock on the character's item dictionary, this takes the first bag item with
        // this typeID in the dictionary's enumeration order; items outside the bag are skipped.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            #region mItems 的遍历（类中的类）

                foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
                {
                    if (InterItemDef.IsPosInBag(item.mPosition) == false) { continue; }
                    if (item.mTypeID == typeID)
                    {
                        position = item.mPosition;
                        break;
                    }
                }

            #endregion
        }
        
        // If no bag item matched, position still holds its previous value, which is 0 for a new
        // component.
        Global.mInterClient.BagUseItem(position, typeID, 1);
        // Starts the pop animation in Update, which calls CloseChange once the scale shrinks to
        // zero.
        isChang = true;
    }
    private void Close()
    {
        CloseChange();
    }
    /// <summary>
    /// Resets ChatMessage.isChangItem and hands gc_clean in a Msgparam to Global.mUIReceive's
    /// uiToui method; both the animation end and Close lead here.
    /// </summary>
    public void CloseChange(bool gc_clean = true)
    {
        ChatMessage.isChangItem = false;
        Msgparam msg = new Msgparam();
        msg.msgType = 4869;
        msg.param = gc_clean;
        Global.mUIReceive.SendMessage("uiToui", msg);
        msg = null;
    }
    private void ButtonSound()
    {
        Global.OpenCloseSound();
    }
}
