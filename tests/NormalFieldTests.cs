/*
 * Each test plays a normal-mode stage through the NormalBase helpers, moves the run on by walking
 * or by frames, and checks hearts, coins, markers, events and achievements against what happened.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using O = BoostOption.Option;

/// <summary>The rules of the distance, the spawners, the attackers and the hearts in play.</summary>
public class NormalFieldTests : NormalBase
{
	[Fact]
	public void TheGraveBoostsPayOnceWhenTheLastRunsEndIsPassed()
	{
		// The last run ended on stage 1 at 3 m. Walking 4 m passes that point, filling hearts from
		// 1 to 3 and adding 100 coins, and walking on pays neither again.
		ud.lastStageNum = 1;
		ud.lastDistance = 3f;
		Play(1, (O.CoinAtGrave, 100), (O.RecoverAtGrave, 1));
		Assert.True(Scene.Markers.graveCoinObj.activeSelf && Scene.Markers.graveHeartObj.activeSelf);
		Assert.Equal("+100", Scene.Markers.graveCoinText[0].text);
		gd.HeartNum = 1;
		Walk(4, 150);
		Assert.Equal(3, gd.HeartNum);
		Assert.Equal(100, gd.CoinNum);
		gd.HeartNum = 1;
		Walk(2, 150);
		Assert.Equal(1, gd.HeartNum);
		Assert.Equal(100, gd.CoinNum);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PacksTheMultiplierTheGoalAndTheMilestonesPayAsTheDistanceGrows()
	{
		// Stage 10 starts at 900 m. Markers sit at twice their distance, so the coin pack due at
		// 910 m is at x 1820 and the health pack due at 915 m at x 1830.
		Play(10, (O.CoinSupplyPerDist, 10), (O.HealthPackSupplyPerDist, 15));
		BackgroundPanelControl m = Scene.Markers;
		Assert.Equal(900f, gd.Distance);
		Assert.Equal(new[] { 1820f, 1830f }, new[] { m.coinPackObj, m.healthPackObj }.Select(t => t.localPosition.x));
		Assert.Equal(90, ud.ScoreMultiplier);
		Assert.Equal(1820f, m.scoreMultiObj.localPosition.x);
		Assert.True(new[] { "100", "200", "300", "500" }.All(d => Done("arrive" + d + "m")));
		Assert.False(Done("arrive1000m"));

		gd.HeartNum = 1;
		// Passing 910 m pays 100 coins, moves the coin pack to 920 m (x 1840) and raises the
		// multiplier from 90 to 91. At 915 m the health pack adds a heart and moves to 930 m.
		Walk(10, 150);
		Assert.Equal(100, gd.CoinNum);
		Assert.Equal(920f, (float)gd.nextCoinPackPoint);
		Assert.Equal(1840f, m.coinPackObj.localPosition.x);
		Assert.Equal(91, ud.ScoreMultiplier);
		Walk(5);
		Assert.Equal(2, gd.HeartNum);
		Assert.Equal(930f, (float)gd.nextHealthPackPoint);
		Assert.Equal(1860f, m.healthPackObj.localPosition.x);

		Walk(90, 5);
		Walk(5, 5);
		Assert.Equal(1000f, gd.Distance);
		Assert.Equal(new[] { "GOAL" }, Events);
		Assert.True(Done("arrive1000m"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheSteppingSpawnersFollowTheDistanceAndTheAreaGrowsWithIt()
	{
		Play();
		Transform step, pos;
		BoxCollider2D area;
		Scene.StepSpawners(out step, out pos, out area);
		Object.FindObjectOfType<TargetGenerate>().gameObject.SetActive(false);
		control.TargetGenStart();
		int[] stepCounts = new int[7], posCounts = new int[7];
		for (int i = 0; i < 7; i++) {
			Walk(2, 2);
			stepCounts[i] = step.childCount;
			posCounts[i] = pos.childCount;
		}
		// The first distance met after the start is the base of the steps.
		Assert.Equal(new[] { 0, 0, 0, 2, 2, 2, 4 }, stepCounts);
		// The area's height is 2 plus 4 per 100 units of distance: 2 + 4 × 14 / 100 = 2.56.
		Assert.Equal(new[] { 0, 1, 1, 2, 2, 3, 3 }, posCounts);
		Assert.NotEqual(pos.GetChild(0).position, pos.GetChild(1).position);
		Assert.NotEqual(pos.GetChild(1).position, pos.GetChild(2).position);
		Assert.Equal(2f + 4f * 14f / 100f, area.size.y, 3);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AttackersTakeHeartsOutsideGodTimeTheLastSendsDieAndStopsTheWorldAndARefillClearsTheScreen()
	{
		Play();
		// A cannon outside god mode takes one heart; after entering god mode, a second one takes
		// none.
		Scene.Attacker<MoveCannonAttack>(new Vector3(8f, 3f, 0f));
		EngineHost.RunFrames(70);
		Assert.Equal(2, gd.HeartNum);
		control.PlayeEnterGodMode();
		Scene.Attacker<MoveCannonAttack>(new Vector3(8f, 3f, 0f));
		EngineHost.RunFrames(70);
		Assert.Equal(2, gd.HeartNum);
		EngineHost.RunFrames(60);

		data.SetBgSpeed(1f);
		// A straight attacker holds still while the background speed is 0, and costs a heart only
		// after the speed returns.
		Transform straight = Scene.Attacker<MoveStraightAttack>(new Vector3(8f, 3f, 0f));
		EngineHost.RunFrames(20);
		data.SetBgSpeed(0f);
		Vector3 paused = straight.position;
		EngineHost.RunFrames(60);
		Assert.Equal(paused, straight.position);
		data.SetBgSpeed(1f);
		EngineHost.RunFrames(70);
		Assert.Equal(1, gd.HeartNum);
		data.SetBgSpeed(0f);

		Scene.Attacker<MoveCannonAttack>(new Vector3(8f, 3f, 0f));
		EngineHost.RunFrames(45);
		float dist = gd.Distance;
		// Losing the last heart sends DIE, and the distance stays where it was.
		Shoot(new Vector3(12f, 9f, 0f), 60);
		Assert.Equal(0, gd.HeartNum);
		Assert.Equal(new[] { "DIE" }, Events);
		Assert.Equal(dist, gd.Distance);

		HpProperty near = Scene.Target(new Vector3(8f, 1f, 0f));
		// Recovery refills the hearts, removes the nearby target and cannot be used again. It
		// raises the recovery count from 9 to 10, completing its achievement a few frames later.
		Assert.True(data.IsRecoverable());
		DataClass.Instance.userData.record.recoveryCount = 9;
		data.GameRecovery();
		EngineHost.RunFrames(20);
		Assert.Equal(3, gd.HeartNum);
		Assert.False(data.IsRecoverable());
		Assert.False(Live(near));
		EngineHost.RunFrames(3, 1f);
		Assert.True(DCAchievementManager.Instance.GetAchieveEntityByName("recovery10Times").isComplete);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ForceDestroyTargetDamagesOrKillsTheVisibleTargetsInRange()
	{
		Play();
		HpProperty strong = Scene.Target(new Vector3(5f, 1f, 0f), 3), weak = Scene.Target(new Vector3(8f, 1f, 0f)),
			hidden = Scene.Target(new Vector3(5f, 10f, 0f)), far = Scene.Target(new Vector3(16f, 1f, 0f));
		// The target at x 16 lies beyond range 15 and survives every call. With fourth argument 1
		// only the weak target dies; the target built with 3 falls at the next call. The target at
		// y 10 dies only once the last flag is true.
		control.ForceDestroyTarget(15f, 0.15f, 1, 1);
		EngineHost.RunFrames(20);
		Assert.Equal(new[] { true, false, true, true }, new[] { strong, weak, hidden, far }.Select(Live));
		control.ForceDestroyTarget(15f, 0.15f, 1);
		EngineHost.RunFrames(20);
		Assert.Equal(new[] { false, true, true }, new[] { strong, hidden, far }.Select(Live));
		control.ForceDestroyTarget(15f, 0.15f, 1, 0, true);
		EngineHost.RunFrames(20);
		Assert.Equal(new[] { false, true }, new[] { hidden, far }.Select(Live));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AnAttackerKilledMidDiveComesBackFromThePoolWithoutItsOldDive()
	{
		Play();
		// A target killed a few frames into its approach is reused from the pool by the next
		// spawn. It starts fresh at x 12 and costs no heart over 60 frames.
		HpProperty diver = Scene.Target(new Vector3(1.5f, 1f, 0f));
		EngineHost.RunFrames(5);
		diver.ForcedDie();
		HpProperty again = Scene.Target(new Vector3(12f, 1f, 0f));
		Assert.Same(diver, again);
		EngineHost.RunFrames(60);
		Assert.Equal(3, gd.HeartNum);
		Assert.True(Live(again));
		Assert.Equal(12f, again.transform.position.x, 1);
	}
}
