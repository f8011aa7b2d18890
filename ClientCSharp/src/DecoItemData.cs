/// <summary>
/// Home decoration look of an item: the bundle of its picture and its Size in room cells (bigger
/// furniture is drawn larger and must stay further from the room's edges).
/// </summary>
public class DecoItemData
{
	public DecoItemData(string[] itemInfoList){
		Id = int.Parse (itemInfoList [0]);
		BundleName = itemInfoList [1];
		Size = int.Parse (itemInfoList [2]);
	}

	public int Id { get; private set;}
	public string BundleName { get; private set;}
	public int Size { get; private set;}
}
