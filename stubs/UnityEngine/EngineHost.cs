// Stands in for the engine's player loop: the scene table, the frame, the scripts' lifecycle and messages, the errors
// it logs. This is the host's API (the player and the tests drive the stand-in through it).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		internal sealed class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public float time, repeat;
		}

		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly Dictionary<int, Action> s_scenes = new Dictionary<int, Action>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> s_invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
		internal static readonly Dictionary<string, Func<string, string>> s_webHosts =
			new Dictionary<string, Func<string, string>>(StringComparer.OrdinalIgnoreCase);
		internal static int s_level, s_pendingLevel = -1;
		static bool s_building;
		static readonly Dictionary<(Type, string, bool), MethodInfo> s_methods = new Dictionary<(Type, string, bool), MethodInfo>();

		public static readonly List<string> Errors = new List<string>();
		public static readonly List<string> OpenedURLs = new List<string>();
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static bool InternetReachable;
		public static bool QuitRequested;
		public static int Frame { get; private set; }

		// The live objects in creation order.
		public static IEnumerable<GameObject> GameObjects { get { return s_objects.ToArray(); } }

		public static void SetScreen(int w, int h)
		{
			Screen.s_width = w;
			Screen.s_height = h;
			Screen.s_orientation = w > h ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
		}

		// The handler gets the whole URL and returns the body; what it throws is the request's error.
		public static void RegisterWebHost(string host, Func<string, string> handler) { s_webHosts[host] = handler; }

		// The name is the scene's, for the host's own use.
		public static void RegisterScene(int index, string name, Action build) { s_scenes[index] = build; }

		// Builds the scene at once (no OnLevelWasLoaded, as for the engine's first scene).
		public static void Start(int scene = 0) { Load(scene, false); }

		public static void Reset()
		{
			foreach (GameObject g in s_objects) {
				g.m_destroyed = true;
				foreach (Component c in g.m_components) c.m_destroyed = true;
			}
			s_objects.Clear();
			s_scenes.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_destroys.Clear();
			s_webHosts.Clear();
			s_level = 0;
			s_pendingLevel = -1;
			s_building = false;
			Errors.Clear();
			OpenedURLs.Clear();
			Platform = RuntimePlatform.Android;
			InternetReachable = QuitRequested = false;
			Frame = 0;
			SetScreen(480, 800);
			Screen.fullScreen = false;
			Screen.showCursor = true;
			Application.targetFrameRate = 0;
			Time.Reset();
			Physics.Reset();
			ResetInput();
			PlayerPrefs.Load();
		}

		public static void RunFrame()
		{
			Input.BeginFrameInternal();
			Frame++;
			Time.Advance();
			foreach (MonoBehaviour s in Scripts())
				if (s && s.enabled && s.m_awoken && !s.m_started && s.m_gameObject.m_active) {
					s.m_started = true;
					Send(s, "Start", null);
				}
			Each("Update");
			foreach (Component c in Components())
				if (c.m_gameObject.m_active && c && (!(c is Behaviour b) || b.enabled))
					try { c.EngineUpdate(); } catch (Exception e) { Error(e); }
			foreach (Coroutine c in s_coroutines.ToArray())
				if (!c.m_done && c.m_owner && c.m_owner.m_gameObject.m_active && c.Due) c.Step();
			s_coroutines.RemoveAll(c => c.m_done || !c.m_owner);
			foreach (Invocation v in s_invokes.ToArray())
				if (!v.owner) s_invokes.Remove(v);
				else if (Time.time >= v.time) {
					if (v.repeat < 0) s_invokes.Remove(v); else v.time += v.repeat;
					if (!Send(v.owner, v.name, null)) Error("Trying to Invoke method: " + v.name + " couldn't be called.");
				}
			Each("LateUpdate");
			Physics.SendTriggers();
			GUI.RunFramePasses(() => Each("OnGUI"));
			for (int i = 0; i < s_destroys.Count; i++)
				if (s_destroys[i].Value <= Time.time) {
					Object o = s_destroys[i].Key;
					s_destroys.RemoveAt(i--);
					DestroyNow(o);
				}
			if (s_pendingLevel >= 0) {
				int level = s_pendingLevel;
				s_pendingLevel = -1;
				Load(level, true);
			}
			Input.EndFrameInternal();
		}

		static void Load(int index, bool unload)
		{
			Action build;
			if (!s_scenes.TryGetValue(index, out build)) {
				Error("Level " + index + " is not in the scene table");
				return;
			}
			if (unload)
				foreach (GameObject g in s_objects.ToArray())
					if (g && g.transform.parent is null && !g.m_keep) DestroyNow(g);
			s_level = index;
			s_building = true;
			try { build(); } catch (Exception e) { Error(e); }
			s_building = false;
			foreach (MonoBehaviour s in Scripts()) Wake(s);
			if (unload)
				foreach (MonoBehaviour s in Scripts())
					if (s && s.m_gameObject.m_active) Send(s, "OnLevelWasLoaded", index);
		}

		// Every component of every object; the walk goes over copies of the lists, so what it calls may add and destroy.
		static IEnumerable<Component> Components()
		{
			foreach (GameObject g in s_objects.ToArray())
				foreach (Component c in g.m_components.ToArray())
					yield return c;
		}

		static IEnumerable<MonoBehaviour> Scripts() { return Components().OfType<MonoBehaviour>(); }

		// Update, LateUpdate or OnGUI on every started, enabled script of every active object.
		static void Each(string method)
		{
			foreach (MonoBehaviour s in Scripts())
				if (s && s.enabled && s.m_started && s.m_gameObject.m_active) Send(s, method, null);
		}

		// Awake once, then OnEnable when enabled; while a scene is being built this waits for the build to end.
		internal static void Wake(MonoBehaviour s)
		{
			if (s_building || !s || !s.m_gameObject.m_active) return;
			if (!s.m_awoken) {
				s.m_awoken = true;
				Send(s, "Awake", null);
			}
			if (s && s.enabled && !s.m_enableSent && s.m_gameObject.m_active) {
				s.m_enableSent = true;
				Send(s, "OnEnable", null);
			}
		}

		internal static void Sleep(MonoBehaviour s)
		{
			if (!s.m_enableSent) return;
			s.m_enableSent = false;
			Send(s, "OnDisable", null);
		}

		// Stops the coroutines of an object's scripts, or of one script (by name, or all).
		internal static void StopCoroutines(GameObject go, MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in s_coroutines)
				if (go is null ? ReferenceEquals(c.m_owner, owner) && (name == null || name == c.m_name) : ReferenceEquals(c.m_owner.m_gameObject, go))
					c.m_done = true;
		}

		static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject g) {
				Transform t = g.transform;
				if (!(t.m_parent is null)) t.m_parent.m_children.Remove(t);
				t.m_parent = null;
				foreach (Transform c in t) DestroyNow(c.gameObject);
				foreach (Component c in g.m_components.ToArray()) DestroyNow(c);
				StopCoroutines(g, null, null);
				g.m_destroyed = t.m_destroyed = true;
				s_objects.Remove(g);
			} else if (o is Component c) {
				if (c is Transform) return;
				if (c is MonoBehaviour s) {
					Sleep(s);
					StopCoroutines(null, s, null);
				}
				c.m_destroyed = true;
				c.m_gameObject.m_components.Remove(c);
			} else o.m_destroyed = true;
		}

		// The method of that name on the script or its base classes (any visibility), preferring one that takes an
		// argument when there is one; null when there is none.
		internal static MethodInfo Method(Type type, string name, bool withArg)
		{
			MethodInfo found;
			if (s_methods.TryGetValue((type, name, withArg), out found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == (withArg ? 1 : 0)))
						found = m;
			return s_methods[(type, name, withArg)] = found;
		}

		// Calls the method if the script has it (without an argument a parameter gets its default); a returned
		// IEnumerator runs as a coroutine. True when the script had it.
		internal static bool Send(MonoBehaviour s, string name, object arg)
		{
			MethodInfo m = Method(s.GetType(), name, arg != null);
			if (m == null) return false;
			try {
				object r = m.Invoke(s, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new object[] { arg }, null);
				if (r is IEnumerator e) s.StartCoroutine(e);
			} catch (Exception e) { Error(e); }
			return true;
		}

		internal static void Error(Exception e)
		{
			string trace = e.StackTrace ?? "";
			int nl = trace.IndexOf('\n');
			Error(e.GetType().Name + ": " + e.Message + " " + (nl < 0 ? trace : trace.Substring(0, nl)).Trim());
		}

		internal static void Error(string message)
		{
			Errors.Add(message);
			Console.Error.WriteLine(message);
		}
	}
}
