namespace InterMsg
{
	// 职业: the values of InterCharacter.mJob (DisplayMap.cs:345-365: 100 战士, 101 法师, 102 道士).
	// Constants, not an enum: Mount.cs switches on the int mJob with them as case labels.
	public class InterJob
	{
		public const int Warrior = 100;
		public const int Magic = 101;
		public const int Assacin = 102;
	}
}
