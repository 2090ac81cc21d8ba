/*
 * Connects to Google Play and reports the result once through loginRecieve, after which the
 * handler destroys its own GameObject. If already connected, it reports true at once. Otherwise it
 * waits for the connection event and reports false once about seven seconds pass. On a license
 * check failure it first shows a dialog offering the store page. OnDestroy removes the event
 * handler if it is still attached.
 */
using System;
using UnityEngine;

public class GPLoginHandler : MonoBehaviour
{
	public System.Action<bool> loginRecieve;
	/// <summary>
	/// Seconds Update counts before the login is reported as failed.
	/// </summary>
	private float ttlTimeOut = 7;
	private int ttlLogin;
	private float startTime;
	private bool assignActionConnectionResultReceived;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void Login()
	{
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			LoginRecieve (true);
		} else {
			// Update has been adding frame time since the object was created, so resetting here
			// starts the seven-second window at the connect request.
			startTime = 0f;

			GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
			assignActionConnectionResultReceived = true;

			GooglePlayConnection.instance.Connect();
		}
	}
	
	private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
	{
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		assignActionConnectionResultReceived = false;

		if (result.IsSuccess) {
			LoginRecieve (true);
		} else {
			// With ttlLogin at its default 0, the first failure makes it -1, so the else branch
			// runs without a retry.
			ttlLogin--;
			if (ttlLogin > 0)
			{
				GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
				assignActionConnectionResultReceived = true;
				GooglePlayConnection.instance.Connect();
			} else {
				if (result.code == GP_ConnectionResultCode.LICENSE_CHECK_FAILED)
				{
					DlgDownloadGPS();
				}
				LoginRecieve (false);
			}
		}
	}

	void DlgDownloadGPS()
	{
		AndroidDialog dialog = AndroidDialog.Create("License failed", Localization.Get("LicenseFail"),
		                                            "Download", "No, Thanks");
		dialog.ActionComplete += (AndroidDialogResult resultValue) => {
			
			switch(resultValue) {
			case AndroidDialogResult.YES:
			{
				Application.OpenURL("market://details?id=kr.co.lanvomex.pixelArchery");	
				Debug.Log ("Yes button pressed");
				break;
			}
			case AndroidDialogResult.NO:
			{
				Debug.Log ("No button pressed");
				break;
			}
			}
		};
	}
	
	public static GPLoginHandler NewGPLoginHandler( System.Action<bool> _loginRecieve)
	{
		GameObject go = new GameObject ("loginHandler");
		GPLoginHandler ret = go.AddComponent<GPLoginHandler> ();
		ret.loginRecieve = _loginRecieve;

		DontDestroyOnLoad (go);
		return ret;
	}

	void Update()
	{
		// Runs every frame, even before Login is called. Once past ttlTimeOut it unsubscribes and
		// reports false.
		if (startTime > ttlTimeOut) {
			GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
			assignActionConnectionResultReceived = false;
			LoginRecieve(false);
		}
		startTime += Time.deltaTime;
	}

	void OnDestroy()
	{
		if (assignActionConnectionResultReceived) {
			GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		}
	}

	private void LoginRecieve(bool isRes)
	{
		if (loginRecieve != null) {
			loginRecieve (isRes);
		}

		Destroy (gameObject);
	}
}
