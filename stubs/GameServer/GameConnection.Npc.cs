// Stand-in for the game server's answers to NPC talk, the NPC shops and the mall.
using InterMsg;

namespace GameServer
{
    public partial class GameConnection
    {
        private const int CANCEL_TASK = 0x3370;
        private const int VCOIN_SHOP_LIST = 0x3390;
        private const int NPC_TALK = 0x3400;
        private const int NPC_SHOP = 0x3410;
        private const int NPC_REPAIR = 0x3420;
        private const int NPC_BUY = 0x3430;
        private const int NPC_SELL = 0x3440;

        private void handleNpc(int cmd, ByteArray req)
        {
            switch (cmd)
            {
                case CANCEL_TASK:
                    mHost.World.CancelTask(this, req.readInt());
                    break;
                case VCOIN_SHOP_LIST:
                    mHost.World.SendShop(this, InterCommand.RES_VCOIN_SHOP_LIST, GameWorld.MALL_ID, req.readInt());
                    break;
                case NPC_TALK:
                    {
                        uint npc = req.readUnsignedInt();
                        mHost.World.NpcTalk(this, npc, Messages.ReadString(req));
                    }
                    break;
                case NPC_SHOP:
                    {
                        uint npc = req.readUnsignedInt();
                        mHost.World.SendShop(this, InterCommand.NOTIFY_NPC_SHOP, npc, req.readInt());
                    }
                    break;
                case NPC_REPAIR:
                    {
                        req.readUnsignedInt();
                        int pos = req.readInt();
                        mHost.World.NpcRepair(this, pos, req.readInt());
                    }
                    break;
                case NPC_BUY:
                    {
                        uint shop = req.readUnsignedInt();
                        int page = req.readInt();
                        int pos = req.readInt();
                        req.readInt();                      // good_id
                        int type = req.readInt();
                        mHost.World.NpcBuy(this, shop, page, pos, type, req.readInt());
                    }
                    break;
                case NPC_SELL:
                    {
                        req.readUnsignedInt();
                        int pos = req.readInt();
                        mHost.World.NpcSell(this, pos, req.readInt());
                    }
                    break;
            }
        }
    }
}
