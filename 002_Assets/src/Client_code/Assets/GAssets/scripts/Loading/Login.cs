/*
 * Runs the login screen: it resets the global server fields, then either reuses server data the
 * login controller already holds or fetches a server over HTTP in two steps. PostAreaData maps the
 * remembered server id to an area id, and PostServerData requests that area's servers and writes
 * the chosen one into the Global, DisplayMap and GarteRel.StaticData statics. Each request tries
 * the cached "best_ip" host first, then the initializer's address list in order, remembering the
 * first host that answers. Button handlers read those statics and hand the login to the controller
 * on _uiMsgRec, partly through "uiToui" messages. Update unloads unused assets on a timer.
 */
using Debug = UnityEngine.Debug;
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using System.Xml.Linq;
using System.Xml;

/// <summary>
/// 登录界面控制脚本
/// </summary>
public class Login : MonoBehaviour
{
  public UILabel mServer;//选择的服务器
  /// <summary>
  /// Its text is checked for forbidden characters in EnterGame and saved under the "login_name" key
  /// there and in ShowSelectServer.
  /// </summary>
  public UILabel mNameInput;//接受输入的文字
  /// <summary>
  /// Its text is passed with the name to SetLoginName in EnterGame.
  /// </summary>
  public UILabel mPasswordInput;//接受输入的密码

  /// <summary>
  /// Shown when the name fails validation or no stored login name exists; hidden once server data
  /// is in place.
  /// </summary>
  public GameObject mTips;//系统提示界面
  public GameObject mBackGround;

  public GameObject nameInput;
  public GameObject passwordInput;
  public GameObject recordPw;
  public GameObject enterGame;
  public GameObject register;
  public GameObject startGame;

  public GameObject serverShow;//服务器信息界面窗口
  public GameObject changeServer;//服务器选择窗口
  public BoxCollider mGonggaoBox;//公告框

  /// <summary>
  /// Located in Awake by the object name "AF_Recieve"; supplies the version, the channel string and
  /// SwitchAccount.
  /// </summary>
  private Recieve m_recieve;//登录脚本

  public UIMsgReceive _uiMsgRec;//公告发送、接受脚本

  /// <summary>
  /// Seconds counted by Update since the last asset unload.
  /// </summary>
  public float mCleanTime;

  public UILabel mVersionLab;//版本标签
  /// <summary>
  /// Filled in Awake and sent as the "version" field of both server requests.
  /// </summary>
  public string mVersionStr = string.Empty;//版本信息string
  /// <summary>
  /// Holds the area_id of whichever server Start or PostServerData settles on.
  /// </summary>
  private string mServerAreaId = string.Empty;
  /// <summary>
  /// Fallback hosts tried in array order when there is no cached "best_ip" or it fails.
  /// </summary>
  private IpAddr[] mAllIPList;
  private const string GlobalNormalUrl = "http://cdn.game.example/lyzt/res/xml/gongyong/update/global/global_normal.xml";
  private const string GlobalAppStoreUrl = "http://cdn.game.example/lyzt/res/xml/gongyong/update/global/global_appstore2.xml";

#region 脚本自带方法
    // Use this for initialization
  void Awake()
  {
    // Awake fills these references before Start runs, and Start relies on both _uiMsgRec and
    // m_recieve.
    _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();

    m_recieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>(); ;//获取到登录旋转脚本

    // Clears the controller's connect flag and timer before this screen starts any request.
    _uiMsgRec._LoginController.mStartConnect = false;
    _uiMsgRec._LoginController.mConnectTime = 0;
    mVersionStr = m_recieve.getVersion();
    // For example, a version of "1.2.3" displays as "V1.2.3".
    mVersionLab.text = ("V" + mVersionStr);
  }

