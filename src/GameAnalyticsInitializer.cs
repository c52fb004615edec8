/*
 * Initializes the GameAnalytics SDK and then sets its first custom dimension to a fixed build
 * label.
 */
using UnityEngine;

public class GameAnalyticsInitializer : MonoBehaviour
{
    internal void Setup()
    {
        GameAnalyticsSDK.GameAnalytics.Initialize();
        GameAnalyticsSDK.GameAnalytics.SetCustomDimension01("Steam-Full");
    }
}
