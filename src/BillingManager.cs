/*
 * Connects to Google Play in-app billing once per session through a singleton. On a successful
 * connection it requests product details. When those arrive it marks billing as initialised, sets
 * state -1 on the AppData item for each product the inventory still reports as purchased, and
 * tells the user how many such items remain. Each handler removes itself first, so it runs once
 * per connection attempt.
 */
using UnityEngine;

public class BillingManager : MonoBehaviour {

	static bool _isInited = false;
	public static BillingManager Instance = null;
	
	public static bool isInited{
		get{ return _isInited;}
	}
	
	void Awake(){
		if(Instance != null || StartFlag.isStart == false){
			Destroy(this.gameObject);
		}else {
			Instance = this;
		}
	}
	void Start() {
		InitBilling();
	}
	//Inapp***********************************
	
	private void InitBilling() {
		
		
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
		
		AndroidInAppPurchaseManager.Client.Connect ();
		
	}
	
	private static void OnBillingConnected(BillingResult result) {
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		if(result.IsSuccess) {
			AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
		}
	}
	
	private static void OnRetrieveProductsFinised(BillingResult result) {
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
		if(result.IsSuccess) {

			_isInited = true;
			// Counts products still owned, i.e. bought but not yet consumed.
			int lostItem = 0;
			foreach(GoogleProductTemplate item in AndroidInAppPurchaseManager.Client.Inventory.Products) {
				if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(item.SKU)){
					AppData.Instance.GetInAppItemById(item.SKU).state = -1;
					lostItem++;
				}

			}

			if(lostItem > 0){
				AndroidMessage.Create("Connection Responce", "You still did not receive the ( "+lostItem+" )item in the store.");
			}

		}
		// Logged on both success and failure.
		Debug.Log("Connection Responce: " + result.Response.ToString() + " " + result.Message);
	}
}
