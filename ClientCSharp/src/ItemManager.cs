using System.Collections.Generic;

/// <summary>
/// The item and shop tables, keyed by item id, read once on the first use of Instance from
/// Resources/Data (same format as DataManager's tables). Every id a shop, weapon or decoration table
/// names must also be in Items.
/// </summary>
public class ItemManager
{
	private static ItemManager s_Instance;

	public static ItemManager Instance
	{
		get
		{
			if (s_Instance == null)
			{
				ItemManager manager = new ItemManager();
				manager.Load();
				s_Instance = manager;
			}
			return s_Instance;
		}
	}

	public Dictionary<int, ItemData> Items = new Dictionary<int, ItemData>();
	/// <summary>Weapon levels; each row sums the stats of its chain from BaseLevel.</summary>
	public Dictionary<int, WeaponItemData> WeaponItems = new Dictionary<int, WeaponItemData>();
	public Dictionary<int, ShopItemData> ShopItems = new Dictionary<int, ShopItemData>();
	/// <summary>Rent offers, keyed by the first id of the item's block of 100.</summary>
	public Dictionary<int, ShopItemRentData> ShopRentItems = new Dictionary<int, ShopItemRentData>();
	public Dictionary<int, ShopGuildItemData> ShopGuildItemData = new Dictionary<int, ShopGuildItemData>();
	public Dictionary<int, DecoItemData> DecoItems = new Dictionary<int, DecoItemData>();

	private void Load()
	{
		DataManager.Fill(Items, "Items", row => new ItemData(row));
		DataManager.Fill(ShopItems, "Shop", row => new ShopItemData(row));
		DataManager.Fill(ShopRentItems, "ShopRent", row => new ShopItemRentData(row));
		DataManager.Fill(ShopGuildItemData, "ShopGuild", row => new ShopGuildItemData(row));
		DataManager.Fill(DecoItems, "DecoItems", row => new DecoItemData(row));

		// A weapon row adds up the rows from its BaseLevel, so those must be read first: ascending ids.
		List<string[]> weapons = DataManager.LoadTable("Weapons");
		weapons.Sort((a, b) => int.Parse(a[0]).CompareTo(int.Parse(b[0])));
		foreach (string[] row in weapons)
		{
			WeaponItems[int.Parse(row[0])] = new WeaponItemData(row, WeaponItems);
		}
	}
}
