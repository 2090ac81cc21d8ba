// Stand-in for the Unity engine (namespaces UnityEngine, UnityEngine.Events, UnityEngine.SocialPlatforms):
// plain, for running the game's scripts on .NET. Objects, lifecycle, coroutines, a frame loop and a plain
// 2D trigger check; no rendering, no audio (only recorded), no real physics.
//
// Host API (static class UnityEngine.EngineHost):
//   string PersistentDataPath, ResourcesFolder     host folders (Reset keeps them); persistentDataPath is created on read
//   string LoadedLevelName = "game"; int ScreenWidth = 1080, ScreenHeight = 1920
//   void Reset()                                   destroys every object at once; time 0, timeScale 1, input cleared, defaults back
//   void RunFrame(float deltaTime = 1f/60f); void RunFrames(int count, float deltaTime = 1f/60f)
//       order: Start where due, Update, coroutines, LateUpdate, fixed steps (FixedUpdate + 2D physics), end-of-frame coroutines, destroys
//   void SendToAll(string method, object arg = null)  to behaviours of active objects (OnGUI: enabled ones, runs ClickGUI clicks)
//   void PressKey(KeyCode key)                     Input.GetKeyDown(key) is true during the next frame
//   Vector3 MousePosition; void SetMouseButton(int button, bool down)   down/up edges last the next frame
//   void SetTouches(params Touch[] touches); void ClearTouches()       touches stay until changed; touch 0 drives the mouse
//   void ClickGUI(string label)                    GUI.Button(rect, label) returns true in the next OnGUI pass
//   List<string> GuiLabels                         GUI.Label texts of the last OnGUI pass
//   bool QuitCalled; List<string> OpenedUrls; List<string> PlayedSounds (clip names)
//   List<string> Errors                            Debug.LogError texts and exceptions thrown by script callbacks
//   bool RethrowExceptions                         rethrow callback exceptions (Unity logs them and goes on; default false)
//   bool Click(UnityEngine.UI.Button button)       onClick.Invoke() when the button is active, enabled and interactable
// Records elsewhere: Animator.played / lastPlayed (Play's state names), AudioSource.isPlaying, Text.text, TextMesh.text.
// As in Unity: script callbacks that throw are logged (EngineHost.Errors) and the frame goes on; SendMessage reaches
// disabled behaviours but not inactive objects; StartCoroutine on an inactive object logs an error and returns null;
// deactivating an object stops its coroutines, disabling a behaviour does not; Application.isEditor is always false.
// Instantiate copies UnityEvent listeners (they stand in for the editor's persistent calls), rebinding those whose
// target is inside the copied hierarchy to the copy.
// Deviations: world position = parent position + localPosition (angles add up, scale multiplies, nothing else composes);
// Quaternion holds Euler angles; RectTransform.anchoredPosition is localPosition's x/y; AnimationCurve is piecewise linear;
// Renderer.isVisible = active, enabled and (no main camera or its position inside the main camera's view);
// Random is seeded by Reset; colliders ignore rotation and scale; every overlap is a trigger.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
#pragma warning disable SYSLIB0050

namespace UnityEngine.SocialPlatforms {
	public interface ISocialPlatform { }
}

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable] public abstract class UnityEventBase {
		internal List<Delegate> calls = new List<Delegate>();
		public void RemoveAllListeners() { calls.Clear(); }
	}

	[Serializable] public class UnityEvent : UnityEventBase {
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
	}

	[Serializable] public class UnityEvent<T0> : UnityEventBase {
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg0); }
	}
}

namespace UnityEngine {
	using UnityEngine.Events;

	public static class EngineHost {
		public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "engine-persistent");
		public static string ResourcesFolder;
		public static string LoadedLevelName = "game";
		public static int ScreenWidth = 1080, ScreenHeight = 1920;
		public static Vector3 MousePosition;
		public static bool QuitCalled, RethrowExceptions;
		public static List<string> OpenedUrls = new List<string>(), PlayedSounds = new List<string>(), GuiLabels = new List<string>(), Errors = new List<string>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> comps = new List<Component>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Object> toKill = new List<Object>();
		internal static List<KeyValuePair<double, Object>> timedKills = new List<KeyValuePair<double, Object>>();
		internal static HashSet<long> pairs = new HashSet<long>();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static HashSet<int> buttons = new HashSet<int>(), buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>();
		internal static Touch[] touches = new Touch[0];
		internal static List<string> guiClicks = new List<string>();
		internal static double time, realtime, fixedAcc;
		internal static GameObject resourcesHolder;
		internal static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static void Reset() {
			bool re = RethrowExceptions;
			RethrowExceptions = false;
			for (int n = 0; objects.Count > 0 && n < 5; n++)
				foreach (var g in objects.ToArray()) if (g.transform.m_Parent == null) Kill(g);
			RethrowExceptions = re;
			objects.Clear(); comps.Clear(); routines.Clear(); toKill.Clear(); timedKills.Clear(); pairs.Clear(); loaded.Clear();
			time = realtime = fixedAcc = 0;
			Time.frameCount = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f; Time.deltaTime = Time.unscaledDeltaTime = 0;
			ClearTouches(); keysDown.Clear(); buttons.Clear(); buttonsDown.Clear(); buttonsUp.Clear(); guiClicks.Clear();
			MousePosition = Vector3.zero; LoadedLevelName = "game"; ScreenWidth = 1080; ScreenHeight = 1920;
			Screen.sleepTimeout = SleepTimeout.SystemSetting; Physics2D.gravity = new Vector2(0, -9.81f);
			QuitCalled = false; OpenedUrls.Clear(); PlayedSounds.Clear(); GuiLabels.Clear(); Errors.Clear();
			Random.InitState(12345);
		}

		public static void RunFrames(int count, float deltaTime = 1f / 60f) { for (int i = 0; i < count; i++) RunFrame(deltaTime); }

