/*
 * Shows a loading screen while a scene asset bundle is downloaded and the scene is loaded
 * asynchronously. UI input is blocked from Awake until loading succeeds or the object is
 * destroyed. Update polls the async operation, retries a failed download up to three attempts in
 * total, and then waits for MainGame to report a target, a tutorial or an intro animation before
 * destroying itself. OnGUI draws the background and a progress bar scaled from a virtual screen
 * size. OnDestroy restores input on every exit path.
 */
using System.Collections;
using UnityEngine;

public class GameLoading : MonoBehaviour 
{
	public string LoadScene = "MenuScreen";
	
	public Texture loading;
	public Texture numTex;
    public Texture percent;
    public Texture waitOthers;
    public Texture[] showPic;
    public Texture barTex;

    /// <summary>
    /// Failed download count; at 3, Update and OnGUI stop doing anything.
    /// </summary>
    private int loadTime = 0;
    bool loaded = false;
	
    float screenWidth = 1920f;
    float screenHeight = 1080f;
    
    /// <summary>
    /// The first page flip comes after 4 seconds, then every 6.
    /// </summary>
    float flipPageTime = 4;
    
    int curI = 0;

	string bundleName;
    NGUICamera haderler;
    
    private AsyncOperation loadingProgress;
    /// <summary>
    /// Minimum time in seconds before the done check in Update can pass.
    /// </summary>
    float waitTime = 2;

    /// <summary>
    /// Re-enables the handler stored by DisableInput, so DisableInput must have run first.
    /// </summary>
    private void EnableInput()
    {
        haderler.camera.enabled = true;
        haderler.enabled = true;
        UIManager.instance.blockInput = false;
    }
    
    private void DisableInput()
    {
        // Stores the current handler so the same one is re-enabled later even if
        // NGUICamera.eventHandler changes.
        haderler = NGUICamera.eventHandler;
        NGUICamera.eventHandler.cachedCamera.enabled = false;
        NGUICamera.eventHandler.enabled = false;
        UIManager.instance.blockInput = true;
    }
    
    void Awake()
    {
        DisableInput();
    }
	
	// Use this for initialization
	void Start () 
	{
        loaded = false;
        StartDownload();
        screenWidth = Screen.width;
        screenHeight = Screen.height;
		
        CameraAutoResize.AutoResize(Camera.main);
        
        curI = Random.Range(0, showPic.Length);
	}
	
    void StartDownload()
	{
		// Appends "m" to the scene name, so "MenuScreen" loads scene "MenuScreenm" from
		// "MenuScreenm.unity3d". Retries call loadLevel directly, so the suffix is added only
		// once.
		LoadScene = LoadScene + "m";
		bundleName = LoadScene + ".unity3d";

        StartCoroutine(loadLevel());
	}

    public void OnPopUpCloseEvent(PopupEndResult result)
    {
        // Unity's overloaded comparison is true here once this component has been destroyed.
        if (this == null)
        {
            return;
        }

        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.LeaveRoom());
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        EnableInput();
    }

    // Update is called once per frame
    void Update () 
	{
        if (loadTime >= 3)
        {
            return;
        }
        waitTime -= Time.deltaTime;
        // IsDone stays false until loadLevel has started the scene load, so a download error is
        // only inspected after the async load reports done.
        if (IsDone() && waitTime <= 0)
		{
			if(!loaded)
            {
				WWW www = BundleManager.instance.GetWWW(bundleName);
				if (www.error != null)
                {
                    ++loadTime;
                    // Failures 1 and 2 reload the bundle and retry; the third shows the error
                    // popup instead.
                    if (loadTime < 3)
                    {
                        LogManager.Log_Error(www.error + " Try Reload the map");
                        BundleManager.instance.ReloadBundle(bundleName);
                        StartCoroutine(loadLevel());
                    }
                    else
                    {
                        GUI_PopUpManager.Instance.ShowErrorPopup("Error!", "Download map failed! Please check your network.", OnPopUpCloseEvent);
                        PanelManagerCtrl.DestroyPanel("InGameMenu_Panel");
                        EnableInput();
                    }

                    return;
				}
				// From here on, each frame waits for MainGame to be ready rather than checking the
				// download.
				loaded = true;
                EnableInput();
                GUI_PopUpManager.Instance.HideWaitPopup();
			}
			else
			{
                if (MainGame.Instance != null)
                {
                    // Any one of these shows that the game scene has finished setting up.
                    if (MainGame.Instance.targets.Count > 0 || MainGame.Instance is MainTutorial || MainGame.Instance.IntroAnimObject != null)
                    {
                        EnableInput();
                        Destroy(gameObject);
                    }
                }
			}
		}

        if (flipPageTime <= 0)
        {
            flipPageTime = 6;
            ++ curI;
            if (curI >= showPic.Length)
            {
                curI = 0;
            }
        }
        else
        {
            flipPageTime -= Time.deltaTime;
        }
	}

	/// <summary>
	/// numTex holds ten glyphs side by side, so digit d uses u from d*0.1 to d*0.1+0.1. For 25, '2'
	/// is drawn at x and '5' at x+53+dis.
	/// </summary>
	void DrawNum(int num , float x , float y , float dis)
	{
		string numString = num.ToString();
		
		for(int i=0; i<numString.Length; ++i)
		{
			int idx = numString[i] - '0';
			Graphics.DrawTexture(new Rect(x + i*(53f+dis),y , 51.2f , 53), numTex, new Rect(idx*(0.1f), 0, 0.1f, 1f), 0, 0, 0, 0);
		}
	}

	void OnGUI()
	{
        if (loadTime >= 3)
        {
            return;
        }

        // Destroy is deferred, so the rest of this OnGUI call still draws.
        if (!PlayerInfomation.Instance.hasLogin)
        {
			Destroy(gameObject);
		}
		
        // Start sets screenWidth and screenHeight to the real screen size, so this scale stays 1
        // unless the screen size changes later.
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity,new Vector3(Screen.width / screenWidth, Screen.height / screenHeight, 1f) );
		
		GUI.DrawTexture(new Rect(0,0,screenWidth,screenHeight) , showPic[0], ScaleMode.ScaleAndCrop);
		
		float progress = GetDlProgress ();
        if (progress < 1)
        {
            GUI.color = new Color(0.6862745f, 0.1607843f, 0.3686275f);
            // A 6-pixel bar at 90% of the height, as wide as progress times the screen width.
            GUI.DrawTexture (new Rect (0, screenHeight * 0.9f, screenWidth  * progress, 6) , barTex , ScaleMode.StretchToFill);
        }
        else
        {
          // At full progress the waitOthers image is centred in place of the bar.
          GUI.DrawTexture(new Rect(screenWidth * 0.5f - waitOthers.width * 0.5f, screenHeight * 0.9f, waitOthers.width , waitOthers.height), waitOthers);
        } 
	}

	public float GetDlProgress() {
		if(loadingProgress != null)
		{	
			return loadingProgress.progress;
		}
		return 0f;
	}

	public bool IsDone() {
		if(loadingProgress != null)
		{
			return loadingProgress.isDone;
		}
		return false;
	}

	private IEnumerator loadLevel()
	{
		// Clearing this makes IsDone and GetDlProgress report 0 until the new load starts.
		loadingProgress = null;
		
		WWW www = BundleManager.GetInstance().GetWWW(bundleName);
		
        yield return null;

        yield return www;

        // Reading assetBundle loads the bundle so its scene can then be loaded by name.
        AssetBundle bundle = www.assetBundle;

        loadingProgress = Application.LoadLevelAsync(LoadScene);
	}
}
