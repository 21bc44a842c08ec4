/*
 * Forwards events to Unity Analytics as custom events. The event name is the enum name stripped
 * down to ASCII letters, digits and underscores, and the given key-value pairs become the event's
 * parameters.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

public class UnityAnalytics : Singleton<UnityAnalytics>, IAnalytics
{
    public void Init()
    {
    }

    /// <summary>
    /// Keeps only ASCII letters, digits and underscores; for example "Main-Menu 2" becomes
    /// "MainMenu2".
    /// </summary>
    public static string RemoveSpecialCharacters(string str)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        foreach (char c in str)
        {
            if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == '_')
            {
                sb.Append(c);
            }
        }
        return sb.ToString();
    }

    public void Send(AnalyticsEvents eventName, params AnalyticsData[] keys)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        for (int i = 0; i < keys.Length; i++)
            dict.Add(keys[i].key, keys[i].data);

        if (dict.Count > 0)
        {
            Analytics.CustomEvent(RemoveSpecialCharacters(eventName.ToString()), dict);
        }
        else
            Analytics.CustomEvent(RemoveSpecialCharacters(eventName.ToString()));
    }
}
