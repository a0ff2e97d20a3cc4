// Stand-in for the game server's answers to the guild, team and trade requests (GameWorld.Social and GameWorld.Trade keep the state).
using InterMsg;

namespace GameServer
{
    public partial class GameConnection
    {
        private const int LIST_GUILD = 0x3700;
        private const int GET_GUILD_INFO = 0x3710;
        private const int CREATE_GUILD = 0x3720;
        private const int JOIN_GUILD = 0x3730;
        private const int SET_GUILD_INFO = 0x3740;
        private const int LIST_GUILD_MEMBER = 0x3750;
        private const int CHANGE_GUILD_MEMBER_TITLE = 0x3780;
        private const int LEAVE_GUILD = 0x37B0;
        private const int DONATE = 0x3F83;
        private const int CREATE_GROUP = 0x3800;
        private const int LEAVE_GROUP = 0x3810;
        private const int JOIN_GROUP = 0x3820;
        private const int AGREE_JOIN_GROUP = 0x3830;
        private const int AGREE_INVITE_GROUP = 0x3850;
        private const int GROUP_SET_LEADER = 0x3860;
        private const int GROUP_KICK_MEMBER = 0x3880;
        private const int FAST_TEAM = 0x3FF3;
        private const int TRADE_INVITE = 0x3500;
        private const int AGREE_TRADE_INVITE = 0x3510;
        private const int CLOSE_TRADE = 0x3520;
        private const int TRADE_SUBMIT = 0x3530;
        private const int TRADE_ADD_GAME_MONEY = 0x3540;
        private const int TRADE_ADD_VCOIN = 0x3560;
        private const int TRADE_ADD_ITEM = 0x35A0;
        private const int INFO_PLAYER = 0x3290;

        // 查看别的玩家，行会、组队、交易的请求（进入游戏后）
        private void handleSocial(int cmd, ByteArray req)
        {
            GameWorld world = mHost.World;
            switch (cmd)
            {
                case LIST_GUILD:
                    Send(world.GuildList());
                    break;
                case GET_GUILD_INFO:
                    sendIf(world.GuildInfo(this, Messages.ReadString(req)));
                    break;
                case LIST_GUILD_MEMBER:
                    {
                        string name = Messages.ReadString(req);
                        sendIf(world.GuildMembers(name, req.readInt()));
                    }
                    break;
                case CREATE_GUILD:
                    world.CreateGuild(this, Messages.ReadString(req));
                    break;
                case JOIN_GUILD:
                    world.JoinGuild(this, Messages.ReadString(req));
                    break;
                case CHANGE_GUILD_MEMBER_TITLE:
                    {
                        string guild = Messages.ReadString(req);
                        string name = Messages.ReadString(req);
                        world.ChangeGuildTitle(this, guild, name, req.readInt());
                    }
                    break;
                case SET_GUILD_INFO:
                    {
                        string guild = Messages.ReadString(req);
                        string desp = Messages.ReadString(req);
                        world.SetGuildInfo(this, guild, desp, Messages.ReadString(req));
                    }
                    break;
                case DONATE:
                    world.Donate(this, req.readInt());
                    break;
                case LEAVE_GUILD:
                    world.LeaveGuild(this);
                    break;
                case CREATE_GROUP:
                    world.CreateGroup(this);
                    break;
                case FAST_TEAM:
                    world.InviteGroup(this, Messages.ReadString(req));
                    break;
                case AGREE_INVITE_GROUP:
                    {
                        string leader = Messages.ReadString(req);
                        world.AgreeInviteGroup(this, leader, req.readInt());
                    }
                    break;
                case JOIN_GROUP:
                    world.JoinGroup(this, req.readInt());
                    break;
                case AGREE_JOIN_GROUP:
                    world.AgreeJoinGroup(this, Messages.ReadString(req));
                    break;
                case GROUP_SET_LEADER:
                    world.GroupSetLeader(this, Messages.ReadString(req));
                    break;
                case GROUP_KICK_MEMBER:
                    world.GroupKickMember(this, Messages.ReadString(req));
                    break;
                case LEAVE_GROUP:
                    world.LeaveGroup(this);
                    break;
                case TRADE_INVITE:
                    world.TradeInvite(this, Messages.ReadString(req));
                    break;
                case AGREE_TRADE_INVITE:
                    world.AgreeTradeInvite(this, Messages.ReadString(req));
                    break;
                case TRADE_ADD_ITEM:
                    {
                        int pos = req.readInt();
                        world.TradeAddItem(this, pos, req.readInt());
                    }
                    break;
                case TRADE_ADD_GAME_MONEY:
                case TRADE_ADD_VCOIN:
                    world.TradeAddMoney(this, req.readInt(), cmd == TRADE_ADD_VCOIN);
                    break;
                case TRADE_SUBMIT:
                    world.TradeSubmit(this);
                    break;
                case CLOSE_TRADE:
                    world.CloseTrade(this);
                    break;
                case INFO_PLAYER:
                    world.InfoPlayer(this, Messages.ReadString(req));
                    break;
            }
        }

        private void sendIf(ByteArray msg)
        {
            if (msg != null)
            {
                Send(msg);
            }
        }
    }
}
