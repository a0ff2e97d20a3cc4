// Stand-in for the game server's message layouts of the furnace: netNotifyEquipData, netNotifyEquipWindow,
// netNotifyFastStrengthen as the client reads them.
using InterMsg;

namespace GameServer
{
    public static partial class Messages
    {
        // 强化面板上那一栏的下一级：等级、属性说明、绑金、加的属性、成功率、强化石
        public static ByteArray EquipData(int pos, int level)
        {
            ByteArray ba = New(InterCommand.NOTIFY_EQUIP_DATA);
            ba.writeInt(pos);
            ba.writeInt(level);
            WriteString(ba, "");
            ba.writeInt(GameWorld.StrengthenGold(level));
            ba.writeInt(level + 1);
            ba.writeInt(GameWorld.StrengthenProb(level));
            ba.writeInt(GameWorld.StrengthenStones(level));
            return ba;
        }

        // 一个装备栏的强化：位置、幸运、等级，再是加的防御、魔防、攻击、魔法、道术（下限、上限）、HP、MP；职业的攻击上限加等级
        public static ByteArray EquipWindow(Character chr, int pos)
        {
            int level;
            chr.Strengthen.TryGetValue(pos, out level);
            ByteArray ba = New(InterCommand.NOTIFY_EQUIP_WINDOW);
            ba.writeInt(pos);
            ba.writeInt(0);
            ba.writeInt(level);
            for (int i = 0; i < 12; i++)
            {
                ba.writeInt(i == 5 + 2 * (chr.Job - 100) ? level : 0);
            }
            return ba;
        }

        // 一键强化这一轮：位置、到几级、状态、绑金、元宝、保护符、自动买的保护符、强化石、强化了几次
        public static ByteArray FastStrengthen(int pos, int level, int gold, int stones, int count)
        {
            ByteArray ba = New(InterCommand.NOTIFY_FAST_STRENGTHEN);
            ba.writeInt(pos);
            ba.writeInt(level);
            ba.writeInt(0);
            ba.writeInt(gold);
            ba.writeInt(0);
            ba.writeInt(0);
            ba.writeInt(0);
            ba.writeInt(stones);
            ba.writeInt(count);
            return ba;
        }
    
        // 宝石合成的结果：宝石、材料的位置、结果
        public static ByteArray GemFusion(int gem, int pos, int res)
        {
            ByteArray ba = New(InterCommand.RES_GEM_STONE_FUSION);
            ba.writeInt(gem);
            ba.writeInt(pos);
            ba.writeInt(res);
            return ba;
        }
    
        // 镶嵌、卸下宝石的结果：宝石、装备的位置、结果
        public static ByteArray GemInlay(int gem, int equipPos, int res)
        {
            ByteArray ba = New(InterCommand.RES_GEM_STONE_INLAY);
            ba.writeInt(gem);
            ba.writeInt(equipPos);
            ba.writeInt(res);
            return ba;
        }

        // 抛光随出的附加属性：属性名、加几
        public static ByteArray WashAdd(string attr, int add)
        {
            ByteArray ba = New(InterCommand.NOTIFY_WASH_ADD);
            WriteString(ba, attr);
            ba.writeInt(add);
            return ba;
        }
    }
}
