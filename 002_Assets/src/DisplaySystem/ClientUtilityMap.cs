// Name           :  MapCube.cs
// Description    :  3D地图

using UnityEngine;

public class MapCube : MonoBehaviour 
{
    public Shader shader;
    /// <summary>
    /// Every call builds a new material from the configured shader and attaches the texture,
    /// replacing the renderer's current material.
    /// </summary>
    public void SetTexture(Texture2D  texture)
    {
        Material ma = new Material(shader);
        ma.mainTexture = texture;
        this.renderer.material = ma;
    }
}
