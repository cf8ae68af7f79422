// Stand-in for the Unity engine (UnityEngine): the player loop that runs a scene's scripts.
// Engine is this stand-in's own entry for host/ and tests: register scene builders, load a scene, run frames,
// feed input. The rest of this file holds the small static parts of UnityEngine the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FixedStep = 0.02f;

		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double time;
			internal float rate;
		}

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly List<Component> components = new List<Component>();
		internal static int version;
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static double now;
		internal static int frame;
		internal static string sceneName;
		internal static string pendingScene;
		static bool loading;

		#region Host entry
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// Unloads the current scene and builds the named one: every active object gets Awake and OnEnable
		// before any Start.
		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToArray())
				DestroyNow(go);
			invokes.Clear();
			coroutines.Clear();
			doomed.Clear();
			Physics.contacts.Clear();
			sceneName = name;
			loading = true;
			scenes[name]();
			loading = false;
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						Activate(c);
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FixedStep); i > 0; i--)
				Step();
		}

		public static void Step()
		{
			frame++;
			Time.deltaTime = FixedStep * Time.timeScale;
			now += Time.deltaTime;
			Each("Start");
			// While timeScale is above zero, every frame runs exactly one FixedUpdate and one
			// physics step of FixedStep; Unity runs as many fixed steps as scaled time has passed,
			// so a lower timeScale gives fewer of them.
			if (Time.deltaTime > 0)
			{
				Each("FixedUpdate");
				Physics.Simulate(FixedStep);
			}
			Each("Update");
			RunInvokes();
			RunCoroutines();
			Each("LateUpdate");
			foreach (Component c in components.ToArray())
				if (!c.destroyed && c.gameObject.activeInHierarchy)
				{
					if (c is Animation)
						((Animation)c).Advance(Time.deltaTime);
					else if (c is AudioSource)
						((AudioSource)c).Advance(FixedStep);
					else if (c is Renderer)
						((Renderer)c).CheckVisibility();
				}
			Input.mouseHeld = false;
			Input.mouseX = 0;
			Input.keyDown = KeyCode.None;
			EndOfFrame();
		}

		public static void Drag(float dx)
		{
			Input.mouseHeld = true;
			Input.mouseX = dx;
		}

		public static void PressKey(KeyCode key) { Input.keyDown = key; }
		#endregion

		#region Messages
		static MethodInfo Find(Type type, string name)
		{
			MethodInfo m;
			if (!methods.TryGetValue((type, name), out m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(type, name)] = m;
			}
			return m;
		}

		// Calls a script's message method by name, private ones included, as Unity does.
		internal static object Send(Component c, string name, object arg = null)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null)
				return null;
			try
			{
				object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (result is IEnumerator && (name == "Start"))
					StartCoroutine((MonoBehaviour)c, (IEnumerator)result, null);
				return result;
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine("Exception in " + c.GetType().Name + "." + name + ": " + e.InnerException);
				return null;
			}
		}

		internal static void SendToObject(GameObject go, string name, object arg)
		{
			if (go.activeInHierarchy)
				go.SendMessage(name, arg);
		}

		static void Each(string message)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed || !b.awoken || !b.isEnabled || !b.gameObject.activeInHierarchy)
					continue;
				if (message == "Start")
				{
					if (!b.started)
					{
						b.started = true;
						Send(b, message);
					}
				}
				else if (b.started)
					Send(b, message);
			}
		}
		#endregion

		#region Life cycle
		internal static void Added(Component c)
		{
			components.Add(c);
			version++;
			if (!loading && c.gameObject.activeInHierarchy)
				Activate(c);
		}

		static void Activate(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.destroyed)
				return;
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (b.isEnabled)
				Send(b, "OnEnable");
		}

		static void Deactivate(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || !b.awoken)
				return;
			coroutines.RemoveAll(r => r.owner == b);
			if (b.isEnabled)
				Send(b, "OnDisable");
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (loading)
				return;
			foreach (Component c in go.components.ToArray())
				if (active)
					Activate(c);
				else
					Deactivate(c);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					ActiveChanged(child.gameObject, active);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour m = b as MonoBehaviour;
			if (loading || m == null || !m.awoken || !b.gameObject.activeInHierarchy)
				return;
			Send(m, b.isEnabled ? "OnEnable" : "OnDisable");
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj)
				doomed.Add(new KeyValuePair<Object, double>(obj, now + t));
		}

		static void EndOfFrame()
		{
			foreach (var d in doomed.ToArray())
				if (d.Value <= now + 1e-6)
				{
					doomed.Remove(d);
					DestroyNow(d.Key);
				}
			if (pendingScene != null)
			{
				string next = pendingScene;
				pendingScene = null;
				LoadScene(next);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				if (c.gameObject.activeInHierarchy)
					Deactivate(c);
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.awoken)
					Send(b, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				components.Remove(c);
				version++;
				invokes.RemoveAll(i => i.owner == c);
				coroutines.RemoveAll(r => r.owner == c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray())
				DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray())
				if (!(c is Transform))
					DestroyNow(c);
			go.transform.SetParent(null, false);
			go.destroyed = true;
			go.transform.destroyed = true;
			objects.Remove(go);
		}

		internal static T[] FindObjectsOfType<T>() where T : Object
		{
			if (typeof(GameObject).IsAssignableFrom(typeof(T)))
				return objects.Where(o => o.activeInHierarchy).OfType<T>().ToArray();
			return components.Where(c => !c.destroyed && c.gameObject.activeInHierarchy).OfType<T>().ToArray();
		}
		#endregion

		#region Instantiate
		// Clones the whole hierarchy with its components, copies their public fields and points references
		// into the original hierarchy at the clone's.
		internal static Object Clone(Object original)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			bool wasLoading = loading;
			loading = true;
			GameObject root = CloneTree(source, map);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = source.transform.position;
			root.transform.localRotation = source.transform.rotation;
			foreach (var pair in map.ToArray())
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			loading = wasLoading;
			if (root.activeInHierarchy)
				ActiveChanged(root, true);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform))
				{
					Component copy = (Component)Activator.CreateInstance(c.GetType());
					go.Attach(copy);
					components.Add(copy);
					version++;
					map[c] = copy;
				}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool own = t.Assembly == typeof(Object).Assembly;
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !(f.IsPublic || own))
						continue;
					object v = f.GetValue(from);
					Object o = v as Object;
					Array a = v as Array;
					// References into the cloned hierarchy are remapped and arrays are copied one
					// level deep, but any other reference value, such as a List or a class
					// instance, is shared with the original; Unity's Instantiate rebuilds
					// serialized lists and serializable classes as separate copies.
					if (o != null && map.ContainsKey(o))
						v = map[o];
					else if (a != null)
					{
						a = (Array)a.Clone();
						for (int i = 0; i < a.Length; i++)
						{
							Object e = a.GetValue(i) as Object;
							if (e != null && map.ContainsKey(e))
								a.SetValue(map[e], i);
						}
						v = a;
					}
					f.SetValue(to, v);
				}
		}
		#endregion

		#region Invoke and coroutines
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, time = now + time, rate = rate });
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
				if (i.time <= now + 1e-6 && invokes.Contains(i))
				{
					if (i.rate < 0)
						invokes.Remove(i);
					else
						i.time += Math.Max(i.rate, FixedStep);
					Send(i.owner, i.method);
				}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			// An inactive owner gets back a Coroutine that never runs, and nothing is logged;
			// Unity logs an error that the coroutine couldn't be started.
			if (routine != null && owner.gameObject.activeInHierarchy)
			{
				coroutines.Add(c);
				Advance(c);
			}
			return c;
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("Exception in coroutine of " + c.owner.GetType().Name + ": " + e);
				more = false;
			}
			if (!more)
			{
				coroutines.Remove(c);
				return;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			// Any yielded value other than WaitForSeconds, including another coroutine, resumes on
			// the next frame; Unity waits for a yielded coroutine to finish.
			c.resumeAt = wait == null ? -1 : now + wait.seconds;
			c.resumeFrame = frame + 1;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (coroutines.Contains(c) && (c.resumeAt < 0 ? frame >= c.resumeFrame : c.resumeAt <= now + 1e-6))
					Advance(c);
		}
		#endregion
	}

	public static class Time
	{
		public static float deltaTime;
		public static float fixedDeltaTime = Engine.FixedStep;
		public static float timeScale = 1;
		public static float time { get { return (float)Engine.now; } }
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	// A desktop player: mouse and keys only, as host/ feeds them.
	public static class Input
	{
		internal static bool mouseHeld;
		internal static float mouseX;
		internal static KeyCode keyDown;

		/// <summary>
		/// Always 0, so touch input never occurs in this stub; on a touch device Unity reports the
		/// touches in progress.
		/// </summary>
		public static int touchCount { get { return 0; } }

		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		/// <summary>
		/// Every axis but "Mouse X" reads 0 here, unlike Unity, where axes such as "Horizontal"
		/// follow their configured keys.
		/// </summary>
		public static float GetAxis(string axisName) { return axisName == "Mouse X" ? mouseX : 0; }
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && keyDown == key; }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
	}

	public enum RuntimePlatform
	{
		OSXPlayer,
		WindowsPlayer,
		IPhonePlayer,
		Android,
		LinuxPlayer
	}

	public static class Application
	{
		/// <summary>
		/// Fixed at LinuxPlayer whatever the host is, while Unity reports the platform the player
		/// actually runs on.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		public static string loadedLevelName { get { return Engine.sceneName; } }

		// The scene is unloaded at the end of the frame, then the named one is built.
		public static void LoadLevel(string name) { Engine.pendingScene = name; }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		/// <summary>
		/// A seed gives System.Random's sequence, not the numbers Unity's generator gives for the
		/// same seed.
		/// </summary>
		public static void InitState(int seed) { random = new System.Random(seed); }
		public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }
	}

	// Kept in memory for the life of the process.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();

		public static void SetString(string key, string value) { values[key] = value; }
		public static string GetString(string key) { string v; return values.TryGetValue(key, out v) ? v : string.Empty; }
		public static void DeleteAll() { values.Clear(); }
		public static void Save() { }
	}

	public static class Resources
	{
		/// <summary>
		/// Has an empty body and returns nothing; Unity's version unloads unreferenced assets and
		/// returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class RenderSettings
	{
		public static bool fog;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Editor drawing: nothing is drawn outside the editor.
	public static class Gizmos
	{
		public static Color color;

		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
