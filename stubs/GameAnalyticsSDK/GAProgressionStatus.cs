// Stand-in for GameAnalyticsSDK.GAProgressionStatus: the progression states the game reports.
namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Start,
        Complete,
        Fail,
    }
}
