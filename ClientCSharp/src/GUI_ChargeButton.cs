/*
 * A pack button: on start it shows the price of its configured pack from the credit table for the
 * player's login type. On click it passes that price to the purchase dialog's Buy.
 */
using UnityEngine;
using System.Collections;

public class GUI_ChargeButton : MonoBehaviour
{
    [SerializeField]
    private int m_GoldID;
    [SerializeField]
    private GUI_DraggableItem m_GiftItem;
    [SerializeField]
    private NGUILabel m_PriceText;
    private XUIButton m_Button;
    private int m_Price;
    // Use this for initialization

    void Awake()
    {
        m_Button = gameObject.GetComponent<XUIButton>();
    }

	void Start ()
    {
        Refresh();
		m_Button.AddClickDelegate(ClickDelegate);
	}

    private void Refresh()
    {
        CreditData divineCreditData = DataManager.Instance.CreditData[PlayerInfomation.Instance.LoginType];
        // m_GoldID is 1-based: an id of 1 reads Price[0] and ItemID[0].
        m_Price = divineCreditData.Price[m_GoldID - 1];
        m_PriceText.text = m_Price + divineCreditData.CreditText;
        // The gift preview is set only for a positive item id when a preview slot exists.
        if (divineCreditData.ItemID[m_GoldID - 1] > 0 && m_GiftItem != null)
        {
            SItemInfo giftItemInfo = new SItemInfo();
            giftItemInfo.ID = divineCreditData.ItemID[m_GoldID - 1];
            m_GiftItem.ItemInfo = giftItemInfo;
        }
    }

    private void ClickDelegate(GameObject obj)
    {
        StartCoroutine(Charge());
    }

    private IEnumerator Charge()
    {
        LogManager.Log_Debug("login type = " + PlayerInfomation.Instance.LoginType);
        PanelManagerCtrl.GetDialogComponent<GUI_Charge>("Charge_Dlg").Buy(m_Price);
        yield return null;
    }
}
