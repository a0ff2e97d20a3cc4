// Stand-in for the game server's message layouts about maps and other players: which map leads to which
// (netNotifyMiniMapConn), InfoPlayer's answer (netResInfoPlayer).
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

        // 属性：AC、MAC、DC、MC、SC 的下限与上限（攻击按职业），准确、敏捷；主角和 InfoPlayer 都这样写
        public static void WriteAttributes(ByteArray ba, Character chr)
        {
            ba.writeInt(0);                 // AC
            ba.writeInt(0);
            ba.writeInt(0);                 // MAC
            ba.writeInt(0);
            for (int job = 100; job <= 102; job++)  // DC MC SC
            {
                ba.writeInt(chr.Job == job ? chr.AttackMin : 0);
                ba.writeInt(chr.Job == job ? chr.AttackMax : 0);
            }
            ba.writeInt(5 + chr.Level);     // 准确
            ba.writeInt(chr.Level);         // 敏捷
        }

        public static ByteArray InfoPlayer(Character chr)
        {
            ByteArray ba = New(InterCommand.RES_INFO_PLAYER);
            ba.writeUnsignedInt(chr.Id);
            WriteString(ba, chr.Name);
            WriteString(ba, "");            // 行会
            ba.writeInt(0);                 // 行会职位
            WriteString(ba, "");            // 国家
            ba.writeInt(chr.Gender);
            ba.writeInt(chr.GameMoney);
            ba.writeInt(0);                 // 转生
            ba.writeInt(0);                 // VIP
            ba.writeInt(chr.Job);
            ba.writeInt(0);                 // 幸运
            ba.writeInt(chr.MaxHp);
            ba.writeInt(chr.MaxMp);
            WriteAttributes(ba, chr);       // AC MAC DC MC SC 准确 敏捷
            ba.writeInt(0);                 // 时装等级、元神等级、装备到期提示
            ba.writeInt(0);
            ba.writeInt(0);
            ba.writeInt(chr.Level);
            ba.writeInt(chr.MaxHp + chr.MaxMp + chr.AttackMax * 10);    // 战斗力
            return ba;
        }
    }
}
