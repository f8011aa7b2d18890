/// <summary>
/// One quest (mission) of the quest table: the id the server reports and the name shown on completion.
/// </summary>
public class QuestData
{
	public QuestData(string[] itemInfoList){
		Id = int.Parse (itemInfoList [0]);
		Name = itemInfoList [1];
	}

	public int Id { get; private set;}
	public string Name { get; private set;}
}
