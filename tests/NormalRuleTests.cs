/*
 * Checks the rules under a Normal round, mostly by calling DataClass directly on the shared game
 * and user data without the walk-in. It covers stage selection per mode, what GameStart resets,
 * how GameStartBoostAdjust applies boosts, what GameEnd and GameClear record and pay, and which
 * stages count as playable, cleared or repeated. The later tests fire real shots to pin down
 * scoring, the bomb splash, the arrow refill and the special-arrow picker, and they check the
 * retry path when the user has no arrows.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using O = BoostOption.Option;
using M = DCGameMode;

/// <summary>The rules, branches and error paths the jobs of a Normal round rest on.</summary>
public class NormalRuleTests : NormalBase
{
	[Fact]
	public void StageSelectTakesTheStageFromAppDataAndStartResetsTheRunPerMode()
	{
		// The requested stage ends as stage 1, the stored last running stage. Stage 1 of Running
		// starts at 0 with a 200 m goal and counts as a continued game.
		ud.lastRunningStageNum = 1;
		Select(-2, M.Running);
		Assert.Equal(1, (int)gd.currentStageNum);
		Assert.Equal(0f, (float)gd.startDist);
		Assert.Equal(200f, gd.gameGoalDistance);
		Assert.True(gd.isContinuedGame);
		// These leftover values and a bought boost show what GameStart wipes. Running starts with
		// 1 heart even with HeartPlus listed, plus 3 arrows, no coins, shots or score, an empty
		// boost list, and the cleared running stage reset to 0.
		gd.Score = gd.CoinNum = gd.ShotCount = 5;
		gd.RemainArrow = 0;
		gd.AddBoost(Scene.BoughtBoost(O.HeartPlus, 1));
		ud.lastClearRunningStageNum = 1;
		data.GameStart();
		Assert.Equal(new[] { 1, 3, 0, 0 }, new[] { gd.HeartNum, gd.RemainArrow, gd.CoinNum, gd.ShotCount });
		Assert.Equal(0L, gd.Score);
		Assert.Empty(gd.boostList);
		Assert.Equal(0, (int)ud.lastClearRunningStageNum);
		Assert.True(gd.isInGame);

		// Normal stage 3 starts at 200 m with a 300 m goal and is not a continued game. A Normal
		// start gives 3 hearts.
		Select(3);
		Assert.Equal(200f, (float)gd.startDist);
		Assert.Equal(300f, gd.gameGoalDistance);
		Assert.False(gd.isContinuedGame);
		data.GameStart();
		Assert.Equal(3, gd.HeartNum);
	}

	[Fact]
	public void BoostAdjustRaisesHeartsPlacesPacksFromTheStageStartPaysCoinsAndPicksOneRestartPoint()
	{
		// Three different record sets let each restart boost be told apart. With all three bought
		// the all-time best wins, then today's best, then the grave, and the score comes along
		// with the distance.
		ud.bestScoreEver = 50; ud.bestDistanceEver = 150f;
		ud.bestScoreToday = 40; ud.bestDistanceToday = 140f;
		ud.lastScore = 30; ud.lastDistance = 130f;
		Select(2);
		Start((O.HeartPlus, 1), (O.CoinSupplyPerDist, 20), (O.HealthPackSupplyPerDist, 30), (O.StartDistance, 10), (O.StartCoin, 300),
			(O.RestartAtGrave, 1), (O.RestartAtTodayBest, 1), (O.RestartAtAlltimeBest, 1));
		Assert.Equal(4, gd.HeartNum);
		// HeartPlus raises 3 hearts to 4. Stage 2 starts at 100 m, and the pack points count from
		// there, not from the 150 m restart: 100 + 20 and 100 + 30. The chosen restart point also
		// overrides StartDistance.
		Assert.Equal(120f, (float)gd.nextCoinPackPoint);
		Assert.Equal(130f, (float)gd.nextHealthPackPoint);
		Assert.Equal(800, gd.CoinNum);
		Assert.Equal((50L, 150f), (gd.Score, (float)gd.startDist));
		Start((O.RestartAtGrave, 1), (O.RestartAtTodayBest, 1));
		Assert.Equal((40L, 140f), (gd.Score, (float)gd.startDist));
		Start((O.RestartAtGrave, 1));
		Assert.Equal((30L, 130f), (gd.Score, (float)gd.startDist));
		// With no boosts the adjust leaves 3 hearts, no pack points and no coins.
		Start();
		Assert.Equal(3, gd.HeartNum);
		Assert.Equal((0f, 0f), ((float)gd.nextCoinPackPoint, (float)gd.nextHealthPackPoint));
		Assert.Equal(0, gd.CoinNum);
		Select(2);
		// StartDistance alone moves the start from 100 to 110.
		Start((O.StartDistance, 10));
		Assert.Equal(110f, (float)gd.startDist);
	}

	[Fact]
	public void GameEndKeepsLastAndBestPerModeAndPaysHalfTheDistanceGoneAsGems()
	{
		Select(2);
		data.GameStart();
		gd.Distance = 115f;
		gd.Score = 40;
		gd.CoinNum = 7;
		// Gems are half the metres gone past the stage start, rounded up. Stage 2 starts at 100,
		// so 115 m gives 15 m gone, 7.5, rounded up to 8, and the bests take this run.
		data.GameEnd();
		Assert.Equal(8, gd.EarnedGem);
		Assert.Equal(8, ud.GemNum);
		Assert.Equal((115f, 40L, 7, 2), ((float)ud.lastDistance, (long)ud.lastScore, (int)ud.lastCoin, (int)ud.lastStageNum));
		Assert.Equal((40L, 115f, 40L, 115f), ((long)ud.bestScoreEver, (float)ud.bestDistanceEver, (long)ud.bestScoreToday, (float)ud.bestDistanceToday));

		// A worse run behind the start: last changes, bests stay, no gems.
		data.GameStart();
		gd.Distance = 90f;
		gd.Score = 10;
		data.GameEnd();
		Assert.Equal(0, gd.EarnedGem);
		Assert.Equal(8, ud.GemNum);
		Assert.Equal((90f, 10L), ((float)ud.lastDistance, (long)ud.lastScore));
		Assert.Equal((40L, 115f, 40L, 115f), ((long)ud.bestScoreEver, (float)ud.bestDistanceEver, (long)ud.bestScoreToday, (float)ud.bestDistanceToday));

		// Running keeps its own records. The 25 gems match 50 m gone from a 200 m start, making 33
		// in total, while the Normal records from before stay as they were.
		Select(2, M.Running);
		data.GameStart();
		gd.Distance = 250f;
		gd.Score = 5;
		data.GameEnd();
		Assert.Equal(25, gd.EarnedGem);
		Assert.Equal(33, ud.GemNum);
		Assert.Equal((250f, 5L, 2), ((float)ud.bestRunningDistanceEver, (long)ud.bestRunningScoreToday, (int)ud.lastRunningStageNum));
		Assert.Equal((40L, 90f, 2), ((long)ud.bestScoreEver, (float)ud.lastDistance, (int)ud.lastStageNum));
	}

	[Fact]
	public void AClearUnlocksAndOffersTheNextStageWhileAPlainEndRepeatsIt()
	{
		Assert.True(data.IsPlayableStage(1, M.Normal));
		Assert.False(data.IsPlayableStage(2, M.Normal));
		Assert.False(data.IsClearedStage(1, M.Normal));
		Select(1);
		data.GameStart();
		gd.Distance = 60f;
		// A clear at 60 m records stage 1 as cleared, unlocks stage 2 and offers it next.
		// Running's next stage is untouched.
		data.GameClear();
		Assert.Equal(1, (int)ud.clearStageNum);
		Assert.Equal(2, data.GetNextStage(M.Normal));
		Assert.True(data.IsPlayableStage(2, M.Normal) && data.IsClearedStage(1, M.Normal));
		Assert.False(data.IsPlayableStage(3, M.Normal) || data.IsClearedStage(2, M.Normal));
		Assert.Equal(1, data.GetNextStage(M.Running));

		Select(data.GetNextStage(M.Normal));
		data.GameStart();
		gd.Distance = 150f;
		// A plain end on stage 2 at 150 m keeps offering stage 2 and marks it as repeated, but not
		// stage 1. With lastDistance at 100.3 or 199.7, stage 2 is not repeated either.
		data.GameEnd();
		Assert.Equal(2, data.GetNextStage(M.Normal));
		Assert.True(data.IsRepeatedStage(2, M.Normal));
		Assert.False(data.IsRepeatedStage(1, M.Normal));
		ud.lastDistance = 100.3f;
		Assert.False(data.IsRepeatedStage(2, M.Normal));
		ud.lastDistance = 199.7f;
		Assert.False(data.IsRepeatedStage(2, M.Normal));
	}

	[Fact]
	public void RetryWithoutArrowsOpensTheShortageDialogAndPaidPlaysCountTowardsTheAchievements()
	{
		GameOverUI over = Scene.Make<GameOverUI>("gameOver");
		ud.ArrowNum = 0;
		// With no arrows, Retry sends no event and counts no play, and it shows the
		// not-enough-arrows dialog instead.
		over.ButtonAct_Retry();
		Assert.Empty(Events);
		Assert.Equal(0, (int)ud.record.gamePlayCount);
		Assert.Equal(Localization.Get("notEnoughArrowDesc"), Object.FindObjectOfType<Dialogue>().messageText.text);

		ud.ArrowNum = 5;
		ud.record.gamePlayCount = 9;
		// The tenth paid play completes gamePlay10times, the arrows go from 5 to 4, and the
		// round's gameCount is 1.
		over.ButtonAct_Retry();
		Assert.Equal(4, ud.ArrowNum);
		Assert.Equal(1, gd.gameCount);
		Assert.True(Done("gamePlay10times"));
		Assert.False(Done("gamePlay100times"));
		Assert.Equal(new[] { "RETRY" }, Events);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AnArrowHitsEachVisibleTargetOnceScoringItsNthKillTimesTheMultiplierAndPayingMoreCoins()
	{
		Play();
		// With multiplier 2, one arrow makes two kills. The Nth kill scores N × 2, so 2 + 4 = 6.
		// The target at 30 m is out of view and stays.
		ud.ScoreMultiplier = 2;
		HpProperty a = Scene.Target(new Vector3(6f, 1f, 0f)), b = Scene.Target(new Vector3(9f, 1f, 0f)), hidden = Scene.Target(new Vector3(30f, 1f, 0f));
		Shoot(a.transform.position, 120);
		Assert.False(Live(a) || Live(b));
		Assert.True(Live(hidden));
		Assert.Equal(6L, gd.Score);
		Assert.Equal(3, gd.CoinNum);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ABombArrowSplashesAtItsFirstHitAndABombTargetChainsWithItsOwnDamage()
	{
		Play();
		gd.CoinNum = 100;
		// Picking the bomb arrow (type 3) costs 80 of 100 coins, leaving 20, and the pick goes
		// back to 0 after the shot.
		Scene.BombArrow(Archer, 2f);
		Scene.Picker.ButtonAct_PowArrow(3);
		HpProperty a = Scene.Target(new Vector3(8f, 1f, 0f)), bomb = Scene.Target(new Vector3(8f, 2.5f, 0f), 1, 3f, 2),
			chained = Scene.Target(new Vector3(10.5f, 3.5f, 0f), 2), behind = Scene.Target(new Vector3(12f, 1f, 0f));
		// The arrow hits a first. Its splash takes the bomb target, whose own blast takes the
		// chained one, while the target at 12 m stays. Three kills score 1 + 2 + 3 = 6.
		Shoot(a.transform.position, 30);
		Assert.False(Live(a) || Live(bomb) || Live(chained));
		Assert.True(Live(behind));
		Assert.Equal(6L, gd.Score);
		Assert.Equal(0, gd.SelectedArrowType);
		Assert.Equal(20, gd.CoinNum);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void WithNoArrowsLeftThereIsNoShotAndTheGaugeRefillsUpToThree()
	{
		Play();
		// Four releases give only three shots, because the fourth finds no arrow left. The gauge
		// refills one arrow by 60 frames and all three by 300, and the three shots moved the round
		// 3 m.
		for (int i = 0; i < 4; i++) Shoot(new Vector3(12f, 9f, 0f), 0);
		Assert.Equal(3, gd.ShotCount);
		Assert.Equal(0, gd.RemainArrow);
		Assert.Equal(3, Object.FindObjectsOfType<ArrowControl>().Length);
		EngineHost.RunFrames(60);
		Assert.Equal(1, gd.RemainArrow);
		EngineHost.RunFrames(240);
		Assert.Equal(3, gd.RemainArrow);
		Assert.Equal(3f, gd.Distance);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PickingASpecialArrowTakesItsCostPickingItAgainRefundsAndTheGaugesShowWhatCoinsPay()
	{
		Play();
		InGameAction p = Scene.Picker;
		// The costs are 30, 50 and 80. With 60 coins the first two are marked as affordable.
		Assert.Equal(new[] { "30", "50", "80" }, new[] { p.powerArrowCostText, p.spreadArrowCostText, p.bombArrowCostTexte }.Select(t => t.text));
		gd.CoinNum = 60;
		Assert.Equal(new[] { true, true, false }, p.activeMark.Select(m => m.activeSelf));
		// Picking power leaves 30 coins, so only power stays marked, and the bomb gauge shows 1 −
		// 30/80 = 0.625.
		p.ButtonAct_PowArrow(1);
		Assert.Equal((30, 1), (gd.CoinNum, gd.SelectedArrowType));
		Assert.Equal(new[] { true, false, false }, p.activeMarkTab.tabs.Select(t => t.activeSelf));
		Assert.Equal(new[] { true, false, false }, p.activeMark.Select(m => m.activeSelf));
		Assert.Equal(1f - 30f / 80f, p.fillGaugeImage[2].fillAmount, 3);
		// Picking the same arrow again refunds the 30 and clears the selection.
		p.ButtonAct_PowArrow(1);
		Assert.Equal((60, 0), (gd.CoinNum, gd.SelectedArrowType));
		Assert.All(p.activeMarkTab.tabs, t => Assert.False(t.activeSelf));
		// Bomb at 80 is refused with 60 coins, so nothing changes.
		p.ButtonAct_PowArrow(3);
		Assert.Equal((60, 0), (gd.CoinNum, gd.SelectedArrowType));
		Assert.Empty(EngineHost.Errors);
	}
}
