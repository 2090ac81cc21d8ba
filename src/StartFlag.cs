using UnityEngine;

// The first object of the start scene: the other scripts wait for isStart.
public class StartFlag : MonoBehaviour {
	public static bool isStart;

	void Awake() {
		isStart = true;
		DontDestroyOnLoad(gameObject);
	}
}
