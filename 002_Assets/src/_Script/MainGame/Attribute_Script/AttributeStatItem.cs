/*
 * On click, asks _Target to run Stat_Click with this item's ButtonId.
 */
using UnityEngine;

public class AttributeStatItem : MonoBehaviour
{
    public GameObject _Target;
    public int ButtonId;
    public UISprite ItemBg;

    private void OnClick()
    {
        _Target.SendMessage("Stat_Click", ButtonId);
    }
}
