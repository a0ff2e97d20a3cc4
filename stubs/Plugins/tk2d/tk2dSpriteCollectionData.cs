// Replaces 2D Toolkit's tk2dSpriteCollectionData: a collection's sprite definitions, found by id or name.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	Dictionary<string, int> spriteNameLookupDict;
	tk2dSpriteDefinition[] lookupBuiltFrom;

	// The id of the sprite named name, or defaultValue when the collection has none.
	public int GetSpriteIdByName(string name, int defaultValue)
	{
		if (spriteNameLookupDict == null || lookupBuiltFrom != spriteDefinitions) InitDictionary();
		int id;
		return spriteNameLookupDict.TryGetValue(name, out id) ? id : defaultValue;
	}

	public tk2dSpriteDefinition GetSpriteDefinition(string name)
	{
		int id = GetSpriteIdByName(name, -1);
		return id == -1 ? null : spriteDefinitions[id];
	}

	public bool IsValidSpriteId(int id)
	{
		return id >= 0 && id < spriteDefinitions.Length && spriteDefinitions[id] != null && spriteDefinitions[id].Valid;
	}

	void InitDictionary()
	{
		spriteNameLookupDict = new Dictionary<string, int>(spriteDefinitions.Length);
		for (int i = 0; i < spriteDefinitions.Length; ++i)
			if (spriteDefinitions[i] != null && spriteDefinitions[i].Valid && !spriteNameLookupDict.ContainsKey(spriteDefinitions[i].name))
				spriteNameLookupDict[spriteDefinitions[i].name] = i;
		lookupBuiltFrom = spriteDefinitions;
	}
}
