// Stand-in for the game server's message layouts of guilds and teams, as the client's handlers read them.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
    public static partial class Messages
    {
        public static ByteArray GuildList(List<Guild> guilds)
        {
            ByteArray ba = New(InterCommand.RES_LIST_GUILD);
            ba.writeInt(guilds.Count);
            foreach (Guild guild in guilds)
            {
                writeGuild(ba, guild);
            }
            return ba;
        }

        // 行会名、会长、等级、繁荣度、人数、人数上限
        private static void writeGuild(ByteArray ba, Guild guild)
        {
            WriteString(ba, guild.Name);
            WriteString(ba, guild.Master != null ? guild.Master.Name : "");
            ba.writeInt(guild.Level);
            ba.writeInt(guild.Donation);
            ba.writeInt(guild.MemberNumber);
            ba.writeInt(Guild.MEMBER_MAX);
        }

        // 行会详情；我的贡献是问的人自己的
        public static ByteArray GuildInfo(Guild guild, Character asker)
        {
            ByteArray ba = New(InterCommand.RES_GET_GUILD_INFO);
            writeGuild(ba, guild);
            ba.writeInt(0);                 // 没有占领皇城
            ba.writeInt(asker.GuildName == guild.Name ? asker.MemberDonation : 0);
            WriteString(ba, guild.Desp);
            WriteString(ba, guild.Notice);
            return ba;
        }

        public static ByteArray GuildMembers(string guildName, int listType, List<Character> members)
        {
            ByteArray ba = New(InterCommand.RES_LIST_GUILD_MEMBER);
            WriteString(ba, guildName);
            ba.writeInt(listType);
            ba.writeInt(members.Count);
            foreach (Character chr in members)
            {
                WriteString(ba, chr.Name);
                ba.writeInt(chr.Level);
                ba.writeInt(0);             // 转生
                ba.writeInt(chr.Job);
                ba.writeInt(chr.Gender);
                ba.writeInt(chr.GuildTitle);
                ba.writeInt(chr.MemberDonation);
                ba.writeInt(chr.LastLogin);
            }
            return ba;
        }

        // 主角的行会、职位、行会繁荣度和自己的贡献
        public static ByteArray MainGuildInfo(Character chr, Guild guild)
        {
            ByteArray ba = New(InterCommand.NOTIFY_GUILD_INFO);
            WriteString(ba, chr.GuildName);
            ba.writeInt(chr.GuildTitle);
            ba.writeInt(guild != null ? guild.Donation : 0);
            ba.writeInt(chr.MemberDonation);
            return ba;
        }

        // 队伍：不在线的队员等级、职业、性别都是 0（界面上显示离线）；group 为空是没有队伍
        public static ByteArray GroupInfo(Group group, Dictionary<GameConnection, Character> online)
        {
            ByteArray ba = New(InterCommand.NOTIFY_GROUP_INFO);
            ba.writeInt(group != null ? group.Id : 0);
            WriteString(ba, group != null ? group.Leader.Name : "");
            ba.writeInt(group != null ? group.Members.Count : 0);
            for (int i = 0; group != null && i < group.Members.Count; i++)
            {
                Character chr = group.Members[i];
                bool on = online.ContainsValue(chr);
                WriteString(ba, chr.Name);
                ba.writeInt(on ? chr.Level : 0);
                ba.writeInt(0);             // 转生
                ba.writeInt(on ? chr.Job : 0);
                ba.writeInt(on ? chr.Gender : 0);
                ba.writeInt(0);             // VIP
            }
            return ba;
        }

        public static ByteArray InviteGroup(string leader, int groupId)
        {
            ByteArray ba = New(InterCommand.NOTIFY_INVITE_GROUP_TO_MEMBER);
            WriteString(ba, leader);
            ba.writeInt(groupId);
            return ba;
        }

        public static ByteArray JoinGroupToLeader(string name)
        {
            ByteArray ba = New(InterCommand.NOTIFY_JOIN_GROUP_TO_LEADER);
            WriteString(ba, name);
            return ba;
        }

        // 队员上线、离线：名字和状态（101 在线，100 离线）
        public static ByteArray GroupInfoState(string name, int state)
        {
            ByteArray ba = New(InterCommand.NOTIFY_GROUP_INFO_STATE);
            WriteString(ba, name);
            ba.writeInt(state);
            return ba;
        }

        // 查看别的玩家：他的名字、行会、性别、金币、职业、血蓝上限、身上装备加起来的属性、等级、战斗力
        public static ByteArray InfoPlayer(Character chr, int[] attr)
        {
            ByteArray ba = New(InterCommand.RES_INFO_PLAYER);
            ba.writeUnsignedInt(chr.Id);
            WriteString(ba, chr.Name);
            WriteString(ba, chr.GuildName);
            ba.writeInt(chr.GuildTitle);
            WriteString(ba, "");            // 国家
            ba.writeInt(chr.Gender);
            ba.writeInt(chr.GameMoney);
            ba.writeInt(chr.RebornLevel);
            ba.writeInt(0);                 // VIP
            ba.writeInt(chr.Job);
            ba.writeInt(0);                 // 幸运
            ba.writeInt(chr.MaxHp);
            ba.writeInt(chr.MaxMp);
            for (int i = 0; i < 10; i++)    // AC MAC DC MC SC 的下限和上限
            {
                ba.writeInt(attr[i]);
            }
            ba.writeInt(5 + chr.Level);     // 准确、敏捷
            ba.writeInt(chr.Level);
            ba.writeInt(0);                 // 时装等级、元神等级、装备剩余时间提示
            ba.writeInt(0);
            ba.writeInt(0);
            ba.writeInt(chr.Level);
            ba.writeInt(chr.MaxHp + chr.MaxMp + chr.AttackMax * 10 + attr[10]);
            return ba;
        }

        // 别的玩家身上的一件装备（查看他时）：同背包格子的样子，前面是他的编号，没有有效期两项
        public static ByteArray InfoItem(uint id, Item item, ItemDef def)
        {
            ByteArray ba = New(InterCommand.NOTIFY_INFO_ITEM_CHANGE);
            ba.writeUnsignedInt(id);
            byte[] change = ItemChange(item.Position, item, def).bytes;
            for (int i = 2; i < change.Length; i++)
            {
                if (i < 2 + 4 * 5 || i >= 2 + 4 * 7)     // 位置、类型、子类型、耐久两项之后跳过有效期、剩余时间
                {
                    ba.writeByte(change[i]);
                }
            }
            return ba;
        }
    }
}
