/*
 * Runs the weapon enchant panel. It keeps the chosen item slot, five gem requirement slots and the
 * cost label in step. When the panel's first transition ends, everything is cleared. Item changes
 * and updates go through On_CraftItemChange, which looks up the enchant recipe for the item's
 * current state. The enchant button checks that every gem slot is ready before it sends the
 * request with the gathered gems.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_WeaponEnchant : MonoBehaviour 
{
	[SerializeField]
	private GUI_EnchantItemSlot m_ItemSlot;
    [SerializeField]
    private List<GUI_CraftGemVariableSlot> m_GemSlot;
    [SerializeField]
    private List<XUIButton> m_BuyGemButton;
    [SerializeField]
    private NGUILabel m_CostText;
    [SerializeField]
    private NGUILabel m_HintText;
    [SerializeField]
    private XUIButton m_Button;

    private UIPanel m_Panel;

	private void Start()
    {
        m_Panel = gameObject.GetComponent<UIPanel>();
        m_Panel.GetTransition(0).AddTransitionEndDelegate(OnStart);
        m_Button.AddClickDelegate(EnchantDelegate);
    }

    public void On_NotifyItemUpdate(SItemInfo iteminfo)
    {
        if (m_ItemSlot.ItemInfo != null)
        {
            // An update for a different item leaves the slot alone, but the requirements are still
            // recomputed for the current item.
            if (iteminfo.slot == m_ItemSlot.ItemInfo.slot)
            {
                m_ItemSlot.SetItem(iteminfo);
            }

            On_CraftItemChange(m_ItemSlot.ItemInfo);
        }
    }

    public void UpdateItems()
    {
        if (m_ItemSlot.ItemInfo != null)
        {
            On_CraftItemChange(m_ItemSlot.ItemInfo);
        }
    }

    public void On_CraftItemChange(SItemInfo itemInfo)
    {
        // Gem slots and cost are cleared first, so an item with no enchant room shows empty slots
        // and a "----" cost.
        m_HintText.enabled = false;

        foreach (GUI_CraftGemVariableSlot slot in m_GemSlot)
        {
            slot.Disable();
        }

        m_CostText.text = string.Format(Localization.instance.Get("Craft_Cost"), "----");

        // Enchanting is only possible while the item has fewer special properties than its weapon
        // entry's GreenNum.
        if (itemInfo.specialproperty.Count < ItemManager.Instance.WeaponItems[itemInfo.ID].GreenNum)
        {
            // The recipe key is the current property count, plus 10 when flag bit 2 is set. For
            // example, 1 property with that bit set reads recipe 11.
            int ind = (itemInfo.specialproperty.Count);

            if ((itemInfo.flag & 2) > 0)
            {
                ind += 10;
            }

            CraftExtendData data = DataManager.Instance.EnchantData[ind];

            // Exactly five gem slots are filled, so m_GemSlot must hold at least five entries.
            m_GemSlot[0].SetItem(data.Gem1, data.Gem1Count);
            m_GemSlot[1].SetItem(data.Gem2, data.Gem2Count);
            m_GemSlot[2].SetItem(data.Gem3, data.Gem3Count);
            m_GemSlot[3].SetItem(data.Gem4, data.Gem4Count);
            m_GemSlot[4].SetItem(data.Gem5, data.Gem5Count);

            m_CostText.text = string.Format(Localization.instance.Get("Craft_Cost"), data.Coin);
        }
    }

    private void OnStart(EZTransition trans)
    {
        ClearAll();
    }

    private void EnchantDelegate(GameObject obj)
    {
        if (m_ItemSlot.ItemInfo != null && m_ItemSlot.ItemInfo.specialproperty.Count < ItemManager.Instance.WeaponItems[m_ItemSlot.ItemInfo.ID].GreenNum)
        {
            vectorSCraftingGeminfo gemList = new vectorSCraftingGeminfo();

            foreach (GUI_CraftGemVariableSlot slot in m_GemSlot)
            {
                // One slot that is not ready aborts the whole request with an error popup, and
                // nothing is sent.
                if (slot.isReady == false)
                {
                    GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("eItemCraftError_GemError"), null);
                    return;
                }

                slot.AddGemToList(ref gemList);
            }

            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.EnchantingItem((uint)m_ItemSlot.ItemInfo.slot, gemList));
            SoundManager.Instance.UISounds.Play("Enchant", gameObject);
        }
    }

    private void ClearAll()
    {
        m_ItemSlot.Reset();

        foreach (GUI_CraftGemVariableSlot slot in m_GemSlot)
        {
            slot.Disable();
        }

        m_CostText.text = string.Format(Localization.instance.Get("Craft_Cost"), "----");
        m_HintText.enabled = true;
    }
}
