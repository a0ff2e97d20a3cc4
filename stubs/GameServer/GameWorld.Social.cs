// Stand-in for the game server's guilds and teams (trades: GameWorld.Trade): kept in memory, computed from the characters the world holds.
using System;
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
    public class Guild
    {
        public const int MEMBER_MAX = 40;
        public string Name;
        public string Desp = "";
        public string Notice = "";
        public int Level = 1;
        public int Donation;                // 繁荣度：捐献的总和
        public readonly List<Character> Members = new List<Character>();     // 申请的人也在里面（职位 101）

        public Character Master
        {
            get { return Members.Find(c => c.GuildTitle == 1000); }
        }

        public int MemberNumber
        {
            get { return Members.FindAll(c => c.GuildTitle != 101).Count; }
        }
    }

    public class Group
    {
        public int Id;
        public Character Leader;
        public readonly List<Character> Members = new List<Character>();
    }

    public partial class GameWorld
    {
        public const int DONATE_GOLD = 1000;       // 捐一次金币的数目，繁荣度同样增加

        private readonly Dictionary<string, Guild> mGuilds = new Dictionary<string, Guild>();
        private int mNextGroupId = 1;

        // 游戏管理员：设定角色等级；在线时告诉他新的属性
        public bool SetLevel(string name, int level)
        {
            lock (mLock)
            {
                Character chr = characterNamed(name);
                if (chr == null || level < 1)
                {
                    return false;
                }
                chr.Level = level;
                chr.Hp = chr.MaxHp;
                chr.Mp = chr.MaxMp;
                SendAttributes(chr);
                // 经验没变，新等级的升级经验变了：像升级时一样发经验（0），主界面的经验条写上新的数
                sendTo(chr, Messages.ExpChange(0));
                levelEffect(chr);
                return true;
            }
        }

        // 查看别的玩家：他的资料和身上的装备（装备的定义先给）
        public bool InfoPlayer(GameConnection conn, string name)
        {
            lock (mLock)
            {
                Character chr = characterNamed(name);
                if (chr == null)
                {
                    return false;
                }
                conn.Send(Messages.InfoPlayer(chr, chr.EquipAttr(ItemTable)));
                foreach (Item item in chr.Items.Values)
                {
                    ItemDef def = item.Position < 0 ? ItemTable.Find(item.TypeId) : null;
                    if (def != null)
                    {
                        conn.Send(Messages.ItemDesp(def));
                        conn.Send(Messages.InfoItem(chr.Id, item, def));
                    }
                }
                return true;
            }
        }

        // 进入游戏：他的行会职位和队伍，队友看到他在线；离开：队友看到他离线
        private void enterSocial(Character chr)
        {
            chr.LastLogin = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            sendGuildInfo(chr);
            if (chr.Group != null)
            {
                sendGroupInfo(chr.Group);
                sendGroupState(chr, 101);
            }
        }

        private void leftSocial(Character chr)
        {
            if (chr.Group != null)
            {
                sendGroupInfo(chr.Group);
                sendGroupState(chr, 100);
            }
            if (chr.Trade != null)
            {
                closeTrade(chr.Trade);
            }
        }

        public ByteArray GuildList()
        {
            lock (mLock)
            {
                return Messages.GuildList(new List<Guild>(mGuilds.Values));
            }
        }

        public ByteArray GuildInfo(GameConnection conn, string name)
        {
            lock (mLock)
            {
                Guild guild;
                return mGuilds.TryGetValue(name, out guild) ? Messages.GuildInfo(guild, mInGame[conn]) : null;
            }
        }

        public ByteArray GuildMembers(string name, int listType)
        {
            lock (mLock)
            {
                Guild guild;
                if (!mGuilds.TryGetValue(name, out guild))
                {
                    return null;
                }
                List<Character> members = guild.Members.FindAll(c => (c.GuildTitle == 101) == (listType == 100));
                return Messages.GuildMembers(guild.Name, listType, members);
            }
        }

        // 名字为空、已被占用，或已在行会里：不建
        public bool CreateGuild(GameConnection conn, string name)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                if (string.IsNullOrEmpty(name) || mGuilds.ContainsKey(name) || chr.GuildName != "")
                {
                    return false;
                }
                Guild guild = new Guild { Name = name };
                mGuilds.Add(name, guild);
                joinGuild(chr, guild, 1000);
                return true;
            }
        }

        // 申请加入：先是申请中（101），等会长或长老通过
        public bool JoinGuild(GameConnection conn, string name)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                Guild guild;
                if (!mGuilds.TryGetValue(name, out guild) || chr.GuildName != "")
                {
                    return false;
                }
                joinGuild(chr, guild, 101);
                return true;
            }
        }

        // dir 1 升一级（申请通过、会员升长老），0 降一级（长老降会员，会员、申请人出会），
        // 1000、200 把自己的会长、长老职位传给他（两人对换职位）。会长、长老才能做
        public bool ChangeGuildTitle(GameConnection conn, string guildName, string name, int dir)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                Guild guild;
                if (!mGuilds.TryGetValue(guildName, out guild) || chr.GuildName != guildName || chr.GuildTitle < 200)
                {
                    return false;
                }
                Character target = guild.Members.Find(c => c.Name == name);
                if (target == null || target == chr || target.GuildTitle >= chr.GuildTitle && dir < 200)
                {
                    return false;
                }
                if (dir == 1)
                {
                    target.GuildTitle = target.GuildTitle == 101 ? 102 : 200;
                }
                else if (dir == 0 && target.GuildTitle == 200)
                {
                    target.GuildTitle = 102;
                }
                else if (dir == 0)
                {
                    leaveGuild(target);
                }
                else if (dir == chr.GuildTitle && target.GuildTitle != 101)
                {
                    chr.GuildTitle = target.GuildTitle;
                    target.GuildTitle = dir;
                    sendGuildInfo(chr);
                }
                else
                {
                    return false;
                }
                sendGuildInfo(target);
                return true;
            }
        }

        // 会长改行会的介绍和公告
        public bool SetGuildInfo(GameConnection conn, string guildName, string desp, string notice)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                Guild guild;
                if (!mGuilds.TryGetValue(guildName, out guild) || chr.GuildName != guildName || chr.GuildTitle != 1000)
                {
                    return false;
                }
                guild.Desp = desp;
                guild.Notice = notice;
                return true;
            }
        }

        // 捐献（2 金币）：钱少了，行会繁荣度和自己的贡献多了
        public bool Donate(GameConnection conn, int type)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                Guild guild;
                if (type != 2 || chr.GuildTitle < 102 || !mGuilds.TryGetValue(chr.GuildName, out guild) || chr.GameMoney < DONATE_GOLD)
                {
                    return false;
                }
                AddMoney(chr, -DONATE_GOLD);
                guild.Donation += DONATE_GOLD;
                chr.MemberDonation += DONATE_GOLD;
                sendGuildInfo(chr);
                return true;
            }
        }

        // 退出行会（或撤回申请）；会长不能退
        public bool LeaveGuild(GameConnection conn)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                if (chr.GuildName == "" || chr.GuildTitle == 1000)
                {
                    return false;
                }
                leaveGuild(chr);
                sendGuildInfo(chr);
                return true;
            }
        }

        private void joinGuild(Character chr, Guild guild, int title)
        {
            chr.GuildName = guild.Name;
            chr.GuildTitle = title;
            chr.MemberDonation = 0;
            guild.Members.Add(chr);
            sendGuildInfo(chr);
        }

        private void leaveGuild(Character chr)
        {
            Guild guild;
            if (mGuilds.TryGetValue(chr.GuildName, out guild))
            {
                guild.Members.Remove(chr);
            }
            chr.GuildName = "";
            chr.GuildTitle = 0;
            chr.MemberDonation = 0;
        }

        private void sendGuildInfo(Character chr)
        {
            Guild guild;
            mGuilds.TryGetValue(chr.GuildName, out guild);
            sendTo(chr, Messages.MainGuildInfo(chr, guild));
        }

        // 发给这个角色，他在线时
        private void sendTo(Character chr, ByteArray msg)
        {
            GameConnection conn = connOf(chr);
            if (conn != null)
            {
                conn.Send(msg);
            }
        }

        // 组队
        public bool CreateGroup(GameConnection conn)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                if (chr.Group != null)
                {
                    return false;
                }
                newGroup(chr);
                return true;
            }
        }

        // 邀请别人（快速组队）：自己没有队伍就先建一个；不能邀请自己或已有队伍的人
        public bool InviteGroup(GameConnection conn, string name)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                Character target = characterNamed(name);
                GameConnection to = target != null ? connOf(target) : null;
                if (to == null || target == chr || target.Group != null || chr.Group != null && chr.Group.Leader != chr)
                {
                    return false;
                }
                Group group = chr.Group ?? newGroup(chr);
                target.GroupInvite = group.Id;
                to.Send(Messages.InviteGroup(chr.Name, group.Id));
                return true;
            }
        }

        // 被邀请的人同意（要有那一队的邀请）
        public bool AgreeInviteGroup(GameConnection conn, string leader, int groupId)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                Character lead = characterNamed(leader);
                if (chr.Group != null || lead == null || lead.Group == null || lead.Group.Id != groupId || lead.Group.Leader != lead
                    || chr.GroupInvite != groupId)
                {
                    return false;
                }
                chr.GroupInvite = 0;
                joinGroup(chr, lead.Group);
                return true;
            }
        }

        // 申请入队：告诉那一队的队长
        public bool JoinGroup(GameConnection conn, int groupId)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                Group group = groupOf(groupId);
                GameConnection to = group != null ? connOf(group.Leader) : null;
                if (chr.Group != null || to == null)
                {
                    return false;
                }
                to.Send(Messages.JoinGroupToLeader(chr.Name));
                return true;
            }
        }

        // 队长同意申请
        public bool AgreeJoinGroup(GameConnection conn, string name)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                Character target = characterNamed(name);
                if (chr.Group == null || chr.Group.Leader != chr || target == null || target.Group != null || connOf(target) == null)
                {
                    return false;
                }
                joinGroup(target, chr.Group);
                return true;
            }
        }

        public bool GroupSetLeader(GameConnection conn, string name)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                Character target = chr.Group != null ? chr.Group.Members.Find(c => c.Name == name) : null;
                if (target == null || chr.Group.Leader != chr)
                {
                    return false;
                }
                chr.Group.Leader = target;
                sendGroupInfo(chr.Group);
                return true;
            }
        }

        public bool GroupKickMember(GameConnection conn, string name)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                Character target = chr.Group != null ? chr.Group.Members.Find(c => c.Name == name) : null;
                if (target == null || target == chr || chr.Group.Leader != chr)
                {
                    return false;
                }
                leaveGroup(target);
                return true;
            }
        }

        // 离队：队长走了由下一个人当队长，没人了队伍就散了
        public bool LeaveGroup(GameConnection conn)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                if (chr.Group == null)
                {
                    return false;
                }
                leaveGroup(chr);
                return true;
            }
        }

        private Group newGroup(Character chr)
        {
            Group group = new Group { Id = mNextGroupId++, Leader = chr };
            joinGroup(chr, group);
            return group;
        }

        private void joinGroup(Character chr, Group group)
        {
            chr.Group = group;
            group.Members.Add(chr);
            sendGroupInfo(group);
        }

        private void leaveGroup(Character chr)
        {
            Group group = chr.Group;
            group.Members.Remove(chr);
            chr.Group = null;
            if (group.Leader == chr && group.Members.Count > 0)
            {
                group.Leader = group.Members[0];
            }
            sendGroupInfo(group);
            sendTo(chr, Messages.GroupInfo(null, mInGame));
        }

        private void sendGroupInfo(Group group)
        {
            foreach (Character member in group.Members)
            {
                sendTo(member, Messages.GroupInfo(group, mInGame));
            }
        }

        // 他的上线（101）、离线（100）告诉在线的队友
        private void sendGroupState(Character chr, int state)
        {
            foreach (Character member in chr.Group.Members)
            {
                sendTo(member, Messages.GroupInfoState(chr.Name, state));
            }
        }

        private Group groupOf(int id)
        {
            foreach (Character chr in mInGame.Values)
            {
                if (chr.Group != null && chr.Group.Id == id)
                {
                    return chr.Group;
                }
            }
            return null;
        }
    }
}
