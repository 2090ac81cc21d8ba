/*
 * Plays a reward video through static methods, preferring the Unity Ads "reward" placement and
 * falling back to AdColony. If neither is ready, nothing is shown and OnADFinished is not raised.
 * The outcome is reported through OnADFinished: true when a Unity ad finished, false when it
 * failed, and for AdColony whatever ad_shown says. Each provider's handlers remove themselves
 * after one result.
 */
using UnityEngine;
using TapjoyUnity;

public class RewardVideoControl {
	
	public static DCAction<bool> OnADFinished;
	
	static int unityAdsCount = 0;
	static int adColonyCount = 0;
	public static void ShowVideo(){			
		bool _isUnityAdsReady = UnityAdsHelper.isReady("reward");
		bool _isAdColonyReady = AdColonySupportMgr.IsReady();
		if(_isUnityAdsReady) {
			// The game's adPause flag is set before either provider is asked to show.
			GameControl.adPause = true;
			ShowUnityAds();
		}else if(_isAdColonyReady) {
			GameControl.adPause = true;
			ShowAdColony();
		}
	}

	public static bool IsReady(){
		if(UnityAdsHelper.isReady("reward") || AdColonySupportMgr.IsReady()) {
			return true;
		}
		return false;
	}

	static void ShowAdColony(){
		AdColony.OnVideoFinished += OnVideoFinished;
		AdColonySupportMgr.ShowVideo();
		adColonyCount++;
	}

	static void ShowUnityAds(){
		UnityAdsHelper.OnADFailed.OnAction += ADFailed;
		UnityAdsHelper.OnADFinished.OnAction += ADFinished;
		UnityAdsHelper.ShowAd("reward", true);
		unityAdsCount++;
	}

	static void OnVideoFinished(bool ad_shown)
	{
		AdColony.OnVideoFinished -= OnVideoFinished;
		OnADFinished.doAction(ad_shown);
	}
	
	/// <summary>
	/// Removes both Unity Ads handlers, so a later failure event for the same ad is not reported
	/// again.
	/// </summary>
	static void ADFinished()
	{
		UnityAdsHelper.OnADFailed.OnAction -= ADFailed;
		UnityAdsHelper.OnADFinished.OnAction -= ADFinished;
		OnADFinished.doAction(true);
	}
	static void ADFailed()
	{
		UnityAdsHelper.OnADFailed.OnAction -= ADFailed;
		UnityAdsHelper.OnADFinished.OnAction -= ADFinished;
		OnADFinished.doAction(false);
	}

}
