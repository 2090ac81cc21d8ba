/*
 * In-app currency shop. IABItem and InAppItemData describe store products with amounts, prices and
 * a bonus percent held in obscured types. CreditBuy fills its slots from AppData, pauses the game
 * while open and saves on close. A slot's tap arrives as GoldItemSelect, which starts a purchase,
 * or as ReteyGetGoldItem, which consumes a pending one. Both credit inAppAmount plus its floored
 * bonus on result code 0 and rebuild the slots, so a state of -1 shows the retry tab.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class IABItem{
	public string GPItemID;
	public string IOSItemID;
	/// <summary>
	/// A negative state marks an item whose purchase needs retrying; ShopInAppItemSlot then shows
	/// the retry tab.
	/// </summary>
	[HideInNormalInspector] public ObscuredInt state;
	/// <summary>
	/// The iOS store id is IOSItemID appended to a fixed prefix.
	/// </summary>
	public string GetIOSItemID{
		get{
			return "kr.co.lanvomex.pixelArchery."+IOSItemID;
		}
	}
}
[System.Serializable]
public class InAppItemData : IABItem{
	public ObscuredInt inAppAmount;
	public ObscuredFloat cost;
	public ObscuredFloat jpnCost;
	public ObscuredInt bonus;
}

public class CreditBuy : DCAnimateClose {
	public ShopInAppItemSlot[] goldSlot;
	public Button freeBtn;
	void OnEnable(){
		GameControl.PauseGame ();
		DCAnimation.Stop (gameObject);
		InitDiaTab ();
		freeBtn.gameObject.SetActive(false);
		Debug.Log ("TapjoyisConnected : " + TapjoyHelper.IsConnected ());
	}
	void OnDisable(){
		GameControl.ResumeGame ();
		DataClass.Instance.SaveUserData ();
	}
	void InitDiaTab(){
		for (int i = 0; i < goldSlot.Length; i++) {
			// Slot i shows inAppItemData[i], so the data array must be at least as long as
			// goldSlot.
			goldSlot [i].Init (AppData.Instance.inAppItemData [i]);
		}
	}
	public void GoldItemSelect(InAppItemData itemData){
		// isQuit comes from DCAnimateClose, and taps are ignored once it is set.
		if(isQuit)return;
		if (Application.isEditor) {
			// The editor path credits without the store: an amount of 1000 with bonus 15 adds 1000
			// + floor(1000 * 0.15) = 1150. The toast shows only the base amount, and only when no
			// other toast is displayed.
			DataClass.Instance.userData.GemNum += itemData.inAppAmount+ Mathf.FloorToInt(itemData.inAppAmount*(itemData.bonus/100f));
			if ((ToasterMessage.Instance != null) && ToasterMessage.Instance.displayAnchor.childCount == 0) {
				ToasterMessage.Instance.SetSimpleMessage (string.Format ("{0} + {1:N0}", Localization.Get ("inAppItem"), itemData.inAppAmount), 0.5f, true, "uiPop");
			}
			DataClass.Instance.SaveUserData ();
		} else {
			if (BillingManager.isInited) {
				// A waiting screen covers the UI until the purchase callback hides it.
				GameObjectProvider.Instance.StartupObject ("waitingScreen");
				PurchaseHandler ph = PurchaseHandler.NewPurchaseHandler (itemData.GPItemID, (int resultCode) => {
					GameObjectProvider.Instance.QuitObject ("waitingScreen");
					// Code -1 keeps the item buyable (state 0), -2 sets state -1 so the slot
					// switches to retry, and 0 credits the amount plus bonus, saves and shows a
					// toast; other codes leave state unchanged.
					switch (resultCode) {
					case -1:
						itemData.state = 0;
						break;
					case -2:
						itemData.state = -1;
						break;
					case 0:
						itemData.state = 0;
						DataClass.Instance.userData.GemNum += itemData.inAppAmount + Mathf.FloorToInt (itemData.inAppAmount * (itemData.bonus / 100f));
						DataClass.Instance.SaveUserData ();
						if ((ToasterMessage.Instance != null)) {
							ToasterMessage.Instance.SetSimpleMessage (string.Format ("{0} + {1:N0}", Localization.Get ("inAppItem"), itemData.inAppAmount), 0.5f, true, "uiPop");
							DataClass.Instance.SaveUserData ();
						}
						break;

					}
					// Rebuilding the slots applies any state change to their tabs.
					InitDiaTab ();
				});

				ph.PurchaseItem ();
			} else {
				AndroidMessage.Create ("Billing manager Error", "Connet internet and Reopen this app");
			}
		}
	}
	public void ReteyGetGoldItem(InAppItemData itemData){
		if(isQuit)return;
		if (BillingManager.isInited) {
			PurchaseHandler ph = PurchaseHandler.NewPurchaseHandler (itemData.GPItemID, (int resultCode) => {
				// Retry consumes the pending item instead of buying: -2 keeps state -1, 0 credits
				// and resets state to 0, and other codes leave state unchanged.
				switch (resultCode) {
				case -2:
					itemData.state = -1;
					break;
				case 0:
					DataClass.Instance.userData.GemNum += itemData.inAppAmount + Mathf.FloorToInt (itemData.inAppAmount * (itemData.bonus / 100f));
					DataClass.Instance.SaveUserData ();
					itemData.state = 0;
					if ((ToasterMessage.Instance != null)) {
						ToasterMessage.Instance.SetSimpleMessage (string.Format ("{0} + {1:N0}", Localization.Get ("inAppItem"), itemData.inAppAmount), 0.5f, true, "uiPop");
						DataClass.Instance.SaveUserData ();
					}
					break;

				}
				InitDiaTab ();
			});

			ph.ConsumeItem ();
		} else {
			AndroidMessage.Create ("Billing manager Error", "Connet internet and Reopen this app");
		}
	}
	public void ButtonAct_Buy (int selectNum){
		UserData user = DataClass.Instance.userData;
		switch (selectNum) {
		case 0:
			user.GemNum += 10000;
			break;
		case 1:
			user.GemNum += 30000;
			break;
		case 2:
			user.GemNum += 90000;
			break;
		}
	}
	public void ButtonAct_GotoTapjoy(){
		TapjoyHelper.OnTapjoyRequestReward.OnAction += TapjoyReward;
		TapjoyHelper.GotoTapjoy ();
	}
	void TapjoyReward(int reward){
		// Positive rewards are added and saved, negative values report a failure, and zero does
		// nothing.
		if(reward > 0){
			DataClass.Instance.userData.GemNum += reward;
			DataClass.Instance.SaveUserData ();
			if (ToasterMessage.Instance != null) {
				ToasterMessage.Instance.SetSimpleMessage (string.Format ("{0} + {1:N0}", Localization.Get ("inAppItem"), reward), 0.5f, true, "uiPop");
			}
		}else if(reward < 0){
			if (ToasterMessage.Instance != null) {
				ToasterMessage.Instance.SetSimpleMessage ("Request for TAPJOY has failed", 0.5f, true, "uiPop");
			}
		}
	}
}
