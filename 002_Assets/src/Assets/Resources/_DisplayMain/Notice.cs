/*
 * Closes a notice panel and returns the player either to login or to character selection, chosen
 * by the string in DisplayMap.mUIToNotice. Each route sends a hide message and then a navigation
 * message through Global.mUIReceive's "uiToui" handler.
 */
using UnityEngine;

public class Notice : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void CloseNotice()
	{
		// The match is exact, so any value other than "login", including null, goes to character
		// selection.
		if(DisplayMap.mUIToNotice=="login")
		{
			ShowLogin();
		}
		else
		{
			ShowSelecteCharacter();
		}
	}
	
	public void ShowLogin()
	{
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType = (int)UImsg.SYS_HIDE_NOTICE;
		Global.mUIReceive.SendMessage("uiToui",param);
		param.msgType = (int)UImsg.NEW_LOGIN;
		// The param field is cleared so the navigation message carries no payload.
		param.param =null;
		Global.mUIReceive.SendMessage("uiToui",param);
	}
	
	public void ShowSelecteCharacter()
	{
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType = (int)UImsg.SYS_HIDE_NOTICE;
		Global.mUIReceive.SendMessage("uiToui",param);
		param.msgType = (int)UImsg.ENTER_SELECTECHARACTER;
		param.param =null;
		Global.mUIReceive.SendMessage("uiToui",param);
	}
	
	public void  PlaySound()
	{
		Global.OpenCloseSound();
	}
}
