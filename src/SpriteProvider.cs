using UnityEngine;

/// <summary>
/// The sprites the scripts ask for by name.
/// </summary>
public class SpriteProvider : MonoBehaviour {
	public static SpriteProvider Instance;

	public Sprite[] sprites;

	void Awake() {
		Instance = this;
	}

	public Sprite GetSprite(string name) {
		foreach (Sprite s in sprites) {
			if (s != null && s.name == name) return s;
		}
		return null;
	}
}
