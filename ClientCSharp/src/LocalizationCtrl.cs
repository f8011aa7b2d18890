using UnityEngine;

/// <summary>
/// Chooses the language of the game's texts: SetLanguage takes a language name as written in
/// CFConfig.txt (e.g. "English") and makes Localization use its text file, Localization/&lt;name&gt;.
/// A language without a text file is refused and the current one is kept.
/// </summary>
public class LocalizationCtrl
{
	private static LocalizationCtrl s_Instance;

	public static LocalizationCtrl Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new LocalizationCtrl();
			}
			return s_Instance;
		}
	}

	public void SetLanguage(string language)
	{
		language = (language == null) ? string.Empty : language.Trim();
		if (language.Length == 0 || Resources.Load("Localization/" + language, typeof(TextAsset)) == null)
		{
			LogManager.Log_Warn("No texts for language \"" + language + "\"; the language stays " + Localization.instance.currentLanguage);
			return;
		}
		Localization.instance.currentLanguage = language;
	}
}
