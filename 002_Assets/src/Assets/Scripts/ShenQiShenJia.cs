/*
 * Builds three groups of tab widgets (Top, Left and Right) from server message strings and fetches
 * their images into a per-character cache. Topinit, LeftInit and RightInit each compare a version
 * number in the message with a version file stored under LocalSavePath for the current character.
 * Each then records in a LoadFromNet flag whether that version was newer and rebuilds its group
 * from WidgetPrefab. LoadAllTex applies the same version check to start DownloadImg coroutines,
 * which write image bytes under LocalSavePath or delete the version file on failure. A Loading
 * spinner and a looping Scroll tween run alongside, driven by StartScroll and NodateRes.
 */
using UnityEngine;
using System.Collections;
using System;

public class ShenQiShenJia : MonoBehaviour
{
    /// <summary>
    /// Each instance must carry a BoxCollider and an SQSJWidget component, because the init methods
    /// fetch both with GetComponent and use them without null checks.
    /// </summary>
    public GameObject WidgetPrefab;
    public Transform Top;
    public Transform Left;
    public Transform Right;
    /// <summary>
    /// Root of the on-disk cache, set in Start. Version files live under data/sqsj/ here, and
    /// downloaded images are saved under it at the relative path that GetLastPath returns.
    /// </summary>
    public string LocalSavePath;
    public string LocalFilePath;
    public GameObject Loading;
	/// <summary>
	/// Holds seconds built up since the last spinner step. FixedUpdate resets it to zero.
	/// </summary>
	private float mTime;
    public GameObject Scroll;
    /// <summary>
    /// One-shot request flag. Update clears it and restarts AnimOn, and ReStartAnim or a tab change
    /// sets it again to start another pass of the scroll tween.
    /// </summary>
    public bool StartScroll;
    public bool TopLoadFromNet=true;
    public bool LeftLoadFromNet=true;
    public bool RightLoadFromNet=true;
    /// <summary>
    /// Index of the Top widget whose state field was "1" in the last Topinit. At -1 no widget is
    /// named "TopButton-1", so TargetButtonBgChange resets nothing.
    /// </summary>
    public int TopCurState = -1;
    public int LeftCurState = -1;
    /// <summary>
    /// Used as the file name of every version file, so each character keeps its own cached
    /// versions.
    /// </summary>
    public string CharacterName=string.Empty;
    /// <summary>
    /// When true, each finished scroll pass starts another. When false, passes continue only while
    /// Loading is active.
    /// </summary>
    public bool NodateRes = true;
    // Use this for initialization
	private void Start () 
    {
        // Paths are taken from Global once, so any message handled before Start runs would build
        // paths from the default empty strings.
        LocalFilePath = Global.ASSERT_PATH + "sqsj/";
        LocalSavePath = Global.APP_Path + "/cache/";
        CharacterName = Global.mInterClient.mMainCharacter.mName;
	}
	
 private void FixedUpdate()
    {
		// In FixedUpdate, Time.deltaTime gives the fixed timestep. Any step of 0.01 s or longer
		// therefore rotates the spinner by 8 degrees on every fixed update.
		mTime+=Time.deltaTime;
		if(mTime >= 0.01f)
		{
			mTime = 0f;
			Loading.transform.Rotate(new Vector3(0,0,8));
		}
    }

