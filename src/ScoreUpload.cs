/*
 * Submits the finished run's score to Google Play leaderboards. When the rank display setting is
 * not the world board, it also fetches today's neighbouring ranks into the shared RankCache.
 * receivingFlag[type] is 1 while a rank fetch for that type is pending. OnRecievingRank and
 * OnRecievingRankComplete tell listeners when a fetch starts and ends.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class ScoreUpload : MonoBehaviour {

	bool isUploading;
	public static ScoreUpload Instance;
	public int[] receivingFlag = new int[5];
	public DCAction<int> OnRecievingRank;											//받는 중
	public DCAction<int, bool> OnRecievingRankComplete;								//받기 완료
	
	void Awake()
	{
		if (Instance != null)
		{Destroy(this.gameObject);return;}
		else
		{Instance = this;}
		isUploading = false;
	}
	
	//[0]: 플레이타임, [1]: 이동거리
	public void UploadScore(int scoreType)
	{
		// isUploading drops requests while an upload coroutine runs, and it clears after the short
		// wait.
		if(isUploading) return;
		StartCoroutine(UploadScoreExec(scoreType));
	}
	
	private IEnumerator UploadScoreExec(int scoreType)
	{
		isUploading = true;
		GPSubmitScoreHandler rHandler;
		GPSubmitScoreListHandler rListHandler;
		// Only the TIME and DISTANCE types submit anything, and other types just reset
		// isUploading.
		if(scoreType == (int)LEADERBOARD_TYPE.TIME)
		{	//스코어 제출
			//이용구간 순위별로 갈림. 그래서 랭킹보드 열람 설정복 체크한다.
			if (SettingData.Instance.rankDisplay == (int)RANK_TIME_FILTER_TYPE.WORLD)
			{
				rHandler = GPSubmitScoreHandler.NewGPSubmitScoreHandler(scoreType, null);
				rHandler.SubmitScore(DataClass.Instance.gameData.Score);
				yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.1f));
			}
			else
			{
				// Non-world settings submit through the list handler for the TODAY span, whose
				// callback RankRecieve fills the cache.
				rListHandler = GPSubmitScoreListHandler.NewGPSubmitScoreHandler(scoreType, RankRecieve, GPBoardTimeSpan.TODAY);
				rListHandler.SubmitScore(DataClass.Instance.gameData.Score);
				receivingFlag[scoreType] = 1;
				OnRecievingRank.doAction(scoreType);
				yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.1f));
			}
		}
		else if(scoreType == (int)LEADERBOARD_TYPE.DISTANCE)
		{	//스코어 제출
			//이용구간 순위별로 갈림. 그래서 랭킹보드 열람 설정복 체크한다.
			if (SettingData.Instance.rankDisplay == (int)RANK_TIME_FILTER_TYPE.WORLD)
			{
				rHandler = GPSubmitScoreHandler.NewGPSubmitScoreHandler(scoreType, null);
				// Distance is submitted as a long in hundredths, so 12.345 becomes 1234, and
				// RankRecieve divides by 100 to convert it back.
				rHandler.SubmitScore((long)(DataClass.Instance.gameData.Distance*100));
				yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.1f));
			}
			else
			{
				rListHandler = GPSubmitScoreListHandler.NewGPSubmitScoreHandler(scoreType, RankRecieve, GPBoardTimeSpan.TODAY);
				rListHandler.SubmitScore((long)(DataClass.Instance.gameData.Distance*100));
				receivingFlag[scoreType] = 1;
				OnRecievingRank.doAction(scoreType);
				yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.1f));
			}
		}
		isUploading = false;
	}
	
	/// <summary>
	/// Stores the player's score and rank for the type and raises the user's best values only
	/// upward. It then caches up to ten rows above and below the player, leaving out the player's
	/// own score object, and sorts them by rank. Example: rank 3 requests ranks 13 down to 1, since
	/// the lower bound is clamped at 1.
	/// </summary>
	private void RankRecieve(int type, GPLeaderBoard leaderboard, GPBoardTimeSpan timeSpan)
	{
		// Cleared first so the pending flag drops even when the fetch fails.
		receivingFlag[type] = 0;
		
		if (leaderboard == null)
		{
			OnRecievingRankComplete.doAction(type, false);
			return;
		}
	
		RankCache rankCache = DataClass.Instance.rankCache;
		if (rankCache == null) {
			rankCache = DataClass.Instance.rankCache = new RankCache();
		}
		GPScore score = leaderboard.GetCurrentPlayerScore(timeSpan, GPCollectionType.GLOBAL);
		//player의 스코어를 못 찾을 때 예외처리.
		if (score == null)
		{
			OnRecievingRankComplete.doAction(type, false);
			return;
		}
		
		if (rankCache.leaderboardScore == null) {
			rankCache.leaderboardScore = new System.Collections.Generic.Dictionary<int, long>();
		}
		rankCache.leaderboardScore[(type)] = score.LongScore;
		switch ((LEADERBOARD_TYPE)type) {
		case LEADERBOARD_TYPE.TIME:
			if (score.LongScore > DataClass.Instance.userData.bestScoreToday) {
				DataClass.Instance.userData.bestScoreToday = score.LongScore;
			}
			if (score.LongScore > DataClass.Instance.userData.bestScoreEver) {
				DataClass.Instance.userData.bestScoreEver = score.LongScore;
			}
			break;
		case LEADERBOARD_TYPE.DISTANCE:
			// Distance scores arrive in hundredths and are divided by 100 before comparing with
			// stored bests.
			if (score.LongScore/100f > DataClass.Instance.userData.bestDistanceToday) {
				DataClass.Instance.userData.bestDistanceToday = score.LongScore/100f;
			}
			if (score.LongScore/100f > DataClass.Instance.userData.bestDistanceEver) {
				DataClass.Instance.userData.bestDistanceEver = score.LongScore/100f;
			}
			break;
		}
		
		DataClass.Instance.CheckPDTDayPass();
		if (rankCache.leaderboardRank == null) {
			rankCache.leaderboardRank = new System.Collections.Generic.Dictionary<int, long>();
		}
		rankCache.leaderboardRank[(type)] = (long)score.Rank;
		
		
		GPScore currentScore = null;
		rankCache.ClearRankData(type);
		for(int i = score.Rank + 10 ; i >= Mathf.Max(1, score.Rank - 10); --i)
		{
			currentScore = leaderboard.GetScore(i, timeSpan, GPCollectionType.GLOBAL);
			if (currentScore != null && currentScore != score)
			{
				rankCache.AddRankData(type, currentScore.Rank, currentScore.LongScore, currentScore.Player.name);
			}
		}
		//역으로 추가했으니 소팅해준다.
		rankCache.SortRankData(type);

		OnRecievingRankComplete.doAction(type, true);
	}
}
