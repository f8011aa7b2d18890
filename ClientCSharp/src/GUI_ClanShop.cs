/*
 * Guild shop panel that splits the guild shop catalogue into four tabs and pages the active tab
 * across a fixed set of item slots. Start builds the tab lists once, hooks the tab checkboxes,
 * paging buttons and MenuObject events, then shows the player's spirit and opens tab 1. When guild
 * detail info arrives, the unlock-point and remaining-spirit labels update and the current page is
 * redrawn, so each slot reads the unlock list again.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_ClanShop : MonoBehaviour {

    [SerializeField]
    List<GUI_ClanShopItem> m_Items;
    [SerializeField]
    XUIButton m_NextPageBtn;
    [SerializeField]
    XUIButton m_PrevPageBtn;
    [SerializeField]
    SpriteText m_PageText;
    [SerializeField]
    NGUILabel m_SpiritText;
    [SerializeField]
    NGUILabel m_UnlockPointText;
    [SerializeField]
    NGUILabel m_LeftSpiritText;

    [SerializeField]
    NGUICheckbox m_Tab1Btn;
    [SerializeField]
    NGUICheckbox m_Tab2Btn;
    [SerializeField]
    NGUICheckbox m_Tab3Btn;
    [SerializeField]
    NGUICheckbox m_Tab4Btn;

    /// <summary>
    /// Points at one of the four tab lists. ShowTab1Delegate first sets it in Start, and FillPage
    /// reads it, so a tab must be shown before any redraw.
    /// </summary>
    List<ShopItem> m_CurrentList;
    List<ShopItem> m_Tab1List = new List<ShopItem>();
    List<ShopItem> m_Tab2List = new List<ShopItem>();
    List<ShopItem> m_Tab3List = new List<ShopItem>();
    List<ShopItem> m_Tab4List = new List<ShopItem>();

    int m_CurrentPage = 1;
    int m_AllPage = 1;

    void Start()
    {
        // Init runs before any handler is hooked, so the tab lists are complete when the first tab
        // is drawn.
        Init();
        m_Tab1Btn.onStateChange += ShowTab1Delegate;
        m_Tab2Btn.onStateChange += ShowTab2Delegate;
        m_Tab3Btn.onStateChange += ShowTab3Delegate;
        m_Tab4Btn.onStateChange += ShowTab4Delegate;

        MenuObject.Instance.onGetGuildDetailInfoResult += On_GetGuildDetailInfo;
        MenuObject.Instance.onUpdateCharSpirit += On_UpdateCharSpirit;
        m_NextPageBtn.AddClickDelegate(NextPageDelegate);
        m_PrevPageBtn.AddClickDelegate(PrevPageDelegate);
        On_UpdateCharSpirit();
        // Called directly so m_CurrentList is set before any detail-info event can reach FillPage.
        ShowTab1Delegate(true);
    }

    void OnDestroy()
    {
        MenuObject.Instance.onGetGuildDetailInfoResult -= On_GetGuildDetailInfo;
        MenuObject.Instance.onUpdateCharSpirit -= On_UpdateCharSpirit;
    }
    
    void On_GetGuildDetailInfo()
    {
        if (!this)
        {
            MenuObject.Instance.onGetGuildDetailInfoResult -= On_GetGuildDetailInfo;
            return;
        }
        m_UnlockPointText.text = PlayerInfomation.Instance.GuildDetailInfo.guildunlockpoint.ToString();
        m_LeftSpiritText.text = PlayerInfomation.Instance.GuildDetailInfo.dayguildSpiritlimit.leftspirit.ToString();
        // Redraws so each slot switches between its buy and unlock state from the refreshed unlock
        // list.
        FillPage();
    }
    void On_UpdateCharSpirit()
    {
        if (!this)
        {
            MenuObject.Instance.onUpdateCharSpirit -= On_UpdateCharSpirit;
            return;
        }
        m_SpiritText.text = PlayerInfomation.Instance.Spirit.ToString();
    }
    void Init()
    {
        foreach(KeyValuePair<int, ShopGuildItemData> item in ItemManager.Instance.ShopGuildItemData)
        {
            ShopItem info = new ShopItem(item.Value);
            // Items whose ShopTab is outside 1 to 4 are dropped and never shown.
            switch (info.ShopTab)
            {
                case 1:
                    m_Tab1List.Add(info);
                    break;
                case 2:
                    m_Tab2List.Add(info);
                    break;
                case 3:
                    m_Tab3List.Add(info);
                    break;
                case 4:
                    m_Tab4List.Add(info);
                    break;
                default:
                    break;
            }
        }
    }

    void FillPage()
    {
        for(int i = 0; i < m_Items.Count; i++)
        {
            // Slot i on page p shows entry (p - 1) * slots + i; unused slots are hidden by
            // MakeEmpty.
            int index = m_Items.Count * (m_CurrentPage - 1) + i;
            if (index < m_CurrentList.Count)
                m_Items[i].Set(m_CurrentList[index]);
            else
                m_Items[i].MakeEmpty();
        }
        m_PageText.Text = m_CurrentPage + "/" + m_AllPage;
    }

    #region Tab Delegate
    void ShowTab1Delegate(bool value)
    {
        // Only the newly checked tab acts; a call with false for the tab being unchecked does
        // nothing.
        if (value)
        {
            m_CurrentList = m_Tab1List;
            m_CurrentPage = 1;
            // Ceiling division: 9 items over 8 slots gives (8 / 8) + 1 = 2 pages.
            m_AllPage = (m_CurrentList.Count - 1) / m_Items.Count + 1;
            FillPage();
        }
    }
    void ShowTab2Delegate(bool value)
    {
        if (value)
        {
            m_CurrentList = m_Tab2List;
            m_CurrentPage = 1;
            m_AllPage = (m_CurrentList.Count - 1) / m_Items.Count + 1;
            FillPage();
        }
    }
    void ShowTab3Delegate(bool value)
    {
        if (value)
        {
            m_CurrentList = m_Tab3List;
            m_CurrentPage = 1;
            m_AllPage = (m_CurrentList.Count - 1) / m_Items.Count + 1;
            FillPage();
        }
    }
    void ShowTab4Delegate(bool value)
    {
        if (value)
        {
            m_CurrentList = m_Tab4List;
            m_CurrentPage = 1;
            m_AllPage = (m_CurrentList.Count - 1) / m_Items.Count + 1;
            FillPage();
        }
    }
    #endregion

    #region Button Delegate

    void NextPageDelegate(GameObject obj)
    {
        // Paging wraps: Next past the last page returns to 1, and Prev before page 1 goes to the
        // last page.
        if (m_CurrentPage < m_AllPage)
            m_CurrentPage++;
        else
            m_CurrentPage = 1;
        FillPage();
    }
    void PrevPageDelegate(GameObject obj)
    {
        if (m_CurrentPage > 1)
            m_CurrentPage--;
        else
            m_CurrentPage = m_AllPage;
        FillPage();
    }
    #endregion
}
