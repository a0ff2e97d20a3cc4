// Stand-in for the game server's world state of items: the item table, each character's bag, equipment, depot and money,
// and what others call to give or take items and money (each sends the messages the client reads); the titles that the
// charts give (战神 over the first in power, 等级第一 before the first in level's name), sent as attributes change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using InterMsg;

namespace GameServer
{
    public partial class GameWorld
    {
        public readonly ItemTable ItemTable = ItemTable.Load(Path.Combine(AppContext.BaseDirectory, "data", "items.txt"));

        // 新角色的背包和金币（和熔炉强化要的绑金）：药、装备、材料、宝石，鹿血是绑定的
        private static readonly int[,] START_ITEMS = { { 10042, 20, 0 }, { 10043, 10, 0 }, { 10044, 5, 0 }, { 10051, 3, 1 },
            { 20001, 1, 1 }, { 20002, 1, 0 }, { 30001, 1, 0 }, { 40001, 1, 0 }, { 19021, 10, 0 }, { 130001, 2, 0 } };
        public const int START_MONEY = 10000;
        private string mTitle;      // 拿着战神称号的角色，还没告诉过谁时为 null
        private Character mLevelFirst;  // 名字前有"等级第一"称号的角色
        private const string LEVEL_FIRST = "<font color='#ffff00'>等级第一</font>";

        private void startItems(Character chr)
        {
            chr.GameMoney = START_MONEY;
            chr.GameMoneyBind = START_MONEY_BIND;
            for (int i = 0; i < START_ITEMS.GetLength(0); i++)
            {
                add(chr, START_ITEMS[i, 0], START_ITEMS[i, 1], START_ITEMS[i, 2], 0);
            }
        }

        // 进入地图时：背包里每一格（先给物品定义），再给属性和金币，他名字的附加和现在的战神
        private void enterItems(GameConnection conn, Character chr)
        {
            chr.DespSent.Clear();
            chr.MoneyTold = chr.Money;
            foreach (Item item in chr.Items.Values)
            {
                sendItem(conn, chr, item.Position);
            }
            conn.Send(Messages.Attributes(chr, chr.EquipAttr(ItemTable)));
            conn.Send(Messages.NameAdd(chr, namePre(chr)));
            conn.Send(Messages.PlayerTitle(titleHolder()));
        }

        // 把 count 个 typeId 放进背包：先叠到同样的物品上，再占空格。放不下时什么也不动，返回 false
        public bool GiveItem(Character chr, int typeId, int count, int flags)
        {
            lock (mLock)
            {
                if (ItemTable.Find(typeId) == null || count <= 0 || room(chr, typeId, flags, 0) < count)
                {
                    return false;
                }
                foreach (int pos in add(chr, typeId, count, flags, 0))
                {
                    sendItem(chr, pos);
                }
                return true;
            }
        }

        // 从 position 那一格拿走 count 个；没有那么多时返回 false
        public bool TakeItem(Character chr, int position, int count)
        {
            lock (mLock)
            {
                Item item;
                if (!chr.Items.TryGetValue(position, out item) || count <= 0 || item.Count < count)
                {
                    return false;
                }
                item.Count -= count;
                if (item.Count == 0)
                {
                    chr.Items.Remove(position);
                }
                sendItem(chr, position);
                if (position < 0)
                {
                    SendAttributes(chr);
                }
                return true;
            }
        }

        // 背包里共有几个 typeId
        public int CountItem(Character chr, int typeId)
        {
            lock (mLock)
            {
                int count = 0;
                foreach (Item item in chr.Items.Values)
                {
                    if (item.TypeId == typeId && item.Position >= 0 && item.Position < Character.BAG_SIZE)
                    {
                        count += item.Count;
                    }
                }
                return count;
            }
        }

