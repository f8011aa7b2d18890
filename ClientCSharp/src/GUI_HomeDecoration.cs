/*
 * Drives a home-decoration screen with two modes, a bag (box) view and a shop view, which share
 * four category tabs and a paged grid of item slots. Choosing a tab sets the active item type,
 * refills m_ActiveItem from the player's decoration bag and redraws the grid, while the page
 * buttons only move through that list. Item swap, update and destroy notifications from MenuObject
 * keep PlayerInfomation's bag and home dictionaries and the home display in step. In the home
 * dictionary, slot 0 is the wallpaper, slot 1 the floor and any other slot an item.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

public class GUI_HomeDecoration : MonoBehaviour
{
    [SerializeField]
    private GUI_HelpBox m_ShopHelpBox;
    [SerializeField]
    private GUI_HelpBox m_BagHelpBox;
    [SerializeField]
    private GUI_HintButton m_HintBtn;

    [SerializeField]
    private NGUICheckbox m_ShowWallpaperBtn;
    [SerializeField]
    private NGUICheckbox m_ShowFloorBtn;
    [SerializeField]
    private NGUICheckbox m_ShowItemBtn;
    [SerializeField]
    private NGUICheckbox m_ShowSetBtn;

    [SerializeField]
    private NGUICheckbox m_ShopWallpaperBtn;
    [SerializeField]
    private NGUICheckbox m_ShopFloorBtn;
    [SerializeField]
    private NGUICheckbox m_ShopItemBtn;
    [SerializeField]
    private NGUICheckbox m_ShopSetBtn;

    [SerializeField]
    private XUIButton m_ShopBtn;
    [SerializeField]
    private UIButton m_BoxBtn;

    [SerializeField]
    private UIPanel m_ShopPageItem;
    [SerializeField]
    private Transform m_BoxPageItem;
    [SerializeField]
    private GUI_MiniShop m_Shop;

    [SerializeField]
    private UIButton m_NextPageBtn;
    [SerializeField]
    private UIButton m_PrevPageBtn;
    [SerializeField]
    private SpriteText m_PageText;

    [SerializeField]
    private SpriteText[] m_CategoryTitle;

    /// <summary>
    /// Zero-based page shown in the grid, kept below m_AllPage by ResetPage and the page buttons.
    /// </summary>
    private int m_CurrentPage;
    /// <summary>
    /// Page count for m_ActiveItem, at least 1 after a refill.
    /// </summary>
    private int m_AllPage;
    private int m_CurrentCategory;
    private int m_CurrentMode; //0=Box 1=Shop

    [SerializeField]
    private GUI_HomeDecoDisplay m_HomeDecoDisplay;

    public static GUI_HomeDecoration Instance;

    private List<GUI_HomeDecoItem> previousSetting = new List<GUI_HomeDecoItem>();
    [HideInInspector]
    public List<GUI_HomeDecoItem> currentSetting = new List<GUI_HomeDecoItem>();

    [SerializeField]
    private List<GUI_ItemEquipSlot> m_GridSlotsList;
    /// <summary>
    /// Item type whose bag entries fill the grid, compared as an int with ItemData.Type.
    /// </summary>
    private ItemType m_ActiveType;
    /// <summary>
    /// Bag items of m_ActiveType, sorted by descending ID; each grid page is a consecutive run of
    /// m_GridSlotsList.Count entries.
    /// </summary>
    private List<SItemInfo> m_ActiveItem = new List<SItemInfo>();
    private void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        m_ShowWallpaperBtn.onStateChange += ShowWallpaperButtonDelegate;
        m_ShowFloorBtn.onStateChange += ShowFloorButtonDelegate;
        m_ShowItemBtn.onStateChange += ShowItemButtonDelegate;
        m_ShowSetBtn.onStateChange += ShowSetButtonDelegate;
        m_ShopWallpaperBtn.onStateChange += ShopWallpaperDelegate;
        m_ShopFloorBtn.onStateChange += ShopFloorDelegate;
        m_ShopItemBtn.onStateChange += ShopItemDelegate;
        m_ShopSetBtn.onStateChange += ShopSetDelegate;

        m_ShopBtn.AddClickDelegate(ShopBtnDelegate);
        m_BoxBtn.AddValueChangedDelegate(BoxBtnDelegate);

        // The shop page starts hidden, which matches the default mode 0 (bag).
        m_ShopPageItem.Dismiss();
        m_NextPageBtn.AddValueChangedDelegate(NextPageDelegate);
        m_PrevPageBtn.AddValueChangedDelegate(PrevPageDelegate);

        MenuObject.Instance.onNotifyItemSwap += On_NotifyItemSwap;
        MenuObject.Instance.onNotifyItemDestroy += On_NotifyItemDestroy;
        MenuObject.Instance.onNotifyItemUpdate += On_NotifyItemUpdate;

        // The end of transition 0 refreshes the grid and the hint button, and the end of
        // transition 2 commits the decoration through ApplyChange.
        gameObject.GetComponent<UIPanel>().GetTransition( 0 ).AddTransitionEndDelegate( On_BringIn );
        gameObject.GetComponent<UIPanel>().GetTransition( 2 ).AddTransitionEndDelegate( On_Dismiss );
        // Draws the current home decoration from every entry in the home dictionary before any
        // notification arrives.
        m_HomeDecoDisplay.ApplySetting( new List<SItemInfo>( PlayerInfomation.Instance.DecoHomeItemDict.Values ) );
    }

    private void OnDestroy()
    {
        // Removes the handlers added in Start so MenuObject no longer calls into this component.
        MenuObject.Instance.onNotifyItemSwap -= On_NotifyItemSwap;
        MenuObject.Instance.onNotifyItemDestroy -= On_NotifyItemDestroy;
        MenuObject.Instance.onNotifyItemUpdate -= On_NotifyItemUpdate;
    }

    public void On_BringIn( EZTransition trans )
    {
        UpdateItem();
        m_HintBtn.Setup();
    }
    public void On_Dismiss( EZTransition trans )
    {
        m_HomeDecoDisplay.ApplyChange();
    }

    public void On_NotifyItemUpdate( byte bagID, SItemInfo iteminfo )
    {
        // Unity's overloaded bool conversion is false once this component is destroyed, so the
        // handler unsubscribes itself instead of touching dead UI; the other two handlers do the
        // same.
        if( !this )
        {
            MenuObject.Instance.onNotifyItemUpdate -= On_NotifyItemUpdate;
            return;
        }
        // A changed bag item only matters when it belongs to the shown category, while a changed
        // home item is redrawn according to its slot number.
        if( bagID == (byte)MenuObject.EItemType.DecoBag )
        {
            if( ItemManager.Instance.Items[iteminfo.ID].Type == (int)m_ActiveType )
            {
                UpdateContent( true );
            }
        }
        else
        {
            if( bagID == (byte)MenuObject.EItemType.HomeDeco )
            {
                switch( iteminfo.slot )
                {
                    case 0:
                        m_HomeDecoDisplay.SetWallPaper( iteminfo );
                        break;
                    case 1:
                        m_HomeDecoDisplay.SetFloor( iteminfo );
                        break;
                    default:
                        m_HomeDecoDisplay.SetItem( iteminfo );
                        break;
                }
            }
        }
    }

    public void On_NotifyItemDestroy( byte bagID, uint slot, ItemType type )
    {
        if( !this )
        {
            MenuObject.Instance.onNotifyItemDestroy -= On_NotifyItemDestroy;
            return;
        }

        // Refreshes on every destroy, whatever the bag or type.
        UpdateContent( true );
    }

    public void On_NotifyItemSwap( byte srcbagID, uint srcslot, byte dstbagID, uint dstslot )
    {
        if( !this )
        {
            MenuObject.Instance.onNotifyItemSwap -= On_NotifyItemSwap;
            return;
        }

        // Home to bag: dstslot is used as a bag slot, and temp is the stored object itself, so
        // setting its slot changes that entry directly.
        if (srcbagID == (byte)MenuObject.EItemType.HomeDeco)
        {
            SItemInfo temp = PlayerInfomation.Instance.DecoHomeItemDict[(int)srcslot];
            temp.slot = (int)dstslot;
            // An occupied bag slot is a swap: the bag item takes the vacated home slot.
            SItemInfo displaced;
            if( PlayerInfomation.Instance.DecoBagItemDict.TryGetValue( temp.slot, out displaced ) )
            {
                displaced.slot = (int)srcslot;
                PlayerInfomation.Instance.DecoHomeItemDict[(int)srcslot] = displaced;
                PlayerInfomation.Instance.DecoBagItemDict[temp.slot] = temp;
                switch( (int)srcslot )
                {
                    case 0:
                        m_HomeDecoDisplay.SetWallPaper( displaced );
                        break;
                    case 1:
                        m_HomeDecoDisplay.SetFloor( displaced );
                        break;
                    default:
                        m_HomeDecoDisplay.SetItem( displaced );
                        break;
                }
            }
            else
            {
                // An empty bag slot means the item moves into the bag and its home slot becomes
                // empty.
                PlayerInfomation.Instance.DecoBagItemDict.Add(temp.slot, temp);
                PlayerInfomation.Instance.DecoHomeItemDict.Remove( (int)srcslot );
            }

            // For example, moving a floor out while the Floor tab is open redraws the grid, but
            // with another tab open the grid is left as it is.
            if( ItemManager.Instance.Items[temp.ID].Type == (int)m_ActiveType )
            {
                UpdateContent( true );
            }
        }
        else if (srcbagID == (byte)MenuObject.EItemType.DecoBag && dstbagID == (byte)MenuObject.EItemType.HomeDeco)
        {
            // Bag to home: tempBagItem becomes either the whole bag entry or, for a stack, a copy
            // with a count of one.
            SItemInfo tempBagItem = null;

            if (PlayerInfomation.Instance.DecoBagItemDict.ContainsKey((int)srcslot))
            {
                SItemInfo temp = PlayerInfomation.Instance.DecoBagItemDict[(int)srcslot];
                PlayerInfomation.Instance.DecoBagItemDict.Remove( (int)srcslot );

                // For a stack, the bag keeps the item with one fewer and a copy of one is placed,
                // so the bag entry keeps its own slot and count.
                if (temp.count > 1)
                {
                    temp.count--;
                    PlayerInfomation.Instance.DecoBagItemDict.Add(temp.slot, temp);
                    // Writing to and reading back from a Packet yields a separate SItemInfo, so
                    // setting its count to 1 leaves the bag entry's reduced count intact; a stack
                    // of 3 stays in the bag as 2 and one is placed.
                    Packet copy = new Packet();
                    SItemInfo.Write(copy, temp);
                    SItemInfo.Read(copy, out temp);
                    temp.count = 1;
                }
                tempBagItem = temp;
            }

            tempBagItem.slot = (int)dstslot;

            // When the home slot is taken, its previous item is renumbered to srcslot and added to
            // the bag there before the incoming item replaces it.
            if (PlayerInfomation.Instance.DecoHomeItemDict.ContainsKey((int)dstslot))
            {
                PlayerInfomation.Instance.DecoHomeItemDict[(int)dstslot].slot = (int)srcslot;
                PlayerInfomation.Instance.DecoBagItemDict.Add((int)srcslot, PlayerInfomation.Instance.DecoHomeItemDict[(int)dstslot]);
                PlayerInfomation.Instance.DecoHomeItemDict[(int)dstslot] = tempBagItem;
            }
            else
                PlayerInfomation.Instance.DecoHomeItemDict.Add((int)dstslot, tempBagItem);

            if( ItemManager.Instance.Items[tempBagItem.ID].Type == (int)m_ActiveType )
            {
                UpdateContent( true );
            }

            // Redraws the home slot that received the item, chosen by the same slot rule as the
            // update handler.
            switch( (int)dstslot )
            {
                case 0:
                    m_HomeDecoDisplay.SetWallPaper( tempBagItem );
                    break;
                case 1:
                    m_HomeDecoDisplay.SetFloor( tempBagItem );
                    break;
                default:
                    m_HomeDecoDisplay.SetItem( tempBagItem );
                    break;
            }
        }
    }

    public void UpdateItem()
    {
        // If the Item tab is already checked, the code switches back to bag mode and reapplies the
        // Item category itself; otherwise it only checks the tab.
        if( !m_ShowItemBtn.isChecked )
            m_ShowItemBtn.isChecked = true;
        else
        {
            m_ShowItemBtn.isChecked = true;
            BoxBtnDelegate( null );
            ShowItemButtonDelegate( true );
        }
        // An empty active list at this point lets the shop help box decide whether to show its
        // store hint.
        if( m_ActiveItem.Count == 0 )   //store hint
        {
            m_ShopHelpBox.Check();
        }
    }

    private void CloseDelegate(IUIObject obj)
    {
        // Only a UIButton sender dismisses the panel.
        UIButton cButton = obj as UIButton;

        if (cButton != null)
        {
            GetComponent<UIPanel>().Dismiss();
        }
    }

    private void ShopBtnDelegate(GameObject obj)
    {
        m_CurrentMode = 1;
        // Carries the bag title's text over to the shop title so the category name survives the
        // switch, then restarts at the first page with a fresh list.
        m_CategoryTitle[m_CurrentMode].Text = m_CategoryTitle[0].Text;
        m_ShopPageItem.BringIn();
        m_CurrentPage = 0;
        UpdateContent(true);
    }
    private void BoxBtnDelegate( IUIObject obj )
    {
        m_CurrentMode = 0;
        m_ShopPageItem.Dismiss();
        // Carries the shop title's text back to the bag title, the mirror of ShopBtnDelegate.
        m_CategoryTitle[m_CurrentMode].Text = m_CategoryTitle[1].Text;
        m_CurrentPage = 0;
        UpdateContent( true );
    }

    private void ShowWallpaperButtonDelegate(bool value)
    {
        // Only the checked transition acts; the handler mirrors the shop tab, labels the current
        // mode's title, points the mini shop at the same category and refills from page 0, as the
        // three handlers below also do for their types.
        if( value )
        {
            m_ShopWallpaperBtn.isChecked = true;
            m_CategoryTitle[m_CurrentMode].Text = "Wallpaper";
            m_CurrentCategory = 1;
            m_ActiveType = ItemType.WALLPAPER;
            m_CurrentPage = 0;

            m_Shop.SetCategory( GUI_Store.StoreCategory.Wallpaper );
            UpdateContent( true );
        }
    }

    private void ShowFloorButtonDelegate(bool value)
    {
        if( value )
        {
            m_ShopFloorBtn.isChecked = true;
            m_CategoryTitle[m_CurrentMode].Text = "Floor";
            m_CurrentCategory = 2;
            m_ActiveType = ItemType.FLOOR;
            m_CurrentPage = 0;

            m_Shop.SetCategory( GUI_Store.StoreCategory.Floor );
            UpdateContent( true );
        }

    }

    private void ShowItemButtonDelegate(bool value)
    {
        if( value )
        {
            m_ShopItemBtn.isChecked = true;
            m_CategoryTitle[m_CurrentMode].Text = "Item";
            m_CurrentCategory = 3;
            m_ActiveType = ItemType.HOMEITEM;
            m_CurrentPage = 0;

            m_Shop.SetCategory( GUI_Store.StoreCategory.HomeItem );
            UpdateContent( true );
        }
    }

    private void ShowSetButtonDelegate( bool value )
    {
        if( value )
        {
            m_ShopSetBtn.isChecked = true;
            m_CategoryTitle[m_CurrentMode].Text = "Set";
            m_CurrentCategory = 4;
            m_ActiveType = ItemType.HOMESET;
            m_CurrentPage = 0;

            m_Shop.SetCategory( GUI_Store.StoreCategory.HomeSet );
            UpdateContent( true );
        }
    }

    private void ShopWallpaperDelegate(bool value)
    {
        // Checking a shop tab checks the matching bag tab, whose handler does the actual category
        // switch; an unchecked shop tab changes nothing.
        if (m_ShopWallpaperBtn.isChecked)
            m_ShowWallpaperBtn.isChecked = true;
    }

    private void ShopFloorDelegate(bool value)
    {
        if (m_ShopFloorBtn.isChecked)
            m_ShowFloorBtn.isChecked = true;
    }

    private void ShopItemDelegate(bool value)
    {
        if (m_ShopItemBtn.isChecked)
            m_ShowItemBtn.isChecked = true;
    }

    private void ShopSetDelegate(bool value)
    {
        if( m_ShopSetBtn.isChecked )
            m_ShowSetBtn.isChecked = true;
    }

    public void CreateItem( SItemInfo itemInfo, int slot )
    {
        ItemData tmpItemData;
        // Looks up item data by ID and a prefab by item type; missing data is logged, while a
        // missing prefab silently leaves the slot empty.
        if(ItemManager.Instance.Items.TryGetValue(itemInfo.ID, out tmpItemData))
        {
            GameObject tmpGameObject;

            if(IconManager.Instance.ItemPrefabs.TryGetValue(tmpItemData.Type, out tmpGameObject))
            {
                GameObject itemObj = (GameObject)Instantiate(tmpGameObject);

                var item = itemObj.GetComponent<GUI_DraggableItem>();
                item.Set( itemInfo, tmpItemData, false );

                // Places the new object in the grid slot chosen by the caller, passing along the
                // item's own bag slot number.
                m_GridSlotsList[slot].SetChild(itemObj.transform, itemInfo.slot );
            }
        }
        else
        {
            LogManager.Log_Error("Item could not be found.");
        }
    }

    private void UpdateContent(bool refill)
    {
        // With refill true the list and page count are rebuilt; with false only the page label is
        // refreshed.
        ResetPage(refill);

        // Every slot is cleared first so a short last page shows no leftover icons.
        foreach(var slotItem in m_GridSlotsList)
            slotItem.DestroyChild();

        // Example with 8 slots: page 1 covers indices 8 to 15, placed in slots 0 to 7; with 11
        // items the loop stops at index 11 after filling 3 slots.
        for (int i = m_CurrentPage * m_GridSlotsList.Count; i < m_CurrentPage * m_GridSlotsList.Count + m_GridSlotsList.Count; i++)
        {
            if (m_ActiveItem.Count == i)
                break;
            CreateItem(m_ActiveItem[i], i % m_GridSlotsList.Count);
        }
    }

    private void ResetPage( bool refill )
    {
        if( refill )
        {
            m_ActiveItem.Clear();
            foreach( KeyValuePair<int, SItemInfo> item in PlayerInfomation.Instance.DecoBagItemDict )
            {
                if( ItemManager.Instance.Items[item.Value.ID].Type == (int)m_ActiveType )
                {
                    m_ActiveItem.Add( item.Value );
                }
            }

            // The lambda's parameters are swapped, so the sort runs by descending ID.
            m_ActiveItem.Sort( ( second, first ) => first.ID.CompareTo( second.ID ) );

            // Rounds up without floating point: with 8 slots, 8 items give 1 page and 9 give 2,
            // and 0 items give (−1)/8 + 1 = 1 because C# integer division truncates toward zero.
            m_AllPage = (m_ActiveItem.Count - 1) / m_GridSlotsList.Count + 1;
            // The current page is kept while still in range, otherwise it falls back to the first
            // page.
            if( m_CurrentPage >= m_AllPage )
                m_CurrentPage = 0;
        }

        // Shown one-based, so the second of three pages reads "2/3".
        m_PageText.Text = (m_CurrentPage + 1).ToString() + "/" + m_AllPage.ToString();
    }

    private void NextPageDelegate(IUIObject obj)
    {
        // Wraps from the last page to the first: setting -1 and then incrementing gives 0, so with
        // 3 pages page 2 goes to 0.
        if (m_CurrentPage >= m_AllPage - 1)
            m_CurrentPage = -1;
        m_CurrentPage++;
        UpdateContent( false );
        m_PageText.Text = (m_CurrentPage + 1).ToString() + "/" + m_AllPage.ToString();
    }

    private void PrevPageDelegate(IUIObject obj)
    {
        // Wraps from the first page to the last: setting m_AllPage and then decrementing gives
        // m_AllPage − 1.
        if (m_CurrentPage == 0)
            m_CurrentPage = m_AllPage;
        m_CurrentPage--;

        UpdateContent( false );
        m_PageText.Text = (m_CurrentPage + 1).ToString() + "/" + m_AllPage.ToString();
    }
}
