// Stands in for the Unity player loop (core half of Host): scenes, frames, messages, coroutines, triggers, destroys, input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Host
	{
		public const float FrameTime = 0.02f;
		public static Action<string> Output = Console.WriteLine;
		public static Func<string, bool> BuildScene;
		public static string[] SceneNames;
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static string srcValue = "";
		public static Vector3 mousePosition;
		public static bool mouseDown;

		internal static bool mouseWasDown;
		internal static HashSet<KeyCode> keysNow = new HashSet<KeyCode>();
		static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
		internal static int loadedLevel, frame;
		internal static double time, unscaled, fixedLag;
		internal static float dt = FrameTime;
		internal static List<GameObject> objects = new List<GameObject>();
		static List<Behaviour> behaviours = new List<Behaviour>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Object> doomed = new List<Object>();
		static Dictionary<long, Collider[]> contacts = new Dictionary<long, Collider[]>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static Dictionary<string, Type> types = new Dictionary<string, Type>();
		static bool building, inFrame;
		static string pendingLoad;

		static Host() { CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; }

		public static void Log(string text) { Output("[" + unscaled.ToString("0.00", CultureInfo.InvariantCulture) + "] " + text); }

		internal static void LogException(Exception e)
		{
			string at = (e.StackTrace ?? "").Split('\n')[0].Trim();
			Log(e.GetType().Name + ": " + e.Message + (at.Length > 0 ? " " + at : ""));
		}

		public static void PressKey(KeyCode k) { keysNext.Add(k); }

		public static void Reset()
		{
			Clear();
			time = unscaled = fixedLag = 0; frame = 0; dt = FrameTime; Time.timeScale = 1;
			mousePosition = Vector3.zero; mouseDown = mouseWasDown = false; keysNow.Clear(); keysNext.Clear();
			loadedLevel = 0;
			Screen.showCursor = true; Screen.lockCursor = false;
			GuiReset();
			Random.Seed(1);
		}

		static void Clear()
		{
			foreach (var g in objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); doomed.Clear(); contacts.Clear(); Physics.ignored.Clear();
			pendingLoad = null;
		}

		public static void LoadScene(string name)
		{
			Clear();
			loadedLevel = Array.IndexOf(SceneNames, name);
			building = true;
			bool ok;
			try { ok = BuildScene != null && BuildScene(name); }
			finally { building = false; }
			if (!ok) Log("Level '" + name + "' couldn't be loaded");
			foreach (var b in behaviours.ToArray()) if (!b.awoken && b.go.activeInHierarchy) Awake(b);
		}

		internal static void RequestLoad(string name) { if (inFrame) pendingLoad = name; else LoadScene(name); }

		public static void Run(float seconds) { for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Step(); }

		public static void Step()
		{
			inFrame = true;
			keysNow = keysNext; keysNext = new HashSet<KeyCode>();
			dt = FrameTime * Time.timeScale;
			for (bool any = true; any;)
			{
				any = false;
				foreach (var b in behaviours.ToArray())
					if (!b.started && b.awoken && b.en && !b.destroyed && b.go.activeInHierarchy) { b.started = any = true; Call(b, "Start", null); }
			}
			for (fixedLag += dt; fixedLag >= FrameTime - 1e-6; fixedLag -= FrameTime) { Send("FixedUpdate"); Triggers(); }
			Send("Update");
			foreach (var c in coroutines.ToArray()) if (c.Ready() && !c.owner.destroyed) c.Resume();
			coroutines.RemoveAll(c => c.done);
			Send("LateUpdate");
			GuiFrameStart();
			// OnGUI runs once per frame here; Unity calls it several times a frame, once for each
			// layout, repaint and input event.
			Send("OnGUI");
			while (doomed.Count > 0) { var d = doomed.ToArray(); doomed.Clear(); foreach (var o in d) Kill(o); }
			objects.RemoveAll(g => g.destroyed); behaviours.RemoveAll(b => b.destroyed);
			foreach (var c in coroutines) if (c.owner.destroyed) c.done = true;
			coroutines.RemoveAll(c => c.done);
			time += dt; unscaled += FrameTime; frame++;
			mouseWasDown = mouseDown; keysNow.Clear();
			inFrame = false;
			if (pendingLoad != null) { string n = pendingLoad; pendingLoad = null; LoadScene(n); }
		}

		// Lines for the start's `show`: the GUI of the last frame (the start lists the renderers itself).
		public static string Show() { return string.Join("\n", GuiLines()); }

		// Messages, found by name whatever their access; a returned IEnumerator runs as a coroutine.
		internal static MethodInfo Method(Type t, string name, int args)
		{
			string key = t.FullName + "/" + name + "/" + args;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (var c = t; m == null && c != null && c != typeof(Behaviour); c = c.BaseType)
				m = c.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
			return methods[key] = m;
		}

		static void Call(Behaviour b, string name, object arg, bool hasArg = false)
		{
			var m = Method(b.GetType(), name, hasArg ? 1 : 0) ?? (hasArg ? Method(b.GetType(), name, 0) : null);
			if (m == null) return;
			try
			{
				object r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
				if (r is IEnumerator && b is MonoBehaviour) StartCoroutine((MonoBehaviour)b, (IEnumerator)r);
			}
			catch (Exception e) { LogException(e); }
		}

		static void Send(string name)
		{
			foreach (var b in behaviours.ToArray())
				if (b.started && b.en && !b.destroyed && b.go.activeInHierarchy) Call(b, name, null);
		}

		internal static void SendMessage(GameObject g, string name)
		{
			if (!g.activeInHierarchy) return;
			// A message that no script on the object has is ignored silently, where Unity's
			// SendMessage by default logs an error for a missing receiver.
			foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour && !c.destroyed) Call((Behaviour)c, name, null);
		}

		/// <summary>
		/// No OnEnable follows Awake and OnDisable is never sent, unlike Unity, which sends
		/// OnEnable to each enabled script right after its Awake.
		/// </summary>
		static void Awake(Behaviour b) { b.awoken = true; Call(b, "Awake", null); }

		internal static void AwakeTree(GameObject g)
		{
			if (building || !g.activeInHierarchy) return;
			foreach (var c in g.comps.ToArray()) if (c is Behaviour && !((Behaviour)c).awoken) Awake((Behaviour)c);
			foreach (var ch in g.transform.children.ToArray()) AwakeTree(ch.go);
		}

		internal static Type FindType(string name)
		{
			Type t;
			if (!types.TryGetValue(name, out t))
				types[name] = t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types)
					.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
			return t;
		}

		static Type[] Types(Assembly a)
		{
			try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); }
		}

		internal static Component Add(GameObject g, Type t)
		{
			if (t == null) { Log("AddComponent: no such class"); return null; }
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = g; g.comps.Add(c);
			if (c is Behaviour) { behaviours.Add((Behaviour)c); if (!building && g.activeInHierarchy) Awake((Behaviour)c); }
			return c;
		}

		internal static void Destroy(Object o) { if (o) doomed.Add(o); }

		static void Kill(Object o)
		{
			if (o.destroyed || o is Transform) return;
			var g = o as GameObject;
			var c = o as Component;
			if (g != null)
			{
				foreach (var ch in g.transform.children.ToArray()) Kill(ch.go);
				foreach (var x in g.comps) x.destroyed = true;
				if (g.transform.parent) g.transform.parent.children.RemoveAll(x => ReferenceEquals(x, g.transform));
			}
			else if (c != null) c.go.comps.RemoveAll(x => ReferenceEquals(x, c));
			// Destroyed objects get no OnDestroy message here, nor do those swept away by Clear on
			// a scene load; Unity sends it to each destroyed script.
			o.destroyed = true;
		}

		internal static Object[] FindAll(Type t)
		{
			var found = new List<Object>();
			foreach (var g in objects)
				if (g.activeInHierarchy)
				{
					if (t.IsInstanceOfType(g)) found.Add(g);
					found.AddRange(g.comps.Where(c => t.IsInstanceOfType(c) && !c.destroyed));
				}
			var a = Array.CreateInstance(t, found.Count);
			for (int i = 0; i < a.Length; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}

		// An array of the asked type, so callers may cast it (Gun[]).
		internal static Component[] Typed(Type t, List<Component> list)
		{
			var a = Array.CreateInstance(typeof(Component).IsAssignableFrom(t) ? t : typeof(Component), list.Count);
			for (int i = 0; i < a.Length; i++) a.SetValue(list[i], i);
			return (Component[])a;
		}

		internal static Camera MainCamera()
		{
			Camera first = null;
			foreach (var g in objects)
				if (g.activeInHierarchy)
					foreach (var c in g.comps)
						if (c is Camera && ((Camera)c).en && !c.destroyed) { if (g.tag == "MainCamera") return (Camera)c; if (first == null) first = (Camera)c; }
			// Without an enabled camera tagged MainCamera this falls back to the first enabled
			// camera, where Unity's Camera.main gives null.
			return first;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			c.Resume();
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner) { foreach (var c in coroutines) if (c.owner == owner) c.done = true; }

		// Instantiate: copies the object with its children and components; fields are copied and references into the
		// original hierarchy point at the copies. A copy of an inactive object (a prefab) is active.
		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<Component[]>();
			GameObject root = Copy(src, null, map, pairs);
			root.name = src.name + "(Clone)";
			root.activeSelf_ = true;
			if (position != null) { root.transform.position = position.Value; root.transform.rotation = rotation; }
			foreach (var p in pairs)
			{
				for (var t = p[0].GetType(); t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(p[1], Remap(f.GetValue(p[0]), map));
				if (p[0] is Behaviour) ((Behaviour)p[1]).en = ((Behaviour)p[0]).en;
			}
			AwakeTree(root);
			return (Object)map[original];
		}

		static GameObject Copy(GameObject s, Transform parent, Dictionary<object, object> map, List<Component[]> pairs)
		{
			var g = new GameObject(s.name) { layer = s.layer, tag = s.tag, activeSelf_ = s.activeSelf_ };
			Transform t = g.transform, st = s.transform;
			map[s] = g; map[st] = t;
			t.par = parent;
			if (parent != null) parent.children.Add(t);
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			foreach (var c in s.comps)
				if (!(c is Transform) && !c.destroyed)
				{
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.go = g; g.comps.Add(n); map[c] = n;
					if (n is Behaviour) behaviours.Add((Behaviour)n);
					pairs.Add(new[] { c, n });
				}
			foreach (var ch in st.children) Copy(ch.go, t, map, pairs);
			return g;
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			object n;
			if (v is Object) return map.TryGetValue(v, out n) ? n : v;
			var a = v as Array;
			// A plain object or a List held in a field is shared by the original and the copy
			// here, where Unity copies serializable classes and lists into the copy.
			if (a == null) return v;
			a = (Array)a.Clone();
			if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
			return a;
		}

		internal static Bounds BoxBounds(Transform t, Vector3 center, Vector3 size)
		{
			var b = new Bounds(t.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(t.TransformPoint(center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f))));
			return b;
		}

		internal static List<Collider> Colliders()
		{
			var list = new List<Collider>();
			foreach (var g in objects)
				if (g.activeInHierarchy)
					foreach (var c in g.comps) if (c is Collider && !c.destroyed) list.Add((Collider)c);
			return list;
		}

		// Overlapping pairs where one is a trigger get OnTriggerEnter / Stay / Exit on both objects.
		static void Triggers()
		{
			var cs = Colliders();
			var bs = cs.Select(c => c.bounds).ToArray();
			var now = new Dictionary<long, Collider[]>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
				{
					// Overlap is judged on world-space bounding boxes, not the collider shapes,
					// and no Rigidbody is needed, where Unity sends trigger messages only when one
					// of the pair has one.
					if (!cs[i].isTrigger && !cs[j].isTrigger || cs[i].go == cs[j].go || !bs[i].Intersects(bs[j])) continue;
					long k = Physics.Key(cs[i], cs[j]);
					if (!Physics.ignored.Contains(k)) now[k] = new[] { cs[i], cs[j] };
				}
			var live = new HashSet<int>(cs.Select(c => c.id));
			foreach (var kv in now) Touch(kv.Value, contacts.ContainsKey(kv.Key) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var kv in contacts)
				if (!now.ContainsKey(kv.Key) && live.Contains(kv.Value[0].id) && live.Contains(kv.Value[1].id) && !Physics.ignored.Contains(kv.Key))
					Touch(kv.Value, "OnTriggerExit");
			contacts = now;
		}

		// Trigger messages go to every script of both objects, enabled or not, as in the engine.
		static void Touch(Collider[] p, string msg)
		{
			for (int i = 0; i < 2; i++)
				foreach (var c in p[i].go.comps.ToArray())
					if (c is MonoBehaviour && !c.destroyed) Call((Behaviour)c, msg, p[1 - i], true);
		}
	}
}
