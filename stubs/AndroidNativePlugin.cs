// Stand-in for the Android native plug-in (Google Play sign-in, leaderboards, achievements, saved
// games, billing, native dialogs, sharing, the +1 button and AdMob). Not the real plug-in and no
// device or service behind it: everything is kept in memory. Results come back through the
// plug-in's events during the next frame the host runs (EngineHost.RunFrame), as a device would
// answer later, never inside the call that asked.
// Host hooks: AndroidNativeHost.Reset(); GooglePlayConnection.nextConnectResult; GooglePlayManager.LocalPlayerId, AddScore,
// Achievements (add GPAchievement entries as the service would define them), shownUI;
// GooglePlaySavedGamesManager.lastSnapshot, conflictWith; AndroidInAppPurchaseManager.NextPurchasePaid,
// NextConsumePaid, requests; AndroidPopUp.shown, answers, Answer; AndroidSocialGate.shared;
// AndroidAdMobController.interstitialFills.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Host: forgets every subscriber of the plug-in's static events and puts its static knobs and records back.</summary>
public static class AndroidNativeHost {
	public static void Reset() {
		GooglePlayConnection.Clear();
		GooglePlayManager.Clear();
		GooglePlaySavedGamesManager.Clear();
		AndroidInAppPurchaseManager.Clear();
		AndroidPopUp.shown.Clear();
		AndroidPopUp.answers.Clear();
		AndroidSocialGate.shared.Clear();
		AndroidAdMobController.interstitialFills = false;
	}
}

/// <summary>A component on its own object, made on first use (again after the host's reset).</summary>
public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	protected static T _instance;
	public static T instance {
		get {
			if (_instance == null) {
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<T>();
			}
			return _instance;
		}
	}
}

/// <summary>Runs the plug-in's answers at the next frame's Update.</summary>
class AN_FrameQueue : SA_Singleton<AN_FrameQueue> {
	readonly List<Action> todo = new List<Action>();
	internal static void Later(Action a) { instance.todo.Add(a); }
	// One at a time, so an answer whose receiver throws does not drop the ones after it.
	void Update() {
		for (int n = todo.Count; n > 0 && todo.Count > 0; n--) {
			Action a = todo[0];
			todo.RemoveAt(0);
			a();
		}
	}
}

// ---------- Sign-in ----------
public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }
public enum GP_ConnectionResultCode { SUCCESS, SIGN_IN_FAILED, LICENSE_CHECK_FAILED }

public class GooglePlayConnectionResult {
	public GP_ConnectionResultCode code;
	public bool IsSuccess { get { return code == GP_ConnectionResultCode.SUCCESS; } }
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection> {
	/// <summary>Host: how the next Connect ends (used once, then back to SUCCESS).</summary>
	public static GP_ConnectionResultCode nextConnectResult = GP_ConnectionResultCode.SUCCESS;
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
	GPConnectionState state;

	public static GPConnectionState State { get { return _instance == null ? GPConnectionState.STATE_DISCONNECTED : _instance.state; } }

	public void Connect() {
		if (state != GPConnectionState.STATE_DISCONNECTED) return;
		state = GPConnectionState.STATE_CONNECTING;
		GP_ConnectionResultCode code = nextConnectResult;
		nextConnectResult = GP_ConnectionResultCode.SUCCESS;
		AN_FrameQueue.Later(() => {
			state = code == GP_ConnectionResultCode.SUCCESS ? GPConnectionState.STATE_CONNECTED : GPConnectionState.STATE_DISCONNECTED;
			if (ActionConnectionResultReceived != null) ActionConnectionResultReceived(new GooglePlayConnectionResult { code = code });
		});
	}

	internal static void Clear() {
		ActionConnectionResultReceived = null;
		nextConnectResult = GP_ConnectionResultCode.SUCCESS;
	}

	public void Disconnect() { state = GPConnectionState.STATE_DISCONNECTED; }
}

// ---------- Leaderboards and achievements ----------
public enum GPBoardTimeSpan { TODAY, WEEK, ALL_TIME }
public enum GPCollectionType { GLOBAL }
public enum GPAchievementState { STATE_HIDDEN, STATE_REVEALED, STATE_UNLOCKED }

public class GooglePlayResult {
	public readonly bool IsSucceeded;
	public GooglePlayResult(bool succeeded) { IsSucceeded = succeeded; }
}
public class GP_LeaderboardResult : GooglePlayResult {
	public readonly string leaderboardId;
	public GP_LeaderboardResult(string id, bool succeeded) : base(succeeded) { leaderboardId = id; }
}
public class GP_AchievementResult : GooglePlayResult {
	public readonly string achievementId;
	public GP_AchievementResult(string id, bool succeeded) : base(succeeded) { achievementId = id; }
}

public class GPPlayer {
	public string playerId, name;
}

public class GPScore {
	public long LongScore;
	public int Rank;
	public GPPlayer Player;
}

/// <summary>The best score of each player per time span, ranked from 1 (highest) with earlier entries first on ties.</summary>
public class GPLeaderBoard {
	public readonly string Id;
	readonly List<GPScore>[] spans = { new List<GPScore>(), new List<GPScore>(), new List<GPScore>() };

