// Stand-in for the game server's answers to the item requests: item definitions, bag operations, equipping, depot, rebirth.
using InterMsg;

namespace GameServer
{
    public partial class GameConnection
    {
        private const int GET_ITEM_DESP = 0x3690;

        private void handleItems(int cmd, ByteArray req, Character chr)
        {
            switch (cmd)
            {
                case GET_ITEM_DESP:
                    {
                        int id = req.readInt();
                        string name = Messages.ReadString(req);
                        ItemDef def = id != 0 ? mHost.World.ItemTable.Find(id) : mHost.World.ItemTable.Find(name);
                        if (def != null)
                        {
                            Send(Messages.ItemDesp(def));
                        }
                    }
                    break;
            }
        }
    }
}
