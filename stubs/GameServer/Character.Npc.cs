// Stand-in for the game server's character records: the character's tasks and his warming at the campfire.
using System.Collections.Generic;

namespace GameServer
{
    public partial class Character
    {
        public readonly Dictionary<int, int> Tasks = new Dictionary<int, int>();    // 接受了的任务 → 已打的数量
        public readonly HashSet<int> TasksDone = new HashSet<int>();
        public bool StartTasksGiven;                // 新角色第一次进入游戏时给的任务已给
        public bool FireOn;                         // 在火堆旁烤火
        public int FireLeft = GameWorld.FIRE_TIME;  // 还能烤火的秒数（加炭加长）
        public System.DateTime FireSince;           // 烤火开始或上次结算的时候
        public int FirePoints;                      // 泼水得的积分
        public int FireExp;                         // 烤火得的经验
    }
}