        // 从背包拿走 count 个 typeId（可跨几格）；不够时什么也不动，返回 false
        public bool TakeItemType(Character chr, int typeId, int count)
        {
            lock (mLock)
            {
                if (count <= 0 || CountItem(chr, typeId) < count)
                {
                    return false;
                }
                for (int pos = 0; pos < Character.BAG_SIZE && count > 0; pos++)
                {
                    Item item;
                    if (chr.Items.TryGetValue(pos, out item) && item.TypeId == typeId)
                    {
                        int n = Math.Min(count, item.Count);
                        TakeItem(chr, pos, n);
                        count -= n;
                    }
                }
                return true;
            }
        }

        // 金币、元宝加减 delta；不够减时返回 false
        public bool AddMoney(Character chr, int delta)
        {
            lock (mLock)
            {
                if (chr.GameMoney + delta < 0)
                {
                    return false;
                }
                chr.GameMoney += delta;
                SendAttributes(chr);
                return true;
            }
        }

        public bool AddVcoin(Character chr, int delta)
        {
            lock (mLock)
            {
                if (chr.Vcoin + delta < 0)
                {
                    return false;
                }
                chr.Vcoin += delta;
                SendAttributes(chr);
                return true;
            }
        }

        // 物品从 from 挪到 to（ItemPositionExchange）：背包、仓库之间挪动或对换；装备穿到它那一格（负数）或脱回背包；
        // 寻宝仓库的只能取到背包。不合规矩的什么也不动
        public bool Exchange(Character chr, int from, int to)
        {
            lock (mLock)
            {
                Item item, other;
                if (from == to || !chr.Items.TryGetValue(from, out item))
                {
                    return false;
                }
                chr.Items.TryGetValue(to, out other);
                int begin, size;
                chr.Range(to, out begin, out size);
                if (to < 0 ? !fits(chr, item, to) : size == 0 || begin == Character.TREASURE_BEGIN)
                {
                    return false;
                }
                if (other != null && (from < 0 ? !fits(chr, other, from) : from >= Character.TREASURE_BEGIN))
                {
                    return false;
                }
                chr.Items.Remove(from);
                chr.Items.Remove(to);
                item.Position = to;
                chr.Items[to] = item;
                if (other != null)
                {
                    other.Position = from;
                    chr.Items[from] = other;
                }
                sendItem(chr, from);
                sendItem(chr, to);
                if (from < 0 || to < 0)
                {
                    SendAttributes(chr);
                }
                return true;
            }
        }

        // 装备能不能穿在 slot 那一格（戒指、手镯左右两格都行），等级（元神装备看元神等级）够不够
        private bool fits(Character chr, Item item, int slot)
        {
            ItemDef def = ItemTable.Find(item.TypeId);
            return def != null && def.Slot != 0 && def.NeedLevel <= (def.Slot <= -30 ? chr.SpiritLevel : chr.Level)
                && (slot == def.Slot || ((def.Slot == InterItem.ITEM_RING1_POSITION || def.Slot == InterItem.ITEM_GLOVE1_POSITION) && slot == def.Slot - 1));
        }

        // 整理 begin 那一段：同样的物品叠满，按编号排在前面
        public void Sort(Character chr, int begin)
        {
            lock (mLock)
            {
                int from, size;
                chr.Range(begin, out from, out size);
                List<Item> items = new List<Item>();
                for (int pos = from; pos < from + size; pos++)
                {
                    Item item;
                    if (chr.Items.TryGetValue(pos, out item))
                    {
                        items.Add(item);
                        chr.Items.Remove(pos);
                    }
                }
                List<int> was = items.ConvertAll(i => i.Position);
                items.Sort((a, b) => a.TypeId != b.TypeId ? a.TypeId.CompareTo(b.TypeId) : a.Flags.CompareTo(b.Flags));
                int next = from;
                foreach (Item item in items)
                {
                    Item top;
                    int overlay = Math.Max(1, ItemTable.Find(item.TypeId).Overlay);
                    if (next > from && chr.Items.TryGetValue(next - 1, out top) && top.TypeId == item.TypeId && top.Flags == item.Flags && top.Count < overlay)
                    {
                        int n = Math.Min(item.Count, overlay - top.Count);
                        top.Count += n;
                        item.Count -= n;
                    }
                    if (item.Count > 0)
                    {
                        item.Position = next++;
                        chr.Items[item.Position] = item;
                    }
                }
                for (int pos = from; pos < from + size; pos++)
                {
                    if (was.Contains(pos) || pos < next)
                    {
                        sendItem(chr, pos);
                    }
                }
            }
        }

