/*
 * Boost offer screen: on each enable it picks a random boost for the configured game mode, shows
 * its showcase, name, description and cost, and selects a record tab by the boost's option. The
 * boost is granted either by paying its cost or by finishing a rewarded video. Both paths add it
 * to the game data, count it in the record, run the achievement check and send SELECTED to the
 * game state machine, while skipping sends SKIP.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostShopUI : MonoBehaviour {
	public Transform boostShowcaseAnchor;
	public Text boostNameText;
	public Text boostDescText;
	public DCCostControl boostCostControl;
	public Button adBtn;
	public DCTab recordTab;
	public DCGameMode gameMode;
	BoostStatic currentBoost;
	void OnEnable(){
		if(!StartFlag.isStart)return;
		adBtn.interactable = RewardVideoControl.IsReady ();
		UpdateUI ();
	}
	void UpdateUI(){
		BoostStatic boost = BoostStatic.ChooseRandomBoost (gameMode);
		currentBoost = boost;
		boostShowcaseAnchor.FillObject (boost.uiShowcasePrefab);
		boostNameText.text = Localization.Get (boost.boostName);
		boostDescText.text = Localization.Get (boost.boostDesc);
		boostCostControl.Cost = boost.buyCost;
		// CoinAtGrave and RecoverAtGrave share tab 3; RestartAtGrave uses 2, RestartAtTodayBest 1
		// and RestartAtAlltimeBest 0, and any other option passes -1.
		switch (boost.option.option) {
		case BoostOption.Option.CoinAtGrave:
		case BoostOption.Option.RecoverAtGrave:
		recordTab.TabSelect (3);
			break;
		case BoostOption.Option.RestartAtGrave:
		recordTab.TabSelect (2);
			break;
		case BoostOption.Option.RestartAtTodayBest:
		recordTab.TabSelect (1);
			break;
		case BoostOption.Option.RestartAtAlltimeBest:
		recordTab.TabSelect (0);
			break;
		default:
		recordTab.TabSelect (-1);
			break;
		}
	}
	void ADFinished(bool result){
		// The handler detaches first, so one video finish grants the boost once.
		RewardVideoControl.OnADFinished.OnAction -= ADFinished;
		if (result) {
			DCUtility.soundPopAtOrigin ("buy");
			DataClass.Instance.gameData.AddBoost (currentBoost);
			ToasterMessage.Instance.SetSimpleMessage (Localization.Get ("youGotBoost"),0.5f,false,string.Empty);
			DataClass.Instance.userData.record.boostCount++;
			DataClass.Instance.Achievement ();
			GameControl.Instance.fsm.SendEvent ("SELECTED");
		}
	}
	public void ButtonAct_AD(){
		if (currentBoost == null)
			return;
		// Removing before adding keeps a single subscription when the button is tapped more than
		// once.
		RewardVideoControl.OnADFinished.OnAction -= ADFinished;
		RewardVideoControl.OnADFinished.OnAction += ADFinished;
		RewardVideoControl.ShowVideo ();
	}
	public void ButtonAct_Cost(){
		if (currentBoost == null)
			return;
		if (DataClass.Instance.userData.ConsumeCost (currentBoost.buyCost)) {
			DCUtility.soundPopAtOrigin ("buy");
			DataClass.Instance.gameData.AddBoost (currentBoost);
			ToasterMessage.Instance.SetSimpleMessage (Localization.Get ("youGotBoost"),string.Empty);
			DataClass.Instance.userData.record.boostCount++;
			DataClass.Instance.Achievement ();
			GameControl.Instance.fsm.SendEvent ("SELECTED");
		} else {
			NotEnoughCredit.PopNotEnoughDlg (currentBoost.buyCost);
		}
	}
	/// <summary>
	/// Back input takes the same path as the skip button.
	/// </summary>
	void BackEvent(){
		ButtonAct_Skip ();
	}
	public void ButtonAct_Skip(){
		GameControl.Instance.fsm.SendEvent ("SKIP");
	}
}
