/*
 * Shows and toggles Google Play sign-in through the loginState tab. Tab 0 means connected, tab 1
 * means signed out or failed, and tab 2 is set while a sign-in is pending. A press signs out when
 * connected; otherwise it starts a sign-in whose result comes back through LogResult.
 * LogResultNoMsg sets the same tabs without a toast. Both paths broadcast OnLogStateChange under
 * the UIAnchor-tagged object so other UI can refresh.
 */
using UnityEngine;

public class GPLoginUI : MonoBehaviour {

	public DCTab loginState;

	void OnEnable () {
		LogResultNoMsg(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED);
	}

	public void ButtonAct_Log(){
		// Presses are ignored while a connection attempt is still running.
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTING) return;
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED){
			// ************ 로그아웃 결과 여기서 ***************
			ToasterMessage.Instance.SetSimpleMessage(Localization.Get("googlePlayMenu") + " : " + Localization.Get("logout"), 1f, true);
			SA_Singleton<GooglePlayConnection>.instance.Disconnect();

			LogResultNoMsg(false);
		}
		else {
			loginState.TabSelect(2);
			// LogResult is passed as the callback, so the tab leaves state 2 only when the sign-in
			// result arrives.
			SocialManager.Instance.SignToSocialAction(LogResult);
		}
	}

	void LogResult(bool loginFlag){
		if (loginFlag){
			// ************ 로그인 결과 여기서 ***************
			ToasterMessage.Instance.SetSimpleMessage(Localization.Get("googlePlayMenu") + " : " + Localization.Get("login"), 1f, true);
			loginState.TabSelect(0);
		}else{
			// ************ 로그인 실패 여기서 ***************
			ToasterMessage.Instance.SetSimpleMessage(Localization.Get("loginFailed"), 1f, true);
			loginState.TabSelect(1);
		}

		// The broadcast is skipped when no object carries the UIAnchor tag. DontRequireReceiver
		// keeps it from failing when nothing handles the message.
		GameObject uiAnchor = GameObject.FindGameObjectWithTag("UIAnchor");
		if (uiAnchor != null)
			uiAnchor.BroadcastMessage("OnLogStateChange", gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
	void LogResultNoMsg(bool loginFlag){
		if (loginFlag){
			// ************ 로그인 결과 여기서 ***************

			loginState.TabSelect(0);
		}else{
			// ************ 로그인 실패 여기서 ***************

			loginState.TabSelect(1);
		}
		
		GameObject uiAnchor = GameObject.FindGameObjectWithTag("UIAnchor");
		if (uiAnchor != null)
			uiAnchor.BroadcastMessage("OnLogStateChange", gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
}
