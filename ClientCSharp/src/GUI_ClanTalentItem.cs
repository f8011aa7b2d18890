/*
 * One slot of the guild talent panel. Set loads the talent's name, spirit cost and icon, and
 * enables buying only when the guild detail info does not list the talent as unlocked. A
 * privileged player's click then confirms and sends an unlock request for the stored id.
 */
using UnityEngine;

public class GUI_ClanTalentItem : MonoBehaviour {

    [SerializeField]
    NGUILabel m_CostText;
    [SerializeField]
    XUIButton m_BuyButton;
    [SerializeField]
    UIButton m_Icon;
    [SerializeField]
    NGUISprite m_LockIcon;
    [SerializeField]
    GUI_ToolTip m_Tooltip;

    int m_ItemID;

    void Start()
    {
        m_BuyButton.AddClickDelegate(BuyDelegate);
    }

    public void Set(ClanTalentData data)
    {
        NGUITools.SetActive(gameObject, true);
        m_ItemID = data.Id;
        m_Tooltip.m_ToolTipText = data.Name;
        m_CostText.text = data.UnlockSpirit.ToString();
        
        if (PlayerInfomation.Instance.GuildDetailInfo.unlockabilityinfos.ContainsKey(data.Id))
        {
            // An unlocked talent can't be bought again, and the lock icon shows only for talents
            // not yet unlocked.
            m_BuyButton.isEnabled = false;
            m_LockIcon.enabled = false;
        }
        else
        {
            m_BuyButton.isEnabled = true;
            m_LockIcon.enabled = true;
        }
        StartCoroutine(IconManager.LoadIcon(data.IconName, m_Icon.gameObject));
    }

    public void MakeEmpty()
    {
        m_ItemID = 0;
        m_BuyButton.isEnabled = false;
        m_Tooltip.m_ToolTipText = string.Empty;
        NGUITools.SetActive(gameObject, false);
    }

    void BuyDelegate(GameObject obj)
    {
        // Privilege values 1 and 2 may unlock; any other value gets a warning popup.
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

    void UnlockPopupDelegate(PopupEndResult res)
    {
        // Stops here if the popup closes after this slot was destroyed.
        if (this == null)
            return;
        if (res == PopupEndResult.OK)
        {
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UnlockGuildAbility(m_ItemID));
            GUI_PopUpManager.Instance.ShowWaitPopup();
        }
    }
}
