/*
 * Gates Android startup on an app-version check and a resource package check, and shows a status
 * window until both pass. Awake gets the Java plugin and starts StartLoadFile, which posts the
 * version to a server and, if the server accepts it, asks the plugin to validate the package. The
 * plugin's results arrive through the string-argument handlers, which change only the shared
 * static m_state (and the progress text). OnGUI redraws the window from that state every frame.
 * Reaching estatePass hides the window, and resCheckOK records whether startup may continue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CheckDataResPack : MonoBehaviour
{
	/// <summary>
	/// Each value selects one message and button set in DrawWindow; estatePass is the one state
	/// OnGUI draws nothing for.
	/// </summary>
	private enum LoadState
	{
		eStateInit = 1,
		eStateQuering,
		eStateDownloading,
		eStateCheckLocalFile,
		eStateDLPauseNeedWIFI,
		eStateDLNoStorage,
		eStateFailed,
		eStateMountFailed,
		eStateWarnLessMemory,
		eStateInvalidAPP,
		eStateServerNotReachable,

		estatePass,

		eStateCount,
	}
	/// <summary>
	/// Java-side plugin instance set in Awake; it stays null off Android, which onExitApp and the
	/// wifi button check for.
	/// </summary>
	public static AndroidJavaObject _plugin = null;
	/// <summary>
	/// Static, so every instance shares the check state and the static onMountFailed can set it.
	/// </summary>
	private static LoadState m_state = LoadState.eStateInit;
	private static string API1 = "http://update-check.example/version.php";
	private static string APPURL = "market://details?id=com.example.app&target=market";

	private static string m_versionCode;
	/// <summary>
	/// Read lazily from the version text resource; if that resource is missing, the value stays
	/// empty and the load is retried on each read.
	/// </summary>
	public static string VERSION_CODE
	{
		get
		{
			if (string.IsNullOrEmpty(m_versionCode))
			{
				loadVerCode();
			}
			return m_versionCode;
		}
	}

	private Rect windowRect_;
	private static Dictionary<string, int> gm;
	private string loadSpeed = string.Empty;
	private string loadTotal = string.Empty;
	private string loadTimeLeft = string.Empty;
	private int screenWidth = Screen.width;
	private int screenHeight = Screen.height;
	private float fWidth_ = 260f;
	private float fHeight_ = 50f;
	/// <summary>
	/// Becomes true only when the package path arrives with enough memory, or when the player
	/// chooses Play on the memory warning.
	/// </summary>
	public static bool resCheckOK = false;
	public static string resPath = string.Empty;

	public static string resMountPath = string.Empty;

	private static void loadVerCode()
	{
		TextAsset data = (TextAsset)Resources.Load("version", typeof(TextAsset));
		if (data != null)
		{
			m_versionCode = data.text;
		}
	}

	/// <summary>
	/// Android only: other platforms return here and never start the check.
	/// </summary>
	void Awake()
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		
		// Keeps the screen awake while the check and any download run.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		resCheckOK = false;
		AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		_plugin = activity.CallStatic<AndroidJavaObject>("getInstance");
		
		// If the plugin reports that a download has already started, the version check is not
		// started here, and the plugin's callbacks drive the state instead.
		bool downloadStarted = _plugin.GetStatic<bool>("DownloadStarted");
		if (!downloadStarted)
		{
			StartCoroutine(StartLoadFile());
		}

		windowRect_ = new Rect();
		
		// Centers the window horizontally and places it 65% down the free height; on an 800x480
		// screen, x = (800-260)*0.5 = 270 and y = (480-50)*0.65 = 279.5.
		windowRect_.x = (screenWidth - fWidth_) * 0.5f;
		windowRect_.y = (screenHeight - fHeight_) * 0.65f;
		windowRect_.width = fWidth_;
		windowRect_.height = fHeight_;
	}
	
	private IEnumerator StartLoadFile()
	{
		// A restart requested while the check is still at this state returns at once, so retries
		// from onDownloadStateChange rerun only after some callback has moved the state.
		if (m_state == LoadState.eStateCheckLocalFile)
		{
			yield break;
		}
		
		m_state = LoadState.eStateCheckLocalFile;

		yield return 0;
		
		//setting up a post form (first POST request)
		WWWForm formPostProfile = new WWWForm();
		formPostProfile.AddField("Ver", VERSION_CODE);
		LogManager.Log_Debug(string.Format("App version: {0}", VERSION_CODE));

		//request 1
		WWW wwwPostQuest = new WWW(API1 ,formPostProfile);
		yield return wwwPostQuest;
		// Any request error ends the check as server not reachable, after logging the response
		// text, headers and URL.
		if (wwwPostQuest.error != null)
		{
			LogManager.Log_Error("Version check error: " + wwwPostQuest.error);
			LogManager.Log_Error("Http response: " + wwwPostQuest.text);
			foreach (KeyValuePair<string, string> entry in wwwPostQuest.responseHeaders)
			{
				LogManager.Log_Error("Http header:" + entry.Key + " Http value:" + entry.Value);
			}
			LogManager.Log_Error("Http URL :" + wwwPostQuest.url);
			m_state = LoadState.eStateServerNotReachable;
		}
		else
		{
			string desc = wwwPostQuest.text;
			LogManager.Log_Debug("desc: " + desc);
			
			// A reply of true, in any letter case, leaves the state at eStateCheckLocalFile, which
			// lets the package validation below proceed; false or any other reply marks the app as
			// outdated.
			if (desc.Equals("true", System.StringComparison.CurrentCultureIgnoreCase))
			{
			}
			else if (desc.Equals("false", System.StringComparison.CurrentCultureIgnoreCase))
			{
				m_state = LoadState.eStateInvalidAPP;
			}
			else
			{
				LogManager.Log_Error("App version check failure: " + desc);
				m_state = LoadState.eStateInvalidAPP;
			}
		}
		wwwPostQuest.Dispose();
		wwwPostQuest = null;

		// Only an accepted version reaches the plugin's validation call; every other outcome has
		// already set a state that DrawWindow shows.
		if (m_state != LoadState.eStateCheckLocalFile)
		{
			yield break;
		}

		_plugin.Call("StartXAPKVelidate");
	}
	
	private void onDownloadStart(string para)
	{
		m_state = LoadState.eStateInit;
	}

	/// <summary>
	/// Sets the downloading state. When the text splits on the separator into exactly three
	/// non-empty parts, they become speed, time left and total; any other shape keeps the previous
	/// text.
	/// </summary>
	private void onDownloadProgress(string para)
	{
		m_state = LoadState.eStateDownloading;
		string[] args = para.Split(new string[]{"~~~~~--~~~~~"}, System.StringSplitOptions.RemoveEmptyEntries);
		if (args.Length == 3)
		{
			loadSpeed = args[0];
			loadTimeLeft = args[1];
			loadTotal = args[2];
		}
	}
	
	/// <summary>
	/// Maps the plugin's numeric codes, passed as strings, onto check states. Codes in the two
	/// logged groups and 5 rerun StartLoadFile, and any code not listed counts as failed.
	/// </summary>
	private void onDownloadStateChange(string para)
	{
		switch (para)
		{
		case "2":
		case "3":
			m_state = LoadState.eStateQuering;
			break;
		case "18":
		case "15":
			LogManager.Log_Error("FAILED_UNLICENSED");
			StartCoroutine(StartLoadFile());
			break;
		case "19":
		case "16":
			LogManager.Log_Error("FAILED_FETCHING");
			StartCoroutine(StartLoadFile());
			break;
		case "9":
		case "8":
			m_state = LoadState.eStateDLPauseNeedWIFI;
			break;
		case "14":
			m_state = LoadState.eStateDLNoStorage;
			break;
		case "5":
			StartCoroutine(StartLoadFile());
			break;
		default:
			m_state = LoadState.eStateFailed;
			break;
		}
	}
	
	private void onPreValidate(string para)
	{
	}
	
	private void onPostValidate(string para)
	{
	}
	
	/// <summary>
	/// Records the mount path and passes only with at least 900 MB of system memory: 1024 passes,
	/// while 768 shows the memory warning instead.
	/// </summary>
	private void onOBBPath(string para)
	{
		resMountPath = para;
		if (SystemInfo.systemMemorySize >= 900)
		{
			resCheckOK = true;
			m_state = LoadState.estatePass;
		}
		else
		{
			m_state = LoadState.eStateWarnLessMemory;
		}
	}

	private void onPatchOBBPath(string para)
	{
	}
	
	private void onMountFailed(string para)
	{
		LogManager.Log_Error("mount failed");
		m_state = LoadState.eStateMountFailed;
	}
	
	/// <summary>
	/// Parameterless static form, so code without an instance can report a mount failure; it sets
	/// the same state as the handler above.
	/// </summary>
	public static void onMountFailed()
	{
		LogManager.Log_Error("mount version failed");
		m_state = LoadState.eStateMountFailed;
	}

	/// <summary>
	/// Uses the plugin's own quit when a plugin exists, and falls back to Application.Quit
	/// otherwise.
	/// </summary>
	private void onExitApp(string para)
	{
		if (_plugin != null)
		{
			_plugin.Call("quitGame");
		}
		else
		{
			Application.Quit();
		}
	}
	
	void OnGUI()
	{
		// Scales all GUI by the current screen size over the size captured when the component was
		// created, so the fixed window rect keeps its place; going from 800 to 1600 wide gives an
		// x scale of 2.
		GUI.matrix = Matrix4x4.TRS( 
		                          Vector3.zero, 
		                          Quaternion.identity, 
		                          new Vector3((float)Screen.width/screenWidth, (float)Screen.height/screenHeight, 1)); 
		
		GUI.color = Color.white;
		
		if (m_state != LoadState.estatePass)
		{
			GUILayout.Window(0, windowRect_, DrawWindow, "Crazy fairies");
		}
	}

	/// <summary>
	/// Called by GUILayout.Window on each GUI pass; button clicks change m_state directly, and the
	/// next pass draws the new state.
	/// </summary>
	private void DrawWindow(int _windowID)
	{
		GUILayout.BeginHorizontal();
		
		GUILayout.BeginVertical();
		
		switch (m_state)
		{
		case LoadState.eStateInit:
			GUILayout.Label("Checking resource file packages...", GUILayout.MinWidth(fWidth_));
			break;
		case LoadState.eStateCheckLocalFile:
			GUILayout.Label("Loading resource packages...", GUILayout.MinWidth(fWidth_));
			break;
		case LoadState.eStateQuering:
			GUILayout.Label("Connecting to Google Play...", GUILayout.MinWidth(fWidth_));
			break;
		case LoadState.eStateDLPauseNeedWIFI:
			GUILayout.Label("Download paused because wifi is unavailable.\nDo you want to continue download using mobile network?", GUILayout.MinWidth(fWidth_));
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Quit", GUILayout.Width(fWidth_ * 0.5f)))
			{
				onExitApp(null);
				// Setting estatePass after quitting hides the window while the app shuts down.
				m_state = LoadState.estatePass;
			}
			if (GUILayout.Button("Yes", GUILayout.Width(fWidth_ * 0.5f)))
			{
				if (_plugin != null)
				{
					_plugin.Call("EnableCellar");
				}
				// Returns to the initial message until the plugin's next callback updates the
				// state.
				m_state = LoadState.eStateInit;
			}
			GUILayout.EndHorizontal();
			break;
		case LoadState.eStateDLNoStorage:
			GUILayout.Label("Download paused because the external storage is full or unavailable.", GUILayout.MinWidth(fWidth_));
			if (GUILayout.Button("Cancel", GUILayout.Width(fWidth_)))
			{
				onExitApp(null);
			}
			break;
		case LoadState.eStateFailed:
			GUILayout.Label("Download failed, please try uninstall then reinstall again.", GUILayout.MinWidth(fWidth_));
			if (GUILayout.Button("OK", GUILayout.Width(fWidth_)))
			{
				onExitApp(null);
				m_state = LoadState.estatePass;
			}
			break;
		case LoadState.eStateMountFailed:
			GUILayout.Label("Load resource package failed!\nPlease try uninstall then reinstall again.", GUILayout.MinWidth(fWidth_));
			if (GUILayout.Button("OK",  GUILayout.Width(fWidth_)))
			{
				onExitApp(null);
				m_state = LoadState.estatePass;
			}
			break;
		case LoadState.eStateInvalidAPP:
			GUILayout.Label("This is not the latest version of this app.\nPlease update from the Google Play.", GUILayout.MinWidth(fWidth_));
			if (GUILayout.Button("OK",  GUILayout.Width(fWidth_)))
			{
				// Opens the store page but leaves the state unchanged, so the outdated-app window
				// stays up.
				_plugin.Call("OpenStore", new object[] { APPURL });
			}
			break;
		case LoadState.eStateServerNotReachable:
			GUILayout.Label("Server is not reachable at the moment, Please check your internet connection and try again.", GUILayout.MinWidth(fWidth_));
			if (GUILayout.Button("OK", GUILayout.Width(fWidth_)))
			{
				onExitApp(null);
				m_state = LoadState.estatePass;
			}
			break;
		case LoadState.eStateDownloading:
			GUILayout.Label(string.Format("Downloading  in {0}:\n\n{1}\n", loadTimeLeft, loadTotal), GUILayout.MinWidth(fWidth_));
			break;
		case LoadState.eStateWarnLessMemory:
			GUILayout.Label("Your device memory is less than 1 GB! Game might crash due to insufficient memory!\nContinue playing?", GUILayout.MinWidth(fWidth_));
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Quit", GUILayout.Width(fWidth_ * 0.5f)))
			{
				onExitApp(null);
				m_state = LoadState.estatePass;
			}
			if (GUILayout.Button("Play", GUILayout.Width(fWidth_ * 0.5f)))
			{
				// Accepting the warning passes the check the same way enough memory does in
				// onOBBPath.
				resCheckOK = true;
				m_state = LoadState.estatePass;
			}
			GUILayout.EndHorizontal();
			break;
		default:
			break;
		}
		GUILayout.EndVertical();
		
		GUILayout.EndHorizontal();
	}

	private void ShowDebugInfo()
	{
		LogManager.Log_Error("operatingSystem: " + SystemInfo.operatingSystem);
		LogManager.Log_Error("processorType: " + SystemInfo.processorType);
		LogManager.Log_Error("processorCount: " + SystemInfo.processorCount);
		LogManager.Log_Error("systemMemorySize: " + SystemInfo.systemMemorySize);
		LogManager.Log_Error("graphicsMemorySize: " + SystemInfo.graphicsMemorySize);
		LogManager.Log_Error("graphicsDeviceName: " + SystemInfo.graphicsDeviceName);
		LogManager.Log_Error("graphicsDeviceVendor: " + SystemInfo.graphicsDeviceVendor);
		LogManager.Log_Error("graphicsDeviceID: " + SystemInfo.graphicsDeviceID);
		LogManager.Log_Error("graphicsDeviceVendorID: " + SystemInfo.graphicsDeviceVendorID);
		LogManager.Log_Error("graphicsDeviceVersion: " + SystemInfo.graphicsDeviceVersion);
		LogManager.Log_Error("graphicsShaderLevel: " + SystemInfo.graphicsShaderLevel);
		LogManager.Log_Error("graphicsPixelFillrate: " + SystemInfo.graphicsPixelFillrate);
		LogManager.Log_Error("supportsShadows: " + SystemInfo.supportsShadows);
		LogManager.Log_Error("supportsRenderTextures: " + SystemInfo.supportsRenderTextures);
		LogManager.Log_Error("supportsImageEffects: " + SystemInfo.supportsImageEffects);
		LogManager.Log_Error("supportedRenderTargetCount: " + SystemInfo.supportedRenderTargetCount);
		LogManager.Log_Error("deviceName: " + SystemInfo.deviceName);
		LogManager.Log_Error("deviceModel: " + SystemInfo.deviceModel);
		LogManager.Log_Error("deviceType: " + SystemInfo.deviceType);
	}
}
