// Stand-in for Unity's engine (UnityEngine): Screen, SystemInfo, QualitySettings, RenderSettings, SleepTimeout,
// Ping and the Android bridge (Unity 4 shapes). The screen is a 1280x720 window on a 1920x1080 desktop; system
// values are this machine's (there is no graphics device); Ping sends a real echo request in the background.
// The Android bridge is never live off Android: its calls do nothing and return default values.
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Screen
	{
		static readonly Resolution[] s_Modes = { Mode(800, 600), Mode(1024, 768), Mode(1152, 648), Mode(1280, 720), Mode(1366, 768), Mode(1600, 900), Mode(1920, 1080) };

		static Resolution Mode(int w, int h) { return new Resolution { width = w, height = h }; }

		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static bool fullScreen { get; set; }
		public static float dpi { get { return 96f; } }
		public static bool showCursor { get; set; } = true;
		public static int sleepTimeout { get; set; } = -2; // SleepTimeout.SystemSetting
		public static Resolution currentResolution { get { return s_Modes[s_Modes.Length - 1]; } }
		public static Resolution[] resolutions { get { return (Resolution[])s_Modes.Clone(); } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width; Screen.height = height; fullScreen = fullscreen;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

	public static class SystemInfo
	{
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static string processorType { get { return Field("/proc/cpuinfo", "model name") ?? RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int processorCount { get { return System.Environment.ProcessorCount; } }
		public static int systemMemorySize
		{
			get
			{
				string kb = Field("/proc/meminfo", "MemTotal"); // "16305516 kB"
				long v;
				if (kb != null && long.TryParse(kb.Split(' ')[0], out v)) return (int)(v / 1024);
				return (int)(System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
			}
		}
		public static string deviceName { get { return System.Environment.MachineName; } }
		public static string deviceModel { get { return ReadLine("/sys/class/dmi/id/product_name") ?? "PC"; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }

		// No graphics device: Unity's values for the null device.
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static string graphicsDeviceVendor { get { return "Unknown"; } }
		public static string graphicsDeviceVersion { get { return "NULL 1.0 [1.0]"; } }
		public static int graphicsDeviceID { get { return 0; } }
		public static int graphicsDeviceVendorID { get { return 0; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static int graphicsPixelFillrate { get { return -1; } }
		public static int graphicsShaderLevel { get { return 0; } }
		public static bool supportsShadows { get { return false; } }
		public static bool supportsRenderTextures { get { return false; } }
		public static bool supportsImageEffects { get { return false; } }
		public static int supportedRenderTargetCount { get { return 1; } }

		static string ReadLine(string path)
		{
			try { return File.Exists(path) ? File.ReadAllText(path).Trim() : null; } catch (System.Exception) { return null; }
		}

		// The value after "key:" in a "key: value" system file, or null.
		static string Field(string path, string key)
		{
			try
			{
				if (!File.Exists(path)) return null;
				foreach (string line in File.ReadLines(path))
					if (line.StartsWith(key)) return line.Substring(line.IndexOf(':') + 1).Trim();
			}
			catch (System.Exception) { }
			return null;
		}
	}

	public static class QualitySettings
	{
		public static QualityLevel currentLevel { get; set; } = QualityLevel.Good;
	}

	public static class RenderSettings
	{
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
	}

	// One ICMP echo to the address, in the background: isDone turns true when it answers or fails
	// (time is the round trip in milliseconds, -1 on failure or while not done).
	public sealed class Ping
	{
		System.Net.NetworkInformation.Ping m_Ping = new System.Net.NetworkInformation.Ping();
		volatile bool m_Done;
		int m_Time = -1;

		public Ping(string address)
		{
			Task<System.Net.NetworkInformation.PingReply> send;
			try { send = m_Ping.SendPingAsync(address, 3000); }
			catch (System.Exception) { m_Done = true; return; }
			send.ContinueWith(t =>
			{
				if (t.Status == TaskStatus.RanToCompletion && t.Result.Status == System.Net.NetworkInformation.IPStatus.Success)
					m_Time = (int)t.Result.RoundtripTime;
				m_Done = true;
			});
		}

		public bool isDone { get { return m_Done; } }
		public int time { get { return m_Done ? m_Time : -1; } }

		public void DestroyPing()
		{
			try { if (m_Ping != null) m_Ping.Dispose(); } catch (System.Exception) { }
			m_Ping = null;
		}
	}

	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public void Call(string methodName, params object[] args) { }
		// A Java object handed back is a blank handle whose calls do nothing; no Java side ever answers.
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Blank<ReturnType>(); }
		public FieldType GetStatic<FieldType>(string fieldName) { return Blank<FieldType>(); }
		static T Blank<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(typeof(T).Name) : default(T); }
		public void SetStatic<FieldType>(string fieldName, FieldType val) { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
