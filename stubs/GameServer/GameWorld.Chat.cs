// Stand-in for the game server's world state, the part the chat channels and friend lists read: who is online.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
    public partial class GameWorld
    {
        // 在游戏里的这个名字的角色的连接，不在线为 null
        public GameConnection Connection(string name)
        {
            lock (mLock)
            {
                foreach (KeyValuePair<GameConnection, Character> p in mInGame)
                {
                    if (p.Value.Name == name)
                    {
                        return p.Key;
                    }
                }
                return null;
            }
        }

        // 发给除 conn 以外所有在游戏里的玩家（只有一张地图：普通频道和世界频道都到这些人）
        public void ToOthers(GameConnection conn, ByteArray msg)
        {
            lock (mLock)
            {
                sendOthers(conn, msg);
            }
        }
    }
}
