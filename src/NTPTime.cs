using UnityEngine;
using System;
using System.Collections;
using System.Globalization;

/// <summary>
/// Asks a web server for the time: the "Date" header of its answer to timeServerUrl.
/// </summary>
public class NTPTime : MonoBehaviour {
	public static NTPTime Instance;

	public string timeServerUrl = "";
	public bool isReady;

	void Awake() {
		Instance = this;
	}

	// Calls back (true, local time) or, without an answer, (false, DateTime.Now).
	public void GetWWWTime(Action<bool, DateTime> callback) {
		if (string.IsNullOrEmpty(timeServerUrl)) {
			Answer(callback, false, DateTime.Now);
			return;
		}
		StartCoroutine(RequestTime(callback));
	}

	IEnumerator RequestTime(Action<bool, DateTime> callback) {
		WWW www = new WWW(timeServerUrl);
		yield return www;
		string date;
		DateTime time;
		if (string.IsNullOrEmpty(www.error) && www.responseHeaders != null && www.responseHeaders.TryGetValue("DATE", out date)
			&& DateTime.TryParseExact(date, "r", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out time)) {
			Answer(callback, true, time);
		} else {
			Answer(callback, false, DateTime.Now);
		}
	}

	void Answer(Action<bool, DateTime> callback, bool isSuccess, DateTime time) {
		isReady = true;
		callback(isSuccess, time);
	}
}
