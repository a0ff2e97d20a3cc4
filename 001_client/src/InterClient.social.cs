/*
 * Keeps the guild list and the main character's guild and team state up to date from server
 * messages. mGuildList is keyed by guild name. Through guildOf, every guild message reuses the
 * InterGuild already stored under that name, so detail fields and member lists gathered from
 * different messages build up on one object. Team messages write into mMainCharacter. A later
 * state message edits the member dictionaries in place, and a full team message replaces them.
 * Events carry only a name or null, so listeners read the data back from the client.
 */
using System.Collections.Generic;

namespace InterMsg
{
    public partial class InterClient
    {
        #region 行会
        // 行会列表：mGuildList 只留列表里的行会，已取到的成员名单留着
        private void netResListGuild(ByteArray msg)
        {
            int count = msg.readInt();
            // A fresh dictionary is built and swapped in whole, so guilds missing from the list
            // are dropped; for duplicate names the last entry wins.
            Dictionary<string, InterGuild> list = new Dictionary<string, InterGuild>();
            for (int i = 0; i < count; i++)
            {
                InterGuild guild = readGuild(msg);
                list[guild.mName] = guild;
            }
            mGuildList = list;
            InterClientEvent.Call_LIST_GUILD(null);
        }

        // 一个行会的详情（我的行会）
        private void netResGetGuildInfo(ByteArray msg)
        {
            InterGuild guild = readGuild(msg);
            // These extra detail fields follow the common fields that readGuild has just read, in
            // this exact order.
            guild.IsKingGuild = msg.readInt();
            guild.mMydonation = msg.readInt();
            guild.mDesp = readString(msg);
            guild.mNotice = readString(msg);
            // The guild is stored even if it was not in the last list, which adds it to
            // mGuildList.
            mGuildList[guild.mName] = guild;
            InterClientEvent.Call_GET_GUILD_INFO(guild.mName);
        }

        // 成员名单：list_type 101 正式成员，100 申请中的
        private void netResListGuildMember(ByteArray msg)
        {
            // An unknown guild name yields a new object, which is added to mGuildList at the end
            // of this method.
            InterGuild guild = guildOf(readString(msg));
            int listType = msg.readInt();
            int count = msg.readInt();
            Dictionary<object, object> members = new Dictionary<object, object>();
            for (int i = 0; i < count; i++)
            {
                Dictionary<object, object> member = new Dictionary<object, object>();
                member.Add("nick_name", readString(msg));
                member.Add("level", msg.readInt());
                member.Add("rebornlevel", msg.readInt());
                member.Add("job", msg.readInt());
                member.Add("gender", msg.readInt());
                member.Add("title", msg.readInt());
                member.Add("donation", msg.readInt());
                member.Add("lasttime", msg.readInt());
                // Members are keyed by nick_name, so a repeated name keeps only the last entry.
                members[member["nick_name"]] = member;
            }
            // Only 100 counts as the applicant list; 101 and any other value replace the real
            // member list.
            if (listType == 100)
            {
                guild.mEnteringMembers = members;
            }
            else
            {
                guild.mRealMembers = members;
            }
            mGuildList[guild.mName] = guild;
            InterClientEvent.Call_LIST_GUILD_MEMBER(guild.mName);
        }

        // 主角的行会、职位（101 申请中 102 会员 200 长老 1000 会长）和捐献
        private void netNotifyGuildInfo(ByteArray msg)
        {
            mMainCharacter.mGuildName = readString(msg);
            mMainCharacter.mGuildTitle = msg.readInt();
            mMainCharacter.GuildDonation = msg.readInt();
            mMainCharacter.MemberDonation = msg.readInt();
            InterClientEvent.Call_GUILD_INFO(null);
        }

        // 行会名、会长、等级、繁荣度、人数、人数上限
        private InterGuild readGuild(ByteArray msg)
        {
            // The list and info messages both use this common field order, which starts with the
            // name.
            InterGuild guild = guildOf(readString(msg));
            guild.mMasterName = readString(msg);
            guild.mLevel = msg.readInt();
            guild.mDonation = msg.readInt();
            guild.mMemberNumber = msg.readInt();
            guild.Member_Max = msg.readInt();
            return guild;
        }

        private InterGuild guildOf(string name)
        {
            InterGuild guild;
            // A new object is not stored here; each caller stores it, so a lookup alone never adds
            // a guild.
            if (!mGuildList.TryGetValue(name, out guild))
            {
                guild = new InterGuild();
                guild.mName = name;
            }
            return guild;
        }
        #endregion

        #region 组队
        // 主角的队伍：队伍号（0 无队伍）、队长、成员
        private void netNotifyGroupInfo(ByteArray msg)
        {
            int groupId = msg.readInt();
            string leader = readString(msg);
            int count = msg.readInt();
            // A full team message builds new member dictionaries, so any "state" values set by
            // netNotifyGroupInfoState are lost until the next state message.
            List<Dictionary<object, object>> members = new List<Dictionary<object, object>>();
            for (int i = 0; i < count; i++)
            {
                Dictionary<object, object> member = new Dictionary<object, object>();
                member.Add("name", readString(msg));
                member.Add("levels", msg.readInt());
                member.Add("rebornlevel", msg.readInt());
                member.Add("jobs", msg.readInt());
                member.Add("genders", msg.readInt());
                member.Add("vips", msg.readInt());
                members.Add(member);
            }
            mMainCharacter.mGroupID = groupId;
            mMainCharacter.mGroupLeader = leader;
            mMainCharacter.mGroupMembers = members;
            InterClientEvent.Call_GROUP_INFO(null);
        }

        // 一个队员的状态：名字和在线与否。Team.setStaData 读队员的 state，101 显示在线、别的都显示离线：取最直白的读法，101 在线、100 离线
        private void netNotifyGroupInfoState(ByteArray msg)
        {
            string name = readString(msg);
            int state = msg.readInt();
            // Every member with that name is updated; for an unknown name nothing changes, but the
            // event still fires.
            foreach (Dictionary<object, object> member in mMainCharacter.mGroupMembers)
            {
                if ((string)member["name"] == name)
                {
                    // Adds a "state" key that the team message never writes, so readers must allow
                    // it to be missing until the first state message arrives.
                    member["state"] = state;
                }
            }
            InterClientEvent.Call_GROUP_INFO_STATE(name);
        }
        #endregion
    }
}
