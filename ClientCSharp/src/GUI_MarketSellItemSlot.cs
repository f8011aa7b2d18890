/*
 * Implements a slot in the item selling panel. The slot accepts inventory items dropped on it and
 * shows items already listed on the market. A drop reaches HandleDroppedCase through OnEZDragDrop,
 * which checks the item type, the bind flag and, for avatars, the rental attribute before calling
 * SetItem with the plain item. SetItem with a market listing reuses that overload, then fills the
 * prices, the currency icons and the remaining time. The slot shares item state with the
 * GUI_DraggableItem and UIRadioBtn on the same object. Reset clears all of it and makes the slot
 * unselectable.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_MarketSellItemSlot : MonoBehaviour
{
    [SerializeField]
    UIPicture m_Icon;

    [SerializeField]
    int m_Slot;

    [SerializeField]
    SpriteText m_CurrentPrice;

    [SerializeField]
    SpriteText m_BuyoutPrice;

    [SerializeField]
    SpriteText m_RemainTime;

    [SerializeField]
    Transform m_HideItem;

    [SerializeField]
    List<NGUITexture> m_CoinIcon; 

    /// <summary>
    /// Set for dropped items and for listed items alike.
    /// </summary>
    SItemInfo m_ItemInfo;
    /// <summary>
    /// Non-null only for an existing listing, and it then blocks further drops.
    /// </summary>
    SMarketItemInfo m_MarketItemInfo;

    public SMarketItemInfo MarketItemInfo
    {
        get { return m_MarketItemInfo; }
    }

    public SItemInfo ItemInfo
    {
        get { return m_ItemInfo; }
    }

    public int Slot
    {
        get { return m_Slot; }
    }

    public void OnEZDragDrop(EZDragDropParams parms)
    {
        EZDragDropEvent evt = parms.evt;

        // Only drop events are handled; every other drag event is ignored.
        switch (evt)
        {
            case EZDragDropEvent.Dropped:
                HandleDroppedCase(parms);
                break;
        }
    }

    public void Reset()
    {
        GetComponent<GUI_DraggableItem>().ItemInfo = null;
        m_ItemInfo = null;
        m_MarketItemInfo = null;
        m_Icon.Hide(true);

        // An empty slot is both deselected and disabled so it cannot be chosen.
        GetComponent<UIRadioBtn>().Value = false;
        GetComponent<UIRadioBtn>().controlIsEnabled = false;

        m_CurrentPrice.Text = string.Empty;
        m_BuyoutPrice.Text = string.Empty;
        m_RemainTime.Text = string.Empty;

        // Zero scale hides m_HideItem; each SetItem overload restores it to one.
        m_HideItem.localScale = Vector3.zero;       
    }

    public void SetItem(SItemInfo item)
    {
        m_ItemInfo = item;
        GetComponent<GUI_DraggableItem>().ItemInfo = item;
        m_Icon.Hide(false);
        ItemData itemInfo;

        // The icon is shown either way, but its image is loaded only for an item ID that
        // ItemManager knows.
        if (ItemManager.Instance.Items.TryGetValue(item.ID, out itemInfo))
        {
            MenuObject.Instance.LoadIcon(item, itemInfo, m_Icon.gameObject);
        }

        // Holding an item makes the slot selectable; a drop also sets Value so that it becomes
        // selected.
        GetComponent<UIRadioBtn>().controlIsEnabled = true;
        m_HideItem.localScale = Vector3.one;
    }

    public void SetItem(SMarketItemInfo item)
    {
        m_MarketItemInfo = item;
        // The plain overload runs first to set the draggable item, icon and radio state; the
        // listing fields are filled afterwards.
        SetItem(item.itemInfo);
        m_Icon.Hide(false);
        // A buyerPrice of 0 means no bid, so the minimum price is shown instead.
        m_CurrentPrice.Text = item.buyerPrice == 0 ? item.minPrice.ToString() : item.buyerPrice.ToString();
        m_BuyoutPrice.Text = item.maxPrice.ToString();

        foreach (NGUITexture it in m_CoinIcon)
        {
            if (it != null)
            {
                // This uses the same currency rule as GUI_MarketItem: moneyType 1 gives Coin[0],
                // and anything else gives Coin[1]. Null entries in the list are skipped.
                if (item.moneyType.Get() == 1)
                {
                    it.mainTexture = IconManager.Instance.Coin[0];
                }
                else
                {
                    it.mainTexture = IconManager.Instance.Coin[1];
                }
            }
        }

		// Expired and cancelled listings show localized status text; every other state shows a
		// countdown.
		if(item.state.Get()== EMarketState._eMS_TIMEOUT)
		{
			m_RemainTime.Text = Localization.instance.Get("Market_TimeOut");	
		}else if(item.state.Get()== EMarketState._eMS_CANCEL){
			m_RemainTime.Text = Localization.instance.Get("Market_Canceled");
		}else{
	        System.TimeSpan span = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)
	            .AddSeconds(item.timeout)).Subtract(System.TimeZone.CurrentTimeZone.ToLocalTime(SyncTime.Now));
	        string remainTime = span.Days > 0 ? span.Days.ToString() + "D " : string.Empty;
	        // Under an hour shows "<1H". For example 2 days 5 h gives "2D 5H", 40 min gives "<1H",
	        // and 1 day 30 min gives "1D 0H".
	        remainTime += (span.Days == 0 && span.Hours == 0) ? "<1H" : span.Hours.ToString() + "H";

	        m_RemainTime.Text = remainTime;		
		}
        m_HideItem.localScale = Vector3.one;
    }

    void HandleDroppedCase(EZDragDropParams parms)
    {
        LogManager.Log_Debug(parms.dragObj.name + " was dropped on selling slot!");

        // A slot that already holds a listing sends the dragged item back.
        if (m_MarketItemInfo != null)
        {
            parms.dragObj.CancelDrag();
            return;
        }

        GUI_DraggableItem item = parms.dragObj.gameObject.GetComponent<GUI_DraggableItem>();
        ItemType itemType = item.ItemType;

		// Belts, necklaces, rings, weapons and materials share one check, and wings repeat it; any
		// type not named in the three branches is ignored.
		if (itemType == ItemType.BELT || itemType == ItemType.NECKLACE || itemType == ItemType.RING || itemType == ItemType.WEAPON || itemType == ItemType.MATERIAL)
		{
            // Bit 0 of the item flag marks a bound item, which is refused with a warning and the
            // drag cancelled.
            if (((item.ItemInfo.flag) & 0x1) > 0)
            {
                GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("Warn_SellBindItem"), null);
                parms.dragObj.CancelDrag();
                return;
            }

            SetItem(item.ItemInfo);
            GetComponent<UIRadioBtn>().Value = true;
		}
        else if (itemType == ItemType.WING)
        {
            if (((item.ItemInfo.flag) & 0x1) > 0)
            {
                GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("Warn_SellBindItem"), null);
                parms.dragObj.CancelDrag();
                return;
            }

            SetItem(item.ItemInfo);
            GetComponent<UIRadioBtn>().Value = true;
        }
		else if(itemType == ItemType.AVATAR)
		{
			// An avatar carrying a time attribute is refused with a rental warning before the bind
			// check runs.
			foreach (SItemAttributeInfo attr in item.ItemInfo.property)
            {
                if (attr.attrID == SItemAttribTypeEnum.SITEMATTR_TIME)
                {
                    GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("Warn_SellRentItem"), null);
	                return;
                }
            }

            if (((item.ItemInfo.flag) & 0x1) > 0)
            {
                GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("Warn_SellBindItem"), null);
                parms.dragObj.CancelDrag();
                return;
            }

            SetItem(item.ItemInfo);
            GetComponent<UIRadioBtn>().Value = true;
		}
		
    }
}
