// Stand-in for the Tapjoy offer-wall SDK. Not the real SDK, and no network: Connect connects at
// once, the offer wall never has content (every request fails through OnRequestFailure) and the
// currency balance is 0.
using System;

namespace TapjoyUnity {
	public static class Tapjoy {
		public static event Action<string, int> OnGetCurrencyBalanceResponse;
		public static event Action<string> OnGetCurrencyBalanceResponseFailure;
		static int balance;

		public static bool IsConnected { get; private set; }
		public static void Connect() { IsConnected = true; }

		public static void GetCurrencyBalance() {
			if (!IsConnected) { if (OnGetCurrencyBalanceResponseFailure != null) OnGetCurrencyBalanceResponseFailure("Not connected"); }
			else if (OnGetCurrencyBalanceResponse != null) OnGetCurrencyBalanceResponse("Gem", balance);
		}

		public static void SpendCurrency(int amount) { balance = Math.Max(0, balance - amount); }
	}

	public class TJPlacement {
#pragma warning disable CS0067 // there is never content, so these never come
		public static event Action<TJPlacement> OnRequestSuccess;
		public static event Action<TJPlacement> OnContentDismiss;
#pragma warning restore CS0067
		public static event Action<TJPlacement, string> OnRequestFailure;
		readonly string name;

		TJPlacement(string name) { this.name = name; }
		public static TJPlacement CreatePlacement(string name) { return new TJPlacement(name); }
		public string GetName() { return name; }
		public bool IsContentReady() { return false; }

		public void RequestContent() {
			if (OnRequestFailure != null) OnRequestFailure(this, "No content available");
		}

		public void ShowContent() { }
	}
}
