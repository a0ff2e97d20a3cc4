// Stand-in for the game server's message layouts of VIP, recharge and the paid-gift panels (as the client's handlers read them).
using InterMsg;

namespace GameServer
{
    public static partial class Messages
    {
        // level: VIP 等级、这一级和下一级要的累计充值（GameWorld.VipLevel）
        public static ByteArray VipInfo(int[] level, string desp)
        {
            ByteArray ba = New(InterCommand.NOTIFY_VIP_INFO);
            ba.writeInt(level[0]);
            ba.writeInt(level[2]);
            ba.writeInt(level[1]);
            WriteString(ba, desp);
            return ba;
        }

        // cmd: NOTIFY_IF_VIP、NOTIFY_VIP_DRAW_STATUS、NOTIFY_HAVE_NO_VIP_PROPS、NOTIFY_VIP_CHANGE，都是一个整数
        public static ByteArray Int(int cmd, int value)
        {
            ByteArray ba = New(cmd);
            ba.writeInt(value);
            return ba;
        }

        // 脚本窗口：窗口号、对话号、内容；NPC 的窗口带 NPC 的编号（IconTalk 没有 NPC，srcid 为 0）
        public static ByteArray TalkWindow(int windowid, int talkid, string msg, uint srcid = 0)
        {
            ByteArray ba = New(InterCommand.NOTIFY_NPC_TALKWINDOW);
            ba.writeUnsignedInt(srcid);
            ba.writeInt(windowid);
            ba.writeInt(talkid);
            WriteString(ba, msg);
            return ba;
        }

        // 礼包面板的物品：类型、物品名（逗号分开）、状态
        public static ByteArray GiftList(int type, string names, int stat)
        {
            ByteArray ba = New(InterCommand.NOTIFY_SHOW_GIFT_LIST);
            ba.writeInt(type);
            WriteString(ba, names);
            ba.writeInt(stat);
            return ba;
        }

        // 礼包面板的提示：窗口（礼包类型）、提示、寻路坐标、物品名
        public static ByteArray HighFocus(int window, string txt)
        {
            ByteArray ba = New(InterCommand.NOTIFY_HIGH_FOCUS);
            ba.writeInt(window);
            WriteString(ba, txt);
            ba.writeInt(0);
            ba.writeInt(0);
            WriteString(ba, "");
            return ba;
        }
    }
}