	public GPLeaderBoard(string id) { Id = id; }

	internal void Submit(string playerId, string playerName, long score) {
		for (int i = 0; i < spans.Length; i++) {
			GPScore s = spans[i].Find(e => e.Player.playerId == playerId);
			if (s == null) spans[i].Add(new GPScore { LongScore = score, Player = new GPPlayer { playerId = playerId, name = playerName } });
			else if (score > s.LongScore) s.LongScore = score;
			spans[i] = spans[i].OrderByDescending(e => e.LongScore).ToList();
			for (int r = 0; r < spans[i].Count; r++) spans[i][r].Rank = r + 1;
		}
	}

	public GPScore GetCurrentPlayerScore(GPBoardTimeSpan span, GPCollectionType collection) {
		return spans[(int)span].Find(e => e.Player.playerId == GooglePlayManager.LocalPlayerId);
	}

	public GPScore GetScore(int rank, GPBoardTimeSpan span, GPCollectionType collection) {
		return spans[(int)span].Find(e => e.Rank == rank);
	}
}

public class GPAchievement {
	public readonly string Id;
	public int CurrentSteps, TotalSteps;
	public GPAchievementState State;
	public GPAchievement(string id, int totalSteps, GPAchievementState state = GPAchievementState.STATE_REVEALED) {
		Id = id;
		TotalSteps = totalSteps;
		State = state;
	}
}

/// <summary>
/// Leaderboards and achievements in memory. Calls succeed only while signed in. Achievements are
/// the ones in Achievements (the host adds them as the service would define them); calls on any
/// other id fail.
/// </summary>
public class GooglePlayManager : SA_Singleton<GooglePlayManager> {
	public const string LocalPlayerId = "local";
	public static event Action<string, GPBoardTimeSpan, GPCollectionType, GooglePlayResult> ActionScoreRequestReceivedSpaned;
	public static event Action<GP_LeaderboardResult> ActionScoreSubmited;
	public static event Action<GooglePlayResult> ActionLeaderboardsLoaded;
	public static event Action<GooglePlayResult> ActionAchievementsLoaded;
	/// <summary>Sent after each reveal, increment or unlock.</summary>
	public static event Action<GP_AchievementResult> ActionAchievementUpdated;

	public readonly List<GPAchievement> Achievements = new List<GPAchievement>();
	/// <summary>Host: the service screens asked for ("leaderboards", "leaderboard:ID", "achievements").</summary>
	public readonly List<string> shownUI = new List<string>();
	readonly Dictionary<string, GPLeaderBoard> boards = new Dictionary<string, GPLeaderBoard>();

