// Stand-in for the game server's character records: what guilds, teams and trades keep of a character.
namespace GameServer
{
    public partial class Character
    {
        public string GuildName = "";
        public int GuildTitle;              // 101 申请中 102 会员 200 长老 1000 会长
        public int MemberDonation;          // 对行会的捐献
        public int LastLogin;               // 最近登录（Unix 秒）
        public Group Group;
        public int GroupInvite;             // 邀请他入的队伍
        public Trade Trade;
        public string TradeInviter;         // 邀请他交易的人
    }
}
