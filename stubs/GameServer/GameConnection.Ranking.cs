// Stand-in for the game server's charts: a page of the asked chart.
using InterMsg;

namespace GameServer
{
    public partial class GameConnection
    {
        private const int GET_CHART_INFO = 0x3B50;

        private void chart(ByteArray req)
        {
            int type = req.readInt();
            int page = req.readInt();
            Send(Messages.Chart(type, page, mHost.World.Chart(type, page)));
        }
    }
}
