// Stand-in for the game server's operator side of the world (a message to everyone in the world, a connection dropped)
// and the notices it sends by itself once a second: a new function opening at the character's level, anti-addiction
// by play time (data/notices.txt).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using InterMsg;

namespace GameServer
{
    public partial class GameWorld
    {
        // data/notices.txt 的各行：function NAME LEVEL 或 china_limit SECONDS LEVEL TEXT
        private static readonly List<string[]> sNotices = readNotices();
        private readonly Dictionary<GameConnection, int> mNoticedLevel = new Dictionary<GameConnection, int>();
        private readonly HashSet<GameConnection> mChinaLimited = new HashSet<GameConnection>();
        private Timer mNoticeTimer;

        private static List<string[]> readNotices()
        {
            List<string[]> notices = new List<string[]>();
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "data", "notices.txt")))
            {
                if (!line.StartsWith("#") && line.Trim().Length > 0)
                {
                    notices.Add(line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries));
                }
            }
            return notices;
        }

        // 发给世界里的每个玩家，返回人数
        public int SendAll(ByteArray msg)
        {
            lock (mLock)
            {
                foreach (GameConnection conn in mInGame.Keys)
                {
                    conn.Send(msg);
                }
                return mInGame.Count;
            }
        }

        // 断开这个角色的连接：reason 为 null 时如同网络断了，否则先告诉他会话被关闭的原因；角色不在世界里时 false
        public bool Drop(string name, string reason)
        {
            GameConnection drop = null;
            lock (mLock)
            {
                foreach (KeyValuePair<GameConnection, Character> p in mInGame)
                {
                    if (p.Value.Name == name)
                    {
                        drop = p.Key;
                    }
                }
            }
            if (drop != null)
            {
                if (reason != null)
                {
                    drop.Send(Messages.SessionClosed(reason));
                }
                drop.Close();
            }
            return drop != null;
        }

        // 进入世界后客户端报来是否受防沉迷限制；从此每秒检查一次通知
        public void ChinaLimit(GameConnection conn, bool limited)
        {
            lock (mLock)
            {
                if (limited)
                {
                    mChinaLimited.Add(conn);
                }
                if (mNoticeTimer == null)
                {
                    mNoticeTimer = new Timer(tick, null, 1000, 1000);
                }
            }
        }

        private void tick(object state)
        {
            lock (mLock)
            {
                mChinaLimited.RemoveWhere(c => !mInGame.ContainsKey(c));
                foreach (GameConnection conn in new List<GameConnection>(mNoticedLevel.Keys))
                {
                    if (!mInGame.ContainsKey(conn))
                    {
                        mNoticedLevel.Remove(conn);
                    }
                }
                foreach (KeyValuePair<GameConnection, Character> p in mInGame)
                {
                    newFunctions(p.Key, p.Value);
                    if (mChinaLimited.Contains(p.Key))
                    {
                        p.Value.PlaySeconds++;
                        foreach (string[] limit in sNotices)
                        {
                            if (limit[0] == "china_limit" && int.Parse(limit[1]) == p.Value.PlaySeconds)
                            {
                                p.Key.Send(Messages.ChinaLimit(int.Parse(limit[2]), p.Value.PlaySeconds, limit[3]));
                            }
                        }
                    }
                }
            }
        }

        // 新进世界：已开启的功能（flag 2）；升了级：新开启的功能（flag 1）；然后是下一个要开启的功能（flag 0）
        private void newFunctions(GameConnection conn, Character chr)
        {
            int noticed;
            bool entered = !mNoticedLevel.TryGetValue(conn, out noticed);
            if (!entered && noticed == chr.Level)
            {
                return;
            }
            mNoticedLevel[conn] = chr.Level;
            string[] next = null;
            foreach (string[] function in sNotices)
            {
                int level = function[0] == "function" ? int.Parse(function[2]) : 0;
                if (level == 0)
                {
                    continue;
                }
                if (level <= chr.Level && (entered || level > noticed))
                {
                    conn.Send(Messages.NewFunction(entered ? 2 : 1, function[1]));
                }
                else if (level > chr.Level && (next == null || level < int.Parse(next[2])))
                {
                    next = function;
                }
            }
            if (next != null)
            {
                conn.Send(Messages.NewFunction(0, next[1]));
            }
        }
    }
}
