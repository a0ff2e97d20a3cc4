/*
 * Drives a twelve-slot equipment enhancement panel. It reads enhancement levels and bonus totals
 * from the client's equipment window, asks the server for the selected slot's cost data and
 * displays it, and sends single or batch enhancement requests. A slot index from 0 to 11 ties the
 * per-slot arrays and UI arrays together, and becomes a server position as 100 × (job + 1) +
 * index, except index 11, which uses offset 12. Every enhancement button first checks level,
 * stones and bound gold, then arms a pending-action flag and starts a roughly two-second
 * animation; Update sends the armed request once the animation reports its end. An optional
 * protection charm taken from the bag is loaded when the checkbox is ticked and cleared whenever
 * the slot changes, and batch replies arrive through OneKeyResult.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EquipIntensify : MonoBehaviour 
{
    /// <summary>
    /// Per-slot labels showing the "[强化N级]" text, indexed by slot 0–11 and filled by Recieve.
    /// </summary>
    public UILabel[] Intlevel;        
    /// <summary>
    /// Per-slot item icons. Each icon's parent carries the collider that is switched off during the
    /// animation, and its position is where the cursor is placed; the selected icon's material is
    /// copied into IntSprite[0].
    /// </summary>
    public UITexture[] IntItem;       
    /// <summary>
    /// Per-slot name labels; UpdateInfor copies the selected slot's text into IntLabel[0].
    /// </summary>
    public UILabel[] IntIntro;       
    /// <summary>
    /// Detail labels filled by UpdateInfor: 0 name, 1 level, 2 attribute text, 3 added point, 4
    /// gold cost, 5 success percent, 6 stone cost. OneKey reads index 1 back as the current level.
    /// </summary>
    public UILabel[] IntLabel;        
    /// <summary>
    /// Index 0 mirrors the selected slot's icon material; index 1 is the success bar, whose x scale
    /// is set from the probability.
    /// </summary>
    public UITexture[] IntSprite;     
    /// <summary>
    /// Job offset computed in Recieve as mJob − 100. It selects the attack wording in UpdateInfor
    /// and supplies the hundreds digit (job + 1) of every server position sent.
    /// </summary>
    int roleJob;                      
    /// <summary>
    /// Selected slot index. Start sets it to −1 and then selects slot 0; the slot handlers return
    /// early when the same slot is picked again.
    /// </summary>
    int currentPos;                      
  
    public UIDraggablePanel dragPanel;
    public UIPanel equip;             
  
    public UITexture protTex;               
    public Shader Item_Shader;
    public GameObject ShowProPanel;       
    GameObject showPref;                
    GameObject ShowItemPanel;           
    /// <summary>
    /// Component on the open item panel; its isClickPanel and isClosePanel flags decide in Update
    /// whether the panel stays open.
    /// </summary>
    ShowPanel showpanel;                
                                
    /// <summary>
    /// Full width of the success-rate bar; UpdateInfor scales it by prob/100, so 60% gives 545 × 60
    /// / 100 = 327.
    /// </summary>
    public const float RATEWIDTH = 545;   
    /// <summary>
    /// Current enhancement level per slot, set by Recieve. It is sent with ReqEquipData, and the
    /// character level must be above it before any enhancement starts.
    /// </summary>
    int[] intenLevel = new int[12];
    /// <summary>
    /// Per-slot attribute value chosen by SetequipAttribute and shown in IntLabel[2].
    /// </summary>
    int[] equipAttribute = new int[12];
    /// <summary>
    /// Per-slot sum of milestone bonuses from the job's strengthen table, one entry per full ten
    /// levels, shown in ADDPOINT.
    /// </summary>
    int[] AddPoint = new int[12];
    Transform TopAnchor;
    /// <summary>
    /// Stone and bound-gold cost of the next enhancement of the selected slot. UpdateInfor writes
    /// them, and every button checks them against the bag and purse before arming a request.
    /// </summary>
    int needStone;       
    int needMoney;      
		
    public UIPanel MoviesPanel;
    public GameObject moviesPref;
    public GameObject FirePref;
    public GameObject loadingBar;        
    public GameObject cursor;            
   
    GameObject movies;               
    UISprite moviesSp;               
    GameObject fire;                  
    /// <summary>
    /// isRunMovies is true while the animation plays. isPlayEnd becomes true once the animation
    /// passes two seconds or is clicked away, and it stays true until the next CreateMovies.
    /// isOpenCollider asks Update to re-enable the colliders once.
    /// </summary>
    bool isRunMovies;       
    bool isPlayEnd;            
    bool isOpenCollider;     
    /// <summary>
    /// Each of these pending flags, together with isOneKey, marks which request Update sends once
    /// isPlayEnd is set.
    /// </summary>
    bool isItemIntensify;  
    bool isShowItemPanel;    
    bool KeepUsePre;
    bool KeepNoUsePre;
    /// <summary>
    /// Counts mouse releases made outside the item panel; the panel closes on the second one.
    /// </summary>
    int ShowItemCount;

    /// <summary>
    /// Seconds since the current animation started; CreateMovies resets it to 0.
    /// </summary>
    float moviesCount;      
    /// <summary>
    /// Full x scale of the loading bar, captured in Start. loadingSpeed is half of it, so the bar
    /// fills in two seconds, the same moment Update marks the animation as ended.
    /// </summary>
    float BarX;     
    float loadingSpeed;

    public GameObject mQianghuaButtonBg;
    public GameObject mRightItemBg;
    public UILabel ADDPOINT;
    public UICheckbox checkbox;
    public GameObject QHZDPanel;
    /// <summary>
    /// Tries left for a batch run. OneKey resets it to 10, and OneKeyResult subtracts the tries
    /// already done when it reopens the confirmation panel.
    /// </summary>
    int QHTimes = 10;

    #region 一键强化
    /// <summary>
    /// Armed by OneKey so that Update calls OneKeyIntensify after the animation.
    /// </summary>
    bool isOneKey;                    
    /// <summary>
    /// Tween on the animation panel. CreateMovies holds it at alpha 1 in a loop, and Update
    /// retargets it to 0 once to fade the panel out.
    /// </summary>
    public TweenAlpha alpha;              
    /// <summary>
    /// Owning panel, set through Init. Update switches its button colliders along with the icon
    /// colliders, so Init must run before any animation plays.
    /// </summary>
    Smelter _smelter;                  
    #endregion

    void Start() 
    {             
        isShowItemPanel = false;
        // protectPos and protectID at −1 mean no charm is loaded; Intensify passes protectPos
        // straight to the server.
        protectPos = -1;
        protectID = -1;
        // Starting at −1 keeps IntensifyWeapon below from taking its same-slot early return, so
        // slot 0 really gets selected and its data requested.
        currentPos = -1;
        TopAnchor = GameObject.Find("TopAnchor").transform;
        showPref = Resources.Load("GameController/Prefab/Chat/mPanel", typeof(GameObject)) as GameObject;

     
        protTex.material = null;
        MoviesPanel.gameObject.SetActive(false);
        ShowProPanel.SetActive(false);
        QHZDPanel.SetActive(false);
        cursor.SetActive(false);
        isRunMovies = false;
        isPlayEnd = false;
        isOpenCollider = false;

        BarX = loadingBar.transform.localScale.x;
        // Example: a bar scale of 400 gives a speed of 200 per second, so the bar reaches 400 at t
        // = 2 s.
        loadingSpeed = BarX / 2f;        
     
        // Recieve must run first, because IntensifyWeapon builds its request from roleJob and
        // intenLevel[0], which Recieve fills.
        Recieve();
        IntensifyWeapon();

        checkbox.startsChecked = false;
    }


    public void Init(Smelter smelter)
    {
        _smelter = smelter;
    }


    /// <summary>
    /// Each frame runs three independent stages: it closes the item panel when asked, advances the
    /// enhancement animation, and sends whichever pending request is armed once isPlayEnd is set.
    /// </summary>
    void Update() 
    {
        //展示物品面板
        if (isShowItemPanel && ShowItemPanel != null)
        {
            // A mouse release that did not land on the panel increments the count. On the second
            // such release, the panel object is destroyed, the references are cleared and the
            // wrapper is hidden.
            if (Input.GetMouseButtonUp(0) && !showpanel.isClickPanel)//点击的时候不会消失
            {
                ShowItemCount++;
                if (ShowItemCount > 1)
                {
                    isShowItemPanel = false;
                    ShowItemCount = 0;
                    Destroy(ShowItemPanel);
                    ShowItemPanel = null;
                    showpanel = null;
                    ShowProPanel.SetActive(false);
                }
            }
            else if (showpanel.isClosePanel)
            {
                isShowItemPanel = false;
                ShowItemCount = 0;
                Destroy(ShowItemPanel);
                ShowItemPanel = null;
                showpanel = null;
                ShowProPanel.SetActive(false);
            }
            else if (showpanel.isClickPanel && showpanel != null)
            {
                showpanel.isClickPanel = false;
            }
        }

        //播放强化动画
        if (isRunMovies)
        {
            // Icon colliders are disabled every frame while the animation plays, and the Smelter
            // is asked to disable its buttons, so no slot change or new request can start
            // mid-animation.
            for (int i = 0; i < IntItem.Length; i++)
            {
                IntItem[i].transform.parent.collider.enabled = false;
            }
            _smelter.SetButtonCollider(false);
            moviesCount += Time.deltaTime;
            // The bar grows linearly with elapsed time and is clamped at BarX once it reaches that
            // width.
            if (loadingBar.transform.localScale.x < BarX)
            {
                loadingBar.transform.localScale = new Vector3(moviesCount * loadingSpeed, loadingBar.transform.localScale.y, loadingBar.transform.localScale.z);
            }
            else
            {
                loadingBar.transform.localScale = new Vector3(BarX, loadingBar.transform.localScale.y, loadingBar.transform.localScale.z);
            }
            // While the sprite shows frame "01", the fire effect is destroyed and re-created every
            // frame, at a fixed offset in front of the animation panel.
            if (moviesSp.spriteName == "01")
            {
                if (fire != null)
                {
                    Destroy(fire);
                    fire = null;
                }
                fire = Instantiate(FirePref) as GameObject;
                fire.transform.parent = MoviesPanel.transform;
                fire.transform.localPosition = new Vector3(0f, 50f, -10f);
                fire.transform.localScale = Vector3.one;
            }
            // After two seconds the request becomes due through isPlayEnd, even while the fade is
            // still running; the tween switches from looping at 1 to a single run toward 0.
            if (moviesCount > 2f)
            {
                isPlayEnd = true;
                alpha.style = UITweener.Style.Once;
                if (alpha.to == 1f)
                {
                    alpha.to = 0f;
                }
                // Once the panel alpha falls below 0.01, the effect objects are destroyed and
                // isOpenCollider asks the next block to restore the colliders.
                if (MoviesPanel.alpha <= 0.01)
                {
                    Destroy(movies);
                    Destroy(fire);
                    movies = null;
                    fire = null;
                    MoviesPanel.gameObject.SetActive(false);
                    isRunMovies = false;
                    isOpenCollider = true;
                }
            }
        }

        //动画结束后重新打开强化面板上的按钮和icon collider
        if (!isRunMovies && isOpenCollider)
        {
            isOpenCollider = false;
            for (int i = 0; i < IntItem.Length; i++)
            {
                IntItem[i].transform.parent.collider.enabled = true;
            }
            _smelter.SetButtonCollider(true);
        }

     
#region 强化：播放动画完成后
        //单次强化
        if (isItemIntensify && isPlayEnd)
        {
            Intensify();
            isItemIntensify = false;
        }

        //一键强化
        if (isOneKey && isPlayEnd)
        {
            OneKeyIntensify();
            isOneKey = false;
        }

        //用保护符
        if (KeepUsePre && isPlayEnd)
        {
            UsePre();
            KeepUsePre = false;
        }

        //不用保护符
        if (KeepNoUsePre && isPlayEnd)
        {
            NoUsePre();
            KeepNoUsePre = false;
        }
#endregion

    }
    /// <summary>
    /// Scans the twelve bonus values and stores the last positive one for the slot; for example,
    /// {0,5,0,…,0,8} stores 8. If none is positive, the slot keeps its previous value.
    /// </summary>
    void SetequipAttribute(int pos, int[] it) {
        for (int i = 0; i < it.Length; i++)
        {
            if (it[i] > 0)
            {
                equipAttribute[pos] = it[i];
            }
        }
    }

    /// <summary>
    /// Expects a dictionary with int values under level, gold, point, prob and stone, and a string
    /// under arrtib; the indexer throws if a key is missing. It fills the detail labels for
    /// currentPos, so a slot (currentPos ≥ 0) must already be selected. When the checkbox is
    /// ticked, the charm is reloaded first.
    /// </summary>
    public void UpdateInfor(object msg)//更新数据，显示哪些值
    {
        if (checkbox.isChecked)
        {            
            LoadProtected();
        }
        Dictionary<object , object> getMsg = (Dictionary<object, object>)msg;
        int level = (int)getMsg["level"];       
        needMoney =(int)getMsg["gold"];
        int addPoint = (int)getMsg["point"];
        int prob = (int)getMsg["prob"];   
        needStone =(int) getMsg["stone"];  
        string str = (string)getMsg["arrtib"];
        IntLabel[0].text = IntIntro[currentPos].text;
        IntLabel[1].text = level.ToString();
        IntLabel[3].text = "+"+addPoint.ToString();
        IntLabel[4].text = needMoney.ToString() + "绑金";
        IntLabel[5].text = prob.ToString() + "%";
        IntLabel[6].text = needStone.ToString() + "个强化石";       
        // Attack wording depends on job 0, 1 or 2: slots 0, 1, 3, 4 and 11 show a maximum and slot
        // 8 a minimum. For any other job value in those slots, IntLabel[2] keeps the text from the
        // previous call.
        if (roleJob == 0) 
        {
            if (currentPos == 0 || currentPos == 1 || currentPos == 3 || currentPos == 4 || currentPos == 11)
            {
                IntLabel[2].text = "最大物攻:" + equipAttribute[currentPos].ToString();
            }
            else if (currentPos == 8)
            {
                IntLabel[2].text = "最小物攻:" + equipAttribute[currentPos].ToString();
            }          
        }
        else if(roleJob == 1)
        {
            if (currentPos == 0 || currentPos == 1 || currentPos == 3 || currentPos == 4 || currentPos == 11)
            {
                IntLabel[2].text = "最大魔攻:"+equipAttribute[currentPos].ToString();
            }
            else if (currentPos == 8)
            {
                IntLabel[2].text = "最小魔攻:" + equipAttribute[currentPos].ToString();
            }  
        }
        else if (roleJob == 2) 
        {
            if (currentPos == 0 || currentPos == 1 || currentPos == 3 || currentPos == 4 || currentPos == 11)
            {
                IntLabel[2].text = "最大道攻:" + equipAttribute[currentPos].ToString();
            }
            else if (currentPos == 8)
            {
                IntLabel[2].text = "最小道攻:" + equipAttribute[currentPos].ToString();
            }  
        }
        
        // HP and defence slots are labelled the same way for every job.
        if (currentPos == 2 || currentPos == 7 || currentPos == 9 || currentPos == 10)
        {
            IntLabel[2].text = "最大血量:" + equipAttribute[currentPos].ToString();
        }
        else if (currentPos == 5)
        {
            IntLabel[2].text = "最大物防:" + equipAttribute[currentPos].ToString();
        
        }
        else if (currentPos == 6)
        {
             IntLabel[2].text = "最大魔防:" + equipAttribute[currentPos].ToString();
        }
         // ADDPOINT shows the milestone total computed by Recieve, not the point value from this
         // message.
         ADDPOINT.text = AddPoint[currentPos].ToString();//当前位置的总强化属性比例
         IntSprite[0].material = IntItem[currentPos].material;
         // Bar width uses float arithmetic: prob 45 gives 545 × 45 / 100 = 245.25.
         IntSprite[1].transform.localScale = new Vector3(RATEWIDTH * prob / 100,IntSprite[1].transform.localScale.y, IntSprite[1].transform.localScale.z);
     	}


    /// <summary>
    /// Recieve 接受数据，获得装备的强化等级
    /// </summary>
    public void Recieve()
    {           
        // Rebuilds per-slot levels, labels, attributes and milestone totals from every entry in
        // the equipment window while holding its lock. The job offset treats job 100 as 0, which
        // gives positions in the 1xx range.
        roleJob = Global.mInterClient.mMainCharacter.mJob-100;
        lock (Global.mInterClient.mEquipWindow)
        {
            foreach (object v in Global.mInterClient.mEquipWindow.Values)
            {
                InterMsg.InterEquipWindow equip = (InterMsg.InterEquipWindow)v;
                // The twelve bonus fields are gathered in a fixed order, so SetequipAttribute
                // picks the last positive one in this order.
                int[] it = new int[12];
                it[0] = equip.mAddSC;
                it[1] = equip.mAddSCMax;
                it[2] = equip.mAddMp;
                it[3] = equip.mAddHp;
                it[4] = equip.mAddAC;
                it[5] = equip.mAddACMax;
                it[6] = equip.mAddDCMax;
                it[7] = equip.mAddDC; 
                it[8] = equip.mAddMAC; 
                it[9] = equip.mAddMACMax;
                it[10] = equip.mAddMC;
                it[11] = equip.mAddMCMax;
                // The hundreds digit of the position is job + 1 and the last two digits are the
                // slot. Offset 12 fills slot 11, and positions not listed here change nothing.
                switch (equip.mPosition)
                {
                    case 100:
                    case 200:
                    case 300:
                        intenLevel[0] = equip.mLevel;
                        Intlevel[0].text = "[强化" + equip.mLevel + "级]";
                        SetequipAttribute(0, it);
                        AddPoint[0] = 0;
                        if (equip.mLevel < 10) {
                            AddPoint[0] = 0;
                        }
                        else {
                            // Adds one table entry per full ten levels. Level 27 gives 27 / 10 = 2
                            // passes, adding table[position][10] and table[position][20]; below
                            // level 10 the total stays 0.
                            for (int i = 0; i < (equip.mLevel / 10); i++)
                            {
                                // The hundreds digit picks the table: 1 is SoldiersStrengthen, 2
                                // is MasterStrengthen, 3 is PriestsStrengthen. Any other digit
                                // adds nothing.
                                switch (equip.mPosition / 100)
                                {
                                    case 1:
                                        AddPoint[0] += Global.mInterClient.SoldiersStrengthen[equip.mPosition][(i+1) * 10];
                                        break;
                                    case 2:
                                        AddPoint[0] += Global.mInterClient.MasterStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                    case 3:
                                        AddPoint[0] += Global.mInterClient.PriestsStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                }
                            }
                        
                        }
                        break;
                    case 101:
                    case 201:
                    case 301:
                        intenLevel[1] = equip.mLevel;
                        Intlevel[1].text = "[强化" + equip.mLevel + "级]";
                        SetequipAttribute(1, it);
                        AddPoint[1] = 0;
                        if (equip.mLevel < 10) {
                            AddPoint[1] = 0;
                        }
                        else {
                            for (int i = 0; i < (equip.mLevel / 10); i++)
                            {
                                switch (equip.mPosition / 100)
                                {
                                    case 1:
                                        AddPoint[1] += Global.mInterClient.SoldiersStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                    case 2:
                                        AddPoint[1] += Global.mInterClient.MasterStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                    case 3:
                                        AddPoint[1] += Global.mInterClient.PriestsStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                }
                            }
                        }
                        break;
                    case 102:
                    case 202:
                    case 302:
                        intenLevel[2] = equip.mLevel;
                        Intlevel[2].text = "[强化" + equip.mLevel + "级]";
                        SetequipAttribute(2, it);
                        AddPoint[2] = 0;
                        if (equip.mLevel < 10) {
                            AddPoint[2] = 0;
                        }
                        else {
                            for (int i = 0; i < (equip.mLevel / 10); i++)
                            {
                                switch (equip.mPosition / 100)
                                {
                                    case 1:
                                        AddPoint[2] += Global.mInterClient.SoldiersStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                    case 2:
                                        AddPoint[2] += Global.mInterClient.MasterStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                    case 3:
                                        AddPoint[2] += Global.mInterClient.PriestsStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                }
                            }
                        }
                        break;
                    case 103:
                    case 203:
                    case 303:
                        intenLevel[3] = equip.mLevel;
                        Intlevel[3].text = "[强化" + equip.mLevel + "级]";
                        SetequipAttribute(3, it);
                        AddPoint[3] = 0;
                        if (equip.mLevel < 10) {
                            AddPoint[3] = 0;
                        }
                        else {
                            for (int i = 0; i < (equip.mLevel / 10); i++)
                            {
                                switch (equip.mPosition / 100)
                                {
                                    case 1:
                                        AddPoint[3] += Global.mInterClient.SoldiersStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                    case 2:
                                        AddPoint[3] += Global.mInterClient.MasterStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                    case 3:
                                        AddPoint[3] += Global.mInterClient.PriestsStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                }
                            }
                        }
                        break;
                    case 104:
                    case 204:
                    case 304:
                        intenLevel[4] = equip.mLevel;
                        Intlevel[4].text = "[强化" + equip.mLevel + "级]";
                        SetequipAttribute(4, it);
                        AddPoint[4] = 0;
                        if (equip.mLevel < 10) {
                            AddPoint[4] = 0;
                        }
                        else {
                            for (int i = 0; i < (equip.mLevel / 10); i++)
                            {
                                switch (equip.mPosition / 100)
                                {
                                    case 1:
                                        AddPoint[4] += Global.mInterClient.SoldiersStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                    case 2:
                                        AddPoint[4] += Global.mInterClient.MasterStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                    case 3:
                                        AddPoint[4] += Global.mInterClient.PriestsStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                }
                            }
                        }
                        break;
                    case 105:
                    case 205:
                    case 305:
                        intenLevel[5] = equip.mLevel;
                        Intlevel[5].text = "[强化" + equip.mLevel + "级]";
                        SetequipAttribute(5, it);
                        AddPoint[5] = 0;
                        if (equip.mLevel < 10) {
                            AddPoint[5] = 0;
                        }
                        else {
                            for (int i = 0; i < (equip.mLevel / 10); i++)
                            {
                                switch (equip.mPosition / 100)
                                {
                                    case 1:
                                        AddPoint[5] += Global.mInterClient.SoldiersStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                    case 2:
                                        AddPoint[5] += Global.mInterClient.MasterStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                    case 3:
                                        AddPoint[5] += Global.mInterClient.PriestsStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                }
                            }
                        }
                        break;
                    case 106:
                    case 206:
                    case 306:
                        intenLevel[6] = equip.mLevel;
                        Intlevel[6].text = "[强化" +equip.mLevel+"级]";
                        SetequipAttribute(6, it);
                        AddPoint[6] = 0;
                        if (equip.mLevel < 10) {
                            AddPoint[6] = 0;
                        }
                        else {
                            for (int i = 0; i < (equip.mLevel / 10); i++)
                            {
                                switch (equip.mPosition / 100)
                                {
                                    case 1:
                                        AddPoint[6] += Global.mInterClient.SoldiersStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                    case 2:
                                        AddPoint[6] += Global.mInterClient.MasterStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                    case 3:
                                        AddPoint[6] += Global.mInterClient.PriestsStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                }
                            }
                        }
                        break;
                    case 107:
                    case 207:
                    case 307:
                        intenLevel[7] = equip.mLevel;
                        Intlevel[7].text = "[强化" + equip.mLevel + "级]";
                        SetequipAttribute(7, it);
                        AddPoint[7] = 0;
                        if (equip.mLevel < 10) {
                            AddPoint[7] = 0;
                        }
                        else {
                            for (int i = 0; i < (equip.mLevel / 10); i++)
                            {
                                switch (equip.mPosition / 100)
                                {
                                    case 1:
                                        AddPoint[7] += Global.mInterClient.SoldiersStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                    case 2:
                                        AddPoint[7] += Global.mInterClient.MasterStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                    case 3:
                                        AddPoint[7] += Global.mInterClient.PriestsStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                }
                            }
                        }
                        break;
                    case 108:
                    case 208:
                    case 308:
                        intenLevel[8] = equip.mLevel;
                        Intlevel[8].text = "[强化" + equip.mLevel + "级]";
						SetequipAttribute(8, it);
                         AddPoint[8] = 0;
                        if (equip.mLevel < 10) {
                            AddPoint[8] = 0;
                        }
                        else {
                            for (int i = 0; i < (equip.mLevel / 10); i++)
                            {
                                switch (equip.mPosition / 100)
                                {
                                    case 1:
                                        AddPoint[8] += Global.mInterClient.SoldiersStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                    case 2:
                                        AddPoint[8] += Global.mInterClient.MasterStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                    case 3:
                                        AddPoint[8] += Global.mInterClient.PriestsStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                }
                            }
                        }
                        break;
                    case 109:
                    case 209:
                    case 309:
                        intenLevel[9] = equip.mLevel;
                        Intlevel[9].text = "[强化" + equip.mLevel + "级]";
                        SetequipAttribute(9, it);
                        AddPoint[9] = 0;
                        if (equip.mLevel < 10) {
                            AddPoint[9] = 0;
                        }
                        else {
                            for (int i = 0; i < (equip.mLevel / 10); i++)
                            {
                                switch (equip.mPosition / 100)
                                {
                                    case 1:
                                        AddPoint[9] += Global.mInterClient.SoldiersStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                    case 2:
                                        AddPoint[9] += Global.mInterClient.MasterStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                    case 3:
                                        AddPoint[9] += Global.mInterClient.PriestsStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                }
                            }
                        }
                        break;
                    case 110:
                    case 210:
                    case 310:
                        intenLevel[10] = equip.mLevel;
                        Intlevel[10].text = "[强化" + equip.mLevel + "级]";
                        SetequipAttribute(10, it);
                        AddPoint[10] = 0;
                        if (equip.mLevel < 10) {
                            AddPoint[10] = 0;
                        }
                        else {
                            for (int i = 0; i < (equip.mLevel / 10); i++)
                            {
                                switch (equip.mPosition / 100)
                                {
                                    case 1:
                                        AddPoint[10] += Global.mInterClient.SoldiersStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                    case 2:
                                        AddPoint[10] += Global.mInterClient.MasterStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                    case 3:
                                        AddPoint[10] += Global.mInterClient.PriestsStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                }
                            }
                        }
                        break;
                    // Offset 12 is stored in slot 11, matching the +12 used whenever slot 11 is
                    // sent to the server.
                    case 112:
                    case 212:
                    case 312:
                        intenLevel[11] = equip.mLevel;
                        Intlevel[11].text = "[强化" + equip.mLevel + "级]";
                        SetequipAttribute(11, it);
                        AddPoint[11] = 0;
                        if (equip.mLevel < 10) {
                            AddPoint[11] = 0;
                        }
                        else {
                            for (int i = 0; i < (equip.mLevel / 10); i++)
                            {
                                switch (equip.mPosition / 100)
                                {
                                    case 1:
                                        AddPoint[11] += Global.mInterClient.SoldiersStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                    case 2:
                                        AddPoint[11] += Global.mInterClient.MasterStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                    case 3:
                                        AddPoint[11] += Global.mInterClient.PriestsStrengthen[equip.mPosition][(i + 1) * 10];
                                        break;
                                }
                            }
                        }
                        break;
                    // Position 311 is matched and skipped; 111 and 211 match no case, with the
                    // same result.
                    case 311:
                        break;
                } 
				it = null;       
            }  
            
            }
    }

  
    /// <summary>
    ///CreateMovies创建动画  
    /// </summary>
    void CreateMovies()
    {
        // Shows the animation panel at full alpha, resets the timer and bar, spawns the animation
        // sprite and starts the run. It clears isPlayEnd so the pending flag waits for this new
        // run, which means callers arm their flag before or right after calling it within the same
        // frame.
        MoviesPanel.gameObject.SetActive(true);
        MoviesPanel.alpha = 1f;
        alpha.enabled = true;
        alpha.style = UITweener.Style.Loop; 
        alpha.from = 1f;
        alpha.to = 1f;          
        moviesCount = 0f;
        // The bar restarts from a width of 0.1 rather than zero.
        loadingBar.transform.localScale = new Vector3(0.1f, loadingBar.transform.localScale.y, loadingBar.transform.localScale.z);
        movies =Instantiate(moviesPref)as GameObject;
        movies.transform.parent = MoviesPanel.transform;
        movies.transform.localScale = Vector3.one;
        movies.transform.localPosition = new Vector3(160f, 60f, 0);
        moviesSp = movies.GetComponent<UISprite>();

        isRunMovies = true;
        isPlayEnd = false;
    }

    /// <summary>
    /// Intensify强化装备
    /// </summary>
    void Intensify()
    {        
        //强化武器
        if (currentPos == 11)
        {
            // Slot 11 is sent with offset 12; job 1 gives 100 × 2 + 12 = 212. protectPos is the
            // charm's bag slot, or −1 when no charm is loaded.
            Global.mInterClient.UpgradeEquip(100 * (roleJob + 1) + 12, protectPos);
        }
        else
        {
            // Job 0 with slot 5 gives position 105.
            Global.mInterClient.UpgradeEquip(100 * (roleJob + 1) + currentPos , protectPos);
        }
    }


    /// <summary>
    /// Converts HTML-style tip text to bracket colour tags; before the colour-key step, "&lt;font
    /// color='#ff0000'&gt;A&lt;/font&gt;&lt;br&gt;" becomes "[ff0000]A\n". Each key of
    /// coordinate.I_Color is then replaced by its value. Null or empty input is returned unchanged.
    /// </summary>
    string TipStringHander(string desp)
    {
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("按Ctrl+左键发送至聊天框",string.Empty);
            desp = desp.Replace("<br>","\n");
            desp = desp.Replace("<br/>", "\n");
            desp = desp.Replace("</br>", string.Empty);
            // Order matters here: "'>" is turned into "]" only after the font opening has become
            // "[", and any other "'>" in the text is turned into "]" as well.
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", string.Empty);

            foreach(string key in coordinate.I_Color.Keys)
            {
                desp = desp.Replace(key,coordinate.I_Color[key]);
            }
        }
        return desp;
    }

    #region 保护符

    /// <summary>
    /// Applies the charm icon to protTex only when url equals the path built from protectID, so a
    /// reply for any other icon is ignored. protectID must be a key of mItemDesp2, as set by
    /// LoadProtected. If loading or decoding fails, the previous material stays.
    /// </summary>
    public void Update_GemIcon( string url)//图片根据url加载
    {
        Texture2D resourceIcon = new Texture2D(1, 1);
        byte[] Bytes;
        string iconStr,path;
        lock (Global.mInterClient.mItemDesp2)
        {
            InterMsg.InterItemDef def = Global.mInterClient.mItemDesp2[protectID];
            iconStr = ToolsID2String.tran(def.mIconID);
        }
        path = "data/i/" + iconStr + ".jpg";
        if (path == url)
        {
            Bytes = Global.netload.LoadData(path,1030);
            if (Bytes != null)
            {
                resourceIcon = Global.byte2texture(Bytes);
                if (resourceIcon != null)
                {
                    Material mat = new Material(Item_Shader);
                    mat.mainTexture = resourceIcon;
                    protTex.material = mat;
                    resourceIcon = null;
                    mat = null;
                }
            }
        }
    }

    /// <summary>
    /// UpLoadProtected 卸载保护符
    /// </summary>
    void UpLoadProtected()
    {
        // Clearing both ids makes the next Intensify send −1 as the charm position.
        protectPos = -1;
        protectID = -1;
        protTex.mainTexture = null;
        protTex.material = null;
    }

    int protectID;
    int protectPos;
    /// <summary>
    /// LoadProtected 加载保护符
    /// </summary>
    void LoadProtected()
    {
        //取得背包（包裹）中所有物品
        bool ishave=false;
        // Picks the first bag item (position 0–99) with sub-type 200, in dictionary enumeration
        // order. It stores the item's type and bag position and loads its icon synchronously.
        // Without such an item, it alerts and unticks the checkbox, and protectID and protectPos
        // keep their previous values.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (object v in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                InterMsg.InterItem item = (InterMsg.InterItem)v;
                if(item.mPosition >=0 && item.mPosition < 100 && item.mSubType == 200)
                {
                    Texture2D resourceIcon = new Texture2D(1, 1);
                    byte[] Bytes;
                    string iconStr, path;
                    // The material is created before the icon bytes are known; if they come back
                    // null, protTex keeps its previous material.
                    Material mat = new Material(Item_Shader);
                    protectID = item.mTypeID;
                    protectPos = item.mPosition;
                    lock (Global.mInterClient.mItemDesp2)
                    {
                        InterMsg.InterItemDef def = Global.mInterClient.mItemDesp2[protectID];
                        iconStr = ToolsID2String.tran(def.mIconID);
                        path = "data/i/" + iconStr + ".jpg";
                        Bytes = Global.netload.LoadData(path, 1030);
                        if (Bytes != null)
                        {
                            resourceIcon = Global.byte2texture(Bytes);
                            if (resourceIcon != null)
                            {
                                mat.mainTexture = resourceIcon;
                                protTex.material = mat;
                                mat = null;
                                resourceIcon = null;
                            }
                        }
                    }
                    ishave = true;
                    break;
                }
            }
        }
        if (!ishave)
        {
            Global.Alert("保护符已耗尽,请前往商城购买!");
            checkbox.isChecked = false;
        }
    }


    #endregion

    /// <summary>
    /// ItemIntensify单次强化
    /// </summary>
    public void ItemIntensify()
    {
        ButtonSound();

        //强化石
        int StoneCount = 0;
        // Counts stones as the summed stack sizes (mZipNum) of bag items whose definition is named
        // "强化石"; items without a definition are skipped.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (object v in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                InterMsg.InterItem item = (InterMsg.InterItem)v;                
                if (item.mPosition >=0 && item.mPosition < 100)
                {
                    lock (Global.mInterClient.mItemDesp2)
                    {
                        if (Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID))
                        {
                            if (Global.mInterClient.mItemDesp2[item.mTypeID].mName == "强化石")
                            {
                                StoneCount += item.mZipNum;
                            }
                        }
                    }
                }
            }
        }

        // Checks run in the order level, stones, gold. The first failure posts one message of type
        // 4872 through Global.mUIReceive and stops. The character level must be strictly above the
        // slot level: level 30 can enhance a slot at 29 but not one at 30.
        if (Global.mInterClient.mMainCharacter.mLevel <= intenLevel[currentPos])
        {
            string msg = "等级不足，强化失败！";
            GarteRel.Msgparam param = new GarteRel.Msgparam();
            param.msgType = 4872;
            param.param = msg;
            Global.mUIReceive.SendMessage("uiToui", param);
            return;
        }
        else 
        if (StoneCount < needStone)
        {
            string msg = "强化石不足，强化失败！";
            GarteRel.Msgparam param = new GarteRel.Msgparam();
            param.msgType = 4872;
            param.param = msg;
            Global.mUIReceive.SendMessage("uiToui", param);
            return;
        }
        else if (needMoney > Global.mInterClient.mMainCharacter.mGameMoneyBind)
        {
            string msg = "绑定金币不足，强化失败！";
            GarteRel.Msgparam param = new GarteRel.Msgparam();
            param.msgType = 4872;
            param.param = msg;
            Global.mUIReceive.SendMessage("uiToui", param);
            return;
        }

        // The request is not sent here; Update calls Intensify once the animation ends or is
        // clicked away.
        isItemIntensify = true;
        CreateMovies();
    }

    /// <summary>
    /// 切换武器强化面板
    /// </summary>
    void IntensifyWeapon()
    {
        // Every slot handler follows the same pattern. It returns if the slot is already selected,
        // unticks and clears the charm, switches currentPos, requests cost data for the slot at
        // its current level, and places the cursor 5 units below the slot icon's parent at z −2.
        if (currentPos == 0)
        {
            return;
        }
        checkbox.isChecked = false;
        UpLoadProtected();
        currentPos = 0;
        // For job 0, slot 0 is position 100.
        Global.mInterClient.ReqEquipData(100 * (roleJob + 1), intenLevel[0]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(IntItem[currentPos].transform.parent.localPosition.x, IntItem[currentPos].transform.parent.localPosition.y-5, -2f);
    }
    void IntensifyNecklace()
    {
        if (currentPos == 1)
        {
            return;
        }
        checkbox.isChecked = false;
        UpLoadProtected();
        currentPos = 1;
        Global.mInterClient.ReqEquipData(100 * (roleJob + 1) + 1, intenLevel[1]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(IntItem[currentPos].transform.parent.localPosition.x, IntItem[currentPos].transform.parent.localPosition.y-5, -2f);
    }
    void IntensifyClothes()
    {
        if (currentPos == 2)
        {
            return;
        }
        checkbox.isChecked = false;
        UpLoadProtected();
        currentPos = 2;
        Global.mInterClient.ReqEquipData(100 * (roleJob + 1) + 2, intenLevel[2]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(IntItem[currentPos].transform.parent.localPosition.x, IntItem[currentPos].transform.parent.localPosition.y-5, -2f);
    }
    void IntensifyRingL()
    {
        if (currentPos == 3)
        {
            return;
        }
        checkbox.isChecked = false;
        UpLoadProtected();
        currentPos = 3;
        Global.mInterClient.ReqEquipData(100 * (roleJob + 1) + 3, intenLevel[3]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(IntItem[currentPos].transform.parent.localPosition.x, IntItem[currentPos].transform.parent.localPosition.y-5, -2f);
    }
    void IntensifyRingR()
    {
        if (currentPos == 4)
        {
            return;
        }
        checkbox.isChecked = false;
        UpLoadProtected();
        currentPos = 4;
        Global.mInterClient.ReqEquipData(100 * (roleJob + 1) + 4, intenLevel[4]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(IntItem[currentPos].transform.parent.localPosition.x, IntItem[currentPos].transform.parent.localPosition.y-5, -2f);
    }
    void IntensifyHandL()
    {
        if (currentPos == 5)
        {
            return;
        }
        checkbox.isChecked = false;
        UpLoadProtected();
        currentPos = 5;
        Global.mInterClient.ReqEquipData(100 * (roleJob + 1) + 5, intenLevel[5]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(IntItem[currentPos].transform.parent.localPosition.x, IntItem[currentPos].transform.parent.localPosition.y-5, -2f);
    }
    void IntensifyHandR()
    {
        if (currentPos == 6)
        {
            return;
        }
        checkbox.isChecked = false;
        UpLoadProtected();
        currentPos = 6;
        Global.mInterClient.ReqEquipData(100 * (roleJob + 1) + 6, intenLevel[6]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(IntItem[currentPos].transform.parent.localPosition.x, IntItem[currentPos].transform.parent.localPosition.y-5, -2f);
    }
    void IntensifyMedal()
    {
        if (currentPos == 7)
        {
            return;
        }
        checkbox.isChecked = false;
        UpLoadProtected();
        currentPos = 7;
        Global.mInterClient.ReqEquipData(100 * (roleJob + 1) + 7, intenLevel[7]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(IntItem[currentPos].transform.parent.localPosition.x, IntItem[currentPos].transform.parent.localPosition.y-5, -2f);
    }
    void IntensifyWaistband()
    {
        if (currentPos == 8)
        {
            return;
        }
        checkbox.isChecked = false;
        UpLoadProtected();
        currentPos = 8;
        Global.mInterClient.ReqEquipData(100 * (roleJob + 1) + 8, intenLevel[8]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(IntItem[currentPos].transform.parent.localPosition.x, IntItem[currentPos].transform.parent.localPosition.y-5, -2f);
    }
    void IntensifyShoes()
    {
        if (currentPos == 9)
        {
            return;
        }
        checkbox.isChecked = false;
        UpLoadProtected();
        currentPos = 9;
        Global.mInterClient.ReqEquipData(100 * (roleJob + 1) + 9, intenLevel[9]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(IntItem[currentPos].transform.parent.localPosition.x, IntItem[currentPos].transform.parent.localPosition.y-5, -2f);
    }
    void IntensifyJewel()
    {
        if (currentPos == 10)
        {
            return;
        }
        checkbox.isChecked = false;
        UpLoadProtected();
        currentPos = 10;
        Global.mInterClient.ReqEquipData(100 * (roleJob + 1) + 10, intenLevel[10]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(IntItem[currentPos].transform.parent.localPosition.x, IntItem[currentPos].transform.parent.localPosition.y-5, -2f);
    }
    void IntensifyHelmet()
    {
        if (currentPos == 11)
        {
            return;
        }
        checkbox.isChecked = false;
        UpLoadProtected();
        currentPos = 11;
        // The helmet requests position offset 12 while reading its level from slot 11.
        Global.mInterClient.ReqEquipData(100 * (roleJob + 1) + 12, intenLevel[11]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(IntItem[currentPos].transform.parent.localPosition.x, IntItem[currentPos].transform.parent.localPosition.y-5, -2f);
    }
    #region 强化动画消失
    /// <summary>
    /// Ends the animation at once and sets isPlayEnd, so the pending request goes out on the next
    /// Update and the colliders are restored.
    /// </summary>
    void Movies_Click()
    {
        Destroy(movies);
        Destroy(fire);
        movies = null;
        fire = null;
        MoviesPanel.gameObject.SetActive(false);
        isRunMovies = false;
        isOpenCollider = true;
        isPlayEnd = true;
    }
    #endregion


    void ButtonSound()
    {
        Global.OpenCloseSound();
    }

    /// <summary>
    /// Follows the checkbox: ticking loads the first charm found in the bag, and unticking clears
    /// it.
    /// </summary>
    void OnActivate()
    {
        if (checkbox.isChecked)
        {
            LoadProtected();
        }
        else
        {
            UpLoadProtected();
        }
    }
   
    #region 一键强化
    /// <summary>
    /// OneKey一键强化
    /// </summary>
    void OneKey()
    {
        // Every batch start resets the tries to ten.
        QHTimes = 10;
        int StoneCount = 0;
        bool CountPro = false;
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (object v in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                InterMsg.InterItem item = (InterMsg.InterItem)v;                
                if (item.mPosition >=0 && item.mPosition < 100)
                {
                    // This only records that a charm is present in the bag; the number of charms
                    // is not totalled.
                    if (item.mSubType == 200)
                    {
                        CountPro = true;
                    }
                    lock (Global.mInterClient.mItemDesp2)
                    {
                        if (Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID))
                        {
                            if (Global.mInterClient.mItemDesp2[item.mTypeID].mName == "强化石")
                            {
                                StoneCount += item.mZipNum;
                            }
                        }
                    }
                }
            }
        }
        // With the checkbox ticked, the batch needs at least one charm. Level, stones and gold are
        // then checked in the same order as for a single enhancement, and each failure is shown as
        // an alert.
        if (checkbox.isChecked && !CountPro)
        {
            Global.Alert("保护符不足,无法强化!");
            return;
        }
        if (Global.mInterClient.mMainCharacter.mLevel <= intenLevel[currentPos])
        {

            Global.Alert("等级不足,无法强化!");
            return;
        }
        if (StoneCount < needStone)
        {

            Global.Alert("强化石不足,无法强化!");
            return;
        }
        if (needMoney > Global.mInterClient.mMainCharacter.mGameMoneyBind)
        {
            Global.Alert("绑定金币不足,无法强化!");
            return;
        }


     // 这里改为当强化等级超过40级时就弹出提示面板
        int CurLevel = 0;
        // The level is read back from IntLabel[1], which UpdateInfor set from the server's value;
        // text that does not parse gives 0. Above 40 with no charm ticked, QHZDPanel opens instead
        // of starting; BuyProtect, KeepQH and QuitQH each close it.
        int.TryParse(IntLabel[1].text, out CurLevel);
        if (CurLevel > 40&&!checkbox.isChecked)
        {
            QHZDPanel.SetActive(true);
            return;
        }

        // Armed so that Update calls OneKeyIntensify after the animation.
        isOneKey = true;
        CreateMovies();
    }

    /// <summary>
    /// Repeats the level, stone and gold checks, without a charm check. It then closes the
    /// confirmation panel and arms KeepUsePre, so UsePre sends the batch after the animation.
    /// </summary>
    void BuyProtect()
    {
        int StoneCount = 0;
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (object v in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                InterMsg.InterItem item = (InterMsg.InterItem)v;                
                if (item.mPosition >= 0 && item.mPosition < 100)
                {
                    lock (Global.mInterClient.mItemDesp2)
                    {
                        if (Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID))
                        {
                            if (Global.mInterClient.mItemDesp2[item.mTypeID].mName == "强化石")
                            {
                                StoneCount += item.mZipNum;
                            }
                        }
                    }
                }
            }
        }

        if (Global.mInterClient.mMainCharacter.mLevel <= intenLevel[currentPos])
        {
            Global.Alert("等级不足,无法强化!");
            return;
        }
        if (StoneCount < needStone)
        {
            Global.Alert("强化石不足,无法强化!");
            return;
        }
        if (needMoney > Global.mInterClient.mMainCharacter.mGameMoneyBind)
        {
            Global.Alert("绑定金币不足,无法强化!");
            return;
        }

   
        QHZDPanel.SetActive(false);
        KeepUsePre = true;
        CreateMovies();
    }

    /// <summary>
    /// Sends a batch for the remaining QHTimes with 100 as the third argument, where NoUsePre sends
    /// 0. OneKeyIntensify instead varies the second argument and always asks for 10.
    /// </summary>
    void UsePre()
    {
        if (currentPos == 11)
        {
            Global.mInterClient.ReqFast(100 * (roleJob + 1) + 12, 0, 100, QHTimes, 0, 0, 0,0);
        }
        else
        {
            Global.mInterClient.ReqFast(100 * (roleJob + 1) + currentPos, 0, 100, QHTimes, 0, 0, 0,0);
        }
        QHZDPanel.SetActive(false);
    }

    /// <summary>
    /// Same checks as BuyProtect, but arms KeepNoUsePre, so NoUsePre sends the batch after the
    /// animation.
    /// </summary>
    void KeepQH()
    {
        int StoneCount = 0;
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (object v in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                InterMsg.InterItem item = (InterMsg.InterItem)v;

                if (item.mPosition >= 0 && item.mPosition < 100)
                {
                    lock (Global.mInterClient.mItemDesp2)
                    {
                        if (Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID))
                        {
                            if (Global.mInterClient.mItemDesp2[item.mTypeID].mName == "强化石")
                            {
                                StoneCount += item.mZipNum;
                            }
                        }
                    }
                }
            }
        }

        if (Global.mInterClient.mMainCharacter.mLevel <= intenLevel[currentPos])
        {
            Global.Alert("等级不足,无法强化!");
            return;
        }
        if (StoneCount < needStone)
        {
            Global.Alert("强化石不足,无法强化!");
            return;
        }
        if (needMoney > Global.mInterClient.mMainCharacter.mGameMoneyBind)
        {
            Global.Alert("绑定金币不足,无法强化!");
            return;
        }

        QHZDPanel.SetActive(false);
        KeepNoUsePre = true;
        CreateMovies();
    }

    void NoUsePre()
    {
        if (currentPos == 11)
        {
            Global.mInterClient.ReqFast(100 * (roleJob + 1) + 12, 0, 0, QHTimes, 0, 0, 0,0);
        }
        else
        {
            Global.mInterClient.ReqFast(100 * (roleJob + 1) + currentPos, 0, 0, QHTimes, 0, 0, 0,0);
        }
        QHZDPanel.SetActive(false);
    }

    /// <summary>
    /// Closes the panel without sending anything; QHTimes keeps its value until the next OneKey.
    /// </summary>
    void QuitQH()
    {
        QHZDPanel.SetActive(false);
    }

    /// <summary>
    /// OneKeyIntensify执行强化
    /// </summary>
    void OneKeyIntensify()
    {
        // The second argument is 100 when the checkbox is ticked and 0 otherwise, and the try
        // count is always 10 whatever QHTimes holds. Slot 11 is sent with offset 12.
        if (currentPos == 11)
        {
            if (checkbox.isChecked)
            {
                Global.mInterClient.ReqFast(100 * (roleJob + 1) + 12, 100, 0, 10, 0, 0, 0, 0);
            }
            else
            {
                Global.mInterClient.ReqFast(100 * (roleJob + 1) + 12, 0, 0, 10, 0, 0, 0, 0);
            }
        }
        else
        {
            if (checkbox.isChecked)
            {
                Global.mInterClient.ReqFast(100 * (roleJob + 1) + currentPos, 100, 0, 10, 0, 0, 0, 0);
            }
            else
            {
                Global.mInterClient.ReqFast(100 * (roleJob + 1) + currentPos, 0, 0, 10, 0, 0, 0, 0);
            }
        }
    }
    public void OneKeyResult(object param)
    {
        // Reads an int dictionary from a batch reply; the key "positon" is used with that
        // spelling. Positions in the 1xx to 3xx range map to a slot name, and anything else leaves
        // strPos empty.
        Dictionary<string,int> msg = (Dictionary<string,int>)param;
        string strPos = string.Empty;
        int pos = msg["positon"];

        switch (pos)
        {
            case 100:
            case 200:
            case 300:
  
                strPos = "武器·装备栏";
                break;
            case 101:
            case 201:
            case 301:
             
                strPos = "项链·装备栏";
                break;
            case 102:
            case 202:
            case 302:
 
                strPos = "衣服·装备栏";
                break;
            case 103:
            case 203:
            case 303:
   
                strPos = "左戒指·装备栏";
                break;
            case 104:
            case 204:
            case 304:
      
                strPos = "右戒指·装备栏";
                break;
            case 105:
            case 205:
            case 305:

                strPos = "左手镯·装备栏";
                break;
            case 106:
            case 206:
            case 306:
    
                strPos = "右手镯·装备栏";
                break;
            case 107:
            case 207:
            case 307:
  
                strPos = "勋章·装备栏";
                break;
            case 108:
            case 208:
            case 308:
   
                strPos = "腰带·装备栏";
                break;
            case 109:
            case 209:
            case 309:
  
                strPos = "鞋子·装备栏";
                break;
            case 110:
            case 210:
            case 310:
 
                strPos = "宝石·装备栏";
                break;
            case 112:
            case 212:
            case 312:
    
                strPos = "头盔·装备栏";
                break;
        }

        string str;
        // 强化至的等级
        int toLevel = msg["toLevel"];
        str = toLevel.ToString();

        // 强化状态
        int upgradeStatus = msg["upgradeStatus"];
        // Only status 4 does anything. It unticks and clears the charm, subtracts operateCnt from
        // QHTimes and reopens the confirmation panel, so the rest can run with or without a charm.
        // For example, 10 tries with an operateCnt of 4 leaves 6 for UsePre or NoUsePre.
        switch (upgradeStatus)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                checkbox.isChecked = false;
                UpLoadProtected();
                QHTimes = QHTimes - msg["operateCnt"];
                QHZDPanel.SetActive(true);
                break;
            case 5:
                break;
            case 6:
                break;
            case 7:
                break;
            case 8:
                break;
            case 9:
                break;
            case 10:
                break;
            case 11:
                break;
        }


        // 使用绑定金币
        upgradeStatus = msg["useGold"];
        // upgradeStatus is reused here to hold the bound gold spent.
        string UseGold = upgradeStatus.ToString();

        // 使用元宝
        string Usevcoin = msg["useVcoin"].ToString();

        // 使用保护符
        string UseProtect = msg["useProtectionNum"].ToString();

        // 任务自动购买保护符
        string BuyProtectCnt = msg["autoBuyProtectionCnt"].ToString();

        // 使用强化石
        string UseStone = msg["useStones"].ToString();

        // 该轮服务器通知后执行强化操作次数
        string HandleCount = msg["operateCnt"].ToString();


        // Builds the summary text from the target level and the reply's gold, coin, stone, charm,
        // auto-bought charm and operation counts.
        string equipLevel1 = "恭喜您!" +
                             strPos +
                             "已强化至:" +
                             str +
                             "级,本轮强化共花费" +
                             UseGold +
                             "绑定金币," +
                             Usevcoin +
                             "元宝,共消耗强化石:" +
                             UseStone +
                             "个," +
                             "保护符:" +
                             UseProtect +
                             "个,其中自动购买保护符:" +
                             BuyProtectCnt +
                             "个,执行强化操作:" +
                             HandleCount +
                             "次";
    }

    #endregion
}
