/*
 * Drives the login screen of a Unity client: it starts the login, fetches and shows bulletins,
 * checks the resource version, opens the game connection and authenticates it through a web
 * request. EnterGame starts GETVesion, which may delete outdated resource folders, then replaces
 * Global.mInterClient and starts an 8-second timeout. Connect clears that timeout before GET posts
 * the signed account data and passes the returned key to Authenticate. Bulletins go from
 * PostBullentinData into mBullentinDataList, which ShowBullentin and the coroutine both render
 * through TipStringHander. Further coroutines report character creation and deletion to a web
 * endpoint whose address GetIPAddr looks up once and caches, and most outcomes reach the UI as a
 * Msgparam with a numeric type sent to Global.mUIReceive.
 */
using System.Xml;
using System.IO;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Linq;
using InterMsg;

public class LoginController : MonoBehaviour
{
    public Recieve mRecieve;
    public GameObject QQButton;
    public GameObject WeiChatButton;
    public GameObject LoginAgainButton;
    public GameObject GameCon;
    public GameObject LittleMap;
    public bool IsCutover = false;
    public bool CutoverOver = false;
    /// <summary>
    /// Holds the text returned by the authentication web request in GET, which is handed on to
    /// Authenticate.
    /// </summary>
    string Authenticatekey;
    public float connectTime = 0;
	
	/// <summary>
	/// Seconds gathered since the last camera zoom step; Update takes a step once it reaches 0.02
	/// and then resets it to zero.
	/// </summary>
	float Change_time=0f;
	/// <summary>
	/// Static, so code outside this instance can start the camera zoom; Update clears it once the
	/// size reaches DisplayMap.ChangeCameraParam.
	/// </summary>
	public static bool startChange=false;	
		
    /// <summary>
    /// Counts seconds only while mStartConnect is true; GETVesion sets mStartConnect after opening
    /// a connection, and Connect clears both fields.
    /// </summary>
    public float mConnectTime = 0;
    public bool mStartConnect = false;
    public GameObject mBg;
    /// <summary>
    /// While true, Update counts up to 15 seconds and then drops the connection and notifies the
    /// UI.
    /// </summary>
    public bool mCheckNet = false;
    private float mCheckNetTime = 0;
    public UILabel tipsText;
    public GameObject mAuthenTips;
    public GameObject mServerFullTips;

    /// <summary>
    /// Found by object name in Start and used for login, the channel string, the uid and account
    /// switching.
    /// </summary>
    private Recieve m_Recieve;
    public GameObject BullentinPanel;
    public GameObject BullentinPref;
    /// <summary>
    /// Bulletins whose date window contains the time of the fetch. This class only adds to and
    /// sorts the list and never clears it, so later GetBullentin calls reuse it.
    /// </summary>
    public List<BullentinData> mBullentinDataList = new List<BullentinData>();
    public Transform BullentinTran;
    public UIScrollBar uiScrollBar;
    public GameObject ScrollBarBg;
    public GameObject mBullentinJiantou;
    public BoxCollider BullentinBoxCol;
    public UILabel mBullentinLab;
    /// <summary>
    /// Candidate server addresses, tried in order when no cached best_ip answers.
    /// </summary>
    IpAddr[] mAllIPList;

    void Start()
    {
        // Loaded once here; the bulletin and version requests fall back to this list.
        mAllIPList = Initializer.GetInstance().GetAllIps();

        m_Recieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
        // The login check runs two seconds after start rather than at once.
        Invoke("CheckIsNoNetwork", 2f);
        // The calls below leave both login buttons hidden.
        QQButton.SetActive(true);
        WeiChatButton.SetActive(false);
        QQButton.SetActive(false);
        WeiChatButton.SetActive(false);
    }

    /// <summary>
    /// Static, so it stays set across instances until an online check clears it; it keeps the
    /// offline path from calling Login more than once.
    /// </summary>
    static bool hasNoNetworkLoginCalled = false;


    /// <summary>
    /// When offline, calls Login once and rechecks every 3 seconds until the receiver has a uid.
    /// When online, it resets the offline flag and calls Login on every run without rescheduling.
    /// </summary>
    void CheckIsNoNetwork()
    {
        if (!IsNetworkConnect())
        {
            if (!hasNoNetworkLoginCalled)
            {
                hasNoNetworkLoginCalled = true;
                m_Recieve.Login();
            }

            // Rechecking stops as soon as a uid exists; the online branch below does not
            // reschedule, so reaching it also ends the polling.
            if (m_Recieve.uid == string.Empty)
            {
                Invoke("CheckIsNoNetwork", 3f);
            }
        }
        else
        {
            hasNoNetworkLoginCalled = false;
            m_Recieve.Login();
        }
    }

