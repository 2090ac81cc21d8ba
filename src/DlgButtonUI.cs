using UnityEngine;
using System;

/// <summary>
/// The exit dialogs ("pause", "pauseInGame"). Its buttons call ButtonActSelect with 0 for yes and
/// 1 for no, and the back key sends 1; the handler runs once and the dialog is removed.
/// </summary>
public class DlgButtonUI : MonoBehaviour {
	Action<int> selectAction;

	public void Init(Action<int> handler) {
		selectAction = handler;
	}

	public void ButtonActSelect(int select) {
		Action<int> handler = selectAction;
		selectAction = null;
		if (handler != null) handler(select);
		// KillObject ignores the second call that GameControl's back key makes after this one.
		if (GameObjectProvider.Instance != null) {
			GameObjectProvider.Instance.KillObject(gameObject);
		} else {
			Destroy(gameObject);
		}
	}
}
