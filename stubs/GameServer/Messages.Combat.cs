// Stand-in for the game server's message layouts of fighting: each as the client's net* handler reads it.
using InterMsg;

namespace GameServer
{
    public static partial class Messages
    {
        // NOTIFY_MAIN_CHARACTER 的结尾：学会的技能（编号、等级、熟练度、开关）
        public static void WriteSkills(ByteArray ba, Character chr)
        {
            ba.writeInt(chr.Skills.Count);
            foreach (System.Collections.Generic.KeyValuePair<int, int> skill in chr.Skills)
            {
                ba.writeInt(skill.Key);
                ba.writeInt(skill.Value);
                ba.writeInt(0);
                ba.writeInt(0);
            }
        }

        // 技能的定义（InterClient.mSkillDesp）
        public static ByteArray SkillDesp()
        {
            ByteArray ba = New(InterCommand.NOTIFY_SKILL_DESP);
            ba.writeInt(SkillDef.All.Count);
            foreach (SkillDef def in SkillDef.All.Values)
            {
                ba.writeInt(def.Id);
                ba.writeInt(def.Spell);
                ba.writeInt(def.SpellDef);
                ba.writeInt(def.Train[0]);
                ba.writeInt(def.Train[1]);
                ba.writeInt(def.Train[2]);
            }
            return ba;
        }

        // 技能开始可用：技能号和它的开关（刚学会的关着）
        public static ByteArray SkillActive(int skill, int isactive)
        {
            ByteArray ba = New(InterCommand.NOTIFY_SKILL_ACTIVE);
            ba.writeInt(skill);
            ba.writeInt(isactive);
            return ba;
        }

        public static ByteArray UseSkillResult(int result, int skill)
        {
            ByteArray ba = New(InterCommand.RES_USE_SKILL);
            ba.writeInt(result);
            ba.writeInt(skill);
            return ba;
        }

        // 别人使用技能（GAME_MAGIC_USESKILL）
        public static ByteArray UseSkill(uint srcId, int skill, int x, int y, uint targetId)
        {
            ByteArray ba = New(InterCommand.NOTIFY_USE_SKILL);
            ba.writeUnsignedInt(srcId);
            ba.writeInt(skill);
            ba.writeInt(x);
            ba.writeInt(y);
            ba.writeUnsignedInt(targetId);
            ba.writeInt(skill);             // 资源编号：技能自己的
            return ba;
        }

        public static ByteArray PlayEffect(uint srcId, int skill, int x, int y, uint targetId)
        {
            ByteArray ba = New(InterCommand.NOTIFY_PLAY_EFFECT);
            ba.writeUnsignedInt(srcId);
            ba.writeInt(skill);
            ba.writeInt(x);
            ba.writeInt(y);
            ba.writeUnsignedInt(targetId);
            ba.writeUnsignedInt(srcId);
            ba.writeInt(skill);
            return ba;
        }

        public static ByteArray Injury(uint id, int hp, int change, uint attacker)
        {
            ByteArray ba = New(InterCommand.NOTIFY_INJURY);
            ba.writeUnsignedInt(id);
            ba.writeInt(hp);
            ba.writeInt(change);
            ba.writeInt(0);                 // 标志：普通一击
            ba.writeUnsignedInt(attacker);
            return ba;
        }

        public static ByteArray Die(uint id, uint attacker, int change)
        {
            ByteArray ba = New(InterCommand.NOTIFY_DIE);
            ba.writeUnsignedInt(id);
            ba.writeUnsignedInt(attacker);
            ba.writeInt(change);
            return ba;
        }

        public static ByteArray Relive(Character chr)
        {
            ByteArray ba = New(InterCommand.NOTIFY_RELIVE);
            ba.writeUnsignedInt(chr.Id);
            ba.writeInt(chr.Hp);
            ba.writeInt(chr.MaxHp);
            ba.writeInt(chr.Mp);
            ba.writeInt(chr.MaxMp);
            return ba;
        }

        public static ByteArray ForceMove(Character chr)
        {
            ByteArray ba = New(InterCommand.NOTIFY_FORCE_MOVE);
            ba.writeUnsignedInt(chr.Id);
            ba.writeInt(chr.X);
            ba.writeInt(chr.Y);
            ba.writeInt(chr.Dir);
            return ba;
        }

        public static ByteArray AttackModeResult(int result, int mode)
        {
            ByteArray ba = New(InterCommand.RES_CHANGE_ATTACK_MODE);
            ba.writeInt(result);
            ba.writeInt(mode);
            return ba;
        }
    
        // 地上的物品：类型 503，衣服一栏是物品编号；谁的（别人捡不了）和编号由 NOTIFY_MAP_ITEM_OWNER 给出
        public static ByteArray GroundItem(GroundItem item)
        {
            return Meet(item.Id, ModeCommand.INTER_OBJECT_TYPE_ITEM, item.Name, item.X, item.Y, 0, 0, 0, 0, 0, 0, 0, 0, item.TypeId);
        }

        public static ByteArray MapItemOwner(GroundItem item)
        {
            ByteArray ba = New(InterCommand.NOTIFY_MAP_ITEM_OWNER);
            ba.writeUnsignedInt(item.Id);
            ba.writeUnsignedInt(item.Owner);
            ba.writeInt(item.TypeId);
            return ba;
        }
    }
}
