/// <summary>
/// Parses a row into an id, a max id and six bundle names from fields 2 to 7. It strips "\r" from
/// the last field, since that field can carry the row's line ending.
/// </summary>
public class WpSpecBundleData
{
	public WpSpecBundleData(string[] itemInfoList){
		Id = int.Parse (itemInfoList [0]);

		MaxId = int.Parse (itemInfoList [1]);
		BundleNames[0] = itemInfoList [2];
		BundleNames[1] = itemInfoList [3];
		BundleNames[2] = itemInfoList [4];
		BundleNames[3] = itemInfoList [5];
		BundleNames[4] = itemInfoList [6];
        BundleNames[5] = itemInfoList [7].Replace("\r",string.Empty);
	}

	public int Id { get; private set;}
	public int MaxId { get; private set;}
    public string[] BundleNames = new string[6];
}
