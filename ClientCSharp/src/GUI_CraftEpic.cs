/*
 * Drives an epic crafting panel. A light/dark checkbox pair picks a row of WeaponCreateData, the
 * seven gem slots are filled from that row, and the craft button sends a CraftingEpic request
 * built from the gems the slots collect. A success event from MenuObject shows a popup, refreshes
 * the slots, loads the crafted item's icon and spawns the success effect; closing that popup hides
 * the icon again.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUI_CraftEpic : MonoBehaviour
{
    /// <summary>
    /// These values key into DataManager.Instance.WeaponCreateData and are also sent with the craft
    /// request.
    /// </summary>
    private const int EPICID_LIGHT = 101;
    private const int EPICID_DARK = 102;

    private UIPanel m_Panel;

    [SerializeField]
    private List<GUI_CraftGemVariableSlot> m_GemSlot;
    [SerializeField]
    private GameObject m_Icon;
    [SerializeField]
    private Transform m_SuccessVFX;
    [SerializeField]
    private NGUICheckbox m_SelectLight;
    [SerializeField]
    private NGUICheckbox m_SelectDark;
    [SerializeField]
    private XUIButton m_CraftButton;

    int m_EpicID;

    void Awake()
    {
        m_Panel = gameObject.GetComponent<UIPanel>();

        // OnStart runs each time transition 0 of the panel ends, so the panel comes back on the
        // light recipe with the icon hidden.
        m_Panel.GetTransition(0).AddTransitionEndDelegate(OnStart);
    }

    void Start()
    {
        m_Icon.renderer.enabled = false;

        m_CraftButton.AddClickDelegate(CraftDelegate);
        m_SelectLight.onStateChange += SelectLightDelegate;
        m_SelectDark.onStateChange += SelectDarkDelegate;

        MenuObject.Instance.onCraftingEpicOK += On_CraftResult;
    }

    void OnDestroy()
    {
        MenuObject.Instance.onCraftingEpicOK -= On_CraftResult;
    }

    private void OnStart(EZTransition trans)
    {
        m_Icon.renderer.enabled = false;
        m_SelectLight.isChecked = true;
        // The handler is called directly so that m_EpicID and the slots are set at this point.
        SelectLightDelegate(true);
    }

    void SelectLightDelegate(bool value)
    {
        m_EpicID = EPICID_LIGHT;
        UpdateGemList();
    }

    void SelectDarkDelegate(bool value)
    {
        m_EpicID = EPICID_DARK;
        UpdateGemList();
    }

    void On_CraftResult(byte bagID, SItemInfo itemInfo)
    {
        // Unity's overloaded bool is false once the component is destroyed; in that case the
        // handler detaches itself and does nothing else.
        if (!this)
        {
            MenuObject.Instance.onCraftingEpicOK -= On_CraftResult;
            return;
        }

        GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, string.Format(Localization.instance.Get("Success_CraftWing"), ItemManager.Instance.Items[itemInfo.ID].Name), OnPopupCloseDelegate);

        UpdateGemList();

        m_Icon.renderer.enabled = true;
        StartCoroutine(IconManager.LoadIcon(
                ItemManager.Instance.Items[itemInfo.ID].BundleName,
                m_Icon.gameObject));

        // The effect copy goes under the icon's parent at the icon's world position.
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
        // m_GemSlot needs at least seven entries; each entry gets the gem and count for its index
        // from the selected row.
        CraftExtendData info = DataManager.Instance.WeaponCreateData[m_EpicID];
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
            // Any slot that is not ready cancels the craft before anything is sent; ready slots
            // append their gems in list order.
            if (!item.isReady)
                return;
            item.AddGemToList(ref gemList);
        }
        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.CraftingEpic(m_EpicID, gemList));
        GUI_PopUpManager.Instance.ShowWaitPopup();
    }

    private void OnPopupCloseDelegate(PopupEndResult res)
    {
        if (this == null)
            return;
        m_Icon.renderer.enabled = false;
    }
}
