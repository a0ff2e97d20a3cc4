// Stand-in for the game server's notice messages, each as the client's handler reads it.
using InterMsg;

namespace GameServer
{
    public static partial class Messages
    {
        // 黑板（netNotifyBlackBoard）：flags、标题、内容；内容为空时客户端关掉黑板
        public static ByteArray BlackBoard(string text)
        {
            ByteArray ba = New(InterCommand.NOTIFY_BLACK_BOARD);
            ba.writeInt(0);
            WriteString(ba, "");
            WriteString(ba, text);
            return ba;
        }

        // 活动提示（netNotifyAlert）：lv 1 上主界面的消息栏和聊天栏，flags 0
        public static ByteArray Alert(string text)
        {
            ByteArray ba = New(InterCommand.NOTIFY_ALERT);
            ba.writeInt(1);
            ba.writeInt(0);
            WriteString(ba, text);
            return ba;
        }

        // 会话被关闭（netNotifySessionClosed）：原因
        public static ByteArray SessionClosed(string reason)
        {
            ByteArray ba = New(InterCommand.NOTIFY_SESSION_CLOSED);
            WriteString(ba, reason);
            return ba;
        }

        // 防沉迷（netNotifyChinaLimitLv）：收益等级、累计在线秒数、提示
        public static ByteArray ChinaLimit(int level, int seconds, string text)
        {
            ByteArray ba = New(InterCommand.NOTIFY_CHINA_LIMIT_LV);
            ba.writeInt(level);
            ba.writeInt(seconds);
            WriteString(ba, text);
            return ba;
        }

        // 新功能（netNotifyNewFunction）：flag 0 将要开启 1 刚开启 2 已开启，功能名，提示（客户端按功能名显示）
        public static ByteArray NewFunction(int flag, string name)
        {
            ByteArray ba = New(InterCommand.NOTIFY_NEW_FUNCTION);
            ba.writeInt(flag);
            WriteString(ba, name);
            WriteString(ba, "");
            WriteString(ba, "");
            return ba;
        }
    }
}
