using UnityEngine;

/// <summary>
/// Shows one of its tabs at a time.
/// </summary>
public class DCTab : MonoBehaviour {
	public GameObject[] tabs;

	public int tabLength {
		get { return tabs.Length; }
	}

	/// <summary>
	/// Shows tab num only; -1 (or any index out of range) hides them all.
	/// </summary>
	public void TabSelect(int num) {
		for (int i = 0; i < tabs.Length; i++) {
			if (tabs[i] != null) tabs[i].SetActive(i == num);
		}
	}
}
