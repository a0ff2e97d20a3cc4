/*
 * Holds the type id, images and gray flag for one medal slot.
 */
using UnityEngine;

public class MedalItem : MonoBehaviour
{
    public int mTypeId;

    public UITexture BTexture;

    public UISprite BSprite;

    public bool mGray;

    public Attribute Target;
    void OnClick()
    {
    }
}
