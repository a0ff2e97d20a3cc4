// Stand-in for the game server's answer to the anti-addiction report.
using InterMsg;

namespace GameServer
{
    public partial class GameConnection
    {
        private const int UPDATE_CHINA_LIMIT = 0x3B30;

        // UpdateChinaLimit：身份证号、姓名、类型（Global.isChild 100：未认证成年，受防沉迷限制）
        private void updateChinaLimit(ByteArray req)
        {
            Messages.ReadString(req);
            Messages.ReadString(req);
            mHost.World.ChinaLimit(this, req.readInt() == 100);
        }
    }
}
