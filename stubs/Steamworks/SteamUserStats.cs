// Stand-in for Steamworks.SteamUserStats: achievements kept in memory; StoreStats keeps a copy of what was stored.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUserStats
    {
        private static readonly HashSet<string> achieved = new HashSet<string>();
        private static readonly HashSet<string> stored = new HashSet<string>();

        /// <summary>The achievements set at the last StoreStats; host/ and tests read it. Emptied by Engine.Reset.</summary>
        public static IReadOnlyCollection<string> StoredAchievements => stored;

        static SteamUserStats()
        {
            Engine.Resetting += () =>
            {
                achieved.Clear();
                stored.Clear();
            };
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = achieved.Contains(pchName);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            achieved.Add(pchName);
            return true;
        }

        public static bool ClearAchievement(string pchName)
        {
            achieved.Remove(pchName);
            return true;
        }

        public static bool StoreStats()
        {
            stored.Clear();
            stored.UnionWith(achieved);
            return true;
        }
    }
}
