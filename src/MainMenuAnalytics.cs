/*
 * Reports the main menu start to AnalyticsManager when this component starts.
 */
using UnityEngine;

public class MainMenuAnalytics : MonoBehaviour
{
    void Start()
    {
        AnalyticsManager.MainMenuStart();
    }
}
