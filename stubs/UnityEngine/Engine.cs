// Stand-in for the Unity engine's player loop, time, input, logging, application and resources.
// Engine is what a host calls in place of the Unity player: it runs frames and loads scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> m_objects = new List<GameObject>();
		internal static List<Object> m_toDestroy = new List<Object>();
		internal static string m_levelToLoad;
		static float m_fixedTime;
		static Dictionary<string, MethodInfo> m_methods = new Dictionary<string, MethodInfo>();

		/// <summary>Builds the named scene's objects; set by the host.</summary>
		public static Action<string> sceneBuilder;
		public static bool isQuitting;

		internal static MethodInfo findMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo method;
			if (m_methods.TryGetValue(key, out method)) return method;
			for (Type t = type; t != null && method == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { method = m; break; }
			m_methods[key] = method;
			return method;
		}

		static void call(Component c, string name, object arg = null)
		{
			MethodInfo method = findMethod(c.GetType(), name);
			if (method == null) return;
			try { method.Invoke(c, method.GetParameters().Length == 1 ? new object[] { arg } : null); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}

		static bool isLive(Component c)
		{
			Behaviour b = c as Behaviour;
			return !c.m_destroyed && c.gameObject.activeInHierarchy && (b == null || b.enabled);
		}

		static List<MonoBehaviour> liveScripts()
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in m_objects.ToArray())
				foreach (Component c in go.m_components.ToArray())
					if (c is MonoBehaviour && isLive(c)) scripts.Add((MonoBehaviour)c);
			return scripts;
		}

		/// <summary>Runs one frame of the given length in seconds.</summary>
		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour s in liveScripts())
				if (!s.m_started && isLive(s)) { s.m_started = true; call(s, "Start"); }
			m_fixedTime += Time.deltaTime;
			while (Time.timeScale > 0 && m_fixedTime >= Time.fixedDeltaTime)
			{
				m_fixedTime -= Time.fixedDeltaTime;
				foreach (MonoBehaviour s in liveScripts()) if (s.m_started && isLive(s)) call(s, "FixedUpdate");
				Physics2D.step(Time.fixedDeltaTime);
			}
			foreach (MonoBehaviour s in liveScripts()) if (s.m_started && isLive(s)) call(s, "Update");
			foreach (MonoBehaviour s in liveScripts()) if (s.m_started && isLive(s)) call(s, "LateUpdate");
			foreach (Object o in m_toDestroy.ToArray()) destroyNow(o);
			m_toDestroy.Clear();
			Input.nextFrame();
			if (m_levelToLoad != null)
			{
				string level = m_levelToLoad;
				m_levelToLoad = null;
				Clear();
				Debug.Log("Loading scene " + level);
				if (sceneBuilder != null) sceneBuilder(level);
			}
		}

		/// <summary>Empties the scene; registered assets and statics stay.</summary>
		public static void Clear()
		{
			foreach (GameObject go in m_objects) go.m_destroyed = true;
			m_objects.Clear();
			m_toDestroy.Clear();
			m_fixedTime = 0;
			Physics2D.m_contacts.Clear();
		}

		/// <summary>Calls OnDrawGizmos on the scene's scripts, as the editor's scene view would.</summary>
		public static void DrawGizmos()
		{
			foreach (MonoBehaviour s in liveScripts()) call(s, "OnDrawGizmos");
		}

		internal static void sendToObject(GameObject go, string name, object arg)
		{
			foreach (Component c in go.m_components.ToArray()) if (c is MonoBehaviour && isLive(c)) call(c, name, arg);
		}

		internal static void destroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				c.m_destroyed = true;
				c.gameObject.m_components.Remove(c);
				return;
			}
			if (go.transform.parent != null) go.transform.parent.m_children.Remove(go.transform);
			markDestroyed(go);
		}
		static void markDestroyed(GameObject go)
		{
			go.m_destroyed = true;
			foreach (Component c in go.m_components) c.m_destroyed = true;
			m_objects.Remove(go);
			foreach (Transform child in go.transform) markDestroyed(child.gameObject);
		}

		/// <summary>The scene's live objects, for a host to show.</summary>
		public static GameObject[] objects { get { return m_objects.ToArray(); } }
	}

	public static class Time
	{
		/// <summary>
		/// Inside FixedUpdate this still holds the frame's scaled length, unlike Unity, where
		/// reading deltaTime from FixedUpdate gives fixedDeltaTime.
		/// </summary>
		public static float deltaTime;
		public static float time;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
	}

	public enum KeyCode
	{
		/// <summary>
		/// The members count up from 0, unlike Unity's KeyCode, whose numbers follow character
		/// codes (Backspace is 8), so casting a KeyCode to or from int gives other values.
		/// </summary>
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow
	}

	public static class Input
	{
		static HashSet<KeyCode> m_held = new HashSet<KeyCode>();
		static HashSet<KeyCode> m_down = new HashSet<KeyCode>();

		/// <summary>Set by the host: a key goes down or up.</summary>
		public static void SetKey(KeyCode key, bool isDown)
		{
			if (isDown && m_held.Add(key)) m_down.Add(key);
			if (!isDown) m_held.Remove(key);
		}
		internal static void nextFrame() { m_down.Clear(); }

		public static bool GetKey(KeyCode key) { return m_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return m_down.Contains(key); }
		/// <summary>
		/// Keys give -1, 0 or 1 at once, with no smoothing, and an unknown axis name gives 0. Unity
		/// instead eases keyboard axes toward their target and throws for an axis it does not
		/// define.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			if (axisName == "Horizontal") return axis(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow);
			if (axisName == "Vertical") return axis(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);
			return 0f;
		}
		static float axis(KeyCode plus, KeyCode plus2, KeyCode minus, KeyCode minus2)
		{
			float value = 0f;
			if (GetKey(plus) || GetKey(plus2)) value += 1f;
			if (GetKey(minus) || GetKey(minus2)) value -= 1f;
			return value;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name, bool allowScaling)
		{
			Console.WriteLine("Gizmo " + name + " at " + center);
		}
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 600;
	}

	public static class Application
	{
		static string m_dataPath = "save";

		public static string persistentDataPath
		{
			// This is a settable relative folder that is created whenever it is read, unlike
			// Unity, whose persistentDataPath is read-only and a platform folder.
			get { Directory.CreateDirectory(m_dataPath); return m_dataPath; }
			set { m_dataPath = value; }
		}
		public static void LoadLevel(string name) { Engine.m_levelToLoad = name; }
		/// <summary>
		/// This only prints the address, unlike Unity, which opens it in the platform's browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
		public static void Quit() { Engine.isQuitting = true; }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		static Dictionary<string, Object> m_assets = new Dictionary<string, Object>();

		/// <summary>Set by the host: what a project's Resources folder holds under that path.</summary>
		public static void Register(string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (go != null) makeAsset(go);
			asset.name = asset.name == "" ? Path.GetFileName(path) : asset.name;
			m_assets[path] = asset;
		}
		static void makeAsset(GameObject go)
		{
			go.m_isAsset = true;
			Engine.m_objects.Remove(go);
			foreach (Transform child in go.transform) makeAsset(child.gameObject);
		}

		public static Object Load(string path)
		{
			Object asset;
			if (m_assets.TryGetValue(path, out asset)) return asset;
			foreach (string ext in new string[] { ".xml", ".txt" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file))
				{
					TextAsset text = new TextAsset();
					text.name = Path.GetFileName(path);
					text.text = File.ReadAllText(file);
					return text;
				}
			}
			return null;
		}
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}
}
