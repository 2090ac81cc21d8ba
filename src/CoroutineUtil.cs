using UnityEngine;
using System.Collections;

public static class CoroutineUtil {

	/// <summary>
	/// Waits on unscaled time, so it ends while the game is paused.
	/// </summary>
	public static IEnumerator WaitForRealSeconds(float time) {
		float end = Time.realtimeSinceStartup + time;
		while (Time.realtimeSinceStartup < end) {
			yield return null;
		}
	}
}
