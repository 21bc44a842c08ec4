/*
 * Holds one key and value that an analytics event sends as a parameter.
 */
using UnityEngine;

public class AnalyticsData
{
    public string key;
    public object data;

    public AnalyticsData(string key, object data)
    {
        this.key = key;
        this.data = data;
    }
}
