using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityEngine.Object;

// Sign-in, leaderboards, achievements and cloud saves on the Android plug-in's stand-in, which
// answers at the next frame.
public class ServicesTests : IDisposable
{
	/// <summary>
	/// A new temp directory for each test instance; Dispose removes it with its contents.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "archery-test-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// The text of each toast, in the order Run first saw it.
	/// </summary>
	readonly List<string> toasts = new List<string>();
	/// <summary>
	/// Toast objects already recorded, so a toast that stays on screen over several frames is added
	/// only once.
	/// </summary>
	readonly HashSet<MsgSimpleText> seen = new HashSet<MsgSimpleText>();

	public void Dispose()
	{
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
	}

	/// <summary>
	/// Builds the scene in path, or in this test's directory, adds the services and initialises the
	/// game data, signing in only when asked; returns the data singleton.
	/// </summary>
	DataClass Start(bool signIn, string path = null)
	{
		Scene.Start(path ?? dir);
		Scene.Services();
		DataClass.Instance.DataInit();
		if (signIn) SignIn();
		return DataClass.Instance;
	}

	void SignIn()
	{
		GooglePlayConnection.instance.Connect();
		Run(0.1f);
	}

	// Runs frames, noting each toast as it reaches the toaster.
	void Run(float seconds, float dt = 0.05f)
	{
		// Runs about seconds / dt frames; the half-step slack stops float sums from adding or
		// dropping a frame. For example, Run(1.5f) runs 30 frames, Run(0.1f) runs 2 and Run(8f,
		// 0.5f) runs 16.
		for (float t = dt; t < seconds + dt / 2; t += dt) {
			EngineHost.RunFrame(dt);
			// Inactive children are included, so a toast that is already hidden again is still
			// found while it exists.
			foreach (MsgSimpleText m in ToasterMessage.Instance.GetComponentsInChildren<MsgSimpleText>(true))
				if (seen.Add(m)) toasts.Add(m.msgText.text);
		}
	}

	static string L(string key) { return Localization.Get(key); }
	/// <summary>
	/// Single throws unless exactly one object of T exists, so the call also works as an assert.
	/// </summary>
	static T One<T>() where T : UnityEngine.Object { return FindObjectsOfType<T>().Single(); }
	static GooglePlaySavedGamesManager Saves { get { return GooglePlaySavedGamesManager.instance; } }
	/// <summary>
	/// Deserialises the bytes the game writes for its save file or snapshot.
	/// </summary>
	static UserData Read(byte[] bytes) { return DCFileManager.ByteArrayToObject<UserData>(bytes); }

