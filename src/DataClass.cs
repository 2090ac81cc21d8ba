/*
 * Keeps one persistent game-data object that loads the saved user record and moves each play
 * session through its states. OnEnable reads userData from file. DataInit builds the static model
 * lists, initialises userData, creates the rank cache and asks NTPTime for the current time. The
 * NTP callback recomputes the Pacific-time offset and runs the daily check, which zeroes the
 * "today" bests when the Pacific calendar day changes. A run goes through GameStageSelect,
 * GameStart and GameStartBoostAdjust, then ends in GameEnd or GameClear, which write the results
 * into userData and submit leaderboard scores. All of these methods share gameData (the current
 * run) and userData (the persistent record).
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.SocialPlatforms;
using CodeStage.AntiCheat.ObscuredTypes;

public class DataClass : MonoBehaviour
{
	/// <summary>
	/// Set only in Awake, by the first enabled copy while StartFlag.isStart is true; every later
	/// copy destroys its own GameObject, so this reference stays on the first one.
	/// </summary>
	public static DataClass Instance;

	public Font unicodeFont;		// between UI text length spacing issue 대응
	public UserData userData;		// 유저 데이터
	public GameData gameData;		// 게임 상태 관리 클래스

	/// <summary>
	/// In the code shown, only InitReceivingFlag touches this array: it allocates 30 slots on first
	/// use and zeroes them on each call.
	/// </summary>
	private int[] receivingFlag;	// 미션/업적 수령(확인) 상태 검사에 쓰임

	[HideInNormalInspector]
	public RankCache rankCache;

	/// <summary>
	/// Subtracted from DateTime.Now to get the Pacific clock. OnEnable first sets it from the local
	/// clock, and a successful NTP reply replaces it.
	/// </summary>
	public TimeSpan timeDiffToPDT;		// 로컬 시간과 캘리포니아 시간과의 시간차이 정보

	[HideInNormalInspector]
	public ObscuredInt battleTargetConquestNum;

	void Awake ()
	{
		if(Instance ==null && StartFlag.isStart )
			Instance = this;
		else
			Destroy(gameObject);
	}

	// Use this for initialization
	void OnEnable ()
	{
		// userData is replaced on every enable, so changes held in memory are lost if the
		// component is re-enabled before SaveUserData writes them.
		userData = DCFileManager.readFileBodyT<UserData>("userData");

		// Offset equals local now minus the UTC value of (local now minus 7 hours). Example: at
		// local 12:00 in a UTC+9 zone, 05:00 local converts to 20:00 UTC of the day before, giving
		// 16 hours; 12:00 minus 16 hours is 20:00 of the previous day, which is UTC-7.
		timeDiffToPDT = DateTime.Now - TimeZoneInfo.ConvertTimeToUtc(DateTime.Now.AddHours(-7));
	}

	public void SaveUserData()
	{
		// version is set to 0 before every write. Only the key name is passed, so the writer
		// locates the data itself.
		userData.version = 0;
		DCFileManager.writeCacheFile("userData");
	}

	//소셜에 최고기록 갱신
	public void UploadScoreToSocial()
	{
		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
		{
			ScoreUpload.Instance.UploadScore(0);
		}
	}

	public void Achievement()
	{
		StartCoroutine(AchievementCo());
	}

	/// <summary>
	/// Waits two seconds, then tests each threshold: boosts at 5, 50 and 100, recoveries at 10, 50
	/// and 100. Each achievement gets one increment only while it is incomplete. Example:
	/// recoveryCount 50 raises recovery10Times and recovery50Times, unless they are already
	/// complete.
	/// </summary>
	public IEnumerator AchievementCo()
	{
		yield return new WaitForSeconds(2);

		if(userData.record.boostCount >= 5 && !DCAchievementManager.Instance.GetAchieveEntityByName("boost5Times").isComplete) 
		{
			DCAchievementManager.Instance.GetAchieveEntityByName("boost5Times").Increase(1d);
		}
		if(userData.record.boostCount >= 50 && !DCAchievementManager.Instance.GetAchieveEntityByName("boost50Times").isComplete)
		{
			DCAchievementManager.Instance.GetAchieveEntityByName("boost50Times").Increase(1d);
		}
		if(userData.record.boostCount >= 100 && !DCAchievementManager.Instance.GetAchieveEntityByName("boost100Times").isComplete)
		{
			DCAchievementManager.Instance.GetAchieveEntityByName("boost100Times").Increase(1d);
		}
		
		if(userData.record.recoveryCount >= 10 && !DCAchievementManager.Instance.GetAchieveEntityByName("recovery10Times").isComplete)
		{
			DCAchievementManager.Instance.GetAchieveEntityByName("recovery10Times").Increase(1d);
		}
		if(userData.record.recoveryCount >= 50 && !DCAchievementManager.Instance.GetAchieveEntityByName("recovery50Times").isComplete)
		{
			DCAchievementManager.Instance.GetAchieveEntityByName("recovery50Times").Increase(1d);
		}
		if(userData.record.recoveryCount >= 100 && !DCAchievementManager.Instance.GetAchieveEntityByName("recovery100Times").isComplete)
		{
			DCAchievementManager.Instance.GetAchieveEntityByName("recovery100Times").Increase(1d);
		}
	}
	
	
	public void DataInit ()
	{
		//** 캐릭터/배경 모델 리스트 구성..대략 10개내외
		CharStatic.MakeList(); 
		// The static lists are built before userData.DataInit. An existing rankCache is kept.
		// UpdateDiffToPDTTime only starts an asynchronous NTP request; its callback runs the daily
		// check later.
		BackgroundStatic.MakeList();
		BoostStatic.MakeList();


		userData.DataInit();

		if(rankCache==null)
		{
			rankCache = new RankCache();
		}
		UpdateDiffToPDTTime();
	}

	// method for DATE PASS CHECK in start menu
	public void CheckDayPass()
	{
		// The last attendance date is updated only when CheckLatAttendanceDate reports true.
		if(userData.CheckLatAttendanceDate())
		{
			userData.UpdateLastAttendanceDate();
		}
	}

	public void CheckPDTDayPass()
	{
		// When NTP time is already available the day check runs at once; otherwise a coroutine
		// waits for it.
		if(NTPTime.Instance.isReady)
			CheckAndUpdatePDTDatePass();
		else
			StartCoroutine(CoCheckLastAttendanceDatePDT());
	}

	private void CheckAndUpdatePDTDatePass()
	{
		// The stored value is an OLE Automation date. Zero, the value when nothing was ever
		// stored, converts to a date far in the past, so the first check always counts as a new
		// day.
		DateTime lastPDT = DateTime.FromOADate(userData.lastAttendanceDatePDT);
		DateTime nowPDT = DateTime.Now - Instance.timeDiffToPDT;
		// Cut to midnight so the subtraction counts whole calendar days. Example: stored midnight
		// and now 23:59 the same day gives 0 days, so nothing happens; 00:01 the next day gives 1,
		// which resets.
		DateTime pdtDate = new DateTime(nowPDT.Year,nowPDT.Month,nowPDT.Day);
		TimeSpan diff = pdtDate-lastPDT;
		// A negative difference, meaning the current Pacific date is earlier than the stored one,
		// also resets and stores the earlier date.
		if(diff.Days >= 1 || diff.Days < 0)
		{
			ResetOnPDTNewDate();
			userData.lastAttendanceDatePDT = pdtDate.ToOADate();
		}
	}

	private IEnumerator CoCheckLastAttendanceDatePDT()
	{
		// Zero means no date was ever stored; the daily data is reset and today's date stored at
		// once without waiting for NTP.
		if(userData.lastAttendanceDatePDT == 0.0)
		{
			CheckAndUpdatePDTDatePass();
			yield break;
		}

		// Waits at most five seconds of frame time for NTP, then checks anyway using whichever
		// offset is current at that point.
		float time = 0f;
		float timeOut = 5f;
		while(!NTPTime.Instance.isReady)
		{
			time += Time.deltaTime;
			if(time > timeOut)
				break;

			yield return null;
		}
		CheckAndUpdatePDTDatePass();
		yield break;
	}

	private void ResetOnPDTNewDate()
	{
		// Only the per-day data is cleared: rank cache, today bests for both modes, and a fresh
		// five-element zero array for RankListUI.loadCount. All-time bests stay.
		rankCache.ClearAllRankData();
		userData.bestScoreToday = 0;
		userData.bestDistanceToday = 0;
		userData.bestRunningScoreToday = 0;
		userData.bestRunningDistanceToday = 0;
		RankListUI.loadCount = new int[5];
	}

	public void InitReceivingFlag()
	{
		if(receivingFlag == null)
		{
			// Allocated once; later calls reuse the array and only zero it.
			receivingFlag = new int[30];
		}
		for(int i = 0 ; i < receivingFlag.Length ; i ++)
		{
			receivingFlag[i]=0;
		}
	}

	public void UpdateDiffToPDTTime()
	{
		NTPTime.Instance.GetWWWTime(UpdateDiffToPDTTimeExecute);
	}

	/// <summary>
	/// Runs the daily check whether or not the fetch succeeded. On failure the previous offset is
	/// kept.
	/// </summary>
	private void UpdateDiffToPDTTimeExecute(bool isSuccess, DateTime nowSave)
	{
		if(isSuccess)
		{
			// Same formula as OnEnable, but the fetched time replaces the local clock in the
			// minus-seven-hours step; the result is still subtracted from the local DateTime.Now.
			var addedTime = nowSave.AddHours(-7.0);
			var valConv = TimeZoneInfo.ConvertTimeToUtc(addedTime);
			timeDiffToPDT = DateTime.Now - valConv;
		}
		CheckPDTDayPass();
	}

	// =================== <GameData interface> ========================
	public void TitleMenuStart ()
	{
		Instance.gameData.GameState = 0;
	}

	public void GameStageSelect()		// 게임씬에서 stage setting 하기(인게임시 게임매니저에서 콜됨)
	{
		// Stage numbers start at 1, so a value of zero or less is raised to 1.
		if(gameData.currentStageNum <= 0) 
			gameData.currentStageNum = 1;

		// startDist and gameStartDistance begin equal. Boost options and restart options later
		// move startDist, while gameStartDistance keeps the stage's own start.
		gameData.startDist = gameData.gameStartDistance = AppData.Instance.GetStartDistance(gameData.currentStageNum , gameData.gameMode);
		gameData.gameGoalDistance = AppData.Instance.GetGoalDistance(gameData.currentStageNum , gameData.gameMode);

		gameData.isContinuedGame = IsContinuedStage();
	}

	//인게임 화면 나오기 전에 보드/게임오버 명령시.
	public void GameStart ()
	{
		
		// Clears every per-run counter before play begins; GameStartBoostAdjust later overwrites
		// the start time and hearts.
		gameData.gameStartTime = Time.time;
		gameData.isGodTime = false;
		gameData.dontMove = false;
		gameData.GameState = 1;
		gameData.SelectedArrowType = 0;
		gameData.Score = 0;			
		gameData.Distance = 0f;	
		gameData.CoinNum = 0;
		gameData.retryNum = 0;
		gameData.EarnedGem = 0;
		gameData.ShotCount = 0;
		gameData.ResetPlayerPassFlag();
		gameData.nextCoinPackPoint = 0;
		gameData.nextHealthPackPoint = 0;
		gameData.BgRunSpeed = 0;

		gameData.RemainArrow = DCConst.maxRemainArrow;

		gameData.isInGame = true;

		switch(gameData.gameMode)
		{
		case DCGameMode.Normal :
			gameData.HeartNum = DCConst.defaultHeart;
			// The mode's last-cleared stage is zeroed at start, so GetNextStage advances only if
			// GameClear sets it again during this run.
			userData.lastClearStageNum = 0;
			break;
		case DCGameMode.Running :
			gameData.HeartNum = DCConst.defaultRunningHeart;
			userData.lastClearRunningStageNum = 0;
			break;
		}
		
		gameData.ClearBoost();
	}

	public bool IsContinuedStage()
	{
		switch(gameData.gameMode)
		{
		case DCGameMode.Normal :
			return userData.lastStageNum == gameData.currentStageNum;
			
		case DCGameMode.Running :
			return userData.lastRunningStageNum == gameData.currentStageNum;
		}
		
		return false;
	}
	
	//Start 애니메이션 끝난 후
	public void GameStartBoostAdjust()
	{
		// Runs after the start animation; restarting the clock here excludes the animation from
		// gameStartTime.
		gameData.gameStartTime = Time.time;
		gameData.HeartNum = gameData.GetMaxHeart();
		gameData.SelectedArrowType = gameData.SelectedArrowType;
		// Negative option values are clamped to 0. A positive interval is offset by the stage
		// start, so with option 30 and stage start 100 the first pack comes at 130.
		gameData.nextCoinPackPoint = Mathf.Max(0,gameData.GetOptionValue(BoostOption.Option.CoinSupplyPerDist));
		gameData.nextHealthPackPoint = Mathf.Max(0,gameData.GetOptionValue(BoostOption.Option.HealthPackSupplyPerDist));

		if(gameData.nextCoinPackPoint > 0)
		{
			gameData.nextCoinPackPoint += AppData.Instance.GetStartDistance(gameData.currentStageNum , gameData.gameMode);
		}
		if(gameData.nextHealthPackPoint >0)
		{
			gameData.nextHealthPackPoint += AppData.Instance.GetStartDistance(gameData.currentStageNum , gameData.gameMode);
		}

		if(gameData.GetOptionValue(BoostOption.Option.StartDistance) > 0)
		{
			// The start-distance boost adds a flat 500 coins on top of pushing startDist forward.
			gameData.CoinNum += 500;
			gameData.startDist += gameData.GetOptionValue(BoostOption.Option.StartDistance);
		}
		if (gameData.GetOptionValue (BoostOption.Option.StartCoin) > 0) {
			gameData.CoinNum += Mathf.FloorToInt (gameData.GetOptionValue (BoostOption.Option.StartCoin));
		}

		// The restart options are tested in the order all-time best, today best, grave (last run);
		// the first positive one sets Score and replaces startDist, overriding any start-distance
		// push above.
		switch(gameData.gameMode)
		{
		case DCGameMode.Normal:
			if(gameData.GetOptionValue(BoostOption.Option.RestartAtAlltimeBest) > 0)
			{
				gameData.Score = userData.bestScoreEver;
				gameData.startDist = userData.bestDistanceEver;
			}
			else if(gameData.GetOptionValue(BoostOption.Option.RestartAtTodayBest) > 0)
			{
				gameData.Score = userData.bestScoreToday;
				gameData.startDist = userData.bestDistanceToday;
			}
			else if(gameData.GetOptionValue(BoostOption.Option.RestartAtGrave) > 0)
			{
				gameData.Score = userData.lastScore;
				gameData.startDist = userData.lastDistance;
			}
			break;
			
		case DCGameMode.Running:
			if(gameData.GetOptionValue(BoostOption.Option.RestartAtAlltimeBest) > 0)
			{
				gameData.Score = userData.bestRunningScoreEver;
				gameData.startDist = userData.bestRunningDistanceEver;
			}
			else if(gameData.GetOptionValue(BoostOption.Option.RestartAtTodayBest) > 0)
			{
				gameData.Score = userData.bestRunningScoreToday;
				gameData.startDist = userData.bestRunningDistanceToday;
			}
			else if(gameData.GetOptionValue(BoostOption.Option.RestartAtGrave) > 0)
			{
				gameData.Score = userData.lastRunningScore;
				gameData.startDist = userData.lastRunningDistance;
			}
			break;
		}
	}

	//현재까지 기록 저장
	public void GameEnd ()
	{
		gameData.SetPlayerPassFlag();
		gameData.isInGame = false;

		switch(gameData.gameMode)
		{
		case DCGameMode.Normal:
			// Gems are half the distance covered beyond startDist, rounded up. Example: Distance
			// 25, startDist 10 gives 15 / 2 = 7.5, so 8 gems. No progress, or going backwards,
			// gives 0.
			gameData.EarnedGem += Mathf.CeilToInt(Mathf.Max(0 , gameData.Distance - gameData.startDist) / 2);
			userData.lastDistance = Mathf.Max(0,gameData.Distance);
			userData.lastScore = gameData.Score;
			userData.lastCoin = gameData.CoinNum;
			userData.lastStageNum = gameData.currentStageNum;

			// The bests are written before CheckPDTDayPass. If that check finds a new day at once,
			// it zeroes the today values just set, and the upload below then compares against
			// zero.
			if(gameData.Score > userData.bestScoreEver)userData.bestScoreEver = gameData.Score;
			if(gameData.Distance > userData.bestDistanceEver)userData.bestDistanceEver = gameData.Distance;
			if(gameData.Score > userData.bestScoreToday)userData.bestScoreToday = gameData.Score;
			if(gameData.Distance > userData.bestDistanceToday)userData.bestDistanceToday = gameData.Distance;
			break;

		case DCGameMode.Running:
			gameData.EarnedGem += Mathf.CeilToInt(Mathf.Max(0 , gameData.Distance - gameData.startDist)/ 2);
			userData.lastRunningDistance = Mathf.Max(0,gameData.Distance);
			userData.lastRunningScore = gameData.Score;
			userData.lastRunningCoin = gameData.CoinNum;
			userData.lastRunningStageNum = gameData.currentStageNum;
			
			if(gameData.Score > userData.bestRunningScoreEver)userData.bestRunningScoreEver = gameData.Score;
			if(gameData.Distance > userData.bestRunningDistanceEver)userData.bestRunningDistanceEver = gameData.Distance;
			if(gameData.Score > userData.bestRunningScoreToday)userData.bestRunningScoreToday = gameData.Score;
			if(gameData.Distance > userData.bestRunningDistanceToday)userData.bestRunningDistanceToday = gameData.Distance;
			break;
		}

		// retryNum returns to 0, so the next run again allows the single recovery that
		// IsRecoverable grants.
		gameData.retryNum = 0;
		gameData.isGodTime = false;
		gameData.dontMove = false;

		CheckPDTDayPass();

		userData.GemNum += gameData.EarnedGem;

		ScoreUploadCurrentGame();
	}

	//클리어로 기록 저장   
	public void GameClear ()
	{
		// GameEnd runs first so that the run's records and gems are stored; then the cleared-stage
		// high mark only rises, while the last-cleared value always becomes the current stage.
		GameEnd();

		switch(gameData.gameMode)
		{
		case DCGameMode.Normal:
			if(gameData.currentStageNum > userData.clearStageNum)
				userData.clearStageNum = gameData.currentStageNum;
			userData.lastClearStageNum = gameData.currentStageNum;
			break;
		case DCGameMode.Running:
			if(gameData.currentStageNum > userData.clearRunningStageNum)
				userData.clearRunningStageNum = gameData.currentStageNum;
			userData.lastClearRunningStageNum = gameData.currentStageNum;
			break;
		}

	}

	public void GameSelectTest()
	{
		gameData.currentStageNum ++;
		GameControl.Instance.fsm.SendEvent("SELECT");
	}

	/// <summary>
	/// Submits only while connected. Because GameEnd already raised the today bests to at least
	/// this run's values, the &gt;= test passes when this run set or tied the day's best. Indices
	/// 0–3 select score and distance for each mode.
	/// </summary>
	public void ScoreUploadCurrentGame()
	{
		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
		{
			switch(gameData.gameMode)
			{
			case DCGameMode.Normal:
				if(gameData.Score >= userData.bestScoreToday)
				{
					var sendScore = GPSubmitScoreHandler.NewGPSubmitScoreHandler(0, null);
					sendScore.SubmitScore(gameData.GetScoreForLeaderboard(0));
				}

				if(gameData.Distance >= userData.bestDistanceToday)
				{
					var sendScore = GPSubmitScoreHandler.NewGPSubmitScoreHandler(1, null);
					sendScore.SubmitScore(gameData.GetScoreForLeaderboard(1));
				}
				break;
			case DCGameMode.Running:
				if(gameData.Score >= userData.bestRunningScoreToday)
				{
					var sendScore = GPSubmitScoreHandler.NewGPSubmitScoreHandler(2, null);
					sendScore.SubmitScore(gameData.GetScoreForLeaderboard(2));
				}
				
				if(gameData.Distance >= userData.bestRunningDistanceToday)
				{
					var sendScore = GPSubmitScoreHandler.NewGPSubmitScoreHandler(3, null);
					sendScore.SubmitScore(gameData.GetScoreForLeaderboard(3));
				}
				break;
			}
		}
	}

	public void SetBgSpeed (float speed)
	{
		gameData.BgRunSpeed = speed;
	}

	public void GameRecovery ()
	{
		// Each recovery refills hearts to the maximum and counts toward the recovery achievements
		// checked two seconds later.
		gameData.retryNum++;
		Instance.gameData.HeartNum = gameData.GetMaxHeart();
		userData.record.recoveryCount++;
		Achievement();
	}

	public bool IsRecoverable ()
	{
		// Allows one recovery per run.
		if (Instance.gameData.retryNum < 1)
			return true;
		return false;
	}

	public bool IsBoostFounded ()
	{
		// True with a probability of about DCConst.boostDiscoverRatio.
		float b = UnityEngine.Random.Range (0.0f, 1.0f);
		if (b < DCConst.boostDiscoverRatio)
			return true;
		return false;
	}

	public bool IsStartAtDistance()
	{
		return gameData.GetOptionValue (BoostOption.Option.StartDistance) > 0;
	}

	public bool IsStartAtRecordPoint()
	{
		if(gameData.GetOptionValue (BoostOption.Option.RestartAtGrave) > 0)
			return true;
		if(gameData.GetOptionValue (BoostOption.Option.RestartAtTodayBest) > 0)
			return true;
		if(gameData.GetOptionValue (BoostOption.Option.RestartAtAlltimeBest) > 0)
			return true;

		return false;
	}

	public float GetBackgroundMoveTimeByDist(int step)
	{
		//StandByState에서 기본 배경 처럼 움직이는 시간때문에 20시작

		return (step + 20f) / 25.0f;
	}

	public float GetBackgroundMoveTimeByStartBoost()
	{
		if(gameData.GetOptionValue (BoostOption.Option.StartDistance) > 0)
			return GetBackgroundMoveTimeByDist((int)gameData.GetOptionValue (BoostOption.Option.StartDistance));

		return 0;
	}

	/// <summary>
	/// UI 애니메이션 처리때문에 gameStart 시 검사해서 gift container에 넘기도록 하자.
	/// </summary>
	/// <returns><c>true</c>, if game gift game was ised, <c>false</c> otherwise.</returns>
	public bool IsGiftGame()
	{

		// True when gameCount is even, including 0, so every other game counts.
		if(Instance.gameData.gameCount %2 == 0)
			return true;

		return false;
	}

	// cleared or cost 1 heart  
	public bool IsPlayableStage(int stageNum  , DCGameMode gameMode)
	{
		switch(gameMode)
		{
		case DCGameMode.Normal:
			// A stage is playable up to one past the highest cleared. Example: with clearStageNum
			// 3, stages up to 4 are allowed.
			return stageNum <= userData.clearStageNum + 1 ;
			
		case DCGameMode.Running:
			return stageNum <= userData.clearRunningStageNum + 1;
		}
		
		return false;
	}
	
	public bool IsClearedStage(int stageNum , DCGameMode gameMode)
	{
		switch(gameMode)
		{
		case DCGameMode.Normal:
			return stageNum <= userData.clearStageNum;
			
		case DCGameMode.Running:
			return stageNum <= userData.clearRunningStageNum;
			
		}
		
		return false;
	}
	
	
	//repeat this stage : user do not reach start position : no cost
	public bool IsRepeatedStage(int stageNum , DCGameMode gameMode)
	{
		AppData data = AppData.Instance;
		bool isBacked;
		bool isFrontLaunch;
		switch(gameMode)
		{
		case DCGameMode.Normal:
			// Counts as a repeat only for the same stage as last time, when the last distance is
			// at least start + 0.5 and at most goal − 0.5. Example: start 100, goal 200 — 150
			// counts, 100.3 does not.
			isBacked = userData.lastDistance < data.GetStartDistance(stageNum , gameMode) + 0.5f ;
			isFrontLaunch = userData.lastDistance > data.GetGoalDistance(stageNum , gameMode) - 0.5f; 
			return (stageNum == userData.lastStageNum && !isBacked && !isFrontLaunch);
			
		case DCGameMode.Running:
			isBacked = userData.lastRunningDistance < data.GetStartDistance(stageNum , gameMode) + 0.5f ;
			isFrontLaunch = userData.lastRunningDistance > data.GetGoalDistance(stageNum , gameMode) - 0.5f; 
			return (stageNum == userData.lastRunningStageNum && !isBacked && !isFrontLaunch);
			
		}
		
		return false;
	}
	
	public int GetNextStage(DCGameMode gameMode)
	{
		switch(gameMode)
		{
		case DCGameMode.Normal:
			// Moves to the next stage only when the last stage was cleared in its last run and the
			// next one is playable; otherwise the same stage is returned.
			if(userData.lastStageNum == userData.lastClearStageNum && IsPlayableStage(userData.lastStageNum + 1 , gameMode))
				return ((int)userData.lastStageNum + 1);
			return (int)userData.lastStageNum;
			
		case DCGameMode.Running:
			if(userData.lastRunningStageNum == userData.lastClearRunningStageNum && IsPlayableStage(userData.lastRunningStageNum + 1 , gameMode))
				return ((int)userData.lastRunningStageNum + 1);
			return (int)userData.lastRunningStageNum;
		}
		
		// Modes other than Normal and Running get stage 1.
		return 1;
		
	}

	public float GetLastDistance(DCGameMode gameMode)
	{
		switch(gameMode)
		{
		case DCGameMode.Normal:
			return userData.lastDistance;
		case DCGameMode.Running:
			return userData.lastRunningDistance;
		}

		// Modes other than Normal and Running return 0, here and in the two getters below.
		return 0;
	}

	public float GetBestDistanceEver(DCGameMode gameMode)
	{
		switch(gameMode)
		{
		case DCGameMode.Normal:
			return userData.bestDistanceEver;
		case DCGameMode.Running:
			return userData.bestRunningDistanceEver;
		}
		
		return 0;
	}

	public float GetBestDistanceToday(DCGameMode gameMode)
	{
		switch(gameMode)
		{
		case DCGameMode.Normal:
			return userData.bestDistanceToday;
		case DCGameMode.Running:
			return userData.bestRunningDistanceToday;
		}
		
		return 0;
	}
}
