using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a number on the Text of its object, counting from the shown value to a new one over
/// duration seconds (unscaled time, so it counts while the game is paused). The first value, or
/// one set while the object is inactive, shows at once.
/// </summary>
public class DCNumberCounting : MonoBehaviour {
	public float duration = 0.5f;
	public int maxSteps = 20;

	Text text;
	long shown;
	bool hasValue;

	public int Val {
		set {
			DCAnimation.Stop(gameObject);
			if (!hasValue || !gameObject.activeInHierarchy) {
				hasValue = true;
				Show(value);
				return;
			}
			int steps = (int)System.Math.Min(System.Math.Abs(value - shown), maxSteps);
			DCAnimation.AddCountAnim(gameObject, shown, value, steps, duration, Show, true);
		}
	}

	void Show(long num) {
		if (text == null) text = GetComponent<Text>();
		shown = num;
		text.text = num.ToString();
	}
}
