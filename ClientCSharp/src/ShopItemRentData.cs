/// <summary>
/// Parses a twelve-field string row into a record that is read-only from outside, with every field
/// except the name parsed as an integer, so a shorter row or non-numeric text throws. ShopItem's
/// rent constructor reads the sale description, tab, currency type and BaseCost, and prices the
/// item as BaseCost times onedaysTime. The remaining cost and day fields are stored as parsed.
/// </summary>
public class ShopItemRentData
{
	public ShopItemRentData(string[] itemInfoList){
		ItemId = int.Parse (itemInfoList [0]);
		Name = itemInfoList [1];
		SaleDescription = int.Parse (itemInfoList [2]);
		ShopTab = int.Parse (itemInfoList [3]);
		CurrencyType = int.Parse (itemInfoList [4]);
		BaseCost = int.Parse (itemInfoList [5]);
		FirstAttCost = int.Parse (itemInfoList [6]);
		SecondAttCost = int.Parse (itemInfoList [7]);
		SetCost = int.Parse (itemInfoList [8]);
		onedaysTime = int.Parse (itemInfoList [9]);
		sevendaysTime = int.Parse (itemInfoList [10]);
		fifteendaysTime = int.Parse (itemInfoList [11]);
	}

	public int ItemId { get; private set;}
	public string Name { get; private set;}
	public int SaleDescription { get; private set;}
	public int CurrencyType { get; private set;}
	public int ShopTab { get; private set;}
	public int BaseCost { get; private set;}
	public int FirstAttCost { get; private set;}
	public int SecondAttCost { get; private set;}
	public int SetCost { get; private set;}
	public int onedaysTime { get; private set;}
	public int sevendaysTime { get; private set;}
	public int fifteendaysTime { get; private set;}
	
	public override string ToString ()
	{
		return "Id: " + ItemId + " Name " + Name;
	}
}
