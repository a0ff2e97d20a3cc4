// Stand-in for the game server's character records: bag, equipment, depot and treasure depot, money, attributes and rebirth.
using System.Collections.Generic;

namespace GameServer
{
    public partial class Item
    {
        public int Position;        // 背包 0–48，身上负数，仓库 1000 起，寻宝仓库 2000–2359
        public int TypeId;
        public int Count = 1;
        public int Flags;           // 1 绑定
        public int Dura;
        public int DuraMax;
    }

    public partial class Character
    {
        public const int BAG_SIZE = 49;
        public const int DEPOT_BEGIN = 1000;
        public const int DEPOT_SIZE = 48;
        public const int TREASURE_BEGIN = 2000;
        public const int TREASURE_SIZE = 360;
        public const int MAX_REBORN = 10;

        public readonly Dictionary<int, Item> Items = new Dictionary<int, Item>();
        public int GameMoneyBind;
        public int Vcoin;           // 只有测试直接调用服务器替身时才给
        public int VcoinBind;
        public int DepotSlotAdd;
        public int RebornLevel;
        public int RebornPoints;    // 转生属性点
        public int GiftReborn;      // 买来的转生次数
        public readonly int[] Reb = new int[9];     // 转生加点：DC MC SC AC MAC 准确 敏捷 HP MP（RebornAttributeChange 的顺序）
        public readonly HashSet<int> DespSent = new HashSet<int>();    // 这次进入游戏已发过定义的物品
        public int[] MoneyTold;     // 已告诉客户端的金币、元宝、绑定金币、绑定元宝

        public int[] Money
        {
            get { return new[] { GameMoney, Vcoin, GameMoneyBind, VcoinBind }; }
        }

        // 转生：需要的等级、掉的等级、给的属性点、花的金币
        public int RebornNeedLevel
        {
            get { return RebornLevel * 10 + 1; }
        }

        public int RebornDownLevel
        {
            get { return RebornLevel * 5; }
        }

        public int RebornAddPoints
        {
            get { return 10; }
        }

        public int RebornMoney
        {
            get { return (RebornLevel + 1) * 1000; }
        }

        public int RebornRemain
        {
            get { return MAX_REBORN - RebornLevel + GiftReborn; }
        }

        // 位置 pos 所在的那一段（背包、仓库、寻宝仓库）的第一格和格数；别的位置 size 为 0
        public void Range(int pos, out int begin, out int size)
        {
            begin = pos >= TREASURE_BEGIN ? TREASURE_BEGIN : pos >= DEPOT_BEGIN ? DEPOT_BEGIN : 0;
            size = pos >= TREASURE_BEGIN ? TREASURE_SIZE : pos >= DEPOT_BEGIN ? DEPOT_SIZE + DepotSlotAdd : BAG_SIZE;
            if (pos < 0 || pos >= begin + size)
            {
                size = 0;
            }
        }

        // 那一段里第一个空格，满了为 -1
        public int FreePosition(int begin)
        {
            int from, size;
            Range(begin, out from, out size);
            for (int pos = from; pos < from + size; pos++)
            {
                if (!Items.ContainsKey(pos))
                {
                    return pos;
                }
            }
            return -1;
        }

        // 身上装备加起来：防御、魔防、攻击、魔法、道术的下限和上限（ItemDef.Attr 的顺序）和战斗力
        public int[] EquipAttr(ItemTable table)
        {
            int[] sum = new int[11];
            foreach (Item item in Items.Values)
            {
                ItemDef def = item.Position < 0 ? table.Find(item.TypeId) : null;
                if (def != null)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        sum[i] += def.Attr[i];
                    }
                    sum[10] += def.Power;
                }
            }
            return sum;
        }
    }
}
