// Stands in for the game's web servers and the phone SDK's account server: the server list and
// notice (server/getserver.php), the resource and minimum versions, the SDK sign-in and session check (c1wan/), the
// login token, role reports, gift codes, and the client's data files (res/). HTTP on 127.0.0.1, one request at a time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class Web
    {
        // What the client signs its login with, MD5(username + unionid + servernum + serverkey), and role reports with.
        const string RoleSalt = "SIGN_SALT_PLACEHOLDER";
        const string SdkPid = "1";

        readonly HttpListener mListener = new HttpListener();
        readonly int mPort;
        readonly int mGamePort;
        readonly string mClientData;
        readonly string mServerKey;
        readonly List<KeyValuePair<string, string>> mData;
        readonly SessionStore mSessions;
        Thread mThread;

        // SDK sessions (session -> uid), roles and gifts taken.
        readonly Dictionary<string, string> mSdkSessions = new Dictionary<string, string>();
        readonly Dictionary<string, HashSet<string>> mRoles = new Dictionary<string, HashSet<string>>();
        readonly HashSet<string> mGiftsTaken = new HashSet<string>();

        // clientData: the client's StreamingAssets (settings.txt with the shared serverkey, and the files served);
        // dataFile: this stand-in's own data (server list entry, notice, versions, gift codes); sessions: the game
        // server's, which issues the login keys that Authenticate presents.
        public Web(int port, int gamePort, string clientData, string dataFile, SessionStore sessions)
        {
            mSessions = sessions;
            mPort = port;
            mGamePort = gamePort;
            mClientData = Path.GetFullPath(clientData);
            mServerKey = Value(ReadPairs(Path.Combine(mClientData, "settings.txt")), "serverkey");
            mData = ReadPairs(dataFile);
            mListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            mListener.Start();
            mThread = new Thread(Serve);
            mThread.IsBackground = true;
            mThread.Start();
        }

        public void Stop()
        {
            mListener.Close();
        }

        static List<KeyValuePair<string, string>> ReadPairs(string file)
        {
            List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
            foreach (string line in File.ReadAllLines(file))
            {
                string text = line.Trim();
                int eq = text.IndexOf('=');
                if (text.Length > 0 && !text.StartsWith("#") && eq > 0)
                    pairs.Add(new KeyValuePair<string, string>(text.Substring(0, eq).Trim(), text.Substring(eq + 1).Trim()));
            }
            return pairs;
        }

        static string Value(List<KeyValuePair<string, string>> pairs, string key)
        {
            string value = string.Empty;
            foreach (KeyValuePair<string, string> pair in pairs)
                if (pair.Key == key)
                    value = pair.Value;
            return value;
        }

        string Data(string key)
        {
            return Value(mData, key);
        }

        // The data lines "key=a,b,..." split in 'fields' parts (the last keeps any further commas).
        List<string[]> Entries(string key, int fields)
        {
            List<string[]> entries = new List<string[]>();
            foreach (KeyValuePair<string, string> pair in mData)
                if (pair.Key == key)
                    entries.Add(pair.Value.Split(new[] { ',' }, fields));
            return entries;
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = mListener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Console.WriteLine("[web] " + context.Request.Url.AbsolutePath + ": " + e.Message);
                    try
                    {
                        context.Response.StatusCode = 500;
                    }
                    catch (ObjectDisposedException)
                    {
                        return;     // stopped while answering: the response went with the listener
                    }
                }
                context.Response.Close();
            }
        }

        void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            Dictionary<string, string> form = Form(context.Request);
            string answer;
            switch (path)
            {
                case "/server/getserver.php":
                    answer = GetServer(form);
                    break;
                case "/update/update.php":
                    answer = "<info><resversion ver=\"" + Data("res_version") + "\"></resversion></info>";
                    break;
                case "/update/global_normal.xml":
                    answer = "<info><minVersion>" + Data("min_version") + "</minVersion><description>" + Data("min_version_text") + "</description></info>";
                    break;
                case "/update/appstore.xml":
                    answer = "<info><ip>127.0.0.1:" + mPort + "</ip></info>";
                    break;
                case "/c1wan/login.php":
                    answer = SdkLogin(form);
                    break;
                case "/c1wan/client2.php":
                    answer = CheckSession(form);
                    break;
                case "/server/login.php":
                    answer = LoginKey(form);
                    break;
                case "/server/newgetgift.php":
                    answer = Gift(form);
                    break;
                case "/role/role.php":
                case "/player/player.php":
                    answer = Role(path, form);
                    break;
                default:
                    ServeFile(context, path);
                    return;
            }
            Console.WriteLine("[web] " + path + " " + Field(form, "func") + Field(form, "operation") + " -> " + (answer.Length > 60 ? answer.Substring(0, 60) + "..." : answer));
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = answer.StartsWith("<") ? "text/xml; charset=utf-8" : "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        static Dictionary<string, string> Form(HttpListenerRequest request)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            string body = request.Url.Query.TrimStart('?');
            if (request.HasEntityBody)
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
            foreach (string pair in body.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    form[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return form;
        }

        static string Field(Dictionary<string, string> form, string name)
        {
            string value;
            return form.TryGetValue(name, out value) ? value : string.Empty;
        }

        // The area list, the servers of an area (area 0, asked before one is picked: the recommended ones), or the
        // login notice. Every server listed is this stand-in's game server.
        string GetServer(Dictionary<string, string> form)
        {
            StringBuilder sb = new StringBuilder();
            switch (Field(form, "func"))
            {
                case "getArea":
                    sb.Append("<serverareaxml>");
                    List<string[]> areas = Entries("area", 2);
                    for (int i = 0; i < areas.Count; i++)
                    {
                        string[] area = areas[i];
                        List<string> zones = new List<string>();
                        foreach (string[] server in Entries("server", 4))
                            if (server[1] == area[0])
                                zones.Add(server[0]);
                        sb.Append("<data id=\"").Append(i).Append("\"><areaid>").Append(area[0]).Append("</areaid><area>")
                            .Append(area[1]).Append("</area><serverarray>").Append(string.Join(",", zones)).Append("</serverarray></data>");
                    }
                    return sb.Append("</serverareaxml>").ToString();
                case "getAreaServer":
                    string areaAsked = Field(form, "area");
                    string web = "http://127.0.0.1:" + mPort + "/";
                    sb.Append("<serverxml>");
                    foreach (string[] server in Entries("server", 4))
                    {
                        if (areaAsked == "0" ? server[0] != Data("recommend") : server[1] != areaAsked)
                            continue;
                        sb.Append("<data><zoneid>").Append(server[0]).Append("</zoneid><area>").Append(server[1]).Append("</area><name>").Append(server[2])
                            .Append("</name><state>").Append(server[3]).Append("</state><server>").Append(web).Append("server/login.php</server><ip>127.0.0.1</ip><port>")
                            .Append(mGamePort).Append("</port><res>").Append(web).Append("res/</res><areaid>").Append(server[1]).Append("</areaid><serverarray>")
                            .Append(server[0]).Append("</serverarray></data>");
                    }
                    return sb.Append("</serverxml>").ToString();
                case "Bullentin":
                    return "<bullentinxml><data><ggid>" + Data("notice_id") + "</ggid><showflag>1</showflag><starttime>" + Data("notice_start")
                        + "</starttime><endtime>" + Data("notice_end") + "</endtime><title>" + Data("notice_title") + "</title><content>"
                        + Data("notice") + "</content></data></bullentinxml>";
            }
            return "<error>unknown func</error>";
        }

        // The phone SDK's sign-in: a new session for the account, answered as the SDK hands it to the game.
        string SdkLogin(Dictionary<string, string> form)
        {
            string account = Field(form, "account");
            if (account.Length == 0)
                return string.Empty;
            string session = NewKey();
            mSdkSessions[session] = account;
            return session + "!" + account + "!" + SdkPid;
        }

        // CHECK_SESSION: valid only for a session the SDK issued (and its uid and pid, when given).
        string CheckSession(Dictionary<string, string> form)
        {
            string uid;
            bool valid = Field(form, "operation") == "CHECK_SESSION"
                && mSdkSessions.TryGetValue(Field(form, "session_id"), out uid)
                && (Field(form, "uid").Length == 0 || Field(form, "uid") == uid)
                && (Field(form, "pid").Length == 0 || Field(form, "pid") == SdkPid);
            return valid ? "{\"status\": \"1\", \"message\": \"ok\", \"valid\": \"true\"}"
                : "{\"status\": \"0\", \"message\": \"invalid session\", \"valid\": \"false\"}";
        }

        // The login token: for an SDK-signed-in account ("c1w_" + uid) asking this server, with the right sign.
        string LoginKey(Dictionary<string, string> form)
        {
            string username = Field(form, "username");
            string servernum = Field(form, "servernum");
            string sign = Md5(username + Field(form, "unionid") + servernum + mServerKey);
            if (Field(form, "sign") != sign || !Entries("server", 4).Exists(server => server[0] == servernum) || !username.StartsWith("c1w_")
                || !mSdkSessions.ContainsValue(username.Substring(4)))
                return "-1";
            return mSessions.Issue(username);
        }

        // Gift codes from the data file ("gift=CODE,TYPE,LAST DAY"), one of each type per character.
        string Gift(Dictionary<string, string> form)
        {
            if (mSessions.Account(Field(form, "sid")) == null)
                return "-5";
            foreach (string[] gift in Entries("gift", 3))
            {
                if (gift.Length < 3 || gift[0] != Field(form, "code"))
                    continue;
                if (DateTime.Parse(gift[2], CultureInfo.InvariantCulture).AddDays(1) < DateTime.Now)
                    return "-3";
                if (!mGiftsTaken.Add(Field(form, "name") + "|" + gift[1]))
                    return "-4";
                lock (mSessions.Gifts)
                    mSessions.Gifts.Add(new[] { Field(form, "name"), gift[1] });
                return "1";
            }
            return "-2";
        }

        // Role reports (role.php a=add/del, player.php): signed with MD5(salt + time).
        string Role(string path, Dictionary<string, string> form)
        {
            if (Field(form, "sign") != Md5(RoleSalt + Field(form, "time")))
                return "-1";
            string account = Field(form, "account");
            HashSet<string> zones;
            if (!mRoles.TryGetValue(account, out zones))
                mRoles[account] = zones = new HashSet<string>();
            if (path == "/role/role.php" && Field(form, "a") == "del")
                zones.Remove(Field(form, "zoneid"));
            else
                zones.Add(Field(form, "zoneid"));
            return "1";
        }

        // The client's data files under res/; a missing one is 404.
        void ServeFile(HttpListenerContext context, string path)
        {
            string file = path.StartsWith("/res/") ? Path.GetFullPath(Path.Combine(mClientData, WebUtility.UrlDecode(path.Substring(5)))) : null;
            if (file == null || !file.StartsWith(mClientData + Path.DirectorySeparatorChar) || !File.Exists(file))
            {
                Console.WriteLine("[web] " + path + " -> 404");
                context.Response.StatusCode = 404;
                return;
            }
            byte[] bytes = File.ReadAllBytes(file);
            context.Response.ContentType = "application/octet-stream";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        // As LoginController.GetMD5HashHex: lower-case hex of the MD5 of the first input.Length bytes of its UTF-8.
        static string Md5(string input)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(input);
            byte[] hash = MD5.HashData(new ReadOnlySpan<byte>(bytes, 0, Math.Min(bytes.Length, input.Length)));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        static string NewKey()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        }
    }
}
