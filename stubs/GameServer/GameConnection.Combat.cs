// Stand-in for one client connection of the game server: the fighting requests.
using InterMsg;

namespace GameServer
{
    public partial class GameConnection
    {
        private const int USE_SKILL = 0x3250;
        private const int CHANGE_ATTACK_MODE = 0x3300;

        private void handleUseSkill(Character chr, ByteArray req)
        {
            int skill = req.readInt();
            req.readInt();                          // x, y：目标所在，服务器以目标自己的位置为准
            req.readInt();
            uint target = req.readUnsignedInt();
            Send(Messages.UseSkillResult(mHost.World.UseSkill(this, skill, target), skill));
        }

        private void handleChangeAttackMode(Character chr, ByteArray req)
        {
            int mode = req.readInt();
            Send(Messages.AttackModeResult(mHost.World.ChangeAttackMode(this, mode), chr.AttackMode));
        }
    }
}
