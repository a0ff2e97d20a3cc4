// Stand-in for the game server's message layouts: each server → client message as the client's net* handler reads it.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
    public static partial class Messages
    {
        public static ByteArray New(int cmd)
        {
            ByteArray ba = new ByteArray();
            ba.endian = Endian.LITTLE_ENDIAN;
            ba.writeShort(cmd);
            return ba;
        }

        // 字符串：UTF-8 加一个 0 字节（InterClient.writeString/readString）
        public static void WriteString(ByteArray ba, string str)
        {
            ba.writeMultiByte(str ?? "", "utf-8");
            ba.writeByte(0);
        }

        public static string ReadString(ByteArray ba)
        {
            int start = ba.position;
            while (ba.readByte() != 0)
            {
            }
            int count = ba.position - start - 1;
            ba.position = start;
            string str = ba.readMultiByte(count, "utf-8");
            ba.readByte();
            return str;
        }

        public static ByteArray Result(int cmd, int result)
        {
            ByteArray ba = New(cmd);
            ba.writeInt(result);
            return ba;
        }

        public static ByteArray CharacterList(List<Character> chars)
        {
            ByteArray ba = New(InterCommand.RES_LIST_CHARACTER);
            ba.writeInt(chars.Count);
            foreach (Character chr in chars)
            {
                WriteString(ba, chr.Name);
                ba.writeInt(chr.Job);
                ba.writeInt(chr.Gender);
                ba.writeInt(chr.Level);
            }
            return ba;
        }

        public static ByteArray MainCharacter(Character chr)
        {
            ByteArray ba = New(InterCommand.NOTIFY_MAIN_CHARACTER);
            ba.writeUnsignedInt(chr.Id);
            ba.writeInt(501);
            WriteString(ba, chr.Name);
            ba.writeInt(chr.Job);
            ba.writeInt(chr.Gender);
            ba.writeInt(chr.Level);
            ba.writeInt(0);                 // 转生
            ba.writeInt(chr.X);
            ba.writeInt(chr.Y);
            ba.writeInt(chr.Dir);
            ba.writeInt(chr.Hp);
            ba.writeInt(chr.MaxHp);
            ba.writeInt(chr.Mp);
            ba.writeInt(chr.MaxMp);
            ba.writeInt(chr.Exp);
            ba.writeInt(chr.ExpNext);
            ba.writeInt(chr.GameMoney);
            ba.writeInt(0);                 // 绑定金币
            ba.writeInt(0);                 // 元宝：不从付费来
            ba.writeInt(0);                 // 绑定元宝
            WriteAttributes(ba, chr);       // AC MAC DC MC SC 准确 敏捷
            ba.writeInt(chr.MaxHp + chr.MaxMp + chr.AttackMax * 10);    // 战斗力
            ba.writeInt(0);                 // 衣服、武器、翅膀：身上没有装备；坐骑（它的资源号）；特效、装备特效
            ba.writeInt(0);
            ba.writeInt(0);
            ba.writeInt(chr.MountPhase);
            ba.writeInt(0);
            ba.writeInt(0);
            ba.writeInt(0);                 // VIP
            ba.writeInt(100);               // 攻击模式：全体
            ba.writeInt(0);                 // PK 值
            ba.writeInt(0);                 // 背包、仓库加格
            ba.writeInt(0);
            ba.writeInt(0);                 // 计时误差
            WriteString(ba, chr.GuildName); // 行会
            WriteSkills(ba, chr);
            return ba;
        }

        public static ByteArray MapEnter(MapData map, Character chr)
        {
            ByteArray ba = New(InterCommand.NOTIFY_MAP_ENTER);
            WriteString(ba, map.Id);
            WriteString(ba, map.File);
            WriteString(ba, map.Name);
            ba.writeInt(-1);                // 小地图编号：无
            ba.writeInt(0);                 // 遮罩
            ba.writeInt(0);                 // 天气
            ba.writeInt(0);                 // 可穿怪、穿人
            ba.writeInt(0);
            ba.writeInt(0);                 // PK 禁止、允许，自动复活，禁骑
            ba.writeInt(0);
            ba.writeInt(0);
            ba.writeInt(0);
            ba.writeInt(chr.X);
            ba.writeInt(chr.Y);
            ba.writeInt(chr.Dir);
            ba.writeInt(map.Npcs.Count);
            foreach (MapObject npc in map.Npcs)
            {
                WriteString(ba, npc.Name);
                WriteString(ba, npc.Name);
                WriteString(ba, "");
                ba.writeInt(npc.X);
                ba.writeInt(npc.Y);
            }
            return ba;
        }

        public static ByteArray MapConn(MapConn conn)
        {
            ByteArray ba = New(InterCommand.NOTIFY_MAP_CONN);
            ba.writeInt(conn.X);
            ba.writeInt(conn.Y);
            WriteString(ba, conn.DesMapId);
            WriteString(ba, conn.DesMapName);
            ba.writeInt(conn.DesX);
            ba.writeInt(conn.DesY);
            ba.writeInt(conn.Size);
            return ba;
        }

        public static ByteArray SafeArea(int[] area)
        {
            ByteArray ba = New(InterCommand.NOTIFY_MAP_SAFEAREA);
            ba.writeInt(area[0]);
            ba.writeInt(area[1]);
            ba.writeInt(area[2]);
            return ba;
        }

        public static ByteArray Meet(MapObject obj)
        {
            return Meet(obj.Id, obj.Type, obj.Name, obj.X, obj.Y, obj.Dir, obj.Level, 0, 0, obj.Hp, obj.MaxHp, 0, 0);
        }

        public static ByteArray Meet(Character chr)
        {
            return Meet(chr.Id, 501, chr.Name, chr.X, chr.Y, chr.Dir, chr.Level, chr.Job, chr.Gender, chr.Hp, chr.MaxHp, chr.Mp, chr.MaxMp);
        }

        private static ByteArray Meet(uint id, int type, string name, int x, int y, int dir, int level, int job, int gender,
            int hp, int maxHp, int mp, int maxMp, int cloth = 0)
        {
            ByteArray ba = New(InterCommand.NOTIFY_MAP_MEET);
            ba.writeUnsignedInt(id);
            ba.writeInt(type);
            WriteString(ba, name);
            ba.writeInt(x);
            ba.writeInt(y);
            ba.writeInt(dir);
            ba.writeInt(hp > 0 || maxHp == 0 ? 0 : 1);     // 死亡
            ba.writeInt(level);
            ba.writeInt(job);
            ba.writeInt(gender);
            ba.writeInt(hp);
            ba.writeInt(maxHp);
            ba.writeInt(mp);
            ba.writeInt(maxMp);
            ba.writeInt(cloth);             // 衣服（地上的物品：它的编号）、武器、翅膀、坐骑、特效
            ba.writeInt(0);
            ba.writeInt(0);
            ba.writeInt(0);
            ba.writeInt(0);
            ba.writeInt(0xFFFFFF);          // 名字颜色
            WriteString(ba, "");            // 行会
            return ba;
        }

        public static ByteArray Bye(uint id)
        {
            ByteArray ba = New(InterCommand.NOTIFY_MAP_BYE);
            ba.writeUnsignedInt(id);
            return ba;
        }

        // 别人走、跑：NOTIFY_WALK / NOTIFY_RUN
        public static ByteArray Move(int cmd, Character chr)
        {
            ByteArray ba = New(cmd);
            ba.writeUnsignedInt(chr.Id);
            ba.writeInt(chr.X);
            ba.writeInt(chr.Y);
            ba.writeInt(chr.Dir);
            return ba;
        }

        // 主角走、跑的回应：0 成功，1 被拒绝；带服务器上的位置
        public static ByteArray MoveResult(int cmd, bool ok, int step, Character chr)
        {
            ByteArray ba = New(cmd);
            ba.writeInt(ok ? 0 : 1);
            ba.writeInt(step);
            ba.writeInt(chr.X);
            ba.writeInt(chr.Y);
            ba.writeInt(chr.Dir);
            return ba;
        }

        public static ByteArray Turn(Character chr)
        {
            ByteArray ba = New(InterCommand.NOTIFY_TURN);
            ba.writeUnsignedInt(chr.Id);
            ba.writeInt(chr.Dir);
            return ba;
        }

        public static ByteArray HpMp(Character chr, int hpChange)
        {
            ByteArray ba = New(InterCommand.NOTIFY_HPMP_CHANGE);
            ba.writeUnsignedInt(chr.Id);
            ba.writeInt(chr.Hp);
            ba.writeInt(chr.MaxHp);
            ba.writeInt(chr.Mp);
            ba.writeInt(chr.MaxMp);
            ba.writeInt(hpChange);
            return ba;
        }
    }
}
