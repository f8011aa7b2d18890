/*
 * Holds inspector references for an item sell panel: price fields, gold and coin options, duration
 * options with their ticks, and buttons. It also keeps a duration and a selected slot, which start
 * at 0 and -1.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_MarketSell : MonoBehaviour
{
    [SerializeField]
    UIPanel m_SellPanel;

    [SerializeField]
    UIButton m_SellPanelBackBtn;

    [SerializeField]
    UIButton m_CancelButton;

    [SerializeField]
    UIButton m_SellButton;

    [SerializeField]
    NGUILabel m_SellButtonText;

    [SerializeField]
    UITextField m_StartPrice;

    [SerializeField]
    UITextField m_BuyOutPrice;

    [SerializeField]
    GameObject m_SellIcon;

    [SerializeField]
    UIRadioBtn m_SellGoldOption;

    [SerializeField]
    UIRadioBtn m_SellCoinOption;

    [SerializeField]
    UIPicture m_SellGoidTick;

    [SerializeField]
    List<UIRadioBtn> m_SellDayOption;

    [SerializeField]
    UIPicture m_SellDaysTick;

    int m_SellDayLong = 0;

    int m_CurrentSlot = -1;
}
