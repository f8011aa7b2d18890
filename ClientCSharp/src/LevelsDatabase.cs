/*
 * Asset holding a list of level strings; the static Instance starts null.
 */
using UnityEngine;
using System.Collections.Generic;
     
public class LevelsDatabase : ScriptableObject
{
	public static LevelsDatabase Instance = null;
	public List<string> content = new List<string>();
}
