// Stand-in for the game server's chat channels: a line on the normal, world or private channel goes to whoever the
// channel reaches, and the sender gets its acknowledgement (the line as his panel shows it).
using InterMsg;

namespace GameServer
{
    public partial class GameConnection
    {
        private const int PRIVATE_CHAT = 0x3110;
        private const int NORMAL_CHAT = 0x3140;
        private const int WORLD_CHAT = 0x3160;

        public const int WORLD_CHAT_LEVEL = 20;     // Chat.SendMesButton_Click：20 级以下世界频道发不出字

        // 私聊：目标名、内容、物品位置；普通和世界：内容、物品位置
        private void chat(int cmd, ByteArray req, Character chr)
        {
            if (chr == null)
            {
                return;
            }
            string target = cmd == PRIVATE_CHAT ? Messages.ReadString(req) : null;
            string text = Messages.ReadString(req);
            text += mHost.World.ItemLink(chr, req.readInt());   // 物品链接（##位置,名字##）：背包那一格物品的提示
            switch (cmd)
            {
                case NORMAL_CHAT:
                    mHost.World.ToOthers(this, Messages.Chat(InterCommand.NOTIFY_NORMAL_CHAT, chr, text));
                    Send(Messages.Text(InterCommand.RES_NORMAL_CHAT, text));
                    break;
                case WORLD_CHAT:
                    if (chr.Level < WORLD_CHAT_LEVEL)
                    {
                        Send(Messages.Alert("等级达到" + WORLD_CHAT_LEVEL + "级才能在世界频道发言"));
                        return;
                    }
                    mHost.World.ToOthers(this, Messages.Chat(InterCommand.NOTIFY_WORLD_CHAT, chr, text));
                    Send(Messages.Text(InterCommand.RES_WORLD_CHAT, text));
                    break;
                case PRIVATE_CHAT:
                    GameConnection to = mHost.World.Connection(target);
                    if (to == null || to == this)
                    {
                        Send(Messages.Alert(target + " 不在线"));
                        return;
                    }
                    to.Send(Messages.Chat(InterCommand.NOTIFY_PRIVATE_CHAT, chr, text));
                    ByteArray res = Messages.New(InterCommand.RES_PRIVATE_CHAT);
                    Messages.WriteString(res, target);
                    Messages.WriteString(res, text);
                    Send(res);
                    break;
            }
        }
    }
}
