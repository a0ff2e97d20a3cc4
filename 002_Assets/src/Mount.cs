/*
 * Runs a two-tab mount screen. The first tab turns server mount-type lists into per-mount stat
 * records and builds a scrollable list of mount items. It shows the player's current mount stats
 * with equipment bonuses added, and compares them with a selected mount or with the next level or
 * phase. Update drives a frame-stepped sprite animation of the selected mount through an animation
 * loader, with a spinning indicator while that animation loads. The second tab parses equipment
 * upgrade cost tables, builds icons for the four equipment slots, and shows the selected piece's
 * bonus, enhancement progress and costs. Upgrade and strengthen requests go to the server as text
 * commands through IconTalk. Init must run first: it sets the loader and placeholder sprite
 * collection, which the animation and the stat display depend on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using InterMsg;
using UnityEngine;
using GarteRel;

/// <summary>
/// MonoBehaviour whose public fields are wired to NGUI widgets and tk2d sprites. Its private
/// dictionaries cache parsed mount stats and the list items built from them.
/// </summary>
public class Mount : MonoBehaviour
{
    /// <summary>
    /// 坐骑图_Map/Pursuit/Tank/Fly/Disk/Caparison
    /// </summary>
    private Dictionary<int, MountData> mMountData = new Dictionary<int, MountData>();
    /// <summary>
    /// 坐骑列表
    /// </summary>
    private Dictionary<int, GameObject> mMountList = new Dictionary<int, GameObject>();
    /// <summary>
    /// 坐骑星级
    /// </summary>
    public List<UISprite> mMountStarLevel = new List<UISprite>();

    /// <summary>
    /// 坐骑面板
    /// </summary>
    public GameObject mMountPanel  ;
    /// <summary>
    /// 装备面板
    /// </summary>
    public GameObject mEquipPanel  ;

    /// <summary>
    /// Tab header sprites. OpenMountPanel and OpenEquipPanel swap their sprite names and heights to
    /// mark the active tab.
    /// </summary>
    public UISprite mMountButtonBG;
    public UISprite mEquipButtonBG;
    /// <summary>
    /// 资源_坐骑头像
    /// </summary>
    public GameObject Res_MountItem  ;
    /// <summary>
    /// Fixed item that always represents the player's current mount. SelectNowMountData and
    /// MountLevelUp rewrite its id and sprite.
    /// </summary>
    public MountItem mNowMount  ;
    /// <summary>
    /// 列表
    /// </summary>
    public UIGrid mMountTransform  ;
    /// <summary>
    /// 列表DraggablePanel
    /// </summary>
    public UIDraggablePanel mMountItemDraggable  ;
    /// <summary>
    /// Scroll indicator, hidden together with the disabled drag panel when the list holds three or
    /// fewer mounts.
    /// </summary>
    public GameObject mMountItemSlider  ;
    /// <summary>
    /// Selection highlight. MountItem_Click reparents it onto the clicked item's parent and moves
    /// it to that item's local position.
    /// </summary>
    public Transform mSelectMountItem;
    /// <summary>
    /// 坐骑标题
    /// </summary>
    public UISprite mSelectMountTitle  ;
    /// <summary>
    /// Id of the mount now shown. It starts at 0, and MountItem_Click ignores a click on the id
    /// already stored here.
    /// </summary>
    private int mMountID  ;
    
    
    /// <summary>
    /// Name of the next sprite frame to draw. drawMount advances it 1, 2, 3, 0, 1 and so on, so the
    /// animation uses four frames named "0" to "3".
    /// </summary>
    private int mMountFrame = 1  ;
    /// <summary>
    /// Seconds of game time per animation step. drawMount adds it to mTick once per frame drawn.
    /// </summary>
    private float mGap = 0.4f  ;
    /// <summary>
    /// 坐骑图
    /// </summary>
    public tk2dSprite TargetMount  ;
    /// <summary>
    /// Header sprite above the compared stats. It gets one of two names depending on whether the
    /// clicked id is above the main mount's id.
    /// </summary>
    public UISprite mDataTitle  ;

    /// <summary>
    /// Two overlapping sprites for the ride toggle. Whichever has alpha 1 marks the current state;
    /// LaunchedMountHander cross-fades them and Init sets them from the saved preference.
    /// </summary>
    public UISprite mMountLaunchedButtonBG  ;
    public UISprite mMountLaunchedButtonBG2  ;
	//坐骑激活状态下 一定时间内禁点击坐骑激活按钮 ...
    private bool mMountLaunchedCD = false  ;
       
    /// <summary>
    /// 提升面板
    /// </summary>
    public UIPanel mUnLevelUp  ;
    /// <summary>
    /// Labels on the normal level-up panel. MountButtonHander fills them with item count, coin
    /// price and base experience.
    /// </summary>
    public UILabel mUnLevelUpLabel  ;
    public UILabel mUnLevelYuanBaoUpLabel  ;
    
    public UILabel mUnLevelUpNumLabel  ;
    /// <summary>
    /// Coin level-up button. Its sprite name doubles as a busy flag: while it is the "in progress"
    /// name, Click_YuanBaoUpStar refuses further clicks.
    /// </summary>
    public UISprite mYuanBaoUpLevelButton  ;

    /// <summary>
    /// Coin price parsed from the last level-up message. It keeps its old value when a message
    /// carries no "normal" or "vcoin" tag.
    /// </summary>
    private int mNeedYuanBao  ;
    /// <summary>
    /// 升级面板
    /// </summary>
    public UIPanel mLevelUp  ;
    /// <summary>
    /// Label on the phase-up panel, filled with the required item count when the message contains
    /// "upgrade".
    /// </summary>
    public UILabel mLevelUpLabel  ;
    /// <summary>
    /// 当前经验
    /// </summary>
    public UISlider mLevelBar  ;
    /// <summary>
    /// mLevelBar.value
    /// </summary>
    public UILabel mLevelBarLabel  ;

    /// <summary>
    /// 当前属性
    /// </summary>
    public UILabel mNowLife  ;
    /// <summary>
    /// Current-stat labels, filled by position in SelectNowMountData. The DC label receives the
    /// defense range, the AC label the attack range and the MC label the speed. mNowPower is
    /// written by SelectMountData instead.
    /// </summary>
    public UILabel mNowDC  ;
    public UILabel mNowMDC  ;
    public UILabel mNowAC  ;
    public UILabel mNowMC  ;
    public UILabel mNowPower  ;

    /// <summary>
    /// Per-stat components whose AttribluteUpInit is run when an attribute increase arrives.
    /// </summary>
    public MountLevelUp mNowUpLife  ;
    public MountLevelUp mNowUpDC  ;
    public MountLevelUp mNowUpMDC  ;
    public MountLevelUp mNowUpAC  ;
    public MountLevelUp mNowUpMC  ;

    /// <summary>
    /// 升级预属性
    /// </summary>
    public UILabel mNewLife  ;
    /// <summary>
    /// Preview labels for the compared mount or level. SelectMountData fills them, and mNewPower
    /// shows the power difference rather than a total.
    /// </summary>
    public UILabel mNewDC  ;
    public UILabel mNewMDC  ;
    public UILabel mNewAC  ;
    public UILabel mNewMC  ;
    public UILabel mNewPower  ;

    /// <summary>
    /// Up-arrow markers. SelectMountData hides all five first and then shows each one whose
    /// compared value is higher than the current one.
    /// </summary>
    public GameObject mUpLife  ;
    public GameObject mUpDC  ;
    public GameObject mUpMDC  ;
    public GameObject mUpAC  ;
    public GameObject mUpMC  ;
    

    /// <summary>
    /// 按钮列表板
    /// </summary>
    public GameObject mButtonPanel  ;
    /// <summary>
    /// mSelectPanel and mButtonPanel are mutually exclusive. The button panel shows only while the
    /// main mount is selected.
    /// </summary>
    public GameObject mSelectPanel  ;
    /// <summary>
    /// 选择的模型经验升级需求
    /// </summary>
    public UILabel mSelectExpLabel  ;
    /// <summary>
    /// 坐骑阶数
    /// </summary>
    public UISprite mMountPhase  ;

    /// <summary>
    /// 经验条目标值
    /// </summary>
    private float mCurSliderValue  ;
    
    /// <summary>
    /// 坐骑装备
    /// </summary>
    public MountEquipItem mEquip_Saddle ;
    public MountEquipItem mEquip_Helmet ;
    public MountEquipItem mEquip_Hoof ;
    /// <summary>
    /// Four slot widgets for saddle, helmet, hoof and pendant. SetectMountEquipIcon and
    /// UpdateMountEquipIcon give them materials; MountEquipItem_Click matches a click against their
    /// mItemPosition.
    /// </summary>
    public MountEquipItem mEquip_Pendant ;

    /// <summary>
    /// 坐骑展示时加载背景
    /// </summary>
    public Transform mTargetMountLoading  ;
    /// <summary>
    /// Spinner timer and flag. mMountLoading is set when a new animation is requested and cleared
    /// once its sprite collection is available.
    /// </summary>
    private float mLoadingTime  ;
    private bool mMountLoading ;

    /// <summary>
    /// 暴击
    /// </summary>
    public GameObject mCritPanel  ;
    /// <summary>
    /// Label inside the crit popup, set to the multiplier from Crit.
    /// </summary>
    public UILabel mCritNum  ;
	// Animation loaders
	public NetLoaderAnimation mLoader  ;
	/// <summary>
	/// Handle to the animation requested for mMountID. It is null until drawMount asks the loader
	/// for it.
	/// </summary>
	private DisplayAnim mMountAnim  ;
    
    /// <summary>
    /// Placeholder collection from DisplayMap.GameItem. drawMount does nothing while it is null, so
    /// no animation runs before Init.
    /// </summary>
    private tk2dSpriteCollectionData tk2dSpriteDefault  ;

    /// <summary>
	/// 是否加载角色
	/// </summary>
	private bool mLoadMount  ;
	/// <summary>
	/// 用于更换角色
	/// </summary>
	private bool mReLoadMount  ;
	// Sprite time tracking
	private float mSp_time = 0.0f  ;
	private float mTick = 0.0f  ;
    
	/// <summary>
	/// Supplies the shared item-effect prefab passed to equipment widgets, and the item tip panel.
	/// </summary>
	public UIMsgReceive mUiMsgReceive  ;
    #region 坐骑装备
    /// <summary>
    /// Equipment list prefab and the grid that receives one instance per equipped slot.
    /// </summary>
    public GameObject Res_EquipItem  ;
    public UIGrid mEquipItemPanel  ;
    public Shader mItem_Shader  ;

    /// <summary>
    /// Item position of the equipment selected in the equipment tab. The strengthen and level-up
    /// commands derive their slot number from it.
    /// </summary>
    private int mCurPosition; // 数据库当前装备位置
    public UILabel mEquipName  ; // 装备名字
    public MountEquipItem mEquipIcon  ; // 装备图片
    public GameObject mEquipButtonList; // 按钮列表
    public GameObject mEquipUpLevelButtonList; // 按钮列表 - 升级


    /// <summary>
    /// Cost labels for strengthening with items and with coins, and for levelling up, filled by
    /// SetEquipButton.
    /// </summary>
    public UILabel mEquipUpExpTitle; // 需求
    public UILabel mEquipYuanBaoUpExpTitle; // 需求
    public UILabel mEquipUpLevelTitle; // 需求
    /// <summary>
    /// Enhancement progress: SetEquipExpSlider and EquipItemClick set its value to the enhancement
    /// level times 0.1.
    /// </summary>
    public UISlider mEquipExpSlider; // 进度条
    /// <summary>
    /// Icon and number for the selected equipment's main bonus, chosen by SetEquipAddNum.
    /// </summary>
    public UISprite mEquipAddTitle; // 属性小图标
    public UILabel mEquipAddNum; // 属性增加数量
    /// <summary>
    /// Equipment list widgets keyed by item type id. Add throws if two equipped pieces share a type
    /// id or if EquipInit runs twice.
    /// </summary>
    public Dictionary<int, MountEquipItem> mEquipItemArr = new Dictionary<int, MountEquipItem>(); // 所有装备
    /// <summary>
    /// Costs parsed by EquipDataHander. Key "Price" holds the first number and keys "1", "2", ...
    /// hold the following ones by stage.
    /// </summary>
    private Dictionary<string, int> mEquipAddLevelNeed = new Dictionary<string, int>(); // 升级 强化NeedList
    private Dictionary<string, int> mEquipAddStrongNeed = new Dictionary<string, int>(); // 强化 NeedList

    /// <summary>
    /// Ring moved under the selected equipment list item by EquipItemClick.
    /// </summary>
    public Transform mEquipItemTargetEffect; // 选中光圈
    /// <summary>
    /// Icon key still waiting for download for the centre icon. It is empty when nothing is
    /// pending, and UpdateMountEquipIcon uses it to fill the icon later.
    /// </summary>
    private string mEquipIconUrl = string.Empty; // 中间Icon

    #endregion
    /// <summary>
    /// Sends the request "100" on the "MountEquip" channel as soon as the component starts, before
    /// Init runs.
    /// </summary>
    private void Start()
    {
        Global.mInterClient.IconTalk("MountEquip", string.Empty, "100");
    }

    /// <summary>
    /// Each frame, advances the mount animation and then runs the loading spinner.
    /// </summary>
    private void Update()
    {
        // 坐骑动画播放
		drawMount();

        // The spinner only becomes visible once 0.04 s have passed while loading. It then turns 25
        // degrees per 0.04 s step, so loads finishing within the first step never show it.
        if (mMountLoading)
        {
            mLoadingTime += Time.deltaTime;
            if (mLoadingTime >= 0.04f)
            {
                if (!mTargetMountLoading.gameObject.activeSelf)
                {
                    mTargetMountLoading.gameObject.SetActive(true);
                }
                mLoadingTime = 0;
                mTargetMountLoading.Rotate(new Vector3(0, 0, 25));
            }
        }
        else
        {
            // Hides the spinner once loading ends, checking first so SetActive is not called every
            // frame.
            if (mTargetMountLoading.gameObject.activeSelf)
            {
                mTargetMountLoading.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 坐骑动画
    /// </summary>
	private void drawMount()
	{
		if (!mLoadMount || tk2dSpriteDefault == null )
		{
			return;
		}
		mSp_time += Time.deltaTime;
		while (mTick < mSp_time)
		{
			// Runs once per click. It shows the placeholder "default" sprite and starts the
			// spinner before asking the loader for "mount/" plus the id.
			if (mReLoadMount){
				TargetMount.Collection = tk2dSpriteDefault;
               
                TargetMount.SetSprite("default");
                mMountLoading = true;
                mMountAnim = null  ;
                string cacheKey = "mount/"+mMountID;
                
                mReLoadMount = false;
                mMountAnim = mLoader.LoadAnim(cacheKey, false) ;
			}
		    if (mMountAnim != null)
            {
                // A null collection means the animation is still loading; the step is used up and
                // drawing waits for a later one.
                tk2dSpriteCollectionData spriteCollection = mMountAnim.GetGameObject() ;
		        if (spriteCollection != null ) {
                    mMountLoading = false;
                    // Assigns the collection only when it differs, so steady playback does not
                    // reassign it each step.
                    if (TargetMount.Collection != spriteCollection)TargetMount.Collection = spriteCollection;
                    TargetMount.SetSprite(mMountFrame.ToString());


                    // Moves the sprite 80 percent of the way from a fixed pivot of (24, 16) toward
                    // the frame's own pivot. For a frame pivot of (14, 6): x becomes 24 - (int)(10
                    // * 0.8) = 16 and y becomes 16 - 8 = 8. The sprite then sits at (-137 + 16, 10
                    // - 8) = (-121, 2).
                    int pivotx = 24,pivoty = 16, cpivotx = mMountAnim.mVDD.getPX(mMountFrame),cpivoty = mMountAnim.mVDD.getPy(mMountFrame)  ;
                    pivotx = pivotx-(int)((pivotx-cpivotx)*0.8f)  ;
                    pivoty = pivoty-(int)((pivoty-cpivoty)*0.8f)  ;
                    TargetMount.gameObject.transform.localPosition = new Vector3(-137+pivotx, 10-pivoty, -0.002f);

                    mMountFrame++;
                    if (mMountFrame > 3) {
                        mMountFrame = 0;
                    }
                }
            }
			mTick += mGap;
		}
	}

    /// <summary>
    /// Builds the mount tab from a type-list message. Loader and placeholder come first, because
    /// drawMount depends on them. Then the data is parsed, which must happen before items are made
    /// from mMountData. Then the current stats are shown, which needs the main mount's definition
    /// already in mMountDesp. Finally the grid is laid out.
    /// </summary>
    public void Init(string msg)
    {
        
        mLoader = DisplayMap.mAnimLoader  ;
        tk2dSpriteDefault = DisplayMap.GameItem;

        MsgHander(msg, 0);
        foreach (var data in mMountData.Values)
        {
            // Creates one list item per parsed record, in dictionary order. The grid's Reposition
            // call that follows does the layout.
            CreateMountItem(data.mMountID);
        }
        SelectNowMountData();
        mMountTransform.Reposition();// grid 重新排序
        
        // The default selection is delayed 0.3 s by a coroutine instead of made here.
        StartCoroutine(automatically());     //默认选中当前坐骑
        SelectLevelUpBar();                  // 显示升级经验条

        // With three or fewer mounts the whole list is visible, so dragging and the scroll
        // indicator are turned off.
        if (mMountList.Count <= 3)
        {
            mMountItemDraggable.enabled = false;
            mMountItemSlider.SetActive(false);
        }

        // Requests the definition at the current type id plus 1000. SelectMountData reads that id
        // as the next-phase definition.
        Global.mInterClient.GetMountDesp(Global.mInterClient.mMainCharacter.mMounts.mTypeId+1000);
        // PlayerPrefs.GetInt returns 0 when the per-character key was never saved. A first visit
        // therefore shows the same state as a stored 0.
        int mountStatus = PlayerPrefs.GetInt("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName);

        // On a map where mounts are not allowed, the toggle always starts in the stored-0
        // appearance, whatever is saved.
        if (mountStatus == 0||Global.mInterClient.mMap.mNotmount==1)
        {
            mMountLaunchedButtonBG.alpha = 1;
            mMountLaunchedButtonBG2.alpha = 0;
        }
        else
        {
            // 激活坐骑
            mMountLaunchedButtonBG.alpha = 0;
            mMountLaunchedButtonBG2.alpha = 1;
        }
        SetectMountEquipIcon();
    }

    #region 从背包而来的消息
    /// <summary>
    /// Refreshes the mount tab after an experience change and is also run whenever the mount tab
    /// opens.
    /// </summary>
    public void MountExpChange()  // 坐骑经验
    {
        SelectNowMountData();

        // When mMountID is already the selected id, MountItem_Click returns at once. That is why
        // the comparison is refreshed explicitly on the next call.
        MountItem_Click(mMountID); // 刷新当前数值

        SelectMountData(mMountID);  // 这个比较与当前的数值 现实高低箭头

        SelectLevelUpBar();
    }

    /// <summary>
    /// Reacts to an attribute increase: per-stat effects run on four stat components. A level-up
    /// effect and sound play only if the mount tab is visible.
    /// </summary>
    public void AttribluteUp()
    {
        mNowUpLife.AttribluteUpInit();
        mNowUpDC.AttribluteUpInit();
        mNowUpMDC.AttribluteUpInit();
        mNowUpAC.AttribluteUpInit();

        if (mMountPanel.activeSelf)
        {
            // Loads the effect prefab from Resources each time and parents it under this panel at
            // a fixed scale and position.
            GameObject attributeUpEffect = (GameObject)Instantiate(Resources.Load("Mount/MountLevelUp"));
            attributeUpEffect.transform.parent = transform;
            attributeUpEffect.transform.localScale = new Vector3(1.5f,1.5f,1);
            attributeUpEffect.transform.localPosition = new Vector3(-40,288,-60);
            // Plays through the AudioSource on this GameObject.
            audio.Play();

        }
        // 刷新浮动tip的 基础属性
        Global.mInterClient.GetMountDesp(Global.mInterClient.mMainCharacter.mMounts.mTypeId+1000);
    }

    /// <summary>
    /// Rebuilds the list after the main mount changes to a new id. The list item already held for
    /// the new id is destroyed, and its key is left for SelectNowMountData to point at mNowMount.
    /// Data and list entries for the id one below are dropped without destroying any object. The
    /// grid is re-laid out afterwards.
    /// </summary>
    public void MountLevelUp()
    {
        if (mMountList.ContainsKey(GetMainPlayerMountID()))
        {
            GameObject temp = mMountList[GetMainPlayerMountID()];
            // The entry is repointed before the Destroy, then removed entirely.
            mMountList[GetMainPlayerMountID()] = mNowMount.gameObject;
            Destroy(temp);
            if (mMountList.ContainsKey(GetMainPlayerMountID()))
            {
                mMountList.Remove(GetMainPlayerMountID());
            }
        }
        SelectNowMountData();
        // Read after SelectNowMountData, which has just rewritten the main mount's record from the
        // character data.
        MountData data = mMountData[GetMainPlayerMountID()];
        if (mMountData.ContainsKey(GetMainPlayerMountID()-1))
        {
            mMountData.Remove(GetMainPlayerMountID()-1);
        }

        if (mMountList.ContainsKey(GetMainPlayerMountID() - 1))
        {
            mMountList.Remove(GetMainPlayerMountID() - 1);
        }
        

        mNowMount.mMountID = data.mMountID;
        mNowMount.ItemSprite.spriteName = data.mMountID.ToString();
        MountItem_Click(GetMainPlayerMountID());
        SelectLevelUpBar();

        // Destroy takes effect at the end of the frame, so waiting 0.1 s lets Reposition lay out
        // the grid without the destroyed item.
        StartCoroutine(ItemsReposition(0.1f));
    }

    /// <summary>
    /// Delayed grid layout that also applies the three-or-fewer rule again, since level-ups shrink
    /// the list.
    /// </summary>
    IEnumerator ItemsReposition(float _time)
    {
        yield return new WaitForSeconds(_time);
        mMountTransform.Reposition();
        if (mMountList.Count <= 3)
        {
            mMountItemDraggable.enabled = false;
            mMountItemSlider.SetActive(false);
        }
    }
    #endregion


    /// <summary>
    /// 消息处理入口
    /// </summary>
    /// <param name="msg"></param>
    public void MountSetectButton(string msg) // '?' 之前是数值 !! 
    {
        MsgHander(msg, 1);
    }

    /// <summary>
    /// Shows a crit multiplier popup. The number before the first '?' is parsed, and values of 1 or
    /// less, or text that does not parse (which gives 0), show nothing. The message must have text
    /// before '?', or s[0] does not exist.
    /// </summary>
    public void Crit(string msg)
    {
        string[] s = msg.Split(new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries);
        int num = 0;
        int.TryParse(s[0], out num);
        if (num <= 1)
        {
            return;
        }
        mCritNum.text = num.ToString() ;

        // Cancels any running scale tween and the pending timers so a new crit restarts the
        // effect. The panel is then set to 5x size and hidden until ScaleCrit runs 0.3 s later.
        iTween.Stop(mCritPanel);
        mCritPanel.SetActive(false);
        mCritPanel.transform.localScale = new Vector3(5, 5, 1);

        CancelInvoke("ScaleCrit");
        Invoke("ScaleCrit", 0.3f);
    }

    /// <summary>
    /// Shows the popup and shrinks it from 5x to 1x over 0.3 s. It hides again 3 s later unless
    /// another crit restarts the timer.
    /// </summary>
    private void ScaleCrit()
    {
        mCritPanel.SetActive(true);
        iTween.ScaleTo(mCritPanel, iTween.Hash("scale", Vector3.one, "islocal", true,
                    "time", 0.3f, "EaseType", iTween.EaseType.linear));

        // 清空定时器
        CancelInvoke("HideCritPanel");
        Invoke("HideCritPanel", 3f);
    }

    /// <summary>
    /// Restores normal scale so the next Crit starts from a known state before it sets 5x.
    /// </summary>
    private void HideCritPanel()
    {
        mCritPanel.transform.localScale = Vector3.one;
        mCritPanel.SetActive(false);
    }

    /// <summary>
    /// Routes by id: 0 parses a mount-type list and 1 parses level-up costs. Any other id is
    /// ignored.
    /// </summary>
    private void MsgHander(string msg, int talkid)
    {
        switch (talkid)
        {
            case 0:
                MountTypeHander(msg);
                break;
            case 1:
                MountButtonHander(msg);
                break;
        }
    }

    /// <summary>
    /// Parses a list such as "a_b_c?..." of mount type ids. Only the part before the first '?' is
    /// used. Each id whose definition is cached becomes a MountData keyed by resource id.
    /// </summary>
    private void MountTypeHander(string msg)
    {
        string[] strtemp = msg.Split(new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries);  // '?'是 标签信息 用来判断 返回的

        // _ 分隔符 用来分 表 服务器给的 坐骑类型 ,
        String[] KeyArr = strtemp[0].Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);

        for (int i = 0; i < KeyArr.Length; i++) // 
        {
            int mountTypeID = 0;
            int.TryParse(KeyArr[i], out mountTypeID);
            // Non-numeric fields parse to 0 and are skipped along with a literal 0.
            if (mountTypeID == 0)
            {
                continue;
            }

            // The definition table is shared with other code that locks it, so lookup and insert
            // happen under the same lock.
            lock (Global.mInterClient.mMountDesp)
            {
                if (Global.mInterClient.mMountDesp.ContainsKey(mountTypeID))
                {
                    InterMountDef mountDef = Global.mInterClient.mMountDesp[mountTypeID];
                    MountData data = new MountData();
                    data.mMountTypeId = mountTypeID;
                    data.mMountID = mountDef.mResource_id;
                    data.mMountPhase = InterMountDef.GetPhase(mountDef.mType_id);
                    data.mMountLife = mountDef.mAdd_hp;
                    data.mMountDefense = mountDef.mAdd_ac;
                    data.mMountDefenseMax = mountDef.mAdd_acmax;
                    data.mMountMagicDefense = mountDef.mAdd_mac;
                    data.mMountMagicDefenseMax = mountDef.mAdd_macmax;
                    // The attack pair depends on the main character's job. For a job other than
                    // the three listed, attack stays 0.
                    switch (Global.mInterClient.mMainCharacter.mJob)
                    {
                        case InterJob.Warrior:
                            data.mMountAttack = mountDef.mAdd_dc;
                            data.mMountAttackMax = mountDef.mAdd_dcmax;
                            break;
                        case InterJob.Magic:
                            data.mMountAttack = mountDef.mAdd_mc;
                            data.mMountAttackMax = mountDef.mAdd_mcmax;
                            break;
                        case InterJob.Assacin:
                            data.mMountAttack = mountDef.mAdd_sc;
                            data.mMountAttackMax = mountDef.mAdd_sc_max;
                            break;
                    }

                    data.mMountSpeed = mountDef.mAdd_Speed;
                    data.mMountPower = mountDef.mAdd_comat_effectiveness;
                    data.mMountStar = mountDef.mGrade;
                    data.mMountExp = 0;                 // 0 , 这样就不会播放 进度条移动
                    data.mMountExpMax = mountDef.mNextExp;

                    // A repeated resource id overwrites the earlier record, so the last matching
                    // type in the message wins.
                    if (mMountData.ContainsKey(data.mMountID))
                    {
                        mMountData[data.mMountID] = data;
                    }
                    else
                    {
                        mMountData.Add(data.mMountID, data);
                    }
                }
                else
                {
                    // Without a cached definition the mount is skipped in this pass and its
                    // definition is requested from the server.
                    Global.mInterClient.GetMountDesp(mountTypeID);
                }
            }

        }
    }

    /// <summary>
    /// Parses level-up costs laid out as "count_price_exp_tag". For example "3_20_100_vcoin" gives
    /// 3 items, price 20 and 100 experience. A field "upgrade" anywhere selects the phase-up panel
    /// instead of the normal one.
    /// </summary>
    private void MountButtonHander(string msg)
    {
        string[] strtemp = msg.Split(new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries);
        string[] KeyArr = strtemp[0].Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);

        int needYuanBaoOrID = 0;
        // The leading count is shown as the item count on whichever panel is chosen.
        int.TryParse(KeyArr[0], out needYuanBaoOrID);   // 第一位是 升级所需要的或者 消耗的元宝 ,第二位是升级需要的东西的ID

        int needExp = 0  ;
        bool isUpPhase = false  ;
        // Stopping by name works because the fade is started by name, so a previous fade cannot
        // keep fighting the new one.
        StopCoroutine("LevelUpPanelMovie"); // 播放动画前 留个机会 先终止上次的动画 ..
        for (int i = 1 ; i < KeyArr.Length ; i++)
        {

            switch (KeyArr[i])
            {
                case "normal":
                case "vcoin" :

                    // Reads fixed fields 1 and 2 whichever index the tag was found at, so the tag
                    // must come after them.
                    int.TryParse(KeyArr[1], out mNeedYuanBao);      // 升级所需要元宝
                    int.TryParse(KeyArr[2], out needExp);            // 升级增加的经验
                    break;
                case "upgrade":
                    isUpPhase = true;

                    break;
            }
        }
        // Fades toward the phase-up panel when isUpPhase is true, and toward the normal panel
        // otherwise.
        StartCoroutine("LevelUpPanelMovie", isUpPhase);

        if (isUpPhase)
        {
            mLevelUpLabel.text = "[b59a52]升级消耗：[-][00ff00]朱果丹 x " + needYuanBaoOrID;
        }
        else
        {
            mUnLevelYuanBaoUpLabel.text = "[b59a52]升级所需元宝：[-][00ff00]" + mNeedYuanBao;
            mUnLevelUpLabel.text = "[b59a52]升级消耗：[-][00ff00]坐骑经验丹 x " + needYuanBaoOrID;

            // NGUI colour tags ([rrggbb] ... [-]) colour parts of the text.
            mUnLevelUpNumLabel.text = "[b59a52]经验获得：[-][00ff00]基础经验" + needExp + " ，元宝升级可出现2-10倍奖励[-]";
        }
    }


    /// <summary>
    /// 默认选中当前坐骑
    /// </summary>
    /// <returns></returns>
    IEnumerator automatically()
    {
        yield return new WaitForSeconds(0.3f)  ;
        MountItem_Click(GetMainPlayerMountID()) ;
    }

    /// <summary>
    /// 按坐骑ID 建立Item 
    /// </summary>
    /// <param name="MountID"></param>
    private void CreateMountItem(int MountID)
    {
        GameObject tempGO = (GameObject)Instantiate(Res_MountItem);
        tempGO.name = "MountItem " + MountID;
        tempGO.transform.parent = mMountTransform.transform;
        tempGO.transform.localScale = Vector3.one;
        // Position is reset to zero because mMountTransform.Reposition lays the children out
        // afterwards.
        tempGO.transform.localPosition = Vector3.zero;

        MountItem tempItem = tempGO.GetComponent<MountItem>();
        tempItem.mMount = this;
        tempItem.mMountID = MountID;
        tempItem.ItemSprite.spriteName = MountID.ToString();

        mMountList.Add(MountID, tempGO);

    }

    /// <summary>
    /// 选择坐骑阶数
    /// </summary>
    /// <param name="Phase"></param>
    private void SelectMountPhase(int Phase)
    {
        switch (Phase)
        {
            case 1:
                mMountPhase.spriteName = "yi";
                break;
            case 2:
                mMountPhase.spriteName = "er";
                break;
            case 3:
                mMountPhase.spriteName = "san";
                break;
            case 4:
                mMountPhase.spriteName = "si";
                break;
            case 5:
                mMountPhase.spriteName = "wu";
                break;
            case 6:
                mMountPhase.spriteName = "liu";
                break;
        }
        mMountPhase.MakePixelPerfect();
    }
    /// <summary>
    /// 选择坐骑池 星级显示
    /// </summary>
    private void SelectStarLevel()
    {
        MountData data = mMountData[GetMainPlayerMountID()];
        int level = data.mMountStar;
        for (int i = 0; i < mMountStarLevel.Count; i++)
        {
            if (level > 0)
            {
                mMountStarLevel[i].color = Color.white;
            }
            else
            {
                mMountStarLevel[i].color = new Color(45.0f / 255.0f, 45.0f / 255.0f, 45.0f / 255.0f);
            }
            level--;
        }
    }

    /// <summary>
    /// Maps ids 1 to 6 to fixed title sprite names. Other ids keep the previous sprite.
    /// </summary>
    private void SelectMountTitle(int MountID)
    {
        switch (MountID)
        {
            case 1:
                mSelectMountTitle.spriteName = "chejiao";
                break;
            case 2:
                mSelectMountTitle.spriteName = "zhuifeng";
                break;
            case 3:
                mSelectMountTitle.spriteName = "feilian";
                break;
            case 4:
                mSelectMountTitle.spriteName = "handi";
                break;
            case 5:
                mSelectMountTitle.spriteName = "bixie";
                break;
            case 6:
                mSelectMountTitle.spriteName = "qiongqi";
                break;
        }
        mSelectMountTitle.MakePixelPerfect();
    }

    /// <summary>
    /// 角色当前属性数据
    /// </summary>
    private void SelectNowMountData()
    {
        RefreshMainMountData() ;
        // 加上主角当前的装备加成
        MountData data = SelectMountEquipData(mMountData[GetMainPlayerMountID()]);
        mNowLife.text = data.mMountLife.ToString();
        mNowDC.text = data.mMountDefense + " - " + data.mMountDefenseMax;
        mNowMDC.text = data.mMountMagicDefense + " - " + data.mMountMagicDefenseMax;
        mNowAC.text = data.mMountAttack + " - " + data.mMountAttackMax;
        mNowMC.text = data.mMountSpeed.ToString();

        // 当前 坐骑
        mNowMount.mMount = this;
        mNowMount.mMountID = data.mMountID;
        mNowMount.ItemSprite.spriteName = data.mMountID.ToString();
        if (mMountList.ContainsKey(data.mMountID))
        {
            mMountList[data.mMountID] = mNowMount.gameObject;
        }
        else
        {
            mMountList.Add(data.mMountID, mNowMount.gameObject);
        }

        // 星级
        SelectStarLevel();
    }

    /// <summary>
    /// Rebuilds the main mount's record by adding the character's per-mount bonuses to its
    /// definition's base values. Speed and grade come from the definition only. The definition for
    /// mTypeId must already be cached, or the indexer throws.
    /// </summary>
    private MountData RefreshMainMountData()
    {
        InterMount mount = Global.mInterClient.mMainCharacter.mMounts;
        InterMountDef mountDef = null;

        lock (Global.mInterClient.mMountDesp)
        {
            mountDef = Global.mInterClient.mMountDesp[mount.mTypeId];
        }
        MountData data = new MountData();
        // The id is the type id divided by 10000000 with integer division, so a type id of
        // 30101001 gives id 3.
        data.mMountID = mount.mTypeId / 10000000;
        data.mMountLife = mount.mAdd_hp + mountDef.mAdd_hp;
        data.mMountDefense = mount.mAdd_ac + mountDef.mAdd_ac;
        data.mMountDefenseMax = mount.mAdd_acmax + mountDef.mAdd_acmax;
        data.mMountMagicDefense = mount.mAdd_mac + mountDef.mAdd_mac;
        data.mMountMagicDefenseMax = mount.mAdd_macmax + mountDef.mAdd_macmax;
        switch (Global.mInterClient.mMainCharacter.mJob)
        {
            case InterJob.Warrior:
                data.mMountAttack = mount.mAdd_dc + mountDef.mAdd_dc;
                data.mMountAttackMax = mount.mAdd_dcmax + mountDef.mAdd_dcmax;
                break;
            case InterJob.Magic:
                data.mMountAttack = mount.mAdd_mc + mountDef.mAdd_mc;
                data.mMountAttackMax = mount.mAdd_mcmax + mountDef.mAdd_mcmax;
                break;
            case InterJob.Assacin:
                data.mMountAttack = mount.mAdd_sc + mountDef.mAdd_sc;
                data.mMountAttackMax = mount.mAdd_sc_max + mountDef.mAdd_sc_max;
                break;
        }

        data.mMountSpeed = mountDef.mAdd_Speed;
        data.mMountPower = mountDef.mAdd_comat_effectiveness + mount.mAdd_comat_effectiveness;
        data.mMountStar = mountDef.mGrade;
        data.mMountPhase = InterMountDef.GetPhase(mount.mTypeId);
        // Stored as float so SelectLevelUpBar's ratio is a float division.
        data.mMountExp = (float)mount.mUExp;
        data.mMountExpMax = mountDef.mNextExp;

        if (mMountData.ContainsKey(data.mMountID))
        {
            mMountData[data.mMountID] = data;
        }
        else
        {
            mMountData.Add(data.mMountID, data);
        }
        return data ;
    }

    /// <summary>
    /// 比较操作
    /// </summary>
    /// <param name="MountId"></param>
    private void SelectMountData(int MountId)
    {
        MountData nowMountData = SelectMountEquipData(mMountData[GetMainPlayerMountID()]);
        MountData selectMountData = null;
        InterMountDef mountDef = null; 

        mUpLife.SetActive(false);
        mUpDC.SetActive(false);
        mUpMDC.SetActive(false);
        mUpAC.SetActive(false);
        mUpMC.SetActive(false);
        // A different mount needs a cached record, so the clicked id must be a key of mMountData.
        if (MountId != GetMainPlayerMountID())
        {
            selectMountData = SelectMountEquipData(mMountData[MountId]);
            mNewLife.text = selectMountData.mMountLife.ToString();
            mNewDC.text = selectMountData.mMountDefense + " - " + selectMountData.mMountDefenseMax;
            mNewMDC.text = selectMountData.mMountMagicDefense + " - " + selectMountData.mMountMagicDefenseMax;
            mNewAC.text = selectMountData.mMountAttack + " - " + selectMountData.mMountAttackMax;
            mNewMC.text = selectMountData.mMountSpeed.ToString();
            mNewPower.text = (selectMountData.mMountPower - nowMountData.mMountPower).ToString();

			// Here the current-power label shows the selected mount's total power, not the current
			// one.
			mNowPower.text = selectMountData.mMountPower.ToString();

			if (nowMountData.mMountLife < selectMountData.mMountLife)
			{
                mUpLife.SetActive(true);
            }
            if (nowMountData.mMountDefenseMax < selectMountData.mMountDefenseMax)
            {
                mUpDC.SetActive(true);
            }
            if (nowMountData.mMountMagicDefenseMax < selectMountData.mMountMagicDefenseMax)
            {
                mUpMDC.SetActive(true);
            }
            if (nowMountData.mMountAttackMax < selectMountData.mMountAttackMax)
            {
                mUpAC.SetActive(true);
            }
            if (nowMountData.mMountSpeed < selectMountData.mMountSpeed)
            {
                mUpMC.SetActive(true);
            }
        }
        else
        {

            // 当前坐骑数据 与 升级后该坐骑属性对比
            selectMountData = new MountData();
            lock (Global.mInterClient.mMountDesp)
            {
                mountDef = Global.mInterClient.mMountDesp[Global.mInterClient.mMainCharacter.mMounts.mTypeId];

                // At grade 3, mount 6 and a sub-level above 3, the stats are computed at the
                // present sub-level with no +1. The preview then matches the current state.
                if (mountDef.mGrade == 3 && MountId == 6 && Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum > 3)
                {
                    // 当前是满阶坐骑 按当前阶数计算属性
                    selectMountData.mMountLife = mountDef.mAdd_hp + mountDef.mAdd_hp_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
                    selectMountData.mMountDefense = mountDef.mAdd_ac + mountDef.mAdd_ac_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
                    selectMountData.mMountDefenseMax = mountDef.mAdd_acmax + mountDef.mAdd_acmax_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
                    selectMountData.mMountMagicDefense = mountDef.mAdd_mac + mountDef.mAdd_mac_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
                    selectMountData.mMountMagicDefenseMax = mountDef.mAdd_macmax + mountDef.mAdd_macmax_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
                    selectMountData.mMountPower = mMountData[GetMainPlayerMountID()].mMountPower + mountDef.mAdd_comat_effectiveness_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
                    switch (Global.mInterClient.mMainCharacter.mJob)
                    {
                        case InterJob.Warrior:
                            selectMountData.mMountAttack = mountDef.mAdd_dc + mountDef.mAdd_dc_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
                            selectMountData.mMountAttackMax = mountDef.mAdd_dcmax + mountDef.mAdd_dcmax_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
                            break;
                        case InterJob.Magic:
                            selectMountData.mMountAttack = mountDef.mAdd_mc + mountDef.mAdd_mc_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
                            selectMountData.mMountAttackMax = mountDef.mAdd_mcmax + mountDef.mAdd_mc_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
                            break;
                        case InterJob.Assacin:
                            selectMountData.mMountAttack = mountDef.mAdd_sc + mountDef.mAdd_sc_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
                            selectMountData.mMountAttackMax = mountDef.mAdd_sc_max + mountDef.mAdd_sc_max_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
                            break;
                    }
                    selectMountData.mMountSpeed = mountDef.mAdd_Speed;

                    selectMountData = SelectMountEquipData(selectMountData); // 加上装备数值

                    // 游戏美术资源显示
                    mNewLife.text = selectMountData.mMountLife.ToString();
                    mNewDC.text = selectMountData.mMountDefense + " - " + selectMountData.mMountDefenseMax;
                    mNewMDC.text = selectMountData.mMountMagicDefense + " - " + selectMountData.mMountMagicDefenseMax;
                    mNewAC.text = selectMountData.mMountAttack + " - " + selectMountData.mMountAttackMax;
                    mNewMC.text = selectMountData.mMountSpeed.ToString();
                    mNewPower.text = (selectMountData.mMountPower - nowMountData.mMountPower).ToString();

                    mNowPower.text = selectMountData.mMountPower.ToString();

                    if (nowMountData.mMountLife < selectMountData.mMountLife)
                    {
                        mUpLife.SetActive(true);
                    }
                    if (nowMountData.mMountDefenseMax < selectMountData.mMountDefenseMax)
                    {
                        mUpDC.SetActive(true);
                    }
                    if (nowMountData.mMountMagicDefenseMax < selectMountData.mMountMagicDefenseMax)
                    {
                        mUpMDC.SetActive(true);
                    }
                    if (nowMountData.mMountAttackMax < selectMountData.mMountAttackMax)
                    {
                        mUpAC.SetActive(true);
                    }
                    if (nowMountData.mMountSpeed < selectMountData.mMountSpeed)
                    {
                        mUpMC.SetActive(true);
                    }
                    
                }
                else
                {
                    // Above sub-level 3 the preview uses the base values of a different
                    // definition, with no per-level growth added.
                    if (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum > 3)
                    {
                        if (mountDef.mGrade == 3)
                        {
                            // 特殊情况 
                            int mountTypeID = 0;
                            switch (Global.mInterClient.mMainCharacter.mJob)
                            {
                                case InterJob.Warrior:
                                    mountTypeID = 10101001;
                                    break;
                                case InterJob.Magic:
                                    mountTypeID = 10201001;
                                    break;
                                case InterJob.Assacin:
                                    mountTypeID = 10301001;
                                    break;
                            }
                            // At grade 3 the definition id is a fixed per-job base plus 10000000
                            // times the current phase. Otherwise it is the current type id plus
                            // 1000.
                            mountTypeID = mountTypeID + 10000000 * InterMountDef.GetPhase(Global.mInterClient.mMainCharacter.mMounts.mTypeId);
                            mountDef = Global.mInterClient.mMountDesp[mountTypeID];
                        }
                        else
                        {
                            // 取到带有加阶基础属性下一阶的坐骑模型加成
                            mountDef = Global.mInterClient.mMountDesp[Global.mInterClient.mMainCharacter.mMounts.mTypeId + 1000];
                        }

                        selectMountData.mMountLife = mountDef.mAdd_hp;
                        selectMountData.mMountDefense = mountDef.mAdd_ac;
                        selectMountData.mMountDefenseMax = mountDef.mAdd_acmax;
                        selectMountData.mMountMagicDefense = mountDef.mAdd_mac;
                        selectMountData.mMountMagicDefenseMax = mountDef.mAdd_macmax;
                        int selectMountAttackMax = 0;
                        switch (Global.mInterClient.mMainCharacter.mJob)
                        {
                            case InterJob.Warrior:
                                selectMountData.mMountAttack = mountDef.mAdd_dc;
                                selectMountData.mMountAttackMax = mountDef.mAdd_dcmax;
                                break;
                            case InterJob.Magic:
                                selectMountData.mMountAttack = mountDef.mAdd_mc;
                                selectMountData.mMountAttackMax = mountDef.mAdd_mcmax;
                                break;
                            case InterJob.Assacin:
                                selectMountData.mMountAttack = mountDef.mAdd_sc;
                                selectMountData.mMountAttackMax = mountDef.mAdd_sc_max;
                                break;
                        }
                        selectMountData.mMountSpeed = mountDef.mAdd_Speed;
                        selectMountData.mMountPower = mountDef.mAdd_comat_effectiveness;

                        selectMountData = SelectMountEquipData(selectMountData);
                        mNewLife.text = selectMountData.mMountLife.ToString();
                        mNewDC.text = selectMountData.mMountDefense + " - " + selectMountData.mMountDefenseMax;
                        mNewMDC.text = selectMountData.mMountMagicDefense + " - " + selectMountData.mMountMagicDefenseMax;
                        mNewAC.text = selectMountData.mMountAttack + " - " + selectMountData.mMountAttackMax;
                        // Kept in a local so the attack arrow compares against the value that
                        // includes equipment.
                        selectMountAttackMax = selectMountData.mMountAttackMax;

                        mNewMC.text = selectMountData.mMountSpeed.ToString();
                        mNewPower.text = (selectMountData.mMountPower - nowMountData.mMountPower).ToString();

                        mNowPower.text = selectMountData.mMountPower.ToString();

                        if (nowMountData.mMountLife < selectMountData.mMountLife)
                        {
                            mUpLife.SetActive(true);
                        }
                        if (nowMountData.mMountDefenseMax < selectMountData.mMountDefenseMax)
                        {
                            mUpDC.SetActive(true);
                        }
                        if (nowMountData.mMountMagicDefenseMax < selectMountData.mMountMagicDefenseMax)
                        {
                            mUpMDC.SetActive(true);
                        }
                        if (nowMountData.mMountAttackMax < selectMountAttackMax)
                        {
                            mUpAC.SetActive(true);
                        }
                        if (nowMountData.mMountSpeed < selectMountData.mMountSpeed)
                        {
                            mUpMC.SetActive(true);
                        }
                    }
                    else
                    {
                        // At sub-level 3 or below the preview is the next sub-level: base plus
                        // growth times (sub-level + 1). With base HP 100, growth 20 and sub-level
                        // 2 this gives 100 + 20 * 3 = 160.
                        selectMountData.mMountLife = mountDef.mAdd_hp + mountDef.mAdd_hp_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
                        selectMountData.mMountDefense = mountDef.mAdd_ac + mountDef.mAdd_ac_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
                        selectMountData.mMountDefenseMax = mountDef.mAdd_acmax + mountDef.mAdd_acmax_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
                        selectMountData.mMountMagicDefense = mountDef.mAdd_mac + mountDef.mAdd_mac_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
                        selectMountData.mMountMagicDefenseMax = mountDef.mAdd_macmax + mountDef.mAdd_macmax_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
                        // Power starts from the current power, which already includes equipment,
                        // and adds the growth. The difference label is set before equipment is
                        // added to the other stats.
                        selectMountData.mMountPower = nowMountData.mMountPower + mountDef.mAdd_comat_effectiveness_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
                        switch (Global.mInterClient.mMainCharacter.mJob)
                        {
                            case InterJob.Warrior:
                                selectMountData.mMountAttack = mountDef.mAdd_dc + mountDef.mAdd_dc_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
                                selectMountData.mMountAttackMax = mountDef.mAdd_dcmax + mountDef.mAdd_dcmax_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
                                break;
                            case InterJob.Magic:
                                selectMountData.mMountAttack = mountDef.mAdd_mc + mountDef.mAdd_mc_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
                                selectMountData.mMountAttackMax = mountDef.mAdd_mcmax + mountDef.mAdd_mc_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
                                break;
                            case InterJob.Assacin:
                                selectMountData.mMountAttack = mountDef.mAdd_sc + mountDef.mAdd_sc_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
                                selectMountData.mMountAttackMax = mountDef.mAdd_sc_max + mountDef.mAdd_sc_max_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
                                break;
                        }
                        selectMountData.mMountSpeed = mountDef.mAdd_Speed;
                        mNewPower.text = (selectMountData.mMountPower - nowMountData.mMountPower).ToString();

                        selectMountData = SelectMountEquipData(selectMountData);
                        mNewLife.text = selectMountData.mMountLife.ToString();
                        mNewDC.text = selectMountData.mMountDefense + " - " + selectMountData.mMountDefenseMax;
                        mNewMDC.text = selectMountData.mMountMagicDefense + " - " + selectMountData.mMountMagicDefenseMax;
                        mNewAC.text = selectMountData.mMountAttack + " - " + selectMountData.mMountAttackMax;
                        mNewMC.text = selectMountData.mMountSpeed.ToString();

                        mNowPower.text = selectMountData.mMountPower.ToString();

                        if (nowMountData.mMountLife < selectMountData.mMountLife)
                        {
                            mUpLife.SetActive(true);
                        }
                        if (nowMountData.mMountDefenseMax < selectMountData.mMountDefenseMax)
                        {
                            mUpDC.SetActive(true);
                        }
                        if (nowMountData.mMountMagicDefenseMax < selectMountData.mMountMagicDefenseMax)
                        {
                            mUpMDC.SetActive(true);
                        }
                        if (nowMountData.mMountAttackMax < selectMountData.mMountAttackMax)
                        {
                            mUpAC.SetActive(true);
                        }
                        if (nowMountData.mMountSpeed < selectMountData.mMountSpeed)
                        {
                            mUpMC.SetActive(true);
                        }
                    }
                }
            }
        }
        // 选中主角当前坐骑时 显示当前战斗力
        if (MountId == Global.mInterClient.mMainCharacter.mMount)
        {
            mountDef = Global.mInterClient.mMountDesp[Global.mInterClient.mMainCharacter.mMounts.mTypeId];
            mNowPower.text = (nowMountData.mMountPower + mountDef.mAdd_comat_effectiveness_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum).ToString();
        }
    }
    /// <summary>
    /// 选中坐骑 选中Mount 经验值 mMountExp mMountMaxExp;
    /// </summary>
    private void SelectLevelUpBar()  // 用来刷新 坐骑经验数值
    {
        MountData data = mMountData[GetMainPlayerMountID()];
        mCurSliderValue = data.mMountExp / data.mMountExpMax;
        mLevelBarLabel.text = data.mMountExp + "/" + data.mMountExpMax;

        // Stopped by name before restarting so only one bar animation runs at a time.
        StopCoroutine("LevelBarMovie");
        StartCoroutine("LevelBarMovie");
    }



    /// <summary>
    /// 坐骑当前属性加成 - 装备加成
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    private MountData SelectMountEquipData(MountData data)
    {
        InterItem mEquipItem = null;
        InterItemDef mItemdef = null;


        MountData m = new MountData();
        m.mMountID = data.mMountID;
        m.mMountLife = data.mMountLife;
        m.mMountDefense = data.mMountDefense;
        m.mMountDefenseMax = data.mMountDefenseMax;
        m.mMountMagicDefense = data.mMountMagicDefense;
        m.mMountMagicDefenseMax = data.mMountMagicDefenseMax;
        m.mMountAttack = data.mMountAttack;
        m.mMountAttackMax = data.mMountAttackMax;
        m.mMountSpeed = data.mMountSpeed;
        m.mMountPower = data.mMountPower;
        m.mMountStar = data.mMountStar;
        m.mMountPhase = data.mMountPhase;
        m.mMountExp = data.mMountExp;
        m.mMountExpMax = data.mMountExpMax;




        int[] position = new int[] { Global.Q_Mount_Position_Saddle, Global.Q_Mount_Position_Headgear, Global.Q_Mount_Position_Hoof, Global.Q_Mount_Position_Pendant };
        for (int i = 0; i < position.Length; i++)
        {
            // Empty slots add nothing. An equipped item's type must be in mItemDesp2, or the
            // indexer throws.
            if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(position[i]))
            {
                mEquipItem = (InterItem)Global.mInterClient.mMainCharacter.mItems[position[i]];
                mItemdef = Global.mInterClient.mItemDesp2[mEquipItem.mTypeID];

                switch (position[i])
                {
                    case Global.Q_Mount_Position_Saddle:
                        m.mMountLife = m.mMountLife + mEquipItem.mAddHp + mItemdef.mMaxHp;
                        m.mMountPower = m.mMountPower + mEquipItem.mComat_effectiveness;
                        break;
                    case Global.Q_Mount_Position_Headgear:
                        m.mMountMagicDefense = m.mMountMagicDefense + mEquipItem.mAddMAC + mItemdef.mMAC;
                        m.mMountMagicDefenseMax = m.mMountMagicDefenseMax + mEquipItem.mAddMACMax + mItemdef.mMACMax;
                        m.mMountPower = m.mMountPower + mEquipItem.mComat_effectiveness;
                        break;
                    case Global.Q_Mount_Position_Hoof:
                        m.mMountDefense = m.mMountDefense + mEquipItem.mAddAC + mItemdef.mAC;
                        m.mMountDefenseMax = m.mMountDefenseMax + mEquipItem.mAddACMax + mItemdef.mACMax;
                        m.mMountPower = m.mMountPower + mEquipItem.mComat_effectiveness;
                        break;
                    case Global.Q_Mount_Position_Pendant:
                        switch (Global.mInterClient.mMainCharacter.mJob)
                        {
                             case InterJob.Warrior:
                                m.mMountAttack = m.mMountAttack + mEquipItem.mAddDC + mItemdef.mDC;
                                m.mMountAttackMax = m.mMountAttackMax + mEquipItem.mAddDCMax + mItemdef.mDCMax;
                                break;
                            case InterJob.Magic:
                                m.mMountAttack = m.mMountAttack + mEquipItem.mAddMC + mItemdef.mMC;
                                m.mMountAttackMax = m.mMountAttackMax + mEquipItem.mAddMCMax + mItemdef.mMCMax;
                                break;
                            case InterJob.Assacin:
                                m.mMountAttack = m.mMountAttack + mEquipItem.mAddSC + mItemdef.mSC;
                                m.mMountAttackMax = m.mMountAttackMax + mEquipItem.mAddSCMax + mItemdef.mSCMax;
                                break;
                        }
                        m.mMountPower = m.mMountPower + mEquipItem.mComat_effectiveness;
                        break;
                }
            }
        }
        return m;
    }

    /// <summary>
    /// 设置 装备其他坐骑选中装备的 Icon
    /// </summary>
    private void SetectMountEquipIcon()
    {
        int[] position = new int[] { Global.Q_Mount_Position_Saddle, Global.Q_Mount_Position_Headgear, Global.Q_Mount_Position_Hoof, Global.Q_Mount_Position_Pendant };
        mEquip_Saddle.mIcon.material = null;
        mEquip_Helmet.mIcon.material = null;
        mEquip_Hoof.mIcon.material = null;
        mEquip_Pendant.mIcon.material = null;

        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            for (int i = 0; i < position.Length; i++)
            {
                if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(position[i]))
                {
                    InterItem mEquipItem = (InterItem)Global.mInterClient.mMainCharacter.mItems[position[i]];

                    switch (position[i])
                    {
                        case Global.Q_Mount_Position_Saddle:
                            mEquip_Saddle.Init(0, mEquipItem.mPosition, mUiMsgReceive.Res_ItemEffect);
                            mEquip_Saddle.SetItemEffect(mEquipItem.mQuality);
                            break;
                        case Global.Q_Mount_Position_Headgear:
                            mEquip_Helmet.Init(0, mEquipItem.mPosition, mUiMsgReceive.Res_ItemEffect);
                            mEquip_Helmet.SetItemEffect(mEquipItem.mQuality);
                            break;
                        case Global.Q_Mount_Position_Hoof:
                            mEquip_Hoof.Init(0, mEquipItem.mPosition, mUiMsgReceive.Res_ItemEffect);
                            mEquip_Hoof.SetItemEffect(mEquipItem.mQuality);
                            break;
                        case Global.Q_Mount_Position_Pendant:
                            mEquip_Pendant.Init(0, mEquipItem.mPosition, mUiMsgReceive.Res_ItemEffect);
                            mEquip_Pendant.SetItemEffect(mEquipItem.mQuality);
                            break;
                    }

                    string key = "data/i/" + ToolsID2String.tran(mEquipItem.mIconID) + ".jpg";
                    // Fetches the icon bytes by key. A null result leaves the icon for
                    // UpdateMountEquipIcon.
                    Byte[] icondat = Global.netload.LoadData(key, 15362);
                    if (icondat != null)
                    {
                        Texture2D IconTexture = Global.byte2texture(icondat);
                        if (IconTexture != null)
                        {
                            // Each load creates a new Material with the item shader around the
                            // decoded texture.
                            Material material = new Material(mItem_Shader);
                            material.mainTexture = IconTexture;
                            switch (position[i])
                            {
                                case Global.Q_Mount_Position_Saddle:
                                    mEquip_Saddle.mIcon.material = material;
                                    break;
                                case Global.Q_Mount_Position_Headgear:
                                    mEquip_Helmet.mIcon.material = material;
                                    break;
                                case Global.Q_Mount_Position_Hoof:
                                    mEquip_Hoof.mIcon.material = material;
                                    break;
                                case Global.Q_Mount_Position_Pendant:
                                    mEquip_Pendant.mIcon.material = material;
                                    break;
                            }
                            IconTexture = null;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the tip for one slot widget. The position is checked against the four slot widgets in
    /// order, and no tip is shown when none matches.
    /// </summary>
    public void MountEquipItem_Click(int position)
    {
        InterItem equipItem = null;
        if (mEquip_Saddle.mItemPosition == position)
        {
            equipItem = (InterItem)Global.mInterClient.mMainCharacter.mItems[position];
        }
        else if (mEquip_Helmet.mItemPosition == position)
        {
            equipItem = (InterItem)Global.mInterClient.mMainCharacter.mItems[position];
        }
        else if (mEquip_Hoof.mItemPosition == position)
        {
            equipItem = (InterItem)Global.mInterClient.mMainCharacter.mItems[position];
        }
        else if (mEquip_Pendant.mItemPosition == position)
        {
            equipItem = (InterItem)Global.mInterClient.mMainCharacter.mItems[position];
        }
        if (equipItem != null)
        {
            mUiMsgReceive.itemTipPanel.Init(equipItem, 0, string.Empty, 0, -1);
        }
    }


	/// <summary>
	/// 升级或提升播放动画效果
	/// </summary>
	/// <returns></returns>
	private IEnumerator LevelUpPanelMovie(bool LevelUp)
	{
		bool PlayMovie = true;
		while (PlayMovie)
		{
		    if (LevelUp)
		    {
                mUnLevelUp.alpha -= 0.05f;
		        mLevelUp.alpha += 0.05f;
		        if (mLevelUp.alpha >= 1)
		        {
                    mUnLevelUp.alpha = 0;
                    mLevelUp.alpha = 1;
                    PlayMovie = false;
		        }
		    }
		    else
		    {
                mLevelUp.alpha -= 0.05f;
                mUnLevelUp.alpha += 0.05f;
                if (mUnLevelUp.alpha >= 1)
                {
                    mLevelUp.alpha = 0;
                    mUnLevelUp.alpha = 1;
                    PlayMovie = false;
                }
		    }
		    yield return false;
		}
        yield return false;
	}

    /// <summary>
    /// 升级时坐骑经验改变
    /// </summary>
    /// <returns></returns>
    private IEnumerator LevelBarMovie()
    {
        float Speed = 0.01f;
        bool PlayMovie = true;

        // 经验条先走满再从头开始
        if (mCurSliderValue < mLevelBar.sliderValue)
        {
            Speed = 0.03f;
            while (PlayMovie)
            {
                mLevelBar.sliderValue += Speed;
                if (mLevelBar.sliderValue >= 1)
                {
                    PlayMovie = false;
                }
                yield return false;
            }
            // The reset to 0 makes the bar wrap around, as after a level-up.
            mLevelBar.sliderValue = 0;
        }

        PlayMovie = true;
        while (PlayMovie)
        {
            mLevelBar.sliderValue += Speed;
            if (mLevelBar.sliderValue >= mCurSliderValue)
            {
                // Snaps to the exact target, since the step usually overshoots it.
                mLevelBar.sliderValue = mCurSliderValue;
                PlayMovie = false;

            }
            yield return false;
        }
        yield return false;
    }

    /// <summary>
    /// Main mount id as stored on the character. It is used as the key into mMountData and
    /// mMountList.
    /// </summary>
    private int GetMainPlayerMountID()
    {
        return Global.mInterClient.mMainCharacter.mMount;
    }

    /// <summary>
    /// 坐骑面板上 Item_Click()
    /// </summary>
    /// <param name="MountID"> 点击Item 当前的坐骑ID</param>
    public void MountItem_Click(int MountID)
    {
        if (MountID == mMountID)
        {
            return;
        }

        if (MountID == GetMainPlayerMountID())
        {
            mSelectPanel.SetActive(false);
            mButtonPanel.SetActive(true);
        }
        else
        {
            mSelectPanel.SetActive(true);

            mButtonPanel.SetActive(false);

            // 显示 坐骑所需要经验..
            mSelectExpLabel.text = "0 / " + Global.mInterClient.mMountDesp[mMountData[MountID].mMountTypeId].mNextExp;
        }



        // Ids above the main mount's id get one header sprite and all others get the second.
        if (MountID >= GetMainPlayerMountID() + 1)
        {
            mDataTitle.spriteName = "yulansx";
        }
        else
        {
            mDataTitle.spriteName = "xiajizj";
        }
        mDataTitle.MakePixelPerfect();
        
        SelectMountData(MountID);
        SelectMountTitle(MountID);
        SelectMountPhase(MountID);

        // Stored after the comparison is drawn, so re-clicking the same id is ignored from now on.
        mMountID = MountID;

        mLoadMount = true;
        mReLoadMount = true;
        mSelectMountItem.gameObject.SetActive(true);
        // The clicked id must have a list entry, or the indexer throws.
        mSelectMountItem.transform.parent = mMountList[MountID].transform.parent;
        mSelectMountItem.transform.localPosition = mMountList[MountID].transform.localPosition;
        // Turning the highlight off and on makes Unity run its components' OnDisable and OnEnable
        // again, restarting whatever those do.
        mSelectMountItem.gameObject.SetActive(false);
        mSelectMountItem.gameObject.SetActive(true);
    }

    /// <summary>
    /// 坐骑状态变更
    /// </summary>
    public void ChangeMountStatus()
    {
        if (Global.mInterClient.mMap.mNotmount == 1)
        {
            Global.Alert("该地图无法骑乘坐骑！");
            return;
        }
        if (mMountLaunchedCD)
        {
            Global.Alert("坐骑技能冷却中,请稍后...");
            return;
        }
        if(DisplayMap.mTarget.mMountClose)
        {
            if(mMountLaunchedButtonBG.alpha >= 1) // 当 激活的 button 替换掉不激活的时候...
            {
                mMountLaunchedCD = true;
                StartCoroutine(LaunchedMountHander("xiama"));
                StartCoroutine(LaunchedMountCD());
            }
        }
        else
        {
            if (mMountLaunchedButtonBG2.alpha >= 1)
            {
                mMountLaunchedCD = true;
                StartCoroutine(LaunchedMountHander("qicheng"));
                StartCoroutine(LaunchedMountCD());
            }
        }
        int mountStatus = PlayerPrefs.GetInt("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName);
        
        // A stored 0 sets mMountClose false and saves 1; a stored 1 sets it true and saves 0. Init
        // reads this key to choose the starting button look.
        if (mountStatus == 0)
        {
            // 改灰
            DisplayMap.mTarget.mMountClose = false  ;
            PlayerPrefs.SetInt("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName, 1);
        }
        else
        {
            // 激活坐骑
            DisplayMap.mTarget.mMountClose = true;
            PlayerPrefs.SetInt("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName, 0);
        }
        
    }

    /// <summary>
    /// Ends the toggle cooldown 3 s after it started.
    /// </summary>
    IEnumerator LaunchedMountCD()
    {
        
        yield return new WaitForSeconds(3f);

        mMountLaunchedCD = false;

    }

    /// <summary>
    /// Cross-fades the two toggle sprites by 0.08 alpha per frame, about 13 frames. "xiama" fades
    /// the first sprite out and the second in; any other name does the opposite. Both values snap
    /// to 0 and 1 at the end.
    /// </summary>
    private IEnumerator LaunchedMountHander(string spriteName)
    {
        bool _handing = true;
        bool alphaUp = spriteName == "xiama" ? false : true;
        while (_handing)
        {
            if(!alphaUp)
            {
                mMountLaunchedButtonBG.alpha -= 0.08f;

                mMountLaunchedButtonBG2.alpha += 0.08f  ;

                if (mMountLaunchedButtonBG.alpha <= 0)
                {
                    mMountLaunchedButtonBG.alpha = 0f;
                    mMountLaunchedButtonBG2.alpha = 1f;
                    _handing = false;
                }
            }
            else
            {
                mMountLaunchedButtonBG.alpha += 0.08f;

                mMountLaunchedButtonBG2.alpha -= 0.08f;

                if(mMountLaunchedButtonBG.alpha >= 1)
                {
                    mMountLaunchedButtonBG.alpha = 1f;
                    mMountLaunchedButtonBG2.alpha = 0f;
                    _handing =false;
                }
            }
            yield return false;
        }
        yield return false;
    }

	/// <summary>
	/// 提升坐骑星级
	/// </summary>
    private void Click_UpStar()
    {
        //发送 msg 到server..
        Global.mInterClient.IconTalk("MountSystem", string.Empty, "normal");
        if (mMountID != Global.mInterClient.mMainCharacter.mMount)
        {
			Global.Alert("你未拥有这个坐骑！");
			MountItem_Click(Global.mInterClient.mMainCharacter.mMount);
        }
    }

    /// <summary>
    /// 元宝提升星级
    /// </summary>
    private void Click_YuanBaoUpStar()
    {
        if (mYuanBaoUpLevelButton.spriteName == "shengjizhong")
        {
            Global.Alert("亲，坐骑升级中，请稍候！");
            return;
        }

		StartCoroutine(YuanBaoUpStarCDTime());
		mYuanBaoUpLevelButton.spriteName = "shengjizhong";
        // The NGUI sprite's size is its localScale, so the busy sprite is given its own width.
        mYuanBaoUpLevelButton.transform.localScale = new Vector3(112,29,1);

		Global.mInterClient.IconTalk("MountSystem", string.Empty, "vcoin");
        if (mMountID != Global.mInterClient.mMainCharacter.mMount)
        {
			Global.Alert("你未拥有这个坐骑！");
            MountItem_Click(Global.mInterClient.mMainCharacter.mMount);
        }
    }

    /// <summary>
    /// After 0.3 s restores the normal sprite and width, which clears the busy check.
    /// </summary>
    IEnumerator YuanBaoUpStarCDTime()
    {
        yield return new WaitForSeconds(0.3f);
		mYuanBaoUpLevelButton.spriteName = "ybshengji";
        mYuanBaoUpLevelButton.transform.localScale = new Vector3(154, 29, 1);
    }

	/// <summary>
	/// 坐骑加阶
	/// </summary>
    private void Click_MountUpPhase()
    {
        //强化加阶 发给sever

        Global.mInterClient.IconTalk("MountSystem", string.Empty, "upgrade");

    }
	/// <summary>
	/// 播放 ClickSound
	/// </summary>
    private void ClickSound()
    {
        Global.OpenCloseSound();
    }

    /// <summary>
    /// 数据 解析
    /// </summary>
    /// <param name="data"></param>
    public void EquipDataHander(string data)
    {
        string[] temp  = data.Split(new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries);
        temp = temp[0].Split(new char[] { '*' }, StringSplitOptions.RemoveEmptyEntries);
        string[] levelUpArr = temp[0].Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);   // - 消耗物ID
        string[] strongArr = temp[1].Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);     // - 强化需求

        int keyTemp = 0;
        for (int i = 0; i < levelUpArr.Length; i++)
        {
            if (levelUpArr[i] == string.Empty) continue;
            // A field that does not parse is stored as 0, since TryParse sets its out value to 0
            // on failure.
            int.TryParse(levelUpArr[i], out keyTemp);
            if (i == 0)
                mEquipAddLevelNeed.Add("Price", keyTemp);
            else
                mEquipAddLevelNeed.Add(i + "", keyTemp);

        }
        for (int i = 0; i < strongArr.Length; i++)
        {
            if (strongArr[i] == string.Empty) continue;
            int.TryParse(strongArr[i], out keyTemp);
            if (i == 0)
                mEquipAddStrongNeed.Add("Price", keyTemp);
            else
                mEquipAddStrongNeed.Add(i + "", keyTemp);
        }

        EquipInit();
    }

    /// <summary>
    /// Clears the centre icon and creates a list item for each equipped slot, in saddle, helmet,
    /// hoof, pendant order. It then selects the first found piece without animating the slider.
    /// With no equipment nothing is selected.
    /// </summary>
    private void EquipInit()
    {

        // - 中间装备 Icon 栏
        mEquipIcon.Init(0, 0, mUiMsgReceive.Res_ItemEffect);

        int initPostion = 0;
        int[] position = new int[] { Global.Q_Mount_Position_Saddle, Global.Q_Mount_Position_Headgear, Global.Q_Mount_Position_Hoof, Global.Q_Mount_Position_Pendant };
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            for (int i = 0; i < position.Length; i++)
            {
                if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(position[i]))
                {
                    InterItem item = (InterItem)Global.mInterClient.mMainCharacter.mItems[position[i]];
                    CreateEquipItem(item.mTypeID, position[i]);
                    if (initPostion == 0)
                        initPostion = item.mPosition;
                }
            }
        }
        mEquipItemPanel.Reposition();
        if (initPostion != 0)
            EquipItemClick(initPostion, false);   // 初始化 - 选中第一个装备
    }
    /// <summary>
    /// Instantiates one equipment list item under the grid. It sets the item's type, position and
    /// quality frame and loads its icon when the bytes are already available. The item must exist
    /// at that position in mItems.
    /// </summary>
    private void CreateEquipItem(int typeId, int position)
    {
        GameObject tempGo = (GameObject)Instantiate(Res_EquipItem);
        tempGo.name = "Item_" + position;
        tempGo.transform.parent = mEquipItemPanel.transform;
        tempGo.transform.localPosition = Vector3.zero;
        tempGo.transform.localScale = Vector3.one;
        MountEquipItem itemCom = tempGo.GetComponent<MountEquipItem>();
        itemCom.mMount = this;
        itemCom.Init(typeId, position, mUiMsgReceive.Res_ItemEffect);
        mEquipItemArr.Add(typeId, itemCom);

        InterItem item = (InterItem)Global.mInterClient.mMainCharacter.mItems[position];
        itemCom.SetItemEffect(item.mQuality);

        // 获取icon
        string key = "data/i/" + ToolsID2String.tran(item.mIconID) + ".jpg";
        Byte[] icondat = Global.netload.LoadData(key, 15362);
        if (icondat != null)
        {
            Texture2D IconTexture = Global.byte2texture(icondat);
            if (IconTexture != null)
            {
                Material material = new Material(mItem_Shader);
                material.mainTexture = IconTexture;
                itemCom.mIcon.material = material;
                IconTexture = null;
            }
        }
    }

    /// <summary>
    /// 更新坐骑装备Icon
    /// </summary>
    /// <param name="url"></param>
    public void UpdateMountEquipIcon(string url)
    {
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (var mountEquipItem in mEquipItemArr.Values)
            {
                InterItem item = (InterItem)Global.mInterClient.mMainCharacter.mItems[mountEquipItem.mItemPosition];
                string key = "data/i/" + ToolsID2String.tran(item.mIconID) + ".jpg";
                if (key == url)
                {
                    Byte[] icondat = Global.netload.LoadData(key, 15362);
                    if (icondat != null)
                    {
                        Texture2D IconTexture = Global.byte2texture(icondat);
                        if (IconTexture != null)
                        {
                            Material material = new Material(mItem_Shader);
                            material.mainTexture = IconTexture;
                            mountEquipItem.mIcon.material = material;
                            IconTexture = null;
                        }
                    }
                    break; // 防止性能损耗.
                }

            }
        }


        int[] position = new int[] { Global.Q_Mount_Position_Saddle, Global.Q_Mount_Position_Headgear, Global.Q_Mount_Position_Hoof, Global.Q_Mount_Position_Pendant };
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            for (int i = 0; i < position.Length; i++)
            {
                if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(position[i]))
                {
                    InterItem mEquipItem = (InterItem)Global.mInterClient.mMainCharacter.mItems[position[i]];
                    string key = "data/i/" + ToolsID2String.tran(mEquipItem.mIconID) + ".jpg";
                    if (key == url)
                    {
                        Byte[] icondat = Global.netload.LoadData(key, 15362);
                        if (icondat != null)
                        {
                            Texture2D IconTexture = Global.byte2texture(icondat);
                            if (IconTexture != null)
                            {
                                Material material = new Material(mItem_Shader);
                                material.mainTexture = IconTexture;
                                switch (mEquipItem.mPosition)
                                {
                                    case Global.Q_Mount_Position_Saddle:
                                        mEquip_Saddle.mIcon.material = material;
                                        break;
                                    case Global.Q_Mount_Position_Headgear:
                                        mEquip_Helmet.mIcon.material = material;
                                        break;
                                    case Global.Q_Mount_Position_Hoof:
                                        mEquip_Hoof.mIcon.material = material;
                                        break;
                                    case Global.Q_Mount_Position_Pendant:
                                        mEquip_Pendant.mIcon.material = material;
                                        break;
                                }
                                IconTexture = null;
                            }

                        }
                        break; // 防止性能损耗.
                    }
                }
            }
        }

        // The centre icon is filled only if it was left pending, and the pending key is cleared
        // once the texture is applied.
        if (mEquipIconUrl != string.Empty && mEquipIconUrl == url)  // - 中间Icon
        {
            Byte[] icondat = Global.netload.LoadData(mEquipIconUrl, 15362);
            if (icondat != null)
            {
                Texture2D IconTexture = Global.byte2texture(icondat);
                if (IconTexture != null)
                {
                    Material material = new Material(mItem_Shader);
                    material.mainTexture = IconTexture;
                    mEquipIcon.mIcon.material = material;
                    IconTexture = null;
                    mEquipIconUrl = string.Empty  ;
                }
            }
        }
    }

    /// <summary>
    /// 刷新装备数值
    /// </summary>
    public void refreshEquipData(string type)
    {
        // The piece at mCurPosition must still be in mItems.
        InterItem item = (InterItem)Global.mInterClient.mMainCharacter.mItems[mCurPosition];

        // - 装备类型改变  仅保留名字
        if (type == "1")
        {
            foreach (var mountEquipItem in mEquipItemArr.Values)
            {
                if (mountEquipItem.mItemPosition == mCurPosition)
                {
                    mountEquipItem.mIcon.material = null;
                    break;
                }
            }
        }
        EquipItemClick(item.mPosition, true);

        SetectMountEquipIcon();
        SetMountEquipQuality();

        SelectNowMountData();
        MountItem_Click(mMountID); // 刷新当前数值

        SelectMountData(mMountID);  // 这个比较与当前的数值 现实高低箭头
    }

    /// <summary>
    /// Updates every equipment list item's quality frame from the item now at its position.
    /// </summary>
    private void SetMountEquipQuality()
    {
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            InterItem item  ;
            foreach (var mountEquipItem in mEquipItemArr.Values)
            {
                item = (InterItem)Global.mInterClient.mMainCharacter.mItems[mountEquipItem.mItemPosition];
                mountEquipItem.SetItemEffect(item.mQuality);
            }
        }
    }

    /// <summary>
    /// 装备Item点击
    /// </summary>
    /// <param name="position"></param>
    public void EquipItemClick(int position, bool playExpSlider)
    {
        InterItem item = (InterItem)Global.mInterClient.mMainCharacter.mItems[position];
        InterItemDef itemDef = Global.mInterClient.mItemDesp2[item.mTypeID];

        mCurPosition = item.mPosition;

        // - 装备名字
        if (item.mUpdMAC != 0)
        {
            mEquipName.text = item.mName + "+" + item.mUpdMAC;
        }
        else
        {
            mEquipName.text = item.mName;
        }

        // - 属性加成
        SetEquipAddNum(item, itemDef);


        if (playExpSlider)
        {
            // Restarted by name so a running slider animation is replaced; without animation the
            // value is set directly.
            StopCoroutine("SetEquipExpSlider");
            StartCoroutine("SetEquipExpSlider", item.mUpdMAC * 0.1f);
        }
        else
        {
            mEquipExpSlider.sliderValue = item.mUpdMAC * 0.1f;
        }
        // - 设置按钮是 一键突破 还是 普通强化
        SetEquipButton(item);

        // - 设置中间模型位置Icon显示
        SetCenterIcon(item);

        // - 设置装备品质显示
        mEquipIcon.SetItemEffect(item.mQuality);

        foreach (var mountEquipItem in mEquipItemArr.Values)
        {
            if (mountEquipItem.mItemPosition == item.mPosition)
            {
                mEquipItemTargetEffect.parent = mountEquipItem.transform;
                break;
            }
        }
        // Set after reparenting, because the local position is relative to the new parent.
        mEquipItemTargetEffect.localPosition = new Vector3(0, 0, -4);
    }

    /// <summary>
    /// Raises the slider by 0.015 per frame to the target, so 0.3 to 0.4 takes 7 frames. A target
    /// at or below the current value is applied at once.
    /// </summary>
    private IEnumerator SetEquipExpSlider(float sliderValue)
    {
        bool moveIng = true;
        while (moveIng)
        {
            if (mEquipExpSlider.sliderValue < sliderValue)
            {
                mEquipExpSlider.sliderValue += 0.015f;
                if (mEquipExpSlider.sliderValue >= sliderValue)
                {
                    mEquipExpSlider.sliderValue = sliderValue;
                    moveIng = false;
                }
                yield return null;
            }
            else
            {
                mEquipExpSlider.sliderValue = sliderValue;
                moveIng = false;
                yield return null;
            }
        }
    }

    /// <summary>
    /// Chooses between strengthen and level-up buttons. Below enhancement level 10 it shows the
    /// strengthen cost of the next stage; the coin cost is that count times "Price", so count 2 at
    /// price 10 shows 20. At level 10 the level-up button shows only if the level table has a key
    /// for the next level; otherwise the stage "10" strengthen cost is shown.
    /// </summary>
    private void SetEquipButton(InterItem interItem)
    {
        if (interItem.mUpdMAC == 10)
        {
            if (!mEquipAddLevelNeed.ContainsKey((interItem.mUpdAC + 1).ToString()))
            {
                mEquipButtonList.SetActive(true);
                mEquipUpLevelButtonList.SetActive(false);
                mEquipUpExpTitle.text = "[b59a52]所需：[-]     [00ff00]x" + mEquipAddStrongNeed["10"] + "[-]";
                mEquipYuanBaoUpExpTitle.text = "[b59a52]所需：[-]     [00ff00]" + mEquipAddStrongNeed["10"] * mEquipAddStrongNeed["Price"] + "[-]";
            }
            else
            {
                mEquipButtonList.SetActive(false);
                mEquipUpLevelButtonList.SetActive(true);
                mEquipUpLevelTitle.text = "[b59a52]所需：[-]     [00ff00]x" + mEquipAddLevelNeed[(interItem.mUpdAC + 1).ToString()] + "[-]";
            }
        }
        else
        {
            mEquipButtonList.SetActive(true);
            mEquipUpLevelButtonList.SetActive(false);
            mEquipUpExpTitle.text = "[b59a52]所需：[-]     [00ff00]x" + mEquipAddStrongNeed[(interItem.mUpdMAC + 1).ToString()] + "[-]";
            mEquipYuanBaoUpExpTitle.text = "[b59a52]所需：[-]     [00ff00]" + mEquipAddStrongNeed[(interItem.mUpdMAC + 1).ToString()] * mEquipAddStrongNeed["Price"]  + "[-]";
        }
    }

    /// <summary>
    /// Shows the first non-zero stat of the definition, checked in the order defense, magic
    /// defense, DC, SC, MC, HP, as base plus the item's addition. An item with none of them leaves
    /// the previous text and sprite.
    /// </summary>
    private void SetEquipAddNum(InterItem interItem, InterItemDef interItemDef)
    {
        if (interItemDef.mAC != 0)
        {
            mEquipAddNum.text = (interItemDef.mAC + interItem.mAddAC) + "-" + (interItemDef.mACMax + interItem.mAddACMax);
            mEquipAddTitle.spriteName = "wufang";
        }
        else if (interItemDef.mMAC != 0)
        {
            mEquipAddNum.text = (interItemDef.mMAC + interItem.mAddMAC) + "-" + (interItemDef.mMACMax + interItem.mAddMACMax);
            mEquipAddTitle.spriteName = "mofang";
        }
        else if (interItemDef.mDC != 0)
        {
            mEquipAddNum.text = (interItemDef.mDC + interItem.mAddDC) + "-" + (interItemDef.mDCMax + interItem.mAddDCMax);
            mEquipAddTitle.spriteName = "gongji";
        }
        else if (interItemDef.mSC != 0)
        {
            mEquipAddNum.text = (interItemDef.mSC + interItem.mAddSC) + "-" + (interItemDef.mSCMax + interItem.mAddSCMax);
            mEquipAddTitle.spriteName = "gongji";
        }
        else if (interItemDef.mMC != 0)
        {
            mEquipAddNum.text = (interItemDef.mMC + interItem.mAddMC) + "-" + (interItemDef.mMCMax + interItem.mAddMCMax);
            mEquipAddTitle.spriteName = "gongji";
        }
        else if (interItemDef.mMaxHp != 0)
        {
            mEquipAddNum.text = (interItemDef.mMaxHp + interItem.mAddHp).ToString();
            mEquipAddTitle.spriteName = "shengming";
        }
    }

    /// <summary>
    /// Clears the centre icon and records its key as pending. If the bytes are already available,
    /// the icon is applied and the key cleared; otherwise UpdateMountEquipIcon applies it later.
    /// </summary>
    private void SetCenterIcon(InterItem interItem)
    {
        mEquipIcon.mIcon.material = null;

        string key = "data/i/" + ToolsID2String.tran(interItem.mIconID) + ".jpg";
        mEquipIconUrl = key;
        Byte[] icondat = Global.netload.LoadData(key, 15362);
        if (icondat != null)
        {
            Texture2D IconTexture = Global.byte2texture(icondat);
            if (IconTexture != null)
            {
                Material material = new Material(mItem_Shader);
                material.mainTexture = IconTexture;
                mEquipIcon.mIcon.material = material;
                IconTexture = null;
                mEquipIconUrl = string.Empty;
            }
        }
    }

    /// <summary>
    /// 强化 - 普通强化
    /// </summary>
    private void AddStrong()
    {
        // AddStrong0Normal 前面:强化装备, 第二个 强化的位置, 最后一个 强化类型
        string item = "AddStrong" + mCurPosition / -2 + "Normal";
        Global.mInterClient.IconTalk("MountEquip", string.Empty, item);
    }

    /// <summary>
    /// 强化 - 元宝强化
    /// </summary>
    private void AddYuanBaoStrong()
    {
		string item = "AddStrong" + mCurPosition / -2 + "Coin";
        Global.mInterClient.IconTalk("MountEquip", string.Empty, item);
    }

    /// <summary>
    /// 升级装备
    /// </summary>
    private void AddLevelUp()
    {
		string item = "AddLevel" + mCurPosition / -2 + "Normal";
        Global.mInterClient.IconTalk("MountEquip", string.Empty, item);
    }

	/// <summary>
	/// Shows the mount tab, marks its header as active with the taller height, and refreshes stats
	/// and the bar through MountExpChange.
	/// </summary>
	private void OpenMountPanel()
	{
		mMountPanel.SetActive(true);
		mEquipPanel.SetActive(false);

		// bg_top btn
        mMountButtonBG.spriteName = "biapqian_a";
        mMountButtonBG.transform.localScale = new Vector3(170, 50, 1);
        mEquipButtonBG.spriteName = "biapqian_b";
        mEquipButtonBG.transform.localScale = new Vector3(170, 40, 1);

		MountExpChange();
	}

	/// <summary>
	/// Shows the equipment tab and swaps the header sprites and heights; no data is refreshed here.
	/// </summary>
	private void OpenEquipPanel()
	{
        mEquipPanel.SetActive(true);
        mMountPanel.SetActive(false);

		// bg_top btn
        mMountButtonBG.spriteName = "biapqian_b";
        mMountButtonBG.transform.localScale = new Vector3(170, 40, 1);
		mEquipButtonBG.spriteName = "biapqian_a";
        mEquipButtonBG.transform.localScale = new Vector3(170, 50, 1);
    }
}
