// Stand-in for the game server's friend lists: adding a character as friend, enemy or black-listed, deleting, and
// the lists with each one's online state, job and level.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
    public partial class GameConnection
    {
        private const int FRIEND_CHANGE = 0x3900;
        private const int FRIEND_FRESH = 0x3910;

        // 名字、关系（100 好友、50 仇人、20 黑名单、-1 删除）
        private void friendChange(ByteArray req, Character chr)
        {
            if (chr == null)
            {
                return;
            }
            string name = Messages.ReadString(req);
            int title = req.readInt();
            int result = mHost.World.ChangeFriend(chr, name, title);
            if (result != 100)
            {
                Send(Messages.Alert(result == 101 ? "没有这个角色：" + name : "不能这样改变关系：" + name));
                return;
            }
            Send(Messages.FriendChange(name, title, mHost.World.Find(name), mHost.World.Online(name) != null));
            Send(Messages.New(InterCommand.NOTIFY_FRIEND_FRESH));
        }

        private void friendFresh(Character chr)
        {
            if (chr == null)
            {
                return;
            }
            foreach (KeyValuePair<string, int> f in mHost.World.FriendsOf(chr))
            {
                Send(Messages.FriendChange(f.Key, f.Value, mHost.World.Find(f.Key), mHost.World.Online(f.Key) != null));
            }
            Send(Messages.New(InterCommand.NOTIFY_FRIEND_FRESH));
        }
    }
}
