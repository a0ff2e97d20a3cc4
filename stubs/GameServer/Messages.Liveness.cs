// Stand-in for the game server's messages of the liveness and the offline hook.
using InterMsg;

namespace GameServer
{
    public static partial class Messages
    {
        // 活跃度变化（netNotifyActivityLevel）：哪件事、加了多少、今天的活跃度、这件事做了几次
        public static ByteArray ActivityLevel(string addtype, int addpoint, int allpoint, int addCnt)
        {
            ByteArray ba = New(InterCommand.NOTIFY_ACTIVITY_LEVEL);
            WriteString(ba, addtype);
            ba.writeInt(addpoint);
            ba.writeInt(allpoint);
            ba.writeInt(addCnt);
            return ba;
        }

        // 离线经验（netNotifyOfflineExpInfo）：离线秒数、有效秒数、有效的上限、经验、一倍（免费）、双倍、四倍的金币
        public static ByteArray OfflineExpInfo(int time, int valid, int validMax, int exp, int price2, int price4)
        {
            ByteArray ba = New(InterCommand.NOTIFY_OFFLINE_EXP_INFO);
            ba.writeInt(time);
            ba.writeInt(valid);
            ba.writeInt(validMax);
            ba.writeInt(exp);
            ba.writeInt(0);
            ba.writeInt(price2);
            ba.writeInt(price4);
            return ba;
        }
    }
}