		public static void RunFrame(float deltaTime = 1f / 60f) {
			Time.frameCount++;
			Time.unscaledDeltaTime = deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			time += Time.deltaTime; realtime += deltaTime;
			RunStarts();
			Each("Update");
			Resume(false);
			Each("LateUpdate");
			float fdt = Time.fixedDeltaTime, dt = Time.deltaTime;
			// Fixed steps (FixedUpdate, then the 2D physics step) run after LateUpdate and the
			// per-frame coroutines. Unity runs them before Update in each frame, so a script that
			// reads positions in Update sees them one physics step earlier here than in Unity. As
			// in Unity, a long frame runs several fixed steps and a short one may run none, with
			// the leftover time carried in fixedAcc.
			for (fixedAcc += dt; fdt > 0 && fixedAcc >= fdt - 1e-6; fixedAcc -= fdt) {
				Time.deltaTime = fdt;
				Each("FixedUpdate");
				PhysicsStep(fdt);
			}
			Time.deltaTime = dt;
			Resume(true);
			foreach (var k in timedKills.ToArray()) if (k.Key <= time) { timedKills.Remove(k); toKill.Add(k.Value); }
			while (toKill.Count > 0) {
				var list = toKill.ToArray();
				toKill.Clear();
				foreach (var o in list) Kill(o);
			}
			keysDown.Clear(); buttonsDown.Clear(); buttonsUp.Clear();
		}

		public static void SendToAll(string method, object arg = null) {
			bool gui = method == "OnGUI";
			if (gui) GuiLabels.Clear();
			foreach (var c in comps.ToArray())
				if (c is Behaviour b && !b.dead && b.go.activeInHierarchy && (!gui || b.eLive)) Deliver(b, method, arg, arg != null);
			if (gui) guiClicks.Clear();
		}

		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		public static void SetMouseButton(int button, bool down) {
			if (down && buttons.Add(button)) buttonsDown.Add(button);
			if (!down && buttons.Remove(button)) buttonsUp.Add(button);
		}
		public static void SetTouches(params Touch[] t) { touches = (Touch[])t.Clone(); }
		public static void ClearTouches() { touches = new Touch[0]; }
		public static void ClickGUI(string label) { guiClicks.Add(label); }

		public static bool Click(UI.Button button) {
			if (!button || !button.isActiveAndEnabled || !button.interactable) return false;
			button.onClick.Invoke();
			return true;
		}

		// ---- engine internals ----
		internal static void Report(Exception e) {
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			if (RethrowExceptions) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
			Errors.Add(e.ToString());
			Console.WriteLine("Exception: " + e);
		}

		static Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		internal static MethodInfo[] Methods(Type t, string name) {
			if (!methodCache.TryGetValue((t, name), out var m)) {
				var l = new List<MethodInfo>();
				for (var x = t; x != null && x != typeof(Object); x = x.BaseType)
					l.AddRange(x.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.Where(mi => mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1));
				methodCache[(t, name)] = m = l.ToArray();
			}
			return m;
		}

		internal static object Call(Component c, string name) {
			foreach (var m in Methods(c.GetType(), name)) if (m.GetParameters().Length == 0) return Invoke(c, m, null);
			return null;
		}

		static object Invoke(Component c, MethodInfo m, object[] args) {
			object r = null;
			try { r = m.Invoke(c, args); } catch (Exception e) { Report(e); }
			if (r is IEnumerator e2 && c is MonoBehaviour mb && !mb.dead && mb.go.activeInHierarchy) mb.StartCoroutine(e2);
			return r;
		}

