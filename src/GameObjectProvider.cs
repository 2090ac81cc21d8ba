using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows and closes the scene's UI panels by name. objects lists the panels that live under
/// UIAnchor (inactive until started); a name with no panel is instanced from PrefabProvider under
/// UIAnchor and kept for the next start. Names compare without the "(Clone)" suffix.
/// </summary>
public class GameObjectProvider : MonoBehaviour {
	public static GameObjectProvider Instance;

	public GameObject[] objects;

	List<GameObject> instances = new List<GameObject>();
	HashSet<GameObject> killed = new HashSet<GameObject>();

	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// Activates the named object as the topmost sibling (clearing its close flags), or instances
	/// the prefab of that name under parent, or under UIAnchor when parent is null.
	/// </summary>
	public GameObject StartupObject(string name, Transform parent = null) {
		GameObject go = Find(name);
		if (go == null) {
			if (PrefabProvider.Instance == null) return null;
			go = PrefabProvider.Instance.InstancePrefab(name, parent, "UIAnchor");
			if (go == null) return null;
			go.name = name;
			instances.Add(go);
			return go;
		}
		if (parent != null) go.transform.SetParent(parent, false);
		SetFlags(go, false, false);
		go.transform.SetAsLastSibling();
		go.SetActive(true);
		return go;
	}

	public void QuitObject(string name) {
		QuitObject(Find(name));
	}

	/// <summary>
	/// Deactivates the object; a DCAnimateClose on it has isQuit set first.
	/// </summary>
	public void QuitObject(GameObject go) {
		if (go == null || !go.activeSelf) return;
		SetFlags(go, true, false);
		go.SetActive(false);
	}

	/// <summary>
	/// Removes an instance (deactivated now, destroyed at the end of the frame; a second call is
	/// ignored). A panel listed in objects is only deactivated, so it can be started again. A
	/// DCAnimateClose on it has isKill set first.
	/// </summary>
	public void KillObject(GameObject go) {
		if (go == null || killed.Contains(go)) return;
		SetFlags(go, false, true);
		if (System.Array.IndexOf(objects, go) >= 0) {
			go.SetActive(false);
			return;
		}
		killed.RemoveWhere(o => o == null);
		killed.Add(go);
		instances.Remove(go);
		go.SetActive(false);
		Destroy(go);
	}

	/// <summary>
	/// Closes every active object of this provider but the listed names, as QuitObject does.
	/// </summary>
	public void QuitAllActivedObject(string[] except) {
		foreach (GameObject go in Actived(except)) QuitObject(go);
	}

	/// <summary>
	/// Forced close: deactivates every active object but the listed names without setting any
	/// close flag.
	/// </summary>
	public void DisableAllActivedObject(string[] except) {
		foreach (GameObject go in Actived(except)) go.SetActive(false);
	}

	List<GameObject> Actived(string[] except) {
		instances.RemoveAll(o => o == null);
		List<GameObject> list = new List<GameObject>();
		foreach (GameObject go in objects) {
			if (go != null && go.activeSelf && (except == null || System.Array.IndexOf(except, Strip(go.name)) < 0)) list.Add(go);
		}
		foreach (GameObject go in instances) {
			if (go.activeSelf && (except == null || System.Array.IndexOf(except, Strip(go.name)) < 0)) list.Add(go);
		}
		return list;
	}

	GameObject Find(string name) {
		instances.RemoveAll(o => o == null);
		foreach (GameObject go in objects) {
			if (go != null && Strip(go.name) == name) return go;
		}
		foreach (GameObject go in instances) {
			if (Strip(go.name) == name) return go;
		}
		return null;
	}

	static string Strip(string name) {
		return name.EndsWith("(Clone)") ? name.Substring(0, name.Length - 7) : name;
	}

	static void SetFlags(GameObject go, bool isQuit, bool isKill) {
		DCAnimateClose close = go.GetComponent<DCAnimateClose>();
		if (close != null) {
			close.isQuit = isQuit;
			close.isKill = isKill;
		}
	}
}
