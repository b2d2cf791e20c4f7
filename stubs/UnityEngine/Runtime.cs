// Stand-in for the Unity engine (UnityEngine): time, input, camera, screen, application, player
// prefs, resources, audio, renderers, logging, WWW (read from a folder), yield instructions and the
// Android bridge (no device here: calls are logged and answer defaults, or a handler's instance).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		static float scale = 1f;
		public static float timeScale { get { return scale; } set { scale = value < 0 ? 0 : value; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;

		internal static void BeginFrame(float dt)
		{
			unscaledDeltaTime = dt;
			realtimeSinceStartup += dt;
			deltaTime = dt * scale;
			time += deltaTime;
		}

		internal static void ResetClock()
		{
			time = 0; deltaTime = 0; unscaledDeltaTime = 0; realtimeSinceStartup = 0;
			scale = 1f; fixedDeltaTime = 0.02f;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow
	}

	/// <summary>Input as the host sets it: touches and keys for the next frame. No gamepad here: its
	/// buttons are never down and its axes rest at 0.</summary>
	public static class Input
	{
		static Touch[] current = new Touch[0];
		static Touch[] next = new Touch[0];
		static readonly HashSet<KeyCode> keysDownNext = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

		public static int touchCount { get { return current.Length; } }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return keysUp.Contains(k); }
		/// <summary>
		/// Always false in this stub, unlike Unity, which reports whether the named button from the
		/// input settings went down this frame; GetButtonUp and GetAxis likewise always give false
		/// and 0 here.
		/// </summary>
		public static bool GetButtonDown(string b) { return false; }
		public static bool GetButtonUp(string b) { return false; }
		public static float GetAxis(string a) { return 0f; }

		/// <summary>Host-facing: one touch of the next frame (none after it unless set again).</summary>
		public static void SetTouch(TouchPhase phase, Vector2 position)
		{
			next = new Touch[] { new Touch { phase = phase, position = position } };
		}
		/// <summary>Host-facing: a key pressed on the next frame (released the frame after).</summary>
		public static void PressKey(KeyCode k) { keysDownNext.Add(k); }

		internal static void BeginFrame()
		{
			current = next;
			next = new Touch[0];
			keysUp.Clear(); keysUp.UnionWith(keysDown);
			keysDown.Clear(); keysDown.UnionWith(keysDownNext); keysDownNext.Clear();
			keysUp.ExceptWith(keysDown);
		}

		internal static void Reset()
		{
			current = new Touch[0]; next = new Touch[0];
			keysDownNext.Clear(); keysDown.Clear(); keysUp.Clear();
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;

		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.cameras)
					if (!c.destroyed && c.enabledFlag && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		float Aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// Treats the camera as orthographic and unrotated and adds v.z to its z, unlike Unity,
		/// which also handles perspective and rotation and takes z as distance from the camera;
		/// example: at 1280x720 with size 5, viewport (1, 0.5) lands 0.5*2*5*1.778 ≈ 8.89 right of
		/// the camera.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2f * orthographicSize * Aspect, p.y + (v.y - 0.5f) * 2f * orthographicSize, p.z + v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>
		/// Fixed to Android in this stub, unlike Unity, which reports the platform the player
		/// actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>Host setting: reachable unless the player starts offline.</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>
		/// Only logs and raises a flag here, whereas Unity's Quit shuts a built player down.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static string loadedLevelName { get { return Engine.currentSceneName; } }
	}

	/// <summary>Key-value store; kept in memory, and in a file when the host names one.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		/// <summary>Host-facing: keep the prefs in this file (loaded now, written on each change); null keeps them in memory.</summary>
		public static string FilePath
		{
			get { return file; }
			set
			{
				file = value;
				values.Clear();
				if (file == null || !File.Exists(file)) return;
				foreach (string line in File.ReadAllLines(file))
				{
					string[] p = line.Split('\t');
					if (p.Length != 3) continue;
					string key = Unescape(p[1]), val = Unescape(p[2]);
					if (p[0] == "i") values[key] = int.Parse(val);
					else values[key] = val;
				}
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length) { char c = s[++i]; b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c); }
				else b.Append(s[i]);
			}
			return b.ToString();
		}

		public static void Save()
		{
			if (file == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in values)
			{
				lines.Add((kv.Value is int ? "i" : "s") + "\t" + Escape(kv.Key) + "\t" + Escape(kv.Value.ToString()));
			}
			File.WriteAllLines(file, lines);
		}

		/// <summary>
		/// Each setter and delete rewrites the file at once, unlike Unity, which by default writes
		/// prefs to disk on quit or on an explicit Save.
		/// </summary>
		public static void SetInt(string key, int value) { values[key] = value; Save(); }
		public static void SetString(string key, string value) { values[key] = value ?? ""; Save(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); Save(); }
		public static void DeleteAll() { values.Clear(); Save(); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	/// <summary>A blank placeholder: no art ships.</summary>
	public class Sprite : Object
	{
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(1, 1, 0)); } }
	}

	/// <summary>A silent placeholder: no audio ships.</summary>
	public class AudioClip : Object { }

	public static class Resources
	{
		static string Dir { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		static TextAsset LoadText(string path)
		{
			string f = Path.Combine(Dir, path + ".xml");
			if (!File.Exists(f)) return null;
			TextAsset t = new TextAsset { text = File.ReadAllText(f) };
			t.name = Path.GetFileName(path);
			return t;
		}

		/// <summary>A TextAsset when Resources/&lt;path&gt;.xml exists; otherwise the only other thing a
		/// script loads untyped is audio, so a silent clip named after the path.</summary>
		public static Object Load(string path)
		{
			TextAsset t = LoadText(path);
			if (t != null) return t;
			return new AudioClip { name = path };
		}

		/// <summary>
		/// Types other than TextAsset, Sprite and AudioClip give null, and sprites and clips come
		/// back blank whatever the path, unlike Unity, which loads any asset type and gives null
		/// for a missing one.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(TextAsset)) return LoadText(path) as T;
			if (typeof(T) == typeof(Sprite)) return new Sprite { name = path } as T;
			if (typeof(T) == typeof(AudioClip)) return new AudioClip { name = path } as T;
			return null;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float time;
		[NoCopy] bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = clip != null; time = 0; }
		public void Stop() { playing = false; }
		/// <summary>
		/// Plays nothing and leaves isPlaying as it was, unlike Unity, which plays the clip once.
		/// </summary>
		public void PlayOneShot(AudioClip c) { }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class Material : Object
	{
		public void SetTextureOffset(string propertyName, Vector2 offset) { }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public void Play() { }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Canvas : Behaviour { }

	public class CanvasGroup : Component
	{
		public bool blocksRaycasts = true;
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
		public enum Axis { Horizontal, Vertical }
		/// <summary>
		/// Assumes a centred pivot, unlike Unity, which derives rect from the pivot and anchors.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size;
		}
	}

	public class GUIStyle { }

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Engine.Log("Error: " + message); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction { internal bool done; }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	/// <summary>A web request answered from the replacement server's folder: Engine.WwwFolder/&lt;host&gt;/&lt;path&gt;; empty text when the file is missing.</summary>
	public class WWW : CustomYieldInstruction
	{
		public string text { get; private set; }
		readonly int frameMade;
		/// <summary>A download takes a frame: done from the frame after the one it was made in.</summary>
		public bool isDone { get { return Engine.FrameCount > frameMade; } }
		public override bool keepWaiting { get { return !isDone; } }

		public WWW(string url)
		{
			frameMade = Engine.FrameCount;
			text = "";
			Uri u;
			if (Engine.WwwFolder != null && Uri.TryCreate(url, UriKind.Absolute, out u) && Application.internetReachability != NetworkReachability.NotReachable)
			{
				string f = Path.Combine(Engine.WwwFolder, u.Host, u.AbsolutePath.TrimStart('/'));
				if (File.Exists(f)) text = File.ReadAllText(f);
			}
		}
	}

	/// <summary>No Android device here: every call is logged and answers the type's default, but a
	/// static call that answers an object (a handler's instance) answers one of its class.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public void Dispose() { }
		protected string className;
		public AndroidJavaObject(string className) { this.className = className; }
		public void Call(string methodName, params object[] args) { Debug.Log("AndroidJava " + className + "." + methodName + "(" + string.Join(", ", args) + ")"); }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { Call(methodName, args); return default(ReturnType); }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return typeof(ReturnType) == typeof(AndroidJavaObject) ? (ReturnType)(object)new AndroidJavaObject(className) : default(ReturnType);
		}
		public FieldType GetStatic<FieldType>(string fieldName) { Debug.Log("AndroidJava " + className + "." + fieldName); return default(FieldType); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }
	}
}

namespace UnityEngine.Analytics { internal static class Namespace { } }
namespace UnityEngine.EventSystems { internal static class Namespace { } }
