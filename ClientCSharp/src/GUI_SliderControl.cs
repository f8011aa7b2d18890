/*
 * Sizes a scroll list's knob to the visible share of its content, then shows or hides the slider
 * and the arrow buttons. Start records the slider's starting width, which later sizes are scaled
 * from, then runs Calculate after one frame. Calculate can be called again when the contents
 * change, and it always scrolls back to position 0.
 */
using UnityEngine;

public class GUI_SliderControl : MonoBehaviour
{
    [SerializeField]
    private UIScrollList m_List;

    [SerializeField]
    private UIButton m_ScrollBarButtonUp;
    [SerializeField]
    private UIButton m_ScrollBarButtonDown;

    private float originalKnobWidth;

    private System.Collections.IEnumerator Start()
    {
        if (m_List != null && m_List.slider != null)
        {
            originalKnobWidth = m_List.slider.width;
            yield return 0;
            Calculate();
        }
    }

    public void Calculate()
    {
        if (m_List != null && m_List.slider != null)
        {
            m_List.PositionItems();
            Vector2 knobSize = m_List.slider.knobSize;
            // Content larger than the view shrinks the knob. With width 200, content 600 and view
            // 300, div is 2 and the knob is 100 wide.
            if (m_List.ContentExtents > m_List.viewableArea.y)
            {
                float div = (float)m_List.ContentExtents / (float)m_List.viewableArea.y;
                knobSize = new Vector2((float)originalKnobWidth / (float)div, m_List.slider.knobSize.y);
                m_List.slider.Hide(false);
                m_ScrollBarButtonUp.controlIsEnabled = true;
                m_ScrollBarButtonDown.controlIsEnabled = true;
            }
            else
            {
                // When the content fits, the knob is zero-sized, the slider is hidden and both
                // arrow buttons are disabled.
                knobSize = new Vector2(0.0f, 0.0f);
                m_List.slider.Hide(true);
                m_ScrollBarButtonUp.controlIsEnabled = false;
                m_ScrollBarButtonDown.controlIsEnabled = false;

            }
            UIScrollKnob knob = m_List.slider.GetKnob();
            knob.SetSize(knobSize.x, knobSize.y);
            // Keeps the knob half its width from each edge. With width 200 and knob 100 that is
            // 50, giving a maximum scroll of 100.
            m_List.slider.stopKnobFromEdge = knobSize.x / 2.0f;
            Vector3 knobStartPos = m_List.slider.CalcKnobStartPos();
            knob.SetStartPos(knobStartPos);

            knob.SetMaxScroll(m_List.slider.width - m_List.slider.stopKnobFromEdge * 2.0f);  // knob可以半出去一半啊!
            // The list and the knob are both reset to 0, so they match after resizing.
            m_List.ScrollListTo(0.0f);
            knob.SetPosition(0.0f);
        }
    }

    public void ScrollToLast()
    {
        if (m_List != null && m_List.slider != null)
        {
            // 最舊的在上方 -- 但這時已經render的位子雖然正確但比例不對 所以比例要先設定再好
            m_List.ScrollListTo(0.0f);
        }
    }
}
