/*
 * Static helpers that turn game moments into GameAnalytics events: design events with
 * colon-separated names, and progression events keyed by area and level strings. Callers pass a
 * GameSetupManager for level context or a CustomEventsData for per-level counters. The class keeps
 * no per-session state of its own. Three small helpers format the level context: the combined form
 * reads the area from the current loop's blueprint, while the separate forms read AreaIndex and
 * LevelIndex directly from the setup manager.
 */
using System.Collections.Generic;
using GameAnalyticsSDK;
using Rewired;
using UnityEngine;
using System.Runtime.ConstrainedExecution;

public class AnalyticsManager : MonoBehaviour
{
    private static bool logMessages = false;
    private static string logPrefix = "[Analytics] ";

    private static Dictionary<string, object> GetDictionary()
    {
        var dic = new Dictionary<string, object>();

        return dic;
    }

    private static void LogMessage(string message)
    {
        if (logMessages)
        {
            Debug.Log(logPrefix + message);
        }
    }

    /// <summary>
    /// Reports which input device the player named "Player" uses: the first joystick's name if any
    /// joystick is connected, otherwise "Keyboard", sent as "Controller:" followed by that text.
    /// </summary>
    internal static void SessionStart()
    {
        var player = ReInput.players.GetPlayer("Player");

        string controller = "Keyboard";

        if (player.controllers.joystickCount > 0)
        {
            controller = player.controllers.Joysticks[0].name;
        }

        GameAnalytics.NewDesignEvent("Controller:" + controller);
    }

    /// <summary>
    /// Start, complete and fail share one area/level pair built by GetArea and GetLevel, so area
    /// index 2 and level index 3 are reported as "Area 2" and "Level 3".
    /// </summary>
    internal static void LevelStart(GameSetupManager gameSetupManager)
    {
        string area = GetArea(gameSetupManager);
        string level = GetLevel(gameSetupManager);

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, area, level);
    }

    internal static void EventLevelComplete(GameSetupManager gameSetupManager)
    {
        string area = GetArea(gameSetupManager);
        string level = GetLevel(gameSetupManager);

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, area, level);
    }

    internal static void EventLevelFail(GameSetupManager gameSetupManager)
    {
        string area = GetArea(gameSetupManager);
        string level = GetLevel(gameSetupManager);

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, area, level);
    }

    internal static void EventDemoComplete()
    {
        GameAnalytics.NewDesignEvent("Demo:Completed");
    }

    internal static void MainMenuStart()
    {
        GameAnalytics.NewDesignEvent("MainMenu:Started");
    }

    internal static void EventClickedSteam()
    {
        GameAnalytics.NewDesignEvent("Click:SteamLink");
    }

    /// <summary>
    /// The mixed-attacks flag is sent only when body, shield and weapon attacks together are above
    /// zero, and skill attacks are not part of that sum. With those three at 0 and 5 skill attacks,
    /// only the four count events are sent.
    /// </summary>
    internal static void EventCombatAttacks(CustomEventsData customEventsData)
    {
        if (customEventsData.Combat_BodyAttackCount + customEventsData.Combat_ShieldAttackCount + customEventsData.Combat_WeaponAttackCount > 0)
        {
            GameAnalytics.NewDesignEvent("Combat:UsedMixedAttacks", customEventsData.Combat_UsedMixedAttacks ? 1 : 0);
        }

        GameAnalytics.NewDesignEvent("Combat:BodyAttacks", customEventsData.Combat_BodyAttackCount);
        GameAnalytics.NewDesignEvent("Combat:WeaponAttacks", customEventsData.Combat_WeaponAttackCount);
        GameAnalytics.NewDesignEvent("Combat:ShieldAttacks", customEventsData.Combat_ShieldAttackCount);
        GameAnalytics.NewDesignEvent("Combat:SkillAttacks", customEventsData.Combat_SkillAttackCount);
    }

    /// <summary>
    /// Uses the same guard as EventCombatAttacks, but puts the level into the event name, e.g.
    /// "Behaviour:Combat:VariedAttacks:Area 1 Level 4", with value 1 or 0.
    /// </summary>
    internal static void Behaviour_VariedAttacks(CustomEventsData customEventsData)
    {
        if (customEventsData.Combat_BodyAttackCount + customEventsData.Combat_ShieldAttackCount + customEventsData.Combat_WeaponAttackCount > 0)
        {
            string level = GetAreaAndLevel(customEventsData.GameSetupManager);
            GameAnalytics.NewDesignEvent("Behaviour:Combat:VariedAttacks:" + level, customEventsData.Combat_UsedMixedAttacks ? 1 : 0);
        }
    }

    internal static void Behaviour_Crafted(CustomEventsData customEventsData)
    {
        string level = GetAreaAndLevel(customEventsData.GameSetupManager);
        GameAnalytics.NewDesignEvent("Behaviour:Craft:Crafted:" + level, customEventsData.Craft_CraftedOnce ? 1 : 0);
    }

    /// <summary>
    /// Reads the area through the session's current loop blueprint instead of AreaIndex, so its
    /// area number can differ from the one GetArea reports.
    /// </summary>
    private static string GetAreaAndLevel(GameSetupManager gameSetupManager)
    {
        var area = gameSetupManager.GamePackage.GamePackage.SessionPackage.CurrentLoop.Blueprint.AreaNumber;
        var level = gameSetupManager.LevelIndex;

        return "Area " + area + " Level " + level;
    }

    private static string GetArea(GameSetupManager gameSetupManager)
    {
        var area = gameSetupManager.AreaIndex;

        return "Area " + area;
    }

    private static string GetLevel(GameSetupManager gameSetupManager)
    {
        var level = gameSetupManager.LevelIndex;

        return "Level " + level;
    }

    /// <summary>
    /// Each save event carries a fixed value of 1, so its totals count how often it happened.
    /// </summary>
    internal static void Save_CraftedSuppression()
    {
        GameAnalytics.NewDesignEvent("Save:Crafted", 1);
    }

    internal static void Save_ActivatedSuppression()
    {
        GameAnalytics.NewDesignEvent("Save:Activated", 1);
    }

    internal static void Save_FailedSuppression()
    {
        GameAnalytics.NewDesignEvent("Save:Failed", 1);
    }

    internal static void Save_LoadedSuppression()
    {
        GameAnalytics.NewDesignEvent("Save:Loaded", 1);
    }
}
