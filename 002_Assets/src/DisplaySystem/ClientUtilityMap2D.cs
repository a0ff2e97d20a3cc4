// Name           :  MapUni2D.cs
// Description    :  2D地图

using UnityEngine;

public class MapUni2D : MonoBehaviour 
{
    public tk2dSprite Safe;

    /// <summary>
    /// Does nothing while Safe is unset. The atlas is swapped in only when it differs, and the
    /// sprite named by the decimal ID is selected only if the ID is valid in that atlas; the scale
    /// is applied either way.
    /// </summary>
    public void SetTexture(tk2dSpriteCollectionData atlasData, int id)
    {
        if (Safe != null)
        {
            if (Safe.Collection != atlasData)
                Safe.Collection = atlasData;

            if (atlasData.IsValidSpriteId(id))
                Safe.SetSprite(id.ToString());

            // 拼接用的元件变大
            Safe.transform.localScale = new Vector3(100, 100, 1);
        }
    }
}