		internal static bool Deliver(Component c, string name, object arg, bool hasArg) {
			var ms = Methods(c.GetType(), name);
			MethodInfo pick = null;
			foreach (var m in ms) {
				var ps = m.GetParameters();
				if (hasArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { pick = m; break; }
				if (!hasArg && ps.Length == 0) { pick = m; break; }
			}
			if (pick == null) pick = ms.FirstOrDefault(m => m.GetParameters().Length == 0) ?? ms.FirstOrDefault();
			if (pick == null) return false;
			var p = pick.GetParameters();
			Invoke(c, pick, p.Length == 0 ? null : new[] { hasArg ? arg : (p[0].ParameterType.IsValueType ? Activator.CreateInstance(p[0].ParameterType) : null) });
			return true;
		}

		static void RunStarts() {
			for (bool any = true; any;) {
				any = false;
				foreach (var c in comps.ToArray())
					if (c is Behaviour b && !b.eStarted && b.eLive && !b.dead) { b.eStarted = any = true; Call(b, "Start"); }
			}
		}

		static void Each(string name) {
			foreach (var c in comps.ToArray())
				if (c is Behaviour b && b.eStarted && b.eLive && !b.dead) Call(b, name);
		}

		internal static void Activation(GameObject go, bool on) {
			foreach (var c in go.comps.ToArray()) {
				if (c.dead || !(c is Behaviour b)) continue;
				if (on) Wake(b);
				else {
					Sleep(b);
					if (b is MonoBehaviour m) m.StopAllCoroutines();
				}
			}
			foreach (var t in go.transform.kids.ToArray()) if (t.go.m_Active && !t.dead) Activation(t.go, on);
		}

		internal static void Wake(Behaviour b) {
			if (!b.eAwake) { b.eAwake = true; Call(b, "Awake"); }
			if (b.m_Enabled && !b.eLive && !b.dead && b.go.activeInHierarchy) { b.eLive = true; Call(b, "OnEnable"); }
		}

		internal static void Sleep(Behaviour b) {
			if (b.eLive) { b.eLive = false; Call(b, "OnDisable"); }
		}

		internal static void Kill(Object o) {
			if (!o) return;
			if (o is GameObject g) {
				if (g.activeInHierarchy) Activation(g, false);
				KillTree(g, true);
				KillTree(g, false);
				g.transform.Link(null);
			} else if (o is Transform) {
				Debug.LogError("Can't destroy Transform component of '" + o.name + "'");
			} else if (o is Component c) {
				if (c is Behaviour b) {
					Sleep(b);
					if (b is MonoBehaviour m) m.StopAllCoroutines();
					if (b.eAwake) Call(b, "OnDestroy");
				}
				c.dead = true;
				c.go.comps.Remove(c);
				comps.Remove(c);
			} else o.dead = true;
		}

		static void KillTree(GameObject g, bool calls) {
			foreach (var c in g.comps.ToArray()) {
				if (calls) { if (c is Behaviour b && b.eAwake && !b.dead) { b.eAwake = false; Call(b, "OnDestroy"); } }
				else { c.dead = true; comps.Remove(c); }
			}
			if (!calls) { g.dead = true; objects.Remove(g); }
			foreach (var t in g.transform.kids.ToArray()) KillTree(t.go, calls);
		}

		internal static void Register(GameObject g) {
			objects.Add(g);
			comps.AddRange(g.comps);
			foreach (var t in g.transform.kids) Register(t.go);
		}

		// ---- coroutines ----
		internal static void Step(Coroutine c) {
			bool more;
			try { more = c.routine.MoveNext(); } catch (Exception e) { more = false; Report(e); }
			if (c.done) return;
			if (!more) { Finish(c); return; }
			object y = c.routine.Current;
			c.wait = y; c.frame = Time.frameCount; c.eof = false;
			if (y is WaitForSeconds w) c.until = time + w.seconds;
			else if (y is WaitForEndOfFrame) c.eof = true;
			else if (y is IEnumerator ie) {
				var child = c.owner.StartCoroutine(ie);
				c.wait = child != null && !child.done ? child : null;
				if (child != null && !child.done) child.parent = c;
			} else if (y is Coroutine co) {
				if (co.done) c.wait = null; else co.parent = c;
			}
		}

		static void Finish(Coroutine c) {
			c.done = true;
			routines.Remove(c);
			var p = c.parent;
			c.parent = null;
			if (p != null && !p.done && p.wait == c) Step(p);
		}

		internal static void Stop(Coroutine c) { c.done = true; routines.Remove(c); }

		static void Resume(bool endOfFrame) {
			foreach (var c in routines.ToArray()) {
				if (!c.done && c.owner.dead) Stop(c);
				if (c.done || c.eof != endOfFrame || (!endOfFrame && c.frame >= Time.frameCount)) continue;
				object w = c.wait;
				bool ready = endOfFrame || w == null
					|| (w is WaitForSeconds ? time >= c.until - 1e-6
					: w is WWW www ? www.isDone
					: w is Coroutine ? false
					: true);
				if (ready) Step(c);
			}
		}

		// ---- 2D physics ----
		static void PhysicsStep(float dt) {
			foreach (var c in comps.ToArray())
				if (c is Rigidbody2D rb && !rb.dead && rb.go.activeInHierarchy) rb.Step(dt);
			var cols = comps.OfType<Collider2D>().Where(c => c.eLive && !c.dead).ToArray();
			var now = new HashSet<long>();
			var enter = new List<Collider2D[]>();
			for (int i = 0; i < cols.Length; i++)
				for (int j = i + 1; j < cols.Length; j++) {
					Collider2D a = cols[i], b = cols[j];
					if (a.go == b.go || !Collider2D.Overlap(a, b)) continue;
					long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
					now.Add(key);
					if (!pairs.Contains(key)) enter.Add(new[] { a, b });
				}
			pairs = now;
			// Only OnTriggerEnter2D is sent, once, for the step in which a pair starts to overlap.
			// Unity also sends OnTriggerStay2D while the pair overlaps and OnTriggerExit2D when it
			// parts, and it sends collision messages for pairs that are not triggers. None of
			// these reach scripts here.
			foreach (var p in enter) {
				if (p[0] && p[1] && p[0].go.activeInHierarchy) p[0].go.SendMessage("OnTriggerEnter2D", p[1], SendMessageOptions.DontRequireReceiver);
				if (p[0] && p[1] && p[1].go.activeInHierarchy) p[1].go.SendMessage("OnTriggerEnter2D", p[0], SendMessageOptions.DontRequireReceiver);
			}
		}

		// ---- serialization: fill at AddComponent, copy at Instantiate ----
		static Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		internal static FieldInfo[] Fields(Type t) {
			if (!fieldCache.TryGetValue(t, out var f)) {
				var l = new List<FieldInfo>();
				for (var x = t; x != null && x != typeof(object); x = x.BaseType)
					l.AddRange(x.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.Where(fi => !fi.IsInitOnly && (fi.Attributes & FieldAttributes.NotSerialized) == 0 && (fi.IsPublic || fi.IsDefined(typeof(SerializeField), false)) && Serializable(fi.FieldType, false)));
				fieldCache[t] = f = l.ToArray();
			}
			return f;
		}

		static bool Custom(Type t) {
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && t.Assembly != typeof(object).Assembly
				&& !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t);
		}

		static bool Serializable(Type t, bool inList) {
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType) return t.Assembly == typeof(Object).Assembly && t.Namespace == "UnityEngine" || Custom(t);
			if (t.IsArray) return !inList && t.GetArrayRank() == 1 && Serializable(t.GetElementType(), true);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return !inList && Serializable(t.GetGenericArguments()[0], true);
			return Custom(t) || typeof(UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract;
		}

		static object New(Type t) {
			try { return Activator.CreateInstance(t, true); } catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		internal static object Fill(object o, int depth) {
			foreach (var f in Fields(o.GetType())) {
				var v = f.GetValue(o);
				var n = FillValue(v, f.FieldType, depth);
				if (!ReferenceEquals(n, v) || f.FieldType.IsValueType) f.SetValue(o, n);
			}
			return o;
		}

