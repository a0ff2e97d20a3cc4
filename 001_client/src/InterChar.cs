/*
 * One character-select entry, filled field by field by netResListCharacter.
 */
namespace InterMsg
{
	// 选角列表中的一个角色；mLevel 的高 16 位是转生次数
	public class InterChar
	{
		public string mName = "";
		public int mJob;
		public int mGender;
		public int mLevel;
	};
}
