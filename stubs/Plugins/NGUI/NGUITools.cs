// Replaces the part of NGUI 2.x NGUITools its components use: looking up optional components without adding any.
using UnityEngine;

internal static class NGUITools
{
	// The component of type T on go, or null (GetComponent<T> in the Unity stand-in may make one for a missing prefab).
	internal static T Find<T>(GameObject go) where T : Component
	{
		T[] found = go.GetComponents<T>();
		return found.Length > 0 ? found[0] : null;
	}

	internal static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T found = Find<T>(t.gameObject);
			if (found != null) return found;
		}
		return null;
	}
}
