/*
 * Repair-mode toggle button. While the mode is on, the system cursor is hidden, a custom cursor
 * texture is drawn at the pointer, and item clicks are routed to this button. Clicking a
 * repairable item prices it with GetRepairMoney and asks for confirmation, and OK sends a repair
 * request for that bag and slot. MenuObject's onRepairOver event ends the mode, and the item-click
 * subscription exists only while the mode is on. GetRepairMoney is static, so the repair-all
 * button shares it.
 */
using UnityEngine;

public class GUI_RepairButton : MonoBehaviour {
	[SerializeField]
	private Texture m_CursorTex;
	
	private XUIButton m_Btn;
	
	/// <summary>
	/// True while repair mode is on. OnGUI draws the custom cursor only then.
	/// </summary>
	private bool m_InRepair;
	
	/// <summary>
	/// The bag and item from the last item click, kept until the confirmation popup answers.
	/// </summary>
	private int m_BagID;
	private SItemInfo m_ItemInfo;
	
	void Start()
	{
		m_Btn = gameObject.GetComponent<XUIButton>();
		m_Btn.AddClickDelegate( ClickDelegate );
		
		MenuObject.Instance.onRepairOver += On_RepairOver;
	}
	
	/// <summary>
	/// Removing a delegate that was never added is a no-op, so both removals are fine whether or
	/// not repair mode was on.
	/// </summary>
	void OnDestroy()
	{
		MenuObject.Instance.onRepairOver -= On_RepairOver;
		MenuObject.Instance.onUserClickItem -= On_UserClickItem;
	}

    /// <summary>
    /// The cost comes from the gap between item.durability and the durability attribute. For weapon
    /// type 1, with PHYATK 50, durability 100 and attribute 60, the cost is 50*20*40/100 = 400.
    /// Types 2, 3 and 4 cost the gap itself, 40. Other types cost 0. VIP level above zero takes 20%
    /// off.
    /// </summary>
    public static int GetRepairMoney(SItemInfo item)
    {
        // 根據耐久和價錢的對稱MAP表， 反算回去沒有用到的耐久度
        // weapon的耐久度和價錢是 耐久度單位 * 20， 精算師都要哭了QQ...
        int BrokenDura = -1;

        float repairPrice = 0;
        foreach (SItemAttributeInfo attrItem in item.property)
        {
            //15 is the broken attr
            if (attrItem.attrID == SItemAttribTypeEnum.SITEMATTR_DURABILITY)
            {
                BrokenDura = attrItem.attrVal;
                break;
            }
        }

        // An item without a durability attribute costs 0, so it counts as needing no repair.
        if (BrokenDura == -1)
            return 0;

        ItemData itemdata = ItemManager.Instance.Items[item.ID];
        if (itemdata.Type == 1)    // 1:weapon
        {
            int weaponId = -1;
            foreach (SItemAttributeInfo attrItem in item.property)
            {
                if (attrItem.attrID == SItemAttribTypeEnum.SITEMATTR_PHYATK)
                {
                    weaponId = attrItem.attrVal;
                    break;
                }
            }

            if (weaponId == -1)
                return 0;

            repairPrice = (weaponId * 20f) * ((long)item.durability - BrokenDura) / (float)item.durability; // 耐久度
           

        }
        
        else if ( itemdata.Type == 4 || 
		    itemdata.Type == 2 ||
		    itemdata.Type == 3     )        // 2:armor 靴子 手環 項鍊 3:Hat 帽子 面具
        {
            repairPrice = ((long)item.durability - BrokenDura); // 耐久度
        }

        repairPrice *= 1.0f;

        //check vip 20% deduct
        if (PlayerInfomation.Instance.VipData.viplevel > 0)
        {
            // For example, 400 becomes 320 and 40 becomes 32.
            repairPrice *= 0.8f;
        }

        // The cast truncates toward zero, so 32.8 becomes 32.
        return (int)repairPrice;
    }
	
	void ClickDelegate( GameObject obj )
	{
		if( m_InRepair )
		{
			m_InRepair = false;
			// Turning the mode off goes through MenuObject rather than restoring the cursor here.
			MenuObject.Instance.On_RepairOver();
		}
		else 
		{
			m_InRepair = true;
			// Item clicks reach this button only while repair mode is on.
			MenuObject.Instance.onUserClickItem += On_UserClickItem;
			Screen.showCursor = false;
		}
	}
	
	void On_RepairOver()
	{
		// A destroyed button unsubscribes itself when the event reaches it.
		if( !this )
		{
			MenuObject.Instance.onRepairOver -= On_RepairOver;
			return;
		}
		MenuObject.Instance.onUserClickItem -= On_UserClickItem;
		m_InRepair = false;
		Screen.showCursor = true;
	}
	
	void On_UserClickItem( SItemInfo info, int bagID )
	{
		if( !this )
		{
			MenuObject.Instance.onUserClickItem -= On_UserClickItem;
			return;
		}
		ItemData item = ItemManager.Instance.Items[info.ID];
		// Only types 1 to 4 can be priced. Any other type, or a cost of 0, falls through to the
		// no-wear error.
		if( item.Type == 1   ||   // weapon
		    item.Type == 4   || 
		    item.Type == 2   ||
		    item.Type == 3      // Hat
		    )
		{
			int RepairMoney = GetRepairMoney(info);
			if( RepairMoney > 0 )
			{
				m_BagID = bagID;
				m_ItemInfo = info;
            	GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, string.Format(Localization.instance.Get("Confirm_Repair"), RepairMoney), new PopUpEndEvent(this.PopupDelegate));
            	// Repair mode ends as soon as the popup appears. The choice survives in m_BagID
            	// and m_ItemInfo.
            	MenuObject.Instance.On_RepairOver();
            	return;
			}
		}

        GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("eItemError_Repair_NoWearOut"), null);
        MenuObject.Instance.On_RepairOver();
        return;

	}
	
	void PopupDelegate( PopupEndResult res )
	{
		if( !this )
		{
			return;
		}
		if( res == PopupEndResult.OK )
		{
			// m_ItemInfo is cleared after sending, so one confirmation sends at most one request.
			if( m_ItemInfo != null )
			{
				CS_Main.Instance.g_commModule.SendMessage( ProtocolGame_SendRequest.RepairItem((byte)m_BagID, (uint)m_ItemInfo.slot) );
				GUI_PopUpManager.Instance.ShowWaitPopup();
				
				m_ItemInfo = null;
			}
		}
	}
	
	void OnGUI()
	{
		if( m_InRepair )
		{
			// GUI space counts y downward while Input.mousePosition counts it upward, hence
			// Screen.height minus y. The 46x43 texture's top-left corner sits at the pointer.
			Rect r = new Rect( Input.mousePosition.x, Screen.height - Input.mousePosition.y, 46, 43 );
			GUI.DrawTexture( r, m_CursorTex );
		}
	}
}
