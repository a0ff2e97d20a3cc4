// uiToui code TransferController sends to close itself (the transfer panel case, 13825).
public enum UIWindowInfo
{
	TransportWindow = UIMsgType.QUITTRANSFERPANEL
}
