// Stand-in for the game server's character records: the friend lists.
using System.Collections.Generic;

namespace GameServer
{
    public partial class Character
    {
        // 名字 → 关系（Friends：100 好友、50 仇人、20 黑名单）
        public readonly Dictionary<string, int> Friends = new Dictionary<string, int>();
    }
}
