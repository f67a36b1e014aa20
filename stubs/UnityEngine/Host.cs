// Stand-in for the Unity player loop. Keeps the scene's objects, sends the lifecycle messages by
// name (private ones too), runs coroutines, invokes, triggers and level loads, and gives the host
// program (example/ and tests/) its few entry points: register levels, run frames, set the mouse,
// keys, screen and prefs file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public static class Host {
		internal class Invocation { public MonoBehaviour owner; public string method; public float time, repeat; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly List<(string name, Action build)> levels = new List<(string, Action)>();
		internal static bool loading;
		static int pendingLevel = -1;

		/// <summary>Seconds of game time per frame.</summary>
		public static float FrameTime = 0.02f;
		/// <summary>Every line the game logged and every request made of a device, in order.</summary>
		public static readonly List<string> Output = new List<string>();
		public static bool QuitRequested;
		public static int LoadedLevel { get; private set; } = -1;
		public static string LoadedLevelName { get { return LoadedLevel < 0 ? "" : levels[LoadedLevel].name; } }

		public static void Say(string line) {
			Output.Add(line);
			Console.WriteLine(line);
		}

		public static void RegisterLevel(string name, Action build) { levels.Add((name, build)); }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static void SetMouse(float x, float y, bool pressed) { Input.mousePosition = new Vector3(x, y, 0); Input.pressed = pressed; }
		public static void PressKey(KeyCode key) { Input.pendingKeys.Add(key); }
		public static string PrefsFile { get { return PlayerPrefs.file; } set { PlayerPrefs.Load(value); } }
		public static string ResourcesFolder = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>Builds a level now, as Unity loads a scene: all objects first, then Awake and OnEnable.</summary>
		public static void LoadLevel(int index) {
			foreach (var g in objects.Where(g => !Root(g).dontDestroy).ToList()) DestroyNow(g);
			pendingLevel = -1;
			LoadedLevel = index;
			int first = objects.Count;
			loading = true;
			try { levels[index].build(); } finally { loading = false; }
			Say("Level " + index + " " + levels[index].name + " loaded");
			Awaken(objects.Skip(first).ToList());
		}
		internal static void RequestLevel(int index) { pendingLevel = index; }

		/// <summary>Takes an object tree out of the scene: it and what is built under it get no messages and are not found.</summary>
		public static GameObject MakePrefab(GameObject root) {
			root.isPrefab = true;
			return root;
		}

		/// <summary>Destroys everything, also what survives level loads, and clears pending work.</summary>
		public static void Reset() {
			foreach (var g in objects.ToList()) DestroyNow(g);
			coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear(); touching.Clear(); levels.Clear(); Output.Clear();
			pendingLevel = LoadedLevel = -1;
			Time.time = Time.frameCount = 0;
			QuitRequested = false;
			Input.pressed = Input.wasPressed = false;
		}

		public static void Run(float seconds) { for (float t = 0; t < seconds - 1e-4f; t += FrameTime) Frame(); }

		/// <summary>One frame: Start, FixedUpdate, triggers, Update, invokes (skipped on inactive objects), coroutines, OnGUI, end of frame.</summary>
		public static void Frame() {
			Time.frameCount++;
			// Time and deltaTime advance by the fixed FrameTime each frame, however long the frame
			// really took, whereas Unity measures the real frame time.
			Time.deltaTime = FrameTime;
			Time.time += FrameTime;
			Input.BeginFrame();
			Each(b => { if (!b.started) { b.started = true; Send(b, "Start"); } });
			// FixedUpdate goes out once per frame here, where Unity runs it on its own fixed step,
			// zero or several times a frame; no LateUpdate is sent.
			Each(b => Send(b, "FixedUpdate"));
			Triggers();
			Each(b => Send(b, "Update"));
			foreach (var inv in invokes.Where(i => i.time <= Time.time + 1e-4f).ToList()) {
				if (inv.repeat < 0) invokes.Remove(inv); else inv.time += Math.Max(inv.repeat, FrameTime);
				if (inv.owner && inv.owner.gameObject.Live) Send(inv.owner, inv.method);
			}
			Resume(false);
			GUI.Drawn.Clear();
			Each(b => Send(b, "OnGUI"));
			Resume(true);
			foreach (var o in pendingDestroy.ToList()) DestroyNow(o);
			pendingDestroy.Clear();
			if (pendingLevel >= 0) LoadLevel(pendingLevel);
		}

		/// <summary>
		/// OnApplicationPause arrives only when the host calls Pause, not from a device going to
		/// the background.
		/// </summary>
		public static void Pause(bool paused) { Each(b => Send(b, "OnApplicationPause", paused)); }

		internal static void Register(GameObject g) { objects.Add(g); }
		static GameObject Root(GameObject g) { var t = g.transform; while (!(t.parentT is null)) t = t.parentT; return t.gameObject; }
		internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => g.Live).ToList(); }
		internal static IEnumerable<Component> LiveComponents(Type type) {
			return LiveObjects().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToList();
		}
		static void Each(Action<MonoBehaviour> message) {
			foreach (var b in LiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
				if (b.enabledState && b.awoken && !b.destroyed && b.gameObject.Live) message(b);
		}

		static MethodInfo Method(Type type, string name) {
			if (methods.TryGetValue((type, name), out var found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = found;
		}

		/// <summary>Calls a message by name; an exception is logged and the loop goes on, as in Unity.</summary>
		internal static bool Send(Component c, string name, params object[] args) {
			var m = Method(c.GetType(), name);
			if (m == null || c.destroyed) return false;
			var ps = m.GetParameters();
			try {
				var result = m.Invoke(c, ps.Length == 0 ? null : ps.Select((p, i) => i < args.Length ? args[i] : null).ToArray());
				if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
			} catch (Exception e) {
				Debug.LogError(e is TargetInvocationException t ? t.InnerException : e);
			}
			return true;
		}
		internal static void SendMessage(GameObject g, string name, object value) {
			bool received = false;
			foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) received |= Send(b, name, value);
			if (!received) Debug.LogError("SendMessage " + name + " has no receiver on " + g.name);
		}

		internal static Component AddComponent(GameObject g, Type type, bool messages) {
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = g;
			Serialized(c);
			g.components.Add(c);
			if (messages && c is Behaviour b && g.Live && !loading) Activate(b);
			return c;
		}

		/// <summary>As Unity's serializer: public or [SerializeField] fields of a [Serializable] class are never null, arrays start empty.</summary>
		static void Serialized(object o) {
			foreach (var f in Fields(o.GetType())) {
				Type ft = f.FieldType;
				if (f.GetValue(o) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
				if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft == typeof(string)) f.SetValue(o, "");
				else if (ft.IsClass && ft.IsDefined(typeof(SerializableAttribute)) && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)) {
					var v = ft.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(ft) : RuntimeHelpers.GetUninitializedObject(ft);
					f.SetValue(o, v);
				}
			}
		}
		static IEnumerable<FieldInfo> Fields(Type type) {
			for (Type t = type; t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute))) yield return f;
		}

		static void Activate(Behaviour b) {
			if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
			if (b.enabledState && !b.onEnableCalled && b.gameObject.Live && !b.destroyed) { b.onEnableCalled = true; Send(b, "OnEnable"); }
		}
		/// <summary>Awake and OnEnable for the live behaviours of newly made objects, in creation order.</summary>
		static void Awaken(List<GameObject> made) {
			foreach (var g in made)
				if (g.Live) foreach (var b in g.components.OfType<Behaviour>().ToList()) Activate(b);
		}
		internal static void Enable(Behaviour b) { if (b.gameObject.Live && !loading) Activate(b); }
		internal static void Disable(Behaviour b) {
			if (!b.onEnableCalled) return;
			b.onEnableCalled = false;
			Send(b, "OnDisable");
		}

		/// <summary>Applies an activation change and sends Awake/OnEnable or OnDisable to the objects it turned on or off.</summary>
		internal static void ChangeActive(GameObject root, Action change) {
			var tree = root.transform.SelfAndDescendants().Select(t => t.gameObject).ToList();
			var before = tree.Select(g => g.Live).ToList();
			change();
			if (loading) return;
			for (int i = 0; i < tree.Count; i++) {
				bool now = tree[i].Live;
				if (now == before[i]) continue;
				foreach (var b in tree[i].components.OfType<Behaviour>().ToList()) {
					if (now) Activate(b);
					else {
						Disable(b);
						coroutines.RemoveAll(c => c.owner == b);
					}
				}
			}
		}

		internal static void Destroy(Object o) { if (o && !pendingDestroy.Contains(o)) pendingDestroy.Add(o); }
		static void DestroyNow(Object o) {
			if (!o) return;
			if (o is GameObject g) {
				var tree = g.transform.SelfAndDescendants().ToList();
				foreach (var t in tree)
					foreach (var c in t.gameObject.components.ToList()) DestroyNow(c);
				g.transform.SetParent(null, false);
				foreach (var t in tree) { objects.Remove(t.gameObject); t.gameObject.destroyed = true; }
				return;
			}
			// An asset (a texture, say) has nothing in the scene: it is only gone.
			if (!(o is Component comp)) { o.destroyed = true; return; }
			if (comp is Behaviour b) {
				if (b.gameObject.Live) Disable(b);
				if (b.awoken) Send(b, "OnDestroy");
			}
			coroutines.RemoveAll(c => c.owner == comp);
			invokes.RemoveAll(i => i.owner == comp);
			if (!(comp is Transform)) comp.go.components.Remove(comp);
			comp.destroyed = true;
		}

		/// <summary>Instantiate: clones a whole object tree with its components; references into the tree point into the clone.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			GameObject src = original is Component oc ? oc.gameObject : (GameObject)original;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			foreach (var t in src.transform.SelfAndDescendants()) {
				var g = new GameObject(t.gameObject.objName) { tag = t.gameObject.tag, layer = t.gameObject.layer, activeSelfState = t.gameObject.activeSelfState };
				map[t.gameObject] = g;
				map[t] = g.transform;
				if (t != src.transform && map.TryGetValue(t.parentT, out var p)) g.transform.SetParent((Transform)p, false);
				g.transform.localPosition = t.localPosition;
				g.transform.localRotation = t.localRotation;
				g.transform.localScale = t.localScale;
				foreach (var c in t.gameObject.components.Skip(1)) {
					var copy = AddComponent(g, c.GetType(), false);
					map[c] = copy;
					pairs.Add((c, copy));
				}
			}
			foreach (var (from, to) in pairs) {
				if (from is Behaviour fb) ((Behaviour)to).enabledState = fb.enabledState;
				// All fields but delegates and [NonSerialized] ones are copied, private ones too,
				// where Unity's Instantiate carries over only serialized fields.
				foreach (var f in Fields(from.GetType()))
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(to, Copy(f.GetValue(from), map));
			}
			var root = (GameObject)map[src];
			root.objName += "(Clone)";
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			if (!loading) Awaken(root.transform.SelfAndDescendants().Select(t => t.gameObject).ToList());
			return (Object)map[original];
		}
		static object Copy(object value, Dictionary<object, object> map) {
			if (value == null) return null;
			if (map.TryGetValue(value, out var mapped)) return mapped;
			if (value is Object) return value;
			if (value is Array a) {
				var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType) {
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list) copy.Add(Copy(item, map));
				return copy;
			}
			Type type = value.GetType();
			// An instance of a class without [Serializable] is shared by original and clone;
			// Unity's serializer would not carry it over at all.
			if (!type.IsClass || type == typeof(string) || !type.IsDefined(typeof(SerializableAttribute))) return value;
			var clone = RuntimeHelpers.GetUninitializedObject(type);
			map[value] = clone;
			foreach (var f in Fields(type)) f.SetValue(clone, Copy(f.GetValue(value), map));
			return clone;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (!owner.gameObject.Live) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		/// <summary>Resumes the coroutines whose wait is over: the frame loop's pass, or the end-of-frame pass.</summary>
		static void Resume(bool endOfFrame) {
			foreach (var co in coroutines.ToList()) {
				if (co.done || !coroutines.Contains(co)) continue;
				object w = co.wait;
				bool ready = endOfFrame ? w is WaitForEndOfFrame
					: w is WaitForSeconds s ? Time.time >= s.until - 1e-4f
					: w is Coroutine inner ? inner.done
					: !(w is WaitForEndOfFrame) && Time.frameCount > co.frame;
				if (!ready) continue;
				Step(co);
				if (co.done) coroutines.Remove(co);
			}
		}
		static void Step(Coroutine co) {
			while (co.stack.Count > 0) {
				var top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); } catch (Exception e) { Debug.LogError(e); co.stack.Clear(); break; }
				if (!more) { co.stack.Pop(); continue; }
				object w = top.Current;
				if (w is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (w is WaitForSeconds s) s.until = Time.time + s.seconds;
				co.wait = w;
				co.frame = Time.frameCount;
				return;
			}
			co.done = true;
		}

		/// <summary>Trigger messages between overlapping 3D colliders, one of them a trigger.</summary>
		static void Triggers() {
			// Unlike Unity, neither collider needs a Rigidbody; boxes also ignore rotation, and
			// OnTriggerStay is never sent.
			var live = LiveComponents(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
					if ((live[i].isTrigger || live[j].isTrigger) && live[i].Overlaps(live[j])) now.Add((live[i], live[j]));
			foreach (var (a, b) in now.Except(touching)) { TriggerMessage(a, b, "OnTriggerEnter"); TriggerMessage(b, a, "OnTriggerEnter"); }
			foreach (var (a, b) in touching.Except(now))
				if (a && b) { TriggerMessage(a, b, "OnTriggerExit"); TriggerMessage(b, a, "OnTriggerExit"); }
			touching = now;
		}
		static void TriggerMessage(Collider self, Collider other, string name) {
			foreach (var b in self.gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabledState).ToList()) Send(b, name, other);
		}

		/// <summary>The nearest live 3D collider under a screen point, as a touch ray would hit it.</summary>
		internal static Collider Pick(Vector3 screen) {
			var cam = Camera.main;
			if (cam == null) return null;
			Vector3 p = cam.ScreenToWorldPoint(screen);
			return LiveComponents(typeof(Collider)).Cast<Collider>()
				.Where(c => c.enabled && c.ContainsXY(p)).OrderBy(c => c.transform.position.z).FirstOrDefault();
		}
	}

	public class YieldInstruction {}
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int frame;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds, until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction {}

	public static class Time {
		public static float deltaTime { get; internal set; } = 0.02f;
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Screen {
		/// <summary>
		/// The screen is 480 by 800 pixels until the host calls SetScreen, whatever display is
		/// present.
		/// </summary>
		public static int width { get; internal set; } = 480;
		public static int height { get; internal set; } = 800;
	}

	/// <summary>The mouse and keys as the host sets them; presses and releases count in the next frame.</summary>
	public static class Input {
		internal static bool pressed, wasPressed, down, up;
		internal static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		internal static void BeginFrame() {
			down = pressed && !wasPressed;
			up = !pressed && wasPressed;
			wasPressed = pressed;
			keysDown = pendingKeys;
			pendingKeys = new HashSet<KeyCode>();
		}
		/// <summary>
		/// Only the left button (0) exists here; any other button always reads false, where Unity
		/// reports the right and middle buttons too.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetMouseButton(int button) { return button == 0 && pressed; }
		/// <summary>
		/// A key reads as down only in the frame after PressKey; no key is ever held across frames.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	public static class Debug {
		public static void Log(object message) { Host.Say(message + ""); }
		public static void LogWarning(object message) { Host.Say("Warning: " + message); }
		public static void LogError(object message) { Host.Say("Error: " + message); }
	}

	/// <summary>Device requests are printed and recorded in Host.Output.</summary>
	public static class Application {
		/// <summary>
		/// Always false, unlike Unity, which answers true when the game runs in the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static NetworkReachability internetReachability { get { return Host.Reachability; } }
		public static int loadedLevel { get { return Host.LoadedLevel; } }
		public static string loadedLevelName { get { return Host.LoadedLevelName; } }
		public static void LoadLevel(int index) { Host.RequestLevel(index); }
		/// <summary>
		/// No browser opens: the URL is only printed and recorded.
		/// </summary>
		public static void OpenURL(string url) { Host.Say("OpenURL " + url); }
		/// <summary>
		/// Only sets QuitRequested: frames keep running for as long as the host calls Frame.
		/// </summary>
		public static void Quit() { Host.Say("Quit"); Host.QuitRequested = true; }
	}
}
