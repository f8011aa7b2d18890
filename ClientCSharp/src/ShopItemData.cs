/// <summary>
/// Parses a ten-field string row into a record that is read-only from outside; fields 0 and 2 to 8
/// are parsed as integers. Free is true for any text other than exactly "0", so "00" also counts as
/// free. ToString adds the currency type to the id and name.
/// </summary>
public class ShopItemData
{
	public ShopItemData(string[] itemInfoList){
		Id = int.Parse (itemInfoList [0]);
		Name = itemInfoList [1];
		SaleDescription = int.Parse (itemInfoList [2]);
		ShopTab = int.Parse (itemInfoList [3]);
		CurrencyType = int.Parse (itemInfoList [4]);
		Coin = int.Parse (itemInfoList [5]);
		Gold = int.Parse (itemInfoList [6]);
		LevelLimit = int.Parse (itemInfoList [7]);
		Discount = int.Parse (itemInfoList [8]);
		Free = !itemInfoList [9].Equals("0");
	}

	public int Id { get; private set;}
	public string Name { get; private set;}
	public int SaleDescription { get; private set;}
	public int ShopTab { get; private set;}
	public int CurrencyType { get; private set;}
	public int Coin { get; private set;}
	public int Gold { get; private set;}
	public int LevelLimit { get; private set;}
	public int Discount { get; private set;}
	public bool Free { get; private set;}

	public override string ToString ()
	{
		return "Id: " + Id + " Name " + Name+" Cur: "+CurrencyType;
	}
}
