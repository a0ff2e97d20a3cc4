// Replaces NGUI 2.x UIAtlas: the material holding a sprite sheet, shared by the sprites drawn from it.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[SerializeField] Material material;

	public Material spriteMaterial { get { return material; } }
}
