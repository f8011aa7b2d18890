using System.Globalization;

/// <summary>
/// One item of the client item table (Resources/Data/Items), 13 columns: Id, Name, Type (an ItemType
/// code), SubType, Level, BundleName (icon and model bundle), SetID (0 = no set), Param (effect value of
/// cards), LevelRequirement, PvpRequirement, CoinSell, Description (a tag, "card" for battle cards) and
/// Introduction (the tooltip text).
/// </summary>
public class ItemData
{
	public ItemData(string[] itemInfoList){
		Id = int.Parse (itemInfoList [0]);
		Name = itemInfoList [1];
		Type = int.Parse (itemInfoList [2]);
		SubType = int.Parse (itemInfoList [3]);
		Level = int.Parse (itemInfoList [4]);
		BundleName = itemInfoList [5];
		SetID = int.Parse (itemInfoList [6]);
		// The table writes decimals with a point whatever the machine's culture is.
		Param = float.Parse (itemInfoList [7], CultureInfo.InvariantCulture);
		LevelRequirement = int.Parse (itemInfoList [8]);
		PvpRequirement = int.Parse (itemInfoList [9]);
		CoinSell = int.Parse (itemInfoList [10]);
		Description = itemInfoList [11];
		Introduction = itemInfoList [12];
	}

	public int Id { get; private set;}
	public string Name { get; private set;}
	public int Type { get; private set;}
	public int SubType { get; private set;}
	public int Level { get; private set;}
	public string BundleName { get; private set;}
	public int SetID { get; private set;}
	public float Param { get; private set;}
	public int LevelRequirement { get; private set;}
	public int PvpRequirement { get; private set;}
	public int CoinSell { get; private set;}
	public string Description { get; private set;}
	public string Introduction { get; private set;}

	public override string ToString ()
	{
		return "Id: " + Id + " Name " + Name + " Type: " + Type + " SubType: " + SubType + " Level: " + Level;
	}
}
