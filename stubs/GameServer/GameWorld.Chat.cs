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

        // 聊天里的物品链接：背包 position 那一格的物品，按 ChatMessage.ItmeFilter 和 Chat.TransformItemTip 读的样子；没有物品时为空
        public string ItemLink(Character chr, int position)
        {
            lock (mLock)
            {
                Item item;
                ItemDef def;
                if (position < 0 || position >= Character.BAG_SIZE || !chr.Items.TryGetValue(position, out item) || (def = ItemTable.Find(item.TypeId)) == null)
                {
                    return "";
                }
                // 名字、位置、编号、幸运、耐久上限、耐久、标志、五项附加属性、保护、附加 HP/MP、子类、四颗宝石、暴击、洗炼两项、战斗力、品质
                return "<b><a href='event:local_tipitm_" + def.Name + "," + position + "," + item.TypeId + ",0," + item.DuraMax + "," + item.Dura + "," + item.Flags
                    + ",0,0,0,0,0,0,0,0,0,0,0,0,0,0,0,0," + def.Power + "," + def.Quality + "'>";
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
