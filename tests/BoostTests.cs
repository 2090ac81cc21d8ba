/*
 * Checks the boost shop and the effects of boosts on a running stage. Run builds each scene: a
 * start in a per-instance temp directory, DataInit, an optional change to the user data, the
 * running stage, then the boost shop. X adds a boost with zero selection weight, and Offer reopens
 * the shop with one boost weighted far above the rest, returning the offered name followed by the
 * index of the active record tab, so one string shows both. Events reads what was sent to the
 * game-control FSM, and Toasts reads message texts both waiting and on display.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using O = BoostOption.Option;

public class BoostTests : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "archery-test-" + Guid.NewGuid().ToString("N"));

	public void Dispose()
	{
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
	}

	GameData g;
	UserData u;
	BoostShopUI shop;

	/// <summary>
	/// The user callback runs after DataInit and before RunningStart, so what it sets is in place
	/// when the stage starts.
	/// </summary>
	void Run(int stage, Action<UserData> user = null)
	{
		Scene.Start(dir);
		DataClass.Instance.DataInit();
		u = DataClass.Instance.userData;
		if (user != null) user(u);
		Scene.RunningStart(stage);
		g = DataClass.Instance.gameData;
		shop = Scene.BoostShop();
	}

	// A running boost that is not offered unless Offer weighs it.
	static BoostStatic X(O option, float value)
	{
		// The id holds the option and value, so X(O.CoinAtGrave, 50) gives "xCoinAtGrave50";
		// MakeList runs again after the weight is zeroed.
		BoostStatic b = Scene.Boost("x" + option + value, option, value, false, true);
		b.selectWeight = 0f;
		BoostStatic.MakeList();
		return b;
	}

	// The shop opened when b weighs far more than the others: the offered boost's name and the record tab shown.
	string Offer(BoostStatic b = null)
	{
		if (b != null) b.selectWeight = 1e6f;
		// The shop is deactivated first so StartupObject opens it afresh; the weight is reset
		// afterwards so the next call is not biased.
		shop.gameObject.SetActive(false);
		GameObjectProvider.Instance.StartupObject("boostShop");
		if (b != null) b.selectWeight = 0f;
		// An index of -1 means no record tab is active, as in "xCoinSupplyPerDist200-1" below.
		return shop.boostNameText.text + Array.FindIndex(shop.recordTab.tabs, t => t.activeSelf);
	}

	static string[] Toasts()
	{
		ToasterMessage t = ToasterMessage.Instance;
		// Waiting messages come before the displayed ones in the array.
		return t.storeAnchor.Cast<Transform>().Concat(t.displayAnchor.Cast<Transform>()).Select(m => m.GetComponent<MsgSimpleText>().msgText.text).ToArray();
	}

	string[] Events
	{
		get { return GameControl.Instance.fsm.sentEvents.ToArray(); }
	}

	[Fact]
	public void BuyingABoostWithGemsAddsItCountsItShowsItsBadgeAndSelects()
	{
		Run(1, x => { x.GemNum = 120; x.record.boostCount = 4; });
		string offered = Offer();
		BoostStatic boost = BoostStatic.dict[offered.Substring(0, offered.Length - 2)];
		Assert.True(boost.isRunning);
		Assert.Equal("50", shop.boostCostControl.amountText.text);

		// 120 gems less the 50 cost leaves 70, and the boost count goes from 4 to 5.
		shop.ButtonAct_Cost();
		Assert.Equal(70, u.GemNum);
		Assert.Equal(new[] { boost }, g.boostList);
		Assert.Equal(5, (int)u.record.boostCount);
		Assert.Equal(new[] { "GAME_RUNNING", "SELECTED" }, Events);
		Assert.Contains(Localization.Get("youGotBoost"), Toasts());
		Transform[] badges = Scene.BoostBadges.badgeAnchor;
		// Only the first of the three badge anchors is active, holding the bought boost's badge.
		Assert.Equal(new[] { true, false, false }, badges.Select(b => b.gameObject.activeSelf));
		Assert.Equal(boost.id + "-badge(Clone)", badges[0].GetChild(0).name);
		// boost5Times completes only after frames run, not during the purchase itself.
		Assert.False(DCAchievementManager.Instance.GetAchieveEntityByName("boost5Times").isComplete);
		EngineHost.RunFrames(3, 1f);
		Assert.True(DCAchievementManager.Instance.GetAchieveEntityByName("boost5Times").isComplete);
		Assert.False(DCAchievementManager.Instance.GetAchieveEntityByName("boost50Times").isComplete);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TooFewGemsToastsAndSkipOrTheBackKeySendSkip()
	{
		// With 10 gems the purchase fails: gems stay at 10, no boost is added and a notEnoughGem
		// toast appears.
		Run(1, x => x.GemNum = 10);
		Offer();
		shop.ButtonAct_Cost();
		Assert.Equal(10, u.GemNum);
		Assert.Empty(g.boostList);
		Assert.Contains(Localization.Get("notEnoughGem"), Toasts());
		shop.ButtonAct_Skip();
		// The Escape key sends a second SKIP once a frame has run.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.RunFrame();
		Assert.Equal(new[] { "GAME_RUNNING", "SKIP", "SKIP" }, Events);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AFinishedRewardVideoGivesTheBoost()
	{
		Run(1);
		Offer();
		// With no reward network ready the ad button click returns false and nothing is given.
		Assert.False(EngineHost.Click(shop.adBtn));

		UnityAdsHelper.readyZones.Add("reward");
		Offer();
		Assert.True(EngineHost.Click(shop.adBtn));
		Assert.Single(g.boostList);
		Assert.Equal(new[] { "reward" }, UnityAdsHelper.shown.Skip(UnityAdsHelper.shown.Count - 1));

		// The second grant comes through AdColony after ClearBoost; two video grants bring the
		// boost count to 2.
		UnityAdsHelper.readyZones.Clear();
		AdColonySupportMgr.ready = true;
		g.ClearBoost();
		Offer();
		Assert.True(EngineHost.Click(shop.adBtn));
		Assert.Single(g.boostList);
		Assert.Equal(2, (int)u.record.boostCount);
		Assert.Equal(new[] { "GAME_RUNNING", "SELECTED", "SELECTED" }, Events);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheShopOffersOnlyBoostsThatCanWorkInThisStageAndShowsTheirRecord()
	{
		Run(1);
		BoostStatic grave = X(O.RestartAtGrave, 1), coinGrave = X(O.CoinAtGrave, 50), best = X(O.RestartAtAlltimeBest, 1), today = X(O.RestartAtTodayBest, 1), supply = X(O.CoinSupplyPerDist, 200);
		// Grave boosts: only when the last run ended inside the stage (0 - 200).
		u.lastRunningDistance = 0.05f;
		// Distances near either end, 0.05 and 199.95, are refused; 100 is accepted.
		Assert.DoesNotContain("x", Offer(grave));
		u.lastRunningDistance = 199.95f;
		Assert.DoesNotContain("x", Offer(coinGrave));
		u.lastRunningDistance = 100f;
		// The trailing digit is the record tab: 2 for the grave, 3 for the coin grave, 0 for the
		// all-time best and 1 for today's best.
		Assert.Equal("xRestartAtGrave12", Offer(grave));
		Assert.Equal("xCoinAtGrave503", Offer(coinGrave));
		// The all-time best: inside the stage, and the stage not cleared.
		u.bestRunningDistanceEver = 120f;
		Assert.Equal("xRestartAtAlltimeBest10", Offer(best));
		// Clearing stage 1 blocks the all-time best, and so does a best of 250, past the stage's
		// end at 200.
		u.clearRunningStageNum = 1;
		Assert.DoesNotContain("x", Offer(best));
		u.clearRunningStageNum = 0;
		u.bestRunningDistanceEver = 250f;
		Assert.DoesNotContain("x", Offer(best));
		Assert.Equal("xRestartAtTodayBest11", Offer(today));
		// Supply packs: only when the stage is longer than their spacing.
		Assert.DoesNotContain("x", Offer(supply));
		// Lowering the spacing from 200 to 150 lets the supply boost in, with no record tab
		// active.
		supply.option.opValue = 150f;
		Assert.Equal("xCoinSupplyPerDist200-1", Offer(supply));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void HeartStartDistanceReflectAndDamageBoostsChangeTheRun()
	{
		Run(1);
		foreach (BoostStatic b in new[] { BoostStatic.dict["boostHeart"], X(O.HeartPlus, 3), X(O.StartDistance, 30), X(O.CoinSupplyPerDist, 150), X(O.CoinSupplyPerDist, 50), X(O.ArrowDamage, 2) })
			g.AddBoost(b);
		// With spacings 150 and 50 added in that order, 50 is returned; Reflect, never added,
		// gives -1.
		Assert.Equal(3f, g.GetOptionValue(O.HeartPlus));
		Assert.Equal(50f, g.GetOptionValue(O.CoinSupplyPerDist));
		Assert.Equal(-1f, g.GetOptionValue(O.Reflect));
		Scene.RunningGo(0f);
		Assert.Equal(4, g.HeartNum);
		Assert.Equal(500, g.CoinNum);
		Assert.Equal(30f, (float)g.startDist);
		Assert.Equal(50f, (float)g.nextCoinPackPoint);

		// God mode holds the player still until three one-second frames pass; with a Reflect boost
		// it comes without dontMove.
		GameControl.Instance.PlayeEnterGodMode();
		Assert.True(g.isGodTime && g.dontMove);
		EngineHost.RunFrames(3, 1f);
		Assert.False(g.isGodTime || g.dontMove);
		g.AddBoost(X(O.Reflect, 1));
		GameControl.Instance.PlayeEnterGodMode();
		Assert.True(g.isGodTime && !g.dontMove);

		// The running arrow takes the damage boost: 2 of the target's 3.
		HpProperty target = Scene.RunningTarget(new Vector3(8f, 1f, 0f), 3);
		CharControl.Instance.FireArrow(0f, 4);
		EngineHost.RunFrames(30);
		Assert.Equal("1", target.hpText.text);
		// A running kill scores by the running multiplier.
		DataClass.Instance.userData.ScoreRunningMultiplier = 4;
		CharControl.Instance.FireArrow(0f, 4);
		EngineHost.RunFrames(30);
		Assert.Equal(4L, g.Score);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void GraveAndSupplyBoostsPayAndHealWhereThePlayerPasses()
	{
		// Stage 2 with the last run ending at 210 puts the grave 10 m into the stage.
		Run(2, x => { x.clearRunningStageNum = 1; x.lastRunningStageNum = 2; x.lastRunningDistance = 210f; });
		foreach (BoostStatic b in new[] { BoostStatic.dict["boostHeart"], X(O.CoinAtGrave, 50), X(O.RecoverAtGrave, 1), X(O.CoinSupplyPerDist, 20), X(O.HealthPackSupplyPerDist, 30) })
			g.AddBoost(b);
		BackgroundRunningPanelControl p = UnityEngine.Object.FindObjectOfType<BackgroundRunningPanelControl>();
		Assert.Equal("+50", p.graveCoinText[0].text);
		Assert.True(p.graveHeartObj.activeSelf);
		// Stage 2 starts at 200 m: the first packs come at 220 and 230.
		Assert.Equal(440f, p.coinPackObj.localPosition.x);
		Assert.Equal(460f, p.healthPackObj.localPosition.x);

		Scene.RunningGo(0f);
		EngineHost.RunFrames(2, 1f);
		// Passing with one heart brings HeartNum back to 2, and the grave is hidden afterwards.
		g.HeartNum = 1;
		DataClass.Instance.SetBgSpeed(20f);
		EngineHost.RunFrames(36);
		Assert.Equal(2, g.HeartNum);
		Assert.False(p.graveObj.gameObject.activeSelf);
		g.HeartNum = 1;
		EngineHost.RunFrames(60);
		Assert.Equal(2, g.HeartNum);
		// Next points move on by their spacing: health 230 to 260, coins 220 to 240.
		Assert.Equal(260f, (float)g.nextHealthPackPoint);
		Assert.Equal(240f, (float)g.nextCoinPackPoint);
		Assert.Equal(480f, p.coinPackObj.localPosition.x);
		DataClass.Instance.SetBgSpeed(0f);
		EngineHost.RunFrames(80);
		Assert.Equal(150, g.CoinNum);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void RestartBoostsStartAtTheRecordAndMoveTheBackgroundsThere()
	{
		// The all-time best (300 m, 900) wins over today's (250 m, 700) and the grave (220 m, 600)
		// while all three restart boosts are held.
		Run(2, x => { x.clearRunningStageNum = 1; x.bestRunningDistanceEver = 300f; x.bestRunningScoreEver = 900; x.bestRunningDistanceToday = 250f; x.bestRunningScoreToday = 700; x.lastRunningDistance = 220f; x.lastRunningScore = 600; });
		BoostStatic best = X(O.RestartAtAlltimeBest, 1), today = X(O.RestartAtTodayBest, 1);
		foreach (BoostStatic b in new[] { best, today, X(O.RestartAtGrave, 1) })
			g.AddBoost(b);
		Assert.True(DataClass.Instance.IsStartAtRecordPoint());
		Scene.RunningGo(0f);
		EngineHost.RunFrame();
		Assert.Equal(900L, g.Score);
		Assert.Equal(300f, (float)g.startDist);
		Assert.InRange(g.Distance, 299.9f, 300.1f);

		// Removing the winning boost and calling GameStartBoostAdjust again falls back to the next
		// record in that order.
		g.boostList.Remove(best);
		DataClass.Instance.GameStartBoostAdjust();
		Assert.Equal(700L, g.Score);
		Assert.Equal(250f, (float)g.startDist);
		g.boostList.Remove(today);
		DataClass.Instance.GameStartBoostAdjust();
		Assert.Equal(600L, g.Score);
		Assert.Equal(220f, (float)g.startDist);
		Assert.Empty(EngineHost.Errors);
	}
}
