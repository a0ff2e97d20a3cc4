/*
 * Connects the game to the current Android activity: sendToAndroid calls an activity method by
 * name, and U3D_TryLogin and U3D_BackToLogin take single string arguments. Login checking posts a
 * CHECK_SESSION form to candidate servers in mIps, one index at a time, and moves to the next
 * server only on a network error. The first server that answers is swapped to the front and saved
 * in PlayerPrefs as login_best_ip. A "valid":"true" reply stores the session and tells the UI
 * through Global.mUIReceive; any other reply shows a message and restarts login. isSessionValid
 * repeats the check for the stored session and reports a boolean to IsBackToLogin.
 */
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;

using UnityEngine;

using LitJson;
using GarteRel;

/// <summary>
/// Holds a version string and its description in a nested struct.
/// </summary>
public class ManagerData
{
    // 游戏数据
    public struct Data
    {
        public string version;           // 游戏版本号
        public string description;       // 游戏版本描述
    };
    public Data info;
}

public class Recieve: MonoBehaviour
{
	/// <summary>
	/// Emptied by Logout and set to null by U3D_BackToLogin.
	/// </summary>
	public string uid = string.Empty;
    public string sessionid = string.Empty;
    public string _pid = String.Empty;

	const string NOTIFY_URL = "http://203.0.113.9:81/c1wan/pay_callback.php";
	const string SDK_JAVA_CLASS = "com.brivania.juezhanshabake.MainActivity";
    /// <summary>
    /// Set to "2" in Start and passed to A_CheckUpdate by Enter_Game.
    /// </summary>
    string fromId;
    /// <summary>
    /// Saved only after a successful login check; when it is empty, checkSession reports false
    /// without sending a request.
    /// </summary>
    string mSession;
    public bool mIsConnecting;
	/// <summary>
	/// Candidate login servers. Index 0 is the preferred server and is always tried first.
	/// </summary>
	private IpAddr[] mIps;               
    /// <summary>
    /// Shared by the login flow and the session check, together with mClientUrl. Each round sets it
    /// to -1 and increments it before every attempt, so the first attempt uses index 0.
    /// </summary>
    private int mClientUrlIndex;
    private string mClientUrl;     
    void Start()
	{
        fromId = "2";
    }
    public void Login()
	{
        sendToAndroid("A_Login");
	}

	void Update() {
        // Unity reports the Android back key as Escape, so pressing back asks the activity for its
        // quit dialog.
        if (Input.GetKeyDown(KeyCode.Escape))
		{
            sendToAndroid("A_QuitDialog");
		}
    }

    // 切换账号
    public void SwitchAccount()
    {
        // Logout runs first, so uid is cleared and the float view is hidden before the new login
        // prompt.
        Logout();
        this.Login();
    }

    // 退出账户
    void Logout()
    {
        // 清除数据, 隐藏浮动按钮
        uid = string.Empty;
		sendToAndroid("A_IsShowFloatView",false);
    }

    // 尝试登陆
    void U3D_TryLogin(string session_id_uid_pid)
    {
        // Loads the list only on the first call; later rounds keep the reordered list.
        SetupIps();
        // Expects "session!uid!pid", e.g. "abc!42!7" gives "abc", "42" and "7". With fewer than
        // three parts, indexing throws before any request is sent.
        var split = session_id_uid_pid.Split('!');
        var session_id = split[0];
        var uid = split[1];
        var pid = split[2];
        mClientUrlIndex = -1;
        SubTryLogin(session_id, uid, pid);
    }

    void SubTryLogin(string session_id, string uid, string pid)
    {
        // With three IPs, indices 0, 1 and 2 are tried. At index 3 GetClientUrl returns null, so
        // the else branch ends the round.
        mClientUrlIndex++;
        mClientUrl = GetClientUrl(mIps, mClientUrlIndex);
        if (!string.IsNullOrEmpty(mClientUrl))
        {
            StartCoroutine(tryLogin(session_id, uid, pid));
        }
        else
        {
            //无可用登录服务器
            sendToAndroid("A_Message", "登录服务器无响应，请重新登录");
            SwitchAccount();
        }
    }

