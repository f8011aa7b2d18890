/*
 * Shows a mobile loading screen that waits for a resource check and then loads a scene from an
 * asset bundle. The loadLevel coroutine sets loadingProgress, which OnGUI draws as a thin bar and
 * Update polls through IsDone. Over the first five seconds the first picture fades out to reveal
 * the second, so loadingPics needs at least two entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PerLoaderMobile : MonoBehaviour
{
    [SerializeField]
    private List<Texture> loadingPics;
    [SerializeField]
    private Texture m_BarTex;

    private float screenWidth = 0;
    private float screenHeight = 0;

    public string LoadScene = "MainMenu";
    private int curPicIndex = 0;
    private string bundleName = "";
    private bool loaded = false;
    private float Timer = 5.0f;
    private AsyncOperation loadingProgress = null;

    void Start ()
    {
        bundleName = LoadScene + ".unity3d";
        StartCoroutine( loadLevel() );

        curPicIndex = 0;
        screenWidth = Screen.width;
        screenHeight = Screen.height;

        CameraAutoResize.AutoResize(Camera.main);
    }

    void Update ()
    {
        // Timer runs 5 seconds for the first picture and is reset to 5 when switching to the
        // second; completion is checked only after that second period ends.
        if (Timer > 0.0f)
        {
            Timer -= Time.deltaTime;
        }
        else
        {
            if(curPicIndex == 0)
            {
                curPicIndex++;
                Timer = 5.0f;
            }
            else if (IsDone() && !loaded)
            {
                loadingProgress = null;
                loaded = true;
            }
        }
    }

    void OnGUI ()
    {
        GUI.matrix = Matrix4x4.TRS( Vector3.zero , Quaternion.identity ,
            new Vector3( Screen.width / screenWidth , Screen.height / screenHeight , 1 ) );

        GUI.color = Color.white;
        GUI.DrawTexture(new Rect(0, 0, screenWidth, screenHeight), loadingPics[1]);

        if(curPicIndex == 0)
        {
            Color color = Color.white;
            // Alpha follows the remaining time and drops only in the last second: at Timer 0.4 the
            // first picture is 40% opaque over the second.
            color.a = Mathf.Clamp(Timer / 1.0f, 0.0f, 1.0f);
            GUI.color = color;
            GUI.DrawTexture(new Rect(0, 0, screenWidth, screenHeight), loadingPics[curPicIndex], ScaleMode.ScaleAndCrop ,true);
        }

        if (loadingProgress != null)
        {
            GUI.color = new Color(0.6862745f, 0.16078432f, 0.36862746f);
            GUI.DrawTexture( new Rect( 0f , screenHeight * 0.9f ,
                screenWidth * loadingProgress.progress , 6 ) , m_BarTex , ScaleMode.StretchToFill );
        }
    }

    IEnumerator loadLevel ()
    {
        loadingProgress = null;

        // Polls every 0.1 seconds until the resource check reports success, and no download starts
        // before then.
        while (!CheckDataResPack.resCheckOK)
        {
            yield return new WaitForSeconds(0.1f);
        }
   
        WWW www = BundleManager.GetInstance().GetWWW(bundleName);

        yield return null;
        yield return www;
        AssetBundle bundle = www.assetBundle;
        this.loadingProgress = Application.LoadLevelAsync(LoadScene);
        // A null operation is reported through onMountFailed.
        if (loadingProgress == null)
        {
            CheckDataResPack.onMountFailed();
        }
    }

    public bool IsDone()
    {
        if(loadingProgress != null)
        {
            return loadingProgress.isDone;
        }

        return false;
    }
}
