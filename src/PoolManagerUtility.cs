using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Object pool. Spawn reuses a despawned instance of the same prefab before it instantiates a new
/// one; Despawn deactivates an instance and keeps it for reuse where it is, DespawnToParent also
/// moves it back under the pool's own hidden "Pool" object (the spawners count their anchor's
/// children). The pool names are accepted as the callers pass them; instances are kept per prefab.
/// A null prefab spawns nothing and returns null.
/// </summary>
public static class PoolManagerUtility {
	static Transform root;
	static Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
	static Dictionary<GameObject, List<GameObject>> despawned = new Dictionary<GameObject, List<GameObject>>();

	/// <summary>
	/// An instance at pos and rot (world) under parent, or at the scene root when parent is null.
	/// </summary>
	public static Transform Spawn(string pool, GameObject prefab, Vector3 pos, Quaternion rot, Transform parent = null) {
		Transform t = Take(prefab);
		if (prefab == null) return null;
		if (t == null) {
			t = (Object.Instantiate(prefab, pos, rot) as GameObject).transform;
			prefabOf[t.gameObject] = prefab;
		}
		t.SetParent(parent);
		t.position = pos;
		t.rotation = rot;
		t.gameObject.SetActive(true);
		return t;
	}

	/// <summary>
	/// An instance under the object tagged anchorTag, keeping the prefab's local placement.
	/// </summary>
	public static Transform Spawn(string pool, GameObject prefab, string anchorTag) {
		Transform t = Take(prefab);
		if (prefab == null) return null;
		GameObject anchor = GameObject.FindGameObjectWithTag(anchorTag);
		if (t == null) {
			t = (Object.Instantiate(prefab) as GameObject).transform;
			prefabOf[t.gameObject] = prefab;
		}
		t.SetParent(anchor != null ? anchor.transform : null, false);
		t.localPosition = prefab.transform.localPosition;
		t.localRotation = prefab.transform.localRotation;
		t.localScale = prefab.transform.localScale;
		t.SetAsLastSibling();
		t.gameObject.SetActive(true);
		return t;
	}

	public static void Despawn(string pool, Transform t) {
		if (t == null) return;
		GameObject go = t.gameObject;
		GameObject prefab;
		go.SetActive(false);
		if (!prefabOf.TryGetValue(go, out prefab)) return;
		List<GameObject> list = despawned[prefab];
		if (!list.Contains(go)) list.Add(go);
	}

	public static void DespawnToParent(string pool, Transform t) {
		if (t == null) return;
		Despawn(pool, t);
		t.SetParent(Root());
	}

	static Transform Root() {
		if (root == null) {
			GameObject go = new GameObject("Pool");
			Object.DontDestroyOnLoad(go);
			root = go.transform;
			// A new root means the old one and its instances were destroyed (a scene reset).
			prefabOf.Clear();
			despawned.Clear();
		}
		return root;
	}

	static Transform Take(GameObject prefab) {
		Root();
		if (prefab == null) return null;
		List<GameObject> list;
		if (!despawned.TryGetValue(prefab, out list)) {
			despawned[prefab] = list = new List<GameObject>();
		}
		list.RemoveAll(o => o == null || o.activeSelf);
		if (list.Count == 0) return null;
		GameObject go = list[list.Count - 1];
		list.RemoveAt(list.Count - 1);
		return go.transform;
	}
}
