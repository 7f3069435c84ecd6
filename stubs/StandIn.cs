// A plain stand-in for the Unity engine: the frame loop, timers, coroutines, copies and removal, scenes,
// resources and the host's part (input, quitting, opening addresses). The start example and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class StandIn
	{
		public const float FrameTime = 0.02f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, GameObject> resources = new Dictionary<string, GameObject>();
		internal static int building, buildingAsset, frame;
		internal static string activeScene = "", sceneToLoad;

		internal sealed class Pending
		{
			public readonly MonoBehaviour owner; public readonly string method; public readonly float due;
			public Pending(MonoBehaviour owner, string method, float due) { this.owner = owner; this.method = method; this.due = due; }
		}

		/// <summary>Registers the builder that creates a scene's objects when the scene is loaded.</summary>
		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		/// <summary>Forgets every object, timer, scene, saved key and setting, for a fresh run.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects) g.destroyed = true;
			objects.Clear(); destroys.Clear(); invokes.Clear(); routines.Clear(); scenes.Clear();
			activeScene = ""; sceneToLoad = null; frame = 0; building = buildingAsset = 0;
			Time.time = 0; Time.timeScale = 1; Time.deltaTime = FrameTime;
			PlayerPrefs.DeleteAll(); Input.Clear(); AudioListener.volume = 1;
			Application.productName = ""; Application.quitRequested = false; Application.openedURLs.Clear();
		}

		/// <summary>Loads a scene at once, as the engine does at the end of a frame.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject g in objects.ToList()) DestroyNow(g);
			destroys.Clear();
			activeScene = name;
			Action builder;
			if (scenes.TryGetValue(name, out builder)) Build(builder);
		}

		/// <summary>Creates objects as a scene holds them: every Awake runs after the builder, before any Start.</summary>
		public static void Build(Action builder)
		{
			int first = objects.Count;
			building++;
			try { builder(); } finally { building--; }
			if (building == 0) foreach (GameObject g in objects.Skip(first).ToList()) if (g.activeInHierarchy) AwakeObject(g);
		}

		/// <summary>Turns a built object into an asset (a prefab): out of the scene, copied by Instantiate.</summary>
		public static GameObject MakePrefab(GameObject g)
		{
			g.inScene = false;
			objects.Remove(g);
			foreach (Transform c in g.transform) MakePrefab(c.gameObject);
			return g;
		}

		/// <summary>Runs frames for the given game time.</summary>
		public static void Run(float seconds) { for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Step(); }

		/// <summary>One frame: Start, FixedUpdate, Update, timers and coroutines, LateUpdate, then removals and scene loads.</summary>
		public static void Step()
		{
			frame++;
			// Every frame lasts exactly FrameTime of game time, scaled by timeScale, unlike Unity,
			// where deltaTime follows real elapsed time.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (GameObject g in ActiveObjects()) AwakeObject(g);
			foreach (Behaviour b in Behaviours().Where(b => !b.started)) { b.started = true; Call(b, "Start", null); }
			// FixedUpdate runs exactly once per frame, and not at all while timeScale is 0, unlike
			// Unity, which runs it as many times as the accumulated fixed steps require.
			if (Time.timeScale > 0)
			{
				Time.deltaTime = FrameTime;
				foreach (Behaviour b in Behaviours().Where(b => b.started)) Call(b, "FixedUpdate", null);
				Time.deltaTime = FrameTime * Time.timeScale;
			}
			foreach (Behaviour b in Behaviours().Where(b => b.started)) Call(b, "Update", null);
			foreach (Pending p in invokes.Where(p => p.due <= Time.time).ToList())
				if (invokes.Remove(p) && !p.owner.destroyed) Call(p.owner, p.method, null);
			foreach (Coroutine r in routines.Where(r => r.resumeAt <= Time.time && r.frame < frame).ToList())
				if (routines.Contains(r)) Advance(r);
			foreach (Behaviour b in Behaviours().Where(b => b.started)) Call(b, "LateUpdate", null);
			Input.EndFrame();
			foreach (KeyValuePair<Object, float> d in destroys.Where(d => d.Value <= Time.time).ToList())
			{
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
			if (sceneToLoad != null) { string name = sceneToLoad; sceneToLoad = null; LoadScene(name); }
		}

		internal static IEnumerable<GameObject> ActiveObjects() { return objects.Where(g => g.activeInHierarchy).ToList(); }
		static IEnumerable<Behaviour> Behaviours()
		{
			return ActiveObjects().SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.enabled && !b.destroyed).ToList();
		}

		internal static void Awake(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			Call(c, "Awake", null);
		}
		static void AwakeObject(GameObject g) { foreach (Component c in g.components.ToList()) if (!g.destroyed && g.activeInHierarchy) Awake(c); }
		internal static void AwakeTree(GameObject g)
		{
			if (!g.inScene || building > 0) return;
			AwakeObject(g);
			foreach (Transform c in g.transform) if (c.gameObject.activeInHierarchy) AwakeTree(c.gameObject);
		}
		internal static void StopTreeRoutines(GameObject g)
		{
			routines.RemoveAll(r => r.owner.gameObject == g);
			foreach (Transform c in g.transform) StopTreeRoutines(c.gameObject);
		}

		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		/// <summary>Calls a script's method by name, private ones too, as the engine delivers its messages.</summary>
		internal static void Call(Component c, string name, object value)
		{
			Tuple<Type, string> key = Tuple.Create(c.GetType(), name);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
				methods[key] = m;
			}
			if (m == null) return;
			object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { value };
			object result;
			try { result = m.Invoke(c, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			if (result is IEnumerator && c is MonoBehaviour) StartRoutine((MonoBehaviour)c, (IEnumerator)result);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine r = new Coroutine { owner = owner, routine = routine };
			routines.Add(r);
			Advance(r);
			return r;
		}

		static void Advance(Coroutine r)
		{
			r.frame = frame;
			if (r.owner.destroyed || !r.routine.MoveNext()) { routines.Remove(r); return; }
			// Only WaitForSeconds delays a coroutine; any other yielded value, a nested coroutine
			// or WaitForEndOfFrame included, resumes it in the next frame, unlike Unity, which
			// waits for that instruction.
			WaitForSeconds wait = r.routine.Current as WaitForSeconds;
			r.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				foreach (Transform c in g.transform) DestroyNow(c.gameObject);
				foreach (Component c in g.components.ToList()) DestroyNow(c);
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				objects.Remove(g);
			}
			Component comp = o as Component;
			if (comp != null)
			{
				if (!comp.gameObject.destroyed && !(comp is Transform)) comp.gameObject.components.Remove(comp);
				invokes.RemoveAll(p => p.owner == comp);
				routines.RemoveAll(r => r.owner == comp);
			}
			o.destroyed = true;
		}

		/// <summary>Copies an object's whole hierarchy with its components and field values into the scene.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			Component comp = original as Component;
			GameObject source = comp != null ? comp.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			building++;
			GameObject copy;
			try
			{
				copy = CopyTree(source, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map.ToList())
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			finally { building--; }
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (building == 0) AwakeTree(copy);
			return comp != null ? map[comp] : copy;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			if (!source.activeSelf) copy.SetActive(false);
			map[source] = copy;
			if (source.transform is RectTransform) copy.AddComponent<RectTransform>();
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Skip(1))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform) CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
			return copy;
		}

		static readonly Assembly engine = typeof(StandIn).Assembly;
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (t.Assembly == engine || (f.IsPublic && !f.IsNotSerialized))
						f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
			if (value is Events.UnityEvent) return Activator.CreateInstance(value.GetType()); // each copy gets its own event; listeners added in code are not copied
			Array a = value as Array;
			if (a == null) return value;
			Array copy = (Array)a.Clone();
			for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
			return copy;
		}

		/// <summary>Reads a resource file shipped beside the program: a JSON tree of objects, each with its name, whether it
		/// is active, its components by type name and its children.</summary>
		internal static GameObject LoadResource(string name)
		{
			GameObject asset;
			if (resources.TryGetValue(name, out asset)) return asset;
			// A resource holds only names, component types, children and an active flag; no field
			// values are read, unlike Unity assets, which keep their serialized values.
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", name + ".json");
			if (!File.Exists(path)) return null;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
			{
				buildingAsset++;
				try { asset = ReadObject(doc.RootElement); } finally { buildingAsset--; }
			}
			resources[name] = asset;
			return asset;
		}

		static GameObject ReadObject(JsonElement e)
		{
			GameObject g = new GameObject(e.GetProperty("name").GetString());
			JsonElement part;
			if (e.TryGetProperty("components", out part))
				foreach (JsonElement c in part.EnumerateArray()) g.AddComponent(FindType(c.GetString()));
			if (e.TryGetProperty("children", out part))
				foreach (JsonElement c in part.EnumerateArray()) ReadObject(c).transform.SetParent(g.transform, false);
			if (e.TryGetProperty("active", out part) && !part.GetBoolean()) g.SetActive(false);
			return g;
		}

		static Type FindType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
				.First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = StandIn.FrameTime;
		public static float timeScale = 1;
	}

	public static class Resources
	{
		public static Object Load(string path) { return StandIn.LoadResource(path); }
	}

	/// <summary>The host sets input state; a button pressed this frame reads as down until the frame ends.</summary>
	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition { get; set; }

		public static void SetButton(string name, bool pressed)
		{
			if (pressed && held.Add(name)) down.Add(name);
			if (!pressed && held.Remove(name)) up.Add(name);
		}
		public static void SetAxis(string name, float value) { axes[name] = value; }
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Clear() { held.Clear(); EndFrame(); axes.Clear(); mousePosition = Vector3.zero; }

		public static bool GetButtonDown(string name) { return down.Contains(name); }
		public static bool GetButtonUp(string name) { return up.Contains(name); }
		public static float GetAxisRaw(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
	}

	public static class Application
	{
		public static string productName = "";
		public static bool quitRequested;
		public static readonly List<string> openedURLs = new List<string>();
		/// <summary>
		/// Quit and OpenURL only record the request; nothing exits or opens, unlike Unity.
		/// </summary>
		public static void Quit() { quitRequested = true; }
		public static void OpenURL(string url) { openedURLs.Add(url); }
	}

	public static class Screen
	{
		/// <summary>
		/// Width is fixed at 1280 and follows no window, unlike Unity.
		/// </summary>
		public static int width = 1280;
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static T Get<T>(string key, T absent) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : absent; }
		public static int GetInt(string key) { return Get(key, 0); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static string GetString(string key) { return Get(key, ""); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
		/// <summary>
		/// Save does nothing and values live only in memory until Reset, unlike Unity, which writes
		/// them to disk.
		/// </summary>
		public static void Save() { }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static int sceneCountInBuildSettings { get { return StandIn.scenes.Count; } }
		public static Scene GetActiveScene() { return new Scene { name = StandIn.activeScene }; }
		public static void LoadScene(string sceneName) { StandIn.sceneToLoad = sceneName; }
	}
}
