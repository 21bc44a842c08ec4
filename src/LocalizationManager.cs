/*
 * Translates keys using binary localization data loaded lazily from Resources. It picks the column
 * for the device language and falls back to English.
 */
using UnityEngine;
using JetBrains.Annotations;

public class LocalizationManager : Singleton<LocalizationManager>
{
	[HideInInspector]
	public Localization LocalizationData;
	public SystemLanguage LanduageOverride;

	private void InitOnAwake()
	{
		LocalizationData = BinarySerializer.DeserializeResources("Localization", false) as Localization;
	}

	public string Localize(string ID)
	{
		if (ID == null || ID.Length == 0)
		{
			return string.Empty;
		}
		if (LocalizationData == null)
			InitOnAwake();

		var entry = LocalizationData.LocalizationDictionary.Find(query => query.ID == ID);

		var myLanguage = GetLanguage();

		if (entry == null)
		{
			// An unknown key comes back as itself with angle brackets turned into spaces, so
			// "<Play>" becomes " Play ".
			return ID.Replace('<', ' ').Replace('>', ' ');
		}

		// A missing device language, or a row with too few entries, falls back to the English
		// column; if that also fails, the literal "Language Error" is returned.
		if (myLanguage == -1 || myLanguage >= entry.Localized.Count)
		{
			myLanguage = LocalizationData.Languages.FindIndex(query => query == SystemLanguage.English);
		}
		if (myLanguage == -1 || myLanguage >= entry.Localized.Count)
		{
			return "Language Error";
		}

		return entry.Localized[myLanguage];
	}

	public bool HasLocalization(string ID)
	{
		if (LocalizationData == null)
			InitOnAwake();
		return !(LocalizationData.LocalizationDictionary.FindIndex(query => query.ID == ID) == -1);
	}

	public int GetLanguage()
	{
		// Needs LocalizationData already loaded; Localize and HasLocalization load it first.
		SystemLanguage CurrentLanguage = Application.systemLanguage;
		return LocalizationData.Languages.FindIndex(query => query == CurrentLanguage);
	}
}