    // Update is called once per frame
    void Update()
    {
        if (StartScroll)
        {
            StartScroll = false;
            // Stops an AnimOn that is still running before a new one starts, so that two
            // coroutines never both reset Scroll. Stopping by name works here because AnimOn is
            // also started by name.
            this.StopCoroutine("AnimOn");
            StartCoroutine("AnimOn");
        }
    }
    IEnumerator AnimOn()
    {
        yield return new WaitForSeconds(0.01f);
        // Snaps Scroll back to the left edge before each pass, so every pass covers the same 1305
        // units over 1.5 s at constant speed.
        Scroll.transform.localPosition = new Vector3(-652.5f, 0, 0);
        // On completion iTween calls ReStartAnim on this object, and that method decides whether
        // to start another pass.
        iTween.MoveTo(Scroll, iTween.Hash("position", new Vector3(652.5f, 0, 0), "islocal", true, "time", 1.5f, "EaseType", iTween.EaseType.linear, "oncomplete", "ReStartAnim", "oncompletetarget", this.gameObject));
    }
    private void ReStartAnim()
    {
        // The next pass starts through StartScroll and Update rather than directly, which keeps
        // all restarts going through the StopCoroutine guard.
        if (!NodateRes)
        {
            if (Loading.activeSelf)
            {
                StartScroll = true;
            }
            else
            {
                StartScroll = false;
            }
        }
        else
        {
            StartScroll = true;
        }
    }
    /// <summary>
    /// Loads all tex.
    /// </summary>
    /// <param name="msg">Message.top*left*right</param>
    public void LoadAllTex(string msg)
    {
        // Only the text before the first '?' is used. It must hold three '*'-separated segments
        // (top, left, right), each starting with a version number followed by '_'-separated image
        // URLs.
        string[] Msg = msg.Split('?');
        string data = Msg[0];  
        string url_CurrentState_Top = data.Split('*')[0];
        string url_CurrentState_Left = data.Split('*')[1];
        string url_CurrentState_Right = data.Split('*')[2];
        string version = url_CurrentState_Top.Split('_')[0];
        string version2 = url_CurrentState_Left.Split('_')[0];
        string version3 = url_CurrentState_Right.Split('_')[0];
        for (int i = 0; i < 3; i++)
        {
            string url = string.Empty;
            int VersionNumber = 0;
            string[] urlTemp = null;
            switch (i)
            {
                case 0:
                    int.TryParse(version, out VersionNumber);
                    // Drops the first two characters and then splits on '_'. For example "12_a_b"
                    // yields "_a_b", then ["", "a", "b"], and the empty entry is skipped below.
                    // The version prefix is therefore expected to be two characters long.
                    url = url_CurrentState_Top.Substring(2, url_CurrentState_Top.Length - 2);
                    urlTemp = url.Split('_');
                    // The version file holds the last version as UTF-8 decimal text. If it does
                    // not parse, TryParse leaves 0, so that file counts as older than any positive
                    // version.
                    if (System.IO.File.Exists(LocalSavePath + "data/sqsj/tab/" + CharacterName + ".txt"))
                    {
                        byte[] oldVersion = Global.ReadBytes(LocalSavePath + "data/sqsj/tab/" + CharacterName + ".txt");
                        int oldVersionNum = 0;
                        string oldVersionStr = System.Text.Encoding.UTF8.GetString(oldVersion, 0, oldVersion.Length);
                        int.TryParse(oldVersionStr, out oldVersionNum);
                        // Downloads start only when the message carries a strictly newer version.
                        // An equal or older version leaves both the cache and the version file
                        // untouched.
                        if (oldVersionNum < VersionNumber)
                        {
                            for (int j = 0; j < urlTemp.Length; j++)
                            {
                                // Entries that are empty or contain "local" are not fetched from
                                // the network.
                                if (urlTemp[j] != string.Empty && !urlTemp[j].Contains("local"))
                                {
                                    StartCoroutine(DownloadImg(urlTemp[j], LocalSavePath + "data/sqsj/tab/" + CharacterName + ".txt"));
                                }
                            }
                            // The new version is recorded as soon as the downloads start. A
                            // download that fails later deletes this file, so the next call finds
                            // no file and fetches everything again.
                            byte[] TopTemp = System.Text.Encoding.UTF8.GetBytes(version);
                            Global.WriteBytes(LocalSavePath + "data/sqsj/tab/" + CharacterName + ".txt", TopTemp);
                        }
                    }
                    else
                    {
                        for (int j = 0; j < urlTemp.Length; j++)
                        {
                            if (urlTemp[j] != string.Empty && !urlTemp[j].Contains("local"))
                            {
                                StartCoroutine(DownloadImg(urlTemp[j], LocalSavePath + "data/sqsj/tab/" + CharacterName + ".txt"));
                            }
                        }
                        byte[] TopTemp = System.Text.Encoding.UTF8.GetBytes(version);
                        Global.WriteBytes(LocalSavePath + "data/sqsj/tab/" + CharacterName + ".txt", TopTemp);
                    }
                    break;
                case 1:
                    int.TryParse(version2, out VersionNumber);
                    url = url_CurrentState_Left.Substring(2, url_CurrentState_Left.Length - 2);
                    urlTemp = url.Split('_');
                    if (System.IO.File.Exists(LocalSavePath + "data/sqsj/left/" + CharacterName + ".txt"))
                    {
                        byte[] oldVersion = Global.ReadBytes(LocalSavePath + "data/sqsj/left/" + CharacterName + ".txt");
                        int oldVersionNum = 0;
                        string oldVersionStr = System.Text.Encoding.UTF8.GetString(oldVersion, 0, oldVersion.Length);
                        int.TryParse(oldVersionStr, out oldVersionNum);
                        if (oldVersionNum < VersionNumber)
                        {
                            for (int j = 0; j < urlTemp.Length; j++)
                            {
                                if (urlTemp[j] != string.Empty && !urlTemp[j].Contains("local"))
                                {
                                    StartCoroutine(DownloadImg(urlTemp[j], LocalSavePath + "data/sqsj/left/" + CharacterName + ".txt"));
                                }
                            }
                            byte[] LeftTemp = System.Text.Encoding.UTF8.GetBytes(version2);
                            Global.WriteBytes(LocalSavePath + "data/sqsj/left/" + CharacterName + ".txt", LeftTemp);
                        }
                    }
                    else
                    {
                        for (int j = 0; j < urlTemp.Length; j++)
                        {
                            if (urlTemp[j] != string.Empty && !urlTemp[j].Contains("local"))
                            {
                                StartCoroutine(DownloadImg(urlTemp[j], LocalSavePath + "data/sqsj/left/" + CharacterName + ".txt"));
                            }
                        }
                        byte[] LeftTemp = System.Text.Encoding.UTF8.GetBytes(version2);
                        Global.WriteBytes(LocalSavePath + "data/sqsj/left/" + CharacterName + ".txt", LeftTemp);
                    }
                    break;
                case 2:
                    int.TryParse(version3, out VersionNumber);
                    url = url_CurrentState_Right.Substring(2, url_CurrentState_Right.Length - 2);
                    urlTemp = url.Split('_');
                    if (System.IO.File.Exists(LocalSavePath + "data/sqsj/right/" + CharacterName + ".txt"))
                    {
                        byte[] oldVersion = Global.ReadBytes(LocalSavePath + "data/sqsj/right/" + CharacterName + ".txt");
                        int oldVersionNum = 0;
                        string oldVersionStr = System.Text.Encoding.UTF8.GetString(oldVersion, 0, oldVersion.Length);
                        int.TryParse(oldVersionStr, out oldVersionNum);
                        if (oldVersionNum < VersionNumber)
                        {
                            for (int j = 0; j < urlTemp.Length; j++)
                            {
                                if (urlTemp[j] != string.Empty && !urlTemp[j].Contains("local"))
                                {
                                    StartCoroutine(DownloadImg(urlTemp[j], LocalSavePath + "data/sqsj/right/" + CharacterName + ".txt"));
                                }
                            }
                            byte[] RightTemp = System.Text.Encoding.UTF8.GetBytes(version3);
                            Global.WriteBytes(LocalSavePath + "data/sqsj/right/" + CharacterName + ".txt", RightTemp);
                        }
                    }
                    else
                    {
                        for (int j = 0; j < urlTemp.Length; j++)
                        {
                            if (urlTemp[j] != string.Empty && !urlTemp[j].Contains("local"))
                            {
                                StartCoroutine(DownloadImg(urlTemp[j], LocalSavePath + "data/sqsj/right/" + CharacterName + ".txt"));
                            }
                        }
                        byte[] RightTemp = System.Text.Encoding.UTF8.GetBytes(version3);
                        Global.WriteBytes(LocalSavePath + "data/sqsj/right/" + CharacterName + ".txt", RightTemp);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// 加载并保存Img
    /// </summary>
    /// <returns>The image.</returns>
    /// <param name="url">File URL.</param>
    /// <param name="versionPath">这部分的版本文件，下载失败就删掉，下次再下</param>
    IEnumerator DownloadImg(string url, string versionPath)
    {
        // Maps the URL to a cache path made from its last four '/' segments, so two URLs that end
        // the same way share one cached file.
        string savePath = LocalSavePath + GetLastPath(url);
        // The target is rejected before any request is made if the resolved path would land
        // outside LocalSavePath.
        if (!IsUnderSavePath(savePath))
        {
            Debug.Log("DownloadImgError:invalid path " + url);
            yield break;
        }
        WWW ImgData = new WWW(url);
        yield return ImgData;
        if (ImgData.error != null)
        {
            Debug.Log("DownloadImgError:" + ImgData.error);
            // Deleting the part's version file makes the next version check see no file and
            // download the whole part again.
            System.IO.File.Delete(versionPath);
            yield break;
        }
        // Written only after a request that returned no error, so an image that failed keeps its
        // old cached bytes, if it had any.
        Global.WriteBytes(savePath, ImgData.bytes);
    }

    private bool IsUnderSavePath(string fullPath)
    {
        try
        {
            // Both paths are made absolute so that relative segments are resolved before the
            // prefix comparison. An empty input resolves to the working directory.
            string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(LocalSavePath) ? "." : LocalSavePath);
            string sep = System.IO.Path.DirectorySeparatorChar.ToString();
            // The trailing separator stops a sibling folder that only shares the prefix from
            // matching, such as "cache2" against the root "cache".
            if (!root.EndsWith(sep))
                root += sep;
            string target = System.IO.Path.GetFullPath(string.IsNullOrEmpty(fullPath) ? "." : fullPath);
            // The comparison is ordinal and case-sensitive, so a path that differs from the root
            // only in letter case is rejected.
            return target.StartsWith(root, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            // Any exception while resolving a path counts as outside the root.
            return false;
        }
    }

    /// <summary>
    /// Topinit 获取tab1s数据
    /// </summary>
    /// <param name="msg">Message.数据;版本号</param>
    public void Topinit(string msg)
    {
        StartScroll = true;
        string[] Msg = msg.Split('?');
        string data = Msg[0];                                           //数据
        // The text before the first '?' must be "items;version". Items are split on '*', and each
        // item is "unselectedUrl_selectedUrl_state_message".
        string[] urlArray = data.Split(';')[0].Split('*');              //图片数据
        int VersionNumber = 0;
        string Version = data.Split(';')[1];                            //版本号
        int.TryParse(Version, out VersionNumber);
        // Same version-file check as in LoadAllTex, but it only sets TopLoadFromNet and stores the
        // newer version. No downloads are started here.
        if (System.IO.File.Exists(LocalSavePath + "data/sqsj/tab/" + CharacterName + ".txt"))
        {
            byte[] oldVersion = Global.ReadBytes(LocalSavePath + "data/sqsj/tab/" + CharacterName + ".txt");
            int oldVersionNum = 0;
            string oldVersionStr = System.Text.Encoding.UTF8.GetString(oldVersion, 0, oldVersion.Length);
            int.TryParse(oldVersionStr, out oldVersionNum);
            if (oldVersionNum < VersionNumber)
            {
                TopLoadFromNet = true;
                byte[] TopTemp = System.Text.Encoding.UTF8.GetBytes(Version);
                Global.WriteBytes(LocalSavePath + "data/sqsj/tab/" + CharacterName + ".txt", TopTemp);
            }
            else
            {
                TopLoadFromNet = false;
            }
        }
        else
        {
            TopLoadFromNet = true;
            byte[] TopTemp = System.Text.Encoding.UTF8.GetBytes(Version);
            Global.WriteBytes(LocalSavePath + "data/sqsj/tab/" + CharacterName + ".txt", TopTemp);
        }
        //清理原有标签
        foreach (Transform t in Top)
        {
            if (t != null)
            {
                Destroy(t.gameObject);
            }
        }

        for (int i = 0; i < urlArray.Length; i++)
        {
            // Empty items are skipped, but i still advances, so the name suffix and x position
            // keep the item's original index and leave a gap where an item was skipped.
            if (urlArray[i] != string.Empty)
            {
                GameObject go = (GameObject)Instantiate(WidgetPrefab);
                go.name = "TopButton" + i;
                go.transform.parent = Top;
                go.transform.localScale = Vector3.one;
                // Buttons are placed 200 units apart starting at -400. Index 0 sits at x = -400
                // and index 4 at x = 400.
                go.transform.localPosition = new Vector3(-400 + 200 * i, 0, 0);
                BoxCollider mBoxCollider = go.GetComponent<BoxCollider>();
                mBoxCollider.center = new Vector3(0,15,-0.25f);
                mBoxCollider.size = new Vector3(200,80,0);
                SQSJWidget sw= go.GetComponent<SQSJWidget>();
                sw.sqsj = this;
                sw.Part = "Top";
                sw.mIndex = i;
                // Each item must have at least four '_' fields, or the indexing below throws.
                sw.unselecturl = urlArray[i].Split('_')[0];
                sw.selectedurl = urlArray[i].Split('_')[1];
                sw.TabState = urlArray[i].Split('_')[2];
                sw.BTMSG = urlArray[i].Split('_')[3];
                sw.LoadTex();
                // A state of "1" marks the current tab. If several items carry it, TopCurState
                // ends up as the last of them, and IconTalk is called once for each.
                if (urlArray[i].Split('_')[2] == "1")
                {
                    TopCurState = i;
                    Global.mInterClient.IconTalk("hjwq", string.Empty, urlArray[i].Split('_')[3]);
                }
            }
        }

    }
    /// <summary>
    /// LeftInit 获取tab2数据
    /// </summary>
    /// <param name="msg">Message.数据;版本号</param>
    public void LeftInit(string msg)
    {
        string[] Msg = msg.Split('?');
        string data = Msg[0];                                           //数据
        string[] urlArray = data.Split(';')[0].Split('*');                //图片数据
        int VersionNumber = 0;
        string Version = data.Split(';')[1];                            //版本号
        int.TryParse(Version, out VersionNumber);
        // The left version file follows the same rules as the top one: missing or older means
        // LeftLoadFromNet becomes true and the stored version is replaced.
        if (System.IO.File.Exists(LocalSavePath + "data/sqsj/left/" + CharacterName + ".txt"))
        {
            byte[] oldVersion = Global.ReadBytes(LocalSavePath + "data/sqsj/left/" + CharacterName + ".txt");
            int oldVersionNum = 0;
            string oldVersionStr = System.Text.Encoding.UTF8.GetString(oldVersion, 0, oldVersion.Length);
            int.TryParse(oldVersionStr, out oldVersionNum);
            if (oldVersionNum < VersionNumber)
            {
                LeftLoadFromNet = true;
                byte[] LeftTemp = System.Text.Encoding.UTF8.GetBytes(Version);
                Global.WriteBytes(LocalSavePath + "data/sqsj/left/" + CharacterName + ".txt", LeftTemp);
            }
            else
            {
                LeftLoadFromNet = false;
            }
        }
        else
        {
            LeftLoadFromNet = true;
            byte[] LeftTemp = System.Text.Encoding.UTF8.GetBytes(Version);
            Global.WriteBytes(LocalSavePath + "data/sqsj/left/" + CharacterName + ".txt", LeftTemp);
        }

        foreach (Transform t in Left)
        {
            if (t != null)
            {
                Destroy(t.gameObject);
            }
        }
        // Dragging is switched off while the children are rebuilt and the panel is moved, then
        // switched back on at the end of the method.
        UIDraggablePanel UIDragLeft = Left.GetComponent<UIDraggablePanel>();
        UIDragLeft.enabled = false;
        SpringPanel SpringPL = this.Left.GetComponent<SpringPanel>();
        if (SpringPL != null)
        {
            if (SpringPL.enabled = true)
            {
                // Aims the spring at the same x the panel is reset to below, so a spring still in
                // motion does not pull the new list elsewhere.
                SpringPL.target = new Vector3(-370f, 0, 0);
                SpringPL.enabled = false;
            }
        }
        for (int i = 0; i < urlArray.Length; i++)
        {
            if (urlArray[i] != string.Empty)
            {
                GameObject go = (GameObject)Instantiate(WidgetPrefab);
                go.name = "LeftButton" + i;
                go.transform.parent = Left;
                go.transform.localScale = Vector3.one;
                // Rows stack downward 146 units apart, which matches the 146-unit collider height.
                // Index 0 sits at y = 163, 1 at y = 17 and 2 at y = -129.
                go.transform.localPosition = new Vector3(0f, 163 - 146 * i, 0);
                BoxCollider mBoxCollider = go.GetComponent<BoxCollider>();
                mBoxCollider.center = new Vector3(0, 0,-0.25f);
                mBoxCollider.size = new Vector3(349,146,0);
                SQSJWidget sw = go.GetComponent<SQSJWidget>();
                sw.sqsj = this;
                sw.Part = "Left";
                sw.mIndex = i;
                // Left items have three fields, "url_state_message", so there is no selected URL
                // here, unlike in Top.
                sw.unselecturl = urlArray[i].Split('_')[0];
                sw.TabState = urlArray[i].Split('_')[1];
                sw.BTMSG = urlArray[i].Split('_')[2];
                sw.LoadTex();
                if (urlArray[i].Split('_')[1] == "1")
                {
                    LeftCurState = i;
                    Global.mInterClient.IconTalk("hjwq", string.Empty, urlArray[i].Split('_')[2]);
                }
            }
        }
        // Puts the list back at its start position and resets the clip window, so the new rows are
        // shown from the top.
        Left.localPosition = new Vector3(-370f, 0, 0);
        Left.GetComponent<UIPanel>().clipRange = new Vector4(0,-27,349,530);
        UIDragLeft.enabled = true;
    }

    /// <summary>
    /// RightInit 获取tab3数据
    /// </summary>
    /// <param name="msg">Message.数据?rightOpen</param>
    public void RightInit(string msg)
    {
        string[] Msg = msg.Split('?');
        string data = Msg[0];                                           //数据
        int Version = 0;
        string right = data.Split('#')[0];       //右侧开关；开启状态#图片数据#按钮状态（0不可点击，1可点击）#按钮功能数据#图片数据#按钮中心坐标x#按钮中心坐标y#弹出购买提示（1开启，0关闭）#购买提示规则地址#购买提示文本
		// The first '#' field is both the version that is compared and the text written to the
		// version file.
		int.TryParse(right,out Version);
        if (System.IO.File.Exists(LocalSavePath + "data/sqsj/right/" + CharacterName + ".txt"))
        {
            byte[] oldVersion = Global.ReadBytes(LocalSavePath + "data/sqsj/right/" + CharacterName + ".txt");
            int oldVersionNum = 0;
            string oldVersionStr = System.Text.Encoding.UTF8.GetString(oldVersion, 0, oldVersion.Length);
            int.TryParse(oldVersionStr, out oldVersionNum);
            if (oldVersionNum < Version)
            {
                RightLoadFromNet = true;
                byte[] RightTemp = System.Text.Encoding.UTF8.GetBytes(right);
                Global.WriteBytes(LocalSavePath + "data/sqsj/right/" + CharacterName + ".txt", RightTemp);
            }
            else
            {
                RightLoadFromNet = false;
            }
        }
        else
        {
            RightLoadFromNet = true;
            byte[] RightTemp = System.Text.Encoding.UTF8.GetBytes(right);
            Global.WriteBytes(LocalSavePath + "data/sqsj/right/" + CharacterName + ".txt", RightTemp);
        }
        // The Right group always holds exactly one widget, so all old children are cleared first.
        foreach (Transform t in Right)
        {
            if (t != null)
            {
                Destroy(t.gameObject);
            }
        }
        GameObject go = (GameObject)Instantiate(WidgetPrefab);
        go.transform.parent = Right;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(0, 0, 0);
        SQSJWidget sw = go.GetComponent<SQSJWidget>();
        sw.sqsj = this;
        sw.Part = "Right";
		sw.unselecturl = data.Split('#')[1];
		// Only a state of "1" reads fields 3 to 6 and enables the button. Any other value leaves
		// the widget showing its image with its collider turned off.
		if(data.Split('#')[2] == "1")
		{
			sw.TabState = "1";
			sw.BTMSG = data.Split('#')[3];
			sw.selectedurl = data.Split('#')[4];
			int BuyButtonPosX = 0;
			int.TryParse(data.Split('#')[5],out BuyButtonPosX);
			sw.BuyButtonPosX = BuyButtonPosX;
            int BuyButtonPosY = 0;
            int.TryParse(data.Split('#')[6], out BuyButtonPosY);
			sw.BuyButtonPosY = BuyButtonPosY;
            BoxCollider mBoxCollider = go.GetComponent<BoxCollider>();
            // The collider is centred on the button coordinates from the message, so only that
            // area of the widget receives clicks.
            mBoxCollider.center = new Vector3(BuyButtonPosX, BuyButtonPosY, -0.25f);
            mBoxCollider.size = new Vector3(200, 80, 0);
			if(data.Split('#')[7] == "1")
			{
				// With the purchase prompt turned on, BTMSG is replaced by "OpenBuyNotice", and
				// the original button message moves to SureBuy.
				sw.BTMSG = "OpenBuyNotice";
				sw.SureBuy = data.Split('#')[3];
				sw.NoticeUrl = data.Split('#')[8];
				sw.BuyTip.text = data.Split('#')[9];
			}
		}
		else
		{
			sw.TabState = "0";
			go.collider.enabled = false;
		}
        // msg must contain a '?'. The first '_' segment after it controls the TeXiao object: if it
        // is empty the object is hidden, otherwise it is shown.
        if (msg.Split('?')[1].Split('_')[0] == string.Empty)
        {
            sw.TeXiao.gameObject.SetActive(false);
        }
        else
        {
			int posX = 0;
			int posY = 0;
			// Fields 1 and 2 of that segment, split on '#', give the position. For example,
			// "x#30#-20" places it at (30, -20), and a value that does not parse becomes 0.
			int.TryParse(msg.Split('?')[1].Split('_')[0].Split('#')[1],out posX);
			int.TryParse(msg.Split('?')[1].Split('_')[0].Split('#')[2],out posY);
            sw.TeXiao.gameObject.transform.localPosition = new Vector3(posX, posY, 0);
            sw.TeXiao.gameObject.SetActive(true);
        }
        sw.LoadTex();
    }

    /// <summary>
    /// Targets the button bg change.切换Tab标签
    /// </summary>
    /// <param name="Part">Part.部位TOP ，Left</param>
    public void TargetButtonBgChange(string Part)
    {
        switch (Part)
        {
            case "Top":
                // Stops the running scroll pass and requests a new one, so the sweep starts again
                // from the left after a Top tab change.
                iTween.Stop(Scroll);
                StartScroll = true;
                foreach (Transform temp in Top)
                {
                    // Children are found by the name that Topinit gave them, so renaming the
                    // buttons there would break this lookup.
                    if (temp.name == "TopButton" + TopCurState)
                    {
                        SQSJWidget SQWidget = temp.GetComponent<SQSJWidget>();
                        SQWidget.TabState = "0";
                        SQWidget.LoadTex();
                    }
                }
                // Runs only for Top changes, after the previous tab has reloaded its texture in
                // the unselected state.
                Resources.UnloadUnusedAssets();
                GC.Collect();
                break;
            case "Left":
                foreach (Transform temp in Left)
                {
                    if (temp.name == "LeftButton" + LeftCurState)
                    {
                        SQSJWidget SQWidget = temp.GetComponent<SQSJWidget>();
                        SQWidget.TabState = "0";
                        SQWidget.LoadTex();
                    }
                }
                break;
        }
        // For any Part, including values that match no case, the spinner is shown and the scroll
        // keeps looping until a caller changes NodateRes or hides Loading.
        NodateRes = true;
        Loading.SetActive(true);
    }

    
	public string GetLastPath(string path)
    {
		// Keeps the last four '/' segments. For "x/a/b/c/d.png" that is five segments, giving
		// "a/b/c/d.png".
		string[] sArray=path.Split('/');
		int len = sArray.Length;
		// Four or fewer segments return an empty string, which makes DownloadImg use LocalSavePath
		// itself as the save path.
		if(len > 4)
			return sArray[len-4]+'/'+sArray[len-3]+'/'+sArray[len-2]+'/'+sArray[len-1];
		return string.Empty;
	}
}