  // Use this for initialization
  void Start()
  {
    // Loaded before either fetch coroutine starts, because both fall back to this list.
    mAllIPList = Initializer.GetInstance().GetAllIps();
    // Only the server panel, server switcher, start button and background stay visible on this
    // screen.
    nameInput.SetActive(false);
    passwordInput.SetActive(false);
    recordPw.SetActive(false);
    enterGame.SetActive(false);
    register.SetActive(false);
    serverShow.SetActive(true);
    changeServer.SetActive(true);
    startGame.SetActive(true);
    mBackGround.SetActive(true);

    // The loading indicator stays up until a fetch finishes or the cached-data branch below hides
    // it.
    if (_uiMsgRec != null)
      _uiMsgRec.JiaZai.SetActive(true);
    
    // Clears every static that describes the current server, so EnterGame refuses to run until the
    // cached data or a fetch fills them again.
    DisplayMap.mGameArea = string.Empty;
    Global.server = string.Empty;
    Global.serverIP = string.Empty;
    GarteRel.StaticData.MAINURL = string.Empty;
    Global.serverRes = string.Empty;
    DisplayMap.mServerName = string.Empty;
    // Cached data is reused only when area_id, server, gamearea and res are all non-empty and at
    // least one of ip or serverhost is set; otherwise a fresh lookup starts.
    if(string.IsNullOrEmpty(_uiMsgRec._LoginController.mServerData.area_id) 
      || string.IsNullOrEmpty(_uiMsgRec._LoginController.mServerData.server)
      || (string.IsNullOrEmpty(_uiMsgRec._LoginController.mServerData.ip)
          && string.IsNullOrEmpty(_uiMsgRec._LoginController.mServerData.serverhost))
      || string.IsNullOrEmpty(_uiMsgRec._LoginController.mServerData.gamearea)
      || string.IsNullOrEmpty(_uiMsgRec._LoginController.mServerData.res))
    {
      // With a remembered server id the area is looked up first; without one, area "0" requests
      // the full list and a random server is picked from it.
      if(PlayerPrefs.HasKey("lastserver_id"))
      {
        StartCoroutine(PostAreaData(PlayerPrefs.GetString("lastserver_id")));
      }
      else
      {
        StartCoroutine(PostServerData("0"));
      }        
    }
    else
    {
      mServer.text = _uiMsgRec._LoginController.mServerData.name;
      DisplayMap.mServerName = mServer.text;
      Global.server = _uiMsgRec._LoginController.mServerData.server;
      // ip wins over serverhost; a host name goes through FormatHost, which resolves it through
      // DNS on this thread.
      if(!string.IsNullOrEmpty(_uiMsgRec._LoginController.mServerData.ip))
      {
        Global.serverIP = _uiMsgRec._LoginController.mServerData.ip;
      }
      else if(!string.IsNullOrEmpty(_uiMsgRec._LoginController.mServerData.serverhost))
      {
        Global.serverIP = FormatHost(_uiMsgRec._LoginController.mServerData.serverhost);
      }
      // The chained assignment stores the same id in both the controller and DisplayMap.
      _uiMsgRec._LoginController.mServerID = DisplayMap.mServerId = _uiMsgRec._LoginController.mServerData.id;
      // TryParse leaves Global.serverPort at 0 when port is null or not a number.
      int.TryParse(_uiMsgRec._LoginController.mServerData.port, out Global.serverPort);
      GarteRel.StaticData.MAINURL = Global.serverRes = _uiMsgRec._LoginController.mServerData.res;
      DisplayMap.mGameArea = _uiMsgRec._LoginController.mServerData.gamearea;
      mServerAreaId = _uiMsgRec._LoginController.mServerData.area_id;
      // No request is needed on this path, so both the tips and the loading indicator are hidden
      // here.
      mTips.SetActive(false);

      _uiMsgRec.JiaZai.SetActive(false);
    }
    
  }

