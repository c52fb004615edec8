// Stand-in for UnityEngine.Analytics.AnalyticsResult: every recorded event reports Ok.
namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok,
    }
}
