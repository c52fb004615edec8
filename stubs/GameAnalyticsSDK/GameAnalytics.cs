// Stand-in for GameAnalyticsSDK.GameAnalytics: each call is kept in Calls and logged; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    /// <summary>
    /// Every public method funnels into Record, which stores the method name and its arguments,
    /// then logs it; the static constructor subscribes to Engine.Resetting before the class is
    /// first used.
    /// </summary>
    public static class GameAnalytics
    {
        /// <summary>Every call in order; host/ and tests read it. Emptied by Engine.Reset.</summary>
        public static List<GameAnalyticsCall> Calls { get; } = new List<GameAnalyticsCall>();

        static GameAnalytics()
        {
            Engine.Resetting += () => Calls.Clear();
        }

        public static void Initialize()
        {
            Record("Initialize");
        }

        public static void SetCustomDimension01(string customDimension)
        {
            Record("SetCustomDimension01", customDimension);
        }

        public static void NewDesignEvent(string eventName)
        {
            Record("NewDesignEvent", eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Record("NewDesignEvent", eventName, eventValue);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
        {
            Record("NewProgressionEvent", progressionStatus, progression01, progression02);
        }

        private static void Record(string method, params object[] args)
        {
            GameAnalyticsCall call = new GameAnalyticsCall(method, args);
            Calls.Add(call);
            Debug.Log("[GameAnalytics] " + call);
        }
    }

    /// <summary>One recorded call: the method's name and its arguments in order.</summary>
    public sealed class GameAnalyticsCall
    {
        public string Method { get; }
        public object[] Args { get; }

        public GameAnalyticsCall(string method, object[] args)
        {
            Method = method;
            Args = args;
        }

        public override string ToString()
        {
            return Method + "(" + string.Join(", ", Args) + ")";
        }
    }
}