  /// <summary>
  /// Posts func=getArea, finds the data node whose serverarray covers server_id and takes its
  /// areaid, then starts PostServerData with that area, or with "0" when nothing matches or the
  /// reply cannot be parsed.
  /// </summary>
  private IEnumerator PostAreaData(string server_id)
  {
    int serverID = 0;
    // A non-numeric id parses to 0 and is matched as server 0.
    int.TryParse(server_id, out serverID);
    string channel =  m_recieve.getChannel();
    string operating = string.Empty;
    string platform = string.Empty;
    if(!string.IsNullOrEmpty(channel))
    {
      // A channel such as "x_y" yields operating "x" and platform "y"; without an underscore both
      // fields are sent empty.
      string[] data = channel.Split('_');
      if(data.Length > 1)
      {
        operating = data[0];
        platform = data[1];
      }
    }
    WWWForm form = new WWWForm();
    form.AddField("func", "getArea");
    form.AddField("operating", operating);
    form.AddField("platform", platform);
    form.AddField("version", mVersionStr);
    WWW getData = null;
    bool findIP = false;
    if(PlayerPrefs.HasKey("best_ip"))
    {
      getData = new WWW("http://" + PlayerPrefs.GetString("best_ip") + "/server/getserver.php", form);
      // Yielding the WWW suspends the coroutine until the request completes.
      yield return getData;
      if(getData.error == null)
      {
        findIP = true;
      }
    }
    if(!findIP)
    {
      if(mAllIPList != null && mAllIPList.Length > 0)
      {
        // A host that returns an error is skipped; the first that succeeds is saved as "best_ip"
        // for later requests. If every host fails, getData keeps the last failed request and the
        // error branch below reports it.
        foreach(IpAddr ip in mAllIPList)
        {
          getData = new WWW("http://" + ip.Ip + "/server/getserver.php", form);
          yield return getData;
          if(getData.error != null)
          {
            continue;
          }
          PlayerPrefs.SetString("best_ip", ip.Ip);
          break;
        }
      }
      else
      {
        // With no address list, one request goes to the "web_ip" value and is awaited by the yield
        // below.
        getData = new WWW("http://" + Initializer.GetInstance().GetValue("web_ip") + "/server/getserver.php", form);
      }
    }
    if(getData != null)
    {
      yield return getData;
      // A network error shows the tip and hides the loader, and no further fetch starts.
      if (getData.error != null)
      {
        _uiMsgRec._LoginController.tipsText.text = "读取服务器失败，请检查网络!";
        _uiMsgRec._LoginController.mAuthenTips.SetActive(true);

        _uiMsgRec.JiaZai.SetActive(false);
      }
      else
      {
        // Defaults to "0" so that a parse failure or a miss still leads to the full-list request.
        string areaID = "0";
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, XmlDocument does not fetch external DTDs or entities.
        xmlDoc.XmlResolver = null;
        String strXml = System.Text.Encoding.UTF8.GetString(getData.bytes, 0, getData.bytes.Length);
        XmlNodeList nodeList = null;
        try
        {
          // Removes a byte-order mark followed by exactly this declaration; any other prologue
          // text stays in place.
          xmlDoc.LoadXml(strXml.Replace("\ufeff<?xml version=\"1.0\" encoding=\"UTF-8\"?>", string.Empty));
          nodeList = Global.SelectNodeFromXmlDocument(xmlDoc, "serverareaxml").ChildNodes;
        }
        catch (Exception e)
        {
          DisplayMap.mConnectState = 2;
          GarteRel.Msgparam msg = new GarteRel.Msgparam();
          msg.msgType = 5137;
          Global.mUIReceive.SendMessage("uiToui", msg);
          msg.msgType = 8192;
          Global.mUIReceive.SendMessage("uiToui", msg);
        }
        
        if (nodeList != null)
        {
          bool find = false;
          foreach (XmlNode xn in nodeList)
          {
            if (xn.Name == "data")
            {
              foreach (XmlNode xnItem in xn.ChildNodes)
              {
                // Children of a data node can come in any order, because the match is checked only
                // after all of them are read.
                switch (xnItem.Name)
                {
                  case "serverarray":
                    if (!string.IsNullOrEmpty(xnItem.InnerText))
                    {
                      // With serverarray "1-5,8", server 3 falls in range 1 to 5 and server 8
                      // equals the single entry, so both match; the range ends are inclusive.
                      string[] serverData = xnItem.InnerText.Split(',');
                      foreach (string str in serverData)
                      {
                        string[] data = str.Split('-');
                        // Only the first two parts are read, so "1-5-9" behaves like "1-5".
                        if(data.Length > 1)
                        {
                          int min = 0;
                          int max = 0;
                          int.TryParse(data[0], out min);
                          int.TryParse(data[1], out max);
                          if(serverID >= min && serverID <= max)
                          {
                            find = true;
                          }
                        }
                        else
                        {
                          int server = 0;
                          int.TryParse(str, out server);
                          if(serverID == server)
                          {
                            find = true;
                          }
                        }
                      }
                    }
                    break;
                  case "areaid":
                    if (!string.IsNullOrEmpty(xnItem.InnerText))
                    {
                      areaID = xnItem.InnerText;
                    }
                    break;
                }
              }
            }
            // Stops at the first matching data node so its areaid is the one kept.
            if(find)
            {
              break;
            }
          }
          // Without a match, any areaid read from the last data node is dropped in favour of "0".
          if(!find)
          {
            areaID = "0";
          }
        }
        // Starts the second request; this coroutine ends here.
        StartCoroutine(PostServerData(areaID));
      }
    }
    else
    {
      yield return null;
    }
  }

