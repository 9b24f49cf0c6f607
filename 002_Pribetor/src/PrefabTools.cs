using UnityEngine;

public static class PrefabTools
{
	/// <summary>
	/// Instantiates the prefab under parent (keeping its local layout) and returns the copy.
	/// </summary>
	public static GameObject LoadPrefab(GameObject prefab, GameObject parent)
	{
		GameObject go = Object.Instantiate(prefab);
		go.transform.SetParent(parent.transform, false);
		return go;
	}
}