        // 扔掉（绑定的扔不掉）或摧毁背包里那一格
        public bool Drop(Character chr, int position, int typeId, bool destroy)
        {
            lock (mLock)
            {
                Item item;
                if (!chr.Items.TryGetValue(position, out item) || item.TypeId != typeId || position < 0 || (!destroy && (item.Flags & InterItem.ITEM_FLAG_BIND) != 0))
                {
                    return false;
                }
                return TakeItem(chr, position, item.Count);
            }
        }

        // 使用背包里的物品：装备穿上（戒指、手镯先占空着的那一格），药补 HP、MP（count 个）
        public bool Use(Character chr, int position, int typeId, int count)
        {
            lock (mLock)
            {
                Item item;
                ItemDef def = ItemTable.Find(typeId);
                if (!chr.Items.TryGetValue(position, out item) || item.TypeId != typeId || def == null || position < 0 || position >= Character.BAG_SIZE)
                {
                    return false;
                }
                if (def.Slot != 0)
                {
                    int slot = chr.Items.ContainsKey(def.Slot) && (def.Slot == InterItem.ITEM_RING1_POSITION || def.Slot == InterItem.ITEM_GLOVE1_POSITION) && !chr.Items.ContainsKey(def.Slot - 1) ? def.Slot - 1 : def.Slot;
                    return Exchange(chr, position, slot);
                }
                if ((def.Hp == 0 && def.Mp == 0) || count <= 0 || !TakeItem(chr, position, count))
                {
                    return false;
                }
                chr.Hp = Math.Min(chr.MaxHp, chr.Hp + def.Hp * count);
                chr.Mp = Math.Min(chr.MaxMp, chr.Mp + def.Mp * count);
                GameConnection conn = connOf(chr);
                if (conn != null)
                {
                    conn.Send(Messages.HpMp(chr, def.Hp * count));
                }
                SendAttributes(chr);
                return true;
            }
        }

        // 把一叠分出 count 个放到背包的空格
        public bool Divide(Character chr, int position, int count)
        {
            lock (mLock)
            {
                Item item;
                int free = chr.FreePosition(0);
                if (!chr.Items.TryGetValue(position, out item) || position < 0 || position >= Character.BAG_SIZE || count < 1 || count >= item.Count || free < 0)
                {
                    return false;
                }
                item.Count -= count;
                chr.Items[free] = new Item { Position = free, TypeId = item.TypeId, Count = count, Flags = item.Flags, Dura = item.Dura, DuraMax = item.DuraMax };
                sendItem(chr, position);
                sendItem(chr, free);
                return true;
            }
        }

        // 仓库加 count 格，每格 DEPOT_SLOT_PRICE 金币
        public const int DEPOT_SLOT_PRICE = 200;

        public bool AddDepotSlot(Character chr, int count)
        {
            lock (mLock)
            {
                if (count <= 0 || !AddMoney(chr, -count * DEPOT_SLOT_PRICE))
                {
                    return false;
                }
                chr.DepotSlotAdd += count;
                GameConnection conn = connOf(chr);
                if (conn != null)
                {
                    conn.Send(Messages.SlotAdd(chr));
                }
                return true;
            }
        }

        // 寻宝仓库的物品取到背包：count 个格子（0 为全部），背包满了为止
        public int FromTreasureDepot(Character chr, int count)
        {
            lock (mLock)
            {
                int moved = 0;
                for (int pos = Character.TREASURE_BEGIN; pos < Character.TREASURE_BEGIN + Character.TREASURE_SIZE && (count == 0 || moved < count); pos++)
                {
                    int free = chr.FreePosition(0);
                    if (chr.Items.ContainsKey(pos) && free >= 0)
                    {
                        Item item = chr.Items[pos];
                        chr.Items.Remove(pos);
                        item.Position = free;
                        chr.Items[free] = item;
                        sendItem(chr, pos);
                        sendItem(chr, free);
                        moved++;
                    }
                }
                return moved;
            }
        }

