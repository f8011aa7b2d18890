/*
 * Shows one tooltip panel at a time and makes it follow the mouse. Start indexes the inspector's
 * panels by ToolTipType, clones the compare box and links the clone to weapon panels, then hides
 * everything. Each Show overload hides every other panel and passes its data to the panel for its
 * type. Item overloads pick the type from the item's ItemType; a result of TEXT means the item has
 * no tooltip and nothing changes. DoUpdate must be called each frame for the panels to track the
 * cursor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// For showing tool tips
/// No multiple implementation allowed
/// </summary>
public class GUI_ToolTipManager : MonoBehaviour
{
    [SerializeField]
    private List<GUI_ToolTipPanel> m_ToolTipPanelList;
    [SerializeField]
    private GUI_ToolTipPanel m_CompareBox;
    [SerializeField]
    private float m_TimeOutSeconds = 2.2f;

    /// <summary>
    /// Built in Start; when two panels share a type, the first one in the list is kept.
    /// </summary>
    Dictionary<ToolTipType, GUI_ToolTipPanel> m_ToolTipPanelDict = new Dictionary<ToolTipType, GUI_ToolTipPanel>();
    // Use this for instantiation 
    static GUI_ToolTipManager m_Instance = null;
    public static GUI_ToolTipManager Instance
    {
        get
        {
            return m_Instance;
        }
    }

    void Awake()
    {
        // Only the first instance registers; later ones leave Instance unchanged.
        if (m_Instance == null)
            m_Instance = this;
    }

    void Start()
    {
        GameObject go = m_CompareBox.gameObject;
        // The compare box is cloned under the same parent with a reset local transform, and its
        // grandchild is shifted to x 13; from here on m_CompareBox refers to the clone, which Hide
        // and HideAll close.
        GameObject newGo = Instantiate(go) as GameObject;

        newGo.transform.parent = go.transform.parent;
        newGo.transform.localPosition = Vector3.zero;
        newGo.transform.localRotation = Quaternion.identity;
        newGo.transform.localScale = Vector3.one;

        Transform t = newGo.transform.GetChild(0).GetChild(0);
        Vector3 pos = Vector3.zero;
        pos.x = 13;
        t.localPosition = pos;

        var script = newGo.GetComponent<GUI_ToolTipItem>();
        // If the clone has no GUI_ToolTipItem, weapon panels receive a null compare box.
        if(script)
        {
            script.isCompare = true;
        }

        m_CompareBox = newGo.GetComponent<GUI_ToolTipPanel>();

        foreach (GUI_ToolTipPanel item in m_ToolTipPanelList)
        {
            if (!m_ToolTipPanelDict.ContainsKey(item.Type))
            {
                m_ToolTipPanelDict.Add(item.Type, item);
                item.TimeOutSeconds = m_TimeOutSeconds;
            }
            else
            {
                LogManager.Log_Error("Multiple pool for the same type defined!");
            }

            // Runs for duplicate panels too, so every weapon panel in the list gets the compare
            // link, even one left out of the dictionary.
            if (item.Type == ToolTipType.WEAPON)
            {
                item.gameObject.GetComponent<GUI_ToolTipItem>().m_CompareBox = script;
            }
        }

        // Runs last so that every registered panel and the compare box start hidden.
        HideAll();
    }

    public void DoUpdate()
    {
        // Uses the first UI camera; a depth of nearClipPlane + 1 places the point just in front of
        // that camera.
        transform.position = UIManager.instance.uiCameras[0].camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,
                    UIManager.instance.uiCameras[0].camera.nearClipPlane + 1.0f));
    }

    public void Show(string text)
    {
        // Empty text shows nothing and leaves other panels as they are.
        if (text == string.Empty)
        {
            return;
        }
        foreach (KeyValuePair<ToolTipType, GUI_ToolTipPanel> pair in m_ToolTipPanelDict)
        {
            if (pair.Key != ToolTipType.TEXT)
                pair.Value.Hide();
        }
        m_ToolTipPanelDict[ToolTipType.TEXT].Show(text);
    }

    public void Show(int itemID)
    {
        // ID 0 is ignored; any other ID goes to the TREASURE panel whatever the item's type.
        if (itemID == 0)
        {
            return;
        }
        foreach (KeyValuePair<ToolTipType, GUI_ToolTipPanel> pair in m_ToolTipPanelDict)
        {
            if (pair.Key != ToolTipType.TREASURE)
                pair.Value.Hide();
        }
        m_ToolTipPanelDict[ToolTipType.TREASURE].Show(itemID);
    }


    public void Show(SItemInfo itemInfo)
    {
        if (itemInfo == null)
            return;
        // The item's type decides the panel; other panels are hidden before the lookup, so a
        // missing panel leaves nothing shown and only logs.
        var toolTipType = GetToolTipTypeById(itemInfo.ID);

        if (toolTipType == ToolTipType.TEXT) { return; }

        foreach (KeyValuePair<ToolTipType, GUI_ToolTipPanel> pair in m_ToolTipPanelDict)
        {
            if (pair.Key != toolTipType)
                pair.Value.Hide();
        }
        if (m_ToolTipPanelDict.ContainsKey(toolTipType))
        {
            m_ToolTipPanelDict[toolTipType].Show(itemInfo);
        }
        else
        {
            LogManager.Log_Error(string.Format("Missing tooltip type: {0}", toolTipType.ToString()));
        }
    }

    public void Show(ShopItem itemInfo)
    {
        if (itemInfo == null)
            return;
        var toolTipType = GetToolTipTypeById(itemInfo.Id);

        if (toolTipType == ToolTipType.TEXT) { return; }

        foreach (KeyValuePair<ToolTipType, GUI_ToolTipPanel> pair in m_ToolTipPanelDict)
        {
            if (pair.Key != toolTipType)
                pair.Value.Hide();
        }
        // The mapped panel is read directly from the dictionary.
        m_ToolTipPanelDict[toolTipType].Show(itemInfo);
    }

    public void Show(SPlayerDetailsInfo playerInfo)
    {
        if (playerInfo == null)
            return;

        foreach (KeyValuePair<ToolTipType, GUI_ToolTipPanel> pair in m_ToolTipPanelDict)
        {
            if (pair.Key != ToolTipType.CHARAINFO)
                pair.Value.Hide();
        }
        m_ToolTipPanelDict[ToolTipType.CHARAINFO].Show(playerInfo);
    }

    /// <summary>
    /// Hides only the panel for this item's type and the compare box; other panels stay as they
    /// are.
    /// </summary>
    public void Hide(int itemId)
    {
        ToolTipType toolTipType = GetToolTipTypeById(itemId);

        m_ToolTipPanelDict[toolTipType].Hide();
        m_CompareBox.Hide();
    }

    public void HideAll()
    {
        foreach (KeyValuePair<ToolTipType, GUI_ToolTipPanel> pair in m_ToolTipPanelDict)
        {
            pair.Value.Hide();
        }
        m_CompareBox.Hide();
    }

    ToolTipType GetToolTipTypeById(int itemId)
    {
        // The item ID indexes the item table, and its numeric Type is read as an ItemType.
        ItemType iType = (ItemType)(ItemManager.Instance.Items[itemId].Type);
        // Any item type not listed below keeps TEXT, which the item Show overloads treat as no
        // tooltip.
        ToolTipType type = ToolTipType.TEXT;
        switch (iType)
        {
            // Weapons, rings, belts, necklaces and wings share the WEAPON panel, the one linked to
            // the compare box; the other listed types use TREASURE.
            case ItemType.WEAPON:
                type = ToolTipType.WEAPON;
                break;
            case ItemType.RING:
                type = ToolTipType.WEAPON;
                break;
            case ItemType.GEM:
                type = ToolTipType.TREASURE;
                break;
            case ItemType.BELT:
                type = ToolTipType.WEAPON;
                break;
            case ItemType.CARD:
                type = ToolTipType.TREASURE;
                break;
            case ItemType.NECKLACE:
                type = ToolTipType.WEAPON;
                break;
            case ItemType.WING:
                type = ToolTipType.WEAPON;
                break;
            case ItemType.MATERIAL:
                type = ToolTipType.TREASURE;
                break;
            case ItemType.TREASURE:
                type = ToolTipType.TREASURE;
                break;
            case ItemType.BOOSTER:
                type = ToolTipType.TREASURE;
                break;
            case ItemType.ITEMSKIN:
                type = ToolTipType.TREASURE;
                break;
            case ItemType.AVATAR:
                type = ToolTipType.TREASURE;
                break;
            case ItemType.VIP:
            case ItemType.ENERGY:
                type = ToolTipType.TREASURE;
                break;
        }

        return type;
    }
}
