/*
 * Tooltip step for equipping a card: activating it shows an unlock popup with item 700001's icon,
 * and moving an item into slots 11 to 15 while active finishes the step.
 */
using UnityEngine;

public class Tutorial_ToolTip_EquipCard : Tutorial_ToolTip {

    [SerializeField]
    private Transform m_ItemSlot;

	// Use this for initialization
	protected override void Start () {
		base.Start();
        MenuObject.Instance.onNotifyItemSwap += On_NotifyItemSwap;
	}

    private void OnDestroy()
    {
        // Unsubscribing here stops MenuObject's event from keeping this destroyed tooltip.
        MenuObject.Instance.onNotifyItemSwap -= On_NotifyItemSwap;
    }
	
	public override void SetActive (bool _active) {
        base.SetActive(_active);
        if (_active)
        {
            GameObject cardIcon = Instantiate(IconManager.Instance.ItemPrefabs[5]) as GameObject;
            GUI_DraggableItem dragitem = cardIcon.GetComponent<GUI_DraggableItem>();
            SItemInfo itemInfo = new SItemInfo();
            itemInfo.ID = 700001;
            dragitem.Set(itemInfo, ItemManager.Instance.Items[700001], false);
            cardIcon.GetComponent<UIButton>().isDraggable = false;
            PanelManagerCtrl.ShowDialog("UnlockPopup_Dlg");
            PanelManagerCtrl.GetDialogComponent<GUI_UnlockPopup>("UnlockPopup_Dlg").Set(cardIcon, "You just got a card!", 
                "Cards can give you extra abilities to give you the edge in battle. A card can only be used once, but they can be easily found in chests and the shop");
        }
    }

    public void On_NotifyItemSwap(byte srcbagID, uint srcslot, byte dstbagID, uint dstslot)
    {
        // Unity makes a destroyed object test false, so a handler still subscribed after
        // destruction removes itself.
        if (!this)
        {
            MenuObject.Instance.onNotifyItemSwap -= On_NotifyItemSwap;
            return;
        }
        if (m_InActive && dstslot >= 11 && dstslot <= 15)
        {
            SetActive(false);
            // Advances to the following tooltip state and records the inventory tutorial bit.
            PanelTutorial.Instance.SetTutorialState(ID + 1);
            PanelTutorial.Instance.SetTutorialCompleteFlag(PanelTutorial.STEP_INVENTORY);
        }
    }
}
