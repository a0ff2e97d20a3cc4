// Stand-in for the game server's messages of the daily activities: the lucky treasure's prizes and draws.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
    public static partial class Messages
    {
        // 寻宝的奖品（netNotifySecretParam）：秘境名，每一格 位置、物品编号、不显示（0 显示）、数量
        public static ByteArray SecretParam(string name, List<RechargeGift> prizes)
        {
            ByteArray ba = New(InterCommand.NOTIFY_SECRET_PARAM);
            WriteString(ba, name);
            ba.writeInt(prizes.Count);
            foreach (RechargeGift g in prizes)
            {
                ba.writeInt(g.Tier);
                ba.writeInt(g.Items[0, 0]);
                ba.writeInt(0);
                ba.writeInt(g.Items[0, 1]);
            }
            return ba;
        }

        // 寻宝的结果（netNotifySecretResult）：方式（1 一次，2 十次）、角色名、次数，每一个 物品编号、名字、转盘位置、数量
        public static ByteArray SecretResult(int sendType, string name, List<RechargeGift> drawn, GameWorld world)
        {
            ByteArray ba = New(InterCommand.NOTIFY_SECRET_RESULT);
            ba.writeInt(sendType);
            WriteString(ba, name);
            ba.writeInt(drawn.Count);
            ba.writeInt(drawn.Count);
            foreach (RechargeGift g in drawn)
            {
                ba.writeInt(g.Items[0, 0]);
                WriteString(ba, world.ItemName(g.Items[0, 0]));
                ba.writeInt(g.Tier);
                ba.writeInt(g.Items[0, 1]);
            }
            return ba;
        }

        // 开启的活动（netNotifyEnableWindow）：1 开启，数量，没有动画，窗口号…
        public static ByteArray EnableWindow(List<int> windows)
        {
            ByteArray ba = New(InterCommand.NOTIFY_ENABLE_WINDOW);
            ba.writeInt(1);
            ba.writeInt(windows.Count);
            ba.writeInt(0);
            foreach (int w in windows)
            {
                ba.writeInt(w);
            }
            return ba;
        }

        // 倒计时（netNotifyCountDown）：还剩几秒、说明、窗口号
        public static ByteArray CountDown(int delay, string msg, int window)
        {
            ByteArray ba = New(InterCommand.NOTIFY_COUNT_DOWN);
            ba.writeInt(delay);
            WriteString(ba, msg);
            ba.writeInt(window);
            return ba;
        }
    }
}
