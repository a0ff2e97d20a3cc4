// Stand-in for the game server's message layouts of the friend lists, as netNotifyFriendChange reads them.
using InterMsg;

namespace GameServer
{
    public static partial class Messages
    {
        // 名字、关系、在线、职业、等级、转生（删除时关系为 -1，没有这个角色时其余为 0）
        public static ByteArray FriendChange(string name, int title, Character chr, bool online)
        {
            ByteArray ba = New(InterCommand.NOTIFY_FRIEND_CHANGE);
            WriteString(ba, name);
            ba.writeInt(title);
            ba.writeInt(online ? 1 : 0);
            ba.writeInt(chr != null ? chr.Job : 0);
            ba.writeInt(chr != null ? chr.Level : 0);
            ba.writeInt(0);
            return ba;
        }
    }
}
