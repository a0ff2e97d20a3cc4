// Stand-in for the game server's trades between two players: what each puts in (bag items, gold, vcoin), both sides
// submit, then the goods change hands; a cancel moves nothing.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
    public class Trade
    {
        public readonly Character[] Side = new Character[2];
        public readonly int[] Money = new int[2];
        public readonly int[] Vcoin = new int[2];
        public readonly int[] Submit = new int[2];
        public readonly List<int>[] Items = { new List<int>(), new List<int>() };   // 背包位置，最多 5 格

        public int SideOf(Character chr)
        {
            return Side[0] == chr ? 0 : 1;
        }
    }

    public partial class GameWorld
    {
        public const int TRADE_ITEMS = 5;

        // 邀请交易：对方在线、不是自己、两人都没在交易
        public bool TradeInvite(GameConnection conn, string name)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                Character target = characterNamed(name);
                GameConnection to = target != null ? connOf(target) : null;
                if (to == null || target == chr || chr.Trade != null || target.Trade != null)
                {
                    return false;
                }
                target.TradeInviter = chr.Name;
                to.Send(Messages.TradeInvite(chr.Name));
                return true;
            }
        }

        // 被邀请的人同意：两边打开交易栏
        public bool AgreeTradeInvite(GameConnection conn, string inviter)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                Character from = characterNamed(inviter);
                if (from == null || chr.TradeInviter != inviter || connOf(from) == null || chr.Trade != null || from.Trade != null)
                {
                    return false;
                }
                chr.TradeInviter = null;
                Trade trade = new Trade();
                trade.Side[0] = from;
                trade.Side[1] = chr;
                from.Trade = trade;
                chr.Trade = trade;
                sendTrade(trade);
                return true;
            }
        }

        // 放进一格背包物品：绑定的、已放过的、放满了的不行；放进东西后两边都要重新确定
        public bool TradeAddItem(GameConnection conn, int position, int typeId)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                Trade trade = chr.Trade;
                Item item;
                if (trade == null || !chr.Items.TryGetValue(position, out item) || position >= Character.BAG_SIZE || item.TypeId != typeId
                    || (item.Flags & InterItem.ITEM_FLAG_BIND) != 0)
                {
                    return false;
                }
                int side = trade.SideOf(chr);
                if (trade.Items[side].Contains(position) || trade.Items[side].Count >= TRADE_ITEMS)
                {
                    return false;
                }
                trade.Items[side].Add(position);
                ItemDef def = ItemTable.Find(item.TypeId);
                sendTo(chr, Messages.TradeItem(100, item, def));
                sendTo(trade.Side[1 - side], Messages.TradeItem(101, item, def));
                changed(trade);
                return true;
            }
        }

        // 放进的金币、元宝加 delta（交易栏上的数是总数），不超过身上的
        public bool TradeAddMoney(GameConnection conn, int delta, bool vcoin)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                Trade trade = chr.Trade;
                if (trade == null)
                {
                    return false;
                }
                int side = trade.SideOf(chr);
                int[] put = vcoin ? trade.Vcoin : trade.Money;
                int have = vcoin ? chr.Vcoin : chr.GameMoney;
                put[side] = System.Math.Max(0, System.Math.Min(have, put[side] + delta));
                changed(trade);
                return true;
            }
        }

        // 确定；两边都确定了就交换：各自的物品、金币、元宝到对方那里
        public bool TradeSubmit(GameConnection conn)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                Trade trade = chr.Trade;
                if (trade == null)
                {
                    return false;
                }
                trade.Submit[trade.SideOf(chr)] = 1;
                if (trade.Submit[0] == 0 || trade.Submit[1] == 0)
                {
                    sendTrade(trade);
                    return true;
                }
                bool done = canExchange(trade, 0) && canExchange(trade, 1);
                if (done)
                {
                    exchange(trade);
                }
                closeTrade(trade);
                return done;
            }
        }

        public bool CloseTrade(GameConnection conn)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                if (chr.Trade == null)
                {
                    return false;
                }
                closeTrade(chr.Trade);
                return true;
            }
        }

        // 对方背包里放得下，自己还有放进去的钱
        private bool canExchange(Trade trade, int side)
        {
            Character chr = trade.Side[side];
            Character other = trade.Side[1 - side];
            int free = 0;
            for (int pos = 0; pos < Character.BAG_SIZE; pos++)
            {
                free += other.Items.ContainsKey(pos) ? 0 : 1;
            }
            return free >= trade.Items[side].Count && chr.GameMoney >= trade.Money[side] && chr.Vcoin >= trade.Vcoin[side]
                && trade.Items[side].TrueForAll(pos => chr.Items.ContainsKey(pos));
        }

        private void exchange(Trade trade)
        {
            for (int side = 0; side < 2; side++)
            {
                Character chr = trade.Side[side];
                Character other = trade.Side[1 - side];
                foreach (int pos in trade.Items[side])
                {
                    Item item = chr.Items[pos];
                    int count = item.Count;
                    TakeItem(chr, pos, count);
                    GiveItem(other, item.TypeId, count, item.Flags);
                }
                if (trade.Money[side] > 0)
                {
                    AddMoney(chr, -trade.Money[side]);
                    AddMoney(other, trade.Money[side]);
                }
                if (trade.Vcoin[side] > 0)
                {
                    AddVcoin(chr, -trade.Vcoin[side]);
                    AddVcoin(other, trade.Vcoin[side]);
                }
            }
        }

        // 交易栏变了：两边的确定作废
        private void changed(Trade trade)
        {
            trade.Submit[0] = 0;
            trade.Submit[1] = 0;
            sendTrade(trade);
        }

        private void closeTrade(Trade trade)
        {
            foreach (Character chr in trade.Side)
            {
                chr.Trade = null;
                sendTo(chr, Messages.TradeInfo(chr, null));
            }
        }

        private void sendTrade(Trade trade)
        {
            foreach (Character chr in trade.Side)
            {
                sendTo(chr, Messages.TradeInfo(chr, trade));
            }
        }
    }
}
