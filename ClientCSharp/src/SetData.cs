/*
 * Builds a record, read-only from outside, from one row of string fields: an integer id, a name, a
 * picture id kept as text, then four integer type/value pairs split into two Half and two Full
 * effects.
 */
using UnityEngine;

public class SetData {
	/// <summary>
	/// The row must hold at least 11 fields in this fixed order. A shorter array throws
	/// IndexOutOfRangeException, and non-numeric text in an integer field makes int.Parse throw.
	/// </summary>
	public SetData(string[] itemInfoList){
		Id = int.Parse (itemInfoList [0]);
		Name = itemInfoList [1];
		PictureId = itemInfoList [2];
		HalfEffect1Type = int.Parse(itemInfoList[3]);
		HalfEffect1Value = int.Parse (itemInfoList [4]);
		HalfEffect2Type = int.Parse(itemInfoList[5]);
		HalfEffect2Value = int.Parse (itemInfoList [6]);
		FullEffect1Type = int.Parse(itemInfoList[7]);
		FullEffect1Value = int.Parse (itemInfoList [8]);
		FullEffect2Type = int.Parse(itemInfoList[9]);
		FullEffect2Value = int.Parse (itemInfoList [10]);
	}

	public int Id{ get; private set;}
	public string Name{ get; private set;}
	public string PictureId { get; private set; }
	public int HalfEffect1Type{ get; private set;}
	public int HalfEffect1Value{ get; private set;}
	public int HalfEffect2Type{ get; private set;}
	public int HalfEffect2Value{ get; private set;}
	public int FullEffect1Type{ get; private set;}
	public int FullEffect1Value{ get; private set;}
	public int FullEffect2Type{ get; private set;}
	public int FullEffect2Value{ get; private set;}
}
