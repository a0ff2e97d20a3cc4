// Stand-in for the game server's character records: what the daily activities gave (the gifts themselves are in Claimed).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class Character
    {
        public int SpiritLevel = 1;     // 元神等级和经验
        public int SpiritExp;
        public int TreasureDraws;       // 寻宝的次数
        public DateTime MarketerEnd;    // 四伙特惠到期的时刻（第一次问起时开始）
        public DateTime OnlineSince;    // 在线奖励这一档开始计时的时刻
        public readonly Dictionary<string, DateTime> DayClaimed = new Dictionary<string, DateTime>();   // 一天一份的礼物：键 → 最后领的那天
    }
}
