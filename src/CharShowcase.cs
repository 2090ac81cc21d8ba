/*
 * Shows the showcase model of the selected character under anchor. The model is rebuilt on each
 * selection change while the component is enabled, and the select button opens the
 * character-select object.
 */
using UnityEngine;

public class CharShowcase : MonoBehaviour {

	public Transform anchor;
	public BoxCollider2D selectBtnCollider;
	private Vector2 clickPos;

	void OnEnable () {
		
		if (!StartFlag.isStart) return;
		
		DataClass.Instance.userData.OnSelectedCharChange.OnAction += UpdateUI;
		// Called once right after subscribing, so the current selection shows without waiting for
		// a change.
		UpdateUI(DataClass.Instance.userData.SelectedChar);
	}
	void OnDisable() {
		if (!StartFlag.isStart) return;
		
		DataClass.Instance.userData.OnSelectedCharChange.OnAction -= UpdateUI;
	}

	void UpdateUI(string code){
		CharStatic charStatic = CharStatic.dict[code];
		
		Transform obj = anchor.FillObject(charStatic.showcasePrefab);
	}


	public void ButtonAct_Select(){
		DCUtility.soundPopAtOrigin("click");
		GameObjectProvider.Instance.StartupObject("charSelect", null);
	}
}
