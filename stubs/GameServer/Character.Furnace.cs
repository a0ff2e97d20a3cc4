// Stand-in for the game server's character records of the furnace: strengthen levels of the equipment slots.
using System.Collections.Generic;

namespace GameServer
{
    public partial class Item
    {
        public readonly int[] Add = new int[5];     // 抛光随出的附加属性：防御、魔防、攻击、魔法、道术
        public readonly int[] Stones = new int[4];  // 镶嵌的四颗宝石
        public int UpdLevel;                        // 坐骑装备的等级和强化进度（0–10，满了升级）
        public int UpdExp;
    }

    public partial class Character
    {
        public readonly Dictionary<int, int> Strengthen = new Dictionary<int, int>();     // 强化的装备栏（100*(职业+1)+栏位）→ 等级
        public int MountType = GameWorld.MOUNT_FIRST;   // 坐骑：阶*10000000 + 星*1000
        public int MountExp;
        public bool Mounted;

        // 坐骑的阶（即坐骑的资源号）和星
        public int MountPhase
        {
            get { return MountType / 10000000; }
        }

        public int MountStar
        {
            get { return MountType % 10000000 / 1000; }
        }
    }
}
