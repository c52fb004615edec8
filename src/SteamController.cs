/*
 * A singleton that persists across scenes and brings up Steam through a SteamManager. It also
 * offers achievement unlocking and an optional on-screen debug overlay. Awake keeps the first
 * instance, destroys later duplicates, and creates the SteamManager from a prefab or a bare
 * GameObject. Update polls until SteamManager reports it is initialized, then caches the user's
 * persona name for the overlay.
 */
using UnityEngine;

public class SteamController : MonoBehaviour
{
    // Debug
    [SerializeField] private bool showDebugUI = true;
    private string debugUserName = "Loading Name";
    private GUIStyle guiStyle = new GUIStyle();
    private float debugTextDistance = 30;

    [SerializeField] private GameObject prefabSteamManager;

    /// <summary>
    /// Awake always sets this true, so any value set earlier is overwritten once the controller
    /// wakes.
    /// </summary>
    public static bool UseSteam; // Disable for testability
    protected static SteamController instance;
    public static SteamController Instance
    {
        get
        {
            // AddComponent runs Awake at once on an active object, so the new component registers
            // itself as the instance before it is returned.
            if (instance == null)
            {
                Debug.Log("SteamController created");
                return new GameObject("SteamController").AddComponent<SteamController>();
            }
            return instance;
        }
    }
    private bool isSteamInitialized;
    public bool IsSteamInitialized { get { return isSteamInitialized; } }


    private bool useDebugGUI;

    private SteamManager steamManager;

    private float debugTextPosition;

    private void Awake()
    {
        // A second controller destroys its own GameObject, so only the first survives scene loads.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        // With this forced false, OnGUI returns straight away whatever showDebugUI is set to.
        useDebugGUI = false;
        UseSteam = true;

        if (UseSteam)
        {
            steamManager = prefabSteamManager != null
                ? Instantiate(prefabSteamManager).GetComponent<SteamManager>()
                : new GameObject("SteamManager").AddComponent<SteamManager>();
        }
    }

    void Update()
    {
        // Once initialization is seen, the flag stops further polling and the name is fetched only
        // once.
        if (UseSteam && !isSteamInitialized)
        {
            if (steamManager != null && SteamManager.Initialized)
            {
                isSteamInitialized = true;
                debugUserName = Steamworks.SteamFriends.GetPersonaName();
            }
        }
    }

    private void OnGUI()
    {
        if (!useDebugGUI) { return; }
        if (!showDebugUI) { return; }


        // Reset every OnGUI call, so the labels restart at the top each time they are drawn.
        debugTextPosition = 10;

        guiStyle.fontSize = 30;
        guiStyle.normal.textColor = Color.white;

        GUI.Label(GetNextDebugRect(), $"Steam-Full", guiStyle);
        GUI.Label(GetNextDebugRect(), debugUserName, guiStyle);
        if (isSteamInitialized)
        {
            GUI.Label(GetNextDebugRect(), $"Steam connected", guiStyle);
        }
        else
        {
            GUI.Label(GetNextDebugRect(), $"STEAM DISABLED", guiStyle);
        }
    }

    /// <summary>
    /// Hands out stacked label rects 30 units apart, so the labels land at y = 10, 40 and 70.
    /// </summary>
    private Rect GetNextDebugRect()
    {
        Rect rect = new Rect(10, debugTextPosition, 100, 20);
        debugTextPosition += debugTextDistance;
        return rect;
    }

    private bool IsUnlocked(string id)
    {
        bool isAchievementAlreadyGranted;
        Steamworks.SteamUserStats.GetAchievement(id, out isAchievementAlreadyGranted);
        return isAchievementAlreadyGranted;
    }

    /// <summary>
    /// The current state is read first, so an already granted achievement is neither set nor stored
    /// again.
    /// </summary>
    public void UnlockSteamAchievement(string id)
    {
        if (!IsUnlocked(id))
        {
            Steamworks.SteamUserStats.SetAchievement(id);
            // SetAchievement changes only the local state; StoreStats sends it to Steam.
            Steamworks.SteamUserStats.StoreStats();
        }
    }

    public void DEBUG_LockSteamAchievement(string id)
    {
        if (IsUnlocked(id))
        {
            // The achievement is cleared locally; nothing here calls StoreStats after it.
            Steamworks.SteamUserStats.ClearAchievement(id);
        }
    }
}
