// uiToui codes of SelectCharCtr: leaving the character list (StartGame sends it before entering the game,
// AddCharater before opening character creation), then the create panel or the notice (bulletin) panel.
public enum uiDefine
{
	LOGIN_SELECT_CHARACTER = UIMsgType.QUITSELECTCHARACTERPANEL,
	LOGIN_CREATE_CHARACTER = UIMsgType.CREATECHARACTERPANEL,
	LOGIN_BULLENTIN = UIMsgType.NOTICEPANEL
}
