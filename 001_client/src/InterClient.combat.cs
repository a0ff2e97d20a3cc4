using System.Collections.Generic;

namespace InterMsg
{
    public partial class InterClient
    {
        #region 战斗
        // 技能的定义：编号 → InterSkillDef
        private void netNotifySkillDesp(ByteArray msg)
        {
            // The count comes first, then each entry is an id followed by five ints. An id that
            // repeats overwrites the earlier definition, and a count of 0 or less leaves the table
            // unchanged.
            int count = msg.readInt();
            // The lock is held for the whole batch, so any reader that also locks mSkillDesp sees
            // either none or all of the definitions.
            lock (mSkillDesp)
            {
                for (int i = 0; i < count; i++)
                {
                    int id = msg.readInt();
                    InterSkillDef def = new InterSkillDef();
                    def.spell = msg.readInt();
                    def.spell_def = msg.readInt();
                    def.L1_train = msg.readInt();
                    def.L2_train = msg.readInt();
                    def.L3_train = msg.readInt();
                    mSkillDesp[id] = def;
                }
            }
        }

        // 技能开始可用（主角的等级到了，学会了它）：技能号和它的开关，记进主角的技能。ChatMessage.GetSkillActive 读
        // skill_type、skill_isactive（为 0 时出激活提示），轮盘的 UpdateRotary 读 skill_type。skill_isactive 取最直白的
        // 读法：技能的开关（InterSkill.mParam1），刚学会的技能开关关着（0）
        private void netNotifySkillActive(ByteArray msg)
        {
            int type = msg.readInt();
            int isactive = msg.readInt();
            lock (mMainCharacter.mSkills)
            {
                // A skill entry is created only the first time a type arrives. An existing entry
                // keeps its other fields, and only mParam1 is replaced.
                if (!mMainCharacter.mSkills.ContainsKey(type))
                {
                    InterSkill skill = new InterSkill();
                    skill.mTypeID = type;
                    mMainCharacter.mSkills[type] = skill;
                }
                ((InterSkill)mMainCharacter.mSkills[type]).mParam1 = isactive;
            }
            // The event is raised after the lock is released, so handlers do not run while mSkills
            // is held.
            Dictionary<object, object> pDic = new Dictionary<object, object>();
            pDic.Add("skill_type", type);
            pDic.Add("skill_isactive", isactive);
            InterClientEvent.Call_SKILLACTIVE(pDic);
        }

        // 别人使用技能
        private void netNotifyUseSkill(ByteArray msg)
        {
            Dictionary<object, object> pDic = new Dictionary<object, object>();
            pDic.Add("srcid", msg.readUnsignedInt());
            pDic.Add("skill_type", msg.readInt());
            // The name is built from the type, so type 3 gives "skill3".
            pDic.Add("skill_name", "skill" + pDic["skill_type"]);
            pDic.Add("paramX", msg.readInt());
            pDic.Add("paramY", msg.readInt());
            pDic.Add("paramID", msg.readUnsignedInt());
            pDic.Add("resID", msg.readInt());
            InterClientEvent.Call_USE_SKILL(pDic);
        }

        private void netNotifyInjury(ByteArray msg)
        {
            uint unid = msg.readUnsignedInt();
            int newhp = msg.readInt();
            int change = msg.readInt();
            int flags = msg.readInt();
            int attacker = msg.readInt();
            lock (mMap.mGhosts)
            {
                // Ghosts are keyed by the decimal string of the id. An id that is not on the map
                // still raises INJURY, but no stored state changes.
                if (mMap.mGhosts.ContainsKey(unid.ToString()))
                {
                    mMap.mGhosts[unid.ToString()].mHp = newhp;
                }
            }
            Dictionary<object, object> pDic = new Dictionary<object, object>();
            pDic.Add("srcid", unid);
            pDic.Add("newhp", newhp);
            pDic.Add("change", change);
            pDic.Add("flags", flags);
            pDic.Add("attacker", attacker);
            InterClientEvent.Call_INJURY(pDic);
        }

        private void netNotifyDie(ByteArray msg)
        {
            uint unid = msg.readUnsignedInt();
            int attacker = msg.readInt();
            int change = msg.readInt();
            lock (mMap.mGhosts)
            {
                if (mMap.mGhosts.ContainsKey(unid.ToString()))
                {
                    InterGhost _ghost = mMap.mGhosts[unid.ToString()];
                    // Hp is forced to 0 whatever the last injury reported.
                    _ghost.mHp = 0;
                    _ghost.mDead = 1;
                }
            }
            Dictionary<object, object> pDic = new Dictionary<object, object>();
            pDic.Add("srcid", unid);
            pDic.Add("attacker", attacker);
            pDic.Add("change", change);
            InterClientEvent.Call_DIE(pDic);
        }

        private void netNotifyRelive(ByteArray msg)
        {
            uint unid = msg.readUnsignedInt();
            int hp = msg.readInt();
            int max_hp = msg.readInt();
            int mp = msg.readInt();
            int max_mp = msg.readInt();
            lock (mMap.mGhosts)
            {
                if (mMap.mGhosts.ContainsKey(unid.ToString()))
                {
                    InterGhost _ghost = mMap.mGhosts[unid.ToString()];
                    // All four values are replaced from the message, and the event carries only
                    // srcid.
                    _ghost.mDead = 0;
                    _ghost.mHp = hp;
                    _ghost.mMaxHp = max_hp;
                    _ghost.mMp = mp;
                    _ghost.mMaxMp = max_mp;
                }
            }
            Dictionary<object, object> pDic = new Dictionary<object, object>();
            pDic.Add("srcid", unid);
            InterClientEvent.Call_RELIVE_NOTIFY(pDic);
        }

        // 服务器把对象放到别处（复活回城等）
        private void netNotifyForceMove(ByteArray msg)
        {
            InterClientEvent.Call_FORCE_MOVE(readGhostMove(msg));
        }

        private void netResChangeAttackMode(ByteArray msg)
        {
            int result = msg.readInt();//0 成功
            // The attack mode is stored even when result is nonzero.
            mMainCharacter.mAttackMode = msg.readInt();
            InterClientEvent.Call_CHANGE_ATTACK_MODE_RES(result);
        }
        #endregion
    }
}
