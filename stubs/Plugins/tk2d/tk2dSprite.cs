// Replaces 2D Toolkit's tk2dSprite (with what it has from tk2dBaseSprite): a sprite shown from a collection by id.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	[SerializeField] tk2dSpriteCollectionData collection;
	[SerializeField] int _spriteId = 0;
	[SerializeField] Color _color = Color.white;

	public tk2dSpriteCollectionData Collection
	{
		get { return collection; }
		set { collection = value; }
	}

	public Color color { get { return _color; } set { _color = value; } }

	// Kept within the collection's sprites, as tk2d does.
	public int spriteId
	{
		get { return _spriteId; }
		set
		{
			if (collection != null && collection.spriteDefinitions.Length > 0)
				value = (int)Mathf.Clamp(value, 0, collection.spriteDefinitions.Length - 1);
			// Only the id is stored here, whereas tk2d also rebuilds the sprite's mesh for the new
			// id.
			_spriteId = value;
		}
	}

	public int GetSpriteIdByName(string name)
	{
		return collection != null ? collection.GetSpriteIdByName(name, 0) : 0;
	}

	public void SetSprite(int newSpriteId)
	{
		spriteId = newSpriteId;
	}

	public bool SetSprite(string spriteName)
	{
		int id = collection != null ? collection.GetSpriteIdByName(spriteName, -1) : -1;
		if (id == -1)
		{
			Debug.LogError("SetSprite - Sprite not found in collection: " + spriteName);
			return false;
		}
		SetSprite(id);
		return true;
	}
}
