// Stand-in for the game server's message layouts of the chat channels, as netNotify*Chat and netRes*Chat read them.
using InterMsg;

namespace GameServer
{
    public static partial class Messages
    {
        // 频道里的一句：VIP 标志、说话人、内容
        public static ByteArray Chat(int cmd, Character from, string text)
        {
            ByteArray ba = New(cmd);
            ba.writeInt(0);                 // 不是 VIP
            WriteString(ba, from.Name);
            WriteString(ba, text);
            return ba;
        }

        public static ByteArray Text(int cmd, string text)
        {
            ByteArray ba = New(cmd);
            WriteString(ba, text);
            return ba;
        }
    }
}
