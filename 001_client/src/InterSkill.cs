namespace InterMsg
{
	// 主角学会的一个技能 (InterCharacter.mSkills 的值, 以技能编号为键)
	public class InterSkill
	{
		public int mTypeID;
		public int mLevel;
		public int mExp;
		public int mParam1;		// 开关类技能(刺杀、半月)是否开启: 0 关, 非 0 开

		// 近身技能: 战士的技能(编号 400 以下)和开天辟地(901); 其余都是远程的魔法
		// (GameMsgReceive 以同一界线区分 attack 与 magic)
		public static bool IsNearSkill(int skill_type)
		{
			return skill_type < 400 || skill_type == 901;
		}
	}
}
