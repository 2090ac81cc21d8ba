/*
 * Opens the leaderboard or achievement screens only when SocialManager reports a connection;
 * otherwise a tap does nothing.
 */
using UnityEngine;

public class GooglePlayUI : MonoBehaviour
{
	public void ButtonAct_Leaderboard ()
	{
		if (SocialManager.Instance.CheckConnection())
			SocialManager.Instance.ShowLeaderboard();
	}
	
	public void ButtonAct_Achievement ()
	{
		if (SocialManager.Instance.CheckConnection())
			SocialManager.Instance.ShowAchievement();
	}
}
