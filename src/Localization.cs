/*
 * ScriptableObject asset listing the supported languages and the localization entries, each an ID
 * with a list of localized strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[CreateAssetMenu]
public class Localization : ScriptableObject
{
    [Serializable]
    public class LocalizationEntry
    {
        public string ID;
        public List<string> Localized;
    }

    public List<SystemLanguage> Languages = new List<SystemLanguage>();
    public List<LocalizationEntry> LocalizationDictionary = new List<LocalizationEntry>();
}