  /// <summary>
  /// Posts func=getAreaServer for the given area. For area "0" it turns every data node into a
  /// ServerData and picks one at random; for any other area it reads data nodes until one whose
  /// serverarray covers "lastserver_id". A found server is copied into the statics; otherwise the
  /// request is retried with area "0".
  /// </summary>
  private IEnumerator PostServerData(string area_id)
  {
    string areaID = area_id;
    string channel = m_recieve.getChannel();
    string operating = string.Empty;
    string platform = string.Empty;
    if (!string.IsNullOrEmpty(channel))
    {
      string[] data = channel.Split('_');
      if (data.Length > 1)
      {
        operating = data[0];
        platform = data[1];
      }
    }
    WWWForm form = new WWWForm();
    form.AddField("func", "getAreaServer");
    form.AddField("operating", operating);
    form.AddField("platform", platform);
    form.AddField("area", areaID);
    form.AddField("version", mVersionStr);
    WWW getData = null;
    bool findIP = false;
    // Host selection follows the same order and "best_ip" caching as PostAreaData.
    if(PlayerPrefs.HasKey("best_ip"))
    {
      getData = new WWW("http://" + PlayerPrefs.GetString("best_ip") + "/server/getserver.php", form);
      yield return getData;
      if(getData.error == null)
      {
        findIP = true;
      }
    }
    if(!findIP)
    {
       
      if(mAllIPList != null && mAllIPList.Length > 0)
      {
        foreach(IpAddr ip in mAllIPList)
        {
          getData = new WWW("http://" + ip.Ip + "/server/getserver.php", form);
          yield return getData;
          if(getData.error != null)
          {
            continue;
          }
          PlayerPrefs.SetString("best_ip", ip.Ip);
          break;
        }
      }
      else
      {
        getData = new WWW("http://" + Initializer.GetInstance().GetValue("web_ip") + "/server/getserver.php", form);
      }
    }

    if(getData != null)
    {
      yield return getData;
      if (getData.error != null)
      {
        _uiMsgRec._LoginController.tipsText.text = "读取服务器失败，请检查网络!";
        _uiMsgRec._LoginController.mAuthenTips.SetActive(true);

        _uiMsgRec.JiaZai.SetActive(false);
      }
      else
      {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        String strXml = System.Text.Encoding.UTF8.GetString(getData.bytes, 0, getData.bytes.Length);
        // Any exception escaping this block, including one from FormatHost, lands in the outer
        // catch and triggers the area "0" retry unless the area already is "0".
        try
        {
          xmlDoc.LoadXml(strXml.Replace("\ufeff<?xml version=\"1.0\" encoding=\"UTF-8\"?>", string.Empty));
          XmlNodeList nodeList = null;
          ServerData data = new ServerData();
          try
          {
            nodeList = Global.SelectNodeFromXmlDocument(xmlDoc, "serverxml").ChildNodes;
          }
          catch (Exception e)
          {
            DisplayMap.mConnectState = 2;
            GarteRel.Msgparam msg = new GarteRel.Msgparam();
            msg.msgType = 5121;
            Global.mUIReceive.SendMessage("uiToui", msg);
            msg.msgType = 8192;
            Global.mUIReceive.SendMessage("uiToui", msg);
          }
          if (nodeList != null)
          {
            // The server to match is the remembered "lastserver_id", or 0 if it is absent or not
            // numeric.
            int serverid = 0;
            if (PlayerPrefs.HasKey("lastserver_id"))
            {
              int.TryParse(PlayerPrefs.GetString("lastserver_id"), out serverid);
            }
            bool find = false;
            List<ServerData> serverDataList = new List<ServerData>();
            foreach (XmlNode xn in nodeList)
            {
              if (xn.Name == "data")
              {
                // Area "0" accepts every data node and sets find regardless of any serverarray.
                if (areaID == "0")
                {
                  //compatible with non-area
                  find = true;
                  ServerData serverData = new ServerData();
                  foreach (XmlNode xnItem in xn.ChildNodes)
                  {
                    switch (xnItem.Name)
                    {
                      case "zoneid":
                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                        {
                          serverData.id = xnItem.InnerText;
                        }
                        break;
                      case "area":
                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                        {
                          serverData.gamearea = xnItem.InnerText;
                        }
                        break;
                      case "name":
                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                        {
                          serverData.name = xnItem.InnerText;
                        }
                        break;
                      case "state":
                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                        {
                          serverData.state = xnItem.InnerText;
                        }
                        break;
                      case "server":
                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                        {
                          serverData.server = xnItem.InnerText;
                        }
                        break;
                      case "ip":
                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                        {
                          serverData.ip = xnItem.InnerText;
                        }
                        break;
                      case "port":
                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                        {
                          serverData.port = xnItem.InnerText;
                        }
                        break;
                      case "res":
                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                        {
                          serverData.res = xnItem.InnerText;
                        }
                        break;
                      case "host":
                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                        {
                          serverData.serverhost = xnItem.InnerText;
                        }
                        break;
                      case "areaid":
                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                        {
                          serverData.area_id = xnItem.InnerText;
                        }
                        break;
                    }
                  }
                  serverDataList.Add(serverData);
                }
                else
                {
                  foreach (XmlNode xnItem in xn.ChildNodes)
                  {
                    switch (xnItem.Name)
                    {
                      case "serverarray":
                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                        {
                          // The comma list and inclusive dash ranges are matched as in
                          // PostAreaData, but against the remembered server id.
                          string[] serverData = xnItem.InnerText.Split(',');
                          foreach (string str in serverData)
                          {
                            string[] serverList = str.Split('-');
                            if (serverList.Length > 1)
                            {
                              int min = 0;
                              int max = 0;
                              int.TryParse(serverList[0], out min);
                              int.TryParse(serverList[1], out max);
                              if (serverid >= min && serverid <= max)
                              {
                                find = true;
                              }
                            }
                            else
                            {
                              int server = 0;
                              int.TryParse(str, out server);
                              if (serverid == server)
                              {
                                find = true;
                              }
                            }
                          }
                        }
                        break;
                      case "zoneid":
                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                        {
                          data.id = xnItem.InnerText;
                        }
                        break;
                      case "area":
                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                        {
                          data.gamearea = xnItem.InnerText;
                        }
                        break;
                      case "name":
                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                        {
                          data.name = xnItem.InnerText;
                        }
                        break;
                      case "state":
                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                        {
                          data.state = xnItem.InnerText;
                        }
                        break;
                      case "server":
                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                        {
                          data.server = xnItem.InnerText;
                        }
                        break;
                      case "ip":
                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                        {
                          data.ip = xnItem.InnerText;
                        }
                        break;
                      case "port":
                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                        {
                          data.port = xnItem.InnerText;
                        }
                        break;
                      case "res":
                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                        {
                          data.res = xnItem.InnerText;
                        }
                        break;
                      case "host":
                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                        {
                          data.serverhost = xnItem.InnerText;
                        }
                        break;
                      case "areaid":
                        if (!string.IsNullOrEmpty(xnItem.InnerText))
                        {
                          data.area_id = xnItem.InnerText;
                        }
                        break;
                    }
                  }
                  // Stops reading further data nodes once this one's range contains the remembered
                  // id.
                  if (find)
                  {
                    break;
                  }
                }
              }
            }
            // Only area "0" fills the list. With 3 entries, Random.Range(0, 3) returns 0, 1 or 2,
            // since the integer overload excludes the upper bound. The pick is saved as
            // "lastserver_id", so the next Start goes through PostAreaData with it.
            if (serverDataList.Count > 0)
            {
              int index = UnityEngine.Random.Range(0, serverDataList.Count);
              data = serverDataList[index];
              PlayerPrefs.SetString("lastserver_id", data.id);
            }
            if (find)
            {
              if (_uiMsgRec != null)
              {
                _uiMsgRec._LoginController.mServerData = data;
              }
              mServerAreaId = data.area_id;
              mServer.text = data.name;
              _uiMsgRec._LoginController.mServerID = DisplayMap.mServerId = data.id;
              DisplayMap.mServerName = mServer.text;
              DisplayMap.mGameArea = data.gamearea;
              Global.server = data.server;
              // ip is preferred over serverhost, as in Start.
              if (!string.IsNullOrEmpty(data.ip))
              {
                Global.serverIP = data.ip;
              }
              else if(!string.IsNullOrEmpty(data.serverhost))
              {
                Global.serverIP = FormatHost(data.serverhost);
              }
              int.TryParse(data.port, out Global.serverPort);
              GarteRel.StaticData.MAINURL = Global.serverRes = data.res;
              // Saved as "server_id"; the login handlers copy it into "lastserver_id" when a login
              // is attempted.
              PlayerPrefs.SetString("server_id", data.id);
              mTips.SetActive(false);
            }
            else if (areaID != "0")
            {
              StartCoroutine(PostServerData("0"));
            }
          }
        }
        catch
        {
          if (areaID != "0")
          {
            StartCoroutine(PostServerData("0"));
          }
        }

        // Runs after a successful parse and also after the outer catch, so the loader is hidden
        // either way.
        if (_uiMsgRec != null)
          _uiMsgRec.JiaZai.SetActive(false);

        // Any asset bundle carried by the response is released through AssetManager.
        if (getData.assetBundle != null)
          AssetManager.UnloadAssetBundle(getData.assetBundle);

        getData = null;
      }
    }
    else
    {
      yield return null;
    }
  }

