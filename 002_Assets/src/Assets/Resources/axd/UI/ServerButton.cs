/*
 * Unity component for a list button that shows a name with an optional count and switches its
 * background sprite when selected or unselected.
 */
using UnityEngine;

public class ServerButton : MonoBehaviour {
	public string mAreaId = string.Empty;
	public string mName = string.Empty;
	public string mNum = string.Empty;
	public UILabel mNameLab;
	public UILabel mNumLab;
	public UISprite mBgSprite;
	public bool mSelected = false;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetData(string button_name, string num) {
		mNameLab.text = button_name;
		// A null, empty or "0" count blanks the count label; otherwise "3" shows as "(3)".
		if (string.IsNullOrEmpty(num) || num == "0") {
			mNumLab.text = string.Empty;
		} else {
			mNumLab.text = "(" + num + ")";
		}
	}
	
	public void Select() {
		mBgSprite.spriteName = "zuoan_2";
		mSelected = true;
	}
	
	public void UnSelect() {
		mBgSprite.spriteName = "zuoan_1";
		mSelected = false;
	}
	
	
}
