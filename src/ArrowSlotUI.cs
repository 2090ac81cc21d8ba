/*
 * Shows the current arrow count in a Text. It refreshes both on the user data's OnArrowNumChange
 * event and by polling every updateInterval seconds, subscribing on enable and unsubscribing on
 * disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowSlotUI : MonoBehaviour {
	public Text heartNumText;
	public float updateInterval;
	
	private float nextUpdateTime = 0;
	
	void OnEnable() {
		if(DataClass.Instance == null){
			return;
		}
		DataClass.Instance.userData.OnArrowNumChange.OnAction += UpdateUI;
		// The text is set right away so it is correct as soon as the object is enabled. The first
		// poll comes one interval later.
		nextUpdateTime = Time.time + updateInterval;
		UpdateUI(DataClass.Instance.userData.ArrowNum);
	}
	void OnDisable() {
		if(DataClass.Instance == null){
			return;
		}
		DataClass.Instance.userData.OnArrowNumChange.OnAction -= UpdateUI;
	}
	void UpdateUI(int num) {
		heartNumText.text = num.ToString();
	}
	void Update () {
		if(Time.time > nextUpdateTime){
			nextUpdateTime = Time.time + updateInterval;
			UpdateUI(DataClass.Instance.userData.ArrowNum);
		}
	}
}
