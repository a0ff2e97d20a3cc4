// Stand-in for the game server's operator side of the world: a message to everyone in the world, a connection dropped.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
    public partial class GameWorld
    {
        // 发给世界里的每个玩家，返回人数
        public int SendAll(ByteArray msg)
        {
            lock (mLock)
            {
                foreach (GameConnection conn in mInGame.Keys)
                {
                    conn.Send(msg);
                }
                return mInGame.Count;
            }
        }

        // 断开这个角色的连接：reason 为 null 时如同网络断了，否则先告诉他会话被关闭的原因；角色不在世界里时 false
        public bool Drop(string name, string reason)
        {
            GameConnection drop = null;
            lock (mLock)
            {
                foreach (KeyValuePair<GameConnection, Character> p in mInGame)
                {
                    if (p.Value.Name == name)
                    {
                        drop = p.Key;
                    }
                }
            }
            if (drop != null)
            {
                if (reason != null)
                {
                    drop.Send(Messages.SessionClosed(reason));
                }
                drop.Close();
            }
            return drop != null;
        }
    }
}
