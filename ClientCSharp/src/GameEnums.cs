// Small enums and int constants the game code names but no file defines. Where a value goes on the
// wire or indexes something, the comment says where the number comes from.

/// <summary>
/// Bag a home decoration is taken from or put back into (EquipHomeItem / UnequipHomeItem). The
/// decorations live in bag 3 (GUI_Inventory.HomeBag; MenuObject files bag 3 as the home bag).
/// </summary>
public enum BODY_POSITION
{
	PACK1 = 3,
}

/// <summary>
/// Bag ids as the item notifications carry them: 2 is the main item bag (GUI_Inventory.MainItemBag).
/// </summary>
public enum ContainerID
{
	CI_ITEMBAG = 2,
}

/// <summary>
/// Source bag of a market sale (SellToMarket srcBagID): the knapsack is the main item bag, 2.
/// </summary>
public enum EPACKAGETYPE
{
	EPACKAGETYPE_KNAPSACK = 2,
}

/// <summary>
/// Crafting gem item ids (ItemType.GEM items are 6000xx). 600001 to 600005 are the five gems a
/// crafting row names as Gem1 to Gem5; 600007 is the special gem GUI_SpecialGemEquipSlot accepts.
/// </summary>
public enum ItemID
{
	ID_CRAFTING_RED_GEM = 600001,
	ID_CRAFTING_BLUE_GEM = 600002,
	ID_CRAFTING_YELLOW_GEM = 600003,
	ID_CRAFTING_WHITE_GEM = 600004,
	ID_CRAFTING_BLUE2_GEM = 600005,
	ID_CRAFTING_SPECIAL_GEM = 600007,
}

/// <summary>
/// Transition index of an EZGUI panel: 0 brings it in going forward, 1 brings it in going back.
/// </summary>
public enum PANEL_STATUS
{
	INTO = 0,
	RETREAT = 1,
}

/// <summary>
/// Equipment slot of the hand-held fashion item. It has no slot widget and no part in the avatar
/// model; it takes the first reserved slot after the wing (EEquipmentSlot.EEquipSlot_Reservation2).
/// </summary>
public enum ePutOnSolt
{
	HANDFASHION = 8,
}

/// <summary>
/// Bits of PlayerInfomation.TutorialState (PanelTutorial.STEP_CREATEROOM and STEP_QUICKGAME).
/// </summary>
public enum TutorialCompleteFlag
{
	TUTORIAL_CREATE_ROOM = 3,
	TUTORIAL_QUICKJOIN = 8,
}

/// <summary>
/// Values of the battle scene's PlayerCreator.PvEMode: 0 (the default) is an ordinary PvE map,
/// EDF the map with the giant.
/// </summary>
public class ePVEMode
{
	public const int EDF = 1;
}
