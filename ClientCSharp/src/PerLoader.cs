/*
 * Shows a loading screen while a scene is fetched as an asset bundle and loaded asynchronously,
 * then lifts a curtain and destroys its own GameObject. Start launches the loadLevel coroutine,
 * which fills loadingProgress. Update and OnGUI poll that operation through IsDone and
 * GetDlProgress, and the rope's scale shows progress until loading ends. Once loading is done,
 * Update runs curtainTimer down from 2 seconds while OnGUI slides the curtain and logo upward, and
 * the object is destroyed when the timer reaches zero. A score is shown on labels, and the best
 * value is kept in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class PerLoader : MonoBehaviour
{
    [SerializeField]
    private NGUILabel m_ViewScore;
    [SerializeField]
    private NGUILabel m_HighScore;
    [SerializeField]
    private NGUILabel m_SystemText;
	[SerializeField]
	private NGUITiledSprite m_Rope;

    public Texture curtain;
    public Texture machine;
    public Texture bar0;
    public Texture bar1;
    public Texture heads;

    public Texture numTex;
    public Texture circle;
    public Texture percent;
    public Texture logo;

    private Vector2 mousePos;
    private bool loaded = false;
    private bool barDown = false;

    private float wheel0;
    private float dstwheel0;
    private float wheel1;
    private float dstwheel1;
    private float wheel2;
    private float dstwheel2;

    private int score;
    private float viewScore;
    private Rect posRect;

    private string bundleName = "";
    private int WinState;

    private AsyncOperation loadingProgress = null;

    private int highScore;

    public string LoadScene = "MenuScreen";

    private float screenWidth = 1920;
    private float screenHeight = 1080;

    private float curtainTimer = 2.0f;

    void Start ()
    {
        loaded = false;
        curtainTimer = 2.0f;

        dstwheel0 = 0;
        dstwheel1 = 0;
        dstwheel2 = 0;
        wheel0 = 0;
        wheel1 = 0;
        wheel2 = 0;

        score = 600;
        viewScore = 600;

        StartDownload();

        // This rectangle is built before screenWidth and screenHeight take the real screen size,
        // so it uses the 1920x1080 reference: x is 1324.8 and y is 345.6.
        posRect = new Rect(screenWidth * 0.69f, screenHeight * 0.32f, (float)bar0.width, (float)bar0.height);

        // From here on, OnGUI scales by the screen size divided by these values, which is 1 as
        // long as the screen size stays the same.
        screenWidth = Screen.width;
        screenHeight = Screen.height;

        CameraAutoResize.AutoResize(Camera.main);

        if (PlayerPrefs.HasKey("MiniGameHighScore"))
        {
            highScore = PlayerPrefs.GetInt("MiniGameHighScore");
            m_HighScore.text = highScore.ToString();
        }

        m_ViewScore.text = score.ToString();
    }

    private void StartDownload()
    {
        bundleName = LoadScene + ".unity3d";
        StartCoroutine( loadLevel() );
    }

    /// <summary>
    /// Waits one frame, then waits for the bundle download; reading assetBundle loads the bundle so
    /// LoadLevelAsync can find the scene inside it. Until that call returns, loadingProgress stays
    /// null, so progress reads 0 and IsDone reads false.
    /// </summary>
    IEnumerator loadLevel()
    {
        loadingProgress = null;
        WWW www = BundleManager.GetInstance().GetWWW( bundleName );

        yield return null;
        yield return www;
        AssetBundle bundle = www.assetBundle;
        loadingProgress = Application.LoadLevelAsync(LoadScene);
    }

    void Update ()
    {
        // loaded is tested first because loadingProgress is cleared on the frame loading finishes,
        // and after that IsDone always returns false.
        if (loaded || IsDone())
        {
            if (!loaded)
            {
                loadingProgress = null;
                loaded = true;
            }
            else if (curtainTimer <= 0)
            {
                Destroy(gameObject);
            }
            else
            {
                curtainTimer -= Time.deltaTime;
            }
        }

        m_ViewScore.text = ((int)viewScore).ToString();

        // With no saved key, highScore starts at 0, so the starting score of 600 is written on the
        // first frame.
        if (score > highScore)
        {
            highScore = score;
            PlayerPrefs.SetInt("MiniGameHighScore", highScore);
            m_HighScore.text = highScore.ToString();
        }
    }

    void DrawNum(int num, float x, float y, float dis)
    {
        string str = num.ToString();
        for (int i = 0; i < str.Length; i++)
        {
            // Each digit picks one tenth of numTex horizontally, so digit 7 samples u from 0.7 to
            // 0.8; digits are placed 53 plus dis apart.
            int val = str[i] - '0';
            Graphics.DrawTexture(new Rect(x + i * (53 + dis), y, 51.2f, 53), numTex, new Rect(val * 0.1f, 0, 0.1f, 1), 0, 0, 0, 0);
        }
    }

    void OnGUI ()
    {
        GUI.matrix = Matrix4x4.TRS( Vector3.zero , Quaternion.identity ,
            new Vector3( Screen.width / screenWidth , Screen.height / screenHeight , 1 ) );

        if (curtain)
        {
            for (int i = 0; i < 10; i++)
            {
                // Ten strips cover the width, and their vertical offset is -(1 - curtainTimer/2)
                // times the height. At 2 seconds they sit in place, at 1 second they are raised by
                // half the screen, and at 0 they are fully off screen.
                GUI.DrawTexture(new Rect(i * screenWidth / 10, -(1 - curtainTimer / 2.0f) * screenHeight, screenWidth / 10, screenHeight + 50), curtain);
            }

            GUI.DrawTexture(new Rect(screenWidth * 0.5f - logo.width * 0.5f, screenHeight * 0.5f - logo.height * 0.5f - (1 - curtainTimer / 2.0f) * screenHeight, (float)logo.width, (float)logo.height), logo);
        }

        if (!loaded)
        {
            float progress = GetDlProgress();
            // The rope's x scale moves toward zero as progress grows: at 0.25 progress it is -600.
            m_Rope.transform.localScale = new Vector3(-800 * (1 - progress), m_Rope.transform.localScale.y, 1);
        }
    }

    public float GetDlProgress()
    {
        if (loadingProgress != null)
        {
            return loadingProgress.progress;
        }

        return 0f;
    }

    public bool IsDone()
    {
        if (loadingProgress != null)
        {
            return loadingProgress.isDone;
        }

        return false;
    }

    public void SetSystemAnnouncement(string _val)
    {
        m_SystemText.text = _val;
    }

    /// <summary>
    /// This only asks the hosting web page to run its GetAnnoucementContent function; the label
    /// changes when SetSystemAnnouncement is called.
    /// </summary>
    public void RequestSystemAnnouncement()
    {
        Application.ExternalCall("GetAnnoucementContent");
    }
}