  /// <summary>
  /// Resolves the host name synchronously through DNS and returns the first address as text, or an
  /// empty string when none come back. Exceptions from the lookup are not caught here.
  /// </summary>
  private string FormatHost(string host_addr)
  {
    System.Net.IPAddress[] AddrInfo = System.Net.Dns.GetHostAddresses(host_addr);
    if (AddrInfo != null && AddrInfo.Length > 0)
    {
      return AddrInfo[0].ToString();
    }
    return string.Empty;
  }
  /// <summary>
  /// 系统内存清理
  /// </summary>
  void Update()
  {
    // At 60 frames per second the counter passes 10 after about 600 frames; the next frame unloads
    // and resets it, so cleanup runs roughly every ten seconds.
    if (mCleanTime < 10)
    {
      mCleanTime += Time.deltaTime;
    }
    else
    {
      mCleanTime = 0;
      Resources.UnloadUnusedAssets();
    }
  }
#endregion

  #region 按钮事件
  /// <summary>
  /// 系统提示界面重新输入
  /// </summary>
  public void InputAgain()
  {
    // Hides the tip, then asks the receive script to switch accounts.
    mTips.SetActive(false);

    m_recieve.SwitchAccount();
  }

  /// <summary>
  /// 点击开始游戏按钮
  /// </summary>
  public void EnterGame()
  {
    // An empty Global.server means neither the cached data nor a fetch has chosen a server yet.
    if(string.IsNullOrEmpty(Global.server))
    {
      _uiMsgRec._LoginController.tipsText.text = "正在加载服务器,请稍后!";
      _uiMsgRec._LoginController.mAuthenTips.SetActive(true);
      return;
    }

    // Global.serverIP can still be empty when the entry had no ip and the host resolved to
    // nothing, which ends up here.
    if(string.IsNullOrEmpty(DisplayMap.mGameArea) || 
        string.IsNullOrEmpty(Global.serverIP) || 
        string.IsNullOrEmpty(DisplayMap.mServerName) ||
        string.IsNullOrEmpty(Global.serverRes) ||
        string.IsNullOrEmpty(GarteRel.StaticData.MAINURL))
    {
      _uiMsgRec._LoginController.tipsText.text = "数据加载失败，请重新选择服务器!";
      _uiMsgRec._LoginController.mAuthenTips.SetActive(true);
      return;
    }

    // Rejects an empty name and any name containing a space or one of \ / : * ? " < > |; for
    // example "abc/1" opens the tip.
    if (string.IsNullOrEmpty(mNameInput.text)  || mNameInput.text.Contains(" ")
        || mNameInput.text.Contains("\\") || mNameInput.text.Contains("/")
        || mNameInput.text.Contains(":") || mNameInput.text.Contains("*")
        || mNameInput.text.Contains("?") || mNameInput.text.Contains("\"")
        || mNameInput.text.Contains("<") ||mNameInput.text.Contains(">")
        || mNameInput.text.Contains("|"))
    {
      mTips.SetActive(true);
      return;
    }

    GarteRel.Msgparam msg = new GarteRel.Msgparam();
    msg.msgType = 5121;
    msg.param = null;
    Global.mUIReceive.SendMessage("uiToui", msg);

    // The name is stored both in PlayerPrefs and in DisplayMap.mLoginName; OriginOtherEnterGame
    // later logs in with the DisplayMap copy.
    PlayerPrefs.SetString("login_name", mNameInput.text);
    DisplayMap.mLoginName = mNameInput.text;

    // Promotes the current "server_id" to "lastserver_id", so the next Start looks up this
    // server's area.
    if(PlayerPrefs.HasKey("server_id"))
    {
      string idStr = PlayerPrefs.GetString("server_id");
      PlayerPrefs.SetString("lastserver_id", idStr);
    }

    // The controller's net check and connect state 3 are set before the login call below.
    _uiMsgRec._LoginController.mCheckNet = true;
    DisplayMap.mConnectState = 3;

    if (_uiMsgRec._LoginController != null)
    {
      // Passes the typed credentials to the controller, then starts its login.
      _uiMsgRec._LoginController.SetLoginName(mNameInput.text, mPasswordInput.text);
      _uiMsgRec._LoginController.EnterGame();
    }
  }

