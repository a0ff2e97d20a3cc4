// Stand-in for the game server's message layouts about maps: which map leads to which (netNotifyMiniMapConn), and
// the main character's attributes.
using InterMsg;

namespace GameServer
{
    public static partial class Messages
    {
        public static ByteArray MiniMapConn(string mapId, string desMapId)
        {
            ByteArray ba = New(InterCommand.NOTIFY_MINI_MAP_CONN);
            WriteString(ba, mapId);
            WriteString(ba, desMapId);
            return ba;
        }

        // 属性：AC、MAC、DC、MC、SC 的下限与上限（攻击按职业），准确、敏捷（主角资料）
        public static void WriteAttributes(ByteArray ba, Character chr)
        {
            ba.writeInt(0);                 // AC
            ba.writeInt(0);
            ba.writeInt(0);                 // MAC
            ba.writeInt(0);
            for (int job = InterJob.Warrior; job <= InterJob.Assacin; job++)  // DC MC SC
            {
                ba.writeInt(chr.Job == job ? chr.AttackMin : 0);
                ba.writeInt(chr.Job == job ? chr.AttackMax : 0);
            }
            ba.writeInt(5 + chr.Level);     // 准确
            ba.writeInt(chr.Level);         // 敏捷
        }
    }
}
