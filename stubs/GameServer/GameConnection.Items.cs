// Stand-in for the game server's answers to the item requests: item definitions, bag operations, equipping, depot, rebirth.
using InterMsg;

namespace GameServer
{
    public partial class GameConnection
    {
        private const int GET_ITEM_DESP = 0x3690;
        private const int BAG_USE_ITEM = 0x3600;
        private const int ITEM_POSITION_EXCHANGE = 0x3620;
        private const int DROP_ITEM = 0x3630;
        private const int DESTORY_ITEM = 0x3640;
        private const int SORT_ITEM = 0x3650;
        private const int DIVIDE_ITEM = 0x3FE8;
        private const int FRESH_VCOIN = 0x3570;
        private const int ADD_DEPOT_SLOT = 0x3B00;
        private const int GET_FROM_TREASURES_DEPOT = 0x3490;
        private const int REBORN_ATTRIBUTE_CHANGE = 0x3F89;
        private const int REBORN_UPDATE = 0x3F90;

        private void handleItems(int cmd, ByteArray req, Character chr)
        {
            GameWorld world = mHost.World;
            if (cmd != GET_ITEM_DESP && chr == null)
            {
                return;
            }
            switch (cmd)
            {
                case GET_ITEM_DESP:
                    {
                        int id = req.readInt();
                        string name = Messages.ReadString(req);
                        ItemDef def = id != 0 ? world.ItemTable.Find(id) : world.ItemTable.Find(name);
                        if (def != null)
                        {
                            Send(Messages.ItemDesp(def));
                        }
                    }
                    break;
                case BAG_USE_ITEM:
                    {
                        int pos = req.readInt();
                        int type = req.readInt();
                        world.Use(chr, pos, type, req.readInt());
                    }
                    break;
                case ITEM_POSITION_EXCHANGE:
                    {
                        int from = req.readInt();
                        world.Exchange(chr, from, req.readInt());
                    }
                    break;
                case DROP_ITEM:
                case DESTORY_ITEM:
                    {
                        int pos = req.readInt();
                        world.Drop(chr, pos, req.readInt(), cmd == DESTORY_ITEM);
                    }
                    break;
                case SORT_ITEM:
                    {
                        int mod = req.readInt();    // COMMON_MODULE：0 背包 1 仓库 2 寻宝仓库
                        world.Sort(chr, mod == 1 ? Character.DEPOT_BEGIN : mod == 2 ? Character.TREASURE_BEGIN : 0);
                    }
                    break;
                case DIVIDE_ITEM:
                    {
                        int pos = req.readInt();
                        world.Divide(chr, pos, req.readInt());
                    }
                    break;
                case FRESH_VCOIN:
                    world.SendAttributes(chr);
                    break;
                case ADD_DEPOT_SLOT:
                    world.AddDepotSlot(chr, req.readInt());
                    break;
                case GET_FROM_TREASURES_DEPOT:
                    world.FromTreasureDepot(chr, req.readInt());
                    break;
                case REBORN_ATTRIBUTE_CHANGE:
                    {
                        int type = req.readInt();
                        int[] points = new int[9];
                        for (int i = 0; i < 9; i++)
                        {
                            points[i] = req.readInt();
                        }
                        world.RebornPoints(chr, type, points);
                    }
                    break;
                case REBORN_UPDATE:
                    {
                        req.readInt();              // 201
                        world.Reborn(chr, req.readInt());
                    }
                    break;
            }
        }
    }
}
