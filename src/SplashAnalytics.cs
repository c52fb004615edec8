/*
 * A component whose Start method is empty, so attaching it does nothing.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class SplashAnalytics : MonoBehaviour
{
    void Start()
    {
    }
}
