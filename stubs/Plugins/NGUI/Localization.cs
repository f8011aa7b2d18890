// Stand-in for NGUI (UI kit): Localization, the key -> text table of the current language.
// A language is the text asset "Localization/<Language>" of the shipped data (the file
// <EngineHost.DataRoot>/Localization/<Language>.txt), in NGUI's format: one "key = value" per line,
// split at the first '=', both sides trimmed, "\n" in a value meaning a line break; blank lines and
// lines starting with "//" are skipped. Get(key) returns the key itself when the language has no text
// for it. The chosen language is remembered in PlayerPrefs "Language" (NGUI's key); the first Get loads
// that one, else startingLanguage.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;

	public string startingLanguage = "English";

	Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	string mLanguage;
	bool mLoaded;

	static public Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = Object.FindObjectOfType(typeof(Localization)) as Localization;
				if (mInstance == null)
				{
					GameObject go = new GameObject("_Localization");
					Object.DontDestroyOnLoad(go);
					mInstance = go.AddComponent<Localization>();
				}
			}
			return mInstance;
		}
	}

	void Awake()
	{
		if (mInstance == null) { mInstance = this; DontDestroyOnLoad(gameObject); }
		else if (mInstance != this) Destroy(gameObject);
	}

	void OnDestroy() { if (mInstance == this) mInstance = null; }

	// The loaded language (null before one is loaded). Setting it loads that language's file; when there is
	// no such file the table is emptied and Get returns keys.
	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			mLoaded = true;
			string lang = (value != null) ? value.Trim() : null;
			if (lang == mLanguage) return;
			mDictionary.Clear();
			TextAsset txt = string.IsNullOrEmpty(lang) ? null : Resources.Load("Localization/" + lang, typeof(TextAsset)) as TextAsset;
			if (txt == null)
			{
				mLanguage = null;
				PlayerPrefs.DeleteKey("Language");
				return;
			}
			mLanguage = lang;
			PlayerPrefs.SetString("Language", lang);
			foreach (string raw in txt.text.TrimStart('\uFEFF').Split('\n'))
			{
				string line = raw.TrimEnd('\r');
				if (line.StartsWith("//")) continue;
				int split = line.IndexOf('=');
				if (split <= 0) continue;
				string key = line.Substring(0, split).Trim();
				if (key.Length > 0) mDictionary[key] = line.Substring(split + 1).Trim().Replace("\\n", "\n");
			}
		}
	}

	public string Get(string key)
	{
		if (!mLoaded) currentLanguage = PlayerPrefs.HasKey("Language") ? PlayerPrefs.GetString("Language") : startingLanguage;
		string val;
		return (key != null && mDictionary.TryGetValue(key, out val)) ? val : key;
	}
}
