// Replaces 2D Toolkit's tk2dSpriteDefinition: one sprite of a collection, known by its name.
using System;

[Serializable]
public class tk2dSpriteDefinition
{
	public string name = "";

	public bool Valid { get { return name.Length != 0; } }
}
