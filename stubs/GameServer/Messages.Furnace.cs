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
    
        // 宝石合成（RES_GEM_STONE_FUSION）、镶嵌和卸下（RES_GEM_STONE_INLAY）的结果：宝石、材料或装备的位置、结果
        public static ByteArray GemResult(int cmd, int gem, int pos, int res)
        {
            ByteArray ba = New(cmd);
            ba.writeInt(gem);
            ba.writeInt(pos);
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
    
        // 坐骑的定义：类型、资源号（阶）、元宝、升星经验、星、要的等级、职业、升阶成的类型、子等级，加的属性（每星加一些），
        // 再是升级加的属性，名字、说明
        public static ByteArray MountDesp(int type)
        {
            int star = type % 10000000 / 1000;
            ByteArray ba = New(InterCommand.NOTIFY_MOUNT_DESP);
            ba.writeInt(type);
            ba.writeInt(type / 10000000);
            ba.writeInt(0);
            ba.writeUnsignedInt((uint)GameWorld.MountNextExp(type));
            ba.writeInt(star);
            ba.writeInt(1);
            ba.writeInt(0);
            ba.writeInt(0);
            ba.writeInt(star);
            int[] add = { 20 + star * 10, 0, 1 + star, 2 + star, 1 + star, 2 + star, 1 + star, 2 + star, 1 + star, 2 + star, 1 + star, 2 + star };
            foreach (int a in add)          // HP MP，防御、魔防、攻击、魔法、道术的下限和上限
            {
                ba.writeInt(a);
            }
            for (int i = 0; i < 6; i++)     // 幸运、暴击、准确、敏捷、吸血几率和比例
            {
                ba.writeInt(0);
            }
            ba.writeInt(10 + star);         // 速度、战斗力
            ba.writeInt(50 + star * 20);
            for (int i = 0; i < 19; i++)    // 升级加的属性
            {
                ba.writeInt(0);
            }
            WriteString(ba, "车驾");
            WriteString(ba, "第一阶坐骑");
            return ba;
        }

        // 主角的坐骑：标志、序号、类型、子等级、经验，自己加的属性（没有）
        public static ByteArray MountChange(Character chr)
        {
            ByteArray ba = New(InterCommand.NOTIFY_MOUNT_CHANGE);
            ba.writeInt(0);
            ba.writeInt(1);
            ba.writeInt(chr.MountType);
            ba.writeInt(chr.MountStar);
            ba.writeUnsignedInt((uint)chr.MountExp);
            for (int i = 0; i < 19; i++)
            {
                ba.writeInt(0);
            }
            return ba;
        }

        // 坐骑装备的信息（背包里或坐骑上的那一格，物品先到）：加的 HP 和属性（没有），名字、图标、品质，提示和坐骑面板用这个名字
        public static ByteArray MountEquipChange(Character chr, int position, ItemDef def)
        {
            ByteArray ba = New(InterCommand.NOTIFY_MOUNT_EQUIP_CHANGE);
            ba.writeInt((int)chr.Id);
            ba.writeInt(position);
            for (int i = 0; i < 11; i++)
            {
                ba.writeInt(0);
            }
            WriteString(ba, def.Name);
            ba.writeInt(def.Icon);
            ba.writeInt(def.Quality);
            return ba;
        }

        // 谁骑上（坐骑的资源号）或下来（0）
        public static ByteArray OperatorMount(Character chr)
        {
            ByteArray ba = New(InterCommand.NOTIFY_OPERATOR_MOUNT);
            ba.writeInt((int)chr.Id);
            ba.writeInt(chr.Mounted ? chr.MountPhase : 0);
            return ba;
        }
    }
}
