// uiToui codes of the bag (Equip.cs): show an item in chat, open the depot, and the OtherClick that carries the panel (CHANGEUIDEPTH).
public enum COMMON_UIMsgSys_CMD
{
	COMMON_UIMsgSys_CMD_CLICK_EQUIP = UIMsgType.CHATSHOWEQUIP,
	COMMON_UIMsgSys_CMD_CLICKDEPOTROD = UIMsgType.SHOWSDEPOTPANEL,
	COMMON_UIMsgSys_CMD_ClearAllPanel = UIMsgType.CHANGEUIDEPTH
}
