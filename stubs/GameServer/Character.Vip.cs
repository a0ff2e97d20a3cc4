// Stand-in for the game server's character records: recharge total, VIP time and what the paid-gift panels gave.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class Character
    {
        public int Recharge;            // 累计充值（元）：付费走手机 SDK，替身里只有测试直接调用 GameWorld.SetRecharge 才有
        public DateTime VipEnd;         // VIP 到期的时刻
        public DateTime DrawDay;        // 领取每日奖励的那一天和领过的（1 每日，2 VIP）
        public int DrawFlags;
        public readonly HashSet<string> Claimed = new HashSet<string>();   // 领过的礼包："键 档位"
        public DateTime FundDay;        // 买基金的那一天（没买为 MinValue）和领过的天
        public readonly HashSet<int> FundDrawn = new HashSet<int>();
    }
}
