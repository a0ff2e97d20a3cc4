// Stand-in for the game server's furnace: strengthening the equipment slots with stones and bound gold, each level a
// fixed chance; the materials are bought at the weapon shop (data/npc.txt).
using System;
using System.Collections.Generic;
using System.IO;
using InterMsg;

namespace GameServer
{
    public partial class GameWorld
    {
        public const int STRENGTHEN_STONE = 19016;      // 强化面板按名字“强化石”数背包里的石头
        public const int START_MONEY_BIND = 5000;
        public const int GEM_CHIP = 139000;             // 宝石碎片：每种宝石最低一级的材料
        public const int MOUNT_FIRST = 10000000;        // 每个角色都有的第一阶坐骑（车驾），0 星
        public const int MOUNT_MAX_STAR = 5;
        public const int MOUNT_EXP_PILL = 19070;        // 坐骑经验丹：升星一次用一颗
        public const int MOUNT_PILL_EXP = 100;
        public const int WING_FIRST = 310001;           // 一级翅膀（武器店卖，从背包穿上）；310012 十二级
        public const int WING_LAST = 310012;
        public const int WING_ESSENCE = 19057;          // 羽灵：升一级要一个
        public const int WING_POSITION = -62;
        public const int RING_CHIP = 19063;             // 戒指碎片：合成神器戒指
        // 神器戒指：物品编号、图（合成面板上的名字）、要几个碎片
        public static readonly object[,] RINGS = { { 50101, "fuhuojiezhi", 10 }, { 50102, "hushenjiezhi", 10 }, { 50103, "shixuejiezhi", 10 } };
        public static readonly string[] ADD_NAMES = { "防御", "魔防", "攻击", "魔法", "道术" };
        // 宝石合成的成功率，按合成出的宝石的级（编号的个位），同合成面板上显示的
        private static readonly int[] GEM_PROB = { 100, 90, 80, 50, 30, 20, 10, 10, 10, 10 };
        private readonly Random mFurnaceRandom = new Random();

