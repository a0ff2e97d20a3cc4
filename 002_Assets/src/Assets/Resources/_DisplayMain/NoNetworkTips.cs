/*
 * A no-network prompt that first asks for itself to be removed and then, through
 * Global.mUIReceive's "uiToui" handler, either requests a game reboot or a fresh login, depending
 * on DisplayMap.mConnectState.
 */
using UnityEngine;

public class NoNetworkTips : MonoBehaviour {
	void OnPress () {
		Global.OpenCloseSound();
	}
	
	void ClickToConnect()
	{
			// One Msgparam is reused, and only its msgType is changed before each send.
			GarteRel.Msgparam param = new GarteRel.Msgparam();
			param.msgType=(int)UImsg.SYS_REMOVE_NONETWORKTIPS;
			Global.mUIReceive.SendMessage("uiToui",param);
			
			// A connect state of exactly 5 leads to a reboot. Any other value leads to a manual
			// login.
			if(DisplayMap.mConnectState==5)
			{
				param.msgType = (int)uiSendtoNet.REBOOT_GAME;
				Global.mUIReceive.SendMessage("uiToui",param);
			}
			else
			{
				// Resetting the connect state to 0 and turning auto-login off before LOGIN makes
				// this a new, user-driven attempt.
				DisplayMap.mIsAutoLogin =false;
				DisplayMap.mConnectState = 0;
				param.msgType= (int)uiSendtoNet.LOGIN;
				Global.mUIReceive.SendMessage("uiToui",param);
			}
	}
	void ClickToLogin()
	{
			DisplayMap.mIsAutoLogin =false;
		
			GarteRel.Msgparam param = new GarteRel.Msgparam();
			param.msgType=(int)UImsg.SYS_REMOVE_NONETWORKTIPS;
			Global.mUIReceive.SendMessage("uiToui",param);
			
			param.msgType=(int)uiSendtoNet.LOGIN;
			Global.mUIReceive.SendMessage("uiToui",param);
			
			Recieve tempRecieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
			if(tempRecieve!=null)
			{
				tempRecieve.SwitchAccount();
			}
	}
}
