// Stand-in for the game server's liveness (活跃度, window 17) and offline hook (离线挂机, window 41): the day's deeds
// of data/activity.txt ("lively" lines) counted per character, their points and the rewards claimed at them; the time
// between a character's logout and its next entering, by the server's clock, and the experience it brings.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    // 活跃度的一件事：键、名字、需要的等级、一天要做几次、做满加的活跃度
    public class LivelyDef
    {
        public string Key;
        public string Name;
        public int Level;
        public int Times;
        public int Points;
    }

    public partial class GameWorld
    {
        public readonly List<LivelyDef> Lively = loadLively(Path.Combine(AppContext.BaseDirectory, "data", "activity.txt"));
        public const int OFFLINE_MAX = 24 * 3600;   // 离线时间最多算 24 小时
        public const int OFFLINE_PRICE = 1;         // 双倍经验一秒离线时间的金币，四倍是它的三倍

        private static List<LivelyDef> loadLively(string path)
        {
            List<LivelyDef> defs = new List<LivelyDef>();
            foreach (string raw in File.ReadAllLines(path))
            {
                string[] f = raw.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 6 && f[0] == "lively")
                {
                    defs.Add(new LivelyDef { Key = f[1], Name = f[2], Level = int.Parse(f[3]), Times = int.Parse(f[4]), Points = int.Parse(f[5]) });
                }
            }
            return defs;
        }

        // 换了一天：活跃度、做过的次数和领过的奖励从零起
        private void livelyToday(Character chr)
        {
            if (chr.LivelyDay != DateTime.Today)
            {
                chr.LivelyDay = DateTime.Today;
                chr.LivelyTimes.Clear();
                chr.Claimed.RemoveWhere(c => c.StartsWith("huoyuedu "));
            }
        }

        // 今天做了几次
        public int LivelyTimes(Character chr, LivelyDef def)
        {
            lock (mLock)
            {
                livelyToday(chr);
                int times;
                return chr.LivelyTimes.TryGetValue(def.Key, out times) ? times : 0;
            }
        }

        // 今天的活跃度：做满了的事的活跃度之和
        public int LivelyPoints(Character chr)
        {
            lock (mLock)
            {
                int points = 0;
                foreach (LivelyDef def in Lively)
                {
                    points += LivelyTimes(chr, def) >= def.Times ? def.Points : 0;
                }
                return points;
            }
        }

        // 做了一次 key 的事：记一次，做满的那次加它的活跃度；告诉在线的他（netNotifyActivityLevel）
        public void AddLively(Character chr, string key)
        {
            lock (mLock)
            {
                LivelyDef def = Lively.Find(d => d.Key == key);
                if (def == null || chr.Level < def.Level)
                {
                    return;
                }
                int times = LivelyTimes(chr, def) + 1;
                chr.LivelyTimes[key] = times;
                sendTo(chr, Messages.ActivityLevel(def.Name, times == def.Times ? def.Points : 0, LivelyPoints(chr), Math.Min(times, def.Times)));
            }
        }

        // 活跃度奖励：0 活跃度不够，1 可领，2 今天领过
        public int LivelyRewardState(Character chr, RechargeGift gift)
        {
            lock (mLock)
            {
                livelyToday(chr);
                return chr.Claimed.Contains(gift.Key + " " + gift.Tier) ? 2 : LivelyPoints(chr) >= gift.Need ? 1 : 0;
            }
        }

        // 领活跃度奖励；领到了返回 null，否则原因
        public string ClaimLively(Character chr, RechargeGift gift)
        {
            lock (mLock)
            {
                int state = LivelyRewardState(chr, gift);
                string refusal = state == 2 ? "今天已经领过这份奖励了" : state == 0 ? "活跃度不够" : !hasRoom(chr, gift) ? "背包已满" : null;
                if (refusal == null)
                {
                    give(chr, gift);
                }
                return refusal;
            }
        }

        // 进游戏：上次下线到现在的时间记为离线时间（没领的留着），记一次登录的活跃度
        private void enterActivity(Character chr)
        {
            if (chr.LoggedOut != DateTime.MinValue)
            {
                chr.OfflineTime += (int)(DateTime.Now - chr.LoggedOut).TotalSeconds;
                chr.LoggedOut = DateTime.MinValue;
            }
            AddLively(chr, "login");
        }

        // 下线：记下时刻（服务器的钟）
        private void leftActivity(Character chr)
        {
            chr.LoggedOut = DateTime.Now;
        }

        // 离线时间的经验：有效的一秒 等级 点
        public int OfflineExp(Character chr)
        {
            lock (mLock)
            {
                return OfflineValid(chr) * chr.Level;
            }
        }

        // 有效的离线秒数：整分钟，最多 OFFLINE_MAX（不到一分钟的重新登录不算离线挂机）
        public int OfflineValid(Character chr)
        {
            return Math.Min(chr.OfflineTime, OFFLINE_MAX) / 60 * 60;
        }

        // 离线经验 times 倍的金币：一倍免费，双倍一秒 OFFLINE_PRICE，四倍它的三倍
        public int OfflinePrice(Character chr, int times)
        {
            return OfflineValid(chr) * OFFLINE_PRICE * (times == 2 ? 1 : times == 4 ? 3 : 0);
        }

        // 领离线经验 times 倍；领到了返回 null，否则原因
        public string ClaimOffline(Character chr, int times)
        {
            lock (mLock)
            {
                int price = OfflinePrice(chr, times);
                if (OfflineValid(chr) <= 0)
                {
                    return "没有可领的离线经验";
                }
                if (price > 0 && !AddMoney(chr, -price))
                {
                    return "金币不够";
                }
                gainExp(chr, OfflineExp(chr) * times);
                chr.OfflineTime = 0;
                return null;
            }
        }
    }
}
