/*
 * Wraps Google Play sign-in, leaderboards, achievements, sharing, a +1 button and a rate-us prompt
 * behind one singleton. Signing in triggers leaderboard and achievement loads. Achievement update
 * events copy Google Play's steps and state into the matching local achievement entity, and reveal
 * a chained achievement once its predecessor unlocks. The show methods and CheckConnection act
 * only while the connection state is connected.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class SocialManager : MonoBehaviour {

	public static SocialManager Instance;
	
	GPLoadAchievement lAchieve;

	public AN_PlusButton PlusButton;
	private AndroidRateUsPopUp rate;
	private bool ratePopAlready;
	
	/// <summary>
	/// Keeps only the first instance and only when StartFlag.isStart is set, and only that instance
	/// subscribes to achievement updates.
	/// </summary>
	void Awake()
	{
		if (Instance != null || !StartFlag.isStart)
		{Destroy(this.gameObject);}
		else
		{Instance = this; GooglePlayManager.ActionAchievementUpdated += OnAchievementUpdated;}
	}
	
	/// <summary>
	/// Reacts to the current connection state at once, then on Android also starts a login that
	/// reports back through the same LoginReceive.
	/// </summary>
	public void SignToSocial()
	{
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) 
		{
			LoginReceive(true);
		} else 
		{
			LoginReceive(false);
		}

		if (Application.platform == RuntimePlatform.Android)
		{
			GPLoginHandler.NewGPLoginHandler(LoginReceive).Login();
		}
	}

	/// <summary>
	/// Off Android, the callback is invoked at once with false.
	/// </summary>
	public void SignToSocialAction(System.Action<bool> logedAction) 
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			GPLoginHandler.NewGPLoginHandler(logedAction).Login();
		}
		else
		{
			logedAction(false);
		}
	}
	
	//리더보드, 업적 갱신
	private void LoginReceive(bool isLogin)
	{
		if(isLogin)
		{
			LoadLeaderboard();
			LoadAchievement();
		}
	}
	
	public void LoadLeaderboard()
	{
		GooglePlayManager.ActionLeaderboardsLoaded += OnLeaderBoardsLoaded;
		GooglePlayManager.instance.LoadLeaderBoards();
	}
	
	/// <summary>
	/// Unsubscribes itself, so each LoadLeaderboard subscription handles only the next load event.
	/// </summary>
	void OnLeaderBoardsLoaded(GooglePlayResult result) 
	{
		GooglePlayManager.ActionLeaderboardsLoaded -= OnLeaderBoardsLoaded;
	}
	
	//업적 로드
	public void LoadAchievement()
	{
		lAchieve = new GPLoadAchievement(ReceiveAchivement);
		lAchieve.AchievementLoad();
	}
	void ReceiveAchivement(bool isLoad)
	{
	}
	
	
	//순위 받기
	public void GetRank(int rankType, int rankWindowType, System.Action<int, int, int> rankRecieve)
	{
		// The ints are passed straight to the handler, so the values passed in must match its rank
		// and window types.
		GPRankHandler handler = GPRankHandler.NewGPRankHandler(rankType, rankWindowType, rankRecieve);
		handler.GetRank();
	}
	
	public void SetAndGetRank(ObscuredInt score, int rankType, Action<int, int> rankRecieve)
	{
		GPSubmitScoreHandler handler = GPSubmitScoreHandler.NewGPSubmitScoreHandler(rankType, rankRecieve);
		handler.SubmitScore(score);
	}
	
	
	public int GetPlayerRank()
	{
		return -1;
	}
	
	/// <summary>
	/// Shares text only, while ShareAppWithPicture also attaches a texture.
	/// </summary>
	public void ShareApp(string title, string contents)
	{
		AndroidSocialGate.StartShareIntent (title , contents  , string.Empty);
	}
	
	public void ShareAppWithPicture(string title, string contents, Texture2D pic)
	{
		AndroidSocialGate.StartShareIntent (title, contents, pic, string.Empty);
	}
	
	public void ShowLeaderboard()
	{
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			GooglePlayManager.instance.ShowLeaderBoardsUI();
		}
	}
	
	public void ShowLeaderboard(string id)
	{
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			GooglePlayManager.instance.ShowLeaderBoardById(id);
		}
	}
	
	public void ShowAchievement()
	{
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			GooglePlayManager.instance.ShowAchievementsUI();
		}
	}

	/// <summary>
	/// Ignores failed updates and achievements with no local entity, and overwrites the local goal
	/// step with Google Play's total.
	/// </summary>
	private void OnAchievementUpdated(GP_AchievementResult result)
	{
		string id = result.achievementId;
		if(result.IsSucceeded)
		{
			GPAchievement achieve = GooglePlayManager.instance.GetAchievement(id);
			DCAchievementEntity entity = DCAchievementManager.Instance.GetAchieveEntity(achieve.Id);
			if (entity == null)
			{
				return;
			}
			entity.currentStep = achieve.CurrentSteps;			
			entity.GetOriginal().goalStep = achieve.TotalSteps;
			
			switch(achieve.State)
			{
				case GPAchievementState.STATE_HIDDEN :
					entity.isComplete = false;
					entity.isHidden = true;
					break;
				case GPAchievementState.STATE_REVEALED :
					entity.isComplete = false;
					entity.isHidden = false;
					break;
				case GPAchievementState.STATE_UNLOCKED :
					entity.isComplete = true;
					entity.isHidden = false;
					// The chained achievement is revealed only when it has an id and its local
					// entity is still hidden.
					if(!string.IsNullOrEmpty(entity.GetOriginal().chainedAcheveGPG) && DCAchievementManager.Instance.GetAchieveEntity(entity.GetOriginal().chainedAcheveGPG).isHidden)
						GooglePlayManager.instance.RevealAchievementById(entity.GetOriginal().chainedAcheveGPG);
					break;
			}
			
		}
	}
	
	/// <summary>
	/// Shows an existing +1 button. On the first call it instead creates one, anchored middle-left,
	/// that points at the game's market page, without calling Show.
	/// </summary>
	public void ShowPlusButton()
	{
		if (PlusButton != null)
		{
			PlusButton.Show();
		}
		else
		{
			string url = "market://details?id=kr.co.lanvomex.pixelArchery";
			
			url = "market://details?id=kr.co.lanvomex.pixelArchery";

			PlusButton = new AN_PlusButton(url, AN_PlusBtnSize.SIZE_TALL);
			PlusButton.SetGravity(TextAnchor.MiddleLeft);
			PlusButton.ButtonClicked += ButtonClicked;
		}
	}
	
	private void ButtonClicked()
	{
	}
	
	public void HidePlusButton()
	{
		if (PlusButton != null) PlusButton.Hide();
	}

	/// <summary>
	/// Prompts at most once per instance, only after Time.time passes DCConst.ratePopTime and while
	/// the "rate" flag is negative.
	/// </summary>
	public void RatePop()
	{
		if(Time.time > DCConst.ratePopTime && DataClass.Instance.userData.GetFlag("rate") < 0 && !ratePopAlready)
		{
			ratePopAlready = true;
			string message = Localization.Get("rateMsg");
			string lookAppUri = "market://details?id=kr.co.lanvomex.pixelArchery";
			
			lookAppUri = "market://details?id=kr.co.lanvomex.pixelArchery";
			
			rate = AndroidRateUsPopUp.Create( "Rate Us", message, lookAppUri, Localization.Get("rateApp"), Localization.Get("laterRate"), Localization.Get("noThank"));
			rate.ActionComplete += onRatePopUpClose;
		}
	}
	
	/// <summary>
	/// Rated stores 1 and declined stores 0, so RatePop's flag check fails from then on. Remind
	/// stores -1, which leaves that check passing. User data is saved for every result.
	/// </summary>
	private void onRatePopUpClose(AndroidDialogResult result) 
	{
		rate.ActionComplete -= onRatePopUpClose;
		switch (result) 
		{
		case AndroidDialogResult.RATED:
			DataClass.Instance.userData.SetFlag("rate", 1);
			Debug.Log ("Rate button pressed");
			break;
		case AndroidDialogResult.REMIND:
			DataClass.Instance.userData.SetFlag("rate", -1);
			Debug.Log ("Remind button pressed");
			break;
		case AndroidDialogResult.DECLINED:
			DataClass.Instance.userData.SetFlag("rate", 0);
			Debug.Log ("Decline button pressed");
			break;
		}
		DataClass.Instance.SaveUserData();
	}

	/// <summary>
	/// Returns true when connected, and otherwise shows a login-needed dialogue and returns false.
	/// </summary>
	public bool CheckConnection()
	{
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) return true;

		PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchor").GetComponent<Dialogue>()
			.InitWithColor(Localization.Get("googlePlayMenu")+" "+Localization.Get("login"), SpriteProvider.Instance.GetSprite("icon-googlePlay"), Localization.Get("loginToGooglePlay"), null, Localization.Get("ok"), null, Color.black);
		return false;
	}
}
