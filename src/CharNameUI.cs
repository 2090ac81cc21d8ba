/*
 * Shows the localized name of the selected character, looked up in CharStatic.dict by the
 * SelectedChar code. It redraws on enable, on every OnSelectedCharChange while enabled, and from
 * OnLocalize, so the name follows a language change.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharNameUI : MonoBehaviour {
	public Text nameText;
	void OnEnable(){
		if(!StartFlag.isStart)return;
		DataClass.Instance.userData.OnSelectedCharChange.OnAction += UpdateUI;
		UpdateUI ( DataClass.Instance.userData.SelectedChar );
	}
	void OnLocalize(){
		if(!StartFlag.isStart)return;
		UpdateUI (DataClass.Instance.userData.SelectedChar);
	}
	void OnDisable(){
		if(!StartFlag.isStart)return;
		DataClass.Instance.userData.OnSelectedCharChange.OnAction -= UpdateUI;
	}
	void UpdateUI(string code){
		CharStatic info = CharStatic.dict [code];
		nameText.text = Localization.Get ( info.charName );
	}
}
