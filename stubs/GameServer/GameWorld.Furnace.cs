// Stand-in for the game server's furnace: strengthening the equipment slots with stones and bound gold, each level a
// fixed chance, the materials a new character starts with.
using System;
using InterMsg;

namespace GameServer
{
    public partial class GameWorld
    {
        public const int STRENGTHEN_STONE = 19016;      // 强化面板按名字“强化石”数背包里的石头
        public const int START_MONEY_BIND = 5000;
        // 新角色熔炉用的材料：强化石
        private static readonly int[,] START_FURNACE = { { STRENGTHEN_STONE, 10, 0 } };
        private readonly Random mFurnaceRandom = new Random();

        private void startFurnace(Character chr)
        {
            chr.GameMoneyBind = START_MONEY_BIND;
            for (int i = 0; i < START_FURNACE.GetLength(0); i++)
            {
                add(chr, START_FURNACE[i, 0], START_FURNACE[i, 1], START_FURNACE[i, 2], 0);
            }
        }

        // 进入地图时：强化过的装备栏
        private void enterFurnace(GameConnection conn, Character chr)
        {
            foreach (int pos in chr.Strengthen.Keys)
            {
                conn.Send(Messages.EquipWindow(chr, pos));
            }
        }

        // 强化的花费和成功率（下一级）：石头、绑金、成功率（每级固定）
        public static int StrengthenStones(int level)
        {
            return level + 1;
        }

        public static int StrengthenGold(int level)
        {
            return (level + 1) * 100;
        }

        public static int StrengthenProb(int level)
        {
            return Math.Max(10, 100 - level * 10);
        }

        // 栏位是这个职业的（100*(职业+1) + 0–10、12）
        public static bool StrengthenSlot(Character chr, int pos)
        {
            int slot = pos - 100 * (chr.Job - 99);
            return slot >= 0 && slot <= 12 && slot != 11;
        }

        public int StrengthenLevel(Character chr, int pos)
        {
            lock (mLock)
            {
                int level;
                chr.Strengthen.TryGetValue(pos, out level);
                return level;
            }
        }

        // 强化一次：100 成功，101 没成（材料照花），102 强化石不够，103 等级不够，104 栏位不对，105 绑金不够
        public int Strengthen(Character chr, int pos)
        {
            lock (mLock)
            {
                if (!StrengthenSlot(chr, pos))
                {
                    return 104;
                }
                int level = StrengthenLevel(chr, pos);
                if (chr.Level <= level)
                {
                    return 103;
                }
                if (chr.GameMoneyBind < StrengthenGold(level))
                {
                    return 105;
                }
                if (!TakeItemType(chr, STRENGTHEN_STONE, StrengthenStones(level)))
                {
                    return 102;
                }
                chr.GameMoneyBind -= StrengthenGold(level);
                bool ok = mFurnaceRandom.Next(100) < StrengthenProb(level);
                if (ok)
                {
                    chr.Strengthen[pos] = level + 1;
                }
                GameConnection conn = connOf(chr);
                if (conn != null)
                {
                    conn.Send(Messages.EquipWindow(chr, pos));
                }
                SendAttributes(chr);
                return ok ? 100 : 101;
            }
        }
    }
}
