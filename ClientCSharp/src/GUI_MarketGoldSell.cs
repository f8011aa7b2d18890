/*
 * Runs the dialog that lists gold or silver coins for sale in one of the player's market slots.
 * The opener sets SlotID right after showing the dialog, and it is read only when OK is pressed.
 * Switching currency clears both inputs and swaps the icons, and the inputs accept only up to six
 * digits. OK checks the amounts against the player's balance, sends one sell request, shows a wait
 * popup and destroys the dialog without waiting for the reply.
 */
using UnityEngine;

public class GUI_MarketGoldSell : MonoBehaviour
{
    [SerializeField]
    NGUICheckbox m_SelectGold;

    [SerializeField]
    NGUICheckbox m_SelectCoin;

    [SerializeField]
    NGUIInput m_ItemText;

    [SerializeField]
    NGUISprite m_ItemIcon;

    [SerializeField]
    NGUIInput m_PriceText;

    [SerializeField]
    NGUISprite m_PriceIcon;

    [SerializeField]
    NGUICheckbox m_SelectDay1;

    [SerializeField]
    NGUICheckbox m_SelectDay3;

    [SerializeField]
    NGUICheckbox m_SelectDay7;

    [SerializeField]
    XUIButton m_OKBtn;

    [SerializeField]
    XUIButton m_CloseBtn;

    public int SlotID
    {
        get;
        set;
    }

	// Use this for initialization
	void Start ()
    {
        // Gold is checked before the handlers are attached, and OnGoldSelect is then called
        // directly so the icons and empty fields match the default.
        m_SelectGold.isChecked = true;
        m_SelectGold.onStateChange += OnGoldSelect;
        m_SelectCoin.onStateChange += OnCoinSelect;

        m_ItemText.validator += NumValidator;
        m_PriceText.validator += NumValidator;

        m_OKBtn.AddClickDelegate(OKBtnDelegate);
        m_CloseBtn.AddClickDelegate(CloseDelegate);

        OnGoldSelect(true);
	}

    void OnGoldSelect(bool value)
    {
        if (value)
        {
            // Both fields are cleared on a currency switch because the amount and price would
            // otherwise refer to the other currency.
            m_ItemText.text = string.Empty;
            m_PriceText.text = string.Empty;
            m_ItemIcon.spriteName = "G-coin";
            m_PriceIcon.spriteName = "S-coin";
        }
    }

 
    void OnCoinSelect(bool value)
    {
		if (value)
        {
            m_ItemText.text = string.Empty;
            m_PriceText.text = string.Empty;
            m_ItemIcon.spriteName = "S-coin";
            m_PriceIcon.spriteName = "G-coin";
        }
    }

    void OKBtnDelegate(GameObject obj)
    {
        int iCoinCount = 0;
        int iPrice = 0;
							
        // An empty or non-numeric field returns with no message. The six-digit validator keeps
        // values at 999999 or below, so parsing does not overflow.
        if (!int.TryParse(m_ItemText.text, out iCoinCount) || !int.TryParse(m_PriceText.text, out iPrice))
        {
            return;
        }

        // Zero amounts or prices are ignored with no message.
        if (iCoinCount <= 0 || iPrice <= 0)
        {
            return;
        }

        // The duration sent is fixed at three days.
        EMarketTime iTime = EMarketTime._eMKT_3DAY;

        if (m_SelectGold.isChecked)
        {
            // The balance check runs before the 1000-gold cap, so a short balance shows the
            // less-money error first.
            if(iCoinCount > (long)PlayerInfomation.Instance.MoneyInfo.gold)
            {
                GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("eGS_LessMoney"), null);
                return;
            }
			if(iCoinCount>1000){
            	GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("Warn_SellGoldMaxValue"), null);
				return;
			}	
            // Gold is offered for a coin price; the count and price go out as uint and the slot as
            // byte.
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.SellMoneyToMarket(EMoneyType._eMT_GOLD, (uint)iCoinCount, (byte)SlotID, EMoneyType._eMT_COIN, (uint)iPrice, iTime)); 
            GUI_PopUpManager.Instance.ShowWaitPopup();
            PanelManagerCtrl.DestroyDialog("MarketSellGold_Dlg");
        }
        else
        {
            // Coin listings are checked only against the coin balance; they have no per-listing
            // cap.
            if (iCoinCount > (long)PlayerInfomation.Instance.MoneyInfo.coin)
            {
                GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("eGS_LessMoney"), null);
                return;
            }

            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.SellMoneyToMarket(EMoneyType._eMT_COIN, (uint)iCoinCount, (byte)SlotID, EMoneyType._eMT_GOLD, (uint)iPrice, iTime));
            GUI_PopUpManager.Instance.ShowWaitPopup();
            PanelManagerCtrl.DestroyDialog("MarketSellGold_Dlg");
        }
    }

    void CloseDelegate(GameObject obj)
    {
        PanelManagerCtrl.DestroyDialog("MarketSellGold_Dlg");
    }

    char NumValidator(string current, char ch)
    {
        // Returning (char)0 rejects the keystroke. The length check uses the text before the new
        // character, so "12345" accepts a sixth digit and "123456" rejects a seventh.
        if (ch >= '0' && ch <= '9' && current.Length < 6)
        {
            return ch;
        }
        return (char)0;
    }
}
