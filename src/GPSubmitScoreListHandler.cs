/*
 * Submits one score to a leaderboard. If a callback is set, it then loads up to ten player-centred
 * global scores for timeSpanType and passes the GPLeaderBoard to rankRecieve. It passes null when
 * offline, when the load fails, or when the board has no score for the current player. Each
 * instance handles one submit and destroys its own GameObject on every outcome, and OnDestroy
 * detaches any event handlers still flagged as attached. Unlike GPSubmitScoreHandler, it does not
 * wait on submitQueue.
 */
using System;
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

public class GPSubmitScoreListHandler : MonoBehaviour
{
	public int rankType;
	/// <summary>
	/// Used both for the score request and for matching the incoming result; the factory defaults
	/// it to ALL_TIME.
	/// </summary>
	public GPBoardTimeSpan timeSpanType ;
	public System.Action<int, GPLeaderBoard, GPBoardTimeSpan> rankRecieve;
	private ObscuredLong scoreBackup;
	private bool assignActionScoreSubmited;
	private bool assignActionScoreRequestReceivedSpaned;
	private bool assignActionScoresListRequest;
	/// <summary>
	/// With ttlRank at 1, the first failed load decrements it to 0 and reports null, so no retry
	/// happens.
	/// </summary>
	private int ttlRank = 1;

	public void SubmitScore(long score)
	{
		scoreBackup = score;
		SubmitScoreTry();
	}

	void SubmitScoreTry()
	{
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			GooglePlayManager.ActionScoreSubmited += OnScoreSubmited;
			assignActionScoreSubmited = true;
			
			GooglePlayManager.instance.SubmitScoreById (DCConst.GetLeaderID(rankType), (long) scoreBackup);
		} else {
			RankRecieve (null);
		}
	}
	
	private void OnScoreSubmited (GP_LeaderboardResult result)
	{
		// Every submit result comes on this shared event; only this board's is taken.
		if (result.leaderboardId != DCConst.GetLeaderID(rankType)) return;
		GooglePlayManager.ActionScoreSubmited -= OnScoreSubmited;
		assignActionScoreSubmited = false;
		
		// Without a callback there is nothing to report, so the handler ends once its submit
		// result arrives.
		if (rankRecieve == null) {
			KillThis ();
		} else {
			GooglePlayManager.ActionScoreRequestReceivedSpaned += ActionScoreRequestReceived;
			assignActionScoreRequestReceivedSpaned = true;
			
			GooglePlayManager.instance.LoadPlayerCenteredScores (DCConst.GetLeaderID(rankType), timeSpanType, GPCollectionType.GLOBAL, 10);
		}
	}
	
	private void ActionScoreRequestReceived(string leaderboradId, GPBoardTimeSpan span, GPCollectionType collectType, GooglePlayResult result)
	{
		if (leaderboradId == DCConst.GetLeaderID(rankType) && span == timeSpanType && collectType == GPCollectionType.GLOBAL)
		{
			GooglePlayManager.ActionScoreRequestReceivedSpaned -= ActionScoreRequestReceived;
			assignActionScoreRequestReceivedSpaned = false;
			
			if (result.IsSucceeded)
			{
				GPLeaderBoard lb = GooglePlayManager.instance.GetLeaderBoard (DCConst.GetLeaderID(rankType));
				GPScore score = lb.GetCurrentPlayerScore (timeSpanType, GPCollectionType.GLOBAL);
				// A successful load where the current player has no score for this span is
				// reported the same way as a failure.
				if (score == null) {
					RankRecieve (null);
				} else {
					RankRecieve (lb);
				}
			}
			else
			{
				ttlRank--;
				if (ttlRank > 0)
				{
					GooglePlayManager.ActionScoreRequestReceivedSpaned += ActionScoreRequestReceived;
					assignActionScoreRequestReceivedSpaned = true;
					GooglePlayManager.instance.LoadPlayerCenteredScores(DCConst.GetLeaderID(rankType), timeSpanType, GPCollectionType.GLOBAL, 10);
				} else {
					RankRecieve(null);
				}
			}
		}
	}
	
	private void RankRecieve(GPLeaderBoard lb)
	{
		if (rankRecieve != null) {
			// Callback exceptions are logged and swallowed so the GameObject is still destroyed.
			try {
			rankRecieve (rankType, lb, timeSpanType);
			} catch {
				Debug.Log ("null object");
			}
		}
		KillThis ();
	}
	
	public static GPSubmitScoreListHandler NewGPSubmitScoreHandler(int _rankType, System.Action<int, GPLeaderBoard, GPBoardTimeSpan> _rankRecieve, GPBoardTimeSpan _timeSpanType = GPBoardTimeSpan.ALL_TIME)
	{
		GameObject go = new GameObject ("submitHandle_" + _rankType);
		GPSubmitScoreListHandler ret = go.AddComponent<GPSubmitScoreListHandler> ();
		
		ret.rankType = _rankType;
		ret.rankRecieve = _rankRecieve;
		ret.timeSpanType = _timeSpanType;
		return ret;
	}
	
	void Awake()
	{
	}
	
	private void KillThis()
	{
		Destroy (gameObject);
	}
	
	void OnDestroy()
	{
		if (assignActionScoreRequestReceivedSpaned)
			GooglePlayManager.ActionScoreRequestReceivedSpaned -= ActionScoreRequestReceived;
		
		if (assignActionScoreSubmited)
			GooglePlayManager.ActionScoreSubmited -= OnScoreSubmited;
	}
}
