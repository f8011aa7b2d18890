/*
 * Parses a weapon row and totals its attack, defence and hp over every level from BaseLevel up to
 * its own Id. Each stat is text of the form "a+b" and contributes a + (b - a) * Scale, which
 * equals b while Scale is 1. Lower levels are read from the dictionary passed in, so every id from
 * BaseLevel to Id - 1 must already be in it, or the lookup throws KeyNotFoundException.
 */
using System.Collections.Generic;

public class WeaponItemData
{
	/// <summary>
	/// Weights the step from the first to the second number of each "a+b" stat; at 1 the
	/// contribution is just the second number.
	/// </summary>
	private const float Scale = 1f;

	public WeaponItemData(string[] itemInfoList, Dictionary<int, WeaponItemData> data){
		Id = int.Parse (itemInfoList [0]);
		Name = itemInfoList [1];
		BaseLevel = int.Parse(itemInfoList[2]);
		NextLevel = int.Parse (itemInfoList [3]);
		Type = int.Parse (itemInfoList [4]);
		Epic = int.Parse (itemInfoList [5]);
		Schema = int.Parse (itemInfoList [6]);
		GreenNum = int.Parse (itemInfoList [7]);
		Bullet = int.Parse (itemInfoList [8]);
		Range = float.Parse (itemInfoList [9]);
		Trajectory = int.Parse (itemInfoList [10]);
		Speed = float.Parse (itemInfoList [11]);
		BulletTime = float.Parse (itemInfoList [12]);
		Attack = itemInfoList [13];
		Defence = itemInfoList [14];
		Hp = itemInfoList [15];

		var baseId = BaseLevel;
		string[] tmpHpInfo;
		string[] tmpAttInfo;
		string[] tmpDefInfo;
		var totalHp = 0f;
		var totalAtt = 0f;
		var totalDef = 0f;
		// Sums the earlier levels BaseLevel to Id - 1, and the current row is added after the
		// loop. For example, BaseLevel 100 and Id 102 with hp "10+20", "15+30", "18+40" gives 20 +
		// 30 + 40 = 90.
		for(;baseId < Id ; baseId++){
			tmpHpInfo = data[baseId].Hp.Split('+');
			tmpAttInfo = data[baseId].Attack.Split('+');
			tmpDefInfo = data[baseId].Defence.Split('+');

			// If any stat lacks exactly one '+', that level adds nothing to any of the three
			// totals and only an error is logged.
			if(tmpHpInfo.Length == 2 && tmpAttInfo.Length == 2 && tmpDefInfo.Length == 2){
				totalHp += int.Parse(tmpHpInfo[0]) + (int.Parse(tmpHpInfo[1])-int.Parse(tmpHpInfo[0])) * Scale;
				totalAtt += int.Parse(tmpAttInfo[0]) + (int.Parse(tmpAttInfo[1])-int.Parse(tmpAttInfo[0])) * Scale;
				totalDef += int.Parse(tmpDefInfo[0]) + (int.Parse(tmpDefInfo[1])-int.Parse(tmpDefInfo[0])) * Scale;
			}else{
				LogManager.Log_Error("Wrong format.");
			}
		}

		tmpHpInfo = Hp.Split('+');
		tmpAttInfo = Attack.Split('+');
		tmpDefInfo = Defence.Split('+');
		
		if(tmpHpInfo.Length == 2 && tmpAttInfo.Length == 2 && tmpDefInfo.Length == 2){
			totalHp += int.Parse(tmpHpInfo[0]) + (int.Parse(tmpHpInfo[1])-int.Parse(tmpHpInfo[0])) * Scale;
			totalAtt += int.Parse(tmpAttInfo[0]) + (int.Parse(tmpAttInfo[1])-int.Parse(tmpAttInfo[0])) * Scale;
			totalDef += int.Parse(tmpDefInfo[0]) + (int.Parse(tmpDefInfo[1])-int.Parse(tmpDefInfo[0])) * Scale;
		}else{
			LogManager.Log_Error("Wrong format.");
		}
		
		// The cast truncates toward zero, which matters only when Scale makes a sum fractional.
		TotalHp = (int)totalHp;
		TotalAttack = (int)totalAtt;
		TotalDefence =(int)totalDef;
	}

	public int Id { get; private set;}
	public string Name { get; private set;}
	public int BaseLevel { get; private set;}
	public int NextLevel { get; private set;}
	public int Type { get; private set;}
	public int Epic { get; private set;}
	public int Schema { get; private set;}
	public int GreenNum { get; private set;}
	public int Bullet { get; private set;}
	public float Range { get; private set;}
	public int Trajectory { get; private set;}
	public float Speed { get; private set;}
	public float BulletTime { get; private set;}
	public string Attack { get; private set;}
	public string Defence { get; private set;}
	public string Hp { get; private set;}
	public int TotalAttack { get; private set;}
	public int TotalDefence { get; private set;}
	public int TotalHp { get; private set;}

	public override string ToString ()
	{
		return "Id: " + Id + " Name " + Name +" BaseLevel: "+BaseLevel+" NextLevel: "+NextLevel+" Type: "+Type
			+" Bullet: "+Bullet+" Range: "+Range;
	}
}
