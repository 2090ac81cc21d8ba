/*
 * Shows the current heart count, refreshing on enable and on each heart change event.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeartLifeUI : MonoBehaviour
{
	public Text heartText;
	public GameObject retryHeart;
	
	void OnEnable ()
	{
		if (! StartFlag.isStart) return;
		DataClass.Instance.gameData.OnHeartNumChange.OnAction += UpdateUI;
		
		UpdateUI(DataClass.Instance.gameData.HeartNum);
	}

	void OnDisable ()
	{
		if (! StartFlag.isStart) return;
		DataClass.Instance.gameData.OnHeartNumChange.OnAction -= UpdateUI;
	}
	
	void UpdateUI (int count)
	{
		// retryHeart is optional. It is shown while retryNum is above zero, and that check runs
		// only when the heart count updates.
		if (retryHeart != null)
			retryHeart.SetActive((DataClass.Instance.gameData.retryNum > 0));
		heartText.text = count.ToString();
	}
}
