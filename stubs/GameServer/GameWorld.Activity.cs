// Stand-in for the game server's daily activities: the gifts of data/activity.txt (seven-day gifts, daily sign-in),
// each claimed into the bag once, read against what the character already claimed.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public partial class GameWorld
    {
        public readonly RechargeTable Activity = RechargeTable.Load(Path.Combine(AppContext.BaseDirectory, "data", "activity.txt"));

        // 一天一份的礼物（七日豪礼、每日签到）：领过几份
        public int DaysClaimed(Character chr, string key)
        {
            lock (mLock)
            {
                return Activity.GiftsOf(key).FindAll(g => chr.Claimed.Contains(key + " " + g.Tier)).Count;
            }
        }

        // 今天还能领下一份
        public bool DayOpen(Character chr, string key)
        {
            lock (mLock)
            {
                DateTime last;
                return DaysClaimed(chr, key) < Activity.GiftsOf(key).Count && !(chr.DayClaimed.TryGetValue(key, out last) && last == DateTime.Today);
            }
        }

        // 领下一份：物品进背包，返回第几份；今天领过、领完了或背包放不下时返回 0，refusal 是原因
        public int ClaimDay(Character chr, string key, out string refusal)
        {
            lock (mLock)
            {
                int day = DaysClaimed(chr, key) + 1;
                RechargeGift gift = Activity.GiftsOf(key).Find(g => g.Tier == day);
                refusal = gift == null ? "已经全部领完了" : !DayOpen(chr, key) ? "今天已经领过了" : !hasRoom(chr, gift) ? "背包已满" : null;
                if (refusal != null)
                {
                    return 0;
                }
                give(chr, gift);
                chr.DayClaimed[key] = DateTime.Today;
                return day;
            }
        }
    }
}
