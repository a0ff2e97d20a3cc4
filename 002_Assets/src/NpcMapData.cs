/*
 * Mini-map size and name fields on the prefab that NpcMap clones.
 */
using UnityEngine;

public class NpcMapData : MonoBehaviour
{
	public int mMiniMapWidth;

	public int mMiniMapHeight;

	public string mMiniMapName = string.Empty;

	public void SetMapData()
	{
	}
}
