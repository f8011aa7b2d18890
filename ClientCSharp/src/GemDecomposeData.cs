/// <summary>
/// One gem exchange: Amount gems of ChangeGem for each Gem given, at Cost coins per gem given.
/// </summary>
public class GemDecomposeData
{
	public GemDecomposeData(string[] itemInfoList){
		Id = int.Parse (itemInfoList [0]);
		Gem = int.Parse (itemInfoList [1]);
		ChangeGem = int.Parse (itemInfoList [2]);
		Amount = int.Parse (itemInfoList [3]);
		Cost = int.Parse (itemInfoList [4]);
	}

	public int Id { get; private set;}
	public int Gem { get; private set;}
	public int ChangeGem { get; private set;}
	public int Amount { get; private set;}
	public int Cost { get; private set;}
}
