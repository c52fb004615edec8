// Stand-in for UnityEngine.Analytics.Analytics: each custom event is kept in Calls and logged; nothing is sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>Every custom event in order; host/ and tests read it. Emptied by Engine.Reset.</summary>
        public static List<AnalyticsCall> Calls { get; } = new List<AnalyticsCall>();

        static Analytics()
        {
            Engine.Resetting += () => Calls.Clear();
        }

        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return Record(customEventName, null);
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            return Record(customEventName, eventData);
        }

        private static AnalyticsResult Record(string customEventName, IDictionary<string, object> eventData)
        {
            AnalyticsCall call = new AnalyticsCall(customEventName, eventData == null ? null : new Dictionary<string, object>(eventData));
            Calls.Add(call);
            Debug.Log("[Analytics] " + call);
            return AnalyticsResult.Ok;
        }
    }

    /// <summary>One recorded custom event: its name and a copy of its data (null when none was given).</summary>
    public sealed class AnalyticsCall
    {
        public string EventName { get; }
        public IReadOnlyDictionary<string, object> EventData { get; }

        public AnalyticsCall(string eventName, IReadOnlyDictionary<string, object> eventData)
        {
            EventName = eventName;
            EventData = eventData;
        }

        public override string ToString()
        {
            if (EventData == null)
            {
                return "CustomEvent(" + EventName + ")";
            }
            List<string> pairs = new List<string>();
            foreach (KeyValuePair<string, object> pair in EventData)
            {
                pairs.Add(pair.Key + "=" + pair.Value);
            }
            return "CustomEvent(" + EventName + ", {" + string.Join(", ", pairs) + "})";
        }
    }
}
