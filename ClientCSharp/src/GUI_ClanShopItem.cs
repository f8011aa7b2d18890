/*
 * One slot of the guild shop. Set shows the item as unlocked, priced in spirit with a buy label,
 * or as locked, priced in unlock points with a lock icon, depending on whether the guild detail
 * info lists its id. A click buys an unlocked item through the Buy dialog, or asks a privileged
 * player to confirm an unlock request.
 */
using UnityEngine;

public class GUI_ClanShopItem : MonoBehaviour {

    [SerializeField]
    NGUILabel m_CostText;
    [SerializeField]
    XUIButton m_BuyButton;
    [SerializeField]
    UIButton m_Icon;
    [SerializeField]
    NGUISprite m_CoinIcon;
    [SerializeField]
    NGUISprite m_LockIcon;
    [SerializeField]
    NGUILabel m_BuyText;

    ShopItem m_ShopItem;

    public ShopItem ShopItem { get { return m_ShopItem; } set { m_ShopItem = value; } }

    void Start()
    {
        m_BuyButton.AddClickDelegate(BuyDelegate);
    }

    public void Set(ShopItem data)
    {
        // The GameObject is made active before the StartCoroutine below, because Unity can't start
        // a coroutine on an inactive object.
        NGUITools.SetActive(gameObject, true);
        m_ShopItem = data;
        if (PlayerInfomation.Instance.GuildDetailInfo.unlockiteminfos.ContainsKey(data.Id))
        {
            m_CoinIcon.spriteName = "Spirit";
            m_CoinIcon.MakePixelPerfect();
            m_BuyText.text = Localization.instance.Get("BUY");
            m_LockIcon.enabled = false;
            m_CostText.text = data.Spirit.ToString();
        }
        else
        {
            m_CoinIcon.spriteName = "UnlockPoint";
            m_CoinIcon.MakePixelPerfect();
            m_BuyText.text = Localization.instance.Get("UNLOCK");
            m_LockIcon.enabled = true;
            m_CostText.text = data.UnlockPoint.ToString();
        }
        // The icon loads asynchronously from the bundle named by the item-table entry for this id.
        StartCoroutine(IconManager.LoadIcon(ItemManager.Instance.Items[data.Id].BundleName, m_Icon.gameObject));
    }

    public void MakeEmpty()
    {
        // Hides the whole slot rather than blanking its labels; the next Set reactivates it.
        NGUITools.SetActive(gameObject, false);
        m_ShopItem = null;
    }

    void BuyDelegate(GameObject obj)
    {
        if (PlayerInfomation.Instance.GuildDetailInfo.unlockiteminfos.ContainsKey(m_ShopItem.Id))
        {
            if (m_ShopItem != null)
            {
                PanelManagerCtrl.ShowDialog("Buy_Dlg");
                PanelManagerCtrl.GetDialogComponent<GUI_Buy>("Buy_Dlg").Set(m_ShopItem, false);
            }
        }
        else
        {
            // Only privilege values 1 and 2 may request an unlock; any other value gets a warning
            // popup.
            if (PlayerInfomation.Instance.GuildPrivilege == 1 || PlayerInfomation.Instance.GuildPrivilege == 2)
            {
                GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, Localization.instance.Get("Confirm_GuildUnlockItem"), UnlockPopupDelegate);
            }
            else
            {
                GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty,
                    Localization.instance.Get("Warn_GuildUnlockPrivilege"), null);
            }
        }
    }
    void UnlockPopupDelegate(PopupEndResult res)
    {
        // The popup can close after this slot is destroyed; Unity's null comparison is then true,
        // so nothing is sent.
        if (this == null)
            return;
        if (res == PopupEndResult.OK)
        {
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UnlockGuildItem(m_ShopItem.Id));
            GUI_PopUpManager.Instance.ShowWaitPopup();
        }
    }
}
