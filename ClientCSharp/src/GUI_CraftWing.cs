/*
 * Runs the wing crafting panel. The seven gem slots always show the requirements of
 * WeaponCreateData row 1, and the craft button sends a CraftingWing request built from the slots
 * once all of them are ready. On the wing success event it shows a popup, refreshes the slots,
 * loads the crafted item's icon and spawns the success effect beside it; closing the popup hides
 * the icon.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUI_CraftWing : MonoBehaviour
{
    [SerializeField]
    private List<GUI_CraftGemVariableSlot> m_GemSlot;
    [SerializeField]
    private GameObject m_Icon;
    [SerializeField]
    private Transform m_SuccessVFX;
    [SerializeField]
    private XUIButton m_CraftButton;

    void Start()
    {
        m_Icon.renderer.enabled = false;

        m_CraftButton.AddClickDelegate(CraftDelegate);

        MenuObject.Instance.onCraftingWingOK += On_CraftResult;

        // The slots are filled once at start, then again on each item update or craft result.
        UpdateGemList();
    }

    void OnDestroy()
    {
        MenuObject.Instance.onCraftingWingOK -= On_CraftResult;
    }

    void On_CraftResult(byte bagID, SItemInfo itemInfo)
    {
        // A destroyed component evaluates false here, so the stale subscription is removed without
        // touching the component's objects.
        if (!this)
        {
            MenuObject.Instance.onCraftingWingOK -= On_CraftResult;
            return;
        }

        GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, string.Format(Localization.instance.Get("Success_CraftWing"), ItemManager.Instance.Items[itemInfo.ID].Name), OnPopupCloseDelegate);

        UpdateGemList();

        m_Icon.renderer.enabled = true;
        StartCoroutine(IconManager.LoadIcon(
                ItemManager.Instance.Items[itemInfo.ID].BundleName,
                m_Icon.gameObject));

        var vfx = Instantiate(m_SuccessVFX) as Transform;
        vfx.parent = m_Icon.transform.parent;
        vfx.position = m_Icon.transform.position;
    }

    public void On_NotifyItemUpdate()
    {
        UpdateGemList();
    }

    void UpdateGemList()
    {
        CraftExtendData info = DataManager.Instance.WeaponCreateData[1];
        m_GemSlot[0].SetItem(info.Gem1, info.Gem1Count);
        m_GemSlot[1].SetItem(info.Gem2, info.Gem2Count);
        m_GemSlot[2].SetItem(info.Gem3, info.Gem3Count);
        m_GemSlot[3].SetItem(info.Gem4, info.Gem4Count);
        m_GemSlot[4].SetItem(info.Gem5, info.Gem5Count);
        m_GemSlot[5].SetItem(info.Gem6, info.Gem6Count);
        m_GemSlot[6].SetItem(info.Gem7, info.Gem7Count);
    }

    void CraftDelegate(GameObject obj)
    {
        vectorSCraftingGeminfo gemList = new vectorSCraftingGeminfo();
        foreach (GUI_CraftGemVariableSlot item in m_GemSlot)
        {
            // One slot that is not ready cancels the request silently, and no wait popup is shown.
            if(!item.isReady)
                return;
            item.AddGemToList(ref gemList);
        }
        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.CraftingWing(gemList));
        GUI_PopUpManager.Instance.ShowWaitPopup();
    }

    private void OnPopupCloseDelegate(PopupEndResult res)
    {
        // This guards against the popup closing after the panel has been destroyed.
        if (this == null)
            return;
        m_Icon.renderer.enabled = false;
    }
}
