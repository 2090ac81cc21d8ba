/*
 * Keeps a text label showing the user's arrow count by subscribing to OnArrowNumChange while
 * enabled and drawing the current value at once instead of waiting for the next change. Enable and
 * disable both skip their work when StartFlag.isStart is false.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowUI : MonoBehaviour {
	public Text arrowText;
	void OnEnable () {
		if(!StartFlag.isStart)return;
		DataClass.Instance.userData.OnArrowNumChange.OnAction += UpdateUI;
		UpdateUI(DataClass.Instance.userData.ArrowNum);
	}
	void OnDisable(){
		if(!StartFlag.isStart)return;
		DataClass.Instance.userData.OnArrowNumChange.OnAction -= UpdateUI;
	}
	void UpdateUI(int count){
		this.arrowText.text = count.ToString ();
	}
}
