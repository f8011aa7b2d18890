/// <summary>
/// One map of the level table (Resources/Data/Levels): Id, Name (the scene, loaded in lower case with an
/// "m" suffix), ShowName (the text of the map pickers), PicName (the picker's sprite), Mode (0 PvP, 1 PvE,
/// 2 practice: listed in neither picker), Level (required player level), Gold (the unlock price, and the
/// energy a PvE room costs), PlayerCount (PvE seats) and PVEDifficulty (1 normal, 2 hard, 3 extreme).
/// </summary>
public class LevelData
{
	public LevelData(string[] itemInfoList){
		Id = int.Parse (itemInfoList [0]);
		Name = itemInfoList [1];
		ShowName = itemInfoList [2];
		PicName = itemInfoList [3];
		Mode = int.Parse (itemInfoList [4]);
		Level = int.Parse (itemInfoList [5]);
		Gold = int.Parse (itemInfoList [6]);
		PlayerCount = int.Parse (itemInfoList [7]);
		PVEDifficulty = int.Parse (itemInfoList [8]);
	}

	public int Id { get; private set;}
	public string Name { get; private set;}
	public string ShowName { get; private set;}
	public string PicName { get; private set;}
	public int Mode { get; private set;}
	public int Level { get; private set;}
	public int Gold { get; private set;}
	public int PlayerCount { get; private set;}
	public int PVEDifficulty { get; private set;}

	public override string ToString ()
	{
		return "Id: " + Id + " Name " + Name + " ShowName: " + ShowName + " Mode: " + Mode;
	}
}