	static bool Online { get { return GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED; } }

	internal static void Clear() {
		ActionScoreRequestReceivedSpaned = null;
		ActionScoreSubmited = null;
		ActionLeaderboardsLoaded = ActionAchievementsLoaded = null;
		ActionAchievementUpdated = null;
	}

	GPLeaderBoard Board(string id) {
		GPLeaderBoard b;
		if (!boards.TryGetValue(id, out b)) boards[id] = b = new GPLeaderBoard(id);
		return b;
	}

	/// <summary>Host: another player's score on a board.</summary>
	public void AddScore(string leaderboardId, string playerName, long score) { Board(leaderboardId).Submit(playerName, playerName, score); }

	public GPLeaderBoard GetLeaderBoard(string id) {
		GPLeaderBoard b;
		return boards.TryGetValue(id, out b) ? b : null;
	}

	public void SubmitScoreById(string id, long score) {
		bool ok = Online;
		if (ok) Board(id).Submit(LocalPlayerId, "Player", score);
		AN_FrameQueue.Later(() => { if (ActionScoreSubmited != null) ActionScoreSubmited(new GP_LeaderboardResult(id, ok)); });
	}

	public void LoadPlayerCenteredScores(string id, GPBoardTimeSpan span, GPCollectionType collection, int maxResults) {
		bool ok = Online;
		if (ok) Board(id);
		AN_FrameQueue.Later(() => {
			if (ActionScoreRequestReceivedSpaned != null) ActionScoreRequestReceivedSpaned(id, span, collection, new GooglePlayResult(ok));
		});
	}

	public void LoadLeaderBoards() {
		bool ok = Online;
		AN_FrameQueue.Later(() => { if (ActionLeaderboardsLoaded != null) ActionLeaderboardsLoaded(new GooglePlayResult(ok)); });
	}

	public void LoadAchievements() {
		bool ok = Online;
		AN_FrameQueue.Later(() => { if (ActionAchievementsLoaded != null) ActionAchievementsLoaded(new GooglePlayResult(ok)); });
	}

	public GPAchievement GetAchievement(string id) { return Achievements.Find(a => a.Id == id); }

	public void RevealAchievementById(string id) {
		UpdateAchievement(id, a => { if (a.State == GPAchievementState.STATE_HIDDEN) a.State = GPAchievementState.STATE_REVEALED; });
	}

	public void IncrementAchievementById(string id, int steps) {
		UpdateAchievement(id, a => {
			if (a.State == GPAchievementState.STATE_UNLOCKED) return;
			a.CurrentSteps = Math.Min(a.TotalSteps, a.CurrentSteps + steps);
			if (a.CurrentSteps >= a.TotalSteps) a.State = GPAchievementState.STATE_UNLOCKED;
		});
	}

	public void UnlockAchievementById(string id) {
		UpdateAchievement(id, a => {
			a.CurrentSteps = a.TotalSteps;
			a.State = GPAchievementState.STATE_UNLOCKED;
		});
	}

	void UpdateAchievement(string id, Action<GPAchievement> change) {
		GPAchievement a = GetAchievement(id);
		bool ok = Online && a != null;
		if (ok) change(a);
		AN_FrameQueue.Later(() => { if (ActionAchievementUpdated != null) ActionAchievementUpdated(new GP_AchievementResult(id, ok)); });
	}

