using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Hands out the downloads of asset bundles by file name. Each bundle is downloaded once and its WWW is
/// kept, so every caller (and every poll of the same name) shares one download; ReloadBundle throws a
/// failed one away and starts it again. Bundles are read from the Bundles folder of the shipped data.
/// The game's art is not shipped: a bundle name with no file there is served by the placeholder bundle,
/// whose assets load blank.
/// </summary>
public class BundleManager
{
	public const string PlaceholderBundle = "placeholder.unity3d";

	private static BundleManager s_Instance;

	private Dictionary<string, WWW> m_Bundles = new Dictionary<string, WWW>();

	public static BundleManager instance
	{
		get { return GetInstance(); }
	}

	public static BundleManager GetInstance()
	{
		if (s_Instance == null)
		{
			s_Instance = new BundleManager();
		}
		return s_Instance;
	}

	public WWW GetWWW(string bundleName)
	{
		WWW www;
		if (!m_Bundles.TryGetValue(bundleName, out www))
		{
			string path = Path.Combine(EngineHost.DataRoot, "Bundles", bundleName);
			if (!File.Exists(path))
			{
				path = Path.Combine(EngineHost.DataRoot, "Bundles", PlaceholderBundle);
			}
			www = new WWW(FileUrl(path));
			m_Bundles.Add(bundleName, www);
		}
		return www;
	}

	/// <summary>
	/// A fresh, uncached download of a file of the shipped data (e.g. "CFConfig.txt").
	/// </summary>
	public WWW GetWWWDirectly(string fileName)
	{
		return new WWW(FileUrl(Path.Combine(EngineHost.DataRoot, fileName)));
	}

	public void ReloadBundle(string bundleName)
	{
		WWW www;
		if (m_Bundles.TryGetValue(bundleName, out www))
		{
			m_Bundles.Remove(bundleName);
			www.Dispose();
		}
		GetWWW(bundleName);
	}

	private static string FileUrl(string path)
	{
		return new Uri(Path.GetFullPath(path)).AbsoluteUri;
	}
}
