// Stand-in for the game server's world state: the friend lists.
using System.Collections.Generic;

namespace GameServer
{
    public partial class GameWorld
    {
        // 100 成功；101 没有这个角色（或是自己）；102 关系不对，或删除不在名单上的人
        public int ChangeFriend(Character chr, string name, int title)
        {
            lock (mLock)
            {
                if (title != 100 && title != 50 && title != 20 && title != -1)
                {
                    return 102;
                }
                if (title == -1)
                {
                    return chr.Friends.Remove(name) ? 100 : 102;
                }
                if (name == chr.Name || characterNamed(name) == null)
                {
                    return 101;
                }
                chr.Friends[name] = title;
                return 100;
            }
        }

        public List<KeyValuePair<string, int>> FriendsOf(Character chr)
        {
            lock (mLock)
            {
                return new List<KeyValuePair<string, int>>(chr.Friends);
            }
        }

        public Character Find(string name)
        {
            lock (mLock)
            {
                return characterNamed(name);
            }
        }
    }
}