	[Fact]
	public void SignInToggleShowsConnectingThenTheOutcomeAndSignsOut()
	{
		Start(false);
		GPLoginUI ui = One<GPLoginUI>();
		// The index of the visible tab: 1 when signed out, 2 while connecting and 0 when signed
		// in, as the asserts below show.
		Func<int> tab = () => Array.FindIndex(ui.loginState.tabs, t => t.activeSelf);
		Assert.Equal(1, tab());

		// A failed license check: the store is offered, then the failure; a press while connecting is ignored.
		GooglePlayConnection.nextConnectResult = GP_ConnectionResultCode.LICENSE_CHECK_FAILED;
		// The YES answer to the store pop-up opens one URL.
		AndroidPopUp.answers.Enqueue(AndroidDialogResult.YES);
		ui.ButtonAct_Log();
		Assert.Equal(2, tab());
		// A second press while the tab shows connecting changes nothing.
		ui.ButtonAct_Log();
		Run(1.5f);
		Assert.Equal(1, tab());
		Assert.Equal(new[] { L("loginFailed") }, toasts);
		Assert.Single(AndroidPopUp.shown);
		Assert.Single(EngineHost.OpenedUrls);
		// The login handler object is gone once the attempt ends.
		Assert.Null(GameObject.Find("loginHandler"));

		ui.ButtonAct_Log();
		Run(1.5f);
		Assert.Equal(0, tab());
		// Pressing while signed in signs out at once, without waiting for a frame.
		ui.ButtonAct_Log();
		Assert.Equal(1, tab());
		Assert.Equal(GPConnectionState.STATE_DISCONNECTED, GooglePlayConnection.State);
		Run(1.5f);
		// The first toast was the failure; the login and logout toasts follow, each prefixed with
		// the menu name.
		Assert.Equal(new[] { L("googlePlayMenu") + " : " + L("login"), L("googlePlayMenu") + " : " + L("logout") }, toasts.Skip(1));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void LoginHandlerGivesUpAfterSevenSecondsWithoutAnAnswer()
	{
		Start(false);
		List<bool> got = new List<bool>();
		SocialManager.Instance.SignToSocialAction(got.Add);
		AndroidNativeHost.Reset();		// the answer never reaches the handler
		// 6.8 s of frames is short of the limit, so nothing is reported and the handler still
		// exists.
		Run(6.8f);
		Assert.Empty(got);
		Assert.NotNull(GameObject.Find("loginHandler"));
		// Sixteen half-second frames take the total past seven seconds: the callback gets false
		// once and the handler is destroyed.
		Run(8f, 0.5f);
		Assert.Equal(new[] { false }, got);
		Assert.Null(GameObject.Find("loginHandler"));
	}

	[Fact]
	public void SignToSocialLoadsTheServicesAchievementsAfterTheLogin()
	{
		DataClass d = Start(false);
		List<GPAchievement> service = GooglePlayManager.instance.Achievements;
		// Service ids are the local names with the ACHIEVEMENT_ID_ prefix, and the lookups below
		// use the local names.
		service.Add(new GPAchievement("ACHIEVEMENT_ID_getCoin500", 1, GPAchievementState.STATE_UNLOCKED) { CurrentSteps = 1 });
		service.Add(new GPAchievement("ACHIEVEMENT_ID_getCoin1000", 1, GPAchievementState.STATE_HIDDEN));
		service.Add(new GPAchievement("ACHIEVEMENT_ID_boost5Times", 2) { CurrentSteps = 1 });
		DCAchievementManager m = DCAchievementManager.Instance;
		SocialManager.Instance.SignToSocial();
		Run(0.1f);
		Assert.True(m.GetAchieveEntityByName("getCoin500").isComplete);
		DCAchievementEntity boost = m.GetAchieveEntityByName("boost5Times");
		// The stepped entry takes its count of 1 and its goal of 2 from the service's entry.
		Assert.Equal(1d, boost.currentStep);
		Assert.Equal(2d, boost.GetOriginal().goalStep);
		Assert.False(boost.isComplete || boost.isHidden);
		// The unlocked one's chained achievement is revealed there, and the update handler follows here.
		Assert.True(m.GetAchieveEntityByName("getCoin1000").isHidden);
		Assert.Equal(GPAchievementState.STATE_REVEALED, service[1].State);
		Run(0.05f);
		// One more frame delivers the update and unhides the entry locally.
		Assert.False(m.GetAchieveEntityByName("getCoin1000").isHidden);

		// A stepped one counts its step there too.
		d.userData.record.boostCount = 5;
		// With boostCount at 5, Achievement() completes the stepped entry locally, and the service
		// records step 2 and unlocks it.
		d.Achievement();
		Run(2.1f);
		Assert.True(boost.isComplete);
		Assert.Equal(2, service[2].CurrentSteps);
		Assert.Equal(GPAchievementState.STATE_UNLOCKED, service[2].State);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void GooglePlayButtonsAskForSignInOrOpenTheServiceScreens()
	{
		Start(false);
		GooglePlayUI ui = One<GooglePlayUI>();
		// Signed out, the leaderboard button opens the sign-in dialogue instead of the service
		// screen.
		ui.ButtonAct_Leaderboard();
		Assert.Equal(L("loginToGooglePlay"), One<Dialogue>().messageText.text);
		SignIn();
		ui.ButtonAct_Leaderboard();
		ui.ButtonAct_Achievement();
		// shownUI records each service screen opened, in call order.
		Assert.Equal(new[] { "leaderboards", "achievements" }, GooglePlayManager.instance.shownUI);
		// Still exactly one dialogue: the signed-in presses opened no new one.
		One<Dialogue>();
	}

	/// <summary>
	/// Plays one whole run in the given mode: stage select, start, set the final score and
	/// distance, end, then two frames for the service to answer.
	/// </summary>
	void Play(DataClass d, DCGameMode mode, long score, float distance)
	{
		d.gameData.gameMode = mode;
		d.GameStageSelect();
		d.GameStart();
		d.gameData.Score = score;
		d.gameData.Distance = distance;
		d.GameEnd();
		Run(0.1f);
	}

	[Fact]
	public void GameEndSubmitsRunsThatSetOrTieTodaysBest()
	{
		DataClass d = Start(true);
		List<string> sent = new List<string>();
		GooglePlayManager.ActionScoreSubmited += r => sent.Add(r.leaderboardId);
		Func<int, long> best = b => GooglePlayManager.instance.GetLeaderBoard(DCConst.GetLeaderID(b)).GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL).LongScore;
		Play(d, DCGameMode.Normal, 500, 12.5f);
		Play(d, DCGameMode.Normal, 500, 10f);
		Play(d, DCGameMode.Running, 70, 8f);
		GooglePlayConnection.instance.Disconnect();
		Play(d, DCGameMode.Running, 90, 9f);
		// The first normal run sends boards 0 and 1. The second ties 500 on board 0 and sends only
		// that board, since its distance of 10 is below 12.5. The running run sends boards 2 and
		// 3, and the signed-out run sends nothing.
		Assert.Equal(new[] { 0, 1, 0, 2, 3 }.Select(DCConst.GetLeaderID), sent);
		// Boards 1 and 3 hold 1250 and 800 after distances 12.5 and 8; board 2 keeps 70 because
		// the run of 90 was never sent.
		Assert.Equal(new[] { 500L, 1250, 70, 800 }, new[] { 0, 1, 2, 3 }.Select(best));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TodayUploadLoadsTheRanksAroundThePlayerAndRaisesTheBests()
	{
		DataClass d = Start(true);
		GooglePlayManager gp = GooglePlayManager.instance;
		string board = DCConst.GetLeaderID(0);
		// Four other players on board 0, highest first.
		foreach (var p in new[] { ("a", 1000L), ("b", 800L), ("c", 300L), ("d", 100L) }) gp.AddScore(board, p.Item1, p.Item2);
		// Puts the player's service best at 600, above the 500 about to be played.
		gp.SubmitScoreById(board, 600);		// a best from another device
		Play(d, DCGameMode.Normal, 500, 5f);
		ScoreUpload up = ScoreUpload.Instance;
		List<string> events = new List<string>();
		up.OnRecievingRank.OnAction += t => events.Add("rank" + t + up.receivingFlag[t]);
		up.OnRecievingRankComplete.OnAction += (t, ok) => events.Add("done" + t + ok + up.receivingFlag[t]);
		int submits = 0;
		GooglePlayManager.ActionScoreSubmited += r => submits++;
		RankCache cache = d.rankCache;

		// The world setting only submits.
		d.UploadScoreToSocial();
		// Under the world setting the call only submits: one submit, no rank events, and board 0's
		// cached list stays empty.
		Run(0.2f);
		Assert.Equal(1, submits);
		Assert.Empty(events);
		Assert.Empty(cache.rankCache[0]);

		// The today setting: one upload at a time, into a new cache when there is none.
		SettingData.Instance.rankDisplay = 1;
		// With no cache, the upload makes a new one, which is why the test rereads d.rankCache
		// afterwards.
		d.rankCache = null;
		d.UploadScoreToSocial();
		// A second call while the first is still running starts nothing, so the submit count rises
		// by one only.
		d.UploadScoreToSocial();
		Run(0.2f);
		cache = d.rankCache;
		Assert.Equal(2, submits);
		// Each event reads type, then outcome, then flag: the rank event for board 0 fires with
		// the receiving flag at 1, and completion reports success with the flag back at 0.
		Assert.Equal(new[] { "rank01", "done0True0" }, events);
		// The service's 600 beats the local 500, so both today's best and the all-time best rise
		// to it.
		Assert.Equal(600L, (long)d.userData.bestScoreToday);
		Assert.Equal(600L, (long)d.userData.bestScoreEver);
		// 600 ranks third behind 1000 and 800; the cached list holds only the other players.
		Assert.Equal(3L, cache.leaderboardRank[0]);
		Assert.Equal(600L, cache.leaderboardScore[0]);
		Assert.Equal(new[] { "a1000", "b800", "c300", "d100" }, cache.rankCache[0].Select(r => r.playerName + r.score));
		// GetUpperRankData gives the nearest entry above the score, 800 above 700; above everyone,
		// at 1500, it returns an entry with rank 0 rather than null.
		Assert.Equal("b", cache.GetUpperRankData(0, 700).playerName);
		Assert.Equal(0, cache.GetUpperRankData(0, 1500).rank);
		// GetRankDataByScore counts upward from the first entry above the score: from 350, index 0
		// is 800 and index 1 is 1000, and index 2 runs off the list and gives null.
		Assert.Equal("b", cache.GetRankDataByScore(0, 350, 0).playerName);
		Assert.Equal("a", cache.GetRankDataByScore(0, 350, 1).playerName);
		Assert.Null(cache.GetRankDataByScore(0, 350, 2));

		// A new day clears the ranks and today's bests.
		d.userData.lastAttendanceDatePDT = DateTime.Now.AddDays(-3).ToOADate();
		// A stored date three days back counts as a new day.
		d.CheckPDTDayPass();
		Assert.Empty(cache.rankCache[0]);
		Assert.Equal(0L, (long)d.userData.bestScoreToday);
		// On the emptied cache even a score of 1 has no entry above it, so the result is null.
		Assert.Null(cache.GetUpperRankData(0, 1));

		// No date stored and the time server still busy: today is stored, so the next check keeps
		// the bests.
		NTPTime.Instance.isReady = false;
		d.userData.lastAttendanceDatePDT = 0;
		d.CheckPDTDayPass();
		d.userData.bestScoreToday = 700;
		NTPTime.Instance.isReady = true;
		// Once the time server is ready, the check compares against the stored date and keeps the
		// 700 set in between.
		d.CheckPDTDayPass();
		Assert.Equal(700L, (long)d.userData.bestScoreToday);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void RankedSubmissionsQueueAndReportTheRank()
	{
		Start(true);
		GooglePlayManager.instance.AddScore(DCConst.GetLeaderID(2), "a", 1000);
		List<string> got = new List<string>();
		SocialManager s = SocialManager.Instance;
		// Board 2 has a player at 1000, so 500 ranks second; board 3 has no other score, so 50
		// ranks first.
		s.SetAndGetRank(500, 2, (t, r) => got.Add(t + ":" + r));
		s.SetAndGetRank(50, 3, (t, r) => got.Add(t + ":" + r));
		// Both requests go in before any frame runs; the static counter reads 1 at this point and
		// 0 after the answers.
		Assert.Equal(1, GPSubmitScoreHandler.submitQueue);
		Run(0.3f);
		Assert.Equal(new[] { "2:2", "3:1" }, got);
		Assert.Equal(0, GPSubmitScoreHandler.submitQueue);
		GooglePlayConnection.instance.Disconnect();
		// Signed out, the callback runs at once with rank −1.
		s.SetAndGetRank(10, 3, (t, r) => got.Add(t + ":" + r));
		Assert.Equal("3:-1", got.Last());
	}

	[Fact]
	public void RankHandlersAnswerOrGiveUpAfterFiveSeconds()
	{
		Start(true);
		GooglePlayManager.instance.AddScore(DCConst.GetLeaderID(1), "a", 10);
		GooglePlayManager.instance.SubmitScoreById(DCConst.GetLeaderID(1), 5);
		List<string> got = new List<string>();
		Action ask = () => {
			// Each callback records the type, the second argument and the result; the list
			// callback gives the board id, or "-" for null.
			SocialManager.Instance.GetRank(1, 0, (t, w, r) => got.Add("rank" + t + w + r));
			GPRankListHandler.NewGPRankListHandler(1, 0, (t, w, b) => got.Add("list" + (b == null ? "-" : b.Id))).GetRank();
		};
		ask();
		Run(0.1f);
		// 5 is below the 10 on board 1, so the player ranks 2, giving "rank102".
		Assert.Equal(new[] { "rank102", "list" + DCConst.GetLeaderID(1) }, got);
		got.Clear();
		ask();
		AndroidNativeHost.Reset();		// the answers never reach them
		// At 4.9 s without answers, neither handler has given up.
		Run(4.9f);
		Assert.Empty(got);
		Run(6f, 0.5f);
		// Past five seconds each gives up once: the rank call reports −1 and the list call a null
		// board.
		Assert.Equal(new[] { "rank10-1", "list-" }, got);
	}

	[Fact]
	public void CoinsCompleteTheAchievementAndTheServicesRevealTheNextOne()
	{
		DataClass d = Start(true);
		List<GPAchievement> service = GooglePlayManager.instance.Achievements;
		service.Add(new GPAchievement("ACHIEVEMENT_ID_getCoin500", 1));
		service.Add(new GPAchievement("ACHIEVEMENT_ID_getCoin1000", 1, GPAchievementState.STATE_HIDDEN));
		DCAchievementEntity a500 = DCAchievementManager.Instance.GetAchieveEntityByName("getCoin500");
		DCAchievementEntity a1000 = DCAchievementManager.Instance.GetAchieveEntityByName("getCoin1000");
		d.GameStageSelect();
		d.GameStart();
		// Setting CoinNum checks the achievement at once, with no frame: 499 leaves it open and
		// 500 completes it.
		d.gameData.CoinNum = 499;
		Assert.False(a500.isComplete);
		d.gameData.CoinNum = 500;
		Assert.True(a500.isComplete);
		// The service unlocks the entry and reveals getCoin1000, which also unhides the local
		// entry.
		Run(0.1f);
		Assert.Equal(GPAchievementState.STATE_UNLOCKED, service[0].State);
		Assert.Equal(GPAchievementState.STATE_REVEALED, service[1].State);
		Assert.False(a1000.isHidden || a1000.isComplete);

		// Signed out, it counts here only.
		GooglePlayConnection.instance.Disconnect();
		// Signed out, 1000 coins complete the local entry while the service's entry stays
		// revealed.
		d.gameData.CoinNum = 1000;
		Run(0.1f);
		Assert.True(a1000.isComplete);
		Assert.Equal(GPAchievementState.STATE_REVEALED, service[1].State);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void SaveDialogSavesLocallyOrAsksThenSavesToTheCloud()
	{
		DataClass d = Start(false);
		DlgSaveLocalAndCloud panel = GameObjectProvider.Instance.StartupObject("dlgSaveLocalAndCloud").GetComponent<DlgSaveLocalAndCloud>();
		// Signed out, cloud save asks for sign-in and leaves the panel open.
		panel.ButtonAct_CloudSave();
		Dialogue signIn = One<Dialogue>();
		Assert.Equal(L("loginToGooglePlay"), signIn.messageText.text);
		Assert.True(panel.gameObject.activeSelf);
		// Button 1 closes the sign-in dialogue, so only one dialogue exists again further on.
		signIn.ButtonActSelect(1);

		d.userData.GemNum = 77;
		// Local save writes the save file in the test directory at once and closes the panel; its
		// toast shows within a second.
		panel.ButtonAct_LocalSave();
		Assert.False(panel.gameObject.activeSelf);
		Assert.Equal(77, Read(File.ReadAllBytes(Path.Combine(dir, "userData" + DCConst.fileExtString))).GemNum);
		Run(1f);
		Assert.Equal(new[] { L("saveComplete") }, toasts);

		SignIn();
		// Reopens the panel that the local save closed.
		GameObjectProvider.Instance.StartupObject("dlgSaveLocalAndCloud");
		panel.ButtonAct_CloudSave();
		Assert.False(panel.gameObject.activeSelf);
		Dialogue ask = One<Dialogue>();
		Assert.Equal(L("cloudSaveSave"), ask.messageText.text);
		d.userData.GemNum = 88;
		// A first-play time one hour back becomes the snapshot's played time, about 3,600,000 ms,
		// checked to within 10,000.
		d.userData.firstPlayTime = DateTime.Now.AddHours(-1).ToOADate();
		ask.ButtonActSelect(0);
		Run(0.05f);
		Assert.Equal(L("save"), One<CoverForDelay>().msgText.text);
		Run(1.5f);
		Assert.Empty(FindObjectsOfType<CoverForDelay>());
		Assert.Equal(L("saveComplete"), toasts.Last());
		GP_Snapshot snap = Saves.lastSnapshot;
		Assert.Equal("SaveData", snap.meta.Title);
		Assert.Equal(88, Read(snap.bytes).GemNum);
		Assert.InRange(snap.meta.TotalPlayedTime, 3590000, 3610000);

		// No answer: failure after 30 seconds.
		SaveGameManager.Instance.ActionNewGameSaveRequest(null);
		// One frame starts the save, then Reset drops the answer. The following 59 half-second
		// frames stay under 30 seconds, so no new toast appears; the next 1.5 s pass the limit,
		// bringing the failure toast and removing the cover.
		Run(0.05f);
		AndroidNativeHost.Reset();
		Run(29.5f, 0.5f);
		Assert.Equal(2, toasts.Count);
		Run(1.5f);
		Assert.Equal(L("saveFailed"), toasts.Last());
		Assert.Empty(FindObjectsOfType<CoverForDelay>());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void SaveAndAskToastsThenAsksForTheCloudOnlyWhenSignedIn()
	{
		Start(false);
		// Init's first argument is the delay before the toast, and 1.2 s is past it; signed out,
		// no dialogue follows and the object removes itself.
		Scene.Make<SaveAndAskCloudSave>("ask").Init(1f, "first", "");
		Run(1.2f);
		Assert.Equal(new[] { "first" }, toasts);
		Assert.Empty(FindObjectsOfType<Dialogue>());
		Assert.Null(GameObject.Find("ask"));

		SignIn();
		Scene.Make<SaveAndAskCloudSave>("ask").Init(1f, "second", "");
		// At 0.9 s the second toast has not shown; 0.3 s later it has, followed by the cloud
		// question.
		Run(0.9f);
		Assert.Single(toasts);
		Run(0.3f);
		Assert.Equal("second", toasts.Last());
		Dialogue dlg = One<Dialogue>();
		Assert.Equal(L("saveType-1-2"), dlg.messageText.text);
		// Button 0 saves to the cloud.
		dlg.ButtonActSelect(0);
		Run(0.2f);
		Assert.NotNull(Saves.lastSnapshot);
	}

	[Fact]
	public void LoadGameShowsTheSavedDataYesReplacesTheUserDataNoCloses()
	{
		DataClass d = Start(true);
		// With no snapshot, the load cover shows at once; after the answer, the noSave toast
		// appears and the cover goes.
		SaveGameManager.Instance.LoadGame();
		Assert.Equal(L("load"), One<CoverForDelay>().msgText.text);
		Run(1.5f);
		Assert.Equal(new[] { L("noSave") }, toasts);
		Assert.Empty(FindObjectsOfType<CoverForDelay>());

		d.userData.GemNum = 55;
		// Stores a snapshot with 55 gems, then the local count is set to 1 so that a load is
		// visible.
		SaveGameManager.Instance.ActionNewGameSaveRequest(null);
		Run(0.2f);
		d.userData.GemNum = 1;
		SaveGameManager.Instance.LoadGame();
		Run(0.2f);
		Assert.Empty(FindObjectsOfType<CoverForDelay>());
		// Button 1 closes the load dialogue and keeps the local data.
		One<DialogueLoad>().ButtonActSelect(1);
		Run(0.05f);
		Assert.Empty(FindObjectsOfType<DialogueLoad>());
		Assert.Equal(1, d.userData.GemNum);

		SaveGameManager.Instance.LoadGame();
		Run(0.2f);
		// Button 0 replaces the user data at once and sends GB_LOAD to the game's state machine.
		One<DialogueLoad>().ButtonActSelect(0);
		Assert.Equal(55, d.userData.GemNum);
		Assert.Equal("GB_LOAD", GameControl.Instance.fsm.sentEvents.Last());
		// The loaded 55 also reaches the save file.
		d.SaveUserData();
		Assert.Equal(55, Read(File.ReadAllBytes(Path.Combine(dir, "userData" + DCConst.fileExtString))).GemNum);

		// A save from a newer version: the version dialog; no quits.
		Saves.lastSnapshot.bytes = DCFileManager.ToByteArray(new UserData { version = 1 });
		AndroidPopUp.answers.Enqueue(AndroidDialogResult.NO);
		SaveGameManager.Instance.LoadGame();
		Run(0.3f);
		Assert.Equal("Version Error", AndroidPopUp.shown.Single().title);
		Assert.True(EngineHost.QuitCalled);
	}

	/// <summary>
	/// LastModifiedTimestamp is in Unix milliseconds, matching the ToUnixTimeMilliseconds value the
	/// test compares it with.
	/// </summary>
	static GP_Snapshot Snapshot(int gems, long time)
	{
		GP_Snapshot s = new GP_Snapshot { bytes = DCFileManager.ToByteArray(new UserData { GemNum = gems }) };
		s.meta.LastModifiedTimestamp = time;
		return s;
	}

	[Fact]
	public void ConflictsKeepTheLaterSnapshot()
	{
		DataClass d = Start(true);
		long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		// The remote copy is a minute older, so the save keeps the local 30 gems.
		Saves.conflictWith = Snapshot(20, now - 60000);
		d.userData.GemNum = 30;
		SaveGameManager.Instance.ActionNewGameSaveRequest(null);
		Run(0.3f);
		Assert.Equal(30, Read(Saves.lastSnapshot.bytes).GemNum);
		Assert.Equal(L("saveComplete"), toasts.Single());

		// The remote copy is a minute newer, so the load offers it and button 0 takes its 40 gems,
		// with the cover gone.
		Saves.conflictWith = Snapshot(40, now + 60000);
		SaveGameManager.Instance.LoadGame();
		Run(0.3f);
		One<DialogueLoad>().ButtonActSelect(0);
		Assert.Equal(40, d.userData.GemNum);
		Assert.Empty(FindObjectsOfType<CoverForDelay>());
	}

	[Fact]
	public void RatePopUpShowsOnceASessionAfterFiveMinutesWhileTheFlagIsNegative()
	{
		string file = Path.Combine(dir, "userData" + DCConst.fileExtString);
		// Each session restarts the scene on the given directory, so the rate flag saved by one
		// session carries into the next one in the same directory.
		Func<string, AndroidDialogResult?, int> session = (path, answer) => {
			Start(false, path);
			// Before five minutes of play nothing shows.
			SocialManager.Instance.RatePop();
			Assert.Empty(AndroidPopUp.shown);
			Time.fixedDeltaTime = 100f;		// five minutes in one frame, in big physics steps
			EngineHost.RunFrame(300.5f);
			// Two calls after the five minutes show at most one pop-up.
			SocialManager.Instance.RatePop();
			SocialManager.Instance.RatePop();
			Assert.Equal(answer == null ? 0 : 1, AndroidPopUp.shown.Count);
			if (answer != null) AndroidPopUp.shown[0].Answer(answer.Value);
			return DataClass.Instance.userData.GetFlag("rate");
		};
		// REMIND keeps the flag at −1, so the next session asks again.
		Assert.Equal(-1, session(dir, AndroidDialogResult.REMIND));
		// DECLINED sets 0 and saves it to the file, and the next session with 0 shows nothing.
		Assert.Equal(0, session(dir, AndroidDialogResult.DECLINED));
		Assert.Equal(0, Read(File.ReadAllBytes(file)).GetFlag("rate"));
		session(dir, null);
		// A fresh directory starts with the flag negative again; RATED sets 1 and opens one URL.
		Assert.Equal(1, session(Path.Combine(dir, "other"), AndroidDialogResult.RATED));
		Assert.Single(EngineHost.OpenedUrls);
	}

	[Fact]
	public void ShareStartsTheShareAndThePlusButtonShowsAndHides()
	{
		Start(false);
		SocialManager s = SocialManager.Instance;
		s.ShareApp("t", "c");
		s.ShareAppWithPicture("t2", "c2", new Texture2D(4, 4));
		// Each share records a title, a content and a third field that is empty without a picture
		// and "image" with one.
		Assert.Equal(new[] { "t c ", "t2 c2 image" }, AndroidSocialGate.shared.Select(a => a[0] + " " + a[1] + " " + a[2]));
		// The first show after a hide creates the plus button.
		s.HidePlusButton();
		s.ShowPlusButton();
		AN_PlusButton plus = s.PlusButton;
		Assert.True(plus.IsShowed);
		s.HidePlusButton();
		Assert.False(plus.IsShowed);
		s.ShowPlusButton();
		// Showing again reuses the same button.
		Assert.Same(plus, s.PlusButton);
		Assert.True(plus.IsShowed);
	}
}
