// Stand-in for the game server's message layouts: NPC talk, script windows, tasks, NPC shops and the mall.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
    public static partial class Messages
    {
        public static ByteArray NpcTalk(MapObject npc, string html)
        {
            ByteArray ba = New(InterCommand.NOTIFY_NPC_TALK);
            ba.writeUnsignedInt(npc.Id);
            ba.writeInt(0);                 // flags
            ba.writeInt(0);                 // param
            WriteString(ba, npc.Name);
            WriteString(ba, html);
            return ba;
        }

        // NPC 的脚本窗口（火堆的 Toast 为窗口 3）：NPC、窗口号、对话号、内容
        public static ByteArray NpcTalkWindow(MapObject npc, int windowid, int talkid, string msg)
        {
            ByteArray ba = New(InterCommand.NOTIFY_NPC_TALKWINDOW);
            ba.writeUnsignedInt(npc.Id);
            ba.writeInt(windowid);
            ba.writeInt(talkid);
            WriteString(ba, msg);
            return ba;
        }

        // 任务变化：描述为空表示任务已完成
        public static ByteArray TaskChange(NpcTask task, int state, int count, string desp)
        {
            ByteArray ba = New(InterCommand.NOTIFY_TASK_CHANGE);
            ba.writeInt(task.Id);
            ba.writeInt(state);             // 0 进行中 1 可以交
            ba.writeInt(count);
            ba.writeInt(task.Count);
            ba.writeInt(0);
            ba.writeInt(0);
            WriteString(ba, task.Name);
            WriteString(ba, desp);
            return ba;
        }

        // NPC 头顶的标记：1 感叹号（有任务可接），2 问号（有任务在这里交），0 没有
        public static ByteArray NpcShowFlags(uint npcId, int flags)
        {
            ByteArray ba = New(InterCommand.NOTIFY_NPC_SHOW_FLAGS);
            ba.writeUnsignedInt(npcId);
            ba.writeInt(flags);
            return ba;
        }

        // 商店的货物（NOTIFY_NPC_SHOP / RES_VCOIN_SHOP_LIST）：商店、页、每件货物
        public static ByteArray Shop(int cmd, uint shopId, int page, List<Goods> goods)
        {
            ByteArray ba = New(cmd);
            ba.writeUnsignedInt(shopId);
            ba.writeInt(page);
            ba.writeInt(goods.Count);
            for (int i = 0; i < goods.Count; i++)
            {
                ba.writeInt(i);             // pos
                ba.writeInt(i);             // good_id
                ba.writeInt(goods[i].TypeId);
                ba.writeInt(1);             // number
                ba.writeInt(goods[i].PriceType);
                ba.writeInt(goods[i].Price);
                ba.writeInt(goods[i].Price);    // 原价
                ba.writeInt(0);             // 限购
                ba.writeInt(0);
                ba.writeInt(0);
            }
            return ba;
        }
    }
}
