/*
 * Drives the gold and silver exchange market page. The page has a paged list of other players'
 * listings (m_Items) and a panel of the player's own sale slots (m_Slots). Awake defers the first
 * refresh until the panel's first transition ends, and Start wires the buttons, the tab checkboxes
 * and two MenuObject events. Searches and page turns are sent to the server as requests. Their
 * answers come back through onSearchMarketMoneyItemsResult, and the own-slot list is redrawn from
 * PlayerInfomation whenever onMarketMoneyItemUpdate fires. OnDestroy removes both event handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_MarketGold : MonoBehaviour
{
    [SerializeField]
    List<GUI_MarketGoldItem> m_Items;
    [SerializeField]
    List<GUI_MarketGoldSlot> m_Slots;

    [SerializeField]
    XUIButton m_NextPageBtn;

    [SerializeField]
    XUIButton m_PrevPageBtn;

    [SerializeField]
    NGUILabel m_PageText;

    [SerializeField]
    NGUICheckbox m_TabGold;

    [SerializeField]
    NGUICheckbox m_TabSilver;

    [SerializeField]
    NGUICheckbox m_TabDesc;

    [SerializeField]
    NGUICheckbox m_TabAsc;

    UIPanel m_Panel;

    /// <summary>
    /// A single search condition object is reused; each DoSearch overwrites all three of its fields
    /// before sending it.
    /// </summary>
    SMarketMoneySearch m_SearchCondition = new SMarketMoneySearch();
	// Use this for initialization
	void Awake ()
    {
        m_Panel = gameObject.GetComponent<UIPanel>();
        // OnStart runs when transition 0 finishes, so the first search happens only once the panel
        // has opened.
        m_Panel.GetTransition(0).AddTransitionEndDelegate(OnStart);
	}

    void Start()
    {
        m_NextPageBtn.AddClickDelegate(NextPageDelegate);
        m_PrevPageBtn.AddClickDelegate(PrevPageDelegate);

        m_TabGold.onStateChange += DoSearch;
        m_TabSilver.onStateChange += DoSearch;
        m_TabDesc.onStateChange += DoSearch;
        m_TabAsc.onStateChange += DoSearch;

        MenuObject.Instance.onSearchMarketMoneyItemsResult += On_SearchMarketMoneyItemsResult;
        MenuObject.Instance.onMarketMoneyItemUpdate += On_MarketMoneyItemUpdate;
    }

    void OnDestroy()
    {
        MenuObject.Instance.onSearchMarketMoneyItemsResult -= On_SearchMarketMoneyItemsResult;
        MenuObject.Instance.onMarketMoneyItemUpdate -= On_MarketMoneyItemUpdate;
    }
	
    public void OnStart(EZTransition trans)
    {
        // An empty result vector clears every listing row and shows page 1 until the server's
        // answer arrives.
        On_SearchMarketMoneyItemsResult(new vectorMarketMoneyInfo(), 0);
        DoSearch(true);
        On_MarketMoneyItemUpdate();
    }

    public void On_SearchMarketMoneyItemsResult(vectorMarketMoneyInfo itemInfoVec, int curPageIdx)
    {
        // `!this` is true once Unity has destroyed the component, so a late event removes the
        // handler and touches no UI.
        if (!this)
        {
            MenuObject.Instance.onSearchMarketMoneyItemsResult -= On_SearchMarketMoneyItemsResult;
            return;
        }
        // Rows past the result count are emptied, and results past the number of rows are not
        // shown.
        for (int i = 0; i < m_Items.Count; ++i)
        {
            if (i < itemInfoVec.Count)
            {
                m_Items[i].Set((SMarketMoneyInfo)itemInfoVec[i]);
            }
            else
            {
                m_Items[i].MakeEmpty();
            }
        }
        // The page index is zero-based; for example 0 is shown as page 1.
        m_PageText.text = string.Format(Localization.instance.Get("PAGE"), curPageIdx + 1); 
    }

    public void On_MarketMoneyItemUpdate()
    {
        if (!this)
        {
            MenuObject.Instance.onMarketMoneyItemUpdate -= On_MarketMoneyItemUpdate;
            return;
        }
        foreach (var s in m_Slots)
        {
            s.MakeEmpty();
        }

        // Each listing's slotID is used as an index into m_Slots, so it must be within
        // 0..m_Slots.Count-1.
        foreach (SMarketMoneyInfo m in PlayerInfomation.Instance.MarketMoneyItems)
        {
            m_Slots[m.slotID].Set(m);
        }
    }

    void NextPageDelegate(GameObject obj)
    {
        // The request carries only a direction; the server keeps the current page, and the new
        // page arrives through On_SearchMarketMoneyItemsResult.
        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.SearchMarketMoneyPage(true));

    }

   
    void PrevPageDelegate(GameObject obj)
    {
        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.SearchMarketMoneyPage(false));
    }

    void DoSearch(bool value)
    {
        // Only the checked notification sends a request; an unchecked notification does nothing.
        if (value)
        {
            if (m_TabGold.isChecked)
            {
                // Any state other than the gold tab being checked searches coin listings, and any
                // state other than Desc being checked sorts ascending.
                m_SearchCondition.itemmoneyType = EMoneyType._eMT_GOLD;
            }
            else
            {
                m_SearchCondition.itemmoneyType = EMoneyType._eMT_COIN;
            }

            if (m_TabDesc.isChecked)
            {
                m_SearchCondition.isDesc = true;
            }
            else
            {
                m_SearchCondition.isDesc = false;
            }

            m_SearchCondition.unitPrice = true;

            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.SearchMarketMoneys(m_SearchCondition));
        }
    }
}
