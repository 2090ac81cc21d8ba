/*
 * Draws an on-screen debug panel of buttons that call the ad, reward-video and Tapjoy helpers
 * directly, plus labels showing AdManager state. Rows are stacked by moving rect.y down by one row
 * height plus 10 pixels after each control. A second column, starting again at the top, holds the
 * Tapjoy buttons.
 */
using UnityEngine;

public class AdTestButton : MonoBehaviour {
	private Rect rect = new Rect();
	void OnGUI() {

		// Example on a screen 1920 pixels tall: the first row sits at y 192 with height 128, and
		// the next row at 192 + 128 + 10 = 330.
		rect.x = 20;
		rect.y = Screen.height/10;
		rect.width = Screen.width*0.3f;
		rect.height = Screen.height*0.1f * 2 / 3;

		if(GUI.Button(rect,"Show")) {
			AdManager.Instance.ShowBanner();
		}
		rect.y = rect.y +rect.height +10;
		if(GUI.Button(rect,"hide")) {
			AdManager.Instance.HideBanner();
		}
		rect.y = rect.y +rect.height +10;
		if(GUI.Button(rect,"Load InterstitialAd")) {
			AdManager.Instance.LoadInitializeAd();
		}
		rect.y = rect.y +rect.height +10;
		if(GUI.Button(rect,"Show InterstitialAd")) {
			AdManager.Instance.ShowInitializeAd();
		}
		rect.y = rect.y +rect.height +10;
		if(GUI.Button(rect,"UnityAd")) {
			UnityAdsHelper.ShowAd("reward", true);
		}
		rect.y = rect.y +rect.height +10;
		if(GUI.Button(rect, "AdColony!")) {
			AdColonySupportMgr.ShowVideo();
		}

		// The state labels are drawn only while an AdManager instance exists.
		if(AdManager.Instance != null) {
			rect.y = rect.y +rect.height +10;
			GUI.Label(rect, "BannerType : " + AdManager.Instance.isShowBanner);
			rect.y = rect.y +rect.height +10;
			GUI.Label(rect, "isCaulyLoaded : " + AdManager.Instance.isCaulyLoaded);
			rect.y = rect.y +rect.height +10;
			GUI.Label(rect, "InterLevel : " + AdManager.Instance.admobInterLevel);
			rect.y = rect.y +rect.height +10;
			GUI.Label(rect, "interTime : " + AdManager.Instance.interTime);
			
		}
		// The second column begins 50 pixels right of the first column's right edge, at the same
		// top row.
		rect.x = Screen.width*0.3f + 50;
		rect.y = Screen.height/10;
		if(GUI.Button(rect,"Tapjoy connect!")) {
			TapjoyHelper.Connect();
		}
		
		rect.y = rect.y +rect.height +10;
		if(GUI.Button(rect,"goto Tapjoy1")) {
			TapjoyHelper.GotoTapjoy();
		}
	}
}
