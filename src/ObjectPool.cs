using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawn takes a recycled copy of the prefab when there is one, else makes one; Recycle disables
/// the object and keeps it for the next Spawn of the same prefab.
/// </summary>
public static class ObjectPool
{
	static Dictionary<GameObject, Stack<GameObject>> pooled = new Dictionary<GameObject, Stack<GameObject>>();
	static Dictionary<GameObject, GameObject> spawnedFrom = new Dictionary<GameObject, GameObject>();

	public static GameObject Spawn(this GameObject prefab, Vector3 position)
	{
		Stack<GameObject> pool;
		if (!pooled.TryGetValue(prefab, out pool)) {
			pool = new Stack<GameObject>();
			pooled[prefab] = pool;
		}
		// Copies destroyed with their scene are skipped.
		GameObject obj = null;
		while (obj == null && pool.Count > 0) {
			obj = pool.Pop();
		}
		if (obj == null) {
			obj = (GameObject)Object.Instantiate(prefab, position, Quaternion.identity);
			spawnedFrom[obj] = prefab;
		}
		else {
			obj.transform.position = position;
			obj.SetActive(true);
		}
		return obj;
	}

	public static void Recycle(this GameObject obj)
	{
		GameObject prefab;
		if (spawnedFrom.TryGetValue(obj, out prefab)) {
			obj.SetActive(false);
			pooled[prefab].Push(obj);
		}
		else {
			Object.Destroy(obj);
		}
	}
}
