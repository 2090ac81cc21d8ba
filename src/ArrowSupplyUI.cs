/*
 * Arrow refill panel: buying a single arrow spends the configured gem cost, while finishing a
 * rewarded video fills arrows to DCConst.maxArrowNum and then closes the panel. Both paths refuse
 * once ArrowNum has reached that maximum. The video path learns the outcome through ADFinished,
 * which detaches itself before acting.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowSupplyUI : MonoBehaviour {
	public Sprite arrowSprite;
	public Sprite arrowFullSprite;
	public DCCostControl arrowOneCost;
	public Button adBtn;
	/// <summary>
	/// The cost label and the ad button state are refreshed only on enable, so a video that becomes
	/// ready while the panel is open leaves the button as it was.
	/// </summary>
	void OnEnable(){
		arrowOneCost.Cost = AppData.Instance.arrowSupplyCost;
		adBtn.interactable = RewardVideoControl.IsReady ();
	}
	public void ButtonAct_OneArrow(){
		UserData user = DataClass.Instance.userData;
		if(user.ArrowNum>=DCConst.maxArrowNum){
			ToasterMessage.Instance.SetSimpleMessage (Localization.Get ("maxArrow"),string.Empty);
			return;
		}
		// ConsumeCost decides success, and the arrow is added only when it returns true.
		if (user.ConsumeCost(AppData.Instance.arrowSupplyCost)) {
			user.ArrowNum++;
			ToasterMessage.Instance.SetImageMessage (arrowSprite,Localization.Get ("supplyOneArrow"),string.Empty);
		} else {
			ToasterMessage.Instance.SetSimpleMessage (Localization.Get ("notEnoughGem"),string.Empty);
		}
	}
	public void ButtonAct_FullArrow(){
		UserData user = DataClass.Instance.userData;
		if(user.ArrowNum>=DCConst.maxArrowNum){
			ToasterMessage.Instance.SetSimpleMessage (Localization.Get ("maxArrow"),string.Empty);
			return;
		}
		RewardVideoControl.OnADFinished.OnAction += ADFinished;
		RewardVideoControl.ShowVideo ();
	}
	void SupplyAllArrow(){
		UserData user = DataClass.Instance.userData;
		user.ArrowNum = DCConst.maxArrowNum;
		ToasterMessage.Instance.SetImageMessage (arrowFullSprite,Localization.Get ("supplyFullArrow"),0.5f,true,string.Empty);
		GameObjectProvider.Instance.KillObject (gameObject);
	}
	void ADFinished(bool result){
		
		RewardVideoControl.OnADFinished.OnAction -= ADFinished;
		if (result) {
			SupplyAllArrow ();
		}
	}

}
