using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's static tables, read once, on the first use of Instance, from the text assets under
/// Resources/Data: tab-separated, the first line names the columns, one row per line, column 0 is the key.
/// A missing table file stays empty (and is logged); a malformed row throws, as the row classes do.
/// </summary>
public class DataManager
{
	private static DataManager s_Instance;

	public static DataManager Instance
	{
		get
		{
			if (s_Instance == null)
			{
				// Assigned only after every table is read, so a failed load is retried and reported again.
				DataManager manager = new DataManager();
				manager.Load();
				s_Instance = manager;
			}
			return s_Instance;
		}
	}

	public Dictionary<int, LevelData> LevelData = new Dictionary<int, LevelData>();
	/// <summary>PvP map picker: "Random" first, then ShowName -> PicName of every PvP map.</summary>
	public Dictionary<string, string> AllLevelDict = new Dictionary<string, string>();
	/// <summary>Co-op map picker: ShowName -> PicName of every PvE map (no "Random").</summary>
	public Dictionary<string, string> PVELevelDict = new Dictionary<string, string>();
	public Dictionary<int, AvatarData> AvatarData = new Dictionary<int, AvatarData>();
	public Dictionary<int, ClanTalentData> ClanTalentData = new Dictionary<int, ClanTalentData>();
	/// <summary>Keyed by schema * 1000 + target level.</summary>
	public Dictionary<int, CraftingData> CraftingData = new Dictionary<int, CraftingData>();
	/// <summary>Keyed by the item's level; row 101 serves rings.</summary>
	public Dictionary<int, CraftingData> UnbindData = new Dictionary<int, CraftingData>();
	/// <summary>Keyed by the login type.</summary>
	public Dictionary<int, CreditData> CreditData = new Dictionary<int, CreditData>();
	/// <summary>Keyed by the number of properties the weapon has (plus 10 for set items).</summary>
	public Dictionary<int, CraftExtendData> EnchantData = new Dictionary<int, CraftExtendData>();
	/// <summary>Wing (1) and epic weapon (101, 102) recipes.</summary>
	public Dictionary<int, CraftExtendData> WeaponCreateData = new Dictionary<int, CraftExtendData>();
	public Dictionary<int, GemDecomposeData> GemDecomposeData = new Dictionary<int, GemDecomposeData>();
	public Dictionary<int, PVETextData> PVETextData = new Dictionary<int, PVETextData>();
	public Dictionary<int, QuestData> QuestData = new Dictionary<int, QuestData>();
	public Dictionary<int, SetData> SetData = new Dictionary<int, SetData>();
	/// <summary>Keyed by player level; several rows of one level add several notices.</summary>
	public Dictionary<int, UnlockData> UnlockData = new Dictionary<int, UnlockData>();
	public Dictionary<int, WeaponHexData> WeaponHexData = new Dictionary<int, WeaponHexData>();
	/// <summary>Keyed by the first id of a weapon's block of 100 (e.g. 201101).</summary>
	public Dictionary<int, WpSpecBundleData> WpSpecBundleData = new Dictionary<int, WpSpecBundleData>();

	private void Load()
	{
		Fill(LevelData, "Levels", row => new LevelData(row));
		AllLevelDict.Add("Random", "Random");
		foreach (LevelData level in LevelData.Values)
		{
			if (level.Mode == 0)
			{
				AllLevelDict[level.ShowName] = level.PicName;
			}
			else if (level.Mode == 1)
			{
				PVELevelDict[level.ShowName] = level.PicName;
			}
		}

		Fill(AvatarData, "Avatars", row => new AvatarData(row));
		Fill(ClanTalentData, "ClanTalents", row => new ClanTalentData(row));
		Fill(CraftingData, "Crafting", row => new CraftingData(row));
		Fill(UnbindData, "Unbind", row => new CraftingData(row));
		Fill(CreditData, "Credits", row => new CreditData(row));
		Fill(EnchantData, "Enchant", row => new CraftExtendData(row));
		Fill(WeaponCreateData, "WeaponCreate", row => new CraftExtendData(row));
		Fill(GemDecomposeData, "GemDecompose", row => new GemDecomposeData(row));
		Fill(QuestData, "Quests", row => new QuestData(row));
		Fill(SetData, "Sets", row => new SetData(row));
		Fill(WeaponHexData, "WeaponHex", row => new WeaponHexData(row));
		Fill(WpSpecBundleData, "WpSpecBundles", row => new WpSpecBundleData(row));

		foreach (string[] row in LoadTable("PVETexts"))
		{
			PVETextData text;
			if (PVETextData.TryGetValue(int.Parse(row[0]), out text))
				text.Text.Add(row[1]);
			else
				PVETextData.Add(int.Parse(row[0]), new PVETextData(row));
		}

		foreach (string[] row in LoadTable("Unlocks"))
		{
			UnlockData unlock;
			if (UnlockData.TryGetValue(int.Parse(row[0]), out unlock))
				unlock.Content.Add(new KeyValuePair<string, string>(row[1], row[2]));
			else
				UnlockData.Add(int.Parse(row[0]), new UnlockData(row));
		}
	}

	/// <summary>
	/// Adds one entry per row, keyed by column 0; a later row with the same key replaces the earlier one.
	/// </summary>
	public static void Fill<T>(Dictionary<int, T> table, string name, Func<string[], T> make)
	{
		foreach (string[] row in LoadTable(name))
		{
			table[int.Parse(row[0])] = make(row);
		}
	}

	/// <summary>
	/// The rows of Resources/Data/&lt;name&gt; split at tabs, without the column-name line and blank lines.
	/// </summary>
	public static List<string[]> LoadTable(string name)
	{
		List<string[]> rows = new List<string[]>();
		TextAsset asset = Resources.Load("Data/" + name, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			LogManager.Log_Error("Data table not found: " + name);
			return rows;
		}
		string[] lines = asset.text.TrimStart('\uFEFF').Split('\n');
		for (int i = 1; i < lines.Length; i++)
		{
			string line = lines[i].TrimEnd('\r');
			if (line.Trim().Length > 0)
			{
				rows.Add(line.Split('\t'));
			}
		}
		return rows;
	}
}
