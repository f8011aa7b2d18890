/*
 * Runs an extract dialog for the item placed in its slot. It shows a cost worked out from the
 * item's flag bit and its number of special properties. After the player confirms, it sends a
 * decompose request for that slot to the server. When the panel's first transition ends, the slot
 * and cost text are reset. Outside item updates refresh the slot and then recompute the cost.
 */
using System;
using UnityEngine;

public class GUI_WeaponExtract : MonoBehaviour
{
	[SerializeField]
	private GUI_ExtractItemSlot m_ItemSlot;

	[SerializeField]
	private XUIButton m_ExtractButton;

	[SerializeField]
	private NGUILabel m_CostText;

	[SerializeField]
	private NGUILabel m_HintText;

	private UIPanel m_Panel;

	private void Start()
	{
		m_Panel = base.gameObject.GetComponent<UIPanel>();
		m_ExtractButton.AddClickDelegate(new NGUIEventListener.VoidDelegate(ExtractDelegate));
		// When transition 0 of the panel ends, OnStart resets the dialog.
		m_Panel.GetTransition(0).AddTransitionEndDelegate(new EZTransition.OnTransitionEndDelegate(OnStart));
	}

	public void On_NotifyItemUpdate(SItemInfo iteminfo)
	{
		if (m_ItemSlot.ItemInfo != null)
		{
			if (iteminfo.slot == m_ItemSlot.ItemInfo.slot)
			{
				// The slot is replaced only when the updated item sits in the same inventory slot.
				m_ItemSlot.SetItem(iteminfo);
			}
			// The cost is recomputed even when the update was for another slot.
			On_CraftItemChange(m_ItemSlot.ItemInfo);
		}
	}

	public void On_CraftItemChange(SItemInfo itemInfo)
	{
		int cost = 0;
		// With bit 2 of flag set, the cost is 2000 per special property, for example 3 properties
		// give 6000, or 6000 when there are none.
		if ((itemInfo.flag & 2) > 0)
		{
			if (itemInfo.specialproperty.Count > 0)
			{
				cost = itemInfo.specialproperty.Count * 2000;
			}
			else
			{
				cost = 6000;
			}
		}
		else
		{
			// Otherwise counts 1 to 4 map to 1500, 3000, 5000 and 7000, and any other count, 0 or
			// more than 4, leaves the cost at 0.
			switch (itemInfo.specialproperty.Count)
			{
			case 1:
				cost = 1500;
				break;
			case 2:
				cost = 3000;
				break;
			case 3:
				cost = 5000;
				break;
			case 4:
				cost = 7000;
				break;
			}
		}
		m_CostText.text = string.Format(Localization.instance.Get("Craft_Cost"), cost);
		m_HintText.enabled = false;
	}

	private void OnStart(EZTransition trans)
	{
		Reset();
	}

	private void ExtractDelegate(GameObject obj)
	{
		if (m_ItemSlot.ItemInfo != null)
		{
			GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, Localization.instance.Get("Confirm_Extract"), ConfirmPopupDelegate);
		}
	}

	private void Reset()
	{
		m_ItemSlot.Reset();
		m_CostText.text = string.Format(Localization.instance.Get("Craft_Cost"), "----");
		m_HintText.enabled = true;
	}

	private void ConfirmPopupDelegate(PopupEndResult res)
	{
		// this == null is true once the Unity object has been destroyed while the popup was open,
		// so the handler stops there. Only the result value 0 goes on to the request.
		if (this == null || res != 0)
		{
			return;
		}
		// The item's slot index is read before Reset clears the slot.
		CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.DecomposeArmor(2, (uint)m_ItemSlot.ItemInfo.slot));
		Reset();
		GUI_PopUpManager.Instance.ShowWaitPopup();
		SoundManager.Instance.UISounds.Play("Extract", base.gameObject);
	}
}
