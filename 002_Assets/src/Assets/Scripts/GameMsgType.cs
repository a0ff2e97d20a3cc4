/// <summary>
/// Integer message type codes grouped by their high byte: 0 for entering the game, the 256 range
/// for actions, the 512 range for eight direction codes, and the 768 range for clothing and weapon
/// changes.
/// </summary>
public class GameMsgType
{
	public const int ENTERGAME = 0;

	public const int ATTACK = 256;

	public const int DIE = 257;

	public const int IDLE = 258;

	public const int MAGIC = 259;

	public const int RUN = 260;

	public const int WALK = 261;

	public const int PLAYER_UP = 512;

	public const int PLAYER_TOP_RIGHT = 513;

	public const int PLAYER_RIGHT = 514;

	public const int PLAYER_RIGHT_DOWN = 515;

	public const int PLAYER_DOWN = 516;

	public const int PLAYER_LIFT_DOWN = 517;

	public const int PLAYER_LIFT = 518;

	public const int PLAYER_TOP_LIFT = 519;

	public const int CHANGE_CLOTHING = 768;

	public const int CHANGE_WEAPON = 769;
}
