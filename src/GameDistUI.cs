using UnityEngine;
using UnityEngine.UI;

public class GameDistUI : MonoBehaviour
{
	public Text distanceText;
	public string distanceFormat;
	
	void OnEnable ()
	{
		if (! StartFlag.isStart) return;
		DataClass.Instance.gameData.OnDistanceChange.OnAction += UpdateDistance;
		
		UpdateDistance(DataClass.Instance.gameData.Distance);
	}

	void OnDisable ()
	{
		if (! StartFlag.isStart) return;
		DataClass.Instance.gameData.OnDistanceChange.OnAction -= UpdateDistance;
	}
	
	void UpdateDistance (float distance)
	{
		// Negative distances show as 0. The format gets the whole metres as {0} and tenths as {1}:
		// 12.34 gives 12 and 3.
		var num =  Mathf.Max(0f, distance);
		if (string.IsNullOrEmpty(distanceFormat))
			distanceText.text = num.ToString();
		else
			distanceText.text = string.Format(distanceFormat, Mathf.Floor(num), Mathf.Floor((num - Mathf.Floor(num)) * 10));
	}
}
