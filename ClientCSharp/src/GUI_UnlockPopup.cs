/*
 * Fills and closes the unlock popup. Set moves an optional item visual into the icon slot and sets
 * the title and description. The close button raises onPopupClose and then destroys the dialog.
 */
using UnityEngine;

public class GUI_UnlockPopup : MonoBehaviour
{
    public delegate void voidDelegate();
    public event voidDelegate onPopupClose;

    [SerializeField]
    private XUIButton m_Button;
    [SerializeField]
    private Transform m_ItemTrans;
    [SerializeField]
    private NGUILabel m_Title;
    [SerializeField]
    private NGUILabel m_Desc;

    private void Start()
    {
        m_Button.AddClickDelegate(CloseDelegate);
    }

    public void Set(GameObject item, string title, string desc)
    {
        if (item != null)
        {
            // Reparenting and resetting the position and scale make the passed object sit exactly
            // in the slot.
            item.transform.parent = m_ItemTrans;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
        }

        m_Title.text = title;
        m_Desc.text = desc;
    }

    private void CloseDelegate(GameObject obj)
    {
        // Listeners run before the dialog is destroyed, so they still see it in place.
        if (onPopupClose != null)
        {
            onPopupClose();
        }

        PanelManagerCtrl.DestroyDialog("UnlockPopup_Dlg");
    }
}
