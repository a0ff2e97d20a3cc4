// Stand-in for the game server's character records: the day's liveness deeds and the offline hook's time.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class Character
    {
        public DateTime LivelyDay;      // 活跃度记的是哪一天
        public readonly Dictionary<string, int> LivelyTimes = new Dictionary<string, int>();   // 活跃度的事 → 今天做了几次
        public DateTime LoggedOut;      // 上次下线的时刻（服务器的钟；在线时为 MinValue）
        public int OfflineTime;         // 还没领经验的离线秒数
    }
}
