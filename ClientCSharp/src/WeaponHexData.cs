/// <summary>
/// Parses a three-field row into an integer id, a name and a description.
/// </summary>
public class WeaponHexData
{
	public WeaponHexData(string[] itemInfoList){
        Id = int.Parse (itemInfoList [0]);
		Name = itemInfoList [1];
		Desc = itemInfoList [2];
    }
	
	public int Id { get; private set;}
    public string Name { get; private set;}
	public string Desc { get; private set;}
}