  /// <summary>
  /// 切换账号后，点击开始游戏执行
  /// </summary>
  public void OtherEnterGame()
  {
    // The version check in CheckLogin runs first and decides whether OriginOtherEnterGame is
    // called.
    StartCoroutine(CheckLogin());
  }

  /// <summary>
  /// Downloads the "global_url" document and compares info/minVersion with the client version. An
  /// older client sees info/description, or a default text when that is empty, and is not logged
  /// in. A network error or any parse failure lets the login go ahead.
  /// </summary>
  private IEnumerator CheckLogin ()
  {
    string globalUrl = Initializer.GetInstance().GetValue("global_url");
    var www = new WWW(globalUrl);
    yield return www;
    bool shouldLogin = true;
    string tips = string.Empty;
    string itunsUrl = string.Empty;
    if (www.error == null)
    {
      try
      {
        XDocument xmlFile = XDocument.Parse(www.text.Trim());
        XElement info = xmlFile.Element("info");
        // These defaults are overwritten at once; a missing element throws into the empty catch,
        // which leaves shouldLogin true.
        string minVer = "0.0.0";
        minVer = info.Element("minVersion").Value;
        string currentVer = "1.0.0";
        currentVer = m_recieve.getVersion();
        if (ShouldPrompt(minVer, currentVer))
        {
          shouldLogin = false;
          tips = info.Element("description").Value;
        }
      }
      catch
      {
      }
    }
    if (shouldLogin)
      OriginOtherEnterGame( );
    else
    {
      if (!string.IsNullOrEmpty(tips))
      {
        _uiMsgRec._LoginController.tipsText.text = tips;
      }
      else
      {
        _uiMsgRec._LoginController.tipsText.text = "游戏版本过低，请更新后再进行游戏";
      }
      _uiMsgRec._LoginController.mAuthenTips.SetActive(true);
    }
  }

