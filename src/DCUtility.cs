using UnityEngine;
using System;
using System.Collections.Generic;

public static class DCUtility {
	static Dictionary<string, float> lastPlayTime = new Dictionary<string, float>();

	/// <summary>
	/// Plays the effect sound Resources/Sounds/name at the listener (the main camera) at the
	/// effect volume; nothing when there is no such clip or the volume is 0. With isUnique the
	/// same sound is skipped within 0.05 s of its last start (real time), so a burst of hits sounds
	/// once; the UI callers pass false to always play.
	/// </summary>
	public static void soundPopAtOrigin(string name, bool isUnique = true) {
		Camera cam = Camera.main;
		Play(name, cam != null ? cam.transform.position : Vector3.zero, isUnique);
	}

	public static void soundPop(GameObject go, string name) {
		Play(name, go.transform.position, true);
	}

	static void Play(string name, Vector3 pos, bool isUnique) {
		float volume = SettingData.Instance != null ? SettingData.Instance.effectVolume : 1f;
		if (string.IsNullOrEmpty(name) || volume <= 0f) return;
		float now = Time.realtimeSinceStartup, last;
		if (isUnique && lastPlayTime.TryGetValue(name, out last) && now >= last && now - last < 0.05f) return;
		AudioClip clip = Resources.Load<AudioClip>("Sounds/" + name);
		if (clip == null) return;
		lastPlayTime[name] = now;
		AudioSource.PlayClipAtPoint(clip, pos, volume);
	}

	/// <summary>
	/// "mm:ss", or "h:mm:ss" from one hour up.
	/// </summary>
	public static string GetTimeString(TimeSpan time) {
		if (time.TotalHours >= 1) return string.Format("{0}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
		return string.Format("{0:00}:{1:00}", time.Minutes, time.Seconds);
	}

	/// <summary>
	/// Where value lies between a and b (0 at a, 1 at b), clamped below 0 and above 1 as asked.
	/// </summary>
	public static float InverseLerpDouble(double a, double b, double value, bool clampMin, bool clampMax) {
		double t = a == b ? (value >= b ? 1 : 0) : (value - a) / (b - a);
		if (clampMin && t < 0) t = 0;
		if (clampMax && t > 1) t = 1;
		return (float)t;
	}

	/// <summary>
	/// A random point inside the box's world area, at depth z.
	/// </summary>
	public static Vector3 getRandomPosFromCollider(BoxCollider2D box, float z) {
		Vector3 center = box.transform.position + (Vector3)box.offset;
		Vector2 half = box.size / 2f;
		return new Vector3(UnityEngine.Random.Range(center.x - half.x, center.x + half.x), UnityEngine.Random.Range(center.y - half.y, center.y + half.y), z);
	}

	static readonly string[] units = { "K", "M", "B", "T" };

	/// <summary>
	/// Short form: 12345 gives "12.3K" with isDecimal, "12K" without (cut, not rounded); values
	/// under 1000 are shown whole.
	/// </summary>
	public static string intToSimple(double value, bool isDecimal) {
		int unit = -1;
		while (Math.Abs(value) >= 1000 && unit < units.Length - 1) {
			value /= 1000;
			unit++;
		}
		if (unit < 0) return Math.Floor(value).ToString();
		value = isDecimal ? Math.Floor(value * 10) / 10 : Math.Floor(value);
		return value.ToString(isDecimal ? "0.#" : "0") + units[unit];
	}
}
