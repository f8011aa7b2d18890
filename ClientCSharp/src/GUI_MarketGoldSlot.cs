/*
 * Shows one of the player's own gold or silver sale slots. GUI_MarketGold fills it with Set or
 * clears it with MakeEmpty from the player's list of listings. Clicking a filled slot asks to
 * cancel that sale. Clicking an empty slot opens the sell dialog and gives it this slot's ID.
 */
using UnityEngine;
public class GUI_MarketGoldSlot : MonoBehaviour
{
    [SerializeField]
    NGUILabel m_ItemText;

    [SerializeField]
    NGUISprite m_ItemIcon;

    [SerializeField]
    NGUILabel m_PriceText;

    [SerializeField]
    NGUISprite m_PriceIcon;

    [SerializeField]
    NGUILabel m_LeftTimeText;

    [SerializeField]
    NGUILabel m_EmptyText;

    [SerializeField]
    GameObject m_ItemGroup;

    /// <summary>
    /// The inspector-assigned slot number sent to the server (as a byte) and passed to the sell
    /// dialog.
    /// </summary>
    [SerializeField]
    int m_SlotID;

    public SMarketMoneyInfo ItemInfo
    {
        get;
        set;
    }
    // Use this for initialization
    void Start()
    {
       
    }

    public void Set(SMarketMoneyInfo info)
    {
        ItemInfo = info;
        NGUITools.SetActive(m_ItemGroup, true);
        // The empty-slot label is hidden while a listing is shown and turned back on by MakeEmpty.
        m_EmptyText.enabled = false;
        if (info.itemmoneyType.Get() == (int)EMoneyType._eMT_GOLD)
        {
            m_ItemIcon.spriteName = "G-coin";
            m_PriceIcon.spriteName = "S-coin";

            m_ItemText.color = new Color(0xEE / 255.0f, 0xED / 255.0f, 0x56 / 255.0f);
            m_PriceText.color = new Color(0xD7 / 255.0f, 0xFA / 255.0f, 0xF9 / 255.0f);
        }
        else
        {
            m_ItemIcon.spriteName = "S-coin";
            m_PriceIcon.spriteName = "G-coin";

            m_ItemText.color = new Color(0xD7 / 255.0f, 0xFA / 255.0f, 0xF9 / 255.0f);
            m_PriceText.color = new Color(0xEE / 255.0f, 0xED / 255.0f, 0x56 / 255.0f);
        }
        m_ItemText.text = info.itemCount.ToString();
        m_PriceText.text = info.price.ToString();

        // An expired listing shows localized timeout text instead of a countdown.
        if (info.state.Get() == EMarketState._eMS_TIMEOUT)
        {
            m_LeftTimeText.text = Localization.instance.Get("Market_TimeOut");
        }
        else
        {


            // The countdown uses the same format as the listing row: for example 2 h 10 min gives
            // "0D2H10M".
            System.TimeSpan _span = SyncTime.GetLeftTime(info.timeout);
            string leftTimeString = string.Empty;
            if (_span.TotalDays > 0)
                leftTimeString = leftTimeString + _span.Days.ToString() + "D";
            if (_span.TotalHours > 0)
                leftTimeString = leftTimeString + _span.Hours.ToString() + "H";

            leftTimeString = leftTimeString + _span.Minutes.ToString() + "M";
            m_LeftTimeText.text = leftTimeString;           
        }
    }

    public void MakeEmpty()
    {
        ItemInfo = null;
        NGUITools.SetActive(m_ItemGroup, false);
        m_EmptyText.enabled = true;
    }

    /// <summary>
    /// The stored ItemInfo decides the action: non-null means an active sale to cancel, and null
    /// means the slot is free to sell in.
    /// </summary>
    void OnClick()
    {
        if(ItemInfo != null)
        {
            GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, Localization.instance.Get("Confirm_CancelMoneySell"), OnPopupDelegate);
        }
        else
        {
            PanelManagerCtrl.ShowDialog("MarketSellGold_Dlg");
            // SlotID must be set after ShowDialog so that the dialog component exists; the dialog
            // reads it only when OK is pressed.
            PanelManagerCtrl.GetDialogComponent<GUI_MarketGoldSell>("MarketSellGold_Dlg").SlotID = m_SlotID; 
        }
    }

    void OnPopupDelegate(PopupEndResult res)
    {
        // The popup may close after the slot has been destroyed, and the callback then does
        // nothing.
        if (this == null)
        {
            return;
        }

        if (res == PopupEndResult.PER_Yes)
        {
            // A cancel request names only the slot; a wait popup is shown while the request is
            // sent.
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.CancelMarketSellMoney((byte)m_SlotID));
            GUI_PopUpManager.Instance.ShowWaitPopup();
        }
    }
}