        // 放进寻宝仓库（寻宝得来的）
        public bool GiveTreasure(Character chr, int typeId, int count)
        {
            lock (mLock)
            {
                if (ItemTable.Find(typeId) == null || count <= 0 || room(chr, typeId, 0, Character.TREASURE_BEGIN) < count)
                {
                    return false;
                }
                foreach (int pos in add(chr, typeId, count, 0, Character.TREASURE_BEGIN))
                {
                    sendItem(chr, pos);
                }
                return true;
            }
        }

        // 转生加点（101：points 为各项加几点，每点花 1 个属性点）或洗点（100：花 REBORN_VCOIN 元宝，点数退回）
        public const int REBORN_VCOIN = 999;

        public bool RebornPoints(Character chr, int type, int[] points)
        {
            lock (mLock)
            {
                int sum = 0;
                foreach (int p in points)
                {
                    if (p < 0)
                    {
                        return false;
                    }
                    sum += p;
                }
                if (type == 100)
                {
                    if (chr.Vcoin < REBORN_VCOIN)
                    {
                        return false;
                    }
                    chr.Vcoin -= REBORN_VCOIN;
                    for (int i = 0; i < chr.Reb.Length; i++)
                    {
                        chr.RebornPoints += chr.Reb[i];
                        chr.Reb[i] = 0;
                    }
                }
                else if (type == 101 && sum > 0 && sum <= chr.RebornPoints)
                {
                    chr.RebornPoints -= sum;
                    for (int i = 0; i < chr.Reb.Length; i++)
                    {
                        chr.Reb[i] += points[i];
                    }
                }
                else
                {
                    return false;
                }
                chr.Hp = Math.Min(chr.Hp, chr.MaxHp);
                chr.Mp = Math.Min(chr.Mp, chr.MaxMp);
                SendAttributes(chr);
                return true;
            }
        }

        // 转生（times 为 0）：等级够、还有次数、金币够时转生次数加一，掉等级，得属性点；times 大于 0：花元宝多买一次
        public bool Reborn(Character chr, int times)
        {
            lock (mLock)
            {
                if (times > 0)
                {
                    if (chr.Vcoin < REBORN_VCOIN)
                    {
                        return false;
                    }
                    chr.Vcoin -= REBORN_VCOIN;
                    chr.GiftReborn++;
                }
                else if (chr.Level >= chr.RebornNeedLevel && chr.RebornRemain > 0 && chr.GameMoney >= chr.RebornMoney)
                {
                    chr.GameMoney -= chr.RebornMoney;
                    chr.Level = Math.Max(1, chr.Level - chr.RebornDownLevel);
                    chr.RebornPoints += chr.RebornAddPoints;
                    chr.RebornLevel++;
                    chr.Hp = Math.Min(chr.Hp, chr.MaxHp);
                    chr.Mp = Math.Min(chr.Mp, chr.MaxMp);
                }
                else
                {
                    return false;
                }
                SendAttributes(chr);
                if (times == 0)
                {
                    sendAll(Messages.ZhuanshengSuccess(chr));
                }
                return true;
            }
        }

        // 主角的属性、金币、转生（等级、HP、装备变了以后）；等级到了学会的技能；战神、等级第一换了人时告诉每个人
        public void SendAttributes(Character chr)
        {
            lock (mLock)
            {
                GameConnection conn = connOf(chr);
                if (conn != null)
                {
                    conn.Send(Messages.Attributes(chr, chr.EquipAttr(ItemTable)));
                    // 金币元宝和告诉过客户端的不一样了：再发变化量（主界面的得失提示）
                    if (!chr.Money.SequenceEqual(chr.MoneyTold))
                    {
                        conn.Send(Messages.MoneyChange(chr.Money, chr.MoneyTold));
                        chr.MoneyTold = chr.Money;
                    }
                    foreach (int skill in chr.LearnSkills())
                    {
                        conn.Send(Messages.SkillActive(skill, 0));
                    }
                }
                string title = titleHolder();
                if (title != mTitle)
                {
                    mTitle = title;
                    sendAll(Messages.PlayerTitle(title));
                }
                levelFirst();
            }
        }