    /// <summary>
    /// Each frame runs four independent checks: the network watchdog, the bulletin arrow, the
    /// camera zoom and the connect timeout.
    /// </summary>
    void Update()
    {
        if (mCheckNet)
        {
            if (mCheckNetTime < 15)
            {
                // Time.deltaTime is scaled, so dividing by timeScale keeps the 15-second limit in
                // real seconds; at timeScale 0.5 each frame adds twice its scaled delta.
                mCheckNetTime += Time.deltaTime / Time.timeScale;
            }
            else
            {
                mCheckNetTime = 0;
                // The shared client is set to null so later null checks, such as the one in
                // GETVesion, find no client.
                if (Global.mInterClient != null)
                {
                    Global.mInterClient.DestroyTheEnd();
                    Global.mInterClient = null;
                }
                mCheckNet = false;
                GarteRel.Msgparam msg = new GarteRel.Msgparam();
                msg.msgType = 8192;
                Global.mUIReceive.SendMessage("uiToui", msg);
            }
        }
        else
        {
            mCheckNetTime = 0;
        }

        // The arrow shows while the bulletin scrollbar is short of its end; 0.999 rather than 1
        // allows for float rounding at the bottom.
        if (BullentinPanel.activeSelf && ScrollBarBg.activeSelf)
        {
            if (uiScrollBar.scrollValue >= 0.999f)
            {
                mBullentinJiantou.SetActive(false);
            }
            else
            {
                mBullentinJiantou.SetActive(true);
            }
        }
		
		
				
		// Moves the UI camera's orthographic size toward DisplayMap.ChangeCameraParam by 0.003 per
		// step, at most one step per frame and only after 0.02 seconds have gathered. Example:
		// from 5.000 to a target of 5.030 takes 10 steps; the step that reaches or passes the
		// target is clamped to it and clears startChange.
		if (startChange)
		{			
			Change_time +=Time.deltaTime;
			if (Change_time>=(20f/1000f))
			{
					// A larger target grows the size. Otherwise, including when the size already
					// equals the target, it shrinks one step and the clamp then snaps it back to
					// the target and stops.
					if (DisplayMap.ChangeCameraParam>UICamera.mainCamera.orthographicSize)
					{
						UICamera.mainCamera.orthographicSize +=3f/1000f;
						Change_time =0f;
					
						if (UICamera.mainCamera.orthographicSize>=DisplayMap.ChangeCameraParam)
						{
							UICamera.mainCamera.orthographicSize =DisplayMap.ChangeCameraParam;
							startChange = false;
						}
					}
					else
					{
						UICamera.mainCamera.orthographicSize-=3f/1000f;
						Change_time =0f;
					
						if (UICamera.mainCamera.orthographicSize<=DisplayMap.ChangeCameraParam)
						{
							UICamera.mainCamera.orthographicSize =DisplayMap.ChangeCameraParam;
							startChange = false;
						}
					}					
			}
		}

        // Connect timeout: if Connect has not cleared mStartConnect within 8 scaled seconds, the
        // UI gets message type 8192, unless a login panel already exists.
        if (mStartConnect)
        {
            if (mConnectTime < 8f)
            {
                mConnectTime += Time.deltaTime;
            }
            else
            {
                mConnectTime = 0f;
                mStartConnect = false;

                UIMsgReceive msg = Global.mUIReceive.GetComponent<UIMsgReceive>();
                if (msg != null)
                {
                    if (msg.loginPanel != null)
                    {
                        // Ends this Update early; this is the last block, so no other check is
                        // skipped.
                        return;
                    }
                }

                GarteRel.Msgparam msgp = new GarteRel.Msgparam();
                msgp.msgType = 8192;
                Global.mUIReceive.SendMessage("uiToui", msgp);
            }
        }
    }
    /// <summary>
    /// Fetches the bulletin XML and keeps entries whose start is not after now and whose end is not
    /// before now. With auto_show, flag "0" entries are kept only the first time their ggid is seen
    /// on this device, flag "1" entries every time, and other flags are skipped. Without auto_show
    /// every entry in the window is kept.
    /// </summary>
    IEnumerator PostBullentinData(bool auto_show)
    {
        string channel = m_Recieve.getChannel();
        string operating = string.Empty;
        string platform = string.Empty;
        if (!string.IsNullOrEmpty(channel))
        {
            // A channel such as "abc_def" gives operating "abc" and platform "def"; a channel
            // without an underscore leaves both empty.
            string[] data = channel.Split('_');
            if (data.Length > 1)
            {
                operating = data[0];
                platform = data[1];
            }
        }

        WWWForm form = new WWWForm();
        form.AddField("func", "Bullentin");
        form.AddField("operating", operating);
        form.AddField("platform", platform);
		WWW getData = null;
		
		bool findIP = false;
        // The cached best_ip is tried first; only if it fails are the addresses in mAllIPList
        // tried in order, and the first one that answers replaces the cache.
        if (PlayerPrefs.HasKey("best_ip"))
        {
            getData = new WWW("http://" + PlayerPrefs.GetString("best_ip") + "/server/getserver.php", form);
            yield return getData;
            if (getData.error == null)
            {
                findIP = true;
            }
        }

        if (!findIP)
        {
            if (mAllIPList != null && mAllIPList.Length>0)
            {                
                foreach (var ip in mAllIPList)
                {
                    getData = new WWW("http://" + ip.Ip + "/server/getserver.php", form);
                    yield return getData;
                    if (getData.error == null)
                    {
                        PlayerPrefs.SetString("best_ip", ip.Ip);
                        break;
                    }
                }
            }
            else
            {
                // With no address list, the configured web_ip is used once and is not cached.
                getData = new WWW("http://" + Initializer.GetInstance().GetValue("web_ip") + "/server/getserver.php", form);
                yield return getData;
            }
        }
        // After a failed list scan, getData holds the last failed request, so the error check
        // below adds nothing to the list.
        if (getData != null)
		{      
            yield return getData;

            if (getData.error != null)
			{
				
			}
			else
			{
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                string strXml = Encoding.UTF8.GetString(getData.bytes, 0, getData.bytes.Length);

                XmlNodeList nodeList = null;
                try
                {
                    // A UTF-8 byte order mark followed by this exact declaration is removed before
                    // parsing. Any exception while loading or selecting the node is swallowed and
                    // leaves nodeList null, so nothing is added.
                    xmlDoc.LoadXml(strXml.Replace("\uFEFF<?xml version=\"1.0\" encoding=\"UTF-8\"?>", string.Empty));
                    nodeList = Global.SelectNodeFromXmlDocument(xmlDoc, "bullentinxml").ChildNodes;
                }
                catch { }

                if (nodeList != null)
                {
                    foreach (XmlNode xn in nodeList)
                    {
                        // Only data children are read; unknown child names are ignored, and empty
                        // values keep the default empty string.
                        if (xn.Name == "data")
                        {
                            BullentinData data = new BullentinData();
                            foreach (XmlNode xnItem in xn.ChildNodes)
                            {
                                switch (xnItem.Name)
                                {
                                    case "ggid":
                                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                                        {
                                            data.ggID = xnItem.InnerText;
                                        }
                                        break;
                                    case "showflag":
                                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                                        {
                                            data.showFlag = xnItem.InnerText;
                                        }
                                        break;
                                    case "starttime":
                                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                                        {
                                            data.startTime = xnItem.InnerText;
                                        }
                                        break;
                                    case "endtime":
                                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                                        {
                                            data.endTime = xnItem.InnerText;
                                        }
                                        break;
                                    // Title and content use InnerXml so their font and br markup
                                    // survive for TipStringHander; the other fields use plain
                                    // text.
                                    case "title":
                                        if (!string.IsNullOrEmpty(xnItem.InnerXml))
                                        {
                                            data.title = xnItem.InnerXml;
                                        }
                                        break;
                                    case "content":
                                        if (!string.IsNullOrEmpty(xnItem.InnerXml))
                                        {
                                            data.content = xnItem.InnerXml;
                                        }
                                        break;
                                }
                            }

                            DateTime startDt = Convert.ToDateTime(data.startTime);
                            DateTime endDt = Convert.ToDateTime(data.endTime);
                            DateTime nowDt = DateTime.Now;
                            // Both bounds are inclusive, so an entry that ends exactly now is
                            // still kept.
                            if (DateTime.Compare(startDt, nowDt) <= 0 && DateTime.Compare(endDt, nowDt) >= 0)
                            {
                                if (auto_show)
                                {
                                    if (data.showFlag == "0")
                                    {
                                        // The PlayerPrefs key ggid_<id> set to "1" marks a
                                        // show-once bulletin as seen; a missing key or "0" means
                                        // it has not been seen yet.
                                        if (!PlayerPrefs.HasKey("ggid_" + data.ggID) || PlayerPrefs.GetString("ggid_" + data.ggID) == "0")
                                        {
                                            mBullentinDataList.Add(data);
                                            PlayerPrefs.SetString("ggid_" + data.ggID, "1");
                                        }
                                    }
                                    else if (data.showFlag == "1")
                                    {
                                        mBullentinDataList.Add(data);
                                    }
                                }
                                else
                                {
                                    mBullentinDataList.Add(data);
                                }
                            }
                        }
                    }

                    // Any asset bundle on the response is unloaded before the request is dropped.
                    if (getData != null)
                    {
                        if (getData.assetBundle != null)
                        {
                            AssetManager.UnloadAssetBundle(getData.assetBundle);
                        }
                    }
                    getData = null;
                    yield return null;
                    // Follows the same display steps as ShowBullentin, with a frame yield before
                    // activating the panel and another before setting the text.
                    if (mBullentinDataList.Count > 0)
                    {
                        BullentinTran.localPosition = Vector3.zero;
                        BullentinTran.GetComponent<UIDraggablePanel>().restrictWithinPanel = false;
                        StopMoveDown();
                        UIPanel uiPanel = BullentinTran.GetComponent<UIPanel>();
                        if (uiPanel != null)
                        {
                            uiPanel.clipRange = new Vector4(395, -250, 750, 480);
                        }
                        yield return null;
                        BullentinPanel.SetActive(true);
                        // BullentinData sorts in descending ggID string order, so the last item
                        // has the lowest ggID in that order.
                        mBullentinDataList.Sort();
                        int min = 0;
                        // A non-numeric ggID leaves min at 0 and skips the cleanup. For min 25 the
                        // loop deletes ggid_1 through ggid_4; any min up to 21 deletes nothing.
                        Int32.TryParse(mBullentinDataList[mBullentinDataList.Count - 1].ggID, out min);
                        if (min > 0)
                        {
                            string key = string.Empty;
                            for (int i = 1; i < min - 20; i++)
                            {
                                key = "ggid_" + i.ToString();
                                if (PlayerPrefs.HasKey(key))
                                {
                                    PlayerPrefs.DeleteKey(key);
                                }
                            }
                        }

                        // All titles and contents are joined, without separators, into one label
                        // text.
                        string str = string.Empty;
                        foreach (var item in mBullentinDataList)
                        {
                            str += item.title;
                            str += item.content;
                        }
                        

                        yield return null;

						if (!string.IsNullOrEmpty(str))
						{
							mBullentinLab.text = TipStringHander(str);
						}

                        BullentinBoxCol.enabled = false;
                        // IsCanDrag restores the drag restriction and sets the collider one second
                        // later.
                        Invoke("IsCanDrag", 1f);
                    }
                }
			}
		}
		else
		{
			yield return null;
		}
	}

    




