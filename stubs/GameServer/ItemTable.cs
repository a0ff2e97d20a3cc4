// Stand-in for the game server's item definitions: the item table of data/items.txt (what GetItemDesp answers and bags hold).
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public class ItemDef
    {
        public int Id;
        public string Name;
        public int Icon;
        public int Price;
        public int NeedLevel;
        public int Quality;
        public int Overlay;         // 一格最多叠几个
        public int Action;          // 2：可分割、可全部使用
        public int DuraMax;         // 装备的耐久上限
        public int Hp;              // 药补的 HP、MP
        public int Mp;
        public int[] Attr;          // 防御、魔防、攻击、魔法、道术，各有下限和上限
        public int Power;           // 战斗力
        public string Desp;

        // 装备穿在哪一格（编号/10000 × 2 的负数，戒指、手镯有左右两格；元神装备 150000–249999 在 -30…-48，翅膀 310001 起在 -62；坐骑装备 60x001 的 x：
        // 鞍、头饰、蹄、挂饰在 -64 到 -70）；不是装备为 0
        public int Slot
        {
            get { return (Id > 20000 && Id < 110000) || (Id >= 150000 && Id < 250000) || InterMsg.InterItemDef.IsWingEquip(Id) ? -(Id / 10000 * 2) : Id > 600000 && Id < 604000 ? -(64 + Id / 1000 % 10 * 2) : 0; }
        }
    }

    public class ItemTable
    {
        private readonly Dictionary<int, ItemDef> mDefs = new Dictionary<int, ItemDef>();

        public static ItemTable Load(string path)
        {
            ItemTable table = new ItemTable();
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] f = line.Split(' ', 23, StringSplitOptions.RemoveEmptyEntries);
                ItemDef def = new ItemDef { Id = int.Parse(f[0]), Name = f[1], Icon = int.Parse(f[2]), Price = int.Parse(f[3]),
                    NeedLevel = int.Parse(f[4]), Quality = int.Parse(f[5]), Overlay = int.Parse(f[6]), Action = int.Parse(f[7]),
                    DuraMax = int.Parse(f[8]), Hp = int.Parse(f[9]), Mp = int.Parse(f[10]), Attr = new int[10], Power = int.Parse(f[21]), Desp = f[22] };
                for (int i = 0; i < 10; i++)
                {
                    def.Attr[i] = int.Parse(f[11 + i]);
                }
                table.mDefs[def.Id] = def;
            }
            return table;
        }

        public ItemDef Find(int id)
        {
            ItemDef def;
            return mDefs.TryGetValue(id, out def) ? def : null;
        }

        public ItemDef Find(string name)
        {
            foreach (ItemDef def in mDefs.Values)
            {
                if (def.Name == name)
                {
                    return def;
                }
            }
            return null;
        }
    }
}
