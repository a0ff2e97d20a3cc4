/*
 * When OnClick runs, it shows a fixed alert giving the level that unlocks the feature named by
 * ItemName.
 */
using UnityEngine;

public class ShortcutStatAlert : MonoBehaviour {

    /// <summary>
    /// Must exactly match one of the case labels; any other value, including the empty default,
    /// shows no alert.
    /// </summary>
    public string ItemName = string.Empty;

    void OnClick()
    {
        switch (ItemName)
        {
            case "Skill":
                Global.Alert("达到6级即可开启技能功能！");
                break;
            case "Wing":
                Global.Alert("达到30级即可开启翅膀功能！");
                break;
            case "Furnace":
                Global.Alert("达到9级即可开启强化功能！");
                break;
            case "Spirit":
                Global.Alert("达到18级即可开启元神功能！");
                break;
            case "Mount":
                Global.Alert("达到39级即可开启坐骑功能！");
                break;
        }
    }
}
