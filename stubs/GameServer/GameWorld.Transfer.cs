// Stand-in for the game server's NPCs that move a character: the transfer NPC's destinations (the transfer panel's
// links, TransferController) and the spirit tower's envoy (its window, SpriteTower, and the way in, "ry101"), from the
// move lines of data/npc.txt.
using System.Collections.Generic;

namespace GameServer
{
    public partial class GameWorld
    {
        public const int SPIRIT_TOWER_FLOORS = 50;      // 神识之塔的层数（SpriteTower 的进度条按 50 层画）
        private readonly Dictionary<string, string[]> mMoves = new Dictionary<string, string[]>();     // "NPC 键" → move NPC 键 地图 x y

        // NPC 对话里会把人送走的键：送到那张图的那一格；神识之塔的神使第一页是神识之塔的窗口（8）。处理了返回 true
        private bool npcMove(GameConnection conn, Character chr, MapObject npc, string key)
        {
            string[] move;
            if (mMoves.TryGetValue(npc.Name + " " + key, out move) && MapById(move[3]) != null)
            {
                changeMap(conn, chr, MapById(move[3]), int.Parse(move[4]), int.Parse(move[5]));
                return true;
            }
            if (npc.Name.Contains("神使") && key == FIRST_PAGE)
            {
                // 要进的层_层数_通关的层数（替身里没有塔里的战斗，没有通关的层）_元神等级?
                conn.Send(Messages.TalkWindow(8, 1, "1_" + SPIRIT_TOWER_FLOORS + "_0_" + chr.SpiritLevel + "?", npc.Id));
                return true;
            }
            return false;
        }
    }
}
