// Stand-in for the game server's answers about moving between maps and about other players: Fly (teleport) and InfoPlayer.
using InterMsg;

namespace GameServer
{
    public partial class GameConnection
    {
        private const int FLY = 0x3F91;

        // Fly(maptag, x, y, level, npcname, type)：传送成功时服务器发新地图（MapEnter 等），不成功不动
        private void fly(ByteArray req)
        {
            string mapId = Messages.ReadString(req);
            int x = req.readInt();
            int y = req.readInt();
            req.readInt();                      // level
            Messages.ReadString(req);           // npcname
            req.readInt();                      // type
            mHost.World.Fly(this, mapId, x, y);
        }
    }
}
