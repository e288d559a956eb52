// Stand-in for the Unity 4 engine's services (UnityEngine: Time, Debug, Application, PlayerPrefs, Resources, WWW, audio, rendering, GUI, Social), written for this project's host; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeD, realD, levelStart;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 1f / 60;
		public static float time => (float)timeD;
		/// <summary>
		/// A fixed sixtieth of a second scaled by timeScale every frame; Unity measures the actual
		/// frame time.
		/// </summary>
		public static float deltaTime => timeScale / 60f;
		public static float timeSinceLevelLoad => (float)(timeD - levelStart);
		public static int frameCount { get; private set; }
		internal static void Advance() { frameCount++; timeD += deltaTime; realD += 1.0 / 60; }
		internal static void Reset() { timeD = realD = levelStart = 0; frameCount = 0; timeScale = 1; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		internal static void Write(object message, LogType type, string trace = "")
		{
			string s = message?.ToString() ?? "Null";
			Engine.Log.Add(s);
			if (type == LogType.Exception) System.Console.Error.WriteLine(type + ": " + s + "\n" + trace);
			Application.logCallback?.Invoke(s, trace, type);
			Engine.HostLog?.Invoke(s, trace, type);
		}
		public static void Log(object message) => Write(message, LogType.Log);
		/// <summary>
		/// The context object is ignored; Unity uses it to point at that object in the editor
		/// console.
		/// </summary>
		public static void Log(object message, Object context) => Write(message, LogType.Log);
		public static void LogWarning(object message) => Write(message, LogType.Warning);
		public static void LogWarning(object message, Object context) => Write(message, LogType.Warning);
		public static void LogError(object message) => Write(message, LogType.Error);
		public static void LogError(object message, Object context) => Write(message, LogType.Error);
		public static void LogException(Exception e) => Write(e.GetType().Name + ": " + e.Message, LogType.Exception, e.StackTrace);
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown = 42 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback logCallback;
		public static string loadedLevelName { get; internal set; } = "";
		public static int targetFrameRate { get; set; } = -1;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static NetworkReachability internetReachability => Engine.NetworkOff ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
		// The editor project's Assets folder, beside the PlayerPrefs: its Resources start as a copy of the shipped ones; editors write there, Resources.Load reads there.
		public static string dataPath
		{
			get
			{
				string dir = Path.Combine(PlayerPrefs.Folder, "Assets"), shipped = Path.Combine(AppContext.BaseDirectory, "Resources");
				foreach (string f in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
				{
					string to = Path.Combine(dir, "Resources", Path.GetRelativePath(shipped, f));
					Directory.CreateDirectory(Path.GetDirectoryName(to));
					if (!File.Exists(to)) File.Copy(f, to);
				}
				return dir;
			}
		}
		// The player's writable data folder: the PlayerPrefs folder.
		public static string persistentDataPath => Directory.CreateDirectory(PlayerPrefs.Folder).FullName;
		public static void LoadLevel(string name) => Engine.RequestLoad(Engine.FindScene(name), name);
		public static void LoadLevel(int index) => Engine.RequestLoad(Engine.FindScene(index), index.ToString());
		public static AsyncOperation LoadLevelAsync(string name) => Engine.RequestLoad(Engine.FindScene(name), name);
		public static AsyncOperation LoadLevelAsync(int index) => Engine.RequestLoad(Engine.FindScene(index), index.ToString());
		/// <summary>
		/// Only records the URL in Engine.OpenedUrls; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) => Engine.OpenedUrls.Add(url);
		public static void RegisterLogCallback(LogCallback handler) => logCallback = handler;
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> data;
		internal static string Folder => Environment.GetEnvironmentVariable("PLAYERPREFS_DIR") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BurgerGame");
		static string FilePath => Path.Combine(Folder, "playerprefs.json");
		static Dictionary<string, object> Data
		{
			get
			{
				if (data != null) return data;
				data = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
						data[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText().IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && p.Value.TryGetInt32(out int i) ? i : (object)p.Value.GetSingle();
				return data;
			}
		}
		public static int GetInt(string key, int def = 0) => Data.TryGetValue(key, out object v) && v is int i ? i : def;
		public static float GetFloat(string key, float def = 0) => Data.TryGetValue(key, out object v) && v is float f ? f : def;
		public static string GetString(string key, string def = "") => Data.TryGetValue(key, out object v) && v is string s ? s : def;
		public static void SetInt(string key, int value) => Data[key] = value;
		public static void SetFloat(string key, float value) => Data[key] = value;
		public static void SetString(string key, string value) => Data[key] = value;
		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static void DeleteKey(string key) => Data.Remove(key);
		public static void DeleteAll() => Data.Clear();
		public static void Save()
		{
			Directory.CreateDirectory(Folder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data.ToDictionary(p => p.Key, p => p.Value is float f ? (object)((decimal)f + 0.0m) : p.Value), new JsonSerializerOptions { WriteIndented = true }));
		}
	}

	public static class Resources
	{
		public static Object Load(string path) => Load(path, null);
		public static Object Load(string path, Type type)
		{
			if (Engine.prefabs.TryGetValue(path, out Object prefab) && (type == null || type.IsInstanceOfType(prefab))) return prefab;
			if (type == null || type == typeof(TextAsset))
				foreach (string ext in new[] { ".xml", ".txt" })
				{
					string file = Path.Combine(Application.dataPath, "Resources", path + ext);
					if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
				}
			// Where no prefab or text file matches, a concrete Object type still gets a new empty
			// instance named after the path; Unity returns null for a missing asset.
			if (type == null || type == typeof(GameObject) || type == typeof(TextAsset) || !typeof(Object).IsAssignableFrom(type) || type.IsAbstract) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = Path.GetFileName(path);
			return o;
		}
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
	}

	public class TextAsset : Object
	{
		public TextAsset(byte[] bytes) { this.bytes = bytes; }
		public byte[] bytes { get; }
		public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}
	public class Texture2D : Texture
	{
		public Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public sealed class WWW
	{
		readonly int frame = Time.frameCount;
		byte[] data = new byte[0];
		public string url { get; }
		public string error { get; }
		public WWW(string url)
		{
			this.url = url;
			string file = url.StartsWith("file://") ? url.Substring(7) : null;
			if (file != null && File.Exists(file)) data = File.ReadAllBytes(file); else error = "no network";
		}
		public bool isDone => Time.frameCount > frame;
		public string text => Encoding.UTF8.GetString(data);
		/// <summary>
		/// A new 2 by 2 texture each time, ignoring the downloaded bytes; Unity decodes the data as
		/// an image.
		/// </summary>
		public Texture2D texture => new Texture2D();
	}

	public sealed class AudioClip : Object
	{
		public float length { get; set; }
	}

	public sealed class AudioSource : Behaviour
	{
		double start;
		bool playing;
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying => playing && (loop || Time.timeD < start + (clip?.length ?? 0));
		public void Play() { playing = true; start = Time.timeD; }
		public void Stop() => playing = false;
	}

	public sealed class Animator : Behaviour { }

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>
		/// True whenever enabled on an active object; Unity's isVisible means some camera renders
		/// it.
		/// </summary>
		public bool isVisible => enabled && gameObject.activeInHierarchy;
	}

	public class GUIStyleState { public Color textColor = Color.black; }
	public class GUIStyle { public GUIStyleState normal = new GUIStyleState(); }
	public sealed class GUISkin : Object { public GUIStyle label = new GUIStyle(); }
	public sealed class GUILayoutOption { }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public static class GUI
	{
		public static bool enabled = true;
		public static Color color = Color.white;
		public static int depth;
		public static GUISkin skin { get; set; } = new GUISkin();
		internal static bool Click(string text)
		{
			Engine.Gui.Add("[" + text + "]");
			// A button reports a click only when its text equals Engine.GuiClick, which the first
			// such button consumes; Unity reacts to the pointer inside the Rect.
			if (text == null || text != Engine.GuiClick || !enabled) return false;
			Engine.GuiClick = null;
			return true;
		}
		public static bool Button(Rect r, string text) => Click(text);
		public static void Label(Rect r, string text) { if (text != null) Engine.Gui.Add(text); }
		public static void Label(Rect r, Texture image) { }
	}

	public static class GUILayout
	{
		static readonly GUILayoutOption option = new GUILayoutOption();
		public static GUILayoutOption MinHeight(float h) => option;
		public static GUILayoutOption MaxWidth(float w) => option;
		public static bool Button(string text, params GUILayoutOption[] options) => GUI.Click(text);
		public static void Label(string text, params GUILayoutOption[] options) => GUI.Label(default, text);
		/// <summary>
		/// Returns the text unchanged; Unity returns the user's edits.
		/// </summary>
		public static string TextField(string text, params GUILayoutOption[] options) => text;
		public static void Space(float pixels) { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginArea(Rect r) { }
		public static void EndArea() { }
		public static Vector2 BeginScrollView(Vector2 scroll, params GUILayoutOption[] options) => scroll;
		public static void EndScrollView() { }
	}

	public static class Social
	{
		public static readonly List<(string id, double progress)> Reports = new List<(string, double)>();
		/// <summary>
		/// Only appends to Reports and answers success at once; Unity passes the report to the
		/// active social platform.
		/// </summary>
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Reports.Add((achievementID, progress)); callback?.Invoke(true); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
