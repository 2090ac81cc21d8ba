/*
 * Wraps the Tapjoy offerwall in static methods. GotoTapjoy requests the InappFree placement. If
 * content is ready it shows it, and on dismiss it asks for the currency balance, spends all of it
 * and reports the amount through OnTapjoyRequestReward. Every failure step reports -1 instead.
 * Each ending also calls CoverForDelay.DestroyCover. Each handler removes itself and its paired
 * handler before acting, so each stage responds once per request.
 */
using UnityEngine;
using TapjoyUnity;

public class TapjoyHelper { 
	public static DCAction<int> OnTapjoyRequestReward;
	private static TJPlacement offerwallPlacement;

	public static bool IsConnected() {
		// Connect is called only when not yet connected, and the status is read right after. If it
		// still reads false, GotoTapjoy logs a warning and requests nothing.
		Connect ();
		return Tapjoy.IsConnected;
	}
	public static void Connect() {
		if(! Tapjoy.IsConnected) {
			Debug.Log("Tapjoy Connect!");
			Tapjoy.Connect();
		}
	}

	public static void GotoTapjoy() {
		if (IsConnected()) {
			// Assign event handlers to get notified of placement request responses
			TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
			TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
			string placementName = "InappFree";
			// Keeps the placement in a static field while the request is in flight.
			offerwallPlacement = TJPlacement.CreatePlacement(placementName);
			if (offerwallPlacement != null) {
				Debug.Log ("GotoTapjoy:"+placementName);
				offerwallPlacement.RequestContent();
			}
		} else {
			Debug.LogWarning ("Tapjoy SDK must be connected before you can request content.");
		}
	}
	private static void HandlePlacementRequestSuccess(TJPlacement placement) {
		// Remove event handlers for placement request events
		TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
		TJPlacement.OnRequestFailure -= HandlePlacementRequestFailure;
		
		Debug.Log("HandlePlacementRequestSuccess:"+placement.IsContentReady());
		// If content is available to show, get notified when it's time to show
		if (placement.IsContentReady()) {
			TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
			placement.ShowContent();
		} else {
			Debug.Log("C#: No content available for " + placement.GetName());
			// A placement with no ready content counts as a failure and reports -1.
			OnTapjoyRequestReward.doAction(-1);
			CoverForDelay.DestroyCover();
		}
	}
	private static void HandlePlacementRequestFailure(TJPlacement placement, string error) {
		// Remove event handlers for placement request events
		TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
		TJPlacement.OnRequestFailure -= HandlePlacementRequestFailure;
		Debug.Log("C#: HandlePlacementRequestFailure");
		Debug.Log("C#: Request for " + placement.GetName() + " has failed because: " + error);
		OnTapjoyRequestReward.doAction(-1);
		CoverForDelay.DestroyCover();
	}
	private static void HandlePlacementContentDismiss(TJPlacement placement) {
		Debug.Log("C#: HandlePlacementContentDismiss");
		TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;
		// The reward is read from the currency balance after the offerwall closes, not from the
		// placement itself.
		Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
		Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;
		Tapjoy.GetCurrencyBalance();
	}
	private static void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
	{
		Debug.Log("C#: HandleGetCurrencyBalanceResponse: currencyName: " + currencyName + ", balance: " + balance);
		Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
		Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;
		if(balance > 0) {
			// Spending the whole balance keeps the same currency from being reported again next
			// time. The value reported is the balance before spending, and a balance of 0 reports
			// 0.
			Tapjoy.SpendCurrency(balance);
		}
		OnTapjoyRequestReward.doAction(balance);
		CoverForDelay.DestroyCover();
	}
	private static void HandleGetCurrencyBalanceResponseFailure(string error)
	{
		Debug.Log("C#: HandleGetCurrencyBalanceResponseFailure: " + error);
		Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
		Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;
		OnTapjoyRequestReward.doAction (-1);
		CoverForDelay.DestroyCover();
	}
}
