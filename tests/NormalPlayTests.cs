/*
 * Drives whole Normal rounds through the live scene. Each test gets a fresh start scene rooted in
 * its own temp folder. NormalBase's helpers then walk a round in the order the state machine
 * would: stage select, the game scene and HUD, GameStart with bought boosts, the boost adjust, the
 * walk-in, and frames until the archer is inited. Tests then shoot or run frames. They check the
 * DataClass singleton's game and user data, the events the GameControl state machine sent, and the
 * engine host's error list, which each test expects to be empty at the end.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using O = BoostOption.Option;

/// <summary>A fresh start scene per test, and the game states of a Normal round as the state machine calls them.</summary>
public abstract class NormalBase : IDisposable
{
	/// <summary>
	/// A unique folder per fixture instance keeps the saves of separate tests apart, and Dispose
	/// removes it with everything in it.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "archery-test-" + Guid.NewGuid().ToString("N"));
	protected DataClass data;
	protected GameData gd;
	protected UserData ud;
	protected GameControl control;

	protected NormalBase()
	{
		// The scene is started before any singleton is read, and gd and ud are taken after
		// DataInit, so the tests see the data it prepared.
		Scene.Start(dir);
		data = DataClass.Instance;
		data.DataInit();
		gd = data.gameData;
		ud = data.userData;
		control = GameControl.Instance;
	}

	public void Dispose()
	{
		// The Exists check lets Dispose run even when the test never wrote anything into the
		// folder.
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
	}

	/// <summary>
	/// Read on each access rather than cached, so it follows whatever control CharPlayerable holds
	/// at that moment.
	/// </summary>
	protected CharControl Archer { get { return CharPlayerable.Instance.currentControl; } }
	/// <summary>
	/// Copied to an array so assertions compare the whole order of sent events, for example RETRY
	/// then EXITGAME.
	/// </summary>
	protected string[] Events { get { return control.fsm.sentEvents.ToArray(); } }

	protected void Select(int stage, DCGameMode mode = DCGameMode.Normal)
	{
		// Mode and stage are written to the game data before GameStageSelect, which derives the
		// start distance and goal from them.
		gd.gameMode = mode;
		gd.currentStageNum = stage;
		data.GameStageSelect();
	}

	/// <summary>GameStart, the boosts bought, GameStartBoostAdjust.</summary>
	protected void Start(params (O, float)[] boosts)
	{
		data.GameStart();
		// Boosts are added after GameStart, because GameStart empties boostList.
		// GameStartBoostAdjust then turns them into hearts, coins and start points.
		foreach (var b in boosts) gd.AddBoost(Scene.BoughtBoost(b.Item1, b.Item2));
		data.GameStartBoostAdjust();
	}

	/// <summary>Stage select, the game scene, start and boosts, the walk-in, then frames until the archer is ready.</summary>
	protected void Play(int stage = 1, params (O, float)[] boosts)
	{
		Select(stage);
		Scene.Game();
		Scene.NormalHud();
		Start(boosts);
		// The background is put at the start point before the archer walks in. The 80 frames let
		// the walk-in finish, and the assert stops the test early if the archer never became
		// ready.
		control.MoveBackgroundAtStartPoint();
		control.PlayerEnterGame();
		EngineHost.RunFrames(80);
		Assert.True(CharPlayerable.IsInited());
	}

	/// <summary>The player's shot at a point, then frames for the flight.</summary>
	protected void Shoot(Vector3 at, int frames = 60)
	{
		// The drag starts at the archer's shot point, so the release aims from there at the given
		// point.
		Scene.Shoot(Archer.transform.position + Archer.shotOffset, at);
		EngineHost.RunFrames(frames);
	}

	/// <summary>The backgrounds carried on by that many metres (steps), then a frame.</summary>
	protected void Walk(float metres, int frames = 1)
	{
		// Every BackgroundMove in the scene is pushed by the same amount.
		foreach (BackgroundMove bg in UnityEngine.Object.FindObjectsOfType<BackgroundMove>()) bg.ForceMovePoint(metres);
		EngineHost.RunFrames(frames);
	}

	protected static bool Live(Component t) { return t.gameObject.activeInHierarchy && t.tag == "Target"; }
	protected static bool Done(string achievement) { return DCAchievementManager.Instance.GetAchieveEntityByName(achievement).isComplete; }
	/// <summary>
	/// Inactive children are included and the texts are sorted, so comparisons ignore the order the
	/// toasts were shown in.
	/// </summary>
	protected static string[] Toasts() { return ToasterMessage.Instance.GetComponentsInChildren<MsgSimpleText>(true).Select(m => m.msgText.text).OrderBy(t => t).ToArray(); }
}

/// <summary>One test per job of a Normal round, each through the game's own code as the program joins it.</summary>
public class NormalPlayTests : NormalBase
{
	[Fact]
	public void ARoundEndsWithItsRecordsAndGemsAndTheGameOverRetryPaysAndRestarts()
	{
		Play();
		Shoot(Scene.Target(new Vector3(12f, 1f, 0f)).transform.position, 120);
		// One kill at 12 m gives score 1, distance 1 and one coin. The gems are half of the 1 m
		// gone, rounded up to 1. GetNextStage stays at 1 because a plain end doesn't clear the
		// stage.
		data.GameEnd();

		Assert.False(gd.isInGame);
		Assert.Equal(1L, (long)ud.lastScore);
		Assert.Equal(1f, (float)ud.lastDistance);
		Assert.Equal(1, (int)ud.lastCoin);
		Assert.Equal(1, (int)ud.lastStageNum);
		Assert.Equal(1L, (long)ud.bestScoreEver);
		Assert.Equal(1f, (float)ud.bestDistanceToday);
		Assert.Equal(1, gd.EarnedGem);
		Assert.Equal(1, ud.GemNum);
		Assert.Equal(1, data.GetNextStage(DCGameMode.Normal));

		// Retry costs one arrow from the user's stock and counts one paid play. Menu then leaves
		// the round, so the events are RETRY and EXITGAME in that order.
		int arrows = ud.ArrowNum;
		GameOverUI over = Scene.Make<GameOverUI>("gameOver");
		over.ButtonAct_Retry();
		Assert.Equal(arrows - 1, ud.ArrowNum);
		Assert.Equal(1, (int)ud.record.gamePlayCount);
		over.ButtonAct_Menu();
		Assert.Equal(new[] { "RETRY", "EXITGAME" }, Events);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ADragAndReleaseShootsMovesOnAndTheArrowKillsTheTarget()
	{
		Play();
		HpProperty target = Scene.Target(new Vector3(12f, 1f, 0f));
		// Right after the release, the shot is counted and one of the three arrows is used, but
		// the distance moves only after the flight.
		Scene.Shoot(Archer.transform.position + Archer.shotOffset, target.transform.position);
		Assert.Equal(2, gd.RemainArrow);
		Assert.Equal(1, gd.ShotCount);
		Assert.Equal(0f, gd.Distance);

		// After 60 frames the hit target is gone, the round has moved on 1 m with score 1, and a
		// single coin has dropped.
		EngineHost.RunFrames(60);
		Assert.False(Live(target));
		Assert.Equal(1L, gd.Score);
		Assert.Equal(1f, gd.Distance);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<CoinProperty>());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PassingTheLastRunsRecordsInAContinuedGameToastsAndHidesTheirMarkers()
	{
		// A last run on stage 1 makes this a continued game. Panel markers sit at twice the metres
		// (3 → 6, 4 → 8, 5 → 10, and the 100 m goal → 200). The gauge uses the metres as they are:
		// the grave at 3 and the best at 5, the all-time best.
		ud.lastStageNum = 1;
		ud.lastDistance = 3f;
		ud.bestDistanceToday = 4f;
		ud.bestDistanceEver = 5f;
		Play();
		Assert.True(gd.isContinuedGame);
		BackgroundPanelControl m = Scene.Markers;
		Assert.Equal(new[] { 6f, 8f, 10f, 200f }, new[] { m.graveObj, m.bestTodayObj, m.bestEverObj, m.goalObj }.Select(t => t.localPosition.x));
		DistGaugeUI g = Scene.Gauge;
		Assert.Equal(new[] { 3f, 5f }, new[] { g.gravePointAnchor, g.bestPointAnchor }.Select(t => t.localPosition.x));
		Assert.Equal("0m", g.startText.text);
		Assert.Equal("100m", g.goalText.text);
		Assert.Equal("0.0m", Scene.DistLabel.distanceText.text);

		// Moving on 5 m passes all three records. Each gives one toast and hides its marker and
		// gauge anchor, while the head anchor follows to 5.
		control.MoveBackgroundInStart();
		EngineHost.RunFrames(70);
		Assert.Equal(5f, gd.Distance);
		Assert.Equal(new[] { "passLastDist", "passTodayDist", "passAllTimeDist" }.Select(Localization.Get).OrderBy(t => t), Toasts());
		Assert.All(new[] { m.graveObj, m.bestTodayObj, m.bestEverObj, g.gravePointAnchor, g.bestPointAnchor }, t => Assert.False(t.gameObject.activeSelf));
		Assert.Equal(5f, g.playerHeadAnchor.localPosition.x);
		Assert.Equal("20<size=64>m</size>", m.panelTextMesh[0].text);
		Assert.Equal("5.0m", Scene.DistLabel.distanceText.text);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void SpawnedTargetsFillTheAnchorAndAnAttackerThatComesCloseTakesAHeart()
	{
		Play();
		TargetGenerate gen = UnityEngine.Object.FindObjectOfType<TargetGenerate>();
		EngineHost.RunFrames(5);
		// There are no targets before TargetGenStart. After it the anchor holds two, and a forced
		// death is refilled back to two live targets within two frames.
		Assert.Equal(0, gen.targetAnchor.childCount);
		control.TargetGenStart();
		EngineHost.RunFrames(5);
		Assert.Equal(2, gen.targetAnchor.childCount);
		HpProperty first = gen.targetAnchor.GetChild(0).GetComponent<HpProperty>();
		first.ForcedDie();
		EngineHost.RunFrames(2);
		Assert.Equal(2, gen.targetAnchor.childCount);
		Assert.All(gen.targetAnchor.GetComponentsInChildren<HpProperty>(), t => Assert.True(Live(t)));

		// An attacker at 1.5 m reaches the archer within 40 frames, takes one of the three hearts
		// and is disabled.
		HpProperty attacker = Scene.Target(new Vector3(1.5f, 1f, 0f));
		EngineHost.RunFrames(40);
		Assert.Equal(2, gd.HeartNum);
		Assert.False(attacker.gameObject.activeInHierarchy);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void CoinsWaitThenFlyToTheArcherWhoTakesTheirValue()
	{
		Play();
		GameObject prefab = PrefabProvider.Instance.GetPrefabObject("coinPop-prefab");
		// Two coins worth 300 each. The near one, absorbed by distance, flies in within 30 frames.
		// The far one has its collider off while it waits. It arrives by 120 frames, making 600,
		// which completes getCoin500 but not getCoin1000.
		Transform far = PoolManagerUtility.Spawn("", prefab, new Vector3(10f, 3f, 0f), Quaternion.identity);
		Transform near = PoolManagerUtility.Spawn("", prefab, new Vector3(2f, 3f, 0f), Quaternion.identity);
		far.GetComponent<CoinProperty>().coinNum = near.GetComponent<CoinProperty>().coinNum = 300;
		near.GetComponent<CoinControl>().absorbByDist = true;

		EngineHost.RunFrames(30);
		Assert.Equal(300, gd.CoinNum);
		Assert.False(far.GetComponent<CircleCollider2D>().enabled);
		Assert.False(Done("getCoin500"));
		EngineHost.RunFrames(90);
		Assert.Equal(600, gd.CoinNum);
		Assert.True(Done("getCoin500"));
		Assert.False(Done("getCoin1000"));
		Assert.Empty(EngineHost.Errors);
	}
}
