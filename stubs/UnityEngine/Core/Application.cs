// Stand-in for Unity's engine (UnityEngine): Application, Time (virtual clock), Resources, TextAsset, AssetBundle,
// PlayerPrefs (in memory), Debug and Random.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class Application
	{
		Application() { }
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback s_logCallback;
		internal static string s_loadedLevelName = "";

		public static void RegisterLogCallback(LogCallback handler) { s_logCallback = handler; }
		/// <summary>Web-player JavaScript bridge: the stand-in host page only records the calls (EngineHost.PageCalls).</summary>
		public static void ExternalCall(string functionName, params object[] args) { EngineHost.PageCalls.Add(functionName + "(" + string.Join(", ", args) + ")"); }

		/// <summary>Destroys every object not kept by DontDestroyOnLoad and builds the registered scene (at the end of the frame when called during one).</summary>
		public static void LoadLevel(string name) { EngineHost.RequestLevel(name, null); }
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			EngineHost.RequestLevel(levelName, op);
			return op;
		}
		public static string loadedLevelName { get { return s_loadedLevelName; } }
		public static void Quit() { EngineHost.QuitRequested = true; }

		public static RuntimePlatform platform
		{
			get { return EngineHost.Android ? RuntimePlatform.Android : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
		}
		/// <summary>
		/// Always false here. Unity gives true when the game runs inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string persistentDataPath
		{
			get
			{
				// This is a fixed folder under the system temp directory, created on each read.
				// Unity gives a folder kept per application.
				string dir = Path.Combine(Path.GetTempPath(), "ClientCSharp");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
	}

	/// <summary>Virtual clock: advanced only by EngineHost.Step.</summary>
	public sealed class Time
	{
		Time() { }
		static float s_time, s_deltaTime, s_realtime, s_timeScale = 1f;
		static int s_frameCount;

		public static float time { get { return s_time; } }
		public static float deltaTime { get { return s_deltaTime; } }
		/// <summary>
		/// Advances by the step length passed to EngineHost.Step, not by wall-clock time as in
		/// Unity, and ignores timeScale.
		/// </summary>
		public static float realtimeSinceStartup { get { return s_realtime; } }
		public static int frameCount { get { return s_frameCount; } }
		public static float timeScale { get { return s_timeScale; } set { s_timeScale = Math.Max(0f, value); } }

		internal static void Advance(float dt)
		{
			s_frameCount++;
			s_realtime += dt;
			s_deltaTime = dt * s_timeScale;
			s_time += s_deltaTime;
		}
		internal static void Clear() { s_time = s_deltaTime = s_realtime = 0f; s_timeScale = 1f; s_frameCount = 0; }
	}

	public sealed class Resources
	{
		Resources() { }
		/// <summary>A registered prefab (a hidden template to Instantiate), a TextAsset read from EngineHost.DataRoot, else a blank placeholder (null for a missing TextAsset).</summary>
		public static Object Load(string path) { return EngineHost.LoadAsset(path, null, false); }
		public static Object Load(string path, Type systemTypeInstance) { return EngineHost.LoadAsset(path, systemTypeInstance, false); }
		/// <summary>
		/// Unloads nothing and returns an operation that is already done. Unity frees assets that
		/// are no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_done = true }; }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		string m_text;
		internal TextAsset(string name, byte[] bytes) { this.name = name; m_bytes = bytes; }
		public byte[] bytes { get { return m_bytes; } }
		public string text
		{
			get
			{
				if (m_text == null)
					using (StreamReader r = new StreamReader(new MemoryStream(m_bytes), Encoding.UTF8, true)) m_text = r.ReadToEnd();
				return m_text;
			}
		}
		public override string ToString() { return text; }
	}

	/// <summary>A downloaded bundle: holds no real art, so every name loads a registered prefab or a blank placeholder.</summary>
	public sealed class AssetBundle : Object
	{
		internal AssetBundle(string name) { this.name = name; }
		/// <summary>
		/// True for any name until Unload is called. Unity answers true only when the bundle holds
		/// an asset of that name.
		/// </summary>
		public bool Contains(string name) { return !m_destroyed; }
		public Object Load(string name) { return EngineHost.LoadAsset(name, null, true); }
		public Object Load(string name, Type type) { return EngineHost.LoadAsset(name, type, true); }
		public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; }
	}

	/// <summary>Preferences kept in memory for the process (EngineHost.Reset clears them).</summary>
	public sealed class PlayerPrefs
	{
		PlayerPrefs() { }
		static readonly Dictionary<string, object> s_prefs = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue)
		{
			lock (s_prefs) { object v; return s_prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		}
		static void Set(string key, object value) { lock (s_prefs) s_prefs[key] = value; }

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static bool HasKey(string key) { lock (s_prefs) return s_prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { lock (s_prefs) s_prefs.Remove(key); }
		public static void DeleteAll() { lock (s_prefs) s_prefs.Clear(); }
		/// <summary>
		/// Does nothing, since prefs live only in memory. Unity writes them to disk.
		/// </summary>
		public static void Save() { }
	}

	/// <summary>Log messages go to the registered Application.LogCallback, and to stderr when CLIENT_LOG=1.</summary>
	public sealed class Debug
	{
		Debug() { }
		static readonly bool s_echo = Environment.GetEnvironmentVariable("CLIENT_LOG") == "1";

		public static void Log(object message) { Write(message, "", LogType.Log); }
		public static void LogWarning(object message) { Write(message, "", LogType.Warning); }
		public static void LogError(object message) { Write(message, "", LogType.Error); }
		public static void LogException(Exception exception)
		{
			lock (EngineHost.Exceptions) EngineHost.Exceptions.Add(exception);
			Write(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
		}

		static void Write(object message, string stackTrace, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			if (s_echo) Console.Error.WriteLine("[" + type + "] " + text + (stackTrace.Length > 0 ? "\n" + stackTrace : ""));
			Application.LogCallback cb = Application.s_logCallback;
			if (cb != null)
			{
				try { cb(text, stackTrace, type); } catch { }
			}
		}
	}

	public sealed class Random
	{
		Random() { }
		static System.Random s_rng = new System.Random();
		static int s_seed;

		public static int seed { get { return s_seed; } set { lock (typeof(Random)) { s_seed = value; s_rng = new System.Random(value); } } }
		/// <summary>Between 0 and 1, both included.</summary>
		public static float value { get { lock (typeof(Random)) return (float)(s_rng.Next(0, 16777217) / 16777216.0); } }
		/// <summary>Float in [min, max].</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }
		/// <summary>Int in [min, max); min when max is not above it.</summary>
		public static int Range(int min, int max) { lock (typeof(Random)) return max > min ? s_rng.Next(min, max) : min; }
	}
}
