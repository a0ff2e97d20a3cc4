namespace GarteRel
{
	// Msgparam.msgDirection for the shortcut bar: ShortcutBarController.ShowPanel(0) opens it (SpiritTips sends 0 for the same step).
	public enum MsgDirection
	{
		UiToUi = 0
	}
}
