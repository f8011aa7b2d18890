/*
 * Shows one listing row in the gold and silver exchange and handles buying it. Set stores the
 * listing and fills the icons, colours, amounts and remaining time, while MakeEmpty clears the
 * stored listing and hides the row. The buy button computes the tax, asks for confirmation in a
 * popup, and on Yes sends a buy request for the stored listing's seller and slot, then shows a
 * wait popup.
 */
using UnityEngine;

public class GUI_MarketGoldItem : MonoBehaviour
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
    XUIButton m_BuyBtn;

    [SerializeField]
    GameObject m_ItemGroup;

    public SMarketMoneyInfo ItemInfo
    {
        get;
        set;
    }


	// Use this for initialization
	void Start ()
    {
        m_BuyBtn.AddClickDelegate(BuyDelegate);
	}

    public void Set(SMarketMoneyInfo info)
    {
        ItemInfo = info;
        NGUITools.SetActive(m_ItemGroup, true);
        // For a gold listing the amount is gold and the price is silver, so the icons and text
        // tints swap. Each number is tinted in the colour of its own currency.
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

        // TotalDays and TotalHours are fractional, so any positive span adds both segments. For
        // example 1 day 2 h 5 min gives "1D2H5M", and 30 min gives "0D0H30M". A zero span gives
        // just "0M".
        System.TimeSpan _span = SyncTime.GetLeftTime(info.timeout);
        string leftTimeString = string.Empty;
        if (_span.TotalDays > 0)
            leftTimeString = leftTimeString + _span.Days.ToString() + "D";
        if (_span.TotalHours > 0)
            leftTimeString = leftTimeString + _span.Hours.ToString() + "H";

        leftTimeString = leftTimeString + _span.Minutes.ToString() + "M";
        m_LeftTimeText.text = leftTimeString;
    }

    public void MakeEmpty()
    {
        ItemInfo = null;
        NGUITools.SetActive(m_ItemGroup, false);
    }

    /// <summary>
    /// Tax calculate.
    /// The tax of buying coin : Coin item count * 0.03;
    /// The tax of buying gold : Coin price * 0.03.
    /// </summary>
    void BuyDelegate(GameObject obj)
    {
        int tax = 0;
        if(ItemInfo.itemmoneyType.Get() == (int)EMoneyType._eMT_COIN)
        {
            // The cast truncates toward zero; for example 250 coins gives 7.5, so the tax is 7.
            // The tax is only shown in the popup; the buy request does not include it.
            float fTax = ItemInfo.itemCount * 0.03f;
            tax = (int)fTax;
        }
        else
        {
            float fTax = ItemInfo.price * 0.03f;
            tax = (int)fTax;
        }

        GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, string.Format(Localization.instance.Get("Confirm_MoneyBuyTax"), tax), PopupDelegate);
    }

    void PopupDelegate(PopupEndResult res)
    {
        // The popup can close after this row has been destroyed; Unity's null comparison catches
        // that, and the callback then does nothing.
        if (this == null)
        {
            return;
        }

        if (res == PopupEndResult.PER_Yes)
        {
            // The listing is identified by seller and slot; the slot is narrowed to ushort for the
            // request.
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.BuyMarkeMoney(ItemInfo.sellerID, (ushort)ItemInfo.slotID));
            GUI_PopUpManager.Instance.ShowWaitPopup();
        }
    }
}
