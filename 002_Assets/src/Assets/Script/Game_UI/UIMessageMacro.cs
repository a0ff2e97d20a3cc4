// Transaction.cs: its icons load with the type that dataLoadOk hands to Update_TransactionIcon (3841);
// OtherClick carries the panel (CHANGEUIDEPTH); with no trade target the panel asks to quit the trade.
public enum UIMessageMacro
{
	UI_SHOP_ITEM_CHACHING = UIMsgType.PLAYER_TRANSACTION,
	UI_OTHER_PANAL_CLOSE = UIMsgType.CHANGEUIDEPTH,
	UI_PANEL_OPEN_CLOSE = UIMsgType.QUITTRADEPANEL
}
