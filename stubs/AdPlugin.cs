// Stand-in for the banner ad mediation plug-in (AdPlugin). Not the real plug-in, and no ad network:
// it records what it was asked. No banner ever loads, so it never sends BannerAdLoaded to the
// receiver object; a host that wants a loaded banner sends that message itself.
using System.Collections.Generic;

public static class AdPlugin {
	/// <summary>Host: name of the object the plug-in would answer (from InitializeAdMed).</summary>
	public static string receiver;
	public static bool bannerShown;
	/// <summary>Host: every call, in order ("SetupBanner:ID", "ShowBanner", "TestMethod:msg" ...).</summary>
	public static readonly List<string> calls = new List<string>();

	public static void InitializeAdMed(string receiverName) { receiver = receiverName; calls.Add("InitializeAdMed:" + receiverName); }
	public static void SetupBanner(string appCode, bool isTest, bool isTop) { calls.Add("SetupBanner:" + appCode); }
	public static void ShowBanner() { bannerShown = true; calls.Add("ShowBanner"); }
	public static void HideBanner() { bannerShown = false; calls.Add("HideBanner"); }
	public static void DestroyApp() { bannerShown = false; calls.Add("DestroyApp"); }
	public static void TestMethod(string msg) { calls.Add("TestMethod:" + msg); }
}
