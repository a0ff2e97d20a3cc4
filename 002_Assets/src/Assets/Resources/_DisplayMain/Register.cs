/*
 * Registration panel whose submit hides itself and then hands the entered name to the Login
 * object's LoginController to enter the game. Start must run before SubmitToRegister, because that
 * is where the controller reference is filled.
 */
using UnityEngine;

public class Register : MonoBehaviour {
	public UILabel mNameLabel ;
	public UILabel mPasswordLabel ;
	public UILabel mSurePwLabel;
	public LoginController _loginController;
	public GameObject mTarget;
	
	void Start () {
	// Both fields are looked up by the scene object name "Login".
	mTarget = GameObject.Find("Login");
	_loginController = GameObject.Find("Login").GetComponent<LoginController>();
	}
	
	void Update () {
	}
	
	public void ShowLogin()
	{
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType= (int)(UImsg.SYS_HIDE_REGISTER);
		Global.mUIReceive.SendMessage("uiToui",param);
		param.msgType=(int)(UImsg.NEW_LOGIN);
		param.param =null;
		Global.mUIReceive.SendMessage("uiToui",param);
	}
	
	public void SubmitToRegister()
	{
		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType=(int)(UImsg.SYS_HIDE_REGISTER);
		Global.mUIReceive.SendMessage("uiToui",param);
		// The name is saved under the PlayerPrefs key "login_name" and also kept in
		// DisplayMap.mLoginName. Neither password label is read here.
		PlayerPrefs.SetString("login_name",mNameLabel.text);
		DisplayMap.mLoginName=mNameLabel.text;
		_loginController.EnterGame();
		
	}
	
	void PlaySound()
	{
		Global.OpenCloseSound();
	}
}
