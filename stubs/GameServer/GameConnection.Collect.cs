// Stand-in for one client connection of the game server: collecting a plant.
using InterMsg;

namespace GameServer
{
    public partial class GameConnection
    {
        private const int COLLECT_PLANT = 0x32B0;

        // 采集没有回应消息（如拾取）：物品由 NOTIFY_ITEM_CHANGE 进背包，采集物由 NOTIFY_MAP_BYE 消失
        private void handleCollectPlant(Character chr, ByteArray req)
        {
            mHost.World.CollectPlant(this, req.readUnsignedInt());
        }
    }
}
