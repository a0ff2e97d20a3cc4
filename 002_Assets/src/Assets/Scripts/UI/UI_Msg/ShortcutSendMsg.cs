/*
 * One shortcut button: clicking it turns its mKey into a UI message type and sends it through
 * uiToui to Global.mUIReceive. ItemActive lifts the locked look that ShortcutBarController puts on
 * some buttons. The Mall key instead asks the client for the shop list, throttled by a timer that
 * Update counts down.
 */
using UnityEngine;
using InterMsg;

public class ShortcutSendMsg : MonoBehaviour
 {
    UISettingPanel _Set;
    Chat _Chat;

    public string mKey;

    /// <summary>
    /// Set while an unlock effect targets this still-hidden button, so the bar layout reserves its
    /// slot.
    /// </summary>
    public bool ReadyStat=false;
    public UISprite ItemIcon;
    public UISprite ItemIconForeground;
    public UISprite ItemIconBG;

    /// <summary>
    /// Seconds until the Mall key works again; Update lowers it each frame.
    /// </summary>
    private float mOpenMallTime = 0.0f;

    void Start() {
    }

    void Update()
    {
        if (mOpenMallTime > 0f)
        {
            mOpenMallTime -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Reverses the locked look: collider on, white background and icon, cover hidden and icon
    /// shown.
    /// </summary>
    public void ItemActive()
    {
        gameObject.collider.enabled = true;
        if (ItemIconBG != null)
        {
            ItemIconBG.color = Color.white;
        }
        if (ItemIcon != null)
        {
            ItemIcon.color = Color.white;
        }
        if (ItemIconForeground != null)
        {           
            ItemIconForeground.gameObject.SetActive(false);
        }
        ItemIcon.gameObject.SetActive(true);
    }

    void OnClick()
    {
        GarteRel.Msgparam Param = new GarteRel.Msgparam();
        // A key with no case still sends Param, with its msgType left unset.
        switch (mKey)
        {
            case "Role":
                Param.msgType = 768;
                break;
            case "Skill":
                Param.msgType = 1280;
                break;
            case "Furnace":
                Param.msgType = 1792;
                break;
            case "Ranking":
                Param.msgType = 2048;
                break;
            case "Spirit":
                Param.msgType = 3584;
                break;
            case "Liveness":
                Param.msgType = UIMsgType.SHOWLIVENESSPANEL;
                break;
            case "Task":
                Param.msgType = UIMsgType.SHOWTASKPANEL;
                break;
            case "Mall":
				// Mall clicks within 2 s of the last one are ignored, and Mall sends no uiToui
				// message.
				if (mOpenMallTime > 0)
                {
					return;
                }
                mOpenMallTime = 2f;
                Global.mInterClient.VcoinShopList(0,0);
				return;

            case "Set":
                Param.msgType = 2560;
                // Before the settings panel opens, a changed camera size is reset to
                // DisplayMap.UICameraSize and LoginController.startChange is cleared.
                if (DisplayMap.ChangeCameraSize)
                {
                    LoginController.startChange = false;
                    UICamera.mainCamera.orthographicSize = DisplayMap.UICameraSize;
                }
                break;
            case "Friends":
                Param.msgType = 512;
                break;
            case "Team":
                Param.msgType = 256;
                break;
            case "Guild":
                Param.msgType = 1536;
                break;
            case "Equip":
                Param.msgType = 1024;
                break;
            // Chatting and Chat send the same message type.
            case "Chatting":
                Param.msgType = 3072;
                break;
            case "Chat":
                Param.msgType = 3072;
                break;
            case "Wing":
                Param.msgType = 8449;
                break;
            case "Mount":
                Param.msgType = 15360;
                break;
        }        
        Global.mUIReceive.gameObject.SendMessage("uiToui",Param);
    }
}