	/// <summary>
	/// Converts bulletin markup to the label's bracket markup: &lt;br&gt; and &lt;/br&gt; become
	/// newlines, and &lt;font color="#ff0000"&gt;Hi&lt;/font&gt; becomes [ff0000]Hi[-]. After that,
	/// every key of coordinate.I_Color found in the text is replaced by its value. Null or empty
	/// input is returned as given.
	/// </summary>
	string TipStringHander(string desp)
	{
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("</br>", "\n");
            desp = desp.Replace("<font color=\"#", "[");
            // Every quote followed by > anywhere in the text becomes ], including ones outside
            // font tags.
            desp = desp.Replace("\">", "]");
            desp = desp.Replace("</font>", "[-]");
            foreach (var item in coordinate.I_Color.Keys)
            {
                desp = desp.Replace(item, coordinate.I_Color[item]);
            }
        }
		return desp;
	}
    /// <summary>
    /// Does nothing while the panel is open; shows the cached list if it has entries and otherwise
    /// fetches. Since the list is never cleared here, fetches happen only until one finds at least
    /// one bulletin.
    /// </summary>
    public void GetBullentin(bool auto_show = false)
    {
        if (BullentinPanel.activeSelf)
        {
            return;
        }
        if (mBullentinDataList.Count > 0)
        {
            ShowBullentin();
        }
        else
        {
            StartCoroutine(PostBullentinData(auto_show));
        }
    }
    /// <summary>
    /// Removing the SpringPanel stops any spring motion from moving the panel after its position is
    /// reset to zero.
    /// </summary>
    public void StopMoveDown()
    {
        SpringPanel move = BullentinTran.GetComponent<SpringPanel>();
        if (move != null)
        {
            Destroy(move);
        }
    }
    /// <summary>
    /// Resets the panel's position, drag restriction and clip range, shows it, trims old
    /// seen-markers and renders every cached bulletin; an empty list does nothing.
    /// </summary>
    void ShowBullentin()
    {
        if (mBullentinDataList.Count > 0)
        {
            BullentinTran.localPosition = Vector3.zero;
            BullentinTran.GetComponent<UIDraggablePanel>().restrictWithinPanel = false;
            StopMoveDown();
            UIPanel uiPanel = BullentinTran.GetComponent<UIPanel>();
            if (uiPanel != null)
            {
                uiPanel.clipRange = new Vector4(395, -250, 750, 480);
            }
            BullentinPanel.SetActive(true);
            mBullentinDataList.Sort();
            int min = 0;
            Int32.TryParse(mBullentinDataList[mBullentinDataList.Count - 1].ggID, out min);
            if (min > 0)
            {
                string key = string.Empty;
                for (int i = 1; i < min - 20; i++)
                {
                    key = "ggid_" + i.ToString();
                    if (PlayerPrefs.HasKey(key))
                    {
                        PlayerPrefs.DeleteKey(key);
                    }
                }
            }

            string str = string.Empty;
            foreach (var item in mBullentinDataList)
            {
                str += item.title;
                str += item.content;
            }

            if (!string.IsNullOrEmpty(str))
            {
                mBullentinLab.text = TipStringHander(str);
            }
            BullentinBoxCol.enabled = false;
            Invoke("IsCanDrag", 1f);
        }
    }
    /// <summary>
    /// Runs through Invoke one second after the bulletins are shown. The arrow and the collider are
    /// enabled only when the scrollbar background is active.
    /// </summary>
    void IsCanDrag()
    {
        BullentinTran.GetComponent<UIDraggablePanel>().restrictWithinPanel = true;

        if (!ScrollBarBg.activeSelf)
        {
            mBullentinJiantou.SetActive(false);
            BullentinBoxCol.enabled = false;
        }
        else
        {
            mBullentinJiantou.SetActive(true);
            BullentinBoxCol.enabled = true;
        }
    }
    /// <summary>
    /// Hides the panel and destroys every child object under the collider's transform; the cached
    /// bulletin list is kept.
    /// </summary>
    public void ClickKnowButton()
    {
        BullentinPanel.SetActive(false);
        foreach (Transform Child in BullentinBoxCol.transform)
        {
            Destroy(Child.gameObject);
        }
    }

    /// <summary>
    /// The name goes into the shared DisplayMap.mLoginName, which GET and the web reports send as
    /// the account.
    /// </summary>
    public void SetLoginName(string name, string password)
    {
        DisplayMap.mLoginName = name;                                               
        mPassword = password;
    }

    #region 元宝SDK登陆用户信息

    public string mPassword = string.Empty;
    public string mCharacterName = string.Empty;
    public string mUrl = string.Empty;
    public string mUid = string.Empty;
    public string mSession_id = string.Empty;
    public string mPid = string.Empty;

    //用户服id
    public string mServerID = string.Empty;

    /// <summary>
    /// Returns the MD5 digest as lowercase hex: each byte becomes "%XX" through Uri.HexEscape, the
    /// percent signs are stripped and the result is lowercased, so byte 0xAB yields "ab" and the
    /// whole hash has 32 characters. The count passed to ComputeHash is input.Length, so only that
    /// many bytes of the encoded input are hashed.
    /// </summary>
    public string GetMD5HashHex(string input)
    {
        var md5 = new MD5CryptoServiceProvider();
        var bytResult = md5.ComputeHash(UTF8Encoding.Default.GetBytes(input), 0, input.Length);

        string hash = String.Empty;
        for (int i = 0; i < bytResult.Length; i++)
        {
            hash += Uri.HexEscape((char)bytResult[i]);
        }

        if (!string.IsNullOrEmpty(hash))
        {
            hash = hash.Replace("%", string.Empty);
        }

        hash = hash.ToLower();

        return hash;
    }

    /// <summary>
    /// Posts the username, a fixed union id, the server id, a device description and an MD5 sign
    /// over the first three plus Global.serverkey, concatenated without separators. A failed
    /// request or a reply shorter than 4 characters shows a tip and messages the UI; any other
    /// reply is the key passed to Authenticate.
    /// </summary>
    IEnumerator GET()
    {
        string username = DisplayMap.mLoginName;

        string unionid = "c1wan";
        string servernum = mServerID;

        WWWForm form = new WWWForm();
        form.AddField("username", username);
        form.AddField("unionid", unionid);
        form.AddField("servernum", servernum);
        form.AddField("sign", GetMD5HashHex(username + unionid + servernum + Global.serverkey));
		form.AddField("device", GetDeviceData());
        WWW getData = new WWW(Global.server, form);
		

        yield return getData;
        if (getData.error != null)
        {
            tipsText.text = "网络异常！";
            mAuthenTips.SetActive(true);
            GarteRel.Msgparam errMsg = new GarteRel.Msgparam();
            errMsg.msgType = UIMsg.m_UI_MESSAGE_CREATE_LOGIN;
            Global.mUIReceive.SendMessage("uiToui", errMsg);
        }
        else
        {
            if (getData.text.Length < 4)
            {
                tipsText.text = "验证失败！";
                mAuthenTips.SetActive(true);
                GarteRel.Msgparam msg = new GarteRel.Msgparam();
                msg.msgType = 5120;
                Global.mUIReceive.SendMessage("uiToui", msg);
            }
            else
            {
                Authenticatekey = getData.text;
                // Global.mInterClient must be non-null here; GETVesion creates it before the
                // connect timeout starts.
                Global.mInterClient.Authenticate(101, Authenticatekey, 1999, 0);
            }
        }
    }

    //点击确认进入游戏
    public void EnterGame()
    {
        if (string.IsNullOrEmpty(Global.serverIP))

        {
            tipsText.text = "网络异常！";
            mAuthenTips.SetActive(true);
            GarteRel.Msgparam msgp = new GarteRel.Msgparam();
            msgp.msgType = 8192;
            Global.mUIReceive.SendMessage("uiToui", msgp);
        }
        else
        {
            // Offline: one Msgparam is sent twice, first as type 8195 and then as 8192, and the
            // connect state is reset to 0.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                GarteRel.Msgparam msg = new GarteRel.Msgparam();
                msg.msgType = 8195;//网络异常
                Global.mUIReceive.SendMessage("uiToui", msg);

                msg.msgType = 8192;//退到服务器选择界面
                Global.mUIReceive.SendMessage("uiToui", msg);
                DisplayMap.mConnectState = 0; 
            }
            else
            {
                // Earlier server data is torn down before the version check, which goes on to open
                // the connection.
                mServerData.DestroyTheEnd();
                StartCoroutine(GETVesion());
            }
        }
    }

    public ServerData mServerData = new ServerData();

    /// <summary>
    /// Reads the local resource version, asks the update endpoint for the latest one, records it,
    /// and deletes the listed folders when it is newer. Whenever a request was made, even a failed
    /// one, it then replaces Global.mInterClient with a new connection to Global.serverIP and
    /// Global.serverPort and starts the 8-second connect timeout. Without a cached best_ip or an
    /// address list, getData stays null and no connection is opened.
    /// </summary>
    IEnumerator GETVesion()
    {
        string oldVesion = string.Empty;
        if (File.Exists(Global.APP_Path + "/version.txt"))
        {
            byte[] bytes = Global.ReadBytes(Global.APP_Path + "/version.txt");
            oldVesion = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        }
        else
        {
            // With no version file, the local version is taken to be 1.0.1.
            oldVesion = "1.0.1";
        }

        WWWForm form = new WWWForm();
        form.AddField("type", "res");
        form.AddField("version", oldVesion);
        WWW getData = null;

        bool findIP = false;
        if (PlayerPrefs.HasKey("best_ip"))
        {
            getData = new WWW("http://" + PlayerPrefs.GetString("best_ip") + "/update/update.php", form);
            yield return getData;
            if (getData.error == null)
            {
                findIP = true;
            }
        }

        // Unlike the bulletin request, there is no web_ip fallback here.
        if (!findIP && mAllIPList != null && mAllIPList.Length > 0)
        {
            foreach (var ip in mAllIPList)
            {
                getData = new WWW("http://" + ip + "/update/update.php", form);
                yield return getData;
                if (getData.error == null)
                {
                    PlayerPrefs.SetString("best_ip", ip.ToString());
                    break;
                }
            }
        }

        if (getData != null)
        {
            yield return getData;
            if (getData.error == null)
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                string strXml = Encoding.UTF8.GetString(getData.bytes, 0, getData.bytes.Length);

                XmlNodeList nodeList = null;
                try
                {
                    xmlDoc.LoadXml(strXml.Replace("\uFEFF<?xml version=\"1.0\" encoding=\"UTF-8\"?>", string.Empty));
                    nodeList = Global.SelectNodeFromXmlDocument(xmlDoc, "info").ChildNodes;
                }
                catch { }

                if (nodeList != null)
                {
                    List<string> folderList = new List<string>();
                    foreach (XmlNode xn in nodeList)
                    {
                        if (xn.Name == "resversion")
                        {
                            string newVersion = xn.Attributes["ver"].Value;
                            if (!string.IsNullOrEmpty(newVersion))
                            {
                                if (!string.IsNullOrEmpty(oldVesion))
                                {
                                    bool isNewVesion = false;
                                    string[] oldData = oldVesion.Split('.');
                                    string[] newData = newVersion.Split('.');
                                    // Only the first three dot-separated parts are compared, as
                                    // integers, major part first; a part that fails to parse
                                    // counts as 0. Example: old 1.2.9 and new 1.3.0 differ at the
                                    // second part, 3 > 2, so the update is newer, while equal
                                    // versions are not. Versions with fewer than three parts never
                                    // count as newer.
                                    if (oldData.Length > 2 && newData.Length > 2)
                                    {
                                        List<int> oldNumList = new List<int>();
                                        List<int> newNumList = new List<int>();
                                        int num = 0;
                                        for (int i = 0; i < 3; i++)
                                        {
                                            Int32.TryParse(oldData[i], out num);
                                            oldNumList.Add(num);
                                            Int32.TryParse(newData[i], out num);
                                            newNumList.Add(num);
                                        }

                                        if (newNumList[0] > oldNumList[0])
                                        {
                                            isNewVesion = true;
                                        }
                                        else if (newNumList[0] == oldNumList[0])
                                        {
                                            if (newNumList[1] > oldNumList[1])
                                            {
                                                isNewVesion = true;
                                            }
                                            else if (newNumList[1] == oldNumList[1] && newNumList[2] > oldNumList[2])
                                            {
                                                isNewVesion = true;
                                            }
                                        }
                                    }

                                    if (isNewVesion)
                                    {
                                        foreach (XmlNode xnItem in xn.ChildNodes)
                                        {
                                            // Folder names from newer resversion entries are
                                            // collected once each, skipping empty names.
                                            if (xnItem.Name == "folder" && !string.IsNullOrEmpty(xnItem.InnerText) && !folderList.Contains(xnItem.InnerText))
                                            {
                                                folderList.Add(xnItem.InnerText);
                                            }
                                        }
                                    }
                                }

                                // The reported version is written to version.txt whether or not it
                                // was newer, so the next check compares against it.
                                byte[] bytes = Encoding.UTF8.GetBytes(newVersion);
                                Global.WriteBytes(Global.APP_Path + "/version.txt", bytes);
                            }
                        }
                    }

                    if (folderList.Count > 0)
                    {
                        string url = string.Empty;
                        foreach (string dir in folderList)
                        {
                            url = Global.APP_Path + "/" + dir;
                            // A folder is deleted only if its resolved path lies under
                            // Global.APP_Path, so a name that resolves outside it is skipped.
                            if (IsUnderFolder(Global.APP_Path, url))
                            {
                                DeleteFolder(url);
                            }
                        }
                    }
                }

                if (getData != null)
                {
                    if (getData.assetBundle != null)
                    {
                        AssetManager.UnloadAssetBundle(getData.assetBundle);
                    }
                }
            }
            // The old client is cleaned and destroyed before the new one is created, and
            // mStartConnect is set before TheInit begins connecting.
            getData = null;

            if (Global.mInterClient != null)
            {
                Global.mInterClient.CleanData();
                Global.mInterClient.DestroyTheEnd();
                Global.mInterClient = null;
            }
            mStartConnect = true;
            Global.mInterClient = new InterClient();
            Global.mInterClient.TheInit(Global.serverIP, Global.serverPort);
        }
        else
        {
            yield return null;
        }
    }

    /// <summary>
    /// Compares normalized absolute paths that use forward slashes. The root gets a trailing slash,
    /// so with base /data/app, /data/app/res passes, /data/appx fails, and /data/app itself fails
    /// because it is shorter than /data/app/. Any path error returns false.
    /// </summary>
    private static bool IsUnderFolder(string baseDir, string path)
    {
        try
        {
            string root = Path.GetFullPath(baseDir + "/").Replace('\\', '/');
            if (!root.EndsWith("/"))
            {
                root += "/";
            }
            string full = Path.GetFullPath(path).Replace('\\', '/').TrimEnd('/');
            return full.Length >= root.Length && full.StartsWith(root, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Deletes a file, or a directory with its contents, clearing the read-only flag on each file
    /// first; a path that does not exist is left alone.
    /// </summary>
    void DeleteFolder(string dir)
    {
        if (File.Exists(dir)) //如果存在这个文件 
        {
            FileInfo fi = new FileInfo(dir);
            if (fi.Attributes.ToString().IndexOf("ReadOnly") != -1)
                fi.Attributes = FileAttributes.Normal;
            File.Delete(dir);
        }
        else if (Directory.Exists(dir))//如果存在这个文件夹 
        {
            string tempStr = string.Empty;
            foreach (string d in Directory.GetFileSystemEntries(dir))
            {
                tempStr = d.Replace("\\", "/");
                if (File.Exists(tempStr))//是文件则直接删除，否则按文件夹递归处理 
                {
                    FileInfo fi = new FileInfo(tempStr);
                    if (fi.Attributes.ToString().IndexOf("ReadOnly") != -1)
                        fi.Attributes = FileAttributes.Normal;
                    File.Delete(tempStr);
                }
                else
                {
                    DeleteFolder(tempStr);
                }
            }
            // The recursion has already emptied the subdirectories; the recursive flag also
            // removes anything left over.
            Directory.Delete(dir, true);
        }
    }


    /// <summary>
    /// Clears the connect timeout before authentication starts, so Update does not report a timeout
    /// while GET runs.
    /// </summary>
    public void Connect()
    {
        mStartConnect = false;
        mConnectTime = 0;

        StartCoroutine(GET());
    }

    public void ListCharacter()
    {
        // Needs Global.mInterClient to be set, as it is after GETVesion.
        Global.mInterClient.ListCharacter(0);
    }

    public void SetCharacterName(string character_name)
    {
        mCharacterName = character_name;
    }

    /// <summary>
    /// Sends message type 0 with the chosen character name to the game receiver.
    /// </summary>
    public void StartGame()
    {
        GarteRel.Msgparam msg = new GarteRel.Msgparam();
        msg.msgType = 0;
        msg.param = mCharacterName;
        Global.mGameReceive.SendMessage("uiTogame", msg);
    }

    public void InGame()
    {
        GameCon.SetActive(true);
        LittleMap.SetActive(true);
    }

    public bool IsNetworkConnect()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return false;
        return true;
    }

    /// <summary>
    /// The SDK uid becomes both mUid and the login name used by GET and the web reports.
    /// </summary>
    public void SetSDKData(string url, string uid, string session_id, string pid)
    {
        mUrl = url;
        DisplayMap.mLoginName = mUid = uid;
        mSession_id = session_id;
        mPid = pid;
    }

    #endregion

    #region 网站记录角色相关信息
    /// <summary>
    /// Web address for the role and player reports; GetIPAddr looks it up once and caches it.
    /// </summary>
    string mIPAddr = string.Empty;
    /// <summary>
    /// If the address is unknown it is fetched first and the add report follows; otherwise the
    /// report is sent at once.
    /// </summary>
    public void AddCharacter()
    {
        
        if (string.IsNullOrEmpty(mIPAddr))
        {
            StartCoroutine(GetIPAddr(0));
        }
        else
        {
            StartCoroutine(PostAddCharacter());
        }
    }
    /// <summary>
    /// Index 0 continues with the add report and any other value with the delete report; after a
    /// request error neither report is sent. The address is the text of the first ip child of a
    /// top-level info element. If none is found, mIPAddr stays empty and the report falls back to
    /// web_ip.
    /// </summary>
    IEnumerator GetIPAddr(int index)
    {
        WWW getData = new WWW(Initializer.GetInstance().GetValue("appstore_url"));
        yield return getData;
        if (getData.error != null)
        {
            Debug.Log("error==" + getData.error);
        }
        else
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            string strXml = Encoding.UTF8.GetString(getData.bytes, 0, getData.bytes.Length);

            XmlNodeList nodeList = null;
            try
            {
                xmlDoc.LoadXml(strXml.Replace("\uFEFF<?xml version=\"1.0\" encoding=\"UTF-8\"?>", string.Empty));
                nodeList = xmlDoc.ChildNodes;
            }
            catch { }

            if (nodeList != null)
            {
                foreach (XmlNode node in nodeList)
                {
                    if (node.Name == "info")
                    {
                        nodeList = node.ChildNodes;
                        foreach (XmlNode xmlNode in nodeList)
                        {
                            if (xmlNode.Name == "ip")
                            {
                                mIPAddr = xmlNode.InnerText;
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            if (index == 0)
            {
                StartCoroutine(PostAddCharacter());
            }
            else
            {
                StartCoroutine(PostDelectChar());
            }
        }
    }
    IEnumerator PostAddCharacter()
    {
        if (string.IsNullOrEmpty(mIPAddr))
        {
            mIPAddr = Initializer.GetInstance().GetValue("web_ip");
        }

        // Unix time in seconds: 621355968000000000 is the tick count of the Unix epoch, and a
        // second has 10,000,000 ticks.
        long time = (DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000;

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("a", "add");
        wwwForm.AddField("account", DisplayMap.mLoginName);
        wwwForm.AddField("zoneid", mServerID);
        wwwForm.AddField("time", time.ToString());
        // The sign is the MD5 of a fixed prefix followed by the same time string, so it changes
        // with every second.
        wwwForm.AddField("sign", GetMD5HashHex("SIGN_SALT_PLACEHOLDER" + time.ToString()));
        WWW getData = new WWW("http://" + mIPAddr + "/role/role.php", wwwForm);
        yield return getData;
    }

    /// <summary>
    /// Waits two minutes, then posts the account, character name, server id, time and sign to the
    /// player endpoint, using mIPAddr as it stands without the web_ip fallback.
    /// </summary>
    IEnumerator AccountChar()
    {        
        yield return new WaitForSeconds(60 * 2);

        long time = (DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000;

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("account", DisplayMap.mLoginName);
        wwwForm.AddField("chrname", mCharacterName);
        wwwForm.AddField("zoneid", mServerID);
        wwwForm.AddField("time", time.ToString());
        wwwForm.AddField("sign", GetMD5HashHex("SIGN_SALT_PLACEHOLDER" + time.ToString()));
        WWW getData = new WWW("http://" + mIPAddr + "/player/player.php", wwwForm);
        yield return getData;
    }

    public void StopAccountChar()
    {
        // StopCoroutine with a name only stops a coroutine that was started through the string
        // overload of StartCoroutine with the same name.
        StopCoroutine("AccountChar");
    }

    /// <summary>
    /// If the address is unknown it is fetched first and the delete report follows; otherwise the
    /// report is sent at once.
    /// </summary>
    public void DelectChar()
    {
        if (string.IsNullOrEmpty(mIPAddr))
        {
            StartCoroutine(GetIPAddr(1));
        }
        else
        {
            StartCoroutine(PostDelectChar());
        }
    }
    IEnumerator PostDelectChar()
    {
        if (string.IsNullOrEmpty(mIPAddr))
        {
            mIPAddr = Initializer.GetInstance().GetValue("web_ip");
        }

        long time = (DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000;

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("a", "del");
        wwwForm.AddField("account", DisplayMap.mLoginName);
        wwwForm.AddField("zoneid", mServerID);
        wwwForm.AddField("time", time.ToString());
        wwwForm.AddField("sign", GetMD5HashHex("SIGN_SALT_PLACEHOLDER" + time.ToString()));
        WWW getData = new WWW("http://" + mIPAddr + "/role/role.php", wwwForm);
        yield return getData;
    }

    #endregion


    /// <summary>
    /// The tip's state is read before it is hidden: closing the authentication tip also switches
    /// the account, while closing only the server-full tip does not.
    /// </summary>
    public void CloseTips()
    {
        if (mAuthenTips.activeSelf)
        {
            m_Recieve.SwitchAccount();
        }
        mAuthenTips.SetActive(false);
        mServerFullTips.SetActive(false);
    }

    /// <summary>
    /// Hides the server-full tip and sends type 5121 and then type 5136 with a null param, reusing
    /// one Msgparam.
    /// </summary>
    public void ShowSelectServer()
    {
        mServerFullTips.SetActive(false);
        GarteRel.Msgparam msgp = new GarteRel.Msgparam();
        msgp.msgType = 5121;
        Global.mUIReceive.SendMessage("uiToui", msgp);

        msgp.msgType = 5136;
        msgp.param = null;
        Global.mUIReceive.SendMessage("uiToui", msgp);
    }

    void PlaySound()
    {
        Global.OpenCloseSound();
    }

    /// <summary>
    /// Builds a JSON object string by hand from the receiver's uid, Unity's device identifier and
    /// values read through AndroidNotification.U3D_GetFromLibrary. os and aid are not set here, so
    /// they keep whatever values DeviceData holds by default. The values are placed into the string
    /// without escaping.
    /// </summary>
    string GetDeviceData()
    {
        DeviceData data = new DeviceData();
        data.uid = m_Recieve.uid;
        data.u3d_id = SystemInfo.deviceUniqueIdentifier;
        data.mac = AndroidNotification.U3D_GetFromLibrary<string>("A_GetMac", new object[0]);
        data.device_id = AndroidNotification.U3D_GetFromLibrary<string>("A_GetDeviceId", new object[0]);
        data.serial = AndroidNotification.U3D_GetFromLibrary<string>("A_GetSerialNumber", new object[0]);
        data.android_id = AndroidNotification.U3D_GetFromLibrary<string>("A_GetAndroidId", new object[0]);
        data.imsi = AndroidNotification.U3D_GetFromLibrary<string>("A_GetImsi", new object[0]);

        string str = "\"uid\":\"{0}\",\"os\":\"{1}\",\"u3d_id\":\"{2}\",\"mac\":\"{3}\",\"device_id\":\"{4}\",\"serial\":\"{5}\",\"android_id\":\"{6}\",\"imsi\":\"{7}\",\"aid\":\"{8}\"";
        string format = string.Format(str, data.uid, data.os, data.u3d_id, data.mac, data.device_id, data.serial, data.android_id, data.imsi, data.aid);
        // The braces are added after string.Format because literal braces inside the format string
        // would have to be escaped.
        format = "{" + format + "}";
        return format;
    }
}

/// <summary>
/// Bulletin entry; every field starts as an empty string, so a value missing from the XML reads as
/// empty, not null.
/// </summary>
public class BullentinData : IComparable
{
    private string _ggID = string.Empty;
    private string _showFlag = string.Empty;
    private string _startTime = string.Empty;
    private string _endTime = string.Empty;
    private string _title = string.Empty;
    private string _content = string.Empty;

    public BullentinData() { }

    public string ggID
    {
        get { return this._ggID; }
        set { this._ggID = value; }
    }

    public string showFlag
    {
        get { return this._showFlag; }
        set { this._showFlag = value; }
    }


    public string startTime
    {
        get { return this._startTime; }
        set { this._startTime = value; }
    }

    public string endTime
    {
        get { return this._endTime; }
        set { this._endTime = value; }
    }

    public string title
    {
        get { return this._title; }
        set { this._title = value; }
    }

    public string content
    {
        get { return this._content; }
        set { this._content = value; }
    }

    #region IComparable 成员    
    /// <summary>
    /// The comparison is reversed, comparing the other item's ggID with this one's, so List.Sort
    /// orders by descending culture string comparison, which puts "9" before "10". An argument that
    /// is not a BullentinData throws ArgumentException.
    /// </summary>
    public int CompareTo(object right)
    {
        if (!(right is BullentinData))
        {
            throw new ArgumentException("参数必须为BullentinData类型");
        }
        return (right as BullentinData).ggID.CompareTo(this.ggID);
    }
    #endregion

    /// <summary>
    /// Returns only the ggID.
    /// </summary>
    public override string ToString()
    {
        return this._ggID;
    }
}
