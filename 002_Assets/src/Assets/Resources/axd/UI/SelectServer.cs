/*
 * Builds a server-selection screen in two levels, area buttons and the servers inside the selected
 * area, from XML that a web endpoint returns. Start runs PostServerArea, which builds the area
 * buttons and finds the area holding the last-used server id. PostServerArea chains to
 * FindLastServer, which fills the last-server entry, and FindLastServer chains to PostServerData
 * for area "0". Each request tries the cached host first, then each known host in turn, then a
 * configured fallback. Server lists are cached per area, and mLoadServerFlag blocks area clicks
 * while a list is loading. Picking a server copies its connection data into globals and moves on
 * to login.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class SelectServer : MonoBehaviour {
	public string mName = string.Empty;
	
	/// <summary>
	/// Cache of parsed server lists keyed by area id. PostServerData fills it after a download, and
	/// ClickButton reads it so an area that was already fetched is rebuilt without a new request.
	/// </summary>
	private Dictionary<string, List<ServerData>> mServerDataDic = new Dictionary<string, List<ServerData>>();
	/// <summary>
	/// Every area button created by PostServerArea, in creation order. ClickButton scans this list
	/// to unselect the previously selected button.
	/// </summary>
	private List<ServerButton> serverButtonList = new List<ServerButton>();
	
	public GameObject mTarget;
	public GameObject mServerList;
	public GameObject mServerName;
	/// <summary>
	/// Entry for the last-used server. FindLastServer fills it, and ChangeServer treats clicks on
	/// it differently from clicks on list entries.
	/// </summary>
	public ServerName mLastGoServer;
	public Transform mServerButtonList;
	public ServerButton mServerButton;
	public UIMsgReceive _uiMsgRec = null;
	private Recieve m_Recieve = null;

	public UIPanel mServersPanel;
	public UIDraggablePanel mServersUIDragPanel;
	public UIDraggablePanel mButtonsUIDragPanel;

	private string mCurAreaID = string.Empty;
	public string mVersionStr = string.Empty;
	/// <summary>
	/// True while an area's server list is being fetched or rebuilt. It is set at the start of
	/// PostServerArea and in ClickButton, and cleared only through ResetLoadFlag, 0.2 seconds after
	/// a list finishes or fails.
	/// </summary>
	private bool mLoadServerFlag = false;
	
	public GameObject mBg;
	public GameObject mSelectGo;
	public GameObject mScrollBg;
	public GameObject mScrollFg;

	private string mCurAreaId = string.Empty;
	/// <summary>
	/// Candidate hosts from Initializer, tried in order whenever the cached best host fails. When
	/// it is null or empty, the web_ip value is used instead.
	/// </summary>
	private IpAddr[] mAllIPList = null;

	/// <summary>
	/// Awake runs before Start, so m_Recieve, the login target and mVersionStr are ready before
	/// Start sends the first request. The object named AF_Recieve must exist, or GetComponent is
	/// called on null.
	/// </summary>
	private void Awake() {
		_uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
		m_Recieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
		mTarget = GameObject.Find("Login");
		mVersionStr = m_Recieve.getVersion();
	}
	
	// Use this for initialization
	void Start () {
		// The host list is read here, not in Awake, and before GetServerData, so every request
		// coroutine sees it.
		mAllIPList = Initializer.GetInstance().GetAllIps();
		mSelectGo.SetActive(false);
		int widthLength = 1024;
		// The background is stretched to twice the screen width only on screens wider than 1024.
		// For example, a width of 1280 gives an x scale of 2560, while 800 keeps 1024.
		if (Screen.width > 1024) {
			widthLength = Screen.width * 2;
		}
		mBg.transform.localScale = new Vector3(widthLength, mBg.transform.localScale.y, mBg.transform.localScale.z);
		GetServerData();
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Clears the cached area lists and sets the cache field to null.
	/// </summary>
	public void DestroyTheEnd() {
		if(mServerDataDic != null) {
			mServerDataDic.Clear();
			mServerDataDic = null;
		}
	}
	
	/// <summary>
	/// Shows the loading indicator, then starts the request chain of area list, last server and
	/// area "0" list.
	/// </summary>
	public void GetServerData() {
		if(_uiMsgRec != null) {
			_uiMsgRec.JiaZai.SetActive(true);
		}
		StartCoroutine("PostServerArea");
	}

	/// <summary>
	/// Downloads the area list, creates one ServerButton per data node, and works out which area
	/// contains the last-used server. It then starts FindLastServer with that area id, or with "0"
	/// when no area matched. It sets mLoadServerFlag but does not clear it; the PostServerData call
	/// at the end of the chain does.
	/// </summary>
	private IEnumerator PostServerArea() {
		mLoadServerFlag = true;
		int lastServerID = 0;
		string lastAreaID = "0";
		bool find = false;
		// A missing or unparsable saved id leaves lastServerID at 0. A serverarray entry of 0, or
		// a range that includes 0, then counts as a match.
		if (PlayerPrefs.HasKey("lastserver_id")) {
			int.TryParse(PlayerPrefs.GetString("lastserver_id"), out lastServerID);
		}
		
		string channel = m_Recieve.getChannel();
		string operating = string.Empty;
		string platform = string.Empty;
		// The channel is split on underscores and only the first two parts are used. For example,
		// "a_b_c" gives operating "a" and platform "b", while a channel with no underscore leaves
		// both empty.
		if (!string.IsNullOrEmpty(channel)) {
			string[] data = channel.Split('_');
			if (data.Length > 1) {
				operating = data[0];
				platform = data[1];
			}
		}
		
		WWWForm getFm = new WWWForm();
		getFm.AddField("func", "getArea");//getArea
		getFm.AddField("operating", operating);
		getFm.AddField("platform", platform);
		getFm.AddField("version", mVersionStr);
		WWW getData = null;

		bool findIP = false;
		// The host that last answered is tried first. An error here does not abort; it falls
		// through to the host list below.
		if (PlayerPrefs.HasKey("best_ip")) {
			getData = new WWW("http://" + PlayerPrefs.GetString("best_ip") + "/server/getserver.php", getFm);
			yield return getData;
			if (getData.error == null) {
				findIP = true;
			}
		} 
		if (!findIP) {
			// Hosts are tried in order and the first one that answers without error is stored as
			// best_ip for later requests. If every host fails, getData holds the last failed
			// request, so the error branch below reports it.
			if (mAllIPList != null && mAllIPList.Length > 0) {
				foreach (IpAddr ip in mAllIPList) {
					getData = new WWW("http://" + ip.Ip + "/server/getserver.php", getFm);
					yield return getData;
					if (getData.error != null) {
						continue;
					} else {
						PlayerPrefs.SetString("best_ip", ip.Ip);
						break;
					}
				}
			} else {
				// This fallback request is created but not awaited here; the yield a few lines
				// below waits for it. For requests already awaited above, that yield returns right
				// away.
				getData = new WWW("http://" + Initializer.GetInstance().GetValue("web_ip") + "/server/getserver.php", getFm);
			}
		} 
		if (getData != null) {
			yield return getData;
			
			if (getData.error != null) {
				_uiMsgRec._LoginController.tipsText.text = "读取服务器失败，请检查网络!";
				_uiMsgRec._LoginController.mAuthenTips.SetActive(true);
				_uiMsgRec.JiaZai.SetActive(false);
			} else {
				XmlDocument xmlDoc = new XmlDocument();
				// With no resolver, the parser does not fetch external resources such as DTDs
				// referenced by the response.
				xmlDoc.XmlResolver = null;
				string strXml  = System.Text.Encoding.UTF8.GetString(getData.bytes, 0, getData.bytes.Length);
				XmlNodeList nodeList = null;
				try {
					// The leading byte-order mark and XML declaration are stripped from the
					// decoded text before LoadXml parses it.
					string strXmlCode = "\uFEFF<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
					xmlDoc.LoadXml(strXml.Replace(strXmlCode, string.Empty));
					nodeList = Global.SelectNodeFromXmlDocument(xmlDoc, "serverareaxml").ChildNodes;
				} catch {
					DisplayMap.mConnectState = 2;
					GarteRel.Msgparam exitmsg = new GarteRel.Msgparam();
					exitmsg.msgType = (int)Protocol.UIMsgType.netlostWndMsgType;		// InternetLost
					Global.mUIReceive.SendMessage("uiToui", exitmsg);
					exitmsg.msgType = (int)Protocol.UIMsgType.ResetProcess;
					Global.mUIReceive.SendMessage("uiToui", exitmsg);
				}
				if (nodeList != null) {
					int num = 0;
					foreach (XmlNode xn in nodeList) {
						if (xn.Name == "data") {
							ServerButton button = (ServerButton)Instantiate(mServerButton);
							button.transform.parent = mServerButtonList;
							// Buttons are stacked 80 units apart downward. For example, the third
							// data node (num 2) sits at y = -160.
							button.transform.localPosition = new Vector3(0, num*-80, 0);
							button.transform.localScale = Vector3.one;
							UIButtonMessage uiBtnMsg = button.GetComponent<UIButtonMessage>();
							if(uiBtnMsg != null) {
								uiBtnMsg.target = this.gameObject;
							}
							// The area whose id attribute is "0" starts selected, which matches
							// FindLastServer ending with a request for area "0".
							if (xn.Attributes["id"].Value == "0") {
								button.Select();
							} else {
								button.UnSelect();
							}
							
							foreach (XmlNode xnItem in xn.ChildNodes) {
								switch (xnItem.Name) {
								case "serverarray":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										// Entries are comma-separated, either single ids or
										// min-max ranges, inclusive at both ends. For example,
										// with "1-10,15", a last id of 5 matches the range and 15
										// matches the single id. A part that fails to parse counts
										// as 0.
										string[] serverData = xnItem.InnerText.Split(',');
										foreach (string str in serverData) {
											string[] serverList = str.Split('-');
											if (serverList.Length > 1) {
												int min = 0;
												int max = 0;
												int.TryParse(serverList[0], out min);
												int.TryParse(serverList[1], out max);
												if (lastServerID >= min && lastServerID <= max) {
													find = true;
												}
											} else {
												int server = 0;
												int.TryParse(str, out server);
												if (lastServerID == server) {
													find = true;
												}
											}
										}
									}
									break;
								case "areaid":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										button.mAreaId = xnItem.InnerText;
									}
									break;
								case "area":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										button.mName = xnItem.InnerText;
									}
									break;
								case "playernum":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										button.mNum = xnItem.InnerText;
									}
									break;
								}
							}
							// find is reset per button, so when several areas match, lastAreaID
							// ends as the last matching button's mAreaId. If a button's areaid was
							// empty, its mAreaId keeps whatever the prefab had.
							if (find) {
								lastAreaID = button.mAreaId;
								find = false;
							}
							button.SetData(button.mName, button.mNum);
							serverButtonList.Add(button);
							num++;
						}
					}
					
					// Dragging is enabled only for more than six area buttons.
					if (num > 6) {
						mButtonsUIDragPanel.enabled = true;
					} else {
						mButtonsUIDragPanel.enabled = false;
					}
					
					// Started only when the XML parsed. On a network error or parse failure, the
					// chain ends here.
					StartCoroutine(FindLastServer(lastAreaID));
				}
			}
		} else {
			_uiMsgRec._LoginController.tipsText.text = "网络连接失败!请稍后再试！";
			_uiMsgRec._LoginController.mAuthenTips.SetActive(true);
			_uiMsgRec.JiaZai.SetActive(false);
			yield return null;
		}
	}

	/// <summary>
	/// Downloads the servers of the given area and copies the first data node whose serverarray
	/// covers the saved server id into mLastGoServer. It then starts PostServerData for area "0"
	/// whenever a request existed, even after a network error or a parse failure.
	/// </summary>
	private IEnumerator FindLastServer(string areaid) {
		string areaID = areaid;
		int lastServerID = 0;
		if (PlayerPrefs.HasKey("lastserver_id")) {
			int.TryParse(PlayerPrefs.GetString("lastserver_id"), out lastServerID);
		}
		
		string channel = m_Recieve.getChannel();
		string operating = string.Empty;
		string platform = string.Empty;
		if (!string.IsNullOrEmpty(channel)) {
			string[] data = channel.Split('_');
			if (data.Length > 1) {
				operating = data[0];
				platform = data[1];
			}
		}
		
		WWWForm getFm = new WWWForm();
		getFm.AddField("func", "getAreaServer");//getAreaServer
		getFm.AddField("operating", operating);
		getFm.AddField("platform", platform);
		getFm.AddField("area", areaID);
		getFm.AddField("version", mVersionStr);
		WWW getData = null;

		bool findIP = false;
		if (PlayerPrefs.HasKey("best_ip")) {
			getData = new WWW("http://" + PlayerPrefs.GetString("best_ip") + "/server/getserver.php", getFm);
			yield return getData;
			if (getData.error == null) {
				findIP = true;
			}
		}
		if (!findIP) {
			if (mAllIPList != null && mAllIPList.Length > 0) {
				foreach (IpAddr ip in mAllIPList) {
					getData = new WWW("http://" + ip.Ip + "/server/getserver.php", getFm);
					yield return getData;
					if (getData.error != null) {
						continue;
					} else {
						PlayerPrefs.SetString("best_ip", ip.Ip);
						break;
					}
				}
			} else {
				getData = new WWW("http://" + Initializer.GetInstance().GetValue("web_ip") + "/server/getserver.php", getFm);
			}
		} 
		
		if (getData != null) {
			yield return getData;
			
			if (getData.error != null) {
				_uiMsgRec._LoginController.tipsText.text = "读取服务器失败，请检查网络!";
				_uiMsgRec._LoginController.mAuthenTips.SetActive(true);
				_uiMsgRec.JiaZai.SetActive(false);
			} else {
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				string strXml  = System.Text.Encoding.UTF8.GetString(getData.bytes, 0, getData.bytes.Length);
				XmlNodeList nodeList = null;
				try {
					string strXmlCode = "\uFEFF<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
					xmlDoc.LoadXml(strXml.Replace(strXmlCode, string.Empty));
					nodeList = Global.SelectNodeFromXmlDocument(xmlDoc, "serverxml").ChildNodes;
				} catch {
					DisplayMap.mConnectState = 2;
					GarteRel.Msgparam exitmsg = new GarteRel.Msgparam();
					exitmsg.msgType = (int)Protocol.UIMsgType.netlostWndMsgType;		// InternetLost
					Global.mUIReceive.SendMessage("uiToui", exitmsg);
					exitmsg.msgType = (int)Protocol.UIMsgType.ResetProcess;
					Global.mUIReceive.SendMessage("uiToui", exitmsg);
				}
				if (nodeList != null) {
					int num = 0;
					bool find = false;
					ServerData data = new ServerData();
					foreach (XmlNode xn in nodeList) {
						if (xn.Name == "data") {
							foreach (XmlNode xnItem in xn.ChildNodes) {
								switch (xnItem.Name) {
								case "serverarray":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										string[] serverData = xnItem.InnerText.Split(',');
										foreach (string str in serverData) {
											string[] serverList = str.Split('-');
											if (serverList.Length > 1) {
												int min = 0;
												int max = 0;
												int.TryParse(serverList[0], out min);
												int.TryParse(serverList[1], out max);
												if (lastServerID >= min && lastServerID <= max) {
													find = true;
												}
											} else {
												int server = 0;
												int.TryParse(str, out server);
												if (lastServerID == server) {
													find = true;
												}
											}
										}
									}
									break;
								case "zoneid":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										data.id = xnItem.InnerText;
									}
									break;
								case "name":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										data.name = xnItem.InnerText;
									}
									break;
								case "area":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										data.gamearea = xnItem.InnerText;
									}
									break;
								case "state":
									// state is taken as InnerXml rather than InnerText, so any
									// markup inside the element is kept as it is.
									if (!string.IsNullOrEmpty(xnItem.InnerXml)) {
										data.state = xnItem.InnerXml;
									}
									break;
								case "server":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										data.server = xnItem.InnerText;
									}
									break;
								case "ip":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										data.ip = xnItem.InnerText;
									}
									break;
								case "port":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										data.port = xnItem.InnerText;
									}
									break;
								case "res":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										data.res = xnItem.InnerText;
									}
									break;
								case "host":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										data.serverhost = xnItem.InnerText;
									}
									break;
								case "areaid":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										data.area_id = xnItem.InnerText;
									}
									break;
								case "player":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										data.playerstate = xnItem.InnerText;
									}
									break;
								}
							}
							// Only the first matching node is used; the break ends the scan once
							// mLastGoServer has been filled.
							if (find) {
								mLastGoServer.SetData(data.id, data.name, data.gamearea, data.state, data.server, data.ip, data.port, data.res, data.area_id, data.serverhost, data.playerstate);
								break;
							}
						}
					}
				}
			}
			StartCoroutine(PostServerData("0"));
		}
	}
	
	/// <summary>
	/// Resets the server scroll view, downloads the servers of one area and lays them out. It then
	/// caches the list under that area id and schedules ResetLoadFlag. Callers must not pass an
	/// area that is already cached, because Dictionary.Add throws on a duplicate key.
	/// </summary>
	private IEnumerator PostServerData(string area) {
		if (_uiMsgRec != null) {
			_uiMsgRec.JiaZai.SetActive(true);
		}
		// SpringPanel is removed and restrictWithinPanel is turned off while the list is moved
		// back to its start position and clip range, then restored. This way the new list starts
		// from the same view.
		mScrollBg.SetActive(false);
		mScrollFg.SetActive(false);
		mServerList.GetComponent<UIDraggablePanel>().restrictWithinPanel = false;
		SpringPanel springPanel = mServerList.GetComponent<SpringPanel>();
		if (springPanel != null) {
			Destroy(springPanel);
		}
		mServerList.transform.localPosition = new Vector3(-38.6f, 212.5f, -5);
		mServersPanel.clipRange = new Vector4(173, -196, 750, 518);
		mServerList.GetComponent<UIDraggablePanel>().restrictWithinPanel = true;
		string channel = m_Recieve.getChannel();
		string operating = string.Empty;
		string platform = string.Empty;
		if (!string.IsNullOrEmpty(channel)) {
			string[] data = channel.Split('_');
			if (data.Length > 1) {
				operating = data[0];
				platform = data[1];
			}
		}
		
		WWWForm getFm = new WWWForm();
		getFm.AddField("func", "getAreaServer");//getAreaServer
		getFm.AddField("operating", operating);
		getFm.AddField("platform", platform);
		getFm.AddField("area", area);
		getFm.AddField("version", mVersionStr);
		WWW getData = null;
		bool findIP = false;
		if (PlayerPrefs.HasKey("best_ip")) {
			getData = new WWW("http://" + PlayerPrefs.GetString("best_ip") + "/server/getserver.php", getFm);
			yield return getData;
			if (getData.error == null) {
				findIP = true;
			}
		} 
		if (!findIP) {
			if (mAllIPList != null && mAllIPList.Length > 0) {
				foreach (IpAddr ip in mAllIPList) {
					getData = new WWW("http://" + ip.Ip + "/server/getserver.php", getFm);
					yield return getData;
					if (getData.error != null) {
						continue;
					} else {
						PlayerPrefs.SetString("best_ip", ip.Ip);
						break;
					}
				}
			} else {
				getData = new WWW("http://" + Initializer.GetInstance().GetValue("web_ip") + "/server/getserver.php", getFm);
			}
		} 
		
		if (getData != null) {
			yield return getData;
			
			if (getData.error != null) {
				_uiMsgRec._LoginController.tipsText.text = "读取服务器失败，请检查网络!";
				_uiMsgRec._LoginController.mAuthenTips.SetActive(true);
				_uiMsgRec.JiaZai.SetActive(false);
				// The flag is cleared even on failure, so the player can click an area again.
				Invoke("ResetLoadFlag", 0.2f);
			} else {
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				string strXml  = System.Text.Encoding.UTF8.GetString(getData.bytes, 0, getData.bytes.Length);
				XmlNodeList nodeList = null;
				try {
					string strXmlCode = "\uFEFF<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
					xmlDoc.LoadXml(strXml.Replace(strXmlCode, string.Empty));
					nodeList = Global.SelectNodeFromXmlDocument(xmlDoc, "serverxml").ChildNodes;
				} catch {
					DisplayMap.mConnectState = 2;
					GarteRel.Msgparam exitmsg = new GarteRel.Msgparam();
					exitmsg.msgType = (int)Protocol.UIMsgType.netlostWndMsgType;		// InternetLost
					Global.mUIReceive.SendMessage("uiToui", exitmsg);
					exitmsg.msgType = (int)Protocol.UIMsgType.ResetProcess;
					Global.mUIReceive.SendMessage("uiToui", exitmsg);
				}
				if (nodeList != null) {
					List<ServerData> mDataList = new List<ServerData>();
					int num = 0;
					foreach (XmlNode xn in nodeList) {
						if (xn.Name == "data") {
							ServerData data = new ServerData();
							foreach (XmlNode xnItem in xn.ChildNodes) {
								switch (xnItem.Name) {
								case "zoneid":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										data.id = xnItem.InnerText;
									}
									break;
								case "name":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										data.name = xnItem.InnerText;
									}
									break;
								case "area":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										data.gamearea = xnItem.InnerText;
									}
									break;
								case "state":
									if (!string.IsNullOrEmpty(xnItem.InnerXml)) {
										data.state = xnItem.InnerXml;
									}
									break;
								case "server":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										data.server = xnItem.InnerText;
									}
									break;
								case "ip":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										data.ip = xnItem.InnerText;
									}
									break;
								case "port":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										data.port = xnItem.InnerText;
									}
									break;
								case "res":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										data.res = xnItem.InnerText;
									}
									break;
								case "host":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										data.serverhost = xnItem.InnerText;
									}
									break;
								case "areaid":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										data.area_id = xnItem.InnerText;
									}
									break;
								case "player":
									if (!string.IsNullOrEmpty(xnItem.InnerText)) {
										data.playerstate = xnItem.InnerText;
									}
									break;
								}
							}
							GameObject go = (GameObject)Instantiate(mServerName);
							go.transform.parent = mServerList.transform;
							// Entries fill two columns, 350 units apart, with rows 100 units
							// apart. For example, num 3 gives column 1, row 1, placing the entry
							// at (350, -100).
							go.transform.localPosition = new Vector3((num%2) * 350, (num/2) * -100, -1);
							go.transform.localScale = new Vector3(1, 1, 1);
							ServerName serverObj = go.GetComponent<ServerName>();
							serverObj.SetData(data.id, data.name, data.gamearea, data.state, data.server, data.ip, data.port, data.res, data.area_id, data.serverhost, data.playerstate);
							
							UIButtonMessage uiButtonMsg = go.GetComponent<UIButtonMessage>();			
							uiButtonMsg.target = this.gameObject;
							
							UIDragPanelContents uiDragPanelContents = go.GetComponent<UIDragPanelContents>();
							uiDragPanelContents.draggablePanel = mServersUIDragPanel;
							
							mDataList.Add(data);
							num++;
						}
					}

					// Dragging the server list is enabled only for more than ten entries.
					if (num > 10) {
						mServersUIDragPanel.enabled = true;
					} else {
						mServersUIDragPanel.enabled = false;
					}
					// The cache entry is written only after a successful parse. A failed area is
					// fetched again on its next click.
					mServerDataDic.Add(area, mDataList);
				}
				Invoke("ResetLoadFlag", 0.2f);
				if (_uiMsgRec != null) {
					_uiMsgRec.JiaZai.SetActive(false);
				}
				// Any asset bundle attached to the finished request is released through
				// AssetManager before the request reference is dropped.
				if(getData.assetBundle != null)
				{
					AssetManager.UnloadAssetBundle(getData.assetBundle);
				}
				getData = null;
			}
		} else {
			yield return null;
		}
	}
	
	/// <summary>
	/// Called through Invoke by name, so renaming it breaks the delayed calls in PostServerData and
	/// GetLocalServers.
	/// </summary>
	private void ResetLoadFlag() {
		mLoadServerFlag = false;
	}
	
	/// <summary>
	/// Destroys every child of the server list except the selection highlight, which is reused
	/// across areas. Destroy takes effect at the end of the frame, so the old entries still exist
	/// during the rest of this call.
	/// </summary>
	private void ClearServer() {
		foreach (Transform tras in mServerList.transform) {
			if (tras.gameObject == mSelectGo) {
				;
			} else {
				Destroy(tras.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Handles a chosen server entry. It places the highlight, copies the entry's server, IP, port
	/// and resource URL into Global and StaticData, saves the server and area ids, then sends the
	/// messages that open login. Nothing happens when the sender has no ServerName or that
	/// component has no data.
	/// </summary>
	public void ChangeServer(GameObject sender) {
		PlaySound();
		if (sender != null) {
			// The highlight is moved to the clicked list entry. It is hidden when the last-server
			// entry is picked, since that entry lies outside the list.
			if (sender != mLastGoServer.gameObject) { 
				mSelectGo.transform.localPosition = sender.transform.localPosition;
				mSelectGo.SetActive(true);				
			} else {
				mSelectGo.SetActive(false);
			}
			ServerName serverObj = sender.GetComponent<ServerName>();
			if (serverObj != null && serverObj.mServerData != null) {
				Global.server = serverObj.mServerData.server;
				Global.serverIP = serverObj.mServerData.ip;
				// An unparsable port leaves Global.serverPort at 0.
				int.TryParse(serverObj.mServerData.port, out Global.serverPort);
				GarteRel.StaticData.MAINURL = Global.serverRes = serverObj.mServerData.res;
				PlayerPrefs.SetString("server_id", serverObj.mServerData.id);
				PlayerPrefs.SetString("area_id", serverObj.mServerData.area_id);
				
				if (_uiMsgRec != null) {
					_uiMsgRec._LoginController.mServerData = serverObj.mServerData;
				}
				ShowLogin();
			}
		}
	}
	
	/// <summary>
	/// Handles an area button. It is ignored with an alert while a list is loading, and ignored
	/// silently for the already selected area. Otherwise it moves the selection, clears the old
	/// entries, and either rebuilds from the cache after 0.1 seconds or downloads the area.
	/// </summary>
	private void ClickButton(GameObject sender) {
		if (mLoadServerFlag) {
			Global.Alert("正在加载服务器列表，请稍后！");
			return;
		}
		mLoadServerFlag = true;
		if (sender != null) {
			ServerButton serverBtn = sender.GetComponent<ServerButton>();
			if (serverBtn != null) {
				// The flag is set just above, so it must be cleared before this early return, or
				// later clicks would stay blocked.
				if (serverBtn.mSelected) {
					mLoadServerFlag = false;
					return;
				}
				foreach (ServerButton btn in serverButtonList) {
					if (btn.mSelected) {
						btn.UnSelect();
						break;
					}
				}
				serverBtn.Select();
				ClearServer();
				// In the cached path, the view is reset the same way PostServerData does it, and
				// mCurAreaId records which cached list GetLocalServers should read.
				if (mServerDataDic.ContainsKey(serverBtn.mAreaId)) {
					if (_uiMsgRec != null) {
						_uiMsgRec.JiaZai.SetActive(true);
					}
					mScrollBg.SetActive(false);
					mScrollFg.SetActive(false);
					mServerList.GetComponent<UIDraggablePanel>().restrictWithinPanel = false;
					SpringPanel springPanel = mServerList.GetComponent<SpringPanel>();
					if (springPanel != null) {
						Destroy(springPanel);
					}
					mServerList.transform.localPosition = new Vector3(-38.6f, 212.5f, -5);
					mServersPanel.clipRange = new Vector4(173, -196, 750, 518);
					mServerList.GetComponent<UIDraggablePanel>().restrictWithinPanel = true;
					mCurAreaId = serverBtn.mAreaId;
					mServersUIDragPanel.enabled = false;
					// Any pending rebuild is cancelled first, so only one delayed GetLocalServers
					// runs for the latest area.
					CancelInvoke("GetLocalServers");
					Invoke("GetLocalServers", 0.1f);
				} else {
					StartCoroutine(PostServerData(serverBtn.mAreaId));
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the server entries for mCurAreaId from the cache, using the same two-column layout
	/// and drag threshold as PostServerData. It then hides the loading indicator and schedules
	/// ResetLoadFlag. mCurAreaId must be a key of the cache when this runs.
	/// </summary>
	private void GetLocalServers() {
		int num = 0;
		foreach (ServerData data in mServerDataDic[mCurAreaId]) {
			GameObject go = (GameObject)Instantiate(mServerName);
			go.transform.parent = mServerList.transform;
			go.transform.localPosition = new Vector3((num%2) * 350, (num/2) * -100, -1);
			go.transform.localScale = new Vector3(1, 1, 1);
			ServerName serverObj = go.GetComponent<ServerName>();
			serverObj.SetData(data.id, data.name, data.gamearea, data.state, data.server, data.ip, data.port, data.res, data.area_id, data.serverhost, data.playerstate);
			UIButtonMessage uiButtonMsg = go.GetComponent<UIButtonMessage>();			
			uiButtonMsg.target = this.gameObject;
			
			UIDragPanelContents uiDragPanelContents = go.GetComponent<UIDragPanelContents>();
			uiDragPanelContents.draggablePanel = mServersUIDragPanel;
			
			num++;
		}
		
		if (num > 10) {
			mServersUIDragPanel.enabled = true;
		} else {
			mServersUIDragPanel.enabled = false;
		}
		
		if (_uiMsgRec != null) {
			_uiMsgRec.JiaZai.SetActive(false);
		}
		Invoke("ResetLoadFlag", 0.2f);
	}
	
	/// <summary>
	/// One message object is reused for both sends: first LoadingToNowait, then authenMsgType with
	/// its param cleared.
	/// </summary>
	private void ShowLogin() {
		GarteRel.Msgparam msg = new GarteRel.Msgparam();
		msg.msgType = (int)Protocol.UIMsgType.LoadingToNowait;
		Global.mUIReceive.SendMessage("uiToui", msg);
		msg.msgType = (int)Protocol.UIMsgType.authenMsgType;
		msg.param = null;
		Global.mUIReceive.SendMessage("uiToui", msg);
	}
	
	private void PlaySound() {
		Global.OpenCloseSound();
	}
}

/// <summary>
/// Holds one server's fields as strings taken straight from the XML. Each field defaults to empty,
/// so an element that is missing or empty leaves an empty string.
/// </summary>
public class ServerData {
	public string id = string.Empty;
	public string gamearea = string.Empty;
	public string area_id = string.Empty;
	public string name = string.Empty;
	public string state = string.Empty;
	public string server = string.Empty;
	public string ip = string.Empty;
	public string port = string.Empty;
	public string res = string.Empty;
	public string serverhost = string.Empty;
	public string playerstate = string.Empty;
	
	public ServerData() {
	}
	
	/// <summary>
	/// Resets the listed fields back to empty strings, the same value their initializers give them.
	/// </summary>
	public void DestroyTheEnd() {
		id = string.Empty;
		gamearea = string.Empty;
		area_id = string.Empty;
		name = string.Empty;
		state = string.Empty;
		server = string.Empty;
		ip = string.Empty;
		port = string.Empty;
		res = string.Empty;
		serverhost = string.Empty;
	}
}
