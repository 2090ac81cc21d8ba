/*
 * Fetches the Google Play achievement list once and copies each achievement's steps, goal and
 * hidden or unlocked state onto the matching local entity from DCAchievementManager. A second pass
 * then asks Google Play to reveal any chained achievement whose local entity is still hidden while
 * its parent is unlocked. The outcome goes to loadReceive, true on success and false on failure.
 * When no achievement manager exists, only the outcome is reported.
 */
using System;
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

public class GPLoadAchievement
{
	public System.Action<bool> loadReceive;

	public GPLoadAchievement(System.Action<bool> _loadReceive)
	{
		if (_loadReceive != null) loadReceive = _loadReceive;
	}

	public void AchievementLoad()
	{
		// The handler is attached before the load starts and removed on the first result, so each
		// AchievementLoad call is a one-shot request.
		GooglePlayManager.ActionAchievementsLoaded += OnAchivmentsLoaded;
		GooglePlayManager.instance.LoadAchievements();
	}

	private void OnAchivmentsLoaded(GooglePlayResult result)
	{
		GooglePlayManager.ActionAchievementsLoaded -= OnAchivmentsLoaded;
		
		if (DCAchievementManager.Instance == null)
		{
			if (result.IsSucceeded)
			{
				if (loadReceive != null)
					loadReceive(true);
			}
			else
			{
				if (loadReceive != null)
					loadReceive(false);
			}
			return;
		}

		if (result.IsSucceeded)
		{
			// Ids with no local entity are skipped.
			foreach (var pa in GooglePlayManager.instance.Achievements) {
				var ae = DCAchievementManager.Instance.GetAchieveEntity(pa.Id);
				if (ae == null)
					continue;

				ae.currentStep = pa.CurrentSteps;
				ae.GetOriginal().goalStep = pa.TotalSteps;

				switch (pa.State) 
            	{
                	case GPAchievementState.STATE_HIDDEN:
                    	ae.isComplete = false;
                    	ae.isHidden = true;
                    	break;

                	case GPAchievementState.STATE_REVEALED:
                       ae.isComplete = false;
                    	ae.isHidden = false;
                    	break;

                	case GPAchievementState.STATE_UNLOCKED:
                   		ae.isComplete = true;
                      	ae.isHidden = false;
                    	break;
                }
			}

			// This is a separate pass so that every chained entity's isHidden already holds the
			// server state when it is tested below.
			foreach (var pa in GooglePlayManager.instance.Achievements) {
				var ae = DCAchievementManager.Instance.GetAchieveEntity(pa.Id);
				if (ae == null)
					continue;

				switch (pa.State)
				{
				case GPAchievementState.STATE_UNLOCKED: 
					if (! string.IsNullOrEmpty(ae.GetOriginal().chainedAcheveGPG) && DCAchievementManager.Instance.GetAchieveEntity(ae.GetOriginal().chainedAcheveGPG).isHidden)
					{
						GooglePlayManager.instance.RevealAchievementById(ae.GetOriginal().chainedAcheveGPG);
					} 
					break;
				}
			}

			if (loadReceive != null)
				loadReceive(true);
		}
		else
		{
			if (loadReceive != null) 
				loadReceive(false);
		}
	}
}
