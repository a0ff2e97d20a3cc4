// uiToui code SiHuo sends when its countdown ends: the SiHuo panel closes (13604).
public enum UItype
{
	siHuoPiPei = UIMsgType.QUITSIHUOPANEL
}
