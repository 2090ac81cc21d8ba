// Stand-in for iTween (the tweening library): a small working replacement holding only MoveTo, Stop,
// Hash and the ease types the scripts use. Not the real library: paths are followed as straight
// segments. The component moves its object frame by frame in Update with Time.deltaTime (so it
// follows timeScale); after arrival it stays on the object, idle, until the next MoveTo reuses it.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInSine, easeOutSine, easeInOutSine, easeOutCubic, easeInBack }

	bool running, started, local, moveToPath;
	float clock, time, speed;
	Vector3[] path;
	Transform[] pathTransforms;
	object x, y, z, position;
	EaseType ease;
	string onComplete;
	GameObject onCompleteTarget;
	object onCompleteParams;
	bool hasParams, hasTarget;
	float[] marks;

	/// <summary>Key/value pairs into a table; keys are matched without regard to case.</summary>
	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	/// <summary>Moves the object to position/x/y/z or along path; a running move on it is stopped first.</summary>
	public static void MoveTo(GameObject target, Hashtable args) {
		Hashtable a = new Hashtable(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in args) a[e.Key.ToString()] = e.Value;
		iTween t = target.GetComponent<iTween>();
		if (t == null) t = target.AddComponent<iTween>();
		t.running = true;
		t.started = false;
		t.local = a["islocal"] is bool l && l;
		t.moveToPath = !(a["movetopath"] is bool m) || m;
		t.time = a.ContainsKey("time") ? Convert.ToSingle(a["time"]) : 1f;
		t.speed = a.ContainsKey("speed") ? Convert.ToSingle(a["speed"]) : 0f;
		t.clock = a.ContainsKey("delay") ? -Convert.ToSingle(a["delay"]) : 0f;
		t.path = a["path"] as Vector3[];
		t.pathTransforms = a["path"] as Transform[];
		t.position = a["position"];
		t.x = a["x"]; t.y = a["y"]; t.z = a["z"];
		object ez = a["easetype"];
		t.ease = ez is EaseType et ? et : ez is string s ? (EaseType)Enum.Parse(typeof(EaseType), s, true) : EaseType.linear;
		t.onComplete = a["oncomplete"] as string;
		t.onCompleteTarget = a["oncompletetarget"] as GameObject;
		t.hasTarget = a.ContainsKey("oncompletetarget");
		t.hasParams = a.ContainsKey("oncompleteparams");
		t.onCompleteParams = a["oncompleteparams"];
	}

	/// <summary>Stops the move on the object where it is; oncomplete is not sent.</summary>
	public static void Stop(GameObject target) {
		iTween t = target.GetComponent<iTween>();
		if (t != null) t.running = false;
	}

	Vector3 Current { get { return local ? transform.localPosition : transform.position; } }

	// Reads the start and end where the delay ends, as the move begins.
	void Begin() {
		started = true;
		Vector3 from = Current;
		if (path != null || pathTransforms != null) {
			int n = path != null ? path.Length : pathTransforms.Length;
			Vector3[] pts = new Vector3[n];
			for (int i = 0; i < n; i++)
				pts[i] = path != null ? path[i] : (local ? pathTransforms[i].localPosition : pathTransforms[i].position);
			if (moveToPath && (n == 0 || pts[0] != from)) {
				Vector3[] withStart = new Vector3[n + 1];
				withStart[0] = from;
				Array.Copy(pts, 0, withStart, 1, n);
				pts = withStart;
			}
			path = pts;
		} else {
			Vector3 to = position is Vector3 v ? v : position is Transform tr ? (local ? tr.localPosition : tr.position) : from;
			if (x != null) to.x = Convert.ToSingle(x);
			if (y != null) to.y = Convert.ToSingle(y);
			if (z != null) to.z = Convert.ToSingle(z);
			path = new[] { from, to };
		}
		marks = new float[path.Length];
		for (int i = 1; i < path.Length; i++) marks[i] = marks[i - 1] + (path[i] - path[i - 1]).magnitude;
		if (speed > 0f) time = marks[marks.Length - 1] / speed;
	}

	void Update() {
		if (!running) return;
		clock += Time.deltaTime;
		if (clock < 0f) return;
		if (!started) Begin();
		if (path.Length == 0) { Arrive(); return; }
		if (clock >= time) { Place(path[path.Length - 1]); Arrive(); return; }
		float d = Ease(clock / time) * marks[marks.Length - 1];
		int i = 1;
		while (i < path.Length - 1 && marks[i] < d) i++;
		float seg = marks[i] - marks[i - 1];
		Place(seg > 0f ? path[i - 1] + (path[i] - path[i - 1]) * ((d - marks[i - 1]) / seg) : path[i]);
	}

	void Place(Vector3 p) {
		if (local) transform.localPosition = p; else transform.position = p;
	}

	void Arrive() {
		running = false;
		if (string.IsNullOrEmpty(onComplete)) return;
		GameObject receiver = hasTarget ? onCompleteTarget : gameObject;
		if (receiver == null) return;
		if (hasParams) receiver.SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
		else receiver.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
	}

	float Ease(float t) {
		const float h = Mathf.PI / 2f;
		switch (ease) {
		case EaseType.easeInSine: return 1f - Mathf.Cos(t * h);
		case EaseType.easeOutSine: return Mathf.Sin(t * h);
		case EaseType.easeInOutSine: return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
		case EaseType.easeOutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
		case EaseType.easeInBack: return t * t * (2.70158f * t - 1.70158f);
		default: return t;
		}
	}
}
