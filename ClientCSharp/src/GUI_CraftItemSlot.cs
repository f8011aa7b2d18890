/*
 * Accepts an inventory item dropped onto a crafting slot and checks it against the rules of the
 * current crafting mode. An accepted item has its icon shown, is mirrored into the slot's
 * GUI_DraggableItem, and is reported to the owning GUI_Crafting through On_CraftItemChange. Reset
 * clears the stored item and hides the icon.
 */
using UnityEngine;

public class GUI_CraftItemSlot : MonoBehaviour
{
    [SerializeField]
    protected UIButton m_Icon;
    [SerializeField]
    private GUI_Crafting m_Crafting;

    private SItemInfo m_CraftItemInfo;
    public SItemInfo ItemInfo { get { return m_CraftItemInfo; } }

    protected virtual void Start()
    {
        m_Icon.renderer.enabled = false;
    }

    public void OnEZDragDrop(EZDragDropParams parms)
    {
        EZDragDropEvent curEvent = parms.evt;
        // Only a completed drop is handled; other drag events are ignored.
        switch (curEvent)
        {
            case EZDragDropEvent.DRAG_DROP:
                { HandleDroppedCase(parms); break; }
            default:
                break;
        }
    }

    public void Reset()
    {
        gameObject.GetComponent<GUI_DraggableItem>().ItemInfo = null;
        m_CraftItemInfo = null;
        m_Icon.renderer.enabled = false;
    }

    public void SetItem(SItemInfo item)
    {
        m_CraftItemInfo = item;

        gameObject.GetComponent<GUI_DraggableItem>().ItemInfo = item;

        ItemData data;
        // The icon is shown and loaded only when the ID is in ItemManager's table; the stored info
        // and the sound do not depend on that lookup.
        if (ItemManager.Instance.Items.TryGetValue(item.ID, out data))
        {
            m_Icon.renderer.enabled = true;
            MenuObject.Instance.LoadIcon(item, data, m_Icon.gameObject);
        }

        SoundManager.Instance.UISounds.Play("Furnace-ItemUpdate", gameObject);
    }

    protected virtual void HandleDroppedCase(EZDragDropParams parms)
    {
        LogManager.Log_Debug(parms.dragObj.name + " was dropped on craftingslot!");

        GUI_DraggableItem dragItem = parms.dragObj.gameObject.GetComponent<GUI_DraggableItem>();
        ItemType IType = dragItem.ItemType;

        // In unbind mode, belts, necklaces, rings, weapons and wings are accepted only when bit 0
        // of their flag is set; otherwise a warning popup is shown. Avatars need that bit and must
        // also carry no SITEMATTR_TIME attribute. Other types are ignored without any message.
        if (m_Crafting.IsUnbind)
        {
            if (IType == ItemType.BELT || IType == ItemType.NECKLACE || IType == ItemType.RING ||
                IType == ItemType.WEAPON || IType == ItemType.WING)
            {
                if ((dragItem.ItemInfo.flag & 1) == 0)
                {
                    GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("Warn_UnbindItem"), null);
                }
                else
                {
                    m_Icon.renderer.enabled = true;
                    SetItem(dragItem.ItemInfo);
                    m_Crafting.On_CraftItemChange(dragItem.ItemInfo);
                }
            }
            else if (IType == ItemType.AVATAR)
            {
                if ((dragItem.ItemInfo.flag & 1) == 0)
                {
                    GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("Warn_UnbindItem"), null);
                }
                else
                {
                    // Any time attribute rejects the avatar with the rent warning before the slot
                    // changes.
                    foreach (SItemAttributeInfo att in dragItem.ItemInfo.property)
                    {
                        if (att.attrID == SItemAttribTypeEnum.SITEMATTR_TIME)
                        {
                            // item has expiration
                            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("Warn_UnbindRentItem"), null);
                            return;
                        }
                    }

                    m_Icon.renderer.enabled = true;
                    SetItem(dragItem.ItemInfo);
                    m_Crafting.On_CraftItemChange(dragItem.ItemInfo);
                }
            }
        }
        else
        {
            // Outside unbind mode, only belts, necklaces, rings and weapons below level 10 are
            // accepted. An item at level 10 or above gets the max level popup, and wings, avatars
            // and other types are ignored silently.
            if (IType == ItemType.BELT || IType == ItemType.NECKLACE || IType == ItemType.RING ||
                IType == ItemType.WEAPON)
            {
                if (dragItem.ItemInfo.level >= 10)
                {
                    GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, "This item is max level and cannot be crafted", null);
                    return;
                }

                m_Icon.renderer.enabled = true;
                SetItem(dragItem.ItemInfo);
                m_Crafting.On_CraftItemChange(dragItem.ItemInfo);
            }
        }
    }
}
