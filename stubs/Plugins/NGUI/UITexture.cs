// Replaces NGUI 2.x UITexture: a widget drawing one texture with its own material; a shader set goes to that material.
using UnityEngine;

public class UITexture : UIWidget
{
	public Shader shader
	{
		set { if (material != null && value != null) material.shader = value; }
	}

	// The scale becomes the texture's size in pixels.
	public override void MakePixelPerfect()
	{
		Texture tex = mainTexture;
		if (tex != null) transform.localScale = new Vector3(tex.width, tex.height, 1f);
		base.MakePixelPerfect();
	}
}