	public void ShowLeaderBoardsUI() { shownUI.Add("leaderboards"); }
	public void ShowLeaderBoardById(string id) { shownUI.Add("leaderboard:" + id); }
	public void ShowAchievementsUI() { shownUI.Add("achievements"); }
}

// ---------- Saved games ----------
public class GP_SnapshotMeta {
	public string Title, Description, CoverImageUrl = "";
	public long LastModifiedTimestamp, TotalPlayedTime;
}

public class GP_Snapshot {
	public byte[] bytes;
	public GP_SnapshotMeta meta = new GP_SnapshotMeta();
}

public class GP_SpanshotLoadResult : GooglePlayResult {
	public readonly GP_Snapshot Snapshot;
	public GP_SpanshotLoadResult(bool succeeded, GP_Snapshot snapshot) : base(succeeded) { Snapshot = snapshot; }
}

public class GP_SnapshotConflict {
	public readonly GP_Snapshot Snapshot, ConflictingSnapshot;
	readonly Action<GP_Snapshot> resolved;
	internal GP_SnapshotConflict(GP_Snapshot snapshot, GP_Snapshot conflicting, Action<GP_Snapshot> onResolve) {
		Snapshot = snapshot;
		ConflictingSnapshot = conflicting;
		resolved = onResolve;
	}
	public void Resolve(GP_Snapshot chosen) { resolved(chosen); }
}

/// <summary>
/// Keeps the last snapshot saved. When the host sets conflictWith, the next save or load first
/// raises ActionConflict (the local snapshot against conflictWith); the one chosen with Resolve is
/// kept and the save or load then completes with it.
/// </summary>
public class GooglePlaySavedGamesManager : SA_Singleton<GooglePlaySavedGamesManager> {
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;
	public static event Action<GP_SnapshotConflict> ActionConflict;
	public GP_Snapshot lastSnapshot;
	public GP_Snapshot conflictWith;

	static bool Online { get { return GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED; } }

	internal static void Clear() { ActionGameSaveLoaded = ActionGameSaveResult = null; ActionConflict = null; }

	public void LoadSpanshotByName(string name) {
		bool ok = Online && lastSnapshot != null && lastSnapshot.meta.Title == name;
		Finish(ok, s => { if (ActionGameSaveLoaded != null) ActionGameSaveLoaded(new GP_SpanshotLoadResult(ok, ok ? s : null)); });
	}

	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, byte[] data, long playedTime) {
		bool ok = Online;
		if (ok) {
			lastSnapshot = new GP_Snapshot { bytes = (byte[])data.Clone() };
			lastSnapshot.meta.Title = name;
			lastSnapshot.meta.Description = description;
			lastSnapshot.meta.TotalPlayedTime = playedTime;
			lastSnapshot.meta.LastModifiedTimestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}
		Finish(ok, s => { if (ActionGameSaveResult != null) ActionGameSaveResult(new GP_SpanshotLoadResult(ok, s)); });
	}

	void Finish(bool ok, Action<GP_Snapshot> report) {
		GP_Snapshot other = conflictWith;
		if (!ok || other == null) { AN_FrameQueue.Later(() => report(lastSnapshot)); return; }
		conflictWith = null;
		AN_FrameQueue.Later(() => {
			GP_SnapshotConflict c = new GP_SnapshotConflict(lastSnapshot, other, chosen => {
				lastSnapshot = chosen;
				AN_FrameQueue.Later(() => report(chosen));
			});
			if (ActionConflict != null) ActionConflict(c);
		});
	}
}

// ---------- Billing ----------
public class GoogleProductTemplate { public string SKU; }
public class GooglePurchaseTemplate { public string SKU; }

public class BillingResult {
	public readonly int Response;
	public readonly string Message;
	public readonly GooglePurchaseTemplate Purchase;
	public bool IsSuccess { get { return Response == 0; } }
	public BillingResult(int response, string message, string sku) {
		Response = response;
		Message = message;
		Purchase = new GooglePurchaseTemplate { SKU = sku };
	}
}

public class AndroidInventory {
	public readonly List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
	internal readonly HashSet<string> purchased = new HashSet<string>();
	public bool IsProductPurchased(string sku) { return purchased.Contains(sku); }
}

