/*
 * Mirrors the player's equipped items and bag contents, held in the shared PlayerInfomation
 * dictionaries, into draggable UI slots, and keeps both in step as MenuObject events report
 * changes. Start indexes the equipment slots by SlotId, wires the buttons, then runs Reset, Setup
 * and RegisterCallBack in that order, so the slot lookup exists before any equipped item is
 * placed. Category checkboxes fill m_ActiveType, and UpdateContent with ResetPage filters, sorts
 * and pages matching bag items into the grid slots. Each notification handler updates the
 * dictionaries and the slots, then refreshes the avatar model and the capacity text.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_Inventory : MonoBehaviour
{
    /// <summary>
    /// Bag ids compared with the byte bag ids carried by notifications and sent in the swap
    /// request. On_NotifyItemSwap ignores swaps that involve HomeBag.
    /// </summary>
    public const int EquipmentBag = 1;
    public const int MainItemBag = 2;
    public const int HomeBag = 3;
    public const int HomeEquipBag = 4;

    /// <summary>
    /// Equipment slot ids. Whatever sits in MainWeaponSlot sets PlayerInfomation.MainWeaponId,
    /// which UpdateModel uses to rebuild the avatar.
    /// </summary>
    public const int MainWeaponSlot = 0;
    public const int SecondaryWeaponSlot = 1;

    [SerializeField]
    private GUI_HelpBox m_HelpBox;
    [SerializeField]
    private GUI_HelpBox m_HelpBoxShop;

    [SerializeField]
    private UIButton m_SwapWeaponsButton;
    public Transform m_ModelHolder;

    [SerializeField]
    private List<GUI_ItemEquipSlot> m_GridSlotsList = null;
    [SerializeField]
    private List<GUI_ItemEquipSlot> m_EquipmentSlotsList = null;
    /// <summary>
    /// Keyed by each slot's SlotId and filled once in Start, leaving out null slots and negative
    /// ids. Two slots with the same SlotId would make Add throw. Slot numbers from notifications
    /// index into it directly, so a number with no entry throws KeyNotFoundException where the
    /// indexer is used.
    /// </summary>
    private Dictionary<int, GUI_ItemEquipSlot> m_EquipmentSlotsDict = new Dictionary<int, GUI_ItemEquipSlot>();

    // player attributes
    [SerializeField]
    private SpriteText m_ExpValText;
    [SerializeField]
    private SpriteText m_HpValText;
    [SerializeField]
    private SpriteText m_AttValText;
    [SerializeField]
    private SpriteText m_DefValText;
    [SerializeField]
    private SpriteText m_PvpExperienceText;
    [SerializeField]
    private SpriteText m_FightPowerText;
    [SerializeField]
    private NGUITexture m_RankIcon;
    [SerializeField]
    private NGUITexture m_AvatarIcon;


    [SerializeField]
    private NGUICheckbox m_ShowWeaponBtn;
    [SerializeField]
    private NGUICheckbox m_ShowArmorBtn;
    [SerializeField]
    private NGUICheckbox m_ShowCardBtn;
    [SerializeField]
    private NGUICheckbox m_ShowTreasureBtn;
    [SerializeField]
    private NGUICheckbox m_ShowGemBtn;
    [SerializeField]
    private NGUICheckbox m_ShowMaterialBtn;
    [SerializeField]
    private XUIButton m_UpgradeBtn;

    [SerializeField]
    private List<UIPicture> m_NewItemNotifyPic = null;

    [SerializeField]
    private UIButton m_NextPageBtn;
    [SerializeField]
    private UIButton m_PrevPageBtn;
    [SerializeField]
    private SpriteText m_PageText;

    [SerializeField]
    private SpriteText m_CapText;

    /// <summary>
    /// m_ActiveType holds the item types of the selected category. m_ActiveItem holds the bag items
    /// of those types, sorted, and page N shows its entries starting at N times the grid size.
    /// </summary>
    private List<ItemType> m_ActiveType = new List<ItemType>();
    private List<SItemInfo> m_ActiveItem = new List<SItemInfo>();
    [SerializeField]
    private NGUISlider m_ExpBar;

    public int CurrentCategory
    {
        get
        {
            return m_CurrentCategory;
        }
    }
    public Dictionary<int, GUI_ItemEquipSlot> EquipmentSlotsDict
    {
        get
        {
            return m_EquipmentSlotsDict;
        }
    }

    [SerializeField]
    private bool m_MainBag;
    /// <summary>
    /// Zero-based current page, and the page count that ResetPage recomputes on each refill.
    /// </summary>
    int m_CurrentPage;
    int m_AllPage;

    int m_CurrentCategory;
    /// <summary>
    /// Neutral colour for the HP, attack and defence texts. It is read from m_AttValText in Start
    /// only when m_ExpBar is assigned.
    /// </summary>
    Color m_TextColor;

    [SerializeField]
    private XUIButton m_ShopBtn;
    [SerializeField]
    private UIButton m_ShopCloseBtn;
    [SerializeField]
    private UIPanel m_MiniShopPanel;
    [SerializeField]
    private GUI_StoreItem[] m_ShopItem;

    /// <summary>
    /// Colour restored to the capacity text while the bag is less than half full.
    /// </summary>
    Color m_DefaultColor;

    void Start()
    {
        // The lookup must be built before Setup, because CreateEquippedItem skips any item whose
        // slot is missing from the dictionary.
        foreach (GUI_ItemEquipSlot script in m_EquipmentSlotsList)
        {
            if (script != null && script.SlotId >= 0)
            {
                m_EquipmentSlotsDict.Add(script.SlotId, script);
            }
        }

        if (m_SwapWeaponsButton != null)
        {
            m_SwapWeaponsButton.AddValueChangedDelegate(SwapWeaponsDelegate);
        }

        m_ShowWeaponBtn.onStateChange += ShowWeaponButtonDelegate;
        m_ShowArmorBtn.onStateChange += ShowArmorButtonDelegate;
        if (m_ShowCardBtn != null)
        {
            m_ShowCardBtn.onStateChange += ShowCardButtonDelegate;
        }
        if (m_ShowTreasureBtn != null)
            m_ShowTreasureBtn.onStateChange += ShowTreasureButtonDelegate;
        if (m_ShowGemBtn != null)
            m_ShowGemBtn.onStateChange += ShowGemDelegate;
        if (m_ShowMaterialBtn != null)
            m_ShowMaterialBtn.onStateChange += ShowMaterialDelegate;


        m_NextPageBtn.AddValueChangedDelegate(NextPageDelegate);
        m_PrevPageBtn.AddValueChangedDelegate(PrevPageDelegate);
        // The shop buttons and the attribute colour are only wired when the layout has an
        // experience bar.
        if (m_ExpBar != null)
        {
            m_ShopBtn.AddClickDelegate(ShowItemShopDelegate);
            m_ShopCloseBtn.AddValueChangedDelegate(HideItemShopDelegate);
            m_TextColor = m_AttValText.color;
            
        }
        if (m_MainBag)
        {
            UpdateNewCount();
            // Passing ItemType.ANY highlights only the equipment slots whose ItemType equals ANY
            // and clears the highlight on the rest.
            On_UserSelectItem(ItemType.ANY);
        }

        m_DefaultColor = m_CapText.Color;

        if (m_UpgradeBtn != null)
        {
            m_UpgradeBtn.AddClickDelegate(UpgradeDelegate);
        }
        // Reset clears leftover slot children before Setup builds them again, and the handlers are
        // subscribed last, once the slots are populated.
        Reset();
        Setup();
        RegisterCallBack();
    }

    /// <summary>
    /// Selecting the default category in UpdateItem fills the grid, then a child is made for each
    /// entry in EquipmentDict and the attribute texts are written.
    /// </summary>
    public void Setup()
    {
        UpdateModel();
        UpdateItem();
        // Shifts the capacity text's first child 3.5 units left when capacity is exactly 64, and 4
        // units for any other capacity.
        if (PlayerInfomation.Instance.BagCapacity == 64)
        {
            m_CapText.transform.GetChild(0).localPosition = Vector3.left*3.5f;
        }
        else
        {
            m_CapText.transform.GetChild(0).localPosition = Vector3.left * 4f;
        }
        
        // CreateEquippedItem skips items whose slot has no equipment slot here, so those stay in
        // EquipmentDict without a visual.
        List<SItemInfo> equipmentList = new List<SItemInfo>(PlayerInfomation.Instance.EquipmentDict.Values);
        for (int i = 0, imax = equipmentList.Count; i < imax; ++i)
        {
            CreateEquippedItem(equipmentList[i]);
        }
        SetupAttribute();
    }

    /// <summary>
    /// Grid slots are not null-checked, unlike equipment slots, so every grid entry must be
    /// assigned.
    /// </summary>
    public void Reset()
    {
        foreach (GUI_ItemEquipSlot slot in m_GridSlotsList)
        {
            slot.DestroyChild();
        }

        foreach (GUI_ItemEquipSlot slot in m_EquipmentSlotsList)
        {
            if (slot != null)
            {
                slot.DestroyChild();
            }
        }
    }

    /// <summary>
    /// Sets Locked on every grid slot and on each non-null equipment slot.
    /// </summary>
    public void LockAllSlots()
    {
        foreach (GUI_ItemEquipSlot slot in m_GridSlotsList)
        {
            slot.Locked = true;
        }
        foreach (GUI_ItemEquipSlot slot in m_EquipmentSlotsList)
        {
            if (slot != null)
            {
                slot.Locked = true;
            }
        }
    }

    public void On_NotifyItemSwap(byte srcbagID, uint srcslot, byte dstbagID, uint dstslot)
    {
        // Unity's bool conversion is false once this component is destroyed. The handler then
        // unsubscribes so MenuObject stops calling it. The other handlers use the same check.
        if (!this)
        {
            CancelCallBack();
            return;
        }
        if (dstbagID == HomeBag || srcbagID == HomeBag)
        {
            return;
        }
        GUI_ToolTipManager.Instance.HideAll();
        // Equal bag ids are handled as a swap between two equipment slots, using the items
        // currently shown in those slots.
        if (srcbagID == dstbagID)
        {
            SoundManager.Instance.UISounds.Play("EQUIP", gameObject);
            SItemInfo srcItem = null;
            SItemInfo dstItem = null;
            List<SItemInfo> infoList = GetCurrentEquipmentList();
            // The two items exchange slot numbers in place. Example: a sword in slot 0 and a bow
            // in slot 1, swapped from 0 to 1, leave the sword at 1 and the bow at 0.
            foreach (SItemInfo iteminfo in infoList)
            {
                if (iteminfo.slot == srcslot)
                {
                    srcItem = iteminfo;
                    srcItem.slot = (int)dstslot;
                }
                else if (iteminfo.slot == dstslot)
                {
                    dstItem = iteminfo;
                    dstItem.slot = (int)srcslot;
                }
            }
            // only one situation that will make dstItem null, switch a wpn to a empty wpn slot
            m_EquipmentSlotsDict[(int)dstslot].DestroyChild();
            // Both slot ids must be in m_EquipmentSlotsDict. Removing both keys before re-adding
            // keeps Add from meeting a duplicate key when the items trade places.
            m_EquipmentSlotsDict[(int)srcslot].DestroyChild();
            PlayerInfomation.Instance.EquipmentDict.Remove((int)dstslot);
            PlayerInfomation.Instance.EquipmentDict.Remove((int)srcslot);
            if (srcItem != null)
            {
                CreateEquippedItem(srcItem);
                PlayerInfomation.Instance.EquipmentDict.Add(srcItem.slot, srcItem);
            }
            if (dstItem != null)
            {
                CreateEquippedItem(dstItem);
                PlayerInfomation.Instance.EquipmentDict.Add(dstItem.slot, dstItem);
            }
        }
        else // swapping between equipment and bag
        {
            SItemInfo bagItem = null;
            SItemInfo equipItem = null;
            int bagslot = 0;
            int equipslot = 0;

            // Whichever side is MainItemBag supplies the bag slot, and the other side is the
            // equipment slot.
            if (srcbagID == MainItemBag)
            {
                bagslot = (int)srcslot;
                equipslot = (int)dstslot;
            }
            else if (dstbagID == MainItemBag)
            {
                bagslot = (int)dstslot;
                equipslot = (int)srcslot;
            }
            else
            {
                LogManager.Log_Error("swap error");
            }
            PlayerInfomation.Instance.PlayerBagItemDict.TryGetValue(bagslot, out bagItem);
            PlayerInfomation.Instance.EquipmentDict.TryGetValue(equipslot, out equipItem);
            // The equipped item goes into the bag slot and overwrites that bag entry. bagItem was
            // fetched beforehand, so it is still held for the move into equipment.
            if (equipItem != null)
            {
                m_EquipmentSlotsDict[equipslot].DestroyChild();
                PlayerInfomation.Instance.EquipmentDict.Remove(equipslot);
                equipItem.slot = bagslot;
                if (PlayerInfomation.Instance.PlayerBagItemDict.ContainsKey(bagslot))
                {
                    PlayerInfomation.Instance.PlayerBagItemDict[bagslot] = equipItem;
                }
                else
                {
                    PlayerInfomation.Instance.PlayerBagItemDict.Add(bagslot, equipItem);
                }
            }
            if (bagItem != null)
            {
                SoundManager.Instance.UISounds.Play("EQUIP", gameObject);
                // When nothing came back from equipment, the bag entry is removed. Otherwise it
                // was already overwritten above.
                if (equipItem == null)
                {
                    // remove item from bag
                    PlayerInfomation.Instance.PlayerBagItemDict.Remove(bagslot);
                }
                bagItem.slot = equipslot;
                CreateEquippedItem(bagItem);
                PlayerInfomation.Instance.EquipmentDict.Add(bagItem.slot, bagItem);
            }
            else
            {
                SoundManager.Instance.UISounds.Play("UNEQUIP", gameObject);
            }
            // Refills from PlayerBagItemDict, because the bag's contents changed.
            UpdateContent(true);
        }
        // check weapon
        if (m_EquipmentSlotsDict[MainWeaponSlot].HasItem)
        {
            SItemInfo mainWpn = m_EquipmentSlotsDict[MainWeaponSlot].ItemChild.GetComponent<GUI_DraggableItem>().ItemInfo;
            int tempID = mainWpn.ID;
                PlayerInfomation.Instance.MainWeaponId = tempID;
        }
        else
        {
            PlayerInfomation.Instance.MainWeaponId = -1;
        }
        UpdateModel();
        UpdateCapacity();
    }

    /// <summary>
    /// Equipment updates recreate the slot's child. Bag updates only redraw the grid when the
    /// item's type belongs to the selected category and the panel is active.
    /// </summary>
    public void On_NotifyItemUpdate(byte bagID, SItemInfo iteminfo)
    {
        if (!this)
        {
            CancelCallBack();
            return;
        }
        LogManager.Log_Debug("Inventory: On_NotifyItemUpdate. slot Id: " + iteminfo.slot);
        if (bagID == EquipmentBag)
        {
            // The model is reloaded only when the main weapon's ID actually changes.
            if (iteminfo.slot == 0)
            {
                int tempID = iteminfo.ID;
                if (PlayerInfomation.Instance.MainWeaponId != tempID)
                {
                    PlayerInfomation.Instance.MainWeaponId = tempID;
                    UpdateModel();
                }
            }
            CreateEquippedItem(iteminfo);
            if (m_EquipmentSlotsDict.ContainsKey(iteminfo.slot))
            {
                // After CreateEquippedItem has placed a child, the new info is written onto it.
                m_EquipmentSlotsDict[iteminfo.slot].ItemChild.gameObject.GetComponent<GUI_DraggableItem>().ItemInfo = iteminfo;
            }
        }
        else if (bagID == MainItemBag)
        {
            // ItemManager.Items is indexed directly, so an ID with no item data throws here.
            if (m_ActiveType.Contains((ItemType)ItemManager.Instance.Items[iteminfo.ID].Type) && gameObject.active)
            {
                UpdateContent(true);
            }
            if (m_MainBag)
            {
                UpdateNewCount();
            }
            UpdateCapacity();
        }
    }
 
    /// <summary>
    /// Destroyed bag items redraw the grid only when their type is in the selected category.
    /// Destroyed equipment is removed from both the slot and EquipmentDict.
    /// </summary>
    public void On_NotifyItemDestroy(byte bagID, uint slot, ItemType type)
    {
        if (!this)
        {
            CancelCallBack();
            return;
        }
        LogManager.Log_Warn("On_NotifyItemDestroy: " + bagID + " " + slot);
        GUI_ToolTipManager.Instance.HideAll();
        if (bagID == MainItemBag)
        {
            if (m_ActiveType.Contains(type))
            {
                UpdateContent(true);
            }
        }
        else if (bagID == EquipmentBag)
        {
            // Slot numbers with no equipment slot are skipped without touching EquipmentDict.
            if (m_EquipmentSlotsDict.ContainsKey((int)slot))
            {
                GUI_ItemEquipSlot script = m_EquipmentSlotsDict[(int)slot];
                if (script.HasItem)
                {
                    script.DestroyChild();
                    PlayerInfomation.Instance.EquipmentDict.Remove((int)slot);
                }
                else
                {
                    LogManager.Log_Error("Something went wrong.");
                }
            }
            // Losing slot 0 clears the main weapon and reloads the avatar without it.
            if (slot == 0)
            {
                PlayerInfomation.Instance.MainWeaponId = -1;
                UpdateModel();
            }
        }

        UpdateCapacity();
    }

    public void On_EquipErrorFailed()
    {
        if (!this)
        {
            CancelCallBack();
            return;
        }
        // Redraws the current page from m_ActiveItem as already filtered, without re-reading the
        // bag.
        UpdateContent(false);
    }

    public void On_ExtendBag()
    {
        if (!this)
        {
            CancelCallBack();
            return;
        }
        UpdateCapacity();
    }

    public void On_UpdateCharacterAttribute()
    {
        if (!this)
        {
            MenuObject.Instance.onUpdateCharacterAttribute -= On_UpdateCharacterAttribute;
            return;
        }
        // The old values are read from the texts before SetupAttribute overwrites them. Example:
        // the HP text shows "1200" and the new MaxHp is 1350, so HP turns green; an equal value
        // keeps the neutral colour and a lower one turns red. int.Parse throws if a text is not an
        // integer.
        PlayerAttributes attribute = PlayerInfomation.Instance.PlayerAttributes;

        if (m_HpValText == null || m_AttValText == null || m_DefValText == null)
        {
            return;
        }
        int currentHp = int.Parse(m_HpValText.text);
        int currentAtt = int.Parse(m_AttValText.text);
        int currentDef = int.Parse(m_DefValText.text);


        // If SetupAttribute returns early because the experience text or bar is missing, the texts
        // keep their old values and are compared against themselves.
        SetupAttribute();
        if (attribute.MaxHp > currentHp)
        {
            m_HpValText.SetColor(Color.green);
        }
        else if (attribute.MaxHp == currentHp)
        {
            m_HpValText.SetColor(m_TextColor);
        }
        else
        {
            m_HpValText.SetColor(Color.red);
        }
        if (attribute.PhysicalAttack > currentAtt)
        {
            m_AttValText.SetColor(Color.green);
        }
        else if (attribute.PhysicalAttack == currentAtt)
        {
            m_AttValText.SetColor(m_TextColor);
        }
        else
        {
            m_AttValText.SetColor(Color.red);
        }
        if (attribute.PhysicalDefense > currentDef)
        {
            m_DefValText.SetColor(Color.green);
        }
        else if (attribute.PhysicalDefense == currentDef)
        {
            m_DefValText.SetColor(m_TextColor);
        }
        else
        {
            m_DefValText.SetColor(Color.red);
        }
    }

    /// <summary>
    /// slot is the index into the grid slots, while itemInfo.slot is the bag slot handed to
    /// SetChild. An item type with no prefab is skipped without a log.
    /// </summary>
    public void CreateItem(SItemInfo itemInfo, int slot)
    {
        LogManager.Log_Debug("create item : " + itemInfo.ID);
        // fetch data
        ItemData data;
        GameObject bundle;
        if (ItemManager.Instance.Items.TryGetValue(itemInfo.ID, out data))
        {
            if (IconManager.Instance.ItemPrefabs.TryGetValue(data.Type, out bundle))
            {
                GameObject child = Instantiate(bundle) as GameObject;
                // add item to slot
                GUI_DraggableItem item = child.GetComponent<GUI_DraggableItem>();
                item.Set(itemInfo, data, true);
                m_GridSlotsList[slot].SetChild(child.transform, itemInfo.slot);
            }
        }
        else
        {
           LogManager.Log_Error("Item could not be found.");
        }
    }

    /// <summary>
    /// Items whose slot has no entry in the lookup are ignored.
    /// </summary>
    public void CreateEquippedItem(SItemInfo itemInfo)
    {
        if (!m_EquipmentSlotsDict.ContainsKey(itemInfo.slot))
        {
            return; 
        }
        // fetch data
        ItemData data;
        GameObject bundle;
        if (ItemManager.Instance.Items.TryGetValue(itemInfo.ID, out data))
        {
            if (IconManager.Instance.ItemPrefabs.TryGetValue(data.Type, out bundle))
            {
                GameObject child = Instantiate(bundle) as GameObject;
                // add item to slot
                GUI_DraggableItem item = child.GetComponent<GUI_DraggableItem>();
                item.Set(itemInfo, data, true);
                ItemType type = (ItemType)data.Type;
                // For boosters, the child's button renderer is hidden and the equipment slot's own
                // button control is enabled.
                if (type == ItemType.BOOSTER)
                {
                    child.GetComponent<UIButton>().renderer.enabled = false;
                    m_EquipmentSlotsDict[itemInfo.slot].GetComponent<UIButton>().controlIsEnabled = true;
                }
                m_EquipmentSlotsDict[itemInfo.slot].SetChild(child.transform, itemInfo.slot);
            }
        }
        else
        {
            LogManager.Log_Error("Item could not be found.");
        }
    }

    /// <summary>
    /// Built from the slot children, so it reflects what the panel shows rather than EquipmentDict.
    /// Its order follows dictionary enumeration.
    /// </summary>
    public List<SItemInfo> GetCurrentEquipmentList()
    {
        List<SItemInfo> list = new List<SItemInfo>();
        GUI_DraggableItem draggableScript = null;
        foreach (KeyValuePair<int, GUI_ItemEquipSlot> pair in m_EquipmentSlotsDict)
        {
            if (pair.Value.HasItem)
            {
                draggableScript = pair.Value.ItemChild.GetComponent<GUI_DraggableItem>();
                if (draggableScript != null)
                {
                    list.Add(draggableScript.ItemInfo);
                }
                else
                {
                    Debug.LogWarning("cant find dragitem: " + pair.Value.name);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Only the current page's grid slots are read, so items on other pages are not included.
    /// </summary>
    public List<SItemInfo> GetCurrentBagItemList()
    {
        List<SItemInfo> list = new List<SItemInfo>();
        GUI_DraggableItem draggableScript = null;
        foreach (GUI_ItemEquipSlot script in m_GridSlotsList)
        {
            if (script.HasItem)
            {
                draggableScript = script.ItemChild.GetComponent<GUI_DraggableItem>();
                if (draggableScript != null)
                {
                    list.Add(draggableScript.ItemInfo);
                }
                else
                {
                    Debug.LogWarning("cant find dragitem: " + script.name);
                }
            }
        }
        return list;
    }



    public void UpdateItem()
    {
        // The unchecked branch relies on setting isChecked to reach ShowTreasureButtonDelegate
        // through onStateChange. The checked branch calls the delegate directly so the grid is
        // still refilled.
        if (m_MainBag)
        {
            if (!m_ShowTreasureBtn.isChecked)
            {
                m_ShowTreasureBtn.isChecked = true;
            }
            else
            {
                m_ShowTreasureBtn.isChecked = true;
                ShowTreasureButtonDelegate(true);
            }
        }
        else //equip
        {
            if (!m_ShowWeaponBtn.isChecked)
            {
                m_ShowWeaponBtn.isChecked = true;
            }
            else
            {
                m_ShowWeaponBtn.isChecked = true;
                ShowWeaponButtonDelegate(true);
            }
        }
        // Resets the attribute colours left from an earlier comparison in
        // On_UpdateCharacterAttribute.
        if (m_HpValText != null)
        {
            m_HpValText.SetColor(m_TextColor);
        }
        if (m_AttValText != null)
        {
            m_AttValText.SetColor(m_TextColor);
        }
        if (m_DefValText != null)
        {
            m_DefValText.SetColor(m_TextColor);
        }

        UpdateCapacity();
        if (m_HelpBox != null)
        {
            m_HelpBox.Check();
        }

        if (m_UpgradeBtn != null)
        {
            // The upgrade button is disabled only when capacity is exactly 128.
            if (PlayerInfomation.Instance.BagCapacity == 128)
            {
                m_UpgradeBtn.isEnabled = false;
            }
            else
            {
                m_UpgradeBtn.isEnabled = true;
            }
        }
    }


    /// <summary>
    /// The numbers match the m_CurrentCategory values set by the Show delegates: 1 weapon, 2 armor,
    /// 3 card, 4 treasure, 5 gem, 6 material. Any other value does nothing.
    /// </summary>
    public void SwitchTo(int category)
    {
        switch (category)
        {
            case 1:
                m_ShowWeaponBtn.isChecked = true;
                break;
            case 2: 
                m_ShowArmorBtn.isChecked = true;
                break;
            case 3:
                m_ShowCardBtn.isChecked = true;
                break;
            case 4:
                m_ShowTreasureBtn.isChecked = true;
                break;
            case 5:
                m_ShowGemBtn.isChecked = true;
                break;
            case 6:
                m_ShowMaterialBtn.isChecked = true;
                break;
            default:
                break;
        }
    }

    void OnDestroy()
    {
        CancelCallBack();
    }

    /// <summary>
    /// Each call adds the handlers again, so it must be paired with CancelCallBack. m_MainBag has
    /// to keep the same value between the two calls for the onUserSelectItem pairing to match.
    /// </summary>
    public void RegisterCallBack()
    {
        MenuObject.Instance.onNotifyItemDestroy += On_NotifyItemDestroy;
        MenuObject.Instance.onNotifyItemSwap += On_NotifyItemSwap;
        MenuObject.Instance.onEquipErrorFailed += On_EquipErrorFailed;
        MenuObject.Instance.onNotifyItemUpdate += On_NotifyItemUpdate;
        MenuObject.Instance.onUpdateCharacterAttribute += On_UpdateCharacterAttribute;
        MenuObject.Instance.onExtendBagResult += On_ExtendBag;
        if (m_MainBag)
            MenuObject.Instance.onUserSelectItem += On_UserSelectItem;
    }

    public void CancelCallBack()
    {
        MenuObject.Instance.onNotifyItemDestroy -= On_NotifyItemDestroy;
        MenuObject.Instance.onNotifyItemSwap -= On_NotifyItemSwap;
        MenuObject.Instance.onEquipErrorFailed -= On_EquipErrorFailed;
        MenuObject.Instance.onNotifyItemUpdate -= On_NotifyItemUpdate;
        MenuObject.Instance.onUpdateCharacterAttribute -= On_UpdateCharacterAttribute;
        MenuObject.Instance.onExtendBagResult -= On_ExtendBag;
        if (m_MainBag)
            MenuObject.Instance.onUserSelectItem -= On_UserSelectItem;
    }

    void UpdateModel()
    {
        if (m_ModelHolder != null)
        {
            // The equipment list comes from MenuObject, not from this panel's slots.
            GUI_AvatarModelManager.Instance.LoadAvatarModel(GUI_AvatarModelManager.Instance.AvatarNames[PlayerInfomation.Instance.CharacterType], m_ModelHolder, false, null,MenuObject.Instance.GetCurrentEquipmentList());
            m_ModelHolder.GetComponent<GUI_ModelHolder>().Set(PlayerInfomation.Instance.CharDetailsInfo);
        }
    }

    /// <summary>
    /// Returns early in layouts without an experience text or bar, and then assumes the HP, attack
    /// and defence texts exist.
    /// </summary>
    void SetupAttribute()
    {
        PlayerAttributes attribute = PlayerInfomation.Instance.PlayerAttributes;

        if (m_ExpValText == null || m_ExpBar == null)
        {
            return;
        }
        m_ExpValText.Text = PlayerInfomation.Instance.CurrentExp.ToString() + " / " + PlayerInfomation.Instance.NeededExp;

        m_HpValText.Text = attribute.MaxHp.ToString();
        m_HpValText.SetColor(m_TextColor);
        m_AttValText.Text = attribute.PhysicalAttack.ToString();
        m_AttValText.SetColor(m_TextColor);
        m_DefValText.Text = attribute.PhysicalDefense.ToString();
        m_DefValText.SetColor(m_TextColor);

        if (m_RankIcon != null)
        {
            // Rank 1 maps to element 0, so PvpRank must be at least 1.
            m_RankIcon.mainTexture = IconManager.Instance.RankIcon[PlayerInfomation.Instance.PvpRank - 1];
        }
        if (m_AvatarIcon != null)
        {
            m_AvatarIcon.mainTexture = IconManager.Instance.AvatarIcon[PlayerInfomation.Instance.CharacterType];
        }


        // Example: CurrentExp 300 and NeededExp 1200 give a slider value of 0.25. A NeededExp of 0
        // gives infinity or NaN instead of an exception, because the division is done in float.
        float percentage = (float)PlayerInfomation.Instance.CurrentExp / (float)PlayerInfomation.Instance.NeededExp;
        m_ExpBar.sliderValue = percentage;
    }


    void SwapWeaponsDelegate(IUIObject obj)
    {
        UIButton btn = obj as UIButton;
        if (btn != null)
        {
            // The request is sent only when both weapon slots hold an item. The slots change
            // later, when the server's swap notice reaches On_NotifyItemSwap.
            if (m_EquipmentSlotsDict[MainWeaponSlot].ItemChild != null && m_EquipmentSlotsDict[SecondaryWeaponSlot].ItemChild != null)
            {
                CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.SwapItem(EquipmentBag, MainWeaponSlot, SecondaryWeaponSlot));
            }
        }
    }

    /// <summary>
    /// Example: with 16 grid slots, page 1 and 20 items, indices 16 to 19 fill slots 0 to 3, the
    /// loop stops at 20, and slots 4 to 15 stay empty after the clearing pass.
    /// </summary>
    private void UpdateContent(bool refill)
    {
        ResetPage(refill);

        for (int i = m_CurrentPage * m_GridSlotsList.Count; i < m_CurrentPage * m_GridSlotsList.Count + m_GridSlotsList.Count; ++i)
        {
            m_GridSlotsList[i % m_GridSlotsList.Count].DestroyChild();
        }

        for (int i = m_CurrentPage * m_GridSlotsList.Count; i < m_CurrentPage * m_GridSlotsList.Count + m_GridSlotsList.Count; ++i)
        {
            if (m_ActiveItem.Count == i)
            {
                break;
            }
            CreateItem(m_ActiveItem[i], i % m_GridSlotsList.Count);
        }
    }

    /// <summary>
    /// Without a refill, only the page text is rewritten.
    /// </summary>
    private void ResetPage(bool refill)
    {
        if (refill)
        {
            m_ActiveItem.Clear();
            foreach (KeyValuePair<int,SItemInfo> pair in PlayerInfomation.Instance.PlayerBagItemDict)
            {
                if (m_ActiveType.Contains((ItemType)ItemManager.Instance.Items[pair.Value.ID].Type))
                {
                    m_ActiveItem.Add(pair.Value);
                }
            }
            // sort
            m_ActiveItem.Sort(delegate(SItemInfo b, SItemInfo a)
            {
                if (a.level == b.level)
                    return b.ID.CompareTo(a.ID);
                else
                    return a.level.CompareTo(b.level);
            });
            // Integer division truncates toward zero, so 0 items give (-1)/16+1 = 1 page, 16 items
            // give 1 page and 17 items give 2 pages. The current page falls back to 0 once it is
            // out of range.
            m_AllPage = (m_ActiveItem.Count - 1) / m_GridSlotsList.Count + 1;
            if (m_CurrentPage >= m_AllPage)
            {
                m_CurrentPage = 0;
            }
        }
        m_PageText.Text = (m_CurrentPage + 1).ToString() + "/" + m_AllPage.ToString();
    }

    void NextPageDelegate(IUIObject obj)
    {
        // Wraps from the last page to the first. Example: with 3 pages, page 2 becomes -1 and then
        // 0.
        if (m_CurrentPage >= m_AllPage - 1)
        {
            m_CurrentPage = -1;
        }
        m_CurrentPage++;
        UpdateContent(false);
        m_PageText.Text = (m_CurrentPage + 1).ToString() + "/" + m_AllPage.ToString();
    }

    void PrevPageDelegate(IUIObject obj)
    {
        // Wraps from the first page to the last. Example: with 3 pages, page 0 becomes 3 and then
        // 2.
        if (m_CurrentPage == 0)
        {
            m_CurrentPage = m_AllPage;
        }
        m_CurrentPage--;
        UpdateContent(false);
        m_PageText.Text = (m_CurrentPage + 1).ToString() + "/" + m_AllPage.ToString();
    }

    /// <summary>
    /// Unchecking is ignored, because the newly checked box's delegate does the work. Categories 1
    /// to 4 clear badge and NewItemCount indices 0 to 3.
    /// </summary>
    void ShowWeaponButtonDelegate(bool value)
    {
        if (value)
        {
            m_CurrentCategory = 1;
            if (m_MainBag)
            {
                m_NewItemNotifyPic[0].Hide(true);
                PlayerInfomation.Instance.NewItemCount[0] = 0;
            }
            m_ActiveType.Clear();
            m_ActiveType.Add(ItemType.WEAPON);
            m_CurrentPage = 0;
            UpdateContent(true);

            if (m_HelpBox != null)
            {
                m_HelpBox.Check();
                m_HelpBox.SetText(0);
            }
        }
    }

    void ShowArmorButtonDelegate(bool value)
    {
        if (value)
        {
            m_CurrentCategory = 2;
            if (m_MainBag)
            {
                m_NewItemNotifyPic[1].Hide(true);
                PlayerInfomation.Instance.NewItemCount[1] = 0;
            }
            m_ActiveType.Clear();
            // The armor category groups five item types, and the weapon slots are not included.
            m_ActiveType.Add(ItemType.BELT);
            m_ActiveType.Add(ItemType.NECKLACE);
            m_ActiveType.Add(ItemType.RING);
            m_ActiveType.Add(ItemType.WING);
            m_ActiveType.Add(ItemType.AVATAR);
            m_CurrentPage = 0;
            UpdateContent(true);

            if (m_HelpBox != null)
            {
                m_HelpBox.SetText(0);
            }
        }
    }


    void ShowCardButtonDelegate(bool value)
    {
        if (value)
        {
            m_CurrentCategory = 3;
            if (m_MainBag)
            {
                PlayerInfomation.Instance.NewItemCount[2] = 0;
                m_NewItemNotifyPic[2].Hide(true);
            }
            m_ActiveType.Clear();
            m_ActiveType.Add(ItemType.CARD);
            m_CurrentPage = 0;
            UpdateContent(true);
            if (m_HelpBox != null)
            {
                m_HelpBox.SetText(1);
            }
        }
    }

    void ShowTreasureButtonDelegate(bool value)
    {
        if (value)
        {
            m_CurrentCategory = 4;
            if (m_MainBag)
            {
                PlayerInfomation.Instance.NewItemCount[3] = 0;
                m_NewItemNotifyPic[3].Hide(true);
            }


            // Gem and material items also show under this wider category.
            m_ActiveType.Clear();
            m_ActiveType.Add(ItemType.TREASURE);
            m_ActiveType.Add(ItemType.GEM);
            m_ActiveType.Add(ItemType.BOOSTER);
            m_ActiveType.Add(ItemType.ITEMSKIN);
            m_ActiveType.Add(ItemType.MATERIAL);
            m_ActiveType.Add(ItemType.ENERGY);
            m_ActiveType.Add(ItemType.VIP);
            m_CurrentPage = 0;
            UpdateContent(true);

            if (m_HelpBox != null)
            {
                m_HelpBox.SetText(2);
            }
        }
    }

    /// <summary>
    /// Gem and material categories have no new-item badge to clear.
    /// </summary>
    void ShowGemDelegate(bool value)
    {
        if (value)
        {
            m_CurrentCategory = 5;
            m_ActiveType.Clear();
            m_ActiveType.Add(ItemType.GEM);
            m_CurrentPage = 0;
            UpdateContent(true);

            if (m_HelpBox != null)
            {
                m_HelpBox.SetText(2);
            }
        }
    }

    void ShowMaterialDelegate(bool value)
    {
        if (value)
        {
            m_CurrentCategory = 6;
            m_ActiveType.Clear();
            m_ActiveType.Add(ItemType.MATERIAL);
            m_CurrentPage = 0;
            UpdateContent(true);
        }
    }

    private void ShowItemShopDelegate(GameObject obj)
    {
        // The mini shop is reset before it is shown.
        m_MiniShopPanel.gameObject.GetComponent<GUI_MiniShop>().Reset();
        m_MiniShopPanel.BringIn();
    }    

    public void HideItemShopDelegate(IUIObject obj)
    {
        m_MiniShopPanel.Dismiss();
    }

    private void UpdateNewCount()
    {
        // Exactly four badges are updated, so both m_NewItemNotifyPic and NewItemCount need at
        // least four entries.
        for (int i = 0; i < 4; i++)
        {
            UIPicture pic = m_NewItemNotifyPic[i];
            if (PlayerInfomation.Instance.NewItemCount[i] > 0)
            {
                pic.Hide(false);
                pic.Text = PlayerInfomation.Instance.NewItemCount[i].ToString();
            }
            else
            {
                pic.Hide(true);
            }
        }
    }

    private void UpgradeDelegate(GameObject go)
    {
        PanelManagerCtrl.GetDialogComponent<GUI_Buy>("Buy_Dlg").ShowBagUpgrade();
    }

    private void UpdateCapacity()
    {
        m_CapText.Text = PlayerInfomation.Instance.PlayerBagItemDict.Count + "/" + PlayerInfomation.Instance.BagCapacity;
        // The red check comes first. Example: capacity 64 turns red from 48 items and yellow from
        // 32. Capacity 100 turns red from 75 and yellow from 50.
        if (PlayerInfomation.Instance.PlayerBagItemDict.Count >= (int)(PlayerInfomation.Instance.BagCapacity*0.75f))
        {
            m_CapText.Color = Color.red;
        }
        else if (PlayerInfomation.Instance.PlayerBagItemDict.Count >= PlayerInfomation.Instance.BagCapacity / 2)
        {
            m_CapText.Color = Color.yellow;
        }
        else
        {
            m_CapText.Color = m_DefaultColor;
        }
    }
    private void On_UserSelectItem(ItemType type)
    {
        if (!this)
        {
            MenuObject.Instance.onUserSelectItem -= On_UserSelectItem;
            return;
        }
        // Highlights only the equipment slots whose ItemType matches the selected type, and clears
        // the highlight on the others.
        foreach (GUI_ItemEquipSlot slot in m_EquipmentSlotsList)
        {
            if (slot != null)
            {
                slot.HighLight(slot.ItemType == type);
            }
        }
    }
}
