/*
 * Drop target for selling items. When an item is dropped it records the item and works out the bag
 * id, then shows a confirmation with the item name and price. An OK answer sends a SaleItem
 * request for the whole stack and plays the sell sound. The item and bag id are kept in fields
 * between the drop and the popup's answer.
 */
using UnityEngine;

public class GUI_SellItemSlot : MonoBehaviour {
    /// <summary>
    /// 是否為在家裡的物品（不用計算背包裝置的slot）
    /// </summary>
    [SerializeField] private bool m_HomeItem;
    private SItemInfo m_CurrentItemInfo;

    private int m_CurrentBagId = -1;

    public void OnEZDragDrop( EZDragDropParams parms )
    {
        EZDragDropEvent evt = parms.evt;
        // Only DROPPED is handled. Other drag events are ignored.
        switch ( evt )
        {
            case EZDragDropEvent.DROPPED:
                HandleDroppedCase( parms );
                break;
        }
    }


    private void HandleDroppedCase( EZDragDropParams parms )
    {
        LogManager.Log_Debug( parms.dragObj.name + " was dropped to sell" );

        GUI_DraggableItem drag = parms.dragObj.gameObject.GetComponent<GUI_DraggableItem>();
        m_CurrentItemInfo = drag.ItemInfo;

        GUI_ItemEquipSlot drop = drag.Slot.GetComponent<GUI_ItemEquipSlot>();
        // Bag id 3 is used for home items. Otherwise it is 1 when the dragged item's slot is an
        // equip slot, and 2 when it is not.
        if ( m_HomeItem )
        {
            m_CurrentBagId = 3;
        }
        else
            m_CurrentBagId = drop.IsEquipSlot ? 1 : 2;

        string prize = string.Empty;
        string cost = string.Empty;
        ItemData data;
        // If the id is missing from the item table, the prompt shows empty strings for both name
        // and price.
        if ( ItemManager.Instance.Items.TryGetValue( m_CurrentItemInfo.ID, out data ) )
        {
            prize = data.Name;
            // Sell price times stack size: 15 coins times 4 items shows "60".
            cost = ( data.CoinSell * m_CurrentItemInfo.count ).ToString( );
        }
        // The SellZero flag forces the shown price to "0", even when the lookup failed.
        if ( ( m_CurrentItemInfo.flag & (int)ItemFlag.ItemFlag_SellZero ) > 0 )
        {
            cost = "0";
        }
       
		SoundManager.Instance.UISounds.Play( "ItemSellPopup", this.gameObject );
       	GUI_PopUpManager.Instance.ShowSimplePopup("Are you Sure?", 
			string.Format( Localization.instance.Get("Confirm_Sell"), prize, cost ), 
			"NO", "YES", new PopUpEndEvent( this.OnSellPopUpCloseEvent ) );
    }

    private void OnSellPopUpCloseEvent( PopupEndResult result )
    {
        // A destroyed Unity object compares equal to null, so a late popup answer does nothing.
        if ( this == null )
        {
            return;
        }
        switch ( result )
        {
            case PopupEndResult.OK:
                LogManager.Log_Debug( "Bag " + m_CurrentBagId + " Slot " + m_CurrentItemInfo.slot + " Count " + m_CurrentItemInfo.count );
                // Sends the full count of the stored item, so the whole stack is sold.
                CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.SaleItem( (byte)m_CurrentBagId, (uint)m_CurrentItemInfo.slot, (uint)m_CurrentItemInfo.count));
				SoundManager.Instance.UISounds.Play( "ItemSell", this.gameObject );
                break;
            case PopupEndResult.CANCEL:
                break;
            default:
                break;
        }
    }
}
