/*
 * Each of the two handlers posts its own fixed msgType through uiToui with no parameter.
 */
using UnityEngine;
using GarteRel;

public class UID_Z : MonoBehaviour {

	private void qiandao(){

		Msgparam MsgInfo = new Msgparam();
		MsgInfo.msgType=13572;
		Global.mUIReceive.SendMessage("uiToui", MsgInfo);
	}

	private void jiuyou(){
		Msgparam MsgInfo = new Msgparam();
		MsgInfo.msgType=13601;
		Global.mUIReceive.SendMessage("uiToui", MsgInfo);
	}
}
