// Stand-in for the game server's character records: the character's tasks.
using System.Collections.Generic;

namespace GameServer
{
    public partial class Character
    {
        public readonly Dictionary<int, int> Tasks = new Dictionary<int, int>();    // 接受了的任务 → 已打的数量
        public readonly HashSet<int> TasksDone = new HashSet<int>();
        public bool StartTasksGiven;                // 新角色第一次进入游戏时给的任务已给
    }
}
