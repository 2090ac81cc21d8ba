/*
 * Gift screen that grants either gems or one arrow. OnEnable picks the reward and shows its tab,
 * and the OK or back action grants it once. The same action then shows an ad, advances the game
 * state machine and removes the screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GiftUI : MonoBehaviour {

	public DCTab displayTab;
	public Text giftGemText;
	
	private int currentTab;
	/// <summary>
	/// Guards ButtonAct_OK so that repeated presses, or back plus OK, grant only one reward per
	/// enable.
	/// </summary>
	private bool isStart;
	


	void OnEnable () {
		
		if (!StartFlag.isStart) return;
		
		isStart = false;
		
		UpdateUI();
	}

	void UpdateUI () {
		giftGemText.text = "+" + DCConst.giftGem.ToString();

		// Once the arrow count is at or above the maximum, the gift is always gems.
		if (DataClass.Instance.userData.ArrowNum >= DCConst.maxArrowNum){
			currentTab = 0;
		}
		else {
			// Otherwise there is a 70 in 100 chance of an arrow (tab 1) and a 30 in 100 chance of
			// gems (tab 0).
			currentTab =  UnityEngine.Random.Range(0, 100) < 70 ? 1 : 0;
		}

		displayTab.TabSelect(currentTab);
	}

	public void ButtonAct_OK(){
		if (isStart) return;
		
		isStart = true;
		
		switch(currentTab){
		case 0:
			DataClass.Instance.userData.GemNum += DCConst.giftGem;
			break;
		case 1:
			DataClass.Instance.userData.ArrowNum++;
			break;
		}

		AdManager.Instance.ShowInitializeAd();
		
		GameControl.Instance.fsm.SendEvent("NEXT");
		
		GameObjectProvider.Instance.KillObject(gameObject);
	}

	/// <summary>
	/// The back action takes the same path as OK, so closing still grants the reward.
	/// </summary>
	void BackEvent(){
		ButtonAct_OK();
	}
}
