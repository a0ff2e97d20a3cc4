// InterGhost.mNpcShowFlags: 0 shows no mark (the default case); the two marks take the first two bits. Values free.
public enum NpcShowFlagMask
{
	/// <summary>
	/// These are bit flags, so a value of 3 carries both marks.
	/// </summary>
	NPC_SHOW_FLAG_MAIN = 1,
	NPC_SHOW_FLAG_TASK = 2
}
