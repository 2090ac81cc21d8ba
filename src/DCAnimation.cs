using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Timed callbacks, run by one hidden runner object that survives scene loads. isRealTime counts
/// unscaled time, so the animation runs while the game is paused (timeScale 0). An animation with
/// an owner waits while the owner is inactive unless isIndependent is set, is dropped when the owner
/// is destroyed, and is cancelled by Stop(owner).
/// </summary>
public static class DCAnimation {

	class Anim {
		public GameObject owner;
		public bool hasOwner, isRealTime, isIndependent;
		public float duration, elapsed;
		public int count, done;
		public long from, to;
		public Action<long> onStep;
		public Action onEnd;
	}

	class Runner : MonoBehaviour {
		public List<Anim> anims = new List<Anim>();
		float lastReal;

		void Awake() {
			lastReal = Time.realtimeSinceStartup;
		}

		void Update() {
			float real = Time.realtimeSinceStartup - lastReal;
			lastReal = Time.realtimeSinceStartup;
			foreach (Anim a in anims.ToArray()) {
				if (!anims.Contains(a)) continue;
				if (a.hasOwner && a.owner == null) {
					anims.Remove(a);
					continue;
				}
				if (a.hasOwner && !a.isIndependent && !a.owner.activeInHierarchy) continue;
				a.elapsed += a.isRealTime ? real : Time.deltaTime;
				// Step k is due at k/count of the duration and shows from + (to - from) * k / count.
				while (a.done < a.count && a.elapsed >= a.duration * (a.done + 1) / a.count && anims.Contains(a)) {
					a.done++;
					if (a.onStep != null) a.onStep(a.from + (a.to - a.from) * a.done / a.count);
				}
				if (a.done >= a.count && anims.Remove(a) && a.onEnd != null) a.onEnd();
			}
		}
	}

	static Runner runner;

	static void Add(Anim a) {
		if (runner == null) {
			GameObject go = new GameObject("DCAnimation");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<Runner>();
		}
		a.hasOwner = a.owner != null;
		runner.anims.Add(a);
	}

	public static void AddWaitAnim(float time, Action callback, bool isRealTime = false, bool isIndependent = false) {
		AddWaitAnim(null, time, callback, isRealTime, isIndependent);
	}

	public static void AddWaitAnim(GameObject owner, float time, Action callback, bool isRealTime = false, bool isIndependent = false) {
		Add(new Anim { owner = owner, duration = time, count = 1, onEnd = callback, isRealTime = isRealTime, isIndependent = isIndependent });
	}

	/// <summary>
	/// Calls onStep count times over duration with the values from from to to (0, 5, 5 steps
	/// gives 1, 2, 3, 4, 5); a count below 1 gives the final value only.
	/// </summary>
	public static void AddCountAnim(GameObject owner, long from, long to, int count, float duration, Action<long> onStep, bool isRealTime = false) {
		Add(new Anim { owner = owner, from = from, to = to, count = Mathf.Max(1, count), duration = duration, onStep = onStep, isRealTime = isRealTime });
	}

	public static void Stop(GameObject owner) {
		if (runner != null) runner.anims.RemoveAll(a => a.hasOwner && ReferenceEquals(a.owner, owner));
	}
}
