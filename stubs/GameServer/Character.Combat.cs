// Stand-in for the game server's character records: what fighting keeps (skills learnt, at start and by level, attack mode, death).
using System.Collections.Generic;

namespace GameServer
{
    public partial class Character
    {
        public int AttackMode = 100;        // 全体
        public bool Dead;
        private Dictionary<int, int> mSkills;

        // 学会的技能：编号 → 等级。新角色会技能表里标 start 的本职业技能
        public Dictionary<int, int> Skills
        {
            get
            {
                if (mSkills == null)
                {
                    mSkills = new Dictionary<int, int>();
                    foreach (SkillDef def in SkillDef.All.Values)
                    {
                        if (def.Start && def.Job == Job)
                        {
                            mSkills[def.Id] = 0;
                        }
                    }
                }
                return mSkills;
            }
        }

        // 等级到了的本职业技能学会（技能表的学会等级）；返回这次新学会的
        public List<int> LearnSkills()
        {
            List<int> learnt = new List<int>();
            foreach (SkillDef def in SkillDef.All.Values)
            {
                if (def.Job == Job && def.Level > 0 && def.Level <= Level && !Skills.ContainsKey(def.Id))
                {
                    Skills[def.Id] = 0;
                    learnt.Add(def.Id);
                }
            }
            return learnt;
        }
    }
}
