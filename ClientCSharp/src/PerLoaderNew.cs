/*
 * Shows a loading screen that cycles through pictures with a cross-fade while a scene is fetched
 * as an asset bundle and loaded asynchronously. Start launches the loadLevel coroutine, which sets
 * loadingProgress once the bundle has arrived. OnGUI reads that operation through GetDlProgress to
 * fill the bar, and Update marks loading as done through IsDone. Update also counts Timer down,
 * and at zero it advances curPicIndex and nextPicIndex, which OnGUI uses to layer two pictures.
 */
using UnityEngine;
using System.Collections;

public class PerLoaderNew : MonoBehaviour
{
    public Texture LoadingBarEmpty;
    public Texture LoadingBarFull;
    public Texture LoadingText1;
    public Texture LoadingText2;

    public Texture[] loadingPics;

    public string LoadScene = "MenuScreen";

    public Texture googlePay;

    private int curPicIndex = 0;
    private int nextPicIndex = 1;

    private float screenWidth;

    private float screenHeight;

    private bool loaded = false;

    public float SwitchTime = 8.0f;

    private string bundleName = "";

    private float Timer = 8.0f;

    private AsyncOperation loadingProgress = null;

    private int highScore;

    void Start ()
    {
        curPicIndex = 0;
        loaded = false;

        StartDownload();
        screenWidth = Screen.width;
        screenHeight = Screen.height;

        CameraAutoResize.AutoResize(Camera.main);
    }

    private void StartDownload()
    {
        bundleName = LoadScene + ".unity3d";
        StartCoroutine( loadLevel() );
    }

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
        // loadingProgress is cleared once loading is done, so later frames see IsDone as false and
        // GetDlProgress as 0, and the bar is drawn empty.
        if (IsDone())
        {
            if(!loaded)
            {
                loadingProgress = null;
                loaded = true;
            }
        }

        if(Timer > 0)
        {
            Timer -= Time.deltaTime;
        }
        else
        {
            // Both indexes wrap at the end of the array: with three pictures, a current index of 2
            // becomes 0 and the next index becomes 1.
            curPicIndex++;
            if(curPicIndex >= loadingPics.Length)
            {
                curPicIndex = 0;
            }

            nextPicIndex = curPicIndex + 1;
            if(nextPicIndex >= loadingPics.Length)
            {
                nextPicIndex = 0;
            }

            Timer = SwitchTime;
        }
    }

    void DrawNum(int num, float x, float y, float dis)
    {
        string str = num.ToString();
        for (int i = 0; i < str.Length; i++)
        {
            int val = str[i] - '0';
        }
    }

	void OnGUI ()
	{
        GUI.matrix = Matrix4x4.TRS( Vector3.zero , Quaternion.identity ,
            new Vector3( Screen.width / screenWidth , Screen.height / screenHeight , 1 ) );

        GUI.color = Color.white;

        // The next picture is drawn underneath so it shows through as the current one fades. The
        // first frame reads index 1, so at least two pictures are needed.
        GUI.DrawTexture(new Rect(0, 0, screenWidth, screenHeight), loadingPics[nextPicIndex]);

        Color color = Color.white;
        // The picture stays fully opaque until the last second of Timer, then fades linearly to
        // zero just as the switch happens.
        color.a = Mathf.Clamp(Timer / 1.0f, 0.0f, 1.0f);
        GUI.color = color;
        GUI.DrawTexture(new Rect(0, 0, screenWidth, screenHeight), loadingPics[curPicIndex], ScaleMode.StretchToFill, true);

        GUI.color = Color.white;

        if (GUI_Login.ClientType == 0 && curPicIndex != 0 && googlePay != null)
        {
            GUI.DrawTexture(new Rect(screenWidth * 0.5f - googlePay.width * 0.5f, screenHeight * 0.63f, (float)googlePay.width, (float)googlePay.height), googlePay);
        }

        GUI.DrawTexture(new Rect(screenWidth * 0.5f - LoadingText2.width * 0.5f , screenHeight * 0.8f , (float)LoadingText2.width , (float)LoadingText2.height) , LoadingText2);
        float progress = GetDlProgress();
        Graphics.DrawTexture(new Rect(screenWidth * 0.5f - LoadingBarEmpty.width * 0.5f, screenHeight * 0.9f, (float)LoadingBarEmpty.width, (float)LoadingBarEmpty.height), LoadingBarEmpty);
        // The filled bar's width and its source rectangle both scale by progress, so at 0.5 the
        // left half of the texture is drawn at half width rather than squashed.
        Graphics.DrawTexture(new Rect(screenWidth * 0.5f - LoadingBarEmpty.width * 0.5f , screenHeight * 0.9f , (float)LoadingBarFull.width * progress , (float)LoadingBarFull.height) , LoadingBarFull , new Rect(0, 0, progress, 1), 0, 0, 0, 0);
    }

    //尽量与Unity保持一致
    public float GetDlProgress()
    {
        if(loadingProgress != null)
        {
            return loadingProgress.progress;
        }

        return 0f;
    }

    //尽量与Unity保持一致
    public bool IsDone()
    {
        if (loadingProgress != null)
        {
            return loadingProgress.isDone;
        }

        return false;
    }
}
