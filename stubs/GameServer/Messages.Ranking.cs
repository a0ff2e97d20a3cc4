// Stand-in for the game server's message layouts of the charts, as netResGetChartInfo reads them.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
    public static partial class Messages
    {
        public static ByteArray Chart(int type, int page, List<Character> chars)
        {
            ByteArray ba = New(InterCommand.RES_GET_CHART_INFO);
            ba.writeInt(type);
            ba.writeInt(page);
            ba.writeInt(chars.Count);
            foreach (Character chr in chars)
            {
                WriteString(ba, chr.Name);
                ba.writeInt(chr.Level);
                ba.writeInt(chr.Job);
                ba.writeInt(0);             // VIP
                ba.writeInt(0);             // 转生
                WriteString(ba, "");        // 行会
                ba.writeInt(GameWorld.ChartValue(type, chr));
            }
            return ba;
        }
    }
}
