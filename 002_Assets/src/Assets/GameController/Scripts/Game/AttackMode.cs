// InterCharacter.mAttackMode, as GameMsgReceive.processAttackModeRes reads it ("全体=100, 和平, 组队, 行会, 善恶, 阵营").
public enum AttackMode
{
	ATTACKMODE_ALL = 100,
	ATTACKMODE_PEACE = 101,
	ATTACKMODE_TEAM = 102,
	ATTACKMODE_GUILD = 103,
	ATTACKMODE_EVIL = 104,
	ATTACKMODE_CAMP = 105
}
