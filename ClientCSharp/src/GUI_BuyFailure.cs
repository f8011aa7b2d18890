/*
 * Shows why a purchase failed in "BuyFailure_Dlg", filled through Show with a server error reason.
 * Known codes get a localized message, and codes 124 and 152 can also show a charge button. What
 * that button does depends on the static CurrencyType, which GUI_Buy sets just before calling
 * Show: currency 1 reopens the purchase dialog on shop item 800019, and any other value calls
 * MenuObject.Charge.
 */
using UnityEngine;

public class GUI_BuyFailure : MonoBehaviour {

	[SerializeField] NGUILabel m_FailureReasonText;
	[SerializeField] UIButton m_FailureCloseBtn;
	[SerializeField] UIButton m_FailureChargeButton;
	
	[SerializeField] NGUILabel m_GetGoldText;
	
	UIPanel m_Panel;
	
	/// <summary>
	/// Static, so the value set by GUI_Buy is shared by every instance.
	/// </summary>
	static int m_CurrencyType = 0;
	
	void Start()
	{
		m_FailureCloseBtn.AddValueChangedDelegate(FailureCloseDelegate);
		m_FailureChargeButton.AddValueChangedDelegate(FailureChargeDelegate);
	}
    
    public static int CurrencyType
    {
        get
        {
            return m_CurrencyType;
        }
        set
        {
            m_CurrencyType = value;
        }
    }
	
	void FailureCloseDelegate(IUIObject obj)
	{
        PanelManagerCtrl.DestroyDialog("BuyFailure_Dlg");
	}
	
	void FailureChargeDelegate(IUIObject obj)
	{
		PanelManagerCtrl.DestroyDialog("BuyFailure_Dlg");
        if (m_CurrencyType == 1)
        {
            PanelManagerCtrl.GetDialogComponent<GUI_Buy>("Buy_Dlg").Set(new ShopItem(ItemManager.Instance.ShopItems[800019]), false);
            PanelManagerCtrl.ShowDialog("Buy_Dlg");
        }
        else
        {
            MenuObject.Instance.Charge();
        }
	}
	
	public void Show(EServerErrorType reason)
	{
        // The charge button is hidden by scaling it to zero, and only the cases below that offer
        // charging scale it back.
        m_FailureChargeButton.transform.localScale = Vector3.zero;
		m_GetGoldText.text = string.Empty;
		// Unlisted codes keep this fixed English text.
		string msg = "Sorry, your purchase could not be processed.";
		switch (reason.Get())
		{
		case 124:
			msg = Localization.instance.Get( reason.GetString());
            // For code 124 the charge offer appears only when the currency is not 1; code 152
            // always shows it.
            if (CurrencyType != 1)
            {
                m_GetGoldText.text = Localization.instance.Get("GetGold");
                m_FailureChargeButton.transform.localScale = Vector3.one;
            }
			break;
		case 127:
			msg = Localization.instance.Get( reason.GetString() );
			break;
        case 123:
			msg = Localization.instance.Get( reason.GetString() );
            break;
		case 152:
			msg = Localization.instance.Get( reason.GetString() );
			m_GetGoldText.text = Localization.instance.Get("GetGold");
			m_FailureChargeButton.transform.localScale = Vector3.one;
			break;
		case 208:
			msg = Localization.instance.Get( reason.GetString() );
			break;
		case 207:
			msg = Localization.instance.Get( reason.GetString() );
			break;
		case 209:
			msg = Localization.instance.Get( reason.GetString() );
			break;
		default:
			break;
		}
		m_FailureReasonText.text = msg;

		PanelManagerCtrl.ShowDialog("BuyFailure_Dlg");

        LogManager.Log_Error("On_BuyItemFailed: " + reason.GetString());
	}
}
