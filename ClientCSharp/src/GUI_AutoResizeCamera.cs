/*
 * Fits a camera to the screen's aspect ratio on Awake: orthographic cameras get a new size, and
 * perspective cameras get a shifted viewport rect.
 */
using UnityEngine;

public class GUI_AutoResizeCamera : MonoBehaviour
{

    void Awake()
    {
        Camera cam = transform.GetComponent<Camera>();
        CameraAutoResize.AutoResize(cam);
    }
}
/// <summary>
/// Camera Auto Resize.
/// Fitting Depth is 24 in Vieport v2.
/// </summary>
public static class CameraAutoResize
{
    public static void AutoResize(this Camera target)
    {
        if (target == null) return;

        AutoResize(target, Screen.width, Screen.height);
    }

    public static void AutoResize(this Camera target, float width, float height)
    {
        if (target == null) return;

        //orthogonal
        if (target.orthographic)
        {
            // For 16:9, 23.99 / 1.778 gives about 13.49.
            float size = 23.99f / (width / height);
            target.orthographicSize = size;
        }
        else
        {
            //perspective
            float p_yPos = 2.95f * height / (24f / (width / height)) / height;
            p_yPos = Mathf.Clamp01(p_yPos);
            Rect p_rect = target.rect;
            p_rect.y = p_yPos;
            p_rect.height = 1 + p_yPos;
            target.rect = p_rect;
        }
    }
}
