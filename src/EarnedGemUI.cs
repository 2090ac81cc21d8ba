/*
 * Shows the gems earned in the current run. It refreshes on every change event and once on enable,
 * so the text is correct before the first change.
 */
using UnityEngine;
using UnityEngine.UI;

public class EarnedGemUI : MonoBehaviour
{
	public string format;
	public Text gemText;
	
	void OnEnable ()
	{
		if (! StartFlag.isStart) return;
		DataClass.Instance.gameData.OnEarnedGemChange.OnAction += UpdateUI;
		UpdateUI(DataClass.Instance.gameData.EarnedGem);
	}

	void OnDisable ()
	{
		if (! StartFlag.isStart) return;
		DataClass.Instance.gameData.OnEarnedGemChange.OnAction -= UpdateUI;
	}
	
	void UpdateUI (int num)
	{
		// An empty format shows the bare number; otherwise num fills {0}.
		if (string.IsNullOrEmpty(format))
			gemText.text = num.ToString();
		else
			gemText.text = string.Format(format, num);
	}
}
