/*
 * Shows the daily-gift dialog. Show writes the day number, reveals the first day gift pictures out
 * of five and opens the dialog, and the close button destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_DailyGift : MonoBehaviour
{
    [SerializeField]
    private List<UIPicture> m_GiftPicture;

    [SerializeField]
    private UIButton m_CloseButton;

    [SerializeField]
    private NGUILabel m_DayText;

    private UIPanel m_Panel;


    void Start()
    {
        m_CloseButton.AddValueChangedDelegate(DayWardPopupFinish);
    }

    public void Show(int day)
    {
        m_DayText.text = day.ToString();

        // The loop always runs five times, so m_GiftPicture needs at least five entries. Day 3
        // shows pictures 0 to 2 and hides 3 and 4, and day 0 or less hides all of them.
        for (int i = 0; i < 5; i++)
        {
            if (i < day)
            {
                m_GiftPicture[i].Hide(false);
            }
            else
            {
                m_GiftPicture[i].Hide(true);
            }
        }

        PanelManagerCtrl.ShowDialog("DailyGift_Dlg");
    }

    private void DayWardPopupFinish(IUIObject res)
    {
        PanelManagerCtrl.DestroyDialog("DailyGift_Dlg");
    }
}
