/*
 * Draws a progress gauge for a run. The player's head marker slides between startPos and endPos as
 * distance events arrive, and two markers show the last-run and all-time-best distances. OnEnable
 * caches the game data, subscribes three handlers and places the markers; OnDisable unsubscribes
 * the same three, so the two must stay paired. Every position comes from InverseLerp over the
 * run's start and goal distances, followed by Lerp between the two local end positions.
 */
using UnityEngine;
using UnityEngine.UI;

public class DistGaugeUI : MonoBehaviour
{
	public Vector3 startPos;
	public Vector3 endPos;
	public Transform gravePointAnchor;
	public Transform bestPointAnchor;
	
	public Transform playerHeadAnchor;
	public Transform playerHeadShowcaseAnchor;
	public Text startText;
	public Text goalText;
	
	private GameData gd;
	
	void OnEnable ()
	{
		if (! StartFlag.isStart) return;
		gd = DataClass.Instance.gameData;
		var ud = DataClass.Instance.userData;
		gd.OnDistanceChange.OnAction += UpdateUI;
		gd.OnPlayerPassAlltimeBestDistance.OnAction += PlayerPassBestDistance;
		gd.OnPlayerPassLastDistance.OnAction += PlayerPassGraveDistance;
		
		playerHeadShowcaseAnchor.FillObject(CharStatic.dict[DataClass.Instance.userData.SelectedChar].headPrefab);
		startText.text = string.Format("{0:0}m", AppData.Instance.GetStartDistance((int)gd.currentStageNum, gd.gameMode));
		goalText.text = string.Format("{0:0}m", AppData.Instance.GetGoalDistance((int)gd.currentStageNum, gd.gameMode));
		
		// Both markers are switched back on first, because the pass handlers may have hidden them
		// during an earlier run.
		gravePointAnchor.gameObject.SetActive(true);
		bestPointAnchor.gameObject.SetActive(true);
		// Markers that land at the very ends are hidden rather than drawn. For example, with start
		// 0 and goal 1000, a last distance of 5 gives 0.005, which is below 0.01, so the grave
		// marker is switched off. The marker's own anchored y is added on top of the lerped point.
		var pos = Mathf.InverseLerp(gd.gameStartDistance, gd.gameGoalDistance, DataClass.Instance.GetLastDistance(gd.gameMode));
		if (pos > 0.01f && pos < 0.99f)
			gravePointAnchor.localPosition = Vector3.Lerp(startPos, endPos, pos) + new Vector3(0, (gravePointAnchor as RectTransform).anchoredPosition.y, 0);
		else
			gravePointAnchor.gameObject.SetActive(false);
			
		pos = Mathf.InverseLerp(gd.gameStartDistance, gd.gameGoalDistance, DataClass.Instance.GetBestDistanceEver(gd.gameMode));
		if (pos > 0.01f && pos < 0.99f)
			bestPointAnchor.localPosition = Vector3.Lerp(startPos, endPos, pos) + new Vector3(0, (bestPointAnchor as RectTransform).anchoredPosition.y, 0);
		else
			bestPointAnchor.gameObject.SetActive(false);
	}
	
	void OnDisable ()
	{
		if (! StartFlag.isStart) return;
		DataClass.Instance.gameData.OnDistanceChange.OnAction -= UpdateUI;
		gd.OnPlayerPassAlltimeBestDistance.OnAction -= PlayerPassBestDistance;
		gd.OnPlayerPassLastDistance.OnAction -= PlayerPassGraveDistance;
	}

	/// <summary>
	/// InverseLerp clamps to 0..1, so a distance before the start or past the goal pins the head at
	/// that end of the gauge.
	/// </summary>
	void UpdateUI (float distance)
	{
		var pos = Mathf.InverseLerp(gd.gameStartDistance, gd.gameGoalDistance, distance);
		playerHeadAnchor.localPosition = Vector3.Lerp(startPos, endPos, pos);
	}
	
	void PlayerPassBestDistance ()
	{
		bestPointAnchor.gameObject.SetActive(false);
	}
	
	void PlayerPassGraveDistance ()
	{
		gravePointAnchor.gameObject.SetActive(false);
	}
}