        // 进入地图时：坐骑（先给它的定义），强化过的装备栏
        private void enterFurnace(GameConnection conn, Character chr)
        {
            conn.Send(Messages.MountDesp(chr.MountType));
            conn.Send(Messages.MountChange(chr));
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
    
        // 宝石合成的材料：同色低一级的宝石，最低一级用宝石碎片
        public static int GemMaterial(int gem)
        {
            return gem % 10 == 0 ? GEM_CHIP : gem - 1;
        }

        // 两颗材料（背包里的两格，或同一格里的两颗）合成 gem：100 成功，101 没成（材料照花），102 材料不对或不够，103 背包满了
        public int GemFusion(Character chr, int pos1, int pos2, int gem)
        {
            lock (mLock)
            {
                Item one, two;
                int material = GemMaterial(gem);
                if (ItemTable.Find(gem) == null || gem < 130000 || gem >= GEM_CHIP || !chr.Items.TryGetValue(pos1, out one) || !chr.Items.TryGetValue(pos2, out two)
                    || one.TypeId != material || two.TypeId != material || pos1 < 0 || pos1 >= Character.BAG_SIZE || pos2 < 0 || pos2 >= Character.BAG_SIZE
                    || (pos1 == pos2 && one.Count < 2))
                {
                    return 102;
                }
                bool frees = pos1 == pos2 ? one.Count == 2 : one.Count == 1 || two.Count == 1;
                if (room(chr, gem, 0, 0) < 1 && !frees)
                {
                    return 103;
                }
                TakeItem(chr, pos1, 1);
                TakeItem(chr, pos2, 1);
                if (mFurnaceRandom.Next(100) >= GEM_PROB[gem % 10])
                {
                    return 101;
                }
                GiveItem(chr, gem, 1, 0);
                return 100;
            }
        }
    
        // 镶嵌：背包里的宝石（每孔一个位置，-1 不镶）放进身上那件装备的空孔：100 成功，102 宝石、孔或装备不对
        public int GemInlay(Character chr, int[] gems, int equipPos)
        {
            lock (mLock)
            {
                Item equip;
                if (equipPos >= -1 || !chr.Items.TryGetValue(equipPos, out equip))
                {
                    return 102;
                }
                int count = 0;
                for (int i = 0; i < 4; i++)
                {
                    Item gem;
                    if (gems[i] < 0)
                    {
                        continue;
                    }
                    if (equip.Stones[i] != 0 || gems[i] >= Character.BAG_SIZE || !chr.Items.TryGetValue(gems[i], out gem) || gem.TypeId < 130000 || gem.TypeId >= GEM_CHIP
                        || Array.FindAll(gems, p => p == gems[i]).Length > gem.Count)
                    {
                        return 102;
                    }
                    count++;
                }
                if (count == 0)
                {
                    return 102;
                }
                for (int i = 0; i < 4; i++)
                {
                    if (gems[i] >= 0)
                    {
                        equip.Stones[i] = chr.Items[gems[i]].TypeId;
                        TakeItem(chr, gems[i], 1);
                    }
                }
                sendItem(chr, equipPos);
                return 100;
            }
        }

        // 卸下宝石（孔 0–3）回到背包：100 成功，102 那个孔空着，103 背包满了
        public int GemTakeOff(Character chr, int equipPos, int hole)
        {
            lock (mLock)
            {
                Item equip;
                if (equipPos >= -1 || hole < 0 || hole > 3 || !chr.Items.TryGetValue(equipPos, out equip) || equip.Stones[hole] == 0)
                {
                    return 102;
                }
                if (!GiveItem(chr, equip.Stones[hole], 1, 0))
                {
                    return 103;
                }
                equip.Stones[hole] = 0;
                sendItem(chr, equipPos);
                return 100;
            }
        }

        // 抛光：花背包里的一块强化石，身上那件装备的附加属性重随一条（哪一条、加几都随机）；返回那一条，-1 是装备或强化石不对
        public int Polish(Character chr, int equipPos, int stonePos)
        {
            lock (mLock)
            {
                Item equip, stone;
                if (equipPos >= -1 || !chr.Items.TryGetValue(equipPos, out equip) || stonePos < 0 || stonePos >= Character.BAG_SIZE
                    || !chr.Items.TryGetValue(stonePos, out stone) || stone.TypeId < InterItemDef.ITEM_UPGRADE_STONE_BEGIN || stone.TypeId > InterItemDef.ITEM_UPGRADE_STONE_END)
                {
                    return -1;
                }
                TakeItem(chr, stonePos, 1);
                Array.Clear(equip.Add, 0, equip.Add.Length);
                int attr = mFurnaceRandom.Next(equip.Add.Length);
                equip.Add[attr] = 1 + mFurnaceRandom.Next(3);
                sendItem(chr, equipPos);
                return attr;
            }
        }

        // 还原：附加属性清掉；false 是没有那件装备
        public bool CleanAdd(Character chr, int equipPos)
        {
            lock (mLock)
            {
                Item equip;
                if (equipPos >= -1 || !chr.Items.TryGetValue(equipPos, out equip))
                {
                    return false;
                }
                Array.Clear(equip.Add, 0, equip.Add.Length);
                sendItem(chr, equipPos);
                return true;
            }
        }
    
        // 合成神器戒指（RINGS 的第几个）：碎片换戒指；100 成功，102 碎片不够，103 背包满了
        public int ComposeRing(Character chr, int ring)
        {
            lock (mLock)
            {
                int id = (int)RINGS[ring, 0];
                if (CountItem(chr, RING_CHIP) < (int)RINGS[ring, 2])
                {
                    return 102;
                }
                if (room(chr, id, 0, 0) < 1)
                {
                    return 103;
                }
                TakeItemType(chr, RING_CHIP, (int)RINGS[ring, 2]);
                GiveItem(chr, id, 1, 0);
                return 100;
            }
        }
    
        // 超级装备合成的配方（data/compose.txt）：材料 → 结果、成功率
        private static readonly Dictionary<int, int[]> COMPOSE = loadCompose();

        private static Dictionary<int, int[]> loadCompose()
        {
            Dictionary<int, int[]> compose = new Dictionary<int, int[]>();
            foreach (string raw in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "data", "compose.txt")))
            {
                string[] f = raw.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 4 && f[0] == "compose")
                {
                    compose[int.Parse(f[1])] = new int[] { int.Parse(f[2]), int.Parse(f[3]) };
                }
            }
            return compose;
        }

        // 物品的合成号：它是材料时合成出的装备，不是材料为 0
        public static int Composite(int typeId)
        {
            int[] recipe;
            return COMPOSE.TryGetValue(typeId, out recipe) ? recipe[0] : 0;
        }

        // 背包里四格同样的材料装备（同一格不能用两次）合成的配方：结果、成功率；不成配方为 null
        public int[] ComposeRecipe(Character chr, int[] pos)
        {
            lock (mLock)
            {
                int[] recipe = null;
                for (int i = 0; i < 4; i++)
                {
                    Item item;
                    if (pos[i] < 0 || pos[i] >= Character.BAG_SIZE || Array.IndexOf(pos, pos[i]) != i || !chr.Items.TryGetValue(pos[i], out item)
                        || !COMPOSE.TryGetValue(item.TypeId, out recipe) || item.TypeId != chr.Items[pos[0]].TypeId)
                    {
                        return null;
                    }
                }
                return recipe;
            }
        }

        // 合成：四件材料拿走，按成功率给结果；100 成功，101 没成（材料照花），102 材料不成配方
        public int SuperCompose(Character chr, int[] pos)
        {
            lock (mLock)
            {
                int[] recipe = ComposeRecipe(chr, pos);
                if (recipe == null)
                {
                    return 102;
                }
                for (int i = 0; i < 4; i++)
                {
                    TakeItem(chr, pos[i], 1);
                }
                if (mFurnaceRandom.Next(100) >= recipe[1])
                {
                    return 101;
                }
                GiveItem(chr, recipe[0], 1, 0);
                return 100;
            }
        }
    
        // 坐骑的类型有没有（一阶，0 到最高星）
        public static bool MountTypeValid(int type)
        {
            return type / 10000000 == 1 && type % 1000 == 0 && type % 10000000 / 1000 <= MOUNT_MAX_STAR;
        }

        // 升星的经验：每一星都是 (星+1)*100
        public static int MountNextExp(int type)
        {
            return (type % 10000000 / 1000 + 1) * 100;
        }

        // 用一颗坐骑经验丹加经验，满了升一星：100 升星了，101 加了经验，102 没有经验丹，103 已是最高星
        public int MountUpStar(Character chr)
        {
            lock (mLock)
            {
                if (chr.MountStar >= MOUNT_MAX_STAR)
                {
                    return 103;
                }
                if (!TakeItemType(chr, MOUNT_EXP_PILL, 1))
                {
                    return 102;
                }
                chr.MountExp += MOUNT_PILL_EXP;
                int res = 101;
                if (chr.MountExp >= MountNextExp(chr.MountType))
                {
                    chr.MountExp -= MountNextExp(chr.MountType);
                    chr.MountType += 1000;
                    res = 100;
                }
                GameConnection conn = connOf(chr);
                if (conn != null)
                {
                    conn.Send(Messages.MountDesp(chr.MountType));
                    conn.Send(Messages.MountChange(chr));
                }
                return res;
            }
        }

        // 骑上（1）或下来（2）：别的玩家也看到；返回骑着没有
        public bool OperatorMount(Character chr, int op)
        {
            lock (mLock)
            {
                chr.Mounted = op == 1;
                foreach (KeyValuePair<GameConnection, Character> kv in mInGame)
                {
                    if (kv.Value == chr || MapOf(kv.Value) == MapOf(chr))
                    {
                        kv.Key.Send(Messages.OperatorMount(chr));
                    }
                }
                return chr.Mounted;
            }
        }
    
        // 坐骑装备（-64 鞍、-66 头饰、-68 蹄、-70 挂饰）的强化：每一步一块强化石，十步满了升一级，升到 k 级要 k 块；
        // 用元宝时每块 MOUNT_EQUIP_PRICE
        public const int MOUNT_EQUIP_STEPS = 10;
        public const int MOUNT_EQUIP_LEVELS = 5;
        public const int MOUNT_EQUIP_PRICE = 10;

        public static int MountEquipStones(Item item)
        {
            return item.UpdExp < MOUNT_EQUIP_STEPS ? 1 : item.UpdLevel + 1;
        }

        public bool WearsMountEquip(Character chr)
        {
            lock (mLock)
            {
                return chr.Items.ContainsKey(-64) || chr.Items.ContainsKey(-66) || chr.Items.ContainsKey(-68) || chr.Items.ContainsKey(-70);
            }
        }

        // 强化（或强化满了升级）那一格的坐骑装备：100 成功，102 没有那件或已是最高级，104 强化石不够，106 元宝不够
        public int MountEquipUp(Character chr, int pos, bool vcoin)
        {
            lock (mLock)
            {
                Item item;
                if (pos > -64 || pos < -70 || !chr.Items.TryGetValue(pos, out item) || (item.UpdExp == MOUNT_EQUIP_STEPS && item.UpdLevel == MOUNT_EQUIP_LEVELS))
                {
                    return 102;
                }
                int stones = MountEquipStones(item);
                if (vcoin ? !AddVcoin(chr, -stones * MOUNT_EQUIP_PRICE) : !TakeItemType(chr, STRENGTHEN_STONE, stones))
                {
                    return vcoin ? 106 : 104;
                }
                if (item.UpdExp < MOUNT_EQUIP_STEPS)
                {
                    item.UpdExp++;
                }
                else
                {
                    item.UpdLevel++;
                    item.UpdExp = 0;
                }
                sendItem(chr, pos);
                return 100;
            }
        }
    
        // 翅膀升到 target 级（310002–310012）要的金币、羽毛（二级羽毛 10847 起）
        public static int WingCoin(int target)
        {
            return (target - WING_FIRST) * 1000;
        }

        public static int WingFeather(int target)
        {
            return 10845 + target - 310000;
        }

        // 一键升级（材料用元宝换）到 target 级要的元宝
        public static int WingVcoin(int target)
        {
            return (target - WING_FIRST) * 10;
        }

        // 戴着的翅膀的下一级；戴着最高级或没戴为 0
        public int WingNext(Character chr)
        {
            lock (mLock)
            {
                Item wing;
                return chr.Items.TryGetValue(WING_POSITION, out wing) && wing.TypeId >= WING_FIRST && wing.TypeId < WING_LAST ? wing.TypeId + 1 : 0;
            }
        }

        // 戴着的翅膀用元宝升一级：100 成功，102 戴的不是低一级的翅膀，106 元宝不够
        public int WingLevelUpVcoin(Character chr, int target)
        {
            lock (mLock)
            {
                if (target == 0 || WingNext(chr) != target)
                {
                    return 102;
                }
                if (!AddVcoin(chr, -WingVcoin(target)))
                {
                    return 106;
                }
                chr.Items[WING_POSITION].TypeId = target;
                sendItem(chr, WING_POSITION);
                return 100;
            }
        }

        // 戴着的翅膀升一级：100 成功，102 戴的不是低一级的翅膀，104 羽毛或羽灵不够，105 金币不够
        public int WingLevelUp(Character chr, int target)
        {
            lock (mLock)
            {
                Item wing;
                if (target <= WING_FIRST || target > WING_LAST || !chr.Items.TryGetValue(WING_POSITION, out wing) || wing.TypeId != target - 1)
                {
                    return 102;
                }
                if (CountItem(chr, WingFeather(target)) < 1 || CountItem(chr, WING_ESSENCE) < 1)
                {
                    return 104;
                }
                if (chr.GameMoney < WingCoin(target))
                {
                    return 105;
                }
                TakeItemType(chr, WingFeather(target), 1);
                TakeItemType(chr, WING_ESSENCE, 1);
                wing.TypeId = target;
                sendItem(chr, WING_POSITION);
                AddMoney(chr, -WingCoin(target));
                return 100;
            }
        }
    }
}
