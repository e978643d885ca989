// Stand-in for the game engine's player loop: scenes, messages by name, Invoke, coroutines, Destroy and Instantiate.
// The host (example, tests) registers scene builders and calls Engine.Frame to advance one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float time { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal object wait;
		internal float resumeAt;
		internal int steppedFrame;
		internal bool done;
	}

	public class WaitForSeconds { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public class WaitForEndOfFrame { }

	internal class Invocation { internal MonoBehaviour owner; internal string method; internal float due, rate; }

	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static float fixedTime;
		static bool inFrame, loading;
		static string pendingScene;
		internal static string sceneName = "";
		/// <summary>Exceptions thrown by scripts; the engine logs them and goes on, as the real one does.</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		/// <summary>Registers the code that builds a scene, as a scene file would hold it.</summary>
		public static void Register(string scene, Action build) => scenes[scene] = build;

		/// <summary>Builds an object outside the scene, to be copied by Instantiate; it is never updated or found.</summary>
		public static GameObject Prefab(string name, params Type[] types)
		{
			var go = new GameObject(name, types.Where(t => t == typeof(RectTransform)).ToArray()) { prefab = true };
			foreach (var t in types) if (t != typeof(RectTransform)) go.AddComponent(t);
			return go;
		}

		/// <summary>Forgets every object, scene, timer and time value.</summary>
		public static void Reset()
		{
			objects.Clear(); invokes.Clear(); coroutines.Clear(); destroys.Clear(); scenes.Clear(); exceptions.Clear();
			Time.timeScale = 1f; Time.time = Time.unscaledTime = Time.deltaTime = fixedTime = 0f; Time.frameCount = 0;
			sceneName = ""; pendingScene = null; inFrame = loading = false;
			Input.Reset();
		}

		public static void Run(float seconds, float dt = 0.02f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += dt) Frame(dt);
		}

		public static void Frame(float dt = 0.02f)
		{
			inFrame = true;
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.unscaledTime += dt;
			float scaled = dt * Time.timeScale;
			foreach (var b in Behaviours())
				if (!b.started && IsLive(b))
				{
					b.started = true;
					if (Call(b, "Start") is IEnumerator e) StartCoroutine(b, e, null);
				}
			fixedTime += scaled;
			Time.deltaTime = Time.fixedDeltaTime;
			// Every owed fixed step runs here with no cap; Unity limits how much time one frame
			// may catch up through Time.maximumDeltaTime.
			for (; fixedTime >= Time.fixedDeltaTime - 1e-5f; fixedTime -= Time.fixedDeltaTime) Send("FixedUpdate");
			Time.deltaTime = scaled;
			Time.time += scaled;
			Send("Update");
			foreach (var i in invokes.ToList())
			{
				if (i.due > Time.time || !invokes.Contains(i)) continue;
				if (i.rate < 0) invokes.Remove(i); else i.due += Math.Max(i.rate, 1e-4f);
				if (!i.owner.destroyed) Call(i.owner, i.method);
			}
			StepCoroutines(false);
			Send("LateUpdate");
			Send("OnGUI");
			StepCoroutines(true);
			foreach (var d in destroys.ToList())
				if (d.time <= Time.time) { destroys.Remove(d); DestroyNow(d.obj); }
			Input.EndFrame();
			inFrame = false;
			if (pendingScene != null) LoadScene(pendingScene);
		}

		static List<MonoBehaviour> Behaviours() =>
			objects.Where(o => o.live).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		static void Send(string message)
		{
			foreach (var b in Behaviours()) if (IsLive(b)) Call(b, message);
		}

		internal static bool IsLive(Behaviour b) => b.enabled && !b.destroyed && b.gameObject.live;

		internal static object Call(MonoBehaviour target, string name, object arg = null)
		{
			var type = target.GetType();
			if (!methods.TryGetValue((type, name), out var m))
			{
				for (var t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(type, name)] = m;
			}
			if (m == null) return null;
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e)
			{
				exceptions.Add(e.InnerException);
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		internal static void Wake(Component c)
		{
			if (!(c is MonoBehaviour b) || loading) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (IsLive(b)) Call(b, "OnEnable");
		}

		internal static void Switch(MonoBehaviour b, bool on) => Call(b, on ? "OnEnable" : "OnDisable");

		internal static HashSet<MonoBehaviour> LiveBehaviours(GameObject go) =>
			new HashSet<MonoBehaviour>(go.transform.GetComponentsInChildren<MonoBehaviour>(true).Where(b => b.gameObject.live));

		internal static void ChangedActivity(HashSet<MonoBehaviour> before, HashSet<MonoBehaviour> after)
		{
			foreach (var b in before.Where(b => !after.Contains(b)))
			{
				if (b.enabled) Call(b, "OnDisable");
				StopCoroutines(c => c.owner == b);
			}
			foreach (var b in after.Where(b => !before.Contains(b))) Wake(b);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
			invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, rate = rate });

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			var c = new Coroutine { owner = owner, routine = routine, method = method };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(Predicate<Coroutine> which)
		{
			foreach (var c in coroutines.Where(c => which(c))) c.done = true;
			coroutines.RemoveAll(which);
		}

		static void Step(Coroutine c)
		{
			c.steppedFrame = Time.frameCount;
			if (!c.routine.MoveNext()) { c.done = true; coroutines.Remove(c); return; }
			c.wait = c.routine.Current;
			if (c.wait is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
			if (c.wait is IEnumerator inner) c.wait = StartCoroutine(c.owner, inner, null);
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (var c in coroutines.ToList())
			{
				if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) continue;
				bool ready = c.wait switch
				{
					WaitForEndOfFrame _ => endOfFrame,
					WaitForSeconds _ => !endOfFrame && Time.time >= c.resumeAt,
					WWW w => !endOfFrame && w.isDone,
					Coroutine other => other.done,
					_ => !endOfFrame && c.steppedFrame < Time.frameCount,
				};
				if (ready) Step(c);
			}
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj != null) destroys.Add((obj, Time.time + t));
		}

		static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (var c in go.components.ToList()) DestroyNow(c);
				go.transform.parent?.children.Remove(go.transform);
				go.destroyed = go.transform.destroyed = true;
				objects.Remove(go);
				return;
			}
			// Destroying the Transform of an object still alive is silently ignored here; Unity
			// refuses it and logs an error.
			if (obj is Transform && !obj.destroyed && !((Component)obj).gameObject.destroyed) return;
			var comp = (Component)obj;
			if (comp is MonoBehaviour b)
			{
				if (IsLive(b)) Call(b, "OnDisable");
				if (b.awoken) Call(b, "OnDestroy");
				invokes.RemoveAll(i => i.owner == b);
				StopCoroutines(c => c.owner == b);
			}
			comp.gameObject.components.Remove(comp);
			comp.destroyed = true;
		}

		internal static void LoadScene(string name)
		{
			// Outside a frame the scene is replaced at once here, and an unregistered name throws;
			// Unity's LoadScene takes effect in the next frame and only logs an error for a scene
			// it cannot load.
			if (inFrame) { pendingScene = name; return; }
			pendingScene = null;
			foreach (var go in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) DestroyNow(go);
			destroys.RemoveAll(d => d.obj.destroyed);
			sceneName = name;
			loading = true;
			try { scenes[name](); }
			finally { loading = false; }
			foreach (var b in Behaviours()) if (!b.awoken) Wake(b);
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject Copy(GameObject s)
			{
				var g = new GameObject(s.name, s.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]) { tag = s.tag };
				map[s] = g;
				map[s.transform] = g.transform;
				foreach (var c in s.components.Where(c => !(c is Transform)))
				{
					var n = (Component)Activator.CreateInstance(c.GetType());
					n.gameObject = g;
					g.components.Add(n);
					map[c] = n;
				}
				foreach (var child in s.transform.children)
				{
					var cg = Copy(child.gameObject);
					cg.transform.Attach(g.transform);
				}
				if (!s.activeSelf) g.SetActiveInternal(false);
				return g;
			}
			var root = Copy(source);
			foreach (var pair in map) if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			if (position.HasValue) { root.transform.localPosition = position.Value; root.transform.localRotation = rotation.Value; }
			if (root.live) foreach (var b in LiveBehaviours(root)) Wake(b);
			return map[original];
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour fb) ((Behaviour)to).SetEnabledInternal(fb.enabled);
			// Fields of types Unity does not serialize, such as dictionaries or delegates, are
			// copied too, by reference; Unity's Instantiate leaves them as the new object's
			// constructor and initializers set them.
			for (var t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Object).Assembly) && !f.IsInitOnly && !f.IsNotSerialized)
						f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
			// Only arrays get their own copy; a List field or a field holding a serializable class
			// stays shared between original and copy, whereas Unity gives the copy its own.
			if (value is Array a)
			{
				var n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
				return n;
			}
			return value;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name; }

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
		public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
	}
}
