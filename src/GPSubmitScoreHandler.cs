/*
 * Submits one score to a leaderboard. When a callback is set, it then loads the player's all-time
 * global rank and reports it through rankRecieve. It reports -1 when offline, when no score is
 * found or when the rank load fails. The static submitQueue lets only one callback-bearing submit
 * be pending at a time. The count is released when this board's submit result arrives or, if the
 * handler is destroyed while still subscribed, in OnDestroy. Without a callback, the handler
 * destroys itself right after the submit result.
 */
using System;
using System.Collections;
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

public class GPSubmitScoreHandler : MonoBehaviour
{
	public int rankType;
	public System.Action<int, int> rankRecieve;
	/// <summary>
	/// Holds the score until the coroutine reaches the submit call, where it is cast back to long.
	/// </summary>
	private ObscuredLong scoreBackup;
	private bool assignActionScoreSubmited;
	private bool assignActionScoreRequestReceivedSpaned;
	/// <summary>
	/// Starting at 1, the first failed rank load takes it to 0, so no second load is made.
	/// </summary>
	private int ttlRank = 1;

	public void SubmitScore(long score)
	{
		scoreBackup = score;
		StartCoroutine(SubmitScoreTry());
	}

	/// <summary>
	/// Shared by all instances: the number of callback-bearing submits that were sent but whose
	/// result has not yet come back.
	/// </summary>
	public static int submitQueue = 0;
	private IEnumerator SubmitScoreTry()
	{
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			if (rankRecieve != null) {
				while (submitQueue > 0) {
					// Polls in 0.01-second steps of CoroutineUtil.WaitForRealSeconds until no
					// other submit is pending.
					yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.01f));
				}
				submitQueue++;
			}

			GooglePlayManager.ActionScoreSubmited += OnScoreSubmited;
			assignActionScoreSubmited = true;

			GooglePlayManager.instance.SubmitScoreById (DCConst.GetLeaderID(rankType), (long) scoreBackup);
		} else {
			RankRecieve(-1);
		}
	}

	private void OnScoreSubmited (GP_LeaderboardResult result)
	{
		// Every submit result comes on this shared event; only this board's is taken.
		if (result.leaderboardId != DCConst.GetLeaderID(rankType)) return;
		if (rankRecieve != null)
			submitQueue--;

		GooglePlayManager.ActionScoreSubmited -= OnScoreSubmited;
		assignActionScoreSubmited = false;

		if (rankRecieve == null) {
			KillThis ();
		} else {
			GooglePlayManager.ActionScoreRequestReceivedSpaned += ActionScoreRequestReceived;
			assignActionScoreRequestReceivedSpaned = true;
		
			GooglePlayManager.instance.LoadPlayerCenteredScores (DCConst.GetLeaderID(rankType), GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL, 1);
		}
	}

	private void ActionScoreRequestReceived(string leaderboradId, GPBoardTimeSpan span, GPCollectionType collectType, GooglePlayResult result)
	{
		if (leaderboradId == DCConst.GetLeaderID(rankType) && span == GPBoardTimeSpan.ALL_TIME && collectType == GPCollectionType.GLOBAL)
		{
			GooglePlayManager.ActionScoreRequestReceivedSpaned -= ActionScoreRequestReceived;
			assignActionScoreRequestReceivedSpaned = false;

			if (result.IsSucceeded)
			{
				GPLeaderBoard lb = GooglePlayManager.instance.GetLeaderBoard (DCConst.GetLeaderID(rankType));
				GPScore score = lb.GetCurrentPlayerScore (GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
				if (score == null) {
					RankRecieve (-1);
				} else {
					RankRecieve (score.Rank);
				}
			}
			else
			{
				ttlRank--;
				if (ttlRank > 0)
				{
					GooglePlayManager.ActionScoreRequestReceivedSpaned += ActionScoreRequestReceived;
					assignActionScoreRequestReceivedSpaned = true;
					GooglePlayManager.instance.LoadPlayerCenteredScores(DCConst.GetLeaderID(rankType), GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL, 1);
				} else {
					RankRecieve(-1);
				}
			}
		}
	}

	private void RankRecieve(int  rank)
	{
		if (rankRecieve != null) {
			// An exception thrown by the callback is logged and swallowed so that KillThis still
			// runs.
			try {
			rankRecieve (rankType, rank);
			} catch {
				Debug.Log ("null object");
			}
		}
		KillThis ();
	}

	public static GPSubmitScoreHandler NewGPSubmitScoreHandler(int _rankType, System.Action<int, int> _rankRecieve)
	{
		GameObject go = new GameObject ("submitHandle_" + _rankType);
		GPSubmitScoreHandler ret = go.AddComponent<GPSubmitScoreHandler> ();

		ret.rankType = _rankType;
		ret.rankRecieve = _rankRecieve;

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

		if (assignActionScoreSubmited) {
			if (rankRecieve != null)
				submitQueue--;
			GooglePlayManager.ActionScoreSubmited -= OnScoreSubmited;
		}
	}
}
