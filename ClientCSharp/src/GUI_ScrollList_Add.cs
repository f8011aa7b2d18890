/*
 * Tracks whether the pointer is moving over the scroll list. ScrollDelegate sets m_CaptureScroll
 * on MOVE and clears it on MOVE_OFF.
 */
using UnityEngine;

public class GUI_ScrollList_Add : MonoBehaviour
{

    private UIScrollList m_List;

    [SerializeField]
    private GameObject m_Item;

    [SerializeField]
    private bool m_UseContainer;

    private bool m_CaptureScroll;

    [SerializeField]
    private float m_ItemTextSize = 1.0f;

    [SerializeField]
    private string m_Prefix = "Level";

    void Update( )
    {

    }

    /// <summary>
    /// Events other than MOVE and MOVE_OFF leave m_CaptureScroll unchanged.
    /// </summary>
    void ScrollDelegate( ref POINTER_INFO ptr )
    {
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE )
        {
            m_CaptureScroll = true;
        }
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF )
        {
            m_CaptureScroll = false;
        }
    }
}
