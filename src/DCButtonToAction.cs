using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the button actions: ButtonAct runs on each click of the Button on the same object.
/// </summary>
public abstract class DCButtonToAction : MonoBehaviour {

	// Hooked in both, so the Button is found whichever component was added first.
	void Awake() {
		Hook();
	}

	void Start() {
		Hook();
	}

	void Hook() {
		Button button = GetComponent<Button>();
		if (button != null) {
			button.onClick.RemoveListener(ButtonAct);
			button.onClick.AddListener(ButtonAct);
		}
	}

	public abstract void ButtonAct();
}