		static object FillValue(object v, Type t, int depth) {
			if (t == typeof(string)) return v ?? "";
			if (t.IsPrimitive || t.IsEnum || typeof(Object).IsAssignableFrom(t) || depth > 7) return v;
			if (t.IsArray) {
				var a = (Array)v ?? Array.CreateInstance(t.GetElementType(), 0);
				for (int i = 0; i < a.Length; i++) a.SetValue(FillValue(a.GetValue(i), t.GetElementType(), depth + 1), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var l = (IList)(v ?? New(t));
				for (int i = 0; i < l.Count; i++) l[i] = FillValue(l[i], t.GetGenericArguments()[0], depth + 1);
				return l;
			}
			if (t.IsValueType) return Custom(t) ? Fill(v, depth + 1) : v;
			return v is UnityEventBase ? v : Fill(v ?? New(t), depth + 1);
		}

		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth) {
			foreach (var f in Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
		}

		static object CopyValue(object v, Type t, Dictionary<Object, Object> map, int depth) {
			if (v == null) return t == typeof(Object) || typeof(Object).IsAssignableFrom(t) ? null : FillValue(null, t, depth);
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (t.IsPrimitive || t.IsEnum || v is string || depth > 7) return v;
			if (t.IsValueType) {
				if (!Custom(t)) return v;
				object box = v;
				foreach (var f in Fields(t)) if (!f.FieldType.IsValueType) f.SetValue(box, CopyValue(f.GetValue(v), f.FieldType, map, depth + 1));
				return box;
			}
			if (v is Array a) {
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), t.GetElementType(), map, depth + 1), i);
				return n;
			}
			if (v is UnityEventBase ev) {
				var ne = (UnityEventBase)New(v.GetType());
				foreach (var d in ev.calls)
					ne.calls.Add(d.Target is Object to && map.TryGetValue(to, out var mt) ? Delegate.CreateDelegate(d.GetType(), mt, d.Method) : d);
				return ne;
			}
			var r = New(v.GetType());
			if (v is IList l) {
				var e = t.GetGenericArguments()[0];
				foreach (var x in l) ((IList)r).Add(CopyValue(x, e, map, depth + 1));
			} else CopyFields(v, r, map, depth + 1);
			return r;
		}

		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot, Transform parent) {
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is GameObject) && !(original is Component)) {
				var copy = original.Copy();
				copy.m_Name = original.name + "(Clone)";
				return copy;
			}
			var srcRoot = original as GameObject ?? ((Component)original).go;
			var map = new Dictionary<Object, Object>();
			var root = CloneTree(srcRoot, map);
			foreach (var kv in map)
				if (kv.Key is Component sc) CopyFields(sc, kv.Value, map, 0);
			root.m_Name = srcRoot.name + "(Clone)";
			var rt = root.transform;
			Vector3 wp = pos ?? srcRoot.transform.position;
			Vector3 we = rot?.e ?? srcRoot.transform.WorldEuler;
			rt.Link(parent);
			if (pos.HasValue || parent == null) { rt.position = wp; rt.eulerAngles = we; }
			Register(root);
			if (root.activeInHierarchy) Activation(root, true);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map) {
			var g = new GameObject(false) { m_Name = src.m_Name, m_Tag = src.m_Tag, layer = src.layer, m_Active = src.m_Active };
			map[src] = g;
			foreach (var c in src.comps) {
				var n = (Component)New(c.GetType());
				n.go = g;
				g.comps.Add(n);
				map[c] = n;
			}
			foreach (var t in src.transform.kids) CloneTree(t.go, map).transform.Link(g.transform);
			return g;
		}

		internal static Object Load(string path, Type t) {
			if (string.IsNullOrEmpty(ResourcesFolder)) return null;
			string key = path + "|" + t.FullName;
			if (loaded.TryGetValue(key, out var hit) && hit) return hit;
			string full = Path.Combine(ResourcesFolder, path), dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileName(f) == name || Path.GetFileNameWithoutExtension(f) == name);
			if (file == null) return null;
			Object r;
			if (t == typeof(Object) || t == typeof(TextAsset)) r = new TextAsset { bytes = File.ReadAllBytes(file) };
			else if (t == typeof(GameObject)) {
				if (!resourcesHolder) { resourcesHolder = new GameObject("Resources"); resourcesHolder.SetActive(false); }
				r = new GameObject(name);
				((GameObject)r).transform.SetParent(resourcesHolder.transform, false);
			} else if (typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t)) r = (Object)New(t);
			else return null;
			r.name = name;
			return loaded[key] = r;
		}
	}

	public class Object {
		static int seq;
		internal int id = ++seq;
		internal string m_Name = "";
		internal bool dead;
		internal virtual Object Named { get { return this; } }
		public string name { get { return Named.m_Name; } set { Named.m_Name = value; } }
		internal Object Copy() { var c = (Object)MemberwiseClone(); c.id = ++seq; return c; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o is Object x ? this == x : o == null && dead; }
		public override int GetHashCode() { return id; }
		static bool Live(Object o) { return !ReferenceEquals(o, null) && !o.dead; }
		public static bool operator ==(Object a, Object b) { return Live(a) && Live(b) ? ReferenceEquals(a, b) : Live(a) == Live(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Live(o); }

		public static void Destroy(Object obj, float t = 0f) {
			if (!obj) return;
			if (t > 0) EngineHost.timedKills.Add(new KeyValuePair<double, Object>(EngineHost.time + t, obj));
			else EngineHost.toKill.Add(obj);
		}
		public static void DestroyImmediate(Object obj) { EngineHost.Kill(obj); }
		/// <summary>
		/// This does nothing here. In Unity it keeps the object alive when another scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static Object Instantiate(Object original) { return EngineHost.Clone(original, null, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return EngineHost.Clone(original, null, null, parent); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return EngineHost.Clone(original, position, rotation, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return EngineHost.Clone(original, position, rotation, parent); }
		public static T Instantiate<T>(T original) where T : Object { return (T)EngineHost.Clone(original, null, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)EngineHost.Clone(original, null, null, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)EngineHost.Clone(original, position, rotation, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)EngineHost.Clone(original, position, rotation, parent); }

		public static Object[] FindObjectsOfType(Type type) {
			if (type == typeof(GameObject)) return EngineHost.objects.Where(g => g.activeInHierarchy).ToArray();
			return EngineHost.comps.Where(c => type.IsInstanceOfType(c) && !c.dead && c.go.activeInHierarchy).ToArray();
		}
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public sealed class GameObject : Object {
		internal List<Component> comps = new List<Component>();
		internal bool m_Active = true;
		internal string m_Tag = "Untagged";
		public int layer;

		internal GameObject(bool bare) { }
		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			m_Name = name;
			var t = new Transform { go = this };
			comps.Add(t);
			EngineHost.objects.Add(this);
			EngineHost.comps.Add(t);
		}
		public GameObject(string name, params Type[] components) : this(name) { foreach (var t in components) AddComponent(t); }

		public Transform transform { get { return (Transform)comps[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy { get { return !dead && m_Active && (transform.m_Parent == null || transform.m_Parent.go.activeInHierarchy); } }
		/// <summary>
		/// Any string is accepted and stored. Unity throws when the tag is not defined in the
		/// project's tag list. CompareTag with an unknown tag here just gives false, where Unity
		/// logs an error.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public bool CompareTag(string tag) { return m_Tag == tag; }

		public void SetActive(bool value) {
			if (value == m_Active || dead) return;
			bool was = activeInHierarchy;
			m_Active = value;
			if (was != activeInHierarchy) EngineHost.Activation(this, !was);
		}

		public Component GetComponent(Type type) { return comps.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.dead); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return comps.Where(c => c is T && !c.dead).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var l = new List<T>();
			Collect(this, includeInactive, l);
			return l.ToArray();
		}
		static void Collect<T>(GameObject g, bool all, List<T> l) {
			if (!all && !g.activeInHierarchy) return;
			l.AddRange(g.GetComponents<T>());
			foreach (var t in g.transform.kids) Collect(t.go, all, l);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			if (typeof(Transform).IsAssignableFrom(type)) {
				var old = transform;
				if (type.IsInstanceOfType(old)) return old;
				var r = (Transform)Activator.CreateInstance(type);
				r.go = this;
				r.m_LocalPosition = old.m_LocalPosition; r.m_LocalEuler = old.m_LocalEuler; r.m_LocalScale = old.m_LocalScale;
				r.m_Parent = old.m_Parent;
				if (old.m_Parent != null) old.m_Parent.kids[old.m_Parent.kids.IndexOf(old)] = r;
				r.kids = old.kids;
				foreach (var k in r.kids) k.m_Parent = r;
				comps[0] = r;
				EngineHost.comps[EngineHost.comps.IndexOf(old)] = r;
				old.dead = true;
				return r;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			EngineHost.comps.Add(c);
			EngineHost.Fill(c, 0);
			if (c is Behaviour b && activeInHierarchy) EngineHost.Wake(b);
			return c;
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool got = false;
			if (activeInHierarchy)
				foreach (var c in comps.ToArray()) if (c is MonoBehaviour && !c.dead) got |= EngineHost.Deliver(c, methodName, value, value != null);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool got = false;
			foreach (var c in GetComponentsInChildren<MonoBehaviour>()) got |= EngineHost.Deliver(c, methodName, parameter, parameter != null);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return EngineHost.objects.Where(g => g.m_Tag == tag && g.activeInHierarchy).ToArray(); }
		public static GameObject Find(string name) { return EngineHost.objects.FirstOrDefault(g => g.m_Name == name && g.activeInHierarchy); }
	}

	public class Component : Object {
		internal GameObject go;
		internal override Object Named { get { return (object)go != null ? go : this; } }
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string tag) { return go.CompareTag(tag); }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, parameter, options); }
	}

	public class Behaviour : Component {
		[SerializeField] internal bool m_Enabled = true;
		internal bool eAwake, eLive, eStarted;
		public bool enabled {
			get { return m_Enabled; }
			set {
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (dead || !eAwake || !go.activeInHierarchy) return;
				if (value) EngineHost.Wake(this); else EngineHost.Sleep(this);
			}
		}
		public bool isActiveAndEnabled { get { return eLive && !dead; } }
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null) {
			var m = EngineHost.Methods(GetType(), methodName).FirstOrDefault();
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be eStarted!"); return null; }
			return Begin((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
		}
		Coroutine Begin(IEnumerator routine, string name) {
			if (dead || !go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be eStarted because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this, routine = routine, name = name };
			EngineHost.routines.Add(c);
			EngineHost.Step(c);
			return c;
		}
		public void StopCoroutine(string methodName) { foreach (var c in EngineHost.routines.ToArray()) if (c.owner == this && c.name == methodName) EngineHost.Stop(c); }
		public void StopCoroutine(IEnumerator routine) { foreach (var c in EngineHost.routines.ToArray()) if (c.owner == this && c.routine == routine) EngineHost.Stop(c); }
		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) EngineHost.Stop(routine); }
		public void StopAllCoroutines() { foreach (var c in EngineHost.routines.ToArray()) if (c.owner == this) EngineHost.Stop(c); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done, eof;
		internal Coroutine parent;
	}
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class Transform : Component, IEnumerable {
		[SerializeField] internal Vector3 m_LocalPosition, m_LocalEuler, m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal List<Transform> kids = new List<Transform>();

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public int childCount { get { return kids.Count; } }
		public Transform GetChild(int index) { return kids[index]; }
		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 position {
			get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
			set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
		}
		internal Vector3 WorldEuler { get { return m_Parent == null ? m_LocalEuler : m_Parent.WorldEuler + m_LocalEuler; } }
		public Vector3 localEulerAngles { get { return Quaternion.Norm(m_LocalEuler); } set { m_LocalEuler = value; } }
		public Vector3 eulerAngles { get { return Quaternion.Norm(WorldEuler); } set { m_LocalEuler = m_Parent == null ? value : value - m_Parent.WorldEuler; } }
		public Quaternion localRotation { get { return Quaternion.Euler(m_LocalEuler); } set { m_LocalEuler = value.e; } }
		public Quaternion rotation { get { return Quaternion.Euler(WorldEuler); } set { eulerAngles = value.e; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays) {
			for (var x = p; x != null; x = x.m_Parent) if (x == this) return;
			bool was = go.activeInHierarchy;
			Vector3 wp = position, we = WorldEuler, ws = lossyScale;
			Link(p);
			if (worldPositionStays) {
				position = wp;
				eulerAngles = we;
				m_LocalScale = p == null ? ws : new Vector3(Div(ws.x, p.lossyScale.x), Div(ws.y, p.lossyScale.y), Div(ws.z, p.lossyScale.z));
			}
			if (was != go.activeInHierarchy) EngineHost.Activation(go, !was);
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }
		internal void Link(Transform p) {
			if (m_Parent != null) m_Parent.kids.Remove(this);
			m_Parent = p;
			if (p != null) p.kids.Add(this);
		}
		public void SetSiblingIndex(int index) {
			// On an object with no parent this returns without a change. In Unity it reorders that
			// object among the scene's root objects.
			if (m_Parent == null) return;
			m_Parent.kids.Remove(this);
			m_Parent.kids.Insert(Mathf.Clamp(index, 0, m_Parent.kids.Count), this);
		}
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public Transform Find(string n) {
			var t = this;
			foreach (var part in n.Split('/')) if ((t = t.kids.FirstOrDefault(k => k.name == part)) == null) return null;
			return t;
		}
		/// <summary>
		/// The Space argument is ignored in both overloads, and the angles are just added to the
		/// local Euler angles. Unity composes the rotations and, for Space.World, turns about the
		/// world axes. The results match only when a single axis is involved.
		/// </summary>
		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) { m_LocalEuler += eulers; }
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) { m_LocalEuler += new Vector3(x, y, z); }
		public void Translate(Vector3 translation, Space relativeTo = Space.Self) { position += relativeTo == Space.Self ? rotation * translation : translation; }
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) { Translate(new Vector3(x, y, z), relativeTo); }
		public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }
	}

	public class RectTransform : Transform {
		[SerializeField] Vector2 m_AnchorMin = new Vector2(.5f, .5f), m_AnchorMax = new Vector2(.5f, .5f), m_SizeDelta = new Vector2(100, 100), m_Pivot = new Vector2(.5f, .5f);
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
		public Vector2 offsetMin {
			get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
			set {
				Vector2 d = value - offsetMin;
				sizeDelta -= d;
				anchoredPosition += Vector2.Scale(d, Vector2.one - pivot);
			}
		}
		public Vector2 offsetMax {
			get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
			set {
				Vector2 d = value - offsetMax;
				sizeDelta += d;
				anchoredPosition += Vector2.Scale(d, pivot);
			}
		}
		public Rect rect {
			get {
				Vector2 size = sizeDelta + (m_Parent is RectTransform p ? Vector2.Scale(p.rect.size, anchorMax - anchorMin) : Vector2.zero);
				return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}
	}

	// ---- maths ----
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 one { get { return new Vector2(1, 1); } }
		public static Vector2 up { get { return new Vector2(0, 1); } }
		public static Vector2 down { get { return new Vector2(0, -1); } }
		public static Vector2 left { get { return new Vector2(-1, 0); } }
		public static Vector2 right { get { return new Vector2(1, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
		public static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }
		public static float Angle(Vector2 from, Vector2 to) {
			float d = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
			return d < 1e-15f ? 0 : (float)Math.Acos(Mathf.Clamp(Dot(from, to) / d, -1, 1)) * Mathf.Rad2Deg;
		}
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDelta) { return Vector3.MoveTowards(current, target, maxDelta); }
		public static Vector2 Scale(Vector2 a, Vector2 b) { return new Vector2(a.x * b.x, a.y * b.y); }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		/// <summary>
		/// Equal when the squared distance is under 1e-9. Unity compares against about 1e-10 (a
		/// distance of 1e-5), so vectors up to about three times farther apart count as equal here.
		/// </summary>
		public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 1e-9f; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override bool Equals(object o) { return o is Vector2 v && x == v.x && y == v.y; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2; }
		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static float Angle(Vector3 from, Vector3 to) {
			float d = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
			return d < 1e-15f ? 0 : (float)Math.Acos(Mathf.Clamp(Dot(from, to) / d, -1, 1)) * Mathf.Rad2Deg;
		}
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDelta) {
			Vector3 d = target - current;
			float m = d.magnitude;
			return m <= maxDelta || m == 0 ? target : current + d / m * maxDelta;
		}
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		/// <summary>
		/// The same wider tolerance as Vector2: a squared distance under 1e-9 counts as equal,
		/// against about 1e-10 in Unity.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-9f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && x == v.x && y == v.y && z == v.z; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	// Holds Euler angles (degrees); rotating a vector applies z, then x, then y as Unity does.
	public struct Quaternion {
		internal Vector3 e;
		/// <summary>
		/// A default Quaternion here holds zero angles, so it acts as the identity rotation. In
		/// Unity, default(Quaternion) has all four components zero and is not a valid rotation.
		/// </summary>
		public static Quaternion identity { get { return new Quaternion(); } }
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { e = new Vector3(x, y, z) }; }
		public static Quaternion Euler(Vector3 euler) { return new Quaternion { e = euler }; }
		public Vector3 eulerAngles { get { return Norm(e); } set { e = value; } }
		internal static Vector3 Norm(Vector3 v) { return new Vector3(Mathf.Repeat(v.x, 360), Mathf.Repeat(v.y, 360), Mathf.Repeat(v.z, 360)); }
		/// <summary>
		/// The product just adds the two sets of Euler angles. Unity composes the rotations. The
		/// two agree only in simple cases, such as both rotations being about z alone:
		/// Euler(0,0,30) * Euler(0,0,60) gives Euler(0,0,90) in both.
		/// </summary>
		public static Quaternion operator *(Quaternion a, Quaternion b) { return Euler(a.e + b.e); }
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			float r = q.e.z * Mathf.Deg2Rad, c = (float)Math.Cos(r), s = (float)Math.Sin(r);
			v = new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
			r = q.e.x * Mathf.Deg2Rad; c = (float)Math.Cos(r); s = (float)Math.Sin(r);
			v = new Vector3(v.x, v.y * c - v.z * s, v.y * s + v.z * c);
			r = q.e.y * Mathf.Deg2Rad; c = (float)Math.Cos(r); s = (float)Math.Sin(r);
			return new Vector3(v.x * c + v.z * s, v.y, -v.x * s + v.z * c);
		}
		public override string ToString() { return "Euler" + e; }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI, Infinity = float.PositiveInfinity, NegativeInfinity = float.NegativeInfinity;
		public const float Deg2Rad = PI / 180f, Rad2Deg = 180f / PI, Epsilon = float.Epsilon;
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0, 1); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float InverseLerp(float a, float b, float v) { return a != b ? Clamp01((v - a) / (b - a)) : 0; }
		public static float MoveTowards(float current, float target, float maxDelta) { return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta; }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int v) { return Math.Abs(v); }
		public static float Sign(float f) { return f >= 0 ? 1 : -1; }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Log(float f) { return (float)Math.Log(f); }
		public static float Log(float f, float p) { return (float)Math.Log(f, p); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static bool Approximately(float a, float b) { return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8); }
		public static float Repeat(float t, float length) { return Clamp(t - Floor(t / length) * length, 0, length); }
		public static float PingPong(float t, float length) { t = Repeat(t, length * 2); return length - Math.Abs(t - length); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public static Color Lerp(Color a, Color b, float t) { t = Mathf.Clamp01(t); return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t); }
		public static Color operator *(Color c, float d) { return new Color(c.r * d, c.g * d, c.b * d, c.a * d); }
		public static Color operator *(Color a, Color b) { return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a); }
		public static Color operator +(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
		public static bool operator ==(Color a, Color b) { return a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a; }
		public static bool operator !=(Color a, Color b) { return !(a == b); }
		public override bool Equals(object o) { return o is Color c && this == c; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() << 2 ^ b.GetHashCode() >> 2 ^ a.GetHashCode() >> 1; }
		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Color32 {
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		static byte B(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }
		public static implicit operator Color32(Color c) { return new Color32(B(c.r), B(c.g), B(c.b), B(c.a)); }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
		public static Color32 Lerp(Color32 a, Color32 b, float t) {
			t = Mathf.Clamp01(t);
			return new Color32((byte)(a.r + (b.r - a.r) * t), (byte)(a.g + (b.g - a.g) * t), (byte)(a.b + (b.b - a.b) * t), (byte)(a.a + (b.a - a.a) * t));
		}
		public override string ToString() { return string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a); }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }
		public Vector2 position { get { return new Vector2(x, y); } }
		public Vector2 size { get { return new Vector2(width, height); } }
		public Vector2 center { get { return new Vector2(x + width / 2, y + height / 2); } }
		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }
		public bool Contains(Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }
		public bool Contains(Vector3 p) { return Contains((Vector2)p); }
		public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
	}

	public struct Bounds {
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * .5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public struct Keyframe {
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) : this(time, value, 0, 0) { }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	// Evaluated piecewise-linearly between its keys, clamped outside them.
	[Serializable] public class AnimationCurve {
		[SerializeField] Keyframe[] m_Keys = new Keyframe[0];
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public Keyframe[] keys { get { return (Keyframe[])m_Keys.Clone(); } set { m_Keys = value.OrderBy(k => k.time).ToArray(); } }
		public int length { get { return m_Keys.Length; } }
		public Keyframe this[int index] { get { return m_Keys[index]; } }
		public float Evaluate(float t) {
			var k = m_Keys;
			if (k.Length == 0) return 0;
			if (t <= k[0].time) return k[0].value;
			for (int i = 1; i < k.Length; i++)
				if (t <= k[i].time) return k[i - 1].value + (k[i].value - k[i - 1].value) * (t - k[i - 1].time) / (k[i].time - k[i - 1].time);
			return k[k.Length - 1].value;
		}
	}

	public static class Random {
		static System.Random rng = new System.Random(12345);
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// <summary>
		/// NextDouble is below 1, so the result can reach min but never max. Unity's float Range
		/// includes max. For example, Range(0f, 10f) gives values in [0, 10) here.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		/// <summary>
		/// Never exactly 1, because NextDouble is below 1. Unity's Random.value can return both 0
		/// and 1.
		/// </summary>
		public static float value { get { return (float)rng.NextDouble(); } }
	}

	// ---- services the host drives ----
	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get { return (float)EngineHost.time; } }
		public static float realtimeSinceStartup { get { return (float)EngineHost.realtime; } }
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }
	public static class Screen {
		public static int width { get { return EngineHost.ScreenWidth; } }
		public static int height { get { return EngineHost.ScreenHeight; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public static class Application {
		public static string persistentDataPath { get { Directory.CreateDirectory(EngineHost.PersistentDataPath); return EngineHost.PersistentDataPath; } }
		/// <summary>
		/// A fixed value: Android on every machine the host runs on. Unity reports the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		/// <summary>
		/// Always false here. Scripts that wait for a level load to finish never wait.
		/// </summary>
		public static bool isLoadingLevel { get { return false; } }
		public static string loadedLevelName { get { return EngineHost.LoadedLevelName; } }
		/// <summary>
		/// Only sets EngineHost.QuitCalled; nothing stops, and frames keep running while the host
		/// calls RunFrame. Unity closes the player.
		/// </summary>
		public static void Quit() { EngineHost.QuitCalled = true; }
		/// <summary>
		/// Only records the URL in EngineHost.OpenedUrls. Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); }
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319, Mouse0 = 323 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch {
		public int fingerId, tapCount;
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}

	// On a device the first touch also drives the mouse (position and button 0), as Unity does by default.
	public static class Input {
		public static bool GetKeyDown(KeyCode key) { return EngineHost.keysDown.Contains(key); }
		public static Vector3 mousePosition { get { return touchCount > 0 ? (Vector3)EngineHost.touches[0].position : EngineHost.MousePosition; } }
		public static int touchCount { get { return EngineHost.touches.Length; } }
		public static Touch[] touches { get { return (Touch[])EngineHost.touches.Clone(); } }
		static bool Phase(int b, params TouchPhase[] p) { return b == 0 && touchCount > 0 && p.Contains(EngineHost.touches[0].phase); }
		public static bool GetMouseButton(int button) { return EngineHost.buttons.Contains(button) || Phase(button, TouchPhase.Began, TouchPhase.Moved, TouchPhase.Stationary); }
		public static bool GetMouseButtonDown(int button) { return EngineHost.buttonsDown.Contains(button) || Phase(button, TouchPhase.Began); }
		public static bool GetMouseButtonUp(int button) { return EngineHost.buttonsUp.Contains(button) || Phase(button, TouchPhase.Ended, TouchPhase.Canceled); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// The context object is ignored in this and the other context overloads. Unity uses it to
		/// point at the object in the editor's console.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { EngineHost.Errors.Add("" + message); Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
	}

	public static class GUI {
		public static bool Button(Rect position, string text) { return EngineHost.guiClicks.Remove(text); }
		public static void Label(Rect position, string text) { EngineHost.GuiLabels.Add(text); }
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0, -9.81f);
	}

	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component {
		[NonSerialized] public Vector2 velocity;
		[NonSerialized] public float angularVelocity;
		public float gravityScale = 1, mass = 1, drag;
		public bool isKinematic;
		Vector2 force;
		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
		public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force) {
			if (mode == ForceMode2D.Impulse) velocity += f / mass; else force += f;
		}
		internal void Step(float dt) {
			if (!isKinematic) velocity = (velocity + (Physics2D.gravity * gravityScale + force / mass) * dt) * (1f / (1f + drag * dt));
			force = Vector2.zero;
			transform.position += (Vector3)(velocity * dt);
			transform.m_LocalEuler.z += angularVelocity * dt;
		}
	}

	// World centre = transform.position + offset; rotation and scale are ignored.
	public class Collider2D : Behaviour {
		public Vector2 offset;
		public bool isTrigger;
		public Vector2 worldCenter { get { return (Vector2)transform.position + offset; } }
		public virtual Bounds bounds { get { return new Bounds(worldCenter, Vector3.zero); } }
		internal static bool Overlap(Collider2D a, Collider2D b) {
			if (a is CircleCollider2D ca && b is CircleCollider2D cb) return (ca.worldCenter - cb.worldCenter).magnitude < ca.radius + cb.radius;
			if (a is CircleCollider2D) { var t = a; a = b; b = t; }
			Bounds ba = a.bounds;
			if (b is CircleCollider2D c) {
				Vector2 p = c.worldCenter, q = new Vector2(Mathf.Clamp(p.x, ba.min.x, ba.max.x), Mathf.Clamp(p.y, ba.min.y, ba.max.y));
				return (p - q).magnitude < c.radius;
			}
			Bounds bb = b.bounds;
			return ba.min.x < bb.max.x && bb.min.x < ba.max.x && ba.min.y < bb.max.y && bb.min.y < ba.max.y;
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;
		public Vector2 center { get { return offset; } set { offset = value; } }
		public override Bounds bounds { get { return new Bounds(worldCenter, size); } }
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
		public override Bounds bounds { get { return new Bounds(worldCenter, Vector2.one * radius * 2); } }
	}

	// ---- rendering, text, animation, audio: kept or recorded only ----
	public class Camera : Behaviour {
		public bool orthographic = true;
		public float orthographicSize = 5;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public static Camera main { get { return (Camera)EngineHost.comps.FirstOrDefault(c => c is Camera cam && cam.isActiveAndEnabled && cam.CompareTag("MainCamera")); } }
		/// <summary>
		/// Always an orthographic mapping, whatever the orthographic field holds, and the camera's
		/// rotation is ignored. For example, on a 1080x1920 screen with size 5 and the camera at
		/// the origin, screen point (1080, 960) maps to x = 0.5 * 2 * 5 * 0.5625 = 2.8125, y = 0.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - .5f) * 2 * orthographicSize * aspect, c.y + (p.y / Screen.height - .5f) * 2 * orthographicSize, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w) {
			Vector3 c = transform.position;
			return new Vector3(((w.x - c.x) / (2 * orthographicSize * aspect) + .5f) * Screen.width, ((w.y - c.y) / (2 * orthographicSize) + .5f) * Screen.height, w.z - c.z);
		}
	}

	public class Renderer : Component {
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material m_Material;
		bool instanced;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material sharedMaterial { get { return m_Material; } set { m_Material = value; instanced = false; } }
		public Material material {
			get {
				// The first read replaces the shared material with a copy, or with a new blank
				// material when there is none. Setting sharedMaterial makes the next read copy
				// again. The copy keeps the source's name, where Unity appends " (Instance)".
				if (!instanced) { m_Material = m_Material ? new Material(m_Material) : new Material((Shader)null); instanced = true; }
				return m_Material;
			}
			set { m_Material = value; instanced = true; }
		}
		public bool isVisible {
			get {
				if (!m_Enabled || !go.activeInHierarchy) return false;
				var cam = Camera.main;
				if (!cam) return true;
				Vector3 s = cam.WorldToScreenPoint(transform.position);
				return s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
			}
		}
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component {
		public string text;
		public Color color = Color.white;
	}

	public class Animator : Behaviour {
		[NonSerialized] public List<string> played = new List<string>();
		public string lastPlayed { get { return played.LastOrDefault(); } }
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { played.Add(stateName); }
	}

	public class AudioClip : Object { }
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public bool loop, mute;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop or Pause is called, because no playback time passes.
		/// Unity clears it when a non-looping clip reaches its end. Volume, mute and loop are kept
		/// but change nothing.
		/// </summary>
		public void Play() { isPlaying = true; if (clip) EngineHost.PlayedSounds.Add(clip.name); }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		/// <summary>
		/// Only records the clip's name. Unity creates a temporary object with an AudioSource at
		/// the position and destroys it when the clip ends.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { if (clip) EngineHost.PlayedSounds.Add(clip.name); }
	}

	public class Shader : Object {
	}

	public class Material : Object {
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; m_Name = source.name; }
	}

	public class Texture : Object {
		internal int w, h;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public class Texture2D : Texture {
		public Texture2D(int width, int height) { w = width; h = height; }
		/// <summary>
		/// The format and mipmap arguments are ignored; only the size is kept.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>
		/// Does nothing, so no screen pixels are read. Apply is empty as well, so a texture built
		/// this way keeps no pixel data.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }
		public void Apply() { }
	}

	public class Sprite : Object {
		public Texture2D texture;
		public Rect rect;
		public Vector2 pivot;
		public float pixelsPerUnit = 100;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) {
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
		}
	}

	public class Font : Object {
	}

	public class TextAsset : Object {
		public byte[] bytes;
		public TextAsset() { }
		public TextAsset(string text) { bytes = System.Text.Encoding.UTF8.GetBytes(text); }
		public string text { get { return new StreamReader(new MemoryStream(bytes), true).ReadToEnd(); } }
	}

	// Reads files under EngineHost.ResourcesFolder (path without extension). TextAsset (and Object) give the file's
	// bytes; GameObject gives an inactive-held named placeholder prefab; other asset types a blank named placeholder.
	public static class Resources {
		public static Object Load(string path) { return EngineHost.Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance) { return EngineHost.Load(path, systemTypeInstance); }
		public static T Load<T>(string path) where T : Object { return EngineHost.Load(path, typeof(T)) as T; }
	}

	// http(s): a real request on a background task; file: reads the file at once.
	public class WWW : IDisposable {
		volatile bool done;
		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
		public bool isDone { get { return done; } }
		/// <summary>
		/// Jumps from 0 to 1 when the request finishes, with no values in between. Unity reports
		/// the download's progress in between.
		/// </summary>
		public float progress { get { return done ? 1 : 0; } }
		public string text { get { return bytes == null ? "" : new StreamReader(new MemoryStream(bytes), true).ReadToEnd(); } }

		public WWW(string url) {
			this.url = url;
			if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) {
				try { bytes = File.ReadAllBytes(new Uri(url).LocalPath); } catch (Exception e) { error = e.Message; }
				done = true;
			} else Task.Run(Fetch);
		}

		async Task Fetch() {
			try {
				using (var client = new HttpClient())
				using (var res = await client.GetAsync(url)) {
					foreach (var h in res.Headers.Concat(res.Content.Headers)) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					responseHeaders["STATUS"] = "HTTP/1.1 " + (int)res.StatusCode + " " + res.ReasonPhrase;
					bytes = await res.Content.ReadAsByteArrayAsync();
					if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			} catch (Exception e) { error = e.Message; }
			done = true;
		}

		// A blank texture of the image's size (PNG header), 8x8 otherwise.
		public Texture2D texture {
			get {
				var b = bytes;
				bool png = b != null && b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
				return png ? new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]) : new Texture2D(8, 8);
			}
		}
		/// <summary>
		/// Does nothing: a running request still finishes on its background task. Unity's Dispose
		/// aborts the download and frees it.
		/// </summary>
		public void Dispose() { }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	// ---- attributes ----
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
		public AddComponentMenu(string menuName, int order) { }
	}
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute {
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}
