/*
 * Shows one badge per active boost in the game data. Anchor i is activated and filled with the
 * i-th boost's badge prefab, and anchors beyond the boost count are hidden, so with 3 anchors and
 * 1 boost only the first is shown. It redraws on enable and whenever OnBoostChange fires.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoostBadgeUI : MonoBehaviour {
	public Transform[] badgeAnchor;
	void OnEnable () {
		if(!StartFlag.isStart)return;
		DataClass.Instance.gameData.OnBoostChange.OnAction += UpdateUI;
		UpdateUI ();
	}
	void OnDisable(){
		if(!StartFlag.isStart)return;
		DataClass.Instance.gameData.OnBoostChange.OnAction -= UpdateUI;
	}
	void UpdateUI(){
		GameData gd = DataClass.Instance.gameData;
		// A null boost list is replaced with an empty one, so the loop then hides every anchor.
		if(gd.boostList == null)gd.boostList = new List<BoostStatic>();
		for (int i = 0; i < badgeAnchor.Length; i++) {
			if(i >= gd.boostList.Count){
				badgeAnchor[i].gameObject.SetActive(false);
			}else{
				badgeAnchor[i].gameObject.SetActive(true);
				badgeAnchor[i].FillObject(gd.boostList[i].uiBadgePrefab);
			}
		}
	}

}
