/*
 * Mirrors the player's total gem count into a counting display. It sets the value once on enable
 * and again on each gem-count change event.
 */
using UnityEngine;
using UnityEngine.UI;

public class GemUI : MonoBehaviour
{
	public DCNumberCounting gemCounting;
	
	void OnEnable ()
	{
		if (! StartFlag.isStart) return;
		DataClass.Instance.userData.OnGemNumChange.OnAction += UpdateUI;
		
		UpdateUI(DataClass.Instance.userData.GemNum);
	}

	void OnDisable ()
	{
		if (! StartFlag.isStart) return;
		DataClass.Instance.userData.OnGemNumChange.OnAction -= UpdateUI;
	}
	
	void UpdateUI (int count)
	{
		gemCounting.Val = count;
	}
}
