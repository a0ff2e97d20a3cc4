/*
 * Unity component for one server entry: SetData fills the name and state labels, builds a new
 * ServerData record from its arguments, and shows or hides a player marker.
 */
using UnityEngine;

public class ServerName : MonoBehaviour {
	public UILabel mName;
	public UILabel mState;
	public GameObject mPlayerState;
	public ServerData mServerData;
	
	public void SetData(string id, string name, string gamearea, string state, string server, string ip, string port, string res, string area_id, 
		string host, string player_state) {
		if (mServerData != null) {
			mServerData = null;
		}
		mName.text = name;
		mState.text = StringHander(state);
		// A new record is built on each call, so no field from an earlier entry carries over;
		// state is stored already converted.
		mServerData = new ServerData();
		mServerData.id = id;
		mServerData.name = name;
		mServerData.state = StringHander(state);
		mServerData.server = server;
		mServerData.ip = ip;
		mServerData.port = port;
		mServerData.res = res;
		mServerData.area_id = area_id;
		mServerData.gamearea = gamearea;
		mServerData.serverhost = host;
		if (!string.IsNullOrEmpty(player_state) && player_state != "0") {
			mPlayerState.SetActive(true);
		} else {
			mPlayerState.SetActive(false);
		}
	}
	
	/// <summary>
	/// Converts HTML-style markup to NGUI label tags, e.g. `&lt;font
	/// color="#ff0000"&gt;x&lt;/font&gt;` becomes `[ff0000]x[-]`, and `&lt;br&gt;` becomes a
	/// newline.
	/// </summary>
	private string StringHander(string desp) {
		if (!string.IsNullOrEmpty(desp)) {
			desp = desp.Replace("<br>", "\n");
			desp = desp.Replace("<font color=\"#", "[");
			desp = desp.Replace("\">", "]");
			desp = desp.Replace("</font>", "[-]");
		}
		return desp;
	}
}
