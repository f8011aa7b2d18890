using System.Collections.Generic;

/// <summary>
/// What a PvE monster may say, keyed by avatarType*1000 + stringID*10 + infoType. A row holds the key and
/// one text ('+' splits a text into chat lines); further rows with the same key add more texts, one of
/// which is picked at random.
/// </summary>
public class PVETextData
{
	public PVETextData(string[] itemInfoList){
		Id = int.Parse (itemInfoList [0]);
		Text = new List<string>();
		Text.Add(itemInfoList [1]);
	}

	public int Id { get; private set;}
	public List<string> Text { get; private set;}
}
