/*
 * Animates a floating number or text label that counts up, rises, faces the camera and fades, then
 * destroys its GameObject after destroyTime seconds. Type selects the display: 0 shows a red "-N",
 * 1 a green N, 2 green Text and 3 red Text. Awake must find GameCamera.main already assigned and
 * an NGUILabel on the first child.
 */
using UnityEngine;

public class FloatNum : MonoBehaviour
{
    public int Type;
    /// <summary>
    /// Target value; Start makes it non-negative so only its magnitude is shown.
    /// </summary>
    public int num = 10;
    public string Text = string.Empty;
    public float destroyTime = 3;
    public float floatSpeed = 2f;
    public Transform cameraTransform;
    
    /// <summary>
    /// Displayed value, climbing from 0 toward num.
    /// </summary>
    private float tnum;
    /// <summary>
    /// Remaining lifetime, counting down from destroyTime.
    /// </summary>
    private float dTime;
    private NGUILabel text;

    [HideInInspector]
    public Transform mTrans;
    void Awake()
    {
        mTrans = transform;
        // Requires GameCamera.main to be assigned before this Awake runs.
        cameraTransform = GameCamera.main.transform;
        text = mTrans.GetChild(0).GetComponent<NGUILabel>();
    }

    void Start()
    {
        dTime = destroyTime;
        if (num < 0)
        {
            num = -num;
        }
    }

    /// <summary>
    /// Needs Awake to have run so that text is set.
    /// </summary>
    public void SetSize(int fontSize)
    {
        text.fontSize = fontSize;
    }

    void Update()
    {
        if (dTime > 0)
        {
            dTime -= Time.deltaTime;
			
            // Without a label the object neither moves nor fades, but it is still destroyed when
            // the timer runs out.
            if (text)
            {
                // Values of 10 or more climb at 0.8*num per second and finish in 1.25 s (num 50
                // climbs 40/s). Smaller values climb 8 per second, so 5 finishes in 0.625 s.
                if (num >= 10)
                {
                    tnum += 0.8f * num * Time.deltaTime;
                }
                else
                {
                    tnum += 8f * Time.deltaTime;
                }

                if (tnum > num)
                {
                    tnum = num;
                }

                float deltFade = Time.deltaTime / destroyTime ;

                if (Type == 0)
                {
                    // CeilToInt shows 1 as soon as tnum rises above 0.
                    text.text = "-" + Mathf.CeilToInt(tnum).ToString();
                    Color color = text.color;
                    color = Color.red;
                    // Alpha is the fraction of life left: with destroyTime 3 and dTime 1.5 it is
                    // 0.5.
                    color.a = dTime / destroyTime;
                    text.color = color;

                    Color colors = text.effectColor;
                    // Each frame raises the outline channels by deltFade, clamped to 1, lightening
                    // the outline over the lifetime. g and b are derived from the already-updated
                    // r.
                    colors.r = Mathf.Clamp(colors.r + deltFade , 0 , 1);
                    colors.g = Mathf.Clamp(colors.r + deltFade , 0 , 1);
                    colors.b = Mathf.Clamp(colors.r + deltFade , 0 , 1);
                    colors.a = color.a;
                    text.effectColor = colors;
                }
                else if (Type == 1)
                {
                    text.text = Mathf.CeilToInt(tnum).ToString();
                    Color color = text.color;
                    color = Color.green;
                    color.a = dTime / destroyTime;
                    text.color = color;

                    Color colors = text.effectColor;
                    colors.r = Mathf.Clamp(colors.r + deltFade , 0 , 1);
                    colors.g = Mathf.Clamp(colors.r + deltFade , 0 , 1);
                    colors.b = Mathf.Clamp(colors.r + deltFade , 0 , 1);
                    colors.a = color.a;
                    text.effectColor = colors;
                }
                else if (Type == 2 || Type == 3)
                {
                    text.text = Text;
                    Color color = text.color;
                    color = Type == 2 ? Color.green : Color.red;
                    color.a = dTime / destroyTime;
                    text.color = color;

                    Color colors = text.effectColor;
                    colors.r = Mathf.Clamp(colors.r + deltFade , 0 , 1);
                    colors.g = Mathf.Clamp(colors.r + deltFade , 0 , 1);
                    colors.b = Mathf.Clamp(colors.r + deltFade , 0 , 1);
                    colors.a = color.a;
                    text.effectColor = colors;
                }
				

                mTrans.position += Vector3.up * floatSpeed * Time.deltaTime;
                // After LookAt aims +z at the camera, the 180° yaw turns +z away from it.
                mTrans.LookAt(cameraTransform);
                mTrans.rotation = mTrans.rotation * Quaternion.Euler(0f ,180f, 0f);
            }
			
            // Checked in the same frame that pushes dTime below zero.
            if (dTime < 0 && gameObject)
            {
                Destroy(gameObject);
            }
        }
    }
}
