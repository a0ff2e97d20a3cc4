namespace InterMsg
{
	// 技能的定义 (InterClient.mSkillDesp 的值, 以技能编号为键)
	public class InterSkillDef
	{
		public int spell;		// 每级耗魔: 所需魔法 = spell_def + spell * (等级 + 1) / 4
		public int spell_def;	// 基础耗魔
		public int L1_train;	// 升到 1 级所需熟练度
		public int L2_train;	// 升到 2 级所需熟练度
		public int L3_train;	// 升到 3 级所需熟练度
	}
}
