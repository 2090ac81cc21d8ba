using UnityEngine;

/// <summary>
/// The prefabs the scripts ask for by name.
/// </summary>
public class PrefabProvider : MonoBehaviour {
	public static PrefabProvider Instance;

	public GameObject[] prefabs;

	void Awake() {
		Instance = this;
	}

	public GameObject GetPrefabObject(string name) {
		foreach (GameObject p in prefabs) {
			if (p != null && p.name == name) return p;
		}
		return null;
	}

	/// <summary>
	/// A new instance under parent, or under the object tagged anchorTag when parent is null,
	/// keeping the prefab's local placement; null when there is no such prefab.
	/// </summary>
	public GameObject InstancePrefab(string name, Transform parent, string anchorTag) {
		GameObject prefab = GetPrefabObject(name);
		if (prefab == null) {
			Debug.LogWarning("PrefabProvider: no prefab " + name);
			return null;
		}
		GameObject go = Instantiate(prefab) as GameObject;
		if (parent == null) {
			GameObject anchor = GameObject.FindGameObjectWithTag(anchorTag);
			if (anchor != null) parent = anchor.transform;
		}
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>
	/// As above, placed at pos and rot local to the parent.
	/// </summary>
	public GameObject InstancePrefab(string name, Vector3 pos, Quaternion rot, Transform parent, string anchorTag) {
		GameObject go = InstancePrefab(name, parent, anchorTag);
		if (go != null) {
			go.transform.localPosition = pos;
			go.transform.localRotation = rot;
		}
		return go;
	}
}