    IEnumerator tryLogin(string session_id, string uid, string pid)
    {
        WWWForm sdkForm = new WWWForm();
        sdkForm.AddField("operation", "CHECK_SESSION");
        sdkForm.AddField("session_id", session_id);
        sdkForm.AddField("uid", uid);
		sdkForm.AddField("pid", pid);
        WWW getSDKData = new WWW(mClientUrl, sdkForm);
        yield return getSDKData;
        // Only a transport or HTTP error moves on to the next server. A reply whose body fails the
        // check is final.
        if (getSDKData.error == null)
        {
            log("!!!getSDKData.text = " + getSDKData.text.Trim());
            // The responding server becomes the first one tried in the next round, and it is saved
            // for later sessions.
            MoveIpToFirst(mClientUrlIndex);//将ip移动第一位index=0
            bool isServerOk = false;
            // Malformed JSON, a missing "valid" key or a non-string value throws here. The empty
            // catch leaves isServerOk false, so that case is handled like an invalid session.
            try
            {
                JsonData loginData = JsonMapper.ToObject(getSDKData.text.Trim());
                // {"status": "1", "message": "ok", "valid": "true"}
                JsonData validData = loginData["valid"];
                string validStr = (string)validData;
                if (validStr == "true")
                {
                    mSession = session_id;
                    // 登陆成功
                    uid = "c1w_"+ uid;
                    this.sessionid = session_id;
                    this._pid = pid;
                    isServerOk = true;
                    Enter_Game(pid, uid, session_id);
                    // 显示浮动按钮
					sendToAndroid("A_IsShowFloatView", true);
                }
            }
            catch
            {
            }

            if (!isServerOk)
            {
                //session无效
                sendToAndroid("A_Message", "登录会话验证失效，请重新登录");
                SwitchAccount();
            }
        }
        else
        {
            // Starts the next attempt, which runs as a new coroutine.
            SubTryLogin(session_id, uid, pid);
        }
    }
	