        // 等级排行（100）的第一名换了人：记下他，告诉每个人（原来的没有了称号）
        private void levelFirst()
        {
            Character first = Chart(100, 0)[0];
            if (first != mLevelFirst)
            {
                if (mLevelFirst != null)
                {
                    sendAll(Messages.NameAdd(mLevelFirst, ""));
                }
                mLevelFirst = first;
                sendAll(Messages.NameAdd(first, LEVEL_FIRST));
            }
        }

        // 战神称号（GameMsgReceive 的 ZhanShenTitle）：战力排行（106）的第一名
        private string titleHolder()
        {
            List<Character> top = Chart(106, 0);
            return top.Count > 0 ? top[0].Name : "";
        }

        // 名字前的称号（DisplayMap.SetGhostName 的称谓 mNamePre）：等级排行（100）的第一名是"等级第一"，别人没有
        private string namePre(Character chr)
        {
            levelFirst();
            return chr == mLevelFirst ? LEVEL_FIRST : "";
        }

        // 那一格现在的样子（空了也发）；物品的定义先发一次
        private void sendItem(Character chr, int position)
        {
            GameConnection conn = connOf(chr);
            if (conn != null)
            {
                sendItem(conn, chr, position);
            }
        }

        private void sendItem(GameConnection conn, Character chr, int position)
        {
            Item item;
            chr.Items.TryGetValue(position, out item);
            ItemDef def = item != null ? ItemTable.Find(item.TypeId) : null;
            if (def != null && chr.DespSent.Add(def.Id))
            {
                conn.Send(Messages.ItemDesp(def));
            }
            conn.Send(Messages.ItemChange(position, item, def));
            if (def != null && InterItemDef.IsMounstEquip(def.Id))
            {
                conn.Send(Messages.MountEquipChange(chr, position, def));
            }
        }

        // 从 begin 那一段里能再放下几个 typeId（flags 相同的可叠上去）
        private int room(Character chr, int typeId, int flags, int begin)
        {
            int from, size;
            chr.Range(begin, out from, out size);
            int overlay = Math.Max(1, ItemTable.Find(typeId).Overlay);
            int n = 0;
            for (int pos = from; pos < from + size; pos++)
            {
                Item item;
                if (!chr.Items.TryGetValue(pos, out item))
                {
                    n += overlay;
                }
                else if (item.TypeId == typeId && item.Flags == flags)
                {
                    n += Math.Max(0, overlay - item.Count);
                }
            }
            return n;
        }

        // 放进 begin 那一段（调用前已看过放得下），返回改过的格子
        private List<int> add(Character chr, int typeId, int count, int flags, int begin)
        {
            List<int> changed = new List<int>();
            int from, size;
            chr.Range(begin, out from, out size);
            int overlay = Math.Max(1, ItemTable.Find(typeId).Overlay);
            for (int pos = from; pos < from + size && count > 0; pos++)
            {
                Item item;
                if (chr.Items.TryGetValue(pos, out item) && item.TypeId == typeId && item.Flags == flags && item.Count < overlay)
                {
                    int n = Math.Min(count, overlay - item.Count);
                    item.Count += n;
                    count -= n;
                    changed.Add(pos);
                }
            }
            for (int pos = from; pos < from + size && count > 0; pos++)
            {
                if (!chr.Items.ContainsKey(pos))
                {
                    int n = Math.Min(count, overlay);
                    int dura = ItemTable.Find(typeId).DuraMax;
                    chr.Items[pos] = new Item { Position = pos, TypeId = typeId, Count = n, Flags = flags, Dura = dura, DuraMax = dura };
                    count -= n;
                    changed.Add(pos);
                }
            }
            return changed;
        }

        private GameConnection connOf(Character chr)
        {
            foreach (KeyValuePair<GameConnection, Character> kv in mInGame)
            {
                if (kv.Value == chr)
                {
                    return kv.Key;
                }
            }
            return null;
        }
    }
}
