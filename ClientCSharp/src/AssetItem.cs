/*
 * Serializable record of a bundle's asset names, size, version and hash; the version starts at -1.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AssetItem
{
	public string bundle;

	public List<string> assets;
	
	public int size;

	public int currentVersion = -1;
	
	public string hashCode = string.Empty;
}
