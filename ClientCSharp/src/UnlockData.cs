/*
 * Turns a three-field row into an integer level and a list holding one pair built from fields 1
 * and 2.
 */
using System.Collections.Generic;

public class UnlockData
{
	public UnlockData(string[] itemInfoList){
		Level = int.Parse (itemInfoList [0]);
		Content = new List<KeyValuePair<string, string>>();
		Content.Add(new KeyValuePair<string, string>(itemInfoList[1],itemInfoList[2]));
	}

	public int Level { get; private set;}
	public List<KeyValuePair<string,string>> Content{ get; set;}
}
