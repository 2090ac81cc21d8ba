/*
 * Each BackgroundStatic registers itself by id in a shared dictionary during Awake and then
 * deactivates its own object. MakeList copies the entries into list sorted by id, and IndexOf
 * searches that list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BackgroundStatic : MonoBehaviour {
	public static Dictionary<string, BackgroundStatic> dict;
	public static List<BackgroundStatic> list;
	
	public string id;
	public string bgName;
	public string bgDesc;
	
	public GameObject playablePrefab;
	public GameObject showcasePrefab;
	public DCCost buyCost;
	
	void Awake () {
		if (dict == null) {
			dict = new Dictionary<string, BackgroundStatic>();
		}
		if (list == null) {
			list = new List<BackgroundStatic>();
		}
		if (!dict.ContainsKey(id)) {
			dict.Add(id, this);
		} else if (dict[id] == null) {
			dict[id] = this;
		}
	}
	
	void OnEnable() {
		gameObject.SetActive(false);
	}
	
	public static void MakeList() {
		list = dict.OrderBy(kp => kp.Key).Select(kp => kp.Value).ToList();
	}
	
	public static int IndexOf(string id) {
		for (int i = 0; i < list.Count; i++) {
			if (list[i].id == id) {
				return i;
			}
		}
		return -1;
	}
}
