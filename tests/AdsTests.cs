/*
 * Checks the ad and permission flows: banner turns between the two banner networks, interstitial
 * loading and showing, the on-screen test buttons, reward videos and permission callbacks. The
 * constructor starts a scene in a per-instance temp directory, starts the services and runs one
 * frame; Dispose deletes that directory recursively. Time moves only through EngineHost frames,
 * and the assertions read flags and counters on the ad classes between waits, so the order of
 * calls and waits inside each test matters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Ads and permissions on their plug-ins' stand-ins.
public class AdsTests : IDisposable
{
	/// <summary>
	/// The GUID in the name keeps each test instance's directory separate from every other.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "archery-test-" + Guid.NewGuid().ToString("N"));

	public AdsTests()
	{
		Scene.Start(dir);
		Scene.Services();
		EngineHost.RunFrame();
	}

	public void Dispose()
	{
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
	}

	// Long waits in quarter-second frames (no physics here, so in big fixed steps too).
	static void Run(float seconds)
	{
		// A one-second fixed step keeps the fixed-step count low over long waits; Run(61) runs
		// (int)(61 * 4) = 244 frames of 0.25 s.
		Time.fixedDeltaTime = 1f;
		EngineHost.RunFrames((int)(seconds * 4), 0.25f);
	}

	[Fact]
	public void BannersTakeTurnsOnceTheOtherBannerLoadedAndRefreshEveryMinute()
	{
		AdManager ad = AdManager.Instance;
		GoogleMobileAdBanner admob = AndroidAdMobController.instance.banners.Single();
		Assert.False(admob.ShowOnLoad);
		Assert.Equal("AdManager", AdPlugin.receiver);
		ad.ShowBanner();
		Assert.True(admob.IsShowing);
		// Before the other network reports a load, a whole minute brings no turn: AdMob stays up
		// and the other banner is not shown.
		Run(61);
		Assert.True(admob.IsShowing);
		Assert.False(AdPlugin.bannerShown);

		// Delivers BannerAdLoaded to the object named by AdPlugin.receiver, checked above to be
		// AdManager.
		GameObject.Find(AdPlugin.receiver).SendMessage("BannerAdLoaded");
		// The turn lands between 59 and 61 seconds after the load: still Admob at 59, Cauly at 61,
		// then Admob again one minute later.
		Run(59);
		Assert.Equal(AdManager.AdType.Admob, ad.isShowBanner);
		Run(2);
		Assert.Equal(AdManager.AdType.Cauly, ad.isShowBanner);
		Assert.True(AdPlugin.bannerShown && !admob.IsShowing);
		Run(61);
		Assert.Equal(AdManager.AdType.Admob, ad.isShowBanner);
		Assert.True(!AdPlugin.bannerShown && admob.IsShowing);

		// After HideBanner a further minute brings no turn back: isShowBanner is None and neither
		// banner shows.
		ad.HideBanner();
		Run(61);
		Assert.Equal(AdManager.AdType.None, ad.isShowBanner);
		Assert.False(AdPlugin.bannerShown || admob.IsShowing);
	}

	[Fact]
	public void InterstitialLoadsOnceAndShowsOnEveryThirdTerm()
	{
		AdManager ad = AdManager.Instance;
		AndroidAdMobController admob = AndroidAdMobController.instance;
		ad.LoadInitializeAd();
		EngineHost.RunFrame();
		Assert.Equal(0, ad.admobInterLevel);		// no fill: it may load again
		AndroidAdMobController.interstitialFills = true;
		// With fills on, the level reaches 1 at once; the second call reaches 2 only after a
		// frame.
		ad.LoadInitializeAd();
		Assert.Equal(1, ad.admobInterLevel);
		ad.LoadInitializeAd();
		EngineHost.RunFrame();
		Assert.Equal(2, ad.admobInterLevel);
		// Only the third TermShowInitializeAd call shows the interstitial; it also sets adPause
		// and resets the level to 0.
		ad.TermShowInitializeAd();
		ad.TermShowInitializeAd();
		Assert.Equal(0, admob.interstitialsShown);
		Assert.False(GameControl.adPause);
		ad.TermShowInitializeAd();
		Assert.Equal(1, admob.interstitialsShown);
		Assert.True(GameControl.adPause);
		Assert.Equal(0, ad.admobInterLevel);
	}

	[Fact]
	public void TestButtonsActThroughOnGUI()
	{
		AndroidAdMobController.interstitialFills = true;
		UnityAdsHelper.shown.Clear();
		// The three buttons are clicked before OnGUI is sent to every object; the assertions after
		// it read the banner label and the reward zone shown.
		foreach (string b in new[] { "Show", "Load InterstitialAd", "UnityAd" }) EngineHost.ClickGUI(b);
		EngineHost.SendToAll("OnGUI");
		Assert.Contains("BannerType : Admob", EngineHost.GuiLabels);
		Assert.Equal(new[] { "reward" }, UnityAdsHelper.shown);
		// A frame runs between loading and showing, as in the interstitial test, where the level
		// reaches 2 only after a frame.
		EngineHost.RunFrame();
		EngineHost.ClickGUI("Show InterstitialAd");
		EngineHost.ClickGUI("hide");
		EngineHost.SendToAll("OnGUI");
		Assert.Equal(1, AndroidAdMobController.instance.interstitialsShown);
		Assert.Contains("BannerType : None", EngineHost.GuiLabels);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void RewardVideoShowsWhicheverNetworkIsReady()
	{
		List<bool> got = new List<bool>();
		RewardVideoControl.OnADFinished.OnAction += got.Add;
		// With no network ready, ShowVideo reports nothing and leaves adPause false.
		RewardVideoControl.ShowVideo();
		Assert.Empty(got);
		Assert.False(GameControl.adPause);
		AdColonySupportMgr.ready = true;
		int videos = AdColonySupportMgr.videosShown;
		RewardVideoControl.ShowVideo();
		RewardVideoControl.ShowVideo();
		Assert.Equal(videos + 2, AdColonySupportMgr.videosShown);
		Assert.True(GameControl.adPause);
		UnityAdsHelper.readyZones.Add("reward");
		UnityAdsHelper.shown.Clear();
		// Once the Unity Ads reward zone is ready it is used instead: AdColony's count stays put
		// though AdColony is still ready.
		RewardVideoControl.ShowVideo();
		Assert.Equal(new[] { "reward" }, UnityAdsHelper.shown);
		Assert.Equal(videos + 2, AdColonySupportMgr.videosShown);
		// One true for each shown video, three in all; the first call, with nothing ready, added
		// none.
		Assert.Equal(new[] { true, true, true }, got);
	}

	[Fact]
	public void PermissionsReportTrueOnlyWhenGranted()
	{
		PermissionManager pm = PermissionManager.Instance;
		List<string> got = new List<string>();
		pm.OnCheckPermissions.OnAction += r => got.Add("check" + r);
		pm.OnRequestPermissions.OnAction += r => got.Add("request" + r);
		PermissionPlugin.AndroidPermission[] write = { PermissionPlugin.AndroidPermission.WRITE_EXTERNAL_STORAGE };
		// Check reports at once, but request reports only after a frame, so only checkTrue is
		// listed before RunFrame.
		pm.CheckPermissions(write);
		pm.RequestPermissions(write);
		Assert.Equal(new[] { "checkTrue" }, got);
		EngineHost.RunFrame();
		// With grant off both report False, in the same check-then-request order after the next
		// frame.
		PermissionPlugin.grant = false;
		pm.CheckPermissions(write);
		pm.RequestPermissions(write);
		EngineHost.RunFrame();
		Assert.Equal(new[] { "checkTrue", "requestTrue", "checkFalse", "requestFalse" }, got);
	}
}
