/*
 * Shows one row of the item auction list: name, level, time left, current bid, buyout price,
 * currency icon, and a spawned item prefab under m_Slot. Set fills the row and enables its button.
 * MakeEmpty blanks the texts, destroys the spawned item and disables the button. CreateItem looks
 * up the item's data by ID and its prefab by type, and it keeps at most one spawned instance per
 * row.
 */
using UnityEngine;

public class GUI_MarketItem : MonoBehaviour
{
    [SerializeField]
    Transform m_Slot;

    [SerializeField]
    NGUILabel m_NameText;

    [SerializeField]
    NGUILabel m_LevelText;

    [SerializeField]
    NGUILabel m_SellerText;

    [SerializeField]
    NGUILabel m_TimeText;

    [SerializeField]
    NGUILabel m_PriceText;

    [SerializeField]
    NGUILabel m_BuyoutPriceText;

    [SerializeField]
    NGUILabel m_BuyoutText;

    [SerializeField]
    NGUITexture m_GoldIcon;

    /// <summary>
    /// Holds null while the row is empty; exposed read-only through Item.
    /// </summary>
    SMarketItemInfo m_Item;

    public SMarketItemInfo Item
    {
        get { return m_Item; }
    }

    /// <summary>
    /// The row owns this spawned item instance; it is destroyed on MakeEmpty or when CreateItem
    /// replaces it.
    /// </summary>
    Transform m_ItemTransform;
	// Use this for initialization
	void Start ()
    {
	
	}

    public void Set(SMarketItemInfo info)
    {
        m_Item = info;
        m_NameText.text = info.itemName;
        m_LevelText.text = info.itemLevel.ToString();
        m_SellerText.text = string.Empty;

        // The timeout is in seconds since 1970-01-01. The epoch-based time and SyncTime.Now are
        // both converted to local time before subtracting; a timeout 90 minutes ahead gives 1 h 30
        // min.
        System.TimeSpan time = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1).AddSeconds(info.timeout)).Subtract(System.TimeZone.CurrentTimeZone.ToLocalTime(SyncTime.Now));

        string leftTime = time.Days > 0 ? time.Days.ToString() + "D " : string.Empty;

        // Minutes appear only when days and hours are both zero. For example 1 day 3 h gives "1D
        // 3H", 45 min gives "45M", and 2 days 0 h gives "2D 0H".
        leftTime += (time.Days == 0 && time.Hours == 0) ? time.Minutes.ToString() + "M" : time.Hours.ToString() + "H";
        m_TimeText.text = leftTime;

        // The current bid is shown once there is one; otherwise the minimum price is shown.
        m_PriceText.text = info.buyerPrice > 0 ? info.buyerPrice.ToString() : info.minPrice.ToString();
        m_BuyoutPriceText.text = info.maxPrice.ToString();

        m_BuyoutText.enabled = true;
        if(m_GoldIcon != null)
        {
            m_GoldIcon.enabled = true;
        }

        // moneyType 1 selects Coin[0], and any other value selects Coin[1].
        if (info.moneyType.Get() == 1)
        {
            if (m_GoldIcon != null)
            {
                m_GoldIcon.mainTexture = IconManager.Instance.Coin[0];
            }
        }
        else
        {
            if (m_GoldIcon != null)
            {
                m_GoldIcon.mainTexture = IconManager.Instance.Coin[1];
            }
        }
		// If the ID or prefab lookup fails, no new item is spawned and any earlier instance stays
		// in the slot.
		CreateItem(info.itemInfo);

        GetComponent<XUIButton>().isEnabled = true;
	}

    public void MakeEmpty()
    {
        m_Item = null;

        m_NameText.text = string.Empty;
        m_LevelText.text = string.Empty;
        m_SellerText.text = string.Empty;
        m_TimeText.text = string.Empty;
        m_PriceText.text = string.Empty;
        m_BuyoutPriceText.text = string.Empty;
        m_BuyoutText.enabled = false;

        if (m_GoldIcon != null)
        {
            m_GoldIcon.enabled = false;
        }

        if (m_ItemTransform != null)
        {
            Object.Destroy(m_ItemTransform.gameObject);
            m_ItemTransform = null;
        }

        GetComponent<XUIButton>().isEnabled = false;
    }


    void CreateItem(SItemInfo itemInfo)
    {
        ItemData item;
        if (ItemManager.Instance.Items.TryGetValue(itemInfo.ID, out item))
        {
            GameObject prefab;
            if (IconManager.Instance.ItemPrefabs.TryGetValue(item.Type, out prefab))
            {
                GameObject go = (GameObject)Object.Instantiate(prefab);
                GUI_DraggableItem di = go.GetComponent<GUI_DraggableItem>();
				di.Set(itemInfo, item, false);

				// Dragging is turned off so the displayed item cannot be dragged out of the list.
				go.GetComponent<UIButton>(). IsDraggable=false;	
                // The previous instance is destroyed before the new one replaces it, so the slot
                // never holds two.
                if (m_ItemTransform != null)
                    Object.Destroy(m_ItemTransform.gameObject);

                m_ItemTransform = go.transform;

                // After reparenting, the position and scale are reset so the item sits centred at
                // unit scale inside the slot.
                go.transform.parent = m_Slot;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
            }
        }
    }
}
