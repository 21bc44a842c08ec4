/*
 * Stands in for analytics by writing the event name to the Unity console; attached parameters are
 * not logged.
 */
using UnityEngine;

public class DummyAnalytics : Singleton<DummyAnalytics>, IAnalytics
{
    public void Init()
    {
        Debug.Log("Analytics inited");
    }

    public void Send(AnalyticsEvents eventName, params AnalyticsData[] keys)
    {
        Debug.Log("Analytics send  " + eventName);
    }
}
