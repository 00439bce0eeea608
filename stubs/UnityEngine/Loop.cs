// Part of the stand-in for the game engine: the scene, the frame loop, coroutines, time and the application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	// The engine's inside: the scene's objects and what the frame loop runs.
	internal static class EngineCore
	{
		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static List<Object> s_assets = new List<Object>();
		internal static List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static List<InvokeItem> s_invokes = new List<InvokeItem>();
		internal static List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
		internal static float s_time;
		internal static int s_frame;
		static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static Dictionary<string, Type> s_types = new Dictionary<string, Type>();

		internal sealed class InvokeItem { public MonoBehaviour target; public string method; public float time, rate; }

		internal static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray()) if (go.transform.m_parent == null) DestroyNow(go);
			foreach (GameObject go in s_objects.ToArray()) DestroyNow(go);
			foreach (Object o in s_assets) o.m_destroyed = true;
			s_objects.Clear(); s_assets.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroys.Clear();
			s_time = 0; s_frame = 0;
		}

		// ---- looking up types and methods by name
		// a class by its name, in the assemblies loaded or in those beside the program (the game's scripts)
		internal static Type FindType(string name)
		{
			Type t;
			if (s_types.TryGetValue(name, out t)) return t;
			t = FindLoaded(name);
			if (t == null)
			{
				foreach (string dll in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
					try { Assembly.LoadFrom(dll); } catch (Exception) { }
				t = FindLoaded(name);
			}
			if (t != null) s_types[name] = t;
			return t;
		}
		static Type FindLoaded(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			return null;
		}
		static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo m;
			if (s_methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == args && !mi.IsGenericMethodDefinition) { m = mi; break; }
			return s_methods[key] = m;
		}
		static object Run(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}
		// calls one of the engine's messages (Awake, Update, ...) if the script has it
		internal static object Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			return m != null ? Run(mb, m, null) : null;
		}
		internal static bool HasMethod(MonoBehaviour mb, string name) { return FindMethod(mb.GetType(), name, 0) != null; }
		// calls a method by name with an argument or none; the result is the method's
		internal static object CallMethod(MonoBehaviour mb, string name, object value, bool log)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 1);
			if (m != null && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
				return Run(mb, m, new object[] { value });
			m = FindMethod(mb.GetType(), name, 0);
			if (m != null) return Run(mb, m, null);
			if (log) Debug.LogError("Coroutine '" + name + "' couldn't be started!");
			return null;
		}
		static bool Receives(MonoBehaviour mb, string name) { return FindMethod(mb.GetType(), name, 1) != null || FindMethod(mb.GetType(), name, 0) != null; }

		// ---- components and their life
		internal static Component AddComponent(GameObject go, Type t)
		{
			if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract)
			{
				Debug.LogError("AddComponent: " + (t == null ? "null" : t.Name) + " is not a component type");
				return null;
			}
			if (t == typeof(Transform)) return go.transform;
			foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0);
			Component c = (Component)Activator.CreateInstance(t, true);
			c.m_gameObject = go;
			go.m_components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && go.m_active && !go.m_isAsset) Awaken(mb);
			return c;
		}
		// while a scene loads, no script wakes: all wake when it is loaded
		static bool s_loading;
		internal static void LoadScene(Action build)
		{
			s_loading = true;
			try { build(); }
			finally { s_loading = false; }
			foreach (GameObject go in s_objects.ToArray())
				if (go.m_active && !go.m_destroyed)
					foreach (Component c in go.m_components.ToArray())
						if (c is MonoBehaviour && !c.m_destroyed) Awaken((MonoBehaviour)c);
		}
		static void Awaken(MonoBehaviour mb)
		{
			if (mb.m_awoken || s_loading) return;
			mb.m_awoken = true;
			Call(mb, "Awake");
			UpdateLive(mb);
		}
		static HashSet<MonoBehaviour> s_enabledInUpdate;
		// a script is live when it is awake, enabled and on an active object: OnEnable and OnDisable mark the changes
		internal static void UpdateLive(MonoBehaviour mb)
		{
			GameObject go = mb.m_gameObject;
			bool live = mb.m_awoken && mb.m_enabled && !mb.m_destroyed && go != null && go.m_active && !go.m_isAsset;
			if (live == mb.m_live) return;
			mb.m_live = live;
			if (live && s_enabledInUpdate != null) s_enabledInUpdate.Add(mb);
			Call(mb, live ? "OnEnable" : "OnDisable");
		}
		internal static void ActiveChanged(GameObject go)
		{
			if (go.m_isAsset || go.m_destroyed) return;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_destroyed) continue;
				if (go.m_active && !mb.m_awoken) Awaken(mb);
				else UpdateLive(mb);
				if (!go.m_active) StopCoroutines(mb, null);
			}
		}
		static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects.ToArray())
				foreach (Component c in go.m_components)
					if (c is MonoBehaviour) l.Add((MonoBehaviour)c);
			return l;
		}

		// ---- destroying
		internal static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			s_destroys.Add(new KeyValuePair<Object, float>(obj, s_time + t));
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				// as the engine: every script of the object and of its children has its OnDisable, and then its
				// OnDestroy, before any of their components is gone
				List<Component> scripts = new List<Component>();
				go.Collect(typeof(MonoBehaviour), true, true, scripts);
				foreach (MonoBehaviour mb in scripts) if (mb.m_live) { mb.m_live = false; Call(mb, "OnDisable"); }
				foreach (MonoBehaviour mb in scripts) if (mb.m_awoken) { mb.m_awoken = false; Call(mb, "OnDestroy"); }
				foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.m_components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				Transform tr = go.transform;
				if (tr.m_parent != null) tr.m_parent.m_children.Remove(tr);
				tr.m_parent = null;
				s_objects.Remove(go);
				tr.m_destroyed = true;
				go.m_destroyed = true;
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null)
				{
					if (mb.m_live) { mb.m_live = false; Call(mb, "OnDisable"); }
					if (mb.m_awoken) Call(mb, "OnDestroy");
					StopCoroutines(mb, null);
					CancelInvoke(mb, null);
				}
				if (comp.m_gameObject != null) comp.m_gameObject.m_components.Remove(comp);
				comp.m_destroyed = true;
				return;
			}
			obj.m_destroyed = true;
			s_assets.Remove(obj);
		}
		// at the end of the frame: what was destroyed in it, and what was to be destroyed by this time
		static void RunDestroys()
		{
			for (int i = 0; i < s_destroys.Count; i++)
			{
				KeyValuePair<Object, float> d = s_destroys[i];
				if (d.Value <= s_time + EngineHost.FrameStep * 0.5f)
				{
					s_destroys.RemoveAt(i--);
					DestroyNow(d.Key);
				}
			}
		}

		// ---- finding
		internal static T[] ToArray<T>(List<T> list, Type type) where T : Object
		{
			Array a = type.IsSubclassOf(typeof(T)) || type == typeof(T) ? Array.CreateInstance(type, list.Count) : new T[list.Count];
			for (int i = 0; i < list.Count; i++) a.SetValue(list[i], i);
			return (T[])a;
		}
		internal static Object[] FindObjects(Type type, bool all)
		{
			List<Object> l = new List<Object>();
			foreach (GameObject go in s_objects)
			{
				if (go.m_destroyed || !(all || go.m_active)) continue;
				if (type.IsInstanceOfType(go)) l.Add(go);
				foreach (Component c in go.m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) l.Add(c);
			}
			foreach (Object o in s_assets) if (type.IsInstanceOfType(o) && !o.m_destroyed) l.Add(o);
			return ToArray(l, typeof(Object).IsAssignableFrom(type) ? type : typeof(Object));
		}
		internal static GameObject FindGameObject(string name)
		{
			if (name == null) return null;
			bool rooted = name.StartsWith("/");
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in s_objects)
			{
				if (!go.m_active || go.m_destroyed || go.name != first || (rooted && go.transform.m_parent != null)) continue;
				if (slash < 0) return go;
				Transform t = go.transform.Find(path.Substring(slash + 1));
				if (t != null && t.gameObject.m_active) return t.gameObject;
			}
			return null;
		}

		// ---- instantiating: the object with its components and children; references inside the copy point at the copy
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject srcGo = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (srcGo == null)
			{
				Object copy = original.CloneShallow();
				copy.m_destroyed = false;
				copy.m_name = original.name + "(Clone)";
				copy.Cloned();
				if (copy is ScriptableObject) s_assets.Add(copy);
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject>();
			GameObject root = CloneTree(srcGo, null, map, made);
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map);
			root.name = srcGo.name + "(Clone)";
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			foreach (GameObject go in made)
				if (go.m_active)
					foreach (Component c in go.m_components.ToArray())
						if (c is MonoBehaviour) Awaken((MonoBehaviour)c);
			return map[original];
		}
		static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject g = new GameObject(src.name);
			made.Add(g);
			g.m_active = src.m_active;
			g.tag = src.tag;
			g.layer = src.layer;
			Transform st = src.transform, gt = g.transform;
			gt.m_localPosition = st.m_localPosition; gt.m_localRotation = st.m_localRotation; gt.m_localScale = st.m_localScale;
			if (parent != null) { gt.m_parent = parent.transform; parent.transform.m_children.Add(gt); }
			map[src] = g; map[st] = gt;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_gameObject = g;
				if (c is Behaviour) ((Behaviour)n).m_enabled = ((Behaviour)c).m_enabled;
				g.m_components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in st.m_children) CloneTree(child.gameObject, g, map, made);
			return g;
		}
		// a script's serialized fields (the public ones), an engine component's whole state
		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (t.Assembly == typeof(Object).Assembly || (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)))
						f.SetValue(dst, Remap(f.GetValue(src), map));
			if (src.GetType().Assembly == typeof(Object).Assembly) dst.Cloned();
		}
		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			Object c;
			if (o != null) return map.TryGetValue(o, out c) ? c : v;
			Array a = v as Array;
			if (a != null && a.Rank == 1 && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				Array n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
				return n;
			}
			return v;
		}

		// ---- messages
		internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_destroyed || !Receives(mb, name)) continue;
				received = true;
				object r = CallMethod(mb, name, value, false);
				if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, name);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
		internal static void BroadcastMessage(GameObject go, string name, object value, SendMessageOptions options)
		{
			List<Component> all = new List<Component>();
			go.Collect(typeof(Transform), true, false, all);
			bool received = false;
			foreach (Component t in all)
				foreach (Component c in t.gameObject.m_components.ToArray())
					if (c is MonoBehaviour && !c.m_destroyed && Receives((MonoBehaviour)c, name)) { received = true; break; }
			foreach (Component t in all) SendMessage(t.gameObject, name, value, SendMessageOptions.DontRequireReceiver);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + name + " has no receiver!");
		}

		// ---- Invoke
		internal static void Invoke(MonoBehaviour mb, string name, float time, float rate)
		{
			s_invokes.Add(new InvokeItem { target = mb, method = name, time = s_time + time, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			s_invokes.RemoveAll(i => i.target == (object)mb && (name == null || i.method == name));
		}
		static void RunInvokes()
		{
			foreach (InvokeItem i in s_invokes.ToArray())
			{
				if (i.target.m_destroyed) { s_invokes.Remove(i); continue; }
				if (i.time > s_time + 1e-4f || !s_invokes.Contains(i)) continue;
				if (i.rate < 0) s_invokes.Remove(i);
				else i.time += Math.Max(i.rate, 1e-3f);
				Call(i.target, i.method);
			}
		}

		// ---- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine();
			c.owner = mb; c.routine = routine; c.methodName = name;
			if (routine == null) { c.done = true; return c; }
			s_coroutines.Add(c);
			Step(c);
			return c;
		}
		internal static void StopCoroutines(MonoBehaviour mb, string name)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
				if (c.owner == (object)mb && (name == null || c.methodName == name)) { c.done = true; s_coroutines.Remove(c); }
		}
		static void Step(Coroutine c)
		{
			c.lastFrame = s_frame;
			c.wait = null;
			while (true)
			{
				bool more;
				try { more = c.routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; }
				if (!more || c.done) { c.done = true; s_coroutines.Remove(c); return; }
				object y = c.routine.Current;
				if (y is IEnumerator) y = StartCoroutine(c.owner, (IEnumerator)y, null);
				Coroutine nested = y as Coroutine;
				if (nested != null && nested.done) continue;
				c.wait = y;
				WaitForSeconds w = y as WaitForSeconds;
				if (w != null) c.resumeAt = s_time + w.m_Seconds;
				return;
			}
		}
		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object w = c.wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is Coroutine) return ((Coroutine)w).done;
			// the rest resume in a later frame at the soonest
			if (c.lastFrame >= s_frame) return false;
			if (w is WaitForSeconds) return s_time >= c.resumeAt - 1e-4f;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return true;
		}
		// until none is ready (a coroutine waiting on one that just ended goes on in the same frame); at the end of the frame, once each
		static void RunCoroutines(bool endOfFrame)
		{
			bool progress = true;
			while (progress)
			{
				progress = false;
				foreach (Coroutine c in s_coroutines.ToArray())
				{
					if (c.done || !s_coroutines.Contains(c)) continue;
					MonoBehaviour mb = c.owner;
					if (mb.m_destroyed || mb.m_gameObject == null || !mb.m_gameObject.m_active) continue;
					if (!Ready(c, endOfFrame)) continue;
					Step(c);
					progress = !endOfFrame;
				}
			}
		}

		// ---- the frame
		internal static void Frame()
		{
			Input.BeginFrame();
			List<MonoBehaviour> scripts = Scripts();
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in scripts)
				{
					if (!mb.m_live || mb.m_started) continue;
					mb.m_started = true;
					any = true;
					object r = Call(mb, "Start");
					if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, "Start");
				}
				if (!any) break;
				scripts = Scripts();
			}
			// a script enabled while the scripts update (even one disabled and enabled again) joins them in the next frame
			s_enabledInUpdate = new HashSet<MonoBehaviour>();
			foreach (MonoBehaviour mb in scripts) if (mb.m_live && mb.m_started && !s_enabledInUpdate.Contains(mb)) Call(mb, "Update");
			s_enabledInUpdate = null;
			RunInvokes();
			RunCoroutines(false);
			foreach (MonoBehaviour mb in Scripts()) if (mb.m_live && mb.m_started) Call(mb, "LateUpdate");
			GUIState.RunFrame(Scripts());
			RunCoroutines(true);
			RunDestroys();
			s_frame++;
			s_time += EngineHost.FrameStep;
		}
		internal static void CallOnGUI(List<MonoBehaviour> scripts)
		{
			foreach (MonoBehaviour mb in scripts)
			{
				if (!mb.m_live || !mb.m_started || mb.m_destroyed || !HasMethod(mb, "OnGUI")) continue;   // as Update: from its Start on
				GUIState.BeginScript(mb);
				Call(mb, "OnGUI");
				GUIState.EndScript(mb);
			}
		}
		internal static void ApplicationQuit()
		{
			foreach (MonoBehaviour mb in Scripts()) if (mb.m_live) Call(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
		}
	}

	public static class Time
	{
		static float s_fixedDeltaTime = 0.02f;
		public static float time { get { return EngineCore.s_time; } }
		/// <summary>
		/// In this stub deltaTime is always the host's fixed FrameStep, so every frame lasts
		/// exactly as long. In Unity it is the measured time of the last frame and changes from
		/// frame to frame.
		/// </summary>
		public static float deltaTime { get { return EngineHost.FrameStep; } }
		/// <summary>
		/// smoothDeltaTime here is the same fixed FrameStep, with no smoothing. Unity gives an
		/// average of recent frame times.
		/// </summary>
		public static float smoothDeltaTime { get { return EngineHost.FrameStep; } }
		/// <summary>
		/// fixedTime here is simply the frame clock, s_time. Unity advances fixedTime in steps of
		/// fixedDeltaTime for the physics loop, so the two can differ within a frame.
		/// </summary>
		public static float fixedTime { get { return EngineCore.s_time; } }
		/// <summary>
		/// Setting fixedDeltaTime in this stub only stores the value. Nothing in the frame loop
		/// reads it, whereas Unity uses it as the physics step.
		/// </summary>
		public static float fixedDeltaTime { get { return s_fixedDeltaTime; } set { s_fixedDeltaTime = value; } }
		/// <summary>
		/// realtimeSinceStartup here is the simulated game time, which grows by FrameStep each
		/// frame. Unity measures real elapsed wall-clock time since startup, whatever the frame
		/// rate.
		/// </summary>
		public static float realtimeSinceStartup { get { return EngineCore.s_time; } }
		public static int frameCount { get { return EngineCore.s_frame; } }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object wait;
		internal float resumeAt;
		internal int lastFrame;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// In this stub every AsyncOperation is finished from the start, with isDone true and
		/// progress 1, because loading happens synchronously. A coroutine that yields one resumes
		/// in the next frame. In Unity both values follow the actual loading.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7 }

	public static class Application
	{
		public static string dataPath { get { return EngineHost.DataPath; } }
		/// <summary>
		/// The platform is fixed at WindowsPlayer here, and isEditor and isPlaying are fixed too.
		/// Unity reports the platform and mode the program actually runs in.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static void Quit() { Debug.Log("Application.Quit"); EngineCore.ApplicationQuit(); }
		/// <summary>
		/// OpenURL here only logs the address. Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
		// a call to the hosting web page's script: the host (EngineHost.PageCalls) plays the page
		public static void ExternalCall(string functionName, params object[] args) { Debug.Log("Application.ExternalCall " + functionName); EngineHost.PageCalls.Add(functionName); }
		// engine scenes are not here: loading one adds nothing, but a map tile's scene (Map_XX_YY) comes as its
		// blank placeholder, the tile's object with a flat terrain (Terrain_XX_YY) at height 0 over its 512 m square
		// and the tile's map attributes on it (none set); the tutorial's tile its stage's floors too
		public static void LoadLevelAdditive(string name)
		{
			System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(name ?? "", @"^Map(.*_(\d+)_(\d+))$");
			if (!m.Success) return;
			GameObject tile = new GameObject(name);
			GameObject ground = new GameObject("Terrain" + m.Groups[1].Value, typeof(Terrain));
			ground.transform.parent = tile.transform;
			ground.transform.position = new Vector3(int.Parse(m.Groups[2].Value) * 512f, 0f, int.Parse(m.Groups[3].Value) * 512f);
			Terrain terrain = (Terrain)ground.GetComponent(typeof(Terrain));
			terrain.terrainData = new TerrainData();
			terrain.terrainData.size = new Vector3(512f, 0f, 512f);
			terrain.terrainData.heightmapWidth = terrain.terrainData.heightmapHeight = 2;	// its heightmap: the square's corners
			// the game's map attributes of the tile (its MapAttributeTable script): one byte a heightmap point, none set
			Component attributes = ground.AddComponent("MapAttributeTable");
			if (attributes != null) attributes.GetType().GetField("attributes").SetValue(attributes, new byte[4]);
			if (name == "Map_00_00")
				foreach (float[] f in TutorialStage)
				{
					GameObject floor = new GameObject("Stage", typeof(Terrain));
					floor.transform.parent = tile.transform;
					floor.transform.position = new Vector3(f[0], f[4], f[1]);
					Terrain stage = (Terrain)floor.GetComponent(typeof(Terrain));
					stage.terrainData = new TerrainData();
					stage.terrainData.size = new Vector3(f[2], 0f, f[3]);
				}
		}
		// the tutorial tile's stage, beyond its square (the scene's own floors are not here): flat ground at each height
		// where the tutorial stands its NPCs and puts the player (x, z, width, length, height), the fight's floor
		// reaching to the level above it, where the next NPCs stand
		static readonly float[][] TutorialStage =
		{
			new float[] { 590, 430, 40, 55, -107 },		// the opening's camera marks below
			new float[] { 595, 430, 65, 65, 0 },		// the opening's marks above
			new float[] { 520, 600, 180, 140, -101 },	// the fight, the player from the opening's end on
			new float[] { 590, 730, 120, 70, -82 },		// the mission givers and their monsters
			new float[] { 555, 715, 45, 35, -92 },		// the portal's level
			new float[] { 550, 940, 50, 55, -133 },		// the lair beyond the portal
			new float[] { 965, 695, 15, 15, -76 },		// the first mark
			new float[] { 900, 675, 15, 40, 11 },		// the last scene's
		};
		/// <summary>
		/// The async load here runs LoadLevelAdditive at once, so its objects exist before the call
		/// returns, and the priority and lateAwakeDelay arguments are ignored. Unity loads in the
		/// background over later frames.
		/// </summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string name, int priority, float lateAwakeDelay) { LoadLevelAdditive(name); return new AsyncOperation(); }
		public static void PreloadAndGarbageCollect() { }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// The context object is ignored in this stub, here and in the other context overloads.
		/// Unity uses it to point the editor at the object the message concerns.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		// the exception and where it was thrown in the game's code (the engine's own frames left out)
		public static void LogException(Exception e)
		{
			Console.WriteLine(e.GetType().Name + ": " + e.Message);
			foreach (string line in (e.StackTrace ?? "").Split('\n'))
				if (!line.Contains(" System.Reflection.") && !line.Contains(" InvokeStub_") && !line.Contains(" UnityEngine.EngineCore.")) Console.WriteLine(line.TrimEnd());
		}
		/// <summary>
		/// Break does nothing here. Unity pauses the editor's play mode.
		/// </summary>
		public static void Break() { }
	}

	public static class Screen
	{
		internal static int s_width = 1024, s_height = 768;
		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }
		/// <summary>
		/// fullScreen and lockCursor only hold the value set, with no effect on any window or
		/// cursor. In Unity, setting fullScreen switches the display mode and lockCursor locks the
		/// mouse.
		/// </summary>
		public static bool fullScreen { get; set; }
		public static bool lockCursor { get; set; }
		public static Resolution currentResolution { get { Resolution r; r.width = s_width; r.height = s_height; r.refreshRate = 60; return r; } }
		/// <summary>
		/// The resolution list here has only the current size, always at 60 Hz. Unity lists every
		/// mode the monitor supports.
		/// </summary>
		public static Resolution[] resolutions { get { return new Resolution[] { currentResolution }; } }
		public static void SetResolution(int width, int height, bool fullscreen) { s_width = width; s_height = height; fullScreen = fullscreen; }
		/// <summary>
		/// The preferred refresh rate is ignored here. SetResolution only records the width, height
		/// and full-screen flag, which Screen.width and height then report.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
	}

	// kept in a file from one run to the next (EngineHost.PrefsPath): read at the start, written by Save and when the
	// application quits; the file holds a JSON object of the ints, the floats and the strings, each by key
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> s_values = new Dictionary<string, object>();
		internal static string s_path;
		internal static void Load()
		{
			s_values.Clear();
			if (s_path == null || !System.IO.File.Exists(s_path)) return;
			JsonObject all = JsonNode.Parse(System.IO.File.ReadAllText(s_path)).AsObject();
			foreach (KeyValuePair<string, JsonNode> p in all["int"].AsObject()) s_values[p.Key] = p.Value.GetValue<int>();
			foreach (KeyValuePair<string, JsonNode> p in all["float"].AsObject()) s_values[p.Key] = p.Value.GetValue<float>();
			foreach (KeyValuePair<string, JsonNode> p in all["string"].AsObject()) s_values[p.Key] = p.Value.GetValue<string>();
		}
		public static void Save()
		{
			if (s_path == null) return;
			JsonObject ints = new JsonObject(), floats = new JsonObject(), strings = new JsonObject();
			foreach (KeyValuePair<string, object> p in s_values)
			{
				if (p.Value is int) ints[p.Key] = (int)p.Value;
				else if (p.Value is float) floats[p.Key] = (float)p.Value;
				else strings[p.Key] = (string)p.Value;
			}
			JsonObject all = new JsonObject { ["int"] = ints, ["float"] = floats, ["string"] = strings };
			System.IO.File.WriteAllText(s_path, all.ToJsonString(new System.Text.Json.JsonSerializerOptions { WriteIndented = true }));
		}
		static T Get<T>(string key, T defaultValue) { object v; return s_values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { s_values[key] = value; }
		public static void SetFloat(string key, float value) { s_values[key] = value; }
		public static void SetString(string key, string value) { s_values[key] = value; }
		public static bool HasKey(string key) { return s_values.ContainsKey(key); }
		public static void DeleteKey(string key) { s_values.Remove(key); }
		public static void DeleteAll() { s_values.Clear(); }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Every SystemInfo value here is fixed except processorCount, which comes from the .NET
		/// runtime. Unity reports the real graphics device, its memory and the system memory, and
		/// the image effects support is always false here.
		/// </summary>
		public static string graphicsDeviceName { get { return "Stand-in renderer"; } }
		public static string graphicsDeviceVersion { get { return "OpenGL 2.0 (stand-in)"; } }
		public static int graphicsMemorySize { get { return 256; } }
		public static int systemMemorySize { get { return 2048; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static bool supportsImageEffects { get { return false; } }
	}

	public enum AnisotropicFiltering { Disable, Enable, ForceEnable }
	public static class QualitySettings
	{
		/// <summary>
		/// These quality settings only keep whatever value is assigned and change no rendering. In
		/// Unity they alter texture filtering, texture resolution and vegetation shading.
		/// </summary>
		public static AnisotropicFiltering anisotropicFiltering { get; set; }
		public static int masterTextureLimit { get; set; }
		public static bool softVegetation { get; set; }
	}
}
