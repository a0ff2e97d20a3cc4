using UnityEngine;

public class ButtonStatus : MonoBehaviour {

    public UISprite ChangeTarget;
    public string DownName, UpName;
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// NGUI press callback: DownName while held, UpName on release; without a ChangeTarget presses
    /// are ignored.
    /// </summary>
    void OnPress(bool IsDown)
    {
        if (ChangeTarget == null)
            return;
        if (IsDown)
            ChangeTarget.spriteName = DownName;
        else
            ChangeTarget.spriteName = UpName;

    }
}
