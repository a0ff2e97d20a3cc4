/*
 * Runs a chat window built with NGUI. It copies the shared message list kept by a ChatMessage
 * component on its parent into one instantiated HTML row per message, shows the rows of the
 * selected tab, and stacks them upward from the newest. Start caches scene objects and sizes the
 * layout from the screen and the UIRoot height. Update then polls for resizes, new messages,
 * scroll-driven history loading, and link flags raised on XmlDataParse. Outgoing text gets an item
 * id extracted, face codes turned into image tags and a byte-length check, then goes to
 * Global.mInterClient by channel. GetResMsg adds the player's own lines to the shared list, and
 * the next Update draws them.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text.RegularExpressions;
using InterMsg;
using GarteRel;
using System.Linq;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// Start looks up a ChatMessage on the parent and the scene objects named Game, Camera, UI and
/// TopAnchor, and loads prefabs and an atlas from Resources; Update, AddChatMessage and the layout
/// code rely on these cached references, so Start must have run first.
/// </summary>
public class Chat : MonoBehaviour
{
    private bool isShowChatButton; // 是否显示右边的按钮
    public UIMsgReceive mUIMsgReceive; // 主界面scipt
    private bool isLoading;
    public const float MessClipHeigh = 400f;

    /// <summary>
    /// One sprite per display tab, indexed like currentShowPage and topButtonStr; the selected tab
    /// uses the "_b" sprite and the others "_a".
    /// </summary>
    public UISprite[] TopButtonSp;
    public UISprite SelectButtonSp;
    /// <summary>
    /// Channel-choice buttons that ShowChatChanel slides open and closed; element 5 is hidden in
    /// Start.
    /// </summary>
    public GameObject[] LowButton;
    public UIInput input;	
	public UIScrollBar scrollBar;
    public UIPanel uiMessagePanel;

    public Transform bgTrans;
    public GameObject CloseButton;//关闭聊天界面
    public GameObject CurrentChatButton; //选择喇叭,组队..
    public GameObject FaceButton;
    private BoxCollider boxCollider;

    private GameObject ShowItemPref;
    private GameObject SHowItemPanel;
    public GameObject HighSpeedPref;
    private GameObject HighSpeedPanel;

    public UILabel Warning;
    private GameObject ButtonPanelPref;
    private GameObject ButtonPanel;

    /// <summary>
    /// Scaled by the camera's orthographic size in Start and reset to that size in Update whenever
    /// the size changes.
    /// </summary>
    public GameObject Panel;
	
	/// <summary>
	/// Tooltip component paired with SHowItemPanel; Update reads its isClickPanel and isClosePanel
	/// flags to decide when to destroy the panel.
	/// </summary>
	private ShowPanel sp;
	
    public GameObject selectBg;
    public GameObject inputBg;

    public GameObject mFaceImgPanel;
    public GameObject mVIPFaceTips;
    public GameObject mGPSPosButton; //发送地图坐标按钮

    #region Sorted_Variable

    /// <summary>
    /// Display tab index 0..6; 0 shows every message type, the others each show one type (see the
    /// switch in AddChatMessage).
    /// </summary>
    int currentShowPage;
    int lastShowPage;
    /// <summary>
    /// Send channel index 0..5 used by SendMesButton_Click and as an index into selectButtonStr.
    /// </summary>
    int currentSelectPage;

    private bool isShowChatChanel;
    private int AllMesCount;

    #endregion

    /// <summary>
    /// Base sprite names for the seven display tabs, in currentShowPage order; ShowCurrentPage and
    /// Start append "_a" or "_b" to them.
    /// </summary>
    string[] topButtonStr = new string[] { "quanbu", "xitong", "shijie", "gonghui", "zudui", "putong", "siliao" }; 
    /// <summary>
    /// Send-channel sprite names indexed by currentSelectPage, six entries for channels 0..5.
    /// </summary>
    string[] selectButtonStr = new string[] { "siliaol_a", "putongl_a", "zuduil_a", "gonghuil_a", "shijiel_a", "labal_a" };

    /// <summary>
    /// Channel labels indexed by the message type stored in chatMessage.AllMessageType; type 6 is
    /// also the type given to local notices such as the missing private-chat target.
    /// </summary>
    string[] ChanelStr = new string[] { "[私聊]", "[普通]", "[队伍]", "[公会]", "[世界]", "[喇叭]", "[系统]" };
    string HtmlColor = "<font color=#";
    /// <summary>
    /// Colour codes paired index by index with ChanelStr; AddChatMessage joins HtmlColor, one of
    /// these and the label into a font tag, e.g. type 2 gives "&lt;font color=#00b0f0&gt;" followed
    /// by ChanelStr[2].
    /// </summary>
    string[] colorStr = new string[] { "3E75A6>", "ffc000>", "00b0f0>", "00b050>", "7030a0>", "FF0000>", "FF0000>" };
    string endStr = "[-]";

    private Color purple;
    private Color camBlue;
    private Color briBlue;
    private Color yellow;
    private Color green;

    /// <summary>
    /// Number of entries of chatMessage.AllRecieveMessage already turned into rows; Update builds
    /// rows for indices from here up to Count, and AddChatMessage moves it to count + 1 on every
    /// append.
    /// </summary>
    private int messageCount;
    public GameObject changePref;

    /// <summary>
    /// Panel position captured in Start; UnLoading restores its y after Loading pushed the panel
    /// out of view.
    /// </summary>
    private Vector3 messagePos;
    /// <summary>
    /// Holds the message panel's clip-range y from Start, which UnLoading writes back into the clip
    /// range.
    /// </summary>
    private float CenterX;    
    private ChatMessage chatMessage;

    private int ScreenWidth;
    private int ScreenHeight;
    private float Scale;
    private float ScalX;
    /// <summary>
    /// UI-space size of the full screen, derived in Start from the UIRoot manual height so the
    /// background and collider cover the screen at any resolution.
    /// </summary>
    private float realHeight;
    private float realWidth;

    private bool mIsGetItemData = true;
    private Vector3 OriginLowTrans; // 左侧类别按钮的原始位置
    private GameObject data; // 获取xml的对象
    private XmlDataParse xdata; // xml解析
    private bool isShowItemPanel; // 是否显示装备提示面板
    private int showItemCount;   // 显示装备信息时的记时回合
    private Vector3 ShowItemPos; // 保存聊天界面中装备按钮的位置
    private bool isCheckMessage;

    private string NameStr; // 聊天界面中保存玩家名称的字符串
    /// <summary>
    /// Size of the row window. It starts at 32 and grows by 16, up to 200, when the all tab is
    /// scrolled to the top. It returns to 32 when scrolled back to the bottom, and is set to the
    /// whole message count when a filtered tab is opened.
    /// </summary>
    private int maxMessageCount;
    /// <summary>
    /// Gate that allows one history growth at a time; set true when growth starts and cleared by
    /// bbbb through a delayed Invoke.
    /// </summary>
    private bool isAdd;

    /// <summary>
    /// Private-chat partner; SendMesButton_Click cuts TargetName.Length + 1 characters off the
    /// front of the input to get the message body.
    /// </summary>
    private string TargetName = string.Empty;
    string warn = "请输入任意文字！！";
    public Shader Item_Shader;
    
    private UITexture showTex; // item icon 图片

    private int currentID;
    /// <summary>
    /// True until the first Update that finds messages; while true, AddChatMessage does not lay out
    /// after each append, so the initial batch gets one layout pass.
    /// </summary>
    private bool isFirst;
    private int SW;
    private int SH;
    private float CamIndex;

    private Camera mCamera;
    private Vector3 panelPos;
    /// <summary>
    /// Raised by ShowCurrentPage when a filtered tab opens; Update clears it and prepends the older
    /// messages not yet turned into rows.
    /// </summary>
    private bool isabc;

    private Transform TopAnchor;
    public Transform[] panelAncPos;
    private int allLabelCount;


    /// <summary>
    /// Rows in display order, oldest at index 0 and newest last, each with the message type from
    /// AllMessageType; older history is inserted at the front and new messages appended, so the
    /// rows always match a contiguous tail of the shared list.
    /// </summary>
    private List<MessObj> messObj = new List<MessObj>();
    /// <summary>
    /// Coordinate link last appended by SendGPSPos; removed from the text stored in
    /// Global.saveLastWords.
    /// </summary>
    private string GPSStr = string.Empty;    //GPS坐标

    /// <summary>
    /// Item id taken from a "##id,...##" token in the outgoing text and passed to the channel
    /// calls; int.MaxValue means no item, and SendMessageToServer resets it to that after each
    /// send.
    /// </summary>
    private volatile int NewShowItemPos = int.MaxValue;

    private XmlDataParse _xmlDataParse;

    #region Face_Field

    public GameObject mFacePanel; //表情panel	
    public UISprite[] mFaceSprites; //表情图片	

    #endregion

    void Start()
    {
        _xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();

        // Every face sprite is pointed at the loaded atlas; if the atlas fails to load, the
        // sprites keep the atlas set on them in the scene.
        UIAtlas mAtlas = Resources.Load("GameController/Prefab/Face/FaceAltas", typeof(UIAtlas)) as UIAtlas;
        if (mAtlas != null)
        {
            for (int i = 0; i < mFaceSprites.Length; i++)
            {
                mFaceSprites[i].atlas = mAtlas;//添加图集
            }
        }

        // 获取数据集合
        mUIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();

        isLoading = false;
        // Assigning 0 before 1 guarantees that setting the bar to 1 is an actual change, so the
        // view starts at the bottom where the newest rows are.
        scrollBar.scrollValue = 0f;
        scrollBar.scrollValue = 1f;
        allLabelCount = 0;

        // Screen size and orthographic size are kept so Update can tell when any of them changes.
        SW = Screen.width;
        SH = Screen.height;
        currentID = 0;
     
        mCamera = GameObject.Find("Camera").GetComponent<Camera>();
        CamIndex = mCamera.orthographicSize;

        UIRoot mRoot = GameObject.Find("UI").GetComponent<UIRoot>();
        TopAnchor = GameObject.Find("TopAnchor").transform;
        boxCollider = this.gameObject.GetComponent<BoxCollider>();

        // Maps pixels to UI units: with manualHeight 640 on a 1920x1080 screen, ScalX is about
        // 0.59, realWidth is 1920 * 640 / 1080 = 1137.8 and Scale, one eighth of that width, is
        // about 142.2.
        ScalX = (float)mRoot.manualHeight / (float)Screen.height;//显示高度与分辨率高度的比值
        realHeight = (float)mRoot.manualHeight;
        realWidth = (float)Screen.width * mRoot.manualHeight / Screen.height;
        Scale = realWidth / 8;

        bgTrans.transform.localScale = new Vector3(realWidth , realHeight, 0f);//设置为全屏显示
        
        boxCollider.center = new Vector3(0f, 0f, 5f);
        // The collider spans the full UI area times the orthographic size, sitting 5 units behind
        // the origin, so it covers the screen behind the chat controls; Update recomputes its size
        // when the camera size changes.
        boxCollider.size = new Vector3((realWidth * CamIndex), (realHeight * CamIndex), 0f);

        //关闭按钮
        CloseButton.transform.localPosition = new Vector3(realWidth / 2 - 10f , realHeight / 2 - 10f, 0f);
        for (int i = 0; i < TopButtonSp.Length; i++)
        {
            // Places tab i at Scale * (7 - i) left of the close button: tab 0 seven slots left,
            // tab 6 one slot left, so seven tabs fill the eighth-width slots next to the close
            // button.
            TopButtonSp[i].transform.localPosition = new Vector3(CloseButton.transform.localPosition.x - Scale * (7 - i), CloseButton.transform.localPosition.y, 0f);
        }          

        // Input background width is the gap between the GPS button and the channel selector, each
        // offset by its anchor, minus half of each one's width and a 10 unit margin; Update
        // repeats this every frame so the input follows anchor moves.
        inputBg.transform.localScale = new Vector3(mGPSPosButton.transform.localPosition.x + panelAncPos[1].transform.localPosition.x - (selectBg.transform.localPosition.x + panelAncPos[0].transform.localPosition.x) - selectBg.transform.localScale.x /2 - mGPSPosButton.transform.localScale.x / 2 - 10,
            inputBg.transform.localScale.y, inputBg.transform.localScale.z);
            
        // The label wraps 10 units inside the background so text does not touch its edges.
        input.label.lineWidth = (int)inputBg.transform.localScale.x - 10;
        scrollBar.transform.localPosition = new Vector3(CloseButton.transform.localPosition.x - 11f, CloseButton.transform.localPosition.y - 50, CloseButton.transform.localPosition.z);
        // Rest position of the channel button group, kept when the layout is built.
        OriginLowTrans = LowButton[0].transform.parent.transform.localPosition;
        Warning.gameObject.SetActive(false);

        LowButton[5].SetActive(false); // 默认关闭喇叭标签
        
        Panel.transform.localScale = new Vector3(Panel.transform.localScale.x * CamIndex, Panel.transform.localScale.y * CamIndex, Panel.transform.localScale.z * CamIndex);
        // The message clip area is as wide as the background times the camera size, and its height
        // is scaled by the same factor; AddChatMessage and ReedFromList use half its width as the
        // left edge of each row.
        uiMessagePanel.clipRange = new Vector4(0, 0, bgTrans.localScale.x*CamIndex, uiMessagePanel.clipRange.w * CamIndex);
        // Prefabs for the name-click menu and the item panel are loaded once here and instantiated
        // later as needed.
        UnityEngine.Object o = Resources.Load("GameController/Prefab/Chat/buttonPanel", typeof(GameObject));
        UnityEngine.Object oo = Resources.Load("GameController/Prefab/Chat/mPanel", typeof(GameObject));

        ButtonPanelPref = o as GameObject;
        ShowItemPref = oo as GameObject;

        data = GameObject.Find("Game");
        xdata = data.GetComponent<XmlDataParse>();

        isShowChatButton = false;
        isCheckMessage = false;
        isFirst = true;
        isabc = false;
        isShowItemPanel = false;
        currentShowPage = 0;
        // Initial row window: Update first builds at most the newest 32 messages.
        maxMessageCount = 32;
        TopButtonSp[currentShowPage].spriteName = topButtonStr[currentShowPage] + "_b"; // 设置为选中状
        isShowChatChanel = false;
        isAdd = true;

        // Captured after the clip range is set, so UnLoading restores these exact values.
        messagePos = uiMessagePanel.transform.localPosition;
        CenterX= uiMessagePanel.clipRange.y;

        purple = new Color(0.44f, 0.19f, 0.63f);
        briBlue = new Color(0.00f, 0.69f, 0.94f);
        green = new Color(0.00f, 0.69f, 0.31f);
        yellow = new Color(1.00f, 0.75f, 0.00f);
        camBlue = new Color(0.24f, 0.46f, 0.65f);

        messageCount = 0;

        // The parent's ChatMessage owns two parallel lists, AllRecieveMessage and AllMessageType,
        // where each index pairs a message's text with its type; this window only reads them,
        // except for trimming in Update and the appends in GetResMsg and SendMesButton_Click.
        chatMessage = this.gameObject.transform.parent.GetComponent<ChatMessage>();
        chatMessage.isShowChatPanel = true; // 设置聊天界面打开
        // isAdd starts true, so history growth is blocked until bbbb clears it half a second after
        // opening.
        Invoke("bbbb" , 0.5F);
        
    }

    /// <summary>
    /// With isNormal, the channel saved in Global.lastChatType by CloseButton_Click is restored.
    /// Otherwise private chat to Name is chosen and "/Name " is put before any typed text; the
    /// player's own name is ignored and leaves everything unchanged.
    /// </summary>
    public void SelectTalkChanel(bool isNormal, string Name)  // 显示私聊界面
    {
        if (isNormal)
        {
            currentSelectPage = Global.lastChatType;
        }
        else
        { 
            if (Name == Global.mInterClient.mMainCharacter.mName) {
                return;
            }
            TargetName = Name;
            currentSelectPage = 0;

            if (input.label.text == string.Empty
                || input.label.text == null) {

                    // The prefix is "/" + name + " ", so for "/Bob hi" with TargetName "Bob",
                    // SendMesButton_Click's Substring(4) yields " hi".
                    input.label.text = "/" + TargetName + " ";
            }
            else {

                    input.label.text = "/" + TargetName + " "  + input.label.text;
            }
        }
        SelectButtonSp.spriteName = selectButtonStr[currentSelectPage];
    }

    /// <summary>
    /// Sets send channel 4 and replaces the input text with the given string, e.g. an item link to
    /// post.
    /// </summary>
    public void ShowItem(string name)
    {
        currentSelectPage = 4;
        input.label.text = name;
        SelectButtonSp.spriteName = selectButtonStr[currentSelectPage];
    }

    void Update()
    {
        // Reacts to a resolution or camera-zoom change by rescaling the panel and collider to the
        // new orthographic size.
        if (Screen.width != SW || Screen.height != SH || CamIndex != mCamera.orthographicSize)
        {
            SW = Screen.width;
            SH = Screen.height;
            CamIndex = mCamera.orthographicSize;
            Panel.transform.localScale = new Vector3(CamIndex, CamIndex, CamIndex);
            boxCollider.size = new Vector3((realWidth * CamIndex), (realHeight * CamIndex), 0f);
        }

        // First fill: at most the newest maxMessageCount messages become rows, e.g. with 50
        // messages and a window of 32, indices 18..49. A single ReedFromList follows because
        // isFirst suppresses per-row layout.
        if (chatMessage.AllRecieveMessage.Count > 0 && isFirst == true)
        {
            if (chatMessage.AllRecieveMessage.Count > maxMessageCount)
            {
                for (int i = chatMessage.AllRecieveMessage.Count - maxMessageCount; i < chatMessage.AllRecieveMessage.Count; i++)
                {
                    AddChatMessage(chatMessage.AllRecieveMessage[i], i, false);
                }
                ReedFromList(currentShowPage);
            }
            else
            {
                for (int i = 0; i < chatMessage.AllRecieveMessage.Count; i++ )
                {
                    AddChatMessage(chatMessage.AllRecieveMessage[i], i, false);
                }
                ReedFromList(currentShowPage);
            }
            messageCount = chatMessage.AllRecieveMessage.Count;
            isFirst = false;
        }

        // After switching to a filtered tab, the older messages before the current rows are
        // prepended. With 100 messages and 32 rows, i runs from 67 down to 0, and inserting each
        // at the front leaves the rows in order 0..99.
        if(currentShowPage != 0 && isabc == true)
        {
            isabc = false; 
            if(messObj.Count < maxMessageCount)
            {
                for(int i = chatMessage.AllRecieveMessage.Count - messObj.Count - 1;  i>=0; i--)
                {
                     AddChatMessage(chatMessage.AllRecieveMessage[i],i,true);
                }
                ReedFromList(currentShowPage);
            }
        }

        // On the all tab, scrolling into the top 10% while more messages exist than rows loads 16
        // older messages once per isAdd cycle.
        if (scrollBar.scrollValue <= 0.1f && chatMessage.AllRecieveMessage.Count > maxMessageCount && isAdd == false && currentShowPage == 0)
        {
            isAdd = true;
            maxMessageCount = maxMessageCount + 16;
            if (maxMessageCount >= 200)
            {
                maxMessageCount = 200;
            }
            
            if(messObj.Count < maxMessageCount)
            {
                if(chatMessage.AllRecieveMessage.Count >= maxMessageCount)
                {
                   // With 100 messages, rows 68..99 and a window grown from 32 to 48, i runs 67
                   // down to 52, so exactly the 16 messages before the oldest row are prepended.
                   for(int i = chatMessage.AllRecieveMessage.Count - maxMessageCount + 15 ;i>=chatMessage.AllRecieveMessage.Count - maxMessageCount ; i--)
                   {
                       AddChatMessage(chatMessage.AllRecieveMessage[i], i, true);
                   }
                   ReedFromList(currentShowPage);
                }
                else if(chatMessage.AllRecieveMessage.Count < maxMessageCount && chatMessage.AllRecieveMessage.Count> (maxMessageCount - 16) )
                {
                    // When fewer messages exist than the new window but more than the old one, the
                    // remainder down to index 0 is loaded, e.g. 40 messages with a window of 48
                    // gives i from 7 down to 0.
                    for (int i = chatMessage.AllRecieveMessage.Count - maxMessageCount + 15; i >= 0 ; i--)
                    {
                        AddChatMessage(chatMessage.AllRecieveMessage[i], i, true);
                    }
                    ReedFromList(currentShowPage);
                }
            }

            // Re-enables growth one second later, so one scroll to the top cannot trigger several
            // loads in a row.
            Invoke("bbbb", 1f);
        }

        // Back at the bottom of the all tab, rows beyond the newest 32 are destroyed and the
        // window returns to 32.
        if (scrollBar.scrollValue == 1f && currentShowPage == 0 && messObj.Count > 32)
        {
            for (int i = 0; i < messObj.Count - 32 ; i++ )
            {
                Destroy(messObj[i].oj);
            }

            messObj.RemoveRange(0, messObj.Count - 32);
            maxMessageCount = 32;
        }

        // Appends rows for messages added since the last frame, including the player's own lines
        // from GetResMsg.
        if (chatMessage.AllRecieveMessage.Count > 0 && chatMessage.AllRecieveMessage.Count > messageCount && isFirst == false)
        {
            int start = messageCount;
            for (int i = start; i < chatMessage.AllRecieveMessage.Count; i++ )
            {
                AddChatMessage(chatMessage.AllRecieveMessage[i], i, false);
            }
            
            ReedFromList(currentShowPage);

            // Caps the history: once the shared list holds 200 entries, both rows and shared lists
            // keep their newest 199. Both lists are trimmed by the same count so text and type
            // stay paired, and messageCount is reset so later indices stay valid.
            if (chatMessage.AllRecieveMessage.Count >= 200)
            {
                if (messObj.Count >= 200)
                {
                    for (int i = 0; i < messObj.Count - 199; i++)
                    {
                        Destroy(messObj[i].oj);
                    }

                    messObj.RemoveRange(0, messObj.Count - 199);
                }
                
                chatMessage.AllMessageType.RemoveRange(0, chatMessage.AllMessageType.Count - 199);
                chatMessage.AllRecieveMessage.RemoveRange(0, chatMessage.AllRecieveMessage.Count - 199);
                messageCount = chatMessage.AllRecieveMessage.Count;
            }
        }

        // A panel z above -9, such as the 1000 set by Loading, with isLoading false means it was
        // left out of view; isLoading is set first because UnLoading only acts while it is true.
        if (!isLoading)
        {
            if (uiMessagePanel.transform.localPosition.z > -9f)
            {
                isLoading = true;
                UnLoading();
            }
        }

        // 按下ctrl + 链接 显示装备面板 
        if (xdata != null && xdata.isShowItem)
        {
            StartCoroutine(TransformItemTip(xdata.ItemAttr));
            xdata.isShowItem = false;
        }

        // 按下ctrl + 链接 显示玩家信息面板 
        if (xdata != null && xdata.isShowName)
        {
            xdata.isShowName = false;
            NameStr = xdata.NameStr;
            ClickName();
        }

        // 关闭装备显示面板
        if (isShowItemPanel)  
        {
            if (SHowItemPanel != null && sp != null)
            {
                if (Input.GetMouseButtonUp(0) && !sp.isClickPanel)
                {
                    showItemCount++;
                    if (showItemCount > 1)
                    {
                        showItemCount = 0;

                        if (SHowItemPanel != null)
                        {
                            Destroy(SHowItemPanel);
                            SHowItemPanel = null;
                            showTex = null;
                            sp = null;  
                        }
                        isShowItemPanel = false;
                        return;
                    }
                }
                if (sp.isClosePanel)
                {                       
                    if (SHowItemPanel != null)
                    {
                        if (showItemCount > 0)
                        {
                            showItemCount = 0;
                        }
                        
                        Destroy(SHowItemPanel);
                        SHowItemPanel = null;
                        showTex = null;
                        sp = null;                  
                    }
                    isShowItemPanel = false;
                    return;
                }

                if (sp.isClickPanel)
                {
                    sp.isClickPanel = false;
                }
            }
            else
            {
                if (Input.GetMouseButtonUp(0))
                {
                    showItemCount++;
                    if (showItemCount > 1)
                    {
                        showItemCount = 0;
                        if (ButtonPanel != null)
                        {
                            Destroy(ButtonPanel);
                            ButtonPanel = null;
                        }
                        isShowItemPanel = false;
                    }
                }
            }
        }

        inputBg.transform.localScale = new Vector3(mGPSPosButton.transform.localPosition.x + panelAncPos[1].transform.localPosition.x - (selectBg.transform.localPosition.x + panelAncPos[0].transform.localPosition.x) - selectBg.transform.localScale.x / 2 - mGPSPosButton.transform.localScale.x / 2 - 10,
            inputBg.transform.localScale.y, inputBg.transform.localScale.z);

        input.label.lineWidth = (int)inputBg.transform.localScale.x - 10;
    }

    /// <summary>
    /// Reopens the isAdd gate so the next scroll to the top can load more history.
    /// </summary>
    private void bbbb()
    {
        isAdd = false;
    }

    #region 点击玩家名称弹出功能列表
    /// <summary>
    /// Opens the name menu at the world position of the last clicked link (ShowItemPos), after
    /// closing any open menu or item panel so only one popup exists.
    /// </summary>
    void ClickName()
    {
        if (ButtonPanel != null)
        {
            Destroy(ButtonPanel);
            ButtonPanel = null;
        }

        if (SHowItemPanel != null)
        {
            Destroy(SHowItemPanel);
            SHowItemPanel = null;
            showTex = null;
            sp = null;
            showItemCount = 0;
        }

        ButtonPanel = (GameObject)Instantiate(ButtonPanelPref);
        ButtonPanel.transform.parent = this.gameObject.transform;
        ButtonPanel.transform.position = ShowItemPos;
        // Offset by 200 units right and up and brought to z -20 in front of the rows; if that puts
        // it within 40 units of the top anchor, it is pulled down to that limit.
        ButtonPanel.transform.localPosition = new Vector3(ButtonPanel.transform.localPosition.x + 200, ButtonPanel.transform.localPosition.y + 200, -20);
        if (ButtonPanel.transform.localPosition.y > mUIMsgReceive.TopAnchor.transform.localPosition.y - 40)
        {
            ButtonPanel.transform.localPosition = new Vector3(ButtonPanel.transform.localPosition.x, mUIMsgReceive.TopAnchor.transform.localPosition.y - 40, ButtonPanel.transform.localPosition.z);
        }

        ButtonPanel.transform.localScale = Vector3.one;

        // Button callbacks in the menu are sent to this object, which is how ckzb_Click,
        // jwhy_Click, siliao_Click and yqzd_Click get called.
        UIButtonMessage[] Buttons = ButtonPanel.GetComponentsInChildren<UIButtonMessage>();
        for (int i = 0; i < Buttons.Length; i++) {

            Buttons[i].target = this.gameObject;
        }
        isShowItemPanel = true;
    }

    /// <summary>
    /// Closes the name menu and clears the stored name.
    /// </summary>
    void CloseButtonPanel()
    {
        Destroy(ButtonPanel);
        ButtonPanel = null; // 将聊天界面中存储名称的缓存清空
        NameStr = string.Empty;
    }
    #endregion

    #region item显示控制
    /// <summary>
    /// Shows the tooltip for an item link given as comma-separated fields, which needs at least 23
    /// fields. Field 1 is the type id and fields 15..18 are the stone ids. Any non-zero id missing
    /// from Global.mInterClient.mItemDesp2 is requested, and only the first call retries itself
    /// once three seconds later; a retry that still misses gives up. Fields 2..22 then fill the
    /// InterItem through int.Parse, so a non-numeric field there throws.
    /// </summary>
    public IEnumerator TransformItemTip(string item_param, float waitsecond = 0)
    {
        if (waitsecond > 0)
            yield return new WaitForSeconds(waitsecond);

        string itemName = string.Empty;
        String[] param = item_param.Split(',');
        lock(Global.mInterClient.mItemDesp2)
        {
            if (param.Length > 22)
            {
                int type_id = 0;
                int stone1 = 0;
                int stone2 = 0;
                int stone3 = 0;
                int stone4 = 0;

                int.TryParse(param[1], out type_id);
                int.TryParse(param[15], out stone1);
                int.TryParse(param[16], out stone2);
                int.TryParse(param[17], out stone3);
                int.TryParse(param[18], out stone4);
                bool needGetItemDesp = false;

                if (stone1 != 0 && !Global.mInterClient.mItemDesp2.ContainsKey(stone1)) {
                    needGetItemDesp = true;
                    Global.mInterClient.GetItemDesp(stone1);
                }
                if (stone2 != 0 && !Global.mInterClient.mItemDesp2.ContainsKey(stone2)) {
                    needGetItemDesp = true;
                    Global.mInterClient.GetItemDesp(stone2);
                }
                if (stone3 != 0 && !Global.mInterClient.mItemDesp2.ContainsKey(stone3)) {
                    needGetItemDesp = true;
                    Global.mInterClient.GetItemDesp(stone3);
                }
                if (stone4 != 0 && !Global.mInterClient.mItemDesp2.ContainsKey(stone4)) {
                    needGetItemDesp = true;
                    Global.mInterClient.GetItemDesp(stone4);
                }
                if (type_id != 0 && !Global.mInterClient.mItemDesp2.ContainsKey(type_id)) {
                    needGetItemDesp = true;
                    Global.mInterClient.GetItemDesp(type_id);
                }

                if (needGetItemDesp) {
                    if (waitsecond == 0) {
                        StartCoroutine(TransformItemTip(item_param, 3f));
                    }
                    yield break;
                }

                InterItem item = new InterItem();

                if (mUIMsgReceive != null && mUIMsgReceive.JiaZai != null)
                {
                    mUIMsgReceive.JiaZai.SetActive(false);
                }

                // The description supplies the name and a default durability, which fields 3 and 4
                // then overwrite.
                var item_define = Global.mInterClient.mItemDesp2[type_id];
                item.mTypeID = type_id;
                itemName = item_define.mName;
                item.mDuraMax = item_define.mDurationMax;
                item.mDuration = item_define.mDurationMax;

                if (param.Length > 22)
                {
                    item.mLuck = int.Parse(param[2]);
                    item.mDuraMax = int.Parse(param[3]);
                    item.mDuration = int.Parse(param[4]);
                    item.mItemFlags = int.Parse(param[5]);
                    item.mAddAC = int.Parse(param[6]);
                    item.mAddMAC = int.Parse(param[7]);
                    item.mAddDC = int.Parse(param[8]);
                    item.mAddMC = int.Parse(param[9]);
                    item.mAddSC = int.Parse(param[10]);
                    item.mProtect = int.Parse(param[11]);
                    item.mAddHp = int.Parse(param[12]);
                    item.mAddMp = int.Parse(param[13]);
                    item.mSubType = int.Parse(param[14]);
                    item.mStone1 = int.Parse(param[15]);
                    item.mStone2 = int.Parse(param[16]);
                    item.mStone3 = int.Parse(param[17]);
                    item.mStone4 = int.Parse(param[18]);
                    item.mCritRate = int.Parse(param[19]);
                    item.washprayflags = int.Parse(param[20]);
                    item.washprayadd = int.Parse(param[21]);
                    item.mComat_effectiveness = int.Parse(param[22]);

                }
                mUIMsgReceive.itemTipPanel.Init(item, 0, string.Empty, Global.mInterClient.mMainCharacter.mJob, (int)Global.mInterClient.mMainCharacter.mID);
            }                
        }
    }

    /// <summary>
    /// Applies the downloaded icon for the item description keyed by currentID, but only when the
    /// loaded url is that item's "data/i/&lt;icon&gt;.jpg" path and a target texture exists; a
    /// failed lookup returns without changes.
    /// </summary>
    public void Update_RoleIcon(string url)
    {
        var tex = new Texture2D(1, 1);
        byte[] data;
        string icon_id_str;
        string imgFullPath;

        lock (Global.mInterClient.mItemDesp2)
        {
            try
            {
                icon_id_str = ToolsID2String.tran(Global.mInterClient.mItemDesp2[currentID].mIconID);
                imgFullPath = "data/i/" + icon_id_str + ".jpg";
            }
            catch
            {
                return;
            }
        }
        if (imgFullPath == url && showTex != null)
        {
            data = Global.netload.LoadData(imgFullPath, 1031);
            if (data != null)
            {
                tex = Global.byte2texture(data);
                if (tex != null)
                {
                    // Each applied icon gets a new material built from Item_Shader that holds the
                    // decoded texture.
                    Material tempMaterial = new Material(Item_Shader);
                    tempMaterial.mainTexture = tex;
                    showTex.material = tempMaterial;
                    tex = null;
                    tempMaterial = null;
                }
            }
        }
    }

    /// <summary>
    /// Turns tip HTML into NGUI markup: line breaks become newlines and "&lt;font
    /// color='#ff0000'&gt;A&lt;/font&gt;" becomes "[ff0000]A". A fixed instruction phrase is
    /// removed, and every key of coordinate.I_Color is then replaced by its value. Null or empty
    /// input is returned unchanged.
    /// </summary>
    string TipStringHander(string desp)
    {
        if (!string.IsNullOrEmpty(desp)) {
            desp = desp.Replace("按Ctrl+左键发送至聊天框", string.Empty);
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("<br/>", "\n");
            desp = desp.Replace("</br>", string.Empty);
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", string.Empty);

            foreach (string key in coordinate.I_Color.Keys) {
                desp = desp.Replace(key, coordinate.I_Color[key]);
            }
        }
        return desp;
    }

    #endregion

    /// <summary>
    /// Builds one row from shared-list index count, prefixing the channel label in the type's
    /// colour and a non-breaking space. With isInserst false it appends the row and moves
    /// messageCount past count. With isInserst true it inserts the row at the front while
    /// messObj.Count is at most maxMessageCount, and otherwise destroys it at once.
    /// </summary>
    void AddChatMessage(string text , int count , bool isInserst)
    {
        if(!isInserst)
        {
            messageCount = count + 1;
        }

        string str = HtmlColor + colorStr[chatMessage.AllMessageType[count]] + ChanelStr[chatMessage.AllMessageType[count]] + "</font>";
        str = str + "&nbsp;";
        str = str + text;

        // 产生panel
        GameObject obj = (GameObject)Instantiate(changePref);

        NGUIDemo nGUI = obj.gameObject.GetComponent<NGUIDemo>();
        nGUI.mTarget = this.gameObject;

        nGUI.SetLittleFont(false);

        NGUIHTML html = obj.GetComponent<NGUIHTML>();
        // Text wraps at the background width at font size 26, and the row handler reports back to
        // this object.
        html.maxLineWidth = (int)bgTrans.localScale.x;
        html.mFontSize = 26;
        html.html = str;


        obj.transform.parent = uiMessagePanel.gameObject.transform;
        // The x puts the row at the left clip edge; y -500 is only a start value, since
        // ReedFromList sets the real height position.
        obj.transform.localPosition = new Vector3(-uiMessagePanel.clipRange.z / 2.0f, -500, 0);
        obj.transform.localScale = new Vector3(CamIndex, CamIndex, CamIndex);

        MessObj objs;
        objs = new MessObj();
        objs.oj = obj;
        objs.type = chatMessage.AllMessageType[count];
        if (isInserst && messObj.Count <= maxMessageCount)
        {
             messObj.Insert(0,objs);
        }
        else if(!isInserst)
        {
            messObj.Add(objs);
        }
        else
        {
            Destroy(objs.oj);
        }

        // Hides the new row if it does not belong to the current tab; the tab to type mapping is 1
        // to 6, 2 to 4, 3 to 3, 4 to 2, 5 to 1 and 6 to 0, and tab 0 shows all.
        switch (currentShowPage)
        {
            case 0:
                break;
            case 1:
                if (objs.type != 6)
                    objs.oj.SetActive(false);
                break;
            case 2:
                if (objs.type != 4)
                   objs.oj.SetActive(false);
                break;
            case 3:
                if (objs.type != 3)
                    objs.oj.SetActive(false);
                break;
            case 4:
                if (objs.type != 2)
                    objs.oj.SetActive(false);
                break;
            case 5:
                if (objs.type != 1)
                    objs.oj.SetActive(false);
                break;
            case 6:
                if (objs.type != 0)
                    objs.oj.SetActive(false);
                break;
        }

        // Appends after the first fill re-run the layout at once; inserts and the first fill leave
        // it to their caller's single ReedFromList.
        if (!isInserst && !isFirst)
        {
            ReedFromList(currentShowPage);
        }
    }

    /// <summary>
    /// Hides the message panel during a tab switch by moving it to z 1000 and showing the waiting
    /// image; UnLoading reverses this.
    /// </summary>
    void Loading()
    {
        isLoading = true;
        mUIMsgReceive.JiaZai.SetActive(true); // 显示等待图片

        uiMessagePanel.transform.localPosition = new Vector3(uiMessagePanel.transform.localPosition.x, uiMessagePanel.transform.localPosition.y, 1000);
    }

    /// <summary>
    /// Only acts while isLoading is true, restoring clip y, the original y and z -10, and hiding
    /// the waiting image; later calls do nothing until Loading runs again.
    /// </summary>
    void UnLoading()
    {
        if (isLoading)
        {
            isLoading = false;
            uiMessagePanel.clipRange = new Vector4(uiMessagePanel.clipRange.x, CenterX, uiMessagePanel.clipRange.z, uiMessagePanel.clipRange.w);
            mUIMsgReceive.JiaZai.SetActive(false);
            uiMessagePanel.transform.localPosition = new Vector3(uiMessagePanel.transform.localPosition.x, messagePos.y, -10);
        }
    }

    /// <summary>
    /// Runs only on a real tab change. It swaps the tab sprites and, for a filtered tab, widens the
    /// window to every message and raises isabc so Update prepends the rest.
    /// </summary>
    void ShowCurrentPage()  // 显示相应的界面和按钮
    {
        if(currentShowPage != lastShowPage)
        {
            Loading();

            TopButtonSp[currentShowPage].spriteName = topButtonStr[currentShowPage] + "_b"; // 设置为选中状态
            TopButtonSp[lastShowPage].spriteName = topButtonStr[lastShowPage] + "_a"; // 上次短线取消选中
            if (currentShowPage != 0)
            {
                maxMessageCount = chatMessage.AllRecieveMessage.Count;
                isabc = true;
            }                
        }
    }

    /// <summary>
    /// Opening slides button i to y = 60 * (i + 1) over 0.05 * (i + 1) seconds, e.g. button 2 moves
    /// to 180 in 0.15 s, but only if it is at or below 37 * (i + 1). Closing slides every button at
    /// or above 0 back to the origin.
    /// </summary>
    void ShowChatChanel()  // 显示公会.. 选择面板
    {
        if (isShowChatChanel == true)
        {
            for (int i = 0; i < LowButton.Length; i++)
            {
                if (LowButton[i].transform.localPosition.y <= (37 * (i + 1)))
                {
                    iTween.MoveTo(LowButton[i], iTween.Hash("position", new Vector3(LowButton[i].transform.localPosition.x, (60 * (i+1)), LowButton[i].transform.localPosition.z), "islocal", true, "time", (0.05f)*(i+1), "EaseType", iTween.EaseType.linear));
                }
            }
        }
        else
        {
            for (int i = 0; i < LowButton.Length; i++)
            {
                if (LowButton[i].transform.localPosition.y >= 0)
                {
                    iTween.MoveTo(LowButton[i], iTween.Hash("position", new Vector3(0, 0, 0), "islocal", true, "time", (0.05f)*(i+1), "EaseType", iTween.EaseType.linear));
                }
            }
        }
    }
    #region Chat_CallBack //聊天回调函数

    /// <summary>
    /// 发送信息到聊天服务器
    /// </summary>
    /// <param name="type">聊天类型</param>
    /// <param name="text">输入框中内容</param>
    /// <param name="target">私聊对象</param>
    private void SendMessageToServer(int type, string text, string target)
    {

        // A ":" is put in front of the text. Private chat strips it again with Substring(1),
        // channels 1 to 4 send it with the prefix, and horn chat (5) sends it without an item id.
        text = ":" + text;
        switch (type) {
            case 0:
                Global.mInterClient.PrivateChat(target, text.Substring(1), NewShowItemPos);
                break;
            case 1:
                Global.mInterClient.NormalChat(text, NewShowItemPos);
                break;
            case 2:
                Global.mInterClient.GroupChat(text, NewShowItemPos);
                break;
            case 3:
                Global.mInterClient.GuildChat(text, NewShowItemPos);
                break;
            case 4:
                Global.mInterClient.WorldChat(text, NewShowItemPos);
                break;
            case 5:
                Global.mInterClient.HornChat(text);
                break;
        }

        // The item id is used for one send only.
        NewShowItemPos = int.MaxValue;    
    
    }
    #endregion

    /// <summary>
    /// Lays out rows from newest to oldest, each row's y being (-300 + moveY) * CamIndex, where
    /// moveY adds NameFenJie * 30 + ItemFenJie * 60 for each row placed. With a one-line newest
    /// row, moveY is 30 and its y is -270 at CamIndex 1. A two-line row above it makes moveY 90 and
    /// y -210, so older rows stack upward. Rows not in the tab are hidden and do not add height.
    /// </summary>
    void ReedFromList(int currentType)
    {
        int num = 0;

        float moveY = 0;

        for (int i = messObj.Count - 1; i >= 0; i--)
        {
            int NowLabelFenJie = 1;
            int NameFenJie = 0;
            int ItemFenJie = 0;

            int moo = 0;

            int temp = 0;

            // Children are collected before the row is activated below, and
            // GetComponentsInChildren skips inactive objects. A row hidden by an earlier tab
            // therefore finds none here and takes the retry path, and lines hidden by an earlier
            // pass stay out of later counts.
            UILabel[] labels = messObj[i].oj.GetComponentsInChildren<UILabel>();

            UISprite[] sprites = messObj[i].oj.GetComponentsInChildren<UISprite>();

            switch (currentType)
            {
                case 0:
                    messObj[i].oj.SetActive(true);
                    #region  如果子元素为空
                   // A row with no visible label or sprite ends this pass; any pending retry is
                   // cancelled and one new pass is scheduled 0.1 s later, by which time the row is
                   // active.
                   if (labels.Length == 0 && sprites.Length==0)
                   {
                       CancelInvoke("SetReed");
                       Invoke("SetReed", 0.1f);//重新排版
                       return;
                   }                   
                    #endregion
                    #region  0 ;labels
                    // Labels are measured in 30-unit steps: a first label at y -15 and each drop
                    // of 30 beyond a multiple of 60 add to NameFenJie. NowLabelFenJie counts
                    // lines, with larger drops adding their whole multiples of 60, and labels past
                    // the sixth line are hidden. For y -15, -45, -75, NameFenJie ends at 3, giving
                    // 90 units of height.
                    if (labels.Length > 0)
                    {
                        moo = (int)labels[0].transform.localPosition.y;
                        if (moo == -15)
                        {
                            NameFenJie++;
                        }
                        for (int j = 0; j < labels.Length; j++)
                        {
                            if ((int)labels[j].transform.localPosition.y < moo)
                            {
                                if (NowLabelFenJie >= 6)
                                {
                                    labels[j].gameObject.SetActive(false);
                                }
                                else
                                {
                                    if ((moo - (int)labels[j].transform.localPosition.y) % 60 == 30)
                                    {
                                        NameFenJie++;
                                    }

                                    if ((int)labels[j].transform.localPosition.y < moo - 60)
                                    {
                                        int zhengshu2 = (moo - (int)labels[j].transform.localPosition.y) / 60;

                                        if ((moo - (int)labels[j].transform.localPosition.y) % 60 == 0)
                                        {
                                            NowLabelFenJie += zhengshu2 - 1;
                                        }
                                        else
                                        {
                                            NowLabelFenJie += zhengshu2;
                                        }
                                    }


                                    if (NowLabelFenJie < 6)
                                    {
                                        NowLabelFenJie++;
                                        moo = (int)labels[j].transform.localPosition.y;
                                    }
                                    else
                                    {
                                        labels[j].gameObject.transform.gameObject.SetActive(false);
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                    #region  0 ;sprites
                    // Sprites such as inline images count 60 units per new row of sprites,
                    // starting at one row while NameFenJie is below 6.
                    if (sprites.Length > 0)
                    {
                        if (NameFenJie < 6)
                        {
                            ItemFenJie++;
                        }
                        temp = (int)sprites[0].transform.localPosition.y;
                        for (int k = 0; k < sprites.Length; k++)
                        {
                            // Because && binds tighter than ||, on this tab every sprite is hidden
                            // once NameFenJie reaches 6, whatever its y; otherwise only sprites
                            // off the current sprite row are hidden once the total reaches 6.
                            if (NameFenJie >= 6 || NameFenJie + ItemFenJie >= 6 && (int)sprites[k].transform.localPosition.y != temp)
                            {
                                sprites[k].gameObject.SetActive(false);
                            }
                            else if ((int)sprites[k].transform.localPosition.y < temp)
                            {
                                ItemFenJie++;
                                temp = (int)sprites[k].transform.localPosition.y;
                            }
                        }
                    }
                    #endregion
                    moveY += NameFenJie * 30 + ItemFenJie * 60;
                    messObj[i].oj.transform.localPosition = new Vector3(-uiMessagePanel.clipRange.z / 2.0f, (-300 + moveY) * CamIndex, 0);

                    break;
                // Private tab: only type 0 rows are measured, with the same label and sprite rules
                // as the all tab. Once 25 matching rows are placed, UnLoading reveals the panel
                // without waiting for the rest.
                case 6:
                    if (messObj[i].type == 0)
                    {
                        num++;
                        if (num >= 25)
                        {
                            UnLoading();
                        }

                        messObj[i].oj.SetActive(true);


                        #region  如果子元素为空
                        if (labels.Length == 0 && sprites.Length == 0)
                        {
                            CancelInvoke("SetReed");
                            Invoke("SetReed", 0.1f);//重新排版
                            return;
                        }
                        #endregion
                        #region  私聊 ;labels
                        if (labels.Length > 0)
                        {
                            moo = (int)labels[0].transform.localPosition.y;
                            if (moo == -15)
                            {
                                NameFenJie++;
                            }
                            for (int j = 0; j < labels.Length; j++)
                            {
                                if ((int)labels[j].transform.localPosition.y < moo)
                                {
                                    if (NowLabelFenJie >= 6)
                                    {
                                        labels[j].gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        if ((moo - (int)labels[j].transform.localPosition.y) % 60 == 30)
                                        {
                                            NameFenJie++;
                                        }

                                        if ((int)labels[j].transform.localPosition.y < moo - 60)
                                        {
                                            int zhengshu2 = (moo - (int)labels[j].transform.localPosition.y) / 60;

                                            if ((moo - (int)labels[j].transform.localPosition.y) % 60 == 0)
                                            {
                                                NowLabelFenJie += zhengshu2 - 1;
                                            }
                                            else
                                            {
                                                NowLabelFenJie += zhengshu2;
                                            }
                                        }


                                        if (NowLabelFenJie < 6)
                                        {
                                            NowLabelFenJie++;
                                            moo = (int)labels[j].transform.localPosition.y;
                                        }
                                        else
                                        {
                                            labels[j].gameObject.transform.gameObject.SetActive(false);
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                        #region  私聊 ;sprites
                        if (sprites.Length > 0)
                        {
                            if (NameFenJie < 6)
                            {
                                ItemFenJie++;
                            }
                            temp = (int)sprites[0].transform.localPosition.y;
                            for (int k = 0; k < sprites.Length; k++)
                            {
                                // Here sprites are hidden only when the combined count has reached
                                // 6 and the sprite is off the current sprite row; sprites on that
                                // row still count.
                                if (NameFenJie + ItemFenJie >= 6)
                                {
                                    if ((int)sprites[k].transform.localPosition.y != temp)
                                    {
                                        sprites[k].gameObject.SetActive(false);
                                        continue;
                                    }
                                }

                                if ((int)sprites[k].transform.localPosition.y < temp)
                                {
                                    ItemFenJie++;
                                    temp = (int)sprites[k].transform.localPosition.y;
                                }
                            }
                        }
                        #endregion

                        moveY += NameFenJie * 30 + ItemFenJie * 60;
                        messObj[i].oj.transform.localPosition = new Vector3(-uiMessagePanel.clipRange.z / 2.0f, (-300 + moveY) * CamIndex, 0);
                    }
                    else
                    {
                        messObj[i].oj.SetActive(false);
                    }

                    break;
                // Same measurement as the private tab, for type 1 rows.
                case 5:
                    if(messObj[i].type==1)
                    {
                        num++;
                        if (num >= 25)
                        {
                            UnLoading();
                        }

                        messObj[i].oj.SetActive(true);


                        #region  如果子元素为空
                        if (labels.Length == 0 && sprites.Length == 0)
                        {
                            CancelInvoke("SetReed");
                            Invoke("SetReed", 0.1f);//重新排版
                            return;
                        }
                        #endregion
                        #region  1  ;labels
                        if (labels.Length > 0)
                        {
                            moo = (int)labels[0].transform.localPosition.y;
                            if (moo == -15)
                            {
                                NameFenJie++;
                            }
                            for (int j = 0; j < labels.Length; j++)
                            {
                                if ((int)labels[j].transform.localPosition.y < moo)
                                {
                                    if (NowLabelFenJie >= 6)
                                    {
                                        labels[j].gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        if ((moo - (int)labels[j].transform.localPosition.y) % 60 == 30)
                                        {
                                            NameFenJie++;
                                        }

                                        if ((int)labels[j].transform.localPosition.y < moo - 60)
                                        {
                                            int zhengshu2 = (moo - (int)labels[j].transform.localPosition.y) / 60;

                                            if ((moo - (int)labels[j].transform.localPosition.y) % 60 == 0)
                                            {
                                                NowLabelFenJie += zhengshu2 - 1;
                                            }
                                            else
                                            {
                                                NowLabelFenJie += zhengshu2;
                                            }
                                        }


                                        if (NowLabelFenJie < 6)
                                        {
                                            NowLabelFenJie++;
                                            moo = (int)labels[j].transform.localPosition.y;
                                        }
                                        else
                                        {
                                            labels[j].gameObject.transform.gameObject.SetActive(false);
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                        #region  1  ;sprites
                        if (sprites.Length > 0)
                        {
                            if (NameFenJie < 6)
                            {
                                ItemFenJie++;
                            }
                            temp = (int)sprites[0].transform.localPosition.y;
                            for (int k = 0; k < sprites.Length; k++)
                            {
                                if (NameFenJie + ItemFenJie >= 6)
                                {
                                    if ((int)sprites[k].transform.localPosition.y != temp)
                                    {
                                        sprites[k].gameObject.SetActive(false);
                                        continue;
                                    }
                                }

                                if ((int)sprites[k].transform.localPosition.y < temp)
                                {
                                    ItemFenJie++;
                                    temp = (int)sprites[k].transform.localPosition.y;
                                }
                            }
                        }
                        #endregion
                    
                        moveY += NameFenJie * 30 + ItemFenJie * 60;
                        messObj[i].oj.transform.localPosition = new Vector3(-uiMessagePanel.clipRange.z / 2.0f, (-300 + moveY) * CamIndex, 0);
                    }
                    else
                    {
                        messObj[i].oj.SetActive(false);
                    }

                    break;
                // Same measurement, for type 2 rows.
                case 4:
                    if (messObj[i].type == 2)
                    {
                        num++;
                        if (num >= 25)
                        {
                            UnLoading();
                        }
                        
                        messObj[i].oj.SetActive(true);

                        #region  如果子元素为空
                        if (labels.Length == 0 && sprites.Length == 0)
                        {
                            CancelInvoke("SetReed");
                            Invoke("SetReed", 0.1f);//重新排版
                            return;
                        }
                        #endregion
                        #region  2  ;labels
                        if (labels.Length > 0)
                        {
                            moo = (int)labels[0].transform.localPosition.y;
                            if (moo == -15)
                            {
                                NameFenJie++;
                            }
                            for (int j = 0; j < labels.Length; j++)
                            {
                                if ((int)labels[j].transform.localPosition.y < moo)
                                {
                                    if (NowLabelFenJie >= 6)
                                    {
                                        labels[j].gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        if ((moo - (int)labels[j].transform.localPosition.y) % 60 == 30)
                                        {
                                            NameFenJie++;
                                        }

                                        if ((int)labels[j].transform.localPosition.y < moo - 60)
                                        {
                                            int zhengshu2 = (moo - (int)labels[j].transform.localPosition.y) / 60;

                                            if ((moo - (int)labels[j].transform.localPosition.y) % 60 == 0)
                                            {
                                                NowLabelFenJie += zhengshu2 - 1;
                                            }
                                            else
                                            {
                                                NowLabelFenJie += zhengshu2;
                                            }
                                        }


                                        if (NowLabelFenJie < 6)
                                        {
                                            NowLabelFenJie++;
                                            moo = (int)labels[j].transform.localPosition.y;
                                        }
                                        else
                                        {
                                            labels[j].gameObject.transform.gameObject.SetActive(false);
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                        #region  2  ;sprites
                        if (sprites.Length > 0)
                        {
                            if (NameFenJie < 6)
                            {
                                ItemFenJie++;
                            }
                            temp = (int)sprites[0].transform.localPosition.y;
                            for (int k = 0; k < sprites.Length; k++)
                            {
                                if (NameFenJie + ItemFenJie >= 6)
                                {
                                    if ((int)sprites[k].transform.localPosition.y != temp)
                                    {
                                        sprites[k].gameObject.SetActive(false);
                                        continue;
                                    }
                                }

                                if ((int)sprites[k].transform.localPosition.y < temp)
                                {
                                    ItemFenJie++;
                                    temp = (int)sprites[k].transform.localPosition.y;
                                }
                            }
                        }
                        #endregion
                        moveY += NameFenJie * 30 + ItemFenJie * 60;
                        messObj[i].oj.transform.localPosition = new Vector3(-uiMessagePanel.clipRange.z / 2.0f, (-300 + moveY) * CamIndex, 0);
                    }
                    else
                    {
                        messObj[i].oj.SetActive(false);
                    }

                    break;
                // Same measurement, for type 3 rows.
                case 3:
                    if (messObj[i].type == 3)
                    {
                        num++;
                        if (num >= 25)
                        {
                            UnLoading();
                        }
                        
                        messObj[i].oj.SetActive(true);


                        #region  如果子元素为空
                        if (labels.Length == 0 && sprites.Length == 0)
                        {
                            CancelInvoke("SetReed");
                            Invoke("SetReed", 0.1f);//重新排版
                            return;
                        }
                        #endregion
                        #region  3  ;labels
                        if (labels.Length > 0)
                        {
                            moo = (int)labels[0].transform.localPosition.y;
                            if (moo == -15)
                            {
                                NameFenJie++;
                            }
                            for (int j = 0; j < labels.Length; j++)
                            {
                                if ((int)labels[j].transform.localPosition.y < moo)
                                {
                                    if (NowLabelFenJie >= 6)
                                    {
                                        labels[j].gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        if ((moo - (int)labels[j].transform.localPosition.y) % 60 == 30)
                                        {
                                            NameFenJie++;
                                        }

                                        if ((int)labels[j].transform.localPosition.y < moo - 60)
                                        {
                                            int zhengshu2 = (moo - (int)labels[j].transform.localPosition.y) / 60;

                                            if ((moo - (int)labels[j].transform.localPosition.y) % 60 == 0)
                                            {
                                                NowLabelFenJie += zhengshu2 - 1;
                                            }
                                            else
                                            {
                                                NowLabelFenJie += zhengshu2;
                                            }
                                        }


                                        if (NowLabelFenJie < 6)
                                        {
                                            NowLabelFenJie++;
                                            moo = (int)labels[j].transform.localPosition.y;
                                        }
                                        else
                                        {
                                            labels[j].gameObject.transform.gameObject.SetActive(false);
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                        #region  3  ;sprites
                        if (sprites.Length > 0)
                        {
                            if (NameFenJie < 6)
                            {
                                ItemFenJie++;
                            }
                            temp = (int)sprites[0].transform.localPosition.y;
                            for (int k = 0; k < sprites.Length; k++)
                            {
                                if (NameFenJie + ItemFenJie >= 6)
                                {
                                    if ((int)sprites[k].transform.localPosition.y != temp)
                                    {
                                        sprites[k].gameObject.SetActive(false);
                                        continue;
                                    }
                                }

                                if ((int)sprites[k].transform.localPosition.y < temp)
                                {
                                    ItemFenJie++;
                                    temp = (int)sprites[k].transform.localPosition.y;
                                }
                            }
                        }
                        #endregion
                        moveY += NameFenJie * 30 + ItemFenJie * 60;
                        messObj[i].oj.transform.localPosition = new Vector3(-uiMessagePanel.clipRange.z / 2.0f, (-300 + moveY) * CamIndex, 0);
                    }
                    else
                    {
                        messObj[i].oj.SetActive(false);
                    }

                    break;
                // Same measurement, for type 4 rows.
                case 2:
                    if (messObj[i].type == 4)
                    {
                        num++;

                        if (num >= 25)
                        {
                            UnLoading();
                        }
                        
                        messObj[i].oj.SetActive(true);

                        #region  如果子元素为空
                        if (labels.Length == 0 && sprites.Length == 0)
                        {
                            CancelInvoke("SetReed");
                            Invoke("SetReed", 0.1f);//重新排版
                            return;
                        }
                        #endregion
                        #region  4  ;labels
                        if (labels.Length > 0)
                        {
                            moo = (int)labels[0].transform.localPosition.y;
                            if (moo == -15)
                            {
                                NameFenJie++;
                            }
                            for (int j = 0; j < labels.Length; j++)
                            {
                                if ((int)labels[j].transform.localPosition.y < moo)
                                {
                                    if (NowLabelFenJie >= 6)
                                    {
                                        labels[j].gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        if ((moo - (int)labels[j].transform.localPosition.y) % 60 == 30)
                                        {
                                            NameFenJie++;
                                        }

                                        if ((int)labels[j].transform.localPosition.y < moo - 60)
                                        {
                                            int zhengshu2 = (moo - (int)labels[j].transform.localPosition.y) / 60;

                                            if ((moo - (int)labels[j].transform.localPosition.y) % 60 == 0)
                                            {
                                                NowLabelFenJie += zhengshu2 - 1;
                                            }
                                            else
                                            {
                                                NowLabelFenJie += zhengshu2;
                                            }
                                        }


                                        if (NowLabelFenJie < 6)
                                        {
                                            NowLabelFenJie++;
                                            moo = (int)labels[j].transform.localPosition.y;
                                        }
                                        else
                                        {
                                            labels[j].gameObject.transform.gameObject.SetActive(false);
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                        #region  4  ;sprites
                        if (sprites.Length > 0)
                        {
                            if (NameFenJie < 6)
                            {
                                ItemFenJie++;
                            }
                            temp = (int)sprites[0].transform.localPosition.y;
                            for (int k = 0; k < sprites.Length; k++)
                            {
                                if (NameFenJie + ItemFenJie >= 6)
                                {
                                    if ((int)sprites[k].transform.localPosition.y != temp)
                                    {
                                        sprites[k].gameObject.SetActive(false);
                                        continue;
                                    }
                                }

                                if ((int)sprites[k].transform.localPosition.y < temp)
                                {
                                    ItemFenJie++;
                                    temp = (int)sprites[k].transform.localPosition.y;
                                }
                            }
                        }
                        #endregion
                        moveY += NameFenJie * 30 + ItemFenJie * 60;
                        messObj[i].oj.transform.localPosition = new Vector3(-uiMessagePanel.clipRange.z / 2.0f, (-300 + moveY) * CamIndex, 0);
                    }
                    else
                    {
                        messObj[i].oj.SetActive(false);
                    }

                    break;
                // Same measurement, for type 6 rows, which include local notices.
                case 1:
                    if (messObj[i].type == 6)
                    {
                        num++;
                        if (num >= 25)
                        {
                            UnLoading();
                        }
                        
                        messObj[i].oj.SetActive(true);


                        #region  如果子元素为空
                        if (labels.Length == 0 && sprites.Length == 0)
                        {
                            CancelInvoke("SetReed");
                            Invoke("SetReed", 0.1f);//重新排版
                            return;
                        }
                        #endregion
                        #region  6 ;labels
                        if (labels.Length > 0)
                        {
                            moo = (int)labels[0].transform.localPosition.y;
                            if (moo == -15)
                            {
                                NameFenJie++;
                            }
                            for (int j = 0; j < labels.Length; j++)
                            {
                                if ((int)labels[j].transform.localPosition.y < moo)
                                {
                                    if (NowLabelFenJie >= 6)
                                    {
                                        labels[j].gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        if ((moo - (int)labels[j].transform.localPosition.y) % 60 == 30)
                                        {
                                            NameFenJie++;
                                        }

                                        if ((int)labels[j].transform.localPosition.y < moo - 60)
                                        {
                                            int zhengshu2 = (moo - (int)labels[j].transform.localPosition.y) / 60;

                                            if ((moo - (int)labels[j].transform.localPosition.y) % 60 == 0)
                                            {
                                                NowLabelFenJie += zhengshu2 - 1;
                                            }
                                            else
                                            {
                                                NowLabelFenJie += zhengshu2;
                                            }
                                        }


                                        if (NowLabelFenJie < 6)
                                        {
                                            NowLabelFenJie++;
                                            moo = (int)labels[j].transform.localPosition.y;
                                        }
                                        else
                                        {
                                            labels[j].gameObject.transform.gameObject.SetActive(false);
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                        #region  6 ;sprites
                        if (sprites.Length > 0)
                        {
                            if (NameFenJie < 6)
                            {
                                ItemFenJie++;
                            }
                            temp = (int)sprites[0].transform.localPosition.y;
                            for (int k = 0; k < sprites.Length; k++)
                            {
                                if (NameFenJie + ItemFenJie >= 6)
                                {
                                    if ((int)sprites[k].transform.localPosition.y != temp)
                                    {
                                        sprites[k].gameObject.SetActive(false);
                                        continue;
                                    }
                                }

                                if ((int)sprites[k].transform.localPosition.y < temp)
                                {
                                    ItemFenJie++;
                                    temp = (int)sprites[k].transform.localPosition.y;
                                }
                            }
                        }
                        #endregion
                        moveY += NameFenJie * 30 + ItemFenJie * 60;
                        messObj[i].oj.transform.localPosition = new Vector3(-uiMessagePanel.clipRange.z / 2.0f, (-300 + moveY) * CamIndex, 0);
                    }
                    else
                    {
                        messObj[i].oj.SetActive(false);
                    }

                    break;
                default:
                    break;
            }              
        }
        // AllMesCount holds the number of rows matching a filtered tab, and stays 0 on the all
        // tab. The final UnLoading reveals the panel even when fewer than 25 rows matched.
        AllMesCount = num;
        UnLoading();
    }

    /// <summary>
    /// Invoke target for the delayed layout retries.
    /// </summary>
    private void SetReed()
    {
        ReedFromList(currentShowPage);
    }

    private void SetScrollBar()
    {
        scrollBar.scrollValue = 1f;
    }

    /// <summary>
    /// Appends a quick phrase to the input and hides the empty-input warning.
    /// </summary>
    public void HighSpeedTalk(string text)
    {
        input.label.text += text;
        SetWarningActive();
    }

    public void CloseHighSpeed()
    {
        Destroy(HighSpeedPanel);
        HighSpeedPanel = null;
    }

    private void SetWarningActive()
    {
        Warning.gameObject.SetActive(false);
    }

    #region 玩家功能列表回调

    /// <summary>
    /// Closes the whole chat window first, then sends message 3843 with the stored name and
    /// direction 1 through the UI receiver.
    /// </summary>
    private void ckzb_Click()
    {
        CloseButton_Click();
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 3843;
        param.msgDirection = 1;
        param.param = NameStr;
        Global.mUIReceive.SendMessage("uiToui", param);
        CloseButtonPanel();
    }

    private void jwhy_Click()
    {
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 514;
        param.param = NameStr;
        Global.mUIReceive.SendMessage("uiToui", param);
        CloseButtonPanel();
    }

    private void siliao_Click()
    {
        SelectTalkChanel(false, NameStr);
        CloseButtonPanel();
    }

    /// <summary>
    /// Refuses to invite the player's own name; otherwise sends message 258 with the stored name.
    /// </summary>
    private void yqzd_Click()
    {
        if (NameStr == Global.mInterClient.mMainCharacter.mName)
        {
            Global.Alert("不能邀请自己组队！");
            return;
        }
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 258;
        param.param = NameStr;
        Global.mUIReceive.SendMessage("uiToui", param);
        CloseButtonPanel();
    }

    #endregion

    #region Face_CallBack //外部表情点击回调函数

    /// <summary>
    /// The face button's object name is its number: 1..24 are always added as "%%n%%", and 25..48
    /// only while UIMsgReceive.VIPTIME is positive, else the VIP purchase panel opens. A
    /// non-numeric name parses to 0 and adds nothing.
    /// </summary>
    void SelectFace(GameObject sender) 
    {
        if (sender != null)
        { 
            int num;
            int.TryParse(sender.name, out num);

            if (num > 0 && num <= 24)  //普通表情
            {           
                input.label.text += "%%" + sender.name + "%%";

            }
            else if (num > 24 && num <= 48) //VIP表情
            {
                if (UIMsgReceive.VIPTIME > 0)
                {
                    input.label.text += "%%" + sender.name + "%%";
                }
                else
                { 
                    //显示VIP涂层
                    _xmlDataParse.ShowBuyVIPPanel(1);
                }
            }
        }
    }
    #endregion

    #region Item_Button_CallBack //聊天包装栏事件回调函数
    /// <summary>
    /// Toggles the quick-phrase panel, creating it in front at z -20 or destroying it.
    /// </summary>
    void HighSpeedButton_click()  // 高速聊天界面
    {
        if (HighSpeedPanel == null)
        {
            HighSpeedPanel = (GameObject)Instantiate(HighSpeedPref);
            HighSpeedPanel.transform.parent = this.gameObject.transform;
            HighSpeedPanel.transform.localPosition = new Vector3(Screen.width / 2f - 60, 0, -20);
            HighSpeedPanel.transform.localScale = Vector3.one;
        }
        else
        {
            Destroy(HighSpeedPanel);
            HighSpeedPanel = null;
        }
    }

    /// <summary>
    /// Passes this chat object to the UI receiver with message 12288.
    /// </summary>
    private void OtherClick()
    {      
       
        GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType = 12288;
        param.param = this.gameObject;
    
        Global.mUIReceive.SendMessage("uiToui", param);
    }
    #endregion

    #region TopButton_CallBack 上部关闭按钮回调函数
    /// <summary>
    /// Destroys every row and tells the UI receiver to close with message 3073, while the shared
    /// lists on ChatMessage keep their entries, so reopening rebuilds rows from them. The send
    /// channel is saved for SelectTalkChanel to restore.
    /// </summary>
    void CloseButton_Click()
    {
        chatMessage.isShowChatPanel = false; // 将showchatpanel置为false
        for (int i = 0; i < messObj.Count; i++)
        {
            Destroy(messObj[i].oj);
        }

        messObj.RemoveRange(0, messObj.Count);

        Global.lastChatType = currentSelectPage;

        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 3073;
        Global.mUIReceive.SendMessage("uiToui", param);
        param = null;
    }
    #endregion

    #region RightButton_CallBack //左边按钮回调函数
    void CurrentChatButton_Click()
    {
        isShowChatChanel = !isShowChatChanel;
        ShowChatChanel();
    }

    #endregion

    #region SendMes_CallBack//发送各种聊天信息，并转换类型
    void SendMesButton_Click()
    {
        string mesString = input.label.text;
        NewShowItemPos = int.MaxValue;
        // Only the first "##digits,text##" token sets the item id; for "##1234,abc##" the digits
        // between the "##" and the first comma give 1234.
        Regex r = new Regex(@"##\d+,\S+##");
        Match m = r.Match(mesString);
        if (m.Success) {
            string txt = m.Value;
            if (txt.Contains(",")) {
                int id;
                if (int.TryParse(txt.Substring(2, txt.IndexOf(",") - 2), out id)) {
                    NewShowItemPos = id;
                }
                else {
                    NewShowItemPos = int.MaxValue;
                }
            }
        }

        // Each known face code "%%n%%" becomes an image tag with src "%n%"; codes outside 1..48,
        // and VIP codes without VIP time, stay as typed. Replace swaps every copy of a token at
        // once.
        r = new Regex(@"%%(.*?)%%");

        MatchCollection matches = r.Matches(mesString);

        if (matches.Count > 0)
        {
            string num = string.Empty;
            int result = 0;

            foreach (Match ma in matches)
            {
                num = ma.Value.Replace("%%", string.Empty);
                int.TryParse(num, out result);

                if (result > 0 && result <= 48)
                {
                    if (result <= 24) //普通表情
                    {                       
                        num = "%" + result.ToString() + "%";
                        mesString = mesString.Replace(ma.Value, "<img align='center' src='" + num + "'>");
                    }
                    else if (result > 24 && result <= 48 && UIMsgReceive.VIPTIME > 0) //VIP表情
                    { 
                        num = "%" + result.ToString() + "%";
                        mesString = mesString.Replace(ma.Value, "<img align='center' src='" + num + "'>");
                    }
                }
            }
        }

        // The limit counts UTF-8 bytes, not characters: at 3 bytes per CJK character, 165 of them
        // (495 bytes) pass and 166 (498 bytes) are rejected, which also clears the input.
        Encoding gbk = Encoding.GetEncoding("UTF-8");
        int length = 0;
        if(gbk != null)
            length = gbk.GetByteCount(mesString);
        if (length > 496)

        {

            Global.Alert("发送字数超过限制，请重新输入！");
            input.label.text = string.Empty;
            return;
        }

        // The last words are saved from the raw input, with any coordinate link removed.
        if (currentSelectPage != 0)
        {
            //save the last words
            if (!string.IsNullOrEmpty(GPSStr)) {
                Global.saveLastWords = input.label.text.Replace(GPSStr, string.Empty);
            }
            else {
                Global.saveLastWords = input.label.text;
            }
        }
        

        if (mesString.Length >= 1)
        {
            switch (currentSelectPage)
            {
                case 0:
                    // Without a target, a local type 6 notice is added to the shared list instead
                    // of sending, and Update will show it.
                    if (TargetName == string.Empty
                        || TargetName == null)
                    {
                        chatMessage.AllMessageType.Add(6);
                        chatMessage.AllRecieveMessage.Add("缺少私聊对象!!");
                    }
                    else
                    {
                        string chatContent;
                        try
                        {
                            // Cuts "/" plus the name off the front; input shorter than that
                            // throws, and the notice is added instead.
                            chatContent = mesString.Substring(TargetName.Length + 1);
                        }
                        catch
                        {
                            chatMessage.AllMessageType.Add(6);
                            chatMessage.AllRecieveMessage.Add("缺少私聊对象!!");
                            return;
                        }

                        SendMessageToServer(0, chatContent, TargetName);

                        if (!string.IsNullOrEmpty(GPSStr)) {
                            Global.saveLastWords = chatContent.Replace(GPSStr, string.Empty);
                        } else {
                            Global.saveLastWords = chatContent;
                        }
                        
                        Global.saveLastName = TargetName;

                        // The private prefix is put back so the next line goes to the same target.
                        input.label.text = "/" + TargetName + " ";
                    }
                    break;
                case 4:
                    // Below level 20, world chat clears the input and sends an empty string
                    // instead of the typed text.
                    if (Global.mInterClient.mMainCharacter.mLevel < 20) {
                        input.label.text = string.Empty;
                        SendMessageToServer(currentSelectPage, input.label.text, string.Empty);
                    } else {
                        SendMessageToServer(currentSelectPage, mesString, string.Empty);
                    }                    
                    input.label.text = string.Empty;
                    break;
                default:
                    SendMessageToServer(currentSelectPage, mesString, string.Empty);
                        input.label.text = string.Empty;

                    break;
            }
        }
        else
        {
            // Empty input shows the warning for 1.5 s; cancelling first restarts that delay on
            // repeated empty sends.
            Warning.gameObject.SetActive(true);
            Warning.text = warn;
            CancelInvoke("SetWarningActive");
            Invoke("SetWarningActive", 1.5f);
        }
    }    

    /// <summary>
    /// Adds the player's own sent line to the shared list so it shows like incoming chat. Private
    /// lines show the target with any "【...区】" tag removed from the visible name while the link
    /// keeps the full name. Channels 1..4 drop the first character of msg, with a VIP badge on 1
    /// and 4. Other states and empty msg add nothing.
    /// </summary>
    public void GetResMsg(int state, string msg,string target_name = "")
    {
        if (!string.IsNullOrEmpty(msg)) {
            msg = ChatMessage.ItmeFilter(msg);
            switch (state) {
                case 0: // 私聊
                    string _name = target_name;
                    Regex reg = new Regex(@"【(.*?)区】");

                    Match m = reg.Match(_name);

                    if (m != null && !string.IsNullOrEmpty(m.Value)) {
                        _name = _name.Replace(m.Value, string.Empty);
                    }
                   
                    string info0 = "你对" + "<a href='" + "event" + ":" + "local_name_" + target_name + "'>" + "[ " + _name + " ]" + "</a>" + " 说:" + "&nbsp;" + msg.Substring(0);
                    chatMessage.AllRecieveMessage.Add(info0);
                    // Text and type are always added together to keep the two shared lists paired
                    // by index.
                    chatMessage.AllMessageType.Add(state);
                    break;
                case 1: // 普通
                case 4: // 世界
                    if (UIMsgReceive.VIPTIME > 0)
                    {
                        chatMessage.AllRecieveMessage.Add("<a href='event:local_name_" + Global.mInterClient.mMainCharacter.mName + "'>[ " + Global.mInterClient.mMainCharacter.mName + " ]</a> <font color=" +
                            "#ff9900>&nbsp;[VIP]</font> &nbsp;: " + msg.Substring(1));
                    }
                    else
                    {
                        chatMessage.AllRecieveMessage.Add("<a href='event:local_name_" + Global.mInterClient.mMainCharacter.mName + "'>[ " + Global.mInterClient.mMainCharacter.mName + " ]</a> &nbsp;: " + msg.Substring(1));
                    }

                    
                    chatMessage.AllMessageType.Add(state);
                    break;
                case 2: // 队伍
                case 3: // 公会
                    chatMessage.AllRecieveMessage.Add("<a href='event:local_name_" + Global.mInterClient.mMainCharacter.mName + "'>[ " + Global.mInterClient.mMainCharacter.mName + " ]</a> &nbsp;: " + msg.Substring(1));

                    chatMessage.AllMessageType.Add(state);
                    break;
            }
        }

    }
    #endregion

    void Input_Click()
    {
        Warning.gameObject.SetActive(false);
    }

    #region  Face

    public void onBtnDemoClicked(GameObject sender) 
    {
      
    }

    #endregion

    #region GPS

    /// <summary>
    /// Remembers where the clicked link is so ClickName can open its menu there, then hands the
    /// link text to XmlDataParse; Update polls that object's isShowItem and isShowName flags.
    /// </summary>
    public void onLinkClicked(GameObject sender)
    {
        NGUILinkText linkText = sender.GetComponent<NGUILinkText>();
        if (linkText != null) {
            ShowItemPos = linkText.transform.position;
            if (xdata != null) {
                xdata.ParseLinkText(linkText.linkText);
            }
        }
    }

    #endregion

    #region 添加表情

    /// <summary>
    /// Toggles the face panel.
    /// </summary>
    void FaceButtonClick()
    {
        if (mFacePanel.activeSelf == true)
        {
            mFacePanel.SetActive(false);
        }
        else
        {
            mFacePanel.SetActive(true); //显示表情面板
        }
    }

    #endregion

    #region 发送GPS坐标

    /// <summary>
    /// Appends a coordinate link for the current map and target position and sends it at once on
    /// the selected channel. GPSStr lets the saved last words drop it, and the input is cleared
    /// afterwards, including the "/name " private chat leaves behind.
    /// </summary>
    void SendGPSPos()
    {
        string posString = "<a href='event:local_GPS_" + Global.mInterClient.mMap.mMap_ID + "_" + DisplayMap.mTarget.mLogicPositionX + "_" + DisplayMap.mTarget.mLogicPositionY + 
            "'>" + "<font color='#00f2e7'>" + "&nbsp;" + "坐标" + "&nbsp;" + "|" + "&nbsp;" + Global.mInterClient.mMap.mName + "【" + DisplayMap.mTarget.mLogicPositionX + "." + DisplayMap.mTarget.mLogicPositionY + "】" + "</font>" + "</a>";

        input.label.text += posString;   
        GPSStr = posString; 

        SendMesButton_Click();
        input.label.text = string.Empty;
    }

    #endregion

    #region Chat_Page

    /// <summary>
    /// Each channel button collapses the channel list, sets the send channel (0..5 in button order)
    /// and shows its sprite.
    /// </summary>
    void SelectPerChatButton_Click()
    {
        isShowChatChanel = false;
        ShowChatChanel();
        currentSelectPage = 0;
        SelectButtonSp.spriteName = selectButtonStr[currentSelectPage];
    }
    void SelectCommonButton_Click()
    {
        isShowChatChanel = false;
        ShowChatChanel();
        currentSelectPage = 1;
        SelectButtonSp.spriteName = selectButtonStr[currentSelectPage];
    }
    void SelectTeamButton_Click()
    {
        isShowChatChanel = false;
        ShowChatChanel();
        currentSelectPage = 2;
        SelectButtonSp.spriteName = selectButtonStr[currentSelectPage];
    }
    void SelectGuildButton_Click()
    {
        isShowChatChanel = false;
        ShowChatChanel();
        currentSelectPage = 3;
        SelectButtonSp.spriteName = selectButtonStr[currentSelectPage];
    }
    void SelectWorldButton_Click()
    {
        isShowChatChanel = false;
        ShowChatChanel();
        currentSelectPage = 4;
        SelectButtonSp.spriteName = selectButtonStr[currentSelectPage];
    }
    void SelectBugleButton_Click()
    {
        isShowChatChanel = false;
        ShowChatChanel();
        currentSelectPage = 5;
        SelectButtonSp.spriteName = selectButtonStr[currentSelectPage];
    }

    #endregion

    #region PageButton_CallBack //左边按钮回调函数

    /// <summary>
    /// Each tab button records the old tab, switches with Loading hiding the panel, resets the
    /// scroll to the bottom and schedules one layout pass 0.1 s later. Clicking the current tab
    /// does nothing.
    /// </summary>
    void ShowAllButton_Click()
    {
        lastShowPage = currentShowPage;
        currentShowPage = 0;
        if(lastShowPage != currentShowPage)
        {
            ShowCurrentPage();
            scrollBar.scrollValue = 0f;
            scrollBar.scrollValue = 1f;
            CancelInvoke("SetReed");
            Invoke("SetReed", 0.1f);
        }     
    }

    /// <summary>
    /// Tab 1, whose rows show message type 6.
    /// </summary>
    void ShowSystemButton_Click()
    {
        lastShowPage = currentShowPage;
        currentShowPage = 1;
        if (lastShowPage != currentShowPage)
        {
            ShowCurrentPage();
            scrollBar.scrollValue = 0f;
            scrollBar.scrollValue = 1f;
            CancelInvoke("SetReed");
            Invoke("SetReed", 0.1f);
        }
    }

    /// <summary>
    /// Tab 2, whose rows show message type 4.
    /// </summary>
    void ShowWorldButton_Click()
    {
        lastShowPage = currentShowPage;
        currentShowPage = 2;
        if (lastShowPage != currentShowPage)
        {
            ShowCurrentPage();
            scrollBar.scrollValue = 0f;
            scrollBar.scrollValue = 1f;
            CancelInvoke("SetReed");
            Invoke("SetReed", 0.1f);
        }
    }

    /// <summary>
    /// Tab 3, whose rows show message type 3.
    /// </summary>
    void ShowGuildButton_Click()
    {
        lastShowPage = currentShowPage;
        currentShowPage = 3;
        if (lastShowPage != currentShowPage)
        {
            ShowCurrentPage();
            scrollBar.scrollValue = 0f;
            scrollBar.scrollValue = 1f;
            CancelInvoke("SetReed");
            Invoke("SetReed", 0.1f);
        }
    }

    /// <summary>
    /// Tab 4, whose rows show message type 2.
    /// </summary>
    void ShowTeamButton_Click()
    {
        lastShowPage = currentShowPage;
        currentShowPage = 4;
        if (lastShowPage != currentShowPage)
        {
            ShowCurrentPage();
            scrollBar.scrollValue = 0f;
            scrollBar.scrollValue = 1f;
            CancelInvoke("SetReed");
            Invoke("SetReed", 0.1f);
        }
    }

    /// <summary>
    /// Tab 5, whose rows show message type 1.
    /// </summary>
    void ShowCommonButton_Click()
    {
        lastShowPage = currentShowPage;
        currentShowPage = 5;
        if (lastShowPage != currentShowPage)
        {
            ShowCurrentPage();
            scrollBar.scrollValue = 0f;
            scrollBar.scrollValue = 1f;
            CancelInvoke("SetReed");
            Invoke("SetReed", 0.1f);
        }
    }

    /// <summary>
    /// Tab 6, whose rows show message type 0, the private messages.
    /// </summary>
    void ShowPerChatButton_Click()
    {
        lastShowPage = currentShowPage;
        currentShowPage = 6;
        if (lastShowPage != currentShowPage)
        {
            ShowCurrentPage();
            scrollBar.scrollValue = 0f;
            scrollBar.scrollValue = 1f;
            CancelInvoke("SetReed");
            Invoke("SetReed", 0.1f);
        }
    }
    #endregion

    /// <summary>
    /// Hands the sound toggle to Global.OpenCloseSound.
    /// </summary>
    private void BugleSound()
    {
       Global.OpenCloseSound();
    }

}
