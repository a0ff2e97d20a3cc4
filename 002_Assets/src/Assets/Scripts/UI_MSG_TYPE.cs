// uiToui code of Equip.Open_Equip: the equip panel.
public enum UI_MSG_TYPE
{
	COMMON_UIMSG_CLICK_MAIN_ITEM_OPENEQUIPMENT = UIMsgType.SHOWEQUIPPANEL
}
