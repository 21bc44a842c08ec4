/// <summary>
/// Analytics contract: Init, and Send taking an event plus any number of AnalyticsData items.
/// </summary>
public interface IAnalytics
{
    void Init();
    void Send(AnalyticsEvents eventName, params AnalyticsData[] keys);
}
