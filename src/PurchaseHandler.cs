/*
 * Handles a single purchase per GameObject created by NewPurchaseHandler. It buys the item,
 * consumes it, reports a code through purchaseComplete and then destroys itself. The codes are 0
 * for a consumed purchase, -1 for a failed purchase and -2 for a failed consume. Billing events
 * for other SKUs are ignored and leave the handler subscribed, so several handlers can wait at
 * once.
 */
using UnityEngine;

public class PurchaseHandler : MonoBehaviour {

	public string itemID;
	public System.Action<int> purchaseComplete;
	
	public void PurchaseItem() {
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.Client.Purchase(itemID);
	}
	public void ConsumeItem() {
		AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
		AndroidInAppPurchaseManager.Client.Consume(itemID);
	}
	private void OnProductPurchased(BillingResult result) {
		if(result.Purchase.SKU != itemID){
			return;
		}
		AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;
		if (result.IsSuccess) {
			// A successful purchase reports nothing yet. It shows a waiting message and goes on to
			// consume, and the callback fires after the consume result.
			GameObjectProvider.Instance.StartupObject("waitingMsg", null);
			ConsumeItem();
		} else {
			AndroidMessage.Create("Product Purchase Failed", result.Response.ToString() + " " + result.Message);
			purchaseComplete(-1);
			KillThis();
		}
	}
	private void OnProductConsumed(BillingResult result) {
		if(result.Purchase.SKU != itemID){
			return;
		}
		AndroidInAppPurchaseManager.ActionProductConsumed -= OnProductConsumed;
		if (result.IsSuccess) {
			purchaseComplete(0);
			KillThis();
			
		} else {
			AndroidMessage.Create("Product Recieve Failed", result.Response.ToString() + " " + result.Message);
			purchaseComplete(-2);
			KillThis();
			
			
		}
	}
	public static PurchaseHandler NewPurchaseHandler(string _itemID, System.Action<int> _purchaseComplete){
		// The GameObject is named after the SKU.
		GameObject pHandlerObj = new GameObject("PurchaseHandler_"+_itemID);
		PurchaseHandler pHandler = pHandlerObj.AddComponent<PurchaseHandler>();
		pHandler.itemID = _itemID;
		pHandler.purchaseComplete = _purchaseComplete;
		return pHandler;
	}
	private void KillThis(){
		Destroy(this.gameObject);
	}
}
