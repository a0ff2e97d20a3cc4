// Friend list "job" values, the same as InterCharacter.mJob (100 战士, 101 法师, 102 道士).
public partial class SourceConfig
{
	public enum JOB
	{
		/// <summary>
		/// Taken from InterJob, so the enum values stay equal to InterCharacter.mJob.
		/// </summary>
		JOB_SOLDIER = InterMsg.InterJob.Warrior,
		JOB_MAGICIAN = InterMsg.InterJob.Magic,
		JOB_TAOIST = InterMsg.InterJob.Assacin
	}
}
