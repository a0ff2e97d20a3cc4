/*
 * Fills a row of item icon slots for an offer popup and shows a detail panel when a slot is
 * clicked. Init sends a client request chosen by window id. RecieveMessage then stores the offer
 * type and the comma-separated item names, and ShowItem matches those names against the client's
 * item definitions to give each slot a material. A slot click goes through ShowIntro, which spawns
 * one detail panel; Update moves that panel with this object and destroys it on a close request or
 * on the second mouse release outside it. The stored offer type also drives the claim and open
 * buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;
using GarteRel;
using System;

public class SCLBActivity : MonoBehaviour
{
    /// <summary>
    /// Detail panel prefab, loaded once in Start; ShowIntro instantiates a fresh copy on every slot
    /// click.
    /// </summary>
    private GameObject IntroPref;
    public GameObject ItemPanel;
    /// <summary>
    /// Offer type from the last RecieveMessage; it stays 0 until then and is the value the claim
    /// and open buttons send.
    /// </summary>
    private int type;
    public Shader Item_Shader;
    public UITexture[] tex;
    /// <summary>
    /// Item name per slot; Init sizes it to the slot count and RecieveMessage replaces it with the
    /// parsed name list.
    /// </summary>
    private string[] itemName;
    /// <summary>
    /// Counts mouse releases outside the detail panel; Init and each ShowIntro reset it to 0.
    /// </summary>
    private int count;
    /// <summary>
    /// Item type id per slot, filled by ShowItem; ShowIntro returns early while it is null.
    /// </summary>
    private int[] ItemId;
    private GameObject ShowPanel;
    private ShowPanel sp;
    private bool isShowPanel = false;
    private Transform TopAnchor;
    private UISprite human;
    private UILabel moneyLabel;
    private UISprite content;
    private UISprite title;
    /// <summary>
    /// Last local Y of this object that was passed to the detail panel, used by Update to detect
    /// movement.
    /// </summary>
    private float MoveY;
    /// <summary>
    /// Definitions matched by ShowItem, in match order; Update_RoleIcon treats a list index as a
    /// slot index.
    /// </summary>
    List<InterItemDef> ItemItArr = new List<InterItemDef>();

    void Start()
    {
        IntroPref = Resources.Load("GameController/Prefab/Chat/mPanel", typeof(GameObject)) as GameObject;
        TopAnchor = GameObject.Find("TopAnchor").transform; 
        MoveY = gameObject.transform.localPosition.y;        
    }

    void Update()
    {
        // MoveY only catches up while a detail panel exists, so a mismatch left from earlier
        // movement persists until a panel appears and is then re-initialised with the current Y on
        // the next frame.
        if (MoveY != gameObject.transform.localPosition.y)
        {
            if(sp != null)
            {
                MoveY = gameObject.transform.localPosition.y;
                sp.Init(MoveY);
            }
        }
        if (isShowPanel)
        {
            // A release on the panel sets isClickPanel, so only releases elsewhere count; the
            // first counted release is ignored and the second (count going 1, then 2) closes the
            // panel.
            if (Input.GetMouseButtonUp(0) && !sp.isClickPanel)
            {
                this.count = this.count + 1;
                if (this.count > 1)
                {
                    this.count = 0;
                    if (this.ShowPanel != null)
                    {
                        Destroy(this.ShowPanel);
                        this.ShowPanel = null;
                        sp = null;
                    }
                    isShowPanel = false;
                    return;
                }
            }
            // The panel can also ask to close itself through isClosePanel, which skips the release
            // counter.
            if (sp.isClosePanel)
            {
                if (this.ShowPanel != null)
                {
                    Destroy(this.ShowPanel);
                    this.ShowPanel = null;
                    sp = null;
                }
                isShowPanel = false;
                return;
            }
            // The click flag is consumed every frame, so a release on the panel shields only that
            // one frame.
            if (sp.isClickPanel)
                sp.isClickPanel = false;
        }
    }

    public void Init(int windId)
    {
        count = 0;
        itemName = new string[tex.Length];
        #region apply message
        // Each known window id sends one request through the client and an unknown id does
        // nothing. Only 123 also caches the sprites and price label that RecieveMessage rewrites,
        // so offer types 6 and 4 need Init(123) first.
        switch (windId)
        {
            case 119:
                // 会员弹窗： VIP -- 在线时间限制 – VIP
                Global.mInterClient.IconTalk("svip", string.Empty, "100");
                break;
            case 120:
                //荣誉弹窗荣誉勋章 –在线时间限制 — 荣誉弹窗

                Global.mInterClient.IconTalk("hjwq", string.Empty, "100");
                break;
            case 121:
                //演武弹窗精英令牌 — 在线时间限制 — 演武弹窗
                Global.mInterClient.IconTalk("zjjn", string.Empty, "100");
                break;
            case 123:
                // 骑乘弹窗：骑乘飞行 — 在线时间限制 — 骑乘弹窗
                Global.mInterClient.IconTalk("qwfw", string.Empty, "100");
                // Sprites are matched by GameObject name; if several share a name, the last one
                // found wins.
                UISprite[] spArr = gameObject.GetComponentsInChildren<UISprite>();
                for(int i=0;i<spArr.Length;i++)
                {
                    if (spArr[i].name == "human")
                    {
                        human = spArr[i];
                    }
                    else if(spArr[i].name == "content")
                    {
                        content = spArr[i];
                    }
                    else if(spArr[i].name == "title")
                    {
                        title = spArr[i];
                    }
                }
                // The first UILabel under this object is taken as the price label and cleared
                // until an offer type arrives.
                moneyLabel= gameObject.GetComponentInChildren<UILabel>();
                moneyLabel.text = string.Empty;
                break;
            case 126:
                // 宠物弹窗：追光宝驹 — 在线时间限制 — 宠物弹窗
                Global.mInterClient.IconTalk("zgbq", string.Empty, "100");
                break;
            case 130:
                Global.mInterClient.ShowPanel(1);
                break;
        }
        #endregion
    }

    /// <summary>
    /// 接收自动寻路消息
    /// </summary>
    /// <param name="msg"></param>
    public void Reco(object msg)
    {
        // Every key read below must be present with the expected type, since a missing key or a
        // wrong cast throws before anything is shown.
        Dictionary<object, object> para = (Dictionary<object, object>)msg;
        int window = (int)para["window"];
        int x = (int)para["xx"];
        int y = (int)para["yy"];
        string txt = (string)para["txt"];
        // Only a non-empty txt produces an alert, after the same markup conversion used for item
        // tips.
        if (txt != string.Empty)
        {
            Global.Alert(TipStringHander(txt));
        }
        string path = (string)para["goodname"];
    }

    /// <summary>
    /// 接收商城物品
    /// </summary>
    /// <param name="msg"></param>
    public void RecieveMessage(object msg)
    {
        Dictionary<object, object> para = (Dictionary<object, object>)msg;
        type = (int)para["type"];
        // Types 6 and 4 switch both sprites to the title's atlas and set the price text; these
        // prices must stay in step with the balance thresholds in OpenButton_Click. Other types
        // leave the visuals untouched.
        if (type == 6) //500元商城
        {
            human.atlas = title.atlas;
            content.atlas = title.atlas;
            human.spriteName = "zhuguang_ren";
            human.MakePixelPerfect();
            content.spriteName = "qianwan_zi2";
            content.MakePixelPerfect();
            moneyLabel.text = "4500";
        }
        else if (type == 4)  //1000元商城
        {
            human.atlas = title.atlas;
            content.atlas = title.atlas;
            human.spriteName = "qianwan_ren";
            human.MakePixelPerfect();
            content.spriteName = "qianwan_zi3";
            content.MakePixelPerfect();
            moneyLabel.text = "10800";
        }
        int stat = (int)para["stat"];
        string s = (string)para["itemname"];
        // The trailing comma is dropped before splitting, so "a,b,c," gives three names; ShowItem
        // reads one name per slot, so the list needs at least as many entries as tex has.
        itemName = s.TrimEnd(',').Split(',');
    }

    /// <summary>
    /// 显示第几个物品
    /// </summary>
    public void ShowItem()
    {
        //遍历物品表，判断名称等于
        Texture2D texture = new Texture2D(1, 1);
        byte[] data;

        // Every slot is cleared first, so a slot whose name finds no definition shows nothing
        // instead of an old icon.
        for (int j = 0; j < tex.Length; j++)
        {
            tex[j].shader = null;
            tex[j].mainTexture = null;
            tex[j].material = null;
        }
        ItemItArr.Clear();
        ItemId = new int[tex.Length];
        // For each slot, every definition whose name equals the slot name is recorded; when
        // several match, ItemId keeps the last one and ItemItArr gets all of them.
        for (int i = 0; i < tex.Length; i++)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                

                foreach (InterItemDef dy in Global.mInterClient.mItemDesp2.Values)
                {
                    if (itemName[i] == dy.mName)
                    {
                        ItemItArr.Add(dy);
                        ItemId[i] = dy.mTypeID;
                        string id = ToolsID2String.tran(dy.mIconID);
                        String url = "data/i/" + id + ".jpg";
                        // When LoadData returns null the slot stays blank; Update_RoleIcon can
                        // fill it later when called with the same icon path.
                        data = Global.netload.LoadData(url, 4150);
                        if (data != null)
                        {
                            texture = Global.byte2texture(data);
                            if (texture != null)
                            {
                                // Each icon gets its own material built on Item_Shader, so slots
                                // do not share textures.
                                Material mt = new Material(Item_Shader);
                                mt.mainTexture = texture;
                                tex[i].material = mt;
                                texture = null;
                                mt = null;
                            }
                        }
                    }
                }               
            }
        }
    }
    /// <summary>
    /// Reloads the icon for every matched definition whose icon path equals url, e.g. a match at
    /// list index 1 sets tex[1]. The index lines up with the slot only when each slot matched
    /// exactly one definition, in slot order.
    /// </summary>
    public void Update_RoleIcon(string url)
    {
        Texture2D texture = new Texture2D(1, 1);
        for (int i = 0; i < ItemItArr.Count; i++)
        {
            string id = ToolsID2String.tran(ItemItArr[i].mIconID);
            string path = "data/i/" + id + ".jpg";
            if (path == url)
            {
                byte[] data;
                data = Global.netload.LoadData(path, 4150);
                if (data != null)
                {
                    texture = Global.byte2texture(data);
                    if (texture != null)
                    {
                        Material mt = new Material(Item_Shader);
                        mt.mainTexture = texture;
                        tex[i].material = mt;
                        texture = null;
                        mt = null;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Builds the tip text for the slot's item, replaces any open detail panel with a new one and
    /// places it under the top anchor.
    /// </summary>
    private void ShowIntro(int pos)
    {
        if (ItemId == null)
            return;
        string msg = string.Empty;
        count = 0;
        lock (Global.mInterClient.mItemDesp2.Values)
        {
            foreach (object it in Global.mInterClient.mItemDesp2.Values)
            {
                InterItemDef dys = (InterItemDef)it;
                // The tip is built from the dictionary entry stored under the matched type id.
                if (dys.mTypeID == ItemId[pos])
                {
                    dys = Global.mInterClient.mItemDesp2[dys.mTypeID];
                    msg = TipStringHander(Global.mInterClient.ItemTip(null, dys, null, null,false,false,false,0,-1,-1));
                }
            }
        }
        if (this.ShowPanel != null)        {
            Destroy(this.ShowPanel);
            this.ShowPanel = null;
            sp = null;
        }
        this.ShowPanel = (GameObject)Instantiate(IntroPref);
        sp = ShowPanel.GetComponent<ShowPanel>();
        sp.Init(MoveY);
        this.ShowPanel.transform.parent = gameObject.transform;
        // Slots 2 to 4 all use the third slot's X, while slots 0 and 1 use their own; Y is the
        // anchor's local Y minus the background sprite's offset and this object's Y, and Z -10
        // puts the panel in front.
        if (pos >= 2)
        {
            this.ShowPanel.transform.localPosition = new Vector3(tex[2].transform.localPosition.x, TopAnchor.transform.localPosition.y - sp.bgSprite.transform.localPosition.y - gameObject.transform.localPosition.y, -10);
        }
        else
        {
            this.ShowPanel.transform.localPosition = new Vector3(tex[pos].transform.localPosition.x, TopAnchor.transform.localPosition.y - sp.bgSprite.transform.localPosition.y - gameObject.transform.localPosition.y, -10);
        }
        this.ShowPanel.transform.localScale = Vector3.one;
        // The preview reuses the slot's material, so it shows the same icon without loading it
        // again.
        sp.texture.material = tex[pos].material;
        UILabel label = this.ShowPanel.GetComponentInChildren<UILabel>();
        label.text = msg;
        // From here on Update watches for the close conditions.
        isShowPanel = true;
    }
    /// <summary>
    /// 处理返回物品提示
    /// </summary>
    /// <param name="desp"></param>
    /// <returns></returns>
    private string TipStringHander(string desp)
    {
        // Converts HTML-style tips into label markup: "<font color='#ff0000'>Sword</font><br>"
        // becomes "[ff0000]Sword\n". A fixed instruction phrase is removed first and the color
        // table's keys are replaced last; null or empty input comes back unchanged.
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("按Ctrl+左键发送至聊天框", string.Empty);
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("<br/>", "\n");
            desp = desp.Replace("</br>", string.Empty);
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", string.Empty);
            foreach (string key in coordinate.I_Color.Keys)
            {
                desp = desp.Replace(key, coordinate.I_Color[key]);
            }
        }
        return desp;
    }

    private void OtherClick()
    {
        SendIns();
    }
    /// <summary>
    /// Posts a message carrying this GameObject to the shared UI receiver under the "uiToui" name.
    /// </summary>
    void SendIns()
    {
        Msgparam msgpm = new Msgparam();
        msgpm.msgType = (int)MsgType.ssChatScleStates;
        msgpm.param = gameObject;
        Global.mUIReceive.SendMessage("uiToui", msgpm);
    }

    /// <summary>
    /// 领取按钮
    /// </summary>
    void GetButton_Click()
    {
        // Sends the stored offer type, which is 0 if no offer message has arrived.
        Global.mInterClient.GetGift(type);
    }
    /// <summary>
    /// 充值按钮
    /// </summary>
    void RechargeButton_Click()
    {
        Msgparam msgpm = new Msgparam();
        msgpm.msgType =(int)MsgType.SSRechargeLogin ;
        Global.mUIReceive.SendMessage("uiToui", msgpm);
    }
    /// <summary>
    /// 开通按钮
    /// </summary>
    void OpenButton_Click()
    {
        // The open message goes out only when the coin balance covers the price for the stored
        // type (4500 for 6, 10800 for 4); GetGift then runs in every case.
        if (type == 6 && Global.mInterClient.mMainCharacter.mVCoin>=4500) //500元
        {
            Msgparam msgpm = new Msgparam();
            msgpm.msgType = (int)MsgType.ssOpenVIP;
            Global.mUIReceive.SendMessage("uiToui", msgpm);
        }
        else if (type == 4 && Global.mInterClient.mMainCharacter.mVCoin>=10800)  //1000元
        {
            Msgparam msgpm = new Msgparam();
            msgpm.msgType = (int)MsgType.ssOpenVIP;
            Global.mUIReceive.SendMessage("uiToui", msgpm);
        }
        Global.mInterClient.GetGift(type);
    }
    void Item1_Click()
    {
        // Buttons are numbered from 1 and slots from 0, so Item1 shows slot 0.
        ShowIntro(0);
    }
    void Item2_Click()
    {
        ShowIntro(1);
    }
    void Item3_Click()
    {
        ShowIntro(2);
    }
    void Item4_Click()
    {
        ShowIntro(3);
    }
    void Item5_Click()
    {
        ShowIntro(4);
    }
    private void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
