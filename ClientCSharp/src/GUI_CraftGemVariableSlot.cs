/*
 * Drives a crafting slot for a gem chosen at runtime. SetItem stores the ID, loads its icon,
 * totals the matching bag stacks and keeps them sorted smallest first, then hands the needed and
 * owned counts to the base Set. AddGemToList later splits the needed amount across those stored
 * stacks, and the buy button opens a purchase dialog for the current ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUI_CraftGemVariableSlot : GUI_CraftGemSlot
{
    public int ItemID { get; private set; }
    [SerializeField]
    private GameObject m_Icon;
    [SerializeField]
    private GUI_ToolTip m_Tooltip;
    private List<SItemInfo> itemlist = new List<SItemInfo>();
    void Start()
    {
        if (m_BuyBtn != null)
        {
            m_BuyBtn.AddClickDelegate(BuyDelegate);
        }
    }

    public void SetItem(int itemID, int needAmount)
    {
        ItemID = itemID;
        if (m_Tooltip != null)
        {
            m_Tooltip.m_ItemID = itemID;
        }
        // An ID of 0 disables the slot and returns before the icon load and bag scan, so itemlist
        // keeps entries from any earlier call.
        if (itemID == 0)
        {
            Disable();
            return;
        }
        if (m_Icon != null)
        {
            StartCoroutine(IconManager.LoadIcon(ItemManager.Instance.Items[itemID].BundleName, m_Icon));
        }
        itemlist.Clear();
        int count = 0;
        foreach (KeyValuePair<int, SItemInfo> item in PlayerInfomation.Instance.PlayerBagItemDict)
        {
            if (item.Value.ID == itemID)
            {
                count += item.Value.count;
                itemlist.Add(item.Value);
            }
        }
        // Sorting by ascending count makes AddGemToList use up smaller stacks first.
        itemlist.Sort((a, b) => { return a.count.CompareTo(b.count); });

        Set(needAmount, count);
    }

    public override void Disable()
    {
        base.Disable();
    }

    /// <summary>
    /// Takes whole stacks until one covers the remainder. For example, a need of 5 with stacks of 2
    /// and 4 adds (2, first slot) and then (3, second slot). If the stacks hold too little, every
    /// stack is added and the rest stays unfilled.
    /// </summary>
    public void AddGemToList(ref vectorSCraftingGeminfo gemList)
    {
        if (m_NeedAmount > 0)
        {
            int needCount = m_NeedAmount;
            foreach (SItemInfo info in itemlist)
            {
                SCraftingGeminfo gemInfo = new SCraftingGeminfo();

                if (needCount - info.count <= 0)
                {
                    gemInfo.count = (uint)needCount;
                    gemInfo.slot = (uint)info.slot;
                    gemList.Add(gemInfo);
                    break;
                }
                else
                {
                    gemInfo.count = (uint)info.count;
                    gemInfo.slot = (uint)info.slot;
                    gemList.Add(gemInfo);
                    needCount -= info.count;
                }
            }
        }
    }

    private void BuyDelegate(GameObject obj)
    {
        GUI_Buy buyWin = PanelManagerCtrl.GetDialogComponent<GUI_Buy>("Buy_Dlg");
        buyWin.Show(ItemID);
    }
}
