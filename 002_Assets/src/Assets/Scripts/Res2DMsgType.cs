// uiToui codes of SpriteTower: close it, and its OtherClick with the panel (CHANGEUIDEPTH).
public enum Res2DMsgType
{
	CloseSpriteTower = UIMsgType.QUITSPRITETOWERPANEL,
	ClickOthers = UIMsgType.CHANGEUIDEPTH
}
