// Stand-in for the game server's character records of the furnace: strengthen levels of the equipment slots.
using System.Collections.Generic;

namespace GameServer
{
    public partial class Character
    {
        public readonly Dictionary<int, int> Strengthen = new Dictionary<int, int>();     // 强化的装备栏（100*(职业+1)+栏位）→ 等级
    }
}
