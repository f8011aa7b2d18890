/*
 * Slot for applying a skin booster to a weapon. Show opens the dialog only from the player home
 * panel, resets it, records the booster's inventory slot and item id, loads its icon, and switches
 * the inventory dialog with SwitchTo(1). Only weapons dropped onto the slot are taken. OK sends a
 * change-skin request that pairs the weapon's slot with the booster's slot, after a confirmation
 * popup for one booster id. Cancel dismisses the panel.
 */
using UnityEngine;

public class GUI_WeaponSkinSlot : GUI_CraftItemSlot
{
	[SerializeField]
	private XUIButton m_OKBtn;

	[SerializeField]
	private XUIButton m_CancelBtn;

	[SerializeField]
	private UIPanel m_Panel;

	[SerializeField]
	private GameObject m_BoosterIcon;

	/// <summary>
	/// Inventory slot of the booster, sent with the weapon slot in the change-skin request.
	/// </summary>
	private int m_BoosterSlot;

	/// <summary>
	/// Item id of the booster, used to load its icon and to choose whether OK asks for
	/// confirmation.
	/// </summary>
	private int m_BoosterID;

	protected override void Start()
	{
		base.Start();
		m_OKBtn.AddClickDelegate(new NGUIEventListener.VoidDelegate(OKDelegate));
		m_CancelBtn.AddClickDelegate(new NGUIEventListener.VoidDelegate(CancelDelegate));
	}

	protected override void HandleDroppedCase(EZDragDropParams parms)
	{
		LogManager.Log_Debug(parms.dragObj.name + " was dropped on craftingslot!");
		GUI_DraggableItem component = parms.dragObj.gameObject.GetComponent<GUI_DraggableItem>();
		ItemType itemType = component.ItemType;
		// Any other item type is ignored and the slot keeps its current item.
		if (itemType == ItemType.WEAPON)
		{
			m_Icon.renderer.enabled = true;
			SetItem(component.ItemInfo);
		}
	}

	public static void Show(int slot, int id)
	{
		// Outside the player home panel, nothing opens and only an error is logged.
		if (PanelManagerCtrl.CurrentPanel.name == "PlayerHome_Panel")
		{
			GUI_WeaponSkinSlot dialogComponent = PanelManagerCtrl.GetDialogComponent<GUI_WeaponSkinSlot>("WeaponSkin_Dlg");
			dialogComponent.m_Panel.BringIn();
			dialogComponent.Reset();
			dialogComponent.SetBooster(slot, id);
			PanelManagerCtrl.GetDialogComponent<GUI_Inventory>("PlayerInv_Dlg").SwitchTo(1);
		}
		else
		{
			LogManager.Log_Error("Not in the main inventory! Cant apply item skin!");
		}
	}

	private void SetBooster(int slot, int id)
	{
		m_BoosterSlot = slot;
		m_BoosterID = id;
		// The id must be a key in ItemManager.Instance.Items, because its bundle name supplies the
		// icon.
		StartCoroutine(IconManager.LoadIcon(ItemManager.Instance.Items[id].BundleName, m_BoosterIcon.gameObject));
	}

	private void OKDelegate(GameObject obj)
	{
		// Only this booster id shows a confirmation popup first; every other id sends the request
		// at once.
		if (m_BoosterID == 820007)
		{
			GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, Localization.instance.Get("Confirm_DeleteWeaponSkin"), OnBoosterSurePopUpCloseEvent);
		}
		else
		{
			// ItemInfo must already be set by a dropped weapon, because its slot is read here.
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.ChangeItemSkin((uint)ItemInfo.slot, (uint)m_BoosterSlot));
		}
	}

	private void CancelDelegate(GameObject obj)
	{
		m_Panel.Dismiss();
	}

	private void OnBoosterSurePopUpCloseEvent(PopupEndResult result)
	{
		// This skips the request when the dialog was destroyed while the popup was open, or when
		// the player did not choose OK.
		if (this != null && result == PopupEndResult.PER_OK)
		{
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.ChangeItemSkin((uint)ItemInfo.slot, (uint)m_BoosterSlot));
		}
	}
}
