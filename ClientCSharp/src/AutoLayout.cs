/*
 * Calls DoLayout on every listed layout group once, on a non-editor screen at most 960 wide with
 * width/height at most 1.5. The component then disables itself after its first Update.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AutoLayout : MonoBehaviour
{
    public bool testInEditor;
    bool testInited;
    public bool autoLayout;
    public RelativeLayoutGroup[] layoutGroups;

    void Start()
    {
        testInited = false;
    }

    public void DoLayout()
    {
        foreach (RelativeLayoutGroup layoutGroup in layoutGroups)
        {
            layoutGroup.DoLayout();
        }
    }

    void Update()
    {
        // A 960x640 screen gives a ratio of exactly 1.5, so it passes.
        if (autoLayout && !Application.isEditor && Screen.width <= 960 && (float)Screen.width / (float)Screen.height <= 1.5f)
        {
            DoLayout();
            autoLayout = false;
        }
        enabled = false;
    }
}
