/// <summary>
/// Unifies three kinds of parsed shop rows into one view, recording in ItemType which constructor
/// built it and keeping the source record in the matching property while the other two stay null.
/// Every constructor clears Customized, IsSet, SpecialCount and RentTime, which stay settable
/// afterwards. Normal rows copy Coin and Gold directly. Rent rows put BaseCost times onedaysTime
/// into Coin when CurrencyType is 1 and into Gold otherwise, so BaseCost 5 with onedaysTime 3 gives
/// 15. Guild rows force CurrencyType 3 with zero Coin and Gold and carry Spirit and UnlockPoint
/// instead. Avatar shares Normal's enum value.
/// </summary>
public class ShopItem
{
	public ShopItem(ShopItemData data){
		ItemType = ShopItemType.Normal;
		Customized = false;
		IsSet = false;
		SpecialCount = 0;
		RentTime = 0;
		Id = data.Id;
		Name = data.Name;
		CurrencyType = data.CurrencyType;
		ShopTab = data.ShopTab;
		this.Coin = data.Coin;
		Gold = data.Gold;
		Spirit = 0;
		UnlockPoint = 0;
		SaleState = data.SaleDescription;
		ShopItemData = data;
	}

	public ShopItem(ShopItemRentData data){
		ItemType = ShopItemType.Rent;
		Customized = false;
		IsSet = false;
		SpecialCount = 0;
		RentTime = 0;
		Id = data.ItemId;
		Name = data.Name;
		CurrencyType = data.CurrencyType;
		ShopTab = data.ShopTab;
		if (data.CurrencyType == 1) {
			Coin = data.BaseCost * data.onedaysTime;
			Gold = 0;
		} else {
			Coin = 0;
			Gold = data.BaseCost * data.onedaysTime;
		}
		Spirit = 0;
		UnlockPoint = 0;
		SaleState = data.SaleDescription;
		ShopItemRentData = data;
	}

	public ShopItem(ShopGuildItemData data){
		ItemType = ShopItemType.Guild;
		Customized = false;
		IsSet = false;
		SpecialCount = 0;
		RentTime = 0;
		Id = data.Id;
		Name = data.Name;
		CurrencyType = 3;
		ShopTab = data.ShopTab;
		Coin = 0;
		Gold = 0;
		Spirit = data.Spirit;
		UnlockPoint = data.UnlockPoint;
		SaleState = data.SaleDescription;
		ShopGuildItemData = data;
	}

	public enum ShopItemType
	{
		Normal,
		Rent,
		Guild,
		Avatar = Normal
	}

	public ShopItemType ItemType { get; private set;}

	public bool Customized { get; set; }

	public bool IsSet { get; set; }

	public int SpecialCount { get; set; }

	public int RentTime { get; set; }

	public int Id { get; set;}

	public string Name { get; private set;}

	public int CurrencyType { get; private set;}

	public int ShopTab { get; private set;}

	public int Coin { get; private set;}

	public int Gold { get; private set;}

	public int Spirit { get; private set;}

	public int UnlockPoint { get; private set;}

	public int SaleState { get; private set;}

	public ShopItemData ShopItemData { get; private set;}

	public ShopItemRentData ShopItemRentData { get; private set;}

	public ShopGuildItemData ShopGuildItemData { get; private set;}
}