/// <summary>
/// Connects and lists no purchased product. Purchase and Consume answer not paid (response 1)
/// unless the host set NextPurchasePaid / NextConsumePaid (each used once). A paid purchase stays
/// owned until a paid consume.
/// </summary>
public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager> {
	public static bool NextPurchasePaid, NextConsumePaid;
	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;
	public readonly AndroidInventory Inventory = new AndroidInventory();
	/// <summary>Host: "purchase:SKU" and "consume:SKU" in the order asked.</summary>
	public readonly List<string> requests = new List<string>();

	public static AndroidInAppPurchaseManager Client { get { return instance; } }

	internal static void Clear() {
		ActionBillingSetupFinished = ActionRetrieveProducsFinished = ActionProductPurchased = ActionProductConsumed = null;
		NextPurchasePaid = NextConsumePaid = false;
	}

	public void Connect() {
		AN_FrameQueue.Later(() => { if (ActionBillingSetupFinished != null) ActionBillingSetupFinished(new BillingResult(0, "Setup successful.", null)); });
	}

	public void RetrieveProducDetails() {
		AN_FrameQueue.Later(() => { if (ActionRetrieveProducsFinished != null) ActionRetrieveProducsFinished(new BillingResult(0, "Inventory loaded.", null)); });
	}

	public void Purchase(string sku) {
		requests.Add("purchase:" + sku);
		bool paid = NextPurchasePaid;
		NextPurchasePaid = false;
		if (paid) Inventory.purchased.Add(sku);
		AN_FrameQueue.Later(() => {
			if (ActionProductPurchased != null) ActionProductPurchased(new BillingResult(paid ? 0 : 1, paid ? "Purchased." : "Not paid.", sku));
		});
	}

	public void Consume(string sku) {
		requests.Add("consume:" + sku);
		bool paid = NextConsumePaid && Inventory.purchased.Remove(sku);
		NextConsumePaid = false;
		AN_FrameQueue.Later(() => {
			if (ActionProductConsumed != null) ActionProductConsumed(new BillingResult(paid ? 0 : 1, paid ? "Consumed." : "Not paid.", sku));
		});
	}
}

// ---------- Native pop-ups ----------
public enum AndroidDialogResult { YES, NO, RATED, REMIND, DECLINED, CLOSED }

/// <summary>
/// Every pop-up shown is recorded in shown. The host answers one with Answer, or queues answers
/// in answers: each new pop-up takes the next queued answer at the next frame.
/// </summary>
public class AndroidPopUp {
	public static readonly List<AndroidPopUp> shown = new List<AndroidPopUp>();
	public static readonly Queue<AndroidDialogResult> answers = new Queue<AndroidDialogResult>();
	public readonly string title, message;
	public readonly string[] buttons;
	public bool answered;
	public event Action<AndroidDialogResult> ActionComplete;

	protected AndroidPopUp(string title, string message, params string[] buttons) {
		this.title = title;
		this.message = message;
		this.buttons = buttons;
		shown.Add(this);
		if (answers.Count > 0) {
			AndroidDialogResult r = answers.Dequeue();
			AN_FrameQueue.Later(() => Answer(r));
		}
	}

	public virtual void Answer(AndroidDialogResult result) {
		if (answered) return;
		answered = true;
		if (ActionComplete != null) ActionComplete(result);
	}
}

public class AndroidMessage : AndroidPopUp {
	AndroidMessage(string title, string message) : base(title, message, "Ok") { }
	public static AndroidMessage Create(string title, string message) { return new AndroidMessage(title, message); }
}

public class AndroidDialog : AndroidPopUp {
	AndroidDialog(string title, string message, string yes, string no) : base(title, message, yes, no) { }
	public static AndroidDialog Create(string title, string message) { return new AndroidDialog(title, message, "Yes", "No"); }
	public static AndroidDialog Create(string title, string message, string yes, string no) { return new AndroidDialog(title, message, yes, no); }
}

