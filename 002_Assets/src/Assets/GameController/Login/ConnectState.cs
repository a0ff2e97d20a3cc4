// DisplayMap.mConnectState while entering the game. The disconnect handling (UIMsgReceive case 7) does nothing
// for 1-3; no other code sets 1, so it is taken here. Value free.
public enum ConnectState
{
	STATE_ENTER_GAME = 1
}
