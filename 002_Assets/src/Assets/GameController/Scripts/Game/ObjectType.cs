// mObjectType / InterGhost.mType of a player (501 throughout GameMsgReceive and DisplayObjectPlayer).
public enum ObjectType
{
	OBJECTTYPE_PLAYER = 501
}
