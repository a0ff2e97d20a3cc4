// Name           :  MmsMap.cs

using UnityEngine;

public class MmsMap : MonoBehaviour 
{
    public Shader shader;
    /// <summary>
    /// Reuses the renderer's current material when there is one, swapping in the configured shader
    /// and the given texture; otherwise it builds a new material from the shader and assigns it.
    /// </summary>
    public void SetTexture(Texture  texture)
    {
        if (this.renderer.material != null)
        {
            this.renderer.material.shader = shader;
            this.renderer.material.mainTexture = texture;
        }
        else
        {
            Material ma = new Material(shader);
            ma.mainTexture = texture;
            this.renderer.material = ma;
        }
            
    }
}