    /// <summary>
    /// Sends SWITCH_LOGIN_SUCCESS with uid, sessionId and pid to the UI receiver's uiToui method,
    /// then asks the activity to check for updates.
    /// </summary>
    void Enter_Game(string _pid, string uid, string sessionid)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
        param["uid"] = uid;
        param["sessionId"] = sessionid;
        param["pid"] = _pid;
		Msgparam msg = new Msgparam();
		msg.msgType = (int)MessageType.SWITCH_LOGIN_SUCCESS;
		msg.param = param;
		Global.mUIReceive.SendMessage("uiToui", msg);
		sendToAndroid("A_CheckUpdate", fromId);  //先检查游戏更新，再向Client发送uid和sessionId，Client生成令牌，登录游戏
	}

    // 返回登陆界面
    void U3D_BackToLogin(string param)
    {
        uid = null;
        // A null DisplayMap.mTarget selects the login-screen path: report the failure, show the
        // login scene and prompt again. Otherwise the UI is sent END_GAME.
        if (DisplayMap.mTarget == null)
        {
            var msg = new Msgparam();

            msg.msgType = (Int32)MessageType.SWITCH_LOGIN_FAIL;
            Global.mUIReceive.SendMessage("uiToui", msg);

            // Reuses the same message object, so param is cleared explicitly.
            msg.msgType = (Int32)MessageType.SHOW_LOGIN_SCENCE;
            msg.param = null;
            Global.mUIReceive.SendMessage("uiToui", msg);

            this.Login();
        } 
        else
        {
            var msg = new Msgparam();

            msg.msgType = (Int32)MessageType.END_GAME;
            Global.mUIReceive.SendMessage("uiToui", msg);
        }
    }

	public void OpenAccountsManager()
	{
        Global.Alert("c1wan游戏暂时不支持个人中心");
    }

    public void ChargeCoin(int coinNum)
    {
        // Passes the server id through to the charge call together with the amount, then hides the
        // JiaZai object.
        string passThrough = DisplayMap.mServerId;
        sendToAndroid("A_ChargeCoin", passThrough, coinNum);
		Global.mUIReceive.GetComponent<UIMsgReceive>().JiaZai.SetActive(false);
    }

	// 检测session
	public void isSessionValid()
    {
		// SetupIps is not called here. If mIps was never loaded, the first URL is null and false
		// is reported at once.
		mClientUrlIndex  = -1;
        SubIsSessionValid();
	}

    void SubIsSessionValid()
    {
        mClientUrlIndex++;
        mClientUrl = GetClientUrl(mIps, mClientUrlIndex);
        if (!string.IsNullOrEmpty(mClientUrl))
        {
            StartCoroutine(checkSession());
        }
        else
        {
            // Every server failed with a network error, so the session is reported as invalid.
            Global.mUIReceive.SendMessage("IsBackToLogin", false);
            mIsConnecting = false;
        }
    }

    IEnumerator checkSession()
    {
        if (string.IsNullOrEmpty(mSession))
        {
            Global.mUIReceive.SendMessage("IsBackToLogin", false);
            mIsConnecting = false;
            yield break;
        }
        WWWForm sdkForm = new WWWForm();
        sdkForm.AddField("operation", "CHECK_SESSION");
        // Sends only the session id, while tryLogin also sends uid and pid.
        sdkForm.AddField("session_id", mSession);
		WWW getSDKData = new WWW(mClientUrl, sdkForm);
        yield return getSDKData;
        if (getSDKData.error == null)
        {
            log("doTryLogin, getSDKData.text = " + getSDKData.text.Trim());
            MoveIpToFirst(mClientUrlIndex);
            bool isSessionOK = false;
            try
            {
				JsonData loginData = JsonMapper.ToObject(getSDKData.text.Trim());
				// {"status": "1", "message": "ok", "valid": "true"}
				JsonData validData = loginData["valid"];
				string validStr = (string)validData;
				bool valid = validStr == "true" ? true : false;
				if (valid)
				{
				    isSessionOK = true;
				}
            }
            catch
            {
            }
            // The result goes to IsBackToLogin both after a reply and after a parse failure.
            Global.mUIReceive.SendMessage("IsBackToLogin", isSessionOK);
            mIsConnecting = false;
        }
        else
        {
            SubIsSessionValid();
        }
    }

    void SetupIps()
    {
        // Runs only while the list is unloaded; a saved best IP, if present, is moved to the
        // front.
        if (mIps == null)
        {
            mIps = Initializer.GetInstance().GetAllIps();//获得的是IpAddr列表
            if (PlayerPrefs.HasKey("login_best_ip"))
            {
                string ipStr = PlayerPrefs.GetString("login_best_ip");
                MoveIpToFirst(ipStr);
            }
        }
    }

    // index error return null
    string GetClientUrl(IpAddr[] allIps, int index)
    {
        if (allIps == null || (index < 0) || (index >= allIps.Length))
        {
            return null;
        }
        // Uses the IpAddr's string form as the host part of the URL.
        return string.Format("http://{0}/c1wan/client2.php", allIps[index]);//client2.php
    }

    /// <summary>
    /// Swaps the entry with the first one rather than shifting, e.g. [A,B,C] with index 2 becomes
    /// [C,B,A]. The new first IP is saved even when index is 0.
    /// </summary>
    void MoveIpToFirst(int index)
    {
        // index error
        if ((mIps == null) || (index < 0) || (index >= mIps.Length))
        {
            return;
        }
        if (index != 0)
        {
            var first = mIps[0];
            mIps[0] = mIps[index];
            mIps[index] = first;
        }
        // update saved ip
        PlayerPrefs.SetString("login_best_ip", mIps[0].Ip);
    }

    void MoveIpToFirst(string ip)
    {
        if (mIps == null)
        {
            return;
        }
        // 如果传入的IP不存在
        int index = 0;
        // Starts at 1 because index 0 is already first. An IP that is not found leaves index 0, so
        // the current first IP is saved again.
        for (int i = 1; i < mIps.Length; i++)
        {
            if (ip == mIps[i].Ip)
            {
                index = i;
                break;
            }
        }
        if ((index < 0) || (index >= mIps.Length))
        {
            return;
        }
        MoveIpToFirst(index);
    }

    // 添加消息通知
    public void addNotify(int hour, int minute, string title, string content)
	{
		sendToAndroid("A_AddNotify", hour, minute, title, content);
	}

    // 设置是否启用消息通知
    public void setNotifyEnabled(bool enabled)
	{
		// Calls a static method on a fixed Java class, not on the current activity like the other
		// calls.
		using (AndroidJavaClass cls = new AndroidJavaClass(SDK_JAVA_CLASS))
		{
            cls.CallStatic("A_SetNotifyEnabled", enabled);
		}
	}
	
    /// <summary>
    /// Every activity call goes through here: UnityPlayer.currentActivity is fetched and the method
    /// named by method is invoked with args. It works only in the Android player.
    /// </summary>
    void sendToAndroid(string method, params System.Object[] args)
    {
        log("sendToAndroid method =" + method);
		using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
		    AndroidJavaObject cActivity = cls.GetStatic<AndroidJavaObject>("currentActivity");
		    cActivity.Call(method, args);
		}
    }

    public float getBatteryPercent()
	{
		using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
		    AndroidJavaObject cActivity = cls.GetStatic<AndroidJavaObject>("currentActivity");
		    // Asks the activity for a float with no arguments.
		    float per = cActivity.Call<float>("A_GetBatteryPercent", new object[] { });
		    return per;
		}
    }

    void log(string msg)
    {
        Debug.Log(msg);
    }

	public string getChannel()
	{
		// Fixed channel identifier; the platform is not queried.
		return "Android_c1w";
	}

    public string getVersion()
    {
		using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			AndroidJavaObject cActivity = cls.GetStatic<AndroidJavaObject>("currentActivity");
			// The version string comes from the activity, not from Unity.
			return cActivity.Call<string>("A_GetVersion");
        }
    }
}
