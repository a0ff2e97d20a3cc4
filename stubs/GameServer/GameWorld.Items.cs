// Stand-in for the game server's world state of items: the item table, each character's bag, equipment, depot and money,
// and what others call to give or take items and money (each sends the messages the client reads).
using System;
using System.Collections.Generic;
using System.IO;
using InterMsg;

namespace GameServer
{
    public partial class GameWorld
    {
        public readonly ItemTable ItemTable = ItemTable.Load(Path.Combine(AppContext.BaseDirectory, "data", "items.txt"));

        // 新角色的背包和金币：药、装备、材料、宝石，鹿血是绑定的
        private static readonly int[,] START_ITEMS = { { 10042, 20, 0 }, { 10043, 10, 0 }, { 10044, 5, 0 }, { 10051, 3, 1 },
            { 20001, 1, 1 }, { 20002, 1, 0 }, { 30001, 1, 0 }, { 40001, 1, 0 }, { 19021, 10, 0 }, { 130001, 2, 0 } };
        public const int START_MONEY = 10000;

        private void startItems(Character chr)
        {
            chr.GameMoney = START_MONEY;
            for (int i = 0; i < START_ITEMS.GetLength(0); i++)
            {
                add(chr, START_ITEMS[i, 0], START_ITEMS[i, 1], START_ITEMS[i, 2], 0);
            }
        }

        // 进入地图时：背包里每一格（先给物品定义），再给属性和金币
        private void enterItems(GameConnection conn, Character chr)
        {
            chr.DespSent.Clear();
            foreach (Item item in chr.Items.Values)
            {
                sendItem(conn, chr, item.Position);
            }
            conn.Send(Messages.Attributes(chr, chr.EquipAttr(ItemTable)));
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

        // 主角的属性、金币、转生（等级、HP、装备变了以后）
        public void SendAttributes(Character chr)
        {
            lock (mLock)
            {
                GameConnection conn = connOf(chr);
                if (conn != null)
                {
                    conn.Send(Messages.Attributes(chr, chr.EquipAttr(ItemTable)));
                }
            }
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
                    chr.Items[pos] = new Item { Position = pos, TypeId = typeId, Count = n, Flags = flags };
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
