// DisplayObjectPlayer.mState: 0 is standing (set on stop, tested before each new move).
public enum ObjectState
{
	eStand = 0
}
