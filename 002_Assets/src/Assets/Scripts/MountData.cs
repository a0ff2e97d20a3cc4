/// <summary>
/// Plain container of one mount's numbers in public fields, without logic; defense, magic defense,
/// attack and experience each have a matching Max field, and nothing keeps values within them.
/// </summary>
public class MountData
{
	public int mMountTypeId;

	public int mMountID;

	public int mMountLife;

	public int mMountDefense;

	public int mMountDefenseMax;

	public int mMountMagicDefense;

	public int mMountMagicDefenseMax;

	public int mMountAttack;

	public int mMountAttackMax;

	public int mMountSpeed;

	public int mMountPower;

	public int mMountStar;

	public int mMountPhase;

	public float mMountExp;

	public float mMountExpMax;
}
