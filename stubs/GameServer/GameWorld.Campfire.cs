// Stand-in for the game server's campfire (the NPC 火堆 and its script window 3, the client's Toast): warming by the
// fire gives exp each second while the warming time lasts; charcoal from the fire's shop lengthens the time, water
// poured gives points.
using System;
using InterMsg;

namespace GameServer
{
    public partial class GameWorld
    {
        public const string CAMPFIRE = "火堆";
        public const int CAMPFIRE_WINDOW = 3;       // UIMsgReceive 的 NPC_TALKWINDOW：窗口 3 是 Toast
        public const int FIRE_TIME = 600;           // 一个角色烤火的秒数
        public const int CHARCOAL_TIME = 60;        // 一块炭（小、中、大为 1、2、3 块）加的秒数
        private const int CHARCOAL = 10071;         // 小木炭（中、大在后）
        private const int WATER = 10074;            // 小桶水（中、大在后）
        private const int FIRE_ON = 0x400;          // Toast.setData：状态的第 10 位，在烤火

        // Toast 发来的键：100 走到火堆跟前、101 刷新、kaishi 开始 guanbi 停止烤火、jia?t 加小中大炭、jiao?s 泼小中大桶水
        public void Campfire(GameConnection conn, Character chr, MapObject fire, string key)
        {
            settleFire(chr);
            switch (key)
            {
                case FIRST_PAGE:
                    conn.Send(Messages.NpcTalk(fire, ""));      // 客户端记下这个 NPC（Toast 看主角离它多远），没有对话
                    break;
                case "kaishi":
                    if (chr.FireLeft == 0)
                    {
                        conn.Send(Messages.Alert("烤火时间已用完，加炭可以再烤"));
                    }
                    chr.FireOn = chr.FireLeft > 0;
                    chr.FireSince = DateTime.Now;
                    break;
                case "guanbi":
                    chr.FireOn = false;
                    break;
                case "jiaxt":
                case "jiazt":
                case "jiadt":
                case "jiaoxs":
                case "jiaozs":
                case "jiaods":
                    int size = "xzd".IndexOf(key[key.Length - 2]) + 1;     // 倒数第二个字母 x z d：小、中、大
                    int typeId = (key[3] == 'o' ? WATER : CHARCOAL) + size - 1;
                    if (!TakeItemType(chr, typeId, 1))
                    {
                        conn.Send(Messages.Alert("没有" + ItemTable.Find(typeId).Name));
                    }
                    else if (key[3] == 'o')
                    {
                        chr.FirePoints += size;
                    }
                    else
                    {
                        chr.FireLeft += size * CHARCOAL_TIME;
                    }
                    break;
            }
            conn.Send(Messages.NpcTalkWindow(fire, CAMPFIRE_WINDOW, 1, chr.FirePoints + "_" + chr.FireLeft + "_" + chr.FireExp + "?"
                + (chr.FireOn ? FIRE_ON : 0).ToString("X3") + "_"));
        }

        // 烤火到现在：每一秒得经验（等级那么多），烤火时间用完就停
        private void settleFire(Character chr)
        {
            if (!chr.FireOn)
            {
                return;
            }
            int seconds = Math.Min(chr.FireLeft, (int)(DateTime.Now - chr.FireSince).TotalSeconds);
            chr.FireSince = chr.FireSince.AddSeconds(seconds);
            chr.FireLeft -= seconds;
            chr.FireOn = chr.FireLeft > 0;
            if (seconds > 0)
            {
                chr.FireExp += seconds * chr.Level;
                gainExp(chr, seconds * chr.Level);
            }
        }
    }
}
