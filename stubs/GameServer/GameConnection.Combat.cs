// Stand-in for one client connection of the game server: the fighting requests.
using InterMsg;

namespace GameServer
{
    public partial class GameConnection
    {
        private const int USE_SKILL = 0x3250;
        private const int CHANGE_ATTACK_MODE = 0x3300;
        private const int PICK_UP = 0x3240;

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
    
        // 拾取没有回应消息：捡到的物品由 NOTIFY_ITEM_CHANGE 进背包，地上的由 NOTIFY_MAP_BYE 消失
        private void handlePickUp(Character chr, ByteArray req)
        {
            mHost.World.PickUp(this, req.readUnsignedInt());
        }
    }
}
