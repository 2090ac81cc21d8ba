/*
 * Keeps coinText equal to the game coin count while enabled. It subscribes to count changes and
 * draws the current value straight away.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinUI : MonoBehaviour {

	public Text coinText;

	void OnEnable () {

		if (!StartFlag.isStart) return;

		DataClass.Instance.gameData.OnCoinNumChange.OnAction += UpdateUI;
		UpdateUI(DataClass.Instance.gameData.CoinNum);
	}

	void OnDisable() {
		if (!StartFlag.isStart) return;

		DataClass.Instance.gameData.OnCoinNumChange.OnAction -= UpdateUI;
	}

	void UpdateUI(int count){
		coinText.text = count.ToString();
	}
}