public class AndroidRateUsPopUp : AndroidPopUp {
	public readonly string url;
	AndroidRateUsPopUp(string title, string message, string url, string yes, string later, string no) : base(title, message, yes, later, no) { this.url = url; }
	public static AndroidRateUsPopUp Create(string title, string message, string url, string yes, string later, string no) {
		return new AndroidRateUsPopUp(title, message, url, yes, later, no);
	}
	/// <summary>Rating opens the store page (recorded by the engine stand-in).</summary>
	public override void Answer(AndroidDialogResult result) {
		if (!answered && result == AndroidDialogResult.RATED) Application.OpenURL(url);
		base.Answer(result);
	}
}

public static class AndroidSocialGate {
	/// <summary>Host: each share asked for: caption, message, "image" or "", package filter.</summary>
	public static readonly List<string[]> shared = new List<string[]>();
	public static void StartShareIntent(string caption, string message, string packageNamePattern) {
		shared.Add(new[] { caption, message, "", packageNamePattern });
	}
	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern) {
		shared.Add(new[] { caption, message, texture != null ? "image" : "", packageNamePattern });
	}
}

public enum AN_PlusBtnSize { SIZE_TALL }

/// <summary>The +1 button: shown when made; nothing presses it unless the host calls Click.</summary>
public class AN_PlusButton {
	public readonly string url;
	public readonly AN_PlusBtnSize size;
	public TextAnchor gravity = TextAnchor.MiddleCenter;
	public bool IsShowed = true;
	public event Action ButtonClicked;
	public AN_PlusButton(string url, AN_PlusBtnSize size) { this.url = url; this.size = size; }
	public void SetGravity(TextAnchor anchor) { gravity = anchor; }
	public void Show() { IsShowed = true; }
	public void Hide() { IsShowed = false; }
	public void Click() { if (IsShowed && ButtonClicked != null) ButtonClicked(); }
}

// ---------- AdMob ----------
public enum GADBannerSize { SMART_BANNER }

public class GoogleMobileAdBanner {
	public readonly TextAnchor anchor;
	public readonly GADBannerSize size;
	public bool ShowOnLoad = true;
	public bool IsShowing;
	public GoogleMobileAdBanner(TextAnchor anchor, GADBannerSize size) { this.anchor = anchor; this.size = size; }
	public void Show() { IsShowing = true; }
	public void Hide() { IsShowing = false; }
}

/// <summary>
/// No interstitial ever loads (OnInterstitialFailedLoading) unless the host sets interstitialFills;
/// then it loads, and showing it opens it and closes it at the next frame.
/// </summary>
public class AndroidAdMobController : SA_Singleton<AndroidAdMobController> {
	public static bool interstitialFills;
#pragma warning disable CS0067 // the left-application event comes only from a real device
	public event Action OnInterstitialLoaded, OnInterstitialOpened, OnInterstitialClosed, OnInterstitialFailedLoading, OnInterstitialLeftApplication;
#pragma warning restore CS0067
	public string bannerUnitId, interstitialUnitId;
	public readonly List<GoogleMobileAdBanner> banners = new List<GoogleMobileAdBanner>();
	public int interstitialsShown;
	bool loaded;

	public void Init(string bannersUnitId) { bannerUnitId = bannersUnitId; }
	public void SetInterstisialsUnitID(string unitId) { interstitialUnitId = unitId; }

	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) {
		GoogleMobileAdBanner b = new GoogleMobileAdBanner(anchor, size);
		banners.Add(b);
		return b;
	}

	public void LoadInterstitialAd() {
		AN_FrameQueue.Later(() => {
			loaded = interstitialFills;
			Action a = loaded ? OnInterstitialLoaded : OnInterstitialFailedLoading;
			if (a != null) a();
		});
	}

	public void ShowInterstitialAd() {
		if (!loaded) return;
		loaded = false;
		interstitialsShown++;
		if (OnInterstitialOpened != null) OnInterstitialOpened();
		AN_FrameQueue.Later(() => { if (OnInterstitialClosed != null) OnInterstitialClosed(); });
	}
}
