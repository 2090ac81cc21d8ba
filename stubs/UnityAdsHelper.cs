// Stand-in for the Unity Ads helper script. Not the real one, and no ad network: no zone is ready
// unless the host adds it to readyZones; ShowAd records the request and at once raises OnADFinished
// for a ready zone, OnADFailed otherwise.
using System;
using System.Collections.Generic;

public static class UnityAdsHelper {
	/// <summary>An event holder with the game's subscription rule: a handler is added only once.</summary>
	public sealed class AdEvent {
		Action onAction;
		public event Action OnAction {
			add { if (onAction == null || Array.IndexOf(onAction.GetInvocationList(), value) < 0) onAction += value; }
			remove { onAction -= value; }
		}
		internal void Raise() { if (onAction != null) onAction(); }
	}

	public static readonly AdEvent OnADFailed = new AdEvent();
	public static readonly AdEvent OnADFinished = new AdEvent();
	/// <summary>Host: zones that have an ad to show.</summary>
	public static readonly HashSet<string> readyZones = new HashSet<string>();
	/// <summary>Host: zones asked to show, in order.</summary>
	public static readonly List<string> shown = new List<string>();

	public static bool isReady(string zone) { return readyZones.Contains(zone); }

	public static void ShowAd(string zone, bool rewarded) {
		shown.Add(zone);
		if (isReady(zone)) OnADFinished.Raise(); else OnADFailed.Raise();
	}
}
