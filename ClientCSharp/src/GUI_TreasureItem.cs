/*
 * Shows one loot entry in the treasure dialog: a text label and an icon placed in its slot. Clicks
 * on the icon are forwarded to this object's button, so they trigger the same handler as clicking
 * the entry.
 */
using UnityEngine;

public class GUI_TreasureItem : MonoBehaviour 
{
    private bool m_IsMoneyItem;
    [SerializeField]
    private NGUILabel m_Text;
    [SerializeField]
    private Transform m_Slot;

    private XUIButton m_Button;
    private Transform child;

    public bool IsMoneyItem
    {
        get
        {
            return m_IsMoneyItem;
        }
        set
        {
            m_IsMoneyItem = value;
        }
    }

    private void Awake()
    {
        m_Button = gameObject.GetComponent<XUIButton>();
    }

    public void Set(string name, Transform childIcon)
    {
        m_Text.text = name;

        // Moving the icon under the slot places it at the slot's origin, with a small negative z
        // offset.
        childIcon.parent = m_Slot;
        childIcon.localPosition = new Vector3 (0.0f, 0.0f, -0.1f);

        child = childIcon;
        child.GetComponent<XUIButton>().AddClickDelegate(ClickDelegate);
    }

    public void Reset()
    {
        m_Text.text = string.Empty;
        m_IsMoneyItem = false;

        if (child != null)
        {
            // Destroys the icon that Set attached; Set installs a new one for the next item.
            Destroy(child.gameObject);
        }

        m_Button.isEnabled = false;
    }

    private void ClickDelegate(GameObject obj)
    {
        m_Button.OnClick();
    }
}
