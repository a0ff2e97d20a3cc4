// Stand-in for the game server's answers to NPC talk, the NPC shops and the mall.
using InterMsg;

namespace GameServer
{
    public partial class GameConnection
    {
        private const int CANCEL_TASK = 0x3370;
        private const int NPC_TALK = 0x3400;

        private void npcTalk(ByteArray req)
        {
            uint npc = req.readUnsignedInt();
            mHost.World.NpcTalk(this, npc, Messages.ReadString(req));
        }
    }
}
