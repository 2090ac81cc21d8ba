/*
 * Plays Running rounds. Run builds a fresh scene in a temp folder and runs DataInit. It lets a
 * test set user records, starts the given stage and returns the game data. Tests set the
 * background speed, run frames, and check four things: the distance along the speed curve,
 * attackers that move only while the background runs, the recycled panels with their record
 * markers, and the shield, spread and bomb-spread actions with their costs and cool-down. The
 * first test also checks the running records that GameEnd keeps.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunningTests : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "archery-test-" + Guid.NewGuid().ToString("N"));

	public void Dispose()
	{
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
	}

	GameData Run(int stage, Action<UserData> user = null)
	{
		Scene.Start(dir);
		DataClass.Instance.DataInit();
		// User records are changed after DataInit and before the round starts, so the start sees
		// them.
		if (user != null) user(DataClass.Instance.userData);
		Scene.RunningStart(stage);
		return DataClass.Instance.gameData;
	}

	[Fact]
	public void ARunningRoundRunsTheBackgroundByTheCurveAndKeepsTheRunningRecords()
	{
		GameData g = Run(3, u => { u.clearRunningStageNum = 2; u.bestRunningDistanceEver = 500f; });
		UserData u = DataClass.Instance.userData;
		// Starting sends GAME_RUNNING, and the round has a single heart.
		Assert.Equal(new[] { "GAME_RUNNING" }, GameControl.Instance.fsm.sentEvents);
		Assert.Equal(1, g.HeartNum);
		Scene.RunningGo(2f);
		EngineHost.RunFrames(60);
		// Stage 3 starts at 400 m, where the curve gives 1.4: 2 x 1.4 m in a second.
		Assert.InRange(g.Distance, 402.7f, 402.9f);
		// At speed 0 the distance stops changing.
		DataClass.Instance.SetBgSpeed(0f);
		float d = g.Distance;
		EngineHost.RunFrames(10);
		Assert.Equal(d, g.Distance);

		g.Score = 70;
		DataClass.Instance.GameEnd();
		// GameEnd fills only the running records: today's best takes the new distance, the
		// all-time best of 500 stays, and the Normal lastDistance stays at 0. The 2.8 m gone pays
		// 1.4 gems, rounded up to 2.
		Assert.Equal(d, (float)u.lastRunningDistance);
		Assert.Equal(70L, (long)u.lastRunningScore);
		Assert.Equal(3, (int)u.lastRunningStageNum);
		Assert.Equal(d, (float)u.bestRunningDistanceToday);
		Assert.Equal(500f, (float)u.bestRunningDistanceEver);
		Assert.Equal(70L, (long)u.bestRunningScoreEver);
		Assert.Equal(0f, (float)u.lastDistance);
		Assert.Equal(2, g.EarnedGem);
		Assert.Equal(2, u.GemNum);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void StraightAttackersWaitWhileTheBackgroundStandsAndHitWhenItRuns()
	{
		GameData g = Run(1);
		Scene.RunningGo(0f);
		Transform a = Scene.RunningTarget(new Vector3(8f, 1.5f, 0f), 1).transform;
		EngineHost.RunFrames(30);
		// At speed 0 the attacker holds its 8 m.
		Assert.Equal(8f, a.position.x);
		// One the shield cleared while it stood comes back from the pool standing too.
		g.CoinNum = 50;
		// The shield costs 50 of 50 coins and clears the attacker. Spawning again returns the same
		// pooled object, which stands still too.
		Scene.RunActions.ButtonAct_PowArrow(1);
		EngineHost.RunFrames(20);
		Assert.False(a.gameObject.activeSelf);
		Assert.Same(a, Scene.RunningTarget(new Vector3(8f, 1.5f, 0f), 1).transform);
		EngineHost.RunFrames(30);
		Assert.Equal(8f, a.position.x);
		// At speed 1 it covers 2 units in 30 frames, and it stops again along with the background.
		DataClass.Instance.SetBgSpeed(1f);
		EngineHost.RunFrames(30);
		Assert.InRange(a.position.x, 5.9f, 6.1f);
		DataClass.Instance.SetBgSpeed(0f);
		EngineHost.RunFrames(10);
		Assert.InRange(a.position.x, 5.9f, 6.1f);

		// In god mode a hit costs no heart; afterwards the next one takes the only heart.
		GameControl.Instance.PlayeEnterGodMode();
		DataClass.Instance.SetBgSpeed(1f);
		EngineHost.RunFrames(95);
		Assert.False(a.gameObject.activeSelf);
		Assert.Equal(1, g.HeartNum);
		// b at 2 m reaches the archer within 40 frames and takes the last heart, so DIE is the
		// last event.
		Transform b = Scene.RunningTarget(new Vector3(2f, 1.5f, 0f), 1).transform;
		EngineHost.RunFrames(40);
		Assert.Equal(0, g.HeartNum);
		Assert.Equal("DIE", GameControl.Instance.fsm.sentEvents.Last());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void RunningPanelsRecycleWithDistanceLabelsAndPlaceTheRecordMarkers()
	{
		// Record markers sit at twice the metres: last run 30 → 60, today's best 50 → 100, goal
		// 200 → 400. The all-time 250 lies past the goal, and its marker is off.
		GameData g = Run(1, u => { u.lastRunningStageNum = 1; u.lastRunningDistance = 30f; u.bestRunningDistanceToday = 50f; u.bestRunningDistanceEver = 250f; });
		BackgroundRunningPanelControl p = UnityEngine.Object.FindObjectOfType<BackgroundRunningPanelControl>();
		Assert.True(p.graveObj.gameObject.activeSelf);
		Assert.Equal(60f, p.graveObj.localPosition.x);
		Assert.Equal(100f, p.bestTodayObj.localPosition.x);
		Assert.False(p.bestEverObj.gameObject.activeSelf);
		Assert.Equal(400f, p.goalObj.localPosition.x);
		Assert.Equal(40f, p.scoreMultiObj.localPosition.x);
		Assert.Equal(Localization.Get("score") + " <size=56>X</size>2", p.scoreMultiText[0].text);

		// At speed 20 for 105 frames the round passes 30 m, so the grave marker goes off. The
		// panels have moved on to labels 30, 40 and 50 m at 60, 80 and 100. The multiplier has
		// risen above 2, with its marker at (multiplier + 1) × 20.
		Scene.RunningGo(20f);
		EngineHost.RunFrames(105);
		Assert.InRange(g.Distance, 30.5f, 39.5f);
		Assert.False(p.graveObj.gameObject.activeSelf);
		Assert.True(p.bestTodayObj.gameObject.activeSelf);
		Assert.Equal(new[] { "30<size=64>m</size>", "40<size=64>m</size>", "50<size=64>m</size>" }, p.panelTextMesh.Select(t => t.text));
		Assert.Equal(new[] { 60f, 80f, 100f }, UnityEngine.Object.FindObjectOfType<BackgroundTileControl>().rendersTrans.Select(t => t.localPosition.x));
		int multi = DataClass.Instance.userData.ScoreRunningMultiplier;
		Assert.True(multi > 2);
		Assert.Equal((multi + 1) * 20f, p.scoreMultiObj.localPosition.x);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ShieldPaysItsCoinsClearsTheTargetsAroundAndCoolsDown()
	{
		GameData g = Run(1);
		Scene.RunningGo(0f);
		InGameActionRunning a = Scene.RunActions;
		// The costs are 50, 80 and 120, and 140 coins cover all three.
		Assert.Equal(new[] { "50", "80", "120" }, new[] { a.shieldCostText, a.spreadCostText, a.bombSpreadCostText }.Select(t => t.text));
		g.CoinNum = 140;
		Assert.Equal(new[] { true, true, true }, a.activeMark.Select(m => m.activeSelf));
		HpProperty near = Scene.RunningTarget(new Vector3(5f, 1f, 0f), 1), far = Scene.RunningTarget(new Vector3(30f, 1f, 0f), 1);
		EngineHost.RunFrame();

		// The shield takes 50 of 140, and a second press while it runs costs nothing. After 20
		// frames the target at 5 m is cleared and the one at 30 m stays. The shield tab goes off
		// and its button turns black. With 90 coins, bomb spread at 120 is no longer marked.
		a.ButtonAct_PowArrow(1);
		Assert.Equal(90, g.CoinNum);
		Assert.True(a.activeMarkTab.tabs[0].activeSelf);
		a.ButtonAct_PowArrow(1);
		Assert.Equal(90, g.CoinNum);
		EngineHost.RunFrames(20);
		Assert.False(near.gameObject.activeSelf);
		Assert.True(far.gameObject.activeSelf);
		Assert.False(a.activeMarkTab.tabs[0].activeSelf);
		Assert.Equal(new[] { true, true, false }, a.activeMark.Select(m => m.activeSelf));
		Assert.Equal(new[] { Color.white, Color.white, Color.black }, a.btnImage.Select(i => i.color));

		// After the cool time the gauges show again what the coins pay.
		a.ButtonAct_PowArrow(1);
		// The next press charges 50 and leaves 40, below every cost, so no mark shows after 20
		// frames.
		Assert.Equal(40, g.CoinNum);
		EngineHost.RunFrames(20);
		Assert.Equal(new[] { false, false, false }, a.activeMark.Select(m => m.activeSelf));

		// Too few coins: refused, nothing selected.
		a.ButtonAct_PowArrow(2);
		Assert.Equal(40, g.CoinNum);
		Assert.DoesNotContain(a.activeMarkTab.tabs, t => t.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void SpreadFiresFiveRunningArrowsAndBombSpreadDamagesByTwoFiveTimes()
	{
		GameData g = Run(1);
		Scene.RunningGo(0f);
		InGameActionRunning a = Scene.RunActions;
		g.CoinNum = 300;
		HpProperty near = Scene.RunningTarget(new Vector3(6f, -1f, 0f), 1), strong = Scene.RunningTarget(new Vector3(12f, -1f, 0f), 11);
		EngineHost.RunFrame();

		// Spread costs 80 of 300 and fires five arrows 2° apart, from 22° to 30°. It removes the
		// near target but leaves the strong one at 11.
		a.ButtonAct_PowArrow(2);
		Assert.Equal(220, g.CoinNum);
		EngineHost.RunFrames(62);
		Vector2[] shots = UnityEngine.Object.FindObjectsOfType<ArrowControl>().Where(s => s.name.StartsWith("char01-runArrow")).Select(s => s.GetComponent<Rigidbody2D>().velocity).ToArray();
		Assert.Equal(new[] { 22, 24, 26, 28, 30 }, shots.Select(v => Mathf.RoundToInt(Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg)).OrderBy(x => x));
		Assert.False(near.gameObject.activeSelf);
		Assert.Equal("11", strong.hpText.text);

		int coins = g.CoinNum;
		// Bomb spread costs 120 and brings 11 down to 1, five hits of 2. Pressed again straight
		// after, it charges nothing.
		a.ButtonAct_PowArrow(3);
		Assert.Equal(coins - 120, g.CoinNum);
		EngineHost.RunFrames(80);
		Assert.Equal("1", strong.hpText.text);
		coins = g.CoinNum;
		a.ButtonAct_PowArrow(3);
		Assert.Equal(coins, g.CoinNum);
		Assert.Empty(EngineHost.Errors);
	}
}