	private bool ShouldPrompt(string minVer, string currentVer)
	{
		// The dots are unescaped and match any character, so "1x2x3" also parses. Each version
		// needs three numeric groups or the check returns false and the login proceeds.
		string pattern = @"(?<v0>\d+).(?<v1>\d+).(?<v2>\d+)";
		Regex reg = new Regex(pattern);
		Match match0 = reg.Match(minVer);
		Match match1 = reg.Match(currentVer);
		
		if (!match0.Success || !match1.Success)
			return false;
		
		// Compares major, then minor, then patch. With minVer "1.2.0" and current "1.1.9", the
		// first parts tie at 1, then 1 < 2 returns true and the player is prompted.
		for (int i = 0; i < 3; i++)
		{
			int ver0 = Convert.ToInt32(match0.Groups["v" + i].ToString());
			int ver1 = Convert.ToInt32(match1.Groups["v" + i].ToString());
			
			if (ver1 < ver0)
				return true;
			if (ver1 > ver0)
				return false;
		}
		
		// Equal versions do not prompt.
		return false;
	}

  /// <summary>
  /// 切换账号后，点击开始游戏执行
  /// </summary>
  public void OriginOtherEnterGame()
  {
    // Unlike EnterGame, only Global.server is checked here; the other server statics are not.
    if(string.IsNullOrEmpty(Global.server))
    {
      _uiMsgRec._LoginController.tipsText.text = "正在加载服务器,请稍后!";
      _uiMsgRec._LoginController.mAuthenTips.SetActive(true);
      return;
    }
    GarteRel.Msgparam msg = new GarteRel.Msgparam();
    msg.msgType = 5121;
    Global.mUIReceive.SendMessage("uiToui", msg);
    DisplayMap.mConnectState = 3;
    _uiMsgRec._LoginController.mCheckNet = true;    

    if (PlayerPrefs.HasKey("server_id"))
    {
      string idStr = PlayerPrefs.GetString("server_id");
      PlayerPrefs.SetString("lastserver_id", idStr);
    }

    // Logs in with the name and password kept in DisplayMap instead of the input labels; with no
    // stored name the tip is shown.
    if (!string.IsNullOrEmpty(DisplayMap.mLoginName))
    {
      _uiMsgRec._LoginController.SetLoginName(DisplayMap.mLoginName, DisplayMap.mPassword);
      _uiMsgRec._LoginController.EnterGame();
    }
    else
      mTips.SetActive(true);
  }

