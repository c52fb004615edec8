// Stand-in for the global SteamManager component (Steamworks.NET): Initialized turns true once one has woken.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    private static bool initialized;

    /// <summary>True once a SteamManager has run Awake; false again after Engine.Reset.</summary>
    public static bool Initialized => initialized;

    static SteamManager()
    {
        Engine.Resetting += () => initialized = false;
    }

    private void Awake()
    {
        initialized = true;
    }
}
