namespace GarteRel
{
	// uiToui code of LocalDepotController.OtherClick, which carries the panel like every OtherClick (CHANGEUIDEPTH).
	public class Type
	{
		public const int OTHER_ON_CLICK = UIMsgType.CHANGEUIDEPTH;
	}
}
