// Stand-in for the game server's character records: what the notices count.
namespace GameServer
{
    public partial class Character
    {
        public int PlaySeconds;     // 防沉迷：累计在线秒数
    }
}