  /// <summary>
  /// 显示注册界面
  /// </summary>
  public void ShowRegister()
  {
  }
  /// <summary>
  /// 显示选择服务器界面
  /// </summary>
  public void ShowSelectServer()
  {
    // Saves the typed name before switching to the server list, then sends two messages with the
    // same object, clearing param before the second.
    DisplayMap.mConnectState = 2;
    PlayerPrefs.SetString("login_name", mNameInput.text);
    GarteRel.Msgparam msg = new GarteRel.Msgparam();
    msg.msgType = 5121;
    Global.mUIReceive.SendMessage("uiToui", msg);

    msg.msgType = 5136;
    msg.param = null;
    Global.mUIReceive.SendMessage("uiToui", msg);
  }

  /// <summary>
  /// 显示公告界面
  /// </summary>
  public void ShowNotice()
  {
    // Disabling the collider blocks repeat clicks until Invoke calls ResetGonggaoBox by name two
    // seconds later; renaming that method stops the collider from being re-enabled.
    mGonggaoBox.enabled = false;//避免连续点击
    Invoke("ResetGonggaoBox", 2.0f);

    // Asks the controller for the bulletin, passing false.
    _uiMsgRec._LoginController.GetBullentin(false);
  }

  void ResetGonggaoBox()
  {
    mGonggaoBox.enabled = true;
  }
  /// <summary>
  /// 是否记住密码
  /// </summary>
  public void RecordPW()
  {
  }
  /// <summary>
  /// 播放打开关闭窗口音效
  /// </summary>
  private void PlaySound()
  {
    Global.OpenCloseSound();
  }
  /// <summary>
  /// 除了开始游戏界面外按返回键
  /// </summary>
  void BackToLogin()
  {
    // Closes the bulletin, sends three messages in a fixed order, shows the controller's
    // background and switches the account.
    _uiMsgRec._LoginController.BullentinPanel.SetActive(false);//关闭公告界面
    GarteRel.Msgparam msg = new GarteRel.Msgparam();
    msg.msgType = 5121;
    Global.mUIReceive.SendMessage("uiToui", msg);
    msg.msgType = 5143;
    Global.mUIReceive.SendMessage("uiToui", msg);
    msg.msgType = 5139;
    Global.mUIReceive.SendMessage("uiToui", msg);

    _uiMsgRec._LoginController.mBg.SetActive(true);
    m_recieve.SwitchAccount();
    

  }
  #endregion
  
}
