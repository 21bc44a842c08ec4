// Stand-in for the CYVERAGoogleAnalytics namespace: the scripts only name it in a using line.
namespace CYVERAGoogleAnalytics
{
    internal static class CYVERAGoogleAnalyticsNamespace
    {
    }
}
