/*
 * Writes the current stage number into stageText when enabled. formatString is used as a
 * string.Format pattern with the number as argument {0}, or the bare number is shown if the
 * pattern is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameStageUI : MonoBehaviour {

	public Text stageText;
	public string formatString;
	
	void OnEnable () {
		
		if (!StartFlag.isStart) return;
		
		
		UpdateUI();
	}

	void UpdateUI(){
		if (string.IsNullOrEmpty(formatString)) stageText.text = DataClass.Instance.gameData.currentStageNum.ToString();
		else stageText.text = string.Format(formatString, DataClass.Instance.gameData.currentStageNum); 
	}


}
