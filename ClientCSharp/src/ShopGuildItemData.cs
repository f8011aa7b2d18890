/// <summary>
/// Parses one row of string fields into a record that is read-only from outside: an id, a name,
/// then integer sale description, shop tab, spirit, unlock point and level limit. ShopItem wraps it
/// as a Guild entry.
/// </summary>
public class ShopGuildItemData
{
	public ShopGuildItemData(string[] itemInfoList){
		Id = int.Parse (itemInfoList [0]);
		Name = itemInfoList [1];
		SaleDescription = int.Parse (itemInfoList [2]);
		ShopTab = int.Parse (itemInfoList [3]);
		Spirit = int.Parse (itemInfoList [4]);
		UnlockPoint = int.Parse (itemInfoList [5]);
		LevelLimit = int.Parse(itemInfoList[6]);
	}

	public int Id { get; private set;}
	public string Name { get; private set;}
	public int SaleDescription { get; private set;}
	public int ShopTab { get; private set;}
	public int Spirit { get; private set;}
	public int UnlockPoint { get; private set;}
	public int LevelLimit{ get; private set;}
	
	public override string ToString ()
	{
		return "Id: " + Id + " Name " + Name;
	}
}
