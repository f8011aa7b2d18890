/*
 * Highlights this slot when the menu reports that the user selected a treasure item, and clears it
 * for any other item type; the slot subscribes in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class GUI_TreasureBoxSlot : MonoBehaviour
{
    [SerializeField]
    private NGUISprite m_Highlight;
    [SerializeField]
    private Tutorial_ToolTip m_Tip;
    [SerializeField]
    private MeshRenderer m_Arr;

    private void Start()
    {
        MenuObject.Instance.onUserSelectItem += On_UserSelectItem;
        HighLight(false);
    }

    private void OnDestroy()
    {
        MenuObject.Instance.onUserSelectItem -= On_UserSelectItem;
    }

    public void HighLight(bool show)
    {
        m_Highlight.enabled = show;
        m_Tip.SetActive(show);

        if(show)
        {
            // The arrow only appears for players below level 10, but hiding always turns it off.
            if(PlayerInfomation.Instance.Level < 10)
            {
                m_Arr.enabled = show;
            }
        }
        else
        {
            m_Arr.enabled = show;
        }

    }

    private void On_UserSelectItem(ItemType type)
    {
        // A destroyed Unity object compares false, so a stale handler unhooks itself instead of
        // touching freed widgets.
        if (!this)
        {
            MenuObject.Instance.onUserSelectItem -= On_UserSelectItem;
            return;
        }

        HighLight((type == ItemType.TREASURE));
    }
}
