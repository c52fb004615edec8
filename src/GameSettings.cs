/*
 * Holds compile-time build switches and tuning constants for the rest of the game, and builds a
 * version label from the application version and a flavor constant.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour {
    #region Fields
    // Build Settings
    public const string GAME_TYPE = "Steam-Full";
    /// <summary>
    /// These are const, so the compiler inlines their values wherever they are used and changing
    /// one takes effect only after a rebuild.
    /// </summary>
    public const bool DEMO_MODE = false;
    public const bool ENABLE_STEAM_ACHIEVEMENTS = true;

    public const string VERSION_FLAVOR = "Closure";

    public const bool DEBUG_MODE = false;
    public const bool DISABLE_STEAM = false;
    public const bool ENABLE_ANALYTICS = true;
    public const bool DISABLE_UI = false;
    public const bool DISABLE_DISCOVERY = false;
    public const bool DISABLE_ENEMIES = false;
    public const bool DISABLE_LIGHT = false;
    public const bool DISABLE_COMBAT = false;
    public const bool DISABLE_FADE = false;
    public const bool DISABLE_RANDOM_LEVEL = false;

    public const bool ENABLE_BOSS_ALL_LEVELS = false;
    public const bool ENABLE_NECKEN_FIRST_AREA = false;
    public const float ENEMY_MUSHROOM_HEALTH_BOOST_PERCENT = 0.2f;

    // Game Settings
    public const float COMBAT_START_DELAY_TIME = 0.5f;
    #endregion

    #region Methods
    #region Public
    /// <summary>
    /// For an Application.version of X this returns "vX (Closure)", with the flavor text in
    /// parentheses after a space.
    /// </summary>
    public static string GetVersionString() {
        string _flavorText = " (" + GameSettings.VERSION_FLAVOR + ")";
        return "v" + Application.version + _flavorText;
    }
    #endregion
    #endregion
}
