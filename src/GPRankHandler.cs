/*
 * Each handler lives on its own GameObject kept across scene loads and serves one request. GetRank
 * subscribes to the shared score event and starts a one-result player-centred load. The event
 * handler answers only for its own board and span, and Update drops the request after ttlTime.
 * Every path ends with one rankRecieve call and KillThis.
 */
using System;
using UnityEngine;

/// <summary>
/// Asks for the player-centred global score of one leaderboard and reports the player's rank on that
/// board and span through rankRecieve, -1 on failure or when the player has no score there.
/// </summary>
public class GPRankHandler : MonoBehaviour
{
	public int rankType;
	public int rankWindowType;
	public System.Action<int, int, int> rankRecieve;
	private float startTime;
	private float ttlTime = 5f;

	public void GetRank()
	{
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			GooglePlayManager.ActionScoreRequestReceivedSpaned += ActionScoreRequestReceived;
			// The window index is mirrored onto the span enum: rankWindowType 0 asks for span
			// value 2, 1 asks for 1, and 2 asks for 0.
			GooglePlayManager.instance.LoadPlayerCenteredScores(DCConst.GetLeaderID(rankType), (GPBoardTimeSpan)(2-rankWindowType), GPCollectionType.GLOBAL, 1); 

			// A nonzero startTime arms the timeout in Update, since NewGPRankHandler leaves it at
			// 0.
			startTime = Time.time;
		} else {
			if (rankRecieve != null)
				rankRecieve(rankType, rankWindowType, -1);
			KillThis ();
		}
	}	

	public void ActionScoreRequestReceived (string leaderboardId, GPBoardTimeSpan span, GPCollectionType collectType, GooglePlayResult result)
	{
		// All handlers share the score event, so results for other boards or spans are ignored and
		// this handler stays subscribed.
		if (leaderboardId == DCConst.GetLeaderID(rankType) && span == (GPBoardTimeSpan)(2-rankWindowType) && collectType == GPCollectionType.GLOBAL)
		{
			GooglePlayManager.ActionScoreRequestReceivedSpaned -= ActionScoreRequestReceived;
			
			if (result.IsSucceeded)
			{
				GPScore score = GooglePlayManager.instance.GetLeaderBoard (leaderboardId).GetCurrentPlayerScore (span, GPCollectionType.GLOBAL);
				if (rankRecieve != null)
					rankRecieve(rankType, rankWindowType, score == null ? -1 : score.Rank);

				KillThis ();
			}
			else
			{
				if (rankRecieve != null)
					rankRecieve(rankType, rankWindowType, -1);
				
				KillThis ();
			}
		}
	}

	public static GPRankHandler NewGPRankHandler(int _rankType, int _rankWindowType, System.Action<int, int, int> _rankRecieve)
	{
		GameObject go = new GameObject ("rankHandle");
		GPRankHandler ret = go.AddComponent<GPRankHandler> ();

		ret.rankType = _rankType;
		ret.rankWindowType = _rankWindowType;
		ret.rankRecieve = _rankRecieve;
		ret.startTime = 0f;

		return ret;
	}

	void Awake()
	{
		DontDestroyOnLoad (gameObject);
	}

	private void KillThis()
	{
		Destroy (gameObject);
	}

	void Update()
	{
		if (startTime == 0f)
			return;

		// After 5 seconds the request is dropped, -1 is reported and the object destroyed.
		if (Time.time > (startTime + ttlTime)) {
			startTime = 0f;

			GooglePlayManager.ActionScoreRequestReceivedSpaned -= ActionScoreRequestReceived;

			if (rankRecieve != null)
				rankRecieve(rankType, rankWindowType, -1);
			KillThis ();
		}
	}
}
