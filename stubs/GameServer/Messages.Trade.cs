// Stand-in for the game server's message layouts of a trade, as the client's handlers read them.
using InterMsg;

namespace GameServer
{
    public static partial class Messages
    {
        public static ByteArray TradeInvite(string inviter)
        {
            ByteArray ba = New(InterCommand.NOTIFY_TRADE_INVITE);
            WriteString(ba, inviter);
            return ba;
        }

        // 交易栏：自己放的金币、元宝、确定，对方的名字、金币、元宝、确定、等级；trade 为空是交易结束
        public static ByteArray TradeInfo(Character chr, Trade trade)
        {
            ByteArray ba = New(InterCommand.NOTIFY_TRADE_INFO);
            int side = trade != null ? trade.SideOf(chr) : 0;
            Character other = trade != null ? trade.Side[1 - side] : null;
            ba.writeInt(trade != null ? trade.Money[side] : 0);
            ba.writeInt(trade != null ? trade.Vcoin[side] : 0);
            ba.writeInt(trade != null ? trade.Submit[side] : 0);
            WriteString(ba, other != null ? other.Name : "");
            ba.writeInt(trade != null ? trade.Money[1 - side] : 0);
            ba.writeInt(trade != null ? trade.Vcoin[1 - side] : 0);
            ba.writeInt(trade != null ? trade.Submit[1 - side] : 0);
            ba.writeInt(other != null ? other.Level : 0);
            return ba;
        }

        // 交易栏里的一格（100 自己放的，101 对方放的）：物品的样子同背包格子的
        public static ByteArray TradeItem(int tradeSide, Item item, ItemDef def)
        {
            ByteArray ba = New(InterCommand.NOTIFY_TRADE_ITEM_CHANGE);
            ba.writeInt(tradeSide);
            byte[] change = ItemChange(item.Position, item, def).bytes;
            for (int i = 2; i < change.Length; i++)
            {
                ba.writeByte(change[i]);
            }
            return ba;
        }
    }
}
