/*
 * Requests up to five player-centred global scores from one leaderboard and passes the whole
 * GPLeaderBoard to rankRecieve. It passes null instead when offline, on failure or after a
 * five-second timeout. Each instance serves one request on its own GameObject kept across scene
 * loads, and every outcome ends with one callback and the object's destruction.
 */
using System;
using UnityEngine;

public class GPRankListHandler : MonoBehaviour
{
	public int rankType;
	public int rankWindowType;
	public System.Action<int, int, GPLeaderBoard> rankRecieve;
	private float startTime;
	private float ttlTime = 5f;

	public void GetRank()
	{
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			GooglePlayManager.ActionScoreRequestReceivedSpaned += ActionScoreRequestReceived;
			// (GPBoardTimeSpan)(2-rankWindowType) maps window 0 to span value 2 and window 2 to
			// span value 0. The filter in ActionScoreRequestReceived uses the same mapping, or no
			// result would ever match.
			GooglePlayManager.instance.LoadPlayerCenteredScores(DCConst.GetLeaderID(rankType), (GPBoardTimeSpan)(2-rankWindowType), GPCollectionType.GLOBAL, 5); 
			startTime = Time.time;
		} else {
			if (rankRecieve != null)
				rankRecieve(rankType, rankWindowType, null);
			KillThis ();
		}
	}	
	
	public void ActionScoreRequestReceived (string leaderboardId, GPBoardTimeSpan span, GPCollectionType collectType, GooglePlayResult result)
	{
		// Only the result for this handler's board, span and GLOBAL collection is taken; other
		// results are left to other subscribers.
		if (leaderboardId == DCConst.GetLeaderID(rankType) && span == (GPBoardTimeSpan)(2-rankWindowType) && collectType == GPCollectionType.GLOBAL)
		{
			GooglePlayManager.ActionScoreRequestReceivedSpaned -= ActionScoreRequestReceived;
			
			if (result.IsSucceeded)
			{
				if (rankRecieve != null)
					rankRecieve(rankType, rankWindowType, GooglePlayManager.instance.GetLeaderBoard (DCConst.GetLeaderID(rankType)));
				
				KillThis ();
			}
			else
			{
				if (rankRecieve != null)
					rankRecieve(rankType, rankWindowType, null);
				
				KillThis ();
			}
		}
	}
	
	public static GPRankListHandler NewGPRankListHandler(int _rankType, int _rankWindowType, System.Action<int, int, GPLeaderBoard> _rankRecieve)
	{
		GameObject go = new GameObject ("rankHandle");
		GPRankListHandler ret = go.AddComponent<GPRankListHandler> ();
		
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
		
		// Timeout after 5 seconds: unsubscribe, report null and destroy the object.
		if (Time.time > (startTime + ttlTime)) {
			startTime = 0f;
			
			GooglePlayManager.ActionScoreRequestReceivedSpaned -= ActionScoreRequestReceived;
			
			if (rankRecieve != null)
				rankRecieve(rankType, rankWindowType, null);
			KillThis ();
		}
	}
}
